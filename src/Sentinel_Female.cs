/*
 * Runs an enemy that wakes when the player comes near, turns and walks toward its pathfinding
 * target, and attacks with either a close swing or a spike shot depending on angle, distance and a
 * reload timer. Attacks, staggers and pauses run as coroutines that set the shared CR_Running
 * flag. FixedUpdate reads that flag to freeze movement and to hold back new attacks until a
 * coroutine clears it. Hit callbacks add sound, knockback and short pauses. On death the enemy
 * locks itself, disables its colliders and later spawns a burst of toothWheel objects.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;

public class Sentinel_Female : EnemyController
{
    public AudioClip footstepSound;
    public AudioClip swingSound;
    public AudioClip DieSound;
    public AudioClip hitGound;

    /// <summary>
    /// When true, the distance check in FixedUpdate never wakes this enemy; within this class only
    /// GotHit, GotMeleeHit or BlockReflect set awake then.
    /// </summary>
    public bool activateOnTrigger;

    public GameObject spikeProjectile;
    /// <summary>
    /// True from the start of Attack02 until two seconds after its trigger; while set, FixedUpdate
    /// keeps turning toward the target even though movement is locked.
    /// </summary>
    bool shooting;
    /// <summary>
    /// Seconds counted toward the next allowed shot; readyToShoot turns true once this passes 4,
    /// and Attack02 clears readyToShoot to start the count again.
    /// </summary>
    float reloadTimer;
    bool readyToShoot;

    public AudioClip attack01Sound;
    public AudioClip attack02Sound;
    public AudioClip dieSound;
    public AudioClip painSound;
    public AudioClip seeYouSound;
    public AudioClip roamSound;

    public AudioClip shootSound;

    /// <summary>
    /// Makes seeYouSound play only on the first wake-up, even if awake is later reset.
    /// </summary>
    bool seeYou;

    /// <summary>
    /// Counts up to roamTimerEnd, then plays roamSound if the main source is idle and picks a new
    /// end.
    /// </summary>
    float roamTimer;

    float roamTimerEnd;
    AudioSource extraAudio;
    KnockEffect knockEffect;

    void Start()
    {
        Init();

        enemyWalkSpeed = 1.1f;
        attackDistance = 0.75f;
        // Detection reaches 5 units beyond detectionAttribute, so the wake radius grows with that
        // value.
        detectDistance = detectionAttribute + 5f;
        enemyHealth = 200;

        // Adds a fifth of base health per newGamePlus level, rounded up: at level 2, 200 * 2 / 5 =
        // 80, giving 280.
        enemyHealth = enemyHealth + Mathf.Ceil((enemyHealth * ProgressManager.instance.data.newGamePlus) / 5);

        audioSource = GetComponent<AudioSource>();
        extraAudio = GetComponentInChildren<AudioSource>();
        // The integer overload of Random.Range excludes its maximum, so the first roam sound waits
        // 10 to 24 whole seconds.
        roamTimerEnd = Random.Range(10, 25);

        knockEffect = GetComponent<KnockEffect>();
    }

    // Update is called once per frame
    void Update()
    {
        // MeleeHitTimer runs only while unpaused.
        if(!pauzed) {
            MeleeHitTimer();
        }

       
    }

    private void FixedUpdate()
    {
        GeneralAI();

        if(!pauzed) {

            if (!readyToShoot)
            {
                // Inside FixedUpdate, Time.deltaTime gives the fixed step, so this counts real
                // physics seconds.
                reloadTimer = reloadTimer + 1 * Time.deltaTime;

                if (reloadTimer > 4f)
                {
                    reloadTimer = 0;
                    readyToShoot = true;
                }
            }

            if(!enemyIsDead) {
                roamTimer = roamTimer + 1 * Time.deltaTime;

                // The idle-source check keeps the roam sound from cutting over pain or attack
                // sounds; if the source is busy, the timer keeps growing and the sound plays on
                // the first idle step.
                if (roamTimer > roamTimerEnd && !audioSource.isPlaying)
                {
                    roamTimer = 0;
                    roamTimerEnd = Random.Range(10, 25);
                    audioSource.PlayOneShot(roamSound);
                }
            }

        }    
        
        // The main movement block below turns only when not shooting, so this block aims the shot
        // during Attack02, when CR_Running would otherwise stop all turning.
        if(shooting)
        {
            if (pathFinding.target != null) {
            target = pathFinding.target;
            }

            Vector3 newDir = target.position - transform.position;
            // Flattening y keeps the enemy upright and makes LookRotation yaw-only.
            newDir.y = 0;
            if(!pauzed) {
                transform.rotation = Quaternion.Slerp(transform.rotation, Quaternion.LookRotation(newDir), 1.5f * Time.deltaTime);
            } else {
                // A Slerp factor of 0 returns the current rotation, so the enemy holds its facing
                // while paused.
                transform.rotation = Quaternion.Slerp(transform.rotation, Quaternion.LookRotation(newDir), 0f * Time.deltaTime);
            }
           
        }



        // Any running attack, stagger or pause, or an active trap, skips all walking and falls
        // through to the stand-still branch below, unless the enemy is dead.
        if (!CR_Running && !trapActive)
        {

            // Wakes only when the pathfinding target is the player itself, so being near the
            // player while tracking another point does not trigger it.
            if (Vector3.Distance(player.position, transform.position) < detectDistance && target == player && !awake && !activateOnTrigger)
            {
                awake = true;

                if (!seeYou)
                {
                    audioSource.PlayOneShot(seeYouSound);
                }

                seeYou = true;
            }

            if (awake && !enemyIsDead)
            {
                // Movement stops while the animator's base layer is in a Reflect- or Attack-tagged
                // state or the Die state; each case sets Moving to false.
                if (!anim.GetCurrentAnimatorStateInfo(0).IsTag("Reflect"))
                {
                    if (!anim.GetCurrentAnimatorStateInfo(0).IsTag("Attack"))
                    {
                        if (!anim.GetCurrentAnimatorStateInfo(0).IsName("Die"))
                        {
                            if (pathFinding.target != null)
                            {
                                target = pathFinding.target;
                            }

                            Vector3 newDir = target.position - transform.position;
                            newDir.y = 0;
                            if(!shooting) {
                            if(!pauzed) {
                            transform.rotation = Quaternion.Slerp(transform.rotation, Quaternion.LookRotation(newDir), 1.5f * Time.deltaTime);
                            } else {
                            transform.rotation = Quaternion.Slerp(transform.rotation, Quaternion.LookRotation(newDir), 0 * Time.deltaTime);                            
                            }
                            }
                            // Chasing the player stops at a flat distance of 0.7, so it halts just
                            // short of the player instead of pushing into them.
                            if (target == player.transform)
                            {
                                if (newDir.magnitude > 0.7 && !CR_Running && !pauzed)
                                {
                                    transform.Translate(Vector3.forward * enemyWalkSpeed * Time.deltaTime);
                                    rb.velocity = Vector3.zero;
                                    anim.SetBool("Moving", true);
                                }
                                else
                                {
                                    transform.Translate(Vector3.forward * 0 * Time.deltaTime);
                                    rb.velocity = Vector3.zero;
                                    anim.SetBool("Moving", false);
                                }

                                if (newDir.magnitude < 0.7f)
                                {
                                    transform.Translate(Vector3.forward * 0 * Time.deltaTime);
                                    rb.velocity = Vector3.zero;
                                    anim.SetBool("Moving", false);
                                }
                            }
                            else
                            {
                                // Any other target, such as a path point, is walked onto until the
                                // flat distance is exactly zero.
                                if (newDir.magnitude > 0 && !CR_Running && !pauzed)
                                {
                                    transform.Translate(Vector3.forward * enemyWalkSpeed * Time.deltaTime);
                                    rb.velocity = Vector3.zero;
                                    anim.SetBool("Moving", true);
                                }
                                else
                                {
                                    transform.Translate(Vector3.forward * 0 * Time.deltaTime);
                                    rb.velocity = Vector3.zero;
                                    anim.SetBool("Moving", false);
                                }

                                if (newDir.magnitude == 0)
                                {
                                    transform.Translate(Vector3.forward * 0 * Time.deltaTime);
                                    rb.velocity = Vector3.zero;
                                    anim.SetBool("Moving", false);
                                }
                            }
                        }
                        else
                        {
                            transform.Translate(Vector3.forward * 0 * Time.deltaTime);
                            rb.velocity = Vector3.zero;
                            anim.SetBool("Moving", false);
                        }
                    }
                    else
                    {
                        transform.Translate(Vector3.forward * 0 * Time.deltaTime);
                        rb.velocity = Vector3.zero;
                        anim.SetBool("Moving", false);
                    }
                }
                else
                {
                    transform.Translate(Vector3.forward * 0 * Time.deltaTime);
                    rb.velocity = Vector3.zero;
                    anim.SetBool("Moving", false);
                }
            }
            else
            {
                transform.Translate(Vector3.forward * 0 * Time.deltaTime);
                rb.velocity = Vector3.zero;
                anim.SetBool("Moving", false);
            }
        }
        else if (!enemyIsDead)
        {
            transform.Translate(Vector3.forward * 0 * Time.deltaTime);
            rb.velocity = Vector3.zero;
            anim.SetBool("Moving", false);
        }

        lookangle = Vector3.Angle(transform.forward, playerGroundPoint.position - transform.position);
        // Starts a swing when the player is within 20 degrees of the enemy's facing and closer
        // than attackDistance + 0.5, that is 1.25 units.
        if (lookangle < 20 && Vector3.Distance(player.position, transform.position) < attackDistance + 0.5f)
        {
            anim.ResetTrigger("Reflect");
            playerLookDirection = player.eulerAngles.y;
            // The CR_Running check keeps a swing already in progress from restarting each physics
            // step.
            if (!CR_Running)
            {
                anim.SetBool("Moving", false);
                print("Attack");
                StartCoroutine(Attack01());
            }
        }

        // Starts a shot when a 5-unit ray from rayPoint hits the player, the player is over 2
        // units away and the reload has finished, so close range is left to the swing.
        if (Physics.Raycast(rayPoint.transform.position, rayPoint.transform.forward, out rayHit, 5) && Vector3.Distance(player.position, transform.position) > 2 && readyToShoot)
        {
            if (rayHit.collider.gameObject.tag == "Player")
            {
                anim.ResetTrigger("Reflect");
                playerLookDirection = rayHit.collider.transform.eulerAngles.y;
                if (!CR_Running)
                {
                    anim.SetBool("Moving", false);
                    print("Attack");
                    StartCoroutine(Attack02());
                }
            }
        }

        // Copies these direction values each step from the helper objects so hit handling can read
        // them.
        playerLookDirectionReturnValue = playerFacingDirection.transform.localEulerAngles.y;
        hitDirection = playerDetector.GetComponent<GetPlayerDirection>().theDirection;

        // !enemyIsDead makes this block run once. WeaponsOff starts AttackEnding, so
        // StopAllCoroutines follows it and CR_Running stays true.
        if (enemyHealth <= 0 && !enemyIsDead)
        {
            WeaponsOff();
            StopAllCoroutines();
            shooting = false;
            CR_Running = true;
            anim.SetTrigger("Die");
            GetComponent<BoxCollider>().enabled = false;
            GetComponent<CapsuleCollider>().enabled = false;
            enemyIsDead = true;
            rb.velocity = transform.forward * 0;
            // Started after StopAllCoroutines so the death drop is not cancelled with the other
            // coroutines.
            StartCoroutine(SpawnToothWheels());
            audioSource.Stop();
            audioSource.PlayOneShot(DieSound);
            HitEffect();
            // Reached once per enemy, so each death adds one to the kill count.
            ProgressManager.instance.GetComponent<KillCounter>().Count();
        }

        

    }

    public void FootStep()
    {
        extraAudio.pitch = Random.Range(0.9f, 1.1f);
        extraAudio.PlayOneShot(footstepSound);
    }

    public override void GotHit()
    {
        // Reactions run only while health is above zero, but awake is set even on the killing hit.
        if (enemyHealth > 0)
        {
            extraAudio.PlayOneShot(hitSound);
            // The pain cry is tried only when the main source is idle, and integer Random.Range(0,
            // 7) yields 0 to 6, so it plays about one time in seven.
            if(!audioSource.isPlaying) {
            audioSource.pitch = Random.Range(0.85f, 1.15f);

            int r = Random.Range(0, 7);
            if(r == 0) {
            audioSource.PlayOneShot(painSound);
            }
            }
            knockEffect.KnockBack();
            HitEffect();
        }

        if (!awake)
        {
            awake = true;
        }
    }

    public override void GotMeleeHit()
    {
        if (enemyHealth > 0)
        {

            // MeleeHitStagger locks movement for 0.8 s after a 0.05 s delay, then chains into
            // ShortThink for a further random pause.
            StartCoroutine(MeleeHitStagger());
            extraAudio.PlayOneShot(hitSound);
            if(!audioSource.isPlaying) {
            audioSource.pitch = Random.Range(0.85f, 1.15f);

            int r = Random.Range(0, 7);
            if(r == 0) {
            audioSource.PlayOneShot(painSound);
            }
            }
            knockEffect.KnockBack();            
            HitEffect();
        }

        if (!awake)
        {
            awake = true;
        }

        
    }

    public override void BlockReflect()
    {
        // StopAllCoroutines cancels any attack or stagger under way before the short pause starts,
        // so the shot it may have stopped is ended here. ShortThink then clears CR_Running so
        // movement can resume.
        StopAllCoroutines();
        shooting = false;
        // The pause is skipped at zero health so a reflect cannot clear the death lock.
        if (enemyHealth > 0)
        {
            StopAllCoroutines();
            ShortThinkStart();
        }

        if (!awake)
        {
            awake = true;
        }
    }

    public void ShortThinkStart()
    {
        StartCoroutine(ShortThink());
    }

    public void WeaponsOn()
    {
        // Weapons stay off during a reflect, so a swing that turns into a reflect deals no hit.
        if (!anim.GetCurrentAnimatorStateInfo(0).IsTag("Reflect"))
        {
            rightWeapon.SetActive(true);
            leftWeapon.SetActive(true);
            audioSource.pitch = Random.Range(0.9f, 1.1f);
            audioSource.PlayOneShot(attack02Sound);
            extraAudio.pitch = Random.Range(0.9f, 1.1f);
            extraAudio.PlayOneShot(swingSound, 0.8f);
        }
    }

    public void WeaponsOff()
    {
        rightWeapon.SetActive(false);
        leftWeapon.SetActive(false);
        // Attack01 never clears CR_Running itself; this AttackEnding call releases the swing lock
        // 1.2 s after the weapons go off.
        StartCoroutine(AttackEnding());

    }

    IEnumerator AttackEnding()
    {
        yield return new WaitForSeconds(1.2f);
        CR_Running = false;
    }

    public IEnumerator Attack01()
    {

        CR_Running = true;
        rb.velocity = transform.forward * 0;
        // A random 0.05 to 0.5 s delay before each attack varies its timing.
        shortThinkTimer = Random.Range(0.05f, 0.5f);
        yield return new WaitForSeconds(shortThinkTimer);
        anim.SetTrigger("Attack01");
        
    }

    public IEnumerator Attack02()
    {

        shooting = true;
        CR_Running = true;
        rb.velocity = transform.forward * 0;
        shortThinkTimer = Random.Range(0.05f, 0.5f);
        yield return new WaitForSeconds(shortThinkTimer);
        anim.SetTrigger("Attack02");
        // Two seconds after the shot starts, the lock and aim are released and readyToShoot is
        // cleared so the 4-second reload begins.
        yield return new WaitForSeconds(2);
        CR_Running = false;
        shooting = false;
        readyToShoot = false;

    }


    public IEnumerator ShortThink()
    {

        // Holds movement for 0.05 to 0.5 s; it is the pause that both BlockReflect and
        // MeleeHitStagger end with.
        CR_Running = true;
        rb.velocity = transform.forward * 0;
        shortThinkTimer = Random.Range(0.05f, 0.5f);
        yield return new WaitForSeconds(shortThinkTimer);
        CR_Running = false;

    }

    public IEnumerator HitStagger()
    {
        audioSource.pitch = 1;
        yield return new WaitForSeconds(0.05f);
        CR_Running = true;
        // Sets a small forward velocity for 0.3 s; at a 0.02 s step this is 10 * 0.02 = 0.2 units
        // per second.
        rb.velocity = transform.forward * 10 * Time.deltaTime;
        yield return new WaitForSeconds(0.3f);
        CR_Running = false;

    }

    public IEnumerator MeleeHitStagger()
    {
        audioSource.pitch = 1;
        yield return new WaitForSeconds(0.05f);
        CR_Running = true;
        yield return new WaitForSeconds(0.8f);
        CR_Running = false;
        ShortThinkStart();
    }


    public void SwingSound()
    {
        extraAudio.pitch = Random.Range(0.9f, 1.1f);
        extraAudio.PlayOneShot(swingSound);
    }

    public IEnumerator SpawnToothWheels()
    {
        // After a 6-second delay, spawns toothWheel copies 0.125 s apart at the body's position:
        // seven in all, or eight when startWithAutoAim is false.
        yield return new WaitForSeconds(6);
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
        if (!ProgressManager.instance.data.startWithAutoAim) {
        yield return new WaitForSeconds(0.125f);
        Instantiate(toothWheel, transform.position, transform.rotation);
        }
    }

    public void ShootLeft()
    {
        extraAudio.pitch = Random.Range(0.9f, 1.1f);
        extraAudio.PlayOneShot(shootSound);
        // Each call fires one spike from the left weapon's pose, and Random.Range(0, 6) gives a
        // one-in-six chance of an attack voice.
        Instantiate(spikeProjectile, leftWeapon.transform.position, leftWeapon.transform.rotation);
        audioSource.pitch = Random.Range(0.9f, 1.1f);
        int r = Random.Range(0, 6);
        if (r == 0) {
        audioSource.PlayOneShot(attack01Sound);
        }
        }

    public void ShootRight()
    {
        extraAudio.pitch = Random.Range(0.9f, 1.1f);
        extraAudio.PlayOneShot(shootSound);
        // Same as ShootLeft but fires from the right weapon's position and rotation.
        Instantiate(spikeProjectile, rightWeapon.transform.position, rightWeapon.transform.rotation);
        int r = Random.Range(0, 6);
        audioSource.pitch = Random.Range(0.9f, 1.1f);
        if ( r == 0) {
        audioSource.PlayOneShot(attack01Sound);
        }
        }
}
