/*
 * Runs a water enemy that wanders between tagged nav points and chases the player only after the
 * player's footsteps have reported ground type 10 for 4.25 seconds in a row. A forward raycast
 * starts an attack, and Grab pins the creature to the player, draining health until enough key
 * taps or zero health call GetLose. Update runs the timers, hold damage and particle swaps, while
 * FixedUpdate handles movement, the attack raycast and death. The shared flags CR_Running,
 * holding, ignorePlayer and waitForChase gate which branch runs. Grab must come before GetLose,
 * which restores the position Grab saved.
 */
using UnityEngine;
using System.Collections;
using UnityEngine.SceneManagement;

//Glassmaid AI
public class Glassmaid : EnemyController {

    //enemy specific vars
    public SkinnedMeshRenderer graphics;
    /// <summary>
    /// Tinted in Start, then slots 0 to 7 are swapped onto graphics during death, so at least eight
    /// entries are expected.
    /// </summary>
    public Material[] material;

    public AudioClip DieSound;
    /// <summary>
    /// True while Attack01 runs; the chase step skips rotation then, so the lunge keeps its
    /// heading.
    /// </summary>
    bool chargeAttack;

    /// <summary>
    /// While true the creature only patrols. It clears after 4.25 seconds on ground type 10 and is
    /// set again as soon as the player leaves it.
    /// </summary>
    public bool waitForChase = true;

    public Transform[] navpoints;
    int randomNav;

    /// <summary>
    /// Counts up in FixedUpdate; when it passes navTimerMax (random 0.5 to 3 seconds), a new random
    /// nav point becomes the target.
    /// </summary>
    float navTimer;
    float navTimerMax;

    FootSteps footsteps;
    Animator playerAnim;

    bool holding;
    /// <summary>
    /// Accumulates while holding; each time it passes 0.7 seconds the player loses 3 health and it
    /// restarts from zero.
    /// </summary>
    float holdPainTimer;
    /// <summary>
    /// Each key press while held adds 1 + quickLose, and release comes once the total passes 36.
    /// With quickLose 0 that is the 37th press; with quickLose 1 the 19th press (38 &gt; 36).
    /// </summary>
    float loseTapper;

    public bool ignorePlayer;
    float ignoreTimer;

    float chaseTimer;

    /// <summary>
    /// Saved by Grab before parenting to the player and restored by GetLose.
    /// </summary>
    Vector3 originalLocation;

    public ParticleSystem waterCicles01;
    public ParticleSystem waterCicles02;
    public ParticleSystem tailSplashes;
    public ParticleSystem grabParticles01;
    public ParticleSystem grabParticles02;
    public ParticleSystem grabParticles03;
    public ParticleSystem deadParticles;

    public AudioClip swimSound;
    public AudioClip painSound;

    //Start
    void Start () {
        // Nav points are collected first because the random index uses navpoints.Length as its
        // exclusive upper bound.
        GetAllNavPoints();
        randomNav = Random.Range(0, navpoints.Length);

        navTimerMax = Random.Range(0.5f, 3f);
        //call initiate for parent class * must be called
        Init();
        //set speed
        enemyWalkSpeed = 0.9f;
        //set attack distance for raycast
        attackDistance = 2f;

        //Detection distance
        detectDistance = detectionAttribute + 2f;
        //set health
        enemyHealth = 50;

        // New game plus adds ceil(50 * newGamePlus / 5): level 1 gives 60 health, level 3 gives
        // 80.
        enemyHealth += Mathf.Ceil(enemyHealth * ProgressManager.instance.data.newGamePlus / 5f);

        //All loaded and ready to go
        awake = true;

        //player Anim script
        playerAnim = player.GetComponentInChildren<Animator>();

        //Footsteps
        footsteps = player.GetComponentInChildren<FootSteps>();
        //Audio
        audioSource = GetComponent<AudioSource>();

        //Darkness
        AmbientLight light = GameObject.Find("SceneContent").GetComponent<AmbientLight>();

        // A colour with all four channels zero keeps the renderer's current tint; any other
        // ambient colour is copied onto every death material.
        Color materialColor = light.materialColor;

        Color black = new Color(0,0,0,0);

        // Read before the loop from the live material, so the death materials match the creature's
        // current look when no ambient tint is set.
        Color originalColor = graphics.material.GetColor("_Tint");

        foreach (Material mat in material)
        {
            if (materialColor != black)
            {
                mat.SetColor("_Tint", materialColor);
            }
            else
            {
                mat.SetColor("_Tint", originalColor);
            }
        }
    }

    void Update()
    {
        // While holding, the creature is a child of the player, so resetting localPosition every
        // frame keeps it at a fixed offset under the player.
        if (holding)
        {
            transform.localPosition = new Vector3(0f, -0.058f, 0f);
            transform.Translate(Vector3.forward * 0f);
            rb.velocity = Vector3.zero;



            //sound
            if (audioSource.pitch != 1f)
            {
                // FootStep and PlayHitSound randomise the pitch, so the looping hold sound is set
                // back to normal pitch.
                audioSource.pitch = 1f;
            }

            if (!audioSource.isPlaying)
            {
                audioSource.Play();
            }
            //hurt
            holdPainTimer += 1 * Time.deltaTime;

            // One tick every 0.7 seconds removes 3 health, about 4.3 health per second of holding.
            if (holdPainTimer > 0.7f)
            {
                holdPainTimer = 0f;
                ProgressManager.instance.data.PlayerHealth -= 3f;

                if (ProgressManager.instance.data.PlayerHealth <= 0)
                {
                    // Zero health also ends the grab; BreakingLose then leaves the player's
                    // collider disabled because health is not above zero.
                    GetLose();
                }
            }

            //Player breaks free
            if (Input.anyKeyDown)
            {
                loseTapper += 1 + ProgressManager.instance.data.quickLose;

                if(loseTapper > 36f)
                {
                    loseTapper = 0f;
                    GetLose();
                }
            }
        }

        if (ignorePlayer)
        {
            // Counts the 4 seconds of forced patrol set by hits and by GetLose.
            ignoreTimer += 1 * Time.deltaTime;

            if (ignoreTimer > 4)
            {
                ignoreTimer = 0f;
                ignorePlayer = false;
            }
        }

        if(footsteps.groundType == 10)
        {
            if(waitForChase)
            {
                // chaseTimer only advances while waitForChase is still set, so after the chase
                // starts it stays at zero until the player leaves ground type 10.
                chaseTimer += 1 * Time.deltaTime;

                if(chaseTimer > 4.25f)
                {
                    chaseTimer = 0;
                    waitForChase = false;
                }
            }
        }

        if(footsteps.groundType != 10)
        {
            // Leaving ground type 10 clears the timer, so the 4.25 seconds must be continuous.
            if (chaseTimer > 0)
            {
                chaseTimer = 0;
            }

            waitForChase = true;
        }


        //Speed manager
        if(anim.GetCurrentAnimatorStateInfo(0).IsTag("Hit"))
        {
            // Slowed to 0.3 while a Hit-tagged animation state plays, then back to the normal 0.9.
            enemyWalkSpeed = 0.3f;
        }
        else
        {
            enemyWalkSpeed = 0.9f;
        }

        // Alive and free shows the swim particles, holding shows the grab particles, and dead
        // stops both sets and plays the death burst. Each system is checked before it is changed,
        // so only the ones in the wrong state are started or stopped.
        if (enemyIsDead == false)
        {

            if (holding == false)
            {
                //Effects
                if (waterCicles01.isPlaying == false)
                {
                    waterCicles01.Play();
                }

                if (waterCicles02.isPlaying == false)
                {
                    waterCicles02.Play();
                }

                if (tailSplashes.isPlaying == false)
                {
                    tailSplashes.Play();
                }

                if (grabParticles01.isPlaying == true)
                {
                    grabParticles01.Stop();
                }

                if (grabParticles02.isPlaying == true)
                {
                    grabParticles02.Stop();
                }

                if (grabParticles03.isPlaying == true)
                {
                    grabParticles03.Stop();
                }
            }
            else
            {
                if (waterCicles01.isPlaying == true)
                {
                    waterCicles01.Stop();
                }

                if (waterCicles02.isPlaying == true)
                {
                    waterCicles02.Stop();
                }

                if (tailSplashes.isPlaying == true)
                {
                    tailSplashes.Stop();
                }

                if (grabParticles01.isPlaying == false)
                {
                    grabParticles01.Play();
                }

                if (grabParticles02.isPlaying == false)
                {
                    grabParticles02.Play();
                }

                if (grabParticles03.isPlaying == false)
                {
                    grabParticles03.Play();
                }
            }

        
        }
        else
        {

            if (waterCicles01.isPlaying == true)
            {
                waterCicles01.Stop();
            }

            if (waterCicles02.isPlaying == true)
            {
                waterCicles02.Stop();
            }

            if (tailSplashes.isPlaying == true)
            {
                tailSplashes.Stop();
            }

            if (grabParticles01.isPlaying == true)
            {
                grabParticles01.Stop();
            }

            if (grabParticles02.isPlaying == true)
            {
                grabParticles02.Stop();
            }

            if (grabParticles03.isPlaying == true)
            {
                grabParticles03.Stop();
            }

            if (deadParticles.isPlaying == false)
            {
                deadParticles.Play();
            }

        }


        //Melee Timer
        if (pauzed == false)
        {
            // The melee hit timer only runs while the game is not paused.
            MeleeHitTimer();
        }
    }

    //Fixed Update
    void FixedUpdate()
    {
        // The patrol branch runs whenever a chase condition other than the grab fails; a grab
        // freezes the creature below.
        if ((footsteps.groundType != 10 || ignorePlayer == true || waitForChase == true) && holding == false)
        {
            if(pauzed == false)
            {
                if (enemyIsDead == false)
                {
                    // Inside FixedUpdate, Time.deltaTime returns the fixed step, so this timer
                    // still runs in seconds.
                    navTimer += 1 * Time.deltaTime;

                    if (navTimer > navTimerMax)
                    {
                        navTimer = 0f;
                        randomNav = Random.Range(0, navpoints.Length);
                        target = navpoints[randomNav];
                        navTimerMax = Random.Range(0.5f, 3f);
                    }

                    Vector3 targetDirection = target.position - transform.position;
                    // Flattening the direction keeps the turn around the vertical axis only.
                    targetDirection.y = 0;
                    // Patrol turns at 1.3 times deltaTime, faster than the 0.9 used while chasing.
                    transform.rotation = Quaternion.Slerp(transform.rotation, Quaternion.LookRotation(targetDirection), 1.3f * Time.deltaTime);
                    transform.Translate(Vector3.forward * enemyWalkSpeed * Time.deltaTime);
                    // Velocity is cleared every step so physics forces don't build up; all motion
                    // comes from Translate.
                    rb.velocity = Vector3.zero;
                }
                
            }

        }
        

        GeneralAI();

        // The chase step runs only when no coroutine holds CR_Running and every gate is open.
        // pathFinding.target replaces the target when set; otherwise the last nav point stays the
        // target.
        if (CR_Running == false && ignorePlayer == false && waitForChase == false && holding == false && pauzed == false && enemyIsDead == false)
        {
            if (footsteps.groundType == 10)
            {
                if (pathFinding.target != null)
                {
                    target = pathFinding.target;
                }
                //Our direction
                Vector3 targetDirection = target.position - transform.position;
                targetDirection.y = 0;
                //Rotate
                if (chargeAttack == false)
                {
                    transform.rotation = Quaternion.Slerp(transform.rotation, Quaternion.LookRotation(targetDirection), 0.9f * Time.deltaTime);
                }
                

                //move forwards
                transform.Translate(Vector3.forward * enemyWalkSpeed * Time.deltaTime);
                rb.velocity = Vector3.zero;
            }
        }
        else if (enemyIsDead == true || holding == true)
        {
            transform.Translate(Vector3.forward * 0f * Time.deltaTime);
            // Dead or holding, velocity is cleared so the body does not drift.
            rb.velocity = Vector3.zero;
            //Our direction
            Vector3 targetDirection = target.position - transform.position;
            targetDirection.y = 0;
            transform.rotation = Quaternion.Slerp(transform.rotation, Quaternion.LookRotation(targetDirection), 0f * Time.deltaTime);
        }

        //raycast from rayPoint
        Debug.DrawRay(rayPoint.transform.position, rayPoint.transform.forward * attackDistance, Color.magenta);

        // Attack01 sets CR_Running before its first yield, and StartCoroutine runs up to that
        // yield at once, so the next physics step will not start a second attack.
        if (Physics.Raycast(rayPoint.transform.position, rayPoint.transform.forward, out rayHit, attackDistance) == true)
        {
            //Tag tested
            if (rayHit.collider.gameObject.tag == "Player")
            {
                //Enemy direction facing ( points where the player need to move to avoid being hit by the enemy )
                playerLookDirection = rayHit.collider.transform.eulerAngles.y;

                if (CR_Running == false)
                {
                    print("Attack");
                    StartCoroutine(Attack01());
                }
            }
        }

        //Player look direction
        playerLookDirectionReturnValue = playerFacingDirection.transform.localEulerAngles.y;

        // hitDirection is read again every physics step from the detector's GetPlayerDirection
        // component.
        hitDirection = playerDetector.GetComponent<GetPlayerDirection>().theDirection;

        //Death
        if (enemyHealth <= 0 && enemyIsDead == false)
        {
            // Stopping all coroutines cancels any stagger or attack. CR_Running then stays true so
            // no attack or chase restarts. The enemyIsDead check makes this block, and so the kill
            // count, run once.
            StopAllCoroutines();
            CR_Running = true;
            anim.SetTrigger("Die");
            GetComponent<BoxCollider>().enabled = false;
            GetComponent<CapsuleCollider>().enabled = false;
            enemyIsDead = true;
            rb.velocity = transform.forward * 0f;
            StartCoroutine(SpawnToothWheels());
            StartCoroutine(DieMaterialChange());

            ProgressManager.instance.GetComponent<KillCounter>().Count();

        }
    }

    //Called from the animations
    public void FootStep()
    {
        // Pitch varies between 0.8 and 1.1 so repeated swim strokes don't sound identical.
        audioSource.pitch = Random.Range(0.8f, 1.1f);
        audioSource.PlayOneShot(swimSound, 0.5f);
    }

    //Getting attacked functions
    public override void GotHit()
    {
        // A stagger starts only while health remains; a hit that drops health to zero just cancels
        // coroutines and leaves the death block in FixedUpdate to take over.
        StopAllCoroutines();
        if (enemyHealth > 0)
        {
            StopAllCoroutines();
            StartCoroutine(HitStagger());
            HitEffect();
        }
    }

    public override void GotMeleeHit()
    {
        StopAllCoroutines();
        if (enemyHealth > 0)
        {
            StopAllCoroutines();
            StartCoroutine(MeleeHitStagger());
            HitEffect();
        }
    }

    public void PlayHitSound()
    {
        audioSource.pitch = UnityEngine.Random.Range(0.9f, 1.1f);
        // Skipped while the source is already playing, so rapid hits don't stack pain sounds.
        if (!audioSource.isPlaying) audioSource.PlayOneShot(painSound, 1f);
    }

    //Think
    public void ShortThinkStart()
    {
        StartCoroutine(ShortThink());
    }
    public void MaterialChange()
    {
        StartCoroutine(DieMaterialChange());
    }

    public void WeaponOff()
    {
        // The weapon goes off at once, but CR_Running is only released a second later by
        // AttackEnding, which leaves a gap before the next attack or chase.
        mainWeapon.SetActive(false);

        StartCoroutine(AttackEnding());
    }

    IEnumerator AttackEnding()
    {
        yield return new WaitForSeconds(1f);
        CR_Running = false;
    }

    //Attacks
    public IEnumerator Attack01()
    {
        // Timeline: 0.4 s wind-up, weapon active for 2 s, then WeaponOff and another 1 s, so a
        // full attack blocks new actions for about 3.4 s.
        anim.SetTrigger("Attack");
        CR_Running = true; //DONT FORGET TO ALWAYS PUT THIS BEFORE A DELAY
        chargeAttack = true;
        yield return new WaitForSeconds(0.4f);
        mainWeapon.SetActive(true);

        yield return new WaitForSeconds(2f);
        chargeAttack = false;
        WeaponOff();
    }
    //Think
    public IEnumerator ShortThink()
    {
        CR_Running = true; //DONT FORGET TO ALWAYS PUT THIS BEFORE A DELAY
        rb.velocity = transform.forward * 0f;
        //time
        shortThinkTimer = Random.Range(0.05f, 0.5f);
        //delay
        yield return new WaitForSeconds(shortThinkTimer);
        CR_Running = false;
    }

    //Hit stagger
    public IEnumerator HitStagger()
    {
        mainWeapon.SetActive(false);
        // A hit sends the creature toward a random nav point and sets ignorePlayer, so it swims
        // away for 4 seconds before it can chase again.
        randomNav = Random.Range(0, navpoints.Length);

        target = navpoints[randomNav];

        PlayHitSound();
        anim.SetTrigger("Hit");
        // The Hit trigger is held for 0.05 s and then reset, so it fires the stagger animation
        // only once.
        yield return new WaitForSeconds(0.05f);
        anim.ResetTrigger("Hit");
        CR_Running = true;
        ignorePlayer = true;
        // A ranged hit blocks actions for 0.6 s.
        yield return new WaitForSeconds(0.6f);
        CR_Running = false;
    }

    //Melee Hit stagger
    public IEnumerator MeleeHitStagger()
    {
        mainWeapon.SetActive(false);

        randomNav = Random.Range(0, navpoints.Length);

        target = navpoints[randomNav];

        PlayHitSound();
        anim.SetTrigger("Hit");
        yield return new WaitForSeconds(0.05f);
        anim.ResetTrigger("Hit");
        CR_Running = true;
        ignorePlayer = true;
        // A melee hit blocks for 1 s, longer than the 0.6 s of HitStagger.
        yield return new WaitForSeconds(1f);
        CR_Running = false;
    }

    //Spawn Tooth Wheels
    public IEnumerator SpawnToothWheels()
    {


        // Starting 1.3 s after death, five tooth wheels spawn 0.34 units below the pivot at 0.125
        // s intervals; the last one appears at 1.8 s.
        yield return new WaitForSeconds(1.3f);

        Instantiate(toothWheel, new Vector3(transform.position.x, transform.position.y - 0.34f, transform.position.z), transform.rotation);
        yield return new WaitForSeconds(0.125f);
        Instantiate(toothWheel, new Vector3(transform.position.x, transform.position.y - 0.34f, transform.position.z), transform.rotation);
        yield return new WaitForSeconds(0.125f);
        Instantiate(toothWheel, new Vector3(transform.position.x, transform.position.y - 0.34f, transform.position.z), transform.rotation);
        yield return new WaitForSeconds(0.125f);
        Instantiate(toothWheel, new Vector3(transform.position.x, transform.position.y - 0.34f, transform.position.z), transform.rotation);
        yield return new WaitForSeconds(0.125f);
        Instantiate(toothWheel, new Vector3(transform.position.x, transform.position.y - 0.34f, transform.position.z), transform.rotation);
    }

    //Die materials
    IEnumerator DieMaterialChange()
    {
        // Starts 1.5 s after death and waits longer before each swap, from 0.35 s up to 1 s, so
        // the eighth material lands about 6.07 s after the coroutine starts.
        yield return new WaitForSeconds(1.5f);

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

    void GetAllNavPoints()
    {
        GameObject[] n1 = GameObject.FindGameObjectsWithTag("NavPoint01");
        GameObject[] n2 = GameObject.FindGameObjectsWithTag("NavPoint02");
        GameObject[] n3 = GameObject.FindGameObjectsWithTag("NavPoint03");
        GameObject[] n4 = GameObject.FindGameObjectsWithTag("NavPoint04");
        GameObject[] n5 = GameObject.FindGameObjectsWithTag("NavPoint05");

        // The five tag groups are laid end to end in tag order. With 2 NavPoint01 and 3 NavPoint02
        // objects, slots 0 and 1 hold the first group and slots 2 to 4 hold n2[0] to n2[2], since
        // i - n1.Length runs from 0 to 2.
        navpoints = new Transform[n1.Length + n2.Length + n3.Length + n4.Length + n5.Length];

        for (int i = 0; i < n1.Length; i++)
        {
            navpoints[i] = n1[i].transform;
        }

        for (int i = n1.Length; i < n1.Length + n2.Length; i++)
        {
            navpoints[i] = n2[i - n1.Length].transform;
        }

        for (int i = n1.Length + n2.Length; i < n1.Length + n2.Length + n3.Length; i++)
        {
            navpoints[i] = n3[i - n1.Length - n2.Length].transform;
        }

        for (int i = (n1.Length + n2.Length + n3.Length); i < (n1.Length + n2.Length + n3.Length + n4.Length); i++)
        {
            navpoints[i] = n4[i - n1.Length - n2.Length - n3.Length].transform;
        }

        for (int i = (n1.Length + n2.Length + n3.Length + n4.Length); i < (n1.Length + n2.Length + n3.Length + n4.Length + n5.Length); i++)
        {
            navpoints[i] = n5[i - n1.Length - n2.Length - n3.Length - n4.Length].transform;
        }

    }

    public void Grab()
    {
        // Ignored while the player animator is already in a Grabbed state, so a repeat grab cannot
        // overwrite originalLocation.
        if (playerAnim.GetCurrentAnimatorStateInfo(0).IsTag("Grabbed") == false)
        {
            originalLocation = transform.position;

            // The player's capsule stays disabled for the whole hold and is only re-enabled by
            // BreakingLose.
            player.GetComponent<CapsuleCollider>().enabled = false;

            anim.SetTrigger("Grab");

            GameObject.FindWithTag("RayCastPoint").GetComponent<Interaction>().Grabbed01();

            playerAnim.SetInteger("Grabbed", 2);

            holding = true;

            //look at
            player.eulerAngles = transform.eulerAngles;
            // Matching the player's rotation first means the creature faces the same way once
            // parented. Update then re-pins this local offset every frame.
            transform.SetParent(player);
            
            transform.localPosition = new Vector3(0f, -0.058f, 0f);
        }

    }

    public void GetLose()
    {
        // Unity only moves root objects between scenes, so the creature is unparented before it is
        // moved into the active scene.
        transform.SetParent(null);
        SceneManager.MoveGameObjectToScene(gameObject, SceneManager.GetActiveScene());

        playerAnim.SetInteger("Grabbed", 0);
        anim.SetTrigger("BreakLose");

        // Once it has no parent, localPosition is the world position, so this puts the creature
        // back at the spot where it grabbed.
        transform.localPosition = originalLocation;

        holding = false;
        StartCoroutine(BreakingLose());

        audioSource.Stop();

        // Gives the player 4 seconds of patrol-only behaviour after breaking free.
        ignorePlayer = true;
    }

    IEnumerator BreakingLose()
    {
        yield return new WaitForSeconds(0.3f);
        // The collider comes back after 0.3 s only if the player survived the hold.
        if(ProgressManager.instance.data.PlayerHealth > 0)
        {
            player.GetComponent<CapsuleCollider>().enabled = true;
        }
        
        GameObject.FindWithTag("RayCastPoint").GetComponent<Interaction>().BreakLose();
    }

}
