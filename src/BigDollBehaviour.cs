/*
 * Runs the big doll enemy on top of its base class EnemyController. It wakes when the player comes
 * near, turns and walks toward its target, picks one of two attacks at close range, staggers when
 * hit and dies at zero health. CR_Running is the shared busy flag. It is set by attacks, think
 * pauses, staggers, death and Attack or Hit animator states. It is cleared by ShortThink,
 * Big_HitStagger, the event handler's AttackEnding, an unstaggered GotHit, or a settled Idle
 * state. Walking and new attacks wait until it is false. Hit reactions are passed to the
 * BigAnimationEventHandler on the same object, which writes enemyLocked back.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;

public class BigDollBehaviour : EnemyController {

    public BigDollVoice bigDollVoice;

    Animator playerAnim;

    float brainlessTimer;

    float headShotCoolDown;

    void Start() {
        Init();
        enemyWalkSpeed = 1.4f;
        attackDistance = 0.8f;
        // The int overload of Random.Range excludes the maximum, so attackType is 0 or 1.
        attackType = Random.Range(0, 2);
        detectDistance = detectionAttribute + 1.45f;
        enemyHealth = 900.0f;
        bigDollVoice = GetComponent<BigDollVoice>();
        playerAnim = player.GetComponentInChildren<Animator>();
        // Health grows by a fifth per new-game-plus level, rounded up: level 1 gives 900 +
        // ceil(180) = 1080, level 2 gives 1260.
        enemyHealth = enemyHealth + Mathf.Ceil((enemyHealth * ProgressManager.instance.data.newGamePlus)/5.0f);
        anim = GetComponent<Animator>();
    }


    // Update is called once per frame
    void Update() {
        if (enemyIsDead) { return; }
        if (!pauzed) {
            MeleeHitTimer();
        }
        // While the player is sliding, only attack 0 is chosen.
        if (playerAnim.GetCurrentAnimatorStateInfo(0).IsTag("Slide")) {
            attackType = 0;
        }
        // After a headshot is used, the cooldown counts only outside the Pain state and re-enables
        // headshots once it passes 2 s.
        if (!headShotPossible) {
            if(!anim.GetCurrentAnimatorStateInfo(0).IsName("Pain")){
                headShotCoolDown += Time.deltaTime;
            if (headShotCoolDown > 2) {
                headShotCoolDown = 0;
                headShotPossible = true;
            }
            }
        }
    }

    void FixedUpdate() {

        // GeneralAI runs before the death check, so it keeps running after death.
        GeneralAI();

        if (enemyIsDead) { return; }

        // Fallback release: once the Idle state is settled (not transitioning) and 40% played, the
        // doll is no longer busy. This stops a cancelled coroutine from leaving CR_Running set for
        // good.
        if (CR_Running) {
            if (anim.GetCurrentAnimatorStateInfo(0).IsTag("Idle") && !anim.IsInTransition(0)) {
                if (anim.GetCurrentAnimatorStateInfo(0).normalizedTime > 0.4f) {
                    CR_Running = false;
                }
            }
        }

        if (!CR_Running && !trapActive) {
            // Only the player wakes the doll, and only inside detectDistance. Nothing here sets
            // awake back to false.
            if (Vector3.Distance(target.position, transform.position) < detectDistance && target == player) {
                awake = true;
            }


            if (awake) {
                if (pathFinding.target != null) {
                    target = pathFinding.target;
                }

                if (anim.GetCurrentAnimatorStateInfo(0).IsName("AltIdle")) {
                    anim.SetTrigger("Awake");
                }
                // In AltIdle or LookBack the doll is locked and held in place until the wake
                // animation plays out.
                if (anim.GetCurrentAnimatorStateInfo(0).IsName("AltIdle")
                    || anim.GetCurrentAnimatorStateInfo(0).IsName("LookBack")) {
                    enemyLocked = true;
                    transform.Translate(Vector3.forward * 0 * Time.deltaTime);
                    rb.velocity = Vector3.zero;
                } else {
                    enemyLocked = false;
                }
                bigDollVoice.active= true;
                // Flattening y makes LookRotation turn the doll only around its vertical axis. A
                // Slerp factor of 0 leaves the rotation unchanged, so turning happens only when
                // unpaused, unlocked and not dying.
                Vector3 dir = target.position - transform.position;
                dir.y = 0;
                if (!pauzed && !enemyLocked) {
                    if (!anim.GetCurrentAnimatorStateInfo(0).IsTag("Die")) {
                        transform.rotation = Quaternion.Slerp(transform.rotation, Quaternion.LookRotation(dir), (1.3f) * Time.deltaTime);
                    } else { transform.rotation = Quaternion.Slerp(transform.rotation, Quaternion.LookRotation(dir), 0.0f * Time.deltaTime); }
                } else {
                    transform.rotation = Quaternion.Slerp(transform.rotation, Quaternion.LookRotation(dir), 0.00f * Time.deltaTime);
                }
                if (!enemyLocked) {
                    // When chasing the player, the doll walks only beyond 0.8 units and outside
                    // Hit, Attack and Die states. Any other target is followed at any distance
                    // while not busy. Velocity is zeroed every step, so motion comes only from
                    // Translate.
                    if (target == player.transform) {
                        if (dir.magnitude > 0.8f && !pauzed) {
                            if (!anim.GetCurrentAnimatorStateInfo(0).IsTag("Hit")) {
                                if (!anim.GetCurrentAnimatorStateInfo(0).IsTag("Attack")) {
                                    if (!anim.GetCurrentAnimatorStateInfo(0).IsTag("Die")) {
                                        transform.Translate(Vector3.forward * enemyWalkSpeed * Time.deltaTime);
                                        rb.velocity = Vector3.zero;
                                        anim.SetBool("isWalking", true);
                                    } else {
                                        transform.Translate(Vector3.forward * 0 * Time.deltaTime);
                                        rb.velocity = Vector3.zero;
                                        anim.SetBool("isWalking", false);
                                    }
                                } else {
                                    transform.Translate(Vector3.forward * 0 * Time.deltaTime);
                                    rb.velocity = Vector3.zero;
                                    anim.SetBool("isWalking", false);
                                }
                            } else {
                                transform.Translate(Vector3.forward * 0 * Time.deltaTime);
                                rb.velocity = Vector3.zero;
                                anim.SetBool("isWalking", false);
                            }
                        } else {
                            transform.Translate(Vector3.forward * 0 * Time.deltaTime);
                            rb.velocity = Vector3.zero;
                            anim.SetBool("isWalking", false);
                        }
                    } else {
                        if (dir.magnitude > 0f && !CR_Running && !pauzed) {
                            transform.Translate(Vector3.forward * enemyWalkSpeed * Time.deltaTime);
                            rb.velocity = Vector3.zero;
                            anim.SetBool("isWalking", true);
                        } else {
                            transform.Translate(Vector3.forward * 0 * Time.deltaTime);
                            rb.velocity = Vector3.zero;
                            anim.SetBool("isWalking", false);
                        }
                    }
                }
            } else {
                transform.Translate(Vector3.forward * 0 * Time.deltaTime);
                rb.velocity = Vector3.zero;
                anim.SetBool("isWalking", false);
            }
        } else {
            transform.Translate(Vector3.forward * 0 * Time.deltaTime);
            rb.velocity = Vector3.zero;
            anim.SetBool("isWalking", false);
        }

        lookangle = Vector3.Angle(transform.forward, playerGroundPoint.position - transform.position);

        // The attack starts when the player's ground point is within 15 degrees of forward and
        // closer than attackDistance + 0.6 (1.4 units). StopAllCoroutines cancels any pending
        // think or stagger before the new attack starts.
        if (lookangle < 15 && Vector3.Distance(playerGroundPoint.position, transform.position) < attackDistance + 0.6f) {
            playerLookDirection = player.eulerAngles.y;
            if (!CR_Running) {
                anim.SetBool("isWalking", false);
                if (attackType == 0) {
                    StopAllCoroutines();
                    StartCoroutine(Attack01_Big());
                    CR_Running = true;
                }
                else if (attackType == 1) {
                    StopAllCoroutines();
                    StartCoroutine(Attack02_Big());
                    CR_Running = true;
                }
            }
        }
        // Refreshed every physics step for BellyBump in the event handler, which uses it to pick a
        // front or back shove.
        playerLookDirectionReturnValue = playerFacingDirection.transform.localEulerAngles.y;
        hitDirection = playerDetector.GetComponent<GetPlayerDirection>().theDirection;


        // The enemyIsDead check makes this run once, so the kill is counted and tooth wheels spawn
        // a single time. Setting CR_Running also keeps the AI from moving the body.
        if (enemyHealth <= 0.0f && enemyIsDead == false) {
            StopAllCoroutines();
            CR_Running = true;
            anim.SetBool("Dead", true);
            collider01.enabled = false;
            GetComponent<CapsuleCollider>().enabled = false;
            enemyIsDead = true;
            rb.velocity = transform.forward * 0.0f;
            StartCoroutine(SpawnToothWheels());
            audioSource.Stop();
            bigDollVoice.DeathSound();
            ProgressManager.instance.GetComponent<KillCounter>().Count();
        }

        //Bug Fix
        if (anim.GetCurrentAnimatorStateInfo(0).IsTag("Attack") || anim.GetCurrentAnimatorStateInfo(0).IsTag("Hit")) {
            // While attacking or hit, the doll is held still and marked busy. The flag is later
            // released by the Idle check, ShortThink, Big_HitStagger or AttackEnding.
            transform.Translate(Vector3.forward * 0.0f);
            rb.velocity = Vector3.zero;
            anim.SetBool("isWalking", false);
            CR_Running = true;
        }
    }

    public void ShortThinkStart() {
        StartCoroutine(ShortThink());
    }

    public void RandomizeAttack() {
        attackType = Random.Range(0, 2);
    }
    /// <summary>
    /// The first headshot on a sleeping doll only wakes it; once awake, a headshot cancels pending
    /// actions and starts a stagger.
    /// </summary>
    public override void HeadShot() {
        if (!awake){awake = true;}
        else{
        StopAllCoroutines();
        StartCoroutine(Big_HitStagger());
        HitEffect();}
    }

    /// <summary>
    /// Skips while the source is playing, so repeated per-frame calls from the event handler give
    /// one sound.
    /// </summary>
    public void PlayHitSound() {
        if (!audioSource.isPlaying) {
            audioSource.PlayOneShot(hitSound, 1.0f);
        }
    }

    /// <summary>
    /// If already staggering, another shove is added without cancelling coroutines. Otherwise
    /// pending attacks and pauses are cancelled and CR_Running is cleared, so the AI may act on the
    /// next step. Either hit re-rolls the next attack.
    /// </summary>
    public override void GotHit() {
        if (enemyHealth > 0) {
            if (GetComponent<BigAnimationEventHandler>().stagger) {
                GetComponent<BigAnimationEventHandler>().Hit();
                HitEffect();
            } else {
                StopAllCoroutines();
                GetComponent<BigAnimationEventHandler>().Hit();
                HitEffect();
                CR_Running = false;
            }
            RandomizeAttack();
        }
        if (!awake){awake = true;}
    }

    /// <summary>
    /// Unlike GotHit, this does not clear CR_Running, so the doll stays busy until another path
    /// releases it.
    /// </summary>
    public override void GotMeleeHit() {
        if (enemyHealth > 0) {
                StopAllCoroutines();
                GetComponent<BigAnimationEventHandler>().Hit();
                HitEffect();
        }
        if (!awake){awake = true;}
    }

    /// <summary>
    /// Re-rolls attackType for the next round, waits 0.01–0.5 s, fires the attack with AttackType
    /// 1, then starts a short think 1.5 s later.
    /// </summary>
    public IEnumerator Attack01_Big() {
        rb.velocity = transform.forward * 0.0f;
        RandomizeAttack();
        shortThinkTimer = Random.Range(0.01f, 0.5f);
        yield return new WaitForSeconds(shortThinkTimer);
        anim.SetInteger("AttackType", 1);
        anim.SetTrigger("Attack");
        yield return new WaitForSeconds(1.5f);
        ShortThinkStart();
    }

    /// <summary>
    /// Same sequence as Attack01_Big but sets AttackType 2.
    /// </summary>
    public IEnumerator Attack02_Big() {
        rb.velocity = transform.forward * 0.0f;
        RandomizeAttack();
        shortThinkTimer = Random.Range(0.01f, 0.5f);
        yield return new WaitForSeconds(shortThinkTimer);
        anim.SetInteger("AttackType", 2);
        anim.SetTrigger("Attack");
        yield return new WaitForSeconds(1.5f);
        ShortThinkStart();
    }

    /// <summary>
    /// Keeps the doll busy for a random 0.05–0.6 s between actions, then releases it.
    /// </summary>
    public IEnumerator ShortThink() {
        CR_Running = true;
        rb.velocity = transform.forward * 0.0f;
        shortThinkTimer = Random.Range(0.05f, 0.6f);
        yield return new WaitForSeconds(shortThinkTimer);
        CR_Running = false;
    }

    /// <summary>
    /// Hides both weapons so an interrupted swing cannot stay active. After about 2.05 s it
    /// releases both CR_Running and enemyLocked.
    /// </summary>
    public IEnumerator Big_HitStagger() {
        rightWeapon.SetActive(false);
        mainWeapon.SetActive(false);
        CR_Running = true;
        anim.SetTrigger("Hit");
        bigDollVoice.PainSound();
        yield return new WaitForSeconds(0.05f);
        transform.Translate(Vector3.forward * 0 * Time.deltaTime);
        rb.velocity = Vector3.zero;
        yield return new WaitForSeconds(2.0f);
        CR_Running = false;
        enemyLocked = false;
    }

    /// <summary>
    /// Spawns ten tooth wheels at the doll's position: the first 2 s after death, then one every
    /// 0.125 s, the last at 3.125 s.
    /// </summary>
    public IEnumerator SpawnToothWheels() {
        yield return new WaitForSeconds(2.0f);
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
        yield return new WaitForSeconds(0.125f);
        Instantiate(toothWheel, transform.position, transform.rotation);
        yield return new WaitForSeconds(0.125f);
        Instantiate(toothWheel, transform.position, transform.rotation);
        yield return new WaitForSeconds(0.125f);
        Instantiate(toothWheel, transform.position, transform.rotation);
    }
}
