/*
 * Handles the buttons on the equipment screen. It opens and closes the keys menu, opens the map
 * and stats screens, equips weapon slots, and closes the whole inventory. Every screen switch
 * follows the same pattern. A handler checks and takes EquipmentMenu.buttonLock, and a coroutine
 * sets the fade Animator's "Fade" bool, waits 0.3 seconds, and swaps screens while the view is
 * covered. It then clears "Fade", waits again, and only afterwards releases the lock. When a
 * sub-screen closes, it calls SelectHelpButton or OpenedTheInventoryMenu along with
 * TurnOnIconHolders to restore focus and free the lock. Update keeps the equipped-slot tags
 * matching WeaponControl.weaponSwitched on each frame.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.EventSystems;

public class InventoryTabButtons : MonoBehaviour, IEventSystemHandler
{
    private WeaponControl weaponControl;
    /// <summary>
    /// Object tagged RayCastPoint, whose Interaction component closes the whole inventory.
    /// </summary>
    private GameObject raycastObject;
    public GameObject keysButton;
    private GuiObjects renderTextureScript;
    public GameObject renderTextureSet;

    public GameObject keysMenu;

    private Animator fadeControl;
    /// <summary>
    /// Set to this same GameObject in Awake. Deactivating it therefore also stops this component's
    /// Update and its Cancel handling while a sub-screen is open.
    /// </summary>
    private GameObject equipmentScreen;
    public GameObject equipmentIconHolder;
    public GameObject mapScreen;
    public GameObject mapButton;
    public GameObject helpScreen;
    public GameObject helpButton;
    public GameObject secondFloor;
    public GameObject firstFloor;
    public GameObject groundFloor;
    public GameObject underGroundFloor;
    public GameObject outsideFloor;
    private MapStatus mapStatus;
    public GameObject equipedSlot01Tag;
    public GameObject equipedSlot02Tag;
    private EquipmentMenu equipment;
    private AudioSource audioSource;
    public AudioClip closeMapSound;
    public AudioClip openMapSound;
    public AudioClip openMenuSound;
    public AudioClip closeMenuSound;
    public AudioClip submitSound;
    private Settings settings;
    private Animator anim;

    private void Awake()
    {
        // These lookups run in Awake, so they are in place before any other object's Start calls
        // into this component.
        raycastObject = GameObject.FindWithTag("RayCastPoint");
        renderTextureScript = renderTextureSet.GetComponent<GuiObjects>();
        fadeControl = GameObject.FindWithTag("FadeEffect").GetComponent<Animator>();
        equipmentScreen = gameObject;
        mapStatus = GameObject.FindGameObjectWithTag("Player").GetComponent<MapStatus>();
        audioSource = GameObject.FindWithTag("PlayerUI").GetComponent<AudioSource>();
        equipment = GetComponentInParent<EquipmentMenu>();
        settings = GameObject.Find("ScenePersistenceManager").GetComponent<Settings>();
        weaponControl = GameObject.FindWithTag("Player").GetComponent<WeaponControl>();
        anim = GameObject.FindWithTag("Player").GetComponentInChildren<Animator>();
    }

    public void OpenedTheInventoryMenu()
    {
        // Selecting the object that is already selected has no effect in the EventSystem. Clearing
        // the selection first makes the button count as newly selected, so it shows its selected
        // state again.
        EventSystem.current.SetSelectedGameObject(null);
        EventSystem.current.SetSelectedGameObject(keysButton);
    }

    public void SelectMapButton()
    {
        EventSystem.current.SetSelectedGameObject(null);
        EventSystem.current.SetSelectedGameObject(mapButton);
    }

    public void SelectHelpButton()
    {
        EventSystem.current.SetSelectedGameObject(null);
        EventSystem.current.SetSelectedGameObject(helpButton);
    }

    private void Update()
    {
        // Cancel closes the whole inventory and stops all three render-texture slot rotations. It
        // does not take buttonLock, because the close goes through Interaction rather than a
        // coroutine here.
        if (Input.GetKeyDown(settings.keys["Cancel"]) == true && equipment.buttonLock == false)
        {
            raycastObject.GetComponent<Interaction>().CloseMenu();
            renderTextureScript.slot01Rotate = false;
            renderTextureScript.slot02Rotate = false;
            renderTextureScript.slot03Rotate = false;
        }

        // weaponSwitched false means slot 1 holds the weapon. Each branch calls SetActive only
        // when the tag it wants is off, so nothing changes on frames where the tags already match.
        if (weaponControl.weaponSwitched == false)
        {
            if (equipedSlot01Tag.activeSelf == false)
            {
                equipedSlot01Tag.SetActive(true);
                equipedSlot02Tag.SetActive(false);
            }
        }
        else
        {
            if (equipedSlot02Tag.activeSelf == false)
            {
                equipedSlot01Tag.SetActive(false);
                equipedSlot02Tag.SetActive(true);
            }
        }
    }

    public void ExitButton()
    {
        // ExitButton uses the same path as Cancel in Update, plus a close sound, but it is ignored
        // while a transition holds the lock.
        if (equipment.buttonLock == false)
        {
            raycastObject.GetComponent<Interaction>().CloseMenu();
            audioSource.PlayOneShot(closeMenuSound, 1f);
            renderTextureScript.slot01Rotate = false;
            renderTextureScript.slot02Rotate = false;
            renderTextureScript.slot03Rotate = false;
        }
    }

    public void KeysButton()
    {
        if (equipment.buttonLock == false)
        {
            // StartCoroutine runs the coroutine up to its first yield before returning. The lock
            // is set after that first part has run, but before any resume, so the coroutine's
            // final release still comes after this line.
            StartCoroutine(OpeningKeysMenu());
            equipment.buttonLock = true;
        }
    }

    public void CloseKeysMenu()
    {
        if (equipment.buttonLock == false)
        {
            StartCoroutine(ClosingKeysMenu());
            equipment.buttonLock = true;
        }
    }

    public void OpenMapMenu()
    {
        if (equipment.buttonLock == false)
        {
            StartCoroutine(OpeningMapMenu());
            equipment.buttonLock = true;
        }
    }

    public void OpenHelpMenu()
    {
        if (equipment.buttonLock == false)
        {
            StartCoroutine(OpeningHelpMenu());
            equipment.buttonLock = true;
        }
    }

    public void Slot01Equip()
    {
        // The swap is refused while animator layer 0 is in a state tagged Swap or SwapHold, or is
        // mid-transition. This keeps a second weapon change from starting during the first.
        if (anim.GetCurrentAnimatorStateInfo(0).IsTag("Swap") == false && anim.GetCurrentAnimatorStateInfo(0).IsTag("SwapHold") == false)
        {
            if (anim.IsInTransition(0) == false)
            {
                equipment.buttonLock = true;
                StartCoroutine(Slot01Change());
            }
        }
    }

    public void Slot02Equip()
    {
        if (anim.GetCurrentAnimatorStateInfo(0).IsTag("Swap") == false && anim.GetCurrentAnimatorStateInfo(0).IsTag("SwapHold") == false)
        {
            if (anim.IsInTransition(0) == false)
            {
                equipment.buttonLock = true;
                StartCoroutine(Slot02Change());
            }
        }
    }

    /// <summary>
    /// Called by the stats and help screens when they close, so that the equipment icons come back
    /// and buttonLock is released after a short delay.
    /// </summary>
    public void TurnOnIconHolders()
    {
        StartCoroutine(TurnOnIconsWithDelay());
    }

    private IEnumerator OpeningKeysMenu()
    {
        audioSource.PlayOneShot(openMenuSound, 1f);
        // The icons are hidden before the fade starts. ClosingKeysMenu shows them again only after
        // its own fade-in has finished.
        equipmentIconHolder.SetActive(false);
        renderTextureScript.keysMenuIsActive = true;

        fadeControl.SetBool("Fade", true);
        yield return new WaitForSeconds(0.3f);

        keysMenu.SetActive(true);
        // The keys menu is activated before RefreshItemList and OpenedTheKeysMenu are called on
        // it.
        keysMenu.GetComponent<KeysMenuV2>().RefreshItemList();

        fadeControl.SetBool("Fade", false);
        yield return new WaitForSeconds(0.3f);

        keysMenu.GetComponent<KeysMenuV2>().OpenedTheKeysMenu();

        // The equipment screen is hidden last, after the keys menu has taken selection.
        equipmentScreen.SetActive(false);
        equipment.buttonLock = false;
    }

    private IEnumerator ClosingKeysMenu()
    {
        audioSource.PlayOneShot(closeMenuSound, 1f);

        fadeControl.SetBool("Fade", true);
        // This flag is cleared as the fade starts, before the keys menu is deactivated.
        renderTextureScript.keysMenuIsActive = false;
        yield return new WaitForSeconds(0.3f);

        keysMenu.SetActive(false);
        equipmentScreen.SetActive(true);

        fadeControl.SetBool("Fade", false);
        yield return new WaitForSeconds(0.3f);

        equipmentIconHolder.SetActive(true);
        // OpenedTheInventoryMenu selects keysButton, and the two lines after it make the same
        // selection again before the lock is released.
        equipmentScreen.GetComponent<InventoryTabButtons>().OpenedTheInventoryMenu();
        EventSystem.current.SetSelectedGameObject(null);
        EventSystem.current.SetSelectedGameObject(keysButton);
        equipment.buttonLock = false;
    }

    private IEnumerator OpeningMapMenu()
    {
        equipmentIconHolder.SetActive(false);

        fadeControl.SetBool("Fade", true);
        yield return new WaitForSeconds(0.3f);

        audioSource.PlayOneShot(openMapSound, 1f);

        mapScreen.SetActive(true);
        // The map starts on the player's current floor. currentFloorScroller is the value the map
        // scrolls from this point on.
        ProgressManager.instance.data.currentFloorScroller = ProgressManager.instance.data.currentFloor;

        // Outside the prologue, floor values map as follows: -1 is underground, 0 is ground, 1 is
        // first, 2 is second, and 3 is outside. Any other value leaves every floor object as it
        // was.
        if (ProgressManager.instance.data.isPrologueMap == false)
        {
            if (ProgressManager.instance.data.currentFloorScroller == 0)
            {
                groundFloor.SetActive(true);
                firstFloor.SetActive(false);
                underGroundFloor.SetActive(false);
                secondFloor.SetActive(false);
                outsideFloor.SetActive(false);
            }

            if (ProgressManager.instance.data.currentFloorScroller == 1)
            {
                firstFloor.SetActive(true);
                groundFloor.SetActive(false);
                underGroundFloor.SetActive(false);
                secondFloor.SetActive(false);
                outsideFloor.SetActive(false);
            }

            if (ProgressManager.instance.data.currentFloorScroller == 2)
            {
                firstFloor.SetActive(false);
                groundFloor.SetActive(false);
                underGroundFloor.SetActive(false);
                secondFloor.SetActive(true);
                outsideFloor.SetActive(false);
            }

            if (ProgressManager.instance.data.currentFloorScroller == 3)
            {
                firstFloor.SetActive(false);
                groundFloor.SetActive(false);
                underGroundFloor.SetActive(false);
                secondFloor.SetActive(false);
                outsideFloor.SetActive(true);
            }

            if (ProgressManager.instance.data.currentFloorScroller == -1)
            {
                firstFloor.SetActive(false);
                groundFloor.SetActive(false);
                underGroundFloor.SetActive(true);
                secondFloor.SetActive(false);
                outsideFloor.SetActive(false);
            }
        }
        else
        {
            // In the prologue map, values 0 to 3 select one of four titles on MapMenu. Any other
            // value changes no title.
            if (ProgressManager.instance.data.currentFloorScroller == 0)
            {
                mapScreen.GetComponent<MapMenu>().countrysideTitle.SetActive(true);
                mapScreen.GetComponent<MapMenu>().houseTitle.SetActive(false);
                mapScreen.GetComponent<MapMenu>().houseTitle2.SetActive(false);
                mapScreen.GetComponent<MapMenu>().forestTitle.SetActive(false);
            }

            if (ProgressManager.instance.data.currentFloorScroller == 1)
            {
                mapScreen.GetComponent<MapMenu>().countrysideTitle.SetActive(false);
                mapScreen.GetComponent<MapMenu>().houseTitle.SetActive(true);
                mapScreen.GetComponent<MapMenu>().houseTitle2.SetActive(false);
                mapScreen.GetComponent<MapMenu>().forestTitle.SetActive(false);
            }

            if (ProgressManager.instance.data.currentFloorScroller == 2)
            {
                mapScreen.GetComponent<MapMenu>().countrysideTitle.SetActive(false);
                mapScreen.GetComponent<MapMenu>().houseTitle.SetActive(false);
                mapScreen.GetComponent<MapMenu>().houseTitle2.SetActive(true);
                mapScreen.GetComponent<MapMenu>().forestTitle.SetActive(false);
            }

            if (ProgressManager.instance.data.currentFloorScroller == 3)
            {
                mapScreen.GetComponent<MapMenu>().countrysideTitle.SetActive(false);
                mapScreen.GetComponent<MapMenu>().houseTitle.SetActive(false);
                mapScreen.GetComponent<MapMenu>().houseTitle2.SetActive(false);
                mapScreen.GetComponent<MapMenu>().forestTitle.SetActive(true);
            }
        }

        fadeControl.SetBool("Fade", false);
        yield return new WaitForSeconds(0.3f);

        // MapMenu input is enabled only after the fade-in has finished, so the map cannot react
        // while the view is still covered.
        mapScreen.GetComponent<MapMenu>().canControl = true;
        equipment.buttonLock = false;
        equipmentScreen.SetActive(false);
    }

    private IEnumerator OpeningHelpMenu()
    {
        equipmentIconHolder.SetActive(false);
        fadeControl.SetBool("Fade", true);
        audioSource.PlayOneShot(openMenuSound, 1f);

        yield return new WaitForSeconds(0.3f);

        helpScreen.SetActive(true);
        // The screen is activated before ModChecks, which sets the character's Stats animation and
        // lays out the mod rows on that screen.
        helpScreen.GetComponent<StatsScreen>().ModChecks();

        fadeControl.SetBool("Fade", false);
        yield return new WaitForSeconds(0.3f);
        
        // The helpScreen object carries a StatsScreen component here. Its Cancel handling stays
        // off until the fade-in has finished.
        helpScreen.GetComponent<StatsScreen>().canControl = true;
        equipment.buttonLock = false;
        equipmentScreen.SetActive(false);
    }
    
    /// <summary>
    /// Shows the icons 0.25 seconds after the call and releases buttonLock 0.1 seconds later. The
    /// lock is therefore held for about 0.35 seconds after a sub-screen closes.
    /// </summary>
    private IEnumerator TurnOnIconsWithDelay()
    {
        yield return new WaitForSeconds(0.25f);
        equipmentIconHolder.SetActive(true);

        yield return new WaitForSeconds(0.1f);
        equipment.buttonLock = false;
    }

    private IEnumerator Slot01Change()
    {
        // WeaponControl is enabled only for the duration of the swap. It is turned off again after
        // the 1 second wait.
        weaponControl.disabled = false;
        yield return new WaitForSeconds(0.05f);

        // ChangeWeapon toggles between the slots, so it is called only when slot 2 is current. If
        // slot 1 is already equipped, only the sound plays.
        if (weaponControl.weaponSwitched == true)
        {
            weaponControl.ChangeWeapon();
        }

        audioSource.PlayOneShot(submitSound, 1f);
        yield return new WaitForSeconds(1f);
        
        weaponControl.disabled = true;
        equipment.buttonLock = false;
    }

    private IEnumerator Slot02Change()
    {
        weaponControl.disabled = false;
        yield return new WaitForSeconds(0.05f);

        // This is the mirror of Slot01Change. It switches only when slot 1 is current, that is,
        // when weaponSwitched is false.
        if (weaponControl.weaponSwitched == false)
        {
            weaponControl.ChangeWeapon();
        }

        audioSource.PlayOneShot(submitSound, 1f);
        yield return new WaitForSeconds(1f);
        
        weaponControl.disabled = true;
        equipment.buttonLock = false;
    }
}
