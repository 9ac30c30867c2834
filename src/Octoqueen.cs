/*
 * Runs a melee-and-magic boss on top of EnemyController. FixedUpdate turns and walks the boss
 * toward attackTarget, and picks an attack by distance: melee, spikes, spear throw or dash. Update
 * ends attacks by timeout or animator state, tracks damage for flinches and taunts, and runs the
 * death sequence that leads to the ending cutscene. The flags CR_Running, cantMove, attacking and
 * dashing are shared by all of these. Coroutines and public hooks such as WeaponOn, SpawnSpikes,
 * DashOn and AttackEnd set and clear them. The agro score, pushed one way by player hits and the
 * other by elise hits, chooses whom the boss chases.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;

public class Octoqueen : EnemyController {
     /// <summary>
     /// Body renderer; after death its sharedMaterial steps through material[0] to material[8].
     /// </summary>
     public SkinnedMeshRenderer graphics;
     /// <summary>
     /// Must hold at least nine entries, because the death sequence in Update indexes 0 through 8.
     /// </summary>
     public Material[] material;
     public AudioClip DieSound;
     public BoxCollider topBoxCol;
     public GameObject projectile;
     public GameObject spearWeapon;
     /// <summary>
     /// True while the spear is held. Poke, swing, throw and dash all run CreateWeapon instead
     /// while this is false.
     /// </summary>
     public bool weaponActive;
     public ParticleSystem creationParticles;
     public GameObject lifeBarObject;
     public Image lifeMeter;
     public Canvas lifeBarCanvas;
     /// <summary>
     /// Set by DashOn and cleared by DashingEnd, AttackEnd, a flinch or death. While true,
     /// FixedUpdate moves the boss forward through Dashing and freezes its facing.
     /// </summary>
     bool dashing;
     public Transform rightHand;
     public Transform leftHand;
     /// <summary>
     /// Blocks walking and new attack selection. Attack01, Attack03 and the stun paths set it, and
     /// AttackEnding or the attack timer clears it.
     /// </summary>
     public bool cantMove;
     /// <summary>
     /// Marks an attack or stun in progress. FixedUpdate will not start another attack and holds
     /// the boss in place while it is set.
     /// </summary>
     public bool attacking;
     public GameObject flyingSpear;
     public GameObject shadow;
     public MeshRenderer tridentGraphics;
     /// <summary>
     /// Index 0 is the reset look used when the spear is lost. Indices 1 to 4 are the fade-in steps
     /// in CreateWeapon, so at least five entries are needed.
     /// </summary>
     public Material[] tridentMat;
     public ParticleSystem breakParticles;
     /// <summary>
     /// Health at the last flinch; DamageBuildUp measures damage taken since this value.
     /// </summary>
     float lastHealth;
     /// <summary>
     /// Damage needed for the next flinch. The int overload of Random.Range gives a value from 200
     /// to 299.
     /// </summary>
     float flinchTrigger;
     float maxHealth;
     /// <summary>
     /// Player health at the last taunt; LaughterBuildUp compares the current player health against
     /// it.
     /// </summary>
     float playerLastHealth;
     float laughterTrigger;
     /// <summary>
     /// Counts seconds since an attack trigger fired. Once it passes TimerMax, Update force-clears
     /// the attack flags in case the animation never reported its end.
     /// </summary>
     float attackEndTimer;
     float TimerMax;
     bool attackTimerOn;
     /// <summary>
     /// Seconds since death; it paces the material steps, the explosion and the particle rain.
     /// </summary>
     float bodyMatChangeTimer;
     bool matChange;
     public ParticleSystem deathParticles01;
     public ParticleSystem deathParticles02;
     public ParticleSystem particleRain;
     public Transform TWBag;
     Animator playerAnim;
     /// <summary>
     /// True while the player's animator is in TridentCounter. All three attack-selection branches
     /// in FixedUpdate refuse to start while it is set.
     /// </summary>
     bool cantattack;
     public Transform elise;
     /// <summary>
     /// Positive values pull the boss toward elise and negative values toward the player. Reaching
     /// 5 switches the target and snaps agro to 6; reaching -10 switches back and snaps it to -11.
     /// Example: from 6, two player melee hits of -10 give -14, so the target becomes the player.
     /// </summary>
     public float agro;
     public Transform attackTarget;
     EliseCombat eliseAI;
     public WaterBossCutscene cutsceneManager;
     /// <summary>
     /// Seconds since the particle rain started. After 3 the ending cutscene may begin.
     /// </summary>
     float endingTimer;
     bool endTimer;

    [Header("Sounds")]
     public AudioClip wakeUpSound;
     public AudioClip attackSwing01Sound;
     public AudioClip attackSwing02Sound;
     public AudioClip dashSwingSound;
     public AudioClip magic01Sound;
     public AudioClip magic02Sound;
     public AudioClip laughSound;
     public AudioClip dieSound;
     public AudioClip createSound;
     public AudioClip PainSound;
     public AudioClip explodeSound;
     public AudioClip createWeaponSound;
     public AudioSource particleRainAudio;
     public AudioSource extraAudio;
     public AudioClip swingSound;
     public AudioClip tridentBreakSound;
     public AudioClip bodyHit;
     public AudioClip walkSound;
	 public AudioClip jumpSound;
	 public AudioClip yellSound;
     KnockEffect knockEffect;

    void Start(){
        Init();
        enemyWalkSpeed = 1.3f;
        attackDistance = 1.5f;
        // Int overload, so attackType is 0 or 1; FixedUpdate rerolls it for each attack anyway.
        attackType = Random.Range(0, 2);
        detectDistance = detectionAttribute;
        enemyHealth = 900;
        // New game plus adds a fifth of the base health per level, rounded up. Level 1 gives 900 +
        // 180 = 1080, and level 2 gives 1260.
        enemyHealth += Mathf.Ceil(enemyHealth*ProgressManager.instance.data.newGamePlus/5);
        maxHealth = enemyHealth;
        lastHealth = enemyHealth;
        // lastHealth and maxHealth copy the scaled value, so the first flinch needs 200 to 299
        // damage from full health.
        flinchTrigger = Random.Range(200, 300);
        playerLastHealth = ProgressManager.instance.data.PlayerHealth;
        laughterTrigger = Random.Range(25, 50);
        playerAnim = player.GetComponentInChildren<Animator>();
        attackTarget = player;
        eliseAI = elise.GetComponent<EliseCombat>();
        audioSource = GetComponent<AudioSource>();
	    knockEffect = GetComponent<KnockEffect>();
        // Runs after the scaling, so with eliseQuest at 1 the health is a flat 1200 whatever the
        // new game plus level. All three health fields are reset together to keep the flinch math
        // and the health bar consistent.
        if(ProgressManager.instance.data.eliseQuest == 1){
            enemyHealth = 1200;
            maxHealth = 1200;
            lastHealth = 1200;
        }
    }

    void Update(){
        //Checks if Attacks have been completed
        if(CR_Running){
            // Fallback release of CR_Running once the animator is back in an Idle-tagged state. It
            // needs a full loop (normalizedTime > 1) and no transition in progress.
            if(this.anim.GetCurrentAnimatorStateInfo(0).IsTag("Idle") && !this.anim.IsInTransition(0)){
				if (this.anim.GetCurrentAnimatorStateInfo(0).normalizedTime > 1f) { 
					CR_Running = false;
				}
			}
        }
        // Same release for a Walk-tagged state, after half a loop.
        if(CR_Running){
            if(this.anim.GetCurrentAnimatorStateInfo(0).IsTag("Walk") && !this.anim.IsInTransition(0)){
				if (this.anim.GetCurrentAnimatorStateInfo(0).normalizedTime > 0.5f) { 
					CR_Running = false;
				}
			} 
        }
        //Shows HealthBar and Timer Checks
        if(awake && !pauzed){
            // These three checks run only while the boss is awake and the game is not paused.
            HealthMeter();
            DamageBuildUp();
            LaughterBuildUp();
            // Timeout set by the attack coroutines, for example 1.5 s for poke and 2.3 s for
            // spikes. When it expires, every attack trigger is reset and the flags are freed, even
            // if AttackEnd was never called.
            if(attackTimerOn){
                attackEndTimer += 1 * Time.deltaTime;
                if(attackEndTimer > TimerMax){
                    attackEndTimer = 0;
                    attackTimerOn = false;
                    anim.ResetTrigger("Attack01");
                    anim.ResetTrigger("Attack02");
                    anim.ResetTrigger("Attack03");
                    anim.ResetTrigger("Attack04");
                    CR_Running = false;
                    cantMove = false;
                    attacking = false;
                }
            }
        }

        //Explodes Body After Death
        if(matChange && !pauzed){
            // Each 0.38 s window after death picks the next material: 0.38 to 0.76 gives
            // material[0], and so on up to 3.42 to 3.8 for material[8]. The material[8] look then
            // holds until the explosion. The inequality guard writes each material once instead of
            // every frame.
            bodyMatChangeTimer += 1 * Time.deltaTime;
            if(bodyMatChangeTimer > 0.38f && bodyMatChangeTimer < 0.76f && graphics.sharedMaterial != material[0]){
                graphics.sharedMaterial = material[0];
            }
            if(bodyMatChangeTimer > 0.76f && bodyMatChangeTimer < 1.14f && graphics.sharedMaterial != material[1]){
                graphics.sharedMaterial = material[1];
            }
            if(bodyMatChangeTimer > 1.14f && bodyMatChangeTimer < 1.52f && graphics.sharedMaterial != material[2]){
                graphics.sharedMaterial = material[2];
            }
            if(bodyMatChangeTimer > 1.52f && bodyMatChangeTimer < 1.9f && graphics.sharedMaterial != material[3]){
                graphics.sharedMaterial = material[3];
            }
            if(bodyMatChangeTimer > 1.9f && bodyMatChangeTimer < 2.28f && graphics.sharedMaterial != material[4]){
                graphics.sharedMaterial = material[4];
            }
            if(bodyMatChangeTimer > 2.28f && bodyMatChangeTimer < 2.66f && graphics.sharedMaterial != material[5]){
                graphics.sharedMaterial = material[5];
            }
            if(bodyMatChangeTimer > 2.66f && bodyMatChangeTimer < 3.04f && graphics.sharedMaterial != material[6]){
                graphics.sharedMaterial = material[6];
            }
            if(bodyMatChangeTimer > 3.04f && bodyMatChangeTimer < 3.42f && graphics.sharedMaterial != material[7]){
                graphics.sharedMaterial = material[7];
            }
            if(bodyMatChangeTimer > 3.42f && bodyMatChangeTimer < 3.8f && graphics.sharedMaterial != material[8]){
                graphics.sharedMaterial = material[8];
            }
            // The explosion fires at 4.8 s. Turning the shadow off here also serves as the
            // run-once guard for this block.
            if(bodyMatChangeTimer > 4.8f && shadow.activeSelf){
                deathParticles02.Emit(24);
                deathParticles01.Emit(28);
                graphics.enabled = false;
                audioSource.PlayOneShot(explodeSound, 1.5f);
                shadow.SetActive(false);
                // Moves TWBag under the boss horizontally while keeping its own height.
                TWBag.position = new Vector3(transform.position.x, TWBag.position.y, transform.position.z);
            }
            // At 5.9 s, clearing matChange ends the sequence, and endTimer hands off to the ending
            // timer below.
            if(bodyMatChangeTimer > 5.9f){
                matChange = false;
                particleRain.Play();
                particleRainAudio.Play();
                endTimer = true;
            }
        }

        //Checks if player is using Trident
        if(playerAnim.GetCurrentAnimatorStateInfo(0).IsName("TridentCounter")){
            // During the player's TridentCounter state, the weapon object is hidden and cantattack
            // blocks new attacks. cantattack drops back to false on the first frame outside that
            // state.
            if(rightWeapon.activeSelf){
                rightWeapon.SetActive(false);
            }
            if(!cantattack){
                cantattack = true;
            }
        } else {
            cantattack = false;
        }
        //Checks to see who should be attackTarget
        if(agro >= 5){
            // Snapping agro just past each threshold means a swing back needs a real swing in
            // hits. From 6 it takes 16 points of player damage, and from -11 it takes 16 points of
            // elise damage.
            attackTarget = elise;
            agro = 6;
        } else if(agro <= -10){
            attackTarget = player;
            agro = -11;
        }
        // While elise is dead, every frame ends with agro at -10. On the next frame the branch
        // above turns that into a player target at -11, so the target stays on the player.
        if(eliseAI.dead && agro != -10){
            agro = -10;
        }
        //Checks Timer for ending the game
        if(endTimer && !pauzed){
            // Three seconds after the rain starts, the game is marked as won and the cutscene
            // starts. The start is held back while the player's current animator state is tagged
            // Reload.
            endingTimer += 1 * Time.deltaTime;
            if(endingTimer > 3){
                if(!playerAnim.GetCurrentAnimatorStateInfo(0).IsTag("Reload")){
                    endTimer = false;
                    ProgressManager.instance.data.boss02Defeated = true;
                    cutsceneManager.StartEndingCutscene();
                }
            }
        }

        // MeleeHitTimer lives in EnemyController and is paused along with the rest of the game.
        if(!pauzed){ MeleeHitTimer(); }
    }

    void FixedUpdate(){
        GeneralAI();
        if(awake && !enemyIsDead){ 
            // Copied only when non-null, so a missing path keeps the last target. Movement and
            // facing below use attackTarget, not target.
            if(pathFinding.target != null){
		    	target = pathFinding.target;
		    }
            //Navigates to target (Player or Elise)
            if(dashing && !pauzed){
                Dashing();
            }
            // Y is flattened so LookRotation only changes yaw.
            Vector3 targetDir = attackTarget.position - transform.position;
            targetDir.y = 0;
            // The boss turns toward the target at a Slerp rate of 2.5 × deltaTime only when free.
            // During a CR_Running attack or a dash the else branch slerps by zero, which locks the
            // facing so a dash runs straight.
            if(!pauzed && !CR_Running && !dashing){
                transform.rotation = Quaternion.Slerp(transform.rotation, Quaternion.LookRotation(targetDir), 2.5f * Time.deltaTime);
            } else {
                transform.rotation = Quaternion.Slerp(transform.rotation, Quaternion.LookRotation(targetDir), 0 * Time.deltaTime);
            }
            // Walks forward in local space at 1.3 units/s while farther than 1.2 units from the
            // target. The velocity is zeroed each step so physics pushes do not accumulate.
            if(!dashing && !attacking){
                if(targetDir.magnitude > 1.2 && !CR_Running && !pauzed && !cantMove){
                    transform.Translate(Vector3.forward * enemyWalkSpeed * Time.deltaTime);
			        rb.velocity = Vector3.zero;
                    anim.SetBool("Walking", true);
                } else {
                    transform.Translate(Vector3.forward * 0 * Time.deltaTime);
			        rb.velocity = Vector3.zero;
                    anim.SetBool("Walking", false);
                }
                // Below 1.2 units the boss always stops. At exactly 1.2 the else branch above
                // already stops it.
                if(targetDir.magnitude < 1.2f){
                    transform.Translate(Vector3.forward * 0 * Time.deltaTime);
			        rb.velocity = Vector3.zero;
                    anim.SetBool("Walking", false);
                }
            } else if(attacking){
                transform.Translate(Vector3.forward * 0);
			    rb.velocity = Vector3.zero;
            }
        } else {
            // Asleep or dead: the boss stands still and the walk animation is off.
            transform.Translate(Vector3.forward * 0 * Time.deltaTime);
			rb.velocity = Vector3.zero;
            anim.SetBool("Walking", false);
        }  

        //Checks for engaging in combat by close range melee, detect distance or at a distance (if far enough)
        lookangle = Vector3.Angle(transform.forward, (attackTarget == player ? playerGroundPoint.position : attackTarget.position) - transform.position);
        // The facing angle and the range check are both made against the current attack target;
        // the player is measured at her ground point.
        if(lookangle < 15 && awake && !attacking && !enemyIsDead && !cantattack && Vector3.Distance(attackTarget.position, transform.position) < attackDistance+0.75f){
            playerLookDirection = player.eulerAngles.y;
            if(!CR_Running && !cantMove){
                attacking = true;
                anim.SetBool("Walking", false);
                attackType = Random.Range(0, 2);
                // Cancels any pending coroutine on this component, such as AttackEnding, so a late
                // one cannot clear the flags of the attack about to start.
                StopAllCoroutines();
                // 0 gives a poke and 1 gives a swing. Without a spear, either roll spends the turn
                // on CreateWeapon.
                if(attackType == 0){
                    print("Poke Attack");
                    if(weaponActive){
                        StartCoroutine(Attack01());
                    } else {
                        StartCoroutine(CreateWeapon());
                    }
                } else if(attackType == 1){
                    print("Swing Attack");
                    if(weaponActive){
                        StartCoroutine(Attack02());
                    } else {
                        StartCoroutine(CreateWeapon());
                    }
                }
            }
        }

        // Mid range: the forward ray within 8 units must hit attackTarget itself. The more-than-4
        // check measures the player's distance, even when elise is the target. Spikes (roll 0)
        // need no spear.
        if (Physics.Raycast(rayPoint.transform.position, rayPoint.transform.forward, out rayHit, 8) && awake && !attacking && !enemyIsDead && !cantattack && Vector3.Distance(player.position, transform.position) > 4){
            if(rayHit.collider.gameObject.transform == attackTarget){
                playerLookDirection = rayHit.collider.transform.eulerAngles.y;
                if(!CR_Running && !cantMove){
                    attacking = true;
                    anim.SetBool("Walking", false);
                    attackType = Random.Range(0, 2);
                    StopAllCoroutines();
                    if(attackType == 0){
                        print("Spikes Attack");
                        StartCoroutine(Attack05());
                    } else if(attackType == 1){
                        print("Throw Spear Attack");
                        if(weaponActive){
                            StartCoroutine(Attack03());
                        } else {
                            StartCoroutine(CreateWeapon());
                        }
                    }
                }
            }
        } else if (Physics.Raycast(rayPoint.transform.position, rayPoint.transform.forward, out rayHit, 20)){
            // Reached only when the whole mid-range condition fails. It needs the ray to hit
            // attackTarget within 20 units and the player farther than 8.
            if(awake && !attacking && !enemyIsDead && !cantattack && Vector3.Distance(player.position, transform.position) > 8){
                if(rayHit.collider.gameObject.transform == attackTarget){
                    playerLookDirection = rayHit.collider.transform.eulerAngles.y;
                    if(!CR_Running && !cantMove){
                        attacking = true;
                        anim.SetBool("Walking", false);
                        attackType = Random.Range(0, 2);
                        StopAllCoroutines();
                        if(attackType == 0){
                            if(weaponActive){
                                print("Throw Spear Attack");
                                StartCoroutine(Attack03());
                            } else {
                                StartCoroutine(CreateWeapon());
                            }
                        } else if(attackType == 1){
                            if(weaponActive){
                                print("Dash");
                                // Only the animator bool is set here. Forward motion starts when
                                // DashOn sets dashing, and CR_Running freezes facing until then.
                                CR_Running = true;
                                anim.SetBool("Dash", true);
                            } else {
                                StartCoroutine(CreateWeapon());
                            }
                        }
                    }
                }
            }
        }

        //Ends the dash once the target is passed, reached or a stopper is in the way
        if(dashing && awake){
            // The angle from the boss's back direction to the target drops under 100 degrees once
            // the target is more than 80 degrees off forward, which counts as passed. For example,
            // a target directly to the side is 90 degrees from the back, so the dash ends.
            if(Vector3.Angle(-transform.forward, attackTarget.position - transform.position) < 100){
                transform.Translate(Vector3.forward * 0);
			    rb.velocity = Vector3.zero;
                print("Dash End");
                anim.SetBool("Dash", false);
                StartCoroutine(DashingEnd());
            }
            // DashingEnd clears dashing only after 1 s. Until then Dashing keeps moving the boss
            // at 6.5 units/s and these checks keep firing.
            if(Vector3.Distance(attackTarget.position, transform.position) < 2){
                transform.Translate(Vector3.forward * 0);
			    rb.velocity = Vector3.zero;
                print("Dash End");
                anim.SetBool("Dash", false);
                StartCoroutine(DashingEnd());
            } else if (Physics.Raycast(rayPoint.transform.position, rayPoint.transform.forward, out rayHit, 4)){
                if(rayHit.collider.name == "Stopper"){
                    transform.Translate(Vector3.forward * 0);
			        rb.velocity = Vector3.zero;
                    print("Dash End");
                    anim.SetBool("Dash", false);
                    StartCoroutine(DashingEnd());
                }
            }
        }
        //Checks direction player is facing
        playerLookDirectionReturnValue = playerFacingDirection.transform.localEulerAngles.y;
		// hitDirection comes from the player detector's GetPlayerDirection component, looked up
		// each physics step.
		hitDirection = playerDetector.GetComponent<GetPlayerDirection>().theDirection;
        //Sets and checks Death
        if(enemyHealth <= 0 && !enemyIsDead){
            // The death block runs once, guarded by enemyIsDead, which is set a few lines below.
            GameObject.FindWithTag("MusicPlayer").GetComponent<MusicPlayer>().FadeOutMusic();
            TridentBreaks();
            // The shop unlock is granted only on the first playthrough, and the extra ammo stock
            // only on new game plus.
            if(ProgressManager.instance.data.newGamePlus == 0){
                ProgressManager.instance.data.shopUnlocks ++;
            }
            ProgressManager.instance.data.martinAmmoStock += 3;
            ProgressManager.instance.data.healItemStock += 3;
            ProgressManager.instance.data.luisAmmoStock += 2;
            ProgressManager.instance.data.bobAmmoStock += 2;
            if(ProgressManager.instance.data.newGamePlus > 0){
                ProgressManager.instance.data.hanzAmmoStock += 2;
            }
            enemyIsDead = true;
            // Stopping coroutines and resetting every trigger keeps a pending attack or flinch
            // from playing over the Die animation.
            StopAllCoroutines();
            anim.ResetTrigger("Attack01");
            anim.ResetTrigger("Attack02");
            anim.ResetTrigger("Attack03");
            anim.ResetTrigger("Attack04");
            anim.ResetTrigger("Flinch");
            anim.ResetTrigger("Laugh");
            CR_Running = false;
            cantMove = false;
            attacking = false;
            dashing = false;
            transform.Translate(Vector3.forward * 0);
			rb.velocity = Vector3.zero;
            anim.SetTrigger("Die");
            // All three colliders are turned off so the corpse takes no more hits.
            GetComponent<BoxCollider>().enabled = false;
            GetComponent<CapsuleCollider>().enabled = false;
            topBoxCol.enabled = false;
            audioSource.PlayOneShot(dieSound, 1.4f);
            // Hands off to the timed material and explosion sequence in Update.
            matChange = true;
            if(AchievementManager.instance != null){
                AchievementManager.instance.BeatEdith();
            }
        }

    }

     void DamageBuildUp(){
        //Checks total damage dealt, if above certain amount, stun monster
         if(lastHealth - enemyHealth > flinchTrigger){
             flinchTrigger = Random.Range(200, 300);
             lastHealth = enemyHealth;
             StopAllCoroutines();
             CR_Running = true;
             cantMove = true;
             dashing = false;
             attacking = true;
             anim.SetTrigger("Flinch");
             transform.Translate(Vector3.forward * 0);
			 rb.velocity = Vector3.zero;
             TridentBreaks();
         }
     }

     /// <summary>
     /// Applies the same stun and trident break as DamageBuildUp and restarts flinch counting. The
     /// -30 agro takes 6, the value held while elise is targeted, down to -24, so the next Update
     /// retargets the player.
     /// </summary>
     public void HitByTrident(){
        flinchTrigger = Random.Range(200, 300);
        lastHealth = enemyHealth;
        StopAllCoroutines();
        CR_Running = true;
        cantMove = true;
        dashing = false;
        attacking = true;
        anim.SetTrigger("Flinch");
        transform.Translate(Vector3.forward * 0);
		rb.velocity = Vector3.zero;
        TridentBreaks();
        agro -= 30;
        HitEffect();
     }

     void LaughterBuildUp(){
        //Checks how much damage player has taken, if too much monster laughs taunting player
         if(playerLastHealth - ProgressManager.instance.data.PlayerHealth > laughterTrigger){
             playerLastHealth = ProgressManager.instance.data.PlayerHealth;
             laughterTrigger = Random.Range(25, 50);
             anim.SetTrigger("Laugh");
             print("Laugh");
         }
         // While the Laughing state plays, the boss is locked in place. The !attacking check lets
         // this lock run only once, because it sets attacking.
         if(anim.GetCurrentAnimatorStateInfo(0).IsName("Laughing") && !attacking){
            StopAllCoroutines();
            CR_Running = true;
            cantMove = true;
            dashing = false;
            attacking = true;
            anim.ResetTrigger("Attack01");
            anim.ResetTrigger("Attack02");
            anim.ResetTrigger("Attack03");
            anim.ResetTrigger("Attack04");
            transform.Translate(Vector3.forward * 0);
			rb.velocity = Vector3.zero;
         }
     }

    /// <summary>
    /// Player damage lowers agro by 8 for a ranged hit and 10 for melee or a top hit. The Elise
    /// versions below raise it by the same amounts.
    /// </summary>
    public override void GotHit(){
        agro -= 8;
        extraAudio.PlayOneShot(bodyHit, 1.2f);
        HitEffect();
    }
    public override void GotMeleeHit(){
        agro -= 10;
        extraAudio.PlayOneShot(bodyHit, 1.2f);
        HitEffect();
    }
    /// <summary>
    /// The top hit adds a knockback through the KnockEffect component.
    /// </summary>
    public void TopHit(){
	    knockEffect.KnockBack();
        agro -= 10;
        extraAudio.PlayOneShot(bodyHit, 1.2f);
        HitEffect();
    }

    public void EliseGotHit(){
        agro += 8;
        extraAudio.PlayOneShot(bodyHit, 1.2f);
        HitEffect();
    }
    public void EliseGotMeleeHit(){
        agro += 10;
        extraAudio.PlayOneShot(bodyHit, 1.2f);
        HitEffect();
    }
    public void EliseTopHit(){
	    knockEffect.KnockBack();
        agro += 10;
        extraAudio.PlayOneShot(bodyHit, 1.2f);
        HitEffect();
    }

    public void ShortThinkStart(){
        StartCoroutine(ShortThink());
    }

     /// <summary>
     /// The pitch set on extraAudio stays for later sounds on that source, such as bodyHit, until
     /// something sets it again.
     /// </summary>
     public void WeaponOn(){
         rightWeapon.SetActive(true);
         extraAudio.pitch = Random.Range(0.9f, 1.1f);
         extraAudio.PlayOneShot(swingSound, 1.4f);
     }

     public void WeaponOff(){
         rightWeapon.SetActive(false);
     }

     /// <summary>
     /// Resetting the triggers keeps a queued attack from replaying. The flags are freed 0.5 s
     /// later by AttackEnding, but dashing stops at once.
     /// </summary>
     public void AttackEnd(){
         anim.ResetTrigger("Attack01");
         anim.ResetTrigger("Attack02");
         anim.ResetTrigger("Attack03");
         anim.ResetTrigger("Attack04");
         StartCoroutine(AttackEnding());
         if(dashing){
             dashing = false;
         }
     }

     public void SpawnSpikes(){
         StartCoroutine(Spikes());
     }

     /// <summary>
     /// This is the point where the spear becomes available to melee, throw and dash.
     /// </summary>
     public void SpawnWeapon(){
         spearWeapon.SetActive(true);
         weaponActive = true;
     }

     /// <summary>
     /// The dash moves the boss only from this call onward.
     /// </summary>
     public void DashOn(){
         dashing = true;
     }

     public void ShadowOn(){
         shadow.SetActive(true);
     }
     public void ShadowOff(){
         shadow.SetActive(false);
     }

    /// <summary>
    /// The 0.5 s wait keeps the boss still briefly before walking or choosing the next attack.
    /// </summary>
    IEnumerator AttackEnding(){
        yield return new WaitForSeconds(0.5f);
        CR_Running = false;
        cantMove = false;
        attacking = false;
        print("Attack Ended");
    }

    /// <summary>
    /// Sets cantMove but not CR_Running, so the boss keeps turning toward the target during the
    /// random 0.1 to 0.5 s wind-up. The swing in Attack02 sets CR_Running and locks its facing.
    /// </summary>
    public IEnumerator Attack01(){
        cantMove = true;
        rb.velocity = transform.forward * 0;
        yield return new WaitForSeconds(Random.Range(0.1f, 0.5f));
        anim.SetTrigger("Attack01");
        TimerMax = 1.5f;
        attackTimerOn = true;
     }

     public IEnumerator Attack02(){
        CR_Running = true;
        rb.velocity = transform.forward * 0;
        yield return new WaitForSeconds(Random.Range(0.1f, 0.5f));
        anim.SetTrigger("Attack02");
        TimerMax = 1.5f;
        attackTimerOn = true;
     }

     /// <summary>
     /// The throw itself happens in SpawnFlyingSpear, which drops the held spear so the next weapon
     /// attack has to rebuild it.
     /// </summary>
     public IEnumerator Attack03(){
         cantMove = true;
         rb.velocity = transform.forward * 0;
        yield return new WaitForSeconds(Random.Range(0.1f, 0.5f));
        anim.SetTrigger("Attack03");
        TimerMax = 1.5f;
        attackTimerOn = true;
     }

     public IEnumerator Attack04(){
        CR_Running = true;
        anim.SetBool("Dash", true);
        yield return new WaitForSeconds(0.2f);
     }

     /// <summary>
     /// The spikes attack uses the animator trigger Attack04 and gets the longest timeout, 2.3 s.
     /// </summary>
     public IEnumerator Attack05(){
         CR_Running = true;
        rb.velocity = transform.forward * 0;
        yield return new WaitForSeconds(Random.Range(0.1f, 0.5f));
        anim.SetTrigger("Attack04");
        TimerMax = 2.3f;
        attackTimerOn = true;
     }

     /// <summary>
     /// Uses the whole attack turn to build the spear. The spear appears 0.15 s after the trigger,
     /// then fades through tridentMat[1] to [4] over a further 0.29 s. The 1.2 s timeout starts
     /// only after the last material step.
     /// </summary>
     public IEnumerator CreateWeapon(){
        CR_Running = true;
        rb.velocity = transform.forward * 0;
        yield return new WaitForSeconds(Random.Range(0.1f, 0.5f));
        anim.SetTrigger("MakeSpear");
        extraAudio.PlayOneShot(createWeaponSound, 1f);
        yield return new WaitForSeconds(0.15f);
        SpawnWeapon();
        creationParticles.Emit(32);
        yield return new WaitForSeconds(0.11f);
        tridentGraphics.material = tridentMat[1];
        yield return new WaitForSeconds(0.06f);
        tridentGraphics.material = tridentMat[2];
        yield return new WaitForSeconds(0.06f);
        tridentGraphics.material = tridentMat[3];
        yield return new WaitForSeconds(0.06f);
        tridentGraphics.material = tridentMat[4];
        TimerMax = 1.2f;
        attackTimerOn = true;
        anim.ResetTrigger("MakeSpear");
     }

     /// <summary>
     /// Holds CR_Running for 0.1 to 0.5 s, which pauses turning and attack selection.
     /// </summary>
     public IEnumerator ShortThink(){
        CR_Running = true;
        rb.velocity = transform.forward * 0;
        yield return new WaitForSeconds(Random.Range(0.1f, 0.5f));
        CR_Running = false;
     }

     void HealthMeter(){
         // The bar is shown while both the player and the boss are alive, and hidden as soon as
         // either dies.
         if(lifeBarObject.activeSelf == false && ProgressManager.instance.data.PlayerHealth > 0 && !enemyIsDead){
             lifeBarObject.SetActive(true);
         }
         if(ProgressManager.instance.data.PlayerHealth <= 0 || enemyIsDead){
             lifeBarObject.SetActive(false);
         }
         lifeBarCanvas.worldCamera = Camera.main;
         // Bar height is the health fraction of 590, rounded down. Example: 450 of 900 gives 295,
         // with a fixed width of 16.
         lifeMeter.rectTransform.sizeDelta = new Vector2(16, Mathf.Floor(enemyHealth/maxHealth*590));
     }

     /// <summary>
     /// Fires five projectiles from the right hand in a fan: straight ahead, then ±16 degrees, then
     /// ±32 degrees, with 0.1 s between waves.
     /// </summary>
     IEnumerator Spikes(){
         Instantiate(projectile, rightHand.position, Quaternion.Euler(0, transform.eulerAngles.y, 0));
         yield return new WaitForSeconds(0.1f);
         Instantiate(projectile, rightHand.position, Quaternion.Euler(0, transform.eulerAngles.y + 16, 0));
         Instantiate(projectile, rightHand.position, Quaternion.Euler(0, transform.eulerAngles.y - 16, 0));
         yield return new WaitForSeconds(0.1f);
         Instantiate(projectile, rightHand.position, Quaternion.Euler(0, transform.eulerAngles.y + 32, 0));
         Instantiate(projectile, rightHand.position, Quaternion.Euler(0, transform.eulerAngles.y - 32, 0));
     }

     /// <summary>
     /// 6.5 units/s, five times the 1.3 walk speed. The velocity is zeroed so only the Translate
     /// moves the boss.
     /// </summary>
     void Dashing(){
        transform.Translate(Vector3.forward * 6.5f * Time.deltaTime);
        rb.velocity = Vector3.zero;
     }

     public void SpawnFlyingSpear(){
        spearWeapon.SetActive(false);
        weaponActive = false;
        // The thrown copy spawns where the held spear was, facing the left hand's rotation. The
        // held spear's material is reset so the next CreateWeapon fade starts from tridentMat[0].
        Instantiate(flyingSpear, spearWeapon.transform.position, leftHand.rotation);
        tridentGraphics.material = tridentMat[0];
     }

     IEnumerator DashingEnd(){
         yield return new WaitForSeconds(1f);
         dashing = false;
     }

     void TridentBreaks(){
         // Break particles appear only if a spear was held, but the break sound plays on every
         // call, including death.
         if(weaponActive){
            breakParticles.Emit(28);
         }
         spearWeapon.SetActive(false);
         weaponActive = false;
         tridentGraphics.material = tridentMat[0];
         extraAudio.pitch = Random.Range(0.9f, 1.1f);
         extraAudio.PlayOneShot(tridentBreakSound, 1.4f);
     }

     //Sounds
     public void PlayAwakeVoice(){
         audioSource.PlayOneShot(wakeUpSound, 1.1f);
     }

     /// <summary>
     /// The int overload picks 0 or 1 with equal odds. MagicVoice below uses the same choice.
     /// </summary>
     public void AttackVoice01(){
         int i = Random.Range(0, 2);
         if(i == 0){
             audioSource.PlayOneShot(attackSwing01Sound, 1.3f);
         }
         if(i == 1){
             audioSource.PlayOneShot(attackSwing02Sound, 1.3f);
         }
     }
     public void CreateVoice(){
         audioSource.PlayOneShot(createSound);
     }

     public void MagicVoice(){
         int i = Random.Range(0, 2);
         if(i == 0){
             audioSource.PlayOneShot(magic01Sound, 1.3f);
         }
         if(i == 1){
             audioSource.PlayOneShot(magic02Sound, 1.3f);
         }
     }

     public void DashSwingVoice(){
         audioSource.PlayOneShot(dashSwingSound, 1.6f);
     }

     public void LaughVoice(){
         audioSource.PlayOneShot(laughSound, 1.5f);
     }

     public void ThrowSpearSound(){
         extraAudio.pitch = Random.Range(0.9f, 1.1f);
         extraAudio.PlayOneShot(swingSound, 1.5f);
     }

     public void Walk(){
         // Footsteps are skipped while extraAudio is playing anything, so they never stack with
         // hit, swing or other footstep sounds on that source.
         if(extraAudio.isPlaying == false){
             extraAudio.pitch = Random.Range(0.9f, 1.1f);
             extraAudio.PlayOneShot(walkSound, 1.1f);
         }
     }

     public void JumpSound(){
         extraAudio.PlayOneShot(jumpSound, 1.3f);
     }
     public void PainVoice(){
         audioSource.PlayOneShot(PainSound, 1.3f);
     }
     public void Yell(){
         audioSource.PlayOneShot(yellSound, 1.5f);
     }
}
