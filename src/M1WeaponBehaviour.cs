using System.Collections;
using System.Collections.Generic;
using UnityEngine;

/// <summary>
/// Rifle that runs either automatic or semi-automatic depending on isAutomatic. It spends
/// M1_CurrentAmmo and refills it from the same luisBullets_Total reserve the machine gun uses.
/// </summary>
public class M1WeaponBehaviour : MonoBehaviour
{
    public GameObject currentWeapon;

    public Transform rayPoint;
    public RaycastHit rayHit;

    private int ammoReload = 30;
    private float shootDistance = 50f;
    private float weaponStrength = 8f;
    public bool canFire = true;

    public AlisaMovement alisaMovement;
    public Animator anim;
    public Transform model;

    public bool isAutomatic;

    /// <summary>
    /// This is the cooldown length after each shot, not an elapsed-time counter. With the 0.01s
    /// delay in ShotTimer, shots come at least about 0.11s apart.
    /// </summary>
    private float fireTimer = 0.1f;

    //SOUND
    public AudioSource audioSource;
    public AudioSource shotSource;
    public AudioClip shootSound;
    public AudioClip emptySound;
    private float soundPitch; //so that gun sounds dont become annoying after a minute of gameplay

    //GRAB REFERENCES
    Settings settings;

    // Start is called before the first frame update
    void Start()
    {
        settings = GameObject.Find("ScenePersistenceManager").GetComponent<Settings>(); //LOAD SETTINGS
        // This is only the first pitch. ShotTimer rolls a new pitch in 1.0–1.1 after each shot, so
        // shots vary in pitch over time.
        soundPitch = Random.Range(1.0f, 1.1f);

        //GRAB AUDIO SOURCE
        audioSource = GameObject.FindWithTag("AimTargeter").GetComponent<AudioSource>();
    }

    // Update is called once per frame
    void Update()
    {
        // Shoot runs first, so canFire reflects any ShotTimer started on an earlier frame before
        // the reset below can happen.
        Shoot();
        Reload();
        WhatWeapon();

        shotSource.pitch = soundPitch;

        //MAKE SURE WE CAN FIRE AFTER RELOADING OR AIMING
        if (!model.GetComponent<WeaponControl>().isAiming && !model.GetComponent<WeaponControl>().isReloading)
        {
            if (canFire == false)
            {
                canFire = true;
            }
        }
    }

    void WhatWeapon()
    {
        // Runs every frame and holds the animator on the M1 equip flags, turning off sword and
        // pistol.
        if (anim.GetBool("equipM1") == false)
        {
            anim.SetBool("equipSword", false);
            anim.SetBool("equipPPK", false);
            anim.SetBool("equipM1", true);
        }
    }

    void Shoot()
    {
        //GET WEAPON CONTROL
        if (isAutomatic && canFire == true)
        {
            //ANIMATION BASED FIRE + PLAYERPREFS||AKA HOLD ACTION
            if (model.GetComponent<WeaponControl>().isAiming && Input.GetKey(settings.keys["Action"]))
            {
                // A shot is refused during Reload or Hit states and during any transition, so
                // holding the key through a reload resumes firing only once the animator settles.
                if (!anim.GetCurrentAnimatorStateInfo(0).IsTag("Reload") && !anim.GetCurrentAnimatorStateInfo(0).IsTag("Hit") && !anim.IsInTransition(0))
                {
                    // Automatic fire also needs the current state to be tagged Aim. Semi-automatic
                    // fire does not have this requirement.
                    if (anim.GetCurrentAnimatorStateInfo(0).IsTag("Aim"))
                    {
                        if (ProgressManager.instance.data.M1_CurrentAmmo > 0)
                        {
                            //FLASH
                            MuzzleFlash muzzleFlash = (MuzzleFlash)currentWeapon.GetComponent("MuzzleFlash");

                            //EJECT
                            BulletEject bulletEject = (BulletEject)currentWeapon.GetComponent("BulletEject");

                            //PLAY ANIMATION
                            anim.SetBool("shooting", true);

                            //FLASH THE MUZZLE
                            muzzleFlash.FlashMuzzle();

                            //EJECT A BULLET
                            bulletEject.EjectBullet();

                            //SUBTRACT BULLETS
                            if (ProgressManager.instance.data.slot03Dress != 8)
                            {
                                ProgressManager.instance.data.M1_CurrentAmmo += -1; //subtract 1 bullet
                            }
                            else //UNLIMITED AMMO
                            {
                                // With dress 8 the reserve is spent first. The clip only drops
                                // once the reserve reaches 0.
                                if (ProgressManager.instance.data.luisBullets_Total > 0)
                                {
                                    ProgressManager.instance.data.luisBullets_Total += -1;
                                }
                                else
                                {
                                    ProgressManager.instance.data.M1_CurrentAmmo += -1; //subtract 1 bullet
                                }
                            }

                            //SHOOT SOUND
                            shotSource.PlayOneShot(shootSound, 1f);

                            //SHOW STATS
                            ProgressManager.instance.data.shotsFired += 1; //allows us to track which weapons and items are most effective
                            // Index 5 is this rifle's counter. The same index is used in both fire
                            // modes.
                            ProgressManager.instance.data.weaponOfChoice[5]++;

                            //FINALLY FIRE
                            canFire = false;

                            //CHECK TO SEE IF BULLET HITS ENEMY
                            Debug.DrawRay(rayPoint.transform.position, rayPoint.transform.forward * shootDistance, Color.magenta);

                            // The ray reaches 50 units and stops at the first collider on the
                            // Default, EnemyLayer or Block layer.
                            if (Physics.Raycast(rayPoint.transform.position, rayPoint.transform.forward, out rayHit, shootDistance, LayerMask.GetMask(new string[] { "Default", "EnemyLayer", "Block" })))
                            {
                                // These are independent ifs. A collider that matches more than one
                                // name or tag takes each matching effect.
                                if (rayHit.collider.gameObject.tag == "Enemy" || rayHit.collider.name == "Root")
                                {
                                    //IF IT HITS AN ENEMY, SUBTRACT HEALTH
                                    EnemyController enemy = rayHit.transform.GetComponent<EnemyController>();
                                    // The lookup falls back to the parents because the script may
                                    // sit higher than the transform that was hit.
                                    if (enemy == null) { enemy = rayHit.transform.GetComponentInParent<EnemyController>(); }

                                    if (enemy != null)
                                    {
                                        enemy.enemyHealth -= weaponStrength;
                                        enemy.hitHeight = rayHit.point.y; //for blood pos height
                                        enemy.GotHit(); //BOOM!!
                                    }
                                }

                                //IF WE HIT AN ENEMY AND THEIR CLIP THE HEAD, DO 13X DAMAGE
                                if (rayHit.collider.name == "Head")
                                {
                                    // There is no null check here, so a collider named Head must
                                    // have an EnemyController on a parent.
                                    EnemyController enemy = rayHit.collider.GetComponentInParent<EnemyController>();
                                    //MAKE SURE YOU CAN'T HEAD SHOT THINGS THAT AREN'T HEAD SHOTABLE
                                    if (enemy.headShotPossible == true)
                                    {
                                        enemy.hitHeight = rayHit.point.y; //for blood pos height
                                        // 8 × 13 = 104 damage per head shot.
                                        enemy.enemyHealth -= (weaponStrength * 13); //HEAD SHOTS REALLLLL GOOD
                                        enemy.HeadShot(); //BOOM!!!
                                    }
                                }

                                //IF WE HIT A BLOCK, WE NEED TO SEE ANYONE WAS BLOCKING
                                if (rayHit.collider.tag == "Block")
                                {
                                    // This only tells the blocking enemy about the hit. It deals
                                    // no damage.
                                    EnemyController enemy = rayHit.collider.GetComponentInParent<EnemyController>();
                                    enemy.BlockHit(); //BOOM!!
                                }


                                //HIT JACK IN THE BOX
                                if (rayHit.collider.gameObject.name == "JackBoxInteract")
                                {
                                    JackBox jackinthebox = rayHit.collider.GetComponentInParent<JackBox>();
                                    jackinthebox.hitHeight = rayHit.point.y;
                                    jackinthebox.enemyHealth -= weaponStrength;
                                    jackinthebox.GotHit(); //BOOM!!
                                }

                                //ATTACK THE TOP OF THE QUEEN
                                if (rayHit.collider.name == "BodyTop")
                                {
                                    Ballerina enemy = rayHit.collider.GetComponentInParent<Ballerina>();
                                    enemy.hitHeight = rayHit.point.y;
                                    // 8 × 1.5 = 12 damage to this boss part.
                                    enemy.enemyHealth -= (weaponStrength * 1.5f); //DIES QUICK!!!!
                                    enemy.TopHit(); //BOOM!!!
                                }

                                //ATTACK THE HEAD AND BODY PARTS OF GLASSHAG
                                if (rayHit.collider.name == "GlassHead")
                                {
                                    // Each part lowers its own health pool and also wakes the
                                    // boss.
                                    GlassHag enemy = rayHit.collider.GetComponentInParent<GlassHag>();
                                    enemy.hitHeight = rayHit.point.y; //for blood pos height
                                    enemy.headHealth -= weaponStrength; //HEAD SHOTS REALLLLL GOOD
                                    enemy.awake = true;
                                    enemy.GotHit(); //BOOM!!!
                                }
                                if (rayHit.collider.name == "Spine01")
                                {
                                    GlassHag enemy = rayHit.collider.GetComponentInParent<GlassHag>();
                                    enemy.hitHeight = rayHit.point.y; //for blood pos height
                                    enemy.bodyHealth -= weaponStrength; //OUCHIE
                                    enemy.awake = true;
                                    enemy.GotHit(); //BOOM!!!
                                }
                                if (rayHit.collider.name == "UpperArm.L")
                                {
                                    GlassHag enemy = rayHit.collider.GetComponentInParent<GlassHag>();
                                    enemy.hitHeight = rayHit.point.y; //for blood pos height
                                    enemy.leftArmHealth -= weaponStrength; //SHWACK
                                    enemy.awake = true;
                                    enemy.GotHit(); //BOOM!!!
                                }
                                if (rayHit.collider.name == "UpperArm.R")
                                {
                                    GlassHag enemy = rayHit.collider.GetComponentInParent<GlassHag>();
                                    enemy.hitHeight = rayHit.point.y; //for blood pos height
                                    enemy.rightArmHealth -= weaponStrength; //SHWACK
                                    enemy.awake = true;
                                    enemy.GotHit(); //BOOM!!!
                                }

                                //ATTACK THE TOP OF THE QUEEN
                                if (rayHit.collider.name == "BossTop")
                                {
                                    Octoqueen enemy = rayHit.collider.GetComponentInParent<Octoqueen>();
                                    enemy.hitHeight = rayHit.point.y; //for blood pos height
                                    enemy.enemyHealth -= (weaponStrength * 1.5f); //DIES QUICK!!!!
                                    enemy.TopHit(); //BOOM!!!
                                }
                            }

                            // The cooldown also clears the shooting flag after 0.01s, so each
                            // automatic shot replays the shot animation.
                            StartCoroutine(ShotTimer());



                        }

                        // This runs in the same frame as a shot. Firing the last bullet gives the
                        // shot and then the empty click together, and starts a second ShotTimer.
                        if (ProgressManager.instance.data.M1_CurrentAmmo <= 0)
                        {
                            //IDLE ANIM
                            anim.SetBool("shooting", false);

                            //PLAY NO AMMO SOUND
                            audioSource.PlayOneShot(emptySound, 1f);

                            // While empty, the click repeats once per cooldown for as long as the
                            // key is held.
                            StartCoroutine(ShotTimer());
                        }

                        // This return skips the idle reset below, so the shooting flag stays set
                        // until ShotTimer clears it.
                        return;
                    }
                }
            }

            //IDLE ANIM
            anim.SetBool("shooting", false);
        }

        //SEMI AUTO STUFF
        if (isAutomatic == false && canFire == true)
        {
            //ANIMATION BASED FIRE + PLAYERPREFS||AKA PRESS ACTION
            if (model.GetComponent<WeaponControl>().isAiming && Input.GetKeyDown(settings.keys["Action"]))
            {
                // Semi-automatic fire uses GetKeyDown, so each shot needs a fresh press. It does
                // not require an Aim tagged state.
                if (!anim.GetCurrentAnimatorStateInfo(0).IsTag("Reload") && !anim.GetCurrentAnimatorStateInfo(0).IsTag("Hit") && !anim.IsInTransition(0))
                {
                    // The ammo logic here matches the automatic branch. Only the way the trigger
                    // is read differs.
                    if (ProgressManager.instance.data.M1_CurrentAmmo > 0)
                    {
                        //FLASH
                        MuzzleFlash muzzleFlash = (MuzzleFlash)currentWeapon.GetComponent("MuzzleFlash");

                        //EJECT
                        BulletEject bulletEject = (BulletEject)currentWeapon.GetComponent("BulletEject");

                        //PLAY ANIMATION
                        anim.SetBool("shooting", true);

                        //FLASH THE MUZZLE
                        muzzleFlash.FlashMuzzle();

                        //EJECT A BULLET
                        bulletEject.EjectBullet();

                        //SUBTRACT BULLETS
                        if (ProgressManager.instance.data.slot03Dress != 8)
                        {
                            ProgressManager.instance.data.M1_CurrentAmmo += -1; //subtract 1 bullet
                        }
                        else //UNLIMITED AMMO
                        {
                            if (ProgressManager.instance.data.luisBullets_Total > 0)
                            {
                                ProgressManager.instance.data.luisBullets_Total += -1;
                            }
                            else
                            {
                                ProgressManager.instance.data.M1_CurrentAmmo += -1; //subtract 1 bullet
                            }
                        }

                        //SHOOT SOUND
                        shotSource.PlayOneShot(shootSound, 1f);

                        //SHOW STATS
                        ProgressManager.instance.data.shotsFired += 1; //allows us to track which weapons and items are most effective
                        ProgressManager.instance.data.weaponOfChoice[5]++;

                        //FINALLY FIRE
                        canFire = false;

                        //CHECK TO SEE IF BULLET HITS ENEMY
                        Debug.DrawRay(rayPoint.transform.position, rayPoint.transform.forward * shootDistance, Color.magenta);

                        if (Physics.Raycast(rayPoint.transform.position, rayPoint.transform.forward, out rayHit, shootDistance, LayerMask.GetMask(new string[] { "Default", "EnemyLayer", "Block" })))
                        {
                            if (rayHit.collider.gameObject.tag == "Enemy" || rayHit.collider.name == "Root")
                            {
                                //IF IT HITS AN ENEMY, SUBTRACT HEALTH
                                EnemyController enemy = rayHit.transform.GetComponent<EnemyController>();
                                if (enemy == null) { enemy = rayHit.transform.GetComponentInParent<EnemyController>(); }

                                if (enemy != null)
                                {
                                    enemy.enemyHealth -= weaponStrength;
                                    enemy.hitHeight = rayHit.point.y; //for blood pos height
                                    enemy.GotHit(); //BOOM!!
                                }


                            }

                            //IF WE HIT AN ENEMY AND THEIR CLIP THE HEAD, DO 13X DAMAGE
                            if (rayHit.collider.name == "Head")
                            {
                                EnemyController enemy = rayHit.collider.GetComponentInParent<EnemyController>();
                                //MAKE SURE YOU CAN'T HEAD SHOT THINGS THAT AREN'T HEAD SHOTABLE
                                if (enemy.headShotPossible == true)
                                {
                                    enemy.hitHeight = rayHit.point.y; //for blood pos height
                                    enemy.enemyHealth -= (weaponStrength * 13); //HEAD SHOTS REALLLLL GOOD
                                    enemy.HeadShot(); //BOOM!!!
                                }
                            }

                            //IF WE HIT A BLOCK, WE NEED TO SEE ANYONE WAS BLOCKING
                            if (rayHit.collider.tag == "Block")
                            {
                                EnemyController enemy = rayHit.collider.GetComponentInParent<EnemyController>();
                                enemy.BlockHit(); //BOOM!!
                            }


                            //HIT JACK IN THE BOX
                            if (rayHit.collider.gameObject.name == "JackBoxInteract")
                            {
                                JackBox jackinthebox = rayHit.collider.GetComponentInParent<JackBox>();
                                jackinthebox.hitHeight = rayHit.point.y; //for blood pos height
                                jackinthebox.enemyHealth -= weaponStrength;
                                jackinthebox.GotHit(); //BOOM!!
                            }

                            //ATTACK THE TOP OF THE QUEEN
                            if (rayHit.collider.name == "BodyTop")
                            {
                                Ballerina enemy = rayHit.collider.GetComponentInParent<Ballerina>();
                                enemy.hitHeight = rayHit.point.y; //for blood pos height
                                enemy.enemyHealth -= (weaponStrength * 1.5f); //DIES QUICK!!!!
                                enemy.TopHit(); //BOOM!!!
                            }

                            //ATTACK THE HEAD AND BODY PARTS OF GLASSHAG
                            if (rayHit.collider.name == "GlassHead")
                            {
                                GlassHag enemy = rayHit.collider.GetComponentInParent<GlassHag>();
                                enemy.hitHeight = rayHit.point.y; //for blood pos height
                                enemy.headHealth -= weaponStrength; //HEAD SHOTS REALLLLL GOOD
                                enemy.awake = true;
                                enemy.GotHit(); //BOOM!!!
                            }
                            if (rayHit.collider.name == "Spine01")
                            {
                                GlassHag enemy = rayHit.collider.GetComponentInParent<GlassHag>();
                                enemy.hitHeight = rayHit.point.y; //for blood pos height
                                enemy.bodyHealth -= weaponStrength; //OUCHIE
                                enemy.awake = true;
                                enemy.GotHit(); //BOOM!!!
                            }
                            if (rayHit.collider.name == "UpperArm.L")
                            {
                                GlassHag enemy = rayHit.collider.GetComponentInParent<GlassHag>();
                                enemy.hitHeight = rayHit.point.y; //for blood pos height
                                enemy.leftArmHealth -= weaponStrength; //SHWACK
                                enemy.awake = true;
                                enemy.GotHit(); //BOOM!!!
                            }
                            if (rayHit.collider.name == "UpperArm.R")
                            {
                                GlassHag enemy = rayHit.collider.GetComponentInParent<GlassHag>();
                                enemy.hitHeight = rayHit.point.y; //for blood pos height
                                enemy.rightArmHealth -= weaponStrength; //SHWACK
                                enemy.awake = true;
                                enemy.GotHit(); //BOOM!!!
                            }

                            //ATTACK THE TOP OF THE QUEEN
                            if (rayHit.collider.name == "BossTop")
                            {
                                Octoqueen enemy = rayHit.collider.GetComponentInParent<Octoqueen>();
                                enemy.hitHeight = rayHit.point.y; //for blood pos height
                                enemy.enemyHealth -= (weaponStrength * 1.5f); //DIES QUICK!!!!
                                enemy.TopHit(); //BOOM!!!
                            }
                        }

                        StartCoroutine(ShotTimer());



                    }

                    // Firing the last round plays the empty click in the same frame as the shot.
                    if (ProgressManager.instance.data.M1_CurrentAmmo <= 0)
                    {
                        //IDLE ANIM
                        anim.SetBool("shooting", false);

                        //PLAY NO AMMO SOUND
                        audioSource.PlayOneShot(emptySound, 1f);

                        StartCoroutine(ShotTimer());
                    }

                    // This return keeps the flag reset below from cancelling the shot animation on
                    // the frame it starts.
                    return;
                }
            }

            //IDLE ANIM
            anim.SetBool("shooting", false);
        }


    } //END OF SHOOT FUNCTION

    /// <summary>
    /// Cooldown after a shot or an empty click. It clears the shooting flag after 0.01s, allows
    /// firing again after another fireTimer seconds, and then rolls a new pitch.
    /// </summary>
    public IEnumerator ShotTimer()
    {
        canFire = false;

        yield return new WaitForSeconds(0.01f);
        anim.SetBool("shooting", false);

        yield return new WaitForSeconds(fireTimer);
        canFire = true;

        soundPitch = Random.Range(1.0f, 1.1f);
    }

    void Reload()
    {
        // Reload here checks the Aim key directly, not WeaponControl.isAiming. Sprint also starts
        // a reload, on key-down only.
        if (Input.GetKey(settings.keys["Aim"]) && (Input.GetKeyDown(settings.keys["Reload"]) || Input.GetKeyDown(settings.keys["Sprint"])))
        {
            // A reload needs a non-empty reserve and a clip that isn't exactly 30.
            if (ProgressManager.instance.data.luisBullets_Total > 0 && ProgressManager.instance.data.M1_CurrentAmmo != ammoReload)
            {
                anim.SetBool("reload", true);

                audioSource.spatialBlend = 1f;
            }

        }
        else
        {
            // This is cleared on every frame without a fresh key press, so the animator sees the
            // reload flag for one frame only.
            anim.SetBool("reload", false);
        }
    }

    /// <summary>
    /// Public and not called from inside this class. It fills the clip up to 30 from the reserve
    /// without losing any. Example: reserve 50 and clip 12 gives reserve 32 and clip 30. Reserve 5
    /// and clip 12 gives reserve 0 and clip 17.
    /// </summary>
    public void LoadTheAmmo()
    {
        //WE HAVE ENOUGH AMMO TO RELOAD||NEVER WASTE AMMO||RELOAD AMOUNT OF BULLETS
        if (ProgressManager.instance.data.luisBullets_Total + ProgressManager.instance.data.M1_CurrentAmmo >= ammoReload)
        {
            ProgressManager.instance.data.luisBullets_Total -= (ammoReload - ProgressManager.instance.data.M1_CurrentAmmo);
            ProgressManager.instance.data.M1_CurrentAmmo = ammoReload;
        }
        //GRAB REST OF AMMO
        else if (ProgressManager.instance.data.luisBullets_Total + ProgressManager.instance.data.M1_CurrentAmmo < ammoReload)
        {
            ProgressManager.instance.data.M1_CurrentAmmo += ProgressManager.instance.data.luisBullets_Total;
            ProgressManager.instance.data.luisBullets_Total = 0;
        }
    }

}
