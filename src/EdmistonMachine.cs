/*
 * Drives a boss machine whose head, body and three discs each turn on their own. Each frame,
 * Update spins the rotpoint objects while rotate is set. MakeRotationData eases each RotpointData
 * object toward its lookpoint in the horizontal plane, and LateUpdate copies only the resulting
 * yaw onto the visible parts. Once activated, Update also runs the random attack cycle, the life
 * bar and the turning platform. When health drops below 130, MachineBreak shuts all of this down
 * and a short delay later hands off to the cutscene manager's second phase. Public weapon and
 * sound methods switch attack objects, hammer colliders and one-shot clips.
 */
using UnityEngine;
using System.Collections;
using UnityEngine.SceneManagement;
using UnityEngine.UI;

public class EdmistonMachine : EnemyController {


	public Transform head;
	public Transform body;
	public Transform disc01;
	public Transform disc02;
	public Transform disc03;

	public bool rotate;
	public Transform bodyRotpoint;
	public Transform headRotpoint;
	public Transform disc01Rotpoint;
	public Transform disc02Rotpoint;
	public Transform disc03Rotpoint;

	public Transform bodyLookpoint;
	public Transform headLookpoint;
	public Transform disc01Lookpoint;
	public Transform disc02Lookpoint;
	public Transform disc03Lookpoint;

	public Transform bodyRotpointData;
	public Transform headRotpointData;
	public Transform disc01RotpointData;
	public Transform disc02RotpointData;
	public Transform disc03RotpointData;

	public bool activated;
	/// <summary>
	/// attackTimer counts up only while the Animator is in an Idle-tagged state; attackTimerMax is
	/// the wait before the next attack is picked.
	/// </summary>
	float attackTimer;
	float attackTimerMax;

	public GameObject lifeBarObject;
	public Image lifeMeter;

	public Transform platform;
	float animationDelay = 0;
	bool startAnimationDelay = false;
	/// <summary>
	/// Scales both the part spin and the platform turn; it starts at 1 and is halved once on
	/// activation.
	/// </summary>
	float speed = 1f;
	float platformSpeed = 28f;
	bool platformMoving = false;
	public Canvas lifeBarCanvas;

	public GameObject weapon01;
	public GameObject weapon02;
	public GameObject weapon03;
	public GameObject weapon04;

	public GameObject weapon01Sub;
	public GameObject weapon02Sub;
	public GameObject weapon03Sub;
	public GameObject weapon04Sub;

	public GameObject weapon05_1;
	public GameObject weapon05_2;
	public GameObject weapon05_3;
	public GameObject weapon05_4;

	//MELEE
	public GameObject hammerCol01;
	public GameObject hammerCol02;
	public GameObject hammerCol03;
	public GameObject hammerCol04;

	public GameObject discDamageCollider;
	/// <summary>
	/// Seconds the disc damage collider has been off during the fight; past 2 it is switched back
	/// on.
	/// </summary>
	float discColliderTimer = 0;

	public EdmistonBossIntroCutscene cutsceneManager;
	public ParticleSystem sparks;
	public ParticleSystem smoke;

	public AudioClip machineBreakSound;
	public AudioClip hammerHitSound;
	public AudioClip mechanicSound;
	public AudioClip fistEject;
	public GameObject brokenMachineCol;

	/// <summary>
	/// Health at the start of the fight, after the new game plus bonus, used as the full length of
	/// the life bar.
	/// </summary>
	float maxHealth;

	void Start()
	{
		// Init runs first because it fills player, audioSource and meshRenderer, which Update
		// relies on.
		Init();
		anim = GetComponent<Animator>();
		enemyHealth = 720;
		attackTimerMax = Random.Range(0.5f, 1.6f);
		// Each new game plus level adds a fifth of the base health, rounded up: at level 1, 720 +
		// ceil(144) gives 864, and at level 2 it gives 1008.
		enemyHealth += Mathf.Ceil(enemyHealth * ProgressManager.instance.data.newGamePlus / 5);
		maxHealth = enemyHealth;
	}

	void Update()
	{
		if (pauzed) { 
			return;
		}

		if(meshRenderer != null)
		{
			centerPoint = meshRenderer.bounds.center;
		}

		// While rotate is set, the rotpoints spin at different rates and directions; at speed 0.5
		// the head turns 45 degrees a second and the third disc 20 degrees the other way.
		if (rotate)
		{
			//BODY:
			headRotpoint.localEulerAngles = new Vector3(0, headRotpoint.localEulerAngles.y + 90 * speed * Time.deltaTime, 0);
			bodyRotpoint.localEulerAngles = new Vector3(0, bodyRotpoint.localEulerAngles.y - 80 * speed * Time.deltaTime, 0);
			disc01Rotpoint.localEulerAngles = new Vector3(0, disc01Rotpoint.localEulerAngles.y - 60 * speed * Time.deltaTime, 0);
			disc02Rotpoint.localEulerAngles = new Vector3(0, disc02Rotpoint.localEulerAngles.y + 50 * speed * Time.deltaTime, 0);
			disc03Rotpoint.localEulerAngles = new Vector3(0, disc03Rotpoint.localEulerAngles.y - 40 * speed * Time.deltaTime, 0);
		}

		// Runs every frame, even before activation and after the break, so the parts keep easing
		// toward their lookpoints.
		MakeRotationData();

		if (activated)
		{
			if (!platformMoving) {
				platformMoving = true;
			}
			// The equality check makes the halving happen only on the first activated frame.
			if(speed == 1)
			{
				speed = 0.5f;
			}

			AttackCycle();
			HealthMeter();

			// Restarts the machine sound whenever it stops; after MachineBreak stops it, activated
			// is false, so it stays off.
			if (!audioSource.isPlaying)
			{
				audioSource.Play();
			}
		}


			if (platformMoving)
			{
				// The platform turns at platformSpeed times speed, 28 times 0.5 = 14 degrees a
				// second while active. It keeps turning after the break until StoppingPlatform
				// clears platformMoving.
				platform.localEulerAngles = new Vector3(0, platform.localEulerAngles.y + platformSpeed * speed * Time.deltaTime, 0);
			}


		// MachineBreak clears activated, so this fires only once.
		if(enemyHealth < 130 && activated)
		{
			MachineBreak();
		}

		// Holds the death trigger, phase two, smoke and break sound back until half a second after
		// the break.
		if (startAnimationDelay) {
			animationDelay += 1 * Time.deltaTime;
			if(animationDelay > 0.5f){
				startAnimationDelay = false;
				anim.SetTrigger("Die");
				cutsceneManager.StartPhase02();
				smoke.Play();

				audioSource.PlayOneShot(machineBreakSound);

				brokenMachineCol.SetActive(true);
			}
		}

		// Whenever the disc collider is found off during the fight, it is switched back on after
		// two seconds.
		if (!discDamageCollider.activeSelf && activated) {
			discColliderTimer += 1 * Time.deltaTime;
			if (discColliderTimer > 2) {
				discColliderTimer = 0;
				discDamageCollider.SetActive(true);
			}
		}

		if (!pauzed) {
			MeleeHitTimer();
		}

	}

	void LateUpdate()
	{
		// LateUpdate runs after the Animator has posed the model, so writing only the y angle here
		// replaces any animated yaw and keeps x and z from the animation.
		body.localEulerAngles = new Vector3(body.localEulerAngles.x, bodyRotpointData.localEulerAngles.y, body.localEulerAngles.z);
		head.localEulerAngles = new Vector3(head.localEulerAngles.x, headRotpointData.localEulerAngles.y, head.localEulerAngles.z);
		disc01.localEulerAngles = new Vector3(disc01.localEulerAngles.x, disc01RotpointData.localEulerAngles.y, disc01.localEulerAngles.z);
		disc02.localEulerAngles = new Vector3(disc02.localEulerAngles.x, disc02RotpointData.localEulerAngles.y, disc02.localEulerAngles.z);
		disc03.localEulerAngles = new Vector3(disc03.localEulerAngles.x, disc03RotpointData.localEulerAngles.y, disc03.localEulerAngles.z);
	}


	void MakeRotationData()
	{
		// Zeroing y keeps each look direction flat, so the parts only yaw. A Slerp factor of 1.8
		// times deltaTime moves each part about 3 percent of the remaining angle per frame at 60
		// fps, so it eases in instead of snapping.
		Vector3 bodyLookDir = bodyLookpoint.position - bodyRotpointData.position;
		bodyLookDir.y = 0;
		Vector3 headLookDir= headLookpoint.position - headRotpointData.position;
		headLookDir.y = 0;
		Vector3 disc01LookDir= disc01Lookpoint.position - disc01RotpointData.position;
		disc01LookDir.y = 0;
		Vector3 disc02LookDir= disc02Lookpoint.position - disc02RotpointData.position;
		disc02LookDir.y = 0;
		Vector3 disc03LookDir= disc03Lookpoint.position - disc03RotpointData.position;
		disc03LookDir.y = 0;

		headRotpointData.rotation = Quaternion.Slerp(headRotpointData.rotation, Quaternion.LookRotation(headLookDir), 1.8f * Time.deltaTime);
		bodyRotpointData.rotation = Quaternion.Slerp(bodyRotpointData.rotation, Quaternion.LookRotation(bodyLookDir), 1.8f * Time.deltaTime);
		disc01RotpointData.rotation = Quaternion.Slerp(disc01RotpointData.rotation, Quaternion.LookRotation(disc01LookDir), 1.8f *  Time.deltaTime);
		disc02RotpointData.rotation = Quaternion.Slerp(disc02RotpointData.rotation, Quaternion.LookRotation(disc02LookDir), 1.8f *  Time.deltaTime);
		disc03RotpointData.rotation = Quaternion.Slerp(disc03RotpointData.rotation, Quaternion.LookRotation(disc03LookDir), 1.8f *  Time.deltaTime);

	}

	void AttackCycle()
	{
		// The timer only advances in Idle-tagged states, so the wait only counts down while no
		// attack animation is playing.
		if (anim.GetCurrentAnimatorStateInfo(0).IsTag("Idle"))
		{
			attackTimer += Time.deltaTime * 1;
		}

		if (attackTimer > attackTimerMax)
		{
			// The int overload of Random.Range excludes the upper bound, so values run 0 to 6.
			// Values 4, 5 and 6 all trigger Attack05, which gives it a 3 in 7 chance against 1 in
			// 7 for each other attack.
			attackType = Random.Range(0, 7);
			if (attackType == 0)
			{
				anim.SetTrigger("Attack01"); 
			}

			if (attackType == 1)
			{
				anim.SetTrigger("Attack02");
			}

			if (attackType == 2)
			{
				anim.SetTrigger("Attack03");
			}

			if (attackType == 3)
			{
				anim.SetTrigger("Attack04");
			}

			if (attackType == 4)
			{
				anim.SetTrigger("Attack05");
			}

			if (attackType == 5)
			{
				anim.SetTrigger("Attack05");
			}

			if (attackType == 6)
			{
				anim.SetTrigger("Attack05");
			}

			// After the first attack, the pause shrinks from 0.5–1.6 seconds to 0.1–0.5 seconds.
			attackTimerMax = Random.Range(0.1f, 0.5f);
			attackTimer = 0;
		}
	}


	void HealthMeter()
	{
		// The bar hides while the player's health is zero or below and comes back once it is
		// positive.
		if (ProgressManager.instance.data.PlayerHealth <= 0)
		{
			if(lifeBarObject.activeSelf){
				lifeBarObject.SetActive(false);
			}
			return;
		}

		if (!lifeBarObject.activeSelf)
		{
			lifeBarObject.SetActive(true);
		}

		// Reassigned every frame, so the canvas uses whichever camera is currently Camera.main.
		lifeBarCanvas.worldCamera = Camera.main;
		// Bar height is the floored health fraction of 590, at a width of 16: with 432 of 864
		// health it is 295 high.
		lifeMeter.rectTransform.sizeDelta = new Vector2(16, (Mathf.Floor(enemyHealth) / maxHealth) * 590);
	}

	void MachineBreak()
	{
		// StopAllCoroutines ends any running hammer pulses or platform slowdown before
		// StoppingPlatform starts. AllWeapons_Off then starts fresh 0.5 second pulses for all four
		// hammer colliders.
		StopAllCoroutines();
		activated = false;
		rotate = false;
		startAnimationDelay = true;
		StartCoroutine(StoppingPlatform());

		discDamageCollider.SetActive(false);
		BrokenParticles();
		AllWeapons_Off();
		audioSource.Stop();
		// Clearing the tag means any tag lookup or comparison for the machine's former tag no
		// longer matches it.
		gameObject.tag = "Untagged";
	}


	/// <summary>
	/// Each _Off method hides a weapon and its sub object, then keeps the matching hammer collider
	/// active for the next 0.5 seconds.
	/// </summary>
	public void Weapon01_On()
	{
		weapon01.SetActive(true);
		weapon01Sub.SetActive(true);
	}
    public void Weapon01_Off()
	{
		weapon01.SetActive(false);
		weapon01Sub.SetActive(false);
		StartCoroutine(Weapon01Collision());
	}

	public void Weapon02_On()
	{
		weapon02.SetActive(true);
		weapon02Sub.SetActive(true);
	}
	public void Weapon02_Off()
	{
		weapon02.SetActive(false);
		weapon02Sub.SetActive(false);
		StartCoroutine(Weapon02Collision());
	}

	public void Weapon03_On()
	{
		weapon03.SetActive(true);
		weapon03Sub.SetActive(true);
	}
	public void Weapon03_Off()
	{
		weapon03.SetActive(false);
		weapon03Sub.SetActive(false);
		StartCoroutine(Weapon03Collision());
	}
	public void Weapon04_On()
	{
		weapon04.SetActive(true);
		weapon04Sub.SetActive(true);
	}
	public void Weapon04_Off()
	{
		weapon04.SetActive(false);
		weapon04Sub.SetActive(false);
		StartCoroutine(Weapon04Collision());
	}

	/// <summary>
	/// Shows all four weapons but starts no collider pulses; only the off path does that.
	/// </summary>
	public void AllWeapons_On()
	{
		weapon01.SetActive(true);
		weapon01Sub.SetActive(true);
		weapon02.SetActive(true);
		weapon02Sub.SetActive(true);
		weapon03.SetActive(true);
		weapon03Sub.SetActive(true);
		weapon04.SetActive(true);
		weapon04Sub.SetActive(true);
	}

	public void AllWeapons_Off()
	{
		weapon01.SetActive(false);
		weapon01Sub.SetActive(false);
		weapon02.SetActive(false);
		weapon02Sub.SetActive(false);
		weapon03.SetActive(false);
		weapon03Sub.SetActive(false);
		weapon04.SetActive(false);
		weapon04Sub.SetActive(false);
		StartCoroutine(Weapon01Collision());
		StartCoroutine(Weapon02Collision());
		StartCoroutine(Weapon03Collision());
		StartCoroutine(Weapon04Collision());
	}
	/// <summary>
	/// The weapon05 parts have no sub objects and no hammer colliders.
	/// </summary>
	public void Weapon05_On()
	{
		weapon05_1.SetActive(true);
		weapon05_2.SetActive(true);
		weapon05_3.SetActive(true);
		weapon05_4.SetActive(true);
	}
	public void Weapon05_Off()
	{
		weapon05_1.SetActive(false);
		weapon05_2.SetActive(false);
		weapon05_3.SetActive(false);
		weapon05_4.SetActive(false);
	}

	void BrokenParticles()
	{
		sparks.Play();
	}

	public void FistEjectSound()
	{
		audioSource.PlayOneShot(fistEject, 0.13f);
	}
	public void HammerHitSound()
	{
		audioSource.PlayOneShot(hammerHitSound);
	}

	public void MechanicSound()
	{
		audioSource.PlayOneShot(mechanicSound, 0.35f);
	}

	/// <summary>
	/// These overrides only play the hit sound and leave enemyHealth unchanged.
	/// </summary>
	public override void GotHit()
	{
		audioSource.PlayOneShot(hitSound);
	}
	public override void GotMeleeHit()
	{
		audioSource.PlayOneShot(hitSound);
	}

	/// <summary>
	/// Keeps the collider active for half a second and then switches it off.
	/// </summary>
	IEnumerator Weapon01Collision()
	{
		hammerCol01.SetActive(true);
		yield return new WaitForSeconds(0.5f);
		hammerCol01.SetActive(false);
	}

	IEnumerator Weapon02Collision()
	{
		hammerCol02.SetActive(true);
		yield return new WaitForSeconds(0.5f);
		hammerCol02.SetActive(false);
	}
	IEnumerator Weapon03Collision()
	{
		hammerCol03.SetActive(true);
		yield return new WaitForSeconds(0.5f);
		hammerCol03.SetActive(false);
	}
	IEnumerator Weapon04Collision()
	{
		hammerCol04.SetActive(true);
		yield return new WaitForSeconds(0.5f);
		hammerCol04.SetActive(false);
	}

	/// <summary>
	/// Divides platformSpeed by 1.5 eight times, 0.1 seconds apart, then sets it to zero: 28 falls
	/// to about 1.09 before stopping, so the platform coasts to rest in roughly 0.8 seconds.
	/// </summary>
	IEnumerator StoppingPlatform()
	{
		platformSpeed = (platformSpeed / 1.5f);
		yield return new WaitForSeconds(0.1f);
		platformSpeed = (platformSpeed / 1.5f);
		yield return new WaitForSeconds(0.1f);
		platformSpeed = (platformSpeed / 1.5f);
		yield return new WaitForSeconds(0.1f);
		platformSpeed = (platformSpeed / 1.5f);
		yield return new WaitForSeconds(0.1f);
		platformSpeed = (platformSpeed / 1.5f);
		yield return new WaitForSeconds(0.1f);
		platformSpeed = (platformSpeed / 1.5f);
		yield return new WaitForSeconds(0.1f);
		platformSpeed = (platformSpeed / 1.5f);
		yield return new WaitForSeconds(0.1f);
		platformSpeed = (platformSpeed / 1.5f);
		yield return new WaitForSeconds(0.1f);
		platformSpeed = 0;
		platformMoving = false;
	}
   
}
