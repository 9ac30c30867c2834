/*
 * Drives an allied fighter in a boss fight, switching between a long-range gun mode and a
 * close-range mode. Update runs the timers, keeps the animator flags in step, picks the current
 * target and starts an attack when a forward ray hits that enemy. FixedUpdate handles the first
 * fall and landing, turning, keeping distance from the enemy, one trip to a safe point to heal,
 * and knockback or slide movement. The public no-argument methods are called from outside this
 * class, and they set flags such as wait, cantMove and moveBackwards that the two update loops
 * read on later frames. gardenBoss chooses between two fights, which differ in the boss lookup,
 * the health values, the damage and how the target is chosen.
 */
using UnityEngine;
using System.Collections;

public class EliseCombat : MonoBehaviour {

	public float health = 100;
	/// <summary>
	/// One heal is possible, because the heal branch needs medkits &gt; 0 and finishing the heal
	/// animation sets this to 0.
	/// </summary>
	private int medkits = 1;
	/// <summary>
	/// Ray lengths that Update copies into attackDistance: 10 in gun mode and 0.8 in close mode.
	/// </summary>
	private float shootDistance = 10f;
	private float closeRangeDistance = 0.8f;
	private float weaponStrength = 10;
	/// <summary>
	/// In garden mode this is reset to 100 every frame, so an enemy 100 or more units away is never
	/// chosen as the nearest.
	/// </summary>
	private float distToTarget = 100;
	
	/// <summary>
	/// Stays false, and the character keeps falling, until the ground ray hits one of the two named
	/// floors.
	/// </summary>
	private bool landed;
	
	private Rigidbody rb;
	private RaycastHit hit;
	public GameObject shadow;
	private Animator anim;
	
	private bool weaponSwitch;
	public bool cantMove;
	public bool needToHeal;
	public bool heal;
	public ParticleSystem healParticles;
	public Transform healParticleBase;
	private AlisaAttributes attributes;
		
	public bool awake;
	private Transform boss;
	private PauzeGame pauze;
	
	/// <summary>
	/// Counts time up to weaponSwitchTimerMax, and weaponSwitch is toggled each time the count
	/// passes that limit.
	/// </summary>
	private float weaponSwitchTimer;
	private float weaponSwitchTimerMax;
	
	/// <summary>
	/// While wait is set, waitTimer counts up to 1.2 s, and then wait, cantMove and attacking are
	/// all cleared together.
	/// </summary>
	public bool wait;
	public float waitTimer;
	
	public Transform rayPoint;
	
	private float attackDistance;
	public bool attacking;
	
	public bool moveBackwards;
	public bool dead;
	
	public Transform leg;
	public bool brokenLeg;
	
	public GameObject weapon;
	
	public bool aiming;
	
	public Transform movePoint01;
	public Transform movePoint02;
	public Transform pointToMoveTo;
	public bool moveAway;
	
	public Transform target;
	
	public ParticleSystem shellDrop;
	public ParticleSystem muzzleLeft;
	public ParticleSystem muzzleRight;
	
	public Transform shellCastLeft;
	public Transform shellCastRight;
	
	/// <summary>
	/// Alternates 0/1 so that successive shots flash the left and right muzzles in turn.
	/// </summary>
	private int shotSpot;
	
	private float bossDist;
	private float safeSpotDist;
	
	public bool animPlaying;
	
	public SkinnedMeshRenderer graphics;
	public Material[] material;
	
	public GameObject toothWheel;
	
	private bool slideForward;
	
	public bool end;
	
	public bool gardenBoss;
	
	public Transform[] enemies;
	private Transform enemyTarget;
	
	private RaycastHit currentGround;
	Vector3 pos;
	
	AudioSource audioSource;
	
	//Sounds
	public AudioClip dieVoice;
	public AudioClip painVoice01;
	public AudioClip painVoice02;
	public AudioClip attack01Sound;
	public AudioClip attack02Sound;
	public AudioClip gunshotSound;
	public AudioClip reloadSound;
	public AudioClip switchWeaponSound;
	public AudioClip healSound;
	public AudioClip hitGround;
	public AudioClip footStepSound;
	public AudioClip landing;
	
	// Use this for initialization
	void Start () {
		anim = GetComponent<Animator> ();
		
		rb = GetComponent<Rigidbody>();
		
		attributes = GameObject.FindWithTag("Player").GetComponent<AlisaAttributes>();
		
		if (!gardenBoss) {
			boss = GameObject.FindWithTag("Enemy").transform;
		} else {
			// Garden mode looks the boss up by its scene path instead of the Enemy tag.
			boss = GameObject.Find ("/KnightFlora").transform;
		}
		
		pauze = GameObject.FindWithTag("PersistenceManager").GetComponent<PauzeGame>();
		
		audioSource = GetComponent<AudioSource>();
		
		// Whole-number bounds give a whole number of seconds from 5 to 19.
		weaponSwitchTimerMax = Random.Range(5, 20);
		
		if (!gardenBoss) {
			health = 100;
		} else {
			health = 140;
		}
		
		if (gardenBoss) {
			enemyTarget = boss;
			target = enemyTarget;
			// Garden mode hits harder: 13 per shot instead of 10.
			weaponStrength = 13;
		} else {
			enemyTarget = boss;
			target = enemyTarget;
		}
		
		pointToMoveTo = movePoint01;
	}
	
	// Update is called once per frame
	void Update () {
		// end latches once the boss's health reaches 0 (set just below), and after that Update
		// does nothing more.
		if (end) {
			return;
		}
		
		if (boss.GetComponent<EnemyController>().enemyHealth <= 0) {
			healParticles.Stop();
			heal = false;
			
			aiming = false;
			
			end = true;
		}
		
		if (ProgressManager.instance.data.PlayerHealth <= 0) {
			return;
		}
		
		if (pauze.pauzed) {
			anim.speed = 0f;
		} else {
			anim.speed = 1f ;
		}
		
		// The timers only advance while the character is awake, alive, unpaused and not healing.
		// The mode timer also stops while needToHeal is set, so no toggle happens on the way to
		// the safe point.
		if (awake && health > 0 && !pauze.pauzed && !heal) {

			if (!needToHeal) {
				weaponSwitchTimer += Time.deltaTime;
				
				if (weaponSwitchTimer > weaponSwitchTimerMax) {
					weaponSwitchTimer = 0;
					weaponSwitchTimerMax = Random.Range (5, 20);

					weaponSwitch = !weaponSwitch;
				}
			}
			
			if (wait) {
				waitTimer += Time.deltaTime;
				
				if (waitTimer > 1.2f) {
					waitTimer = 0;
					wait = false;
					cantMove = false;
					
					attacking = false;
				}
			}
		
		}
		
		// Keeps the animator bool and the ray length in step with the mode every frame, so a
		// toggle takes effect on the next attack check.
		if (weaponSwitch) {
			if (!anim.GetBool("WeaponSwitch")) {
				anim.SetBool("WeaponSwitch", true);
			}
			
			if (attackDistance != closeRangeDistance) {
				attackDistance = closeRangeDistance;
			}
		} else if (!weaponSwitch) {
			if (anim.GetBool("WeaponSwitch")) {
				anim.SetBool("WeaponSwitch", false);
			}
			
			if (attackDistance != shootDistance) {
				attackDistance = shootDistance;
			}
		}
		
		if (aiming) {
			anim.SetBool("Aiming", true);
		} else if (!aiming) {
			anim.SetBool("Aiming", false);
		}
		
		// The dead flag makes this run only once. The collider is switched off, and the two
		// coroutines play the dissolve and spawn the pieces.
		if (health <= 0 && !dead) {
			moveBackwards = false;
			
			anim.SetTrigger("Die");
			dead = true;
			
			audioSource.PlayOneShot(dieVoice);
			
			GetComponent<CapsuleCollider>().enabled = false;
			
			StartCoroutine(DieMaterialChange());
			StartCoroutine(SpawnToothWheels());
			
			ProgressManager.instance.data.eliseQuest = 3;
		}
		
		if (!gardenBoss) {
			// The safe point depends on which side of z = 23 the boss is on. For example, a boss
			// at z 20 selects movePoint02. At exactly 23 neither branch runs, so the previous
			// choice is kept.
			if (boss.transform.position.z < 23 && pointToMoveTo != movePoint02) {
				pointToMoveTo = movePoint02;
			} else if (boss.transform.position.z > 23 && pointToMoveTo != movePoint01) {
				pointToMoveTo = movePoint01;
			}
			
			// moveAway, which FixedUpdate sets when the enemy is too close, aims the character at
			// the safe point, and otherwise at the boss. While healing, FixedUpdate owns target,
			// so these branches are skipped.
			if (moveAway && target != pointToMoveTo && !needToHeal) {
				target = pointToMoveTo;
			} else if (!moveAway && target != boss && !needToHeal) {
				target = boss;
			}
		} else {
			if (enemyTarget.transform.position.z < 4.8f && pointToMoveTo != movePoint02) {
				pointToMoveTo = movePoint02;
			} else if (enemyTarget.transform.position.z > 4.8f && pointToMoveTo != movePoint01) {
				pointToMoveTo = movePoint01;
			}
			
			if (moveAway && target != pointToMoveTo && !needToHeal) {
				target = pointToMoveTo;
			} else if (!moveAway && target != enemyTarget && !needToHeal) {
				target = enemyTarget;
			}
		}
		
		// The heal finishes once the Heal-tagged state is more than 85% played and not blending.
		// Health becomes 75 (100 in garden mode), the medkit is used up, and wait starts the 1.2 s
		// pause.
		if (anim.GetCurrentAnimatorStateInfo(0).IsTag ("Heal")) {
			if (anim.GetCurrentAnimatorStateInfo(0).normalizedTime > 0.85f && !anim.IsInTransition(0)) {
				heal = false;
				wait = true;
				
				if (!gardenBoss) {
					health = 75;
				} else {
					health = 100;
				}
				
				healParticles.Stop();
				
				medkits = 0;
				
				needToHeal = false;
			}
		}
		
		if (heal) {
			healParticleBase.Rotate (0, 200 * Time.deltaTime, 0, Space.World);
		}
		
		// Healing forces gun mode, so the spacing logic does not rush the character into melee
		// range.
		if (needToHeal && weaponSwitch) {
			weaponSwitch = false;
			anim.SetBool("WeaponSwitch", false);
		}
		
		// While an attack or weapon-swap state plays, animPlaying blocks new attacks here and
		// movement in FixedUpdate.
		if ((anim.GetCurrentAnimatorStateInfo(0).IsTag ("Attack") || anim.GetCurrentAnimatorStateInfo(0).IsTag ("WeaponSwap")) && !anim.IsInTransition(0)) {
			animPlaying = true;
		} else {
			animPlaying = false;
		}
		
		if (anim.GetCurrentAnimatorStateInfo(0).IsTag ("Aim") && !anim.IsInTransition(0)) {
			transform.Translate(Vector3.forward * 0f);
			anim.SetBool("Move", false);
		}
		
		// Picks the nearest living enemy. For example, living enemies at 6 and 3 units leave
		// enemyTarget on the one at 3.
		if (gardenBoss) {
			float dist = 100;
			distToTarget = 100;
			
			foreach (Transform enemy in enemies) {
				if (!enemy.GetComponent<EnemyController>().enemyIsDead) {
					dist = Vector3.Distance(enemy.transform.position, transform.position);
				}
				
				if (dist < distToTarget && !enemy.GetComponent<EnemyController>().enemyIsDead) {
					distToTarget = dist;
					enemyTarget = enemy;
				}
			}
		}
		
		SlopeGroundCheck();
		
		// The ray length follows the mode. An attack needs the ray to hit the boss or enemyTarget
		// while the character is idle. Gun mode also needs aiming, which FixedUpdate sets only at
		// 4–7 units. StopAllCoroutines cancels any coroutine still running on this component, and
		// cantMove then holds the character until wait clears it.
		if (Physics.Raycast(rayPoint.position, rayPoint.forward, out hit, attackDistance) && awake) {
		
			if ((!attacking && !dead && !needToHeal) && !animPlaying) {
				if (boss != null && hit.collider.gameObject == boss.gameObject || hit.collider.gameObject == enemyTarget.gameObject) {
					
					if (!cantMove && !wait) {
						if (!weaponSwitch && aiming) {
							attacking = true;
							
							anim.SetBool("Move", false);

							StopAllCoroutines();
							anim.SetTrigger("Attack");
							cantMove = true;
						} else if (weaponSwitch) {
							attacking = true;
							
							anim.SetBool("Move", false);
							
							StopAllCoroutines();
							anim.SetTrigger("Attack");
							cantMove = true;
						}
					}
				}
			}
		
		}
		
	}
	
	void FixedUpdate () {
		// Velocity is zeroed every step, so all movement comes from Translate and not from
		// physics.
		rb.velocity = Vector3.zero;
		
		if (end) {
			anim.SetBool("Move", false);
			transform.Translate(Vector3.forward * 0f);
			return;
		}
		
		if (ProgressManager.instance.data.PlayerHealth <= 0) {
			return;
		}
		
		// The character falls at 10 units/s until a 0.1-unit ray below it hits a named floor, and
		// is then snapped to that floor's fixed height.
		if (!landed) {
			transform.Translate (Vector3.down * 10 * Time.fixedDeltaTime);
			rb.useGravity = true;
			rb.mass = 160;
			
			if (Physics.Raycast (transform.position, Vector3.down, out hit, 0.1f)) {
				if (hit.collider.name == "ReverbTileFloor") {
					transform.position = new Vector3(transform.position.x, -11.243f, transform.position.z);
				
					landed = true;
					
					anim.SetTrigger("Land");
				} else if (hit.collider.name == "DirtGround") {
					transform.position = new Vector3(transform.position.x, -4.2f, transform.position.z);
				
					landed = true;
					
					anim.SetTrigger("Land");
				}
			}
		}
		
		if (awake && !dead) {
			// No turning or moving while a state tagged OnGround plays.
			if (!anim.GetCurrentAnimatorStateInfo(0).IsTag("OnGround")) {
				Vector3 targetGoal = target.position - transform.position;
				targetGoal.y = 0;
				if (!pauze.pauzed && !cantMove) {
					// Turns toward the target on the horizontal plane at a rate of 2.5. With a
					// factor of 0 the rotation is left unchanged.
					transform.rotation = Quaternion.Slerp(transform.rotation, Quaternion.LookRotation(targetGoal), 2.5f * Time.fixedDeltaTime);
				} else {
					transform.rotation = Quaternion.Slerp(transform.rotation, Quaternion.LookRotation(targetGoal), 0f * Time.fixedDeltaTime);
				}
			
				if (!gardenBoss) {
					bossDist = Vector3.Distance(boss.transform.position, transform.position);
				} else {
					bossDist = Vector3.Distance(enemyTarget.transform.position, transform.position);
				}
				
				safeSpotDist = Vector3.Distance(pointToMoveTo.position, transform.position);
				
				if (!cantMove && !pauze.pauzed && !animPlaying) {
					
					// Below 32 health with a medkit left, the character walks to the safe point at
					// 2.5 units/s until it is within 1 unit, then triggers the heal once. For
					// example, health 30 at 5 units away walks first and heals on arrival.
					if (health < 32 && medkits > 0) {
						needToHeal = true;
						
						aiming = false;
								
						if (target != pointToMoveTo) {
							target = pointToMoveTo;
						}
						
						if (safeSpotDist > 1 && !moveBackwards) {
							if (!heal) {
										
								transform.Translate (Vector3.forward * 2.5f * Time.fixedDeltaTime);
								
								anim.SetBool("Move", true);
							}
						} else {
							transform.Translate (Vector3.forward * 0f);
							anim.SetBool("Move", false);
							
							if (!heal) {
								heal = true;
								
								anim.SetTrigger("Heal");
								
								audioSource.PlayOneShot(healSound);
							}
						}
					}
					
					// Gun-mode spacing: farther than 7 units, approach the enemy. Closer than 4,
					// set moveAway so Update retargets to the safe point and walk there. Between 4
					// and 7, stop and aim. For example, 5 units away aims.
					if (!weaponSwitch && !needToHeal && !animPlaying) {
						if (bossDist > 7) {
							aiming = false;
							
							transform.Translate (Vector3.forward * 2.5f * Time.fixedDeltaTime);
							
							anim.SetBool("Move", true);
							
							if (moveAway) {
								moveAway = false;
							}
							
						} else if (bossDist < 4) {
							if (!moveAway) {
								moveAway = true;
							}
							
							aiming = false;
							
							transform.Translate (Vector3.forward * 2.5f * Time.fixedDeltaTime);
							
							anim.SetBool("Move", true);
						} else {
							aiming = true;
							
							transform.Translate (Vector3.forward * 0f);
							
							anim.SetBool("Move", false);
							
							if (moveAway) {
								moveAway = false;
							}
						}
					} else if (weaponSwitch && !needToHeal) {
						if (aiming) {
							aiming = false;
						}
						
						if (moveAway) {
								moveAway = false;
						}
						
						if (bossDist > 0.65f) {
							transform.Translate (Vector3.forward * 2.5f * Time.fixedDeltaTime);
							
							anim.SetBool("Move", true);
						} else {
							transform.Translate (Vector3.forward * 0f);
							
							anim.SetBool("Move", false);
						}
					}
					
				} else {
					transform.Translate (Vector3.forward * 0f);
					
					rb.velocity = Vector3.zero;
					
					anim.SetBool("Move", false);
				}
				
				// Aiming keeps the walk animation off even if a branch above turned it on.
				if (aiming && !cantMove && !pauze.pauzed) {
					transform.Translate(Vector3.forward * 0f);
					
					anim.SetBool("Move", false);
				}
			}
		}
		
		// Knockback: pushed back at 2.8 units/s until StopMoveBackwards clears the flag.
		if (moveBackwards && !pauze.pauzed) {
			transform.Translate(Vector3.back * 2.8f * Time.fixedDeltaTime);
		}
		
		if (animPlaying || dead) {
			if (!slideForward) {
				transform.Translate(Vector3.forward * 0);
				transform.Translate(Vector3.back * 0);
			}
		}
		
		// Slide at 1 unit/s between SlideForward and SlideForwardOff.
		if (slideForward && !pauze.pauzed) {
			transform.Translate(Vector3.forward * 1 * Time.fixedDeltaTime);
		}
	}
	
	/// <summary>
	/// Runs after animation, so the zero scale overrides the animator and the broken leg stays
	/// hidden every frame.
	/// </summary>
	void LateUpdate () {
		if (brokenLeg && leg != null) {
			leg.localScale = new Vector3(0, 0, 0);
		}
	}
	
	public void MoveBackwards () {
		moveBackwards = true;
		cantMove = true;
	}
	
	/// <summary>
	/// Leaves cantMove set. Movement resumes only after wait, for example from GetUp, runs its 1.2
	/// s.
	/// </summary>
	public void StopMoveBackwards () {
		moveBackwards = false;
		
		transform.Translate (Vector3.back * 0f);
		rb.velocity = Vector3.zero;
		
		audioSource.PlayOneShot(hitGround);
	}
	
	/// <summary>
	/// Restarts the 1.2 s wait and holsters the weapon. Random.Range(0, 2) gives 0 or 1, so each
	/// pain clip has a 50% chance. Being hit also cancels a heal in progress, which leaves
	/// needToHeal set so the character heals again later.
	/// </summary>
	public void GetHit () {
		wait = true; waitTimer = 0;
		
		if (!dead) {anim.SetTrigger("Hit");}
		
		WeaponOff();
		
		if (!anim.GetCurrentAnimatorStateInfo(0).IsTag("OnGround")) {
			moveBackwards = false;
		}
		
		int randVoice = Random.Range (0, 2);
		
		if (randVoice == 0) {
			audioSource.PlayOneShot(painVoice01);
		}
		
		if (randVoice == 1) {
			audioSource.PlayOneShot(painVoice02);
		}
		
		if (heal) {
			heal = false;
			healParticles.Stop();
		}
	}
	
	/// <summary>
	/// A heavy hit starts the knockback: cantMove stays set, and moveBackwards drives the push in
	/// FixedUpdate.
	/// </summary>
	public void GetHeavyHit () {
		cantMove = true;
		
		if (!dead) {anim.SetTrigger("FlyBack");}
		
		moveBackwards = true;
		
		WeaponOff();
		
		int randVoice = Random.Range (0, 2);
		
		if (randVoice == 0) {
			audioSource.PlayOneShot(painVoice01);
		}
		
		if (randVoice == 1) {
			audioSource.PlayOneShot(painVoice02);
		}
		
		if (heal) {
			heal = false;
			healParticles.Stop();
		}
	}
	
	public void GetUp () {
		wait = true; waitTimer = 0;
	}
	
	/// <summary>
	/// Always casts the full gun range, whatever the mode. A hit on an Enemy-tagged object lowers
	/// both agro and health by weaponStrength, falling back to a parent EnemyController when the
	/// object has none of its own.
	/// </summary>
	public void Shot () {
		if (Physics.Raycast(rayPoint.position, rayPoint.forward, out hit, shootDistance)) {
			if (hit.collider.gameObject.tag == "Enemy") {
				EnemyController enemyHealthKeeper = hit.transform.GetComponent<EnemyController>();
				
				if (!gardenBoss) {
					hit.transform.GetComponent<Octoqueen>().agro -= weaponStrength;
				} else {
					if (hit.collider.gameObject.name == "KnightFlora") {
						hit.transform.GetComponent<KnightFlora>().agro -= weaponStrength;
					}
				}
				
				if (enemyHealthKeeper == null) {
					enemyHealthKeeper = hit.transform.GetComponentInParent<EnemyController>();
				}
				
				if (enemyHealthKeeper != null) {
					enemyHealthKeeper.enemyHealth -= weaponStrength;
					
					if (!gardenBoss) {
						hit.transform.GetComponent<Octoqueen>().EliseGotHit();
					} else {
						if (hit.collider.gameObject.name == "KnightFlora") {
							hit.transform.GetComponent<KnightFlora>().EliseGotHit();
						}
					}
				}
			}
			
			if (!gardenBoss) {
				// A hit on BossTop deals 1.5 times the damage and raises agro instead of lowering
				// it. For example, strength 10 takes 15 health and adds 15 agro.
				if (hit.collider.name == "BossTop") {
					Octoqueen bossBehaviourScript = hit.collider.GetComponentInParent<Octoqueen>();
					bossBehaviourScript.enemyHealth -= weaponStrength * 1.5f;
					bossBehaviourScript.agro += weaponStrength * 1.5f;
					
					hit.transform.GetComponent<Octoqueen>().EliseTopHit();
				}
			}
		}
		
		if (shotSpot == 0) {
			muzzleLeft.Play();
			shotSpot = 1;
		} else {
			muzzleRight.Play();
			shotSpot = 0;
		}
		
		audioSource.PlayOneShot(gunshotSound);
	}
	
	public void WeaponOn () {
		weapon.SetActive(true);
		
		int randVoice = Random.Range (0, 2);
		
		if (randVoice == 0) {
			audioSource.PlayOneShot(attack01Sound);
		}
		
		if (randVoice == 1) {
			audioSource.PlayOneShot(attack02Sound);
		}
	}
	
	public void WeaponOff () {
		weapon.SetActive(false);
	}
	
	/// <summary>
	/// Also starts the post-attack wait and plays the reload sound. The right-side eject does
	/// neither.
	/// </summary>
	public void ShellEjectLeft () {
		wait = true;
		Instantiate(shellDrop, shellCastLeft.position, shellCastLeft.rotation);
		
		audioSource.PlayOneShot(reloadSound);
	}
	
	public void ShellEjectRight () {
		
		Instantiate(shellDrop, shellCastRight.position, shellCastRight.rotation);
	}
	
	public void BladeEnd () {
		wait = true;
	}
	
	public void HealEffect () {
		healParticles.Play();
	}
	
	/// <summary>
	/// Spawns four copies at the character's position, the first after 2 s and the rest 0.125 s
	/// apart.
	/// </summary>
	public IEnumerator SpawnToothWheels () {
		yield return new WaitForSeconds (2);
		
		Instantiate(toothWheel, transform.position, transform.rotation);
		
		yield return new WaitForSeconds (0.125f);
		
		Instantiate(toothWheel, transform.position, transform.rotation);
		
		yield return new WaitForSeconds (0.125f);
		
		Instantiate(toothWheel, transform.position, transform.rotation);
		
		yield return new WaitForSeconds (0.125f);
		
		Instantiate(toothWheel, transform.position, transform.rotation);
	}
	
	/// <summary>
	/// Steps through eight materials, so the array needs at least 8 entries. The gaps grow, and the
	/// last swap lands 6.07 s after death.
	/// </summary>
	IEnumerator DieMaterialChange () {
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
	
	public void SlideForward () {
		slideForward = true;
	}
	
	public void SlideForwardOff () {
		slideForward = false;
	}
	
	public void ShadowOn () {
		shadow.SetActive(true);
	}
	
	public void ShadowOff () {
		shadow.SetActive(false);
	}
	
	/// <summary>
	/// Casts 5 units down from 1 unit above the feet. On SlopeGround the character is snapped
	/// 0.2925 above the hit point so it follows the slope.
	/// </summary>
	private void SlopeGroundCheck () {
		Vector3 ray = new Vector3(transform.position.x, transform.position.y + 1, transform.position.z);
	
		if (Physics.Raycast(ray, -Vector3.up, out currentGround, 5f)) {
		
			if (currentGround.collider.name == "SlopeGround") {
				pos = currentGround.point;
				transform.transform.position = new Vector3(transform.position.x, pos.y+0.2925f, transform.position.z);
			}
		}
		
	}
	
	public void FootStep () {
		audioSource.PlayOneShot(footStepSound);
	}
	
	public void WeaponSwap () {
		audioSource.PlayOneShot(switchWeaponSound);
	}
	
	public void LandingSound () {
		audioSource.PlayOneShot(landing);
	}
}
