/*
 * Spider-like enemy built on EnemyController that can wait on the ceiling, drop when the player
 * comes near or it is hit, then chase its target, lunge at the player and roll aside when struck.
 * CR_Running serves as a busy flag: attack, think, stagger and roll steps set it, and while it is
 * true FixedUpdate skips the wake and chase logic. Animation events (StartRoll, StopRoll,
 * WeaponOn, WeaponOff and the sound methods) flip rolling and jumpForward, and FixedUpdate turns
 * those flags into movement. Each physics step it also casts a ray ahead for the attack and, once
 * health drops to 0 or below, runs the death sequence a single time: tooth wheels spawn and the
 * mesh steps through eight materials.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;

public class Spiderman : EnemyController
{
    public SkinnedMeshRenderer graphics;
    /// <summary>
    /// Tinted in Start, then applied one by one on death; DieMaterialChange reads indexes 0 to 7,
    /// so at least eight entries are needed.
    /// </summary>
    public Material[] material;
    public bool activateOnTrigger;
    public bool jumpForward;
    bool rolling;
    /// <summary>
    /// Forward speed during a roll, picked by Roll from the integers -3 to 2 (the upper bound of
    /// the int Random.Range is excluded), so a roll can drift backward, stay put or move forward.
    /// </summary>
    float rollFoward;
    /// <summary>
    /// 0 moves the roll left and 1 right at 3.5 units per second in FixedUpdate.
    /// </summary>
    int rollSide;
    /// <summary>
    /// Set by Roll and cleared only in StopRoll, so a new roll cannot start until the current one
    /// is finished.
    /// </summary>
    bool RollLock;
    public bool startFromCeiling;
    bool ceilingFall = false;
    bool fallRotation;
    /// <summary>
    /// Set on the first falling step and never cleared in this class, so after a ceiling drop the
    /// groundHeight pin in Update no longer runs.
    /// </summary>
    bool startFall;
    /// <summary>
    /// World Y the enemy is held at while it is awake and not dropping from the ceiling.
    /// </summary>
    public float groundHeight;
    public GameObject shadow;
    public AudioClip dropToGround;
    public AudioClip dieSound;
    public AudioClip idleSound;
    public AudioClip getHitSound;
    public AudioClip jumpSound;
    public AudioClip footstepSound;

    void Start()
    {
        Init();

        enemyWalkSpeed = 1.8f;
        attackDistance = 2.8f;
        detectDistance = detectionAttribute + 3.5f;
        enemyHealth = 150;
        // New game plus scales health up by a fifth per level, rounded up: at level 1, 150 +
        // ceil(150 * 1 / 5) = 180; at level 2, 150 + 60 = 210.
        enemyHealth += Mathf.Ceil(enemyHealth * ProgressManager.instance.data.newGamePlus / 5f);

        audioSource = GetComponent<AudioSource>();

        // The scene must contain an object named "SceneContent" with an AmbientLight, or Start
        // fails here.
        AmbientLight ambientLight = GameObject.Find("SceneContent").GetComponent<AmbientLight>();
        Color newColour = ambientLight.materialColor;
        // A fully transparent black materialColor means no scene tint, and the death materials
        // then take the _Tint of the current body material instead.
        Color nullColour = new Color(0, 0, 0, 0);
        Color defaultColor = graphics.material.GetColor("_Tint");

        foreach (var item in material)
        {
            if (newColour != nullColour)
            {
                item.SetColor("_Tint", newColour);
            }
            else
            {
                item.SetColor("_Tint", defaultColor);
            }
        }
    }

    void Update()
    {
        // The forward lunge stops once the animator leaves any Jump-tagged state, even if
        // WeaponOff was never reached.
        if (!anim.GetCurrentAnimatorStateInfo(0).IsTag("Jump") && jumpForward)
        {
            jumpForward = false;
        }

        //Y height fixex
        if (awake && !ceilingFall && !fallRotation && !startFall)
        {
            if (transform.position.y != groundHeight)
            {
                transform.position = new Vector3(transform.position.x, groundHeight, transform.position.z);
            }
        }

        if (!pauzed)
        {
            MeleeHitTimer();
        }

        // The Die trigger is set again every frame until a Dead-tagged state is entered, and any
        // roll is cancelled.
        if (enemyIsDead == true)
        {
            if (!anim.GetCurrentAnimatorStateInfo(0).IsTag("Dead"))
            {
                anim.SetTrigger("Die");
                rolling = false;
            }
        }

        // Once the Dead state is reached, the capsule collider is turned off and stays off.
        if (anim.GetCurrentAnimatorStateInfo(0).IsTag("Dead") && GetComponent<CapsuleCollider>().enabled)
        {
            GetComponent<CapsuleCollider>().enabled = false;
        }
    }

    void FixedUpdate()
    {
        // The base class AI runs every physics step, before this class's own movement.
        GeneralAI();

        if (!pauzed && !trapActive)
        {
            // Lunge at 6 units per second along the local forward axis, driven by the transform;
            // the rigidbody velocity is zeroed so physics adds nothing.
            if (jumpForward)
            {
                transform.Translate(Vector3.forward * 6f * Time.deltaTime);
                rb.velocity = Vector3.zero;
            }

            // Worked case: with rollFoward -2 and rollSide 1 the enemy drifts back 2 and right 3.5
            // units per second until StopRoll clears rolling.
            if (rolling)
            {
                transform.Translate(Vector3.forward * rollFoward * Time.deltaTime);

                if (rollSide == 0)
                {
                    transform.Translate(Vector3.right * -3.5f * Time.deltaTime);
                }
                else
                {
                    transform.Translate(Vector3.right * 3.5f * Time.deltaTime);
                }

                rb.velocity = Vector3.zero;
            }

            FallFromCeiling();
        }

        // Waking and chasing are skipped while a timed action holds CR_Running or a trap is
        // active.
        if (!CR_Running && !trapActive)
        {
            // Proximity wakes the enemy only when its target is the player and activateOnTrigger
            // is off. A ceiling enemy starts its drop instead, and WaitForAwake sets awake after
            // it lands.
            if (Vector3.Distance(player.position, transform.position) < detectDistance && target == player && !awake && !activateOnTrigger)
            {
                if (!startFromCeiling)
                {
                    awake = true;
                }
                else
                {
                    if (!ceilingFall)
                    {
                        ceilingFall = true;
                    }
                }

            }

            if (awake && !enemyIsDead)
            {
                // A target supplied by pathFinding replaces the current target for steering.
                if (pathFinding.target != null)
                {
                    target = pathFinding.target;
                }

                Vector3 lookVec = target.position - transform.position;
                // Zeroing the height difference keeps the turn to yaw only.
                lookVec.y = 0;

                if (!pauzed)
                {
                    if (!anim.GetCurrentAnimatorStateInfo(0).IsTag("Jump"))
                    {
                        // Turning eases toward the target at a factor of 2.1 per second; in
                        // Jump-tagged states and while paused the factor is 0, which keeps the
                        // current heading.
                        transform.rotation = Quaternion.Slerp(transform.rotation, Quaternion.LookRotation(lookVec), 2.1f * Time.deltaTime);
                    }
                    else
                    {
                        transform.rotation = Quaternion.Slerp(transform.rotation, Quaternion.LookRotation(lookVec), 0f * Time.deltaTime);
                    }
                }
                else
                {
                    transform.rotation = Quaternion.Slerp(transform.rotation, Quaternion.LookRotation(lookVec), 0f * Time.deltaTime);
                }

                if (target == player)
                {
                    // When chasing the player it stops within 0.7 units. Any other target is
                    // walked to until the flat distance is exactly 0.
                    if (lookVec.magnitude > 0.7 && !CR_Running && !pauzed)
                    {
                        transform.Translate(Vector3.forward * enemyWalkSpeed * Time.deltaTime);
                        rb.velocity = Vector3.zero;

                        anim.SetBool("Walking", true);
                    }
                    else
                    {
                        transform.Translate(Vector3.forward * 0 * Time.deltaTime);
                        rb.velocity = Vector3.zero;

                        anim.SetBool("Walking", false);
                    }

                    if (lookVec.magnitude < 0.7)
                    {
                        transform.Translate(Vector3.forward * 0 * Time.deltaTime);
                        rb.velocity = Vector3.zero;

                        anim.SetBool("Walking", false);
                    }
                }
                else
                {
                    if (lookVec.magnitude > 0 && !CR_Running && !pauzed)
                    {
                        transform.Translate(Vector3.forward * enemyWalkSpeed * Time.deltaTime);
                        rb.velocity = Vector3.zero;

                        anim.SetBool("Walking", true);
                    }
                    else
                    {
                        transform.Translate(Vector3.forward * 0 * Time.deltaTime);
                        rb.velocity = Vector3.zero;

                        anim.SetBool("Walking", false);
                    }

                    if (lookVec.magnitude == 0)
                    {
                        transform.Translate(Vector3.forward * 0 * Time.deltaTime);
                        rb.velocity = Vector3.zero;

                        anim.SetBool("Walking", false);
                    }
                }
            }
            else
            {
                transform.Translate(Vector3.forward * 0 * Time.deltaTime);
                rb.velocity = Vector3.zero;

                anim.SetBool("Walking", false);
            }
        }
        else if (!enemyIsDead)
        {
            if (anim.GetCurrentAnimatorStateInfo(0).IsTag("Jump"))
            {
                transform.Translate(Vector3.forward * 0 * Time.deltaTime);
                rb.velocity = Vector3.zero;

                anim.SetBool("Walking", false);
            }
        }

        Debug.DrawRay(rayPoint.transform.position, rayPoint.transform.forward * attackDistance, Color.magenta);

        // The attack ray runs attackDistance (2.8) along rayPoint's forward axis. On hitting the
        // player it clears a pending Reflect trigger, records the player's yaw and, if not busy,
        // starts Attack01.
        if (Physics.Raycast(rayPoint.transform.position, rayPoint.transform.forward, out rayHit, attackDistance))
        {
            if (rayHit.collider.gameObject.tag == "Player")
            {
                anim.ResetTrigger("Reflect");
                playerLookDirection = rayHit.collider.transform.eulerAngles.y;

                if (!CR_Running)
                {
                    anim.SetBool("Walking", false);
                    StartCoroutine(Attack01());
                }
            }
        }

        // These facing and hit-direction values are refreshed from helper objects every physics
        // step.
        playerLookDirectionReturnValue = playerFacingDirection.transform.localEulerAngles.y;
        hitDirection = playerDetector.GetComponent<GetPlayerDirection>().theDirection;

        // Death runs once, since enemyIsDead is set in it. StopAllCoroutines comes first so no
        // running think or stagger coroutine can later set CR_Running back to false, and
        // CR_Running = true keeps the chase logic idle.
        if (enemyHealth <= 0 && !enemyIsDead)
        {
            StopAllCoroutines();
            mainWeapon.SetActive(false);
            jumpForward = false;

            CR_Running = true;
            anim.SetTrigger("Die");
            collider01.enabled = false;
            enemyIsDead = true;
            rb.velocity = transform.forward * 0;

            StartCoroutine(SpawnToothWheels());

            audioSource.pitch = Random.Range(0.9f, 1.1f);
            audioSource.PlayOneShot(dieSound);
            StartCoroutine(DieMaterialChange());

            HitEffect();

            ProgressManager.instance.GetComponent<KillCounter>().Count();
        }
    }

    public void FootStep()
    {
        audioSource.pitch = Random.Range(0.9f, 1.1f);
        audioSource.PlayOneShot(footstepSound);
    }

    /// <summary>
    /// Ends a roll: movement stops, CR_Running is released, and then ShortThink sets it again for a
    /// random 0.05 to 0.5 seconds. Both roll triggers are reset so a queued one does not play
    /// again, and RollLock is cleared so Roll can run again.
    /// </summary>
    public void StopRoll()
    {
        rolling = false;

        transform.Translate(Vector3.forward * 0 * Time.deltaTime);
        transform.Translate(Vector3.right * 0 * Time.deltaTime);

        rb.velocity = Vector3.zero;

        CR_Running = false;

        StartCoroutine(ShortThink());

        anim.ResetTrigger("RollRight");
        anim.ResetTrigger("RollLeft");

        RollLock = false;
    }

    /// <summary>
    /// Sideways roll movement begins only when this is called, not when Roll sets the trigger.
    /// </summary>
    public void StartRoll()
    {
        rolling = true;
    }

    /// <summary>
    /// Runs every unpaused physics step but acts only while ceilingFall is set.
    /// </summary>
    void FallFromCeiling()
    {
        if (ceilingFall)
        {

            // The flip starts only if the roll angle reads exactly 180, which is the upside-down
            // ceiling pose.
            if (transform.eulerAngles.z == 180)
            {
                fallRotation = true;
            }

            if (fallRotation)
            {
                // The roll angle turns 400 degrees per second. At 50 steps per second that is 8
                // degrees per step, so it passes 0 after about 23 steps and is then snapped to 0.
                transform.eulerAngles = new Vector3(transform.eulerAngles.x, transform.eulerAngles.y, transform.eulerAngles.z - 400f * Time.deltaTime);
                // eulerAngles.z wraps to just under 360 once the roll passes 0.
                if (transform.eulerAngles.z > 180)
                {
                    fallRotation = false;
                    transform.eulerAngles = new Vector3(transform.eulerAngles.x, transform.eulerAngles.y, 0);
                }
            }

            // Drops 8 units per second in world space, so the fall is straight down whatever the
            // current rotation.
            transform.Translate(Vector3.down * 8f * Time.deltaTime, Space.World);
            rb.velocity = Vector3.zero;

            // A 0.3-unit downward ray from rayPoint detects the floor. The landing height is set
            // from the player's Y minus 0.7525, not from groundHeight.
            if (Physics.Raycast(rayPoint.transform.position, Vector3.down, out rayHit, 0.3f))
            {
                if (rayHit.collider != null)
                {
                    transform.position = new Vector3(transform.position.x, player.transform.position.y - 0.7525f, transform.position.z);
                    anim.SetTrigger("Landing");

                    StartCoroutine(WaitForAwake());

                    shadow.SetActive(true);
                    ceilingFall = false;
                }
            }

            // The JumpDown trigger fires and the shadow is hidden only on the first falling step.
            if (!startFall)
            {
                startFall = true;
                anim.SetTrigger("JumpDown");
                shadow.SetActive(false);

            }

        }
    }

    /// <summary>
    /// A hit on an enemy still waiting on the ceiling only starts its drop. Otherwise hits are
    /// ignored while rolling. While health stays above 0, a hit starts a roll, or a stagger if the
    /// enemy is mid-lunge. Either way the enemy is woken.
    /// </summary>
    public override void GotHit()
    {
        if(startFromCeiling && !awake)
        {
            ceilingFall = true;
        }
        else if (!rolling)
        {
            StopAllCoroutines();

            if (enemyHealth > 0)
            {
                StopAllCoroutines();

                if (!jumpForward)
                {
                    Roll();
                }
                else
                {
                    StartCoroutine(HitStagger());
                }

                HitEffect();
            }

            jumpForward = false;

            if (!awake)
            {
                awake = true;
            }
        }
    }

    /// <summary>
    /// Same handling as GotHit, without the ceiling case, and with the longer MeleeHitStagger.
    /// </summary>
    public override void GotMeleeHit()
    {
        if (!rolling)
        {
            StopAllCoroutines();

            if (enemyHealth > 0)
            {
                StopAllCoroutines();

                if (!jumpForward)
                {
                    Roll();
                }
                else
                {
                    StartCoroutine(MeleeHitStagger());
                }

                HitEffect();
            }

            jumpForward = false;

            if (!awake)
            {
                awake = true;
            }
        }
    }

    /// <summary>
    /// A blocked attack cancels running actions and, if the enemy is alive, holds it idle for one
    /// short think; it also wakes the enemy.
    /// </summary>
    public override void BlockReflect()
    {
        StopAllCoroutines();

        if (enemyHealth > 0)
        {
            StopAllCoroutines();
            ShortThinkStart();
        }

        transform.Translate(Vector3.forward * 0 * Time.deltaTime);
        rb.velocity = Vector3.zero;

        if (!awake)
        {
            awake = true;
        }
    }

    /// <summary>
    /// CR_Running stays true until StopRoll releases it.
    /// </summary>
    void Roll()
    {
        jumpForward = false;

        if (!RollLock)
        {
            CR_Running = true;

            rollFoward = Random.Range(-3, 3);
            rollSide = Random.Range(0, 2);
            mainWeapon.SetActive(false);

            if (rollSide == 0)
            {
                // If the 3-unit ray to the left hits a collider, the left roll is kept. Otherwise
                // a right roll is played and rollSide is switched to 1, so the sideways direction
                // in FixedUpdate matches the animation.
                if (Physics.Raycast(rayPoint.transform.position, -rayPoint.transform.right, out rayHit, 3f) && rayHit.collider != null)
                {
                    anim.SetTrigger("RollLeft");
                }
                else
                {
                    anim.SetTrigger("RollRight");
                    rollSide = 1;
                }

                RollLock = true;
            }
            else
            {
                // Mirror of the left case: with no collider within 3 units to the right, the roll
                // switches to the left and rollSide becomes 0.
                if (Physics.Raycast(rayPoint.transform.position, rayPoint.transform.right, out rayHit, 3f) && rayHit.collider != null)
                {
                    anim.SetTrigger("RollRight");
                }
                else
                {
                    anim.SetTrigger("RollLeft");
                    rollSide = 0;
                }

                RollLock = true;
            }
        }
    }

    public void PlayHitSound()
    {
        // The pitch is changed even when the clip is skipped because the source is already
        // playing.
        audioSource.pitch = Random.Range(0.9f, 1.1f);
        if (!audioSource.isPlaying)
        {
            audioSource.PlayOneShot(getHitSound, 1f);
        }
    }

    //animation functions

    public void ShortThinkStart()
    {
        StartCoroutine(ShortThink());
    }

    public void MaterialChange()
    {
        StartCoroutine(DieMaterialChange());
    }

    /// <summary>
    /// Animation event at the start of the lunge: the weapon hitbox turns on and FixedUpdate begins
    /// moving forward.
    /// </summary>
    public void WeaponOn()
    {
        mainWeapon.SetActive(true);
        jumpForward = true;

        audioSource.pitch = Random.Range(0.9f, 1.1f);
        audioSource.PlayOneShot(jumpSound);
    }

    /// <summary>
    /// Animation event at the end of the lunge: the enemy stops, and AttackEnding releases
    /// CR_Running 0.5 seconds later.
    /// </summary>
    public void WeaponOff()
    {
        mainWeapon.SetActive(false);
        StartCoroutine(AttackEnding());
        jumpForward = false;

        transform.Translate(Vector3.forward * 0 * Time.deltaTime);
        rb.velocity = Vector3.zero;
    }

    /// <summary>
    /// After landing, the enemy wakes 0.4 seconds later and both fall triggers are cleared.
    /// </summary>
    IEnumerator WaitForAwake()
    {
        yield return new WaitForSeconds(0.4f);

        awake = true;
        anim.ResetTrigger("Landing");
        anim.ResetTrigger("JumpDown");
    }

    IEnumerator AttackEnding()
    {
        yield return new WaitForSeconds(0.5f);
        CR_Running = false;
    }

    IEnumerator RollingTime()
    {
        yield return new WaitForSeconds(0.2f);
        StopRoll();
    }

    /// <summary>
    /// CR_Running stays true after the Jump bool is set; in this class only the AttackEnding,
    /// StopRoll, stagger and think coroutines release it.
    /// </summary>
    public IEnumerator Attack01()
    {
        CR_Running = true;
        rb.velocity = transform.forward * 0;

        shortThinkTimer = Random.Range(0.05f, 0.5f);
        yield return new WaitForSeconds(shortThinkTimer);
        anim.SetBool("Jump", true);
    }

    /// <summary>
    /// A random pause of 0.05 to 0.5 seconds during which the chase logic is idle.
    /// </summary>
    public IEnumerator ShortThink()
    {
        CR_Running = true;
        rb.velocity = transform.forward * 0;

        shortThinkTimer = Random.Range(0.05f, 0.5f);
        yield return new WaitForSeconds(shortThinkTimer);
        CR_Running = false;
    }


    public IEnumerator HitStagger()
    {
        mainWeapon.SetActive(false);

        audioSource.pitch = Random.Range(0.9f, 1.1f);
        PlayHitSound();
        audioSource.PlayOneShot(hitSound);

        anim.SetTrigger("Hit");

        transform.Translate(Vector3.forward * 0 * Time.deltaTime);
        rb.velocity = Vector3.zero;

        CR_Running = true;

        yield return new WaitForSeconds(0.3f);
        CR_Running = false;
    }

    /// <summary>
    /// The enemy is held busy from 0.05 to 0.85 seconds after the hit, then ShortThink adds another
    /// 0.05 to 0.5 seconds.
    /// </summary>
    public IEnumerator MeleeHitStagger()
    {
        mainWeapon.SetActive(false);

        audioSource.pitch = Random.Range(0.9f, 1.1f);
        PlayHitSound();
        audioSource.PlayOneShot(hitSound);

        anim.SetTrigger("Hit");

        transform.Translate(Vector3.forward * 0 * Time.deltaTime);
        rb.velocity = Vector3.zero;

        yield return new WaitForSeconds(0.05f);

        CR_Running = true;

        yield return new WaitForSeconds(0.8f);
        CR_Running = false;
        ShortThinkStart();
    }

    public void JumpSound()
    {
        audioSource.pitch = Random.Range(0.9f, 1.1f);
        audioSource.PlayOneShot(jumpSound, 1.15f);
    }

    /// <summary>
    /// Wheels appear at 1.2 seconds and then every 0.125 seconds: six by 1.825 seconds, and a
    /// seventh at 1.95 seconds only when startWithAutoAim is off.
    /// </summary>
    public IEnumerator SpawnToothWheels()
    {
        yield return new WaitForSeconds(1.2f);
        Instantiate(toothWheel, transform.position, transform.rotation);
        yield return new WaitForSeconds(0.125f);
        Instantiate(toothWheel, transform.position, transform.rotation);
        yield return new WaitForSeconds(0.125f);
        Instantiate(toothWheel, transform.position, transform.rotation);
        yield return new WaitForSeconds(0.125f);
        Instantiate(toothWheel, transform.position, transform.rotation);
        yield return new WaitForSeconds(0.125f);
        Instantiate(toothWheel, transform.position, transform.rotation);
        yield return new WaitForSeconds(0.125f);
        Instantiate(toothWheel, transform.position, transform.rotation);
        if (!ProgressManager.instance.data.startWithAutoAim)
        {
            yield return new WaitForSeconds(0.125f);
            Instantiate(toothWheel, transform.position, transform.rotation);
        }
    }

    /// <summary>
    /// Material swaps happen at 1.3, 1.65, 2.07, 2.59, 3.23, 3.99, 4.87 and 5.87 seconds, with the
    /// gaps growing each time.
    /// </summary>
    IEnumerator DieMaterialChange()
    {
        yield return new WaitForSeconds(1.3f);
        graphics.material = material[0];
        yield return new WaitForSeconds(0.35f);
        graphics.material = material[1];
        yield return new WaitForSeconds(0.42f);
        graphics.material = material[2];
        yield return new WaitForSeconds(0.52f);
        graphics.material = material[3];
        yield return new WaitForSeconds(0.64f);
        graphics.material = material[4];
        yield return new WaitForSeconds(0.76f);
        graphics.material = material[5];
        yield return new WaitForSeconds(0.88f);
        graphics.material = material[6];
        yield return new WaitForSeconds(1f);
        graphics.material = material[7];
    }

    /// <summary>
    /// Skipped while any clip is already playing on this source.
    /// </summary>
    public void IdleSound()
    {
        if (!audioSource.isPlaying)
        {
            audioSource.pitch = Random.Range(0.9f, 1.1f);
            audioSource.PlayOneShot(idleSound);
        }
    }

    public void LandingSound()
    {
        // The pitch is reset to 1 so the landing sound is not shifted by an earlier random pitch.
        audioSource.pitch = 1f;
        audioSource.PlayOneShot(dropToGround);
    }
}
