/*
 * An enemy built on EnemyController that wakes when the player comes near, walks toward the
 * pathfinding target, and picks between a close swing (Attack01) and a longer jump attack
 * (Attack02). Update raises a guard after the player aims certain weapons at it for a while. The
 * CR_Running flag is shared by the attack, stagger and death code: setting it stops new moves, and
 * AttackEnding clears it 1.5 seconds later. When health reaches zero, it plays a directional
 * death, drops eight toothWheel copies and can step through eight materials. The public hooks at
 * the end toggle colliders, movement flags and sounds; none of them is called from inside this
 * class.
 */
using System.Collections;
using UnityEngine;

public class Monke : EnemyController
{
    public SkinnedMeshRenderer graphics;
    /// <summary>
    /// Start tints every entry, and DieMaterialChange reads indices 0 to 7, so the array needs at
    /// least eight entries.
    /// </summary>
    public Material[] material;
    public bool jump;
    public GameObject blockingCollision;
    /// <summary>
    /// Seconds of guard build-up, kept between 0 and 1.75; blocking turns on only once it reaches
    /// the top of that range.
    /// </summary>
    public float blockingTimer;
    public bool blocking;
    private WeaponControl alisaWeapon;
    private bool slideBack;
    private bool slideForward;
    private bool waitForAttackFinish;
    public AudioClip footstepSound;
    public AudioClip attackSwing;
    public AudioClip gethitSound;
    public AudioClip awakeSound;
    public AudioClip dieSound;
    public AudioClip fallOnGroundSound;
    public AudioClip blockImpactSound;
    public AudioClip cymbalSmash;
    /// <summary>
    /// Length of the forward ray from rayPoint; a Player hit within this range starts the jump
    /// attack.
    /// </summary>
    private float jumpAttackDistance = 4.3f;
    /// <summary>
    /// Half-width in degrees of the cone in front of the player that counts as being aimed at.
    /// </summary>
    private float angle = 30f;
    void Start()
    {
        Init();

        anim = this.gameObject.GetComponent<Animator>();

        alisaWeapon = player.GetComponent<WeaponControl>();

        enemyWalkSpeed = 2.5f;

        attackDistance = 1.6f;

        // Waking range is 4.5 units beyond detectionAttribute, so a detectionAttribute of 2 gives
        // a range of 6.5.
        detectDistance = detectionAttribute + 4.5f;

        audioSource = this.GetComponent<AudioSource>();

        enemyHealth = 110;

        // New Game Plus adds a fifth of the base health per level, rounded up. At level 1 that is
        // 110 + 22 = 132; at level 3 it is 110 + 66 = 176.
        enemyHealth += Mathf.Ceil(enemyHealth * ProgressManager.instance.data.newGamePlus / 5);

        target = player;

        AmbientLight ambLight = GameObject.Find("SceneContent").GetComponent<AmbientLight>();

        Color SceneColor = ambLight.materialColor;

        Color ambLightCompareColor = new Color(0.0f, 0.0f, 0.0f, 0.0f);

        Color DefTint = graphics.material.GetColor("_Tint");

        //replace defaut color with the color given by the scene's light result.

        for (int i = 0; i < material.Length; i++)
        {
            // An ambient colour of all zeros, alpha included, counts as no scene colour, so the
            // renderer's current tint is copied to every material instead.
            if (SceneColor != ambLightCompareColor)
            {
                material[i].SetColor("_Tint", SceneColor);
            }
            else
            {
                material[i].SetColor("_Tint", DefTint);
            }
        }
    }
    void Update()
    {
        // The guard builds only while the player is aiming. Otherwise it drains at one second per
        // second until it is empty, and then blocking is cleared.
        if (alisaWeapon.isAiming == true)
        {
            // The equipped slot is chosen by weaponSwitched, slot 1 when false and slot 2 when
            // true. Its weapon id counts only when it is 1 to 2 or 4 to 11.
            if ((ProgressManager.instance.data.slot01Weapon > 0 && ProgressManager.instance.data.slot01Weapon != 3 && ProgressManager.instance.data.slot01Weapon < 12 && alisaWeapon.weaponSwitched == false) || (ProgressManager.instance.data.slot02Weapon > 0 && ProgressManager.instance.data.slot02Weapon != 3 && ProgressManager.instance.data.slot02Weapon < 12 && alisaWeapon.weaponSwitched == true))
            {
                // Within the 30 degree cone the timer rises, so blocking starts after 1.75 seconds
                // of steady aim. With a counted weapon aimed outside the cone, the timer neither
                // rises nor falls.
                if (Vector3.Angle(player.transform.forward, this.transform.position - player.transform.position) < angle)
                {
                    blockingTimer += 1.0f * Time.deltaTime;

                    if (blockingTimer >= 1.75f)
                    {
                        blocking = true;

                        blockingTimer = 1.75f;
                    }
                }
            }
            else
            {
                blockingTimer -= 1.0f * Time.deltaTime;

                if (blockingTimer <= 0.0f)
                {
                    blocking = false;

                    blockingTimer = 0.0f;
                }
            }
        }
        else
        {
            blockingTimer -= 1.0f * Time.deltaTime;

            if (blockingTimer <= 0.0f)
            {
                blocking = false;

                blockingTimer = 0.0f;
            }
        }

        // The Block bool and blockingCollision change only when the animator's value differs from
        // blocking, so each change of guard touches them once.
        if (blocking == true && anim.GetBool("Block") == false)
        {
            anim.SetBool("Block", true);

            blockingCollision.SetActive(true);
        }

        if (blocking == false && anim.GetBool("Block") == true)
        {
            anim.SetBool("Block", false);

            blockingCollision.SetActive(false);
        }

        if (pauzed == false)
        {
            MeleeHitTimer();
        }
    }
    void FixedUpdate()
    {
        // While paused, the rigidbody is made kinematic, so physics cannot push the enemy.
        // Resuming makes it dynamic again.
        if (pauzed == true)
        {
            this.transform.Translate(Vector3.forward * 0.0f);

            this.transform.Translate(Vector3.left * 0.0f);

            this.transform.Translate(Vector3.up * 0.0f);

            rb.velocity = Vector3.zero;

            rb.isKinematic = true;
        }
        else
        {
            rb.isKinematic = false;
        }

        GeneralAI();

        // Walking and waking are skipped while any coroutine holds CR_Running, while dead, while
        // an Attack-tagged state plays, while blocking or while a trap is active.
        if (CR_Running == false && enemyIsDead == false && waitForAttackFinish == false && blocking == false && trapActive == false)
        {
            // target is still the player at this point, because Start set it and nothing changes
            // it before the enemy wakes.
            if (Vector3.Distance(target.position, this.transform.position) < detectDistance && awake == false)
            {
                awake = true;

                audioSource.PlayOneShot(awakeSound);
            }

            if (awake == true)
            {
                // Once awake, the enemy follows whatever pathFinding.target is. That can be the
                // player or a waypoint, which is why the two branches below differ.
                target = pathFinding.target;

                Vector3 relativePos = (target.position - this.transform.position);

                relativePos.y = 0;

                if (pauzed == false)
                {
                    // The turn closes 1.3 × fixedDeltaTime of the remaining angle each step, which
                    // is about 2.6% at a 0.02 step, so it turns slowly. Height is left out so the
                    // enemy only turns around the vertical axis.
                    this.transform.rotation = Quaternion.Slerp(this.transform.rotation, Quaternion.LookRotation(relativePos), 1.3f * Time.fixedDeltaTime);
                }
                else
                {
                    this.transform.rotation = Quaternion.Slerp(this.transform.rotation, Quaternion.LookRotation(relativePos), 0);
                }

                if (target.tag == "Player")
                {
                    // Toward the player it stops within 1.5 units, which is inside the 2.35 range
                    // of Attack01.
                    if (relativePos.magnitude > 1.5f && CR_Running == false && pauzed == false)
                    {
                        this.transform.Translate(Vector3.forward * enemyWalkSpeed * Time.fixedDeltaTime);

                        rb.velocity = Vector3.zero;

                        anim.SetBool("Walking", true);
                    }
                    else
                    {
                        this.transform.Translate(Vector3.forward * 0.0f);

                        rb.velocity = Vector3.zero;

                        anim.SetBool("Walking", false);
                    }

                    if (relativePos.magnitude < 1.5f)
                    {
                        this.transform.Translate(Vector3.forward * 0.0f);

                        rb.velocity = Vector3.zero;

                        anim.SetBool("Walking", false);
                    }

                }
                else
                {
                    // Toward a non-player target it keeps walking until its flat distance is
                    // exactly zero.
                    if (relativePos.magnitude > 0 && CR_Running == false && pauzed == false)
                    {
                        this.transform.Translate(Vector3.forward * enemyWalkSpeed * Time.fixedDeltaTime);

                        rb.velocity = Vector3.zero;

                        anim.SetBool("Walking", true);
                    }
                    else
                    {
                        this.transform.Translate(Vector3.forward * 0.0f);

                        rb.velocity = Vector3.zero;

                        anim.SetBool("Walking", false);
                    }

                    if (relativePos.magnitude == 0)
                    {
                        this.transform.Translate(Vector3.forward * 0.0f);

                        rb.velocity = Vector3.zero;

                        anim.SetBool("Walking", false);
                    }
                }
            }
            else
            {
                this.transform.Translate(Vector3.forward * 0.0f);

                rb.velocity = Vector3.zero;

                anim.SetBool("Walking", false);
            }
        }
        else
        {
            if (enemyIsDead == false)
            {
                this.transform.Translate(Vector3.forward * 0.0f);

                rb.velocity = Vector3.zero;
            }

            anim.SetBool("Walking", false);
        }

        // Attack01 needs the player's ground point within 20 degrees of facing and the player
        // closer than attackDistance + 0.75, which is 1.6 + 0.75 = 2.35 units.
        lookangle = Vector3.Angle(this.transform.forward, playerGroundPoint.position - this.transform.position);

        if (lookangle < 20 && pauzed == false && Vector3.Distance(player.position, this.transform.position) < attackDistance + 0.75f)
        {
            playerLookDirection = player.eulerAngles.y;

            if (CR_Running == false)
            {
                CR_Running = true; // variable to prevent the next attack until the last one is done. important to prevent him from attacking when the player is gone.

                anim.SetBool("Walking", false);

                StartCoroutine(Attack01()); // start coroutine

                // Returning ends this physics step early, so the jump, death and slide handling
                // below wait until the next FixedUpdate.
                return;
            }
        }

        // The jump attack fires whenever the ray from rayPoint first hits a Player-tagged collider
        // within 4.3 units. A wall in front of the player stops the ray, so no jump attack starts.
        if (Physics.Raycast(rayPoint.transform.position, rayPoint.transform.forward, out rayHit, jumpAttackDistance) && pauzed == false)
        {
            if (rayHit.collider.tag == "Player")
            {
                playerLookDirection = rayHit.collider.transform.eulerAngles.y; // note down players eulerangle at this point (funny how facing somewhere changes how mean this guy is)

                if (CR_Running == false)
                {
                    CR_Running = true; // variable to prevent the next attack until the last one is done. important to prevent him from attacking when the player is gone.

                    anim.SetBool("Walking", false);

                    StartCoroutine(Attack02()); // start coroutine

                    return;
                }
            }
        }

        playerLookDirectionReturnValue = playerFacingDirection.transform.localEulerAngles.y; // note down players eulerangle at this point (funny how facing somewhere changes how mean this guy is)

        hitDirection = playerDetector.GetComponent<GetPlayerDirection>().theDirection;

        // Death runs once, because enemyIsDead is set inside. Setting CR_Running and turning off
        // both colliders also keep further attacks and hits from starting a new move.
        if (enemyHealth <= 0 && enemyIsDead == false)
        {
            // JumpOff starts AttackEnding, so it runs before StopAllCoroutines.
            JumpOff();

            StopAllCoroutines();

            HitEffect();

            CR_Running = true; // make sure he doesn't attack anymore

            this.GetComponent<CapsuleCollider>().enabled = false;
            this.GetComponent<BoxCollider>().enabled = false;

            StartCoroutine(SpawnToothWheels());

            enemyIsDead = true;

            audioSource.PlayOneShot(dieSound);

            mainWeapon.SetActive(false);

            rightWeapon.SetActive(false);

            leftWeapon.SetActive(false);

            ProgressManager.instance.GetComponent<KillCounter>().Count();

            // hitDirection from GetPlayerDirection picks the animation. Values from 0 up to 90,
            // above 270 up to 360, or any negative value give DieFront; values between 90 and 270
            // give DieBack.
            if (hitDirection < 90 && hitDirection >= 0 || hitDirection > 270 && hitDirection <= 360 || hitDirection < 0) // play random side based animations
            {
                anim.SetBool("DieFront", true);
            }

            if (hitDirection > 90 && hitDirection < 270)
            {
                anim.SetBool("DieBack", true);
            }
        }

        if (enemyHealth <= 0 && enemyIsDead == true)
        {
            // If a jump is still active once a Die-tagged state is playing, it is cancelled here.
            if (anim.GetCurrentAnimatorStateInfo(0).IsTag("Die") && jump == true)
            {
                JumpOff();
            }
        }

        // A jump carries the enemy forward 5.8 units per second while the flag is set. The
        // Attack02_Jump check below clears the flag again.
        if (jump == true && pauzed == false)
        {
            this.transform.Translate(Vector3.forward * 5.8f * Time.fixedDeltaTime);

            rb.velocity = Vector3.zero;
        }

        // During DieFront the body slides backward at 10 units per second; during DieBack it
        // slides forward at the same speed. Each slide lasts until SlideOff is called.
        if (slideForward == true)
        {
            this.transform.Translate(Vector3.forward * -10.0f * Time.fixedDeltaTime);

            rb.velocity = Vector3.zero;
        }

        if (slideBack == true)
        {
            this.transform.Translate(Vector3.forward * 10.0f * Time.fixedDeltaTime);

            rb.velocity = Vector3.zero;
        }

        // This flag blocks the walking block above for every Attack-tagged animation state, not
        // only while CR_Running is set.
        if (anim.GetCurrentAnimatorStateInfo(0).IsTag("Attack"))
        {
            waitForAttackFinish = true;
        }
        else
        {
            waitForAttackFinish = false;
        }

        // Outside Attack02_Jump, and when no transition is running, jump is forced off. A jump
        // flag set by JumpOn therefore only moves the enemy during that state.
        if (!anim.GetCurrentAnimatorStateInfo(0).IsName("Attack02_Jump") && !anim.IsInTransition(0))
        {
            this.transform.Translate(Vector3.forward * 0.0f);

            rb.velocity = Vector3.zero;

            jump = false;
        }
    }
    /// <summary>
    /// Stopping all coroutines also cancels any pending AttackEnding. The JumpOff call then starts
    /// a new one, which clears CR_Running 1.5 seconds later even when health is already zero.
    /// </summary>
    public override void GotHit()
    {
        StopAllCoroutines(); // make sure to stop ANY running coroutine.

        jump = false;

        if (enemyHealth > 0)
        {
            StopAllCoroutines();

            StartCoroutine(HitStagger());

            HitEffect();
        }

        JumpOff(); // if he jumps and the player hits him, cancel jump

        if (awake == false)
        {
            awake = true;
        }
    }
    /// <summary>
    /// Same flow as GotHit, but it runs the longer MeleeHitStagger.
    /// </summary>
    public override void GotMeleeHit()
    {
        StopAllCoroutines(); // make sure to stop ANY running coroutine.

        StopAllCoroutines(); // make sure to stop ANY running coroutine.

        StopAllCoroutines(); // make sure to stop ANY running coroutine.

        jump = false;

        if (enemyHealth > 0)
        {
            StopAllCoroutines();

            StopAllCoroutines();

            StopAllCoroutines();

            StartCoroutine(MeleeHitStagger());

            HitEffect();
        }

        JumpOff(); // if he jumps and the player hits him, cancel jump

        if (awake == false)
        {
            awake = true;
        }
    }
    /// <summary>
    /// Chooses the slide direction from the death state that is playing; in any other state nothing
    /// changes.
    /// </summary>
    public void SlideOn()
    {
        if (anim.GetCurrentAnimatorStateInfo(0).IsName("DieBack"))
        {
            slideBack = true;
        }

        if (anim.GetCurrentAnimatorStateInfo(0).IsName("DieFront"))
        {
            slideForward = true;
        }
    }
    public void SlideOff()
    {
        slideBack = false; slideForward = false;

        this.transform.Translate(Vector3.forward * 0.0f);
    }
    /// <summary>
    /// Stops rigidbody motion, then fires the trigger one short wait later. CR_Running was already
    /// set by FixedUpdate and stays set until AttackEnding clears it.
    /// </summary>
    public IEnumerator Attack01()
    {
        rb.velocity = this.transform.forward * 0.0f;

        yield return new WaitForSeconds(0.02f);

        anim.SetTrigger("Attack01");
    }
    public IEnumerator Attack02()
    {
        yield return new WaitForSeconds(0.02f);

        anim.SetTrigger("Attack02");
    }
    /// <summary>
    /// Timeline: the weapons go off at once, the lock starts at 0.05 s, and normal behaviour
    /// returns at 0.35 s. The AttackEnding calls started by JumpOff also clear the lock 1.5 s after
    /// each call.
    /// </summary>
    public IEnumerator HitStagger()
    {
        mainWeapon.SetActive(false);

        rightWeapon.SetActive(false);

        leftWeapon.SetActive(false);

        audioSource.pitch = Random.Range(0.9f, 1.1f);    // hitsound pitch

        if (!audioSource.isPlaying)
        {
            audioSource.PlayOneShot(gethitSound); // hitsound
        }

        anim.SetTrigger("Hit");

        AttackColliderOff(); // if a wind-up attack collider has been activated, deactivate it.

        JumpOff(); // if he jumps and the player hits him, cancel jump

        yield return new WaitForSeconds(0.05f);

        anim.ResetTrigger("Hit");

        CR_Running = true; // lock enemy's behaviour to only follow this coroutine.

        JumpOff(); // if he jumps and the player hits him, cancel jump

        yield return new WaitForSeconds(0.3f);

        CR_Running = false; // allow normal behaviour

        JumpOff(); // if he jumps and the player hits him, cancel jump
    }
    /// <summary>
    /// Timeline: lock at 0.05 s, trigger reset at 0.35 s, end of the stun at 0.85 s, then a random
    /// 0.05 to 0.3 s pause, so control returns between 0.9 and 1.15 s after the hit.
    /// </summary>
    public IEnumerator MeleeHitStagger()
    {
        mainWeapon.SetActive(false);

        rightWeapon.SetActive(false);

        leftWeapon.SetActive(false);

        audioSource.pitch = Random.Range(0.9f, 1.1f);    // hitsound pitch

        if (!audioSource.isPlaying)
        {
            audioSource.PlayOneShot(gethitSound); // hitsound
        }

        anim.SetTrigger("Hit");

        AttackColliderOff(); // if a wind-up attack collider has been activated, deactivate it.

        JumpOff(); // if he jumps and the player hits him, cancel jump

        yield return new WaitForSeconds(0.05f);

        CR_Running = true; // lock enemy's behaviour to only follow this coroutine.

        yield return new WaitForSeconds(0.3f);

        anim.ResetTrigger("Hit");

        // the melee hit stagger has a longer stuntime

        yield return new WaitForSeconds(0.5f);   // stuntime

        print("end of stagger");

        CR_Running = true; // lock enemy's behaviour to only follow this coroutine.

        rb.velocity = this.transform.forward * 0.0f;

        JumpOff(); // if he jumps and the player hits him, cancel jump

        // shortThinkTimer is a field inherited from EnemyController, so any other code reading it
        // sees this latest random pause.
        shortThinkTimer = Random.Range((0.05f), (0.3f));

        yield return new WaitForSeconds(shortThinkTimer); // stuntime

        CR_Running = false; // allow normal behaviour

        JumpOff(); // if he jumps and the player hits him, cancel jump
    }
    /// <summary>
    /// Spawns eight toothWheel copies at the body's position. The first appears 2 s after death and
    /// the rest follow every 0.125 s, with the last at 2.875 s.
    /// </summary>
    public IEnumerator SpawnToothWheels()
    {
        yield return new WaitForSeconds(2.0f);

        Instantiate(toothWheel, this.transform.position, this.transform.rotation);

        yield return new WaitForSeconds(0.125f);

        Instantiate(toothWheel, this.transform.position, this.transform.rotation);

        yield return new WaitForSeconds(0.125f);

        Instantiate(toothWheel, this.transform.position, this.transform.rotation);

        yield return new WaitForSeconds(0.125f);

        Instantiate(toothWheel, this.transform.position, this.transform.rotation);

        yield return new WaitForSeconds(0.125f);

        Instantiate(toothWheel, this.transform.position, this.transform.rotation);

        yield return new WaitForSeconds(0.125f);

        Instantiate(toothWheel, this.transform.position, this.transform.rotation);

        yield return new WaitForSeconds(0.125f);

        Instantiate(toothWheel, this.transform.position, this.transform.rotation);

        yield return new WaitForSeconds(0.125f);

        Instantiate(toothWheel, this.transform.position, this.transform.rotation);

        // The heavier mass is set only after the eighth spawn.
        rb.mass = 25.0f;
    }
    public void FootStep()
    {
        audioSource.PlayOneShot(footstepSound); // play step sound
    }
    public void AttackColliderOn()
    {
        mainWeapon.SetActive(true);
    }
    /// <summary>
    /// Every call also starts its own AttackEnding, so several calls queue several unlocks 1.5 s
    /// after each call.
    /// </summary>
    public void AttackColliderOff()
    {
        mainWeapon.SetActive(false);

        StartCoroutine(AttackEnding());
    }
    public void MaterialChange()
    {
        StartCoroutine(DieMaterialChange());
    }
    /// <summary>
    /// Only the side weapon colliders are enabled for the jump; mainWeapon is handled by
    /// AttackColliderOn.
    /// </summary>
    public void JumpOn()
    {
        jump = true;

        rightWeapon.SetActive(true); // enable all weapon colliders
        leftWeapon.SetActive(true);
    }
    /// <summary>
    /// Called from many places, including each stagger and death. Each call starts another
    /// AttackEnding unless StopAllCoroutines runs right after it.
    /// </summary>
    public void JumpOff()
    {
        jump = false;

        rightWeapon.SetActive(false); // disable weapon colliders
        leftWeapon.SetActive(false);

        StartCoroutine(AttackEnding());
    }
    /// <summary>
    /// Plays the block reaction and its impact sound; blocking, blockingTimer and CR_Running are
    /// not changed.
    /// </summary>
    public override void BlockHit()
    {
        anim.SetTrigger("BlockHit");

        audioSource.PlayOneShot(blockImpactSound);
    }
    public void FallSound()
    {
        audioSource.PlayOneShot(fallOnGroundSound);
    }
    public void AttackSwingSound()
    {
        audioSource.PlayOneShot(attackSwing);
    }
    public void CymbalSmashSound()
    {
        audioSource.PlayOneShot(cymbalSmash);
    }
    /// <summary>
    /// After 1.5 s it releases CR_Running, but only while the enemy is alive, so a dead enemy stays
    /// locked.
    /// </summary>
    IEnumerator AttackEnding()
    {
        yield return new WaitForSeconds(1.5f);

        if (enemyIsDead == false)
        {
            CR_Running = false; // if an attack successfully ended, allow transition into the next attack / walk
        }
    }
    /// <summary>
    /// Swaps eight materials at 0, 0.35, 0.77, 1.29, 1.93, 2.69, 3.57 and 4.57 s after it starts,
    /// ending on material[7].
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
