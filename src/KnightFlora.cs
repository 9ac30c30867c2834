/*
 * Runs a boss enemy built on EnemyController that fights the player and the ally Elise. Each
 * frame, Update does the bookkeeping: the health bar, the flinch and taunt thresholds, the choice
 * of target, the aggression and blocking timers and the magic cooldown. FixedUpdate then turns and
 * walks toward the target and picks a melee or magic attack. Attack coroutines set CR_Running and
 * fire animator triggers, and public hooks such as RightWeaponOn, WeaponsOff and StartMagic01
 * enable hitboxes and effects. AttackEnd or WeaponsOff clears CR_Running and attacking 0.8 s
 * later. At zero health, FixedUpdate grants rewards once, then starts the ending cutscene.
 */
using UnityEngine;
using UnityEngine.SceneManagement;
using UnityEngine.UI;
using System.Collections;
using System.Collections.Generic;

public class KnightFlora : EnemyController {

	//*****SOUND*****//

	public AudioClip footstepSound;

	public AudioClip swingSound;

	public AudioClip DieSound;

	public AudioClip hitGound;

	public AudioClip blockImpactSound;



	//*****WEAPONS*****//

	public GameObject sword;

	public ParticleSystem swordSparks01;

	public ParticleSystem summonParticles01;
	public ParticleSystem summonParticles02;

	public GameObject swordFall;

	public GameObject shieldFall;

	public GameObject shield;



	//HEALTH BAR//

	public GameObject lifeBarObject;
	public Image lifeMeter;
	public Canvas lifeBarCanvas;

    /// <summary>
    /// Health at the last flinch; DamageBuildUp measures damage taken since this value against
    /// flinchTrigger.
    /// </summary>
    float lastHealth;
	/// <summary>
	/// Damage needed for a flinch, rerolled with the int overload of Random.Range, so 150 to 249.
	/// </summary>
	float flinchTrigger;

	/// <summary>
	/// Health after new-game-plus scaling; HealthMeter divides by it to size the bar.
	/// </summary>
	float maxHealth;



	//GENERAL VARIABLES//

	public KnightFloraCutscene cutsceneManager;

	public Transform elise;

	/// <summary>
	/// Target preference: Elise hits add 8 or 10, Agro switches to Elise at 5 or more and back to
	/// the player at -10 or less, clamping to 6 and -11.
	/// </summary>
	public float agro;

	/// <summary>
	/// Starts above attackDistance so the melee check fails until Update first measures the real
	/// distance.
	/// </summary>
	public float distanceFromTarget = 100f;

	public Transform attackTarget;
	
	EliseCombat eliseAI;

	float playerLastHealth;
	/// <summary>
	/// Player damage needed to trigger a taunt, rolled as 25 to 49.
	/// </summary>
	float tauntTrigger;

	public bool attacking;

	/// <summary>
	/// When set, FixedUpdate never casts magic and every aggressive attack is Attack03.
	/// </summary>
	public bool swordOnly;

	//AGGRESSION//

	bool aggression;

	/// <summary>
	/// Seconds spent within 1.1 of the player or Elise; at 15 it forces aggression.
	/// </summary>
	float closeRangeTimer;

	/// <summary>
	/// Seconds aggression has lasted; Aggression ends it after 7.5.
	/// </summary>
	float aggresionTimer;

	/// <summary>
	/// Damage taken while longRange; above 30 it starts aggression.
	/// </summary>
	float aggressionBuildup;

	float healthPrevious;

	/// <summary>
	/// True when someone the boss fights stays beyond 1.2; only then does damage count toward
	/// aggressionBuildup.
	/// </summary>
	bool longRange;



	//BLOCKING//

	bool block;


	bool run;

	public GameObject blockCollider;

	/// <summary>
	/// Ramps from 0 to 1.75 s while the player aims at the boss; block turns on at the cap.
	/// </summary>
	float blockingTimer;

	/// <summary>
	/// After a blocked hit, FixedUpdate holds the boss in place until blockWaitHitTimer passes 1 s.
	/// </summary>
	bool blockHitWait;

	float blockWaitHitTimer;

	WeaponControl alisaWeapon;

	Animator playerAnim;


	//SLOPE-GROUND CHECK//

	RaycastHit currentGround;

	Vector3 pos;



	//MAGIC SPIKES//

	bool magicUsed = true;

	/// <summary>
	/// Counts while magicUsed is true and resets it after 14 s; because magicUsed starts true, no
	/// magic is cast in the first 14 awake seconds.
	/// </summary>
	float magicCooldownTimer;


	/// <summary>
	/// Set when the Taunt state is first seen, so TauntBuildUp halts the boss only once per taunt.
	/// </summary>
	bool taunting;

	
	/// <summary>
	/// Magic01 places and fires only element 0, Magic02 fires every element, and death deactivates
	/// them all.
	/// </summary>
	public GameObject[] magicSpikes;

	public Transform[] circlePos;

	public Transform magicDirection;

	Vector3 magic01FirstPos;


	
	/// <summary>
	/// Mirrors the animator "Stuck" tag; FixedUpdate reads it on the next step to stop walking.
	/// </summary>
	bool cantMove;


	/// <summary>
	/// Chooses between the 12/s and zero turn rates that FixedUpdate uses while an attack runs.
	/// </summary>
	bool quickRot;



	//AUDIOCLIPS VOICES//

	public AudioClip attack01;
	public AudioClip attack02;
	public AudioClip attack03;

	public AudioClip pain01;
	public AudioClip pain02;
	public AudioClip pain03;
	public AudioClip pain04;

	public AudioClip chargeAttack;

	public AudioClip voice_LongEnough;

	public AudioClip laugh01;
	public AudioClip laugh02;

	public AudioClip magic01;
	public AudioClip magic02;




	bool longEnoughBool;

	/// <summary>
	/// While longEnoughBool holds, plays voice_LongEnough each time 480 s pass and the source is
	/// silent.
	/// </summary>
	float longEnoughTimer;






	public AudioSource bossExtraAudio;



	public AudioClip pullSword;

	public AudioClip blockHitSound;

	public AudioClip summonSound;


	public AudioClip bodyHit;

	public AudioClip standUpSound;

	KnockEffect knockEffect;

	/// <summary>
	/// True during "Reflect" animations; it stops all walking in FixedUpdate.
	/// </summary>
	bool noSlide;

	void Start () {

		player = GameObject.FindWithTag ("Player").transform;

		eliseAI = elise.GetComponent<EliseCombat> ();

		attackTarget = player;

		alisaWeapon = player.GetComponent<WeaponControl> ();
		playerAnim = player.GetComponentInChildren<Animator> ();

		Init ();

		enemyWalkSpeed = 1.2f;

		attackDistance = 1.28f;

		// The int overload excludes the maximum, so attackType is 0 or 1.
		attackType = Random.Range (0, 2);

		// eliseQuest equal to 1 gives the tougher 1050 base; any other value gives 850.
		if (ProgressManager.instance.data.eliseQuest != 1) {
			enemyHealth = 850f;
		} else {
			enemyHealth = 1050f;
		}

		// Adds a fifth of the base per new-game-plus level, rounded up: 850 at level 2 gains 340
		// for 1190.
		enemyHealth += Mathf.Ceil (enemyHealth * ProgressManager.instance.data.newGamePlus / 5);

		// Taken after scaling so the bar starts full and all health baselines match.
		maxHealth = enemyHealth;

		healthPrevious = enemyHealth;

		// Both thresholds are set here so the first flinch and the first taunt are also
		// randomized.
		tauntTrigger = Random.Range (25, 50);

		flinchTrigger = Random.Range (150, 250);

		lastHealth = enemyHealth;

		playerLastHealth = ProgressManager.instance.data.PlayerHealth;

		audioSource = GetComponent<AudioSource>();

		knockEffect = GetComponent<KnockEffect>();
	}

	void Update () {

		if (awake && !pauzed) {

			HealthMeter ();

			DamageBuildUp ();

			TauntBuildUp ();

			// Agro is skipped while Elise is inactive, so the target stays whatever it was.
			if (elise.gameObject.activeSelf) {
				Agro ();
			}

			Aggression ();



			SlopeGroundCheck ();



			CloseRangeTimer ();

			Blocking ();



			// Measured to attackTarget, not to target; FixedUpdate uses this for the melee and
			// magic range checks.
			distanceFromTarget = Vector3.Distance (attackTarget.position, transform.position);



			if (!enemyIsDead && longEnoughBool) {

				longEnoughTimer += Time.deltaTime;

				if (longEnoughTimer > 480 && !audioSource.isPlaying) {

					audioSource.PlayOneShot (voice_LongEnough);

					longEnoughTimer = 0f;

				}

			}
		

		}


		if (!pauzed) {
			// Runs whenever not paused, even before the boss is awake.
			MeleeHitTimer ();
		}



		if (run) {
			enemyWalkSpeed = 1.9f;
		} else {
			enemyWalkSpeed = 1.2f;
		}



		// Blocking overrides the run animation, while the faster speed still applies.
		if (run && !block) {
			anim.SetBool ("Run", true);
		} else {
			anim.SetBool ("Run", false);
		}



		if (block) {
			anim.SetBool ("Block", true);

			// The collider is toggled only when its state differs from block, so it is not reset
			// every frame.
			if (!blockCollider.activeSelf) {
				blockCollider.SetActive (true);
			}
		} else {
			anim.SetBool ("Block", false);

			if (blockCollider.activeSelf) {
				blockCollider.SetActive (false);
			}
		}



		// Past 60% of Flinch, AttackEnd clears CR_Running 0.8 s later. Clearing attacking now
		// stops AttackEnd from being scheduled again on later frames.
		if (anim.GetCurrentAnimatorStateInfo (0).IsName ("Flinch") && !anim.IsInTransition (0)) {

			if (anim.GetCurrentAnimatorStateInfo (0).normalizedTime > 0.6f && attacking) {

				AttackEnd ();

				attacking = false;

			}

		}



		// A taunt ends like a flinch and also drops any aggression, so the boss returns to normal
		// attacks.
		if (anim.GetCurrentAnimatorStateInfo (0).IsName ("Taunt") && !anim.IsInTransition (0)) {

			if (anim.GetCurrentAnimatorStateInfo (0).normalizedTime > 0.6f && attacking) {

				AttackEnd ();

				attacking = false;

				aggression = false;

				aggresionTimer = 0f;

				aggressionBuildup = 0f;

			}

		}



		if (magicUsed && !pauzed && awake) {

			magicCooldownTimer += 1 * Time.deltaTime;

			if (magicCooldownTimer > 14) {

				magicCooldownTimer = 0;

				magicUsed = false;

			}

		}

		// When the player's state has the "Slide" tag, any aggression is cancelled and its timers
		// reset.
		if (playerAnim.GetCurrentAnimatorStateInfo(0).IsTag("Slide") && aggression) {
			aggression = false;

			aggresionTimer = 0f;

			aggressionBuildup = 0f;
		}

		magicDirection.LookAt (attackTarget);

		// This replaces the LookAt rotation, leaving magicDirection level and at the boss's own
		// yaw.
		magicDirection.eulerAngles = new Vector3 (0,transform.eulerAngles.y,0);

		if (anim.GetCurrentAnimatorStateInfo (0).IsTag ("Reflect")) {
			noSlide = true;
		} else {
			noSlide = false;
		}

	}

	void FixedUpdate () {

		// direction below uses the target from the previous step, because target is reassigned
		// from attackTarget further down.
		GeneralAI();

		Vector3 direction = target.position - transform.position;

		direction.y = 0f;

		if (awake && !enemyIsDead && !pauzed && !trapActive) {

				if (!CR_Running && !attacking) {

					// Turns slowly (1.5/s) between attacks; during attacks it turns at 12/s with
					// quickRot, or keeps its facing fixed.
					transform.rotation = Quaternion.Slerp(transform.rotation, Quaternion.LookRotation(direction), 1.5f * Time.deltaTime);

				} else {
					if (quickRot) {

						transform.rotation = Quaternion.Slerp(transform.rotation, Quaternion.LookRotation(direction), 12f * Time.deltaTime);

					} else {

						transform.rotation = Quaternion.Slerp(transform.rotation, Quaternion.LookRotation(direction), 0f * Time.deltaTime);

					}
				}

		}



		if (!CR_Running && !cantMove && awake && !trapActive && !noSlide) {



			if (awake && !enemyIsDead) {

				target = attackTarget;

				if (target != null) {

					// Walks along its local forward, so it moves where it faces; it stops within
					// 0.7 and while blockHitWait is set.
					if (direction.magnitude > 0.7 && !CR_Running && !pauzed && !blockHitWait && !noSlide) {

						transform.Translate (Vector3.forward * enemyWalkSpeed * Time.deltaTime);

						// Velocity is zeroed every step so knockback and collisions cannot leave
						// the body drifting.
						rb.velocity = Vector3.zero;

						anim.SetBool ("Moving", true);

					} else {

						transform.Translate (Vector3.forward * 0f);

						rb.velocity = Vector3.zero;

						anim.SetBool ("Moving", false);

					}

					if (direction.magnitude < 0.7) {

						transform.Translate (Vector3.forward * 0f);

						rb.velocity = Vector3.zero;

						anim.SetBool ("Moving", false);

					} else {

						if (blockHitWait) {

							transform.Translate (Vector3.forward * 0f);

							rb.velocity = Vector3.zero;

							anim.SetBool ("Moving", false);

						}
					}

				} else {

					if (direction.magnitude > 0f &&!CR_Running && !pauzed && !blockHitWait && !noSlide) {

						transform.Translate (Vector3.forward * enemyWalkSpeed * Time.deltaTime);

						rb.velocity = Vector3.zero;

						anim.SetBool ("Moving", true);

					} else {

						transform.Translate (Vector3.forward * 0f);

						rb.velocity = Vector3.zero;

						anim.SetBool ("Moving", false);

					}

					if (direction.magnitude == 0f) {

						transform.Translate (Vector3.forward * 0f);

						rb.velocity = Vector3.zero;

						anim.SetBool ("Moving", false);

					}

				}

			} else {

				transform.Translate (Vector3.forward * 0f);

				rb.velocity = Vector3.zero;

				anim.SetBool ("Moving", false);

			}

		} else {

			if (!enemyIsDead) {

				transform.Translate (Vector3.forward * 0f);

				rb.velocity = Vector3.zero;

				anim.SetBool ("Moving", false);

			}

		}

		if (anim.GetCurrentAnimatorStateInfo (0).IsTag ("Stuck")) {
			cantMove = true;
		} else {
			cantMove = false;
		}


		// Melee starts only when nothing runs, the boss is not blocking and the player is alive;
		// attacking is set before the coroutine so the next step cannot start a second one.
		if (distanceFromTarget < attackDistance && !CR_Running && !attacking && !block && awake && ProgressManager.instance.data.PlayerHealth > 0f) {

			anim.ResetTrigger ("Reflect");

			playerLookDirection = player.eulerAngles.y;

			anim.SetBool ("Moving", false);

			attacking = true;

			print ("Flora Attack");


			// Calm picks are 50/50 between Attack01 and Attack02. Aggressive picks roll 0 for
			// Attack03, or 1 for Magic02 when off cooldown and Attack03 otherwise, so Attack03
			// comes up at least half the time.
			if (!aggression) {

				attackType = Random.Range (0, 2);

				print ("Attack");

				if (attackType == 0) {

					StartCoroutine (Attack01 ());

				}

				if (attackType == 1) {

					StartCoroutine (Attack02 ());

				}

			} else {

				if (!swordOnly) {

					attackType = Random.Range (0, 2);

					print ("Aggression Attack");

					if (attackType == 0) {

						StartCoroutine (Attack03 ());

					}

					if (attackType == 1) {

						if (!magicUsed) {

							StartCoroutine (Magic02 ());


						} else {

							StartCoroutine (Attack03 ());

						}

					}

				} else {
					StartCoroutine (Attack03 ());
				}
					

			}

		}

		// Beyond 4.5 and off cooldown, the boss casts Magic01; magicUsed is set inside the
		// coroutine after its 0.2 s wait.
		if (distanceFromTarget > 4.5f && !swordOnly) {

			if (!CR_Running && !attacking && !magicUsed && awake) {

				anim.SetBool ("Moving", false);

				StartCoroutine (Magic01 ());

				attacking = true;

			}

		}



		playerLookDirectionReturnValue = playerFacingDirection.transform.localEulerAngles.y;



		hitDirection = playerDetector.GetComponent <GetPlayerDirection> ().theDirection;



		// enemyIsDead makes this branch run once; the rewards and the cutscene call are not
		// repeated.
		if (enemyHealth <= 0 && !enemyIsDead) {

			// Stops attack and stagger coroutines so none can reset CR_Running after death.
			StopAllCoroutines();

			WeaponsOff();

			StopAllCoroutines();

			GetComponent<BoxCollider>().enabled = false;
			GetComponent<CapsuleCollider>().enabled = false;

			enemyIsDead = true;

			rb.velocity = transform.forward * 0;

			// A shop unlock is granted only on the first playthrough; the ammo and heal stocks are
			// granted on every playthrough.
			if (ProgressManager.instance.data.newGamePlus == 0) {
				ProgressManager.instance.data.shopUnlocks++;
			}

			ProgressManager.instance.data.martinAmmoStock+=2;

			ProgressManager.instance.data.healItemStock+=3;

			ProgressManager.instance.data.luisAmmoStock+=2;

			ProgressManager.instance.data.bobAmmoStock+=2;

			ProgressManager.instance.data.hanzAmmoStock+=1;

			// CR_Running stays true so no attack or turning starts after death.
			CR_Running = true;

			cutsceneManager.EndingCutscene ();

			GameObject.FindWithTag("MusicPlayer").GetComponent<MusicPlayer>().FadeOutMusic();

			if (AchievementManager.instance != null) {
				AchievementManager.instance.BeatFlora ();

			}



		foreach (GameObject spike in magicSpikes) {
			spike.SetActive(false);
			}



		} else {
			
			// Re-fires Die only when the animator is neither in a "Die" state nor transitioning.
			if (enemyHealth <= 0 && enemyIsDead) {
				if (!anim.GetCurrentAnimatorStateInfo (0).IsTag ("Die") && !anim.IsInTransition (0)) {
					anim.SetTrigger ("Die");
				}
			}

		}

	}

    /// <summary>
    /// Casts 5 m down from 1 m above the boss. On a "SlopeGround" collider it snaps to the hit
    /// point plus 0.2925; on any other hit it snaps to the fixed height -4.211. With no hit, the
    /// height is left alone.
    /// </summary>
    void SlopeGroundCheck() {
        Vector3 rayOrigin = new Vector3(transform.position.x, transform.position.y + 1f, transform.position.z);

        if ( Physics.Raycast (rayOrigin, Vector3.down, out currentGround, 5f)) {

			if (currentGround.collider.name == "SlopeGround") {

				pos = currentGround.point;

				transform.transform.position = new Vector3 (transform.position.x, pos.y + 0.2925f, transform.position.z);

			} else {

				transform.transform.position = new Vector3 (transform.position.x, -4.211f, transform.position.z);

			}

        }
    }

	/// <summary>
	/// Each person close by adds time, so with both the player and a live Elise within 1.1, the 15
	/// s limit is reached in 7.5 s.
	/// </summary>
	void CloseRangeTimer() {
		
		float eliseDistance = Vector3.Distance (elise.position, transform.position);

		float alisaDistance = Vector3.Distance (player.position, transform.position);

		if (eliseDistance < 1.1f) {
			
			if (!eliseAI.dead && elise.gameObject.activeSelf) {

				closeRangeTimer += 1 * Time.deltaTime;

			}

		}

		if (alisaDistance < 1.1f) {

			closeRangeTimer += 1 * Time.deltaTime;

		}



		if (closeRangeTimer > 15) {

			closeRangeTimer = 0f;

			aggression = true;

			aggresionTimer = 0f;

		}



		// Entering at 1.1 and leaving at 1.2 gives hysteresis: between those distances longRange
		// keeps its old value.
		if (alisaDistance > 1.2f) {

			longRange = true;

		} else {

			if (eliseDistance > 1.2f && (!eliseAI.dead && elise.gameObject.activeSelf)) {

				longRange = true;

			} else {

				if (alisaDistance < 1.1f) {

					if (eliseAI.dead || !elise.gameObject.activeSelf) {

						longRange = false;

					}

				}

				if (alisaDistance < 1.1f && eliseDistance < 1.1f) {

					if (!eliseAI.dead && elise.gameObject.activeSelf) {


						longRange = false;

					}
				}

			}

		}

	}



	void Aggression() {

		if (aggression) {

			aggresionTimer += 1 * Time.deltaTime;

			if (aggresionTimer > 7.5) {

				aggresionTimer = 0f;

				aggression = false;

				aggressionBuildup = 0f;

			}

			// Running starts only between attacks, yet it keeps going once set until aggression
			// ends.
			if (!run && !CR_Running) {

				run = true;

			}


		}

		if (!aggression) {
			if (run) {

				run = false;

			}
		}



		// Only damage taken at range builds this, so a player who keeps hitting from afar forces
		// the boss to rush in.
		if (!aggression && longRange && aggressionBuildup > 30f) {
			
				aggression = true;

				aggressionBuildup = 0f;

				aggresionTimer = 0f;

		}

	}

	void Agro() {

		if (agro >= 5) {

			attackTarget = elise;

			agro = 6f;

		}

		if (agro <= -10f) {

			attackTarget = player;

			agro = -11f;

		}



		// A dead Elise forces agro to -10; the next Agro call then returns the target to the
		// player.
		if (eliseAI.dead) {

			if (agro != -10f) {

				agro = -10f;

			}

		}

	}



	/// <summary>
	/// With lastHealth 1050 and a trigger of 200, the flinch fires once health drops below 850. It
	/// stops every coroutine and keeps CR_Running and attacking set until the Flinch handling in
	/// Update ends it.
	/// </summary>
	void DamageBuildUp() {

		if (lastHealth - enemyHealth > flinchTrigger) {

			flinchTrigger = Random.Range (150, 250);

			lastHealth = enemyHealth;

			StopAllCoroutines ();

			CR_Running = true;

			attacking = true;

			anim.SetTrigger ("Flinch");

			anim.ResetTrigger ("Attack01");
			anim.ResetTrigger ("Attack02");
			anim.ResetTrigger ("Attack03");

			anim.ResetTrigger ("Magic01");
			anim.ResetTrigger ("Magic02");

			transform.Translate (Vector3.forward * 0f);

			rb.velocity = Vector3.zero;

			aggression = true;

			aggresionTimer = 0f;

			block = false;

			run = false;



			// Picks one of four pain lines, since the int range gives 0 to 3.
			int voice = Random.Range (0, 4);


			if (voice == 0) {

				audioSource.PlayOneShot (pain01);

			}
			if (voice == 1) {

				audioSource.PlayOneShot (pain02);

			}
			if (voice == 2) {

				audioSource.PlayOneShot (pain03);

			}
			if (voice == 3) {

				audioSource.PlayOneShot (pain04);

			}


		}

	}

	void TauntBuildUp() {

		// Compares against the player health recorded at the last taunt, so damage dealt over many
		// hits adds up.
		if (playerLastHealth - ProgressManager.instance.data.PlayerHealth > tauntTrigger) {

			playerLastHealth = ProgressManager.instance.data.PlayerHealth;

			tauntTrigger = Random.Range (25, 50);

			anim.SetTrigger ("Taunt");

			print ("Taunt");

		}

		// On the first frame in Taunt, it stops attacks and movement just as a flinch does.
		if (anim.GetCurrentAnimatorStateInfo(0).IsName("Taunt") && !taunting) {

			StopAllCoroutines ();

			CR_Running = true;

			attacking = true;

			anim.ResetTrigger ("Attack01");
			anim.ResetTrigger ("Attack02");
			anim.ResetTrigger ("Attack03");

			anim.ResetTrigger ("Magic01");
			anim.ResetTrigger ("Magic02");

			transform.Translate (Vector3.forward * 0f);

			rb.velocity = Vector3.zero;

			taunting = true;

		}

	}



    /// <summary>
    /// While the player aims within 30° of the boss, the timer builds to 1.75 s and the boss
    /// blocks. When the player is not aiming, the timer drains to 0 and the boss stops blocking.
    /// Aiming elsewhere leaves the timer unchanged. Aggression cancels any block at once.
    /// </summary>
    void Blocking() {

		if (!aggression) {

			if (alisaWeapon.isAiming) {

				if (Vector3.Angle (player.transform.forward, transform.position - player.transform.position) < 30) {

					blockingTimer += 1 * Time.deltaTime;

					if (blockingTimer >= 1.75f) {

						block = true;

						blockingTimer = 1.75f;

					}

				}

			} else {

				blockingTimer -= 1 * Time.deltaTime;

				if (blockingTimer <= 0) {

					block = false;
				
					blockingTimer = 0;

				}

			}
		} else {
			if (block) {
				
				block = false;

				blockingTimer = 0;

			}
		}



		if (block) {

			// Drops the block when within 1.2 of attackTarget, so the boss can go on to melee.
			float eliseDist = Vector3.Distance (attackTarget.position, transform.position);
					
			if (eliseDist < 1.2f) {

				blockingTimer = 0;

				block = false;

			}

		}



		if (blockHitWait) {

			blockWaitHitTimer += 1 * Time.deltaTime;

			if (blockWaitHitTimer > 1) {

				blockWaitHitTimer = 0f;

				blockHitWait = false;

			}

		}

    }



    public void SpawnSword() {

		sword.SetActive (true);

		swordSparks01.Emit (16);

		bossExtraAudio.PlayOneShot (pullSword, 2.5f);

	}

	public void SummonOn() {

		summonParticles01.Play ();

		bossExtraAudio.PlayOneShot (summonSound, 2f);

	}

	public void SummonCircles01() {
		summonParticles02.Play ();

	}

	public void SummonOff() {

		summonParticles01.Stop ();

		summonParticles02.Stop ();

	}


	/// <summary>
	/// Hides the held sword and shield and shows the fallen copies in their place.
	/// </summary>
	public void WeaponsFall() {

		sword.SetActive(false);

		shield.SetActive(false);

		shieldFall.SetActive(true);

		swordFall.SetActive(true);

	}

	public void FootStep() {

		bossExtraAudio.pitch = Random.Range (0.9f, 1.1f);

		bossExtraAudio.PlayOneShot (footstepSound);
		
	}

	/// <summary>
	/// Only damage while longRange feeds the buildup: with healthPrevious 900 and health 880 it
	/// adds 20, so a second such hit passes 30. healthPrevious is always updated so each hit counts
	/// only its own damage.
	/// </summary>
	public override void GotHit () {

		if (enemyHealth > 0f) {

			audioSource.pitch = 1f;

			bossExtraAudio.PlayOneShot (bodyHit);
			audioSource.PlayOneShot(hitSound);

			if (longRange) {
				aggressionBuildup += healthPrevious - enemyHealth;
			}

			healthPrevious = enemyHealth;

			// Any hit that lands breaks the block and its post-hit pause.
			if (block) {

				block = false;

				blockingTimer = 0;

 				blockHitWait = false;

				blockWaitHitTimer = 0f;

			}

			knockEffect.KnockBack();

			HitEffect ();

		}

	}

	/// <summary>
	/// Stopping coroutines here also cancels a pending AttackEnding, so MeleeHitStagger alone
	/// decides when CR_Running clears. Melee damage updates healthPrevious without adding to the
	/// buildup.
	/// </summary>
	public override void GotMeleeHit () {

		StopAllCoroutines ();

		if (enemyHealth > 0f) {

			StopAllCoroutines ();

			StartCoroutine (MeleeHitStagger ());

			healthPrevious = enemyHealth;

			knockEffect.KnockBack();

			HitEffect ();

			if (block) {

				block = false;

				blockingTimer = 0;

				blockHitWait = false;

				blockWaitHitTimer = 0f;

			}

		}

		if (!awake) {
			awake = true;
		}

	}

	/// <summary>
	/// Any pending attack is dropped and ShortThink starts a short pause of 0.05 to 0.5 s.
	/// </summary>
	public override void BlockReflect () {

		StopAllCoroutines ();

		if (enemyHealth > 0f) {


			StopAllCoroutines ();

			ShortThinkStart ();



		}

		if (!awake) {
			awake = true;
		}

	}

	/// <summary>
	/// Sets blockHitWait, which keeps FixedUpdate from walking for about 1 s.
	/// </summary>
	public override void BlockHit () {


		bossExtraAudio.PlayOneShot (blockHitSound);

		anim.SetTrigger ("BlockHit");

		audioSource.PlayOneShot(blockImpactSound);

		blockWaitHitTimer = 0f;

		blockHitWait = true;

	}



	public void ShortThinkStart () {

		StartCoroutine (ShortThink());

	}





    /// <summary>
    /// Skipped during "Reflect" states, so a reflected swing gets no hitbox, voice or sound.
    /// </summary>
    public void RightWeaponOn() {


		if (!anim.GetCurrentAnimatorStateInfo (0).IsTag ("Reflect")) {

			rightWeapon.SetActive (true);

			QuickRotOn ();

			AttackVoice ();

			bossExtraAudio.pitch = Random.Range (0.9f, 1.1f);

			bossExtraAudio.PlayOneShot (swingSound);
			
		}



    }

    public void HeavyWeaponOn() {

		mainWeapon.SetActive (true);

		QuickRotOn ();
		
		AttackVoice ();

		bossExtraAudio.pitch = Random.Range (0.9f, 1.1f);

		bossExtraAudio.PlayOneShot (swingSound);
    }

    /// <summary>
    /// Disables both hitboxes, schedules the end of the attack 0.8 s later and returns to normal
    /// turning.
    /// </summary>
    public void WeaponsOff() {

        rightWeapon.SetActive(false);

        mainWeapon.SetActive(false);

		StartCoroutine (AttackEnding ());

		QuickRotOff ();
    }

	public void AttackEnd() {

		StartCoroutine (AttackEnding ());

	}

	IEnumerator AttackEnding() {

		yield return new WaitForSeconds (0.8f);

		CR_Running = false;

		attacking = false;

	}



	/// <summary>
	/// Each attack coroutine marks the boss busy, stops its body and sets its trigger after 0.02 s.
	/// </summary>
	public IEnumerator Attack01 () {
		
		CR_Running = true;

		rb.velocity = transform.forward * 0;

		yield return new WaitForSeconds (0.02f);

		anim.SetTrigger ("Attack01");

	}

	public IEnumerator Attack02 () {
		
		CR_Running = true;

		rb.velocity = transform.forward * 0;

		yield return new WaitForSeconds (0.02f);

		anim.SetTrigger ("Attack02");

	}

	public IEnumerator Attack03 () {
		
		CR_Running = true;

		rb.velocity = transform.forward * 0;

		yield return new WaitForSeconds (0.02f);

		anim.SetTrigger ("Attack03");

	}



	/// <summary>
	/// If a flinch or hit stops this within its 0.2 s wait, neither the trigger nor magicUsed is
	/// set, so the cooldown does not start.
	/// </summary>
	public IEnumerator Magic01 () {
		
		CR_Running = true;

		rb.velocity = transform.forward * 0;

		yield return new WaitForSeconds (0.2f);

		anim.SetTrigger ("Magic01");



		int voice = Random.Range (0, 2);



		if (voice == 0) {

			audioSource.PlayOneShot (magic01);

		} else if (voice == 1) {

			audioSource.PlayOneShot (magic02);

		}



		magicUsed = true;

	}

	/// <summary>
	/// Casting this spends the current aggression phase and its buildup.
	/// </summary>
	public IEnumerator Magic02 () {
	
		CR_Running = true;

		rb.velocity = transform.forward * 0;

		yield return new WaitForSeconds (0.02f);

		anim.SetTrigger ("Magic02");

		audioSource.PlayOneShot (chargeAttack);

		magicUsed = true;

		aggression = false;

		aggresionTimer = 0f;

		aggressionBuildup = 0f;

	}


	public IEnumerator ShortThink() {

		CR_Running = true;

		rb.velocity = transform.forward * 0;

		shortThinkTimer = Random.Range (0.05f, 0.5f);

		yield return new WaitForSeconds (shortThinkTimer);

		CR_Running = false;

	}

	/// <summary>
	/// Busy from 0.05 s to 0.85 s after the hit, then ShortThink adds a further 0.05 to 0.5 s.
	/// </summary>
	public IEnumerator MeleeHitStagger() {

		audioSource.pitch = 1f;

		bossExtraAudio.pitch = Random.Range (0.9f, 1.1f);

		bossExtraAudio.PlayOneShot (bodyHit);
		audioSource.PlayOneShot (hitSound);



		yield return new WaitForSeconds (0.05f);

		CR_Running = true;

		yield return new WaitForSeconds (0.3f);

		yield return new WaitForSeconds (0.5f);

		CR_Running = false;

		ShortThinkStart ();

	}

	public void SwingSound () {

		audioSource.PlayOneShot (swingSound);

	}



	/// <summary>
	/// After 1 s, it spawns twenty toothWheel copies at the boss's pose 0.125 s apart, the last at
	/// 3.375 s.
	/// </summary>
	public IEnumerator SpawnToothWheels() {

		yield return new WaitForSeconds(1f);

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

		yield return new WaitForSeconds(0.125f);

		Instantiate(toothWheel, transform.position, transform.rotation);

	}







	/// <summary>
	/// Bar height is floor(health / max × 590) at width 16: 425 of 850 gives 295.
	/// </summary>
	void HealthMeter() {

		if (!lifeBarObject.activeSelf && ProgressManager.instance.data.PlayerHealth>0 && !enemyIsDead) {
			lifeBarObject.SetActive (true);
		}

		if (ProgressManager.instance.data.PlayerHealth<=0 || enemyIsDead) {
			lifeBarObject.SetActive (false);
		}

		// Reassigned every frame so the world-space canvas follows whichever camera is current.
		lifeBarCanvas.worldCamera = Camera.main;

		lifeMeter.rectTransform.sizeDelta = new Vector2(16, Mathf.Floor((enemyHealth / maxHealth) * 590));

	}

	IEnumerator StuckEnd() {

		yield return new WaitForSeconds(1f);

		CR_Running = false;

		attacking = false;

		taunting = false;

	}

	/// <summary>
	/// Clears the busy flags at once so the AI can pick a new action on the next step.
	/// </summary>
	public void FixStuck() {
		if (CR_Running) {
			CR_Running = false;
		}
		if (attacking) {
			attacking = false;
		}
	}

	/// <summary>
	/// Flags every spike for Magic01 but positions and fires only the first, 1.3 m ahead at height
	/// -6.3.
	/// </summary>
	public void StartMagic01 () {

		foreach (GameObject spike in magicSpikes) {
			
			spike.GetComponent<MagicSpikes>().magic01Active = true;

		}

		Ray k = new Ray (transform.position, transform.forward);

		magic01FirstPos = k.GetPoint (1.3f);

		magic01FirstPos.y = -6.3f;

		magicSpikes [0].transform.position = magic01FirstPos;

		magicSpikes[0].GetComponent<MagicSpikes>().ActivateMagic01();
	
	}

	public void StartMagic02 () {

		foreach (GameObject spike in magicSpikes) {
			

			spike.GetComponent<MagicSpikes>().ActivateMagic02();

		}

	}

	public void QuickRotOn() {

		quickRot = true;

	}

	public void QuickRotOff() {

		quickRot = false;

	}



	//ELISEHITS
	public void EliseGotHit () {

		// From 0, a single hit reaches 8, past the 5 threshold, so the next Agro call targets
		// Elise.
		agro += 8f;

	}

	public void EliseGotMeleeHit () {

		agro += 10f;

	}



	public void SpawnToothwheels() {
		
		StartCoroutine (SpawnToothWheels ());

	}


	public void AttackVoice () {

		// Stays silent while the cutscene plays a voice line, so the two never overlap.
		if (!cutsceneManager.voiceIsPlaying) {
			int voice = Random.Range (0, 3);


			if (voice == 0) {

				audioSource.PlayOneShot (attack01);

			}
			if (voice == 1) {

				audioSource.PlayOneShot (attack02);

			}
			if (voice == 2) {

				audioSource.PlayOneShot (attack03);

			}
		}
	}

	public void Laugh() {
		int voice = Random.Range (0, 2);


		if (voice == 0) {

			audioSource.PlayOneShot (laugh01);

		} else if (voice == 1) {

			audioSource.PlayOneShot (laugh02);

		}
	}

	public void StandUp () {

		bossExtraAudio.PlayOneShot (standUpSound);

	}

}
