using UnityEngine;

/// <summary>
/// Automatic machine gun driven by the aim state in WeaponControl. It spends LMG_CurrentAmmo from
/// saved progress, refills it from the shared luisBullets_Total reserve, and applies raycast damage
/// to every target type it recognises.
/// </summary>
public class LMGWeapon : MonoBehaviour
{
    //GRAB REFERENCES

    //SETTINGS
    Settings settings;
    WeaponControl weapon;
    AlisaMovement movement;

    public Transform rayPoint;
    RaycastHit rayHit;
    private Animator anim;

    //GUN GLOBAL INFO
    private readonly int ammoReload = 70;
    private readonly float shootDistance = 80;
    private readonly float weaponStrength = 12;
    public bool isShooting;
    public bool canFire = true;
    private readonly float fireRate = 0.12f;

    //SOUND
    public AudioSource audioSource;
    public AudioSource shotSource;
    public AudioClip shootSound;
    public AudioClip emptySound;
    private float soundPitch; //so that gun sounds dont become annoying after a minute of gameplay

    //MUZZLE FLASH
    public ParticleSystem muzzleFlash;
    public ParticleSystem muzzleSparks;
    public ParticleSystem muzzleSmoke;

    //BULLET DROP
    private BulletEject bulletDrop;

    //FIRERATE
    private float fireTimer;

    void Start()
    {
        // Find by name and by tag means the scene must hold an object named
        // ScenePersistenceManager and one tagged Player. Start fails on the first missing one.
        settings = GameObject.Find("ScenePersistenceManager").GetComponent<Settings>(); //LOAD SETTINGS

        //GRAB WEAPON CONTROL SCRIPT
        weapon = GameObject.FindWithTag("Player").GetComponent<WeaponControl>();

        //GRAB ALISA MOVEMENT SCRIPT
        movement = weapon.GetComponent<AlisaMovement>();

        //GRAB ANIMATOR
        anim = weapon.GetComponentInChildren<Animator>();

        //GRAB BULLET DROP
        bulletDrop = GetComponent<BulletEject>();

        //SOUND
        soundPitch = Random.Range(1.0f, 1.1f);

        //GRAB AUDIO 
        audioSource = GameObject.FindWithTag("AimTargeter").GetComponent<AudioSource>();
    }

    void Update()
    {
        // Shoot runs before FireRate, so a shot fired this frame sets canFire false and the timer
        // starts counting on the same frame.
        Shoot();
        Reload();
        WhatWeapon();
        FireRate();

        // The pitch is rolled once in Start and then reapplied every frame, so this gun keeps one
        // pitch for its whole lifetime.
        shotSource.pitch = soundPitch;

        //MAKE SURE WE CAN FIRE AFTER RELOADING OR AIMING
        if (!weapon.isAiming && !weapon.isReloading)
        {
            // This skips the fire timer. As soon as aiming and reloading both end, the next shot
            // is allowed with no wait.
            if (canFire == false)
            {
                canFire = true;
            }
        }
    }

    void FixedUpdate()
    {
        //RECOIL, SMOKE, AND SLIDE
        if (anim.GetCurrentAnimatorStateInfo(0).IsTag("Shoot") && !anim.IsInTransition(0))
        {
            //SLIDE BACK GUN
            movement.LMG_ShootSlide();

            // Smoke follows the animator rather than the trigger. It plays only while layer 0 is
            // fully inside a state tagged Shoot, and it stops during transitions.
            if (muzzleSmoke.isPlaying == false)
            {
                muzzleSmoke.Play();
            }
        }
        else
        {
            if (muzzleSmoke.isPlaying == true)
            {
                muzzleSmoke.Stop();
            }
        }
    }

    void WhatWeapon()
    {
        // Runs every frame. It forces the rifle equip flags even while this machine gun is the
        // active weapon, so the animator reuses the M1 states.
        if (anim.GetBool("equipM1") == false)
        {
            anim.SetBool("equipSword", false);
            anim.SetBool("equipPPK", false);
            anim.SetBool("equipM1", true);
        }
    }

    void Shoot()
    {
        // The trigger is ignored while the animator is in a Reload, Slide or Hit tagged state. In
        // those states the shot flag is held false even if the key is down.
        if (weapon.isAiming && !anim.GetCurrentAnimatorStateInfo(0).IsTag("Reload") && !anim.GetCurrentAnimatorStateInfo(0).IsTag("Slide") && !anim.GetCurrentAnimatorStateInfo(0).IsTag("Hit"))
        {
            if (Input.GetKey(settings.keys["Action"])) { isShooting = true; } else { isShooting = false; }
        }
        else
        {
            isShooting = false;
        }

        //SHOOT
        if (isShooting)
        {
            // canFire is the only rate limit. FireRate sets it back to true after more than 0.12s,
            // so holding the key fires at most about 8 shots per second, rounded up to whole
            // frames.
            if (ProgressManager.instance.data.LMG_CurrentAmmo > 0 && canFire == true)
            {
                //FLASH
                muzzleFlash.Emit(1);

                //SPARK
                muzzleSparks.Emit(Random.Range(4, 10));

                //EJECT BULLET
                bulletDrop.EjectBullet();

                //PLAY ANIMATION
                anim.SetBool("shooting", true);

                //SUBTRACT BULLETS
                if (ProgressManager.instance.data.slot03Dress != 8)
                {
                    ProgressManager.instance.data.LMG_CurrentAmmo--; //subtract 1 bullet
                }
                else //UNLIMITED AMMO
                {
                    // With dress 8 the reserve pays for each shot first. The clip only drops once
                    // the reserve reaches 0, so the clip can stay full for hundreds of shots.
                    if (ProgressManager.instance.data.luisBullets_Total > 0)
                    {
                        ProgressManager.instance.data.luisBullets_Total--;
                    }
                    else
                    {
                        ProgressManager.instance.data.LMG_CurrentAmmo--; //subtract 1 bullet
                    }

                }

                //SHOOT SOUND
                shotSource.PlayOneShot(shootSound, 1f);

                //SHOW STATS
                ProgressManager.instance.data.shotsFired += 1; //allows us to track which weapons and items are most effective
                // Index 14 of weaponOfChoice counts this gun's shots. The rifle writes to index 5,
                // so the two guns never share a counter.
                ProgressManager.instance.data.weaponOfChoice[14]++;

                //FINALLY FIRE
                canFire = false;

                //CHECK TO SEE IF BULLET HITS ENEMY
                Debug.DrawRay(rayPoint.transform.position, rayPoint.transform.forward * shootDistance, Color.magenta);

                // Only the Default, EnemyLayer and Block layers stop the ray, and only the first
                // collider within 80 units is checked. Geometry on the Default layer in front of
                // an enemy absorbs the shot.
                if (Physics.Raycast(rayPoint.transform.position, rayPoint.transform.forward, out rayHit, shootDistance, LayerMask.GetMask(new string[] { "Default", "EnemyLayer", "Block" })))
                {
                    // The checks below are separate ifs, not else-ifs. A collider whose name or
                    // tag matches more than one check takes damage from each of them.
                    if (rayHit.collider.gameObject.tag == "Enemy" || rayHit.collider.name == "Root")
                    {
                        //IF IT HITS AN ENEMY, SUBTRACT HEALTH
                        EnemyController enemy = rayHit.transform.GetComponent<EnemyController>();
                        // RaycastHit.transform is the rigidbody's transform when the collider has
                        // one, so the lookup walks up to the parents if the enemy script sits
                        // higher in the hierarchy.
                        if (enemy == null) { enemy = rayHit.transform.GetComponentInParent<EnemyController>(); }

                        if (enemy != null)
                        {
                            enemy.hitHeight = rayHit.point.y; //for blood pos height
                            enemy.enemyHealth -= weaponStrength;
                            enemy.GotHit(); //BOOM!!
                        }
                    }

                    //IF WE HIT AN ENEMY AND THEIR CLIP THE HEAD, DO 13X DAMAGE
                    if (rayHit.collider.name == "Head")
                    {
                        // Head colliders must sit under an EnemyController. Unlike the body check,
                        // there is no null guard here.
                        EnemyController enemy = rayHit.collider.GetComponentInParent<EnemyController>();
                        //MAKE SURE YOU CAN'T HEAD SHOT THINGS THAT AREN'T HEAD SHOTABLE
                        if (enemy.headShotPossible == true)
                        {
                            enemy.hitHeight = rayHit.point.y; //for blood pos height
                            // 12 × 13 = 156 damage per head shot.
                            enemy.enemyHealth -= (weaponStrength * 13); //HEAD SHOTS REALLLLL GOOD
                            enemy.HeadShot(); //BOOM!!!

                        }
                    }

                    //IF WE HIT A BLOCK, WE NEED TO SEE ANYONE WAS BLOCKING
                    if (rayHit.collider.tag == "Block")
                    {
                        // Block colliders must have an EnemyController on a parent. The hit only
                        // notifies the blocker and deals no health damage.
                        EnemyController enemy = rayHit.collider.GetComponentInParent<EnemyController>();
                        enemy.BlockHit(); //BOOM!!
                    }


                    //HIT JACK IN THE BOX
                    if (rayHit.collider.gameObject.name == "JackBoxInteract")
                    {
                        JackBox jackinthebox = rayHit.collider.GetComponentInParent<JackBox>();
                        jackinthebox.enemyHealth -= weaponStrength;
                        jackinthebox.hitHeight = rayHit.point.y;
                        jackinthebox.GotHit(); //BOOM!!
                    }

                    //ATTACK THE TOP OF THE QUEEN
                    if (rayHit.collider.name == "BodyTop")
                    {
                        Ballerina enemy = rayHit.collider.GetComponentInParent<Ballerina>();
                        enemy.hitHeight = rayHit.point.y; //for blood pos height
                        // 12 × 1.5 = 18 damage per shot to this body part.
                        enemy.enemyHealth -= (weaponStrength * 1.5f); //DIES QUICK!!!!
                        enemy.TopHit(); //BOOM!!!
                    }

                    //ATTACK THE HEAD AND BODY PARTS OF GLASSHAG
                    if (rayHit.collider.name == "GlassHead")
                    {
                        // Each GlassHag part has its own health pool. A shot to any part also sets
                        // awake, so damage always wakes the boss.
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

            } //ABLE TO FIRE

            // This is checked after the firing branch in the same frame. The last bullet sets
            // canFire false, so the empty click starts on a later frame. While the key is held,
            // the click then repeats every fireRate interval.
            if (ProgressManager.instance.data.LMG_CurrentAmmo <= 0 && canFire == true)
            {
                //STOP FIRING IF YOU DON'T HAVE AMMO
                anim.SetBool("shooting", false);

                //PLAY NO AMMO SOUND
                audioSource.PlayOneShot(emptySound, 1f);

                //START TIMER
                canFire = false;
            }

        } //IF SHOOTING
        else
        {
            // When not shooting, the shooting animation flag is cleared every frame so the Shoot
            // state can end.
            anim.SetBool("shooting", false);
        }

    } //SHOOT

    /// <summary>
    /// Frame-based cooldown. The time left over after the 0.12s threshold is dropped, so the timer
    /// restarts at 0 instead of carrying the excess.
    /// </summary>
    void FireRate()
    {
        //RESET FIRE TIMER FOR AUTOMATIC WEAPONS
        if (canFire == false)
        {
            fireTimer += Time.deltaTime;

            if (fireTimer > fireRate)
            {
                fireTimer = 0f;
                canFire = true;
            }
        }
    }

    void Reload()
    {
        // Sprint also starts a reload. Either key works only while aiming, and only on the frame
        // the key goes down.
        if (weapon.isAiming && (Input.GetKeyDown(settings.keys["Reload"]) || Input.GetKeyDown(settings.keys["Sprint"])))
        {
            // A reload needs bullets in reserve and a clip that isn't exactly 70. A clip above 70
            // would still pass this check.
            if (ProgressManager.instance.data.luisBullets_Total > 0 && ProgressManager.instance.data.LMG_CurrentAmmo != ammoReload)
            {
                anim.SetBool("reload", true);

                audioSource.spatialBlend = 1f;
            }

        }
        else
        {
            // The reload flag lasts only one frame, so the animator must read it as a trigger.
            anim.SetBool("reload", false);
        }

    }

    /// <summary>
    /// Public and never called from inside this class. It moves bullets from the reserve into the
    /// clip without losing any. Example: reserve 100 and clip 30 gives reserve 60 and clip 70.
    /// Reserve 20 and clip 30 gives reserve 0 and clip 50.
    /// </summary>
    public void LoadTheAmmo()
    {
        //WE HAVE ENOUGH AMMO TO RELOAD||NEVER WASTE AMMO||RELOAD AMOUNT OF BULLETS
        if (ProgressManager.instance.data.luisBullets_Total + ProgressManager.instance.data.LMG_CurrentAmmo >= ammoReload)
        {
            ProgressManager.instance.data.luisBullets_Total -= (ammoReload - ProgressManager.instance.data.LMG_CurrentAmmo);
            ProgressManager.instance.data.LMG_CurrentAmmo = ammoReload;
        }
        //GRAB REST OF AMMO
        else if (ProgressManager.instance.data.luisBullets_Total + ProgressManager.instance.data.LMG_CurrentAmmo < ammoReload)
        {
            ProgressManager.instance.data.LMG_CurrentAmmo += ProgressManager.instance.data.luisBullets_Total;
            ProgressManager.instance.data.luisBullets_Total = 0;
        }
    }

}
