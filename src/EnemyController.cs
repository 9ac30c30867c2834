/*
 * Base class for enemies, holding shared references and flags plus per-frame bookkeeping that
 * subclasses can call. A subclass calls Init once to wire up the player, animator, audio and
 * renderer, then can call GeneralAI and MeleeHitTimer from its own update. The timers for melee
 * hits, traps and hammer knockback all live here. Traps and hit effects also add points to
 * ProgressManager's weaponOfChoice counters. The empty virtual methods are hooks for hits, blocks
 * and bumps.
 */
using UnityEngine;
using UnityEngine.SceneManagement;

public class EnemyController : MonoBehaviour
{
	public Transform target;
	public Animator anim;

	public float longThinkTimer;
	public float shortThinkTimer;
	public bool CR_Running = false;

	public PathFinding pathFinding;

	public bool awake;
	//normal var
	public Rigidbody rb;
	public float enemyWalkSpeed;
	public float attackDistance;
	public RaycastHit rayHit;
	public GameObject rayPoint;
	public int attackType;
	public int currentAttackType;

	public float detectDistance;
	public float detectionAttribute;
	public Transform player;
	public GameObject playerDetector;

	public float hitDirection;
	public float playerLookDirection;
	public GameObject playerFacingDirection;
	public float playerLookDirectionReturnValue;

	public AlisaAttributes attributes;
	WeaponControl playerWeapon;

	public float enemyHealth;
	public bool enemyIsDead;
	public bool deadAndGone;

	/// <summary>
	/// Clears bits 2 and 10, so raycasts with this mask hit every layer except 2 (Ignore Raycast)
	/// and 10.
	/// </summary>
	public int layerMask = ~((1 << 2) | (1 << 10));

	public GameObject leftWeapon;
	public GameObject rightWeapon;
	public GameObject mainWeapon;
	public bool weaponWait;
	public bool pauzed;
	public bool enemyLocked;

	public BoxCollider collider01;
	public BoxCollider collider02;
	public BoxCollider collider03;

	public float enemyRotation;
	public bool playerFocus;
	public bool cantFocus;
	public float lookangle;
	public Transform playerGroundPoint;

	public AudioSource audioSource;
	public AudioClip hitSound;

	public GameObject toothWheel;

	float meleeHitTimer;
	public bool meleeHitActive;

	public bool hammerHit;
	float hammerHitTimer;
	public bool hammerCool;
	public float hammerCoolTimer;

	float trapTimer;
	public bool trapActive;

	public TrapOnGround myTrap;
	public ParticleSystem hitParticles;
	public float hitHeight;

	public SkinnedMeshRenderer meshRenderer;
	public Vector3 centerPoint;
	public bool headShotPossible;

	//INIT
	protected void Init()
	{
		// Needs an object tagged Player and one at the path AlisaController/Alisa in the scene; if
		// either is missing, Init fails with a null reference.
		player = GameObject.FindWithTag("Player").GetComponent<Transform>();
		target = player;

		if (anim == null)
		{
			anim = GetComponentInChildren<Animator>();
		}

		// Each enemy gets its own random think timers, in the ranges 0.1 to 3 and 0.01 to 0.8.
		longThinkTimer = Random.Range(0.1f, 3);
		shortThinkTimer = Random.Range(0.01f, 0.8f);
		CR_Running = false;
		rb = GetComponent<Rigidbody>();
		attributes = player.GetComponent<AlisaAttributes>();
		playerWeapon = player.GetComponent<WeaponControl>();
		detectionAttribute = attributes.playerDetection;
		audioSource = gameObject.GetComponentInChildren<AudioSource>();
		pathFinding = GetComponent<PathFinding>();
		playerGroundPoint = GameObject.Find("AlisaController/Alisa").transform;

		if (meshRenderer == null)
		{
			// The renderer is looked up under the Animator's object, so anim must be resolved
			// first.
			meshRenderer = anim.GetComponentInChildren<SkinnedMeshRenderer>();
		}

		if (meshRenderer != null)
		{
			centerPoint = meshRenderer.bounds.center;
		}

		if (hitParticles != null)
		{
			// Moves the hit particles to the mesh centre height once; HitEffect later moves them
			// to hitHeight.
			hitParticles.transform.position = new Vector3(hitParticles.transform.position.x, centerPoint.y, hitParticles.transform.position.z);
		}
	}



	//BEGIN Update
	protected void GeneralAI()
	{
		// Death is handled first: weapons are hidden and nothing below runs, including the
		// deadAndGone check.
		if (enemyIsDead)
		{
			if(mainWeapon != null){
				if (mainWeapon.activeSelf)
				{
					mainWeapon.SetActive(false);
				}
			}
	
			if (leftWeapon != null)
			{
				if (leftWeapon.activeSelf)
				{
					leftWeapon.SetActive(false);
				}
			}
			if (rightWeapon != null)
			{
				if (rightWeapon.activeSelf)
				{
					rightWeapon.SetActive(false);
				}
			}
			return;
		}
		
		enemyRotation = transform.eulerAngles.y;

		if(meshRenderer != null)
		{
			centerPoint = meshRenderer.bounds.center;
		}

		if (deadAndGone)
		{
			gameObject.SetActive(false);
			return;
		}

		// The trapActive guard stops the near-frozen 0.01 speed set by ActivateTrap from being
		// reset to 1.
		if (pauzed)
		{
			anim.speed = 0;
		}
		else if(!pauzed && !trapActive)
		{
			anim.speed = 1;
		}

		if (hammerHit)
		{
			HammerHitSlideBack();
		}

		// After a hammer hit, further hammer hits are ignored for 3 seconds.
		if (hammerCool) {
			hammerCoolTimer += Time.deltaTime;
			if (hammerCoolTimer > 3) {
				hammerCoolTimer = 0;
				hammerCool = false;
			}
		}
	}
	//END Update

	public virtual void GotHit()
	{
		
	}

	/// <summary>
	/// Empty hooks; subclasses override the ones they need.
	/// </summary>
	public virtual void GotMeleeHit()
	{
		
	}

	public virtual void HeadShot()
	{
		
	}

	public virtual void BlockReflect()
	{
		
	}

	public virtual void BlockHit()
	{
		
	}

	public virtual void Bump()
	{
		
	}

	public virtual void Avoid()
	{
		
	}

	public void MeleeHitTimer()
	{
		// meleeHitActive clears itself 0.75 seconds after being set, and a trap releases after 5
		// seconds.
		if (meleeHitActive)
		{
			meleeHitTimer += Time.deltaTime;
			if (meleeHitTimer > 0.75f)
			{
				meleeHitTimer = 0;
				meleeHitActive = false;
			}
		}

		if (trapActive)
		{
			trapTimer += Time.deltaTime;
			if (trapTimer > 5)
			{
				DeactivateTrap();
			}
		}
	}

	public void DeactivateTrap()
	{
		// Restores physics and animation, then closes the trap and clears myTrap so the same trap
		// is not closed twice.
		trapTimer = 0;
		trapActive = false;
		anim.speed = 1;
		rb.isKinematic = false;
		KnockEffect knock = GetComponent<KnockEffect>();
		if(knock != null){
			knock.trapped = false;
		}

		if(myTrap != null){
			myTrap.Close();
			myTrap = null;
		}
	}

	public void ActivateTrap()
	{
		trapActive = true;
		trapTimer = 0;
		// Nearly freezes the animation instead of stopping it, and the kinematic body and zeroed
		// velocity hold the enemy in place while trapped.
		anim.speed = 0.01f;
		rb.isKinematic = true;
		transform.Translate(Vector3.forward * 0);
		rb.velocity = Vector3.zero;
		// Each trap adds 10 points to index 12 of weaponOfChoice.
		ProgressManager.instance.data.weaponOfChoice[12] += 10;

		KnockEffect knock = GetComponent<KnockEffect>();
		if (knock != null)
		{
			knock.trapped = true;
			knock.KnockBack();
		}
	}

	public void HitEffect()
	{
		if (hitParticles != null)
		{
			hitParticles.transform.position = new Vector3(hitParticles.transform.position.x, hitHeight, hitParticles.transform.position.z);
			// The int Random.Range excludes the maximum, so 1 to 5 particles are emitted.
			hitParticles.Emit(Random.Range(1, 6));

			int num = 0;
			if (!playerWeapon.weaponSwitched)
			{
				// The counter index is the active slot's weapon number plus 3, so a slot weapon of
				// 2 credits weaponOfChoice[5]. No points are added when hitParticles is null.
				num = ProgressManager.instance.data.slot01Weapon + 3;
			}
			else
			{
				num = ProgressManager.instance.data.slot02Weapon + 3;
			}
			ProgressManager.instance.data.weaponOfChoice[num] += 10;
		}
	}


	public void HammerHitSlideBack()
	{
		// While trapped the enemy is not pushed back, but the timer below still runs.
		if (!trapActive)
		{
			transform.Translate(Vector3.forward * -3 * Time.deltaTime);
			rb.velocity = Vector3.zero;
		}

		// Adds the fixed step on each call; with a 0.02 fixed step the slide ends on the ninth
		// call (0.18 > 0.175).
		hammerHitTimer += Time.fixedDeltaTime;

		if (hammerHitTimer > 0.175f)
		{
			hammerHitTimer = 0;
			hammerHit = false;
		}
	}

	public void GotHammerHit()
	{
		// Ignored during the cooldown; GeneralAI clears hammerCool after 3 seconds.
		if (!hammerCool)
		{
			hammerHit = true;
			hammerCool = true;
		}
	}
}
