/*
 * Shows the stats screen opened from the equipment screen. Update refreshes eight stat texts from
 * ProgressManager and AlisaAttributes on every frame, and while canControl is set it also handles
 * Cancel and the auto-aim toggle and spins the character model. ModChecks must run when the screen
 * opens. It turns on the character's Stats animation, refreshes costumes, shows one row for each
 * active mod, and stacks the visible rows top to bottom. Closing takes EquipmentMenu.buttonLock
 * and hands it back through InventoryTabButtons.TurnOnIconHolders.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;

public class StatsScreen : MonoBehaviour
{
    private Animator fadeControl;
    private AudioSource audioSource;
    private EquipmentMenu equipment;
    public GameObject equipmentScreen;
    private Settings settings;

    public bool canControl;
    public AudioClip closeSound;

    /// <summary>
    /// Mod rows in fixed order: dodge, defence mod, make-up, super strength, blades, auto-aim.
    /// ModChecks indexes entries 0 to 5 and stacks the visible rows in this order.
    /// </summary>
    public Transform[] modsText;
    /// <summary>
    /// Two toggle indicators. Entry 0 is shown when autoAim is 2, and entry 1 when autoAim is 1.
    /// </summary>
    public GameObject[] onOff;

    public Text[] statsText;
    private AlisaAttributes attributes;
    /// <summary>
    /// Counts visible rows during a single ModChecks layout pass. It is reset to 0 at the end so
    /// that each call starts from the top.
    /// </summary>
    private int checkCounter;
    public Transform character;
    public GameObject noneText;
    public AudioClip submitSound;

    public MakeUpMenu makeUpMenu;

    private void Start()
    {
        fadeControl = GameObject.FindWithTag("FadeEffect").GetComponent<Animator>();
        audioSource = GameObject.FindWithTag("PlayerUI").GetComponent<AudioSource>();
        equipment = GetComponentInParent<EquipmentMenu>();
        settings = GameObject.Find("ScenePersistenceManager").GetComponent<Settings>();
        attributes = GameObject.FindWithTag("Player").GetComponent<AlisaAttributes>();
    }

    private void Update()
    {
        if (canControl == true)
        {
            if (Input.GetKeyDown(settings.keys["Cancel"]) == true && equipment.buttonLock == false)
            {
                equipment.buttonLock = true;
                StartCoroutine(ClosingStatsMenu());
                canControl = false;
            }

            // Reload or Sprint toggles auto-aim between 1 and 2 and swaps the indicators. When
            // autoAim is 0, the press does nothing and no sound plays.
            if (Input.GetKeyDown(settings.keys["Reload"]) == true || Input.GetKeyDown(settings.keys["Sprint"]) == true)
            {
                if (ProgressManager.instance.data.autoAim != 0)
                {
                    audioSource.PlayOneShot(submitSound);

                    if (ProgressManager.instance.data.autoAim == 1)
                    {
                        ProgressManager.instance.data.autoAim = 2;
                        onOff[1].SetActive(false);
                        onOff[0].SetActive(true);
                    }
                    else if (ProgressManager.instance.data.autoAim == 2)
                    {
                        ProgressManager.instance.data.autoAim = 1;
                        onOff[0].SetActive(false);
                        onOff[1].SetActive(true);
                    }
                }
            }

            // Spins the preview character 25 degrees per second around its own Y axis, independent
            // of frame rate.
            character.transform.Rotate(0, 25 * Time.deltaTime, 0, Space.Self);
        }

        // Stats refresh on every frame, even when canControl is false, so values stay current
        // during the fades.
        ShowStats();
    }

    private IEnumerator ClosingStatsMenu()
    {
        audioSource.PlayOneShot(closeSound, 1f);

        fadeControl.SetBool("Fade", true);
        yield return new WaitForSeconds(0.3f);

        equipmentScreen.SetActive(true);

        fadeControl.SetBool("Fade", false);
        // Clears the Stats animator bool that ModChecks set when the screen opened.
        character.GetComponentInChildren<Animator>().SetBool("Stats", false);
        yield return new WaitForSeconds(0.05f);
        
        equipmentScreen.GetComponent<InventoryTabButtons>().SelectHelpButton();
        equipmentScreen.GetComponent<InventoryTabButtons>().TurnOnIconHolders();
        
        
        // Deactivated last. The lock release runs in the equipment screen's coroutine, so it is
        // not stopped when this object is turned off.
        gameObject.SetActive(false);
    }

    private void ShowStats()
    {
        // Health is rounded up for display. For example, 47.2 is shown as 48, so any remaining
        // fraction never shows as a lower value. statsText needs at least eight entries.
        var HP = Mathf.Ceil(ProgressManager.instance.data.PlayerHealth);
        
        statsText[0].text = HP.ToString();
        statsText[1].text = attributes.Defence.ToString();
        statsText[2].text = ProgressManager.instance.data.currentToothWheels.ToString();
        statsText[3].text = ProgressManager.instance.data.luisBullets_Total.ToString();
        statsText[4].text = ProgressManager.instance.data.martinShots_Total.ToString();
        statsText[5].text = ProgressManager.instance.data.hanzRounds_Total.ToString();
        statsText[6].text = ProgressManager.instance.data.sigwardBolts_Total.ToString();
        statsText[7].text = ProgressManager.instance.data.bobShells_Total.ToString();
        return;
    }

    public void ModChecks()
    {
        // This runs after the screen is activated by InventoryTabButtons.OpeningHelpMenu.
        character.GetComponentInChildren<Animator>().SetBool("Stats", true);
        makeUpMenu.RefreshCostumes();
        
        if (ProgressManager.instance.data.dodge) // THE DASH
        {
            modsText[0].gameObject.SetActive(true);
        }
        else
        {
            modsText[0].gameObject.SetActive(false);
        }

        if (ProgressManager.instance.data.extraDefMod) // DEFENSE
        {
            modsText[1].gameObject.SetActive(true);
        }
        else
        {
            modsText[1].gameObject.SetActive(false);
        }

        if (ProgressManager.instance.data.currectMakeUp != 0) // OUTFIT
        {
            modsText[2].gameObject.SetActive(true);
        }
        else
        {
            modsText[2].gameObject.SetActive(false);
        }

        if (ProgressManager.instance.data.superStrength) // SUPER ALISA
        {
            modsText[3].gameObject.SetActive(true);
        }
        else
        {
            modsText[3].gameObject.SetActive(false);
        }

        if (ProgressManager.instance.data.blades) // SHARP BLADE
        {
            modsText[4].gameObject.SetActive(true);
        }
        else
        {
            modsText[4].gameObject.SetActive(false);
        }
        
        if (ProgressManager.instance.data.autoAim != 0) // AUTOAIM
        {
            modsText[5].gameObject.SetActive(true);
        }
        else
        {
            modsText[5].gameObject.SetActive(false);
        }

        // Exactly one indicator is on when autoAim is 1 or 2. When it is 0, both are off, and the
        // auto-aim row above is hidden too.
        if (ProgressManager.instance.data.autoAim == 1)
        {
            onOff[1].SetActive(true);
        }
        else
        {
            onOff[1].SetActive(false);
        }

        if (ProgressManager.instance.data.autoAim == 2)
        {
            onOff[0].SetActive(true);
        }
        else
        {
            onOff[0].SetActive(false);
        }

        // Visible rows are placed at x 16, starting at y -138 and moving 20 lower per row, with
        // AutoAimText dropped a further 10. For example, if only dodge and auto-aim are on, dodge
        // sits at -138 and AutoAimText at -138 - (20 + 10) = -168.
        foreach (Transform mod in modsText)
        {
            if (mod.gameObject.activeSelf == true)
            {
                float offset = 20 * checkCounter;

                if (mod.name == "AutoAimText")
                {
                    offset += 10;
                }
                
                mod.localPosition = new Vector3(16, -138 - offset, 0);

                checkCounter++;
            }
        }

        // When no mod row is visible, noneText is shown in their place.
        if (checkCounter == 0)
        {
            noneText.SetActive(true);
        }
        else
        {
            noneText.SetActive(false);
        }

        checkCounter = 0;
    }
}
