/*
 * Drives a ranged enemy that wakes on sighting the player, turns to track them, fires single
 * hitscan rounds, reloads, and strikes in melee when the player is close and in front. FixedUpdate
 * makes the decisions and coroutines time each action; CR_Running blocks new decisions, and
 * attacking blocks a second attack during a wind-up. Hits stop all coroutines and start staggers
 * that restore both flags. Death plays a directional animation, can slide the body, spawns tooth
 * wheels and steps the mesh through eight materials.
 */
using UnityEngine;
using System.Collections;

public class Rifleman : EnemyController {

    public SkinnedMeshRenderer graphics;
    public Material[] material;

    /// <summary>
    /// Rounds in the rifle: 1 when loaded, 0 after Shoot.
    /// </summary>
    public int ammo = 1;

    public bool backwardsSlide;
    public bool forwardSlide;

    float detectTimer;

    bool aiming;

    //Externals:
    public Transform shootPoint;
    public Transform shootEndPoint;
    public LineRenderer tracer;
    public Vector3[] tracerPoints;
    public ParticleSystem muzzleFlash;

    float bulletDamage;

    bool attacking;

    AudioSource extraAudio;

    public AudioClip dieSound;
    public AudioClip meleeSound;
    public AudioClip painSound;
    public AudioClip reload01;
    public AudioClip reload02;
    public AudioClip seeYouSound;
    public AudioClip shootSound;
    public AudioClip hitGroundSound;

    KnockEffect knockEffect;

    void Start() {

        Init();

        attackDistance = 1;
        // Gives 0 or 1, because the int overload of Random.Range excludes its upper bound.
        attackType = Random.Range(0, 2);

        detectDistance = detectionAttribute + 8;
        enemyHealth = 75;
        bulletDamage = 20;

        // Scales with the newGamePlus count; at 1, health 75 gains ceil(75 * 1 / 5) = 15 to reach
        // 90, and damage 20 gains floor(2.5) = 2 to reach 22.
        enemyHealth += Mathf.Ceil(enemyHealth * ProgressManager.instance.data.newGamePlus / 5);
        bulletDamage += Mathf.Floor(bulletDamage * ProgressManager.instance.data.newGamePlus / 8);

        audioSource = GetComponent<AudioSource>();
        // GetComponentInChildren also searches this object itself, so this may be the same source
        // as audioSource.
        extraAudio = GetComponentInChildren<AudioSource>();
        knockEffect = GetComponent<KnockEffect>();

        AmbientLight ambientLight = GameObject.Find("SceneContent").GetComponent<AmbientLight>();

        Color ambientColor = ambientLight.materialColor;
        Color noColor = new Color(0, 0, 0, 0);

        Color originalColor = graphics.material
            .GetColor("_Tint");


        // Tints each death material with the scene's ambient colour, or with the mesh's current
        // tint when the ambient colour is transparent black, so the stages DieMaterialChange swaps
        // in match the living mesh.
        foreach (var mat in material) 
        {
            if (ambientColor != noColor)
            {

                mat.SetColor("_Tint", ambientColor);

            }
            else
            {

                mat.SetColor("_Tint", originalColor);

            }
        }
    }

    void Update() {

        // The tracer follows the muzzle ray only while no timed action runs, the game is unpaused
        // and the enemy lives; Shooting merely toggles its visibility.
        if (!CR_Running && !pauzed && !enemyIsDead) {

            //Trajectory:
            RaycastHit hit;
            Ray shootRay = new Ray(shootPoint.position, shootPoint.forward);
            Physics.Raycast(shootRay, out hit, Mathf.Infinity);
            shootEndPoint.position = hit.point;

            tracerPoints[0] = shootPoint.position;
            tracerPoints[1] = shootEndPoint.position;

            tracer.SetPositions(tracerPoints);

        }

        if (!pauzed) {

            MeleeHitTimer();

        }
    }

    void FixedUpdate() {

        if (!pauzed) {

            DeathSlides();

        }

        // Velocity is zeroed every physics step, paused or not, so only transform translations
        // move the body here.
        rb.velocity = transform.forward * 0;
        transform.Translate(Vector3.forward * 0 * Time.deltaTime);

        GeneralAI();


        // The decision block is skipped while a timed action runs or a trap is active; death
        // leaves CR_Running true, which keeps it skipped.
        if (!CR_Running && !trapActive) {

            // Wakes only within detectDistance, with the player as target and the detector's
            // 20-unit ray striking a Player-tagged collider; the sighting cue plays at a random
            // pitch from 0.95 to 1.05.
            if (Vector3.Distance(player.position, transform.position) < detectDistance &&

                target == player &&

                !awake &&

                Physics.Raycast(playerDetector.transform.position, playerDetector.transform.forward, out rayHit, 20.0f) &&

                rayHit.collider.tag == "Player") {

                awake = true;

                audioSource.pitch = Random.Range(0.95f, 1.05f);
                audioSource.PlayOneShot(seeYouSound, 0.6f);

            }

            //Awake Behavior:
            if (awake && !enemyIsDead) {

                //Track Target:
                Vector3 targetPos = target.position - transform.position;
                // Flattening the offset limits the turn to yaw, so the body never tilts toward a
                // higher or lower player.
                targetPos.y = 0;

                if (Physics.Raycast(playerDetector.transform.position, playerDetector.transform.forward, out rayHit, 20.0f) &&

                    rayHit.collider.tag == "Player") {

                    if (!pauzed) {

                        // Covers 1.5 * deltaTime of the remaining angle each step, about 3% at
                        // 0.02 s steps, so turning eases in.
                        transform.rotation = Quaternion.Slerp(transform.rotation, Quaternion.LookRotation(targetPos), 1.5f * Time.deltaTime);

                    } else {

                        transform.rotation = Quaternion.Slerp(transform.rotation, Quaternion.LookRotation(targetPos), 0 * Time.deltaTime);
                    }

                    if (!aiming) {

                        aiming = true;

                    }

                    if (detectTimer != 0) {

                        detectTimer = 0;

                    }

                } else {

                    // Counts seconds without line of sight; past 7 s the rifleman lowers its aim,
                    // and any sighting resets the count.
                    detectTimer += 1 * Time.deltaTime;

                    if (detectTimer >7) {

                        detectTimer = 0;

                        aiming = false;

                    }
                }

                //Movement:
                rb.velocity = Vector3.zero;

            }else if (!enemyIsDead) {

                rb.velocity = Vector3.zero;

            }

            //Aim if awake:
            if (aiming && !anim.GetBool("Aiming")) { anim.SetBool("Aiming", true); }
            else if (!aiming && anim.GetBool("Aiming")) { anim.SetBool("Aiming", false); }

            //Melee Attack Identifier:
            lookangle = Vector3.Angle(transform.forward, playerGroundPoint.position - transform.position);

            // Melee needs the player within 20 degrees of facing and closer than attackDistance +
            // 0.75, which is 1.75 units with Start's value.
            if (lookangle < 20 && Vector3.Distance(player.position, transform.position) < attackDistance + 0.75f) {

                anim.ResetTrigger("Melee");

                //Melee Attack Type:
                playerLookDirection = player.eulerAngles.y;

                // attacking covers the random wind-up before the coroutine sets CR_Running, so a
                // later step cannot start a second attack.
                if (!CR_Running && !attacking) {

                    print("Attack");
                    StartCoroutine(Attack02());

                }
            }

            //Enshure Raycastlength only when player not too Close:
            if (Physics.Raycast(rayPoint.transform.position, rayPoint.transform.forward, out rayHit, 12.0f) &&

                Vector3.Distance(player.position, transform.position) > attackDistance + 0.75f && 

                rayHit.collider.gameObject.tag == "Player") {

                //Shoot Attackk
                if (anim.GetCurrentAnimatorStateInfo(0).IsTag("Aiming") &&

                    !anim.IsInTransition(0) && ammo > 0) {

                    playerLookDirection = rayHit.collider.transform.eulerAngles.y;

                    // Shooting needs the 12-unit ray to hit the player beyond 1.75 units, an
                    // Aiming-tagged animator state that is not in transition, and a loaded round;
                    // the strict distance tests keep melee and shooting from both firing.
                    if (!CR_Running && !attacking) {

                        print("Shoot Start");
                        StartCoroutine(Attack01());

                    }
                }
            }

            playerLookDirectionReturnValue = playerFacingDirection.transform.localEulerAngles.y;

            hitDirection = playerDetector.GetComponent<GetPlayerDirection>().theDirection;

            // Reloading sets CR_Running, which suppresses this whole block, including repeat
            // starts, for 6.4 s.
            if (ammo == 0 && !anim.IsInTransition(0)) {

                if (!anim.GetCurrentAnimatorStateInfo(0).IsTag("Reloading")) {

                    StartCoroutine(Reloading());

                }
            }
        }   

        //Die
        if (enemyHealth <= 0 && !enemyIsDead) {

            // Cancels any attack or stagger that would later clear CR_Running before it is set to
            // freeze decisions.
            StopAllCoroutines();

            anim.SetBool("Aiming", false);

            CR_Running = true;


            // Values below 90, above 270 or negative give Die 1, and values strictly between 90
            // and 270 give Die 2; exactly 90 or 270 falls in neither range.
            if (hitDirection < 90 && hitDirection >= 0 || hitDirection > 270 && hitDirection <= 360 || hitDirection < 0) {

                anim.SetInteger("Die", 1);

                // Both branches run the same teardown: colliders off, dead flag set, tooth wheels
                // and material fade scheduled, death sound, hit effect and one kill counted.
                GetComponent<BoxCollider>().enabled = false;
                GetComponent<CapsuleCollider>().enabled = false;
                enemyIsDead = true;
                rb.velocity = transform.forward * 0;

                StartCoroutine(SpawnToothWheels());

                audioSource.pitch = Random.Range(0.95f, 1.05f);
                audioSource.PlayOneShot(dieSound, 0.65f);

                StartCoroutine(DieMaterialChange());

                HitEffect();
                ProgressManager.instance.GetComponent<KillCounter>().Count();
            }

            //Forward die:
            if (hitDirection > 90 && hitDirection < 270) {

                anim.SetInteger("Die", 2);

                GetComponent<BoxCollider>().enabled = false;
                GetComponent<CapsuleCollider>().enabled = false;
                enemyIsDead = true;
                rb.velocity = transform.forward * 0;

                StartCoroutine(SpawnToothWheels());

                audioSource.pitch = Random.Range(0.95f, 1.05f);
                audioSource.PlayOneShot(dieSound, 0.65f);

                StartCoroutine(DieMaterialChange());

                HitEffect();
                ProgressManager.instance.GetComponent<KillCounter>().Count();
            }

        }
    }

    /// <summary>
    /// Moves the body 2 units per second back or forward along its own axis, and ends the slide
    /// when the 0.9-unit ray from rayPoint meets any collider not named ToothWheelItem.
    /// </summary>
    void DeathSlides() {

        if (backwardsSlide) {

            transform.Translate(Vector3.forward * -2 * Time.deltaTime);

            if (Physics.Raycast(rayPoint.transform.position, transform.forward, out rayHit, 0.9f)) {

                if ( rayHit.collider != null && rayHit.collider.name != "ToothWheelItem") {

                StopDeathSlide();
                print("stopped");

                }

            }

        }

        if (forwardSlide) {

            transform.Translate(Vector3.forward * 2 * Time.deltaTime);

            if (Physics.Raycast(rayPoint.transform.position, -transform.forward, out rayHit, 0.9f)) {

                if ( rayHit.collider != null && rayHit.collider.name != "ToothWheelItem") {

                StopDeathSlide();
                print("stopped");

                }

            }

        }

    }

    /// <summary>
    /// Clears both slide flags and plays the landing sound fully 3D at the body.
    /// </summary>
    public void StopDeathSlide() {

        forwardSlide = false;
        backwardsSlide = false;

        rb.velocity = transform.forward * 0;
        transform.Translate(Vector3.forward * 0 * Time.deltaTime);
        extraAudio.spatialBlend = 1;
        extraAudio.PlayOneShot(hitGroundSound);

    }

    /// <summary>
    /// SlideBack and SlideForward only set flags; DeathSlides moves the body in unpaused physics
    /// steps.
    /// </summary>
    public void SlideBack() {

        backwardsSlide = true;

    }

    public void SlideForward() {

        forwardSlide = true;

    }

    /// <summary>
    /// Stopping every coroutine drops an interrupted attack; HitStagger restores CR_Running and
    /// attacking at its end. awake is set even when health is already gone.
    /// </summary>
    public override void GotHit() {

        StopAllCoroutines();

        if (enemyHealth > 0) {

            StopAllCoroutines();
            StartCoroutine(HitStagger());
            audioSource.pitch = Random.Range(0.95f, 1.05f);
            if (!audioSource.isPlaying) { audioSource.PlayOneShot(painSound, 0.6f); }

            knockEffect.KnockBack();

            HitEffect();

        }

        if (!awake) { awake = true; }
    }

    /// <summary>
    /// Same as GotHit, except that MeleeHitStagger holds the rifleman longer.
    /// </summary>
    public override void GotMeleeHit() {

        StopAllCoroutines();

        if (enemyHealth > 0) {

            StopAllCoroutines();
            StartCoroutine(MeleeHitStagger());
            audioSource.pitch = Random.Range(0.95f, 1.05f);
            if (!audioSource.isPlaying) { audioSource.PlayOneShot(painSound, 0.6f); }

            knockEffect.KnockBack();

            HitEffect();

        }

        if (!awake) { awake = true; }
    }

    public override void BlockReflect() {

        StopAllCoroutines();

        if (enemyHealth > 0) {

            StopAllCoroutines();
            ShortThinkStart();
            // The stopped attack can no longer clear its own flag.
            attacking = false;

        }

        if (!awake) { awake = true; }
    }

    public void ShortThinkStart() {

        StartCoroutine(ShortThink());

    }

    public void MaterialChange()
    {
        StartCoroutine(DieMaterialChange());
    }

    public void WeaponOn() {

        mainWeapon.SetActive(true);
        audioSource.PlayOneShot(meleeSound);

    }

    public void WeaponOff() {

        mainWeapon.SetActive(false);

    }

    /// <summary>
    /// Within this class this is the only place the rifle is refilled; Reloading never sets ammo.
    /// </summary>
    public void Reload() {

        ammo = 1;

    }

    /// <summary>
    /// Fires one hitscan round up to 50 units along the muzzle axis and empties the rifle; the shot
    /// sound plays 2D.
    /// </summary>
    public void Shoot() {

        StartCoroutine(Shooting());

        ammo = 0;

        extraAudio.spatialBlend = 0;
        extraAudio.PlayOneShot(shootSound);

        if (Physics.Raycast(shootPoint.position, shootPoint.forward, out rayHit, 50) &&

            rayHit.collider.gameObject.tag == "Player") {

            // The angle between the player's facing and the line to the rifleman picks the side:
            // under 90 degrees is a front hit, over 90 is from behind. Defence blocks that
            // percentage of the damage, so 20 damage at 25 Defence takes 15 health.
            if (Vector3.Angle(player.transform.forward, transform.position - player.transform.position) < 90 && !attributes.invulnerable) {

                float blockedPower = bulletDamage / 100 * attributes.Defence;
                ProgressManager.instance.data.PlayerHealth -= bulletDamage - blockedPower;

                attributes.GetHitFront();

                }

            if (Vector3.Angle(player.transform.forward, transform.position - player.transform.position) > 90 && !attributes.invulnerable) {

                float blockedPower = bulletDamage / 100 * attributes.Defence;
                ProgressManager.instance.data.PlayerHealth -= bulletDamage - blockedPower;

                attributes.GetHitBehind();

                }
        }

    }

    /// <summary>
    /// Shows the tracer and the right weapon object for 0.1 s, with one muzzle-flash particle.
    /// </summary>
    IEnumerator Shooting() {

        tracer.enabled = true;

        muzzleFlash.Emit(1);

        rightWeapon.SetActive(true);

        yield return new WaitForSeconds(0.1f);

        tracer.enabled = false;
        rightWeapon.SetActive(false);

        }

    /// <summary>
    /// Waits through a 0.25 to 0.6 s wind-up, longer while paused, then fires and holds CR_Running
    /// for 0.5 s.
    /// </summary>
    public IEnumerator Attack01() {

        attacking = true;

        rb.velocity = transform.forward * 0;

        yield return new WaitForSeconds(Random.Range(0.25f, 0.6f));

        while (pauzed) { yield return null; }

        anim.SetTrigger("Shoot");

        Shoot();

        CR_Running = true;

        yield return new WaitForSeconds(0.5f);

        CR_Running = false;

        attacking = false;

        }

    /// <summary>
    /// Waits through a 0.2 to 0.5 s wind-up, then triggers the melee animation and holds CR_Running
    /// for 1.5 s; WeaponOn and WeaponOff toggle mainWeapon.
    /// </summary>
    public IEnumerator Attack02() {

        attacking = true;

        rb.velocity = transform.forward * 0;

        yield return new WaitForSeconds(Random.Range(0.2f, 0.5f));

        anim.SetTrigger("Melee");

        CR_Running = true;

        yield return new WaitForSeconds(1.5f);

        CR_Running = false;

        attacking = false;

        }

    public IEnumerator ShortThink() {

        CR_Running = true;

        rb.velocity = transform.forward * 0;

        shortThinkTimer = Random.Range(0.05f, 0.5f);
        yield return new WaitForSeconds(shortThinkTimer);

        CR_Running = false;

    }

    /// <summary>
    /// Disables both weapon objects at once, then locks decisions from 0.05 s to 0.35 s before
    /// clearing attacking.
    /// </summary>
    public IEnumerator HitStagger() {

        mainWeapon.SetActive(false);
        rightWeapon.SetActive(false);

        extraAudio.pitch = 1;
        extraAudio.PlayOneShot(hitSound, 1);

        yield return new WaitForSeconds(0.05f);

        CR_Running = true;

        yield return new WaitForSeconds(0.3f);

        CR_Running = false;

        attacking = false;

    }

    /// <summary>
    /// Locks decisions from 0.05 s to 0.85 s, then chains a ShortThink lasting another 0.05 to 0.5
    /// s.
    /// </summary>
    public IEnumerator MeleeHitStagger() {

        mainWeapon.SetActive(false);
        rightWeapon.SetActive(false);

        extraAudio.pitch = 1;
        extraAudio.PlayOneShot(hitSound, 1);

        yield return new WaitForSeconds(0.05f);

        CR_Running = true;

        yield return new WaitForSeconds(0.3f);

        yield return new WaitForSeconds(0.5f);

        CR_Running = false;

        ShortThinkStart();

        attacking = false;

    }

    /// <summary>
    /// Drops three tooth wheels starting 1.4 s after death, 0.125 s apart, and a fourth when
    /// startWithAutoAim is off.
    /// </summary>
    public IEnumerator SpawnToothWheels() {

        yield return new WaitForSeconds(1.4f);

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

    /// <summary>
    /// Needs at least eight materials; material[7] lands 6.07 s after the call, the sum 1.5 + 0.35
    /// + 0.42 + 0.52 + 0.64 + 0.76 + 0.88 + 1.0.
    /// </summary>
    IEnumerator DieMaterialChange()
    {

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

        yield return new WaitForSeconds(1.0f);

        graphics.material = material[7];

    }

    IEnumerator Reloading() {

        print("Reload Started");

        CR_Running = true;

        anim.SetTrigger("Reload");

        yield return new WaitForSeconds(6.4f);

        CR_Running = false;

    }

    /// <summary>
    /// The reload sounds play fully 3D, replacing the 2D setting that Shoot leaves on the shared
    /// source.
    /// </summary>
    public void ReloadSound01() {

        extraAudio.spatialBlend = 1;
        extraAudio.PlayOneShot(reload01);

    }

    public void ReloadSound02() {

        extraAudio.spatialBlend = 1;
        extraAudio.PlayOneShot(reload02);

    }

}
