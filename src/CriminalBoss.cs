/*
 * Runs a flying boss fight: each unpaused frame Update drives roaming, attack choice, facing, the
 * health bar, flinching and taunts, then advances the bomb and explosion timers and the charge
 * effect. An integer state ties these together: 0 roams and counts toward the next attack, 1 marks
 * a freshly chosen attack, and 2 holds while the attack plays until AttackEnd returns it to 0. The
 * public methods act only when invoked and share attackType, tripleShotCount and pointToMove with
 * the per-frame code. At zero health, rewards go to ProgressManager and another scene loads.
 */
using UnityEngine;
using System.Collections;
using UnityEngine.SceneManagement;
using UnityEngine.UI;

public class CriminalBoss : MonoBehaviour {
	
	private PauzeGame pauze;
	public Transform blobShadow;
	public Transform[] flyPoints;
	public Transform[] tripleShotPoints;
	public float enemyHealth;
	/// <summary>
	/// Attack phase: 0 roaming, 1 attack chosen, 2 attack under way; AttackEndTimer and
	/// DamageBuildUp set it back to 0.
	/// </summary>
	public int state;
	private Transform pointToMove;
	public Transform lookPoint;
	public Transform player;
	private Vector3 lookPosition;
	private float attackTimer;
	private float attackTimerMax;
	private int attackType;
	private Animator anim;
	private bool goToShootPos;
	public Transform backKey;
	private float keyRotation;

	// health
	public GameObject lifeBarObject;
	public Image lifeMeter;

	// arrow
	public GameObject dummyArrow;
	public GameObject arrowType01;
	public Transform arrowOrigin;
	public Transform arrowDirection;
	private int tripleShotCount;
	private bool stopFocus;

	// bomb
	private int bombDropSpot;
	private float dropTimer;
	private bool dropTimerActive;
	public GameObject bombColLeft;
	public GameObject bombColRight;
	public Animator alertLeft;
	public Animator alertRight;
	private float explotionTimer;
	private bool explotionActive;
	public ParticleSystem bombExplotion;
	public ParticleSystem bombDrop;
	private bool bombDropped;

	// other partciles
	public ParticleSystem arrowHit;
	public Vector3 arrowHitPos;
	public ParticleSystem chargeParticles;
	public Transform chargeParticlesPivot;
	private bool chargeActive;

	// other scripts
	public PlayerGunner playerGunner;
	public ParticleSystem damageEffect;
	private float flyspeed = 0.7f;

	// sounds
	private AudioSource audioSource;
	private AudioSource extraAudio;
	public AudioClip laughVoice;
	public AudioClip bowCharge;
	public AudioClip powerBell;
	public AudioClip magicBowShoot;
	public AudioClip chargeArrow;
	public AudioClip bombDropSound;
	public AudioClip explotion;
	public AudioClip bombAlert;
	public AudioClip arrowHitSound;
	public AudioSource bodyAudio;
	public AudioClip bodyHit;
	public AudioClip pain01Voice;
	public AudioClip pain02Voice;
	public AudioClip pain03Voice;
	public AudioClip pain04Voice;
	public AudioClip tauntVoice;

	/// <summary>
	/// Taunt stage: 0 nothing played, 1 laugh played, 2 taunt played.
	/// </summary>
	private int taunted;
	/// <summary>
	/// Damage that must build up since lastHealth before a flinch; rerolled to 150–199 after each
	/// flinch, since the integer overload excludes the top.
	/// </summary>
	private float flinchTrigger;

	// stats
	private float healthMax;
	/// <summary>
	/// Starting at 2 means the reroll loop rejects type 2 first, so the opening attack is always
	/// type 0 or 1.
	/// </summary>
	private int previousAttack = 2;
	/// <summary>
	/// Health at the last flinch; Start overwrites it with the scaled maximum.
	/// </summary>
	private float lastHealth = 650f;

	// music
	private MusicPlayer musicPlayer;

	void Start()
	{
		pauze = GameObject.FindGameObjectWithTag("PersistenceManager").GetComponent<PauzeGame>();

		anim = GetComponent<Animator>();

		enemyHealth = 650f;
		attackTimerMax = Random.Range(1.5f, 4f);

		flinchTrigger = Random.Range(150, 200);

		// New Game Plus adds a fifth of the base per level, rounded up: level 1 gives 650 + 130 =
		// 780, level 2 gives 910.
		enemyHealth += Mathf.Ceil(enemyHealth * ProgressManager.instance.data.newGamePlus / 5f);
		
		healthMax = enemyHealth;
		lastHealth = enemyHealth;
		// Marks the fight as in progress; cleared again when the boss dies.
		ProgressManager.instance.data.boss04Active = true;

		audioSource = GetComponent<AudioSource>();
		musicPlayer = GameObject.FindWithTag("MusicPlayer").GetComponent<MusicPlayer>();
		musicPlayer.PlayCriminalBossMusic();

		extraAudio = GetComponentInChildren<AudioSource>();
	}

	void Update()
	{
		// Freezing the animator and returning early also halts the attack, bomb and explosion
		// timers, which only advance in Update.
		if(pauze.pauzed)
		{
			anim.speed = 0f;
			return;
		}
		
		anim.speed = 1f;

		BlobShadowHeight();
		MoveToPoint();
		Attacks();
		HealthMeter();
		PlayerFocus();
		DamageBuildUp();
		Taunt();

		dummyArrow.transform.LookAt(arrowDirection);
		arrowOrigin.LookAt(arrowDirection);

		// Bomb sequence started by DropTheBomb: the drop particle at 1.1 s, then the explosion and
		// its damage collider at 1.65 s.
		if(dropTimerActive == true)
		{
			dropTimer += 1f * Time.deltaTime;
			
			if(dropTimer > 1.1f && bombDropped == false)
			{
				bombDropped = true;
				bombDrop.Emit(1);
				extraAudio.PlayOneShot(bombDropSound);
			}
			
			if(dropTimer > 1.65f)
			{
				dropTimer = 0f;
				dropTimerActive = false;

				extraAudio.PlayOneShot(explotion);

				// Spot 0 blasts at x -0.8 with the left collider, spot 1 at x 0.9 with the right;
				// clearing bombDropped lets the next bomb emit again.
				if(bombDropSpot == 0)
				{
					alertLeft.SetBool("Alert", false);
					bombColLeft.SetActive(true);
					bombExplotion.transform.position = new Vector3(-0.8f, bombExplotion.transform.position.y, bombExplotion.transform.position.z);
					explotionActive = true;
					bombDropped = false;
				}
				else
				{
					alertRight.SetBool("Alert", false);
					bombColRight.SetActive(true);
					bombExplotion.transform.position = new Vector3(0.9f, bombExplotion.transform.position.y, bombExplotion.transform.position.z);
					explotionActive = true;
					bombDropped = false;
				}
			}
		}

		// The active collider stays on for 0.77 s of explosion, then both sides are turned off.
		if(explotionActive == true)
		{
			if(bombExplotion.isPlaying == false)
			{
				bombExplotion.Play();
			}
			explotionTimer += 1f * Time.deltaTime;
			if(explotionTimer > 0.77f)
			{
				explotionTimer = 0f;
				explotionActive = false;
				bombColLeft.SetActive(false);
				bombColRight.SetActive(false);
				bombExplotion.Stop();
			}
		}

		// arrowHitPos
		arrowHit.transform.position = new Vector3(arrowHitPos.x,arrowHitPos.y-0.2f, arrowHitPos.z);

		// charge particles
		if(chargeActive == true)
		{
			if(chargeParticles.isPlaying == false)
			{
				chargeParticles.Play();
			}
			// Spins the charge effect around the world Y axis at 200 degrees per second while
			// charging.
			chargeParticlesPivot.Rotate(0f, 200f * Time.deltaTime, 0f, Space.World);
		}
		else
		{
			if(chargeParticles.isPlaying == true)
			{
				chargeParticles.Stop();
			}
		}
		
		// Rewards: a shop unlock only on the first playthrough, two of each stock, bolt ammo only
		// in New Game Plus; boss04Defeated becomes 2, the value CriminalBossAnims checks to
		// silence footsteps.
		if(enemyHealth <= 0)
		{
			if(ProgressManager.instance.data.newGamePlus == 0)
			{
				ProgressManager.instance.data.shopUnlocks += 1;
			}

			ProgressManager.instance.data.martinAmmoStock += 2;
			ProgressManager.instance.data.healItemStock += 2;
			ProgressManager.instance.data.luisAmmoStock += 2;
			ProgressManager.instance.data.bobAmmoStock += 2;
			ProgressManager.instance.data.hanzAmmoStock += 2;

			if(ProgressManager.instance.data.newGamePlus > 0)
			{
				ProgressManager.instance.data.boltAmmoStock += 2;
			}

			ProgressManager.instance.data.boss04Defeated = 2;
			ProgressManager.instance.data.boss04Active = false;
			musicPlayer.audioSource.Stop();
			SceneManager.LoadScene("UpperHeaven");
		}
	}

	void LateUpdate()
	{
		// pausation
		if(pauze.pauzed == true)
		{
			// The angle keeps accumulating and is applied whole each paused frame, so the key
			// spins faster the longer the pause lasts.
			keyRotation += 250f * Time.deltaTime;
			backKey.Rotate(0f, keyRotation, 0f, Space.World);
		}
	}

	// blob shadow maintains its distance
	private void BlobShadowHeight()
	{
		// Pins the shadow at height 0.337 under the boss so it stays on the floor while the boss
		// flies.
		blobShadow.position = new Vector3(transform.position.x, 0.337f ,transform.position.z);
	}

	private void MoveToPoint()
	{
		if(state == 0)
		{
			if(pointToMove != null)
			{
				// Slerp with factor flyspeed * deltaTime closes a fraction of the remaining gap
				// each frame, so the approach slows near the target.
				transform.position = Vector3.Slerp(transform.position, pointToMove.position, flyspeed * Time.deltaTime);
			}
			else
			{
				pointToMove = flyPoints[Random.Range(0 ,flyPoints.Length)];
			}

			// Within 1.2 units a new random fly point is picked; it may be the same one again.
			if(Vector3.Distance(transform.position, pointToMove.position) < 1.2f)
			{
				pointToMove = flyPoints[Random.Range(0, flyPoints.Length)];
			}
		}
	}

	private void Attacks()
	{
		if(state == 0)
		{
			if(playerGunner.playerHealth > 0)
			{
				// The attack countdown pauses while the player is dead or the boss is flinching.
				if(anim.GetCurrentAnimatorStateInfo(0).IsName("Flinch") == false)
				{
					attackTimer += 1f * Time.deltaTime;
				}
			}

			if(attackTimer > attackTimerMax)
			{
				attackTimer = 0f;
				attackTimerMax = Random.Range(1.5f, 4f);
				state = 1;
				attackType = Random.Range(0, 3);
				// Rerolls until the type differs from the last one, so the same attack never runs
				// twice in a row.
				while(attackType == previousAttack)
				{
					attackType = Random.Range(0, 3);
				}

				extraAudio.PlayOneShot(bowCharge);

				if(attackType == 0)
				{
					anim.SetTrigger("Shoot01");
					ShowArrow();
				}
				else if(attackType == 1)
				{
					anim.SetTrigger("Shoot02");
					ShowArrow();
				}
				else if(attackType == 2)
				{
					// Type 2 shows no arrow here; when ShowArrow is invoked with type 2 it moves
					// the boss through TripleShotMove instead.
					anim.SetTrigger("Shoot03");
				}
				
				previousAttack = attackType;
				goToShootPos = true;
			}
		}

		if(goToShootPos == true)
		{
			if(state == 1)
			{
				if(attackType == 0)
				{
					// Type 0 picks one of the first three fly points, so flyPoints needs at least
					// three entries; type 1 always uses flyPoints[1].
					int rand = Random.Range(0,3);
					pointToMove = flyPoints[rand];
					state = 2;
				}
				if(attackType == 1)
				{
					pointToMove = flyPoints[1];
					state = 2;
				}
			}

			// Only the triple shot moves during an attack, fast (factor 8) toward the point
			// TripleShotMove last set, since MoveToPoint runs only in state 0.
			if(state != 0 && attackType == 2)
			{
				transform.position = Vector3.Slerp(transform.position, pointToMove.position, 8f * Time.deltaTime);
			}
		}

	}

	public void AttackEnd()
	{
		// The 0.35 s delay holds the boss briefly before roaming and the attack countdown resume;
		// DamageBuildUp's StopAllCoroutines cancels a pending reset.
		StartCoroutine(AttackEndTimer());
		stopFocus = false;
	}

	IEnumerator AttackEndTimer()
	{
		yield return new WaitForSeconds(0.35f);
		state = 0;
	}

	private void HealthMeter()
	{
		if(playerGunner.playerHealth <= 0 || enemyHealth <= 0)
		{
			lifeBarObject.SetActive(false);
		}
		else
		{
			if(lifeBarObject.activeSelf == false)
			{
				lifeBarObject.SetActive(true);
			}
		}

		// Bar height scales to 590 pixels: at 390 of 780 health it is floor(0.5 * 590) = 295.
		lifeMeter.rectTransform.sizeDelta = new Vector2(16f, Mathf.Floor((enemyHealth / healthMax) * 590f));

		if(anim.GetCurrentAnimatorStateInfo(0).IsName("Flinch") == false)
		{
			// The bands use absolute health, not healthMax, so a scaled boss keeps 0.7 until below
			// 400; exactly 400 or 200 leaves the speed unchanged.
			if(enemyHealth < 400f && enemyHealth > 200f)
			{
				if(flyspeed != 0.9f)
				{
					flyspeed = 0.9f;
				}
			}
			else if(enemyHealth < 200f && enemyHealth > 0)
			{
				if(flyspeed != 1.1f)
				{
					flyspeed = 1.1f;
				}
			}
			else if(enemyHealth > 400f)
			{
				if(flyspeed != 0.7f)
				{
					flyspeed = 0.7f;
				}
			}
		}
	}

	public void ShowArrow()
	{
		dummyArrow.SetActive(true);

		if(attackType == 2)
		{
			TripleShotMove();
		}
	}

	public void ShootArrow()
	{
		Instantiate(arrowType01, arrowOrigin.position, arrowOrigin.rotation);
		dummyArrow.SetActive(false);
		chargeActive = false;
		extraAudio.PlayOneShot(magicBowShoot);
	} 

	public void StopFocus()
	{
		stopFocus = true;
	}

	public void TripleShotMove()
	{
		// Steps through tripleShotPoints 0, 1, 2 and wraps, so the array needs three entries.
		pointToMove = tripleShotPoints[tripleShotCount];
		tripleShotCount += 1;

		if(tripleShotCount > 2)
		{
			tripleShotCount = 0;
		}
	}

	private void PlayerFocus()
	{
		// The boss faces lookPoint, which is moved to lookPosition at the end of this method.
		transform.LookAt(lookPoint);

		if(state != 0)
		{
			if(attackType == 0)
			{
				// After StopFocus the type 0 aim freezes at its last spot until AttackEnd or a
				// flinch clears the flag.
				if(stopFocus == false)
				{
					lookPosition = new Vector3(player.position.x, player.position.y + 1.2f, player.position.z);
				}
			}
			else if(attackType == 1)
			{
				// Types 1 and 2 aim at a point 5 units toward negative z.
				lookPosition = new Vector3(transform.position.x, transform.position.y, transform.position.z-5f);
			}
			else if(attackType == 2)
			{
				lookPosition = new Vector3(transform.position.x, transform.position.y, transform.position.z-5f);
			}
		}
		else
		{
			if(attackType == 0)
			{
				lookPosition = new Vector3(player.position.x, player.position.y+2.5f, player.position.z);
			}
		}

		// Lerp clamps its factor to 1, so 6.5 places lookPoint directly on lookPosition.
		lookPoint.position = Vector3.Lerp(lookPoint.position, lookPosition, 6.5f);
	}

	IEnumerator TripleShotPointSet()
	{
		yield return new WaitForSeconds(0.05f);
		tripleShotCount += 1;

		if(tripleShotCount > 2)
		{
			tripleShotCount = 0;
		}
	}

	public void DropTheBomb()
	{
		// The integer overload excludes the top, giving 0 (left) or 1 (right).
		bombDropSpot = Random.Range(0, 2);
		extraAudio.PlayOneShot(bombAlert);

		if(bombDropSpot == 0)
		{
			alertLeft.SetBool("Alert", true);
			// Moves the drop particle over the chosen side's collider, keeping its height and
			// depth.
			bombDrop.transform.position = new Vector3(bombColLeft.transform.position.x, bombDrop.transform.position.y, bombDrop.transform.position.z);
		}
		else
		{
			alertRight.SetBool("Alert", true);
			bombDrop.transform.position = new Vector3(bombColRight.transform.position.x, bombDrop.transform.position.y, bombDrop.transform.position.z);
		}

		dropTimerActive = true;
	}

	public void Charge()
	{
		chargeActive = true;
		extraAudio.PlayOneShot(chargeArrow);
	}

	public void GetHit()
	{
		// Emits 2 or 3 particles, since the integer upper bound is excluded.
		damageEffect.Emit(Random.Range(2,4));
		bodyAudio.pitch = Random.Range(0.9f, 1.1f);
		bodyAudio.PlayOneShot(bodyHit, 1.6f);
	}

	private void DamageBuildUp()
	{
		// Example: lastHealth 650 and trigger 170; once health falls to 479 the 171 lost exceeds
		// it and the boss flinches.
		if(lastHealth - enemyHealth > flinchTrigger)
		{
			flinchTrigger = Random.Range(150, 200);
			lastHealth = enemyHealth;
			// Cancels a pending AttackEndTimer and clears attack triggers, arrow and charge so no
			// attack resumes after the flinch.
			StopAllCoroutines();
			anim.SetTrigger("Hit");
			tripleShotCount = 0;
			state = 0;
			stopFocus = false;
			dummyArrow.SetActive(false);
			chargeActive = false;
			chargeParticles.Stop();
			anim.ResetTrigger("Shoot01");
			anim.ResetTrigger("Shoot02");
			anim.ResetTrigger("Shoot03");

			// Picks one of four pain voices at random.
			int randomized = Random.Range(0,4);
			if(randomized == 0)
			{
				audioSource.PlayOneShot(pain01Voice);
			}
			else if(randomized == 1)
			{
				audioSource.PlayOneShot(pain02Voice);
			}
			else if(randomized == 2)
			{
				audioSource.PlayOneShot(pain03Voice);
			}
			else if(randomized == 3)
			{
				audioSource.PlayOneShot(pain04Voice);
			}
		}

		// Flinching sets speed 1.3, which HealthMeter leaves alone while this animation plays.
		if(anim.GetCurrentAnimatorStateInfo(0).IsName("Flinch"))
		{
			flyspeed = 1.3f;
		}
	}

	private void Taunt()
	{
		// A single drop below 30 plays the laugh this frame and the taunt on the next.
		if(playerGunner.playerHealth < 65f && taunted == 0)
		{
			taunted += 1;
			audioSource.PlayOneShot(laughVoice);
		}
		else if(playerGunner.playerHealth < 30f && taunted == 1)
		{
			taunted += 1;
			audioSource.PlayOneShot(tauntVoice);
		}
	}

	public void Bell()
	{
		extraAudio.PlayOneShot(powerBell, 0.75f);
	}

	public void ArrowHits()
	{
		arrowHit.Emit(1);
		// Plays through the particle's own AudioSource so the sound comes from the hit spot.
		arrowHit.GetComponent<AudioSource>().PlayOneShot(arrowHitSound);
	}
}
