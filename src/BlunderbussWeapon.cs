/*
 * Drives a single-shell scattergun for the player on every frame. Update keeps the body animator
 * on this weapon, polls fire and reload input, and syncs animator speed and sound pitch. A shot
 * spends a shell from the shared save data and casts one ray per entry in shotRays to find where
 * that ray stops. It then gathers enemies along each ray and applies damage by enemy type. The
 * canFire flag is cleared on firing and restored by a timed coroutine or by leaving aim, and it
 * gates the next shot; the public methods that load, eject, open and close are not called from
 * this class.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;

public class BlunderbussWeapon : MonoBehaviour
{
	public Transform rayPoint;
	public RaycastHit rayHit;
	AlisaMovement alisaMovement;
	Animator anim;
	AudioSource audioSource;
	AudioSource shotSource;
	public AudioClip shootSound;
	public AudioClip emptySound;
	public AudioClip shellInSound;
	public AudioClip openSound;
	public AudioClip closeSound;
	float soundPitch;
	Settings settings;
	WeaponControl weapon;
	public ParticleSystem muzzleFlash;
	public ParticleSystem shellDrop;
	/// <summary>
	/// One entry per cast ray; each ray uses that transform's position and forward axis.
	/// </summary>
	public Transform[] shotRays;
	/// <summary>
	/// Only index 0 is used: it is moved to each ray's end point in turn, and its height is what
	/// enemies record as hitHeight.
	/// </summary>
	public Transform[] shotEnds;
	Animator gunAnim;
	AlisaAttributes attributes;
	public RaycastHit[] hits;
	int ammoReload = 1;
	/// <summary>
	/// Scratch list that holds each enemy once for a single ray; it is emptied after every ray.
	/// </summary>
	public List<EnemyController> enemiesToHit;

	float dist = 0;
	/// <summary>
	/// Ray length in world units, and also where a ray ends when nothing blocks it.
	/// </summary>
	float shootDistance = 30;
	float damage = 0;
	/// <summary>
	/// Damage per ray: a target reached by three rays loses 3 × 9 = 27 health, or 3 × 45 = 135 for
	/// BigDoll.
	/// </summary>
	float weaponStrength = 9;

	public bool canFire = true;
    // Start is called before the first frame update
	void Start()
	{
		// Shared objects are found by name and tag, so they must exist in the scene when this
		// component starts.
		settings = GameObject.Find("ScenePersistenceManager").GetComponent<Settings>();
		alisaMovement = GameObject.FindWithTag("Player").GetComponent<AlisaMovement>();
		// First pitch is 1 to 1.1; after each shot it is rerolled in 0.9 to 1.1, and Update
		// applies it every frame.
		soundPitch = Random.Range(1f, 1.1f);
		audioSource = GameObject.FindWithTag("AimTargeter").GetComponent<AudioSource>();
		shotSource = gameObject.GetComponent<AudioSource>();
		weapon = GameObject.FindWithTag("Player").GetComponent<WeaponControl>();
		// anim is the player body animator found under WeaponControl; gunAnim is this gun's own
		// animator.
		anim = weapon.GetComponentInChildren<Animator>();
		gunAnim = GetComponent<Animator>();
		attributes = weapon.GetComponent<AlisaAttributes>();
	}

    // Update is called once per frame
    void Update()
	{
		Shoot();
		Reload();
		WhatWeapon();
		shotSource.pitch = soundPitch;
		// Speed is written only when it differs; 1.6 plays the gun's animations 60% faster while
		// the reload boost is on.
		if (attributes.speedUpReload && gunAnim.speed != 1.6f)
		{
			gunAnim.speed = 1.6f;
		}
		else if (!attributes.speedUpReload && gunAnim.speed != 1f)
		{
			gunAnim.speed = 1f;
		}
		// Keeps the gun model from staying open while the body plays a hit or slide.
		if (anim.GetCurrentAnimatorStateInfo(0).IsTag("Hit") || anim.GetCurrentAnimatorStateInfo(0).IsTag("Slide"))
		{
			gunAnim.SetBool("Open", false);
		}
		// Leaving aim while not reloading re-arms the gun at once, even while a shot timer is
		// still running.
		if (!weapon.isAiming && !weapon.isReloading && !canFire)
		{
			canFire = true;
		}
    }

	/// <summary>
	/// Runs every frame, so while this component is active the body animator keeps this weapon
	/// equipped and the others off.
	/// </summary>
	void WhatWeapon()
	{
		if (!anim.GetBool("equipM1"))
		{
			anim.SetBool("equipSword", false);
			anim.SetBool("equipPPK", false);
			anim.SetBool("equipM1", true);
		}
	}

	void Shoot()
	{

		// Each failed condition below clears the shooting flag; after a shot canFire is false, so
		// only ShotTimer clears it.
		if(canFire)
		{

			if(weapon.isAiming == true)
			{
		    	if(Input.GetKeyDown(settings.keys["Action"]))
		    	{
					// Firing needs a settled Aim state: not reloading, not hit and not
					// mid-transition.
					if (!anim.GetCurrentAnimatorStateInfo(0).IsTag("Reload"))
					{
						if (!anim.GetCurrentAnimatorStateInfo(0).IsTag("Hit") && !anim.IsInTransition(0))
						{
			    			if(anim.GetCurrentAnimatorStateInfo(0).IsTag("Aim"))
			    			{
					    		if (ProgressManager.instance.data.blunderbuss_CurrentAmmo > 0)
					    		{
					    			muzzleFlash.Emit(1);
					    			anim.SetBool("shooting", true);

									// With slot03Dress at 8, spare shells are spent before the
									// loaded one; for example, 5 spares and 1 loaded become 4 and
									// 1.
									if (ProgressManager.instance.data.slot03Dress == 8)
									{
										if (ProgressManager.instance.data.bobShells_Total > 0)
										{
											ProgressManager.instance.data.bobShells_Total--;
										}
										else
										{
											ProgressManager.instance.data.blunderbuss_CurrentAmmo -= 1;
										}
									}
									else
									{
										ProgressManager.instance.data.blunderbuss_CurrentAmmo -= 1;
									}

									// Marks the new spent shell as not yet ejected, so DropShell
									// can emit it once.
									ProgressManager.instance.data.blunderbuss_ShellEjected = false;

					    			shotSource.PlayOneShot(shootSound, 1.2f);
									ProgressManager.instance.data.shotsFired++;
									ProgressManager.instance.data.weaponOfChoice[7] += 1;
									canFire = false;

									foreach (Transform ray in shotRays)
									{
										// This cast ignores enemies and Ignore Raycast colliders
										// to find where scenery or a Block stops the ray; a Block
										// is told it was hit, and the ray still ends there.
										if (Physics.Raycast(ray.position, ray.forward, out rayHit, shootDistance, ~LayerMask.GetMask("EnemyLayer", "Ignore Raycast")))
										{
											shotEnds[0].position = rayHit.point;
											if (rayHit.collider.tag == "Block")
											{
												EnemyController block = rayHit.collider.GetComponentInParent<EnemyController>();
												block.BlockHit();
											}
										}
										else
										{
											shotEnds[0].position = ray.position + ray.forward * shootDistance; //max length
										}


											// The enemy search only reaches the stop point, so
											// enemies behind a wall are missed: a wall at 12 units
											// limits the search to 12, not 30.
											dist = Vector3.Distance(ray.position, shotEnds[0].position);
											hits = Physics.RaycastAll(ray.position, ray.forward, dist, LayerMask.GetMask("EnemyLayer"));
											for (int i = 0; i < hits.Length; i++)
											{
												RaycastHit hit = hits[i];
												// Only box colliders count, and the controller may
												// sit on the collider or on a parent; several
												// colliders of one enemy collapse into one entry.
												if (hit.collider is BoxCollider)
												{
													EnemyController enemy = hit.collider.GetComponent<EnemyController>();
													if (enemy == null)
													{
														enemy = hit.collider.GetComponentInParent<EnemyController>();
													}
													if (enemy != null)
													{
														if (!enemiesToHit.Contains(enemy))
														{
															enemiesToHit.Add(enemy);
														}
													}
												}
											}

											if (enemiesToHit.Count > 0)
											{
												foreach (EnemyController enemy in enemiesToHit)
												{
													damage = weaponStrength;

													// Damage depends on the object name: BigDoll takes 5
													// × 9 = 45 and a head shot, JackBox and all others
													// take 9, and Elise only reacts without losing
													// health.
													if (enemy.gameObject.name == "BigDoll")
													{
														enemy.enemyHealth -= damage * 5;
														enemy.hitHeight = shotEnds[0].position.y;
														enemy.HeadShot();
													}
													else if (enemy.gameObject.name == "JackBox")
													{
														enemy.enemyHealth -= damage;
														enemy.hitHeight = shotEnds[0].position.y;
														enemy.GotHit();
													}
													else if (enemy.gameObject.name == "GlassHag")
													{
														// The integer Random.Range excludes its upper bound,
														// so 0 to 4 picks one of five GlassHag parts with
														// equal odds, and that part loses 9.
														int limbNumber = Random.Range(0, 5);
														if (limbNumber == 0)
														{
															enemy.GetComponent<GlassHag>().bodyHealth -= damage;
														}
														else if (limbNumber == 1)
														{
															enemy.GetComponent<GlassHag>().headHealth -= damage;
														}
														else if (limbNumber == 2)
														{
															enemy.GetComponent<GlassHag>().leftArmHealth -= damage;
														}
														else if (limbNumber == 3)
														{
															enemy.GetComponent<GlassHag>().rightArmHealth -= damage;
														}
														else if (limbNumber == 4)
														{
															enemy.GetComponent<GlassHag>().legsHealth -= damage;
														}
														enemy.awake = true;
														enemy.hitHeight = shotEnds[0].position.y;
														enemy.GotHit();
													}
													else if (enemy.gameObject.name == "Elise")
													{
														enemy.hitHeight = shotEnds[0].position.y;
														enemy.GotHit();
													}
													else
													{
														enemy.enemyHealth -= damage;
														enemy.hitHeight = shotEnds[0].position.y;
														enemy.GotHit();
													}

													print("blunderbuss hit: " + enemy.name);
													print("blunderbuss hit amount: " + enemiesToHit.Count);
												}
											}
											// Clearing after every ray keeps rays separate, so one
											// enemy struck by several rays is damaged once per
											// ray.
											System.Array.Clear(hits, 0, hits.Length);
											enemiesToHit.Clear();
										
									}


				    				// One cooldown per shot, started after all rays have been
				    				// handled.
				    				StartCoroutine(ShotTimer());
				    			}
				    			// This check also runs right after a shot, so spending the last
				    			// loaded shell plays the empty click and starts ShotTimerEmpty
				    			// alongside ShotTimer.
				    			if (ProgressManager.instance.data.blunderbuss_CurrentAmmo <= 0)
				    			{
				    				audioSource.PlayOneShot(emptySound, 1f);
				    				StartCoroutine(ShotTimerEmpty());
				    			}
				    		}
					    	else
					    	{
					    		anim.SetBool("shooting", false);
					    	}
					    }
						else
						{
							anim.SetBool("shooting", false);
						}
			    	}
		    		else
			    	{
			    		anim.SetBool("shooting", false);
			    	}
			    }
			    else
			    {
			    	anim.SetBool("shooting", false);
			    }
			}
			else
			{
		    	anim.SetBool("shooting", false);
		    }
		}
	}
	/// <summary>
	/// Clears shooting after 0.01 s, re-arms after one more second and rerolls the pitch.
	/// </summary>
	public IEnumerator ShotTimer()
	{
		canFire = false;
		yield return new WaitForSeconds(0.01f);
		anim.SetBool("shooting", false);
		yield return new WaitForSeconds(1F);
		canFire = true;
		soundPitch = Random.Range(0.9f, 1.1f);
	}

	/// <summary>
	/// Dry-fire timer: re-arms about 0.41 s after the click.
	/// </summary>
	public IEnumerator ShotTimerEmpty()
	{
		canFire = false;
		yield return new WaitForSeconds(0.01f);
		anim.SetBool("shooting", false);
		yield return new WaitForSeconds(0.4f);
		canFire = true;
		soundPitch = Random.Range(0.9f, 1.1f);
	}

	void Reload ()
	{
		// reload is true only on the frame Reload or Sprint is pressed while Aim is held, with at
		// least one spare shell and no loaded shell; every other frame sets it false.
		if(Input.GetKey(settings.keys["Aim"]))
		{
			if(Input.GetKeyDown(settings.keys["Reload"]) || Input.GetKeyDown(settings.keys["Sprint"]))
			{
				if (ProgressManager.instance.data.bobShells_Total > 0 && ProgressManager.instance.data.blunderbuss_CurrentAmmo < 1)
				{
					anim.SetBool("reload", true);
					// Makes later sounds on the shared source fully 3D.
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

	/// <summary>
	/// Moves one shell from the spares into the gun without checking counts, so it relies on the
	/// reload conditions in Reload.
	/// </summary>
	public void LoadTheAmmo()
	{
		audioSource.PlayOneShot(shellInSound);
		ProgressManager.instance.data.blunderbuss_CurrentAmmo++;
		ProgressManager.instance.data.bobShells_Total--;
	}

	/// <summary>
	/// The flag limits ejection to once per shot, however often this is called.
	/// </summary>
	public void DropShell()
	{
		if (!ProgressManager.instance.data.blunderbuss_ShellEjected)
		{
			shellDrop.Emit(1);
			ProgressManager.instance.data.blunderbuss_ShellEjected = true;
		}
	}

	/// <summary>
	/// These only set gunAnim's Open flag; the close sound is played by CloseSound, not by
	/// CloseGun.
	/// </summary>
	public void OpenGun()
	{
		audioSource.PlayOneShot(openSound);
		gunAnim.SetBool("Open", true);
	}
	public void CloseGun()
	{
		gunAnim.SetBool("Open", false);
	}

	public void CloseSound()
	{
		audioSource.PlayOneShot(closeSound);
	}
}
