/*
 * Pages a four-page help panel left and right from keyboard or controller input, and closes it
 * back to the equipment screen. While canControl is set, Update reads the horizontal axes and
 * moves currentScreen by one step per push. On every frame it then shows the single page object
 * that matches the index, and wraps the index past either end. Closing uses
 * EquipmentMenu.buttonLock, which it shares with the equipment screen. Cancel takes the lock, and
 * the close coroutine hands release of the lock to InventoryTabButtons.TurnOnIconHolders on the
 * reactivated equipment screen.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;

public class HelpScreen : MonoBehaviour
{
    private Animator fadeControl;
    private AudioSource audioSource;
    private EquipmentMenu equipment;
    public GameObject equipmentScreen;
    private Settings settings;

    /// <summary>
    /// Page index, normally 0 to 3 for screen01 to screen04. After a push past either end it can
    /// hold 4 or -1 for the rest of one frame, until the wrap at the end of Update corrects it.
    /// </summary>
    private int currentScreen;
    public GameObject screen01;
    public GameObject screen02;
    public GameObject screen03;
    public GameObject screen04;

    /// <summary>
    /// This class only ever clears this flag. While it is false, Update ignores all input but still
    /// keeps the page objects in step with currentScreen.
    /// </summary>
    public bool canControl;
    /// <summary>
    /// Latch that turns a held stick or key into a single page turn. Every paging block needs it to
    /// be false and sets it to true, so each frame moves at most one page. It clears only once
    /// every axis in use reads exactly 0.
    /// </summary>
    private bool pushedRawAxis;

    public AudioClip closeSound;
    public AudioClip nextPage;

    private void Start()
    {
        fadeControl = GameObject.FindWithTag("FadeEffect").GetComponent<Animator>();
        audioSource = GameObject.FindWithTag("PlayerUI").GetComponent<AudioSource>();
        equipment = GetComponentInParent<EquipmentMenu>();
        settings = GameObject.Find("ScenePersistenceManager").GetComponent<Settings>();
    }

    private void Update()
    {
        if (canControl == true)
        {
            // Cancel is honoured only while no other menu transition holds buttonLock. Clearing
            // canControl stops input on later frames while the close coroutine runs.
            if (Input.GetKeyDown(settings.keys["Cancel"]) == true && equipment.buttonLock == false)
            {
                equipment.buttonLock = true;
                StartCoroutine(ClosingHelpMenu());
                canControl = false;
            }

            // The 0.1 threshold is a small dead zone for the default horizontal axis, which is
            // always read whatever keyboard layout is set.
            if (Input.GetAxis("Horizontal") > 0.1f && pushedRawAxis == false)
            {
                currentScreen = currentScreen + 1;
                audioSource.PlayOneShot(nextPage, 0.7f);
                pushedRawAxis = true;
            }

            if (Input.GetAxis("Horizontal") < -0.1f && pushedRawAxis == false)
            {
                currentScreen = currentScreen - 1;
                audioSource.PlayOneShot(nextPage, 0.7f);
                pushedRawAxis = true;
            }

            // The sign of keyboardAlt picks one extra keyboard axis: positive adds
            // Horizontal_WASD, negative adds Horizontal_ZQSD, and 0 adds neither.
            if (settings.keyboardAlt > 0)
                if (Input.GetAxis("Horizontal_WASD") > 0.1f && pushedRawAxis == false)
                {
                    currentScreen = currentScreen + 1;
                    audioSource.PlayOneShot(nextPage, 0.7f);
                    pushedRawAxis = true;
                }

            if (settings.keyboardAlt > 0)
                if (Input.GetAxis("Horizontal_WASD") < -0.1f && pushedRawAxis == false)
                {
                    currentScreen = currentScreen - 1;
                    audioSource.PlayOneShot(nextPage, 0.7f);
                    pushedRawAxis = true;
                }

            if (settings.keyboardAlt < 0)
                if (Input.GetAxis("Horizontal_ZQSD") > 0.1f && pushedRawAxis == false)
                {
                    currentScreen = currentScreen + 1;
                    audioSource.PlayOneShot(nextPage, 0.7f);
                    pushedRawAxis = true;
                }

            if (settings.keyboardAlt < 0)
                if (Input.GetAxis("Horizontal_ZQSD") < -0.1f && pushedRawAxis == false)
                {
                    currentScreen = currentScreen - 1;
                    audioSource.PlayOneShot(nextPage, 0.7f);
                    pushedRawAxis = true;
                }

            // -- Controler 
            if (settings.horizontalAxis > 0)
                if (Input.GetAxis(settings.customHorizontalAxis) > 0.5f && pushedRawAxis == false)
                {
                    // The controller axis uses a wider 0.5 dead zone. For example, a stick resting
                    // at 0.3 neither turns a page nor counts as a push.
                    currentScreen = currentScreen + 1;
                    audioSource.PlayOneShot(nextPage, 0.7f);
                    pushedRawAxis = true;
                }

            if (settings.horizontalAxis > 0)
                if (Input.GetAxis(settings.customHorizontalAxis) < -0.5f && pushedRawAxis == false)
                {
                    currentScreen = currentScreen - 1;
                    audioSource.PlayOneShot(nextPage, 0.7f);
                    pushedRawAxis = true;
                }

            // A negative horizontalAxis setting inverts the controller: a positive reading pages
            // back and a negative one pages forward. When the setting is 0, none of the four
            // controller blocks run, but the reset below still needs that axis to read 0.
            if (settings.horizontalAxis < 0)
                if (Input.GetAxis(settings.customHorizontalAxis) > 0.5f && pushedRawAxis == false)
                {
                    currentScreen = currentScreen - 1;
                    audioSource.PlayOneShot(nextPage, 0.7f);
                    pushedRawAxis = true;
                }

            if (settings.horizontalAxis < 0)
                if (Input.GetAxis(settings.customHorizontalAxis) < -0.5f && pushedRawAxis == false)
                {
                    currentScreen = currentScreen + 1;
                    audioSource.PlayOneShot(nextPage, 0.7f);
                    pushedRawAxis = true;
                }

            // FIXING THE RAW PUSH BOOL
            if (settings.keyboardAlt == 0 && Input.GetAxis("Horizontal") == 0 && Input.GetAxis(settings.customHorizontalAxis) == 0)
            {
                // Each branch checks the same axes the paging blocks read for that keyboardAlt
                // value. A held key on any of those axes keeps the latch set, so no further page
                // turns happen until everything is released.
                pushedRawAxis = false;
            } else if (settings.keyboardAlt > 0 && Input.GetAxis("Horizontal") == 0 && Input.GetAxis("Horizontal_WASD") == 0 && Input.GetAxis(settings.customHorizontalAxis) == 0)
            {
                pushedRawAxis = false;
            } else if (settings.keyboardAlt < 0 && Input.GetAxis("Horizontal") == 0 && Input.GetAxis("Horizontal_ZQSD") == 0 && Input.GetAxis(settings.customHorizontalAxis) == 0)
            {
                pushedRawAxis = false;
            }
        }

        // The display runs before the wrap. For example, pressing right on page 3 sets the index
        // to 4, so no block here matches and page 4 stays visible. The wrap then sets the index to
        // 0, and screen01 appears on the next frame.
        if (currentScreen == 0)
        {
            screen01.SetActive(true);
            screen02.SetActive(false);
            screen03.SetActive(false);
            screen04.SetActive(false);
        }

        if (currentScreen == 1)
        {
            screen01.SetActive(false);
            screen02.SetActive(true);
            screen03.SetActive(false);
            screen04.SetActive(false);
        }

        if (currentScreen == 2)
        {
            screen01.SetActive(false);
            screen02.SetActive(false);
            screen03.SetActive(true);
            screen04.SetActive(false);
        }

        if (currentScreen == 3)
        {
            screen01.SetActive(false);
            screen02.SetActive(false);
            screen03.SetActive(false);
            screen04.SetActive(true);
        }

        // Wraps around in both directions: 4 becomes 0 and -1 becomes 3. Because the index moves
        // by only one step per frame, it never goes further out of range than this.
        if (currentScreen > 3)
        {
            currentScreen = 0;
        }

        if (currentScreen < 0)
        {
            currentScreen = 3;
        }
    }

    /// <summary>
    /// Fades out, swaps the help panel for the equipment screen, fades back in, and hands the held
    /// buttonLock to the equipment screen's delayed release.
    /// </summary>
    private IEnumerator ClosingHelpMenu()
    {
        audioSource.PlayOneShot(closeSound, 1f);

        fadeControl.SetBool("Fade", true);
        yield return new WaitForSeconds(0.3f);

        // The equipment screen is reactivated while the fade covers the view. The next steps call
        // methods on its component.
        equipmentScreen.SetActive(true);

        fadeControl.SetBool("Fade", false);
        yield return new WaitForSeconds(0.05f);

        // Resets to the first page so the next opening starts there. The wrap logic never moves
        // the index back on its own.
        currentScreen = 0;

        // TurnOnIconHolders runs its coroutine on the equipment screen, which is active by now.
        // That coroutine survives this object being deactivated, and it is what finally releases
        // buttonLock.
        equipmentScreen.GetComponent<InventoryTabButtons>().SelectHelpButton();
        equipmentScreen.GetComponent<InventoryTabButtons>().TurnOnIconHolders();

        // Deactivating this object also stops Update, so the help screen stops reading input.
        gameObject.SetActive(false);
    }
}
