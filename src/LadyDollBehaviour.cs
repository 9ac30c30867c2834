/*
 * Doll enemy AI built on EnemyController. FixedUpdate wakes the doll near the player, turns it and
 * walks it toward its target. When the doll is idle, close and facing the player within 20°, it
 * starts one of three delayed attacks. It also handles death. CR_Running is the shared lock: while
 * it is true, the doll neither moves nor starts an attack. The attack coroutines leave it set
 * until an animation event on DollAnimationEventHandler calls ShortThinkStart. Hits stop every
 * coroutine, then stagger, knock back and reroll the attack.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;

public class LadyDollBehaviour : EnemyController {

	public DollVoice enemyVoice;
	public bool startInCutscene;
	public bool lessToothwheels;

	KnockEffect knockEffect;

	// Use this for initialization
	void Start () {
		Init ();
		enemyWalkSpeed = 0.75f;
		attackDistance = 0.318f;
		attackType = Random.Range (0, 3);
		detectDistance = detectionAttribute + 1.5f;
		if (!lessToothwheels) {
			enemyHealth = 80f;
		} else {
			enemyHealth = 70f;
		}
		// New Game Plus adds a fifth of base health per level, rounded up; with level 2, 80 +
		// ceil(80 × 2 / 5) = 112, and 70 becomes 98.
		enemyHealth += Mathf.Ceil(enemyHealth * ProgressManager.instance.data.newGamePlus / 5f);
		enemyVoice = GetComponent<DollVoice> ();
		knockEffect = GetComponent<KnockEffect> ();
	}
	
	// Update is called once per frame
	void Update () {
		if (!pauzed) {
			MeleeHitTimer ();
		}
		// The doll falls asleep when its target is more than 150 units away; it wakes again only
		// through the detect check or a hit.
		if (awake && Vector3.Distance (target.position, transform.position) > 150) {
			awake = false;
		}
	}

	void FixedUpdate () {

		if (startInCutscene) {
			return;
		}
		// A missing or destroyed target resets the doll to sleep, aimed at the player, with its
		// voice off.
		if (!target) {
			awake = false;
			target = player;
			enemyVoice.active = false;
		}
		GeneralAI ();

		// CR_Running is driving the animations.

		if (!CR_Running) {
			// The doll wakes on its own only when aiming at the player within detectDistance,
			// which is detectionAttribute + 1.5.
			if (Vector3.Distance (target.position, transform.position) < detectDistance && target == player && awake == false) {
				awake = true;
			}
			if (awake && !enemyIsDead && !trapActive) {
				if (!anim.GetCurrentAnimatorStateInfo (0).IsTag ("Reflect")) {
					// A target from the pathfinding component overrides the player while the doll
					// is awake.
					if (pathFinding.target != null) {
						target = pathFinding.target;
					}
					enemyVoice.active = true;
					Vector3 targetDir = target.position - transform.position;
					targetDir.y = 0;
					if (!pauzed) {
						// A factor of deltaTime turns the doll a fraction of the remaining angle
						// each step; a factor of 0 while paused keeps its heading.
						transform.rotation = Quaternion.Slerp (transform.rotation, Quaternion.LookRotation (targetDir), 1f * Time.deltaTime);
					} else {
						transform.rotation = Quaternion.Slerp (transform.rotation, Quaternion.LookRotation (targetDir), 0f * Time.deltaTime);
					}
					// When chasing the player, the doll stops 0.6 units short; for any other
					// target it walks until the flat offset is exactly zero.
					if (target == player.transform) {
						if (targetDir.magnitude > 0.6 && !CR_Running && !pauzed) {
							transform.Translate (Vector3.forward * enemyWalkSpeed * Time.deltaTime);
							// Velocity is zeroed every step, so all movement comes from Translate
							// and not from physics pushes.
							rb.velocity = Vector3.zero;
							anim.SetBool ("isWalking", true);
						} else {
							transform.Translate (Vector3.forward * 0 * Time.deltaTime);
							rb.velocity = Vector3.zero;
							anim.SetBool ("isWalking", false);
						}
						if (targetDir.magnitude < 0.6) {
							transform.Translate (Vector3.forward * 0 * Time.deltaTime);
							rb.velocity = Vector3.zero;
							anim.SetBool ("isWalking", false);
						}
					} else {

						if (targetDir.magnitude > 0f && !CR_Running && !pauzed) {
							transform.Translate (Vector3.forward * enemyWalkSpeed * Time.deltaTime);
							rb.velocity = Vector3.zero;
							anim.SetBool ("isWalking", true);
						} else {
							transform.Translate (Vector3.forward * 0 * Time.deltaTime);
							rb.velocity = Vector3.zero;
							anim.SetBool ("isWalking", false);
						}
						if (targetDir.magnitude == 0f) {
							transform.Translate (Vector3.forward * 0 * Time.deltaTime);
							rb.velocity = Vector3.zero;
							anim.SetBool ("isWalking", false);
						}
					}
				} else {
					transform.Translate (Vector3.forward * 0 * Time.deltaTime);
					rb.velocity = Vector3.zero;
					anim.SetBool ("isWalking", false);
				}
			} else {
				transform.Translate (Vector3.forward * 0 * Time.deltaTime);
				rb.velocity = Vector3.zero;
				anim.SetBool ("isWalking", false);
			}
		} else {
			transform.Translate (Vector3.forward * 0 * Time.deltaTime);
			rb.velocity = Vector3.zero;
			anim.SetBool ("isWalking", false);
		}

		// The attack needs a facing angle under 20°, an "Idle"-tagged state and player distance
		// under attackDistance + 0.75 = 1.068.
		lookangle = Vector3.Angle (transform.forward, playerGroundPoint.position - transform.position);

		//ATTACK1 	
		if (lookangle < 20) {
			if (anim.GetCurrentAnimatorStateInfo (0).IsTag ("Idle") && Vector3.Distance (player.position, transform.position) < attackDistance + 0.75f) {
				// Clears any queued Reflect trigger so it cannot cut into the attack that is about
				// to start.
				anim.ResetTrigger ("Reflect");
				playerLookDirection = player.eulerAngles.y;
				if (CR_Running == false) {
					anim.SetBool ("isWalking", false);
					if (attackType == 0) {
						StartCoroutine (Attack01Think ());
					} 	
					if (attackType == 1) {
						StartCoroutine (Attack02Think ());
					}
					if (attackType == 2) {
						StartCoroutine (Attack03Think ());
					}
				}
			}
		}


		playerLookDirectionReturnValue = playerFacingDirection.transform.localEulerAngles.y;
		hitDirection = playerDetector.GetComponent<GetPlayerDirection> ().theDirection;
		anim.SetFloat ("HitDirection", hitDirection);

		if (enemyHealth <= 0 && !enemyIsDead) {
			StopAllCoroutines ();
			anim.SetBool ("Attack01", false);
			anim.SetBool ("Attack02", false);
			anim.SetBool ("Attack03", false);
			CR_Running = true;
			// Hits from behind ([0, 90), (270, 360] or negative) play DieBack, and (90, 270) plays
			// DieFront. At exactly 90 or 270, neither branch runs and the check repeats next step
			// with the current hitDirection.
			if (hitDirection < 90 && hitDirection >= 0 || hitDirection > 270 && hitDirection <= 360 || hitDirection < 0) {
				anim.SetBool ("DieBack", true);
				GetComponent<Collider> ().enabled = false;
				GetComponent<BoxCollider> ().enabled = false;
				enemyIsDead = true;
				rb.velocity = transform.forward * 0;
				StartCoroutine (SpawnToothWheels ());
				enemyVoice.DeathVoice ();
				HitEffect ();
				if (!lessToothwheels) {
					// Only the full-loot variant counts toward the kill counter.
					ProgressManager.instance.GetComponent<KillCounter> ().Count ();
				}
			}
			if (hitDirection > 90 && hitDirection < 270) {
				anim.SetBool ("DieFront", true);
				GetComponent<Collider> ().enabled = false;
				GetComponent<BoxCollider> ().enabled = false;
				enemyIsDead = true;
				rb.velocity = transform.forward * 0;
				StartCoroutine (SpawnToothWheels ());
				enemyVoice.DeathVoice ();
				HitEffect ();
				if (!lessToothwheels) {
					ProgressManager.instance.GetComponent<KillCounter> ().Count ();
				}
			}
		}
	}

	//CALL CENTRAL
	public override void GotHit () {
		// Health is checked after the damage has already been applied, so a killing hit skips the
		// stagger and leaves death to FixedUpdate. Any hit wakes a sleeping doll.
		StopAllCoroutines ();
		if (enemyHealth > 0) {
			StopAllCoroutines ();
			StartCoroutine (HitStagger ());
			RandomizeAttack ();
			knockEffect.KnockBack ();
			HitEffect ();
		}
		if (awake == false) {
			awake = true;
		}
	}

	public override void GotMeleeHit () {
		StopAllCoroutines ();
		if (enemyHealth > 0) {
			RandomizeAttack ();
			StopAllCoroutines ();
			// Unlike GotHit, this stagger holds CR_Running for 0.8 s and then adds a short think
			// pause.
			StartCoroutine (MeleeHitStagger ());
			knockEffect.KnockBack ();
			HitEffect ();
		}
		if (awake == false) {
			awake = true;
		}
	}

	public void RandomizeAttack() {
		// Rerolls until the type differs from the last one. Three choices always leave at least
		// two valid, so the loop ends, on average after 1.5 draws.
		while (true) {
			attackType = Random.Range (0, 3);
			if (attackType != currentAttackType) {
				currentAttackType = attackType;
				break;
			}
		}
	}

	public override void BlockReflect () {
		// A blocked attack cancels the current plan and pauses for 0.05–0.5 s before the doll acts
		// again.
		StopAllCoroutines ();
		if (enemyHealth > 0) {
			StopAllCoroutines ();
			ShortThinkStart ();
		}
		if (awake == false) {
			awake = true;
		}
	}

	public void PlayHitSound() {
		audioSource.PlayOneShot (hitSound, 1);
	}

	//REFERENCES

	public void ShortThinkStart() {
		StartCoroutine (ShortThink ());
	}

	/// <summary>
	/// The lock is taken at once and never released here. After a 0.01–0.5 s delay the attack bool
	/// starts the animation, and AttackHit or ChangeAttackType later releases the lock through
	/// ShortThink.
	/// </summary>
	public IEnumerator Attack01Think() {
		CR_Running = true;
		rb.velocity = transform.forward * 0;
		shortThinkTimer = Random.Range (0.01f, 0.5f);
		yield return new WaitForSeconds (shortThinkTimer);
		anim.SetBool ("Attack01", true);
		enemyVoice.AttackVoice ();
	}

	public IEnumerator Attack02Think() {
		CR_Running = true;
		rb.velocity = transform.forward * 0;
		shortThinkTimer = Random.Range (0.01f, 0.5f);
		yield return new WaitForSeconds (shortThinkTimer);
		anim.SetBool ("Attack02", true);
		enemyVoice.AttackVoice ();
	}

	public IEnumerator Attack03Think() {
		CR_Running = true;
		rb.velocity = transform.forward * 0;
		shortThinkTimer = Random.Range (0.01f, 0.5f);
		yield return new WaitForSeconds (shortThinkTimer);
		anim.SetBool ("Attack03", true);
		enemyVoice.AttackVoice ();
	}

	public IEnumerator ShortThink() {
		CR_Running = true;
		rb.velocity = transform.forward * 0;
		shortThinkTimer = Random.Range (0.05f, 0.5f);
		yield return new WaitForSeconds (shortThinkTimer);
		CR_Running = false;
	}

	/// <summary>
	/// The weapons are disarmed and the hit and pain sounds play immediately. After 0.05 s the lock
	/// is taken for 0.1 s, with a small forward velocity scaled by the frame time at that moment.
	/// </summary>
	public IEnumerator HitStagger() {
		rightWeapon.SetActive (false);
		leftWeapon.SetActive (false);
		audioSource.pitch = 1f;
		PlayHitSound ();
		enemyVoice.PainVoice ();
		yield return new WaitForSeconds (0.05f);
		CR_Running = true;
		rb.velocity = transform.forward * 10f * Time.deltaTime;
		yield return new WaitForSeconds (0.1f);
		CR_Running = false;
	}

	public IEnumerator MeleeHitStagger() {
		rightWeapon.SetActive (false);
		leftWeapon.SetActive (false);
		audioSource.pitch = 1f;
		PlayHitSound ();
		enemyVoice.PainVoice ();
		yield return new WaitForSeconds (0.05f);
		CR_Running = true;
		yield return new WaitForSeconds (0.3f);
		yield return new WaitForSeconds (0.5f);
		print ("end of stagger");
		CR_Running = false;
		ShortThinkStart ();
	}

	/// <summary>
	/// After a 1.2 s delay, tooth wheels spawn 0.125 s apart: 2 for the reduced variant, 4 for the
	/// full one, or 5 when startWithAutoAim is off.
	/// </summary>
	public IEnumerator SpawnToothWheels() {
		yield return new WaitForSeconds (1.2f);
		Instantiate (toothWheel, transform.position, transform.rotation);
		yield return new WaitForSeconds (0.125f);
		Instantiate (toothWheel, transform.position, transform.rotation);
		if (!lessToothwheels) {
			yield return new WaitForSeconds (0.125f);
			Instantiate (toothWheel, transform.position, transform.rotation);
			yield return new WaitForSeconds (0.125f);
			Instantiate (toothWheel, transform.position, transform.rotation);
			if (!ProgressManager.instance.data.startWithAutoAim) {
				yield return new WaitForSeconds (0.125f);
				Instantiate (toothWheel, transform.position, transform.rotation);
			}
		}
	}


}
