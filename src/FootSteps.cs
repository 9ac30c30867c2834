/*
 * Plays footstep sounds picked by the surface under a character's foot, for the player and for
 * enemies that carry the same component. Each frame Update casts a ray down, turns the hit
 * collider's name into a groundType number, and sets audio pitch and spatial blend. For the player
 * it also drives the water particles, snaps height on slope and height colliders, reads the dress
 * slot to choose bare-foot clips, and resizes the parent capsule while sneaking. Nothing in this
 * class calls FootStepSound; it plays the clip for the last stored groundType and then rolls the
 * pitch that Update applies next frame.
 */
using System;
using UnityEngine;
using UnityEngine.AI;
using UnityEngine.SceneManagement;

public class FootSteps : MonoBehaviour
{
	private RaycastHit currentGround;

	public AudioClip baseGround;

	public AudioClip woodenGround;

	public AudioClip tileGround;

	public AudioClip carpetGround;

	public AudioClip tileGroundReverb;

	public AudioClip waterGround;

	public AudioClip dirtGround;

	public AudioClip leavesGround;

	public AudioClip stoneGround;

	public AudioClip carpetGroundReverb;

	public AudioClip waterSplash;

	public AudioClip glassGround;

	public AudioClip feetGround;

	public AudioClip feetGroundReverb;

	private AudioSource audioSource;

	/// <summary>
	/// Codes: 0 base, 1 wood (the default), 2 tile, 3 carpet or elevator, 4 reverb tile, 5 shallow
	/// water, 6 dirt, 7 leaves, 8 stone, 9 reverb carpet, 10 deep water, 11 glass. Update never
	/// assigns 0, and the value is kept when the ray misses or hits an unlisted name.
	/// </summary>
	public int groundType = 1;

	public bool iAmEnemy;

	/// <summary>
	/// The player's own instance; enemy instances read its groundType to set their reverb.
	/// </summary>
	private FootSteps playerFootsteps;

	/// <summary>
	/// Start picks a value in 1–1.1, and each step picks one in 0.9–1.1 after playing, so a step
	/// sounds at the pitch rolled by the step before it.
	/// </summary>
	public float soundPitch = 1f;

	public ParticleSystem waterParticles;

	public ParticleSystem waterParticles2;

	public ParticleSystem waterSplashes;

	private ParticleSystemRenderer splashRender;

	private AlisaMovement movement;

	private Transform player;

	public Vector3 pos;

	private SkinnedMeshRenderer meshRenderer;

	private bool nakedFeet;

	private Animator anim;

	private bool sneaking;

	private CapsuleCollider capCol;

	private AlisaAttributes attributes;

	private void Start()
	{
		audioSource = base.transform.GetComponent<AudioSource>();
		soundPitch = UnityEngine.Random.Range(1f, 1.1f);
		// A Player-tagged object must exist, or these lookups throw. anim is the player's Animator
		// even on enemy instances, so enemies also follow the player's animation state.
		playerFootsteps = GameObject.FindWithTag("Player").GetComponentInChildren<FootSteps>();
		player = GameObject.FindWithTag("Player").transform;
		anim = player.GetComponentInChildren<Animator>();
		if (waterSplashes != null)
		{
			splashRender = waterSplashes.gameObject.GetComponent<ParticleSystemRenderer>();
		}
		meshRenderer = GetComponentInChildren<SkinnedMeshRenderer>();
		capCol = GetComponentInParent<CapsuleCollider>();
		// movement and attributes stay null on enemies; every use of them sits behind an !iAmEnemy
		// check.
		if (!iAmEnemy)
		{
			movement = base.gameObject.GetComponentInParent<AlisaMovement>();
			attributes = GetComponentInParent<AlisaAttributes>();
		}
	}

	private void Update()
	{
		// The ray starts 0.3 above the foot and reaches 5 units down. Each name matches at most
		// one of these ifs, so the order only matters for the scene-gated slope and the animation
		// override below.
		if (Physics.Raycast(new Vector3(base.transform.position.x, base.transform.position.y + 0.3f, base.transform.position.z), Vector3.down, out currentGround, 5f))
		{
			if (currentGround.collider.name == "WoodenFloor")
			{
				groundType = 1;
			}
			if (currentGround.collider.name == "TileFloor")
			{
				groundType = 2;
			}
			if (currentGround.collider.name == "CarpetFloor")
			{
				groundType = 3;
			}
			if (currentGround.collider.name == "ReverbTileFloor")
			{
				groundType = 4;
			}
			if (currentGround.collider.name == "ElevatorCollision")
			{
				groundType = 3;
			}
			if (currentGround.collider.name == "Water")
			{
				groundType = 5;
			}
			if (currentGround.collider.name == "DirtGround")
			{
				groundType = 6;
			}
			if (currentGround.collider.name == "GrassLeavesGround")
			{
				groundType = 7;
			}
			if (currentGround.collider.name == "StoneGround")
			{
				groundType = 8;
			}
			if (currentGround.collider.name == "CarpetFloorReverb")
			{
				groundType = 9;
			}
			if (currentGround.collider.name == "DeepWater")
			{
				groundType = 10;
			}
			if (currentGround.collider.name == "GlassGround")
			{
				groundType = 11;
			}
			if (currentGround.collider.name == "SlopeGround" && (SceneManager.GetActiveScene().name == "GardenBridge" || SceneManager.GetActiveScene().name == "GardenBossRoom"))
			{
				groundType = 8;
			}
			// Snaps the player to the FloorHeight value whenever the player's foot is over this collider.
			// The exact float comparison means any difference, however small, triggers a write.
			if (!iAmEnemy && currentGround.collider.name == "GroundHeightCollision" && player.position.y != currentGround.collider.GetComponent<FloorHeight>().Height)
			{
				player.position = new Vector3(player.position.x, currentGround.collider.GetComponent<FloorHeight>().Height, player.position.z);
			}
			// This is checked last, so the GoInWater state forces deep water over whatever surface
			// was hit.
			if (anim.GetCurrentAnimatorStateInfo(0).IsName("GoInWater"))
			{
				groundType = 10;
			}
		}
		audioSource.pitch = soundPitch;
		ReverbGroundForEnemy();
		if (iAmEnemy)
		{
			return;
		}
		WaterGroundFX();
		SlopeGround();
		// Dress slot values 0 and 3 select the bare-foot clip set in FootStepSound.
		if (ProgressManager.instance.data.slot03Dress == 0 || ProgressManager.instance.data.slot03Dress == 3)
		{
			nakedFeet = true;
		}
		else
		{
			nakedFeet = false;
		}
		// During a transition, and for Sneak values strictly between 0 and 1, sneaking keeps its
		// previous value.
		if (!anim.IsInTransition(0))
		{
			if (anim.GetFloat("Sneak") == 1f)
			{
				if (anim.GetCurrentAnimatorStateInfo(0).IsTag("Run"))
				{
					sneaking = false;
				}
				else if (anim.GetCurrentAnimatorStateInfo(0).IsTag("Aim"))
				{
					sneaking = false;
				}
				else if (anim.GetCurrentAnimatorStateInfo(0).IsTag("Reload"))
				{
					sneaking = false;
				}
				else
				{
					sneaking = true;
				}
			}
			else if (anim.GetFloat("Sneak") == 0f)
			{
				sneaking = false;
			}
		}
		// The exact 0.7 height acts as the flag for the current size, so each resize is written
		// once rather than every frame.
		if (sneaking && capCol.height != 0.7f)
		{
			capCol.height = 0.7f;
			capCol.center = new Vector3(0f, -0.17f, 0f);
		}
		else if (!sneaking && capCol.height == 0.7f)
		{
			capCol.height = 1.1f;
			capCol.center = new Vector3(0f, 0f, 0f);
		}
	}

	/// <summary>
	/// PlayOneShot scales by the source volume, so tile while sneaking plays at 0.65 × 0.8 = 0.52.
	/// </summary>
	public void FootStepSound()
	{
		if (!sneaking)
		{
			audioSource.volume = 1f;
		}
		else
		{
			audioSource.volume = 0.65f;
		}
		// Values outside 0–11 play nothing, but the pitch is still rerolled.
		if (!nakedFeet)
		{
			if (groundType == 0)
			{
				audioSource.PlayOneShot(baseGround, 0.8f);
			}
			if (groundType == 1)
			{
				audioSource.PlayOneShot(woodenGround, 0.8f);
			}
			if (groundType == 2)
			{
				audioSource.PlayOneShot(tileGround, 0.8f);
			}
			if (groundType == 3)
			{
				audioSource.PlayOneShot(carpetGround, 0.8f);
			}
			if (groundType == 4)
			{
				audioSource.PlayOneShot(tileGroundReverb, 1f);
			}
			if (groundType == 5)
			{
				audioSource.PlayOneShot(waterGround, 1f);
			}
			if (groundType == 6)
			{
				audioSource.PlayOneShot(dirtGround, 0.9f);
			}
			if (groundType == 7)
			{
				audioSource.PlayOneShot(leavesGround, 0.75f);
			}
			if (groundType == 8)
			{
				audioSource.PlayOneShot(stoneGround, 1f);
			}
			if (groundType == 9)
			{
				audioSource.PlayOneShot(carpetGroundReverb, 0.7f);
			}
			if (groundType == 10)
			{
				InWaterStairs();
				audioSource.PlayOneShot(waterSplash, 1f);
			}
			if (groundType == 11)
			{
				audioSource.PlayOneShot(glassGround, 0.75f);
			}
			// Dress slot 11 adds the armor knock, turned down to 0.4 in either water type.
			if (ProgressManager.instance.data.slot03Dress == 11 && !iAmEnemy)
			{
				if (groundType == 5 || groundType == 10)
				{
					attributes.ironArmorKnock.audioSource.volume = 0.4f;
				}
				else
				{
					attributes.ironArmorKnock.audioSource.volume = 1f;
				}
				attributes.ironArmorKnock.WalkSound();
			}
		}
		else
		{
			// Bare feet reuse feetGround for base, wood, tile and stone at their own volumes.
			if (groundType == 0)
			{
				audioSource.PlayOneShot(feetGround, 0.25f);
			}
			if (groundType == 1)
			{
				audioSource.PlayOneShot(feetGround, 0.25f);
			}
			if (groundType == 2)
			{
				audioSource.PlayOneShot(feetGround, 0.3f);
			}
			if (groundType == 3)
			{
				audioSource.PlayOneShot(carpetGround, 0.7f);
			}
			if (groundType == 4)
			{
				audioSource.PlayOneShot(feetGroundReverb, 0.5f);
			}
			if (groundType == 5)
			{
				audioSource.PlayOneShot(waterGround, 1f);
			}
			if (groundType == 6)
			{
				audioSource.PlayOneShot(dirtGround, 0.7f);
			}
			if (groundType == 7)
			{
				audioSource.PlayOneShot(leavesGround, 0.5f);
			}
			if (groundType == 8)
			{
				audioSource.PlayOneShot(feetGround, 0.5f);
			}
			if (groundType == 9)
			{
				audioSource.PlayOneShot(carpetGroundReverb, 0.5f);
			}
			if (groundType == 10)
			{
				InWaterStairs();
				audioSource.PlayOneShot(waterSplash, 1f);
			}
			if (groundType == 11)
			{
				audioSource.PlayOneShot(glassGround, 0.75f);
				// The int Range excludes 3, giving 0, 1 or 2, so GlassStepPain fires on about one
				// glass step in three.
				int num = UnityEngine.Random.Range(0, 3);
				if (num == 0 && !iAmEnemy)
				{
					attributes.GlassStepPain();
				}
			}
		}
		soundPitch = UnityEngine.Random.Range(0.9f, 1.1f);
	}

	/// <summary>
	/// Enemies go by the player's surface, so on reverb tile they become less spatial (0.75). The
	/// player uses its own groundType, with stone at 0.85.
	/// </summary>
	public void ReverbGroundForEnemy()
	{
		if (iAmEnemy)
		{
			if (playerFootsteps.groundType == 4)
			{
				audioSource.spatialBlend = 0.75f;
			}
			else
			{
				audioSource.spatialBlend = 1f;
			}
		}
		if (!iAmEnemy)
		{
			if (groundType == 4)
			{
				audioSource.spatialBlend = 0.75f;
			}
			else if (groundType == 8)
			{
				audioSource.spatialBlend = 0.85f;
			}
			else
			{
				audioSource.spatialBlend = 1f;
			}
		}
	}

	/// <summary>
	/// waterParticles runs on either water type. waterParticles2 and the splashes start once an
	/// input axis passes ±0.1, but stop only when both axes are exactly zero, so small nonzero
	/// input keeps their current state.
	/// </summary>
	private void WaterGroundFX()
	{
		ParticleSystem.MainModule main = waterSplashes.main;
		if (!waterParticles.isPlaying && (groundType == 5 || groundType == 10))
		{
			waterParticles.Play();
		}
		else if (waterParticles.isPlaying && groundType != 5 && groundType != 10)
		{
			waterParticles.Stop();
		}
		if (groundType == 5)
		{
			if (movement.inputV > 0.1f || movement.inputH > 0.1f || movement.inputH < -0.1f || movement.inputV < -0.1f)
			{
				if (!waterParticles2.isPlaying)
				{
					waterParticles2.Play();
					waterSplashes.Play();
				}
			}
			if (movement.inputV == 0f && movement.inputH == 0f && waterParticles2.isPlaying)
			{
				waterParticles2.Stop();
				waterSplashes.Stop();
			}
		}
		else if (groundType == 10)
		{
			if (movement.inputV > 0.1f || movement.inputH > 0.1f || movement.inputH < -0.1f || movement.inputV < -0.1f)
			{
				if (!waterParticles2.isPlaying)
				{
					waterParticles2.Play();
					waterSplashes.Play();
				}
			}
			if (movement.inputV == 0f && movement.inputH == 0f && waterParticles2.isPlaying)
			{
				waterParticles2.Stop();
				waterSplashes.Stop();
			}
		}
		else
		{
			waterParticles2.Stop();
			waterSplashes.Stop();
		}
		// Exact speeds 0.9 and 2.5 pick the splash size and pivot. Deep water always gets 0.12 at
		// −0.25 while moving, and every other case falls back to 0.25 at −0.1.
		if (movement.moveSpeed == 0.9f)
		{
			if (groundType == 5)
			{
				splashRender.pivot = new Vector3(0f, -0.1f, 0f);
				main.startSize = 0.25f;
			}
			if (groundType == 10)
			{
				splashRender.pivot = new Vector3(0f, -0.25f, 0f);
				main.startSize = 0.12f;
			}
		}
		else if (movement.moveSpeed == 2.5f)
		{
			if (groundType == 5)
			{
				main.startSize = 0.5f;
				splashRender.pivot = new Vector3(0f, 0f, 0f);
			}
			if (groundType == 10)
			{
				main.startSize = 0.12f;
				splashRender.pivot = new Vector3(0f, -0.25f, 0f);
			}
		}
		else if ((movement.inputV != 0f || movement.inputH != 0f) && groundType == 10)
		{
			main.startSize = 0.12f;
			splashRender.pivot = new Vector3(0f, -0.25f, 0f);
		}
		else
		{
			main.startSize = 0.25f;
			splashRender.pivot = new Vector3(0f, -0.1f, 0f);
		}
	}

	/// <summary>
	/// This second ray starts 1 unit up, reaches 3 units down and overwrites currentGround. Unlike
	/// the sound mapping, the snap applies in every scene, keeping the player 1.0385 above the hit
	/// point.
	/// </summary>
	private void SlopeGround()
	{
		Vector3 origin = new Vector3(base.transform.position.x, base.transform.position.y + 1f, base.transform.position.z);
		if (Physics.Raycast(origin, Vector3.down, out currentGround, 3f) && currentGround.collider.name == "SlopeGround")
		{
			pos = currentGround.point;
			player.transform.position = new Vector3(player.position.x, pos.y + 1.0385f, player.position.z);
		}
	}

	/// <summary>
	/// The int Range excludes its upper bound, so 2 or 3 particles are emitted.
	/// </summary>
	public void DeepWaterSplash()
	{
		int count = UnityEngine.Random.Range(2, 4);
		waterSplashes.Emit(count);
	}

	private void InWaterStairs()
	{
		// Called from deep-water steps; it emits only while the current state is tagged Stairs.
		if (anim.GetCurrentAnimatorStateInfo(0).IsTag("Stairs"))
		{
			waterSplashes.Emit(2);
		}
	}

	/// <summary>
	/// Plays the splash at full scale whatever groundType is set; nothing in this class calls it.
	/// </summary>
	public void BathWalk()
	{
		audioSource.PlayOneShot(waterSplash);
	}
}
