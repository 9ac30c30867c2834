/*
 * Drives a two-phase melee enemy built on EnemyController. Start sets stats, scales health for new
 * game plus and retints materials to the scene's ambient color. FixedUpdate wakes it near the
 * player, turns and walks it toward the pathfinding target, and starts a random attack when the
 * player is straight ahead and close. It also handles both deaths: the first revives the enemy
 * with fresh health and smaller colliders, and the second spawns tooth wheels and counts the kill.
 * CR_Running is the shared busy flag that coroutines set and that blocks movement and new attacks.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.SceneManagement;

public class StrainMan : EnemyController
{
	#region VARIABLES
	public SkinnedMeshRenderer graphics;
	/// <summary>
	/// Start retints all entries. DieMaterialChange swaps through the first eight in order, so the
	/// array needs at least eight.
	/// </summary>
	public Material[] material;
	/// <summary>
	/// Set by SlideBack or from outside. While true, Slides moves the body each physics step until
	/// a raycast hits something.
	/// </summary>
	public bool backwardsSlide;
	public bool forwardSlide;
	/// <summary>
	/// 0 in the first phase and 1 once FirstDeath revives it. It picks the attack coroutines, the
	/// footstep clip and which death branch runs.
	/// </summary>
	int state;
	public GameObject extraWeapon;
	public GameObject grabWeapon;
	/// <summary>
	/// Latches the first death so its branch runs only once, even while health stays at or below
	/// zero during the revive wait.
	/// </summary>
	bool dead01;
	/// <summary>
	/// 0 when this enemy is less than 90 degrees from the player's facing and 1 when more; exactly
	/// 90 keeps the last value. Grab uses it to put the enemy in front of or behind the player.
	/// </summary>
	float playerAngle;
	Animator playerAnim;
	public AudioClip dieVoice;
	public AudioClip footstepSound01;
	public AudioClip footstepSound02;
	public AudioClip grabAttackSound;
	public AudioClip swingMedium;
	public AudioClip swingHeavy;
	public AudioClip swingShort;
	public AudioClip swingReverse;
	public AudioClip reviveSound;
	public AudioClip awakeSound;
	public AudioClip fallGround;
	KnockEffect knockEffect;

	#endregion

	#region MAIN START

	void Start()
	{
		//call base start
		Init();

		//set base enemy	
		enemyWalkSpeed = 1.4f;
		attackDistance = 0.65f;
		// Always 0 or 1, since the integer range excludes its upper bound. It is rerolled before
		// each attack.
		attackType = Random.Range(0, 2);
		// The wake radius reaches 2.2 units beyond the inherited detectionAttribute.
		detectDistance = detectionAttribute + 2.2f;
		enemyHealth = 80;
		// New game plus adds a fifth of base health per level, rounded up: level 1 gives 80 + 16 =
		// 96, and level 2 gives 80 + 32 = 112.
		enemyHealth += Mathf.Ceil(enemyHealth * ProgressManager.instance.data.newGamePlus / 5f);

		//get components
		playerAnim = player.GetComponentInChildren<Animator>();
		knockEffect = GetComponent<KnockEffect>();

		//shift materials
		AmbientLight ambLight = GameObject.Find("SceneContent").GetComponent<AmbientLight>();
		// newTint is the scene's ambient material color; an all-zero color counts as no tint.
		Color newTint = ambLight.materialColor;
		Color black = new Color(0f, 0f, 0f, 0f);
		// Read before the loop so materials fall back to the renderer's current tint.
		Color oldTint = graphics.material.GetColor("_Tint");
		foreach (Material mat in material)
        {
            // With ambient red and a material tinted white, the material becomes red. With an
            // all-zero ambient color, every material takes oldTint.
            if (newTint != black && mat.GetColor("_Tint") != newTint)
            {
				mat.SetColor("_Tint", ambLight.materialColor);
			}
			else
            {
				mat.SetColor("_Tint", oldTint);
			}
		}
	}

	#endregion

	#region UPDATE

	void Update()
	{
		//set whether player can be grabbed or not
		if (Vector3.Angle(player.forward, transform.position - player.position) < 90)
		{
			playerAngle = 0;
		}
		if (Vector3.Angle(player.forward, transform.position - player.position) > 90)
		{
			playerAngle = 1;
		}

		//call meele hit timer IF not pauzed
		if (!pauzed)
		{
			MeleeHitTimer();
		}
	}
	#endregion

	#region FIXED UPDATE

	/// <summary>
	/// Slides runs before GeneralAI and the movement block, so a slide moves the body first in each
	/// physics step. Time.deltaTime here returns the fixed step.
	/// </summary>
	void FixedUpdate()
	{
		//call slide IF not pauzed
		if (!pauzed)
		{
			Slides();
		}

		// call general 
		GeneralAI();

		#region AGGRO
		//this sets the aggro
		//if close
		//if not busy
		//if not dead

		//perform a step towards target
		if (!CR_Running && !pauzed && !trapActive)
		{
			//if in distance of pathfind target is player then wake IF not awake already
			if (Vector3.Distance(player.position, transform.position) < detectDistance && target == player && awake == false)
			{
				// Waking needs the player as pathfinding target and within detectDistance. A hit
				// also wakes it, but without this sound.
				awake = true;
				audioSource.PlayOneShot(awakeSound);
			}


			if (awake == true && enemyIsDead == false)
			{

				//run if not busy
				if (anim.GetCurrentAnimatorStateInfo(0).IsTag("Busy") == false)
				{


					//get the target from the pathfind
					if (pathFinding.target != null)
					{
						// Keeps the previous target when the pathfinder has none, so target must
						// already be set on the first awake step.
						target = pathFinding.target;
					}


					// look
					Vector3 lookAt = target.position - transform.position;
					// Flattened so the turn happens around the vertical axis only and the distance
					// checks below ignore height.
					lookAt.y = 0;

					
					    //look at target IF NOT pauzed
					if (!pauzed)
					{
						// Turns a fraction of 2 × deltaTime toward the target each step, a gradual
						// turn rather than a snap.
						transform.rotation = Quaternion.Slerp(transform.rotation, Quaternion.LookRotation(lookAt), 2 * Time.deltaTime);

					}
					else
					{
						transform.rotation = Quaternion.Slerp(transform.rotation, Quaternion.LookRotation(lookAt), 0 * Time.deltaTime);
					}

					//stop moving IF target IS not player
					if (target == player)
					{


						//move into target IF not in attack distance AND NOT running co routine OR pauzed
						if (lookAt.magnitude > 0.6 && !CR_Running && !pauzed)
						{
							// Moves along its own forward axis, which the turn above keeps
							// pointing at the target. Velocity is zeroed so physics adds no drift.
							transform.Translate(Vector3.forward * enemyWalkSpeed * Time.deltaTime);
							rb.velocity = Vector3.zero;
							anim.SetBool("Walking", true);

						}
						//but if in attack distance or co running OR pauzed, then stop
						else
						{
							transform.Translate(Vector3.forward * 0f * Time.deltaTime);
							rb.velocity = Vector3.zero;
							anim.SetBool("Walking", false);
						}

						//but also stop IF too close
						if (lookAt.magnitude < 0.6)
						{
							// Against the player it stops within 0.6 units of horizontal distance.
							// Other targets are walked to until the offset is exactly zero.
							transform.Translate(Vector3.forward * 0f * Time.deltaTime);
							rb.velocity = Vector3.zero;
							anim.SetBool("Walking", false);
						}


					}
					else //if target is NOT player
					{
						//move into target IF not in attack distance AND NOT running co routine OR pauzed
						if (lookAt.magnitude > 0f && !CR_Running && !pauzed)
						{
							transform.Translate(Vector3.forward * enemyWalkSpeed * Time.deltaTime);
							rb.velocity = Vector3.zero;
							anim.SetBool("Walking", true);

						}
						//but if in attack distance or co running OR pauzed, then stop
						else
						{
							transform.Translate(Vector3.forward * 0f * Time.deltaTime);
							rb.velocity = Vector3.zero;
							anim.SetBool("Walking", false);
						}

						//but also stop IF too close
						if (lookAt.magnitude == 0f)
						{
							transform.Translate(Vector3.forward * 0f * Time.deltaTime);
							rb.velocity = Vector3.zero;
							anim.SetBool("Walking", false);
						}
					}


				}
				else //if busy stop moving
				{
					// Any animator state tagged Busy halts walking until that state ends.
					transform.Translate(Vector3.forward * 0f * Time.deltaTime);
					rb.velocity = Vector3.zero;
					anim.SetBool("Walking", false);

				}

			}
			else //if not aware then stop movement
			{
				transform.Translate(Vector3.forward * 0f * Time.deltaTime);
				rb.velocity = Vector3.zero;
				anim.SetBool("Walking", false);
			}







		}
		//else if if game is pasued.
		else if (!enemyIsDead)
		{
			// Reached while a coroutine holds CR_Running, while paused, or while a trap is active,
			// as long as the enemy is not dead.
			transform.Translate(Vector3.forward * 0f * Time.deltaTime);
			rb.velocity = Vector3.zero;
			anim.SetBool("Walking", false);
		}
		#endregion
		// [LISTEN] PLAYER IS VISBLE CHECK
		lookangle = Vector3.Angle(transform.forward, playerGroundPoint.position - transform.position);

		#region ATTACK LOGIC
		//start attack
		if (lookangle < 10f && Vector3.Distance(player.position, transform.position) < attackDistance + 0.4f)

		{
			// Attack range means within 10 degrees of facing the player's ground point and closer
			// than attackDistance + 0.4, which is 1.05 units with the Start values.
			anim.ResetTrigger("Reflect");

			playerLookDirection = player.eulerAngles.y;

			// One attack at a time: each attack coroutine sets CR_Running, and AttackEnding clears
			// it one second after AttackEnd is called.
			if (!CR_Running)
			{
				anim.SetBool("Walking", false);

				attackType = Random.Range(0, 2);

				//attack 1
				if (attackType == 0)
				{
					//for first state
					if (state == 0)
					{
						StartCoroutine(Attack01());
					}
					//for second state
					else
					{
						StartCoroutine(Attack01s2());
					}
				}

				//attack 2
				if (attackType == 1)
				{
					//for first state
					if (state == 0)
					{
						// In the first phase the grab attack is skipped while the player's
						// animator is in a Slide-tagged state. The second phase has no such check.
						if (playerAnim.GetCurrentAnimatorStateInfo(0).IsTag("Slide") == false)
						{
							StartCoroutine(Attack02());
						}
					}
					//for second state
					else
					{
						StartCoroutine(Attack02s2());
					}
				}
			}
		}
		#endregion

		#region DIES
		if (state == 0 && enemyHealth <= 0 && !dead01)
		{
			// Cancels any pending attack, stagger or think coroutine before FirstDeath starts.
			StopAllCoroutines();
			rightWeapon.SetActive(false);
			leftWeapon.SetActive(false);
			mainWeapon.SetActive(false);
			extraWeapon.SetActive(false);
			grabWeapon.SetActive(false);
			anim.ResetTrigger("Attack01");
			anim.ResetTrigger("Attack02");
			anim.ResetTrigger("Reflect");
			anim.ResetTrigger("Grab");
			// Held true so movement and new attacks stay off until FirstDeath clears it after the
			// revive.
			CR_Running = true;
			anim.SetBool("Die01", true);
			// Both colliders stay off during the collapse; FirstDeath turns them back on with new
			// sizes.
			GetComponent<BoxCollider>().enabled = false;
			GetComponent<CapsuleCollider>().enabled = false;
			rb.velocity = transform.forward * 0f;
			StartCoroutine(FirstDeath());
			audioSource.PlayOneShot(dieVoice);
			dead01 = true;
			HitEffect();

			SceneManager.MoveGameObjectToScene(gameObject, SceneManager.GetActiveScene());




			// If the player is stuck in a grab when the first phase ends, the grab is broken. The
			// capsule, made a trigger by Grab, becomes solid again.
			if (GameObject.FindWithTag("RayCastPoint").GetComponent<Interaction>().grabStuck)
			{
				GameObject.FindWithTag("RayCastPoint").GetComponent<Interaction>().BreakLose();
				GetComponent<CapsuleCollider>().isTrigger = false;

			}


		}
		#endregion
		#region SECOND DEATH
		// Runs once: enemyIsDead is set inside, and state is already 1 from FirstDeath.
		if (state == 1 && enemyHealth <= 0 && !enemyIsDead)
		{
			StopAllCoroutines();
			rightWeapon.SetActive(false);
			leftWeapon.SetActive(false);
			mainWeapon.SetActive(false);
			extraWeapon.SetActive(false);
			grabWeapon.SetActive(false);
			anim.ResetTrigger("Attack01");
			anim.ResetTrigger("Attack02");
			anim.ResetTrigger("Reflect");
			anim.ResetTrigger("Grab");
			CR_Running = true;

			HitEffect();
			anim.SetBool("Die02", true);
			GetComponent<BoxCollider>().enabled = false;
			GetComponent<CapsuleCollider>().enabled = false;
			// Marks the final death, so the aggro block only stops movement from now on.
			enemyIsDead = true;
			rb.velocity = transform.forward * 0f;
			// Drops eight tooth wheels at the body's position: the first after 1.2 seconds, then
			// one every 0.125 seconds, the last about 2.08 seconds after death.
			StartCoroutine(SpawnToothWheels());
			audioSource.PlayOneShot(dieVoice);

			SceneManager.MoveGameObjectToScene(gameObject, SceneManager.GetActiveScene());
			// add a kill number to the kill counter
			ProgressManager.instance.GetComponent<KillCounter>().Count();

		}
		#endregion
	}
	#endregion

	#region FUNCTIONS
	/// <summary>
	/// The first phase and the revived phase use different footstep clips, chosen by state.
	/// </summary>
	public void FootStep()
	{
		if (state == 0)
		{
			audioSource.PlayOneShot(footstepSound01);
		}
		else
		{
			audioSource.PlayOneShot(footstepSound02);
		}
	}


	void Slides()
	{
		// The backward slide moves at 2 units per second against the forward axis. It stops when a
		// ray cast 0.9 units behind from rayPoint hits anything not named ToothWheelItem.
		if (backwardsSlide == true)
		{
			transform.Translate(Vector3.forward * -2 * Time.deltaTime);

			if (Physics.Raycast(rayPoint.transform.position, -transform.forward, out rayHit, 0.9f))
			{
				if (rayHit.collider != null && rayHit.collider.name != "ToothWheelItem")
				{
					StopSlide();
					print("stopped");
				}
			}
		}

		// The forward slide mirrors the backward one, with the ray cast ahead.
		if (forwardSlide == true)
		{
			transform.Translate(Vector3.forward * 2 * Time.deltaTime);

			if (Physics.Raycast(rayPoint.transform.position, transform.forward, out rayHit, 0.9f))
			{
				if (rayHit.collider != null && rayHit.collider.name != "ToothWheelItem")
				{
					StopSlide();
					print("stopped");
				}
			}
		}


	}

	/// <summary>
	/// Starts a backward slide and makes the capsule solid again, undoing the trigger state set by
	/// Grab.
	/// </summary>
	public void KickHit()
	{
		SlideBack();
		GetComponent<CapsuleCollider>().isTrigger = false;
	}

	public void Grab()
	{
		// Made a trigger so the capsule stops physically colliding while the enemy is placed
		// against the player.
		GetComponent<CapsuleCollider>().isTrigger = true;

		if (playerAngle == 0)
		{
			// Enemy in front: the player is turned to face it (enemy yaw plus 180 degrees), and
			// the enemy is placed 1.1 units ahead of the player.
			player.eulerAngles = new Vector3(0, transform.rotation.eulerAngles.y + 180, 0);
			// Parenting, setting localPosition and unparenting turn an offset in the player's
			// local space into a world position. Moving to the active scene afterwards returns the
			// object from any scene the parenting put it in.
			transform.SetParent(player);
			transform.localPosition = new Vector3(0, -0.5260606f, 1.1f);
			transform.SetParent(null);
			SceneManager.MoveGameObjectToScene(gameObject, SceneManager.GetActiveScene());
		}

		if (playerAngle == 1)
		{
			// Enemy behind: the player is turned to share the enemy's yaw, and the enemy sits 1.2
			// units behind the player.
			player.eulerAngles = new Vector3(0, transform.rotation.eulerAngles.y, 0);
			transform.SetParent(player);
			transform.localPosition = new Vector3(0, -0.5260606f, -1.2f);
			transform.SetParent(null);
			SceneManager.MoveGameObjectToScene(gameObject, SceneManager.GetActiveScene());
		}

		// The player's side of the grab starts through the Interaction on the RayCastPoint-tagged
		// object, before the Grab trigger fires.
		GameObject.FindWithTag("RayCastPoint").GetComponent<Interaction>().Grabbed01();
		anim.SetTrigger("Grab");
	}
	public void SlideBack()
	{
		backwardsSlide = true;
	}

	/// <summary>
	/// Clears both slide flags, so Slides stops moving the body from the next physics step.
	/// </summary>
	public void StopSlide()
	{
		forwardSlide = false;
		backwardsSlide = false;
		rb.velocity = transform.forward * 0;
		transform.Translate(Vector3.forward * 0 * Time.deltaTime);
	}

	public void PlayHitSound()
	{
		audioSource.PlayOneShot(hitSound, 1f);
	}
	public void MaterialChange()
	{
		StartCoroutine(DieMaterialChange());
	}

	/// <summary>
	/// The right, left and main weapons stay off while the animator is in a Reflect-tagged state.
	/// The extra and grab weapons have no such check.
	/// </summary>
	public void RightWeaponOn()
	{
		if (!anim.GetCurrentAnimatorStateInfo(0).IsTag("Reflect"))
		{
			rightWeapon.SetActive(true);
		}
	}
	public void RightWeaponOff()
	{
		rightWeapon.SetActive(false);
	}
	public void LeftWeaponOn()
	{
		if (!anim.GetCurrentAnimatorStateInfo(0).IsTag("Reflect"))
		{
			leftWeapon.SetActive(true);
		}
	}
	public void LeftWeaponOff()
	{
		leftWeapon.SetActive(false);
	}
	public void MainWeaponOn()
	{
		if (!anim.GetCurrentAnimatorStateInfo(0).IsTag("Reflect"))
		{
			mainWeapon.SetActive(true);
		}
	}
	public void MainWeaponOff()
	{
		mainWeapon.SetActive(false);
	}
	public void ExtraWeaponOn()
	{
		extraWeapon.SetActive(true);
	}
	public void ExtraWeaponOff()
	{
		extraWeapon.SetActive(false);
	}
	public void GrabWeaponOn()
	{
		grabWeapon.SetActive(true);
	}
	public void GrabWeaponOff()
	{
		grabWeapon.SetActive(false);
	}
	/// <summary>
	/// Releases CR_Running through AttackEnding one second later, which ends the attack cycle
	/// started in FixedUpdate.
	/// </summary>
	public void AttackEnd()
	{
		StartCoroutine(AttackEnding());
	}

	public override void GotHit()
	{
		// Sound, knockback and hit effect play only while health is above zero. The wake below
		// happens either way, without the awake sound.
		if (enemyHealth > 0)
		{
			audioSource.PlayOneShot(hitSound);
			knockEffect.KnockBack();
			HitEffect();
		}

		if (!awake)
		{
			awake = true;
		}

	}

	public override void GotMeleeHit()
	{

		if (enemyHealth > 0)
		{
			audioSource.PlayOneShot(hitSound);
			knockEffect.KnockBack();
			HitEffect();
		}



		if (!awake)
		{
			awake = true;
		}
	}



	public override void BlockReflect()
	{
		// Cancels every running coroutine, including a pending attack. If the enemy is still
		// alive, ShortThink then holds CR_Running for a short random pause.
		StopAllCoroutines();

		if (enemyHealth > 0)
		{
			StopAllCoroutines();
			StartCoroutine(ShortThink());
		}

		if (!awake)
		{
			awake = true;
		}
	}

	public void KickSound()
	{
		audioSource.PlayOneShot(swingShort);
	}
	public void ReverseSwing()
	{
		audioSource.PlayOneShot(swingReverse);
	}
	public void SwingHeavy()
	{
		audioSource.PlayOneShot(swingHeavy);
	}
	public void SwingMedium()
	{
		audioSource.PlayOneShot(swingMedium);
	}
	public void FallGround()
	{
		audioSource.PlayOneShot(fallGround);
	}
	public void ReviveSound()
	{
		audioSource.PlayOneShot(reviveSound);
	}
	#endregion

	#region ENUMERATORS

	IEnumerator AttackEnding()
	{
		// The one-second hold keeps a new attack from starting right after AttackEnd is called.
		yield return new WaitForSeconds(1f);
		CR_Running = false;
	}

	public IEnumerator Attack01()
	{
		CR_Running = true;
		rb.velocity = transform.forward * 0;
		// A random wind-up of 0.3 to 0.7 seconds before the attack flag is set. CR_Running is
		// already true, so the enemy stands still meanwhile.
		shortThinkTimer = Random.Range(0.3f, 0.7f);
		yield return new WaitForSeconds(shortThinkTimer);
		anim.SetBool("Attack01", true);
	}

	public IEnumerator Attack02()
	{
		CR_Running = true;
		rb.velocity = transform.forward * 0;
		shortThinkTimer = Random.Range(0.3f, 0.7f);
		yield return new WaitForSeconds(shortThinkTimer);
		anim.SetBool("Attack02", true);
		// Only the first-phase grab attack plays grabAttackSound. Attack02s2 sets the same
		// animator flag silently.
		audioSource.PlayOneShot(grabAttackSound);
	}

	public IEnumerator Attack01s2()
	{
		CR_Running = true;
		rb.velocity = transform.forward * 0;
		shortThinkTimer = Random.Range(0.3f, 0.7f);
		yield return new WaitForSeconds(shortThinkTimer);
		anim.SetBool("Attack01", true);
	}

	public IEnumerator Attack02s2()
	{
		CR_Running = true;
		rb.velocity = transform.forward * 0;
		shortThinkTimer = Random.Range(0.3f, 0.7f);
		yield return new WaitForSeconds(shortThinkTimer);
		anim.SetBool("Attack02", true);
	}





	//called to transition from first death to second
	public IEnumerator FirstDeath()
	{
		BoxCollider boxCol = GetComponent<BoxCollider>();
		CapsuleCollider capCol = GetComponent<CapsuleCollider>();


		// Die01 is cleared after half a second. State becomes 1 here, before the revive, so
		// FootStep switches clips from this point.
		yield return new WaitForSeconds(0.5f);
		anim.SetBool("Die01", false);
		state = 1;

		//return health
		enemyHealth = 70;
		// Uses the same new game plus scaling as Start: level 1 gives 70 + 14 = 84, and level 2
		// gives 70 + 28 = 98.
		enemyHealth += Mathf.Ceil(enemyHealth * ProgressManager.instance.data.newGamePlus / 5f);

		// Lies down three more seconds before Revive. The colliders come back shorter (box height
		// 0.8, capsule height 0.66), and walk speed rises from 1.4 to 2.
		yield return new WaitForSeconds(3f);
		anim.SetTrigger("Revive");
		boxCol.enabled = true;
		boxCol.center = new Vector3(0, 0.4f, 0);
		boxCol.size = new Vector3(0.6f, 0.8f, 0.6f);

		GetComponent<CapsuleCollider>().enabled = true;
		capCol.center = new Vector3(0, 0.33f, 0);
		capCol.height = 0.66f;
		enemyWalkSpeed = 2f;
		yield return new WaitForSeconds(1f);

		// Cleared 4.5 seconds after the first death, which ends the revive hold.
		CR_Running = false;
	}

	//extra hit stagger, like if he gets hit during a specific window
	public IEnumerator HitStagger()
	{
		rightWeapon.SetActive(false);
		audioSource.pitch = 1f;
		PlayHitSound();
		yield return new WaitForSeconds(0.05f);
		// Blocks movement and attacks for 0.3 seconds, starting 0.05 seconds after the hit sound.
		CR_Running = true;
		rb.velocity = transform.forward * 10 * Time.deltaTime;
		yield return new WaitForSeconds(0.3f);
		CR_Running = false;
	}

	//meele hit stagger
	public IEnumerator MeleeHitStagger()
	{
		rightWeapon.SetActive(false);
		audioSource.pitch = 1f;
		PlayHitSound();
		yield return new WaitForSeconds(0.05f);
		// The melee stagger holds CR_Running for 0.8 seconds in all, longer than HitStagger's 0.3.
		CR_Running = true;
		yield return new WaitForSeconds(0.3f);
		yield return new WaitForSeconds(0.5f);
		CR_Running = false;
	}

	//short pause before acting again
	public IEnumerator ShortThink()
	{
		CR_Running = true;
		rb.velocity = transform.forward * 0;
		// A pause of 0.05 to 0.5 seconds, drawn from a range below the attack wind-up.
		shortThinkTimer = Random.Range(0.05f, 0.5f);
		yield return new WaitForSeconds(shortThinkTimer);
		CR_Running = false;
	}

	//spawn the tooth wheels when he dies
	public IEnumerator SpawnToothWheels()
	{
		yield return new WaitForSeconds(1.2f);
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

	IEnumerator DieMaterialChange()
	{
		// Steps through material[0] to material[7] with delays growing from 0.35 to 1 second,
		// about 4.57 seconds in all.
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

	#endregion
}
