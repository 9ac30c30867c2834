/*
 * A melee enemy that walks toward the pathFinding target once the player is within detectDistance
 * and stops within 0.7 units. When the player is within 20 degrees of its facing and
 * attackDistance + 0.75 units, it starts one of two randomized attack coroutines. CR_Running is
 * the shared lock: attacks, staggers and ShortThink set it, and AttackEnding clears it after the
 * weapon goes off. Movement and new attacks run only while it is false. Hits knock it back through
 * KnockEffect and stagger it. On death, hitDirection picks a death animation and a matching slide,
 * which DeathSlides continues each physics step until its ray meets something.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;

public class Clown : EnemyController
{
    public SkinnedMeshRenderer graphics;
    public Material[] material;
    /// <summary>
    /// While true, DeathSlides moves the body forward at 2 units per second.
    /// </summary>
    public bool backwardsSlide;
    /// <summary>
    /// While true, DeathSlides moves the body backward at 2 units per second.
    /// </summary>
    public bool forwardSlide;

    public AudioClip footstepSound;
    public AudioClip swingSound;
    public AudioClip DieSound;
    public AudioClip hitGound;

    /// <summary>
    /// When set, the proximity check never wakes this enemy; hits and BlockReflect still do.
    /// </summary>
    public bool activateOnTrigger;

    AudioSource extraAudio;
    KnockEffect knockEffect;
    // Use this for initialization
    void Start()
    {
        Init();

        enemyWalkSpeed = 1.4f;
        attackDistance = 0.75f;
        // Redrawn before each attack, so this first value is only a starting state.
        attackType = Random.Range(0, 2);
        detectDistance = detectionAttribute + 6.5f;
        enemyHealth = 88;
        // New game plus scaling: at level 1, 88 + ceil(17.6) = 106.
        enemyHealth += Mathf.Ceil(enemyHealth * ProgressManager.instance.data.newGamePlus / 5f);
        audioSource = GetComponent<AudioSource>();
        extraAudio = GetComponentInChildren<AudioSource>();
        knockEffect = GetComponent<KnockEffect>();

        // A materialColor other than (0,0,0,0) tints every material; otherwise each gets the
        // renderer's current tint.
        AmbientLight amLight = GameObject.Find("SceneContent").GetComponent<AmbientLight>();
        Color ambColor = amLight.materialColor;
        Color testColor = new Color(0, 0, 0, 0);

        Color defaultColor = graphics.material.GetColor("_Tint");

        foreach (Material mat in material)
        {
            if (ambColor != testColor)
            {
                mat.SetColor("_Tint", ambColor);
            }

            else
            {
                mat.SetColor("_Tint", defaultColor);
            }
        }
    }

    // Update is called once per frame
    void Update()
    {
        if (!pauzed)
        {
            MeleeHitTimer();
        }
    }

    void FixedUpdate()
    {
        // Death slides advance only while the clown is not paused.
        if (!pauzed)
        {
            DeathSlides();
        }

        GeneralAI();

        if (CR_Running == false)
        {
            // Proximity wakes the clown only while its target is still the player.
            if (Vector3.Distance(player.position, transform.position) < detectDistance && target == player && awake == false && !activateOnTrigger)
            {
                awake = true;
            }

            // Movement pauses while the animator is in a state tagged "Reflect".
            if (awake == true && enemyIsDead == false && !trapActive && !anim.GetCurrentAnimatorStateInfo(0).IsTag("Reflect"))
            {
                // Keeps the previous target when pathFinding has none.
                if(pathFinding.target != null)
                {
                    target = pathFinding.target;
                }

                var dir = (target.position - transform.position);
                dir.y = 0;

                if (!pauzed)
                {
                    transform.rotation = Quaternion.Slerp(transform.rotation, Quaternion.LookRotation(dir), (1.5f * Time.deltaTime));
                }

                else
                {
                    transform.rotation = Quaternion.Slerp(transform.rotation, Quaternion.LookRotation(dir), (0f * Time.deltaTime));
                }

                // Walks until within 0.7 units of the player; at exactly 0.7 the else branch
                // already stops it.
                if (target == player)
                {
                    if (dir.magnitude > 0.7 && CR_Running == false && !pauzed)
                    {
                        transform.Translate(Vector3.forward * enemyWalkSpeed * Time.deltaTime);
                        rb.velocity = Vector3.zero;
                        anim.SetBool("isWalking", true);
                    }

                    else
                    {
                        transform.Translate(Vector3.forward * 0 * Time.deltaTime);
                        rb.velocity = Vector3.zero;
                        anim.SetBool("isWalking", false);
                    }

                    if(dir.magnitude < 0.7)
                    {
                        transform.Translate(Vector3.forward * 0 * Time.deltaTime);
                        rb.velocity = Vector3.zero;
                        anim.SetBool("isWalking", false);
                    }
                }

                else
                {
                    if (dir.magnitude > 0 && CR_Running == false && !pauzed)
                    {
                        transform.Translate(Vector3.forward * enemyWalkSpeed * Time.deltaTime);
                        rb.velocity = Vector3.zero;
                        anim.SetBool("isWalking", true);
                    }

                    else
                    {
                        transform.Translate(Vector3.forward * 0 * Time.deltaTime);
                        rb.velocity = Vector3.zero;
                        anim.SetBool("isWalking", false);
                    }

                    if(dir.magnitude == 0)
                    {
                        transform.Translate(Vector3.forward * 0 * Time.deltaTime);
                        rb.velocity = Vector3.zero;
                        anim.SetBool("isWalking", false);
                    }
                }
            }

            else
            {
                transform.Translate(Vector3.forward * 0 * Time.deltaTime);
                rb.velocity = Vector3.zero;
                anim.SetBool("isWalking", false);
            }
        }
        else if (enemyIsDead == false)
        {
            transform.Translate(Vector3.forward * 0 * Time.deltaTime);
            rb.velocity = Vector3.zero;
            anim.SetBool("isWalking", false);
        }

        // Attack cone: under 20 degrees from facing and under 1.5 units away (0.75 + 0.75). The
        // angle uses playerGroundPoint and the distance uses player.
        lookangle = Vector3.Angle(transform.forward, playerGroundPoint.position - transform.position);
        if (lookangle < 20 && Vector3.Distance(player.position, transform.position) < attackDistance + 0.75f)
        {
            anim.ResetTrigger("Reflect");
            playerLookDirection = player.eulerAngles.y;

            // Each attack coroutine sets CR_Running immediately, so only one starts per opening.
            if (CR_Running == false)
            {
                anim.SetBool("isWalking", false);
                attackType = Random.Range(0, 2);
                print("Attack");

                if (attackType == 0)
                {
                    StartCoroutine(Attack01());

                }

                if (attackType == 1)
                {
                    StartCoroutine(Attack02());
                }
            }
        }

        playerLookDirectionReturnValue = playerFacingDirection.transform.localEulerAngles.y;
        hitDirection = playerDetector.GetComponent<GetPlayerDirection>().theDirection;

        // Runs once, because enemyIsDead is set inside each branch.
        if (enemyHealth <= 0 && enemyIsDead == false)
        {
            StopAllCoroutines();
            anim.SetBool("Attack01", false);
            anim.SetBool("Attack02", false);
            CR_Running = true;

            // A hit direction in [0, 90), in (270, 360] or negative gives DieBack with a backward
            // slide; for example, 45 lands here.
            if (hitDirection < 90 && hitDirection >= 0 || hitDirection > 270 && hitDirection <= 360 || hitDirection < 0)
            {
                anim.SetBool("DieBack", true);
                gameObject.GetComponent<BoxCollider>().enabled = false;
                gameObject.GetComponent<CapsuleCollider>().enabled = false;
                enemyIsDead = true;
                rb.velocity = transform.forward * 0;
                StartCoroutine(SpawnToothWheels());
                forwardSlide = true;
                audioSource.PlayOneShot(DieSound);
                HitEffect();
                ProgressManager.instance.GetComponent<KillCounter>().Count();
            }

            else if(hitDirection > 90 && hitDirection < 270)
            {
                anim.SetBool("DieFront", true);
                gameObject.GetComponent<BoxCollider>().enabled = false;
                gameObject.GetComponent<CapsuleCollider>().enabled = false;
                enemyIsDead = true;
                rb.velocity = transform.forward * 0;
                StartCoroutine(SpawnToothWheels());
                backwardsSlide = true;
                audioSource.PlayOneShot(DieSound);
                HitEffect();
                ProgressManager.instance.GetComponent<KillCounter>().Count();
            }
        }
    }

    public void FootStep()
    {
        extraAudio.PlayOneShot(footstepSound);
    }

    /// <summary>
    /// Each slide casts a 0.9-unit ray in its direction of travel and stops on any collider not
    /// named exactly "ToothWheelItem".
    /// </summary>
    void DeathSlides()
    {
        if (backwardsSlide == true)
        {
            transform.Translate(Vector3.forward * 2 * Time.deltaTime);

            if (Physics.Raycast(rayPoint.transform.position, transform.forward, out rayHit, 0.9f))
            {
                if(rayHit.collider != null && rayHit.collider.name != "ToothWheelItem")
                {
                    StopDeathSlide();
                    print("stopped");
                }
            }
        }

        if (forwardSlide == true)
        {
            transform.Translate(Vector3.forward * -2 * Time.deltaTime);

            if (Physics.Raycast(rayPoint.transform.position, -transform.forward, out rayHit, 0.9f))
            {
                if (rayHit.collider != null && rayHit.collider.name != "ToothWheelItem")
                {
                    StopDeathSlide();
                    print("stopped");
                }
            }
        }
    }

    /// <summary>
    /// Clears both slide flags, so DeathSlides stops moving the body, and plays the ground-hit
    /// sound.
    /// </summary>
    public void StopDeathSlide()
    {
        forwardSlide = false;
        backwardsSlide = false;

        rb.velocity = transform.forward * 0;
        transform.Translate(Vector3.forward * 0 * Time.deltaTime);
        extraAudio.PlayOneShot(hitGound);
    }

    /// <summary>
    /// The pitch varies from 0.9 to 1.1, and the hit sound plays only when nothing is playing, so
    /// hits don't stack. This wakes the clown even with activateOnTrigger set.
    /// </summary>
    public override void GotHit()
    {
        StopAllCoroutines();

        if (enemyHealth > 0)
        {
            StopAllCoroutines();
            StartCoroutine(HitStagger());
            audioSource.pitch = Random.Range(0.9f, 1.1f);
            if (!audioSource.isPlaying)
            {
                audioSource.PlayOneShot(hitSound);
            }
            knockEffect.KnockBack();
            HitEffect();
        }

        if (awake == false)
        {
            awake = true;
        }
    }

    public override void GotMeleeHit()
    {
        StopAllCoroutines();

        if (enemyHealth > 0)
        {
            StopAllCoroutines();
            StartCoroutine(MeleeHitStagger());
            audioSource.pitch = Random.Range(0.9f, 1.1f);
            if (!audioSource.isPlaying)
            {
                audioSource.PlayOneShot(hitSound);
            }
            knockEffect.KnockBack();
            HitEffect();
        }

        if (awake == false)
        {
            awake = true;
        }
    }

    /// <summary>
    /// A blocked attack only pauses the clown briefly through ShortThink.
    /// </summary>
    public override void BlockReflect()
    {
        StopAllCoroutines();

        if (enemyHealth > 0)
        {
            StopAllCoroutines();
            ShortThinkStart();
        }

        if (awake == false)
        {
            awake = true;
        }
    }

    public void ShortThinkStart()
    {
        StartCoroutine(ShortThink());
    }

    public void MaterialChange()
    {
        StartCoroutine(DieMaterialChange());
    }

    /// <summary>
    /// The weapon stays off if the swing is reached during a Reflect state.
    /// </summary>
    public void WeaponOn()
    {
        if (!anim.GetCurrentAnimatorStateInfo(0).IsTag("Reflect"))
        {
            rightWeapon.SetActive(true);
        }
    }

    /// <summary>
    /// Releases the attack lock half a second after the weapon turns off.
    /// </summary>
    public void WeaponOff()
    {
        rightWeapon.SetActive(false);
        StartCoroutine(AttackEnding());
    }

    IEnumerator AttackEnding()
    {
        yield return new WaitForSeconds(0.5f);
        CR_Running = false;
    }

    /// <summary>
    /// Locks, stops, waits 0.05–0.5 seconds, then sets the animator's Attack01 flag.
    /// </summary>
    public IEnumerator Attack01()
    {
        CR_Running = true;
        rb.velocity = transform.forward * 0;
        shortThinkTimer = Random.Range(0.05f, 0.5f);
        yield return new WaitForSeconds(shortThinkTimer);
        anim.SetBool("Attack01", true);
    }

    public IEnumerator Attack02()
    {
        CR_Running = true;
        rb.velocity = transform.forward * 0;
        shortThinkTimer = Random.Range(0.05f, 0.5f);
        yield return new WaitForSeconds(shortThinkTimer);
        anim.SetBool("Attack02", true);
    }

    /// <summary>
    /// A random pause of 0.05–0.5 seconds with the lock held.
    /// </summary>
    public IEnumerator ShortThink()
    {
        CR_Running = true;
        rb.velocity = transform.forward * 0;
        shortThinkTimer = Random.Range(0.05f, 0.5f);
        yield return new WaitForSeconds(shortThinkTimer);
        CR_Running = false;
    }

    /// <summary>
    /// Holds CR_Running from 0.05 to 0.25 seconds. The velocity scales with the step length: at
    /// 0.02 seconds it is 0.2 units per second.
    /// </summary>
    public IEnumerator HitStagger()
    {
        rightWeapon.SetActive(false);
        yield return new WaitForSeconds(0.05f);
        CR_Running = true;
        rb.velocity = transform.forward * 10 * Time.deltaTime;
        yield return new WaitForSeconds(0.2f);
        CR_Running = false;
    }

    /// <summary>
    /// The 0.7-second lock is followed by ShortThink, so a melee hit freezes the clown for roughly
    /// 0.8–1.25 seconds in total.
    /// </summary>
    public IEnumerator MeleeHitStagger()
    {
        rightWeapon.SetActive(false);
        yield return new WaitForSeconds(0.05f);
        CR_Running = true;
        yield return new WaitForSeconds(0.7f);
        CR_Running = false;
        ShortThinkStart();
    }

    public void SwingSound()
    {
        extraAudio.PlayOneShot(swingSound);
    }

    /// <summary>
    /// After 1.2 seconds, spawns five toothWheel copies 0.125 seconds apart; the last appears at
    /// 1.7 seconds.
    /// </summary>
    public IEnumerator SpawnToothWheels()
    {
        yield return new WaitForSeconds(1.2f);
        Instantiate(toothWheel, this.transform.position, this.transform.rotation);
        yield return new WaitForSeconds(0.125f);
        Instantiate(toothWheel, this.transform.position, this.transform.rotation);
        yield return new WaitForSeconds(0.125f);
        Instantiate(toothWheel, this.transform.position, this.transform.rotation);
        yield return new WaitForSeconds(0.125f);
        Instantiate(toothWheel, this.transform.position, this.transform.rotation);
        yield return new WaitForSeconds(0.125f);
        Instantiate(toothWheel, this.transform.position, this.transform.rotation);
    }

    /// <summary>
    /// Steps through materials 0 to 7 with growing delays, reaching the last after 4.57 seconds;
    /// the array needs at least eight entries.
    /// </summary>
    IEnumerator DieMaterialChange()
    {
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
}
