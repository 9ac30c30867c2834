using System;
using System.Collections;
using System.Collections.Generic;
using UnityEngine;

public class SinkInteraction : MonoBehaviour {
    GameObject player;
    public GameObject lockPoint;
    public GameObject camera01;
    public GameObject camera02;
    private Transform trans;
    private TextBoxManager textBox;

    /// <summary>
    /// Records which slot WeaponHolster hid: 0 for none, 1 for WeaponSlot1, 2 for WeaponSlot2.
    /// WeaponUnholster reads it and then resets it to 0.
    /// </summary>
    public int weapon;
    public GameObject weapon01;
    public GameObject weapon02;
    private WeaponControl weaponControl;

    private Interaction interact;
    private PauzeGame pauze;
    private AlisaMovement movement;
    private Settings settings;
    private Animator anim;

    void Start () {
        player = GameObject.FindWithTag("Player");
        trans = lockPoint.transform;
        textBox = player.GetComponentInChildren<TextBoxManager>();
        interact = player.GetComponentInChildren<Interaction>();
        pauze = GameObject.FindWithTag("PersistenceManager").GetComponent<PauzeGame>();
        movement = player.GetComponent<AlisaMovement>();
        settings = GameObject.FindWithTag("PersistenceManager").GetComponent<Settings>();
        anim = player.GetComponentInChildren<Animator>();
        weaponControl = player.GetComponent<WeaponControl>();
    }

    void Update() {
        if (Input.GetKeyDown(settings.keys["Action"]) || Input.GetKeyDown(settings.keys["Cancel"])) {
            if (textBox.currentLine == 20 && anim.GetBool("MirrorInteract")) {
                Ending();
            }
        }

        // While the layer 0 animator state is tagged "Mirror", the equipment menu is blocked every
        // frame. Nothing in this class sets canOpenMenu back to true.
        if (anim.GetCurrentAnimatorStateInfo(0).IsTag("Mirror")) {
            GameObject.FindWithTag("PlayerUI").GetComponent<EquipmentMenu>().canOpenMenu = false;
        }
    }

    /// <summary>
    /// Slot 1 takes priority; slot 2 is looked up only when no WeaponSlot1 object is active.
    /// </summary>
    void WeaponHolster() {
        // The found object is kept because, once deactivated, FindWithTag no longer returns it,
        // and WeaponUnholster needs it to reactivate the weapon. The holstered flag is set even
        // when neither slot is found.
        weapon01 = GameObject.FindWithTag("WeaponSlot1");
        weaponControl.leftWeaponHolstered = true;

        if (weapon01 == null) {
            weapon02 = GameObject.FindWithTag("WeaponSlot2");
            if (weapon02 != null) {
                weapon02.SetActive(false);
                weapon = 2;
            } else {
                weapon = 0;
            }
        }
        else {
            weapon01.SetActive(false);
            weapon = 1;
        }
    }

    /// <summary>
    /// Only the slot recorded in weapon is reactivated; with weapon 0 nothing is shown, but the
    /// holstered flag is still cleared.
    /// </summary>
    void WeaponUnholster() {
        if (weapon == 1)
            weapon01.SetActive(true);
        if (weapon == 2)
            weapon02.SetActive(true);

        weaponControl.leftWeaponHolstered = false;
        weapon01 = null;
        weapon02 = null;
        weapon = 0;
    }

    public void StartInteraction () {
        // Collider becomes a trigger for the duration of the interaction; Ending restores it to
        // solid.
        GetComponent<BoxCollider>().isTrigger = true;
        camera01.SetActive(false);
        camera02.SetActive(true);
        // Takes x and z from lockPoint but keeps the player's own height, then faces the player to
        // 90 degrees yaw.
        player.transform.position = new Vector3(trans.position.x, player.transform.position.y, trans.transform.position.z);
        player.transform.eulerAngles = new Vector3(player.transform.eulerAngles.x, 90, player.transform.eulerAngles.z);
        anim.SetBool("MirrorInteract", true);
        WeaponHolster();
    }

    void Ending() {
        textBox.currentLine = 21;
        anim.SetBool("MirrorInteract", false);
        GetComponent<BoxCollider>().isTrigger = false;
        // Movement stays disabled until End finishes, about 1.4 seconds later.
        movement.disabled = true;
        WeaponUnholster();
        // Stops any End already running so a repeated Ending restarts the timeline instead of
        // overlapping it.
        StopAllCoroutines();
        StartCoroutine(End());
    }

	/// <summary>
	/// Timeline: pause at 0 s, cameras switch back at 0.8 s, weapon record cleared at 0.9 s,
	/// interaction flag cleared, movement restored and game unpaused at 1.4 s.
	/// </summary>
	IEnumerator End () {
        pauze.pauzeOn();

        yield return new WaitForSeconds(0.8f);

        camera02.SetActive(false);
        camera01.SetActive(true);

        yield return new WaitForSeconds(0.1f);

        weapon01 = null;
        weapon02 = null;
        weapon = 0;

        yield return new WaitForSeconds(0.5f);

        interact.interactionIsActive = false;
        movement.disabled = false;
        pauze.pauzeOff();
    }
}
