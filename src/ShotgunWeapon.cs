/*
 * Runs a pump-action shotgun held by the player. Each frame Update polls Shoot and Reload, holds
 * the player animator in the pistol pose, sets the gun animator's speed and enforces the
 * chambering rules. Tube ammo, spare shells and whether a shell is chambered live in
 * ProgressManager.instance.data, so other code sees every change. The public methods LoadTheAmmo,
 * DropShell, PumpSlow, PumpFast, Pumped and CockBackSound are not called inside this class; they
 * move shells into the tube, set the chambered flag and play handling sounds. Shoot casts one ray
 * per shotRays entry, and two coroutines restore canFire afterwards.
 */
using UnityEngine;
using UnityEngine.UI;
using UnityEngine.SceneManagement;
using System.Collections;

public class ShotgunWeapon : MonoBehaviour
{
    public Transform rayPoint;
    /// <summary>
    /// Shared out-parameter for every pellet raycast in Shoot, so after a shot it holds the result
    /// of the last ray checked.
    /// </summary>
    public RaycastHit rayHit;

    AlisaMovement alisaMovement;
    Animator anim;

    AudioSource audioSource;
    AudioSource shotSource;
    public AudioClip shootSound;
    public AudioClip emptySound;
    public AudioClip cock01Sound;
    public AudioClip cock02Sound;
    public AudioClip insertShellSound;
    /// <summary>
    /// Applied to shotSource every frame in Update. It is re-rolled at the end of each shot timer,
    /// so consecutive shots sound slightly different.
    /// </summary>
    float soundPitch;
    Settings settings;
    WeaponControl weapon;

    public ParticleSystem muzzleFlash;
    public ParticleSystem shellDrop;

    /// <summary>
    /// Each transform fires one ray per shot from its own position and forward direction. An empty
    /// array still spends ammo but hits nothing.
    /// </summary>
    public Transform[] shotRays;

    Animator gunAnim;

    private AlisaAttributes attributes;

    // Start is called before the first frame update
    void Start()
    {
        // Each lookup dereferences the result of a Find call, so a missing object or tag throws a
        // NullReferenceException here and leaves every later field unset.
        settings = GameObject.Find("ScenePersistenceManager").GetComponent<Settings>();
        alisaMovement = GameObject.FindWithTag("Player").GetComponent<AlisaMovement>();
        soundPitch = Random.Range(1f, 1.1f);
        // Reload, pump and empty-click sounds play on the aim targeter's AudioSource, while the
        // gunshot plays on this object's own source.
        audioSource = GameObject.FindWithTag("AimTargeter").GetComponent<AudioSource>();
        shotSource = gameObject.GetComponent<AudioSource>();
        weapon = GameObject.FindWithTag("Player").GetComponent<WeaponControl>();
        // anim is the player character's animator and drives the poses. gunAnim on this object
        // drives the gun's own pump states, which are checked through the "None" tag.
        anim = weapon.GetComponentInChildren<Animator>();
        gunAnim = GetComponent<Animator>();
        attributes = weapon.GetComponent<AlisaAttributes>();
    }

    // Update is called once per frame
    void Update()
    {
        // Shoot runs before Reload, so on a frame where both keys are pressed the fire attempt is
        // evaluated first.
        Shoot();
        Reload();
        WhatWeapon();

        shotSource.pitch = soundPitch;

        // Each branch writes the speed only when it differs, so the speed is set once when
        // speedUpReload changes. A value of 1.6 makes the gun's pump and reload clips play 60%
        // faster.
        if(attributes.speedUpReload && gunAnim.speed != 1.6f) {
            gunAnim.speed = 1.6f;
        } else if(!attributes.speedUpReload && gunAnim.speed != 1f) {
            gunAnim.speed = 1f;
        }
        // While aiming with shells in the tube but none chambered, the aim is forced level and
        // Pump is requested. Firing stays blocked until DropShell or Pumped clears Pump and sets
        // shotgun_ShellReady.
        if(weapon.isAiming && ProgressManager.instance.data.shotgun_CurrentAmmo > 0 && !ProgressManager.instance.data.shotgun_ShellReady)
        {
            weapon.verticalAngle = 0;
            anim.SetFloat("VerticalAim", 0);
            anim.SetBool("Pump", true);
        }

        // Lowering the gun outside a reload restores canFire at once, without waiting for the
        // ShotTimer delay.
        if(weapon.isAiming == false && weapon.isReloading == false && canFire == false) {
            canFire = true;
        }

        // A chambered flag with an empty tube is cleared, so Shoot can never see ShellReady with
        // zero ammo.
        if(ProgressManager.instance.data.shotgun_ShellReady && ProgressManager.instance.data.shotgun_CurrentAmmo == 0) {
            ProgressManager.instance.data.shotgun_ShellReady = false;
        }

    }

    /// <summary>
    /// The shotgun reuses the "equipPPK" pose. The other two equip flags are cleared only when that
    /// flag was found false, not on every frame.
    /// </summary>
    void WhatWeapon()
    {
        if (anim.GetBool("equipPPK") == false)
        {
            anim.SetBool("equipSword", false);
            anim.SetBool("equipPPK", true);
            anim.SetBool("equipM1", false);
        }
    }

    /// <summary>
    /// Tube capacity used when a pump will follow. ammoReload + 1, which is 6, is the largest count
    /// a reload accepts.
    /// </summary>
    int ammoReload = 5;

    /// <summary>
    /// A reload starts only while Aim is held and Reload or Sprint goes down this frame. Every
    /// branch that fails a check clears the "reload" bool, so the request never stays set.
    /// </summary>
    void Reload()
    {

        if (Input.GetKey(settings.keys["Aim"]))
        {
            if (Input.GetKeyDown(settings.keys["Reload"]) || Input.GetKeyDown(settings.keys["Sprint"]))
            {
                // The character must not already be in a Reload state or a transition, and the gun
                // animator must be idle in its "None" state.
                if (!anim.GetCurrentAnimatorStateInfo(0).IsTag("Reload") && !anim.IsInTransition(0))
                {
                    if (gunAnim.GetCurrentAnimatorStateInfo(0).IsTag("None"))
                    {
                        // Needs at least one spare shell and fewer than 6 shells in the tube.
                        if (ProgressManager.instance.data.bobShells_Total > 0 && ProgressManager.instance.data.shotgun_CurrentAmmo < ammoReload + 1)
                        {
                            if(ProgressManager.instance.data.shotgun_CurrentAmmo < ammoReload + 1) {
                                anim.SetBool("reload", true);
                            }
                            audioSource.spatialBlend = 1;

                            // Worked example for the unchambered case: with 2 shells in the tube,
                            // reloadAmmount is 5 - 2 = 3, and with only 1 spare shell ReloadAmount
                            // becomes 1. With 5 in the tube, ReloadAmount is 0 while Pump is still
                            // set.
                            int reloadAmmount = ammoReload - ProgressManager.instance.data.shotgun_CurrentAmmo; //this is for when the animation is going with the pump
                            // Worked example for the chambered case: with 2 shells in the tube, 6
                            // - 2 = 4 shells are requested, one more than the pumping case allows.
                            int reloadAmmount2 = 6 - ProgressManager.instance.data.shotgun_CurrentAmmo; //this is for when the animation isnt pumping and just loading a shell into an empty chamber

                            // With no shell chambered, the load count leaves one slot short of 6
                            // and Pump is requested, so the shells are loaded and then one is
                            // chambered.
                            if (!ProgressManager.instance.data.shotgun_ShellReady)
                            {
                                if (ProgressManager.instance.data.bobShells_Total >= reloadAmmount) //if you have more ammo than normal
                                {
                                    anim.SetInteger("ReloadAmount", reloadAmmount);
                                }
                                else if (ProgressManager.instance.data.bobShells_Total < reloadAmmount) //if you have less ammo than normal
                                {                                    
                                    anim.SetInteger("ReloadAmount", ProgressManager.instance.data.bobShells_Total);
                                }
                                anim.SetBool("Pump", true);
                            }
                            else //This is for when the gun doesn't pump because it is already "ShellReady"
                            {
                                //This is basically the same as the thing above but without the pump at all
                                if (ProgressManager.instance.data.bobShells_Total >= reloadAmmount2) //if you have more ammo than normal
                                {
                                    anim.SetInteger("ReloadAmount", reloadAmmount2);
                                }
                                else if (ProgressManager.instance.data.bobShells_Total < reloadAmmount2) //if you have less ammo than normal
                                {
                                    anim.SetInteger("ReloadAmount", ProgressManager.instance.data.bobShells_Total);
                                }
                            }
                        }
                            else if (ProgressManager.instance.data.bobShells_Total <= 0 || ProgressManager.instance.data.shotgun_CurrentAmmo >= ammoReload + 1)//if you have no spare megs / a full clip
                        {
                            anim.SetBool("reload", false);
                            print("Can't reload because it's not possible");
                        }

                    }
                    else {
                        anim.SetBool("reload", false);
                    }
                }
                else {
                    anim.SetBool("reload", false);
                }
            }
            else {
                anim.SetBool("reload", false);
            }
        } else {
            anim.SetBool("reload", false);
            //Reload breaks the shotgun animation so we need to turn it off
        }
    }

    /// <summary>
    /// Moves exactly one shell per call from the spare pool into the tube. Neither count is clamped
    /// here, so the number of calls alone sets the result.
    /// </summary>
    public void LoadTheAmmo()
    {
        audioSource.pitch = Random.Range(0.95f, 1.05f);
        audioSource.PlayOneShot(insertShellSound);
        ProgressManager.instance.data.shotgun_CurrentAmmo += 1;
        ProgressManager.instance.data.bobShells_Total -= 1;
    }

    /// <summary>
    /// Ejects one shell particle and ends the pump request. The shell is marked chambered only if
    /// the tube still has ammo.
    /// </summary>
    public void DropShell()
    {
        shellDrop.Emit(1);
        anim.SetBool("Pump", false);

        if(ProgressManager.instance.data.shotgun_CurrentAmmo > 0) {
            ProgressManager.instance.data.shotgun_ShellReady = true;
        }
    }
    /// <summary>
    /// Acts only when the gun animator is idle and not in transition, so repeated calls during a
    /// pump do nothing. Unlike Pumped, it can also clear ShellReady when the tube is empty.
    /// </summary>
    public void PumpSlow()
    {
        if(gunAnim.GetCurrentAnimatorStateInfo(0).IsTag("None") && !gunAnim.IsInTransition(0)) {
            gunAnim.SetTrigger("Cock01");
            audioSource.pitch = Random.Range(0.95f, 1.05f);
            audioSource.PlayOneShot(cock01Sound);


            if (ProgressManager.instance.data.shotgun_CurrentAmmo > 0) {
                ProgressManager.instance.data.shotgun_ShellReady = true;
            } else {
                ProgressManager.instance.data.shotgun_ShellReady = false;
            }
        }
    }

    /// <summary>
    /// Plays the quicker "Cock02" pump with the same first cock sound. It does not touch
    /// ShellReady.
    /// </summary>
    public void PumpFast()
    {
        if (gunAnim.GetCurrentAnimatorStateInfo(0).IsTag("None") && !gunAnim.IsInTransition(0))
        {
            gunAnim.SetTrigger("Cock02");
            audioSource.pitch = Random.Range(0.95f, 1.05f);
            audioSource.PlayOneShot(cock01Sound);
        }
    }

    /// <summary>
    /// Sets ShellReady when the tube is non-empty but never clears it. It always ends the Pump
    /// request.
    /// </summary>
    public void Pumped()
    {
        if (ProgressManager.instance.data.shotgun_CurrentAmmo != 0)
        {
            ProgressManager.instance.data.shotgun_ShellReady = true;
        }
        anim.SetBool("Pump", false);
    }

    public void CockBackSound()
    {
        audioSource.pitch = Random.Range(0.95f, 1.05f);
        audioSource.PlayOneShot(cock02Sound);
    }

    /// <summary>
    /// Ray length and the basis of the three damage bands: 40 / 3 ≈ 13.33 and 26.67 units.
    /// weaponStrength is the close-range body damage.
    /// </summary>
    float shootDistance = 40;
    float weaponStrength = 7;
    /// <summary>
    /// Cleared by each fire attempt and restored by the shot timers or by lowering the gun in
    /// Update.
    /// </summary>
    public bool canFire = true;

    /// <summary>
    /// A shot needs canFire, aiming, Action pressed this frame, and the character in an "Aim" state
    /// that is neither Reload, Hit nor a transition. Failing any of these clears "shooting".
    /// </summary>
    void Shoot()
    {
        if (canFire == true) {
            if (weapon.isAiming == true && Input.GetKeyDown(settings.keys["Action"]))
            {
                if (!anim.GetCurrentAnimatorStateInfo(0).IsTag("Reload"))//if you are not reloading
                {
                    if (!anim.GetCurrentAnimatorStateInfo(0).IsTag("Hit") && !anim.IsInTransition(0))
                    {
                        if (anim.GetCurrentAnimatorStateInfo(0).IsTag("Aim")) //if you are aiming
                        {
                            // Fires only with shells in the tube and one chambered. Tube ammo with
                            // no chambered shell produces neither a shot nor a click.
                            if(ProgressManager.instance.data.shotgun_CurrentAmmo > 0 && ProgressManager.instance.data.shotgun_ShellReady)  //if you have magazine ammo
                            {
                                muzzleFlash.Emit(1);

                                anim.SetBool("shooting", true);

                                // When slot03Dress is 8, the shot spends a spare shell first and
                                // takes from the tube only when the spares are gone. Example: tube
                                // 3 and spare 10 becomes tube 3 and spare 9.
                                if (ProgressManager.instance.data.slot03Dress != 8) {
                                    ProgressManager.instance.data.shotgun_CurrentAmmo -= 1;
                                } else {
                                    if(ProgressManager.instance.data.bobShells_Total > 0) {
                                        ProgressManager.instance.data.bobShells_Total--;
                                    } else {
                                        ProgressManager.instance.data.shotgun_CurrentAmmo -= 1;
                                    }
                                }

                                shotSource.PlayOneShot(shootSound, 1.2f);
                                // Statistics count once per trigger pull, not once per ray.
                                ProgressManager.instance.data.shotsFired++;
                                ProgressManager.instance.data.weaponOfChoice[9]++;

                                canFire = false;

                                // Rays are independent, so several can hit the same target and
                                // each applies its own damage and hit call.
                                foreach(Transform t in shotRays) {
                                    // Only the Default, EnemyLayer and Block layers are hit, up to
                                    // 40 units, so floatDistance never exceeds 40.
                                    if (Physics.Raycast(t.transform.position, t.transform.forward, out rayHit, shootDistance, LayerMask.GetMask("Default", "EnemyLayer", "Block")))//the ray hits something
                                    {
                                        //damage based on distance
                                        float floatDistance = Vector3.Distance(t.position, rayHit.point);

                                        // A generic enemy is matched by its "Enemy" tag or a
                                        // collider named "Root". Its EnemyController is searched
                                        // on the hit transform and then its parents, and nothing
                                        // happens if none is found.
                                        if (rayHit.collider.gameObject.tag == "Enemy" || rayHit.collider.name == "Root")//if the ray hits the enemy
                                        {
                                            EnemyController enemyScript = rayHit.transform.GetComponent<EnemyController>();
                                            if (enemyScript == null) { enemyScript = rayHit.transform.GetComponentInParent<EnemyController>(); }
                                            if (enemyScript != null) {
                                                // Bands use strict comparisons: below 13.33 deals 7,
                                                // between 13.33 and 26.67 deals 4, and between 26.67
                                                // and 40 deals 3. A hit at 20 units deals 4. A
                                                // distance exactly on a boundary deals no damage,
                                                // but hitHeight and GotHit still apply.
                                                if (floatDistance < (shootDistance / 3))
                                                {
                                                    enemyScript.enemyHealth -= weaponStrength;
                                                }
                                                else if (floatDistance > (shootDistance / 3) && floatDistance < ((shootDistance / 3) * 2))
                                                {
                                                    enemyScript.enemyHealth -= 4;
                                                }
                                                else if (floatDistance > ((shootDistance / 3) * 2) && floatDistance < (shootDistance))
                                                {
                                                    enemyScript.enemyHealth -= 3;
                                                }

                                                enemyScript.hitHeight = rayHit.point.y;
                                                enemyScript.GotHit();
                                            }
                                        }
                                        else if (rayHit.collider.name == "Head")//if the ray hits the enemy's head
                                        {
                                            EnemyController enemyScript = rayHit.collider.GetComponentInParent<EnemyController>();

                                            // Head hits do anything only when headShotPossible is
                                            // set. They deal 7 × 13 = 91 close, 26 in the middle
                                            // band and 13 far.
                                            if (enemyScript.headShotPossible) {
                                                if (floatDistance < (shootDistance / 3)) {
                                                    enemyScript.enemyHealth -= weaponStrength * 13;
                                                } else if (floatDistance > (shootDistance / 3) && floatDistance < ((shootDistance / 3) * 2)) {
                                                    enemyScript.enemyHealth -= 26;
                                                } else if (floatDistance > ((shootDistance / 3) * 2) && floatDistance < (shootDistance)) {
                                                    enemyScript.enemyHealth -= 13;
                                                }

                                                enemyScript.hitHeight = rayHit.point.y;
                                                enemyScript.HeadShot();
                                            }
                                        } else if (rayHit.collider.tag == "Block") {
                                            EnemyController enemyScript = rayHit.collider.GetComponentInParent<EnemyController>();
                                            enemyScript.BlockHit();
                                        } else if(rayHit.collider.gameObject.name == "JackBoxInteract") {
                                            JackBox jackScript = rayHit.collider.GetComponentInParent<JackBox>();

                                            // Worked values for this target: 7 close, 2 in the
                                            // middle band and 1 far.
                                            if (floatDistance < (shootDistance / 3)) {
                                                jackScript.enemyHealth -= weaponStrength;
                                            } else if (floatDistance > (shootDistance / 3) && floatDistance < ((shootDistance / 3) * 2)) {
                                                jackScript.enemyHealth -= 2;
                                            } else if (floatDistance > ((shootDistance / 3) * 2) && floatDistance < (shootDistance)) {
                                                jackScript.enemyHealth -= 1;
                                            }

                                            jackScript.hitHeight = rayHit.point.y;
                                            jackScript.GotHit();
                                        } else if(rayHit.collider.name == "BodyTop") {//if you hit the boss's body

                                            Ballerina enemyScript = rayHit.collider.GetComponentInParent<Ballerina>();

                                            // Boss body hits deal 7 × 1.5 = 10.5 close, 3 in the
                                            // middle band and 1.5 far.
                                            if (floatDistance < (shootDistance / 3)) {
                                                enemyScript.enemyHealth -= weaponStrength * 1.5f;
                                            } else if (floatDistance > (shootDistance / 3) && floatDistance < ((shootDistance / 3) * 2)) {
                                                enemyScript.enemyHealth -= 3;
                                            } else if (floatDistance > ((shootDistance / 3) * 2) && floatDistance < (shootDistance)) {
                                                enemyScript.enemyHealth -= 1.5f;
                                            }

                                            enemyScript.hitHeight = rayHit.point.y;
                                            enemyScript.TopHit();
                                        } else if(rayHit.collider.name == "GlassHead") {//if you hit the boss's head

                                            GlassHag enemyScript = rayHit.collider.GetComponentInParent<GlassHag>();

                                            // This boss keeps separate health per part: head,
                                            // spine and both upper arms. Each part takes 7, 2 or 1
                                            // by band, and any part hit also sets awake.
                                            if (floatDistance < (shootDistance / 3)) {
                                                enemyScript.headHealth -= weaponStrength;
                                            } else if (floatDistance > (shootDistance / 3) && floatDistance < ((shootDistance / 3) * 2)) {
                                                enemyScript.headHealth -= 2;
                                            } else if (floatDistance > ((shootDistance / 3) * 2) && floatDistance < (shootDistance)) {
                                                enemyScript.headHealth -= 1;
                                            }

                                            enemyScript.awake = true;
                                            enemyScript.hitHeight = rayHit.point.y;
                                            enemyScript.GotHit();
                                        } else if(rayHit.collider.name == "Spine01") {//if you hit the boss's body

                                            GlassHag enemyScript = rayHit.collider.GetComponentInParent<GlassHag>();

                                            if (floatDistance < (shootDistance / 3)) {
                                                enemyScript.bodyHealth -= weaponStrength;
                                            } else if (floatDistance > (shootDistance / 3) && floatDistance < ((shootDistance / 3) * 2)) {
                                                enemyScript.bodyHealth -= 2;
                                            } else if (floatDistance > ((shootDistance / 3) * 2) && floatDistance < (shootDistance)) {
                                                enemyScript.bodyHealth -= 1;
                                            }

                                            enemyScript.awake = true;
                                            enemyScript.hitHeight = rayHit.point.y;
                                            enemyScript.GotHit();
                                        } else if(rayHit.collider.name == "UpperArm.L") {//if you hit the boss's left arm

                                            GlassHag enemyScript = rayHit.collider.GetComponentInParent<GlassHag>();

                                            if (floatDistance < (shootDistance / 3)) {
                                                enemyScript.leftArmHealth -= weaponStrength;
                                            } else if (floatDistance > (shootDistance / 3) && floatDistance < ((shootDistance / 3) * 2)) {
                                                enemyScript.leftArmHealth -= 2;
                                            } else if (floatDistance > ((shootDistance / 3) * 2) && floatDistance < (shootDistance)) {
                                                enemyScript.leftArmHealth -= 1;
                                            }

                                            enemyScript.awake = true;
                                            enemyScript.hitHeight = rayHit.point.y;
                                            enemyScript.GotHit();
                                        } else if(rayHit.collider.name == "UpperArm.R") {//if you hit the boss's right arm

                                            GlassHag enemyScript = rayHit.collider.GetComponentInParent<GlassHag>();

                                            if (floatDistance < (shootDistance / 3)) {
                                                enemyScript.rightArmHealth -= weaponStrength;
                                            } else if (floatDistance > (shootDistance / 3) && floatDistance < ((shootDistance / 3) * 2)) {
                                                enemyScript.rightArmHealth -= 2;
                                            } else if (floatDistance > ((shootDistance / 3) * 2) && floatDistance < (shootDistance)) {
                                                enemyScript.rightArmHealth -= 1;
                                            }

                                            enemyScript.awake = true;
                                            enemyScript.hitHeight = rayHit.point.y;
                                            enemyScript.GotHit();
                                        } else if (rayHit.collider.name == "BossTop") {//if you hit the boss's body

                                            // Same bands and values as the BodyTop branch: 10.5, 3
                                            // and 1.5.
                                            Octoqueen enemyScript = rayHit.collider.GetComponentInParent<Octoqueen>();
                                            if (floatDistance < (shootDistance / 3)) {
                                                enemyScript.enemyHealth -= weaponStrength * 1.5f;
                                            } else if (floatDistance > (shootDistance / 3) && floatDistance < ((shootDistance / 3) * 2)) {
                                                enemyScript.enemyHealth -= 3;
                                            } else if (floatDistance > ((shootDistance / 3) * 2) && floatDistance < (shootDistance)) {
                                                enemyScript.enemyHealth -= 1.5f;
                                            }

                                            enemyScript.hitHeight = rayHit.point.y;
                                            enemyScript.TopHit();
                                        }



                                    }
                                }
                                // Started once per shot after all rays, not once per ray.
                                StartCoroutine(ShotTimer());
                            }
                            // This check also runs right after a shot in the same call. If that
                            // shot emptied the tube, the click plays and both timers run, and
                            // whichever finishes first restores canFire.
                            if(ProgressManager.instance.data.shotgun_CurrentAmmo <= 0)//if you have no magazine ammo
                            {
                                audioSource.PlayOneShot(emptySound);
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
    /// Clears "shooting" after 0.01 s, so the bool acts as a short pulse for the animator. canFire
    /// returns about 1.01 s after the shot.
    /// </summary>
    public IEnumerator ShotTimer()
    {
        canFire = false;

        yield return new WaitForSeconds(0.01f);

        anim.SetBool("shooting", false);

            yield return new WaitForSeconds(1f); //Can fire again
            canFire = true;


            // The new pitch reaches shotSource on the next Update, before the next shot can fire.
            soundPitch = Random.Range(0.9f, 1.1f);
    }

    /// <summary>
    /// Same pulse as ShotTimer but with a shorter delay, so canFire returns about 0.41 s after a
    /// dry fire.
    /// </summary>
    public IEnumerator ShotTimerEmpty()
    {
        canFire = false;

        yield return new WaitForSeconds(0.01f);

        anim.SetBool("shooting", false);

        yield return new WaitForSeconds(0.4f); //Can fire again
        canFire = true;

        soundPitch = Random.Range(0.9f, 1.1f);
    }
}
