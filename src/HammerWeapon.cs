/*
 * Drives the player's hammer from input and the player Animator every frame. Update forces the
 * sword equip bool, runs attack, block and counter logic, then sets a super-strength bonus.
 * Attacks set the shooting bool and currentStrength, which HammerDamageCollider reads on contact.
 * The damage collider is enabled only early in an Attack-tagged state. Blocking fires the Blocking
 * trigger and enables blockCollider while a Block-tagged state plays, and pressing Action during
 * an Impact state starts a counter. canAttack and canBlock keep attacking and blocking from
 * starting together.
 */
using UnityEngine;

public class HammerWeapon : MonoBehaviour
{
    Animator anim;
    Settings settings;
    WeaponControl weaponControl;

    public BoxCollider damageCollider;

    public float weaponStrength = 15;
    /// <summary>
    /// Set at attack start, by a charge, or by a counter; HammerDamageCollider reads it on contact.
    /// </summary>
    public float currentStrength;
    /// <summary>
    /// Assigned after Attack runs in Update, so an attack uses the value from the previous frame.
    /// </summary>
    float addon;

    public bool canAttack = true;
    public bool canBlock = true;

    public BoxCollider blockCollider;

    public ParticleSystem sparks;
    public ParticleSystem groundSmoke;

    AudioSource audioSource;
    public AudioClip swingSound;

    public AudioClip hammerHitSound;

    public AudioClip blockImpactSound;

    /// <summary>
    /// Set by PlayHitSound and cleared by GroundHitEffect, which skips its own sound when a hit
    /// sound has already played.
    /// </summary>
    private bool playedHitSound;

    // Start is called before the first frame update
    void Start()
    {
        anim = GameObject.FindWithTag("Player").GetComponentInChildren<Animator>();
        settings = GameObject.Find("ScenePersistenceManager").GetComponent<Settings>();
        weaponControl = GameObject.FindWithTag("Player").GetComponent<WeaponControl>();

        audioSource = GetComponent<AudioSource>();
    }

    // Update is called once per frame
    void Update()
    {
        // Order matters within a frame: Attack's damage window, then Block's collider state, then
        // Counter, which can override shooting and canAttack.
        WhatWeapon();

        Attack();

        Block();

        Counter();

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
        // Sets the equip bools only when equipSword is off, so the animator parameters are not
        // rewritten every frame.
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
            if (weaponControl.isAiming)
            {
                if (Input.GetKey(settings.keys["Action"]))
                {
                    // A new attack starts only when the current state is neither Attack nor Block,
                    // so holding Action does not retrigger mid-swing.
                    if (!anim.GetCurrentAnimatorStateInfo(0).IsTag("Attack") && !anim.GetCurrentAnimatorStateInfo(0).IsTag("Block"))
                    {
                        // True only on the frame shooting flips from false to true, which keeps
                        // the counter below from rising on every held frame.
                        bool attackStarted = !anim.GetBool("shooting");
                        anim.SetBool("shooting", true);

                        currentStrength = weaponStrength + addon;
                        canBlock = false;

                        // Index 16 counts hammer attacks started; it is raised once when an attack
                        // starts.
                        if (attackStarted)
                        {
                            ProgressManager.instance.data.weaponOfChoice[16]+=1;
                        }
                    }
                }

                if (!Input.GetKey(settings.keys["Action"]))
                {
                    anim.SetBool("shooting", false);
                }

                if (Input.GetKeyUp(settings.keys["Action"]))
                {
                    canBlock = true;
                }
            }
            else
            {
                if (anim.GetBool("shooting"))
                {
                    anim.SetBool("shooting", false);
                }
            }
        }

        // Runs even when canAttack is false, so releasing Action always clears shooting and
        // restores blocking.
        if (Input.GetKeyUp(settings.keys["Action"]))
        {
            anim.SetBool("shooting", false);

            print(currentStrength);

            canBlock = true;
        }

        // The damage window is the first 29% of the attack state outside transitions. For a 1 s
        // clip, hits register for about 0.29 s.
        if (anim.GetCurrentAnimatorStateInfo(0).IsTag("Attack") && anim.GetCurrentAnimatorStateInfo(0).normalizedTime < 0.29f && !anim.IsInTransition(0))
        {
            damageCollider.enabled = true;
        }
        else
        {
            damageCollider.enabled = false;
        }

        // Once a Charge-tagged state has played past its end with Action still held, strength
        // rises to 25, or 30 with super strength.
        if (anim.GetCurrentAnimatorStateInfo(0).normalizedTime > 1 && !anim.IsInTransition(0))
        {
            if (anim.GetCurrentAnimatorStateInfo(0).IsTag("Charge") && Input.GetKey(settings.keys["Action"]))
            {
                currentStrength = weaponStrength + 10 + addon;
            }
        }

        if (Input.GetKeyUp(settings.keys["Aim"]))
        {
            anim.SetBool("shooting", false);

            print(currentStrength);

            canBlock = true;
        }

        if (weaponControl.isAiming)
        {
            // canAttack is restored only after the Aim state is fully reached, not mid-transition.
            if (anim.GetCurrentAnimatorStateInfo(0).IsTag("Aim") && !anim.IsInTransition(0))
            {
                canAttack = true;
            }
        }

        // The swing sound plays once in the first 10% of an attack; the isPlaying check stops it
        // repeating.
        if (anim.GetCurrentAnimatorStateInfo(0).IsTag("Attack") && anim.GetCurrentAnimatorStateInfo(0).normalizedTime < 0.10f && !audioSource.isPlaying)
        {
            PlaySwingSound();
        }
    }

    void Block()
    {
        if (canBlock && weaponControl.isAiming)
        {
            if (!anim.GetCurrentAnimatorStateInfo(0).IsTag("Attack") && !anim.GetCurrentAnimatorStateInfo(0).IsTag("Block"))
            {
                // Either the Reload key or the Sprint key starts a block, and attacking is locked
                // until the block finishes.
                if (Input.GetKeyDown(settings.keys["Reload"]) || Input.GetKeyDown(settings.keys["Sprint"]))
                {
                    anim.SetTrigger("Blocking");

                    canAttack = false;
                }
            }
        }

        // At 95% through a block, the trigger is cleared so it cannot fire again, and attacking is
        // unlocked.
        if (anim.GetCurrentAnimatorStateInfo(0).IsTag("Block") && anim.GetCurrentAnimatorStateInfo(0).normalizedTime > 0.95f && !anim.IsInTransition(0))
        {
            anim.ResetTrigger("Blocking");

            blockCollider.enabled = false;

            canAttack = true;
        }

        if(anim.GetCurrentAnimatorStateInfo(0).IsTag("Hit") || anim.GetCurrentAnimatorStateInfo(0).IsTag("Attack") || anim.GetCurrentAnimatorStateInfo(0).IsTag("Impact"))
        {
            anim.ResetTrigger("Blocking");

            blockCollider.enabled = false;
        }

        // Enables the block collider for the Block state's duration. The Hit and Slide check below
        // overrides it on the same frame.
        if (anim.GetCurrentAnimatorStateInfo(0).IsTag("Block") && anim.GetCurrentAnimatorStateInfo(0).normalizedTime < 1f)
        {
            blockCollider.enabled = true;
        }
        else
        {
            blockCollider.enabled = false;
        }

        if(anim.GetCurrentAnimatorStateInfo(0).IsTag("Hit") || anim.GetCurrentAnimatorStateInfo(0).IsTag("Slide"))
        {
            blockCollider.enabled = false;
        }

    }

    void Counter()
    {
        if(anim.GetCurrentAnimatorStateInfo(0).IsTag("Impact") && !anim.IsInTransition(0))
        {
            if (Input.GetKeyDown(settings.keys["Action"]))
            {
                anim.ResetTrigger("BlockImpact");

                anim.SetBool("shooting", true);

                // A counter uses a fixed 30 strength, with no super-strength addon.
                currentStrength = 30f;
            }
        }

        if (anim.GetCurrentAnimatorStateInfo(0).IsTag("Attack") && !anim.IsInTransition(0))
        {
            // Past 85% of an attack, shooting is released so the animator can leave the swing and
            // a new attack can begin.
            if (anim.GetCurrentAnimatorStateInfo(0).normalizedTime > 0.85f)
            {
                anim.SetBool("shooting", false);

                canAttack = true;

                anim.ResetTrigger("BlockImpact");
            }
        }
    }

    public void PlayBlockSound()
    {
        // Pitch is random between 0.85 and 1.2 and stays on the AudioSource, so later clips from
        // this source also play at it.
        audioSource.pitch = Random.Range(0.85f, 1.2f);

        audioSource.PlayOneShot(blockImpactSound, 1f);

        sparks.Emit(3);
    }

    public void PlayHitSound()
    {
        audioSource.pitch = Random.Range(0.85f, 1.2f);

        audioSource.PlayOneShot(hammerHitSound, 0.8f);
        playedHitSound = true;
    }

    public void PlaySwingSound()
    {
        audioSource.pitch = Random.Range(0.85f, 1.2f);

        audioSource.PlayOneShot(swingSound, 1f);
    }

    public void GroundHitEffect()
    {
        // The integer Random.Range gives 3 to 6 smoke particles.
        groundSmoke.Emit(Random.Range(3, 7));
        if (!playedHitSound)
        {
            audioSource.PlayOneShot(hammerHitSound, 0.8f);

            
        }

        // Reset on every call, so one hit sound suppresses only the next ground sound.
        playedHitSound = false;
    }
}
