/*
 * Grab hitbox for an enemy: when the player walks into this trigger and is free to be grabbed, it
 * ends the player's slide and tells the parent enemy to start its grab, then switches itself off.
 * The player counts as free only when the animator's layer 0 state has none of the tags Heal,
 * Grabbed, Stairs or Ladder and is not the Resurect state, the player is neither dodging nor in an
 * active interaction, and saved health is above zero. Start caches the player's Animator,
 * AlisaAttributes and its interact reference once, so an object tagged "Player" must exist when
 * Start runs.
 */
using UnityEngine;

public class GrabCollider : MonoBehaviour
{
    public int type;

    private Animator playerAnim;
    private AlisaAttributes attributes;
    private Interaction interact;

    void Start()
    {
        // The Animator may sit on a child of the player, hence GetComponentInChildren;
        // AlisaAttributes must be on the tagged root itself.
        playerAnim = GameObject.FindWithTag("Player").GetComponentInChildren<Animator>();
        attributes = GameObject.FindWithTag("Player").GetComponent<AlisaAttributes>();
        interact = attributes.interact;
    }

    void OnTriggerEnter(Collider other)
    {
        if (other.tag == "Player")
        {
            // Every check reads layer 0 of the player's animator, so states on other layers never
            // block a grab.
            if (!playerAnim.GetCurrentAnimatorStateInfo(0).IsTag("Heal"))
            {
                if (!playerAnim.GetCurrentAnimatorStateInfo(0).IsTag("Grabbed"))
                {
                    if (!playerAnim.GetCurrentAnimatorStateInfo(0).IsTag("Stairs"))
                    {
                        if (!playerAnim.GetCurrentAnimatorStateInfo(0).IsTag("Ladder"))
                        {
                            if (!attributes.dodging && !interact.interactionIsActive)
                            {
                                // Health is read from the saved progress data, not from
                                // AlisaAttributes, so the grab is refused once that stored value
                                // reaches 0.
                                if (!playerAnim.GetCurrentAnimatorStateInfo(0).IsName("Resurect") && ProgressManager.instance.data.PlayerHealth > 0)
                                {
                                    // The sliding flag is cleared and StopSlide is called before
                                    // the grab, so the grab does not begin while the player is
                                    // still sliding.
                                    other.gameObject.GetComponentInChildren<AlisaAnimationEvents>().sliding = false;
                                    other.gameObject.GetComponentInChildren<AlisaAnimationEvents>().StopSlide();

                                    // type picks which parent enemy script receives the grab: 0
                                    // StrainMan, 1 Arms, 2 Glassmaid, 3 DollMaster, 4 Barbara
                                    // (GrabAttack). Any other value calls no enemy, but the hitbox
                                    // is still switched off below.
                                    if (type == 0)
                                    {
                                        GetComponentInParent<StrainMan>().Grab();
                                    }
                                    if (type == 1)
                                    {
                                        GetComponentInParent<Arms>().Grab();
                                    }
                                    if (type == 2)
                                    {
                                        GetComponentInParent<Glassmaid>().Grab();
                                    }
                                    if (type == 3)
                                    {
                                        GetComponentInParent<DollMaster>().Grab();
                                    }
                                    if (type == 4)
                                    {
                                        GetComponentInParent<Barbara>().GrabAttack();
                                    }

                                    // Turning the hitbox off stops repeat triggers during the same
                                    // grab; nothing in this class turns it back on.
                                    gameObject.SetActive(false);
                                }
                            }
                        }
                    }
                }
            }
        }
    }
}
