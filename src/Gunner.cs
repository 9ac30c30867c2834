/*
 * Runs an enemy that patrols a path of transforms and shoots the player. It becomes alert when it
 * sees the player along its detector or gun rays, when it is hit, when the player's animator is in
 * a Shoot-tagged state, or when the player moves close by. FixedUpdate drives it: it reads the
 * player's animator, then, while awake and CR_Running is false, it calls TargetPointControl,
 * Patrolling, Shooting, ShootStopping, DetectAlisa and TracerCalculation in that order, and then
 * steers toward target. These methods share the flags alertedState, searching, shooting,
 * shootStopping and jumpShootDone. Patrolling also picks target and pathFinding.player, which the
 * steering code reads. FootStep, StartShoot and GunShot are public, and no method here calls them.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.AI;

public class Gunner : EnemyController {

	public AudioClip footstepSound;
	public Transform aimTarget;
	public Transform neckBone;
	private RaycastHit detectionRayHit;
	private Vector3 playerPosition;
	public bool alertedState;
	/// <summary>
	/// Local position that aimTarget eases back to when nothing holds the gunner's attention.
	/// </summary>
	private Vector3 aimPointDefaultPos = new Vector3(-0.055f,  1.076f, 2.895f);
	/// <summary>
	/// Starts at 0, so the cone test in the first TargetPointControl call always fails; the end of
	/// that method sets it to 62 or 80.
	/// </summary>
	private float maxLookAngle = 0f;
	public Transform[] patrolPath;
	/// <summary>
	/// Index into patrolPath of the point being walked to.
	/// </summary>
	public int patrolState = 0;
	private bool patrolWait = false;
	private float patrolWaitTimer = 0f;
	public bool patrolDirection = false; // false - start to goal, true - goal to start
	public Transform[] pointOfInterests01;
	public Transform[] pointOfInterests02;
	public float interestTimer = 0f;
	public Transform currentInterest;
	private bool shooting = false;
	private bool shootStopping = false;
	private float shootTimer = 0f;
	public Transform gunPoint;
	public Transform lastKnownLocation;
	private bool searching = false;
	private float searchTimer = 0f;
	private float searchTimer2 = 0f;
	public Transform [] searchPoints;
	public ParticleSystem alertParticle;

	public ParticleSystem muzzleFlash;
	public ParticleSystem gunSmoke;
	public Transform shotTrailStartPoint;
	public Transform shotTrailEndPoint;
	private LineRenderer tracer;
	public Vector3[] tracerPoints;
	private ParticleSystem impactParticles;
	private Animator playerAnim;
	/// <summary>
	/// Subtracted from the aim height: 0 while the player's animator is in a Run-tagged state, 0.15
	/// otherwise.
	/// </summary>
	private float alisaSneakHeight = 0.15f;
	public Vector3 myStartPos;
	private bool jumpShootDone;
	/// <summary>
	/// 1 when the gunner is in front of the player, 0 when behind. At exactly 90 degrees neither
	/// test passes, so the old value stays.
	/// </summary>
	private int playerAngle = 0;
	public AudioClip gunnerShoot;
	public AudioSource extraAudio;
	public AudioClip walkSound;

	void Start() {
		Init();
		enemyWalkSpeed = 1.2f;
		attackDistance = 0.75f;
		// The int overload of Random.Range excludes its upper bound, so this gives 0 or 1.
		attackType = Random.Range(0, 2);
		detectDistance = detectionAttribute + 4.5f;
		enemyHealth = 100000000;
		player = GameObject.FindWithTag("Player").transform;
		target = player;
		playerAnim = player.GetComponentInChildren<Animator>();
		tracer = shotTrailStartPoint.GetComponent<LineRenderer>();
		impactParticles = shotTrailEndPoint.GetComponentInChildren<ParticleSystem>();
		audioSource = GetComponent<AudioSource>();
	}

	void Update() {
		if (!pauzed) {
			MeleeHitTimer();
		}
	}



	void FixedUpdate() {
		GeneralAI();
		// player anims
		if (playerAnim.GetCurrentAnimatorStateInfo(0).IsTag("Run")) {
			alisaSneakHeight = 0f;
		}
		else {
			alisaSneakHeight = 0.15f;
		}

		// A Shoot-tagged player animation alerts the gunner with no distance or line-of-sight
		// check.
		if (playerAnim.GetCurrentAnimatorStateInfo(0).IsTag("Shoot")) {
			alertedState = true;
		}

		// Front when the gunner lies within 90 degrees of the player's facing, otherwise behind.
		if (Vector3.Angle(player.transform.forward, transform.position - player.transform.position) < 90) {
			playerAngle = 1; 
		}

		if (Vector3.Angle(player.transform.forward, transform.position - player.transform.position) > 90) {
			playerAngle = 0; 
		}
		
		if (!pauzed) {
			rb.isKinematic = false;
			MeleeHitTimer();
		}
		else {
			rb.velocity = Vector3.zero;
			transform.Translate(Vector3.forward * 0f);
			transform.Translate(Vector3.left * 0f);
			rb.isKinematic = true;
		}
		

		if (CR_Running == false && pauzed == false) {
			if (awake == true) {
				TargetPointControl();
				Patrolling();
				Shooting();
				ShootStopping();
				DetectAlisa();
				TracerCalculation();

				if (anim.GetCurrentAnimatorStateInfo(0).IsName("Run")) {
					enemyWalkSpeed = 2.2f;
				}
				else {
					enemyWalkSpeed = 1.2f;
				}
				
				// While alert or searching, the pathfinder's target replaces the patrol point that
				// Patrolling set.
				if (alertedState == true || searching == true) {
					target = pathFinding.target;
				}
				Vector3 targetDir = target.position - transform.position;
				// Dropping y keeps the turn to yaw only. A factor of 2 × fixedDeltaTime eases the
				// gunner around over several steps.
				targetDir.y = 0f;
				
				if (!pauzed) {
					transform.rotation = Quaternion.Slerp(transform.rotation, Quaternion.LookRotation(targetDir), 2f * Time.fixedDeltaTime);
				}
				else {
					transform.rotation = Quaternion.Slerp(transform.rotation, Quaternion.LookRotation(targetDir), 0f * Time.fixedDeltaTime);
				}
				// Velocity is cleared every step, because movement comes only from Translate.
				rb.velocity = Vector3.zero;
				
				// The gunner halts 2 units from the player but walks to within 0.1 of any other
				// target.
				if (target == player) {
					if (targetDir.magnitude > 2f && CR_Running == false) {
						if (anim.GetCurrentAnimatorStateInfo(0).IsName("JumpAttack")) {
							transform.Translate(Vector3.forward * 0f);
						}
						else {
							transform.Translate(Vector3.forward * enemyWalkSpeed * Time.fixedDeltaTime);
						}

						anim.SetBool("Moving", true);
					}
					else {
						transform.Translate(Vector3.forward * 0f);
						anim.SetBool("Moving", false);
					}
					
				}
				else {
					if (targetDir.magnitude > 0.1f && CR_Running == false && !anim.GetCurrentAnimatorStateInfo(0).IsName("JumpAttack")) {
						transform.Translate(Vector3.forward * enemyWalkSpeed * Time.fixedDeltaTime);
						anim.SetBool("Moving", true);
					}
					else {
						transform.Translate(Vector3.forward * 0f);
						anim.SetBool("Moving", false);
					}
				}
				
				
			}
			else {
				transform.Translate(Vector3.forward * 0f);
				anim.SetBool("Moving", false);
			}
		}

		// anims
		if (alertedState) {
			anim.SetBool("Running", true);
		}
		else {
			anim.SetBool("Running", false);
		}

		playerLookDirectionReturnValue = playerFacingDirection.transform.localEulerAngles.y;
		hitDirection = playerDetector.GetComponent<GetPlayerDirection>().theDirection;
	}

	void LateUpdate() {
		// Runs after animation is applied, so this look overrides the animated neck pose.
		neckBone.LookAt(aimTarget);
	}

	public void FootStep()
	{
		extraAudio.pitch = Random.Range(0.9f, 1.1f);
		extraAudio.PlayOneShot(walkSound);
	}

	public override void GotHit() {
		alertedState = true;
	}

	public override void GotMeleeHit() {
		alertedState = true;
	}

	public void PlayHitSound()
	{
		extraAudio.pitch = Random.Range(0.9f, 1.1f);
		extraAudio.PlayOneShot(hitSound, 1f);
	}

	/// <summary>
	/// aimTarget follows the player only if the player is inside the look cone (62 degrees calm, 80
	/// alert) and the detector's 30-unit ray hits the player first. Otherwise it eases home, except
	/// during a patrol wait, when Patrolling aims it at points of interest.
	/// </summary>
	void TargetPointControl() {
		if(Vector3.Angle(transform.forward, player.transform.position - transform.position) < maxLookAngle) {

			if (Physics.Raycast(playerDetector.transform.position, playerDetector.transform.forward, out detectionRayHit, 30f)) {
				if(detectionRayHit.collider.tag == "Player") {
					aimTarget.position = Vector3.Lerp(aimTarget.position, playerPosition, 8f * Time.fixedDeltaTime);
					if (alertedState == false) {
						alertedState = true;
						alertParticle.Emit(1);
					}
				}
				else {
					if (patrolWait == false) {
						MoveAimPointBackInPosition();
					}
				}
			}
			else {
				if (patrolWait == false) {
					MoveAimPointBackInPosition();
				}
			}
		}
		else {
			if (patrolWait == false) {
				MoveAimPointBackInPosition();
			}
		}
		
		// Example with the player at y = 1: walking within 3 units gives 1 + 0.15 − 0.15 = 1.0,
		// and running farther away gives 1 + 0.5 − 0 = 1.5. This value is set after the aim step
		// above, so aiming uses the previous step's value.
		if (Vector3.Distance(transform.position, player.position) < 3f) {
			playerPosition = new Vector3(player.position.x, player.position.y + 0.15f - alisaSneakHeight, player.position.z);
		}
		else {
			playerPosition = new Vector3(player.position.x, player.position.y + 0.5f - alisaSneakHeight, player.position.z);
		}
		
		
		if (alertedState == false) {
			maxLookAngle = 62f;
		}
		else {
			maxLookAngle = 80f;
		}
	}

	void MoveAimPointBackInPosition() {
		// Easing at 6 × fixedDeltaTime would never quite reach the target, so it snaps into place
		// once within 0.01.
		aimTarget.localPosition = Vector3.Lerp(aimTarget.localPosition, aimPointDefaultPos, 6f * Time.fixedDeltaTime);
		if (Vector3.Distance(aimTarget.localPosition, aimPointDefaultPos) < 0.01f) {
			aimTarget.localPosition = aimPointDefaultPos;
		}
	}

	/// <summary>
	/// Patrol walks index by index; the two end points each start a 7 second wait, after which the
	/// direction turns away from that end and the index moves one step inward, so patrolPath needs
	/// at least two points.
	/// </summary>
	void Patrolling() {
		if (alertedState == false) {
			target = patrolPath[patrolState];
			if (searching == true) {
				searching = false;
			}
			// Arriving within 0.5 of either end point starts the wait.
			if (patrolState == 0 && target == patrolPath[0] && Vector3.Distance(transform.position, patrolPath[0].position) < 0.5f) {
				patrolWait = true;
				if (patrolWait == false) {
					currentInterest = pointOfInterests01[Random.Range(0, pointOfInterests01.Length)];
				}
				
			}
			else if (patrolState == patrolPath.Length -1 && target == patrolPath[patrolPath.Length -1] && Vector3.Distance(transform.position, patrolPath[patrolPath.Length -1].position) < 0.5f) {
				patrolWait = true;
				if (patrolWait == false) {
					currentInterest = pointOfInterests02[Random.Range(0, pointOfInterests02.Length)];
				}
			}
			else if (Vector3.Distance(transform.position, target.position) < 0.5f && patrolState != 0 && patrolState != patrolPath.Length -1) {
				if (patrolDirection == true) {
					patrolState--;
				}
				else {
					patrolState++;
				}
			}

			if (patrolWait == true) {
				patrolWaitTimer += 1f * Time.fixedDeltaTime;
				interestTimer += 1f * Time.fixedDeltaTime;
				if (patrolWaitTimer > 7f) {
					patrolWaitTimer = 0f;
					patrolWait = false;
					patrolDirection = patrolState != 0;
					interestTimer = 0f;
					if (patrolDirection == true) {
						patrolState--;
					}
					else {
						patrolState++;
					}
				}
				// Every 3 seconds of waiting, a new random interest is picked: from
				// pointOfInterests01 at index 0, from pointOfInterests02 at the other end.
				if (interestTimer > 3f) {
					interestTimer = 0f;
					if (patrolState == 0) {
						currentInterest = pointOfInterests01[Random.Range(0, pointOfInterests01.Length)];
					}
					else {
						currentInterest = pointOfInterests02[Random.Range(0, pointOfInterests02.Length)];
					}
				}

				if (currentInterest != null) {
					aimTarget.position = Vector3.Lerp(aimTarget.position, currentInterest.position, 6f * Time.fixedDeltaTime);
				}
			}
			else {
				if (aimTarget.localPosition != aimPointDefaultPos) {
					MoveAimPointBackInPosition();
				}
			}

			// While calm, the pathfinder goal moves off the player onto the current patrol point,
			// but only if it was the player.
			if (pathFinding.player == player.gameObject) {
				pathFinding.player = patrolPath[patrolState].gameObject;
			}
		}

		// The gun's 30-unit ray: a first sighting only alerts. Later sightings fire the JumpShoot
		// trigger, unless the gunner is already in JumpAttack, mid-transition, or jumpShootDone is
		// set. Any other hit begins the stop countdown.
		if (Physics.Raycast(gunPoint.position, gunPoint.transform.forward, out rayHit, 30f)) {
			if (rayHit.collider.tag == "Player") {
				if (alertedState == false) {
					alertedState = true;
					alertParticle.Emit(1);
				}
				else {
					if (shooting == false) {
						if (!anim.GetCurrentAnimatorStateInfo(0).IsName("JumpAttack") && !anim.IsInTransition(0) && !jumpShootDone) {
							anim.SetTrigger("JumpShoot");
						}
						
					}
				}	
			}
			else {
				shootStopping = true;
			}
		}

		if (alertedState) {
			
			if (Physics.Raycast(playerDetector.transform.position, playerDetector.transform.forward, out rayHit, 20f)) {
				if (rayHit.collider.tag != "Player") {
					// The last known location is stored only when a search begins, so it marks
					// where the player was first lost.
					if (searching == false) {
						lastKnownLocation.position = player.position;
					}
					searching = true;
					shootStopping = true;
				}
				else {
					shootStopping = false;
					searching = false;
					searchTimer = 0f;
					shootTimer = 0f;
				}
			}
			
			// Within 15 units the pathfinder chases the player if it is seen and otherwise goes to
			// the last known location.
			if (Physics.Raycast(playerDetector.transform.position, playerDetector.transform.forward, out detectionRayHit, 15f)) {
				if (detectionRayHit.collider.tag == "Player") {
					pathFinding.player = player.gameObject;
				}
				else {
					pathFinding.player = lastKnownLocation.gameObject;
				}
			}

			if (searching == true) {
				searchTimer += 1f * Time.fixedDeltaTime;
				searchTimer2 += 1f * Time.fixedDeltaTime;
				// After 10 seconds of searching, the alert and all shooting flags clear, and on
				// the next step Patrolling resumes the patrol and clears searching.
				if (searchTimer > 10f) {
					searchTimer = 0f;
					searchTimer2 = 0f;
					alertedState = false;
					shooting = false;
					shootStopping = false;
					shootTimer = 0f;
				}

				// Every 2.2 seconds the gaze moves to a random search point.
				if (searchTimer2 > 2.2f) {
					searchTimer2 = 0f;
					currentInterest = searchPoints[Random.Range(0 , searchPoints.Length)];
				}

				if (currentInterest != null) {
					aimTarget.position = Vector3.Lerp(aimTarget.position, currentInterest.position, 3f * Time.fixedDeltaTime);
				}
			}
		}
	}

	/// <summary>
	/// Copies the shooting flag into the animator and the smoke. Setting jumpShootDone blocks a new
	/// JumpShoot trigger until ShootStopping clears it.
	/// </summary>
	void Shooting() {
		if (shooting == true) {
			anim.SetFloat("Shooting", 1f);
			if (!gunSmoke.isPlaying) {
				gunSmoke.Play();
			}
			if (!jumpShootDone) {
				jumpShootDone = true;
			}
		}
		else {
			anim.SetFloat("Shooting", 0f);
			if (gunSmoke.isPlaying) {
				gunSmoke.Stop();
			}
		}
	}

	/// <summary>
	/// Counts time while shootStopping is set. Seeing the player again clears the flag and resets
	/// the timer, so shooting stops only after 2.2 seconds without sight.
	/// </summary>
	void ShootStopping() {
		if (shootStopping == true) {
			shootTimer += 1f * Time.fixedDeltaTime;
			if (shootTimer > 2.2f) {
				shootTimer = 0f;
				shooting = false;
				shootStopping = false;
				jumpShootDone = false;
			}
		}
	}


	public void GunShot() {
		// Integer Range gives −2 to 1 degrees on each axis as spread. The damage test below uses
		// the gun ray, not this tilted tracer.
		shotTrailStartPoint.localEulerAngles = new Vector3(Random.Range(-2, 2), Random.Range(-2, 2), Random.Range(-2, 2));
		tracer.enabled = true;
		muzzleFlash.Emit(1);
		StartCoroutine (TracerEnd ());
		impactParticles.transform.LookAt (shotTrailStartPoint);
		impactParticles.Emit(Random.Range(1, 5));
		audioSource.pitch = Random.Range(0.9f, 1.1f);
		audioSource.volume = Random.Range(0.85f, 1f);
		audioSource.PlayOneShot (gunnerShoot);

		if (Physics.Raycast (gunPoint.position, gunPoint.transform.forward, out rayHit, 30f)) {
			if (rayHit.collider.tag == "Player") {
				PlayerDamage();
			}
		}
		
	}

	/// <summary>
	/// Clearing the trigger stops a queued JumpShoot from firing again once shooting has begun.
	/// </summary>
	public void StartShoot() {
		shooting = true;
		anim.ResetTrigger("JumpShoot");
	}

	void DetectAlisa() {
		if (alertedState == false) {
			// Walking within 2 units is noticed only by a 1.8-unit detector ray. Running within 4
			// units is noticed by a 5-unit ray. Any other movement at close range goes unnoticed.
			if (Vector3.Distance(transform.position, player.position) < 2f && playerAnim.GetCurrentAnimatorStateInfo(0).IsTag("Walk")) {
				if (Physics.Raycast(playerDetector.transform.position, playerDetector.transform.forward, out rayHit, 1.8f)) {
					if (rayHit.collider.tag == "Player") {
						alertedState = true;
					}
				}
			}
			else if (Vector3.Distance(transform.position, player.position) < 4f) {
				if (playerAnim.GetCurrentAnimatorStateInfo(0).IsTag("Run")) {
					if (Physics.Raycast(playerDetector.transform.position, playerDetector.transform.forward, out rayHit, 5f)) {
						if (rayHit.collider.tag == "Player") {
							alertedState = true;
						}
					}
				}
			}
		}
	}

	void TracerCalculation() {
		RaycastHit hit;
		// Recomputed every physics step, so the tracer follows the animated muzzle. tracerPoints
		// needs at least two entries.
		Ray shootRay = new Ray(shotTrailStartPoint.position, shotTrailStartPoint.forward);
		Physics.Raycast(shootRay, out hit);
		shotTrailEndPoint.position = hit.point;
		
		tracerPoints[0] = shotTrailStartPoint.position;
		tracerPoints[1] = shotTrailEndPoint.position;
		tracer.SetPositions(tracerPoints);  
	}

	IEnumerator TracerEnd()
	{
		yield return new WaitForSeconds (0.1f);
		tracer.enabled = false;
	}

	void PlayerDamage() {
		// Stairs-tagged player states take no damage. Damage is 7 − 0.07 × Defence, so Defence 10
		// deals 6.3.
		if (!playerAnim.GetCurrentAnimatorStateInfo(0).IsTag("Stairs")) {
			var totalDef = 0.07f * attributes.Defence;
			ProgressManager.instance.data.PlayerHealth -= 7f - totalDef;
			if (playerAngle == 1) {
				attributes.GetHitFront();
			}
			else {
				attributes.GetHitBehind();
			}
		}
	}

}
