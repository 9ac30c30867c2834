/*
 * Locks the player to an elevator ride and releases it afterwards. StartElevator makes the
 * player's collider a trigger, pauses the game, parents the player to lockPoint, picks an
 * animation trigger from the progress flag elevatorIsWorking and hides the drawn weapon.
 * EndElevator detaches the player at once, and half a second later restores the collider, the
 * weapon and the interaction flag. The two calls must come in that order, because unholstering
 * reads the slot fields that holstering filled.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;

public class ElevatorInteraction : MonoBehaviour
{
    private GameObject player;
    public Transform lockPoint;
    private Animator playerAnim;

    /// <summary>
    /// Slot hidden by WeaponHolster: 1, 2, or 0 for none; WeaponUnholster shows that slot again and
    /// resets this to 0.
    /// </summary>
    public int weapon;
    public int weaponType;

    public GameObject weapon01;
    public GameObject weapon02;

    private WeaponControl weaponControl;
    private Interaction interact;
    private PauzeGame pauze;
    public ElevatorManager manager;

    void Start()
    {
        player = GameObject.FindWithTag("Player");
        interact = player.GetComponentInChildren<Interaction>();
        pauze = GameObject.FindWithTag("PersistenceManager").GetComponent<PauzeGame>();
        playerAnim = player.GetComponentInChildren<Animator>();
        weaponControl = player.GetComponent<WeaponControl>();
    }

    void Update()
    {
        
    }

    /// <summary>
    /// Whichever slot is not active in the hierarchy is taken to be the drawn one, so weapon ends
    /// as 1 or 2, or 0 when neither slot is found active.
    /// </summary>
    void WeaponHolster()
    {
        weapon01 = GameObject.FindWithTag("WeaponSlot1");
        // Set before any slot is checked, so it holds even when weapon ends as 0.
        weaponControl.leftWeaponHolstered = true;
        if (weapon01 == null || !weapon01.activeInHierarchy)
        {
            weapon02 = GameObject.FindWithTag("WeaponSlot2");
            if (weapon02 != null)
            {
                weapon02.SetActive(false);
                weapon = 2;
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
        }
    }

    void WeaponUnholster()
    {
        if (weapon == 1)
        {
            weapon01.SetActive(true);
        }
        if (weapon == 2)
        {
            weapon02.SetActive(true);
        }
        weaponControl.leftWeaponHolstered = false;

        weapon01 = null;
        weapon02 = null;
        weapon = 0;
    }

    public void StartElevator()
    {
        player.GetComponent<CapsuleCollider>().isTrigger = true;
        pauze.pauzeOn();
        player.transform.SetParent(lockPoint);
        // Only x and z come from lockPoint; the player keeps its own height.
        player.transform.position = new Vector3(lockPoint.position.x, player.transform.position.y, lockPoint.position.z);
        player.transform.rotation = lockPoint.rotation;
        if (!ProgressManager.instance.data.elevatorIsWorking)
        {
            playerAnim.SetTrigger("ElevatorFalse");
        }
        else
        {
            playerAnim.SetTrigger("ElevatorWorks");
        }
        WeaponHolster();
    }

    public void EndElevator()
    {
        // Unparenting must come before DontDestroyOnLoad, which only applies to root objects; the
        // coroutine's steps run 0.5 s later.
        StartCoroutine(EndTimer());
        player.transform.SetParent(null);
        DontDestroyOnLoad(player);
    }

    IEnumerator EndTimer()
    {
        yield return new WaitForSeconds(0.5f);
        player.GetComponent<CapsuleCollider>().isTrigger = false;
        WeaponUnholster();
        interact.interactionIsActive = false;
        print("elevator ended");
        // When the elevator is not working, the pause set in StartElevator is not lifted here.
        if (ProgressManager.instance.data.elevatorIsWorking)
        {
            yield return new WaitForSeconds(0.3f);
            pauze.pauzeOff();
        }
    }
}
