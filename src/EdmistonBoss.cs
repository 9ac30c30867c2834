/*
 * Runs a boss enemy that stays asleep, with its health held up, until a jump animation wakes it.
 * Awake, it turns toward and walks at its target, attacks when the player is close and in front,
 * and staggers when hit. At zero health it gives the player items, spawns tooth wheels and starts
 * its death effects. FixedUpdate does most of the work, and the coroutines share the CR_Running
 * flag: while it is true, walking and new attacks are blocked. The public no-argument methods have
 * no caller in this file.
 */
using System.Collections.Generic;
using UnityEngine;
using System.Collections;
using UnityEngine.UI;

public class EdmistonBoss : EnemyController
{
    public SkinnedMeshRenderer graphics;
    /// <summary>
    /// Stepped through by DieMaterialChange, which reads indices 0 to 7, so the array needs at
    /// least eight entries.
    /// </summary>
    public Material[] material;
    public bool backwardsSlide;
	public EdmistonMachine machine;
	public bool cutsceneRun;
	/// <summary>
	/// Counts up during cutsceneRun and is never reset here.
	/// </summary>
	private float runTimer;
	public Transform JumpEndPos;
	public GameObject lifeBarObject;
	public Image lifeMeter;
	public Canvas lifeBarCanvas;
	public GameObject shadow;
	public Transform pulseMeterItem;
	public WireLine wire01;
	public WireLine wire02;
	public WireLine wire03;
	public WireLine wire04;
	public Arms arms01;
	public Arms arms02;
	public Arms arms03;
	public Arms arms04;
	public Arms arms05;
	public Arms arms06;
	//Sound
	public AudioClip cutsceneVoice03;
	public AudioClip pain01Sound;
	public AudioClip pain02Sound;
	public AudioClip pain03Sound;
	public AudioClip pain04Sound;
	public AudioClip pain05Sound;
	public AudioClip dieSound;
	public AudioClip introVoice;
	public AudioClip swingWeapon;
	public AudioClip beamUpSound;
	public AudioClip nowYouWillPay;
	public AudioClip laugh;
	/// <summary>
	/// Counts only while the Idle-tagged state is playing, and is reset only when the laugh plays.
	/// </summary>
	private float laughTimer;
	public AudioSource extraAudio;
	public AudioClip footStep;
	private KnockEffect knockEffect;
	// Use this for initialization
	void Start () {
		
		Init();
		
		enemyWalkSpeed = 1.8f;
		attackDistance = 0.65f;
		attackType = Random.Range(0, 2);
		detectDistance = detectionAttribute + 6.5f;
		// Set huge so the boss can't die before waking; FixedUpdate lowers it to 130 once the
		// machine's health drops below 130.
		enemyHealth = 1000000000;
		knockEffect = GetComponent<KnockEffect>();

	}
	// Update is called once per frame
	void Update () {

		if (!enemyIsDead && !pauzed)
		{
			if (anim.GetCurrentAnimatorStateInfo(0).IsTag("Idle"))
			{
				laughTimer += Time.deltaTime;

				// Needs more than 50 seconds in Idle, counted over one or more Idle spells, and a
				// silent audioSource, so the laugh never cuts off another clip.
				if(laughTimer > 50 && !audioSource.isPlaying)
				{
					audioSource.PlayOneShot(laugh);
					laughTimer = 0;
				}

			}

		}
		if (!pauzed)
		MeleeHitTimer();
	}

	void FixedUpdate()
	{
		
		if (!pauzed)
		DeathSlides();

		// Walks forward at enemyWalkSpeed for 0.6 seconds, then fires "Next" so the animator can
		// leave the cutscene run.
		if (cutsceneRun == true)
		{
			transform.Translate(Vector3.forward * enemyWalkSpeed * Time.deltaTime);
			rb.velocity = Vector3.zero;
			runTimer += 1 * Time.deltaTime;
			if(runTimer > 0.6f)
			{
				cutsceneRun = false;
				anim.SetTrigger("Next");
			}
		}

		if (anim.GetCurrentAnimatorStateInfo(0).IsTag("Jump"))
		{
			// Moves the boss toward JumpEndPos at 2.1 units per second for as long as a
			// Jump-tagged state plays.
			transform.position = Vector3.MoveTowards(transform.position, JumpEndPos.position, 2.1f * Time.deltaTime);
		}

		if (awake == false)
		{
			if (anim.GetCurrentAnimatorStateInfo(0).IsTag("Jump"))
			{
				// Wakes only near the end of the jump (over 90% done) and not mid-transition; the
				// capsule then stops being a trigger and collides physically.
				if (anim.GetCurrentAnimatorStateInfo(0).normalizedTime > 0.9f && !anim.IsInTransition(0))
				{
					awake = true;
					GetComponent<CapsuleCollider>().isTrigger = false;

				}
			}
			
		}

		GeneralAI();
		// While asleep, the boss's own health is reset to 130 on every physics step once the
		// machine is below 130, so hits before waking don't stick.
		if(awake == false && machine.enemyHealth < 130)
		{
			enemyHealth = 130;
		}
		if(awake == true && enemyIsDead == false)
		{
			HealthMeter();
		}

		// CR_Running or an active trap freezes all walking; the frozen branches still zero the
		// velocity so physics can't push the boss.
		if (CR_Running == false && trapActive == false)
		{
			if (awake == true && enemyIsDead == false)
			{
				if (pathFinding.target != null)
				{
					target = pathFinding.target;
				}
				Vector3 targetDirection = target.position - transform.position;
				targetDirection.y = 0;

				if (pauzed == false)
				{
					transform.rotation = Quaternion.Slerp(transform.rotation, Quaternion.LookRotation(targetDirection), 1.6f * Time.deltaTime);
				}
				else
				{
					// A Slerp factor of 0 keeps the current rotation, so a paused boss doesn't
					// turn.
					transform.rotation = Quaternion.Slerp(transform.rotation, Quaternion.LookRotation(targetDirection), 0 * Time.deltaTime);
				}

				if (target == player.transform)
				{
					// Toward the player it stops within 0.6 units; other targets are walked to
					// until the distance is exactly zero.
					if (targetDirection.magnitude > 0.6)
					{
						if (CR_Running == false)
						{
							if (pauzed == false)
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
						}
					}
					else
					{
						transform.Translate(Vector3.forward * 0 * Time.deltaTime);
						rb.velocity = Vector3.zero;
						anim.SetBool("Walking", false);
					}

					if (targetDirection.magnitude < 0.6)
					{
						transform.Translate(Vector3.forward * 0 * Time.deltaTime);
						rb.velocity = Vector3.zero;
						anim.SetBool("Walking", false);
					}
				}
				else
				{
					if (targetDirection.magnitude > 0)
					{
						if (CR_Running == false)
						{
							if (pauzed == false)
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
						}
					}
					else
					{
						transform.Translate(Vector3.forward * 0 * Time.deltaTime);
						rb.velocity = Vector3.zero;
						anim.SetBool("Walking", false);
					}

					if (targetDirection.magnitude == 0)
					{
						transform.Translate(Vector3.forward * 0 * Time.deltaTime);
						rb.velocity = Vector3.zero;
						anim.SetBool("Walking", false);
					}


				}

			}
			else
			{
				transform.Translate(Vector3.forward * 0 * Time.deltaTime);
				rb.velocity = Vector3.zero;
				anim.SetBool("Walking", false);
			}
		}
		else
		{
			if(enemyIsDead == false)
			{
				transform.Translate(Vector3.forward * 0 * Time.deltaTime);
				rb.velocity = Vector3.zero;
				anim.SetBool("Walking", false);
			}
			
		}

		// Attack check: within 15 degrees of facing the player and closer than attackDistance +
		// 0.75 (0.65 + 0.75 = 1.4 units). Attack01 sets CR_Running at once, so only one attack
		// starts until AttackEnding clears it.
		lookangle = Vector3.Angle(transform.forward, playerGroundPoint.position - transform.position);

		if (lookangle < 15)
		{
			if (Vector3.Distance(player.position, transform.position) < attackDistance + 0.75f)
			{
				playerLookDirection = player.eulerAngles.y;
				if (CR_Running == false)
				{
					anim.SetBool("Walking", false);
					print("Attack");
					StartCoroutine(Attack01());
				}
			}
		}
		
		playerLookDirectionReturnValue = playerFacingDirection.transform.localEulerAngles.y;
		hitDirection = playerDetector.GetComponent<GetPlayerDirection>().theDirection;

		// Runs once: setting enemyIsDead sends later frames to the else branch. StopAllCoroutines
		// drops pending attacks and staggers, and CR_Running stays true so the boss neither walks
		// nor attacks again.
		if (enemyHealth <= 0 && enemyIsDead == false)
		{
			GameObject.FindWithTag("MusicPlayer").GetComponent<MusicPlayer>().QuickFadeOutMusic();
			StopAllCoroutines();
			CR_Running = true;
			// Shop unlocks are granted only on a first playthrough; the extra ammo stock is
			// granted only when newGamePlus is above 0.
			if(ProgressManager.instance.data.newGamePlus == 0)
			{
				ProgressManager.instance.data.shopUnlocks += 1;
			}
			ProgressManager.instance.data.martinAmmoStock += 3;
			ProgressManager.instance.data.healItemStock += 3;
			if (ProgressManager.instance.data.newGamePlus > 0)
			{
				ProgressManager.instance.data.luisAmmoStock += 3;
			}
			ProgressManager.instance.data.bobAmmoStock += 3;
			anim.SetTrigger("Die");
			GetComponent<BoxCollider>().enabled = false;
			GetComponent<CapsuleCollider>().enabled = false;
			enemyIsDead = true;
			rb.velocity = transform.forward * 0;
			StartCoroutine(SpawnToothWheels());
			lifeBarObject.SetActive(false);
			ProgressManager.instance.data.boss01Defeated = true;
			audioSource.PlayOneShot(dieSound);
			HitEffect();

			arms01.bossFinished = true;
			arms02.bossFinished = true;
			arms03.bossFinished = true;
			arms04.bossFinished = true;
			arms05.bossFinished = true;
			arms06.bossFinished = true;

			if(AchievementManager.instance != null)
			{
				AchievementManager.instance.BeatEdmiston();
			}

		}
		else if (enemyHealth <= 0 && enemyIsDead == true)
		{
			// Fires "Die" again whenever the animator is outside a Die-tagged state and not in a
			// transition, so the boss stays in its death pose.
			if (!anim.GetCurrentAnimatorStateInfo(0).IsTag("Die") && !anim.IsInTransition(0))
			{
				anim.SetTrigger("Die");
			}
		}
	}

	public void FootStep()
	{
		// Varies the pitch by ±10% so repeated steps don't sound the same; SwingSound does the
		// same.
		extraAudio.pitch = Random.Range(0.9f, 1.1f);
		extraAudio.PlayOneShot(footStep);
	}

	public void PlayIntroVoice()
	{
		audioSource.PlayOneShot(nowYouWillPay);
	}

	public void HideShadow()
	{
		shadow.SetActive(false);
	}

	public void ShowShadow()
	{
		shadow.SetActive(true);
	}

	public void StartSlide()
	{
		backwardsSlide = true;
	}

	public void PlayCutsceneVoice03()
	{
	}

	public void BeamUpSound()
	{
		audioSource.PlayOneShot(beamUpSound, 1f);
	}

	/// <summary>
	/// Slides backward at 2 units per second while backwardsSlide is set. A ray 0.9 units long cast
	/// behind rayPoint ends the slide on any collider except one named "ToothWheelItem", so the
	/// spawned wheels don't stop it.
	/// </summary>
	void DeathSlides()
	{
		if(backwardsSlide == true)
		{
			transform.Translate(Vector3.forward * -2 * Time.deltaTime);
			
			if (Physics.Raycast(rayPoint.transform.position, -transform.forward, out rayHit, 0.9f))
			{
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
		backwardsSlide = false;
		rb.velocity = transform.forward * 0;
		transform.Translate(Vector3.forward * 0 * Time.deltaTime);
	}

	public override void GotHit()
	{
		// Cancels any pending attack or think coroutine, so CR_Running is left to HitStagger to
		// set and clear.
		StopAllCoroutines();
		if (enemyHealth > 0)
		{
			StopAllCoroutines();
			StartCoroutine(HitStagger());
			knockEffect.KnockBack();
			HitEffect();

		}
	}

	public override void GotMeleeHit()
	{
		StopAllCoroutines();
		if (enemyHealth > 0)
		{
			StopAllCoroutines();
			StartCoroutine(MeleeHitStagger());
			knockEffect.KnockBack();
			HitEffect();
		}
	}

	public override void BlockReflect()
	{
		StopAllCoroutines();
		if (enemyHealth > 0)
		{
			StopAllCoroutines();
			// A blocked or reflected hit costs the boss a short pause of 0.05–0.5 seconds instead
			// of a stagger.
			ShortThinkStart();
		}
	}

	public void PlayHitSound()
	{
		if (awake == true)
		{
			audioSource.PlayOneShot(hitSound, 1f);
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

	public void WeaponOn()
	{
		rightWeapon.SetActive(true);
	}

    public void WeaponOff()
    {
        rightWeapon.SetActive(false);
        StartCoroutine(AttackEnding());

    }

    private void HealthMeter()
	{
		if (!lifeBarObject.activeSelf)
		{
			lifeBarObject.SetActive(true);
		}

		lifeBarCanvas.worldCamera = Camera.main;
		// Bar height is floor(health) / 720 × 590 pixels at a fixed width of 16; for example, 360
		// health gives 295 and 130 gives about 106.6.
		lifeMeter.rectTransform.sizeDelta = new Vector2(16, (Mathf.Floor(enemyHealth) / 720f) * 590);

	}

	public void LandingSound()
	{
		ShowShadow();
	}

	public void SwingSound()
	{
		extraAudio.pitch = Random.Range(0.9f, 1.1f);
		extraAudio.PlayOneShot(swingWeapon, 1.1f);
	}

	/// <summary>
	/// Started by WeaponOff; the 0.7 second wait is the cooldown before another attack or any
	/// walking.
	/// </summary>
	IEnumerator AttackEnding()
    {
        yield return new WaitForSeconds(0.7f);
        CR_Running = false;
    }

    /// <summary>
    /// Holds CR_Running for a random 0.05–0.5 seconds before triggering the attack; only
    /// AttackEnding clears it afterwards.
    /// </summary>
    public IEnumerator Attack01()
    {

        CR_Running = true;
        rb.velocity = this.transform.forward * 0;
        shortThinkTimer = Random.Range(0.05f, 0.5f);
        yield return new WaitForSeconds(shortThinkTimer);
        anim.SetTrigger("Attack");

    }


    public IEnumerator ShortThink()
    {
        CR_Running = true;
        rb.velocity = this.transform.forward * 0;
        shortThinkTimer = Random.Range(0.05f, 0.5f);
        yield return new WaitForSeconds(shortThinkTimer);
        CR_Running = false;
    }

    public IEnumerator HitStagger()
	{
		
		
		rightWeapon.SetActive(false);
		// Pain sounds play only when nothing else is playing and the boss is awake.
		// Random.Range(0, 5) returns 0 to 4, so each of the five clips has the same chance.
		if (!audioSource.isPlaying)
		{
			if (awake == true)
			{
				audioSource.pitch = 1f;
				PlayHitSound();
				int a = Random.Range(0, 5);
				if (a == 0)
				{
					audioSource.PlayOneShot(pain01Sound);
				}
				if (a == 1)
				{
					audioSource.PlayOneShot(pain02Sound);
				}
				if (a == 2)
				{
					audioSource.PlayOneShot(pain03Sound);
				}

				if (a == 3)
				{
					audioSource.PlayOneShot(pain04Sound);
				}
				if (a == 4)
				{
					audioSource.PlayOneShot(pain05Sound);
				}

			}
		}


		yield return new WaitForSeconds(0.05f);
		CR_Running = true;
		// Sets a small forward velocity from one frame's deltaTime, then blocks movement for 0.3
		// seconds.
		rb.velocity = this.transform.forward * 10 * Time.deltaTime;
		yield return new WaitForSeconds(0.3f);
		CR_Running = false;
	}

	public IEnumerator MeleeHitStagger()
	{


		rightWeapon.SetActive(false);
		if (!audioSource.isPlaying)
		{
			if (awake == true)
			{
				audioSource.pitch = 1f;
				PlayHitSound();
				int a = Random.Range(0, 5);
				if (a == 0)
				{
					audioSource.PlayOneShot(pain01Sound);
				}
				if (a == 1)
				{
					audioSource.PlayOneShot(pain02Sound);
				}
				if (a == 2)
				{
					audioSource.PlayOneShot(pain03Sound);
				}

				if (a == 3)
				{
					audioSource.PlayOneShot(pain04Sound);
				}
				if (a == 4)
				{
					audioSource.PlayOneShot(pain05Sound);
				}

			}
		}


		// Locks movement for 0.85 seconds in all, then ShortThink adds another 0.05–0.5 seconds
		// before the boss acts again.
		yield return new WaitForSeconds(0.05f);
		CR_Running = true;
		yield return new WaitForSeconds(0.3f);
		yield return new WaitForSeconds(0.5f);
		CR_Running = false;
		ShortThinkStart();
	}

	public IEnumerator SpawnToothWheels()
	{
		// Spawns twelve wheels at the boss, the first 1.2 seconds after death and the rest 0.125
		// seconds apart, the last at 2.575 seconds.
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
		// The delays grow from 0.35 to 1 second, then hold 2.5 seconds on the last material.
		// "Next" fires 7.07 seconds after the start, and the pulse meter moves 1.5 seconds after
		// that.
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
		yield return new WaitForSeconds(2.5f);
		anim.SetTrigger("Next");
		wire01.StartRender();
		wire02.StartRender();
		wire03.StartRender();
		wire04.StartRender();
		yield return new WaitForSeconds(1.5f);
		// Places the pulse meter item 0.085 units above the boss's position.
		pulseMeterItem.position = new Vector3(transform.position.x, transform.position.y + 0.085f, transform.position.z);

	}

	public void EdIsAngry()
	{
		audioSource.PlayOneShot(nowYouWillPay);
	}
}
