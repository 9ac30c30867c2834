/*
 * Runs a grabbing enemy with very large health whose hit handlers only emit particles. It chases
 * the player, and when the player is within 1.1 units and 20 degrees ahead it sets the Grab
 * animation; Grab then opens grabCol for a short window. GrabAttack pins the player to locPoint,
 * and Update drains health every 0.7 s while holding. Key presses fill a counter that frees the
 * player through GetLose, after which a cooldown blocks new grabs. When ShadowOff sets playerDied,
 * FixedUpdate lifts the enemy upward every step.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.Rendering;


public class Barbara : EnemyController
{
	Animator playerAnim;
	bool holding;
	float holdPainTimer;
	float loseTapper;
	Vector3 originalLocation;
	float coolDown;
	bool coolDownActive;
	public GameObject grabCol;
	float GrabTimer;
	float grabDamage = 6;
	float playerDist;
	public GameObject blobShadow;
	public Transform locPoint;
	bool playerDied;
	public AudioClip flyUpSound;
	public AudioClip squeezeSound;

	// Use this for initialization
	void Start()
	{
		Init();

		enemyWalkSpeed = 1.75f;
		attackDistance = 0.75f;
		// Health this large is effectively never used up, and GotHit and GotMeleeHit only emit
		// particles.
		enemyHealth = 10000000000f;
		audioSource = GetComponent<AudioSource>();

		playerAnim = player.GetComponentInChildren<Animator>();

		// Scaling is floor(6 × n / 2), so New Game Plus level 1 gives 9 damage and level 2 gives
		// 12.
		grabDamage += Mathf.Floor((grabDamage * ProgressManager.instance.data.newGamePlus) / 2);
	}

	void FixedUpdate () {
		GeneralAI();
		Movement();

		if(playerDied)
			FlyUp();
	}

	// Update is called once per frame
	void Update()
	{
		if (pauzed)
			return;

		if(holding && !playerDied)
		{
			transform.Translate((Vector3.forward * 0) * 1 * Time.deltaTime);
	     	rb.velocity = Vector3.zero;

	     	if (audioSource.pitch != 1)
			 		audioSource.pitch = 1;

			if (!audioSource.isPlaying)
				 		audioSource.Play();
			
			// One squeeze per 0.7 s of holding; at 6 damage this comes to about 8.6 health per
			// second.
			holdPainTimer += 1 * Time.deltaTime;
			if(holdPainTimer > 0.7f)
			{
				holdPainTimer = 0;
				
				ProgressManager.instance.data.PlayerHealth -= grabDamage;
				audioSource.PlayOneShot(squeezeSound, 0.7f);
				if(ProgressManager.instance.data.PlayerHealth <= 0)
				{
					// With a resurrection orb the player is freed, and coolDown starts at -3, so
					// the cooldown lasts 4.5 s instead of 1.5 s.
					if(ProgressManager.instance.data.resurectOrb == 1)
					{
						GetLose();
						coolDown = -3;
						coolDownActive = true;
					}
					else
					{
						playerAnim.speed = 0.15f;
						anim.SetTrigger("Launch");
					}
					
					
					
				}
			}

			if (Input.anyKeyDown)
			{
				// Each key press adds 1 + quickLose, and the player breaks free once the total
				// passes 48; with quickLose at 0 that takes 49 presses.
				loseTapper += (1f + ProgressManager.instance.data.quickLose);
				if (loseTapper > 48f)
				{
					loseTapper = 0f;

					GetLose();
				}
			}

		}

		if(coolDownActive)
		{
			coolDown += Time.deltaTime;
			if(coolDown > 1.5f)
			{
				coolDown = 0f;
				coolDownActive = false;
			}
		}


		// A new grab is considered only when no cooldown is running and grabCol is closed.
		if (!coolDownActive && !grabCol.activeSelf)
		{
			lookangle = Vector3.Angle(transform.forward, playerGroundPoint.position - transform.position);
			if (lookangle < 20 && Vector3.Distance(player.position, transform.position) < 1.1f)
			{
				playerLookDirection = player.eulerAngles.y; 
				if (!CR_Running)
				{
					anim.SetBool("Grab", true);
				}
			}

		}

		if(grabCol.activeSelf)
		{
			// grabCol stays open for about 0.3 s; if GrabAttack has not run by then, the collider
			// closes and the Grab animation ends.
			GrabTimer += Time.deltaTime;
			if (GrabTimer > 0.3f)
			{
				GrabTimer = 0;
				grabCol.SetActive(false);
				anim.SetBool("Grab", false);
			}
		}


	}

	public override void GotHit()
	{
		hitParticles.Emit(8);
	}
	public override void GotMeleeHit()
	{
		hitParticles.Emit(8);
	}

	/// <summary>
	/// Does nothing if the player is already in a Grabbed-tagged state. It stores originalLocation
	/// so GetLose can return the player there, disables the player capsule, and parents the player
	/// to locPoint with zero local position and rotation to pin them in place.
	/// </summary>
	public void GrabAttack()
	{
		grabCol.SetActive(false);
		GrabTimer = 0f;

		if (!playerAnim.GetCurrentAnimatorStateInfo(0).IsTag("Grabbed"))
		{

			originalLocation = player.position;

			player.GetComponent<CapsuleCollider>().enabled = false;
			anim.SetBool("Grab", true);

			GameObject.FindWithTag("RayCastPoint").GetComponent<Interaction>().Grabbed01();
			playerAnim.SetInteger("Grabbed", 1);
			holding = true;

			player.eulerAngles = transform.eulerAngles;

			player.SetParent(locPoint);

			player.localPosition = new Vector3(0, 0, 0);
			player.localEulerAngles = new Vector3(0, 0, 0);

			playerAnim.GetComponent<AlisaAnimationEvents>().HideShadow();
		}
	}

	public void GetLose()
	{
		player.SetParent(null);
		// This comes after unparenting because DontDestroyOnLoad applies only to root objects.
		DontDestroyOnLoad(player);

		playerAnim.SetInteger("Grabbed", 0);

		player.position = originalLocation;
		player.eulerAngles = new Vector3(0 , player.eulerAngles.y, 0 );

		holding = false;
		StartCoroutine(BreakingLose());

		audioSource.Stop();

		coolDownActive = true;
		anim.SetBool("Grab", false);

		playerAnim.GetComponent<AlisaAnimationEvents>().ShowShadow();
	}

	/// <summary>
	/// The player capsule is re-enabled after 0.3 s, but only if the player still has health.
	/// </summary>
	IEnumerator BreakingLose()
	{
		yield return new WaitForSeconds(0.3f);

		if (ProgressManager.instance.data.PlayerHealth > 0)
			player.GetComponent<CapsuleCollider>().enabled = true;

		GameObject.FindWithTag("RayCastPoint").GetComponent<Interaction>().BreakLose();

	}

	public void Grab()
	{
		grabCol.SetActive(true);
	}

	void Movement()
	{


		// The enemy moves only when it is not busy with an action, not opening a grab and not
		// holding the player.
		if (!CR_Running && !grabCol.activeSelf && !holding)
		{

			if (!enemyIsDead)
			{

				if (pathFinding.target != null)
				{
					target = pathFinding.target;
				}

				Vector3 moveDirection = target.position - transform.position;
				moveDirection.y = 0;

				if (!pauzed)
				{
					transform.rotation = Quaternion.Slerp(transform.rotation, Quaternion.LookRotation(moveDirection), 1.5f * Time.deltaTime);
				}
				else
				{
					transform.rotation = Quaternion.Slerp(transform.rotation, Quaternion.LookRotation(moveDirection), 0 * Time.deltaTime);
				}

				if (target == player)
				{

					if (moveDirection.magnitude > 0.7 && CR_Running == false && pauzed == false)
					{
						transform.Translate((Vector3.forward * enemyWalkSpeed) * 1 * Time.deltaTime);
						rb.velocity = Vector3.zero;
					}
					else
					{
						transform.Translate((Vector3.forward * 0) * 1 * Time.deltaTime);
						rb.velocity = Vector3.zero;
					}

					if (moveDirection.magnitude < 0.7)
					{
						transform.Translate((Vector3.forward * 0) * 1 * Time.deltaTime);
						rb.velocity = Vector3.zero;
					}
				}
				else
				{
					if (moveDirection.magnitude > 0 && CR_Running == false && pauzed == false)
					{
						transform.Translate((Vector3.forward * enemyWalkSpeed) * 1 * Time.deltaTime);
						rb.velocity = Vector3.zero;
					}
					else
					{
						transform.Translate((Vector3.forward * 0) * 1 * Time.deltaTime);
						rb.velocity = Vector3.zero;
					}

					if (moveDirection.magnitude == 0)
					{
						transform.Translate((Vector3.forward * 0) * 1 * Time.deltaTime);
						rb.velocity = Vector3.zero;
					}
				}
			}
			else if(enemyIsDead || holding)
			{
				transform.Translate((Vector3.forward * 0) * 1 * Time.deltaTime);
				rb.velocity = Vector3.zero;

				Vector3 lookDirection = target.position - transform.position;
				lookDirection.y = 0;

			}
		}
		else
		{

			transform.Translate((Vector3.forward * 0) * 1 * Time.deltaTime);
			rb.velocity = Vector3.zero;
		}

		playerDist = Vector3.Distance(transform.position, player.position);
		// MoveState is 2.1 − distance / 3, so 3 units gives 1.1 and 6.3 units gives 0.
		anim.SetFloat("MoveState", -(playerDist/3) + 2.1f);

	}

	/// <summary>
	/// Rises 8 units per second and hides the blob shadow.
	/// </summary>
	void FlyUp()
	{
		transform.Translate(Vector3.up * 8 * Time.deltaTime);
    	rb.velocity = Vector3.zero;
		blobShadow.SetActive(false);
	}

	/// <summary>
	/// Sets playerDied, which makes FixedUpdate call FlyUp on every later step.
	/// </summary>
	public void ShadowOff()
	{
		blobShadow.SetActive(false);
		playerDied = true;
		hitParticles.Emit(10);
		audioSource.PlayOneShot(flyUpSound);
	}

}
