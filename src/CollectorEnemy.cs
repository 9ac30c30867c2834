/*
 * Runs a collector enemy built on EnemyController: it starts in an Awake animation state, chases
 * its target, attacks at close range and, when its health runs out, either dies and drops tooth
 * wheels or digs away. Start sets stats scaled by New Game Plus and tints the death materials;
 * Update handles the emergence effects, walk audio and muting; FixedUpdate moves, attacks and
 * resolves death. CR_Running is the shared lock: the attack, stagger and break coroutines set it,
 * and while it is true FixedUpdate keeps the body still. Hit and reflect handlers stop every
 * running coroutine before starting their own, which cancels pending timers.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;

public class CollectorEnemy : EnemyController
{
    public GameObject diggingParticles;

    public GameObject blobshadow;
    ParticleSystemRenderer psr;
    bool start;

    public AudioClip outGroundSound;
    public AudioClip attackSound;
    public AudioClip painSound;
    public AudioClip walkSound;
    public AudioClip dieSound;
    public AudioClip escapeSound;
    /// <summary>
    /// Picks between dying with a tooth wheel drop (280 base health) and retreating into the ground
    /// (180 base health).
    /// </summary>
    public bool canDie;

    /// <summary>
    /// Also fires the Animator's Skip trigger at start and cuts the tooth wheel drop from eight to
    /// two.
    /// </summary>
    public bool lessToothwheels;

    public SkinnedMeshRenderer graphics;
    /// <summary>
    /// Death fade materials, applied in order by DieMaterialChange; indices 0 to 7 are read, so at
    /// least eight entries are needed.
    /// </summary>
    public Material[] material;

    void Start()
    {
        Init();

        anim = gameObject.GetComponent<Animator>();
        psr = blobshadow.GetComponent<ParticleSystemRenderer>();

        enemyWalkSpeed = 2f;
        // 0.55; the attack check in FixedUpdate adds 0.75, so attacks start within 1.3 units.
        attackDistance = 11 / 20f;

        detectDistance = detectionAttribute + 100;

        audioSource = GetComponent<AudioSource>();

        if (canDie)
        {
            enemyHealth = 280;
        }
        else
        {
            enemyHealth = 180;
        }

        // Adds a fifth of the base health per New Game Plus level, rounded up: 280 with
        // newGamePlus 1 gives 280 + 56 = 336, with 2 gives 392.
        enemyHealth += Mathf.Ceil(enemyHealth * ProgressManager.instance.data.newGamePlus / 5f);

        if (lessToothwheels)
        {
            anim.SetTrigger("Skip");   
        }
        graphics = GetComponentInChildren<SkinnedMeshRenderer>();

        // Start needs an object named SceneContent carrying an AmbientLight component.
        AmbientLight ambientLight = GameObject.Find("SceneContent").GetComponent<AmbientLight>();
        Color sceneColor = ambientLight.materialColor;
        Color unsetColor = new Color(0, 0, 0, 0);
        Color ownTint = graphics.material.GetColor("_Tint");

        // A fully transparent black scene color counts as unset; each material then takes the
        // renderer's own current _Tint instead.
        foreach (Material m in material)
        {
            if (sceneColor != unsetColor)
            {
                m.SetColor("_Tint", sceneColor);
            }
            else
            {
                m.SetColor("_Tint", ownTint);
            }
        }
    }

    void Update()
    {
        // On the first frame of the Awake state: plays the emergence clip if the source is silent,
        // shows the digging particles and starts the three-second timer that sets awake.
        if (anim.GetCurrentAnimatorStateInfo(0).IsName("Awake") && !start)
        {
            if (!audioSource.isPlaying)
            {
                audioSource.PlayOneShot(outGroundSound, 1f);
            }

            StartDig();
            start = true;
            StartCoroutine(AwakeTimer());
        }

        if (start)
        {
            // Grows the blob shadow's max particle size at 0.3 per second up to a cap of 1.8, then
            // clears start; from 0.6 this takes four seconds.
            psr.maxParticleSize = psr.maxParticleSize + (3 / 10f) * Time.deltaTime;
            if (psr.maxParticleSize > 9/5f)
            {
                psr.maxParticleSize = 9/5f;
                start = false;
            }
         }

        if (anim.GetCurrentAnimatorStateInfo(0).IsName("Walk"))
        {
            if (!pauzed)
            {
                if (!audioSource.isPlaying)
                {
                    audioSource.pitch = 1;
                    audioSource.PlayOneShot(walkSound, 1f);
                }
            }
        }

        // Mutes the source while paused, or once the Die state has run past 120% of its length
        // outside a transition.
        if (pauzed || (anim.GetCurrentAnimatorStateInfo(0).IsName("Die") && anim.GetCurrentAnimatorStateInfo(0).normalizedTime > 6 / 5f && !anim.IsInTransition(0)))
        {
            audioSource.volume = 0;
        }
        else
        {
            audioSource.volume = 1;
        }

        if (!pauzed)
        {
            MeleeHitTimer();
        }
    }

    void FixedUpdate()
    {
        GeneralAI();

        // CR_Running, death or an active trap hold the enemy in place with the walk animation off.
        if (!CR_Running && !enemyIsDead && !trapActive)
        {
            if (awake)
            {
                if (pathFinding.target != null)
                {
                    // A path-finding target overrides the current one; when it is null the
                    // previous target stays.
                    target = pathFinding.target;
                }

                Vector3 move = target.position - transform.position;
                move.y = 0;

                if (!pauzed)
                {
                    transform.rotation = Quaternion.Slerp(transform.rotation, Quaternion.LookRotation(move), 7/4f * Time.deltaTime);
                }
                else
                {
                    // A slerp factor of 0 keeps the current rotation while paused.
                    transform.rotation = Quaternion.Slerp(transform.rotation, Quaternion.LookRotation(move),  0 * Time.deltaTime);
                }

                if (target == player)
                {
                    // Chasing the player stops inside 0.7 units; at exactly 0.7, or when paused
                    // farther away, neither branch runs and the Walk flag keeps its value.
                    if (move.magnitude > 7 / 10f && !CR_Running && !pauzed)
                    {
                        transform.Translate(Vector3.forward * enemyWalkSpeed * Time.deltaTime);
                        // Velocity is zeroed so movement comes only from Translate.
                        rb.velocity = Vector3.zero;
                        anim.SetBool("Walk", true);
                    }
                    else if(move.magnitude < 7 / 10f)
                    {
                        transform.Translate(Vector3.forward * 0 * Time.deltaTime);
                        rb.velocity = Vector3.zero;
                        anim.SetBool("Walk", false);
                    }
                }
                else
                {
                    // Any other target is followed until the flat distance is exactly zero, the
                    // only value that fails this check.
                    if (move.magnitude > 0 && !CR_Running && !pauzed)
                    {
                        transform.Translate(Vector3.forward * enemyWalkSpeed * Time.deltaTime);
                        rb.velocity = Vector3.zero;
                        anim.SetBool("Walk", true);
                    }
                    else
                    {
                        transform.Translate(Vector3.forward * 0 * Time.deltaTime);
                        rb.velocity = Vector3.zero;
                        anim.SetBool("Walk", false);
                    }
                }
            }
            else
            {
                transform.Translate(Vector3.forward * 0 * Time.deltaTime);
                rb.velocity = Vector3.zero;
                anim.SetBool("Walk", false);
            }
        }
        else
        {
            transform.Translate(Vector3.forward * 0 * Time.deltaTime);
            rb.velocity = Vector3.zero;
            anim.SetBool("Walk", false);
        }

        lookangle = Vector3.Angle(transform.forward, playerGroundPoint.position - transform.position);

        // Attacks when the player's ground point lies within 30 degrees of facing and the player
        // is within 1.3 units; the CR_Running check allows one attack coroutine at a time.
        if (lookangle < 30 && Vector3.Distance(player.position, transform.position) < attackDistance + 3/4f)
        {
            playerLookDirection = player.eulerAngles.y;

            if (!CR_Running)
            {
                anim.SetBool("Walk", false);
                StartCoroutine(Attack01Think());
                print("attack!");
            }
        }

        // Runs once, since enemyIsDead blocks reentry. StopAllCoroutines cancels pending attack or
        // stagger timers before the death coroutines start; CR_Running keeps its last value.
        if (enemyHealth <= 0 && !enemyIsDead)
        {
            if (canDie)
            {
                GetComponent<BoxCollider>().enabled = false;
                collider01.enabled = false;
                enemyIsDead = true;
                StopAllCoroutines();
                anim.SetTrigger("Die");
                anim.SetBool("Walk", false);
                mainWeapon.SetActive(false);
                transform.Translate(Vector3.forward * 0);
                rb.velocity = Vector3.zero;
                StartCoroutine(DieMaterialChange());
                StartCoroutine(SpawnToothWheels());
                audioSource.PlayOneShot(dieSound);
            }
            else 
            {
                GetComponent<BoxCollider>().enabled = false;
                collider01.enabled = false;
                enemyIsDead = true;
                StopAllCoroutines();
                anim.SetTrigger("Retreat");
                anim.SetBool("Walk", false);
                mainWeapon.SetActive(false);
                transform.Translate(Vector3.forward * 0);
                rb.velocity = Vector3.zero;
                // A retreat is counted in the saved progress data and drops no tooth wheels.
                ProgressManager.instance.data.collectorsRetreated++;
                diggingParticles.SetActive(true);
                psr.gameObject.SetActive(false);
                audioSource.PlayOneShot(escapeSound);
            }
        }

        if (anim.GetCurrentAnimatorStateInfo(0).IsName("Retreat"))
        {
            // Hides the digging particles near the end of the Retreat clip.
            if (anim.GetCurrentAnimatorStateInfo(0).normalizedTime > 0.95f && diggingParticles.activeSelf)
            {
                diggingParticles.SetActive(false);
            }
        }
    }

    public void WeaponActive()
    {
        mainWeapon.SetActive(true);
    }

    public void WeaponDeactive()
    {
        mainWeapon.SetActive(false);
    }

    public void StopDig()
    {
        diggingParticles.SetActive(false);
    }

    /// <summary>
    /// Also called from Update on the first Awake frame.
    /// </summary>
    public void StartDig()
    {
        diggingParticles.SetActive(true);
    }

    /// <summary>
    /// Stopping all coroutines also cancels AwakeTimer, so awake is set here directly.
    /// </summary>
    public override void GotHit()
    {
        StopAllCoroutines();
        StopAllCoroutines();
        StartCoroutine(HitStagger());
        HitEffect();

        if (!awake)
        {
            awake = true;
        }
    }

    public override void GotMeleeHit()
    {
        StopAllCoroutines();
        StopAllCoroutines();
        StopAllCoroutines();
        // A killing blow does not stagger; FixedUpdate handles the death on its next step.
        if (enemyHealth > 0)
        {
            StopAllCoroutines();
            StopAllCoroutines();
            StopAllCoroutines();
            StartCoroutine(MeleeHitStagger());
            HitEffect();
        }

        if (!awake)
        {
            awake = true;
        }
    }


    public void PlayHitSound()
    {
        audioSource.PlayOneShot(hitSound, 1f);
    }

    public void PlayAttackSound()
    {
        // A random pitch of 0.9 to 1.1 varies repeated attacks; the walk sound resets pitch to 1.
        audioSource.pitch = Random.Range(0.9f, 1.1f);
        audioSource.PlayOneShot(attackSound, 1f);
    }

    public override void BlockReflect()
    {
        // Set before stopping coroutines so movement stays locked; ShortBreak releases it after
        // 1.5 seconds, but with no health left nothing releases it.
        CR_Running = true;
        StopAllCoroutines();

        if (enemyHealth > 0)
        {
            StopAllCoroutines();
            StartCoroutine(ShortBreak());
            // Clears queued triggers so a pending attack or reflect does not play after the break.
            anim.ResetTrigger("Attack");
            anim.ResetTrigger("Reflect");
        }
    }

    IEnumerator AwakeTimer()
    {
        yield return new WaitForSeconds(3f);
        awake = true;
    }

    /// <summary>
    /// Holds CR_Running for 1.6 seconds in all, with the Attack trigger firing after 0.1 seconds.
    /// </summary>
    public IEnumerator Attack01Think()
    {
        audioSource.Stop();
        CR_Running = true;
        rb.velocity = transform.forward * 0;
        yield return new WaitForSeconds(1 / 10f);
        rb.velocity = transform.forward * 0;
        anim.SetTrigger("Attack");
        yield return new WaitForSeconds(3 / 2f);
        CR_Running = false;
    }

    public IEnumerator HitStagger()
    {
        // Stopping first clears the source so the isPlaying check passes and the pain clip plays.
        audioSource.Stop();
        mainWeapon.SetActive(false);
        audioSource.pitch = Random.Range(0.9f, 1.1f);
        if (!audioSource.isPlaying)
        {
            audioSource.PlayOneShot(painSound, 1f);
        }
        anim.SetTrigger("Hit");
        yield return new WaitForSeconds(1 / 20f);
        CR_Running = true;
        rb.velocity = transform.forward * 10 * Time.deltaTime;
        yield return new WaitForSeconds(3 / 10f);
        CR_Running = false;
    }

    /// <summary>
    /// Locks movement from 0.05 to 0.85 seconds after the hit; MeleeHit is reset at 0.35 seconds so
    /// an unconsumed trigger does not fire later.
    /// </summary>
    public IEnumerator MeleeHitStagger()
    {
        audioSource.Stop();
        mainWeapon.SetActive(false);
        audioSource.pitch = Random.Range(0.9f, 1.1f);
        if (!audioSource.isPlaying)
        {
            audioSource.PlayOneShot(painSound, 1f);
        }
        anim.SetTrigger("MeleeHit");
        yield return new WaitForSeconds(1 / 20f);
        CR_Running = true;
        yield return new WaitForSeconds(3 / 10f);
        anim.ResetTrigger("MeleeHit");
        yield return new WaitForSeconds(1 / 2f);
        CR_Running = false;
    }

    public IEnumerator ShortBreak()
    {
        CR_Running = true;
        rb.velocity = transform.forward * 0;
        yield return new WaitForSeconds(3 / 2f);
        CR_Running = false;
    }

    /// <summary>
    /// Drops the first wheel 2.5 seconds after death, then one every 0.125 seconds: two in all with
    /// lessToothwheels, eight otherwise.
    /// </summary>
    public IEnumerator SpawnToothWheels()
    {
        yield return new WaitForSeconds(5 / 2f);
        Instantiate(toothWheel, transform.position, transform.rotation);
        yield return new WaitForSeconds(1 / 8f);
        Instantiate(toothWheel, transform.position, transform.rotation);

        if (!lessToothwheels)
        {
            yield return new WaitForSeconds(1 / 8f);
            Instantiate(toothWheel, transform.position, transform.rotation);
            yield return new WaitForSeconds(1 / 8f);
            Instantiate(toothWheel, transform.position, transform.rotation);
            yield return new WaitForSeconds(1 / 8f);
            Instantiate(toothWheel, transform.position, transform.rotation);
            yield return new WaitForSeconds(1 / 8f);
            Instantiate(toothWheel, transform.position, transform.rotation);
            yield return new WaitForSeconds(1 / 8f);
            Instantiate(toothWheel, transform.position, transform.rotation);
            yield return new WaitForSeconds(1 / 8f);
            Instantiate(toothWheel, transform.position, transform.rotation);
        }
    }

    /// <summary>
    /// Swaps through eight materials starting 2.2 seconds after death, the last one about 6.77
    /// seconds in (2.2 + 0.35 + 0.42 + 0.52 + 0.64 + 0.76 + 0.88 + 1).
    /// </summary>
    IEnumerator DieMaterialChange()
    {
        yield return new WaitForSeconds(22 / 10f);
        graphics.material = material[0];
        yield return new WaitForSeconds(7 / 20f);
        graphics.material = material[1];
        yield return new WaitForSeconds(21 / 50f);
        graphics.material = material[2];
        yield return new WaitForSeconds(13 / 25f);
        graphics.material = material[3];
        yield return new WaitForSeconds(16 / 25f);
        graphics.material = material[4];
        yield return new WaitForSeconds(19 / 25f);
        graphics.material = material[5];
        yield return new WaitForSeconds(22 / 25f);
        graphics.material = material[6];
        yield return new WaitForSeconds(1 / 1f);
        graphics.material = material[7];
    }

    public void FootStep()
    {

    }
}
