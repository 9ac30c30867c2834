using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.SceneManagement;
using UnityEngine.UI;
using UnityEngine.EventSystems;

public partial class Interaction : MonoBehaviour
{

    // SCRIPT EXPLANATION!

    // What this script does is control what happens when the player interacts with 
    // a particular object in the game... including moving from rooms to rooms.....

    // This is a pretty complicated script so I will go through different segments using Headline Comments (// ... )


    //// Inventory Item Boxes - Button Calls - For clicking the actual button! (in-game)

    public void UseKey01()
    {
        if (!equipmentMenuScript.buttonLock) // lock the button so the player cannot exploit the system!
        {
            equipmentMenuScript.buttonLock = true;
            StartCoroutine(UsingKey01());
        }
    }
    public void UseKey02()
    {
        if (!equipmentMenuScript.buttonLock) // lock the button so the player cannot exploit the system!
        {
            equipmentMenuScript.buttonLock = true;
            StartCoroutine(UsingKey02());
        }
    }
    public void UseKey03()
    {
        if (!equipmentMenuScript.buttonLock) // lock the button so the player cannot exploit the system!
        {
            equipmentMenuScript.buttonLock = true;
            StartCoroutine(UsingKey03());
        }
    }
    public void UseKey04()
    {
        if (!equipmentMenuScript.buttonLock) // lock the button so the player cannot exploit the system!
        {
            equipmentMenuScript.buttonLock = true;
            StartCoroutine(UsingKey04());
        }
    }
    public void UseKey05()
    {
        if (!equipmentMenuScript.buttonLock) // lock the button so the player cannot exploit the system!
        {
            equipmentMenuScript.buttonLock = true;
            StartCoroutine(UsingKey05());
        }
    }
    public void UseKey06()
    {
        if (!equipmentMenuScript.buttonLock) // lock the button so the player cannot exploit the system!
        {
            equipmentMenuScript.buttonLock = true;
            StartCoroutine(UsingKey06());
        }
    }

    public void UseKey07()
    {
        if (!equipmentMenuScript.buttonLock) // lock the button so the player cannot exploit the system!
        {
            equipmentMenuScript.buttonLock = true;
            StartCoroutine(UsingKey07());
        }
    }

    public void UseKey08()
    {
        if (!equipmentMenuScript.buttonLock) // lock the button so the player cannot exploit the system!
        {
            equipmentMenuScript.buttonLock = true;
            StartCoroutine(UsingKey08());
        }
    }

    public void UseMenuItem()
    {
        if (!equipmentMenuScript.buttonLock) // lock the button so the player cannot exploit the system!
        {
            equipmentMenuScript.buttonLock = true;
            StartCoroutine(UsingMenuItem());
        }
    }
    public void UsePulseMeter()
    {
        if (!equipmentMenuScript.buttonLock) // lock the button so the player cannot exploit the system!
        {
            equipmentMenuScript.buttonLock = true;
            StartCoroutine(UsingPulseMeter());
        }
    }
    public void UseClockPointers()
    {
        if (!equipmentMenuScript.buttonLock) // lock the button so the player cannot exploit the system!
        {
            equipmentMenuScript.buttonLock = true;
            StartCoroutine(UsingClockPointers());
        }
    }
    public void UseRedHat()
    {
        if (!equipmentMenuScript.buttonLock) // lock the button so the player cannot exploit the system!
        {
            equipmentMenuScript.buttonLock = true;
            StartCoroutine(UsingRedHat());
        }
    }
    public void UseYellowHat()
    {
        if (!equipmentMenuScript.buttonLock) // lock the button so the player cannot exploit the system!
        {
            equipmentMenuScript.buttonLock = true;
            StartCoroutine(UsingYellowHat());
        }
    }
    public void UseGreenHat()
    {
        if (!equipmentMenuScript.buttonLock) // lock the button so the player cannot exploit the system!
        {
            equipmentMenuScript.buttonLock = true;
            StartCoroutine(UsingGreenHat());
        }
    }
    public void UseTHandle()
    {
        if (!equipmentMenuScript.buttonLock) // lock the button so the player cannot exploit the system!
        {
            equipmentMenuScript.buttonLock = true;
            StartCoroutine(UsingTHandle());
        }
    }
    public void UsePrologueItem()
    {
        if (!equipmentMenuScript.buttonLock) // lock the button so the player cannot exploit the system!
        {
            equipmentMenuScript.buttonLock = true;
            StartCoroutine(UsingPrologueItem());
        }
    }
    public void UsePrologueItem02()
    {
        if (!equipmentMenuScript.buttonLock) // lock the button so the player cannot exploit the system!
        {
            equipmentMenuScript.buttonLock = true;
            StartCoroutine(UsingPrologueItem02());
        }
    }
    public void UseMedkitItem()
    {
        if (!equipmentMenuScript.buttonLock) // lock the button so the player cannot exploit the system!
        {
            equipmentMenuScript.buttonLock = true;
            StartCoroutine(UsingMedkitItem());
        }
    }
    public void UsePoseidonDisc()
    {
        if (!equipmentMenuScript.buttonLock) // lock the button so the player cannot exploit the system!
        {
            equipmentMenuScript.buttonLock = true;
            StartCoroutine(UsingPoseidonDisc());
        }
    }
    public void UseWarriorDisc()
    {
        if (!equipmentMenuScript.buttonLock) // lock the button so the player cannot exploit the system!
        {
            equipmentMenuScript.buttonLock = true;
            StartCoroutine(UsingWarriorDisc());
        }
    }
    public void UseDollLeg()
    {
        if (!equipmentMenuScript.buttonLock) // lock the button so the player cannot exploit the system!
        {
            equipmentMenuScript.buttonLock = true;
            StartCoroutine(UsingDollLeg());
        }
    }
    public void UseWoodenBook()
    {
        if (!equipmentMenuScript.buttonLock) // lock the button so the player cannot exploit the system!
        {
            equipmentMenuScript.buttonLock = true;
            StartCoroutine(UsingWoodenBook());
        }
    }
    public void UseRope()
    {
        if (!equipmentMenuScript.buttonLock) // lock the button so the player cannot exploit the system!
        {
            equipmentMenuScript.buttonLock = true;
            StartCoroutine(UsingRope());
        }
    }
    public void UseChemical_A()
    {
        if (!equipmentMenuScript.buttonLock) // lock the button so the player cannot exploit the system!
        {
            equipmentMenuScript.buttonLock = true;
            StartCoroutine(UsingChemical_A());
        }
    }
    public void UseChemical_C()
    {
        if (!equipmentMenuScript.buttonLock) // lock the button so the player cannot exploit the system!
        {
            equipmentMenuScript.buttonLock = true;
            StartCoroutine(UsingChemical_C());
        }
    }
    public void UseWindingMechanism()
    {
        if (!equipmentMenuScript.buttonLock) // lock the button so the player cannot exploit the system!
        {
            equipmentMenuScript.buttonLock = true;
            StartCoroutine(UsingWindingMechanism());
        }
    }
    public void UseBomb()
    {
        if (!equipmentMenuScript.buttonLock) // lock the button so the player cannot exploit the system!
        {
            equipmentMenuScript.buttonLock = true;
            StartCoroutine(UsingBomb());
        }
    }
    public void UseDevilCoin()
    {
        if (!equipmentMenuScript.buttonLock) // lock the button so the player cannot exploit the system!
        {
            equipmentMenuScript.buttonLock = true;
            StartCoroutine(UsingDevilCoin());
        }
    }
    public void UseTeeth()
    {
        if (!equipmentMenuScript.buttonLock) // lock the button so the player cannot exploit the system!
        {
            equipmentMenuScript.buttonLock = true;
            StartCoroutine(UsingTeeth());
        }
    }
    public void UseGlassOrb()
    {
        if (!equipmentMenuScript.buttonLock) // lock the button so the player cannot exploit the system!
        {
            equipmentMenuScript.buttonLock = true;
            StartCoroutine(UsingGlassOrb());
        }
    }
    public void UseFishingRod()
    {
        if (!equipmentMenuScript.buttonLock) // lock the button so the player cannot exploit the system!
        {
            equipmentMenuScript.buttonLock = true;
            StartCoroutine(UsingFishingRod());
        }
    }
    public void UseCherub()
    {
        if (!equipmentMenuScript.buttonLock) // lock the button so the player cannot exploit the system!
        {
            equipmentMenuScript.buttonLock = true;
            StartCoroutine(UsingCherub());
        }
    }
    public void UseIronThorns()
    {
        if (!equipmentMenuScript.buttonLock) // lock the button so the player cannot exploit the system!
        {
            equipmentMenuScript.buttonLock = true;
            StartCoroutine(UsingIronThorns());
        }
    }

    //// MENU CALLS

    public void CloseCharlotte()
    {
        if (!equipmentMenuScript.buttonLock) // lock the button so the player cannot exploit the system!
        {
            equipmentMenuScript.buttonLock = true;
            StartCoroutine(ClosingCharlotte());
        }
    }


    public void OpenMenu()
    {
        if (!equipmentMenuScript.buttonLock) // lock the button so the player cannot exploit the system!
        {
            equipmentMenuScript.buttonLock = true;
            StartCoroutine(OpeningMenu());
        }
    }
    public void CloseMenu()
    {
        if (!equipmentMenuScript.buttonLock) // lock the button so the player cannot exploit the system!
        {
            equipmentMenuScript.buttonLock = true;
            StartCoroutine(ClosingMenu());
        }
    }


    public void MenuCameraOn()
    {
        Camera.main.orthographic = true;
        Camera.main.cullingMask &= ~(1 << LayerMask.NameToLayer("Default"));
        Camera.main.cullingMask &= ~(1 << LayerMask.NameToLayer("EnemyLayer"));
    }
    public void MenuCameraOff()
    {
        Camera.main.orthographic = false;
        Camera.main.cullingMask |= 1 << LayerMask.NameToLayer("Default");
        Camera.main.cullingMask |= 1 << LayerMask.NameToLayer("EnemyLayer");
    }





    private void OnTriggerEnter(Collider col)
    {
        if (col.gameObject.name == "StairsBottomEnd") // Player is arriving at the bottom stairs!
        {
            playerMovingDown = false;
            player.GetComponent<CapsuleCollider>().isTrigger = false;
            player.GetComponent<AlisaMovement>().disabled = false;
            weaponControl.disabled = false;
            player.transform.position = new Vector3(player.transform.position.x, col.gameObject.transform.position.y, player.transform.position.z); // I think this line is actually the safe move...
            playerUI.GetComponent<EquipmentMenu>().canOpenMenu = true;
            attributes.invulnerable = false;
        }
        if (col.gameObject.name == "StairsTopEnd") // Player is arriving at the top stairs!
        {
            playerMovingUp = false;
            player.GetComponent<CapsuleCollider>().isTrigger = false;
            player.GetComponent<AlisaMovement>().disabled = false;
            weaponControl.disabled = false;
            player.transform.position = new Vector3(player.transform.position.x, col.gameObject.transform.position.y, player.transform.position.z);
            playerUI.GetComponent<EquipmentMenu>().canOpenMenu = true;
            attributes.invulnerable = false;
        }

    }


    private void OnTriggerStay(Collider col2)
    {
        if (col2.gameObject.name == "StairsStartZone")
        {
            readyForStairs = true;
        }
    }
    private void OnTriggerExit(Collider col2)
    {
        if (col2.gameObject.name == "StairsStartZone")
        {
            readyForStairs = false;
        }
    }

    public void CloseShopMenu()
    {
        EventSystem.current.SetSelectedGameObject(null);
        StartCoroutine(ClosingShopMenu());
        equipmentMenuScript.buttonLock = true; // We need to lock the menu too so the player cannot re-open it!
    }

    
    //SCENE FADE OUTS AND SWITCHES

    void Healing()
    {
        anim.SetTrigger("Heal");
        animEvents.HideGuns();
        player.GetComponent<AudioSource>().PlayOneShot(healingSound, 1f);
    }

    public void ExclusiveSceneFade()
    {
        StartCoroutine(EnterExclusiveScene());
    }

    //// GRAB HANDLING

    // The player got stuck grabbing the ledge...
    public void Grabbed01()
    {
        // Stop moving
        anim.SetFloat("inputV", 0f);
        anim.SetFloat("inputH", 0f);
        anim.SetBool("sprinting", false);
        // Stop menu opening + interaction
        playerUI.GetComponent<EquipmentMenu>().canOpenMenu = false;
        interactionIsActive = true;
        // stop movement input scripts
        player.GetComponent<AlisaMovement>().disabled = true;
        weaponControl.disabled = true;
        weaponControl.isAiming = false;
        grabStuck = true;
    }

    public void BreakLose()
    {
        StartCoroutine(ActivateInteractionAgain());
        player.GetComponent<AlisaMovement>().disabled = false;
        weaponControl.disabled = false;
        grabStuck = false;
    }

    //
    #region Fading Coroutines
    //
    // Used for level-switch fade outs and fade ins... there is A LOT!
    //
    // 

    public void ActivateInteractionStart()
    {
        StartCoroutine(ActivateInteractionAgain());
    }
    IEnumerator ToLounge01Fade()
    {
        pauze.pauzeOn();
        audioSource.PlayOneShot(openSimpleDoorSound, 1f);

        if (musicAudio.clip != musicPlayer.mysteryRoom || ProgressManager.instance.data.cutscene02)
        {
            musicPlayer.StopMusic();
        }

        interactionIsActive = true;
        fadeControl.SetBool("Fade", true);

        yield return new WaitForSeconds(1f); // Give the Faded Screen to linger for X seconds if you like
        GameObject.Find("SceneContent").GetComponent<SceneContent>().OnSceneUnload();

        if (!ProgressManager.instance.data.boss01Defeated)
        {
            SceneManager.LoadScene("Lounge01V2");
        }
        else
        {
            SceneManager.LoadScene("Lounge01");
        }
        

        yield return new WaitForSeconds(0.2f);
        fadeControl.SetBool("Fade", false);

        StartCoroutine(ActivateInteractionAgain());
        anim.SetBool("isInteracting", false);
        player.GetComponent<AlisaMovement>().cantMove = false;
        playerUI.GetComponent<EquipmentMenu>().canOpenMenu = true;
        audioSource.PlayOneShot(closeSimpleDoorSound, 1f);
        yield return new WaitForSeconds(0.18f);

        if (musicAudio.clip != musicPlayer.mysteryRoom && !ProgressManager.instance.data.cutscene02)
        {
            musicPlayer.PlayMysteryRoom();
        }

        // resume everything to normal
        pauze.pauzeOff();

        if (AchievementManager.instance != null)
        {
            AchievementManager.instance.StoreSteamStats();
        }
    }

    IEnumerator ToHallway01Fade()
    {
        pauze.pauzeOn();
        audioSource.PlayOneShot(openSimpleDoorSound, 1f);

        if (musicAudio.clip != musicPlayer.hallwaySong) // just so we do not restart the song if it is already playing!
        {
            musicPlayer.StopMusic();
        }

        interactionIsActive = true;
        fadeControl.SetBool("Fade", true);
        
        yield return new WaitForSeconds(1f); // Give the Faded Screen to linger for X seconds if you like
        GameObject.Find("SceneContent").GetComponent<SceneContent>().OnSceneUnload();

        SceneManager.LoadScene("Hallway01");
        

        yield return new WaitForSeconds(0.2f);
        fadeControl.SetBool("Fade", false);

        StartCoroutine(ActivateInteractionAgain());
        anim.SetBool("isInteracting", false);
        player.GetComponent<AlisaMovement>().cantMove = false;
        playerUI.GetComponent<EquipmentMenu>().canOpenMenu = true;
        audioSource.PlayOneShot(closeSimpleDoorSound, 1f);
        yield return new WaitForSeconds(0.19f);

        if (musicAudio.clip != musicPlayer.hallwaySong || !musicAudio.isPlaying)
        {
            musicPlayer.PlayHallwaySong();
        }

        // resume everything to normal
        pauze.pauzeOff();

        if (AchievementManager.instance != null)
        {
            AchievementManager.instance.StoreSteamStats();
        }
    }

    IEnumerator ToStairsUp01Fade()
    {
        pauze.pauzeOn();

        int doorType; // 1 = big doors from heaven, 0 = simple door from inside mansion

        if (SceneManager.GetActiveScene().name == "UpperHeaven")
        {
            doorType = 1; // big doors from heaven
        }
        else
        {
            doorType = 0; // simple door from inside mansion
        }

        if (doorType == 0)
        {
            audioSource.PlayOneShot(openSimpleDoorSound, 1f);

            if (musicAudio.clip != musicPlayer.hallwaySong) // just so we do not restart the song if it is already playing!
            {
                musicPlayer.StopMusic();
            }
        }
        else
        {
            audioSource.PlayOneShot(openBigDoor, 1f);
            musicPlayer.StopMusic();
        }

       


        interactionIsActive = true;
        fadeControl.SetBool("Fade", true);

        yield return new WaitForSeconds(1f); // Give the Faded Screen to linger for X seconds if you like
        GameObject.Find("SceneContent").GetComponent<SceneContent>().OnSceneUnload();

        SceneManager.LoadScene("StairCasesUp01");
        

        yield return new WaitForSeconds(0.2f);
        fadeControl.SetBool("Fade", false);

        StartCoroutine(ActivateInteractionAgain());
        anim.SetBool("isInteracting", false);
        player.GetComponent<AlisaMovement>().cantMove = false;
        playerUI.GetComponent<EquipmentMenu>().canOpenMenu = true;

        if (doorType == 0)
        {
            audioSource.PlayOneShot(closeSimpleDoorSound, 1f);
        }
        else
        {
            audioSource.PlayOneShot(closeBigDoor, 1f);
        }
       
        yield return new WaitForSeconds(0.2f);

        if (doorType == 1)
        {
            musicPlayer.PlayHallwaySong(); // We are chasing Baba again !!
        }
        else if (musicAudio.clip != musicPlayer.hallwaySong || !musicAudio.isPlaying)
        {
            musicPlayer.PlayHallwaySong();
        }
        

        // resume everything to normal
        pauze.pauzeOff();

        if (AchievementManager.instance != null)
        {
            AchievementManager.instance.StoreSteamStats();
        }
    }

    IEnumerator ToStairsDown01Fade()
    {
        pauze.pauzeOn();

        // Play the correct sounds depending on what door you are using to get downstairs...
        // Heaven's Lounge or the dirty pipe corridor from the Bathroom...

        int doorType; // 1 = need to wade in water, 0 = no water, just regular stairs! 

        if (SceneManager.GetActiveScene().name == "LowerCorridor")
        {
            doorType = 1; // coming from below!, heading below... water time!
        }
        else
        {
            doorType = 0; // no need for water!
        }

        if (doorType == 0)
        {
            audioSource.PlayOneShot(openSimpleDoorSound, 1f);
        }
        else
        {
            audioSource.PlayOneShot(openSimpleDoor_InWater, 1f);
        }
        


        musicPlayer.StopMusic();
        interactionIsActive = true;
        fadeControl.SetBool("Fade", true);

        yield return new WaitForSeconds(1f); // Give the Faded Screen to linger for X seconds if you like
        GameObject.Find("SceneContent").GetComponent<SceneContent>().OnSceneUnload();

        SceneManager.LoadScene("StairCasesDown01");
        

        yield return new WaitForSeconds(0.2f);
        fadeControl.SetBool("Fade", false);

        StartCoroutine(ActivateInteractionAgain());
        anim.SetBool("isInteracting", false);
        player.GetComponent<AlisaMovement>().cantMove = false;
        playerUI.GetComponent<EquipmentMenu>().canOpenMenu = true;
        
        if (doorType == 0)
        {
            audioSource.PlayOneShot(closeSimpleDoorSound, 1f);
        }
        else
        {
            audioSource.PlayOneShot(closeSimpleDoor_InWater, 1f);
        }

        yield return new WaitForSeconds(0.21f);
        musicPlayer.PlayDeepCornerSong();

        // resume everything to normal
        pauze.pauzeOff();

        if (AchievementManager.instance != null)
        {
            AchievementManager.instance.StoreSteamStats();
        }
    }

    IEnumerator ToHallway01Fade_BigDoor()
    {
        // Used for the big double doors at the end of the staircase from upstairs (FIRST CASE) ... "UpperHeaven"

        pauze.pauzeOn();
        audioSource.PlayOneShot(openBigDoor, 1f);

        if (musicAudio.clip != musicPlayer.hallwaySong) // just so we do not restart the song if it is already playing!
        {
            musicPlayer.StopMusic();
        }

        interactionIsActive = true;
        fadeControl.SetBool("Fade", true);

        yield return new WaitForSeconds(1f); // Give the Faded Screen to linger for X seconds if you like
        GameObject.Find("SceneContent").GetComponent<SceneContent>().OnSceneUnload();

        SceneManager.LoadScene("Hallway01");
        

        yield return new WaitForSeconds(0.2f);
        fadeControl.SetBool("Fade", false);

        StartCoroutine(ActivateInteractionAgain());
        anim.SetBool("isInteracting", false);
        player.GetComponent<AlisaMovement>().cantMove = false;
        playerUI.GetComponent<EquipmentMenu>().canOpenMenu = true;
        audioSource.PlayOneShot(closeBigDoor, 1f);
        yield return new WaitForSeconds(0.19f);

        if (musicAudio.clip != musicPlayer.hallwaySong || !musicAudio.isPlaying)
        {
            musicPlayer.PlayHallwaySong();
        }

        // resume everything to normal
        pauze.pauzeOff();

        if (AchievementManager.instance != null)
        {
            AchievementManager.instance.StoreSteamStats();
        }
    }

    IEnumerator ToStockroom01Fade()
    {
        pauze.pauzeOn();
        audioSource.PlayOneShot(openSimpleDoorSound, 1f);


        if (musicAudio.clip == musicPlayer.battleSong) // Just so no battle music plays on loading back this room...
        {
            musicPlayer.StopMusic();
        }

        interactionIsActive = true;
        fadeControl.SetBool("Fade", true);

        yield return new WaitForSeconds(1f); // Give the Faded Screen to linger for X seconds if you like
        GameObject.Find("SceneContent").GetComponent<SceneContent>().OnSceneUnload();

        SceneManager.LoadScene("Stockroom01");
        

        yield return new WaitForSeconds(0.2f);
        fadeControl.SetBool("Fade", false);

        StartCoroutine(ActivateInteractionAgain());
        anim.SetBool("isInteracting", false);
        player.GetComponent<AlisaMovement>().cantMove = false;
        playerUI.GetComponent<EquipmentMenu>().canOpenMenu = true;
        audioSource.PlayOneShot(closeSimpleDoorSound, 1f);
        yield return new WaitForSeconds(0.18f);

        if (musicAudio.clip != musicPlayer.mysteryRoom)
        {
            musicPlayer.PlayMysteryRoom();
        }

        // resume everything to normal
        pauze.pauzeOff();

        if (AchievementManager.instance != null)
        {
            AchievementManager.instance.StoreSteamStats();
        }
    }

    IEnumerator ToStudyroom01Fade()
    {
        pauze.pauzeOn();
        audioSource.PlayOneShot(openSimpleDoorSound, 1f);

        musicPlayer.StopMusic();

        interactionIsActive = true;
        fadeControl.SetBool("Fade", true);

        yield return new WaitForSeconds(1f); // Give the Faded Screen to linger for X seconds if you like
        GameObject.Find("SceneContent").GetComponent<SceneContent>().OnSceneUnload();

        SceneManager.LoadScene("StudyRoom01");
        

        yield return new WaitForSeconds(0.2f);
        fadeControl.SetBool("Fade", false);

        StartCoroutine(ActivateInteractionAgain());
        anim.SetBool("isInteracting", false);
        player.GetComponent<AlisaMovement>().cantMove = false;
        playerUI.GetComponent<EquipmentMenu>().canOpenMenu = false; // Well... lets see how this works out...
        audioSource.PlayOneShot(closeSimpleDoorSound, 1f);

        if (!ProgressManager.instance.data.cutscene03)
        {
            yield return new WaitForSeconds(0.2f);
            musicPlayer.PlaySafeRoomSong();
        }
        

        // resume everything to normal
        pauze.pauzeOff();

        if (AchievementManager.instance != null)
        {
            AchievementManager.instance.StoreSteamStats();
        }
    }

    IEnumerator ToKitchen01Fade()
    {
        pauze.pauzeOn();
        audioSource.PlayOneShot(openBigDoor, 1f);

        musicPlayer.StopMusic();
        interactionIsActive = true;
        fadeControl.SetBool("Fade", true);

        yield return new WaitForSeconds(1f); // Give the Faded Screen to linger for X seconds if you like
        GameObject.Find("SceneContent").GetComponent<SceneContent>().OnSceneUnload();

        SceneManager.LoadScene("Kitchen01");
        

        yield return new WaitForSeconds(0.2f);
        fadeControl.SetBool("Fade", false);

        StartCoroutine(ActivateInteractionAgain());
        anim.SetBool("isInteracting", false);
        player.GetComponent<AlisaMovement>().cantMove = false;
        playerUI.GetComponent<EquipmentMenu>().canOpenMenu = true;
        audioSource.PlayOneShot(closeBigDoor, 1f);
        yield return new WaitForSeconds(0.21f);
        musicPlayer.PlayDeepCornerSong();

        // resume everything to normal
        pauze.pauzeOff();

        if (AchievementManager.instance != null)
        {
            AchievementManager.instance.StoreSteamStats();
        }
    }

    IEnumerator ToElevatorRoom01Fade()
    {
        pauze.pauzeOn();
        audioSource.PlayOneShot(openBigDoor, 1f);

        if (musicAudio.clip == musicPlayer.babaChaseSong)  // Do not stop the music unless it is Baba Chase - Act 1 : Chapter 1
        {
            musicPlayer.StopMusic();
        }

        interactionIsActive = true;
        fadeControl.SetBool("Fade", true);

        yield return new WaitForSeconds(1f); // Give the Faded Screen to linger for X seconds if you like
        GameObject.Find("SceneContent").GetComponent<SceneContent>().OnSceneUnload();

        SceneManager.LoadScene("ElevatorRoom01");
        

        yield return new WaitForSeconds(0.2f);
        fadeControl.SetBool("Fade", false);

        StartCoroutine(ActivateInteractionAgain());
        anim.SetBool("isInteracting", false);
        player.GetComponent<AlisaMovement>().cantMove = false;
        playerUI.GetComponent<EquipmentMenu>().canOpenMenu = true;
        audioSource.PlayOneShot(closeBigDoor, 1f);

        // resume everything to normal
        pauze.pauzeOff();

        // Play the hallway song if no music is playing after the fade

        if (!musicAudio.isPlaying)
        {
            musicPlayer.PlayHallwaySong();
        }

        if (AchievementManager.instance != null)
        {
            AchievementManager.instance.StoreSteamStats();
        }
    }

    IEnumerator ToMasterBedroom01Fade()
    {
        pauze.pauzeOn();
        audioSource.PlayOneShot(openSimpleDoorSound, 1f);

        musicPlayer.StopMusic();
        interactionIsActive = true;
        fadeControl.SetBool("Fade", true);

        yield return new WaitForSeconds(1f); // Give the Faded Screen to linger for X seconds if you like
        GameObject.Find("SceneContent").GetComponent<SceneContent>().OnSceneUnload();

        SceneManager.LoadScene("MasterBedroom01");
        

        yield return new WaitForSeconds(0.2f);
        fadeControl.SetBool("Fade", false);

        StartCoroutine(ActivateInteractionAgain());
        anim.SetBool("isInteracting", false);
        player.GetComponent<AlisaMovement>().cantMove = false;
        playerUI.GetComponent<EquipmentMenu>().canOpenMenu = false;
        audioSource.PlayOneShot(closeSimpleDoorSound, 1f);

        // resume everything to normal
        pauze.pauzeOff();

        if (AchievementManager.instance != null)
        {
            AchievementManager.instance.StoreSteamStats();
        }
    }

    IEnumerator ToBathroom01Fade()
    {
        pauze.pauzeOn();
        audioSource.PlayOneShot(openSimpleDoorSound, 1f);

        musicPlayer.StopMusic();
        interactionIsActive = true;
        fadeControl.SetBool("Fade", true);

        yield return new WaitForSeconds(1f); // Give the Faded Screen to linger for X seconds if you like
        GameObject.Find("SceneContent").GetComponent<SceneContent>().OnSceneUnload();

        SceneManager.LoadScene("Bathroom01");
        

        yield return new WaitForSeconds(0.2f);
        fadeControl.SetBool("Fade", false);

        StartCoroutine(ActivateInteractionAgain());
        anim.SetBool("isInteracting", false);
        player.GetComponent<AlisaMovement>().cantMove = false;
        playerUI.GetComponent<EquipmentMenu>().canOpenMenu = false;
        audioSource.PlayOneShot(closeSimpleDoorSound, 1f);

        // resume everything to normal
        pauze.pauzeOff();

        if (AchievementManager.instance != null)
        {
            AchievementManager.instance.StoreSteamStats();
        }
    }



    IEnumerator ToFunGateFade()
    {
        pauze.pauzeOn();
        audioSource.PlayOneShot(openSimpleDoorSound, 1f);
        musicPlayer.StopMusic();
        interactionIsActive = true;
        fadeControl.SetBool("Fade", true);
        
        yield return new WaitForSeconds(1f); // Give the Faded Screen to linger for X seconds if you like

        GameObject.Find("SceneContent").GetComponent<SceneContent>().OnSceneUnload();

        SceneManager.LoadScene("FunGateRoom");
        

        yield return new WaitForSeconds(0.2f);
        fadeControl.SetBool("Fade", false);

        StartCoroutine(ActivateInteractionAgain());
        anim.SetBool("isInteracting", false);
        player.GetComponent<AlisaMovement>().cantMove = false;
        playerUI.GetComponent<EquipmentMenu>().canOpenMenu = true;
        audioSource.PlayOneShot(closeSimpleDoorSound, 1f);
        yield return new WaitForSeconds(0.18f);
        // Sets Music to Thinking Song
        musicPlayer.PlayThinkingSong();

        // resume everything to normal
        pauze.pauzeOff();

        if (AchievementManager.instance != null)
        {
            AchievementManager.instance.StoreSteamStats();
        }
    }

    IEnumerator ToHouseOfFunFade()
    {
        pauze.pauzeOn();
        audioSource.PlayOneShot(openFunGateSound, 1f);
        musicPlayer.StopMusic();
        interactionIsActive = true;
        fadeControl.SetBool("Fade", true);

        yield return new WaitForSeconds(1f); // Give the Faded Screen to linger for X seconds if you like

        GameObject.Find("SceneContent").GetComponent<SceneContent>().OnSceneUnload();

        SceneManager.LoadScene("Corridor01");


        yield return new WaitForSeconds(0.2f);
        audioSource.PlayOneShot(closeFunGateSound, 1f);
        yield return new WaitForSeconds(0.2f);
        fadeControl.SetBool("Fade", false);

        StartCoroutine(ActivateInteractionAgain());
        anim.SetBool("isInteracting", false);
        player.GetComponent<AlisaMovement>().cantMove = false;
        playerUI.GetComponent<EquipmentMenu>().canOpenMenu = true;
        yield return new WaitForSeconds(0.18f);

        // resume everything to normal
        pauze.pauzeOff();

        if (AchievementManager.instance != null)
        {
            AchievementManager.instance.StoreSteamStats();
        }
    }

    IEnumerator ToFunGateFade2()
    {
        pauze.pauzeOn();
        audioSource.PlayOneShot(openFunGateSound, 1f);
        musicPlayer.StopMusic();
        interactionIsActive = true;
        fadeControl.SetBool("Fade", true);

        yield return new WaitForSeconds(1f); // Give the Faded Screen to linger for X seconds if you like

        GameObject.Find("SceneContent").GetComponent<SceneContent>().OnSceneUnload();

        SceneManager.LoadScene("FunGateRoom");


        yield return new WaitForSeconds(0.2f);
        audioSource.PlayOneShot(closeFunGateSound, 1f);
        yield return new WaitForSeconds(0.2f);
        fadeControl.SetBool("Fade", false);

        StartCoroutine(ActivateInteractionAgain());
        anim.SetBool("isInteracting", false);
        player.GetComponent<AlisaMovement>().cantMove = false;
        playerUI.GetComponent<EquipmentMenu>().canOpenMenu = true;
        yield return new WaitForSeconds(0.18f);
        // Sets Music to Thinking Song
        musicPlayer.PlayThinkingSong();

        // resume everything to normal
        pauze.pauzeOff();

        if (AchievementManager.instance != null)
        {
            AchievementManager.instance.StoreSteamStats();
        }
    }


    #endregion

}
