/*
 * Runs a boss enemy that walks toward the player, picks melee, grab, jump, heal or summon actions,
 * and hands the kill over to an ending cutscene. Update drives the decisions each frame while the
 * boss is awake, unpaused and alive, and FixedUpdate does the turning and walking. Many public
 * methods are called from outside, most of them likely animation events, to switch hitboxes, play
 * sounds and particles, spawn creatures and finish a grab. The flag attacking is shared by all of
 * this: most actions set it, CheckAttackAnim clears it after a short idle delay, and no new action
 * starts while it is set. Boss health, the player's health and the toothwheel count that powers
 * the boss's magic are all read from or written to ProgressManager's save data.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;

public class DollMaster : EnemyController
{
    public AudioClip footstepSound;
    public AudioClip swingSound;
    public AudioClip DieSound;
    public AudioClip hitGound;
    public GameObject lifeBarObject;
    public Image lifeMeter;
    public Canvas lifeBarCanvas;

    /// <summary>
    /// Health at the last flinch. DamageBuildUp compares it with the current health to measure
    /// damage taken since then.
    /// </summary>
    float lastHealth;
    /// <summary>
    /// Damage needed to cause the next flinch. It is drawn again in the range 150 to 249 after each
    /// flinch.
    /// </summary>
    float flinchTrigger;
    /// <summary>
    /// Starting health, used to scale the life bar. Heal can push health above it.
    /// </summary>
    float maxHealth;

    public bool attacking;
    float attackTimer;
    float attackTimerMax;

    bool magicReady;
    int magicType;
    float magicTimer;

    public GameObject crawlerEnemy;
    public GameObject bikerEnemy;
    public GameObject flyEnemy;

    public Transform spawnLocation;
    public Transform myCreature;
    Animator myCreatureAnim;

    Vector3 positionToJump;
    bool jumping;

    public Transform grabLocation;
    public GameObject leftGrabber;
    public GameObject rightGrabber;
    Animator playerAnim;
    float playerY;

    public ParticleSystem landingSmoke;
    public ParticleSystem rightHandSmoke;
    public ParticleSystem leftHandSmoke;
    public ParticleSystem healingGlitters;
    public ParticleSystem createSpark;

    Rigidbody playerRB;

    public Transform[] toothwheels;
    /// <summary>
    /// Each toothwheel's starting world position, kept so ResetToothwheels can put the wheels back
    /// after Absorb has pulled them in. The array needs at least as many slots as toothwheels.
    /// </summary>
    public Vector3[] twStartLocations;
    /// <summary>
    /// Running index used while looping over toothwheels. It must be zero before each loop, so each
    /// loop sets it back to zero when it finishes.
    /// </summary>
    int twNumber;

    bool twAbsorb;

    /// <summary>
    /// True while the boss stands on the upper level. It blocks the grab attack, the long-range
    /// jump and the magic, and it decides which way SceneLevel jumps.
    /// </summary>
    bool levelPositioning;
    bool jumpToLevel;
    CapsuleCollider capCol;
    public GameObject blobShadow;

    /// <summary>
    /// Player health at the last taunt or recovery. TauntBuildUp measures the damage the boss has
    /// dealt against it.
    /// </summary>
    public float previousPlayerHealth;

    public Animator pierPuppetAnim;
    public Transform hand;

    public AudioClip attackVoice;
    public AudioClip dieVoice;
    public AudioClip jumpAttackVoice;
    public AudioClip painVoice;

    public AudioSource extraAudio;

    public AudioClip landingSound;
    public AudioClip groundSlamSound;
    public AudioClip laughSound;
    public AudioClip clappingSound;

    EquipmentMenu menu;
    WeaponControl weapon;

    float endTimer;
    bool endingStarted;

    PauzeGame pauze;

    /// <summary>
    /// Number of creatures this boss has summoned. In this class it only goes up, and summoning
    /// stops once it reaches 6.
    /// </summary>
    public int enemyCount;
    SpawnedEnemyList enemyList;

    bool grabActive;

    /// <summary>
    /// While true, LateUpdate keeps the hand scaled to zero every frame, after the animator has
    /// posed it.
    /// </summary>
    bool handSmall = true;

    void Start()
    {
        player = GameObject.FindWithTag("Player").transform;
        playerAnim = player.GetComponentInChildren<Animator>();

        playerY = player.position.y;

        playerRB = player.GetComponent<Rigidbody>();

        Init();


        // Health grows in steps of 10 with the toothwheels spent. With 37 used: 37*0.8 = 29.6, /10
        // = 2.96, floor gives 2, *10 gives 20, so health is 1020. New Game Plus then adds
        // newGamePlus/5 of that, rounded up: at level 2, ceil(1020*2/5) = 408, for 1428.
        enemyHealth = 1000 + Mathf.Floor(ProgressManager.instance.data.usedToothwheels * 0.8f / 10) * 10;
        enemyHealth += Mathf.Ceil(enemyHealth * ProgressManager.instance.data.newGamePlus / 5);

        enemyWalkSpeed = 1.6f;
        attackDistance = 1.65f;
        // Replaced at random before each melee attack and summon. This starting value only matters
        // if Create runs before either of them.
        attackType = Random.Range(0, 2);

        lastHealth = enemyHealth;
        // First flinch threshold, drawn like the ones that follow it.
        flinchTrigger = Random.Range(150, 250);
        maxHealth = enemyHealth;
        capCol = GetComponent<CapsuleCollider>();

        // Sets the taunt baseline to the player's health when the fight starts.
        previousPlayerHealth = ProgressManager.instance.data.PlayerHealth;

        audioSource = GetComponent<AudioSource>();

        menu = GameObject.FindWithTag("PlayerUI").GetComponent<EquipmentMenu>();
        weapon = player.GetComponent<WeaponControl>();

        pauze = ProgressManager.instance.GetComponent<PauzeGame>();
        enemyList =  GameObject.Find("SceneContent").GetComponent<SpawnedEnemyList>();

        // Stores each wheel's start position and gives it a random spin about the vertical axis,
        // keeping the fixed -90 degree tilt.
        foreach(Transform toothwheel in toothwheels)
        {
            twStartLocations[twNumber] = toothwheel.position;
            toothwheel.eulerAngles = new Vector3(-90f, Random.Range(0, 360), 0f);
            twNumber++;
        }

        twNumber = 0;
    }
    void Update()
    {
        // Hides the life bar once either side has lost. HealthMeter runs next and can change it
        // again only while both are alive.
        if (ProgressManager.instance.data.PlayerHealth <= 0 || enemyIsDead)
        {
            lifeBarObject.SetActive(false);
        }

        HealthMeter();

        // Each decision step runs only while the boss is awake, unpaused and alive. SceneLevel and
        // TauntBuildUp run only between actions, so a level change or taunt never cuts into an
        // attack.
        if (awake && !pauzed && !enemyIsDead)
        {
            DamageBuildUp();
            AttackCheck();
            ChargeMagic();
            CheckAttackAnim();
            Jumping();
            PlayerEndlessStairsFix();
            if(!attacking)
            {
                SceneLevel();
                TauntBuildUp();
            }


            // While Absorb is active, each wheel moves about 1.5*deltaTime of its remaining
            // distance toward the spawn point each frame. This slows down as it gets close rather
            // than arriving at a fixed time.
            if (twAbsorb)
            {
                foreach (Transform toothwheel in toothwheels)
                {
                    toothwheel.position = Vector3.Lerp(toothwheel.position, spawnLocation.position, 1.5f * Time.deltaTime);
                }
            }

            // While grabbed, the player is a child of the grab point. Setting the local position
            // every frame keeps the player pinned to the hand as it animates.
            if (player.parent == grabLocation )
            {
                player.localPosition = new Vector3(0, -0.00202f, 0);
            }

            if(awake)
            {
                if(handSmall)
                {
                    handSmall = false;
                }
            }
        }

        // Keeps the summon point upright and turned with the boss's yaw, so the creatures it holds
        // face the same way as the boss.
        spawnLocation.eulerAngles = new Vector3(0f, transform.eulerAngles.y, 0f);

        // Death handling. The enemyIsDead guard makes the one-time block run only once, while the
        // soft pause and the Die re-trigger are checked again every frame after that.
        if (enemyHealth <= 0)
        {
            if(!pauze.softPauzed)
            {
                pauze.SoftPauzeOn();
            }

            if (!enemyIsDead)
            {
                ProgressManager.instance.GetComponent<PauzeGame>().softPauzed = true;
                anim.SetTrigger("Die");
                audioSource.PlayOneShot(DieSound);
                enemyIsDead = true;
                HitEffect();

                attacking = false;
                jumping = false;

                GetComponent<CapsuleCollider>().enabled = false;
                GetComponent<BoxCollider>().enabled = false;

                WeaponsOff();
                ResetToothwheels();
                // If the boss dies mid-grab, the player is let go the same way SmackDown does it,
                // but without damage or the slam sound.
                if (playerAnim.GetCurrentAnimatorStateInfo(0).IsTag("Grabbed"))
                {
                    playerAnim.SetInteger("Grabbed", 0);
                    playerAnim.SetTrigger("Smack");
                    playerAnim.SetTrigger("StandUp");
                    player.SetParent(null);
                    player.localEulerAngles = new Vector3(0, transform.eulerAngles.y + 180, 0);
                    player.position = new Vector3(player.position.x, playerY, player.position.z);
                    player.GetComponent<CapsuleCollider>().enabled = true;
                    DontDestroyOnLoad(player);
                    playerAnim.GetComponent<AlisaAnimationEvents>().ShowShadow();

                    
                }

                GameObject.FindWithTag("MusicPlayer").GetComponent<MusicPlayer>().FadeOutMusic();
                endingStarted = true;

                            if(AchievementManager.instance != null)
            {
                AchievementManager.instance.Speedrunning();
            }
            }

            // Sets the Die trigger again whenever the animator is neither in a Die-tagged state
            // nor moving between states, so the boss ends up in the death pose.
            if(enemyIsDead)
            {
                if(!anim.GetCurrentAnimatorStateInfo(0).IsTag("Die") && !anim.IsInTransition(0))
                {
                    anim.SetTrigger("Die");
                }
            }
        }

        if(!pauzed)
            MeleeHitTimer();

        // Starts the ending cutscene about 4 seconds after death. Time only counts while not
        // paused, and clearing endingStarted makes the cutscene start once.
        if(endingStarted && !pauzed)
        {
            endTimer += Time.deltaTime;

            if(endTimer > 4)
            {
                endingStarted = false;
                endTimer = 0;

                GameObject.Find("DollMasterCutsceneManager").GetComponent<DollMasterCutscenes>().StartCutsceneEnding();
            }
        }
    }

    void FixedUpdate()
    {
        // GeneralAI comes from the base class. It runs before the movement below and is not
        // limited by the awake or pause checks.
        GeneralAI();

        if(awake && !ProgressManager.instance.data.boss05Started)
        {
            ProgressManager.instance.data.boss05Started = true;
            
        }

        // Both directions are kept flat so the boss turns only about the vertical axis.
        Vector3 playerDirection = (target.position - transform.position);
        playerDirection.y = 0;

        Vector3 jumpDirection = (positionToJump - transform.position);
        jumpDirection.y = 0;

        // Turns slowly toward the target at 1.5*fixedDeltaTime of the gap per step while idle or
        // walking. During a jump it turns toward the landing point instead, at twice that rate.
        if (awake && !enemyIsDead && !pauzed && !attacking && !jumping && !CR_Running)
        {
            transform.rotation = Quaternion.Slerp(transform.rotation, Quaternion.LookRotation(playerDirection), 1.5f * Time.fixedDeltaTime);
        }

        if (awake && jumping)
        {
            transform.rotation = Quaternion.Slerp(transform.rotation, Quaternion.LookRotation(jumpDirection), 3f * Time.fixedDeltaTime);
        }

        // Walks forward only when free, awake and alive. The walking speed comes from the
        // transform rather than physics, so the velocity is zeroed every step to keep the
        // Rigidbody from adding its own drift. The boss stops within 1.5 units of the target.
        if (!CR_Running && !attacking)
        {
            if (awake && !enemyIsDead)
            {
                if (target != null)
                {
                        if (playerDirection.magnitude > 1.5f && !CR_Running && !pauzed)
                        {
                            transform.Translate(Vector3.forward * enemyWalkSpeed * Time.fixedDeltaTime);
                            rb.velocity = Vector3.zero;
                            anim.SetBool("Moving", true);
                        }
                        else
                        {
                            transform.Translate(Vector3.forward * 0f);
                            rb.velocity = Vector3.zero;
                            anim.SetBool("Moving", false);
                        }

                        if (playerDirection.magnitude < 1.5f)
                        {
                            transform.Translate(Vector3.forward * 0f);
                            rb.velocity = Vector3.zero;
                            anim.SetBool("Moving", false);
                        }
                }
                else
                {
                    if (playerDirection.magnitude > 0 && !CR_Running && !pauzed)
                    {
                        transform.Translate(Vector3.forward * enemyWalkSpeed * Time.fixedDeltaTime);
                        rb.velocity = Vector3.zero;
                        anim.SetBool("Moving", true);
                    }
                    else
                    {
                        transform.Translate(Vector3.forward * 0f);
                        rb.velocity = Vector3.zero;
                        anim.SetBool("Moving", false);
                    }

                    if (playerDirection.magnitude == 0)
                    {
                        transform.Translate(Vector3.forward * 0f);
                        rb.velocity = Vector3.zero;
                        anim.SetBool("Moving", false);
                    }
                }
            }
            else
            {
                transform.Translate(Vector3.forward * 0f);
                rb.velocity = Vector3.zero;
                anim.SetBool("Moving", false);
            }
        }
        else
        {
            transform.Translate(Vector3.forward * 0f);
            rb.velocity = Vector3.zero;
            anim.SetBool("Moving", false);
        }

        // During a Grab-tagged animation, if a ray from rayPoint meets anything within 3.5 units
        // other than the player or an enemy, the boss steps back at walking speed. This keeps the
        // grab from pushing into walls.
        if (anim.GetCurrentAnimatorStateInfo(0).IsTag("Grab"))
        {
            if (Physics.Raycast(rayPoint.transform.position, rayPoint.transform.forward, out rayHit, 3.5f))
            {
                if (rayHit.collider.tag != "Player" && rayHit.collider.tag != "Enemy")
                {
                    transform.Translate(Vector3.forward * -enemyWalkSpeed * Time.fixedDeltaTime);
                    rb.velocity = Vector3.zero;
                }
            }
        }
    }

    void LateUpdate()
    {
        // Runs after the animator has posed the hand, so the zero scale wins over the animation.
        if(handSmall)
        {
            hand.localScale = new Vector3(0, 0, 0);
        }
    }

    void DamageBuildUp()
    {
        // Example: lastHealth 1000 and flinchTrigger 200. When health falls to 790, 210 > 200, so
        // the boss flinches and 790 becomes the new baseline.
        if (lastHealth - enemyHealth > flinchTrigger)
        {
            flinchTrigger = Random.Range(150, 250);
            lastHealth = enemyHealth;
            // A flinch stops every running coroutine and clears all pending action triggers,
            // hitboxes, healing glitters and the wheel pull. Without this, a queued attack, heal
            // or summon could fire after the flinch.
            StopAllCoroutines();
            // CR_Running stays true for the whole hurt animation. This stops walking, turning and
            // new melee attacks until the block below clears it.
            CR_Running = true;
            attacking = true;
            jumping = false;
            anim.SetTrigger("Flinch");
            anim.ResetTrigger("Attack01");
            anim.ResetTrigger("Attack02");
            anim.ResetTrigger("Jump");
            anim.ResetTrigger("Heal");
            anim.ResetTrigger("Create");
            transform.Translate(Vector3.forward * 0f);
            rb.velocity = Vector3.zero;

            WeaponsOff();
            healingGlitters.Stop();
            ResetToothwheels();

            if(!audioSource.isPlaying)
            {
                audioSource.PlayOneShot(painVoice);
            }
            // A second cleanup 0.6 seconds later turns hitboxes and glitters off again, in case an
            // animation event turned them back on while the state was changing.
            StartCoroutine(TurnOffThatShit());

            // A summoned creature still held at the summon point is let go when the boss is hurt.
            if (myCreature != null)
            {
                WakeCreature();
            }

            if(grabActive)
            {
                GrabEscape();
            }

        }

        // CR_Running is cleared once a Hurt-tagged state is 90% done and the animator is not in a
        // transition.
        if (anim.GetCurrentAnimatorStateInfo(0).IsTag("Hurt"))
        {
            if (!anim.IsInTransition(0))
            {
                if (anim.GetCurrentAnimatorStateInfo(0).normalizedTime > 0.9f)
                {
                    CR_Running = false;
                    
                }
            }

        }

    }

    public void FootStep()
    {
        extraAudio.pitch = Random.Range(0.9f, 1.1f);
        extraAudio.PlayOneShot(footstepSound);
    }

    void HealthMeter()
    {

        // The bar only appears when it is hidden and the fight is running with no menu open. It is
        // hidden whenever the pause menu opens or the player dies. In any other case it stays as
        // it is.
        if (lifeBarObject.activeSelf == false && ProgressManager.instance.data.PlayerHealth > 0 && !enemyIsDead && menu.canOpenMenu && !menu.pauseMenuIsActive && !pauzed && awake)
        {
            lifeBarObject.SetActive(true);
        }
        else if(menu.pauseMenuIsActive || ProgressManager.instance.data.PlayerHealth <= 0)
        {
            lifeBarObject.SetActive(false);
        }

        lifeBarCanvas.worldCamera = Camera.main;
        // The bar's height scales to 590 units at full health. For example, 500 of 1000 gives
        // floor(0.5*590) = 295. Above-max health from healing makes the bar taller than full.
        lifeMeter.rectTransform.sizeDelta = new Vector2(16, Mathf.Floor(enemyHealth / maxHealth * 590));
    }

    void AttackCheck()
    {

        // A melee attack needs the player within 20 degrees of where the boss faces and within
        // attackDistance + 0.75 units, and the player must not be on stairs.
        lookangle = Vector3.Angle(transform.forward, playerGroundPoint.position - transform.position);

        if (lookangle < 20 && awake && !attacking && !enemyIsDead)
        {
            if(!playerAnim.GetCurrentAnimatorStateInfo(0).IsTag("Stairs") && Vector3.Distance(player.position, transform.position) < attackDistance + 0.75f)
            {
                playerLookDirection = player.eulerAngles.y;

                if (!CR_Running)
                {
                    attacking = true;
                    anim.SetBool("Moving", false);
                    // Five equal outcomes: 0 and 2 give Attack01, 1 and 3 give Attack02, each 2 in
                    // 5. Only 4 gives Attack03, and only when the boss is on the lower level and
                    // the player is neither on stairs nor invulnerable. Otherwise 4 also gives
                    // Attack01.
                    attackType = Random.Range(0, 5);
                    StopAllCoroutines();
                    attackTimerMax = Random.Range(0.35f, 0.8f);

                    if (attackType == 0 || attackType == 2)
                    {
                        anim.SetTrigger("Attack01");
                    }
                    else if (attackType == 1 || attackType == 3)
                    {
                        anim.SetTrigger("Attack02");
                    }
                    else if (attackType == 4)
                    {

                        if(!levelPositioning)
                        {
                            if (playerAnim.GetCurrentAnimatorStateInfo(0).IsTag("Stairs") == false && !attributes.invulnerable)
                            {
                                anim.SetTrigger("Attack03");
                            }
                            else
                            {
                                anim.SetTrigger("Attack01");
                            }
                        }
                        else
                        {
                            anim.SetTrigger("Attack01");
                        }
                    }
                }
            }
        }

        // Ranged choices happen only on the lower level. Without charged magic, a player more than
        // 6 units away and below height 7 draws a jump attack that aims at the player's current
        // ground point. With magic charged, the jump is not chosen.
        if (!levelPositioning)
        {
            if (!magicReady)
            {
                if (Vector3.Distance(player.position, transform.position) > 6 && awake && !attacking && !enemyIsDead)
                {
                    if (player.position.y < 7f)
                    {
                        attacking = true;
                        anim.SetBool("Moving", false);
                        StopAllCoroutines();
                        anim.SetTrigger("Jump");
                        positionToJump = new Vector3(player.position.x, transform.position.y, player.position.z);
                        attackTimerMax = Random.Range(0.35f, 0.8f);

                    }
                }
            }
            else
            {
                if (Vector3.Distance(player.position, transform.position) > 4.5 && awake && !attacking && !enemyIsDead)
                {
                    // With charged magic and the player more than 4.5 units away, the boss heals
                    // on a coin flip when over 10 toothwheels are used and its health is under
                    // 800. Otherwise it summons if over 5 are used and fewer than 6 creatures
                    // exist. If neither holds, magicReady stays set and the boss tries again next
                    // frame.
                    magicType = Random.Range(0, 2);
                    if (ProgressManager.instance.data.usedToothwheels > 10 && enemyHealth < 800 && magicType == 0)
                    {
                        attacking = true;
                        anim.SetBool("Moving", false);
                        StopAllCoroutines();
                        anim.SetTrigger("Heal");
                        magicReady = false;
                        attackTimerMax = Random.Range(0.35f, 0.8f);
                    }
                    else if (ProgressManager.instance.data.usedToothwheels > 5 && enemyCount < 6)
                    {
                        attacking = true;
                        anim.SetBool("Moving", false);
                        StopAllCoroutines();
                        // Picks the creature for Create: 0 crawler, 1 biker, 2 flyer.
                        attackType = Random.Range(0, 3);
                        anim.SetTrigger("Create");
                        magicReady = false;
                        attackTimerMax = Random.Range(0.35f, 0.8f);

                    }
                }
            }

        }
    }

    /// <summary>
    /// Spawns the creature chosen by attackType, parents it to the summon point, registers it in
    /// the scene's enemy list and costs 5 toothwheels. The summon branch only opens with more than
    /// 5 used, so the count stays at 1 or more.
    /// </summary>
    public void Create()
    {
        if (attackType == 0)
        {
            GameObject createEnemy = Instantiate(crawlerEnemy, spawnLocation.position, spawnLocation.rotation);
            myCreature = createEnemy.transform;
            enemyList.enemies.Add(myCreature.GetComponent<EnemyController>()); 
            myCreature.SetParent(spawnLocation);
            myCreature.localPosition = new Vector3(0, 0, 0);

            ProgressManager.instance.data.usedToothwheels -= 5;
            ResetToothwheels();
            createSpark.Emit(16);
            enemyCount++;
        }
        else if (attackType == 1)
        {
            GameObject createEnemy = Instantiate(bikerEnemy, spawnLocation.position, spawnLocation.rotation);
            myCreature = createEnemy.transform;
            enemyList.enemies.Add(myCreature.GetComponent<EnemyController>()); 
            myCreature.SetParent(spawnLocation);
            myCreature.localPosition = new Vector3(0, 0, 0);

            ProgressManager.instance.data.usedToothwheels -= 5;
            ResetToothwheels();
            createSpark.Emit(16);
            enemyCount ++;
        }
        else if (attackType == 2)
        {
            GameObject createEnemy = Instantiate(flyEnemy, spawnLocation.position, spawnLocation.rotation);
            myCreature = createEnemy.transform;
            enemyList.enemies.Add(myCreature.GetComponent<EnemyController>()); 
            myCreature.SetParent(spawnLocation);
            myCreature.localPosition = new Vector3(0, 0, 0);

            ProgressManager.instance.data.usedToothwheels -= 5;
            ResetToothwheels();
            createSpark.Emit(16);
            enemyCount++;

            // The flyer's animation is nearly frozen at 1% speed while it is held. WakeCreature
            // sets it back to normal speed.
            myCreatureAnim = myCreature.GetComponent<Animator>();
            myCreatureAnim.speed = 0.01f; 
        }
    }

    /// <summary>
    /// Lets the held creature go, wakes it and drops it to height 4.2, then forgets it so a later
    /// flinch does not release it again.
    /// </summary>
    public void WakeCreature()
    {
        myCreature.SetParent(null);
        myCreature.GetComponent<EnemyController>().awake = true;
        myCreature.position = new Vector3(myCreature.position.x, 4.2f, myCreature.position.z);
        if (myCreatureAnim != null)
        {
            myCreatureAnim.speed = 1f;
        }
        myCreature = null;
        myCreatureAnim = null;
    }

    /// <summary>
    /// Adds 100 health for 10 toothwheels. The heal branch only opens with more than 10 used.
    /// </summary>
    public void Heal()
    {
        enemyHealth += 100;
        ProgressManager.instance.data.usedToothwheels -= 10;
    }

    /// <summary>
    /// Magic charges only while the boss is free and more than 4 toothwheels are used. For example,
    /// 10 seconds of such time makes it ready, then the timer restarts at zero.
    /// </summary>
    void ChargeMagic()
    {
        if(!magicReady)
        {
            if(!CR_Running && !attacking && ProgressManager.instance.data.usedToothwheels > 4)
            {
                magicTimer += 1 * Time.deltaTime;

                if(magicTimer > 10)
                {
                    magicTimer = 0;
                    magicReady = true;
                }
            }
        }
    }

    /// <summary>
    /// Sweep, Stomp and Landing turn on the right, left and main hitboxes. WeaponsOff turns all of
    /// them, and both grabbers, back off.
    /// </summary>
    public void Sweep()
    {
        rightWeapon.SetActive(true);
        audioSource.PlayOneShot(attackVoice);
        extraAudio.pitch = Random.Range(0.9f, 1.1f);
        extraAudio.PlayOneShot(swingSound, 1.2f);
    }

    public void Stomp()
    {
        leftWeapon.SetActive(true);
        audioSource.PlayOneShot(attackVoice);
        extraAudio.pitch = Random.Range(0.8f, 0.9f);
        extraAudio.PlayOneShot(swingSound, 1.2f);
    }

    public void Landing()
    {
        mainWeapon.SetActive(true);
    }

    public void WeaponsOff()
    {
        rightWeapon.SetActive(false);
        leftWeapon.SetActive(false);
        mainWeapon.SetActive(false);
        leftGrabber.SetActive(false);
        rightGrabber.SetActive(false);
    }

    public void JumpingOn()
    {
        jumping = true;
        audioSource.PlayOneShot(jumpAttackVoice);
    }

    /// <summary>
    /// Ends the jump. For a level jump the boss is put exactly on the fixed target, and
    /// levelPositioning is set only when that target's height is the upper level's 7.071 from
    /// SceneLevel.
    /// </summary>
    public void JumpingOff()
    {
        jumping = false;
        if(jumpToLevel)
        {
            transform.position = positionToJump;
            jumpToLevel = false;

            if(transform.position.y == 7.071f)
            {
                levelPositioning = true;
            }
            else
            {
                levelPositioning = false;
            }
        }
    }

    /// <summary>
    /// Turns on both grab hitboxes. Grab then turns them off on a catch, and CheckAttackAnim does
    /// the same when the Grab Fail state plays.
    /// </summary>
    public void GrabOn()
    {
        leftGrabber.SetActive(true);
        rightGrabber.SetActive(true);

        audioSource.PlayOneShot(attackVoice);
        extraAudio.pitch = Random.Range(0.9f, 1.1f);
        extraAudio.PlayOneShot(swingSound, 1.2f);
    }

    void CheckAttackAnim()
    {
        // Clears attacking only after attackTimerMax seconds spent outside any Attack, Hurt or
        // Grab state and transition. For example, with a max of 0.5 the boss waits half a second
        // of idle before its next action.
        if (attacking)
        {
            if (!anim.GetCurrentAnimatorStateInfo(0).IsTag("Attack"))
            {
                if (!anim.GetCurrentAnimatorStateInfo(0).IsTag("Hurt"))
                {
                    if (!anim.GetCurrentAnimatorStateInfo(0).IsTag("Grab") && !anim.IsInTransition(0))
                    {
                        attackTimer += 1 * Time.deltaTime;
                        if (attackTimer > attackTimerMax)
                        {
                            attackTimer = 0;
                            attacking = false;
                        }
                    }
                }
            }
        }

        if(anim.GetCurrentAnimatorStateInfo(0).IsName("Grab Fail"))
        {
            WeaponsOff();
        }
    }

    void Jumping()
    {
        // Each frame the boss moves a fixed share of the remaining distance to the landing point:
        // 2.5*deltaTime on a jump attack, 3.75*deltaTime on a level change.
        if (jumping)
        {
            if(!jumpToLevel)
            {
                transform.position = Vector3.Lerp(transform.position, positionToJump, 2.5f * Time.deltaTime);
            }
            else
            {
                transform.position = Vector3.Lerp(transform.position, positionToJump, 3.75f * Time.deltaTime);
            }
  
        }
    }

    /// <summary>
    /// Catches the player: turns off the grabbers, hides the player's shadow and collider, tells
    /// the Interaction object about the grab, and parents the player to the grab point with
    /// velocity zeroed. Update keeps the player pinned there until SmackDown, GrabEscape or death
    /// lets go.
    /// </summary>
    public void Grab()
    {
        anim.SetTrigger("Grab");
        leftGrabber.SetActive(false);
        rightGrabber.SetActive(false);
        playerAnim.GetComponent<AlisaAnimationEvents>().HideShadow();
        player.GetComponent<CapsuleCollider>().enabled = false;
        GameObject.FindWithTag("RayCastPoint").GetComponent<Interaction>().Grabbed01();
        playerAnim.SetInteger("Grabbed", 1);
        player.SetParent(grabLocation);
        player.localEulerAngles = new Vector3(0, 0, 0);
        player.localPosition = new Vector3(0, -0.00202f, 0);
        player.Translate(Vector3.forward * 0f);
        playerRB.velocity = Vector3.zero;

        grabActive = true;
    }

    /// <summary>
    /// Lets go of the player, turned to face the boss and put back at the ground height saved in
    /// Start. It then deals 45 damage minus 0.45 per point of Defence. For example, Defence 20
    /// gives 45 - 9 = 36.
    /// </summary>
    public void SmackDown()
    {
        playerAnim.SetInteger("Grabbed", 0);
        playerAnim.SetTrigger("Smack");
        player.SetParent(null);
        player.localEulerAngles = new Vector3(0, transform.eulerAngles.y + 180, 0);
        player.position = new Vector3(player.position.x, playerY, player.position.z);
        player.GetComponent<CapsuleCollider>().enabled = true;
        // After being un-parented, the player goes back to being a root object kept across scene
        // loads.
        DontDestroyOnLoad(player);
        playerAnim.GetComponent<AlisaAnimationEvents>().ShowShadow();
        GroundSlamSound();
        grabActive = false;

        float damageReduction = 0.45f * attributes.Defence;
        ProgressManager.instance.data.PlayerHealth -= (45 - damageReduction);
        player.GetComponent<AlisaAttributes>().PainSound();
    }

    /// <summary>
    /// Same release as SmackDown but without damage or slam sound, used when a flinch breaks the
    /// grab.
    /// </summary>
    public void GrabEscape()
    {
        playerAnim.SetInteger("Grabbed", 0);
        playerAnim.SetTrigger("Smack");
        player.SetParent(null);
        player.localEulerAngles = new Vector3(0, transform.eulerAngles.y + 180, 0);
        player.position = new Vector3(player.position.x, playerY, player.position.z);
        player.GetComponent<CapsuleCollider>().enabled = true;
        DontDestroyOnLoad(player);
        playerAnim.GetComponent<AlisaAnimationEvents>().ShowShadow();
        grabActive = false;
    }

    /// <summary>
    /// Ends the landing: smoke, a solid collider again and the blob shadow back. SceneLevel had
    /// made the collider a trigger and hidden the shadow for the level jump.
    /// </summary>
    public void Land()
    {
        landingSmoke.Emit(12);
        capCol.isTrigger = false;
        blobShadow.SetActive(true);

        extraAudio.pitch = Random.Range(0.9f, 1.1f);
        extraAudio.PlayOneShot(landingSound, 2);
    }

    public void Hit()
    {
        rightHandSmoke.Emit(3);
    }

    public void Pound()
    {
        leftHandSmoke.Emit(3);
        rightHandSmoke.Emit(3);
        GroundSlamSound();
    }

    public void HealOn()
    {
        healingGlitters.Play();
    }

    public void HealOff()
    {
        healingGlitters.Stop();
    }

    public override void GotHit()
    {
        HitEffect();
    }

    public override void GotMeleeHit()
    {
        HitEffect();
    }

    /// <summary>
    /// Stops the pull and snaps each wheel back to its stored start position, matched to it by
    /// order.
    /// </summary>
    public void ResetToothwheels()
    {
        twAbsorb = false;

        foreach(Transform toothwheel in toothwheels)
        {
            toothwheel.position = twStartLocations[twNumber];
            twNumber++;
        }

        twNumber = 0;
    }

    public void Absorb()
    {
        twAbsorb = true;
    }

    /// <summary>
    /// Changes level when the player is within 6 units. The boss jumps up to a fixed point if the
    /// player climbs above 7.815 while the boss is below, and jumps down if the player drops under
    /// 5 while the boss is above. Between those heights it stays put.
    /// </summary>
    void SceneLevel()
    {
        if(Vector3.Distance(player.position, transform.position) < 6 )
        {
            if (player.position.y > 7.815f)
            {
                if(!levelPositioning)
                {
                    attacking = true;
                    anim.SetBool("Moving", false);
                    StopAllCoroutines();
                    anim.SetTrigger("Jump");
                    positionToJump = new Vector3(17.35f, 7.071f, -4.20f);
                    jumpToLevel = true;
                    // The collider becomes a trigger so the jump can pass through the level
                    // geometry. Land makes it solid again.
                    capCol.isTrigger = true;
                    blobShadow.SetActive(false);
                    attackTimerMax = Random.Range(0.2f, 0.5f);
                }

            }
            else if(player.position.y < 5f)
            {
                if(levelPositioning)
                {
                    attacking = true;
                    anim.SetBool("Moving", false);
                    StopAllCoroutines();
                    anim.SetTrigger("Jump");
                    positionToJump = new Vector3(20.42f, 4.2300f, -4.2f);
                    jumpToLevel = true;
                    capCol.isTrigger = true;
                    blobShadow.SetActive(false);
                    attackTimerMax = Random.Range(0.2f, 0.5f);
                }

            }

        }

    }

    void TauntBuildUp()
    {
        // Example: baseline 100 and player health 30. 70 > 65, so the boss taunts and 30 becomes
        // the new baseline.
        if(previousPlayerHealth - ProgressManager.instance.data.PlayerHealth > 65)
        {
            anim.SetTrigger("Taunt");
            attacking = true;
            previousPlayerHealth = ProgressManager.instance.data.PlayerHealth;
        }

        // If the player heals more than 20 above the baseline, the baseline rises to the new
        // health, so healing does not hold back the next taunt.
        if(previousPlayerHealth + 20 < ProgressManager.instance.data.PlayerHealth)
        {
            previousPlayerHealth = ProgressManager.instance.data.PlayerHealth;
        }
    }

    public void Shake()
    {
        pierPuppetAnim.SetTrigger("Next");
    }

    public void HandNormal()
    {
        handSmall = false;
    }


    IEnumerator StartEnding()
    {
        yield return new WaitForSeconds(4f);

        GameObject.Find("DollMasterCutsceneManager").GetComponent<DollMasterCutscenes>().StartCutsceneEnding();
    }

    public void HitGround()
    {
        extraAudio.PlayOneShot(hitGound, 1.8f);
    }

    public void GroundSlamSound()
    {
        extraAudio.PlayOneShot(groundSlamSound, 1.5f);
    }

    public void Clapping()
    {
        extraAudio.PlayOneShot(clappingSound);
    }

    public void Laugh()
    {
        audioSource.PlayOneShot(laughSound);
    }

    public void DieVoice()
    {
        audioSource.PlayOneShot(dieVoice);
    }

    /// <summary>
    /// Runs 0.6 seconds after a flinch, turning off the glitters, hitboxes and grabbers a second
    /// time.
    /// </summary>
    IEnumerator TurnOffThatShit()
    {
        yield return new WaitForSeconds(0.6f);
        healingGlitters.Stop();
        rightWeapon.SetActive(false);
        leftWeapon.SetActive(false);
        mainWeapon.SetActive(false);
        leftGrabber.SetActive(false);
        rightGrabber.SetActive(false);
    }


    /// <summary>
    /// If the player's stairs or slide animation carries them above 10.2 or below 3.2, the stair
    /// movement is stopped and the player is put at a fixed landing. On the low side the landing
    /// depends on which side of z -5 to -4 the player is on. Between those z values the player is
    /// not moved.
    /// </summary>
    void PlayerEndlessStairsFix()
    {
        if(player.position.y > 10.2f)
        {
            if(playerAnim.GetCurrentAnimatorStateInfo(0).IsTag("Stairs") || playerAnim.GetCurrentAnimatorStateInfo(0).IsTag("Slide"))
            {
                player.GetComponentInChildren<Interaction>().StopStairs();
                player.position = new Vector3(17.38f, 7.826f, -4.32f );
            }
        }
        

        if(player.position.y < 3.2f)
        {
            if(playerAnim.GetCurrentAnimatorStateInfo(0).IsTag("Stairs") || playerAnim.GetCurrentAnimatorStateInfo(0).IsTag("Slide"))
            {
                player.GetComponentInChildren<Interaction>().StopStairs();
                if(player.position.z < -5f)
                {
                    player.position =  new Vector3(17.36f, 4.963f, -11.21f);
                }
                else if(player.position.z > -4f)
                {
                    player.position = new Vector3(17.362f, 4.963f, 3.08f);
                }
            }
        }
    }
}
