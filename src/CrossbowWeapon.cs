/*
 * Runs the crossbow every frame. Update polls fire and reload input, forces the player's animator
 * into the M1 equip state, and keeps the crossbow's own animator and bolt model matched to the
 * saved ammo. Ammo lives in ProgressManager.instance.data as crossbow_CurrentAmmo plus the
 * sigwardBolts_Total reserve, so it outlasts scene loads and weapon swaps. A shot spends ammo,
 * spawns boltPrefab at boltSpawn and starts a coroutine that blocks firing until it restores
 * canFire. Reloading only flags the player animator, while the public LoadTheAmmo and Charge move
 * the bolt in and set the Loaded flag.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;

public class CrossbowWeapon : MonoBehaviour
{
	private int ammoReload = 1;
	private Animator anim;
	private AudioSource audioSource, shotSource;
	public AudioClip shootSound, placeBoltSound, reloadSound;
	/// <summary>
	/// Pitch applied to shotSource every frame. Start picks it from 1 to 1.1, and each timer
	/// coroutine re-rolls it from 0.9 to 1.1 when it re-arms firing.
	/// </summary>
	private float soundPitch;
	private Settings settings;
	private WeaponControl weapon;
	/// <summary>
	/// Gate for Shoot. A shot or an empty pull clears it, and the coroutines set it again, as does
	/// Update once the player is neither aiming nor reloading.
	/// </summary>
	public bool canFire = true;
	private Animator gunAnim;
    private AlisaAttributes attributes;
    public GameObject bolt;
    public GameObject boltPrefab;
    public Transform boltSpawn;

    private void Start() 
	{
		settings = GameObject.Find("ScenePersistenceManager").GetComponent<Settings>();
		soundPitch = Random.Range(1f, 1.1f);
		audioSource = GameObject.FindWithTag("AimTargeter").GetComponent<AudioSource>();
        shotSource = gameObject.GetComponent<AudioSource>();
		weapon = GameObject.FindWithTag("Player").GetComponent<WeaponControl>();
		anim = weapon.GetComponentInChildren<Animator>();
        gunAnim = GetComponent<Animator>();
        attributes = weapon.GetComponent<AlisaAttributes>();
        
        //For some reason this is necessary so we don't keep the bolt in the gun across save / load
        if (ProgressManager.instance.data.crossbow_CurrentAmmo == 1)
        {
            gunAnim.SetTrigger("QuickLoad");
            gunAnim.SetBool("Loaded", true);
            bolt.SetActive(true);
        }
        else if (ProgressManager.instance.data.crossbow_CurrentAmmo == 0)
        {
            gunAnim.SetBool("Loaded", false);
            bolt.SetActive(false);
        }
    }

    private void Update()
	{
        Shoot();
		Reload();
		WhatWeapon();

        shotSource.pitch = soundPitch;

        //Speeds up reload animation
        if (attributes.speedUpReload == true && gunAnim.speed != 1.6f)
        {
            gunAnim.speed = 1.6f;
        }
        else if (attributes.speedUpReload == false && gunAnim.speed != 1f)
        {
            gunAnim.speed = 1f;
        }

        //Getting the ammo back into the gun after a swap...
        if (anim.GetCurrentAnimatorStateInfo(0).IsTag("Swap"))
        {
            if (ProgressManager.instance.data.crossbow_CurrentAmmo == 1)
            {
                gunAnim.SetTrigger("QuickLoad");
                gunAnim.SetBool("Loaded", true);
                bolt.SetActive(true);
            }
            else if (ProgressManager.instance.data.crossbow_CurrentAmmo == 0)
            {
                gunAnim.SetBool("Loaded", false);
                bolt.SetActive(false);
            }
        }

        //If needed by the animation to spawn the projectile on time...
        if (anim.GetCurrentAnimatorStateInfo(0).IsTag("Shoot"))
        {
            print("Shoot");
        }

        if (weapon.isAiming == false && weapon.isReloading == false && canFire == false)
        {
            canFire = true;
        }
	}

	private void WhatWeapon()
	{
		if (!anim.GetBool("equipM1"))
		{
			anim.SetBool("equipSword", false);
			anim.SetBool("equipPPK", false);
			anim.SetBool("equipM1", true);
		}
	}

	private void Shoot()
    {
        // A shot needs, in order: canFire, aiming, Action pressed this frame, and a player state
        // tagged Aim that is not Reload or Hit and not mid-transition. Any failed check clears the
        // shooting flag.
        if (canFire == true) 
		{
            if (weapon.isAiming == 
                true && Input.GetKeyDown(settings.keys["Action"]))
            {
                if (!anim.GetCurrentAnimatorStateInfo(0).IsTag("Reload"))
                {
                    if (!anim.GetCurrentAnimatorStateInfo(0).IsTag("Hit") && !anim.IsInTransition(0))
                    {
                        if (anim.GetCurrentAnimatorStateInfo(0).IsTag("Aim"))
                        {
                            if (ProgressManager.instance.data.crossbow_CurrentAmmo > 0)
                            {
                                anim.SetBool("shooting", true);

                                //Really just so that the skeleton dresses are useful...
                                if (ProgressManager.instance.data.slot03Dress != 8)
                                {
                                    ProgressManager.instance.data.crossbow_CurrentAmmo -= 1;
                                }
                                else
                                {
                                    if (ProgressManager.instance.data.sigwardBolts_Total > 0)
                                    {
                                        ProgressManager.instance.data.sigwardBolts_Total--;
                                    }
                                    else
                                    {
                                        ProgressManager.instance.data.crossbow_CurrentAmmo -= 1;
                                    }
                                }

                                shotSource.PlayOneShot(shootSound, 1f);
                                ProgressManager.instance.data.shotsFired += 1;
                                ProgressManager.instance.data.weaponOfChoice[10] += 1;
                                canFire = false;
                                bolt.SetActive(false);
                                gunAnim.SetBool("Loaded", false);
                                StartCoroutine(ShotTimer());
                                Instantiate(boltPrefab, boltSpawn.position, boltSpawn.rotation);
                            }
                            // This also runs right after a shot. Firing the last bolt (1 to 0)
                            // starts both coroutines, and ShotTimerEmpty re-arms after about 0.41
                            // s, before ShotTimer's 1.01 s. With no ammo, only this one starts, so
                            // a dry pull locks firing for that time.
                            if (ProgressManager.instance.data.crossbow_CurrentAmmo <= 0)
                            {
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
    }

    /// <summary>
    /// Holds shooting true for about 0.01 s, then clears it and waits a second. If
    /// crossbow_CurrentAmmo is still 1, as when the reserve paid, it shows the bolt and replays
    /// QuickLoad before re-arming and re-rolling pitch.
    /// </summary>
    public IEnumerator ShotTimer()
    {
        canFire = false;
        yield return new WaitForSeconds(0.01f);
        anim.SetBool("shooting", false);
        yield return new WaitForSeconds(1f);
        if (ProgressManager.instance.data.crossbow_CurrentAmmo == 1)
        {
            bolt.SetActive(true);
            gunAnim.SetBool("Loaded", true);
            gunAnim.SetTrigger("QuickLoad");
        }
        canFire = true;
        soundPitch = Random.Range(0.9f, 1.1f);
    }

    public IEnumerator ShotTimerEmpty()
    {
        canFire = false;
        yield return new WaitForSeconds(0.01f);
        anim.SetBool("shooting", false);
        yield return new WaitForSeconds(0.4f);
        canFire = true;
        soundPitch = Random.Range(0.9f, 1.1f);
    }

    private void Reload()
	{
		// Pressing Reload or Sprint while Aim is held starts a reload only when there are reserve
		// bolts and the crossbow is empty. The reload flag stays true only for that frame, because
		// any later frame without a fresh press sets it false.
		if (Input.GetKey(settings.keys["Aim"]))
		{
			if (Input.GetKeyDown(settings.keys["Reload"]))
            {
                if (ProgressManager.instance.data.sigwardBolts_Total > 0 && ProgressManager.instance.data.crossbow_CurrentAmmo <= 0)
                {
                    anim.SetBool("reload", true);
                }
				
			}
            else if (Input.GetKeyDown(settings.keys["Sprint"]))
            {
                if (ProgressManager.instance.data.sigwardBolts_Total > 0 && ProgressManager.instance.data.crossbow_CurrentAmmo <= 0)
                {
                    anim.SetBool("reload", true);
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
            // Moves one bolt from the reserve into the crossbow and shows the bolt model. For
            // example, 0 loaded with 3 spare becomes 1 loaded with 2 spare.
            ProgressManager.instance.data.crossbow_CurrentAmmo += 1;
            ProgressManager.instance.data.sigwardBolts_Total -= 1;
            bolt.SetActive(true);
            audioSource.PlayOneShot(placeBoltSound);
    }

    public void Charge()
    {
        gunAnim.SetBool("Loaded", true);
    }
}
