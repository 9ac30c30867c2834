/*
 * Runs a short investigation of a door or window. It plays a knock or look animation, hides the
 * equipped weapon, and after three seconds restores the player and shows this object's dialogue.
 * `InvestigateStart` routes by `type` to the door or window path. Both paths make the player's
 * collider a trigger, pause the game, retag the optional investigation zone, start `Timer` and
 * holster the weapon. `Timer` then undoes the collider and weapon changes, clears the interaction
 * flag and shows the text. `weapon`, `weapon01` and `weapon02` carry the holstered slot from
 * `WeaponHolster` to `WeaponUnholster`.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;

public class InvestigationObject : MonoBehaviour
{
    public GameObject myInvestigationZone;

    private GameObject player;
    private Animator playerAnim;

    //weapon stuff
    public int weapon;
    private GameObject weapon01;
    private GameObject weapon02;

    private Interaction interact;
    private PauzeGame pauze;

    private ActivateTextAtLine textAtLine;

    public int type;


    // Start is called before the first frame update
    void Start()
    {
        player = GameObject.FindWithTag("Player");
        interact = player.GetComponentInChildren<Interaction>();
        pauze = GameObject.FindWithTag("PersistenceManager").GetComponent<PauzeGame>();
        playerAnim = player.GetComponentInChildren<Animator>();
        textAtLine = gameObject.GetComponent<ActivateTextAtLine>();
    }

    // Update is called once per frame
    void Update()
    {
        
    }

    public void InvestigateStart()
    {
        // Only types 1 and 2 do anything. Any other value leaves the player untouched.
        if (type == 1)
        {
            InvestigateDoor();
        }

        if (type == 2)
        {
            InvestigateWindow();
        }
    }

    public void InvestigateDoor()
    {
        player.GetComponent<CapsuleCollider>().isTrigger = true;
        pauze.pauzeOn();

        playerAnim.SetTrigger("KnockDoor");

        if (myInvestigationZone != null)
        {
            // The zone keeps the `NavPoint02` tag afterward, because nothing here changes it back.
            myInvestigationZone.tag = "NavPoint02";
        }

        // The coroutine runs up to its first wait right away, so `WeaponHolster` below still
        // finishes before anything in `Timer` after the three seconds.
        StartCoroutine(Timer());
        WeaponHolster();
    }

    public void InvestigateWindow()
    {
        player.GetComponent<CapsuleCollider>().isTrigger = true;
        pauze.pauzeOn();

        playerAnim.SetTrigger("LookWindow");

        if (myInvestigationZone != null)
        {
            myInvestigationZone.tag = "NavPoint02";
        }

        StartCoroutine(Timer());
        WeaponHolster();
    }

    /// <summary>
    /// A weapon in slot 1 is assumed first; if none is found, slot 2 is looked up, and weapon is 0
    /// when neither is found.
    /// </summary>
    void WeaponHolster()
    {
        // Tag lookups find only active objects. This is why the hidden weapon is kept in a field
        // here and not looked up again when it is shown.
        weapon01 = GameObject.FindWithTag("WeaponSlot1");

        if(weapon01 == null)
        {
            weapon02 = GameObject.FindWithTag("WeaponSlot2");
            if (weapon02 != null)
            {
                weapon02.SetActive(false);
                weapon = 2;
                playerAnim.SetBool("equipSword", false);
            }
            else
            {
                weapon = 0;
            }
        }
        else
        {
            weapon01.SetActive(false);
            weapon = 1;
            playerAnim.SetBool("equipPPK", false);
        }
    }

    /// <summary>
    /// Reactivates the slot recorded by `WeaponHolster` and restores its animator bool. It then
    /// clears the references, so a second call without a new holster does nothing.
    /// </summary>
    void WeaponUnholster()
    {
        if(weapon == 1)
        {
            weapon01.SetActive(true);
            playerAnim.SetBool("equipPPK", true);
        }
        if(weapon == 2)
        {
            weapon02.SetActive(true);
            playerAnim.SetBool("equipSword", true);
        }

        weapon01 = null;
        weapon02 = null;
        weapon = 0;
    }

    IEnumerator Timer()
    {
        // The three seconds cover the knock or look animation before the player gets the collider
        // and weapon back.
        yield return new WaitForSeconds(3f);
        player.GetComponent<CapsuleCollider>().isTrigger = false;
        WeaponUnholster();
        interact.interactionIsActive = false;
        // The short extra wait puts a gap between clearing the interaction flag and opening this
        // object's dialogue.
        yield return new WaitForSeconds(0.1f);
        textAtLine.ActivateText();

        print("investigationEnded");
    }
}
