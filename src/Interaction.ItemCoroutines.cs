using System.Collections;
using System.Collections.Generic;                                                                               // Alles voor Unity, Lists, UI en SceneManagement
using UnityEngine;
using UnityEngine.UI;
using UnityEngine.SceneManagement;

public partial class Interaction : MonoBehaviour                                                                // We maken "Interaction", een child van "MonoBehaviour".
{
    /// <summary>
    /// Fades to black, swaps to the "SwitchRoom" scene and fades back in. The game stays paused for
    /// the whole transition and only resumes 0.2 s after the closing door sound, about 1.4 s in
    /// total.
    /// </summary>
    IEnumerator SwitchRoomFade()
    {
        // Pause first so nothing in the current room moves or reacts while the screen goes black.
        pauze.pauzeOn();
        audioSource.PlayOneShot(openDoor02, 1f);
        interactionIsActive = true;                                                                             // De interactie is actief
        fadeControl.SetBool("Fade", true);                                                                      // Van de Animator "fadeControl" krijgt de boolean "Fade" de waarde true
        // Wait the full second so the fade to black has finished before the scene changes and the
        // swap is never seen.
        yield return new WaitForSeconds(1f);
        // This has to run before LoadScene, because "SceneContent" is looked up by name in the
        // room being left. If that object is missing, Find returns null and the call throws.
        GameObject.Find("SceneContent").GetComponent<SceneContent>().OnSceneUnload();
        // LoadScene by name needs "SwitchRoom" to be in the build settings.
        SceneManager.LoadScene("SwitchRoom");
        // Gives the new scene time to come up behind the black screen before the fade back in
        // starts.
        yield return new WaitForSeconds(0.2f);
        fadeControl.SetBool("Fade", false);                                                                     // Van de Animator "fadeControl" krijgt de boolean "Fade" de waarde false
        // Interaction and the backpack come back 0.2 s after this call, through
        // ActivateInteractionAgain.
        StartCoroutine(ActivateInteractionAgain());                                                             // De IEnumerator "ActivateInteractionAgain" wordt opnieuw gestart
        anim.SetBool("isInteracting", false);
        player.GetComponent<AlisaMovement>().cantMove = false;
        // Keeps the backpack shut during the last part of the fade. ActivateInteractionAgain,
        // started just above, sets it back to true 0.2 s later.
        playerUI.GetComponent<EquipmentMenu>().canOpenMenu = false;
        audioSource.PlayOneShot(closeDoor02, 1f);
        yield return new WaitForSeconds(0.2f);
        // Unpausing comes last, after the door sound has started, so the player gets control only
        // once the new room is shown.
        pauze.pauzeOff();
        // The achievement manager is optional and may not exist, so stats are only stored when an
        // instance is present.
        if (AchievementManager.instance != null)
        {
            AchievementManager.instance.StoreSteamStats();
        }
    }

    /// <summary>
    /// Same sequence as SwitchRoomFade, with the "AltarRoom" scene as the target.
    /// </summary>
    IEnumerator AltarRoomFade()
    {
        pauze.pauzeOn();
        audioSource.PlayOneShot(openDoor02, 1f);
        interactionIsActive = true;                                                                             // De interactie is actief
        fadeControl.SetBool("Fade", true);                                                                      // Van de Animator "fadeControl" krijgt de boolean "Fade" de waarde true
        // Scene content must be released under full black. See SwitchRoomFade for why this order
        // matters.
        yield return new WaitForSeconds(1f);
        GameObject.Find("SceneContent").GetComponent<SceneContent>().OnSceneUnload();
        SceneManager.LoadScene("AltarRoom");
        yield return new WaitForSeconds(0.2f);
        fadeControl.SetBool("Fade", false);                                                                     // Van de Animator "fadeControl" krijgt de boolean "Fade" de waarde false
        StartCoroutine(ActivateInteractionAgain());                                                             // De IEnumerator "ActivateInteractionAgain" wordt opnieuw gestart
        anim.SetBool("isInteracting", false);
        player.GetComponent<AlisaMovement>().cantMove = false;
        // Cleared here and restored by ActivateInteractionAgain after 0.2 s.
        playerUI.GetComponent<EquipmentMenu>().canOpenMenu = false;
        audioSource.PlayOneShot(closeDoor02, 1f);
        yield return new WaitForSeconds(0.2f);
        pauze.pauzeOff();
        if (AchievementManager.instance != null)
        {
            AchievementManager.instance.StoreSteamStats();
        }
    }

    /// <summary>
    /// Same sequence as the other room fades, but using the iron gate sounds. Music is stopped
    /// before the fade and the room song starts only after unpausing.
    /// </summary>
    IEnumerator DevilRoomFade()
    {
        pauze.pauzeOn();
        audioSource.PlayOneShot(openIronGate, 1f);
        // The current music is silenced at the very start so it does not carry over into the new
        // room.
        musicPlayer.StopMusic();
        interactionIsActive = true;                                                                             // De interactie is actief
        fadeControl.SetBool("Fade", true);                                                                      // Van de Animator "fadeControl" krijgt de boolean "Fade" de waarde true
        yield return new WaitForSeconds(1f);
        GameObject.Find("SceneContent").GetComponent<SceneContent>().OnSceneUnload();
        SceneManager.LoadScene("DevilRoom");
        yield return new WaitForSeconds(0.2f);
        fadeControl.SetBool("Fade", false);                                                                     // Van de Animator "fadeControl" krijgt de boolean "Fade" de waarde false
        StartCoroutine(ActivateInteractionAgain());                                                             // De IEnumerator "ActivateInteractionAgain" wordt opnieuw gestart
        anim.SetBool("isInteracting", false);
        player.GetComponent<AlisaMovement>().cantMove = false;
        playerUI.GetComponent<EquipmentMenu>().canOpenMenu = false;
        audioSource.PlayOneShot(closeIronGate, 1f);
        yield return new WaitForSeconds(0.2f);
        pauze.pauzeOff();
        // Extra 0.2 s after unpausing, so the room song starts about 0.4 s after the gate closes
        // and not on top of it.
        yield return new WaitForSeconds(0.2f);
        musicPlayer.PlayDevilRoomSong();
        if (AchievementManager.instance != null)
        {
            AchievementManager.instance.StoreSteamStats();
        }
    }

    /// <summary>
    /// Room fade into "WaterTreasureRoom", using the in-water door sounds.
    /// </summary>
    IEnumerator DeepTreasureFade()
    {
        pauze.pauzeOn();
        audioSource.PlayOneShot(openWaterDoor_InWater, 1f);
        interactionIsActive = true;                                                                             // De interactie is actief
        fadeControl.SetBool("Fade", true);                                                                      // Van de Animator "fadeControl" krijgt de boolean "Fade" de waarde true
        yield return new WaitForSeconds(1f);
        GameObject.Find("SceneContent").GetComponent<SceneContent>().OnSceneUnload();
        SceneManager.LoadScene("WaterTreasureRoom");
        yield return new WaitForSeconds(0.2f);
        fadeControl.SetBool("Fade", false);                                                                     // Van de Animator "fadeControl" krijgt de boolean "Fade" de waarde false
        StartCoroutine(ActivateInteractionAgain());                                                             // De IEnumerator "ActivateInteractionAgain" wordt opnieuw gestart
        anim.SetBool("isInteracting", false);
        player.GetComponent<AlisaMovement>().cantMove = false;
        playerUI.GetComponent<EquipmentMenu>().canOpenMenu = false;
        audioSource.PlayOneShot(closeWaterDoor_InWater, 1f);
        yield return new WaitForSeconds(0.2f);
        pauze.pauzeOff();
        if (AchievementManager.instance != null)
        {
            AchievementManager.instance.StoreSteamStats();
        }
    }

    /// <summary>
    /// Room fade into "GardenTreasure", using the dry door sounds.
    /// </summary>
    IEnumerator GardenTreasureFade()
    {
        pauze.pauzeOn();
        audioSource.PlayOneShot(openWaterDoor_NoWater, 1f);
        interactionIsActive = true;                                                                             // De interactie is actief
        fadeControl.SetBool("Fade", true);                                                                      // Van de Animator "fadeControl" krijgt de boolean "Fade" de waarde true
        yield return new WaitForSeconds(1f);
        GameObject.Find("SceneContent").GetComponent<SceneContent>().OnSceneUnload();
        SceneManager.LoadScene("GardenTreasure");
        yield return new WaitForSeconds(0.2f);
        fadeControl.SetBool("Fade", false);                                                                     // Van de Animator "fadeControl" krijgt de boolean "Fade" de waarde false
        StartCoroutine(ActivateInteractionAgain());                                                             // De IEnumerator "ActivateInteractionAgain" wordt opnieuw gestart
        anim.SetBool("isInteracting", false);
        player.GetComponent<AlisaMovement>().cantMove = false;
        playerUI.GetComponent<EquipmentMenu>().canOpenMenu = false;
        audioSource.PlayOneShot(closeWaterDoor_NoWater, 1f);
        yield return new WaitForSeconds(0.2f);
        pauze.pauzeOff();
        if (AchievementManager.instance != null)
        {
            AchievementManager.instance.StoreSteamStats();
        }
    }

    /// <summary>
    /// Opens the weapon closet. The player and the weapons are locked first, the interact animation
    /// gets 0.7 s, and the closet is shown under a 0.4 s fade. The buttons only become usable after
    /// that.
    /// </summary>
    public IEnumerator OpeningCharlotte()                                                                       // Maak de IEnumerator "OpeningCharlotte"
    {
        pauze.pauzeOn();
        interactionIsActive = true;                                                                             // De interactie is nu actief
        anim.SetBool("isInteracting", true);                                                                    // Alisa interactie animatie begint
        // Movement and weapon handling stay off until ClosingCharlotte turns them back on.
        player.GetComponent<AlisaMovement>().disabled = true;                                                   // Van het script "AlisaMovement" van het GameObject "player" krijgt de boolean "disabled" de waarde true
        weaponControl.disabled = true;
        yield return new WaitForSeconds(0.7f);                                                                  // Pauzeer lang genoeg zodat de animatie afspeelt
        fadeControl.SetBool("Fade", true);                                                                      // Van de Animator "fadeControl" krijgt de boolean "Fade" de waarde true
        yield return new WaitForSeconds(0.4f);                                                                  // Pauzeer een tijdje
        // The closet is switched on while the screen is black, so its sudden appearance is hidden.
        weaponMenu.SetActive(true);                                                                             // Het GameObject "Shelves" wordt actief
        fadeControl.SetBool("Fade", false);
        MenuCameraOn();
        // The list must be rebuilt before navigation is set. The 0.25 s wait between the two calls
        // lets the rebuilt buttons exist before they are linked.
        playerUI.GetComponent<ClosetButtonsSorting>().RefreshList();
        yield return new WaitForSeconds(0.25f);
        playerUI.GetComponent<ClosetButtonsSorting>().SetNavigation();
        equipmentIconHolder.SetActive(true);                                                                    // Het GameObject "EquipmentIconHolder" wordt actief
        closetSlot01Buttons.SetActive(true);                                                                    // Het GameObject "closetSlot01Buttons" wordt actief
        closetSlot02Buttons.SetActive(true);                                                                    // Het GameObject "closetSlot02Buttons" wordt actief
        // First selection is made only after both slot button groups are active, so a visible
        // button receives focus.
        playerUI.GetComponent<EquipmentMenuButtons>().FirstSelection();
        // Unlocks the menu buttons only at the very end. Input during the opening sequence is
        // therefore ignored.
        equipmentMenuScript.buttonLock = false;
        // Looks up "Cutscene03_2Manager" by name. The call throws if no object with that name is
        // in the scene.
        GameObject.Find("Cutscene03_2Manager").GetComponent<Cutscene03_2>().cutsceneActive = false;
    }

    /// <summary>
    /// Reverse of OpeningCharlotte. The buttons are hidden first so they cannot be used during the
    /// fade. The closet closes under black, and player control returns only after about 1.4 s.
    /// </summary>
    public IEnumerator ClosingCharlotte()                                                                       // Maak de IEnumerator "ClosingCharlotte"
    {
        equipmentIconHolder.SetActive(false);                                                                   // Het GameObject "EquipmentIconHolder" wordt inactief
        closetSlot01Buttons.SetActive(false);                                                                   // Het GameObject "closetSlot01Buttons" wordt inactief
        closetSlot02Buttons.SetActive(false);                                                                   // Het GameObject "closetSlot02Buttons" wordt inactief
        // Buttons and icons are already hidden at this point, so nothing is clickable while the
        // screen goes dark.
        fadeControl.SetBool("Fade", true);
        yield return new WaitForSeconds(0.4f);
        MenuCameraOff();
        weaponMenu.SetActive(false);
        fadeControl.SetBool("Fade", false);
        yield return new WaitForSeconds(0.6f);
        // Closes the closet model found by the "Charlotte" tag. This throws if no tagged object
        // exists.
        GameObject.FindGameObjectWithTag("Charlotte").transform.GetComponent<Animator>().SetBool("CharlotteIsOpen", false);
        anim.SetBool("isInteracting", false);
        // Weapons are holstered before weapon control is re-enabled, so the player returns with
        // weapons put away.
        weaponControl.Holsters();
        yield return new WaitForSeconds(0.4f);
        interactionIsActive = false;                                                                            // De interactie stopt nu
        player.GetComponent<AlisaMovement>().disabled = false;                                                  // Van het script "AlisaMovement" van het GameObject "player" krijgt de boolean "disabled" weer de waarde false
        weaponControl.disabled = false;
        playerUI.GetComponent<EquipmentMenu>().canOpenMenu = true;                                              // Van het script "EquipmentMenu" van het GameObject "playerUI" krijgt de boolean "canOpenMenu" weer de waarde true
        playerUI.GetComponent<EquipmentMenu>().charlotteIsActive = false;
        playerUI.GetComponent<ClosetButtonsSorting>().ResetButtonList();
        // Unpauses only after all flags are restored, so the game never runs with the player still
        // locked.
        pauze.pauzeOff();
        equipmentMenuScript.buttonLock = false;
    }

    /// <summary>
    /// Shared tail of the room fades. It re-enables interaction and the backpack 0.2 s after it is
    /// started, so the room fades can keep canOpenMenu false until the new room is visible.
    /// </summary>
    public IEnumerator ActivateInteractionAgain()                                                               // Maak een Enumerator met de naam "ActivateInteractionAgain"
    {
        yield return new WaitForSeconds(0.2f);                                                                  // Pauzeer een tijdje
        interactionIsActive = false;                                                                            // De interactie is weer inactief
        playerUI.GetComponent<EquipmentMenu>().canOpenMenu = true;
    }

    /// <summary>
    /// Delayed release used after short interactions: after 0.3 s, movement, interaction and the
    /// backpack all return together.
    /// </summary>
    public IEnumerator ActivateMovementAgain()                                                                  // Maak een Enumerator met de naam "ActivateMovementAgain"
    {
        yield return new WaitForSeconds(0.3f);                                                                  // Pauzeer een tijdje
        player.GetComponent<AlisaMovement>().disabled = false;                                                  // Van het script "AlisaMovement" van het GameObject "player" krijgt de boolean "disabled" de waarde false
        interactionIsActive = false;                                                                            // De interactie is weer inactief
        playerUI.GetComponent<EquipmentMenu>().canOpenMenu = true;
    }

    /// <summary>
    /// Opens the backpack. The game is paused and the character is stopped in place, and the menu
    /// appears under a 0.4 s fade. The buttons unlock about 0.65 s after the start.
    /// </summary>
    public IEnumerator OpeningMenu()                                                                            // Maak de IEnumerator "OpeningMenu"
    {
        pauze.pauzeOn();
        audioSource.PlayOneShot(openMenuSound, 1f);
        player.GetComponentInChildren<TextBoxManager>().stopTip01 = true;
        playerUI.GetComponent<EquipmentMenu>().canOpenMenu = false;                                             // Van het script "EquipmentMenus" van het GameObject "playerUI" krijgt de boolean "canOpenMenu" de waarde false zodat we het pauze menu niet eerst van de shelf kunnen openen en dan vanaf de rugzak
        // Zeroing sprint and both input axes stops the run or walk animation. Without this, the
        // character would stay frozen mid-stride while the menu is open.
        anim.SetBool("sprinting", false);
        anim.SetFloat("inputV", 0f);
        anim.SetFloat("inputH", 0f);
        interactionIsActive = true;                                                                             // De interactie is nu actief
        player.GetComponent<AlisaMovement>().disabled = true;                                                   // Van het script "AlisaMovement" van het GameObject "player" krijgt de boolean "disabled" de waarde true
        fadeControl.SetBool("Fade", true);                                                                      // Van de Animator "fadeControl" krijgt de boolean "Fade" de waarde true
        yield return new WaitForSeconds(0.4f);                                                                  // Pauzeer een tijdje
        equipmentMenu.SetActive(true);                                                                          // Het GameObject "PauzeMenu" wordt actief
        MenuCameraOn();
        fadeControl.SetBool("Fade", false);
        // Short wait after the fade so the inventory is set up only once the menu is visible.
        yield return new WaitForSeconds(0.25f);
        equipmentIconHolder.SetActive(true);                                                                    // Het GameObject "EquipmentIconHolder" wordt actief
        // The icon holder must be active before the inventory is told it was opened.
        equipmentMenu.GetComponent<InventoryTabButtons>().OpenedTheInventoryMenu();
        equipmentMenuScript.buttonLock = false;
    }

    /// <summary>
    /// Closes the backpack. The icons are hidden, the menu is turned off under a 0.4 s fade, and
    /// control and unpausing follow 0.5 s later.
    /// </summary>
    public IEnumerator ClosingMenu()                                                                            // Maak de IEnumerator "ClosingMenu"
    {
        audioSource.PlayOneShot(closeMenuSound, 1f);
        // Allows the tip again that OpeningMenu suppressed.
        player.GetComponentInChildren<TextBoxManager>().stopTip01 = false;
        equipmentIconHolder.SetActive(false);                                                                   // Het GameObject "EquipmentIconHolder" wordt inactief
        fadeControl.SetBool("Fade", true);
        yield return new WaitForSeconds(0.4f);
        MenuCameraOff();
        equipmentMenu.SetActive(false);
        fadeControl.SetBool("Fade", false);
        yield return new WaitForSeconds(0.5f);
        player.GetComponent<AlisaMovement>().disabled = false;                                                  // Van het script "AlisaMovement" van het GameObject "player" krijgt de boolean "disabled" weer de waarde false
        interactionIsActive = false;                                                                            // De interactie stopt nu
        playerUI.GetComponent<EquipmentMenu>().canOpenMenu = true;
        pauze.pauzeOff();
        equipmentMenuScript.buttonLock = false;
    }

    /// <summary>
    /// Leaves the backpack and then unlocks a door through UseKeys. The wait is 0.05 s + 0.4 s =
    /// 0.45 s, the same total as UsingGlassOrb. This coroutine only clears Fade; it never sets it.
    /// </summary>
    public IEnumerator UsingKey01()                                                                             // Maak een IEnumerator met de naam "UsingKey01"
    {
        interactionIsActive = true;                                                                             // De interactie is nu actief
        equipmentIconHolder.SetActive(false);
        yield return new WaitForSeconds(0.05f);
        yield return new WaitForSeconds(0.4f);
        MenuCameraOff();
        equipmentMenu.SetActive(false);
        fadeControl.SetBool("Fade", false);
        yield return new WaitForSeconds(0.5f);
        interactionIsActive = false;                                                                            // De interactie stopt nu
        playerUI.GetComponent<EquipmentMenu>().canOpenMenu = true;
        // The door action runs only after the menu is gone and the fade has finished. The player
        // therefore sees the door result in the room itself.
        player.GetComponent<UseKeys>().UnlockStockroom01Door();                                                 // Het script "UseKeys" van het GameObject "player" de actie UnlockStockroom01Door uitvoeren
        equipmentMenuScript.buttonLock = false;
    }

    /// <summary>
    /// Pattern for key use: hide the icons, fade to black for 0.4 s, turn the menu off, fade back
    /// in and wait 0.5 s. Then the matching UseKeys door action runs. UsingKey03 to UsingKey08
    /// follow the same steps, each with its own door.
    /// </summary>
    public IEnumerator UsingKey02()                                                                             // Maak een IEnumerator met de naam "UsingKey02"
    {
        interactionIsActive = true;                                                                             // De interactie is nu actief
        equipmentIconHolder.SetActive(false);
        // Unlike UsingKey01, this coroutine starts the fade to black itself.
        fadeControl.SetBool("Fade", true);
        yield return new WaitForSeconds(0.4f);
        MenuCameraOff();
        equipmentMenu.SetActive(false);
        fadeControl.SetBool("Fade", false);
        yield return new WaitForSeconds(0.5f);
        interactionIsActive = false;                                                                            // De interactie stopt nu
        playerUI.GetComponent<EquipmentMenu>().canOpenMenu = true;
        // Runs 0.9 s after the coroutine starts, once interaction and the backpack are enabled
        // again.
        player.GetComponent<UseKeys>().UnlockMasterBedroom01Door();                                             // Het script "UseKeys" van het GameObject "player" de actie UnlockMasterBedroom01Door uitvoeren
        equipmentMenuScript.buttonLock = false;
    }

    public IEnumerator UsingKey03()                                                                             // Maak een IEnumerator met de naam "UsingKey03"
    {
        interactionIsActive = true;                                                                             // De interactie is nu actief
        equipmentIconHolder.SetActive(false);
        fadeControl.SetBool("Fade", true);
        yield return new WaitForSeconds(0.4f);
        MenuCameraOff();
        equipmentMenu.SetActive(false);
        fadeControl.SetBool("Fade", false);
        yield return new WaitForSeconds(0.5f);
        interactionIsActive = false;                                                                            // De interactie stopt nu
        playerUI.GetComponent<EquipmentMenu>().canOpenMenu = true;
        player.GetComponent<UseKeys>().UnlockCageKeyDoor();                                                     // Het script "UseKeys" van het GameObject "player" de actie UnlockCageKeyDoor uitvoeren
        equipmentMenuScript.buttonLock = false;
    }

    public IEnumerator UsingKey04()                                                                             // Maak een IEnumerator met de naam "UsingKey04"
    {
        interactionIsActive = true;                                                                             // De interactie is nu actief
        equipmentIconHolder.SetActive(false);
        fadeControl.SetBool("Fade", true);
        yield return new WaitForSeconds(0.4f);
        MenuCameraOff();
        equipmentMenu.SetActive(false);
        fadeControl.SetBool("Fade", false);
        yield return new WaitForSeconds(0.5f);
        interactionIsActive = false;                                                                            // De interactie stopt nu
        playerUI.GetComponent<EquipmentMenu>().canOpenMenu = true;
        player.GetComponent<UseKeys>().UnlockEyeKeyDoor();                                                      // Het script "UseKeys" van het GameObject "player" de actie UnlockEyeKeyDoor uitvoeren
        equipmentMenuScript.buttonLock = false;
    }

    public IEnumerator UsingKey05()                                                                             // Maak een IEnumerator met de naam "UsingKey05"
    {
        interactionIsActive = true;                                                                             // De interactie is nu actief
        equipmentIconHolder.SetActive(false);
        fadeControl.SetBool("Fade", true);
        yield return new WaitForSeconds(0.4f);
        MenuCameraOff();
        equipmentMenu.SetActive(false);
        fadeControl.SetBool("Fade", false);
        yield return new WaitForSeconds(0.5f);
        interactionIsActive = false;                                                                            // De interactie stopt nu
        playerUI.GetComponent<EquipmentMenu>().canOpenMenu = true;
        player.GetComponent<UseKeys>().UnlockFishKeyDoor();                                                     // Het script "UseKeys" van het GameObject "player" de actie UnlockFishKeyDoor uitvoeren
        equipmentMenuScript.buttonLock = false;
    }

    public IEnumerator UsingKey06()                                                                             // Maak een IEnumerator met de naam "UsingKey06"
    {
        interactionIsActive = true;                                                                             // De interactie is nu actief
        equipmentIconHolder.SetActive(false);
        fadeControl.SetBool("Fade", true);
        yield return new WaitForSeconds(0.4f);
        MenuCameraOff();
        equipmentMenu.SetActive(false);
        fadeControl.SetBool("Fade", false);
        yield return new WaitForSeconds(0.5f);
        interactionIsActive = false;                                                                            // De interactie stopt nu
        playerUI.GetComponent<EquipmentMenu>().canOpenMenu = true;
        player.GetComponent<UseKeys>().UnlockTreeKeyDoor();                                                     // Het script "UseKeys" van het GameObject "player" de actie UnlockTreeKeyDoor uitvoeren
        equipmentMenuScript.buttonLock = false;
    }

    public IEnumerator UsingKey07()                                                                             // Maak een IEnumerator met de naam "UsingKey07"
    {
        interactionIsActive = true;                                                                             // De interactie is nu actief
        equipmentIconHolder.SetActive(false);
        fadeControl.SetBool("Fade", true);
        yield return new WaitForSeconds(0.4f);
        MenuCameraOff();
        equipmentMenu.SetActive(false);
        fadeControl.SetBool("Fade", false);
        yield return new WaitForSeconds(0.5f);
        interactionIsActive = false;                                                                            // De interactie stopt nu
        playerUI.GetComponent<EquipmentMenu>().canOpenMenu = true;
        player.GetComponent<UseKeys>().UnlockAppleKeyDoor();                                                    // Het script "UseKeys" van het GameObject "player" de actie UnlockAppleKeyDoor uitvoeren
        equipmentMenuScript.buttonLock = false;
    }

    public IEnumerator UsingKey08()                                                                             // Maak een IEnumerator met de naam "UsingKey08"
    {
        interactionIsActive = true;                                                                             // De interactie is nu actief
        equipmentIconHolder.SetActive(false);
        fadeControl.SetBool("Fade", true);
        yield return new WaitForSeconds(0.4f);
        MenuCameraOff();
        equipmentMenu.SetActive(false);
        fadeControl.SetBool("Fade", false);
        yield return new WaitForSeconds(0.5f);
        interactionIsActive = false;                                                                            // De interactie stopt nu
        playerUI.GetComponent<EquipmentMenu>().canOpenMenu = true;
        player.GetComponent<UseKeys>().UnlockRightHandKeyDoor();                                                // Het script "UseKeys" van het GameObject "player" de actie UnlockRightHandKeyDoor uitvoeren
        equipmentMenuScript.buttonLock = false;
    }

    /// <summary>
    /// Pattern for item use: the menu closes under the 0.45 s wait, and the UseKeys action runs
    /// only after the 0.5 s fade-in. The item methods below differ only in which UseKeys action
    /// they call.
    /// </summary>
    public IEnumerator UsingMenuItem()                                                                          // Maak een IEnumerator met de naam "UsingMenuItem"
    {
        interactionIsActive = true;                                                                             // De interactie is nu actief
        equipmentIconHolder.SetActive(false);
        yield return new WaitForSeconds(0.05f);
        yield return new WaitForSeconds(0.4f);
        MenuCameraOff();
        equipmentMenu.SetActive(false);
        // Only clears Fade; the fade to black is not started in this coroutine.
        fadeControl.SetBool("Fade", false);
        yield return new WaitForSeconds(0.5f);
        interactionIsActive = false;                                                                            // De interactie stopt nu
        playerUI.GetComponent<EquipmentMenu>().canOpenMenu = true;
        // Called after canOpenMenu is true again, so the action itself may open or lock the menu
        // without being overridden here.
        player.GetComponent<UseKeys>().UseMenuItem();                                                           // Het script "UseKeys" van het GameObject "player" de actie UseMenuItem uitvoeren
        equipmentMenuScript.buttonLock = false;
    }

    public IEnumerator UsingPulseMeter()                                                                        // Maak een IEnumerator met de naam "UsingPulseMeter"
    {
        interactionIsActive = true;                                                                             // De interactie is nu actief
        equipmentIconHolder.SetActive(false);
        yield return new WaitForSeconds(0.05f);
        yield return new WaitForSeconds(0.4f);
        MenuCameraOff();
        equipmentMenu.SetActive(false);
        fadeControl.SetBool("Fade", false);
        yield return new WaitForSeconds(0.5f);
        interactionIsActive = false;                                                                            // De interactie stopt nu
        playerUI.GetComponent<EquipmentMenu>().canOpenMenu = true;
        player.GetComponent<UseKeys>().UsePulseMeter();                                                         // Het script "UseKeys" van het GameObject "player" de actie UsePulseMeter uitvoeren
        equipmentMenuScript.buttonLock = false;
    }

    public IEnumerator UsingClockPointers()                                                                     // Maak een IEnumerator met de naam "UsingClockPointers"
    {
        interactionIsActive = true;                                                                             // De interactie is nu actief
        equipmentIconHolder.SetActive(false);
        yield return new WaitForSeconds(0.05f);
        yield return new WaitForSeconds(0.4f);
        MenuCameraOff();
        equipmentMenu.SetActive(false);
        fadeControl.SetBool("Fade", false);
        yield return new WaitForSeconds(0.5f);
        interactionIsActive = false;                                                                            // De interactie stopt nu
        playerUI.GetComponent<EquipmentMenu>().canOpenMenu = true;
        player.GetComponent<UseKeys>().UseClockPointers();                                                      // Het script "UseKeys" van het GameObject "player" de actie UseClockPointers uitvoeren
        equipmentMenuScript.buttonLock = false;
    }

    public IEnumerator UsingRedHat()                                                                            // Maak een IEnumerator met de naam "UsingRedHat"
    {
        interactionIsActive = true;                                                                             // De interactie is nu actief
        equipmentIconHolder.SetActive(false);
        yield return new WaitForSeconds(0.05f);
        yield return new WaitForSeconds(0.4f);
        MenuCameraOff();
        equipmentMenu.SetActive(false);
        fadeControl.SetBool("Fade", false);
        yield return new WaitForSeconds(0.5f);
        interactionIsActive = false;                                                                            // De interactie stopt nu
        playerUI.GetComponent<EquipmentMenu>().canOpenMenu = true;
        player.GetComponent<UseKeys>().UseRedHat();                                                             // Het script "UseKeys" van het GameObject "player" de actie UseRedHat uitvoeren
        equipmentMenuScript.buttonLock = false;
    }

    public IEnumerator UsingYellowHat()                                                                         // Maak een IEnumerator met de naam "UsingYellowHat"
    {
        interactionIsActive = true;                                                                             // De interactie is nu actief
        equipmentIconHolder.SetActive(false);
        yield return new WaitForSeconds(0.05f);
        yield return new WaitForSeconds(0.4f);
        MenuCameraOff();
        equipmentMenu.SetActive(false);
        fadeControl.SetBool("Fade", false);
        yield return new WaitForSeconds(0.5f);
        interactionIsActive = false;                                                                            // De interactie stopt nu
        playerUI.GetComponent<EquipmentMenu>().canOpenMenu = true;
        player.GetComponent<UseKeys>().UseYellowHat();                                                          // Het script "UseKeys" van het GameObject "player" de actie UseYellowHat uitvoeren
        equipmentMenuScript.buttonLock = false;
    }

    public IEnumerator UsingGreenHat()                                                                          // Maak een IEnumerator met de naam "UsingGreenHat"
    {
        interactionIsActive = true;                                                                             // De interactie is nu actief
        equipmentIconHolder.SetActive(false);
        yield return new WaitForSeconds(0.05f);
        yield return new WaitForSeconds(0.4f);
        MenuCameraOff();
        equipmentMenu.SetActive(false);
        fadeControl.SetBool("Fade", false);
        yield return new WaitForSeconds(0.5f);
        interactionIsActive = false;                                                                            // De interactie stopt nu
        playerUI.GetComponent<EquipmentMenu>().canOpenMenu = true;
        player.GetComponent<UseKeys>().UseGreenHat();                                                           // Het script "UseKeys" van het GameObject "player" de actie UseGreenHat uitvoeren
        equipmentMenuScript.buttonLock = false;
    }

    public IEnumerator UsingTHandle()                                                                           // Maak een IEnumerator met de naam "UsingTHandle"
    {
        interactionIsActive = true;                                                                             // De interactie is nu actief
        equipmentIconHolder.SetActive(false);
        yield return new WaitForSeconds(0.05f);
        yield return new WaitForSeconds(0.4f);
        MenuCameraOff();
        equipmentMenu.SetActive(false);
        fadeControl.SetBool("Fade", false);
        yield return new WaitForSeconds(0.5f);
        interactionIsActive = false;                                                                            // De interactie stopt nu
        playerUI.GetComponent<EquipmentMenu>().canOpenMenu = true;
        player.GetComponent<UseKeys>().UseTHandle();                                                            // Het script "UseKeys" van het GameObject "player" de actie UseTHandle uitvoeren
        equipmentMenuScript.buttonLock = false;
    }

    /// <summary>
    /// Closes the backpack and shows a dialogue line instead of calling UseKeys.
    /// </summary>
    public IEnumerator UsingPrologueItem()                                                                      // Maak een IEnumerator met de naam "UsingPrologueItem"
    {
        interactionIsActive = true;                                                                             // De interactie is nu actief
        equipmentIconHolder.SetActive(false);
        yield return new WaitForSeconds(0.05f);
        yield return new WaitForSeconds(0.4f);
        MenuCameraOff();
        equipmentMenu.SetActive(false);
        fadeControl.SetBool("Fade", false);
        // Start and end are equal, so exactly one line is shown.
        activateText.startLine = 226;
        activateText.endLine = 226;
        yield return new WaitForSeconds(0.5f);
        interactionIsActive = false;                                                                            // De interactie stopt nu
        playerUI.GetComponent<EquipmentMenu>().canOpenMenu = true;
        // The line range was set before the 0.5 s wait, so the text is ready when it is activated
        // after the fade.
        activateText.ActivateText();                                                                              // Activeer de tekst
        equipmentMenuScript.buttonLock = false;
    }

    /// <summary>
    /// Like UsingPrologueItem, but shows a two-line range, from 228 to 229.
    /// </summary>
    public IEnumerator UsingPrologueItem02()                                                                      // Maak een IEnumerator met de naam "UsingPrologueItem02"
    {
        interactionIsActive = true;                                                                             // De interactie is nu actief
        equipmentIconHolder.SetActive(false);
        yield return new WaitForSeconds(0.05f);
        yield return new WaitForSeconds(0.4f);
        MenuCameraOff();
        equipmentMenu.SetActive(false);
        fadeControl.SetBool("Fade", false);
        activateText.startLine = 228;
        activateText.endLine = 229;
        yield return new WaitForSeconds(0.5f);
        interactionIsActive = false;                                                                            // De interactie stopt nu
        playerUI.GetComponent<EquipmentMenu>().canOpenMenu = true;
        activateText.ActivateText();                                                                              // Activeer de tekst
        equipmentMenuScript.buttonLock = false;
    }

    /// <summary>
    /// Medkit use. The player stays paused and locked for the whole heal, about 0.95 s of menu
    /// closing plus 2.8 s of healing, and only then gets control back.
    /// </summary>
    public IEnumerator UsingMedkitItem()                                                                        // Maak een IEnumerator met de naam "UsingMedkitItem"
    {
        interactionIsActive = true;                                                                             // De interactie is nu actief
        equipmentIconHolder.SetActive(false);
        yield return new WaitForSeconds(0.05f);
        yield return new WaitForSeconds(0.4f);
        MenuCameraOff();
        equipmentMenu.SetActive(false);
        fadeControl.SetBool("Fade", false);
        yield return new WaitForSeconds(0.5f);
        // Healing starts only after the menu has faded out, so the effect is visible.
        Healing();
        // Counts each medkit use toward progress. This relies on ProgressManager.instance
        // existing.
        ProgressManager.instance.data.medkitsUsed += 1;
        // Holds the lock for 2.8 s while healing plays. Movement, weapons and unpausing are all
        // restored after this.
        yield return new WaitForSeconds(2.8f);
        equipmentMenuScript.buttonLock = false;
        player.GetComponent<AlisaMovement>().disabled = false;                                                  // Van het script "AlisaMovement" van het GameObject "player" krijgt de boolean "disabled" weer de waarde false
        weaponControl.disabled = false;
        interactionIsActive = false;                                                                            // De interactie stopt nu
        playerUI.GetComponent<EquipmentMenu>().canOpenMenu = true;
        pauze.pauzeOff();
        // Particles are stopped last, after control has returned.
        healingParticles.Stop();
    }

    public IEnumerator UsingPoseidonDisc()                                                                      // Maak een IEnumerator met de naam "UsingPoseidonDisc"
    {
        interactionIsActive = true;                                                                             // De interactie is nu actief
        equipmentIconHolder.SetActive(false);
        yield return new WaitForSeconds(0.05f);
        yield return new WaitForSeconds(0.4f);
        MenuCameraOff();
        equipmentMenu.SetActive(false);
        fadeControl.SetBool("Fade", false);
        yield return new WaitForSeconds(0.5f);
        interactionIsActive = false;                                                                            // De interactie stopt nu
        playerUI.GetComponent<EquipmentMenu>().canOpenMenu = true;
        player.GetComponent<UseKeys>().UsePoseidonDisc();                                                       // Het script "UseKeys" van het GameObject "player" de actie UsePoseidonDisc uitvoeren
        equipmentMenuScript.buttonLock = false;
    }

    public IEnumerator UsingWarriorDisc()                                                                       // Maak een IEnumerator met de naam "UsingWarriorDisc"
    {
        interactionIsActive = true;                                                                             // De interactie is nu actief
        equipmentIconHolder.SetActive(false);
        yield return new WaitForSeconds(0.05f);
        yield return new WaitForSeconds(0.4f);
        MenuCameraOff();
        equipmentMenu.SetActive(false);
        fadeControl.SetBool("Fade", false);
        yield return new WaitForSeconds(0.5f);
        interactionIsActive = false;                                                                            // De interactie stopt nu
        playerUI.GetComponent<EquipmentMenu>().canOpenMenu = true;
        player.GetComponent<UseKeys>().UseWarriorDisc();                                                        // Het script "UseKeys" van het GameObject "player" de actie UseWarriorDisc uitvoeren
        equipmentMenuScript.buttonLock = false;
    }

    public IEnumerator UsingDollLeg()                                                                           // Maak een IEnumerator met de naam "UsingDollLeg"
    {
        interactionIsActive = true;                                                                             // De interactie is nu actief
        equipmentIconHolder.SetActive(false);
        yield return new WaitForSeconds(0.05f);
        yield return new WaitForSeconds(0.4f);
        MenuCameraOff();
        equipmentMenu.SetActive(false);
        fadeControl.SetBool("Fade", false);
        yield return new WaitForSeconds(0.5f);
        interactionIsActive = false;                                                                            // De interactie stopt nu
        playerUI.GetComponent<EquipmentMenu>().canOpenMenu = true;
        player.GetComponent<UseKeys>().UseDollLeg();                                                      // Het script "UseKeys" van het GameObject "player" de actie UseDollLeg uitvoeren
        equipmentMenuScript.buttonLock = false;
    }

    public IEnumerator UsingWoodenBook()                                                                        // Maak een IEnumerator met de naam "UsingWoodenBook"
    {
        interactionIsActive = true;                                                                             // De interactie is nu actief
        equipmentIconHolder.SetActive(false);
        yield return new WaitForSeconds(0.05f);
        yield return new WaitForSeconds(0.4f);
        MenuCameraOff();
        equipmentMenu.SetActive(false);
        fadeControl.SetBool("Fade", false);
        yield return new WaitForSeconds(0.5f);
        interactionIsActive = false;                                                                            // De interactie stopt nu
        playerUI.GetComponent<EquipmentMenu>().canOpenMenu = true;
        player.GetComponent<UseKeys>().UseWoodenBook();                                                         // Het script "UseKeys" van het GameObject "player" de actie UseWoodenBook uitvoeren
        equipmentMenuScript.buttonLock = false;
    }

    public IEnumerator UsingRope()                                                                              // Maak een IEnumerator met de naam "UsingRope"
    {
        interactionIsActive = true;                                                                             // De interactie is nu actief
        equipmentIconHolder.SetActive(false);
        yield return new WaitForSeconds(0.05f);
        yield return new WaitForSeconds(0.4f);
        MenuCameraOff();
        equipmentMenu.SetActive(false);
        fadeControl.SetBool("Fade", false);
        yield return new WaitForSeconds(0.5f);
        interactionIsActive = false;                                                                            // De interactie stopt nu
        playerUI.GetComponent<EquipmentMenu>().canOpenMenu = true;
        player.GetComponent<UseKeys>().UseRope();                                                               // Het script "UseKeys" van het GameObject "player" de actie UseRope uitvoeren
        equipmentMenuScript.buttonLock = false;
    }

    public IEnumerator UsingChemical_A()                                                                        // Maak een IEnumerator met de naam "UsingChemical_A"
    {
        interactionIsActive = true;                                                                             // De interactie is nu actief
        equipmentIconHolder.SetActive(false);
        yield return new WaitForSeconds(0.05f);
        yield return new WaitForSeconds(0.4f);
        MenuCameraOff();
        equipmentMenu.SetActive(false);
        fadeControl.SetBool("Fade", false);
        yield return new WaitForSeconds(0.5f);
        interactionIsActive = false;                                                                            // De interactie stopt nu
        playerUI.GetComponent<EquipmentMenu>().canOpenMenu = true;
        player.GetComponent<UseKeys>().UseChemical_A();                                                         // Het script "UseKeys" van het GameObject "player" de actie UseChemical_A uitvoeren
        equipmentMenuScript.buttonLock = false;
    }

    public IEnumerator UsingChemical_C()                                                                        // Maak een IEnumerator met de naam "UsingChemical_C"
    {
        interactionIsActive = true;                                                                             // De interactie is nu actief
        equipmentIconHolder.SetActive(false);
        yield return new WaitForSeconds(0.05f);
        yield return new WaitForSeconds(0.4f);
        MenuCameraOff();
        equipmentMenu.SetActive(false);
        fadeControl.SetBool("Fade", false);
        yield return new WaitForSeconds(0.5f);
        interactionIsActive = false;                                                                            // De interactie stopt nu
        playerUI.GetComponent<EquipmentMenu>().canOpenMenu = true;
        player.GetComponent<UseKeys>().UseChemical_C();                                                         // Het script "UseKeys" van het GameObject "player" de actie UseChemical_C uitvoeren
        equipmentMenuScript.buttonLock = false;
    }

    public IEnumerator UsingWindingMechanism()                                                                  // Maak een IEnumerator met de naam "UsingWindingMechanism"
    {
        interactionIsActive = true;                                                                             // De interactie is nu actief
        equipmentIconHolder.SetActive(false);
        yield return new WaitForSeconds(0.05f);
        yield return new WaitForSeconds(0.4f);
        MenuCameraOff();
        equipmentMenu.SetActive(false);
        fadeControl.SetBool("Fade", false);
        yield return new WaitForSeconds(0.5f);
        interactionIsActive = false;                                                                            // De interactie stopt nu
        playerUI.GetComponent<EquipmentMenu>().canOpenMenu = true;
        player.GetComponent<UseKeys>().UseWindingMechanism();                                                   // Het script "UseKeys" van het GameObject "player" de actie UseWindingMechanism uitvoeren
        equipmentMenuScript.buttonLock = false;
    }

    public IEnumerator UsingBomb()                                                                              // Maak een IEnumerator met de naam "UsingBomb"
    {
        interactionIsActive = true;                                                                             // De interactie is nu actief
        equipmentIconHolder.SetActive(false);
        yield return new WaitForSeconds(0.05f);
        yield return new WaitForSeconds(0.4f);
        MenuCameraOff();
        equipmentMenu.SetActive(false);
        fadeControl.SetBool("Fade", false);
        yield return new WaitForSeconds(0.5f);
        interactionIsActive = false;                                                                            // De interactie stopt nu
        playerUI.GetComponent<EquipmentMenu>().canOpenMenu = true;
        player.GetComponent<UseKeys>().UseBomb();                                                               // Het script "UseKeys" van het GameObject "player" de actie UseBomb uitvoeren
        equipmentMenuScript.buttonLock = false;
    }

    public IEnumerator UsingDevilCoin()                                                                         // Maak een IEnumerator met de naam "UsingDevilCoin"
    {
        interactionIsActive = true;                                                                             // De interactie is nu actief
        equipmentIconHolder.SetActive(false);
        yield return new WaitForSeconds(0.05f);
        yield return new WaitForSeconds(0.4f);
        MenuCameraOff();
        equipmentMenu.SetActive(false);
        fadeControl.SetBool("Fade", false);
        yield return new WaitForSeconds(0.5f);
        interactionIsActive = false;                                                                            // De interactie stopt nu
        playerUI.GetComponent<EquipmentMenu>().canOpenMenu = true;
        player.GetComponent<UseKeys>().UseDevilCoin();                                                          // Het script "UseKeys" van het GameObject "player" de actie UseDevilCoin uitvoeren
        equipmentMenuScript.buttonLock = false;
    }

    public IEnumerator UsingTeeth()                                                                             // Maak een IEnumerator met de naam "UsingTeeth"
    {
        interactionIsActive = true;                                                                             // De interactie is nu actief
        equipmentIconHolder.SetActive(false);
        yield return new WaitForSeconds(0.05f);
        yield return new WaitForSeconds(0.4f);
        MenuCameraOff();
        equipmentMenu.SetActive(false);
        fadeControl.SetBool("Fade", false);
        yield return new WaitForSeconds(0.5f);
        interactionIsActive = false;                                                                            // De interactie stopt nu
        playerUI.GetComponent<EquipmentMenu>().canOpenMenu = true;
        player.GetComponent<UseKeys>().UseTeeth();                                                              // Het script "UseKeys" van het GameObject "player" de actie UseTeeth uitvoeren
        equipmentMenuScript.buttonLock = false;
    }

    /// <summary>
    /// Uses a single 0.45 s wait, the same total as the split 0.05 s + 0.4 s waits in the other
    /// item coroutines.
    /// </summary>
    public IEnumerator UsingGlassOrb()                                                                          // Maak een IEnumerator met de naam "UsingGlassOrb"
    {
        interactionIsActive = true;                                                                             // De interactie is nu actief
        equipmentIconHolder.SetActive(false);
        yield return new WaitForSeconds(0.45f);
        MenuCameraOff();
        equipmentMenu.SetActive(false);
        fadeControl.SetBool("Fade", false);
        yield return new WaitForSeconds(0.5f);
        interactionIsActive = false;                                                                            // De interactie stopt nu
        playerUI.GetComponent<EquipmentMenu>().canOpenMenu = true;
        player.GetComponent<UseKeys>().UseGlassOrb();                                                           // Het script "UseKeys" van het GameObject "player" de actie UseGlassOrb uitvoeren
        equipmentMenuScript.buttonLock = false;
    }

    /// <summary>
    /// Fishing rod use. The fade-in is skipped in "WaterHolesRoom", and the final wait is only 0.2
    /// s instead of 0.5 s.
    /// </summary>
    public IEnumerator UsingFishingRod()                                                                        // Maak een IEnumerator met de naam "UsingFishingRod"
    {
        interactionIsActive = true;                                                                             // De interactie is nu actief
        equipmentIconHolder.SetActive(false);
        yield return new WaitForSeconds(0.45f);
        MenuCameraOff();
        equipmentMenu.SetActive(false);
        // In "WaterHolesRoom" the Fade flag is left unchanged here, so any fade state stays as it
        // was for what UseFishingRod does next.
        if (SceneManager.GetActiveScene().name != "WaterHolesRoom")
        {
            fadeControl.SetBool("Fade", false);
        }
        yield return new WaitForSeconds(0.2f);
        interactionIsActive = false;                                                                            // De interactie stopt nu
        playerUI.GetComponent<EquipmentMenu>().canOpenMenu = true;
        // Runs 0.65 s after the coroutine starts, sooner than the other items.
        player.GetComponent<UseKeys>().UseFishingRod();                                                         // Het script "UseKeys" van het GameObject "player" de actie UseFishingRod uitvoeren
        equipmentMenuScript.buttonLock = false;
    }
}
