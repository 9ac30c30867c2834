/*
 * Handles the PPK pistol. Each frame it runs Shoot, Reload, WhatWeapon and ShotTimer in that
 * order, then restores canFire when the player is neither aiming nor reloading. A shot spends a
 * round, plays effects, updates the stats, then casts a single ray up to 50 units and applies
 * damage according to the hit collider's tag or name. Ammo lives in ProgressManager data:
 * PPK_CurrentAmmo is the clip, and LoadTheAmmo refills it from martinShots_Total up to 9. The
 * shotted flag and ShotTimer keep shots at least 0.45 seconds apart.
 */
using UnityEngine;

public class PPKWeaponBehaviour : MonoBehaviour
{
    /// <summary>
    /// Clip size. LoadTheAmmo refills to this count, and Reload will not start while the clip
    /// already holds it.
    /// </summary>
    int ammoReload = 9;
    float shootDistance = 50f;
    /// <summary>
    /// Base damage of 15. Heads take 13 times this, 195; Ballerina and Octoqueen tops take 1.5
    /// times, 22.5.
    /// </summary>
    float weaponStrength = 15f;
    public bool isAutomatic;
    /// <summary>
    /// Set after a shot, and after an empty click in non-automatic mode, so that ShotTimer counts
    /// fireTimer before canFire returns.
    /// </summary>
    bool shotted;
    public bool canFire = true;
    float shootTimer;
    /// <summary>
    /// Minimum seconds between shots, counted by ShotTimer.
    /// </summary>
    float fireTimer = .45f;
    public GameObject currentWeapon;
    public Transform rayPoint;
    public RaycastHit rayHit;
    public AlisaMovement alisaMovement;
    public Animator anim;
    public Transform model;
    public AudioSource audioSource, shotSource;
    public AudioClip shootSound, emptySound;
    /// <summary>
    /// Applied to shotSource every frame. Start picks a value from 1 to 1.1, and each finished
    /// cooldown rerolls it between 0.9 and 1.1.
    /// </summary>
    float soundPitch;
    Settings settings;
    WeaponControl weapon;

    private void Start()
    {
        settings = GameObject.Find("ScenePersistenceManager").GetComponent<Settings>();
        soundPitch = Random.Range(1f, 1.1f);
        // Start replaces any inspector value with the AudioSource on the object tagged
        // AimTargeter; the empty click plays there.
        audioSource = GameObject.FindWithTag("AimTargeter").GetComponent<AudioSource>();
        weapon = GameObject.FindWithTag("Player").GetComponent<WeaponControl>();
    }
    void Update()
    {
        Shoot();
        Reload();
        WhatWeapon();
        ShotTimer();
        // Pitch is assigned after Shoot has run, so a fresh pitch from ShotTimer applies to the
        // next shot.
        shotSource.pitch = soundPitch;

        // Releasing aim while not reloading restores canFire at once, even while ShotTimer is
        // still counting.
        if(weapon.isAiming == false && weapon.isReloading == false && canFire == false)
        {
            canFire = true;
        }
    }
    void WhatWeapon()
    {
        // Keeps equipPPK set and the other equip flags cleared while this component runs; NoWeapon
        // clears all three when unarmed.
        if (!anim.GetBool("equipPPK"))
        {
            anim.SetBool("equipSword", false);
            anim.SetBool("equipPPK", true);
            anim.SetBool("equipM1", false);
        }
    }
    void Shoot()
    {
        // In the automatic branch, and in the non-automatic branch below, a shot fires only on
        // GetKeyDown, so each press gives at most one shot. The non-automatic branch also requires
        // an Aim-tagged state.
        if (isAutomatic == true && canFire == true)
        {
            // Aiming here is read from the model's WeaponControl, while Update's canFire reset
            // reads the player's.
            if (model.GetComponent<WeaponControl>().isAiming == true)
            {
                if (Input.GetKeyDown(settings.keys["Action"]))
                {
                    if (!anim.GetCurrentAnimatorStateInfo(0).IsTag("Reload"))
                    {
                        if (!anim.GetCurrentAnimatorStateInfo(0).IsTag("Hit") && !anim.IsInTransition(0))
                        {

                            if (ProgressManager.instance.data.PPK_CurrentAmmo > 0)
                            {
                                // Muzzle flash and shell ejection are looked up by component name
                                // on the current weapon and cast on every shot.
                                MuzzleFlash muzzleFlash = (MuzzleFlash)currentWeapon.GetComponent("MuzzleFlash");
                                BulletEject bulletEject = (BulletEject)currentWeapon.GetComponent("BulletEject");
                                anim.SetTrigger("Shoot");
                                muzzleFlash.FlashMuzzle();
                                bulletEject.EjectBullet();

                                // With slot03Dress at 8, a shot is paid from martinShots_Total
                                // first and the clip stays untouched until that count reaches 0;
                                // any other value spends a clip round. For example, clip 5 and
                                // reserve 2 become clip 5 and reserve 1.
                                if (ProgressManager.instance.data.slot03Dress != 8)
                                {
                                    ProgressManager.instance.data.PPK_CurrentAmmo -= 1;
                                }
                                else
                                {
                                    if(ProgressManager.instance.data.martinShots_Total > 0) 
                                    {
                                        ProgressManager.instance.data.martinShots_Total -= 1;
                                    }
                                    else
                                    {
                                        ProgressManager.instance.data.PPK_CurrentAmmo -= 1;
                                    }
                                }

                                shotSource.PlayOneShot(shootSound, 1f);

                                // Each shot adds one to shotsFired and to slot 4 of
                                // weaponOfChoice.
                                ProgressManager.instance.data.shotsFired += 1;
                                ProgressManager.instance.data.weaponOfChoice[4] += 1;

                                canFire = false;

                                // DrawRay only shows the shot path in the editor's Scene view; it
                                // has no effect on the hit.
                                Debug.DrawRay(rayPoint.transform.position, rayPoint.transform.forward * shootDistance, Color.magenta);

                                // The ray tests only the Default, EnemyLayer and Block layers and
                                // reports the nearest hit. Each check below is a separate if, so a
                                // collider matching several conditions receives every matching
                                // effect.
                                if (Physics.Raycast(rayPoint.transform.position, rayPoint.transform.forward, out rayHit, shootDistance, LayerMask.GetMask("Default", "EnemyLayer", "Block")))
                                {
                                    // An Enemy tag or a collider named Root counts as a body hit
                                    // for the base 15 damage.
                                    if (rayHit.collider.gameObject.tag == "Enemy" || rayHit.collider.name == "Root")
                                    {
                                        // rayHit.transform is the hit rigidbody's transform when
                                        // there is one, otherwise the collider's. The controller
                                        // is searched there first, then up its parents, and
                                        // nothing happens if neither has one.
                                        EnemyController enemyController = rayHit.transform.GetComponent<EnemyController>();
                                        if (enemyController == null)
                                        {
                                            enemyController = rayHit.transform.GetComponentInParent<EnemyController>();
                                        }
                                        if (enemyController != null)
                                        {
                                            enemyController.enemyHealth -= weaponStrength;
                                            enemyController.GotHit();
                                            enemyController.hitHeight = rayHit.point.y;
                                        }
                                    }
                                    if (rayHit.collider.name == "Head")
                                    {
                                        EnemyController enemyController = rayHit.collider.GetComponentInParent<EnemyController>();
                                        // Head damage applies only while headShotPossible is set:
                                        // 15 × 13 = 195.
                                        if (enemyController.headShotPossible)
                                        {
                                            enemyController.enemyHealth -= weaponStrength * 13;
                                            enemyController.HeadShot();
                                            enemyController.hitHeight = rayHit.point.y;
                                        }
                                    }
                                    // A Block-tagged collider deals no damage; its parent enemy
                                    // only reacts through BlockHit.
                                    if (rayHit.collider.tag == "Block")
                                    {
                                        EnemyController enemyController = rayHit.collider.GetComponentInParent<EnemyController>();
                                        enemyController.BlockHit();
                                    }
                                    // A collider named JackBoxInteract deals base damage to the
                                    // JackBox above it.
                                    if (rayHit.collider.gameObject.name == "JackBoxInteract")
                                    {
                                        JackBox jackBox = rayHit.collider.GetComponentInParent<JackBox>();
                                        jackBox.enemyHealth -= weaponStrength;
                                        jackBox.GotHit();
                                        jackBox.hitHeight = rayHit.point.y;
                                    }
                                    // BodyTop hits deal 15 × 1.5 = 22.5 to the parent Ballerina
                                    // and call TopHit.
                                    if (rayHit.collider.name == "BodyTop")
                                    {
                                        Ballerina ballerina = rayHit.collider.GetComponentInParent<Ballerina>();
                                        ballerina.enemyHealth -= weaponStrength * 1.5f;
                                        ballerina.TopHit();
                                        ballerina.hitHeight = rayHit.point.y;
                                    }
                                    // GlassHag keeps separate health for head, spine and each
                                    // upper arm; every part hit also sets awake and calls GotHit.
                                    if (rayHit.collider.name == "GlassHead")
                                    {
                                        GlassHag glassHag = rayHit.collider.GetComponentInParent<GlassHag>();
                                        glassHag.headHealth -= weaponStrength;
                                        glassHag.awake = true;
                                        glassHag.GotHit();
                                        glassHag.hitHeight = rayHit.point.y;
                                    }
                                    if (rayHit.collider.name == "Spine01")
                                    {
                                        GlassHag glassHag = rayHit.collider.GetComponentInParent<GlassHag>();
                                        glassHag.bodyHealth -= weaponStrength;
                                        glassHag.awake = true;
                                        glassHag.GotHit();
                                        glassHag.hitHeight = rayHit.point.y;
                                    }
                                    if (rayHit.collider.name == "UpperArm.L")
                                    {
                                        GlassHag glassHag = rayHit.collider.GetComponentInParent<GlassHag>();
                                        glassHag.leftArmHealth -= weaponStrength;
                                        glassHag.awake = true;
                                        glassHag.GotHit();
                                        glassHag.hitHeight = rayHit.point.y;
                                    }
                                    if (rayHit.collider.name == "UpperArm.R")
                                    {
                                        GlassHag glassHag = rayHit.collider.GetComponentInParent<GlassHag>();
                                        glassHag.rightArmHealth -= weaponStrength;
                                        glassHag.awake = true;
                                        glassHag.GotHit();
                                        glassHag.hitHeight = rayHit.point.y;
                                    }
                                    // BossTop hits deal 15 × 1.5 = 22.5 to the parent Octoqueen.
                                    if (rayHit.collider.name == "BossTop")
                                    {
                                        Octoqueen octo = rayHit.collider.GetComponentInParent<Octoqueen>();
                                        octo.enemyHealth -= weaponStrength * 1.5f;
                                        octo.TopHit();
                                        octo.hitHeight = rayHit.point.y;
                                    }
                                }
                                // Starts ShotTimer; canFire stays false until fireTimer has passed
                                // or aim is released.
                                shotted = true;
                                canFire = false;
                            }
                            // This check also runs right after a shot. Firing the last clip round
                            // therefore also sets Shoot again and plays the empty click on the
                            // same press: a clip of 1 drops to 0 and the click follows at once.
                            if (ProgressManager.instance.data.PPK_CurrentAmmo <= 0)
                            {
                                anim.SetTrigger("Shoot");
                                audioSource.PlayOneShot(emptySound, 1f);
                            }
                        }
                    }
                }
            }
        }
        if (isAutomatic == false && canFire == true)
        {
            if (model.GetComponent<WeaponControl>().isAiming == true)
            {
                if (Input.GetKeyDown(settings.keys["Action"]))
                {
                    if (!anim.GetCurrentAnimatorStateInfo(0).IsTag("Reload"))
                    {
                        if (!anim.GetCurrentAnimatorStateInfo(0).IsTag("Hit") && !anim.IsInTransition(0))
                        {

                            // Non-automatic fire is allowed only from a settled Aim-tagged state,
                            // which the automatic branch does not require.
                            if (anim.GetCurrentAnimatorStateInfo(0).IsTag("Aim"))
                            {
                                if (ProgressManager.instance.data.PPK_CurrentAmmo > 0)
                                {
                                    MuzzleFlash muzzleFlash = (MuzzleFlash)currentWeapon.GetComponent("MuzzleFlash");
                                    BulletEject bulletEject = (BulletEject)currentWeapon.GetComponent("BulletEject");
                                    anim.SetTrigger("Shoot");
                                    muzzleFlash.FlashMuzzle();
                                    bulletEject.EjectBullet();
                                    if (ProgressManager.instance.data.slot03Dress != 8)
                                    {
                                        ProgressManager.instance.data.PPK_CurrentAmmo -= 1;
                                    }
                                    else
                                    {
                                        if (ProgressManager.instance.data.martinShots_Total > 0)
                                        {
                                            ProgressManager.instance.data.martinShots_Total -= 1;
                                        }
                                        else
                                        {
                                            ProgressManager.instance.data.PPK_CurrentAmmo -= 1;
                                        }
                                    }

                                    shotSource.PlayOneShot(shootSound, 1f);

                                    ProgressManager.instance.data.shotsFired += 1;
                                    ProgressManager.instance.data.weaponOfChoice[4] += 1;

                                    canFire = false;

                                    Debug.DrawRay(rayPoint.transform.position, rayPoint.transform.forward * shootDistance, Color.magenta);

                                    if (Physics.Raycast(rayPoint.transform.position, rayPoint.transform.forward, out rayHit, shootDistance, LayerMask.GetMask("Default", "EnemyLayer", "Block")))
                                    {
                                        if (rayHit.collider.gameObject.tag == "Enemy" || rayHit.collider.name == "Root")
                                        {
                                            EnemyController enemyController = rayHit.transform.GetComponent<EnemyController>();
                                            if (enemyController == null)
                                            {
                                                enemyController = rayHit.transform.GetComponentInParent<EnemyController>();
                                            }
                                            if(enemyController != null)
                                            {
                                                // Same damage rules as the automatic branch; only
                                                // the order of setting hitHeight and health differs.
                                                enemyController.enemyHealth -= weaponStrength;
                                                enemyController.hitHeight = rayHit.point.y;
                                                enemyController.GotHit();
                                            }
                                            
                                        }
                                        if (rayHit.collider.name == "Head")
                                        {
                                            EnemyController enemyController = rayHit.collider.GetComponentInParent<EnemyController>();
                                            if (enemyController.headShotPossible)
                                            {
                                                enemyController.hitHeight = rayHit.point.y;
                                                enemyController.enemyHealth -= weaponStrength * 13;
                                                enemyController.HeadShot();
                                            }
                                        }
                                        if (rayHit.collider.tag == "Block")
                                        {
                                            EnemyController enemyController = rayHit.collider.GetComponentInParent<EnemyController>();
                                            enemyController.BlockHit();
                                        }
                                        if (rayHit.collider.gameObject.name == "JackBoxInteract")
                                        {
                                            JackBox jackBox = rayHit.collider.GetComponentInParent<JackBox>();
                                            jackBox.hitHeight = rayHit.point.y;
                                            jackBox.enemyHealth -= weaponStrength;
                                            jackBox.GotHit();
                                        }
                                        if (rayHit.collider.name == "BodyTop")
                                        {
                                            Ballerina ballerina = rayHit.collider.GetComponentInParent<Ballerina>();
                                            ballerina.hitHeight = rayHit.point.y;
                                            ballerina.enemyHealth -= weaponStrength * 1.5f;
                                            ballerina.TopHit();
                                        }
                                        if (rayHit.collider.name == "GlassHead")
                                        {
                                            GlassHag glassHag = rayHit.collider.GetComponentInParent<GlassHag>();
                                            glassHag.hitHeight = rayHit.point.y;
                                            glassHag.headHealth -= weaponStrength;
                                            glassHag.awake = true;
                                            glassHag.GotHit();
                                        }
                                        if (rayHit.collider.name == "Spine01")
                                        {
                                            GlassHag glassHag = rayHit.collider.GetComponentInParent<GlassHag>();
                                            glassHag.hitHeight = rayHit.point.y;
                                            glassHag.bodyHealth -= weaponStrength;
                                            glassHag.awake = true;
                                            glassHag.GotHit();
                                        }
                                        if (rayHit.collider.name == "UpperArm.L")
                                        {
                                            GlassHag glassHag = rayHit.collider.GetComponentInParent<GlassHag>();
                                            glassHag.hitHeight = rayHit.point.y;
                                            glassHag.leftArmHealth -= weaponStrength;
                                            glassHag.awake = true;
                                            glassHag.GotHit();
                                        }
                                        if (rayHit.collider.name == "UpperArm.R")
                                        {
                                            GlassHag glassHag = rayHit.collider.GetComponentInParent<GlassHag>();
                                            glassHag.hitHeight = rayHit.point.y;
                                            glassHag.rightArmHealth -= weaponStrength;
                                            glassHag.awake = true;
                                            glassHag.GotHit();
                                        }
                                        if (rayHit.collider.name == "BossTop")
                                        {
                                            Octoqueen octo = rayHit.collider.GetComponentInParent<Octoqueen>();
                                            octo.hitHeight = rayHit.point.y;
                                            octo.enemyHealth -= weaponStrength * 1.5f;
                                            octo.TopHit();
                                        }
                                    }
                                    shotted = true;
                                    canFire = false;
                                }
                                // In this mode an empty click sets no Shoot trigger but does start
                                // the cooldown, so clicks repeat no faster than fireTimer.
                                if (ProgressManager.instance.data.PPK_CurrentAmmo <= 0)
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
        }
    }
    void Reload()
    {
        // Reload needs Aim held plus a fresh Reload or Sprint press. Any frame without that
        // combination sets the reload bool back to false, so it is true only on the frame of the
        // press.
        if (Input.GetKey(settings.keys["Aim"]) && (Input.GetKeyDown(settings.keys["Reload"]) || Input.GetKeyDown(settings.keys["Sprint"])))
        {
            // A reload starts only with reserve rounds left and a clip that is not already at 9.
            if (ProgressManager.instance.data.martinShots_Total > 0)
            {
                if (ProgressManager.instance.data.PPK_CurrentAmmo != ammoReload)
                {
                    anim.SetBool("reload", true);
                    // spatialBlend 1 makes the AimTargeter source fully 3D from this point on,
                    // which also affects the empty click.
                    audioSource.spatialBlend = 1f;
                    // Clears any pending Shoot trigger so that it does not fire once the reload
                    // finishes.
                    anim.ResetTrigger("Shoot");
                }
            }
        }
        else
        {
            anim.SetBool("reload", false);
        }
    }
    public void LoadTheAmmo()
    {
        // Tops the clip up to 9 from the reserve. Clip 3 with reserve 10 gives 13, which is at
        // least 9: the reserve loses 6, leaving 4, and the clip becomes 9. Clip 3 with reserve 4
        // gives 7, under 9: the clip becomes 7 and the reserve 0.
        if (ProgressManager.instance.data.martinShots_Total + ProgressManager.instance.data.PPK_CurrentAmmo >= ammoReload)
        {
            ProgressManager.instance.data.martinShots_Total -= (ammoReload - ProgressManager.instance.data.PPK_CurrentAmmo);
            ProgressManager.instance.data.PPK_CurrentAmmo = ammoReload;
        }
        else if (ProgressManager.instance.data.martinShots_Total + ProgressManager.instance.data.PPK_CurrentAmmo < ammoReload)
        {
            ProgressManager.instance.data.PPK_CurrentAmmo += ProgressManager.instance.data.martinShots_Total;
            ProgressManager.instance.data.martinShots_Total = 0;
        }
    }
    void ShotTimer()
    {
        // Once more than fireTimer seconds have built up, the timer and shotted reset, canFire
        // returns and a new shot pitch is chosen.
        if (shotted == true)
        {
            shootTimer += Time.deltaTime;
            if (shootTimer > fireTimer)
            {
                shootTimer = 0;
                shotted = false;
                canFire = true;
                soundPitch = Random.Range(0.9f, 1.1f);
            }
        }
    }
}
