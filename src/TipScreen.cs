/*
 * Shows tutorial tip overlays and freezes the player while one is up. Tip01 shows a single page
 * when the showTips setting is on; otherwise it marks the tip done without showing it.
 * StartTip02Coroutine shows a two-page tip after 0.85 seconds, but only if tip02IsPossible is
 * still set and the equipment menu can open. While tipIsActive is set, Update re-applies the
 * freeze every frame. Submit, Action or Cancel then advance page one of tip two or dismiss the
 * tip, but only after holdUp has cleared. HideTips ends the tip, and ComeOutOfTip returns control
 * half a second later.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;

public class TipScreen : MonoBehaviour
{


    GameObject fade;
    Settings settingsManager;
    PauzeGame pauze;
    GameObject player;
    Interaction interaction;
    EquipmentMenu equipment;
    Settings settings;

    public GameObject tip01;
	public GameObject tip02_1;
	public GameObject tip02_2;

    public bool tip01Done;
    public bool tipIsActive;
    public bool gotKey01;
    public bool tip02IsPossible;

    bool holdUp;


    Animator anim;
    public AudioClip tipSound;
    AudioSource audioSource;

    // Use this for initialization
    void Start()
    {
        fade = GameObject.FindWithTag("FadeEffect");
        // showTips is read from the Settings on the PersistenceManager-tagged object, while key
        // bindings come from the Settings on the object named ScenePersistenceManager.
        settingsManager = GameObject.FindWithTag("PersistenceManager").GetComponent<Settings>();
        pauze = GameObject.FindWithTag("PersistenceManager").GetComponent<PauzeGame>();
        player = GameObject.FindWithTag("Player");
        interaction = GameObject.FindWithTag("RayCastPoint").GetComponent<Interaction>();
        equipment = GameObject.FindWithTag("PlayerUI").GetComponent<EquipmentMenu>();
        audioSource = GameObject.FindWithTag("PlayerUI").GetComponent<AudioSource>();

        anim = player.transform.GetComponentInChildren<Animator>();

        settings = GameObject.Find("ScenePersistenceManager").GetComponent<Settings>();
    }

    // Update is called once per frame
    void Update()
    {

        if (tipIsActive)
        {
            // Zeroing the animator inputs every frame stops any walk or sprint animation that was
            // playing when the tip opened.
            anim.SetFloat("inputV", 0);
            anim.SetFloat("inputH", 0);
            anim.SetBool("sprinting", false);
            pauze.pauzeOn();
            interaction.interactionIsActive = true;
            player.GetComponent<WeaponControl>().disabled = true;
            player.GetComponent<AlisaMovement>().cantMove = true;
            equipment.canOpenMenu = false;
        }

        if (tipIsActive)
        {

            if (Input.GetKeyDown(settings.keys["Submit"]) || Input.GetKeyDown(settings.keys["Action"]) || Input.GetKeyDown(settings.keys["Cancel"]))
            {
                // Skipped while page one of tip two is showing, so the same key press advances the
                // page instead of closing the tip.
                if (!tip02_1.activeInHierarchy)
                {
                    if (!holdUp)
                    {
                        HideTips();
                    }
                }
            }

        }

        if (tipIsActive && tip02_1.activeInHierarchy)
        {
            if (Input.GetKeyDown(settings.keys["Submit"]) || Input.GetKeyDown(settings.keys["Action"]) || Input.GetKeyDown(settings.keys["Cancel"]))
            {
                if (!holdUp)
                {
                    Tip02_02();
                    // Tip02_02 already starts WaitToSkip; setting holdUp here keeps page two from
                    // being dismissed until WaitToSkip clears it 0.65 seconds later.
                    holdUp = true;
                }
            }
        }

        // Once the player aims, tip two is no longer offered, so a pending StartTip02 finds the
        // flag cleared and does nothing.
        if (tip02IsPossible && player.GetComponent<WeaponControl>().isAiming)
        {
            tip02IsPossible = false;
        }

    }


    public void Tip01()
    {
        if (settingsManager.showTips == true)
        {
            audioSource.PlayOneShot(tipSound, 1);
            holdUp = true;
            tipIsActive = true;
            tip01.SetActive(true);
            fade.GetComponent<Animator>().SetBool("Dimmed", true);
            StartCoroutine(WaitToSkip());
        }
        else { tip01Done = true; tipIsActive = false; }
    }

    public void HideTips()
    {
        tip01.SetActive(false);
        tip02_2.SetActive(false);
        fade.GetComponent<Animator>().SetBool("Dimmed", false);
        // Clearing tipIsActive first stops Update from re-applying the freeze, so the release in
        // ComeOutOfTip is not undone.
        tipIsActive = false;
        StartCoroutine(ComeOutOfTip());
        tip01Done = true;

    }

    public void Tip02_01()
    {
        audioSource.PlayOneShot(tipSound, 1);
        holdUp = true;
        tipIsActive = true;
        tip02_1.SetActive(true);
        fade.GetComponent<Animator>().SetBool("Dimmed", true);
        StartCoroutine(WaitToSkip());
    }

    public void Tip02_02()
    {
        tip02_1.SetActive(false);
        tip02_2.SetActive(true);
        StartCoroutine(WaitToSkip());
    }


    public void StartTip02Coroutine()
    {
        StartCoroutine(StartTip02());
    }

    IEnumerator ComeOutOfTip()
    {
        yield return new WaitForSeconds (0.5f);
        interaction.interactionIsActive = false;
        player.GetComponent<AlisaMovement>().cantMove = false;
        player.GetComponent<WeaponControl>().disabled = false;
        equipment.canOpenMenu = true;
        pauze.pauzeOff();
    }

    IEnumerator StartTip02()
    {
        yield return new WaitForSeconds(0.85f);

        if (tip02IsPossible && equipment.canOpenMenu)
        {
            Tip02_01();
        }

    }

    IEnumerator WaitToSkip()
    {
        yield return new WaitForSeconds(0.65f);
        holdUp = false;

    }


}
