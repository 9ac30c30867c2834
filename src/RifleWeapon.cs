/*
 * Runs the player's rifle. Each frame it handles firing and reload input, keeps the pistol equip
 * flags set, advances the fire-rate and tracer timers, and matches the gun's own animator speed to
 * the reload speed-up attribute. A shot first raycasts against everything except enemies to find
 * where the bullet stops, or reaches shootDistance on a miss. A second RaycastAll over EnemyLayer,
 * up to that point, gathers every distinct EnemyController behind a BoxCollider, so one shot can
 * pierce several enemies and damage each one once. Firing is re-enabled by a frame timer in
 * FireRate, and a LineRenderer draws a brief tracer from the muzzle to endPoint.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.AI;
using UnityEngine.Animations;
using UnityEngine.UI;
using UnityEngine.SceneManagement;
using UnityEngine.Video;


public class RifleWeapon : MonoBehaviour
{
   
    public Transform rayPoint;          
    public RaycastHit rayHit; 
    
    /// <summary>
    /// Magazine capacity. A reload requests this value minus the current ammo.
    /// </summary>
    int ammoReload = 2;       
    /// <summary>
    /// Used only to place endPoint when the first raycast misses; that raycast itself has a fixed
    /// length of 200.
    /// </summary>
    float shootDistance = 100f;     
    /// <summary>
    /// Base damage per enemy pierced. BigDoll takes 5 times this (400) and Elise takes none.
    /// </summary>
    float weaponStrength = 80f;     

   
    AlisaMovement alisaMovement;

    Animator anim;
    /// <summary>
    /// Seconds accumulated since firing was disabled. FireRate compares it to fireTimer.
    /// </summary>
    float timer;
    AudioSource audioSource;
    AudioSource shotSource;

    public AudioClip shootSound;
    public AudioClip emptySound;
    public AudioClip addAmmoSound;
    public AudioClip openSound;
    public AudioClip closeSound;
    

    public bool canFire = true;
    float fireTimer = 0.8f;
    float soundPitch;

    Settings settings;

    WeaponControl weapon;

    public ParticleSystem muzzleFlash;

    public ParticleSystem shellDrop1;
    public ParticleSystem shellDrop2;

    LineRenderer tracer;
    /// <summary>
    /// Written at indices 0 and 1 on every shot, so it must hold at least two entries.
    /// </summary>
    public Vector3[] tracerPoints;
    /// <summary>
    /// tracerTimer counts how long the tracer has been visible. tracerOn keeps it shown until 0.07
    /// s have passed.
    /// </summary>
    float tracerTimer;
    bool tracerOn;

    int shotsFired;

    /// <summary>
    /// Animator on the rifle object itself, separate from the character animator. It drives the
    /// Open state and its speed follows speedUpReload.
    /// </summary>
    Animator gunAnim;

    AlisaAttributes attributes;

    /// <summary>
    /// hits, enemiesToHit and dist are scratch data for a single shot and are cleared at the end of
    /// it.
    /// </summary>
    public RaycastHit[] hits;
    public List<EnemyController> enemiesToHit;
    float dist;

    /// <summary>
    /// Moved on each shot to where the bullet stops. It sets both the piercing ray's length and the
    /// tracer's end point.
    /// </summary>
    public Transform endPoint;


    void Start()
    {
        settings = GameObject.Find("ScenePersistenceManager").GetComponent<Settings>();

        alisaMovement = GameObject.FindWithTag("Player").GetComponent<AlisaMovement>();

        soundPitch = Random.Range(1f, 1.1f);
        audioSource = GameObject.FindWithTag("AimTargeter").GetComponent<AudioSource>();
        shotSource = this.gameObject.GetComponent<AudioSource>();

        weapon = GameObject.FindWithTag("Player").GetComponent<WeaponControl>();

        anim = weapon.GetComponentInChildren<Animator>();

        // The rifle object must carry its own Animator and LineRenderer, and the player object an
        // AlisaAttributes component.
        gunAnim = this.GetComponent<Animator>();

        attributes = weapon.GetComponent<AlisaAttributes>();

        tracer = this.GetComponent<LineRenderer>();
    }

    // Update is called once per frame
    void Update()
    {
        // Shoot runs before FireRate, so a shot's tracer is switched on in the same frame.
        Shoot();
        Reload();
        WhatWeapon();
        FireRate();

        shotSource.pitch = soundPitch;

        // Being hit or sliding closes the gun's action.
        if (anim.GetCurrentAnimatorStateInfo(0).IsTag("Hit") || anim.GetCurrentAnimatorStateInfo(0).IsTag("Slide"))
        {
            gunAnim.SetBool("Open", false);
        }

        // Reload animations play at 1.6× speed while speedUpReload is set. Each branch writes only
        // when the speed differs.
        if(attributes.speedUpReload && gunAnim.speed != 1.6f)
        {
            gunAnim.speed = 1.6f;
        }

        else if (!attributes.speedUpReload && gunAnim.speed != 1)
        {
            gunAnim.speed = 1f;
        }
    }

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
        if (canFire)
        {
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
                            
                                if (ProgressManager.instance.data.rifle_CurrentAmmo > 0)
                                {
                                    // Firing is disabled before the shot is resolved, and FireRate
                                    // re-enables it after fireTimer.
                                    canFire = false;

                                    muzzleFlash.Emit(1);
                                    shotsFired++;

                                    anim.SetTrigger("Shoot");

                                    // Same reserve-first rule as the revolver: with slot03Dress
                                    // equal to 8, the hanzRounds_Total reserve is spent before the
                                    // loaded rounds.
                                    if (ProgressManager.instance.data.slot03Dress != 8)
                                    {
                                        ProgressManager.instance.data.rifle_CurrentAmmo -= 1;
                                    }
                                    else
                                    {
                                        if (ProgressManager.instance.data.hanzRounds_Total > 0)
                                        {
                                            ProgressManager.instance.data.hanzRounds_Total--;
                                        }
                                        else
                                        {
                                            ProgressManager.instance.data.rifle_CurrentAmmo -= 1;
                                        }
                                    }

                                    shotSource.PlayOneShot(shootSound, 1.2f);

                                    ProgressManager.instance.data.shotsFired++;
                                    // Per-weapon usage counter. The rifle uses index 11.
                                    ProgressManager.instance.data.weaponOfChoice[11]++;

                                        // Excludes EnemyLayer and Ignore Raycast, so enemies do
                                        // not stop the bullet but walls do. A Block collider
                                        // triggers its enemy's block reaction without damage.
                                        if (Physics.Raycast(rayPoint.position, rayPoint.forward, out rayHit, 200, ~LayerMask.GetMask("EnemyLayer", "Ignore Raycast")))
                                        {
                                            endPoint.position = rayHit.point;

                                            if (rayHit.collider.tag == "Block")
                                            {
                                                EnemyController enemy = rayHit.collider.GetComponentInParent<EnemyController>();
                                                enemy.BlockHit();
                                            }
                                        }
                                        else
                                        {
                                            // On a miss, the bullet travels shootDistance along
                                            // the aim direction.
                                            endPoint.position = rayPoint.position + (rayPoint.forward * shootDistance);
                                        }
                                    
                                dist = Vector3.Distance(rayPoint.position, endPoint.position);

                                // Only enemies between the muzzle and the stopping point are hit,
                                // so enemies behind a wall are spared.
                                hits = Physics.RaycastAll(rayPoint.position, rayPoint.forward, dist, LayerMask.GetMask("EnemyLayer"));
                                
                                for (int i = 0; i < hits.Length; i++)
                                {
                                    RaycastHit hit = hits[i];
                                    // Only BoxColliders count. The Contains check makes an enemy
                                    // with several box colliders take damage once per shot.
                                    if(hit.collider is BoxCollider)
                                    {
                                        print(hit.collider.name);
                                    
                                        EnemyController enemy = hit.collider.GetComponent<EnemyController>();
                                        if (enemy == null)
                                        {
                                            enemy = hit.collider.GetComponentInParent<EnemyController>();
                                        }
                                
                                        if(enemy != null && !enemiesToHit.Contains(enemy))
                                        {
                                            enemiesToHit.Add(enemy);
                                        }
                                    }
                                        
                                }

                                if (enemiesToHit.Count > 0)
                                {
                                    foreach (EnemyController enemy in enemiesToHit)
                                    {
                                        
                                        // The reaction depends on the enemy object's name. BigDoll
                                        // takes 400 and the head-shot reaction, GlassHag loses
                                        // body health on its GlassHag component, and Elise only
                                        // plays the hit reaction. hitHeight uses the muzzle
                                        // height, not the impact point.
                                        if (enemy.gameObject.name == "BigDoll")
                                        {
                                            enemy.enemyHealth -= weaponStrength * 5;
                                            enemy.hitHeight = rayPoint.position.y;
                                            enemy.HeadShot();

                                        }

                                        else if (enemy.gameObject.name == "JackBox")
                                        {
                                            enemy.enemyHealth -= weaponStrength;
                                            enemy.hitHeight = rayPoint.position.y;
                                            enemy. GotHit();
                                        }

                                        else if (enemy.gameObject.name == "GlassHag")
                                        {
                                            enemy.GetComponent<GlassHag>().bodyHealth -= weaponStrength;
                                            enemy.awake = true;
                                            enemy.hitHeight = rayPoint.position.y;
                                            enemy.GotHit();
                                        }

                                        else if (enemy.gameObject.name == "Elise")
                                        {
                                            enemy.hitHeight = rayPoint.position.y;
                                            enemy. GotHit();
                                        }

                                        else
                                        {
                                            enemy.enemyHealth -= weaponStrength;
                                            enemy.hitHeight = rayPoint.position.y;
                                            enemy.GotHit();
                                        }
                                        
                                        print("Rifle hit: " + enemy.name);
                                        print("Rifle hit amount: " + enemiesToHit.Count);
                                    }
                                }

                                // The tracer runs from the muzzle flash to endPoint and is shown
                                // for about 0.07 s by FireRate.
                                tracerPoints[0] = muzzleFlash.transform.position;
                                tracerPoints[1] = endPoint.position;

                                tracer.SetPositions(tracerPoints);
                                tracerOn = true;

                                // Emptying the list makes the next shot start with no enemies
                                // carried over.
                                System.Array.Clear(hits, 0, hits.Length);
                                    enemiesToHit.Clear();

                            }
                            

                        // When out of ammo, a press plays the empty click and disables firing, so
                        // clicks repeat no faster than fireTimer.
                        if (ProgressManager.instance.data.rifle_CurrentAmmo <= 0)
                        {
                            audioSource.PlayOneShot(emptySound, 1f);
                            canFire = false;
                        }
                   }
                        
                        }
                }
               
            }
            }
        }
    }

    /// <summary>
    /// With fireTimer 0.8 at 60 fps, firing returns after about 49 frames, because the timer must
    /// exceed 0.8. The timer then resets to 0 and the pitch is re-rolled.
    /// </summary>
    void FireRate()
    {
        if(!canFire)
        {
            timer += Time.deltaTime;
            if(timer > fireTimer)
            {
                canFire = true;
                soundPitch = Random.Range(0.9f, 1.1f);
                timer = 0;
            }
        }
        
        // The tracer stays enabled while tracerOn is set. After more than 0.07 s the flag clears,
        // and the next frame disables the renderer.
        if(tracerOn)
        {
            if (tracer.enabled == false)
            {
                tracer.enabled = true;
            }

            tracerTimer += Time.deltaTime;

            if (tracerTimer > 0.07f)
            {
                tracerTimer = 0;
                tracerOn = false;
            }
        } 

        else if(tracer.enabled == true)
        {
            tracer.enabled = false;
        } 
    }

    void Reload()
    {
        // Same conditions as the revolver's reload. Any frame without Aim held plus a Reload or
        // Sprint press clears the reload flag.
        if (Input.GetKey(settings.keys["Aim"]) && (Input.GetKeyDown(settings.keys["Reload"]) || Input.GetKeyDown(settings.keys["Sprint"])))
        {
                if (ProgressManager.instance.data.hanzRounds_Total > 0 && ProgressManager.instance.data.rifle_CurrentAmmo < ammoReload)
                {
                    anim.SetBool("reload", true);
                    audioSource.spatialBlend = 1;

                    // Loading is the smaller of the empty slots and the reserve. With 0 loaded it
                    // is 2 if the reserve holds 5, and 1 if it holds 1.
                    int loadForReload = ammoReload - ProgressManager.instance.data.rifle_CurrentAmmo;

                    if (ProgressManager.instance.data.hanzRounds_Total >= loadForReload)
                    {
                        anim.SetInteger("Loading", loadForReload);
                    }
                    else if (ProgressManager.instance.data.hanzRounds_Total < loadForReload)
                    {
                        anim.SetInteger("Loading", ProgressManager.instance.data.hanzRounds_Total);
                    }
                }
        }

        else
        {
            anim.SetBool("reload", false);
        }
    }

    /// <summary>
    /// Moves one round from the reserve into the rifle per call.
    /// </summary>
    public void LoadTheAmmo()
    {
        audioSource.pitch = Random.Range(0.95f, 1.05f);
        audioSource.PlayOneShot(addAmmoSound);
        ProgressManager.instance.data.rifle_CurrentAmmo++;
        ProgressManager.instance.data.hanzRounds_Total--;
    }

    /// <summary>
    /// Emits one shell per shot fired, up to two, from separate particle systems 0.01 s apart, then
    /// resets the count.
    /// </summary>
    IEnumerator StartDropShells()
    {
        if(shotsFired > 0)
        {
            shellDrop1.Emit(1);
            audioSource.pitch = Random.Range(0.95f, 1.05f);
        }

        yield return new WaitForSeconds(0.01f);

        if(shotsFired > 1)
        {
            shellDrop2.Emit(1);
            audioSource.pitch = Random.Range(0.95f, 1.05f);
        }
    

        shotsFired = 0;
    }

    public void DropShells()
    {
        StartCoroutine(StartDropShells());
    }

    /// <summary>
    /// Plays the open sound and opens the gun's action on its own animator. CloseGun and the hit or
    /// slide check in Update close it again.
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


}
