/*
 * Runs a glass enemy whose damage is tracked per body part, on top of the shared enemyHealth
 * value. GotHit and GotMeleeHit take the drop in enemyHealth since the previous hit as damage.
 * That damage goes to the legs, or to the body once the legs are gone. BreakParts checks every
 * part each frame, plays its break effects once, and ends the enemy when the body or enough limbs
 * are gone. FixedUpdate turns and walks the enemy with transform moves and starts attack
 * coroutines; their CR_Running flag blocks movement and new attacks until AttackEnding or
 * ShortThink clears it. LateUpdate shrinks broken parts to zero scale.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.AI;
using UnityEngine.UI;

public class GlassHag : EnemyController
{
    public SkinnedMeshRenderer graphics;
    /// <summary>
    /// Death-fade sequence. DieMaterialChange reads indices 0 to 7, so this needs at least eight
    /// entries, and Start tints every entry.
    /// </summary>
    public Material[] material;
    public AudioClip footstepSound;
    public AudioClip DieSound;
    public AudioClip hitGound;
    public Transform neck;
    public Transform glassHead;
    public Transform armleft;
    public Transform armRight;
    public Transform body;
    public Transform legLeft;
    public Transform legRight;

    /// <summary>
    /// Each part breaks only once. BreakParts sets the flag the first time that part's health
    /// reaches zero, and LateUpdate then holds the part at zero scale.
    /// </summary>
    private bool headBroken;
    private bool leftArmBroken;
    private bool rightArmBroken;
    private bool bodyBroken;
    private bool legsBroken;

    /// <summary>
    /// Per-part health. This class only lowers legs and body, from the enemyHealth drop in GotHit
    /// and GotMeleeHit. Start scales every value for New Game Plus.
    /// </summary>
    public float headHealth = 25;
    public float bodyHealth = 65;
    public float leftArmHealth = 16;
    public float rightArmHealth = 16;
    public float legsHealth = 28;

    /// <summary>
    /// enemyHealth as it was after the previous hit; the gap to the current value is the damage of
    /// the newest hit.
    /// </summary>
    private float lastEnemyHealth;

    private Vector3 brokenPart = new Vector3(0, 0, 0);

    private bool sprinting;
    private float sprintTimer;

    /// <summary>
    /// Full death. enemyIsDead alone is also set when only the head or legs break, but only this
    /// flag stops the part checks, sprinting, the roam voice and the AI branch of FixedUpdate.
    /// </summary>
    public bool enemyIsDeadReally;

    public ParticleSystem glassParticles;
    public GameObject groundGlass;

    /// <summary>
    /// While set, DeathSlides moves the enemy each physics step until a ray hits something.
    /// </summary>
    bool backwardsSlide;

    public GameObject shadow;

    /// <summary>
    /// Set by MoveForward and cleared by StopMoving; while set, FixedUpdate pushes the enemy
    /// forward.
    /// </summary>
    private bool waterJump;
    public bool cantHit;
    public ParticleSystem waterSplash1;
    public ParticleSystem waterSplash2;

    public AudioClip bodyHit;
    public AudioClip glassBreak;
    public AudioClip attackVoice;
    public AudioClip roamVoice;
    /// <summary>
    /// Seconds since the last roam voice, and the random gap before the next one.
    /// </summary>
    float roamTimer;
    float roamMax;

    private AudioSource extraAudio;

    KnockEffect knockEffect;

    /// <summary>
    /// Lets the kill counter count once, on whichever part breaks first, even though every break
    /// branch tries to count.
    /// </summary>
    private bool counted;

    //Ending stuff
    public bool fishingGame;
    FishingGame fishing;

    void Start()
    {
        Init();
        enemyWalkSpeed = 0.95f;
        attackDistance = 0.4f;
        // Random.Range with ints excludes the maximum, so this is 0 or 1, matching the two attack
        // branches in FixedUpdate.
        attackType = Random.Range(0, 2);
        detectDistance = detectionAttribute + 4;
        // Here enemyHealth is a large pool used only to measure hits. Death comes from the part
        // healths, and the body break sets it to 0.
        enemyHealth = 1000;
        lastEnemyHealth = enemyHealth;

        audioSource = GetComponent<AudioSource>();
        // Int overload, so the first roam voice comes after a whole number of seconds from 10 to
        // 29.
        roamMax = Random.Range(10, 30);
        audioSource = GetComponent<AudioSource>();
        extraAudio = GetComponentInChildren <AudioSource>();
        knockEffect = GetComponent<KnockEffect>();

        // The fishing scene's lower part healths are set before the New Game Plus scaling below,
        // so that scaling applies on top of them.
        if(fishingGame)
        {
            headHealth = 12;
            bodyHealth = 38;
            leftArmHealth = 8;
            rightArmHealth = 8;
            legsHealth = 16;
            fishing = GameObject.Find("FishingCanvas").GetComponent<FishingGame>();
        }

        //material color
        AmbientLight ambient = GameObject.Find("SceneContent").GetComponent<AmbientLight>();
        Color ambientColor = ambient.materialColor;
        Color disableColor = new Color(0, 0, 0, 0);
        Color tintColor = graphics.material.GetColor("_Tint");

        // Every death-fade material takes the scene's ambient colour. If that colour equals the
        // all-zero disable value, each keeps the renderer's starting tint instead, so swapping
        // materials later does not shift the colour.
        foreach (Material mat in material)
        {
            if (ambientColor != disableColor)
            {
                mat.SetColor("_Tint", ambientColor);
            }
            else
            {
                mat.SetColor("_Tint", tintColor);
            }
        }


        // Each New Game Plus level adds a fifth, rounded up. With newGamePlus 1, head 25 becomes
        // 25 + ceil(5) = 30 and legs 28 become 28 + ceil(5.6) = 34.
        headHealth += Mathf.Ceil(headHealth * ProgressManager.instance.data.newGamePlus / 5);
        bodyHealth += Mathf.Ceil(bodyHealth * ProgressManager.instance.data.newGamePlus / 5);
        leftArmHealth += Mathf.Ceil(leftArmHealth * ProgressManager.instance.data.newGamePlus / 5);
        rightArmHealth += Mathf.Ceil(rightArmHealth * ProgressManager.instance.data.newGamePlus / 5);
        legsHealth += Mathf.Ceil(legsHealth* ProgressManager.instance.data.newGamePlus / 5);

    }

    // Update is called once per frame
    void Update()
    {
        // Parts are checked first, so a break that sets sprinting this frame speeds the enemy up
        // in the same frame.
        BreakParts();
        if (!enemyIsDeadReally && !legsBroken) SprintTimer();
        RoamVoice();
        if(!pauzed) MeleeHitTimer();

        if(fishingGame)
        {
            // In the fishing scene a fully dead enemy is hidden once the rod is active.
            if(enemyIsDeadReally && enemyIsDead && fishing.fishingRod.activeInHierarchy)gameObject.SetActive(false);
        }

    }

    /// <summary>
    /// Runs after the Animator has posed the bones, so the zero scale set here overrides any
    /// animated scale each frame.
    /// </summary>
    void LateUpdate()
    {
        if (headBroken) neck.localScale = brokenPart;
        if (leftArmBroken) armleft.localScale = brokenPart;
        if (rightArmBroken) armRight.localScale = brokenPart;
        if (bodyBroken) body.localScale = brokenPart;
        if (legsBroken)
        {
            legLeft.localScale = brokenPart;
            legRight.localScale = brokenPart;
            // Crawling uses base speed, which undoes the 1.8 a sprint may have set. SprintTimer no
            // longer runs once the legs are broken.
            if (enemyWalkSpeed != 0.95f)
            {
                enemyWalkSpeed = 0.95f;
            }
        }
    }

    /// <summary>
    /// Each part branch fires once, guarded by its flag. The head, legs and arms branches spawn
    /// effects and pause the AI with ShortThink; the head and arms branches also start a sprint.
    /// The body branch and the limb-combination branch end the enemy.
    /// </summary>
    private void BreakParts()
    {
        if (!enemyIsDeadReally)
        {
            if (headHealth <= 0 && !headBroken)
            {
                headBroken = true;
                StartCoroutine(SpawnGlass());
                glassParticles.transform.position = neck.position;
                glassParticles.Emit(9);
                StartCoroutine(LegsSpawnToothWheels());
                StartCoroutine(ShortThink());
                anim.SetBool("Walking", false);
                sprinting = true;
                // The head break marks enemyIsDead but not enemyIsDeadReally, so the headless
                // enemy keeps walking and attacking.
                enemyIsDead = true;
                audioSource.PlayOneShot(glassBreak);
                if(!counted)
                {
                    ProgressManager.instance.GetComponent<KillCounter>().Count();
                    counted = true;
                }
            }

            if (legsHealth <= 0 && !legsBroken)
            {
                anim.SetBool("Walking", false);
                legsBroken = true;
                anim.SetBool("Crawl", true);
                StartCoroutine(SpawnGlass());
                // This uses a local position at hip height, because the leg bones are scaled away.
                glassParticles.transform.localPosition = new Vector3(0, 0.775f, 0.043f);
                glassParticles.Emit(10);
                StartCoroutine(ShortThink());
                StartCoroutine(LegsSpawnToothWheels());
                enemyIsDead = true;
                audioSource.PlayOneShot(glassBreak);
                if (!counted)
                {
                    ProgressManager.instance.GetComponent<KillCounter>().Count();
                    counted = true;
                }


            }

            if (leftArmHealth <= 0 && !leftArmBroken)
            {
                leftArmBroken = true;
                StartCoroutine(SpawnGlass());
                glassParticles.transform.position = armleft.position;
                glassParticles.Emit(6);
                // Each arm drops a single tooth wheel. The head and legs drop two through
                // LegsSpawnToothWheels.
                Instantiate(toothWheel, transform.position, transform.rotation);
                StartCoroutine(ShortThink());
                anim.SetBool("Walking", false);
                sprinting = true;
                audioSource.PlayOneShot(glassBreak);
                if (!counted)
                {
                    ProgressManager.instance.GetComponent<KillCounter>().Count();
                    counted = true;
                }

            }

            if (rightArmHealth <= 0 && !rightArmBroken)
            {
                rightArmBroken = true;
                StartCoroutine(SpawnGlass());
                glassParticles.transform.position = armRight.position;
                glassParticles.Emit(6);
                Instantiate(toothWheel, transform.position, transform.rotation);
                StartCoroutine(ShortThink());
                anim.SetBool("Walking", false);
                sprinting = true;
                audioSource.PlayOneShot(glassBreak);
                if (!counted)
                {
                    ProgressManager.instance.GetComponent<KillCounter>().Count();
                    counted = true;
                }
            }

            if (bodyHealth <= 0 && !bodyBroken)
            {

                // Pending attacks, pauses and earlier shard spawns are cancelled before the death
                // coroutines start. If the order were reversed, the death coroutines would be
                // stopped as well.
                StopAllCoroutines();
                anim.ResetTrigger("AttackLeft");
                anim.ResetTrigger("AttackRight");
                anim.ResetTrigger("AttackMiddle");
                anim.ResetTrigger("Reflect");
                // CR_Running stays true so FixedUpdate's attack check cannot start a new attack
                // coroutine.
                CR_Running = true;
                rb.velocity = transform.forward * 0;
                // Intact parts drop the wheels they would have dropped when breaking. With head
                // and both arms intact, that is 2 + 1 + 1 wheels plus 3 from BodySpawnToothWheels,
                // 7 in total.
                if(headHealth > 0)StartCoroutine(LegsSpawnToothWheels());
                if (leftArmHealth > 0) Instantiate(toothWheel, transform.position, transform.rotation);
                if (rightArmHealth > 0) Instantiate(toothWheel, transform.position, transform.rotation);
                Instantiate(groundGlass, new Vector3(transform.position.x + Random.Range(0f, 0.15f), transform.position.y, transform.position.z + Random.Range(-0.1f , 0.1f)), transform.rotation);
                Instantiate(groundGlass, new Vector3(transform.position.x + Random.Range(0f , 0.15f), transform.position.y, transform.position.z + Random.Range(-0.1f, 0.1f)), transform.rotation);

                bodyBroken = true;
                StartCoroutine(SpawnGlass());
                StartCoroutine(SpawnGlass());
                glassParticles.transform.localPosition = new Vector3(0, 1.183f, 0.097f);
                glassParticles.Emit(20);
                StartCoroutine(BodySpawnToothWheels());
                anim.SetTrigger("Die");
                StartCoroutine(DieMaterialChange());
                // All hit colliders are disabled so the corpse takes no more hits.
                GetComponent<CapsuleCollider>().enabled = false;
                GetComponent<BoxCollider>().enabled = false;
                glassHead.GetComponent<BoxCollider>().enabled = false;
                armleft.GetComponent<BoxCollider>().enabled = false;
                armRight.GetComponent<BoxCollider>().enabled = false;
                body.GetComponent<BoxCollider>().enabled = false;
                WeaponOff();
                enemyIsDeadReally = true;
                enemyIsDead = true;
                shadow.SetActive(false);
                audioSource.PlayOneShot(glassBreak);
                enemyHealth = 0;
                if (!counted)
                {
                    ProgressManager.instance.GetComponent<KillCounter>().Count();
                    counted = true;
                }
            }

            // Losing both arms together with the head or the legs also kills. This branch does not
            // set bodyBroken, so the body keeps its scale.
            if ((leftArmHealth <= 0 && rightArmHealth <= 0 && headHealth <= 0) || 
                (leftArmHealth <= 0 && rightArmHealth <= 0 && legsHealth <= 0))
            {
                StopAllCoroutines();
                anim.ResetTrigger("AttackLeft");
                anim.ResetTrigger("AttackRight");
                anim.ResetTrigger("AttackMiddle");
                anim.ResetTrigger("Reflect");
                CR_Running = true;
                rb.velocity = transform.forward * 0;
                StartCoroutine(BodySpawnToothWheels());
                anim.SetTrigger("Die");
                StartCoroutine(DieMaterialChange());
                GetComponent<CapsuleCollider>().enabled = false;
                GetComponent<BoxCollider>().enabled = false;
                glassHead.GetComponent<BoxCollider>().enabled = false;
                armleft.GetComponent<BoxCollider>().enabled = false;
                armRight.GetComponent<BoxCollider>().enabled = false;
                body.GetComponent<BoxCollider>().enabled = false;
                WeaponOff();
                enemyIsDeadReally = true;
                enemyIsDead = true;
                audioSource.PlayOneShot(glassBreak);
                if (!counted)
                {
                    ProgressManager.instance.GetComponent<KillCounter>().Count();
                    counted = true;
                }
            }
        }      
    }

    /// <summary>
    /// Runs every frame while alive with legs intact. A sprint lasts just over 9 seconds of
    /// accumulated frame time.
    /// </summary>
    private void SprintTimer()
    {
        if (sprinting)
        {
            // Speed is only raised from base speed, which leaves any other speed untouched.
            if (enemyWalkSpeed == 0.95f)
            {
                enemyWalkSpeed = 1.8f;
            }
            anim.SetBool("Sprint", true);
            sprintTimer += 1 * Time.deltaTime;
            if (sprintTimer > 9)
            {
                sprintTimer = 0;
                sprinting = false;
                anim.SetBool("Sprint", false);
                enemyWalkSpeed = 0.95f;
            }
        }
    }

    public void FootStep()
    {
        // The pitch varies between 0.9 and 1.1 so repeated steps do not sound identical.
        extraAudio.pitch = Random.Range(0.9f, 1.1f);
        extraAudio.PlayOneShot(footstepSound);
    }

    public override void GotHit()
    {
        // If enemyHealth dropped from 1000 to 985, the damage is 15: legs at 28 fall to 13. Once
        // legs reach 0 or less, the next hits go to the body.
        if (legsHealth > 0)
        {
            float damageTaken = lastEnemyHealth - enemyHealth;
            legsHealth -= damageTaken;
            lastEnemyHealth = enemyHealth;
        }
        else
        {
            float damageTaken = lastEnemyHealth - enemyHealth;
            bodyHealth -= damageTaken;
            lastEnemyHealth = enemyHealth;
        }
        if (!awake)
        {
            awake = true;
        }
        audioSource.PlayOneShot(bodyHit);
        knockEffect.KnockBack();
        HitEffect();
    }

    public override void GotMeleeHit()
    {

        // Same damage routing as GotHit.
        if (legsHealth > 0)
        {
            float damageTaken = lastEnemyHealth - enemyHealth;
            legsHealth -= damageTaken;
            lastEnemyHealth = enemyHealth;
        }
        else
        {
            float damageTaken = lastEnemyHealth - enemyHealth;
            bodyHealth -= damageTaken;
            lastEnemyHealth = enemyHealth;
        }
        if (!awake)
        {
            awake = true;
        }
        audioSource.PlayOneShot(bodyHit);
        knockEffect.KnockBack();
        HitEffect();
    }

    public override void BlockReflect()
    {
        // The reflect cancels any attack wind-up. A living body then pauses for 0.7 to 1.6 seconds
        // through ShortThink.
        StopAllCoroutines();
        if (bodyHealth > 0)
        {
            StopAllCoroutines();
            ShortThinkStart();
        }

        if (!awake)
        {
            awake = true;
        }
    }

    void FixedUpdate()
    {
        // Death slides run before the dead check, so a corpse can still slide.
        if (!pauzed) DeathSlides();

        // A dead enemy keeps its weapons switched off every physics step, which cancels any attack
        // event that fires during the death animation.
        if (enemyIsDeadReally)
        {
            if (mainWeapon != null)
            {
                if (mainWeapon.activeSelf)
                {
                    mainWeapon.SetActive(false);
                }
            }
            if (leftWeapon != null)
            {
                if (leftWeapon.activeSelf)
                {
                    leftWeapon.SetActive(false);
                }
            }
            if (rightWeapon != null)
            {
                if (rightWeapon.activeSelf)
                {
                    rightWeapon.SetActive(false);
                }
            }
        }
        else
        {
            enemyRotation = transform.eulerAngles.y;

            if (meshRenderer != null)
            {
                centerPoint = meshRenderer.bounds.center;
            }

            if (deadAndGone)
            {
                gameObject.SetActive(false);
                return;
            }

            if (pauzed)
            {
                anim.speed = 0f;
            }
            else if (!pauzed && !trapActive)
            {
                anim.speed = 1;
            }

            //HammerHit
            if (hammerHit)
            {
                HammerHitSlideBack();
            }

            // Counts a 2.6-second cooldown after a hammer hit.
            if (hammerCool)
            {
                hammerCoolTimer += Time.deltaTime;
                if (hammerCoolTimer > 2.6f)
                {
                    hammerCoolTimer = 0;
                    hammerCool = false;
                }
            }

            if (deadAndGone)
            {
                gameObject.SetActive(false);
                return;
            }

            if (pauzed)
            {

                // In the fishing scene the jump animation keeps playing through a pause; every
                // other state freezes.
                if (anim.GetCurrentAnimatorStateInfo(0).IsTag("Jumping") && fishingGame)
                {

                }
                else anim.speed = 0f;

            }
            else
            {
                anim.speed = 1;
            }

            // The AI only steers while no attack, pause or water wait holds CR_Running and no trap
            // is active.
            if (!CR_Running && !trapActive)
            {
                if (!anim.GetCurrentAnimatorStateInfo(0).IsTag("Reflect"))
                {
                    // The player wakes the enemy inside detectDistance, which Start sets to
                    // detectionAttribute + 4.
                    if (Vector3.Distance(player.position, transform.position) < detectDistance && target == player)
                    {
                        if (!awake)
                        {
                            awake = true;
                        }
                    }

                    if ((awake == true) && !enemyIsDeadReally)
                    {

                        if (pathFinding.target != null)
                        {
                            target = pathFinding.target;
                        }
                        // The height difference is dropped, so the enemy turns only around the
                        // vertical axis.
                        Vector3 pos = target.position - transform.position;
                        pos.y = 0;

                        // The enemy turns gradually at 1.6 × deltaTime per step. A factor of zero
                        // while paused leaves the rotation unchanged.
                        if (!pauzed) transform.rotation = Quaternion.Slerp(transform.rotation, Quaternion.LookRotation(pos), 1.6f * Time.deltaTime);
                        else transform.rotation = Quaternion.Slerp(transform.rotation, Quaternion.LookRotation(pos), 0f * Time.deltaTime);



                        //walk forward & impulse fix & angular velocity fix
                        if (target == player)
                        {
                            // The enemy stops 0.7 units from the player. Other targets are
                            // followed until the offset is exactly zero.
                            if (pos.magnitude > 0.7 && !CR_Running && !pauzed)
                            {
                                transform.Translate(Vector3.forward * enemyWalkSpeed * Time.deltaTime);
                                // Movement is done with Translate, and velocity is zeroed every
                                // step so collision impulses cannot push or spin the body.
                                rb.velocity = Vector3.zero;
                                anim.SetBool("Walking", true);
                            }
                            else
                            {
                                transform.Translate(Vector3.forward * 0 * Time.deltaTime);
                                rb.velocity = Vector3.zero;
                                anim.SetBool("Walking", false);
                            }

                            if (pos.magnitude < 0.7)
                            {
                                transform.Translate(Vector3.forward * 0 * Time.deltaTime);
                                rb.velocity = Vector3.zero;
                                anim.SetBool("Walking", false);
                            }

                        }
                        else
                        {
                            if (pos.magnitude > 0 && !CR_Running && !pauzed)
                            {
                                transform.Translate(Vector3.forward * enemyWalkSpeed * Time.deltaTime);
                                rb.velocity = Vector3.zero;
                                anim.SetBool("Walking", true);
                            }
                            else
                            {
                                transform.Translate(Vector3.forward * 0 * Time.deltaTime);
                                rb.velocity = Vector3.zero;
                                anim.SetBool("Walking", false);
                            }

                            if (pos.magnitude == 0)
                            {
                                transform.Translate(Vector3.forward * 0 * Time.deltaTime);
                                rb.velocity = Vector3.zero;
                                anim.SetBool("Walking", false);
                            }
                        }
                    }
                    else anim.SetBool("Walking", false);
                }
                else if (!enemyIsDeadReally)
                {
                    transform.Translate(Vector3.forward * 0 * Time.deltaTime);
                    rb.velocity = Vector3.zero;
                    anim.SetBool("Walking", false);
                }
            }
            else if(!enemyIsDeadReally)
            {
                transform.Translate(Vector3.forward * 0 * Time.deltaTime);
                rb.velocity = Vector3.zero;
                anim.SetBool("Walking", false);
            }

            //Attack distance calc
            lookangle = Vector3.Angle(transform.forward, playerGroundPoint.position - transform.position);
            // An attack starts when the enemy faces the player within 10 degrees and is closer
            // than 0.4 + 0.75 = 1.15 units.
            if (lookangle < 10 && Vector3.Distance(player.position, transform.position) < attackDistance + 0.75f)
            {
                playerLookDirection = player.eulerAngles.y;

                if (!CR_Running)
                {
                    anim.ResetTrigger("Reflect");
                    anim.SetBool("Walking", false);
                    attackType = Random.Range(0, 2);
                    print("Attack");
                    // A missing arm falls back to the other arm's attack, and with both arms gone
                    // the middle attack is used.
                    if (attackType == 0)
                    {
                        if(leftArmHealth > 0)StartCoroutine(Attack01());
                        else if (rightArmHealth > 0) StartCoroutine(Attack02());
                        else StartCoroutine(Attack03());
                    }
                    if (attackType == 1)
                    {
                        if(rightArmHealth > 0)StartCoroutine(Attack02());
                        else if(leftArmHealth > 0) StartCoroutine(Attack01());
                        else StartCoroutine(Attack03());
                    }
                }
            }

            playerLookDirectionReturnValue = playerFacingDirection.transform.localEulerAngles.y;
            hitDirection = playerDetector.GetComponent<GetPlayerDirection>().theDirection;

            // While jumping out of water the enemy is pushed forward at 2.3 units/s, or 1.1 in the
            // fishing scene.
            if(waterJump && !pauzed)
            {
                if(!fishingGame)transform.Translate(Vector3.forward * 2.3f * Time.deltaTime);
                else transform.Translate(Vector3.forward * 1.1f * Time.deltaTime);
                rb.velocity = Vector3.zero;
            }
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

    public void RightWeaponOn()
    {
        // Weapons are not enabled while the Animator is in a Reflect-tagged state.
        if (!anim.GetCurrentAnimatorStateInfo(0).IsTag("Reflect"))
        {
            rightWeapon.SetActive(true);
            audioSource.PlayOneShot(attackVoice);
        }

    }

    public void LeftWeaponOn()
    {
        if (!anim.GetCurrentAnimatorStateInfo(0).IsTag("Reflect"))
        {
            leftWeapon.SetActive(true);
            audioSource.PlayOneShot(attackVoice);
        }
    }

    public void MainWeaponOn()
    {
        if (!anim.GetCurrentAnimatorStateInfo(0).IsTag("Reflect"))
        {
            mainWeapon.SetActive(true);
            audioSource.PlayOneShot(attackVoice);
        }
    }

    /// <summary>
    /// Disables all three weapons, then starts the post-attack cooldown through AttackEnd.
    /// </summary>
    public void WeaponOff()
    {
        rightWeapon.SetActive(false);
        leftWeapon.SetActive(false);
        mainWeapon.SetActive(false);
        AttackEnd();
    }

    public void AttackEnd()
    {
        StartCoroutine(AttackEnding());
    }

    IEnumerator AttackEnding()
    {
        // CR_Running is released after 0.65 to 1.25 seconds, so the next attack or step waits at
        // least that long.
        yield return new WaitForSeconds(Random.Range(0.65f, 1.25f));
        CR_Running = false;
    }

    public IEnumerator Attack01()
    {
        // CR_Running is set at once, so FixedUpdate stops walking and picking attacks during the
        // 0.3 to 0.8 second wind-up.
        CR_Running = true;
        rb.velocity = transform.forward * 0;

        yield return new WaitForSeconds(Random.Range(0.3f,0.8f));
        anim.SetTrigger("AttackLeft");
    }

    public IEnumerator Attack02()
    {
        CR_Running = true;
        rb.velocity = transform.forward * 0;

        yield return new WaitForSeconds(Random.Range(0.3f, 0.8f));
        anim.SetTrigger("AttackRight");
    }

    public IEnumerator Attack03()
    {
        CR_Running = true;
        rb.velocity = transform.forward * 0;

        yield return new WaitForSeconds(Random.Range(0.3f, 0.8f));
        anim.SetTrigger("AttackMiddle");
    }

    public IEnumerator ShortThink()
    {
        // Holds the AI still for 0.7 to 1.6 seconds, then releases it.
        CR_Running = true;
        rb.velocity = transform.forward * 0;

        yield return new WaitForSeconds(Random.Range(0.7f, 1.6f));
        CR_Running = false;
    }

    public IEnumerator OutWaterWait()
    {
        // Releases the CR_Running that JumpOutOfTheWater set, half a second after landing.
        rb.velocity = transform.forward * 0;

        yield return new WaitForSeconds(0.5f);
        CR_Running = false;
    }

    public IEnumerator BodySpawnToothWheels()
    {
        // Drops three wheels 0.05 seconds apart.
        Instantiate(toothWheel, transform.position, transform.rotation);
        yield return new WaitForSeconds(0.05f);
        Instantiate(toothWheel, transform.position, transform.rotation);
        yield return new WaitForSeconds(0.05f);
        Instantiate(toothWheel, transform.position, transform.rotation);
    }

    public IEnumerator LegsSpawnToothWheels()
    {
        Instantiate(toothWheel, transform.position, transform.rotation);
        yield return new WaitForSeconds(0.05f);
        Instantiate(toothWheel, transform.position, transform.rotation);
    }


    IEnumerator DieMaterialChange()
    {
        // The delays grow from 0.35 to 1 second, so the eighth material appears 5.87 seconds after
        // the fade starts.
        yield return new WaitForSeconds(1.3f);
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

    IEnumerator SpawnGlass()
    {
        // After 0.7 seconds, three shards land 0.25 seconds apart, offset between -1 and 1.5 units
        // on x and on z.
        yield return new WaitForSeconds(0.7f);
        Instantiate(groundGlass, new Vector3(transform.position.x + Random.Range(-1f , 1.5f), transform.position.y, transform.position.z + Random.Range(-1, 1.5f)), transform.rotation);
        yield return new WaitForSeconds(0.25f);
        Instantiate(groundGlass, new Vector3(transform.position.x + Random.Range(-1f, 1.5f), transform.position.y, transform.position.z + Random.Range(-1, 1.5f)), transform.rotation);
        yield return new WaitForSeconds(0.25f);
        Instantiate(groundGlass, new Vector3(transform.position.x + Random.Range(-1f, 1.5f), transform.position.y, transform.position.z + Random.Range(-1, 1.5f)), transform.rotation);
    }

    void DeathSlides()
    {
        if (backwardsSlide)
        {
            // Moves along the enemy's forward axis at 2 units/s until the 0.9-unit ray from
            // rayPoint hits something.
            transform.Translate(Vector3.forward * 2 * Time.deltaTime);

            if (Physics.Raycast(rayPoint.transform.position, transform.forward, out rayHit, 0.9f))
            {
                // A collider named ToothWheelItem does not stop the slide.
                if (rayHit.collider != null && rayHit.collider.name != "ToothWheelItem")
                {
                    StopDeathSlide();
                    print("stopped");
                }
            }
        }
    }

    public void StopDeathSlide()
    {
        // Ends the slide and plays the ground-hit sound once.
        backwardsSlide = false;
        rb.velocity = transform.forward * 0;
        transform.Translate(Vector3.forward * 0 * Time.deltaTime);
        audioSource.PlayOneShot(hitGound);

    }

    public void Slide()
    {
        backwardsSlide = true;
    }

    public void MoveForward()
    {
        // Starts the forward push that FixedUpdate applies while waterJump is set, and wakes the
        // enemy.
        awake = true;
        waterJump = true;
        waterSplash1.Emit(16);
        waterSplash2.Emit(8);
    }

    public void StopMoving()
    {
        // Ends the water push, makes the enemy hittable again, restores its shadow and solid
        // collider, and starts the half-second OutWaterWait.
        waterJump = false;
        rb.velocity = transform.forward * 0;
        transform.Translate(Vector3.forward * 0 * Time.deltaTime);
        shadow.SetActive(true);
        cantHit = false;
        StartCoroutine(OutWaterWait());
        GetComponent<CapsuleCollider>().isTrigger = false;
    }

    public void JumpOutOfTheWater()
    {
        anim = GetComponent<Animator>();
        // CR_Running and cantHit stay set until StopMoving and OutWaterWait clear them.
        CR_Running = true;
        cantHit = true;
        anim.SetTrigger("Jump");
    }

    void RoamVoice()
    {
        if(!enemyIsDeadReally)
        {
            roamTimer += Time.deltaTime;
            // After each voice, the next gap is redrawn as a whole number of seconds from 10 to
            // 29.
            if(roamTimer > roamMax)
            {
                roamTimer = 0;
                roamMax = Random.Range(10, 30);
                audioSource.PlayOneShot(roamVoice);
            }
        }
    }



}
