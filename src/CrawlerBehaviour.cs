/*
 * Drives a crawler enemy on top of EnemyController. Start sets stats, with health scaled by
 * newGamePlus. Update handles the melee timer, hiding during cutscenes and going back to sleep
 * when far away. FixedUpdate wakes the crawler near the player, steers and walks toward the
 * pathfinding target, starts the close or jump attacks, runs the one-time death sequence and
 * matches the running sound to the Walk state. The hit handlers stop coroutines and start a
 * stagger, which chains into Crawler_ShortThink, then a random-turn run, then RunningTimer
 * re-arming the jump attack. CR_Running is the shared lock that keeps new actions from starting
 * while a coroutine holds it.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;

public class CrawlerBehaviour : EnemyController
{
	public bool jumpAttackReady = false;
	public bool sliding = false;
	public bool flyingForward = false;
	public bool running = false;
	public float rotateSpeed = 0;
	public AudioClip runningSound;
	public AudioClip idleSound;
	public bool awakeOnDemand = false;
	DollMasterCutscenes dollmaster;


	public CrawlerVoice crawlerVoice;


	void Start ()
	{
		Init ();
		
		enemyWalkSpeed = 2.5f;
		attackDistance = 0.5f;
		// Integer Random.Range excludes the upper bound, so the attack type is 0 or 1.
		attackType = Random.Range (0, 2);
		detectDistance = detectionAttribute + 3.5f;

		enemyHealth = 35f;
		// Example: with newGamePlus 2, Ceil(35 * 2 / 5) = 14, so health becomes 49; at 0 it stays
		// 35.
		enemyHealth += Mathf.Ceil (enemyHealth * ProgressManager.instance.data.newGamePlus / 5);
		
		crawlerVoice = GetComponent<CrawlerVoice>();

		// Only on-demand crawlers look up the cutscene manager; the && in Update keeps others from
		// touching the null reference.
		if(awakeOnDemand)
			dollmaster = GameObject.Find("DollMasterCutsceneManager").GetComponent<DollMasterCutscenes>();
	}
	void Update ()
	{
		if (!pauzed)
			MeleeHitTimer ();

		if(awakeOnDemand && dollmaster.cutsceneActive)
			this.gameObject.SetActive(false);

		// An awake crawler falls asleep again once its target is more than 150 units away.
		if (awake)
			if (Vector3.Distance (target.position, transform.position) > 150)
				awake = false;
	}

	void FixedUpdate ()
	{
		GeneralAI ();

		// For on-demand crawlers, collider01 is made solid once the crawler is awake and still
		// alive.
		if(awakeOnDemand && awake && enemyHealth > 0 && collider01.isTrigger)
			collider01.isTrigger = false;

		if (enemyIsDead) {
			transform.Translate (Vector3.forward * 0);
			transform.Rotate (0, 0, 0, Space.World);
		}
		
		if (!CR_Running && !trapActive) {

			// Self-waking applies only to crawlers that are not on demand; the hit handlers also
			// skip waking on-demand ones.
			if (Vector3.Distance (target.position, transform.position) < detectDistance && target == player && !awake && !awakeOnDemand) {
				awake = true;
			}

			if (awake && !running && !sliding) {
				//get pathfind target
				if (pathFinding.target != null) {
					target = pathFinding.target;
				}

				
				Vector3 directionA = target.position - transform.position;
				// Height is dropped so the turn stays around the vertical axis.
				directionA.y = 0;

				if (!pauzed)
					transform.rotation = Quaternion.Slerp (transform.rotation, Quaternion.LookRotation (directionA), 2.0f * Time.fixedDeltaTime);
				else
					transform.rotation = Quaternion.Slerp (transform.rotation, Quaternion.LookRotation (directionA), 0.0f * Time.fixedDeltaTime);
				
				if (target == player) {
					// The player is approached until about 0.7 units away, while other targets are
					// walked toward for any nonzero distance. Walking also arms jumpAttackReady
					// for the raycast check further down.
					if (directionA.magnitude > 0.7f && !CR_Running && !pauzed) {
						if (!sliding)
							transform.Translate (Vector3.forward * enemyWalkSpeed * Time.fixedDeltaTime);
						rb.velocity = Vector3.zero;
						anim.SetBool ("isWalking", true);
						jumpAttackReady = true;
					} else if (directionA.magnitude < 0.7f) {
						if (!sliding)
							transform.Translate (Vector3.forward * 0 * Time.fixedDeltaTime);
						rb.velocity = Vector3.zero;
						anim.SetBool ("isWalking", false);
						jumpAttackReady = false;
					} else {
						if (!sliding)
							transform.Translate (Vector3.forward * 0 * Time.fixedDeltaTime);
						rb.velocity = Vector3.zero;
						anim.SetBool ("isWalking", false);
						jumpAttackReady = false;
					}
				} else if (target != player) {
					if (directionA.magnitude > 0 && !CR_Running && !pauzed) {
						if (!sliding)
							transform.Translate (Vector3.forward * enemyWalkSpeed * Time.fixedDeltaTime);
						rb.velocity = Vector3.zero;
						anim.SetBool ("isWalking", true);
						jumpAttackReady = true;
					} else {
						if (!sliding)
							transform.Translate (Vector3.forward * 0 * Time.fixedDeltaTime);
						rb.velocity = Vector3.zero;
						anim.SetBool ("isWalking", false);
						jumpAttackReady = false;
					}
				}
				
			} else {
				if (!sliding)
					transform.Translate (Vector3.forward * 0 * Time.fixedDeltaTime);
				rb.velocity = Vector3.zero;
				anim.SetBool ("isWalking", false);
			}
		} else {
			if (!sliding)
				transform.Translate (Vector3.forward * 0 * Time.fixedDeltaTime);
			rb.velocity = Vector3.zero;
			anim.SetBool ("isWalking", false);
		}

		//Move forward
		if (flyingForward && !pauzed)
			transform.Translate (Vector3.forward * 4 * Time.fixedDeltaTime);

		lookangle = Vector3.Angle (transform.forward, playerGroundPoint.position - transform.position);	
		
		// A close attack needs the player within 40 degrees and within attackDistance + 0.75 =
		// 1.25 units.
		if(lookangle < 40f && Vector3.Distance (player.position, transform.position) < attackDistance + 0.75f){
			playerLookDirection = player.eulerAngles.y;
			
			// The think coroutines set CR_Running at once, so only one attack is started per
			// approach.
			if(!CR_Running){
				anim.SetBool("isWalking", false);
				if(attackType == 0)
					StartCoroutine(Crawler_Attack01Think());
				if(attackType == 1)
					StartCoroutine(Crawler_Attack02Think ());
			}
		}

		if(jumpAttackReady){
			// While walking, a player within 2.5 units on layerMask along rayPoint's forward ray
			// triggers the jump attack.
			if(Physics.Raycast(rayPoint.transform.position, rayPoint.transform.forward, out rayHit, 2.5f, layerMask)){
				if(rayHit.collider.gameObject.tag == "Player"){
					playerLookDirection = rayHit.collider.transform.eulerAngles.y;
					if(!CR_Running){
						anim.SetBool("isWalking", false);
						StartCoroutine (Crawler_Attack03Think());
					}
				}	
			}
		}

		if (sliding == true) {
			flyingForward = false;
		}

		// While the animator is in JumpHit, the lock stays held and running and jump readiness are
		// cancelled.
		if(anim.GetCurrentAnimatorStateInfo(0).IsName("JumpHit"))
		{
			CR_Running = true;
			jumpAttackReady = false;
			running = false;
		}

		// Running moves forward and turns at rotateSpeed degrees per second. For example, 90 gives
		// 1.8 degrees per 0.02 s step.
		if (running) {
			jumpAttackReady = false;
			if(!sliding && !flyingForward){
				transform.Translate (Vector3.forward * enemyWalkSpeed * Time.fixedDeltaTime);
				transform.Rotate (0, rotateSpeed * Time.fixedDeltaTime, 0, Space.World);
				rb.velocity = Vector3.zero;
				anim.SetBool ("isWalking", true);
				jumpAttackReady = false;
			}


		}

		playerLookDirectionReturnValue = playerFacingDirection.transform.localEulerAngles.y;

	

	
		// enemyIsDead makes this block run once. Holding CR_Running keeps the AI from starting
		// attacks after death.
		if (enemyHealth <= 0 && !enemyIsDead) {
			enemyIsDead = true;
			StopAllCoroutines ();
			StopAllCoroutines ();
			StopAllCoroutines ();
			CR_Running = true;

			anim.SetBool ("Die", true);
			collider01.enabled = false;
			collider02.enabled = false;
			collider03.enabled = false;
			mainWeapon.SetActive (false);
			rightWeapon.SetActive (false);

			StartCoroutine (SpawnToothWheels());

			//stop hitstunSound
			audioSource.Stop();


			running = false;
			HitEffect ();
			// Kills are not counted for on-demand crawlers or in the "EliseRoom" scene.
			if (!awakeOnDemand) {
				if (UnityEngine.SceneManagement.SceneManager.GetActiveScene().name != "EliseRoom")
					ProgressManager.instance.GetComponent<KillCounter> ().Count ();
			}

			// The death voice depends on whether the crawler died on the ground or mid-jump.
			if (anim.GetCurrentAnimatorStateInfo (0).IsName ("Die") || anim.GetCurrentAnimatorStateInfo (0).IsName ("Walk")) {
				crawlerVoice.DeathSound01 ();
			}
			
			if (anim.GetCurrentAnimatorStateInfo (0).IsName ("JumpDie") || anim.GetCurrentAnimatorStateInfo (0).IsName ("JumpAttack")) {
				crawlerVoice.DeathSound02 ();
			}
		}
		
		// Play is called only when the clip changes, so the loop is not restarted every step.
		// Leaving Walk clears the clip so the next Walk restarts it.
		if (anim.GetCurrentAnimatorStateInfo (0).IsName ("Walk")) {
			if (audioSource.clip != runningSound) {
				audioSource.clip = runningSound;
				audioSource.Play ();
			}	
		} else if (!anim.GetCurrentAnimatorStateInfo (0).IsName ("Walk")) {
			if (audioSource.clip != null) {
				audioSource.Stop ();
				audioSource.clip = null;
			}
		}
	}

	/// <summary>
	/// Staggers a living crawler, switches it to the other attack type and wakes it unless it is on
	/// demand.
	/// </summary>
	public override void GotHit ()
	{
		StopAllCoroutines ();
		
		if (enemyHealth > 0) {
			StopAllCoroutines ();
			StartCoroutine (Crawler_HitStagger ());
			mainWeapon.SetActive (false);
			rightWeapon.SetActive (false);
			RandomizeAttack ();
			HitEffect ();

		}
		if (!awake)
		if(!awakeOnDemand)
			awake = true;
	}

	/// <summary>
	/// Same as GotHit, but uses the longer melee stagger.
	/// </summary>
	public override void GotMeleeHit ()
	{
		StopAllCoroutines ();
		StopAllCoroutines ();
		StopAllCoroutines ();
		
		if (enemyHealth > 0) {
			RandomizeAttack ();
			StopAllCoroutines ();
			StopAllCoroutines ();
			StopAllCoroutines ();
			StartCoroutine (MeleeHitStagger());
			HitEffect ();
		}
		if (!awake)
		if(!awakeOnDemand)
			awake = true;
	}

	/// <summary>
	/// A blocked attack skips the stagger and goes straight to the short think and run.
	/// </summary>
	public override void BlockReflect ()
	{
		StopAllCoroutines ();
		if (enemyHealth > 0) {
			StopAllCoroutines ();
			Crawler_ShortThinkStart ();
		}
		if (!awake)
		if(!awakeOnDemand)
			awake = true;
	}

	public void RandomizeAttack ()
	{
		// Repeats until the value differs from the previous one; with only 0 and 1 possible, the
		// attack types alternate.
		do {
			attackType = Random.Range (0, 2);
		} while(attackType == currentAttackType);
		currentAttackType = attackType;
	}

	public void Crawler_ShortThinkStart ()
	{
		StartCoroutine (Crawler_ShortThink ());
	}

	void StartRunning ()
	{
		StartCoroutine (RunningTimer ());
	}

	public void PlayHitSound ()
	{
		audioSource.PlayOneShot (hitSound, 1);
	}

	//Hit stagger coroutine
	public IEnumerator Crawler_HitStagger ()
	{
		rightWeapon.SetActive (false);
		mainWeapon.SetActive (false);
		flyingForward = false;
		running = false;
		anim.SetBool ("Attack01", false);
		anim.SetBool ("Attack02", false);
		anim.SetBool ("Attack03", false);

		if (anim.GetCurrentAnimatorStateInfo (0).IsName ("Hit") || anim.GetCurrentAnimatorStateInfo (0).IsName ("Walk")) {
			crawlerVoice.PainSound01();
		} else if (anim.GetCurrentAnimatorStateInfo (0).IsName ("JumpHit") || anim.GetCurrentAnimatorStateInfo (0).IsName ("JumpAttack")) {
			crawlerVoice.PainSound02();
		}

		anim.SetTrigger ("Hit");
		yield return new WaitForSeconds (0.05f);
		CR_Running = true;
		rb.velocity = transform.forward * 10 * Time.fixedDeltaTime;
		yield return new WaitForSeconds (0.4f);
		CR_Running = false;
		if (sliding != true) {
			Crawler_ShortThinkStart ();
		} else {
			yield return new WaitForSeconds (1f);
			Crawler_ShortThinkStart ();
		}
	}

	/// <summary>
	/// Like Crawler_HitStagger, but it holds the lock for 0.6 s and resets the Hit trigger before
	/// resuming.
	/// </summary>
	public IEnumerator MeleeHitStagger ()
	{
		rightWeapon.SetActive (false);
		mainWeapon.SetActive (false);
		flyingForward = false;
		running = false;
		anim.SetBool ("Attack01", false);
		anim.SetBool ("Attack02", false);
		anim.SetBool ("Attack03", false);

		if (anim.GetCurrentAnimatorStateInfo (0).IsTag ("SlowHit") || anim.GetCurrentAnimatorStateInfo (0).IsName ("Walk")) {
			crawlerVoice.PainSound01();
		} else if (anim.GetCurrentAnimatorStateInfo (0).IsName ("JumpHit") || anim.GetCurrentAnimatorStateInfo (0).IsName ("JumpAttack")) {
			crawlerVoice.PainSound02();
		}

		anim.SetTrigger ("Hit");
		yield return new WaitForSeconds (0.05f);
		CR_Running = true;
		rb.velocity = transform.forward * 10 * Time.fixedDeltaTime;
		yield return new WaitForSeconds (0.6f);
		CR_Running = false;
		anim.ResetTrigger ("Hit");
		if (sliding != true) {
			Crawler_ShortThinkStart ();
		} else {
			yield return new WaitForSeconds (1f);
			Crawler_ShortThinkStart ();
		}
	}
	
	/// <summary>
	/// Locks actions and sets the Attack01 animator flag after a 0.05–0.1 s delay.
	/// </summary>
	public IEnumerator Crawler_Attack01Think ()
	{
		CR_Running = true;
		if(!sliding)
			transform.Translate (Vector3.forward * 0);
		shortThinkTimer = Random.Range (0.05f, 0.1f);
		yield return new WaitForSeconds (shortThinkTimer);
		anim.SetBool ("Attack01", true);
		crawlerVoice.AttackSound01 ();
	}
	
	public IEnumerator Crawler_Attack02Think ()
	{
		CR_Running = true;
		if(!sliding)
			transform.Translate (Vector3.forward * 0);
		shortThinkTimer = Random.Range (0.05f, 0.1f);
		yield return new WaitForSeconds (shortThinkTimer);
		anim.SetBool ("Attack02", true);
		crawlerVoice.AttackSound01 ();
	}
	
	/// <summary>
	/// Jump attack; it takes the lock and sets Attack03 after a 0.01 s delay.
	/// </summary>
	public IEnumerator Crawler_Attack03Think ()
	{
		CR_Running = true;
		yield return new WaitForSeconds (0.01f);
		anim.SetBool ("Attack03", true);
	}
	
	/// <summary>
	/// Ends a run after 0.2–1.5 s and re-arms the jump attack raycast.
	/// </summary>
	IEnumerator RunningTimer ()
	{
		float timer = Random.Range (0.2f, 1.5f);
		yield return new WaitForSeconds (timer);
		running = false;
		jumpAttackReady = true;
	}

	/// <summary>
	/// Pauses 0.05–0.3 s, then picks a turn rate between −120 and 120 degrees per second and starts
	/// a timed run. It releases the lock so FixedUpdate's running block moves the crawler.
	/// </summary>
	public IEnumerator Crawler_ShortThink ()
	{
		CR_Running = true;
		if(!sliding)
			transform.Translate (Vector3.forward * 0);
		shortThinkTimer = Random.Range (0.05f, 0.3f);
		yield return new WaitForSeconds (shortThinkTimer);
		rotateSpeed = Random.Range (-120f, 120f);
		running = true;
		StartRunning ();
		CR_Running = false;
	}
	/// <summary>
	/// Halts velocity and holds the lock for a random 0.01–0.5 s.
	/// </summary>
	public IEnumerator ShortThink ()
	{
		CR_Running = true;
		rb.velocity = transform.forward * 0;
		shortThinkTimer = Random.Range (0.01f, 0.5f);
		yield return new WaitForSeconds (shortThinkTimer);
		CR_Running = false;
	}

	/// <summary>
	/// Spawns two toothWheel objects at the crawler's pose, 1.65 s after death and 0.11 s apart.
	/// </summary>
	public IEnumerator SpawnToothWheels()
	{
		yield return new WaitForSeconds (1.65f);
		Instantiate (toothWheel, transform.position, transform.rotation);
		yield return new WaitForSeconds (0.11f);
		Instantiate (toothWheel, transform.position, transform.rotation);
	}
}
