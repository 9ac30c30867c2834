/*
 * A vehicle enemy that wanders between tagged navigation points while idle. Once the player is
 * within detectDistance, it accelerates toward whatever target pathFinding supplies. FixedUpdate
 * runs the whole loop: speed ramps up to maxMoveSpeed while driving, a forward ray locks the
 * heading when the player is ahead, and a short ray calls Bump against untagged obstacles. Hits go
 * through GotHit or GotMeleeHit into stagger coroutines that call Bump, and Bump's WaitForCharge
 * restores driving half a second later. At zero health it decelerates, plays one of two death
 * animations, disables its colliders and spawns three toothWheel copies. Instances with
 * awakeOnDemand skip navigation entirely and do nothing until awake is true.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;

public class Biker : EnemyController
{
    /// <summary>
    /// Renderer whose material DieMaterialChange swaps; Start reads its current "_Tint" as the
    /// fallback colour.
    /// </summary>
    public SkinnedMeshRenderer graphics;
    /// <summary>
    /// DieMaterialChange reads indices 0 to 7, so this needs at least eight entries; Start tints
    /// every entry.
    /// </summary>
    public Material[] material;
    private bool driving = true;
    /// <summary>
    /// Speed cap; at 1.1 units per second of acceleration from zero, the cap is reached after about
    /// 3.1 seconds.
    /// </summary>
    private float maxMoveSpeed = 3.4f;
    /// <summary>
    /// While true, the awake steering turns with a zero factor, so the bike holds its heading;
    /// FixedUpdate clears it after 2.3 seconds.
    /// </summary>
    private bool noPlayerFocus;
    private float noFocusTimer;

    /// <summary>
    /// Set to 0 or 1 on death, because the integer Random.Range excludes its upper bound.
    /// </summary>
    public int deathType;
    private float weaponWaitTime;
    /// <summary>
    /// Filled by GetAllNavPoints unless awakeOnDemand; if it is empty, Random.Range(0, 0) returns 0
    /// and indexing it throws.
    /// </summary>
    public Transform[] navpoints;
    private int randomNav;
    private float navTimer;
    /// <summary>
    /// Wander retarget interval, redrawn between 0.5 and 3 seconds after each retarget.
    /// </summary>
    private float navTimerMax;
    private bool avoidOn;
    private float avoidTimer;
    /// <summary>
    /// 0 increases yaw and 1 decreases it while avoidOn is set.
    /// </summary>
    private int avoidAngle;
    public AudioClip bumpSound;
    public AudioClip dieSound;
    public AudioClip chargeSound;

    /// <summary>
    /// When set, navigation points are never gathered, kills are not counted, and the object hides
    /// during DollMaster cutscenes.
    /// </summary>
    public bool awakeOnDemand;
    /// <summary>
    /// Made solid again in Update once an on-demand biker is awake and alive.
    /// </summary>
    private CapsuleCollider capCol;
    DollMasterCutscenes dollmaster;

    // Use this for initialization
    void Start()
    {
        // Navigation points are gathered before Init and before randomNav indexes the array.
        if (!awakeOnDemand)
        {
            GetAllNavPoints();
        }
        capCol = GetComponent<CapsuleCollider>();

        Init();

        anim = gameObject.GetComponent<Animator>();

        // Starts stationary; FixedUpdate ramps the speed up while driving.
        enemyWalkSpeed = 0;
        attackDistance = 3.3f;
        detectDistance = detectionAttribute + 4;
        audioSource = GetComponent<AudioSource>();

        enemyHealth = 50;

        // New game plus adds a fifth of base health per level, rounded up: at level 1, 50 +
        // ceil(10) = 60; at level 2, 70.
        enemyHealth += Mathf.Ceil(enemyHealth * ProgressManager.instance.data.newGamePlus / 5f);
        // Until the first wander retarget, an idle biker steers toward the player.
        target = player;

        if (!awakeOnDemand)
        {
            // Only the index and interval are drawn here; target changes when navTimer first
            // exceeds navTimerMax.
            randomNav = Random.Range(0, navpoints.Length);
            navTimerMax = Random.Range(0.5f, 3f);
        }

        if(awakeOnDemand)
        {
            // Found by name, so on-demand bikers require this object in the scene.
            dollmaster = GameObject.Find("DollMasterCutsceneManager").GetComponent<DollMasterCutscenes>();
        }

        // A materialColor other than fully transparent black (0,0,0,0) tints every material;
        // otherwise each material gets the renderer's current tint.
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
        // On-demand bikers skip all per-frame work until woken.
        if (awakeOnDemand && !awake)
        {
            return;
        }

        // Switches the collider off trigger mode once the biker is awake and alive.
        if (awakeOnDemand && awake && enemyHealth > 0 && capCol.isTrigger)
        {
            capCol.isTrigger = false;
        }

        // Loops the engine sound only while the animator is in a state tagged "Moving" and not
        // blending between states.
        if (anim.GetCurrentAnimatorStateInfo(0).IsTag("Moving") && !audioSource.isPlaying && !(anim.IsInTransition(0)))
        {
            audioSource.Play();
        }

        if(!pauzed)
        {
            MeleeHitTimer();
        }

        // Hides the biker while the DollMaster cutscene reports it is active.
        if(awakeOnDemand && dollmaster.cutsceneActive)
        {
            gameObject.SetActive(false);
        }
    }

    void FixedUpdate()
    {
        if (awakeOnDemand && !awake)
        {
            return;
        }

        // Idle wandering: every 0.5 to 3 seconds, a new random navigation point becomes the
        // target, and the bike slowly turns toward it.
        if (!awake && !pauzed && !awakeOnDemand && !trapActive)
        {
            navTimer += 1 * Time.deltaTime;

            if (navTimer > navTimerMax)
            {
                navTimer = 0;
                randomNav = Random.Range(0, navpoints.Length);
                target = navpoints[randomNav];
                navTimerMax = Random.Range(0.5f, 3f);
                
            }

            var dir = (target.position - transform.position);
            // Flattening the direction keeps the rotation about the vertical axis only.
            dir.y = 0;

            transform.rotation = Quaternion.Slerp(transform.rotation, Quaternion.LookRotation(dir), (1.25f * Time.deltaTime));
        }

        // After death the bike coasts to a stop at 1.5 units per second squared: from 3.4 it stops
        // after about 2.3 seconds, and then driving turns off.
        if (enemyIsDead == true && driving == true)
        {
            enemyWalkSpeed -= 1.5f * Time.deltaTime;

            if(enemyWalkSpeed < 0)
            {
                driving = false;
            }
        }

        GeneralAI();

        // Acceleration phase: 1.1 units per second squared, clamped to maxMoveSpeed.
        if (driving == true && !pauzed && enemyIsDead == false && !trapActive)
        {
            enemyWalkSpeed += 1.1f * Time.deltaTime;
            if (enemyWalkSpeed > maxMoveSpeed)
            {
                enemyWalkSpeed = maxMoveSpeed;
            }

            // The weapon activates only above 2.8 speed (about 2.5 seconds from standstill) and
            // not during the one-second weaponWait.
            if (enemyWalkSpeed > 2.8f && mainWeapon.activeSelf == false && weaponWait == false)
            {
                mainWeapon.SetActive(true);
            }

            if (enemyWalkSpeed > 0.5f)
            {
                anim.SetBool("Move", true);
            }
        }

        // Ends the heading lock 2.3 seconds after it starts.
        if (noPlayerFocus == true && !pauzed)
        {
            noFocusTimer += 1 * Time.deltaTime;
            if(noFocusTimer > 2.3f)
            {
                noFocusTimer = 0;
                noPlayerFocus = false;
            }
        }

        // Counts down weaponWait, which holds the weapon off for one second.
        if (weaponWait == true)
        {
            weaponWaitTime += 1 * Time.deltaTime;
            if (weaponWaitTime > 1)
            {
                weaponWaitTime = 0;
                weaponWait = false;
            }
        }

        // Steering and movement run only while no coroutine holds CR_Running and the biker is not
        // paused; otherwise it stands still.
        if (CR_Running == false && !pauzed)
        {
            // Waking plays the charge sound once, because awake stays true afterwards.
            if (Vector3.Distance(player.position, transform.position) < detectDistance && awake == false)
            {
                awake = true;
                audioSource.PlayOneShot(chargeSound);
            }

            if (awake == true && !trapActive)
            {
                target = pathFinding.target;

                var dir = (target.position - transform.position);
                dir.y = 0;

                // With noPlayerFocus set, the slerp factor becomes zero, so the bike drives
                // straight instead of tracking the target.
                if (!pauzed && noPlayerFocus == false)
                {
                    transform.rotation = Quaternion.Slerp(transform.rotation, Quaternion.LookRotation(dir), (1.05f * Time.deltaTime));
                }

                else
                {
                    transform.rotation = Quaternion.Slerp(transform.rotation, Quaternion.LookRotation(dir), (0f * Time.deltaTime));
                }

                // Within 2.3 units of the player, it stops tracking and drives through; both
                // branches keep moving forward.
                if (target.tag == "Player")
                {
                    if (dir.magnitude > 2.3f && CR_Running == false && !pauzed)
                    {
                        transform.Translate(Vector3.forward * enemyWalkSpeed * Time.deltaTime);
                        rb.velocity = Vector3.zero;
                    }

                    else
                    {
                        noPlayerFocus = true;
                        transform.Translate(Vector3.forward * enemyWalkSpeed * Time.deltaTime);
                        rb.velocity = Vector3.zero;
                    }

                }

                else
                {
                    if (dir.magnitude > 0 && CR_Running == false && !pauzed)
                    {
                        transform.Translate(Vector3.forward * enemyWalkSpeed * Time.deltaTime);
                        rb.velocity = Vector3.zero;
                    }

                    // Only an exact zero distance to a non-player target stops driving.
                    if (dir.magnitude == 0 && CR_Running == false && !pauzed)
                    {
                        driving = false;
                        transform.Translate(Vector3.forward * enemyWalkSpeed * Time.deltaTime);
                        rb.velocity = Vector3.zero;
                    }
                }
            }

            else
            {
                // A biker that isn't awake still rolls forward along its wander heading.
                transform.Translate(Vector3.forward * enemyWalkSpeed * Time.deltaTime);
                rb.velocity = Vector3.zero;
            }
        }

        else
        {
            transform.Translate(Vector3.forward * 0 * Time.deltaTime);
            rb.velocity = Vector3.zero;
        }

        // Avoidance yaws the bike at 1.5 degrees per second for one second, then clears itself.
        if (avoidOn && !pauzed)
        {
            if (avoidAngle == 0) transform.eulerAngles = new Vector3(0.0f, transform.eulerAngles.y + (1.5f * Time.deltaTime), 0.0f);
            if (avoidAngle == 1) transform.eulerAngles = new Vector3(0.0f, transform.eulerAngles.y - (1.5f * Time.deltaTime), 0.0f);

            avoidTimer += 1 * Time.deltaTime;
            if (avoidTimer > 1f)
            {
                avoidTimer = 0;
                avoidOn = false;
            }
            
        }

        Debug.DrawRay(rayPoint.transform.position, rayPoint.transform.forward * attackDistance, Color.magenta);

        // The player within attackDistance (3.3) straight ahead triggers the heading lock and
        // charge sound, once per lock.
        if (Physics.Raycast(rayPoint.transform.position, rayPoint.transform.forward, out rayHit, attackDistance))
        {

            if (rayHit.collider.gameObject.tag == "Player")
            {
                playerLookDirection = rayHit.collider.transform.eulerAngles.y;
                if (CR_Running == false && noPlayerFocus == false)
                {
                    noPlayerFocus = true;
                    audioSource.PlayOneShot(chargeSound);
                }
            }
        }

        // A short 0.4-unit probe bumps only against untagged colliders, and only above speed 2, so
        // slow bikes don't bump.
        if (Physics.Raycast(rayPoint.transform.position, rayPoint.transform.forward, out rayHit, 0.4f))
        {
            if (rayHit.collider.gameObject.tag == "Untagged" && enemyWalkSpeed > 2f && CR_Running == false)
            {
                Bump();
            }
        }

        playerLookDirectionReturnValue = playerFacingDirection.transform.localEulerAngles.y;
        hitDirection = playerDetector.GetComponent<GetPlayerDirection>().theDirection;

        // Runs once, because enemyIsDead is set first. StopAllCoroutines stops any pending
        // WaitForCharge from setting driving back to true, and CR_Running keeps the movement block
        // idle.
        if (enemyHealth <= 0 && enemyIsDead == false)
        {
            enemyIsDead = true;
            StopAllCoroutines();
            driving = false;
            anim.SetBool("Move", false);

            CR_Running = true;
            audioSource.Stop();
            deathType = Random.Range(0, 2);
            if(deathType == 0)
            {
                anim.SetBool("Die01", true);
            }
            if (deathType == 1)
            {
                anim.SetBool("Die02", true);
            }
            audioSource.PlayOneShot(dieSound);
            gameObject.GetComponent<CapsuleCollider>().enabled = false;
            gameObject.GetComponent<BoxCollider>().enabled = false;
            StartCoroutine(SpawnToothWheels());
            rb.velocity = transform.forward * 0;
            HitEffect();
            // Kills are counted only for bikers that don't wake on demand.
            if (!awakeOnDemand)
            {
                ProgressManager.instance.GetComponent<KillCounter>().Count();
            }
        }
    }

    /// <summary>
    /// Concatenates the five tag groups in order into one array, offsetting each loop by the
    /// lengths before it. Example: group sizes 2, 3, 0, 1, 0 fill indices 0–1, 2–4 and 5.
    /// </summary>
    private void GetAllNavPoints()
    {
        GameObject[] navPoints01 = GameObject.FindGameObjectsWithTag("NavPoint01");
        GameObject[] navPoints02 = GameObject.FindGameObjectsWithTag("NavPoint02");
        GameObject[] navPoints03 = GameObject.FindGameObjectsWithTag("NavPoint03");
        GameObject[] navPoints04 = GameObject.FindGameObjectsWithTag("NavPoint04");
        GameObject[] navPoints05 = GameObject.FindGameObjectsWithTag("NavPoint05");

        navpoints = new Transform[navPoints01.Length + navPoints02.Length + navPoints03.Length + navPoints04.Length + navPoints05.Length];

        for (int i = 0; i < navPoints01.Length; i++)
        {
            navpoints[i] = navPoints01[i].transform;
        }

        for (int i = navPoints01.Length; i < navPoints01.Length + navPoints02.Length; i++)
        {
            navpoints[i] = navPoints02[i - navPoints01.Length].transform;
        }

        for (int i = navPoints01.Length + navPoints02.Length; i < navPoints01.Length + navPoints02.Length + navPoints03.Length; i++)
        {
            navpoints[i] = navPoints03[i - navPoints01.Length - navPoints02.Length].transform;
        }

        for (int i = navPoints01.Length + navPoints02.Length + navPoints03.Length; i < navPoints01.Length + navPoints02.Length + navPoints03.Length + navPoints04.Length; i++)
        {
            navpoints[i] = navPoints04[i - navPoints01.Length - navPoints02.Length - navPoints03.Length].transform;
        }

        for (int i = navPoints01.Length + navPoints02.Length + navPoints03.Length + navPoints04.Length; i < navPoints01.Length + navPoints02.Length + navPoints03.Length + navPoints04.Length + navPoints05.Length; i++)
        {
            navpoints[i] = navPoints05[i - navPoints01.Length - navPoints02.Length - navPoints03.Length - navPoints04.Length].transform;
        }
    }
    
    /// <summary>
    /// Staggers only while health remains; always wakes a normal biker and clears pauzed.
    /// </summary>
    public override void GotHit()
    {
        StopAllCoroutines();

        if (enemyHealth > 0)
        {
            StopAllCoroutines();
            audioSource.Stop();
            StartCoroutine(HitStagger());
            HitEffect();
        }

        if (awake == false && !awakeOnDemand)
        {
            awake = true;
        }
        pauzed = false;
    }

    /// <summary>
    /// Same as GotHit but uses the longer MeleeHitStagger.
    /// </summary>
    public override void GotMeleeHit()
    {
        StopAllCoroutines();

        StopAllCoroutines();
        StopAllCoroutines();

        if (enemyHealth > 0)
        {
            StopAllCoroutines();
            StopAllCoroutines();
            StopAllCoroutines();

            audioSource.Stop();
            StartCoroutine(MeleeHitStagger());
            HitEffect();
        }

        if (awake == false && !awakeOnDemand)
        {
            awake = true;
        }
        pauzed = false;
    }

    /// <summary>
    /// Stops the bike dead: speed resets to 0, so it must re-accelerate after WaitForCharge
    /// restores driving 0.5 seconds later.
    /// </summary>
    public override void Bump()
    {
        audioSource.Stop();
        audioSource.PlayOneShot(bumpSound);
        mainWeapon.SetActive(false);
        driving = false;
        anim.SetTrigger("Bump");
        anim.SetBool("Move", false);
        enemyWalkSpeed = 0;
        StartCoroutine(WaitForCharge());
    }

    /// <summary>
    /// Timeline: Bump at 0 seconds, CR_Running set at 0.05 and cleared at 0.35; AttackEnding,
    /// started by AttackColliderOff, clears it again at 1 second.
    /// </summary>
    public IEnumerator HitStagger()
    {
        mainWeapon.SetActive(false);
        audioSource.pitch = 1;
        audioSource.PlayOneShot(hitSound);
        Bump();
        AttackColliderOff();
        yield return new WaitForSeconds(0.05f);
        CR_Running = true;
        yield return new WaitForSeconds(0.3f);
        CR_Running = false;
    }

    /// <summary>
    /// Holds CR_Running from 0.05 seconds for 0.5 seconds plus a random 0.05–0.3 seconds, and
    /// leaves the bike at speed 1.5 for when driving resumes.
    /// </summary>
    public IEnumerator MeleeHitStagger()
    {
        mainWeapon.SetActive(false);
        audioSource.pitch = 1;
        audioSource.PlayOneShot(hitSound);
        Bump();
        AttackColliderOff();
        yield return new WaitForSeconds(0.05f);
        enemyWalkSpeed = 1.5f;
        CR_Running = true;
        yield return new WaitForSeconds(0.5f);
        CR_Running = true;
        rb.velocity = this.transform.forward * 0;
        shortThinkTimer = Random.Range(0.05f, 0.3f);
        yield return new WaitForSeconds(shortThinkTimer);
        CR_Running = false;
    }

    /// <summary>
    /// After 1.8 seconds, spawns three toothWheel copies 0.125 seconds apart, each at the biker's
    /// position at that moment.
    /// </summary>
    public IEnumerator SpawnToothWheels()
    {
        yield return new WaitForSeconds(1.8f);
        Instantiate(toothWheel, this.transform.position, this.transform.rotation);
        yield return new WaitForSeconds(0.125f);
        Instantiate(toothWheel, this.transform.position, this.transform.rotation);
        yield return new WaitForSeconds(0.125f);
        Instantiate(toothWheel, this.transform.position, this.transform.rotation);
    }

    public void FootStep()
    {
    }

    public void AttackColliderOn()
    {
        mainWeapon.SetActive(true);
    }

    /// <summary>
    /// Also starts AttackEnding, which clears CR_Running one second later.
    /// </summary>
    public void AttackColliderOff()
    {
        mainWeapon.SetActive(false);
        StartCoroutine(AttackEnding());
    }

    IEnumerator AttackEnding()
    {
        yield return new WaitForSeconds(1);
        CR_Running = false;
    }

    public void MaterialChange()
    {
        StartCoroutine(DieMaterialChange());
    }

    /// <summary>
    /// Steps through materials 0 to 7 with growing delays, reaching the last after 4.57 seconds.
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

    /// <summary>
    /// Starts a one-second turn in a randomly chosen direction.
    /// </summary>
    public override void Avoid()
    {
        avoidOn = true;
        avoidAngle = Random.Range(0, 2);
    }

    /// <summary>
    /// When a wandering biker bumps, it picks a new navigation point at once, so it leaves in a
    /// different direction.
    /// </summary>
    IEnumerator WaitForCharge()
    {
        if (awake == false && !awakeOnDemand)
        {
            navTimer = 0;
            randomNav = Random.Range(0, navpoints.Length);
            target = navpoints[randomNav];
            navTimerMax = Random.Range(0.5f, 3f);
        }

        yield return new WaitForSeconds(0.5f);
        driving = true;
    }
}
