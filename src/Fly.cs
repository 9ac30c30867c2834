/*
 * A flying enemy that hovers at a randomly chosen height above the player, strafes sideways, and
 * lunges forward when the player is close and in front of it. FixedUpdate runs every physics step:
 * it calls the inherited GeneralAI, then Behaviour, then applies movement, starts attacks and
 * handles death. Behaviour rerolls hover height and strafe side on a random timer, runs the attack
 * cooldown and ends attacks near the end of the attack animation. The coroutines and the public
 * weapon methods share the CR_Running flag, which blocks normal movement during staggers and
 * attack recovery. On death the fly sinks to its shadow's height, then spawns four toothWheel
 * objects.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;

///Script: Fly.cs
///Description: Enemy Type
public class Fly : EnemyController{

    
    public AudioClip attackSound, dieSound, hitGroundSound, painSound;
    AudioSource extraAudio;
    public Transform blobShadow;
    RaycastHit rayShadow;
    /// <summary>
    /// Picks the hover offset above the player's y in Behaviour: -1 gives 0.15, 0 gives 0.45, 1
    /// gives 1 and 2 gives 2; any other value leaves flyTarget unchanged.
    /// </summary>
    public int flyLevel;
    /// <summary>
    /// changeTimer counts physics time until it passes timerMax, when hover level and strafe side
    /// are rerolled; the integer Random.Range(1, 10) gives whole seconds from 1 to 9.
    /// </summary>
    float changeTimer, timerMax;
    /// <summary>
    /// 0 strafes left and 1 strafes right while the target is the player.
    /// </summary>
    public int sideDirection;
    Vector3 flyTarget;
    /// <summary>
    /// Counts seconds since an attack began; attackWaiting blocks a new attack until this passes 2.
    /// </summary>
    float  attackWaitTimer;
    public bool attackWaiting;
    public bool attacking;
    /// <summary>
    /// hitRoll mirrors a "Hit"-tagged animator state; dropped makes the landing after death run
    /// once.
    /// </summary>
    bool hitRoll, dropped;
    public Transform angleCheck;
    /// <summary>
    /// The shadow's y at the moment of death, used as the floor the body sinks to.
    /// </summary>
    float myHeight;
    /// <summary>
    /// Such a fly skips proximity waking and kill counting, does nothing until awake is set
    /// elsewhere, and is deactivated while the cutscene manager reports an active cutscene.
    /// </summary>
    public bool awakeOnDemand;
    CapsuleCollider capCol;
    DollMasterCutscenes dollmaster;
    public GameObject lightEffect;



	void Start () {

        Init();
        enemyWalkSpeed = 1.4f;
        attackDistance = 2.75f;
        detectDistance = detectionAttribute + 6.5f;
        enemyHealth = 60f;
        // Health grows with the New Game Plus count, e.g. with a count of 2: 60 + ceil(60 * 2 / 5)
        // = 84.
        enemyHealth = enemyHealth + Mathf.Ceil(enemyHealth * ProgressManager.instance.data.newGamePlus / 5);
        audioSource = GetComponent<AudioSource>();
        // One-shot sounds play on rayPoint's source, so Behaviour can stop and restart the looping
        // sound on this object separately.
        extraAudio = rayPoint.GetComponent<AudioSource>();
        timerMax = Random.Range(1, 10);
        capCol = GetComponent<CapsuleCollider>();

        if (awakeOnDemand)
            dollmaster = GameObject.Find("DollMasterCutsceneManager").GetComponent<DollMasterCutscenes>();
    }
	
	// Update is called once per frame
	void Update () {

        if (!pauzed)
            MeleeHitTimer();
        
    }

    void FixedUpdate() {

        if (awakeOnDemand && !awake)
            return;
        

        //Reset velocity
         rb.velocity = Vector3.zero;

        if (pauzed)
        {
            transform.Translate(Vector3.forward * 0f);
            transform.Translate(Vector3.left * 0f);
            transform.Translate(Vector3.up * 0f);
            rb.isKinematic = true;
        }
        else
            rb.isKinematic = false;

        //Call GeneralAI class
        GeneralAI();

        //Call Behaviour
        Behaviour();

        //if walking, move forward
        if ((!CR_Running) && !hitRoll && !pauzed)
        {


            // Waking by distance needs the current target to be the player.
            if (Vector3.Distance(player.position, transform.position) < detectDistance && target == player && !awake && !awakeOnDemand)
                    awake = true;


            if (awake && !enemyIsDead && !trapActive)
            {


                if (!anim.GetCurrentAnimatorStateInfo(0).IsTag("Reflect") && !attacking)
                {

                    if (pathFinding.target != null)
                        target = pathFinding.target;

                    Vector3 targetDir = target.position - transform.position;
                    // Flattened so the fly only turns around the vertical axis; height is handled
                    // in Behaviour.
                    targetDir.y = 0;

                    if (!pauzed)
                        transform.rotation = Quaternion.Slerp(transform.rotation, Quaternion.LookRotation(targetDir), 4f * Time.fixedDeltaTime);
                    else
                        transform.rotation = Quaternion.Slerp(transform.rotation, Quaternion.LookRotation(targetDir), 0f * Time.fixedDeltaTime);

                    if (target == player)
                    {

                        enemyWalkSpeed = 0.5f;

                        

                        // Approach stops within 0.7 units horizontally, but strafing at 1.2
                        // continues at any distance.
                        if (targetDir.magnitude > 0.7)
                            transform.Translate(Vector3.forward * enemyWalkSpeed * Time.fixedDeltaTime);
                        else
                            transform.Translate(Vector3.forward * 0f * Time.fixedDeltaTime);

                        if (targetDir.magnitude < 0.7)
                            transform.Translate(Vector3.forward * 0f * Time.fixedDeltaTime);

                        if (sideDirection == 0)
                        {
                            transform.Translate(Vector3.left * 1.2f * Time.fixedDeltaTime);
                        }
                        else
                        {
                            transform.Translate(Vector3.right * 1.2f * Time.fixedDeltaTime);
                        }
                    }
                    else
                    {
                        // A non-player target, such as one taken from pathFinding, is approached
                        // at 1.5 with no strafing.
                        enemyWalkSpeed = 1.5f;
                        if (targetDir.magnitude > 0.0f)
                            transform.Translate(Vector3.forward * enemyWalkSpeed * Time.fixedDeltaTime);
                        else
                            transform.Translate(Vector3.forward * 0f * Time.fixedDeltaTime);

                        if (targetDir.magnitude == 0)
                            transform.Translate(Vector3.forward * 0f * Time.fixedDeltaTime);
                    }
                }
                else
                    transform.Translate(Vector3.forward * 0f * Time.fixedDeltaTime);
                
            }
            else
                transform.Translate(Vector3.forward * 0f * Time.fixedDeltaTime);

        }
        else
        {

            if (!enemyIsDead)
                transform.Translate(Vector3.forward * 0f * Time.fixedDeltaTime);

            if (hitRoll)
            {
                // While in a hit state the fly is pushed back along the reverse of angleCheck's
                // forward; angleCheck stops tracking the player during this.
                transform.Translate(-angleCheck.forward * 1f * Time.fixedDeltaTime);
                rb.velocity = Vector3.zero;
            }
        }

        //Waving weapons
        if(attacking && !pauzed)
        {
            // The lunge; forcing flyLevel to 0 keeps it 0.45 above the player's height while it
            // attacks.
            transform.Translate(Vector3.forward * 2.5f * Time.fixedDeltaTime);
            flyLevel = 0;
        }
            

        // An attack starts only when the player's ground point is within 40 degrees of forward,
        // the player is closer than 2.75, and no cooldown is running.
        lookangle = Vector3.Angle(transform.forward, playerGroundPoint.transform.position - transform.position);


        //if player in front start attack
        if (lookangle < 40 && !pauzed && Vector3.Distance(player.position, transform.position) < attackDistance && attackWaiting == false)
        {
            // GetPlayerRotation on a child object copies this yaw into its own rotation.
            playerLookDirection = player.eulerAngles.y;

            if (!CR_Running)
            {
                //Attack
                print("Attack");
                anim.SetTrigger("Attack");
                attackWaiting = true;
                attacking = true;
                mainWeapon.SetActive(true);

                //Attack sound
                extraAudio.PlayOneShot(attackSound);
            }
        }

        //Get player got direction compare to player
        playerLookDirectionReturnValue = playerFacingDirection.transform.localEulerAngles.y;
        // Yaw that the child GetPlayerDirection reads as it faces the player.
        hitDirection = playerDetector.GetComponent<GetPlayerDirection>().theDirection;
        //KillCounter

        if(enemyHealth <= 0 && !enemyIsDead)
        {
            // Read before anything else; Behaviour's downward raycast keeps the shadow on the
            // ground below.
            myHeight = blobShadow.position.y;
            StopAllCoroutines();
            // With CR_Running left true, the normal movement branch stays off for the rest of the
            // fly's life.
            CR_Running = true;
            anim.SetTrigger("Die");
            GetComponent<BoxCollider>().enabled = false;
            GetComponent<CapsuleCollider>().enabled = false;
            enemyIsDead = true;
            rb.velocity = transform.forward * 0f;
            extraAudio.PlayOneShot(dieSound);
            HitEffect();
            hitRoll = false;
            attacking = false;
            mainWeapon.SetActive(false);
            attackWaiting = false;
            lightEffect.SetActive(false);

            // Flies spawned on demand are not added to the kill count.
            if(!awakeOnDemand)
                ProgressManager.instance.GetComponent<KillCounter>().Count();
        }


        //Moving Slowly down
        if (anim.GetCurrentAnimatorStateInfo(0).IsName("Die"))
        {
            // Sinks at 4 units per second until at or below myHeight, then lands once.
            if (transform.position.y > myHeight)
            {
                rb.velocity = transform.forward * 0f;
                if(!pauzed)
                    transform.Translate(Vector3.down * 4f * Time.fixedDeltaTime);
            }
            else if(!dropped)
            {
                anim.SetTrigger("Ground");
                extraAudio.Stop();
                extraAudio.PlayOneShot(hitGroundSound);
                rb.velocity = transform.forward * 0f;
                transform.Translate(Vector3.down * 0f);
                StartCoroutine(SpawnToothWheels());
                dropped = true;
            }
                
        }
    }




    //Got hit by projectile
    public override void GotHit()
    {
        // Stopping every coroutine first keeps only one stagger running and cancels pending
        // recovery from an attack or pause.
        StopAllCoroutines();
        if (enemyHealth > 0)
        {
            
            StopAllCoroutines();
            StartCoroutine(HitStagger());
            audioSource.pitch = Random.Range(0.9f, 1.1f);
            // The pain sound is skipped while any one-shot is still playing.
            if (!extraAudio.isPlaying)
                extraAudio.PlayOneShot(painSound);
            HitEffect();

            attacking = false;
            anim.SetTrigger("Hit");
        }
        // Any hit wakes a normal fly, even when it was dead already or out of range.
        if (!awake && !awakeOnDemand)
            awake = true;
    }

    //Got hit by player directly
    public override void GotMeleeHit()
    {
        
        StopAllCoroutines();
        if (enemyHealth > 0)
        {

            StopAllCoroutines();
            // Melee hits stagger longer than projectiles (0.7 s against 0.2 s) and then add a
            // short random pause.
            StartCoroutine(MeleeHitStagger());
            audioSource.pitch = Random.Range(0.9f, 1.1f);
            if (!extraAudio.isPlaying)
                extraAudio.PlayOneShot(painSound);
            HitEffect();

            attacking = false;
            anim.SetTrigger("Hit");
        }
        if (!awake && !awakeOnDemand)
            awake = true;
    }

    public override void BlockReflect()
    {
        // A blocked reflect plays the hit animation with no stagger coroutine.
        StopAllCoroutines();
        

        if (enemyHealth > 0)
        {
            anim.SetTrigger("Hit");
            attacking = false;
        }
        if (!awake && !awakeOnDemand)
            awake = true;
    }


    public void ShortThinkStart()
    {
        StartCoroutine(ShortThink());
    }

    //Weapon on/off
    public void WeaponOn()
    {
        // The weapon stays off during a "Reflect"-tagged state.
        if(!anim.GetCurrentAnimatorStateInfo(0).IsTag("Reflect"))
            mainWeapon.SetActive(true);
    }

    public void WeaponOff()
    {
        mainWeapon.SetActive(false);
        // Movement is released 0.5 s after the weapon switches off.
        StartCoroutine(AttackEnding());
    }

    IEnumerator AttackEnding()
    {

        yield return new WaitForSeconds(0.5f);
        CR_Running = false;
    }

    public IEnumerator ShortThink()
    {
        CR_Running = true;
        //Stop running
        rb.velocity = transform.forward * 0f;
        //Get random wait time
        shortThinkTimer = Random.Range(0.05f, 0.5f);

        //Wait
        yield return new WaitForSeconds(shortThinkTimer);

        CR_Running = false;

    }

    public IEnumerator HitStagger()
    {

        mainWeapon.SetActive(false);
        
        yield return new WaitForSeconds(0.05f);
        // CR_Running is set only after a 0.05 s delay, then held for 0.2 s.
        CR_Running = true;

        rb.velocity = transform.forward * 10f * Time.fixedDeltaTime;

        yield return new WaitForSeconds(0.2f);

        CR_Running = false;


    }


    public IEnumerator MeleeHitStagger()
    {
        
        mainWeapon.SetActive(false);
        yield return new WaitForSeconds(0.05f);
        CR_Running = true;
        
        yield return new WaitForSeconds(0.7f);
        
        CR_Running = false;
        ShortThinkStart();
    }


    public IEnumerator SpawnToothWheels()
    {
        // Waits 1.2 s after landing, then spawns four copies 0.125 s apart, the last at 1.575 s.
        yield return new WaitForSeconds(1.2f);
        Instantiate(toothWheel, transform.position, transform.rotation);
        yield return new WaitForSeconds(0.125f);
        Instantiate(toothWheel, transform.position, transform.rotation);
        yield return new WaitForSeconds(0.125f);
        Instantiate(toothWheel, transform.position, transform.rotation);
        yield return new WaitForSeconds(0.125f);
        Instantiate(toothWheel, transform.position, transform.rotation);
    }

    void Behaviour()
    {
        if (awakeOnDemand)
        {
            if (!awake)
                return;
            else
            {
                // Once woken, the capsule stops being a trigger while health remains.
                if(awake && enemyHealth > 0 && capCol.isTrigger)
                        capCol.isTrigger = false;
            }

            if (dollmaster.cutsceneActive)
                gameObject.SetActive(false);
        }

        


        // Casts 20 units down on the Default layer; when the ray hits a Player-tagged collider or
        // hits nothing, the shadow keeps its last position.
        if (Physics.Raycast(rayPoint.transform.position, -Vector3.up, out rayShadow, 20, LayerMask.GetMask("Default")))
        {
            
            if (rayShadow.collider.tag != "Player")
            {
                blobShadow.transform.position = new Vector3(rayShadow.point.x, rayShadow.point.y, rayShadow.point.z);
            }

        }


        if (awake && !pauzed && !enemyIsDead)
        {
            changeTimer = changeTimer + Time.fixedDeltaTime;

            if(changeTimer > timerMax)
            {
                changeTimer = 0;
                sideDirection = Random.Range(0, 2);
                // The integer range gives -1 to 2, matching the four hover levels below.
                flyLevel = Random.Range(-1, 3);

                timerMax = Random.Range(1, 10);
            }

            if(flyLevel == -1)
            {
                flyTarget = new Vector3(transform.position.x, player.transform.position.y + 0.15f, transform.position.z);
            }
            else if (flyLevel == 0)
            {
                flyTarget = new Vector3(transform.position.x, player.transform.position.y + 0.45f, transform.position.z);
            }
            else if (flyLevel == 1)
            {
                flyTarget = new Vector3(transform.position.x, player.transform.position.y + 1f, transform.position.z);
            }
            else if (flyLevel == 2)
            {
                flyTarget = new Vector3(transform.position.x, player.transform.position.y + 2f, transform.position.z);
            }


            // Only y changes, at 1 unit per second toward the chosen height.
            transform.position = Vector3.MoveTowards(transform.position, flyTarget, 1f * Time.fixedDeltaTime);


            // A Default-layer collider within 0.3 units on the world right side forces
            // sideDirection to 0, on the left side to 1; the right check wins if both hit.
            if (Physics.Raycast(rayPoint.transform.position, Vector3.right, out rayHit, 0.3f, LayerMask.GetMask("Default")))
            {
                if(sideDirection == 1)
                    sideDirection = 0;
            }
            else if (Physics.Raycast(rayPoint.transform.position, -Vector3.right, out rayHit, 0.3f, LayerMask.GetMask("Default")))
            {
                if (sideDirection == 0)
                    sideDirection = 1;
            }
        }

        if (attackWaiting && !pauzed)
        {
            // The cooldown counts only unpaused time.
            attackWaitTimer = attackWaitTimer + Time.fixedDeltaTime;

            if(attackWaitTimer > 2f)
            {
                attackWaitTimer = 0f;
                attackWaiting = false;
            }
        }

        if (anim.GetCurrentAnimatorStateInfo(0).IsTag("Attack") && !anim.IsInTransition(0))
        {
            // The attack ends once 90% of the attack state has played, which also releases
            // CR_Running.
            if(anim.GetCurrentAnimatorStateInfo(0).normalizedTime > 0.9f && attacking)
            {
                CR_Running = false;
                attacking = false;

                mainWeapon.SetActive(false);
            }
        }

        if (anim.GetCurrentAnimatorStateInfo(0).IsTag("Hit"))
            hitRoll = true;
        else
            hitRoll = false;

        if(!hitRoll)
            angleCheck.LookAt(player);

        // The looping sound is silenced while a one-shot plays, while paused or after death, and
        // restarted otherwise.
        if(extraAudio.isPlaying || pauzed || enemyIsDead)
            audioSource.Stop();
        else
        {
            if (!audioSource.isPlaying)
                audioSource.Play();
        }
    }
}
