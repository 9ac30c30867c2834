/*
 * Drives a melee enemy that wakes when the player comes within detection range, turns toward and
 * walks at its target, and starts one of two randomly chosen attack coroutines once it faces the
 * target closely enough. FixedUpdate carries the whole per-step loop: pause handling, movement,
 * boss-fight target choice, the attack check and death. The CR_Running flag is shared by the
 * attack, think and stagger coroutines, and while it is set no new movement or attack begins.
 * Attack01 and Attack02 leave the flag set; in this class it is cleared only by AttackEnding,
 * which WeaponsOff starts, and at the end of ShortThink and MeleeHitStagger.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;

public class Sentinel_Male : EnemyController
{
    public AudioClip footstepSound;
    public AudioClip swingSound;
    public AudioClip DieSound;
    public AudioClip hitGound;

    /// <summary>
    /// When true, the proximity check in FixedUpdate never wakes this enemy, so awake must be set
    /// another way, such as by GotHit, GotMeleeHit or BlockReflect.
    /// </summary>
    public bool activateOnTrigger;
    /// <summary>
    /// Boss mode lowers base health to 140, lets TargetCheck choose between player and elise,
    /// ignores pathFinding.target, and spawns five toothWheels on death instead of eight or nine.
    /// </summary>
    public bool bossBattle;

    /// <summary>
    /// Last ground hit from SlopeGroundCheck's downward ray; pos holds its hit point.
    /// </summary>
    RaycastHit currentGround;
    Vector3 pos;

    /// <summary>
    /// Second possible target in boss battles; TargetCheck reads its EliseCombat component, so it
    /// must be assigned whenever bossBattle is set.
    /// </summary>
    public Transform elise;

    public AudioClip attack01Sound;
    public AudioClip attack02Sound;
    public AudioClip dieSound;
    public AudioClip painSound;
    public AudioClip seeYouSound;
    /// <summary>
    /// Makes seeYouSound play only the first time the proximity check wakes the enemy.
    /// </summary>
    bool seeYou;

    /// <summary>
    /// GetComponentInChildren also searches this object itself, so this can be the same source as
    /// audioSource when no child has one.
    /// </summary>
    AudioSource extraAudio;

    KnockEffect knockEffect;

    void Start()
    {
        Init(); //starts enemy Controller's Inti Void

        enemyWalkSpeed = 1.3f;

        attackDistance = 0.75f;

        // Integer Random.Range excludes the upper bound, so this gives 0 or 1; it is rolled again
        // before every attack.
        attackType = Random.Range(0, 2);

        detectDistance = detectionAttribute + 4.5f;

        if (!bossBattle)
        {
            enemyHealth = 250;
        }
        else
        {
            enemyHealth = 140;//Max Hp for Sentinel
        }
        // New Game+ adds a fifth of base health per level, rounded up: a normal Sentinel at
        // newGamePlus 2 gets 250 + ceil(500 / 5) = 350, a boss at level 1 gets 140 + ceil(28) =
        // 168.
        enemyHealth += Mathf.Ceil(enemyHealth * ProgressManager.instance.data.newGamePlus / 5f);

        // Requires an object tagged Player when Start runs; without one the .transform access
        // throws.
        player = GameObject.FindWithTag("Player").transform;
        target = player;

        audioSource = GetComponent<AudioSource>();

        extraAudio = GetComponentInChildren<AudioSource>();

        knockEffect = GetComponent<KnockEffect>();
    }
    /// <summary>
    /// Only the melee hit timer runs per frame and stops while paused; all movement and attack
    /// logic is in FixedUpdate.
    /// </summary>
    void Update()
    {
        if (!pauzed)
        {
            MeleeHitTimer();
        }
    }
    void FixedUpdate()
    {
        GeneralAI();

        // Velocity is zeroed every physics step, so the Translate calls below are the only thing
        // that moves the enemy.
        rb.velocity = new Vector3(0f, 0f, 0f); 

        if (!pauzed)
        {
            // While paused the body is made kinematic so physics cannot push it; it turns dynamic
            // again on the first step after the pause ends.
            rb.isKinematic = false;
        }
        else
        {
            transform.Translate(Vector3.forward * 0f);

            transform.Translate(Vector3.left * 0f);

            rb.isKinematic = true;
        }

        if (awake)
        {
            // Slope snapping applies only once awake; a sleeping enemy keeps its placed height.
            SlopeGroundCheck();

            if (bossBattle)
            {
                TargetCheck();
            }
        }

        // Movement is evaluated only when no coroutine holds CR_Running, no Attack or Reflect
        // animation plays, no trap is active and the game is not paused; otherwise the else branch
        // below clears the walk animation.
        if (!CR_Running && !anim.GetCurrentAnimatorStateInfo(0).IsTag("Attack") && !anim.GetCurrentAnimatorStateInfo(0).IsTag("Reflect") && !trapActive && !pauzed)
        {
            //For Awakening the Enemy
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

                if (!anim.GetCurrentAnimatorStateInfo(0).IsTag("Reflect") && !anim.GetCurrentAnimatorStateInfo(0).IsTag("Attack"))
                {
                    // In normal fights the pathfinding component can redirect the target; in boss
                    // fights the target TargetCheck chose is kept.
                    if (pathFinding.target != null && !bossBattle)
                    {
                        target = pathFinding.target;
                    }

                    Vector3 direction = target.position - this.transform.position;

                    direction.y = 0;

                    if (!pauzed)
                    {
                        // Each step closes 1.5 * deltaTime of the remaining angle, for example 3%
                        // at a 0.02 s step, so turning slows as the enemy nears the target
                        // direction.
                        this.transform.rotation = Quaternion.Slerp(this.transform.rotation, Quaternion.LookRotation(direction), 1.5f * Time.deltaTime);
                    }
                    else
                    {
                        this.transform.rotation = Quaternion.Slerp(this.transform.rotation, Quaternion.LookRotation(direction), 0f * Time.deltaTime);
                    }

                    if (target == player)
                    {
                        // Player and elise targets are approached only to 0.7 units of flat
                        // distance, just under the 1.35-unit attack range below; any other target
                        // is walked toward until the distance is exactly zero.
                        if (direction.magnitude > 0.7)
                        {
                            transform.Translate(Vector3.forward * enemyWalkSpeed * Time.fixedDeltaTime);
                            anim.SetBool("Moving", true);
                        }
                        else
                        {
                            transform.Translate(Vector3.forward * 0f);
                            anim.SetBool("Moving", false);
                        }

                        if (direction.magnitude < 0.7)
                        {
                            transform.Translate(Vector3.forward * 0f);
                            anim.SetBool("Moving", false);
                        }
                    }
                    else if (target == elise)
                    {
                        if (direction.magnitude > 0.7)
                        {
                            transform.Translate(Vector3.forward * enemyWalkSpeed * Time.fixedDeltaTime);
                            anim.SetBool("Moving", true);
                        }
                        else
                        {
                            transform.Translate(Vector3.forward * 0f);
                            anim.SetBool("Moving", false);
                        }

                        if (direction.magnitude < 0.7)
                        {
                            transform.Translate(Vector3.forward * 0f);
                            anim.SetBool("Moving", false);
                        }
                    }
                    else
                    {
                        if (direction.magnitude > 0f)
                        {
                            transform.Translate(Vector3.forward * enemyWalkSpeed * Time.fixedDeltaTime);
                            anim.SetBool("Moving", true);
                        }
                        else
                        {
                            transform.Translate(Vector3.forward * 0f);
                            anim.SetBool("Moving", false);
                        }

                        if (direction.magnitude == 0f)
                        {
                            transform.Translate(Vector3.forward * 0f);
                            anim.SetBool("Moving", false);
                        }
                    }

                }

            }
            else
            {
                // Asleep or dead, the enemy stands still.
                transform.Translate(Vector3.forward * 0f);
                anim.SetBool("Moving", false);
            }
        }
        else
        {
            if (!enemyIsDead)
            {
                transform.Translate(Vector3.forward * 0f);
                // While paused the Moving flag is left untouched, so the animator keeps its last
                // state.
                if (!pauzed)
                {
                    anim.SetBool("Moving", false);
                }
            }
        }

        // The angle is measured to playerGroundPoint when the target is the player, otherwise to
        // the target, and the range check uses target.position. An
        // attack starts when the enemy faces within 10 degrees and stands closer than
        // attackDistance + 0.6, which is 1.35 units.
        lookangle = Vector3.Angle(this.transform.forward, (target == player ? playerGroundPoint.position : target.position) - this.transform.position);
        if (lookangle < 10 && Vector3.Distance(target.position, this.transform.position) < attackDistance + 0.6f)
        {
            // Only the player or an object named Elise is attacked; a pathfinding target within
            // range starts no attack.
            if (target.tag == "Player" || target.name == "Elise")
            {
                anim.ResetTrigger("Reflect");

                playerLookDirection = player.eulerAngles.y;
            
                // The CR_Running check stops a fresh attack coroutine from starting on every
                // physics step while the first one waits out its delay.
                if (!CR_Running)
                {
                    anim.SetBool("Moving", false);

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
        }

        // These are refreshed every physics step, even after death; playerDetector must carry a
        // GetPlayerDirection component or the next line throws.
        playerLookDirectionReturnValue = playerFacingDirection.transform.localEulerAngles.y;

        hitDirection = playerDetector.GetComponent<GetPlayerDirection>().theDirection;

        if (enemyHealth <= 0 && !enemyIsDead)
        {
            // WeaponsOff runs before StopAllCoroutines, so the AttackEnding coroutine it starts is
            // stopped and CR_Running stays true.
            WeaponsOff();

            StopAllCoroutines();

            // Keeps the attack check above from starting new coroutines after death, since
            // AttackEnding never runs to clear it.
            CR_Running = true;

            anim.SetTrigger("Die");

            // Disabling both colliders stops the body from taking further hits; each GetComponent
            // throws here if that collider is missing.
            GetComponent<BoxCollider>().enabled = false;
            GetComponent<CapsuleCollider>().enabled = false;

            enemyIsDead = true;

            rb.velocity = transform.forward * 0f;

            // Started after StopAllCoroutines so it is not cancelled with the others.
            StartCoroutine(SpawnToothWheels());

            audioSource.PlayOneShot(dieSound);

            HitEffect();

            // The enemyIsDead guard makes this kill count run once per enemy.
            ProgressManager.instance.GetComponent<KillCounter>().Count();
        }
    }
    /// <summary>
    /// A pitch between 0.9 and 1.1 keeps repeated footsteps from sounding identical.
    /// </summary>
    public void FootStep()
    {
        extraAudio.pitch = Random.Range(0.9f, 1.1f);

        extraAudio.PlayOneShot(footstepSound);
    }
    /// <summary>
    /// Casts down from one unit above the origin for up to 5 units; only a hit on a collider named
    /// SlopeGround snaps the enemy to 0.2925 above the hit point, so a hit at y = 3.0 places it at
    /// y = 3.2925.
    /// </summary>
    void SlopeGroundCheck()
    {
        Vector3 direction = new Vector3(transform.position.x, transform.position.y + 1, transform.position.z);
        if (Physics.Raycast(direction,Vector3.down, out currentGround, 5f))
        {
            if (currentGround.collider.name == "SlopeGround")
            {
                pos = currentGround.point;
                transform.transform.position = new Vector3(transform.position.x, pos.y + 0.2925f, transform.position.z);

            }                       
        }
    }
    /// <summary>
    /// Stagger, knockback and hit effect happen only while health is above zero; any hit wakes the
    /// enemy, including one with activateOnTrigger set.
    /// </summary>
    public override void GotHit()
    {
        if (enemyHealth > 0)
        {
            StartCoroutine(HitStagger());

            knockEffect.KnockBack();

            HitEffect();
        }
        if (!awake)
        {
            awake = true;
        }
    }
    /// <summary>
    /// Same as GotHit except that MeleeHitStagger also freezes the enemy for a while.
    /// </summary>
    public override void GotMeleeHit()
    {
        if (enemyHealth > 0)
        {
            StartCoroutine(MeleeHitStagger());

            knockEffect.KnockBack();

            HitEffect();
        }
        if (!awake)
        {
            awake = true;
        }
    }

    /// <summary>
    /// A blocked hit only plays the hit sound, with no stagger or knockback.
    /// </summary>
    public override void BlockReflect()
    {
        if (enemyHealth > 0)
        {
            extraAudio.pitch = Random.Range(0.9f, 1.1f);
            extraAudio.PlayOneShot(hitSound);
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
    /// <summary>
    /// Does nothing while a Reflect-tagged state plays; otherwise enables the right weapon, plays
    /// one of two attack voice clips chosen at random, and a swing sound at a varied pitch.
    /// </summary>
    public void RightWeaponOn()
    {
        if (!anim.GetCurrentAnimatorStateInfo(0).IsTag("Reflect"))
        {
            rightWeapon.SetActive(true);

            int attack = Random.Range(0, 2);
            if (attack == 0)
            {
                audioSource.PlayOneShot(attack01Sound);
            }
            if (attack == 1)
            {
                audioSource.PlayOneShot(attack02Sound);
            }

            extraAudio.pitch = Random.Range(0.9f, 1.1f);
            extraAudio.PlayOneShot(swingSound);
        }
    }
    /// <summary>
    /// Mirror of RightWeaponOn for the left weapon.
    /// </summary>
    public void LeftWeaponOn()
    {
        if (!anim.GetCurrentAnimatorStateInfo(0).IsTag("Reflect"))
        {
            leftWeapon.SetActive(true);

            int attack = Random.Range(0, 2);
            if (attack == 0)
            {
                audioSource.PlayOneShot(attack01Sound);
            }
            if (attack == 1)
            {
                audioSource.PlayOneShot(attack02Sound);
            }

            extraAudio.pitch = Random.Range(0.9f, 1.1f);
            extraAudio.PlayOneShot(swingSound);
        }
    }
    /// <summary>
    /// Besides hiding both weapons, starts the two-second AttackEnding timer, the only path here
    /// that clears CR_Running after Attack01 or Attack02.
    /// </summary>
    public void WeaponsOff()
    {
        rightWeapon.SetActive(false);
        leftWeapon.SetActive(false);
        StartCoroutine(AttackEnding());
    }
    IEnumerator AttackEnding()
    {
        yield return new WaitForSeconds(2);
        CR_Running = false;
    }
    /// <summary>
    /// Sets CR_Running, waits a random 0.05 to 0.5 s, then fires the animator trigger; the flag
    /// stays set until AttackEnding clears it.
    /// </summary>
    public IEnumerator Attack01()
    {
        CR_Running = true;

        rb.velocity = transform.forward * 0f;

        shortThinkTimer = Random.Range(0.05f, 0.5f);

        yield return new WaitForSeconds(shortThinkTimer);

        anim.SetTrigger("Attack01");

    }
    public IEnumerator Attack02()
    {
        CR_Running = true;

        rb.velocity = transform.forward * 0f;

        shortThinkTimer = Random.Range(0.05f, 0.5f);

        yield return new WaitForSeconds(shortThinkTimer);


        anim.SetTrigger("Attack02");
    }
    /// <summary>
    /// A short random pause of 0.05 to 0.5 s in which CR_Running blocks movement and attacks.
    /// </summary>
    public IEnumerator ShortThink()
    {
        CR_Running = true;

        rb.velocity = transform.forward * 0f;

        shortThinkTimer = Random.Range(0.05f, 0.5f);

        yield return new WaitForSeconds(shortThinkTimer);
        CR_Running = false;
    }
    /// <summary>
    /// The pain voice plays with a one in seven chance, since Random.Range(0, 7) gives 0 to 6, and
    /// only when audioSource is silent, so it never overlaps another voice clip.
    /// </summary>
    public IEnumerator HitStagger()
    {
        audioSource.pitch = Random.Range(0.85f, 1.15f);

        extraAudio.PlayOneShot(hitSound);

        if (!audioSource.isPlaying)
        {
            int stasis = Random.Range(0, 7);

            if (stasis == 0)
            {
                audioSource.PlayOneShot(painSound);
            }
        }

        yield return new WaitForSeconds(0.05f);

    }
    /// <summary>
    /// After 0.05 s, holds CR_Running for 0.8 s so the enemy neither moves nor attacks, then chains
    /// into ShortThink for a further 0.05 to 0.5 s.
    /// </summary>
    public IEnumerator MeleeHitStagger()
    {
        audioSource.pitch = Random.Range(0.85f, 1.15f);

        audioSource.pitch = 1f;

        extraAudio.PlayOneShot(hitSound);

        if (!audioSource.isPlaying)
        {
            int stasis = Random.Range(0, 7);

            if (stasis == 0)
            {
                audioSource.PlayOneShot(painSound);
            }
        }
        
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
    /// <summary>
    /// Waits 6 s, then spawns toothWheels 0.125 s apart at the current transform: five in boss
    /// battles, otherwise eight, or nine when startWithAutoAim is off.
    /// </summary>
    public IEnumerator SpawnToothWheels()
    {
        yield return new WaitForSeconds(6f);

        Instantiate(toothWheel, transform.position, transform.rotation);

        yield return new WaitForSeconds(0.125f);

        Instantiate(toothWheel, transform.position, transform.rotation);

        yield return new WaitForSeconds(0.125f);

        Instantiate(toothWheel, transform.position, transform.rotation);

        yield return new WaitForSeconds(0.125f);

        Instantiate(toothWheel, transform.position, transform.rotation);

        yield return new WaitForSeconds(0.125f);

        Instantiate(toothWheel, transform.position, transform.rotation);

        if (!bossBattle)
        {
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
    }
    /// <summary>
    /// Ties go to elise because the test is strictly less than; once elise is dead the target
    /// reverts to the player and stays there.
    /// </summary>
    void TargetCheck()
    {
        float playerDist = Vector3.Distance(player.position, transform.position);
        float eliseDist = Vector3.Distance(elise.position, transform.position);

        if (!elise.GetComponent<EliseCombat>().dead)
        {
            if (playerDist < eliseDist)
            {
                target = player;
            }
            else
            {
                target = elise;
            }
        }
        else
        {
            if (target != player)
            {
                target = player;
            }
        }
    }
    public void JumpSound()
    {
        // The 1.6 volume scale makes this louder than the same clip played through RightWeaponOn
        // or LeftWeaponOn.
        audioSource.PlayOneShot(attack02Sound,1.6f);
    }
}
