/*
 * Drives the player's sword and shield each frame. The Action key, while aiming, starts melee
 * attacks that alternate between two animations, and Reload or Sprint raise the shield. Attack
 * sets currentStrength, and OnTriggerEnter subtracts it, scaled by body part, from whatever the
 * sword's trigger collider touches. Block drains blockBuildUp, which ShieldHit and ShieldHitExtra
 * raise, forces a heavy impact once it passes 50, and picks the shield material from it. Animator
 * state tags decide when the damage and block colliders are on, so the animator's tags and
 * parameter names must match the strings used here.
 */
using System;
using UnityEngine;

public class SwordAndShieldWeapon : MonoBehaviour
{

    private Animator anim;
    private Settings settings;
    private WeaponControl weaponControl;
    
    /// <summary>
    /// The sword's own box, used as the hit trigger. Attack enables it only while the animator is
    /// in an Attack-tagged state, so contact outside a swing deals no damage.
    /// </summary>
    BoxCollider damageCollider;
    /// <summary>
    /// Holds 0 or 1 and flips on every new attack. previousAttack keeps the old value so the random
    /// pick can be forced to differ.
    /// </summary>
    int attackType;
    int previousAttack;
    /// <summary>
    /// Base damage. A completed charge uses 12 + 7 = 19, and superStrength adds 5 to either value.
    /// </summary>
    float weaponStrength = 12f;
    /// <summary>
    /// Damage of the current swing. It is fixed when the attack starts or when the charge
    /// completes, and OnTriggerEnter reads it when a hit lands.
    /// </summary>
    float currentStrength;
    /// <summary>
    /// Set at the end of Update, after Attack has run, so a swing started this frame uses the value
    /// from the previous frame.
    /// </summary>
    float addon;
    /// <summary>
    /// Recomputed near the end of Attack and read at its start, so an attack can begin only on a
    /// frame after the animator has settled in an Aim-tagged state.
    /// </summary>
    public bool canAttack = true;

    public BoxCollider blockCollider;
    public ParticleSystem sparks;
    AudioSource audioSource;
    public AudioClip swingSound;
    public AudioClip swordHitSound;
    public AudioClip blockImpactSound;

    /// <summary>
    /// ShieldHit adds 8 and ShieldHitExtra adds 15. Block drains 2 per second and triggers a heavy
    /// impact when the value exceeds 50.
    /// </summary>
    public float blockBuildUp;

    MeshRenderer shield;
    public Material[] shieldGlow;
    /// <summary>
    /// Index into shieldGlow, computed as floor(blockBuildUp / 10). It becomes -1 when the buildup
    /// dips below zero, and that case is skipped.
    /// </summary>
    int glow = 0;

    /// <summary>
    /// Cleared the frame an attack starts and set again when Action or Aim is released. While it is
    /// false, Block keeps ShieldBlock off.
    /// </summary>
    public bool canBlock = true;
    /// <summary>
    /// Set by a heavy impact. While set, Block drains an extra 50 per second until the buildup
    /// falls below zero.
    /// </summary>
    bool rapidCool;

    // Start is called before the first frame update
    void Start()
    {
        // Requires an object tagged Player that has a WeaponControl and an Animator in its
        // children. It also requires an object named ScenePersistenceManager that carries
        // Settings.
        anim = GameObject.FindWithTag("Player").GetComponentInChildren<Animator>();
        settings = GameObject.Find("ScenePersistenceManager").GetComponent<Settings>();
        weaponControl = GameObject.FindWithTag("Player").GetComponent<WeaponControl>();
        shield = weaponControl.shield.GetComponent<MeshRenderer>();

        damageCollider = GetComponent<BoxCollider>();
        audioSource = GetComponent<AudioSource>();
    }

    // Update is called once per frame
    void Update()
    {
        // Attack runs before Block, so a canBlock cleared by a new attack already holds when Block
        // reads it in the same frame.
        WhatWeapon();
        Attack();
        Block();

        if (ProgressManager.instance.data.superStrength)
        {
            addon = 5;
        }
        else
        {
            addon = 0;
        }
    }

    void WhatWeapon()
    {
        // Runs every frame, so if equipSword is cleared anywhere, it is switched back on and the
        // other two equip flags are cleared on the next Update.
        if (!anim.GetBool("equipSword"))
        {
            anim.SetBool("equipSword", true);
            anim.SetBool("equipPPK", false);
            anim.SetBool("equipM1", false);
        }
    }

    void Attack()
    {
        if (canAttack)
        {
            // Attacks start only while aiming. Without aiming, a leftover shooting flag is dropped
            // so the animator leaves the attack.
            if (weaponControl.isAiming)
            {
                if (Input.GetKeyDown(settings.keys["Action"]))
                {
                    // A press that arrives during an Attack- or Block-tagged state is ignored
                    // rather than queued, because GetKeyDown reports it only on that frame.
                    if (!anim.GetCurrentAnimatorStateInfo(0).IsTag("Attack"))
                    {
                        if (!anim.GetCurrentAnimatorStateInfo(0).IsTag("Block"))
                        {
                            previousAttack = attackType;
                            // Range(0, 2) returns only 0 or 1, and the loop repeats until the
                            // result differs from the last one, so attacks go 0, 1, 0, 1.
                            while (previousAttack == attackType) // needed to check the attack type right
                            {
                                attackType = UnityEngine.Random.Range(0, 2);
                            }

                            anim.SetInteger("MeleeAttack", attackType);
                            anim.SetBool("shooting", true);
                            // Without superStrength this gives 12. With it, 12 + 5 = 17.
                            currentStrength = weaponStrength + addon;
                            // Counted once per attack started, not once per hit landed.
                            ProgressManager.instance.data.weaponOfChoice[15]++;
                            canBlock = false;
                        }
                    }
                }
            }
            else
            {
                if (anim.GetBool("shooting"))
                    anim.SetBool("shooting", false);
            }
        }

        // Releasing Action ends the attack animation and allows blocking again. This is checked
        // outside canAttack, so it also applies once aiming has stopped.
        if (Input.GetKeyUp(settings.keys["Action"]))
        {
            anim.SetBool("shooting", false);
            print(currentStrength);
            canBlock = true;
        }

        // The damage collider follows the Attack tag exactly, so hits can land during any
        // Attack-tagged state.
        if (anim.GetCurrentAnimatorStateInfo(0).IsTag("Attack"))
            damageCollider.enabled = true;
        else
            damageCollider.enabled = false;

        // A normalizedTime above 1 means the Charge-tagged state has played through at least once.
        // Holding Action then sets the strength to 19, or 24 with superStrength. It is assigned
        // rather than added, so holding longer doesn't raise it further.
        if (anim.GetCurrentAnimatorStateInfo(0).normalizedTime > 1f && !anim.IsInTransition(0))
        {
            if (anim.GetCurrentAnimatorStateInfo(0).IsTag("Charge"))
                if (Input.GetKey(settings.keys["Action"]))
                {
                    currentStrength = (weaponStrength + 7) + addon;
                }
        }

        // Letting go of Aim resets the same flags as letting go of Action, so the swing ends even
        // if Action is still held.
        if (Input.GetKeyUp(settings.keys["Aim"]))
        {
            anim.SetBool("shooting", false);
            print(currentStrength);
            canBlock = true;
        }

        // Attacks are allowed only while aiming and while the animator is in an Aim-tagged state
        // and not mid-transition.
        if(weaponControl.isAiming)
        {
            if(anim.GetCurrentAnimatorStateInfo(0).IsTag("Aim") && !anim.IsInTransition(0))
            {
                canAttack = true;
            }
            else
            {
                canAttack = false;
            }
        }
        else
        {
            canAttack = false;
        }

        if (anim.GetCurrentAnimatorStateInfo(0).IsTag("Attack"))
        {
            // Plays the swing sound during the first tenth of an Attack-tagged state, and only
            // while the audio source isn't already playing.
            if (anim.GetCurrentAnimatorStateInfo(0).normalizedTime < 0.1f && !audioSource.isPlaying)
            {
                PlaySwingSound();
            }
        }
    }

    private void Block()
    {
        // ShieldBlock is raised only when all of these hold: canBlock is set, the player is
        // aiming, no attack is playing, and Reload or Sprint is held. Every other path lowers it.
        if (canBlock)
        {
            if (weaponControl.isAiming)
            {
                if (!anim.GetCurrentAnimatorStateInfo(0).IsTag("Attack"))
                {
                    if (Input.GetKey(settings.keys["Reload"]) || Input.GetKey(settings.keys["Sprint"]))
                        anim.SetBool("ShieldBlock", true);
                    else
                        anim.SetBool("ShieldBlock", false);
                }
                else
                    anim.SetBool("ShieldBlock", false);
            }
            else
                anim.SetBool("ShieldBlock", false);
        }
        else
            anim.SetBool("ShieldBlock", false);

        // Applied after the key check, so being hit, attacking or sliding overrides a held block
        // key in the same frame.
        if (anim.GetCurrentAnimatorStateInfo(0).IsTag("Hit") || anim.GetCurrentAnimatorStateInfo(0).IsTag("Attack") || anim.GetCurrentAnimatorStateInfo(0).IsTag("Slide"))
            anim.SetBool("ShieldBlock", false);

        // Clears any BlockImpact trigger still pending once the Impact state plays, so a pending
        // trigger can't start a second impact afterwards.
        if (anim.GetCurrentAnimatorStateInfo(0).IsTag("Impact"))
            anim.ResetTrigger("BlockImpact");

        // The block collider is on only while the Block state has settled or an impact is playing,
        // so an incoming hit meets the shield only when it is fully raised.
        if ((anim.GetCurrentAnimatorStateInfo(0).IsTag("Block") && !anim.IsInTransition(0)) ||
            anim.GetCurrentAnimatorStateInfo(0).IsTag("Impact"))
        {
            if (!blockCollider.enabled)
                blockCollider.enabled = true;
        }
        else
        {
            if (blockCollider.enabled)
                blockCollider.enabled = false;
        }

        // Hit and Slide states switch the shield collider off again even if the check above
        // enabled it.
        if (anim.GetCurrentAnimatorStateInfo(0).IsTag("Hit") || anim.GetCurrentAnimatorStateInfo(0).IsTag("Slide"))
            blockCollider.enabled = false;

        // For example, seven ShieldHit calls in quick succession give 56, which is over 50. The
        // buildup resets to 30, HeavyImpact fires, the shield collider turns off and rapidCool
        // starts. Draining 52 per second then takes it below 0 in about 0.6 s, where it is clamped
        // to 0 and rapidCool ends.
        if (blockBuildUp > 0)
        {
            blockBuildUp -= Time.deltaTime * 2;
            if (blockBuildUp > 50)
            {
                blockBuildUp = 30;
                anim.SetTrigger("HeavyImpact");
                blockCollider.enabled = false;
                rapidCool = true;
            }
        }
        else if(blockBuildUp < 0)
        {
            blockBuildUp = 0;
            rapidCool = false;
        }

        if (rapidCool)
            blockBuildUp -= Time.deltaTime * 50;

        // For example, 37 gives 3. The value can't exceed 50 here, because the reset above runs
        // first, so the index stays between 0 and 5. A value of -0.8 gives -1, which the check
        // below skips.
        glow = (int)Mathf.Floor(blockBuildUp / 10);

        if (glow >= 0)
            shield.material = shieldGlow[glow];
    }

    /// <summary>
    /// Tests the touched collider against each target kind by tag or object name. Each branch
    /// returns early if meleeHitActive is already set and sets it after dealing damage, so one
    /// target takes at most one hit until that flag is cleared.
    /// </summary>
    void OnTriggerEnter(Collider collision)
    {
        // voor prefab zonder extra UnityEngine collider

        if (collision is BoxCollider)
        {
            // Generic enemies are trigger box colliders tagged Enemy or named Root. Their
            // EnemyController is looked up on the collider first, then on its parents.
            if (collision.GetComponent<BoxCollider>().isTrigger)
            {
                if (collision.gameObject.tag == "Enemy" || collision.gameObject.name == "Root")
                {
                    EnemyController enemy = collision.transform.GetComponent<EnemyController>();

                    if (enemy == null)
                        enemy = collision.transform.GetComponentInParent<EnemyController>();

                    if (enemy != null)
                    {
                        // Hits are ignored while the player's animator is mid-transition. Only
                        // this generic branch checks that.
                        if (!enemy.meleeHitActive && !anim.IsInTransition(0))
                        {
                            enemy.hitHeight = transform.position.y;
                            enemy.GotMeleeHit();
                            enemy.meleeHitActive = true;
                            enemy.enemyHealth -= currentStrength;
                            PlayHitSound();

                            // When slot03Dress equals 9, each hit heals 4, capped at 100. For
                            // example, 98 + 4 = 102, which is clamped to 100.
                            if(ProgressManager.instance.data.slot03Dress == 9)
                            {
                                ProgressManager.instance.data.PlayerHealth += 4;

                                if (ProgressManager.instance.data.PlayerHealth > 100)
                                    ProgressManager.instance.data.PlayerHealth = 100;
                            }
                        }
                        // A collider tagged Block calls BlockHit even when the damage branch above
                        // was skipped because meleeHitActive was already set.
                        if(collision.tag == "Block")
                        {
                            enemy.BlockHit();
                        }
                    }      
                }
            }
        }

        // A head hit needs headShotPossible and deals 13 times the strength. For example, 12 × 13
        // = 156.
        if (collision.gameObject.name == "Head")
        {
            EnemyController enemy = collision.gameObject.GetComponentInParent<EnemyController>();
            if (!enemy.meleeHitActive && enemy.headShotPossible)
            {
                enemy.hitHeight = transform.position.y;
                enemy.enemyHealth -= currentStrength * 13;
                enemy.HeadShot();
                enemy.meleeHitActive = true;
                PlayHitSound();

                if (ProgressManager.instance.data.slot03Dress == 9)
                {
                    ProgressManager.instance.data.PlayerHealth += 4;

                    if (ProgressManager.instance.data.PlayerHealth > 100)
                        ProgressManager.instance.data.PlayerHealth = 100;
                }
            }
        }

        // JackBox targets are found through their JackBoxInteract collider and take normal damage.
        if (collision.gameObject.name == "JackBoxInteract")
        {
            JackBox enemy = collision.gameObject.GetComponentInParent<JackBox>();
            if (!enemy.meleeHitActive)
            {
                enemy.hitHeight = transform.position.y;
                enemy.enemyHealth -= currentStrength;
                PlayHitSound();
                enemy.GotMeleeHit();
                enemy.meleeHitActive = true;

                if (ProgressManager.instance.data.slot03Dress == 9)
                {
                    ProgressManager.instance.data.PlayerHealth += 4;

                    if (ProgressManager.instance.data.PlayerHealth > 100)
                        ProgressManager.instance.data.PlayerHealth = 100;
                }
            }
        }

        // Hits on BodyTop deal 1.5 times the strength. For example, 12 × 1.5 = 18.
        if (collision.gameObject.name == "BodyTop")
        {
            Ballerina enemy = collision.gameObject.GetComponentInParent<Ballerina>();
            if (!enemy.meleeHitActive)
            {
                enemy.hitHeight = transform.position.y;
                enemy.enemyHealth -= currentStrength * 1.5f;
                enemy.TopHit();
                PlayHitSound();
                enemy.meleeHitActive = true;

                if (ProgressManager.instance.data.slot03Dress == 9)
                {
                    ProgressManager.instance.data.PlayerHealth += 4;

                    if (ProgressManager.instance.data.PlayerHealth > 100)
                        ProgressManager.instance.data.PlayerHealth = 100;
                }
            }
        }

        // GlassHag keeps separate health pools for the head, spine and each upper arm. Each named
        // collider below subtracts from its own pool.
        if (collision.gameObject.name == "GlassHead")
        {
            GlassHag enemy = collision.gameObject.GetComponentInParent<GlassHag>();
            if (!enemy.meleeHitActive)
            {
                enemy.hitHeight = transform.position.y;
                enemy.headHealth -= currentStrength;
                PlayHitSound();
                enemy.meleeHitActive = true;
                enemy.GotHit();

                if (ProgressManager.instance.data.slot03Dress == 9)
                {
                    ProgressManager.instance.data.PlayerHealth += 4;

                    if (ProgressManager.instance.data.PlayerHealth > 100)
                        ProgressManager.instance.data.PlayerHealth = 100;
                }
            }
        }

        if (collision.gameObject.name == "Spine01")
        {
            GlassHag enemy = collision.gameObject.GetComponentInParent<GlassHag>();
            if (!enemy.meleeHitActive)
            {
                enemy.hitHeight = transform.position.y;
                enemy.bodyHealth -= currentStrength;
                PlayHitSound();
                enemy.meleeHitActive = true;
                enemy.GotHit();

                if (ProgressManager.instance.data.slot03Dress == 9)
                {
                    ProgressManager.instance.data.PlayerHealth += 4;

                    if (ProgressManager.instance.data.PlayerHealth > 100)
                        ProgressManager.instance.data.PlayerHealth = 100;
                }
            }
        }

        if (collision.gameObject.name == "UpperArm.L")
        {
            GlassHag enemy = collision.gameObject.GetComponentInParent<GlassHag>();
            if (!enemy.meleeHitActive)
            {
                enemy.hitHeight = transform.position.y;
                enemy.leftArmHealth -= currentStrength;
                PlayHitSound();
                enemy.meleeHitActive = true;
                enemy.GotHit();

                if (ProgressManager.instance.data.slot03Dress == 9)
                {
                    ProgressManager.instance.data.PlayerHealth += 4;

                    if (ProgressManager.instance.data.PlayerHealth > 100)
                        ProgressManager.instance.data.PlayerHealth = 100;
                }
            }
        }

        if (collision.gameObject.name == "UpperArm.R")
        {
            GlassHag enemy = collision.gameObject.GetComponentInParent<GlassHag>();
            if (!enemy.meleeHitActive)
            {
                enemy.hitHeight = transform.position.y;
                enemy.rightArmHealth -= currentStrength;
                PlayHitSound();
                enemy.meleeHitActive = true;
                enemy.GotHit();

                if (ProgressManager.instance.data.slot03Dress == 9)
                {
                    ProgressManager.instance.data.PlayerHealth += 4;

                    if (ProgressManager.instance.data.PlayerHealth > 100)
                        ProgressManager.instance.data.PlayerHealth = 100;
                }
            }
        }


        // BossTop hits also deal 1.5 times the strength and call TopHit.
        if (collision.gameObject.name == "BossTop")
        {
            Octoqueen enemy = collision.gameObject.GetComponentInParent<Octoqueen>();
            if (!enemy.meleeHitActive)
            {
                enemy.hitHeight = transform.position.y;
                enemy.enemyHealth -= currentStrength * 1.5f;
                enemy.TopHit();
                PlayHitSound();
                enemy.meleeHitActive = true;

                if (ProgressManager.instance.data.slot03Dress == 9)
                {
                    ProgressManager.instance.data.PlayerHealth += 4;

                    if (ProgressManager.instance.data.PlayerHealth > 100)
                        ProgressManager.instance.data.PlayerHealth = 100;
                }
            }
        }
    }

    /// <summary>
    /// The pitch is set on the shared audio source before each one-shot, giving every clip a random
    /// pitch between 0.85 and 1.20. The integer Range excludes its upper bound, so 3 to 7 sparks
    /// are emitted.
    /// </summary>
    public void PlayBlockSound()
    {
        audioSource.pitch = UnityEngine.Random.Range(0.85f, 1.20f);
        audioSource.PlayOneShot(blockImpactSound, 1f);
        sparks.Emit(UnityEngine.Random.Range(3, 8));
    }

    void PlayHitSound()
    {
        audioSource.pitch = UnityEngine.Random.Range(0.85f, 1.20f);
        audioSource.PlayOneShot(swordHitSound, 1f);
    }

    void PlaySwingSound()
    {
        audioSource.pitch = UnityEngine.Random.Range(0.85f, 1.20f);
        audioSource.PlayOneShot(swingSound, 1f);
    }

    /// <summary>
    /// A normal shield hit adds 8 to the buildup and plays the block sound with sparks.
    /// </summary>
    public void ShieldHit()
    {
        blockBuildUp += 8;
        PlayBlockSound();
    }

    /// <summary>
    /// A heavier hit adds 15 and plays no sound of its own.
    /// </summary>
    public void ShieldHitExtra()
    {
        blockBuildUp += 15;
    }
}
