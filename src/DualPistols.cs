/*
 * Drives a pair of hitscan pistols every frame. Update polls fire and reload input, forces the PPK
 * equip state on the player's animator and runs a frame-counted cooldown. A shot alternates
 * between this gun and otherGun, spends a round from ProgressManager.instance.data, and casts a
 * ray that applies weaponStrength to whatever enemy part it hits. Reload only flags the player
 * animator, while LoadTheAmmo refills from the martinShots_Total reserve and AbortReload stops the
 * animation when the magazine is full. The shotted, shootTimer and hand fields link Shoot to
 * ShotTimer, which re-arms firing and switches hands.
 */
using UnityEngine;

public class DualPistols : MonoBehaviour
{
	public Transform rayPoint01, rayPoint02;			//Where the player rays are coming from.
	private Transform rayPoint;
	public RaycastHit rayHit;							//What the weapon hit.

	private Settings settings;
	private WeaponControl weapon;						//Referencing the Weapon Control script to see if we're aiming with our gun.

	private Animator anim;								//Getting player's animator to call attack animations.
	private bool shotted;								//Used to fire the raycast that is causing damage.
	private float shootTimer;							//Used for time allias that resets the gun so that it can fire again.
	private AudioSource audioSource;
	public AudioSource shotSource;
	public AudioClip shootSound, emptySound;
	private float soundPitch;
	/// <summary>
	/// False fires from this gun (flash 01, MeleeAttack 0) and true fires from otherGun. It flips
	/// each time the cooldown ends.
	/// </summary>
	private bool hand;
	
	public GameObject otherGun;
	private BulletEject bulletDrop01, bulletDrop02;
	public ParticleSystem muzzleFlash01, muzzleFlash02;

	/// <summary>
	/// ammoReload is the 8-round batch LoadTheAmmo adds while the magazine holds 8 or fewer, and
	/// maxAmmo of 16 caps the total.
	/// </summary>
	private int ammoReload = 8, maxAmmo = 16;			//Forcing a maximum amount of bullets that can be in the gun, and a maximum reload.
	/// <summary>
	/// The ray reaches 50 units. Base damage is 13, scaled per hit zone below.
	/// </summary>
	private float shootDistance = 50, weaponStrength = 13f;
	public bool canFire = true;
	private float fireTimer = 0.25f;

	private void Start() 
	{
		settings = ProgressManager.instance.GetComponent<Settings>();
		soundPitch = Random.Range(1f, 1.1f);
		audioSource = GameObject.FindWithTag("AimTargeter").GetComponent<AudioSource>();
		weapon = GameObject.FindWithTag("Player").GetComponent<WeaponControl>();
		anim = weapon.GetComponentInChildren<Animator>();
		bulletDrop01 = GetComponent<BulletEject>();
		bulletDrop02 = otherGun.GetComponent<BulletEject>();

		// Rays are cast from WeaponControl's dualPistolsAimTarget, along its forward axis.
		rayPoint = weapon.dualPistolsAimTarget;
	}

	private void Update()
	{
		Shoot();
		Reload();
		WhatWeapon();
		ShotTimer();

		shotSource.pitch = soundPitch;

		// Dropping aim re-arms canFire at once, even while ShotTimer is still counting.
		if (weapon.isAiming == false && weapon.isReloading == false && canFire == false)
		{
			canFire = true;
		}
	}

	private void WhatWeapon()
	{
		if (!anim.GetBool("equipPPK"))
		{
			anim.SetBool("equipSword", false);
			anim.SetBool("equipPPK", true);
			anim.SetBool("equipM1", false);
		}
	}

	private void Shoot()
	{
		if (canFire == true && weapon.isAiming == true && Input.GetKeyDown(settings.keys["Action"]))
		{
			if (!anim.GetCurrentAnimatorStateInfo(0).IsTag("Reload"))
			{
				if (!anim.GetCurrentAnimatorStateInfo(0).IsTag("Hit") && !anim.IsInTransition(0))
				{
					if (anim.GetCurrentAnimatorStateInfo(0).IsTag("Aim"))
					{
						if (ProgressManager.instance.data.dualPistols_CurrentAmmo > 0)
						{
							// hand picks which gun flashes and ejects a casing, and which
							// MeleeAttack variant the Shoot trigger plays. It flips only when
							// ShotTimer re-arms, so successive shots alternate guns.
							if (!hand)
							{
								anim.SetInteger("MeleeAttack", 0);
								muzzleFlash01.Emit(1);
								bulletDrop01.EjectBullet();
							}
							else
							{
								anim.SetInteger("MeleeAttack", 1);
								muzzleFlash02.Emit(1);
								bulletDrop02.EjectBullet();
							}

							anim.SetTrigger("Shoot");

							//Really just so that the skeleton dresses are useful...
							if (ProgressManager.instance.data.slot03Dress != 8)
							{
								ProgressManager.instance.data.dualPistols_CurrentAmmo -= 1;
							}
							else
							{
								if (ProgressManager.instance.data.martinShots_Total > 0)
								{
									ProgressManager.instance.data.martinShots_Total--;
								}
								else
								{
									ProgressManager.instance.data.dualPistols_CurrentAmmo -= 1;
								}
							}

							shotSource.PlayOneShot(shootSound, 1f);
							ProgressManager.instance.data.shotsFired += 1;
							ProgressManager.instance.data.weaponOfChoice[13] += 1;
							canFire = false;

							//Setting up the ray and trying to hit something in particular layers...
							Debug.DrawRay(rayPoint.transform.position, rayPoint.transform.forward * shootDistance, Color.magenta);
							// Only the first collider on the Default, EnemyLayer or Block layers
							// within 50 units counts, so anything nearer on those layers shields
							// what lies behind it. Each check below is a separate if, so a
							// collider matching several names or tags gets each matching effect.
							if (Physics.Raycast(rayPoint.transform.position, rayPoint.transform.forward, out rayHit, shootDistance, LayerMask.GetMask("Default", "EnemyLayer", "Block")))
							{
								//Hit enemy...
								if (rayHit.collider.gameObject.tag == "Enemy" || rayHit.collider.name == "Root")
								{
									// The controller is searched on the hit transform first and
									// then up its parents. The hit is dropped if neither has one.
									var h = rayHit.transform.GetComponent<EnemyController>();

									//Different enemies have a different links, and this is easier to do...
									if (h == null)
									{
										h = rayHit.transform.GetComponentInParent<EnemyController>();
									}
									if (h != null)
									{
										h.hitHeight = rayHit.point.y;
										h.enemyHealth -= weaponStrength;
										h.GotHit();
									}
								}
								//Weak spot hit...
								if (rayHit.collider.name == "Head")
								{
									// A head hit deals 13 × 13 = 169 damage, but only when the
									// enemy allows head shots.
									var h = rayHit.collider.GetComponentInParent<EnemyController>();

									if (h.headShotPossible == true)
									{
										h.hitHeight = rayHit.point.y;
										h.enemyHealth -= weaponStrength * 13;
										h.HeadShot();
									}
								}
								//Hit enemy block...
								if (rayHit.collider.tag == "Block")
								{
									// Block colliders only trigger the enemy's BlockHit, and no
									// damage is applied.
									var h = rayHit.collider.GetComponentInParent<EnemyController>();
									h.BlockHit();
								}


								//Hit non-enemy objects...
								if (rayHit.collider.gameObject.name == "JackBoxInteract")
								{
									var h = rayHit.collider.GetComponentInParent<JackBox>();
									h.hitHeight = rayHit.point.y;
									h.enemyHealth -= weaponStrength;
									h.GotHit();
								}
								if (rayHit.collider.name == "BodyTop")
								{
									// Top hits on Ballerina and Octoqueen deal 13 × 1.5 = 19.5.
									var h = rayHit.collider.GetComponentInParent<Ballerina>();
									h.hitHeight = rayHit.point.y;
									h.enemyHealth -= weaponStrength * 1.5f;
									h.TopHit();
								}
								if (rayHit.collider.name == "GlassHead")
								{
									// Each GlassHag part has its own health pool, and a hit on any
									// part also sets awake.
									GlassHag h = rayHit.collider.GetComponentInParent<GlassHag>();
									h.hitHeight = rayHit.point.y;
									h.headHealth -= weaponStrength;
									h.awake = true;
									h.GotHit();
								}
								if (rayHit.collider.name == "Spine01")
								{
									GlassHag h = rayHit.collider.GetComponentInParent<GlassHag>();
									h.hitHeight = rayHit.point.y;
									h.bodyHealth -= weaponStrength;
									h.awake = true;
									h.GotHit();
								}
								if (rayHit.collider.name == "UpperArm.L")
								{
									GlassHag h = rayHit.collider.GetComponentInParent<GlassHag>();
									h.hitHeight = rayHit.point.y;
									h.leftArmHealth -= weaponStrength;
									h.awake = true;
									h.GotHit();
								}
								if (rayHit.collider.name == "UpperArm.R")
								{
									GlassHag h = rayHit.collider.GetComponentInParent<GlassHag>();
									h.hitHeight = rayHit.point.y;
									h.rightArmHealth -= weaponStrength;
									h.awake = true;
									h.GotHit();
								}
								//Checker Phase Boss...
								if (rayHit.collider.name == "BossTop")
								{
									var h = rayHit.collider.GetComponentInParent<Octoqueen>();
									h.hitHeight = rayHit.point.y;
									h.enemyHealth -= weaponStrength * 1.5f;
									h.TopHit();
								}
							}

							shotted = true;
							canFire = false;
						}

						// This also runs right after the last round leaves (1 to 0), so that shot
						// plays the empty click too. With no ammo, the click gets the same 0.25 s
						// cooldown as a shot, and hands still flip.
						if (ProgressManager.instance.data.dualPistols_CurrentAmmo <= 0)
						{
							audioSource.PlayOneShot(emptySound, 1f);

							shotted = true;
							canFire = false;
						}
					}
				}
			}
		}
	}

	private void Reload()
	{
		if (Input.GetKey(settings.keys["Aim"]))
		{
			// Pressing Reload or Sprint while aiming starts a reload when the magazine is under 16
			// and the reserve isn't empty, and it makes the AimTargeter source fully 3D. The
			// reload flag is true only for that frame.
			if (Input.GetKeyDown(settings.keys["Reload"]))
            {
				if (ProgressManager.instance.data.martinShots_Total > 0 && ProgressManager.instance.data.dualPistols_CurrentAmmo < maxAmmo)
				{
					anim.SetBool("reload", true);
					audioSource.spatialBlend = 1f;
				}
            }
			else if (Input.GetKeyDown(settings.keys["Sprint"]))
            {
				if (ProgressManager.instance.data.martinShots_Total > 0 && ProgressManager.instance.data.dualPistols_CurrentAmmo < maxAmmo)
				{
					anim.SetBool("reload", true);
					audioSource.spatialBlend = 1f;
				}
			}
            else
			{
				anim.SetBool("reload", false);
			}
		}
		else
		{
			anim.SetBool("reload", false);
		}
	}

    //For the reload animation...
    public void LoadTheAmmo()
    {
        // At 8 or fewer rounds it adds a full batch of 8; above 8 it adds only the gap to 16.
        // Either amount is capped by the reserve. For example, 3 loaded with 20 spare gives 11 and
        // 12, and 10 loaded with 4 spare needs 6, gets 4, and ends at 14 and 0.
        if (ProgressManager.instance.data.dualPistols_CurrentAmmo >= maxAmmo)
		{
			print("Nope");
        }
        else
		{
			if (ProgressManager.instance.data.dualPistols_CurrentAmmo <= ammoReload)
			{
				if (ProgressManager.instance.data.martinShots_Total >= ammoReload)
				{
					ProgressManager.instance.data.dualPistols_CurrentAmmo += ammoReload;
					ProgressManager.instance.data.martinShots_Total -= ammoReload;
				}
				else if (ProgressManager.instance.data.martinShots_Total < ammoReload)
				{
					ProgressManager.instance.data.dualPistols_CurrentAmmo += ProgressManager.instance.data.martinShots_Total;
					ProgressManager.instance.data.martinShots_Total = 0;
				}
			}
			else if (ProgressManager.instance.data.dualPistols_CurrentAmmo > ammoReload)
			{
				var ammoNeeded = maxAmmo - ProgressManager.instance.data.dualPistols_CurrentAmmo;

                if (ProgressManager.instance.data.martinShots_Total >= ammoNeeded)
                {
					ProgressManager.instance.data.dualPistols_CurrentAmmo += ammoNeeded;
					ProgressManager.instance.data.martinShots_Total -= ammoNeeded;
				}
				else if (ProgressManager.instance.data.martinShots_Total < ammoNeeded)
				{
					ProgressManager.instance.data.dualPistols_CurrentAmmo += ProgressManager.instance.data.martinShots_Total;
					ProgressManager.instance.data.martinShots_Total = 0;
				}
			}
		}
	}

	//Stops reload animation if nothing to load...
	public void AbortReload()
    {
        if (ProgressManager.instance.data.dualPistols_CurrentAmmo >= maxAmmo)
		{
			anim.SetTrigger("StopReload");
		}
	}

	//We could shoot right away, but better to make it more to the game's rules...
	private void ShotTimer()
	{
		// Adds frame time only while shotted is set. Once past 0.25 s it re-arms canFire, re-rolls
		// pitch from 0.9 to 1.1 and flips hand. Update's early re-arm when aim drops leaves this
		// count running.
		if (shotted == true)
		{
			shootTimer += Time.deltaTime;

			if (shootTimer > fireTimer)
			{
				shootTimer = 0;
				shotted = false;
				canFire = true;
				soundPitch = Random.Range(0.9f, 1.1f);
				hand = !hand;
			}
		}
	}
}
