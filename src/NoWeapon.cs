/*
 * Runs unarmed melee combat each frame. Equip flags left set for other weapons are cleared first.
 * When the game is neither paused nor soft-paused, punching, blocking and the punch cooldown run
 * in that order. Punches alternate between two hands, and each hand enables its own damage
 * collider, which animator-state checks switch off again. The flags canAttack, cantAttack and
 * canBlock are shared by Punch, Block and PunchTimer so that a punch and a block cannot start
 * together. Blades appear while aiming, attacking or blocking if the progress data unlocks them,
 * and two public methods choose which impact sound plays.
 */
using UnityEngine;
using UnityEngine.UI;

public class NoWeapon : MonoBehaviour {
    public Animator anim;
    public GameObject player;
    /// <summary>
    /// WeaponControl on the player; its isAiming gates punching, blocking and blade display.
    /// </summary>
    WeaponControl weapon;
    Settings settings;
    PauzeGame pauze;
    AudioSource audioSource;
    public AudioClip punchHitSound, punchSwingSound, blockImpactSound;
    AudioSource voiceSource;
    public AudioClip voice01, voice02, voice03, voice04, voice05;
    public AudioClip bladeSound;
    /// <summary>
    /// Seconds counted while cantAttack is set; PunchTimer clears both once the count passes 0.5.
    /// </summary>
    float punchTimer;
    /// <summary>
    /// cantAttack is the cooldown after a punch. It is separate from canAttack, which Block clears
    /// when a block starts and which returns once the aim or block state is reached.
    /// </summary>
    bool cantAttack;
    /// <summary>
    /// Chooses the hand for the next punch: true uses MeleeAttack 2 with damageCollider02, false
    /// uses 1 with damageCollider01. Each punch flips it, so repeated presses alternate.
    /// </summary>
    public bool punchHand;
    public BoxCollider damageCollider01, damageCollider02, blockCollider;
    bool canAttack;
    bool canBlock;
    public GameObject leftBlade, rightBlade;
    void Start()
    {
        weapon = player.GetComponent<WeaponControl>();
        settings = GameObject.Find("ScenePersistenceManager").GetComponent<Settings>();
        pauze = settings.GetComponent<PauzeGame>();
        voiceSource = player.GetComponent<AudioSource>();
        audioSource = GetComponent<AudioSource>();
    }
    void Update()
    {
        // PPKWeaponBehaviour sets equipPPK and clears the others; here all three are cleared so
        // only the unarmed setup stays active.
        if (anim.GetBool("equipSword") || anim.GetBool("equipPPK") || anim.GetBool("equipM1"))
        {
            anim.SetBool("equipSword", false);
            anim.SetBool("equipPPK", false);
            anim.SetBool("equipM1", false);
        }

        // Only input handling stops while paused; the aim re-arm and blade visibility below still
        // update.
        if (pauze.pauzed == false && pauze.softPauzed == false)
        {
            Punch();
            Block();
            PunchTimer();
        }
        if (weapon.isAiming == true)
        {
            // canAttack re-arms only once the Aim-tagged state is fully reached, not while the
            // pose is still blending in.
            if (anim.GetCurrentAnimatorStateInfo(0).IsTag("Aim") && !anim.IsInTransition(0))
            {
                canAttack = true;
            }
        }

        // Blades need both the unlock flag and an aim, attack or block moment; in every other
        // frame both are hidden.
        if ((weapon.isAiming == true || anim.GetCurrentAnimatorStateInfo(0).IsTag("Attack") || anim.GetCurrentAnimatorStateInfo(0).IsTag("Block")) && ProgressManager.instance.data.blades)
        {
            leftBlade.SetActive(true);
            rightBlade.SetActive(true);
        }
        else
        {
            leftBlade.SetActive(false);
            rightBlade.SetActive(false);
        }
    }
    void Punch()
    {
        // A punch needs aiming, canAttack, no Attack or Block state, no transition, a fresh Action
        // key press and no cooldown.
        if (weapon.isAiming == true && canAttack == true)
        {
            if (!anim.GetCurrentAnimatorStateInfo(0).IsTag("Attack"))
            {
                if (!anim.GetCurrentAnimatorStateInfo(0).IsTag("Block") && !anim.IsInTransition(0) && Input.GetKeyDown(settings.keys["Action"]) && cantAttack == false)
                {
                    if (punchHand == true)
                    {
                        anim.SetInteger("MeleeAttack", 2);
                        anim.SetTrigger("Punch");
                        cantAttack = true;
                        punchHand = !punchHand;
                        damageCollider02.enabled = true;
                        canBlock = false;
                        // Pitch is randomised between 0.9 and 1.1 per swing so that repeated
                        // swings sound slightly different.
                        audioSource.pitch = Random.Range(0.9f, 1.1f);
                        audioSource.PlayOneShot(punchSwingSound);
                        // Each punch adds one to slot 3 of the shared weaponOfChoice counters.
                        ProgressManager.instance.data.weaponOfChoice[3] += 1;
                        // Integer Random.Range excludes its maximum, so voice is 0 or 1. This
                        // gives a one-in-two chance of a voice line on this hand, against one in
                        // five on the other hand's Range(0, 5).
                        int voice = Random.Range(0, 2);
                        if (voice == 0)
                        {
                            // voiceInt runs from 0 to 5; values 0 to 4 each pick one clip and 5
                            // plays none.
                            int voiceInt = Random.Range(0, 6);
                            if (voiceInt == 0)
                            {
                                voiceSource.PlayOneShot(voice01);
                            }
                            if (voiceInt == 1)
                            {
                                voiceSource.PlayOneShot(voice02);
                            }
                            if (voiceInt == 2)
                            {
                                voiceSource.PlayOneShot(voice03);
                            }
                            if (voiceInt == 3)
                            {
                                voiceSource.PlayOneShot(voice04);
                            }
                            if (voiceInt == 4)
                            {
                                voiceSource.PlayOneShot(voice05);
                            }
                        }
                    }
                    else
                    {
                        anim.SetInteger("MeleeAttack", 1);
                        anim.SetTrigger("Punch");
                        cantAttack = true;
                        punchHand = !punchHand;
                        damageCollider01.enabled = true;
                        canBlock = false;
                        audioSource.pitch = Random.Range(0.9f, 1.1f);
                        audioSource.PlayOneShot(punchSwingSound);
                        ProgressManager.instance.data.weaponOfChoice[3] += 1;
                        int voice = Random.Range(0, 5);
                        if (voice == 0)
                        {
                            int voiceInt = Random.Range(0, 6);
                            if (voiceInt == 0)
                            {
                                voiceSource.PlayOneShot(voice01);
                            }
                            if (voiceInt == 1)
                            {
                                voiceSource.PlayOneShot(voice02);
                            }
                            if (voiceInt == 2)
                            {
                                voiceSource.PlayOneShot(voice03);
                            }
                            if (voiceInt == 3)
                            {
                                voiceSource.PlayOneShot(voice04);
                            }
                            if (voiceInt == 4)
                            {
                                voiceSource.PlayOneShot(voice05);
                            }
                            
                        }
                            

                    }
                    // Returning here skips the shut-off checks below for this frame. Without it,
                    // the state is not yet tagged Attack, so the block below would disable the
                    // collider just enabled.
                    return;
                    
                }
            }
        }
        // Past the halfway point of the attack clip (normalizedTime above 0.5), the damage
        // colliders turn off and blocking is allowed again, which limits hits to the first half of
        // the swing.
        if (!anim.IsInTransition(0))
        {
            if (anim.GetCurrentAnimatorStateInfo(0).IsTag("Attack"))
            {
                if (anim.GetCurrentAnimatorStateInfo(0).normalizedTime > 0.5f)
                {
                    damageCollider01.enabled = false;
                    damageCollider02.enabled = false;
                    anim.ResetTrigger("Punch");
                    canBlock = true;
                }
            }
        }

        // Outside any Attack state and transition, the colliders and a leftover Punch trigger are
        // cleared so the trigger cannot start a punch later.
        if (!anim.GetCurrentAnimatorStateInfo(0).IsTag("Attack") && !anim.IsInTransition(0))
        {
            damageCollider01.enabled = false;
            damageCollider02.enabled = false;
            anim.ResetTrigger("Punch");
            canBlock = true;
        }
        // A Hit state cancels the punch even during a transition, unlike the two checks above.
        if (anim.GetCurrentAnimatorStateInfo(0).IsTag("Hit"))
        {
            damageCollider01.enabled = false;
            damageCollider02.enabled = false;
            anim.ResetTrigger("Punch");
            canBlock = true;
        }
    }

    void Block()
    {
        // A block starts on a fresh Reload or Sprint press while aiming and not attacking or
        // already blocking. Clearing canAttack makes Punch wait until the block ends.
        if (canBlock == true && weapon.isAiming == true)
            {
            if (!anim.GetCurrentAnimatorStateInfo(0).IsTag("Attack"))
                {
                    if (!anim.GetCurrentAnimatorStateInfo(0).IsTag("Block"))
                    {
                        if (Input.GetKeyDown(settings.keys["Reload"]) || Input.GetKeyDown(settings.keys["Sprint"]))
                        {
                            blockCollider.enabled = true;
                            anim.SetTrigger("Blocking");
                            canAttack = false;
                        }
                    }
                }
            }
        // From here on the block collider follows the animator: it is on during Block or Impact,
        // with both damage colliders forced off, and off otherwise, so the enable above lasts only
        // until a Block state is reached.
        if (anim.GetCurrentAnimatorStateInfo(0).IsTag("Block") || anim.GetCurrentAnimatorStateInfo(0).IsTag("Impact"))
        {
            blockCollider.enabled = true;
            damageCollider01.enabled = false;
            damageCollider02.enabled = false;
        }
        else
        {
            blockCollider.enabled = false;
        }
        if (anim.GetCurrentAnimatorStateInfo(0).IsTag("Block"))
        {
            // Near the end of the block clip (past 95%), the trigger is cleared and punching is
            // re-enabled.
            if (anim.GetCurrentAnimatorStateInfo(0).normalizedTime > .95f && !anim.IsInTransition(0))
            {
                 anim.ResetTrigger("Blocking");
                 canAttack = true;
            }
        }
        if (anim.GetCurrentAnimatorStateInfo(0).IsTag("Hit"))
        {
            anim.ResetTrigger("Blocking");
        }
        if (anim.GetCurrentAnimatorStateInfo(0).IsTag("Attack") || anim.GetCurrentAnimatorStateInfo(0).IsTag("Impact"))
        {
            anim.ResetTrigger("Blocking");
        }

        // Hit or Slide states force the block collider off after the Block/Impact check above has
        // run.
        if (anim.GetCurrentAnimatorStateInfo(0).IsTag("Hit") || anim.GetCurrentAnimatorStateInfo(0).IsTag("Slide"))
        {
            blockCollider.enabled = false;
        }
    }
    void PunchTimer()
    {
        // Roughly 30 frames at 60 fps must pass before both punching and blocking return.
        if (cantAttack == true)
        {
            punchTimer += Time.deltaTime;
            if (punchTimer > .5f)
            {
                punchTimer = 0f;
                cantAttack = false;
                canBlock = true;
            }
        }
    }

    public void PlayHitSound()
    {
        // Only the left blade is checked; Update toggles both blades together.
        if (!leftBlade.activeSelf)
        {
            audioSource.PlayOneShot(punchHitSound);
        }
        else
        {
            audioSource.PlayOneShot(bladeSound);
        }
    }
    public void PlayBlockSound()
    {
        audioSource.PlayOneShot(blockImpactSound);
    }
}
