/*
 * Drives a player-controlled gunner in a shooting scene. Each frame, unless the game is paused, it
 * moves an aim point inside a box from several input schemes, eases the body after it, raycasts
 * from the main camera to place the head target, and sets the shooting animation while the Action
 * key is held. GunShot is public, is not called in this class, and fires each actual shot: it
 * casts a jittered ray, briefly shows a tracer and damages the boss on a collider named "Root".
 * Health drives the health bar and, once it reaches zero, either the death sequence or a one-time
 * revive paid for by the resurrect orb in ProgressManager's data. Start must run before any of
 * this, because it caches the managers that every later step reads.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;

public class PlayerGunner : MonoBehaviour {

	/// <summary>
	/// Together with pauze and settings, found on the object tagged "PersistenceManager" in Start,
	/// so these stay null until Start has run.
	/// </summary>
	private ProgressManager progress;
	private PauzeGame pauze;
	private Settings settings;
	private Animator anim;
	private AlisaAttributes attributes;

	/// <summary>
	/// aimSpeed is how far the aim point moves along local x or y per second while an input is
	/// held; moveSpeed is the Lerp rate at which the body follows it in Movements.
	/// </summary>
	private float aimSpeed = 0.9f;
	private float moveSpeed = 2.2f;

	public Transform aimPoint;
	public Transform farPoint;
	public Transform cameraRaycaster;
	public Transform endPoint;
	public Transform headTargetPoint;
	public Transform neckBone;

	private bool shooting;
	public Transform shotTrailStartPoint;
	public Transform shotTrailEndPoint;
	public LineRenderer tracer;
	public ParticleSystem muzzleFlash;
	public ParticleSystem impactParticles;
	public ParticleSystem gunSmoke;
	/// <summary>
	/// Needs at least two elements, because ShotTarget writes indices 0 and 1 every frame.
	/// </summary>
	public Vector3[] tracerPoints;
	public CriminalBoss boss;
	/// <summary>
	/// Filled by the damage raycast in GunShot.
	/// </summary>
	private RaycastHit rayHit;

	public Transform rightArm;
	public Transform leftArm;
	public Transform rightGrip;
	public Transform leftGrip;

	public Animator playerAnim;
	public SkinnedMeshRenderer alisaRender;

	public Animator healthBarAnim;
	public GameObject playerHealthBar;

	/// <summary>
	/// Starts at 100. OnTriggerEnter lowers it, and Update acts once it is at or below zero.
	/// </summary>
	public float playerHealth = 100f;
	/// <summary>
	/// Set only in Update's death branch, and nothing in this class clears it. Once set, it stops
	/// input, movement, aiming, shooting and the neck LookAt.
	/// </summary>
	private bool isDead = false;
	public Transform BodyBone;
	public ParticleSystem damageEffect01;
	public ParticleSystem damageEffect02;
	public ParticleSystem explotion;
	public UnityEngine.Video.VideoPlayer videoPlayer;
	private Animator fadeEffect;

	private AudioSource audioSource;
	private AudioSource bodyAudio;
	public AudioClip shootSound;
	public AudioClip getHitSound;
	public AudioClip explodeSound;
	public AudioClip walkSound;

	// USED FOR DRESS CHANGE
	public GameObject playerGraphics;
	private SkinnedMeshRenderer playerMesh;
	public Mesh undressedMesh;
	public Mesh blueDressMesh;
	public Mesh militaryMesh;
	public Mesh wetSuitMesh;
	public Mesh LeatherArmorMesh;
	public Mesh nurseDressMesh;
	public Mesh eyeDressMesh;
	public Mesh whiteDressMesh;
	public Mesh bulletBeltsMesh;
	public Mesh blackNurseMesh;
	public Mesh demonMesh;
	public Mesh ironArmorMesh;
	public Mesh straightJacketMesh;
	public Material undressedMaterial;
	public Material blueDressMaterial;
	public Material militaryMaterial;
	public Material wetSuitMaterial;
	public Material leatherArmorMaterial;
	public Material nurseDressMaterial;
	public Material eyeDressMaterial;
	public Material whiteDressMaterial;
	public Material bulletBeltsMaterial;
	public Material blackNurseMaterial;
	public Material demonMaterial;
	public Material ironArmorMaterial;
	public Material straightJacketMaterial;
	public GameObject demonTail;
	public GameObject demonWings;
	public ParticleSystem flashParticles;

	// Resurect skill
	private bool resurect;

	// Use this for initialization
	void Start () {

		// If no object carries this tag, the GetComponent call throws, and every later frame fails
		// on the null managers.
		progress = GameObject.FindGameObjectWithTag("PersistenceManager").GetComponent<ProgressManager>();
		pauze = progress.gameObject.GetComponent<PauzeGame>();
		settings = progress.gameObject.GetComponent<Settings>();

		// Set animations paramenters
		anim = GetComponent<Animator>();
		anim.SetBool("Moving", true);
		anim.SetBool("Running", true);

		// Initialize turn on animation when pause menu is exit
		fadeEffect = GameObject.FindWithTag("FadeEffect").GetComponent<Animator>();
		fadeEffect.SetBool("Fade", false);

		// Get audio source
		audioSource = GetComponent<AudioSource>();
		// GetComponentInChildren also searches this object itself, so bodyAudio can be the same
		// AudioSource as audioSource.
		bodyAudio = GetComponentInChildren<AudioSource>();

		// Get Alisa's attributes
		attributes = GameObject.FindWithTag("Player").GetComponent<AlisaAttributes>();

		// DRESS CHANGE
		playerMesh = playerGraphics.transform.GetComponent<SkinnedMeshRenderer>();
		// The outfit is applied only once, here. Later changes to the saved dress are not picked
		// up.
		DressChange();
	}
	
	// Update is called once per frame
	void Update () {

		// The return also skips the health bar update and the death check, so the gunner cannot
		// die while paused.
		if (pauze.pauzed) {
			anim.speed = 0f;
			playerAnim.speed = 0f;
			if (videoPlayer.isPlaying) {
				videoPlayer.Pause();
			}
			return;
		} else {
			anim.speed = 1f;
			playerAnim.speed = 1f;
			if (!videoPlayer.isPlaying) {
				videoPlayer.Play();
			}
		}

		// Play the scene loop only if the gunner is alive
		if (!isDead) {

			// Get input control and movement
			Control();
			// Order matters: Control moves aimPoint, Movements reads it, and ShotTarget then casts
			// through the new aim.
			Movements();

			// Get the shot targets
			ShotTarget();

			// Player can shoot
			Shooting();
		}

		if (playerHealthBar.activeSelf) {
			healthBarAnim.SetFloat("Health", playerHealth);
		}
		// Height is Floor(0.24 * health) * 2. At 100 health this is 24 * 2 = 48; at 37 it is
		// Floor(8.88) = 8, giving 16. Negative health gives a negative height.
		healthBarAnim.GetComponent<RectTransform>().sizeDelta = new Vector2(16f, Mathf.Floor(0.24f * playerHealth) * 2f);


		// A resurectOrb value of 1 means an orb is available. If it is not 1 and the gunner is
		// alive, she dies. Otherwise the orb revives her once.
		if (playerHealth <= 0f) {

			// DEATH
			if (!isDead && ProgressManager.instance.data.resurectOrb != 1) {

				// DEATH ANIM
				playerHealthBar.SetActive(false);
				bodyAudio.Stop();
				bodyAudio.spatialBlend = 0f;
				bodyAudio.PlayOneShot(explodeSound, 1.7f);
				anim.SetTrigger("Die");
				// Reparents the player animator onto the body bone so it follows the Die
				// animation, and freezes it there.
				playerAnim.transform.SetParent(BodyBone);
				playerAnim.speed = 0f;
				videoPlayer.Pause();
				aimPoint.gameObject.SetActive(false);
				explotion.Emit(20);

				// Disable colllider beam
				ProgressManager.instance.data.PlayerHealth = -1f;

				// Disable skills effect
				attributes.Dies();

				// Set last, so the death branch runs only once even though health stays at or
				// below zero on later frames.
				isDead = true;

			} else if (ProgressManager.instance.data.resurectOrb == 1 && !resurect) {

				// Resurect
				resurect = true;
				// Setting the orb to 2 stops the value 1 from matching again, so the revive
				// happens only once per orb.
				ProgressManager.instance.data.resurectOrb = 2;
				playerHealth = 100f;

				GunnerResurect();

			}
		}


	}

	/// <summary>
	/// Plays only the revive effects. The caller has already restored health and consumed the orb.
	/// </summary>
	public void GunnerResurect() {

		attributes.whiteFlash.SetTrigger("Flash");
		flashParticles.Emit(24);
		attributes.PlayResurectSound();
		resurect = false;
	}

	// Get animation head looking
	void LateUpdate() {

		// Remain head always looking at a point front of the neck bone axis
		if (!isDead) {
			// Runs in LateUpdate, after the Animator has posed the skeleton, so this LookAt
			// overrides the animated neck rotation.
			neckBone.LookAt(headTargetPoint);
		}

		// Fake IK
		FakeIK();

		// Forces blend shape 1 to full weight every frame, except when currectMakeUp is 11.
		if (ProgressManager.instance.data.currectMakeUp != 11) {
			alisaRender.SetBlendShapeWeight(1, 100f);
		} 
	}

	// For zdes hurt player
	void OnTriggerEnter (Collider other) {

		// Matches by object name. Each bomb collider costs 18 health and is deactivated so it
		// cannot hit again. From 100 health, five hits leave 10 and the sixth brings it to -8,
		// which triggers death or revive.
		if (other.name == "BombColLeft" || other.name == "BombColRight") {
			print("I hit " + other.name);
			playerHealth -= 18f;
			other.gameObject.SetActive(false);
			GetHit();
		}

	}

	// Get input
	void Control () {

		// The aim is limited to y between 1.85 and 2.96 and x between -0.8 and 0.8. The limit is
		// checked before the step, so one step can overshoot: at y = 2.95 with aimSpeed 0.9 and a
		// 0.016 s frame, y becomes about 2.964.
		if (Input.GetAxis("Vertical") < -0.1f) {
			if (aimPoint.localPosition.y > 1.85f) {
				aimPoint.localPosition = new Vector3(aimPoint.localPosition.x, aimPoint.localPosition.y - aimSpeed * Time.deltaTime, aimPoint.localPosition.z);
			}
		}

		if (Input.GetAxis("Vertical") > 0.1f) {
			if (aimPoint.localPosition.y < 2.96f) {
				aimPoint.localPosition = new Vector3(aimPoint.localPosition.x, aimPoint.localPosition.y + aimSpeed * Time.deltaTime, aimPoint.localPosition.z);
			}
		}

		if (Input.GetAxis("Horizontal") < -0.1f) {
			if (aimPoint.localPosition.x > -0.8f) {
				aimPoint.localPosition = new Vector3(aimPoint.localPosition.x - aimSpeed * Time.deltaTime, aimPoint.localPosition.y, aimPoint.localPosition.z);
			}
		}

		if (Input.GetAxis("Horizontal") > 0.1f) {
			if (aimPoint.localPosition.x < 0.8f) {
				aimPoint.localPosition = new Vector3(aimPoint.localPosition.x + aimSpeed * Time.deltaTime, aimPoint.localPosition.y, aimPoint.localPosition.z);
			}
		}

		// KEYBOARD WASD
		if (settings.keyboardAlt > 0) {

			if (Input.GetAxis("Vertical_WASD") < -0.1f) {
				if (aimPoint.localPosition.y > 1.85f) {
					aimPoint.localPosition = new Vector3(aimPoint.localPosition.x, aimPoint.localPosition.y - aimSpeed * Time.deltaTime, aimPoint.localPosition.z);
				}
			}

			if (Input.GetAxis("Vertical_WASD") > 0.1f) {
				if (aimPoint.localPosition.y < 2.96f) {
					aimPoint.localPosition = new Vector3(aimPoint.localPosition.x, aimPoint.localPosition.y + aimSpeed * Time.deltaTime, aimPoint.localPosition.z);
				}
			}

			if (Input.GetAxis("Horizontal_WASD") < -0.1f) {
				if (aimPoint.localPosition.x > -0.8f) {
					aimPoint.localPosition = new Vector3(aimPoint.localPosition.x - aimSpeed * Time.deltaTime, aimPoint.localPosition.y, aimPoint.localPosition.z);
				}
			}

			if (Input.GetAxis("Horizontal_WASD") > 0.1f) {
				if (aimPoint.localPosition.x < 0.8f) {
					aimPoint.localPosition = new Vector3(aimPoint.localPosition.x + aimSpeed * Time.deltaTime, aimPoint.localPosition.y, aimPoint.localPosition.z);
				}
			}
		} else if (settings.keyboardAlt < 0) {

			if (Input.GetAxis("Vertical_ZQSD") < -0.1f) {
				if (aimPoint.localPosition.y > 1.85f) {
					aimPoint.localPosition = new Vector3(aimPoint.localPosition.x, aimPoint.localPosition.y - aimSpeed * Time.deltaTime, aimPoint.localPosition.z);
				}
			}

			if (Input.GetAxis("Vertical_ZQSD") > 0.1f) {
				if (aimPoint.localPosition.y < 2.96f) {
					aimPoint.localPosition = new Vector3(aimPoint.localPosition.x, aimPoint.localPosition.y + aimSpeed * Time.deltaTime, aimPoint.localPosition.z);
				}
			}

			if (Input.GetAxis("Horizontal_ZQSD") < -0.1f) {
				if (aimPoint.localPosition.x > -0.8f) {
					aimPoint.localPosition = new Vector3(aimPoint.localPosition.x - aimSpeed * Time.deltaTime, aimPoint.localPosition.y, aimPoint.localPosition.z);
				}
			}

			if (Input.GetAxis("Horizontal_ZQSD") > 0.1f) {
				if (aimPoint.localPosition.x < 0.8f) {
					aimPoint.localPosition = new Vector3(aimPoint.localPosition.x + aimSpeed * Time.deltaTime, aimPoint.localPosition.y, aimPoint.localPosition.z);
				}
			}

		}

		// CUSTOM CON CONTROLLER
		if (settings.verticalAxis > 0) {
			if (Input.GetAxis(settings.customVerticalAxis) > 0.1f) {
				if (aimPoint.localPosition.y < 2.96f) {
					aimPoint.localPosition = new Vector3(aimPoint.localPosition.x, aimPoint.localPosition.y + aimSpeed * Time.deltaTime, aimPoint.localPosition.z);
				}
			}
			if (Input.GetAxis(settings.customVerticalAxis) < -0.1f) {
				if (aimPoint.localPosition.y > 1.85f) {
					aimPoint.localPosition = new Vector3(aimPoint.localPosition.x, aimPoint.localPosition.y - aimSpeed * Time.deltaTime, aimPoint.localPosition.z);
				}
			}
		} if (settings.verticalAxis < 0) {
			if (Input.GetAxis(settings.customVerticalAxis) < -0.1f) {
				if (aimPoint.localPosition.y < 2.96f) {
					aimPoint.localPosition = new Vector3(aimPoint.localPosition.x, aimPoint.localPosition.y + aimSpeed * Time.deltaTime, aimPoint.localPosition.z);
				}
			}
			if (Input.GetAxis(settings.customVerticalAxis) > 0.1f) {
				if (aimPoint.localPosition.y > 1.85f) {
					aimPoint.localPosition = new Vector3(aimPoint.localPosition.x, aimPoint.localPosition.y - aimSpeed * Time.deltaTime, aimPoint.localPosition.z);
				}
			}
		}

		// The custom horizontal axis uses a 0.5 deadzone instead of 0.1. A negative horizontalAxis
		// inverts it, so negative input moves the aim right.
		if (settings.horizontalAxis < 0) {
			if (Input.GetAxis(settings.customHorizontalAxis) < -0.5f) {
				if (aimPoint.localPosition.x < 0.8f) {
					aimPoint.localPosition = new Vector3(aimPoint.localPosition.x + aimSpeed * Time.deltaTime, aimPoint.localPosition.y, aimPoint.localPosition.z);
				}
			}
			if (Input.GetAxis(settings.customHorizontalAxis) > 0.5f) {
				if (aimPoint.localPosition.x > -0.8f) {
					aimPoint.localPosition = new Vector3(aimPoint.localPosition.x - aimSpeed * Time.deltaTime, aimPoint.localPosition.y, aimPoint.localPosition.z);
				}
			}
		}

		if (settings.horizontalAxis > 0) {
			if (Input.GetAxis(settings.customHorizontalAxis) > 0.5f) {
				if (aimPoint.localPosition.x < 0.8f) {
					aimPoint.localPosition = new Vector3(aimPoint.localPosition.x + aimSpeed * Time.deltaTime, aimPoint.localPosition.y, aimPoint.localPosition.z);
				}
			}
			if (Input.GetAxis(settings.customHorizontalAxis) < -0.5f) {
				if (aimPoint.localPosition.x > -0.8f) {
					aimPoint.localPosition = new Vector3(aimPoint.localPosition.x - aimSpeed * Time.deltaTime, aimPoint.localPosition.y, aimPoint.localPosition.z);
				}
			}
		}

	}

	void Movements () {
		
		// Uses the world position of aimPoint. X is spread by 1.8 and the point is pushed 3.12
		// ahead in z, which gives the body a heading to turn toward.
		farPoint.position = new Vector3(aimPoint.position.x * 1.8f, aimPoint.position.y, aimPoint.position.z + 3.12f);

		// Body look towards far point
		Vector3 rightForward = farPoint.position - transform.position;
		// Zeroing y keeps the rotation to yaw only.
		rightForward.y = 0;
		// Each frame covers 6 * deltaTime of the remaining angle, about 10% per frame at 60 fps.
		transform.rotation = Quaternion.Slerp(transform.rotation, Quaternion.LookRotation(rightForward), 6f * Time.deltaTime);

		// Body follow aim movements with a bit speed gap
		Vector3 destination = new Vector3(aimPoint.localPosition.x * 1.8f, transform.localPosition.y, transform.localPosition.z);
		// The target x is the aim's local x times 1.8, so the body ranges over about -1.44 to
		// 1.44. At a 0.016 s frame it closes about 3.5% of the gap (2.2 * 0.016).
		transform.localPosition = Vector3.Lerp(transform.localPosition, destination, moveSpeed * Time.deltaTime);

	}

	// Make the head looks at target point
	void ShotTarget () {

		// Set target point of shotgun
		cameraRaycaster.LookAt(aimPoint);
		RaycastHit hit;
		// Casts from the camera toward aimPoint. If the ray hits nothing, hit keeps its default
		// value and endPoint moves to the world origin.
		Ray ray = new Ray(Camera.main.transform.position, cameraRaycaster.forward);
		Physics.Raycast(ray, out hit);
		endPoint.position = hit.point;

		// Set head look
		headTargetPoint.position = Vector3.Lerp(headTargetPoint.position, endPoint.position, 8f * Time.deltaTime);

		// Shoot effect
		tracerPoints[0] = shotTrailStartPoint.position;
		tracerPoints[1] = shotTrailEndPoint.position;
		tracer.SetPositions(tracerPoints);

	}

	// Control when to shot and stop
	void Shooting () {

		// The flag simply mirrors whether the Action key is held down this frame.
		if (Input.GetKey(settings.keys["Action"]) && !shooting) {
			shooting = true;

		} else if (!Input.GetKey(settings.keys["Action"]) && shooting) {
			shooting = false;
		}

		// Player shooting
		if (shooting) {
			// The "Shooting" float is 1 while held and 0 when released. Gun smoke is started and
			// stopped to match, without restarting a system that is already playing.
			anim.SetFloat("Shooting", 1f);

			if (!gunSmoke.isPlaying) {
				gunSmoke.Play();
			}

		} else {
			anim.SetFloat("Shooting", 0f);

			if (gunSmoke.isPlaying) {
				gunSmoke.Stop();
			}
		}
	}

	// Shot syncronized with shotgun animation
	public void GunShot () {

		// The integer Random.Range excludes its upper bound, so each jitter angle is -2, -1, 0 or
		// 1 degrees.
		shotTrailStartPoint.localEulerAngles = new Vector3(Random.Range(-2, 2), Random.Range(-2, 2), Random.Range(-2, 2));
		RaycastHit hit;
		Ray ray = new Ray(shotTrailStartPoint.position, shotTrailStartPoint.forward);
		// This visual cast has no distance limit. A miss leaves the tracer end at the world
		// origin.
		Physics.Raycast(ray, out hit);
		shotTrailEndPoint.position = hit.point;
		tracer.enabled = true;

		// Shot effects
		muzzleFlash.Emit(1);
		StartCoroutine(TracerEnd());
		impactParticles.transform.LookAt(shotTrailStartPoint);
		// The integer range gives 1 to 4 particles.
		impactParticles.Emit(Random.Range(1, 5));
		// Varies the pitch by about ±10% so repeated shots do not sound identical. The volume is
		// 0.4.
		audioSource.pitch = Random.Range(0.9f, 1.1f);
		audioSource.PlayOneShot(shootSound, 0.8f / 2f);

		// Check raycast hit boss
		if (Physics.Raycast(shotTrailStartPoint.position, shotTrailStartPoint.forward, out rayHit, 30)) {
			if (rayHit.collider.name == "Root") {
				// Each hit on the collider named "Root" removes 4 health from the boss and plays
				// its hit reaction.
				boss.enemyHealth -= 4;
				boss.GetHit();
			}
		}

	}

	IEnumerator TracerEnd () {
		// WaitForSeconds uses scaled time, so the tracer stays visible for 0.1 s of game time.
		yield return new WaitForSeconds(0.1f);
		tracer.enabled = false;
	}

	/// <summary>
	/// Aims each arm at its grip, then applies mirrored offsets: y by ∓235 degrees and z by ∓8
	/// degrees. It runs in LateUpdate even after death.
	/// </summary>
	void FakeIK () {
		rightArm.LookAt(rightGrip, Vector3.up);
		leftArm.LookAt(leftGrip, Vector3.up);
		rightArm.localEulerAngles = new Vector3(rightArm.localEulerAngles.x, rightArm.localEulerAngles.y - 235f, rightArm.localEulerAngles.z - 8f);
		leftArm.localEulerAngles = new Vector3(leftArm.localEulerAngles.x, leftArm.localEulerAngles.y + 235f, leftArm.localEulerAngles.z + 8f);
	}

	/// <summary>
	/// Plays the hit animation, 6 to 12 particles from each damage effect, and a sound. It does not
	/// change health; callers subtract health themselves.
	/// </summary>
	public void GetHit () {
		anim.SetTrigger("Hit");
		damageEffect01.Emit(Random.Range(6, 13));
		damageEffect02.Emit(Random.Range(6, 13));
		bodyAudio.PlayOneShot(getHitSound);
	}

	// DRESS CHANGE
	void DressChange () {
	
		// The saved dress is used only when currectMakeUp is 0. Values 0 to 12 each pick a mesh
		// and material, and any other value changes nothing.
		if (ProgressManager.instance.data.currectMakeUp == 0) {
			// UNDRESSED
			if (ProgressManager.instance.data.slot03Dress == 0) {
				// The material is swapped only when the mesh actually changes, so a matching mesh
				// keeps its current material.
				if (playerMesh.sharedMesh != undressedMesh) {
					playerMesh.sharedMesh = undressedMesh;
					playerGraphics.GetComponent<SkinnedMeshRenderer>().material = undressedMaterial;
				}
			}
			// BLUE DRESS
			if (ProgressManager.instance.data.slot03Dress == 1) {
				if (playerMesh.sharedMesh != blueDressMesh) {
					playerMesh.sharedMesh = blueDressMesh;
					playerGraphics.GetComponent<SkinnedMeshRenderer>().material = blueDressMaterial;
				}
			}
			// MILITARY
			if (ProgressManager.instance.data.slot03Dress == 2) {
				if (playerMesh.sharedMesh != militaryMesh) {
					playerMesh.sharedMesh = militaryMesh;
					playerGraphics.GetComponent<SkinnedMeshRenderer>().material = militaryMaterial;
				}
			}
			if (ProgressManager.instance.data.slot03Dress == 3) {
				if (playerMesh.sharedMesh != wetSuitMesh) {
					playerMesh.sharedMesh = wetSuitMesh;
					playerGraphics.GetComponent<SkinnedMeshRenderer>().material = wetSuitMaterial;
				}
			}
			if (ProgressManager.instance.data.slot03Dress == 4) {
				if (playerMesh.sharedMesh != LeatherArmorMesh) {
					playerMesh.sharedMesh = LeatherArmorMesh;
					playerGraphics.GetComponent<SkinnedMeshRenderer>().material = leatherArmorMaterial;
				}
			}
			// NURSE DRESS
			if (ProgressManager.instance.data.slot03Dress == 5) {
				if (playerMesh.sharedMesh != nurseDressMesh) {
					playerMesh.sharedMesh = nurseDressMesh;
					playerGraphics.GetComponent<SkinnedMeshRenderer>().material = nurseDressMaterial;
				}
			}
			// EYE DRESS
			if (ProgressManager.instance.data.slot03Dress == 6) {
				if (playerMesh.sharedMesh != eyeDressMesh) {
					playerMesh.sharedMesh = eyeDressMesh;
					playerGraphics.GetComponent<SkinnedMeshRenderer>().material = eyeDressMaterial;
				}
			}
			// WHITE DRESS
			if (ProgressManager.instance.data.slot03Dress == 7) {
				if (playerMesh.sharedMesh != whiteDressMesh) {
					playerMesh.sharedMesh = whiteDressMesh;
					playerGraphics.GetComponent<SkinnedMeshRenderer>().material = whiteDressMaterial;
				}
			}
			// BULLET BELTS
			if (ProgressManager.instance.data.slot03Dress == 8) {
				if (playerMesh.sharedMesh != bulletBeltsMesh) {
					playerMesh.sharedMesh = bulletBeltsMesh;
					playerGraphics.GetComponent<SkinnedMeshRenderer>().material = bulletBeltsMaterial;
				}
			}
			// Black nurse
			if (ProgressManager.instance.data.slot03Dress == 9) {
				if (playerMesh.sharedMesh != blackNurseMesh) {
					playerMesh.sharedMesh = blackNurseMesh;
					playerGraphics.GetComponent<SkinnedMeshRenderer>().material = blackNurseMaterial;
				}
			}

			// DEMON NURSE DRESS
			if (ProgressManager.instance.data.slot03Dress == 10) {
				if (playerMesh.sharedMesh != demonMesh) {
					playerMesh.sharedMesh = demonMesh;
					playerGraphics.GetComponent<SkinnedMeshRenderer>().material = demonMaterial;
				}
				// Tail and wings are switched on only for dress 10. No branch here switches them
				// off.
				if (!demonTail.activeSelf) {
					demonTail.SetActive(true);
				}
				if (!demonWings.activeSelf) {
					demonWings.SetActive(true);
				}
			}
			// IronArmor
			if (ProgressManager.instance.data.slot03Dress == 11) {
				if (playerMesh.sharedMesh != ironArmorMesh) {
					playerMesh.sharedMesh = ironArmorMesh;
					playerGraphics.GetComponent<SkinnedMeshRenderer>().material = ironArmorMaterial;
				}
			}
			// StraightJacket
			if (ProgressManager.instance.data.slot03Dress == 12) {
				if (playerMesh.sharedMesh != straightJacketMesh) {
					playerMesh.sharedMesh = straightJacketMesh;
					playerGraphics.GetComponent<SkinnedMeshRenderer>().material = straightJacketMaterial;
				}
			}



		} else {
			// Otherwise copies the mesh and material of the first SkinnedMeshRenderer found on or
			// under the object tagged "Player".
			SkinnedMeshRenderer mesh = GameObject.FindWithTag("Player").GetComponentInChildren<SkinnedMeshRenderer>();
			playerMesh.sharedMesh = mesh.sharedMesh;
			playerGraphics.GetComponent<SkinnedMeshRenderer>().material = mesh.material;
		}
	}
		
	// Footstep sound animation event
	public void FootStep() {
		// Public, and not called in this class. Each footstep plays at a random pitch of 0.9 to
		// 1.1 and a volume of 0.15.
		bodyAudio.pitch = Random.Range(0.9f, 1.1f);
		bodyAudio.PlayOneShot(walkSound, 0.15f);

	}
}
