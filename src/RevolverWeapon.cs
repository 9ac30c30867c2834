/*
 * Runs the player's revolver. Each frame it handles firing input, then reload input, keeps the
 * animator's pistol equip flags set, and picks which revolver model is visible. A shot needs
 * canFire, aiming, a press of the Action key, and an animator layer 0 state tagged Aim that is not
 * in transition. The shot spends ammo held in ProgressManager's data, casts a single ray, damages
 * whatever the collider's name or tag identifies, and starts ShotTimer, which re-enables firing
 * after a delay. Reload only sets animator parameters; LoadTheAmmo and DropShells, which move
 * rounds and eject shells, are public and are not called within this class.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.AI;
using UnityEngine.Animations;
using UnityEngine.UI;
using UnityEngine.SceneManagement;
using UnityEngine.Video;


public class RevolverWeapon : MonoBehaviour
{
   
    /// <summary>
    /// Origin and forward direction of the shot raycast.
    /// </summary>
    public Transform rayPoint;          
    /// <summary>
    /// Filled by each shot's raycast and kept afterwards, so it holds the last hit until the next
    /// shot.
    /// </summary>
    public RaycastHit rayHit; 
    
    /// <summary>
    /// Cylinder capacity. A reload starts only while the current ammo is below this, and the rounds
    /// requested are this value minus the current ammo.
    /// </summary>
    int ammoReload = 5;       
    /// <summary>
    /// Maximum raycast length in world units.
    /// </summary>
    float shootDistance = 50f;     
    /// <summary>
    /// Base damage per shot. Head shots multiply it by 13 and BodyTop or BossTop hits by 1.5.
    /// </summary>
    float weaponStrength = 60f;     

   
    AlisaMovement alisaMovement;

    Animator anim;
    /// <summary>
    /// Audio source found on the AimTargeter-tagged object. It plays the empty, reload, cock and
    /// shell sounds.
    /// </summary>
    AudioSource audioSource;
    /// <summary>
    /// Audio source on this object that plays the gunshot. Update resets its pitch every frame.
    /// </summary>
    AudioSource shotSource;

    public AudioClip shootSound;
    public AudioClip emptySound;
    public AudioClip addAmmoSound;
    public AudioClip ejectShellSound;
    public AudioClip cockItSound;

    /// <summary>
    /// Gate for Shoot. A shot clears it and ShotTimer restores it after fireTimer.
    /// </summary>
    public bool canFire = true;
    /// <summary>
    /// Seconds ShotTimer waits before firing is allowed again.
    /// </summary>
    float fireTimer = 0.8f;
    /// <summary>
    /// Gunshot pitch, randomised again after each shot in ShotTimer.
    /// </summary>
    float soundPitch;

    Settings settings;

    WeaponControl weapon;

    public ParticleSystem muzzleFlash;

    public ParticleSystem shellDrop;

    /// <summary>
    /// Shots since the last shell ejection. StartDropShells emits one shell per shot, up to five,
    /// then resets it to 0.
    /// </summary>
    int shotsFired;

    public MeshRenderer graphics;

    public GameObject leftHandRevolver;

    /// <summary>
    /// True from the start of a reload until one of the reset conditions in Update or Reload. While
    /// true, leftHandRevolver is shown instead of graphics.
    /// </summary>
    public bool revolverHandSwapped;


    void Start()
    {
        // Start needs a ScenePersistenceManager object with Settings and a Player-tagged object
        // with AlisaMovement and WeaponControl. weapon must be assigned before anim, which is
        // looked up in its children.
        settings = GameObject.Find("ScenePersistenceManager").GetComponent<Settings>();

        alisaMovement = GameObject.FindWithTag("Player").GetComponent<AlisaMovement>();

        soundPitch = Random.Range(1f, 1.1f);
        audioSource = GameObject.FindWithTag("AimTargeter").GetComponent<AudioSource>();
        shotSource = this.gameObject.GetComponent<AudioSource>();

        weapon = GameObject.FindWithTag("Player").GetComponent<WeaponControl>();

        anim = weapon.GetComponentInChildren<Animator>();
    }

    // Update is called once per frame
    void Update()
    {
        // Shoot runs before Reload, so a frame with both inputs evaluates firing first.
        Shoot();
        Reload();
        WhatWeapon();

        // Applied every frame so the pitch re-rolled in ShotTimer takes effect on the next shot.
        shotSource.pitch = soundPitch;

        // Being hit or sliding cancels the hand swap, which returns the revolver to its normal
        // model.
        if (anim.GetCurrentAnimatorStateInfo(0).IsTag("Hit") || anim.GetCurrentAnimatorStateInfo(0).IsTag("Slide"))
        {
            if (revolverHandSwapped)
            {
                revolverHandSwapped = false;
            }
        }

        // Keeps exactly one of the two models visible according to the flag. Each side writes only
        // when the state differs.
        if (revolverHandSwapped)
        {
            if (!leftHandRevolver.activeSelf) 
            {
                leftHandRevolver.SetActive(true);
            } 

            if (graphics.enabled) 
            {
                graphics.enabled = false;
            }
        }
        else if (!revolverHandSwapped)
        {
            if (leftHandRevolver.activeSelf)
            {
                leftHandRevolver.SetActive(false);
            }
            
            if (!graphics.enabled)
            {
                graphics.enabled = true;
            }
        }

        // Once the character is back in idle, walk or run and no longer transitioning, the swap
        // ends. Because this runs after the visibility block, the models switch back on the
        // following frame.
        if (revolverHandSwapped)
        {
            if (anim.GetCurrentAnimatorStateInfo(0).IsTag("Idle") || anim.GetCurrentAnimatorStateInfo(0).IsTag("Walk") || anim.GetCurrentAnimatorStateInfo(0).IsTag("Run"))
            {
                if(!anim.IsInTransition(0))
                {
                    revolverHandSwapped = false;
                }
            }
        }
    }

    /// <summary>
    /// Whenever equipPPK is found false, sets it true and clears the sword and M1 flags, so the
    /// animator stays in its pistol setup while this component is active.
    /// </summary>
    void WhatWeapon()
    {
        if (!anim.GetBool("equipPPK"))
        {
            anim.SetBool("equipSword", false);
            anim.SetBool("equipPPK", true);
            anim.SetBool("equipM1", false);
        }
    }

    void Shoot()
    {
        if(canFire)
        {
            // GetKeyDown makes one press give at most one shot.
            if (weapon.isAiming && Input.GetKeyDown(settings.keys["Action"]))
            {
                if (!anim.GetCurrentAnimatorStateInfo(0).IsTag("Reload"))
                {
                    if (!anim.GetCurrentAnimatorStateInfo(0).IsTag("Hit"))
                    {
                        if (!anim.IsInTransition(0))
                        {
                        if (anim.GetCurrentAnimatorStateInfo(0).IsTag("Aim"))
                        {
                            if (ProgressManager.instance.data.revolver_CurrentAmmo > 0)
                            {
                                muzzleFlash.Emit(1);
                                shotsFired++;
                                anim.SetBool("shooting", true);                               
                                
                                // With slot03Dress equal to 8, a shot takes from the
                                // hanzRounds_Total reserve first and spends a loaded round only
                                // when the reserve is 0. For example, with 3 loaded and 10 in
                                // reserve, the result is 3 loaded and 9 in reserve.
                                if (ProgressManager.instance.data.slot03Dress != 8) 
                                {
                                    ProgressManager.instance.data.revolver_CurrentAmmo -= 1;
                                }
                                else  
                                {
                                   
                                    if (ProgressManager.instance.data.hanzRounds_Total > 0)
                                    {
                                        ProgressManager.instance.data.hanzRounds_Total--;                                    
                                    }
                                    else 
                                    {
                                        ProgressManager.instance.data.revolver_CurrentAmmo -= 1;
                                    }
                                }

                                shotSource.PlayOneShot(shootSound, 1.2f);

                                ProgressManager.instance.data.shotsFired++;
                                // Per-weapon usage counter. This revolver uses index 8.
                                ProgressManager.instance.data.weaponOfChoice[8]++;

                                canFire = false;

                                    Debug.DrawRay(rayPoint.transform.position, rayPoint.transform.forward * shootDistance, Color.magenta);               
                                    // Only the first hit within shootDistance on the Default,
                                    // EnemyLayer or Block layers counts. The checks below are
                                    // independent ifs, not else-ifs, so a collider matching
                                    // several of them is handled by each one.
                                    if (Physics.Raycast(rayPoint.transform.position, rayPoint.transform.forward, out rayHit, shootDistance, LayerMask.GetMask("Default", "EnemyLayer", "Block")))
                                    { 
                                        // Looks for the EnemyController on the hit transform
                                        // first, then on its parents. The damage is skipped if
                                        // neither has one.
                                        if(rayHit.collider.gameObject.tag == "Enemy" || rayHit.collider.name == "Root")
                                        {
                                            EnemyController enemy = rayHit.transform.GetComponent<EnemyController>();
                                            if (enemy == null)
                                            {
                                                enemy = rayHit.transform.GetComponentInParent<EnemyController>();
                                            }
                                        
                                            if (enemy != null)
                                            {
                                                    enemy.hitHeight = rayHit.point.y;
                                                    enemy.enemyHealth -= weaponStrength;
                                                    enemy.GotHit();
                                            }
                                        }

                                        // A head shot deals 60 × 13 = 780 damage, but only when
                                        // the enemy reports headShotPossible.
                                        if (rayHit.collider.name == "Head")
                                        {
                                            EnemyController enemy = rayHit.collider.GetComponentInParent<EnemyController>();
                                        
                                            if(enemy.headShotPossible)
                                            {
                                                enemy.hitHeight = rayHit.point.y;
                                                enemy.enemyHealth -= (weaponStrength * 13);
                                                enemy.HeadShot();
                                            }
                                        }

                                        // A Block collider only triggers the owning enemy's block
                                        // reaction and deals no damage.
                                        if (rayHit.collider.tag == "Block")
                                        {
                                            EnemyController enemy = rayHit.collider.GetComponentInParent<EnemyController>();
                                            enemy.BlockHit();
                                        }

                                        if (rayHit.collider.gameObject.name == "JackBoxInteract")
                                        {
                                            JackBox jackBox = rayHit.collider.GetComponentInParent<JackBox>();

                                            jackBox.hitHeight = rayHit.point.y;
                                            jackBox.enemyHealth -= weaponStrength;
                                            jackBox.GotHit();
                                        }

                                        // Hits on BodyTop deal 60 × 1.5 = 90 damage.
                                        if (rayHit.collider.name == "BodyTop")
                                        {
                                            Ballerina ballerina = rayHit.collider.GetComponentInParent<Ballerina>();
                                        
                                            ballerina.hitHeight = rayHit.point.y;
                                            ballerina.enemyHealth -= (weaponStrength * 1.5f);
                                            ballerina.TopHit();
                                        }

                                        // GlassHag keeps a separate health pool for the head,
                                        // spine and each upper arm. Every part hit also sets
                                        // awake.
                                        if (rayHit.collider.name == "GlassHead")
                                        {
                                            GlassHag glassHag = rayHit.collider.GetComponentInParent<GlassHag>();
                                        
                                            glassHag.hitHeight = rayHit.point.y;
                                            glassHag.headHealth -= (weaponStrength);
                                            glassHag.awake = true;
                                            glassHag.GotHit();
                                            
                                        }

                                        if (rayHit.collider.name == "Spine01")
                                        {
                                            GlassHag glassHag = rayHit.collider.GetComponentInParent<GlassHag>();
                                        
                                            glassHag.hitHeight = rayHit.point.y;
                                            glassHag.bodyHealth -= (weaponStrength);
                                            glassHag.awake = true;
                                            glassHag.GotHit();
                                        }

                                        if (rayHit.collider.name == "UpperArm.L")
                                        {
                                            GlassHag glassHag = rayHit.collider.GetComponentInParent<GlassHag>();
                                        
                                            glassHag.hitHeight = rayHit.point.y;
                                            glassHag.leftArmHealth -= (weaponStrength);
                                            glassHag.awake = true;
                                            glassHag.GotHit();

                                        }

                                        if (rayHit.collider.name == "UpperArm.R")
                                        {
                                            GlassHag glassHag = rayHit.collider.GetComponentInParent<GlassHag>();
                                        
                                            glassHag.hitHeight = rayHit.point.y;
                                            glassHag.rightArmHealth -= (weaponStrength);
                                            glassHag.awake = true;
                                            glassHag.GotHit();

                                        }

                                        // Hits on BossTop deal 60 × 1.5 = 90 damage, the same as
                                        // Ballerina's top.
                                        if (rayHit.collider.name == "BossTop")
                                        {
                                            Octoqueen octoqueen = rayHit.collider.GetComponentInParent<Octoqueen>();
                                        
                                            octoqueen.hitHeight = rayHit.point.y;
                                            octoqueen.enemyHealth -= (weaponStrength * 1.5f);
                                            octoqueen.TopHit();
                                        }
                                    }

                                StartCoroutine(ShotTimer());
                            }

                            // When the cylinder is empty, a press plays the empty click and starts
                            // ShotTimer, so clicks are rate-limited by fireTimer just like shots.
                            if (ProgressManager.instance.data.revolver_CurrentAmmo <= 0)
                            {
                                audioSource.PlayOneShot(emptySound, 1f);
                                StartCoroutine(ShotTimer());
                            }

                            // Returning here skips the reset at the end of the method, so shooting
                            // stays true until ShotTimer clears it.
                            return;
                        }
                        }
                    }
                }
               
            }
            // Reached on any frame where firing is allowed but no shot was attempted, which keeps
            // the shooting flag from staying set.
            anim.SetBool("shooting", false);
        }
    }

    /// <summary>
    /// Clears canFire, waits 0.01 s and clears shooting so the animator sees the flag only briefly,
    /// then waits fireTimer. With 0.8, the next shot is possible about 0.81 s later. It ends by
    /// re-rolling the gunshot pitch.
    /// </summary>
    public IEnumerator ShotTimer()
    {
        canFire = false;
        yield return new WaitForSeconds(0.01f);
        anim.SetBool("shooting", false);
        yield return new WaitForSeconds(fireTimer);
        canFire = true;
        soundPitch = Random.Range(0.9f, 1.1f);
    }

    void Reload()
    {

        // A reload needs Aim held while Reload or Sprint is pressed, plus rounds in reserve and a
        // cylinder that is not full. Any frame without that key combination clears the reload
        // flag, so it is set only on the frame of the press.
        if (Input.GetKey(settings.keys["Aim"]) && (Input.GetKeyDown(settings.keys["Reload"]) || Input.GetKeyDown(settings.keys["Sprint"])))
        {
                if (ProgressManager.instance.data.hanzRounds_Total > 0 && ProgressManager.instance.data.revolver_CurrentAmmo < ammoReload)
                {
                    anim.SetBool("reload", true);
                    audioSource.spatialBlend = 1;
                    revolverHandSwapped = true;
                    anim.SetBool("shooting", false);
                    
                    // ReloadAmount is the smaller of the empty chambers and the reserve. With 2
                    // loaded it is 3 if the reserve holds 10, and 1 if it holds 1.
                    int loadForReload = ammoReload - ProgressManager.instance.data.revolver_CurrentAmmo;

                    if(ProgressManager.instance.data.hanzRounds_Total >= loadForReload)
                    {
                        anim.SetInteger("ReloadAmount", loadForReload);
                    }
                    else if (ProgressManager.instance.data.hanzRounds_Total < loadForReload)
                    {
                        anim.SetInteger("ReloadAmount", ProgressManager.instance.data.hanzRounds_Total);
                    }
                }
        }

        else
        {
            anim.SetBool("reload", false);
        }

        // Late in Revolver_ReloadEnd, past 91% of the clip, the swap ends and the cock sound
        // plays. The flag check makes this happen once per reload.
        if(anim.GetCurrentAnimatorStateInfo(0).IsName("Revolver_ReloadEnd") && !anim.IsInTransition(0)) 
        {
            if (anim.GetCurrentAnimatorStateInfo(0).normalizedTime > 0.91f && revolverHandSwapped)
            {
                revolverHandSwapped = false;
                audioSource.PlayOneShot(cockItSound);
            }
        }
    }

    /// <summary>
    /// Moves one round from the reserve into the cylinder per call and gives the shared audio
    /// source a slightly random pitch for the load sound.
    /// </summary>
    public void LoadTheAmmo()
    {
        audioSource.pitch = Random.Range(0.95f, 1.05f);
        audioSource.PlayOneShot(addAmmoSound);
        ProgressManager.instance.data.revolver_CurrentAmmo++;
        ProgressManager.instance.data.hanzRounds_Total--;
    }

    /// <summary>
    /// Ejects one shell per shot fired, up to five, 0.1 s apart. For example, 3 shots fired gives
    /// shells at 0, 0.1 and 0.2 s. Counts above five still give only five. The count then returns
    /// to 0.
    /// </summary>
    IEnumerator StartDropShells()
    {
        if(shotsFired > 0)
        {
            shellDrop.Emit(1);
            audioSource.pitch = Random.Range(0.95f, 1.05f);
            audioSource.PlayOneShot(ejectShellSound);
        }
        
        yield return new WaitForSeconds(0.1f);

        if (shotsFired > 1)
        {
            shellDrop.Emit(1);
            audioSource.pitch = Random.Range(0.95f, 1.05f);
            audioSource.PlayOneShot(ejectShellSound);
            yield return new WaitForSeconds(0.1f);
        }

        if (shotsFired > 2)
        {
            shellDrop.Emit(1);
            audioSource.pitch = Random.Range(0.95f, 1.05f);
            audioSource.PlayOneShot(ejectShellSound);
            yield return new WaitForSeconds(0.1f);
        }

        if (shotsFired > 3)
        {
            shellDrop.Emit(1);
            audioSource.pitch = Random.Range(0.95f, 1.05f);
            audioSource.PlayOneShot(ejectShellSound);
            yield return new WaitForSeconds(0.1f);
        }

        if (shotsFired > 4)
        {
            shellDrop.Emit(1);
            audioSource.pitch = Random.Range(0.95f, 1.05f);
            audioSource.PlayOneShot(ejectShellSound);
        }

        shotsFired = 0;
    }

    /// <summary>
    /// Public entry point that starts the private shell coroutine.
    /// </summary>
    public void DropShells()
    {
        StartCoroutine(StartDropShells());
    }

    public void HandSwap()
    {
       
    }
}
