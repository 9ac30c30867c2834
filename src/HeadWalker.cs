/*
 * Drives a melee enemy that walks toward a target, turns slowly to face it, and attacks when the
 * player is close and almost straight ahead. FixedUpdate chooses the target, moves the body with
 * Translate while zeroing Rigidbody velocity, then checks for an attack and for death. Update
 * picks the rendered material and hides the mesh near the camera. Coroutines share CR_Running as a
 * lock: attacks and staggers set it, timers clear it, and while it is set the body stands still.
 * Death runs once, spawns tooth wheels, and a material fade advances matState for Update to show.
 */
using UnityEngine;
using System.Collections;

public class HeadWalker : EnemyController 
{


    public SkinnedMeshRenderer graphics;
    public Material[] material;
    public Transform safeZone;

    /// <summary>
    /// Step of the death fade. 0 means not started, and 1 to 8 select material[matState - 1] in
    /// Update. Only DieMaterialChange raises it.
    /// </summary>
    int matState = 0;

    RaycastHit hit;

    public AudioClip footstepSound;
    public AudioClip getHitSound;
    public AudioClip attackSound;
    public AudioClip dieSound;

    public CapsuleCollider lastCollider;

    public Material normalMat; 
    public Material deadMat;
    public Material transMat;

    /// <summary>
    /// TransparentEnemy sets this each frame. While it is true, transMat replaces every other
    /// material choice in Update, including the death fade.
    /// </summary>
    public bool trans;

    private void Start()
    {
       
        base.Init();

        anim = gameObject.GetComponent<Animator>();
        enemyWalkSpeed = 1.6f;
        attackDistance = 4.0f;
        // The wake-up radius is two units wider than detectionAttribute.
        detectDistance = detectionAttribute + 2f;


        audioSource = GetComponent<AudioSource>();


        enemyHealth = 120;
        // Health grows by a fifth per new-game-plus level, rounded up. At level 1 it is 120 +
        // Ceil(120 * 1 / 5) = 144.
        enemyHealth += Mathf.Ceil(enemyHealth * ProgressManager.instance.data.newGamePlus / 5);


        target = player;
        playerFocus = true;

        AmbientLight ambLight = GameObject.Find("SceneContent").GetComponent<AmbientLight>();

        Color colour = ambLight.materialColor;
        Color secondColor = new Color(0, 0, 0, 0);
        Color colorNormal = graphics.material.GetColor("_Tint");

        // If the scene's ambient colour is anything but (0,0,0,0), every fade material gets that
        // tint. Otherwise each gets the tint read from the renderer's current material.
        foreach (Material mat in material)
        {
            if (colour != secondColor)
            {
                mat.SetColor("_Tint", colour);
            }
            else
            {
                mat.SetColor("_Tint", colorNormal);
            }
        }

    }

    private void Update()
    {
        if (!pauzed)
        {
            MeleeHitTimer();
        }

        if (trans == true)
        {
            graphics.material = transMat;
        }
        else if (trans == false)
        {
            // During the fade, matState 1 to 8 picks material[0] to material[7], so the array
            // needs at least eight entries once DieMaterialChange runs.
            if (enemyIsDead == true && matState != 0)
            {
                graphics.material = material[matState - 1];
            }
            else
            {
                graphics.material = normalMat;
            }
        }
        float distance = Vector3.Distance(transform.position, Camera.main.transform.position);

        // Within 2 units of the main camera the mesh is hidden. At exactly 2 neither branch fires,
        // so the last state is kept.
        if (distance < 2f && graphics.enabled == true)
        {
            graphics.enabled = false;
        }
        else if (distance > 2f && graphics.enabled == false)
        {
            graphics.enabled = true;
        }


    }
    void FixedUpdate()
    {

        GeneralAI();

        // Without player focus the enemy heads for safeZone, and the distance checks below then
        // measure to safeZone, not to the player.
        if (playerFocus == false)
        {
            target = safeZone;
        }

        if (CR_Running == false)
        {
            if (enemyIsDead == false)
            {
                if (trapActive == false)
                {
                    if (Vector3.Distance(target.position, transform.position) < detectDistance)
                    {
                        if (awake == false)
                        {
                            awake = true;
                        }
                    }


                    // Coming within 4 units of the current target while awake restores player
                    // focus, unless cantFocus is still set by TurnOffPlayerFocus. This is how an
                    // enemy sent to safeZone goes back to chasing once it arrives.
                    if (Vector3.Distance(target.position, transform.position) < 4)
                    {
                        if (awake == true)
                        {
                            if (cantFocus == false)
                            {
                                playerFocus = true;
                            }
                        }
                    }



                    if (awake == true)
                    {
                        if (playerFocus == true)
                        {
                            if (cantFocus == false)
                            {
                                // With focus, the target comes from pathFinding rather than
                                // straight from player.
                                target = pathFinding.target;
                            }

                        }

                        //look at target
                        Vector3 lookPos = target.position - transform.position;
                        // Height is dropped so the enemy turns only about the vertical axis, and
                        // the walk checks use the horizontal gap.
                        lookPos.y = 0;

                        if (pauzed == false && enemyIsDead == false)
                        {
                            // Turns a fixed fraction of the remaining angle per physics step: with
                            // a 0.02 s step, 2 percent. A factor of 0 while paused leaves the
                            // rotation unchanged.
                            transform.rotation = Quaternion.Slerp(transform.rotation, Quaternion.LookRotation(lookPos), 1 * Time.fixedDeltaTime);
                        }
                        else
                        {
                            transform.rotation = Quaternion.Slerp(transform.rotation, Quaternion.LookRotation(lookPos), 0);
                        }


                        // fighting motion
                        if (target.tag == "Player" && playerFocus == true)
                        {
                            // Walks only while the horizontal gap is over 2.3 units. Velocity is
                            // zeroed every step, so the body moves by Translate alone and
                            // collisions don't leave it with momentum.
                            if (lookPos.magnitude > 2.3f && CR_Running == false && pauzed == false)
                            {

                                transform.Translate(Vector3.forward * enemyWalkSpeed * Time.fixedDeltaTime);
                                rb.velocity = Vector3.zero;
                                anim.SetBool("Walking", true);
                            }
                            else
                            {
                                transform.Translate(Vector3.forward * 0f);
                                rb.velocity = Vector3.zero;
                                anim.SetBool("Walking", false);
                            }

                            if (lookPos.magnitude < 2.3f)
                            {
                                transform.Translate(Vector3.forward * 0f);
                                rb.velocity = Vector3.zero;
                                anim.SetBool("Walking", false);
                            }
                        }
                        else //exploring & no line of sight motion
                        {
                            // With a non-player target it keeps walking until it stands exactly on
                            // the target's horizontal position.
                            if (lookPos.magnitude > 0 && CR_Running == false && pauzed == false)
                            {

                                transform.Translate(Vector3.forward * enemyWalkSpeed * Time.fixedDeltaTime);
                                rb.velocity = Vector3.zero;
                                anim.SetBool("Walking", true);
                            }
                            else
                            {
                                transform.Translate(Vector3.forward * 0f);
                                rb.velocity = Vector3.zero;
                                anim.SetBool("Walking", false);
                            }

                            if (lookPos.magnitude == 0)
                            {
                                transform.Translate(Vector3.forward * 0f);
                                rb.velocity = Vector3.zero;
                                anim.SetBool("Walking", false);
                            }
                        }
                    }
                    else
                    {
                        // Every branch that doesn't walk clears Walking so the animator leaves the
                        // walk cycle.
                        transform.Translate(Vector3.forward * 0f);
                        rb.velocity = Vector3.zero;
                        anim.SetBool("Walking", false);

                    }
                }
                else
                {
                    transform.Translate(Vector3.forward * 0f);
                    rb.velocity = Vector3.zero;
                    anim.SetBool("Walking", false);
                }
            }
            else
            {
                transform.Translate(Vector3.forward * 0f);
                rb.velocity = Vector3.zero;
                anim.SetBool("Walking", false);
            }
        }
        else
        {
            transform.Translate(Vector3.forward * 0f);
            rb.velocity = Vector3.zero;
            anim.SetBool("Walking", false);
        }

        // light attack when close to player, lookAngle shows how close the player is

        lookangle = Vector3.Angle(transform.forward, playerGroundPoint.position - transform.position);

        // Attacks only when all of these hold: the player's ground point is within 10 degrees of
        // facing, it is closer than attackDistance + 0.75 = 4.75 units, the base layer is in an
        // Idle-tagged state, and no coroutine holds CR_Running.
        if (lookangle < 10 && Vector3.Distance(playerGroundPoint.position, transform.position) < attackDistance + 0.75f)
        {
            if (anim.GetCurrentAnimatorStateInfo(0).IsTag("Idle"))
            {
                playerLookDirection = player.eulerAngles.y;

                if (CR_Running == false)
                {
                    anim.SetBool("Walking", false);
                    StartCoroutine(Attack());
                }

            }
        }


        playerLookDirectionReturnValue = playerFacingDirection.transform.localEulerAngles.y;

        hitDirection = playerDetector.GetComponent<GetPlayerDirection>().theDirection;

        if (enemyIsDead == false)
        {
            if (enemyHealth <= 0)
            {
                // Runs once, because enemyIsDead flips below, so the kill is counted a single
                // time. Stopping coroutines first cancels any stagger or attack before CR_Running
                // is set to block the movement and attack checks.
                StopAllCoroutines();
                CR_Running = true;
                anim.SetTrigger("Die");
             
                // The body colliders go off and lastCollider takes over for the corpse.
                GetComponent<CapsuleCollider>().enabled = false;
                GetComponent<BoxCollider>().enabled = false;

                lastCollider.enabled = true;
                StartCoroutine(SpawnToothWheels());
                rb.velocity = transform.forward * 0f;
                audioSource.PlayOneShot(dieSound);

                enemyIsDead = true;

                HitEffect();
                ProgressManager.instance.GetComponent<KillCounter>().Count();
            }
        }
        else
        {

            if(enemyHealth <= 0)
            {
                // While dead, if the base layer is neither in a Die-tagged state nor
                // mid-transition, any pending Hit trigger is cleared and Die fires again, which
                // pulls the animator back into death.
                if (anim.GetCurrentAnimatorStateInfo(0).IsTag("Die") == false && anim.IsInTransition(0) == false)
                {
                    anim.ResetTrigger("Hit");
                    anim.SetTrigger("Die");
                }
            }
        }

    }

    public override void GotHit()
    {
        if (!enemyIsDead)
        {
            // Coroutines are stopped only for a living enemy or one with health left, so a dead
            // enemy's tooth-wheel spawning and material fade keep running when it is hit again.
            // This also cancels a running FocusTimer, which leaves cantFocus set until
            // TurnOffPlayerFocus runs again.
            StopAllCoroutines();
        }

        if (enemyHealth > 0)
        {
            StopAllCoroutines();
            StartCoroutine(HitStagger());
            HitEffect();
        }


        if (awake == false)
        {
            awake = true;
        }

        // Unlike GotMeleeHit, a hit here also forces player focus.
        playerFocus = true;
    }
    /// <summary>
    /// Same as GotHit, except it starts the longer MeleeHitStagger and leaves playerFocus
    /// unchanged.
    /// </summary>
    public override void GotMeleeHit()
    {
        if (!enemyIsDead)
        {
            StopAllCoroutines();
            StopAllCoroutines();
            StopAllCoroutines();
        }

        if (enemyHealth > 0)
        {
            StopAllCoroutines();
            StopAllCoroutines();
            StopAllCoroutines();
            StartCoroutine(MeleeHitStagger());
            HitEffect();
        }


        if (awake == false)
        {
            awake = true;
        }
    }

    /// <summary>
    /// Locks CR_Running, waits a random 0.01 to 0.1 s, then fires the attack. The lock is not
    /// released here. AttackEnding releases it one second after AttackColliderOff.
    /// </summary>
    public IEnumerator Attack()
    {
        CR_Running = true;

        rb.velocity = transform.forward * 0f;

        shortThinkTimer = Random.Range(0.01f, 0.1f);

        yield return new WaitForSeconds(shortThinkTimer);

        anim.SetTrigger("Attack");
        audioSource.PlayOneShot(attackSound);

    }

    /// <summary>
    /// Timeline from the hit: Hit fires at 0 and is reset at 0.05 s so it can't fire twice, and
    /// CR_Running holds from 0.05 s to 0.35 s. AttackColliderOff also starts AttackEnding, which
    /// clears CR_Running again at 1 s.
    /// </summary>
    public IEnumerator HitStagger()
    {
        mainWeapon.SetActive(false);
        // The random pitch stays on the audio source, so later one-shots from it use that pitch
        // too.
        audioSource.pitch = Random.Range(0.9f, 1.1f);

        // The hit sound is skipped if the source is already playing.
        if (audioSource.isPlaying == false)
        {
            audioSource.PlayOneShot(getHitSound);
        }

        anim.SetTrigger("Hit");

        AttackColliderOff();

        yield return new WaitForSeconds(0.05f);

        anim.ResetTrigger("Hit");


        CR_Running = true;

        yield return new WaitForSeconds(0.3f);

        CR_Running = false;
    }
    /// <summary>
    /// Holds the lock longer than HitStagger. CR_Running is set at 0.05 s, Hit is reset at 0.35 s,
    /// and velocity is zeroed at 0.85 s, followed by a random 0.05 to 0.3 s wait. The AttackEnding
    /// started at 0 clears the lock at 1 s, so the stagger ends between 0.9 s and 1 s.
    /// </summary>
    public IEnumerator MeleeHitStagger()
    {
        mainWeapon.SetActive(false);
        audioSource.pitch = Random.Range(0.9f, 1.1f);

        if (audioSource.isPlaying == false)
        {
            audioSource.PlayOneShot(getHitSound);
        }

        anim.SetTrigger("Hit");

        AttackColliderOff();

        yield return new WaitForSeconds(0.05f);

  
        CR_Running = true;

        yield return new WaitForSeconds(0.3f);

        anim.ResetTrigger("Hit");

        yield return new WaitForSeconds(0.5f);

        print("end of stagger");

        CR_Running = true;
        rb.velocity = transform.forward * 0f;

        shortThinkTimer = Random.Range(0.05f, 0.3f);

        yield return new WaitForSeconds(shortThinkTimer);

        CR_Running = false;
    }

    public IEnumerator SpawnToothWheels()
    {
        //spawn wheels after 2 seconds
        //slow down between wheel spawns

        yield return new WaitForSeconds(2f);
        // Spawns seven wheels at the body's position: the first 2 s after death, the rest 0.125 s
        // apart, the last at 2.75 s. Mass is then raised to 25.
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

        yield return new WaitForSeconds(0.125f);
        Instantiate(toothWheel, transform.position, transform.rotation);

        rb.mass = 25;

    }

    public void FootStep()
    {
        audioSource.PlayOneShot(footstepSound);
    }

    public void AttackColliderOn()
    {
        mainWeapon.SetActive(true);

    }
    /// <summary>
    /// Turning the weapon off also schedules the CR_Running release one second later, so every
    /// attack or stagger that passes through here unlocks movement.
    /// </summary>
    public void AttackColliderOff()
    {
        mainWeapon.SetActive(false);
        StartCoroutine(AttackEnding());
    }

    IEnumerator AttackEnding()
    {
        yield return new WaitForSeconds(1f);

        CR_Running = false;
    }

    /// <summary>
    /// Raises matState eight times: the first at once, the last 4.57 s later (0.35 + 0.42 + 0.52 +
    /// 0.64 + 0.76 + 0.88 + 1). Update shows the result only once enemyIsDead is true. Each run
    /// adds eight, so it expects to run once per enemy.
    /// </summary>
    IEnumerator DieMaterialChange()
    {
        matState++;

        yield return new WaitForSeconds(0.35f);
        matState++;

        yield return new WaitForSeconds(0.42f);
        matState++;

        yield return new WaitForSeconds(0.52f);
        matState++;

        yield return new WaitForSeconds(0.64f);
        matState++;

        yield return new WaitForSeconds(0.76f);
        matState++;

        yield return new WaitForSeconds(0.88f);
        matState++;

        yield return new WaitForSeconds(1f);
        matState++;


    }
    public void MaterialChange()
    {
        StartCoroutine(DieMaterialChange());
    }

    /// <summary>
    /// Sends the enemy toward safeZone on the next FixedUpdate and blocks re-focusing for 2.5 s.
    /// </summary>
    public void TurnOffPlayerFocus()
    {
        playerFocus = false;
        cantFocus = true;
        StartCoroutine(FocusTimer());
    }

    IEnumerator FocusTimer()
    {
        yield return new WaitForSeconds(2.5f);
        cantFocus = false;
    }

}
