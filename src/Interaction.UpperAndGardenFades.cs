/*
 * Door transitions between scenes run as coroutines that share the fields of the partial
 * Interaction class. Every one pauses through pauze, plays a door or rope sound, sets
 * interactionIsActive and raises the animator bool "Fade". It then waits, calls OnSceneUnload on
 * the object named "SceneContent", loads the destination scene, waits 0.2 s, lowers "Fade" and
 * starts ActivateInteractionAgain. Control goes back to the player through anim,
 * AlisaMovement.cantMove and EquipmentMenu.canOpenMenu, and a closing sound usually plays. Music
 * is kept, stopped or restarted depending on the current clip and ProgressManager flags, and pause
 * is lifted before or after that step. Some coroutines read the active scene name before loading
 * to pick sounds for the room being left, and all end by calling StoreSteamStats when an
 * AchievementManager instance exists.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.SceneManagement;

public partial class Interaction : MonoBehaviour
{
    /// <summary>
    /// Moves the player into DeepMaze, choosing the door sounds and the music from the room being
    /// left. Coming from LowerCorridor with deepCorridorSong playing, the stop step and the later
    /// play step are both skipped, so the song runs on through the fade. From any other scene,
    /// music stops unless the clip is deepCorridorSong, and deep maze music is always started
    /// afterwards.
    /// </summary>
    IEnumerator DeepMazeFade02()
    {
        // Set before LoadScene because afterwards the active scene is DeepMaze and the source room
        // could no longer be told apart; it is used again after the load for the closing sound and
        // music.
        int doorType;
        //0 = hardway open - 1 = water mechanic open
        if (SceneManager.GetActiveScene().name == "LowerCorridor" || SceneManager.GetActiveScene().name == "EliseRoom")
        {
            // LowerCorridor and EliseRoom count as the simple door; every other source scene falls
            // to type 1, the water door.
            doorType = 0;
        } else { doorType = 1; }

        pauze.pauzeOn();
        //audio
        if (doorType == 0)
        {
            audioSource.PlayOneShot(openSimpleDoorSound, 1f);
        }
        else
        {
            audioSource.PlayOneShot(openWaterDoor_InWater, 1f);
        }
        // Keeps the corridor song playing across the transition if it is already the loaded clip;
        // any other clip is stopped before the fade.
        if (musicPlayer.audioSource.clip != musicPlayer.deepCorridorSong) { musicPlayer.StopMusic(); }
        // Raised before the first yield so the flag is already set during the whole fade.
        interactionIsActive = true;
        //fade
        fadeControl.SetBool("Fade", true);
        // One second of fade before the scene swap; the new scene is only loaded after this wait.
        yield return new WaitForSeconds(1f);
        // Lets the current scene's content handle its unload before it is replaced.
        // GameObject.Find returns null when no active object has that name, and the chained
        // GetComponent call then throws, which ends the coroutine with pause still on.
        GameObject.Find("SceneContent").GetComponent<SceneContent>().OnSceneUnload();
        // A single-mode load replaces the open scenes, so everything after this point runs only
        // while this component survives the load.
        SceneManager.LoadScene("DeepMaze");
        // A short wait after the load before the fade is lowered in the new scene.
        yield return new WaitForSeconds(0.2f);
        // Lowering the bool lets the fade animator leave its faded state.
        fadeControl.SetBool("Fade", false);
        // Runs as its own coroutine, so this one goes on at once without waiting for it.
        StartCoroutine(ActivateInteractionAgain());

        // Player control and menu access come back before the closing sound and music, while pause
        // is still on.
        anim.SetBool("isInteracting", false);
        player.GetComponent<AlisaMovement>().cantMove = false;
        playerUI.GetComponent<EquipmentMenu>().canOpenMenu = true;

        //audio
        if (doorType == 0)
        {
            audioSource.PlayOneShot(closeSimpleDoorSound, 1f);
        }
        else
        {
            audioSource.PlayOneShot(closeWaterDoor_InWater, 1f);
        }


        // The 0.2 s gap lets the closing sound start before music begins.
        yield return new WaitForSeconds(0.2f);

        // The door type kept from before the load decides the music, since the active scene is now
        // DeepMaze.
        if (doorType == 0)
        {
            // Restarts the corridor song when another clip is loaded or when nothing is playing.
            // When the song was kept running at the start, both tests are false and it carries on
            // without a restart.
            if (musicPlayer.audioSource.clip != musicPlayer.deepCorridorSong || !musicPlayer.audioSource.isPlaying) { musicPlayer.PlayDeepCorridorMusic(); }
        } else if (doorType == 1) { musicPlayer.PlayDeepMazeMusic(); }

        

        // Pause is lifted only after music has been chosen.
        pauze.pauzeOff();

        // The null check skips stat storing when no AchievementManager instance is set.
        if (AchievementManager.instance != null)
        {
            AchievementManager.instance.StoreSteamStats();
        }
    }

    /// <summary>
    /// Moves into WaterBossRoom through the water door. Music is stopped and no music is started
    /// here.
    /// </summary>
    IEnumerator WaterBossRoomFade()
    {
        pauze.pauzeOn();
        //audio
        audioSource.PlayOneShot(openWaterDoor_InWater, 1f);
        // Stopped unconditionally, unlike the clip-checked stops used for corridor and garden
        // music.
        musicPlayer.StopMusic();
        interactionIsActive = true;
        //fade
        fadeControl.SetBool("Fade", true);
        yield return new WaitForSeconds(1f);
        GameObject.Find("SceneContent").GetComponent<SceneContent>().OnSceneUnload();
        SceneManager.LoadScene("WaterBossRoom");
        yield return new WaitForSeconds(0.2f);
        fadeControl.SetBool("Fade", false);
        StartCoroutine(ActivateInteractionAgain());

        anim.SetBool("isInteracting", false);
        player.GetComponent<AlisaMovement>().cantMove = false;
        playerUI.GetComponent<EquipmentMenu>().canOpenMenu = true;

        //unpauze
        //audio
        audioSource.PlayOneShot(closeWaterDoor_InWater, 1f);
        // A slightly shorter 0.18 s wait before unpausing is used in the transitions that start no
        // music.
        yield return new WaitForSeconds(0.18f);

        pauze.pauzeOff();

        if (AchievementManager.instance != null)
        {
            AchievementManager.instance.StoreSteamStats();
        }
    }

    /// <summary>
    /// Same sequence as WaterBossRoomFade into WaterBossRoom, but it uses the big water door open
    /// and close sounds.
    /// </summary>
    IEnumerator WaterBossRoomFade02()
    {
        pauze.pauzeOn();
        //audio
        audioSource.PlayOneShot(openBigDoorInWater, 1f);
        musicPlayer.StopMusic();
        interactionIsActive = true;
        //fade
        fadeControl.SetBool("Fade", true);
        yield return new WaitForSeconds(1f);
        GameObject.Find("SceneContent").GetComponent<SceneContent>().OnSceneUnload();
        SceneManager.LoadScene("WaterBossRoom");
        yield return new WaitForSeconds(0.2f);
        fadeControl.SetBool("Fade", false);
        StartCoroutine(ActivateInteractionAgain());

        anim.SetBool("isInteracting", false);
        player.GetComponent<AlisaMovement>().cantMove = false;
        playerUI.GetComponent<EquipmentMenu>().canOpenMenu = true;

        //unpauze
        //audio
        audioSource.PlayOneShot(closeBigDoorInWater, 1f);
        yield return new WaitForSeconds(0.18f);

        pauze.pauzeOff();

        if (AchievementManager.instance != null)
        {
            AchievementManager.instance.StoreSteamStats();
        }
    }


    /// <summary>
    /// Moves into EliseRoom with simple door sounds; music is stopped and no music is started here.
    /// </summary>
    IEnumerator DoorToEliseFade()
    {
        pauze.pauzeOn();
        //audio
        audioSource.PlayOneShot(openSimpleDoorSound, 1f);
        musicPlayer.StopMusic();
        interactionIsActive = true;
        //fade
        fadeControl.SetBool("Fade", true);
        yield return new WaitForSeconds(1f);
        GameObject.Find("SceneContent").GetComponent<SceneContent>().OnSceneUnload();
        SceneManager.LoadScene("EliseRoom");
        yield return new WaitForSeconds(0.2f);
        fadeControl.SetBool("Fade", false);
        StartCoroutine(ActivateInteractionAgain());

        anim.SetBool("isInteracting", false);
        player.GetComponent<AlisaMovement>().cantMove = false;
        playerUI.GetComponent<EquipmentMenu>().canOpenMenu = true;

        //unpauze
        //audio
        audioSource.PlayOneShot(closeSimpleDoorSound, 1f);
        yield return new WaitForSeconds(0.18f);

        pauze.pauzeOff();

        if (AchievementManager.instance != null)
        {
            AchievementManager.instance.StoreSteamStats();
        }
    }

    /// <summary>
    /// Moves into GardenPart03 and leaves music alone in both directions, so whatever is playing
    /// continues.
    /// </summary>
    IEnumerator DoorToGardenPart3()
    {
        pauze.pauzeOn();
        //audio
        audioSource.PlayOneShot(openDoor02, 1f);
        interactionIsActive = true;
        //fade
        fadeControl.SetBool("Fade", true);
        yield return new WaitForSeconds(1f);
        GameObject.Find("SceneContent").GetComponent<SceneContent>().OnSceneUnload();
        SceneManager.LoadScene("GardenPart03");
        yield return new WaitForSeconds(0.2f);
        fadeControl.SetBool("Fade", false);
        StartCoroutine(ActivateInteractionAgain());

        anim.SetBool("isInteracting", false);
        player.GetComponent<AlisaMovement>().cantMove = false;
        playerUI.GetComponent<EquipmentMenu>().canOpenMenu = true;

        //unpauze
        //audio
        audioSource.PlayOneShot(closeDoor02, 1f);
        // No wait comes before this unpause, so it happens in the same frame as the closing sound,
        // 0.2 s after the load.
        pauze.pauzeOff();

        if (AchievementManager.instance != null)
        {
            AchievementManager.instance.StoreSteamStats();
        }
    }

    /// <summary>
    /// Moves into UpperCorridor and keeps hallwaySong running when it is already the loaded clip.
    /// </summary>
    IEnumerator UpperCorridorFade()
    {
        pauze.pauzeOn();
        //audio
        audioSource.PlayOneShot(openSimpleDoorSound, 1f);
        // Any clip other than hallwaySong is stopped before the fade.
        if (musicPlayer.audioSource.clip != musicPlayer.hallwaySong) { musicPlayer.StopMusic(); }
        interactionIsActive = true;
        //fade
        fadeControl.SetBool("Fade", true);
        yield return new WaitForSeconds(1f);
        GameObject.Find("SceneContent").GetComponent<SceneContent>().OnSceneUnload();
        SceneManager.LoadScene("UpperCorridor");
        yield return new WaitForSeconds(0.2f);
        fadeControl.SetBool("Fade", false);
        StartCoroutine(ActivateInteractionAgain());

        anim.SetBool("isInteracting", false);
        player.GetComponent<AlisaMovement>().cantMove = false;
        playerUI.GetComponent<EquipmentMenu>().canOpenMenu = true;

        //unpauze
        //audio
        audioSource.PlayOneShot(closeSimpleDoorSound, 1f);

        // The wait lets the closing sound start before music changes.
        yield return new WaitForSeconds(0.2f);
        // Starts the hallway song only when another clip is loaded. If hallwaySong is loaded but
        // stopped, this test is false and it is not restarted.
        if (musicPlayer.audioSource.clip != musicPlayer.hallwaySong) { musicPlayer.PlayHallwaySong(); }

        pauze.pauzeOff();

        if (AchievementManager.instance != null)
        {
            AchievementManager.instance.StoreSteamStats();
        }
    }

    /// <summary>
    /// Moves into BallRoom through the big door, keeping ballerinaSong when it is already the clip
    /// and starting it otherwise.
    /// </summary>
    IEnumerator BallRoomFade()
    {
        pauze.pauzeOn();
        //audio
        audioSource.PlayOneShot(openBigDoor, 1f);
        // Any clip other than ballerinaSong is stopped here and replaced after the load.
        if (musicPlayer.audioSource.clip != musicPlayer.ballerinaSong) { musicPlayer.StopMusic(); }
        interactionIsActive = true;
        //fade
        fadeControl.SetBool("Fade", true);
        yield return new WaitForSeconds(1f);
        GameObject.Find("SceneContent").GetComponent<SceneContent>().OnSceneUnload();
        SceneManager.LoadScene("BallRoom");
        yield return new WaitForSeconds(0.2f);
        fadeControl.SetBool("Fade", false);
        StartCoroutine(ActivateInteractionAgain());

        anim.SetBool("isInteracting", false);
        player.GetComponent<AlisaMovement>().cantMove = false;
        playerUI.GetComponent<EquipmentMenu>().canOpenMenu = true;

        //unpauze
        //audio
        audioSource.PlayOneShot(closeBigDoor, 1f);

        yield return new WaitForSeconds(0.2f);
        // Not called when ballerinaSong is already the clip, so that song is never restarted by
        // this transition.
        if (musicPlayer.audioSource.clip != musicPlayer.ballerinaSong) { musicPlayer.PlayBallerinaMusic(); }

        pauze.pauzeOff();

        if (AchievementManager.instance != null)
        {
            AchievementManager.instance.StoreSteamStats();
        }
    }

    /// <summary>
    /// Moves into MusicRoom; from Library it uses the simple door, and from any other scene the big
    /// door.
    /// </summary>
    IEnumerator MusicRoomFade()
    {
        pauze.pauzeOn();
        //audio
        int doorType;
        // The source scene is read before LoadScene, as in the other door-type checks.
        if (SceneManager.GetActiveScene().name == "Library")
        {
            doorType = 0;
        }
        else { doorType = 1; }

        if (doorType == 1)
        {
            audioSource.PlayOneShot(openBigDoor, 1f);
        }
        else {
            audioSource.PlayOneShot(openSimpleDoorSound, 1f);
        }
        // Keeps ballerinaSong running when it is already the clip and stops anything else.
        if (musicPlayer.audioSource.clip != musicPlayer.ballerinaSong) { musicPlayer.StopMusic(); }
        interactionIsActive = true;
        //fade
        fadeControl.SetBool("Fade", true);
        yield return new WaitForSeconds(1f);
        GameObject.Find("SceneContent").GetComponent<SceneContent>().OnSceneUnload();
        SceneManager.LoadScene("MusicRoom");
        yield return new WaitForSeconds(0.2f);
        fadeControl.SetBool("Fade", false);
        StartCoroutine(ActivateInteractionAgain());

        anim.SetBool("isInteracting", false);
        player.GetComponent<AlisaMovement>().cantMove = false;
        playerUI.GetComponent<EquipmentMenu>().canOpenMenu = true;

        //unpauze
        //audio

        if (doorType == 1)
        {
            audioSource.PlayOneShot(closeBigDoor, 1f);
        }
        else
        {
            audioSource.PlayOneShot(closeSimpleDoorSound, 1f);
        }

        yield return new WaitForSeconds(0.2f);
        // From a big-door source, ballerina music starts only if another clip was loaded. From
        // Library it is always started, even when ballerinaSong was kept at the earlier step. A
        // Library clip that is not ballerinaSong is first stopped there and then replaced here.
        if (musicPlayer.audioSource.clip != musicPlayer.ballerinaSong && doorType == 1) { musicPlayer.PlayBallerinaMusic(); }
        else if (doorType == 0) { musicPlayer.PlayBallerinaMusic(); }

        pauze.pauzeOff();

        if (AchievementManager.instance != null)
        {
            AchievementManager.instance.StoreSteamStats();
        }
    }

    /// <summary>
    /// Moves into MachineRoom with simple door sounds; music is stopped and no music is started
    /// here.
    /// </summary>
    IEnumerator MachineRoomFade()
    {
        pauze.pauzeOn();
        //audio
        audioSource.PlayOneShot(openSimpleDoorSound, 1f);
        musicPlayer.StopMusic();
        interactionIsActive = true;
        //fade
        fadeControl.SetBool("Fade", true);
        yield return new WaitForSeconds(1f);
        GameObject.Find("SceneContent").GetComponent<SceneContent>().OnSceneUnload();
        SceneManager.LoadScene("MachineRoom");
        yield return new WaitForSeconds(0.2f);
        fadeControl.SetBool("Fade", false);
        StartCoroutine(ActivateInteractionAgain());

        anim.SetBool("isInteracting", false);
        player.GetComponent<AlisaMovement>().cantMove = false;
        playerUI.GetComponent<EquipmentMenu>().canOpenMenu = true;

        //unpauze
        //audio
        audioSource.PlayOneShot(closeSimpleDoorSound, 1f);

        yield return new WaitForSeconds(0.18f);

        pauze.pauzeOff();

        if (AchievementManager.instance != null)
        {
            AchievementManager.instance.StoreSteamStats();
        }
    }

    /// <summary>
    /// Moves into Library with simple door sounds; music is stopped and no music is started here.
    /// </summary>
    IEnumerator LibraryFade()
    {
        pauze.pauzeOn();
        //audio
        audioSource.PlayOneShot(openSimpleDoorSound, 1f);
        musicPlayer.StopMusic();
        interactionIsActive = true;
        //fade
        fadeControl.SetBool("Fade", true);
        yield return new WaitForSeconds(1f);
        GameObject.Find("SceneContent").GetComponent<SceneContent>().OnSceneUnload();
        SceneManager.LoadScene("Library");
        yield return new WaitForSeconds(0.2f);
        fadeControl.SetBool("Fade", false);
        StartCoroutine(ActivateInteractionAgain());

        anim.SetBool("isInteracting", false);
        player.GetComponent<AlisaMovement>().cantMove = false;
        playerUI.GetComponent<EquipmentMenu>().canOpenMenu = true;

        //unpauze
        //audio
        audioSource.PlayOneShot(closeSimpleDoorSound, 1f);

        yield return new WaitForSeconds(0.18f);

        pauze.pauzeOff();

        if (AchievementManager.instance != null)
        {
            AchievementManager.instance.StoreSteamStats();
        }
    }


    /// <summary>
    /// Moves into GardenEnterance; the sound is a wooden door from Hallway01 and the iron gate from
    /// any other room. The garden music matching boss03Defeated is kept or started.
    /// </summary>
    IEnumerator GardenEnteranceFade()
    {
        // Fixed before LoadScene so the closing sound after the load still matches the room that
        // was left.
        int doorType;
        //0 = Hallway01 ==> GardenEnterance - 1 = ShinyVaseRoom ==> GardenEnterance
        if (SceneManager.GetActiveScene().name == "Hallway01")
        {
            doorType = 0;
        }
        else { doorType = 1; }
        pauze.pauzeOn();
        //audio
        if (doorType == 0)
        {
            audioSource.PlayOneShot(openDoor02, 1f);
        } else
        {
            audioSource.PlayOneShot(openIronGate, 1f);
        }
        // Stops music only when the clip is not the garden song for the current progress. With
        // boss03Defeated false and ironGarden01Song loaded, neither branch fires and the song
        // keeps playing. Both branches read ProgressManager.instance without a null check, so it
        // must be set.
        if (musicPlayer.audioSource.clip != musicPlayer.ironGarden01Song && !ProgressManager.instance.data.boss03Defeated) { musicPlayer.StopMusic(); }
        else if (musicPlayer.audioSource.clip != musicPlayer.ironGarden02Song && ProgressManager.instance.data.boss03Defeated) { musicPlayer.StopMusic(); }
        interactionIsActive = true;
        //fade
        fadeControl.SetBool("Fade", true);
        yield return new WaitForSeconds(1f);
        GameObject.Find("SceneContent").GetComponent<SceneContent>().OnSceneUnload();
        SceneManager.LoadScene("GardenEnterance");
        yield return new WaitForSeconds(0.2f);
        fadeControl.SetBool("Fade", false);
        StartCoroutine(ActivateInteractionAgain());

        anim.SetBool("isInteracting", false);
        player.GetComponent<AlisaMovement>().cantMove = false;
        playerUI.GetComponent<EquipmentMenu>().canOpenMenu = true;

        //unpauze
        //audio
        if (doorType == 0)
        {
            audioSource.PlayOneShot(closeDoor02, 1f);
        }
        else
        {
            audioSource.PlayOneShot(closeIronGate, 1f);
        }

        yield return new WaitForSeconds(0.18f);
        // Starts the progress-matching garden song only when another clip is loaded. This pairs
        // with the earlier stop, so a song kept across the fade is not restarted.
        if (musicPlayer.audioSource.clip != musicPlayer.ironGarden01Song && !ProgressManager.instance.data.boss03Defeated) { musicPlayer.PlayIronGarden01Music(); }
        else if (musicPlayer.audioSource.clip != musicPlayer.ironGarden02Song && ProgressManager.instance.data.boss03Defeated) { musicPlayer.PlayIronGarden02Music(); }
        pauze.pauzeOff();

        if (AchievementManager.instance != null)
        {
            AchievementManager.instance.StoreSteamStats();
        }
    }

    /// <summary>
    /// Moves into GardenPart01 through the iron gate. Music is not stopped beforehand, and
    /// afterwards the progress-matching garden song starts only if another clip is loaded.
    /// </summary>
    IEnumerator GardenPart01Fade()
    {
        pauze.pauzeOn();
        //audio
        audioSource.PlayOneShot(openIronGate, 1f);
        interactionIsActive = true;
        //fade
        fadeControl.SetBool("Fade", true);
        yield return new WaitForSeconds(1f);
        GameObject.Find("SceneContent").GetComponent<SceneContent>().OnSceneUnload();
        SceneManager.LoadScene("GardenPart01");
        yield return new WaitForSeconds(0.2f);
        fadeControl.SetBool("Fade", false);
        StartCoroutine(ActivateInteractionAgain());

        anim.SetBool("isInteracting", false);
        player.GetComponent<AlisaMovement>().cantMove = false;
        playerUI.GetComponent<EquipmentMenu>().canOpenMenu = true;

        //unpauze
        //audio
        audioSource.PlayOneShot(closeIronGate, 1f);

        yield return new WaitForSeconds(0.18f);
        // With boss03Defeated true and ironGarden01Song loaded, the second branch starts
        // ironGarden02Song.
        if (musicPlayer.audioSource.clip != musicPlayer.ironGarden01Song && !ProgressManager.instance.data.boss03Defeated) { musicPlayer.PlayIronGarden01Music(); }
        else if (musicPlayer.audioSource.clip != musicPlayer.ironGarden02Song && ProgressManager.instance.data.boss03Defeated) { musicPlayer.PlayIronGarden02Music(); }
        pauze.pauzeOff();

        if (AchievementManager.instance != null)
        {
            AchievementManager.instance.StoreSteamStats();
        }
    }

    /// <summary>
    /// Moves into GardenPart02 through the iron gate with the same music rule as GardenPart01Fade:
    /// nothing is stopped, and the garden song for the current progress starts only when another
    /// clip is loaded.
    /// </summary>
    IEnumerator GardenPart02Fade()
    {
        pauze.pauzeOn();
        //audio
        audioSource.PlayOneShot(openIronGate, 1f);
        interactionIsActive = true;
        //fade
        fadeControl.SetBool("Fade", true);
        yield return new WaitForSeconds(1f);
        GameObject.Find("SceneContent").GetComponent<SceneContent>().OnSceneUnload();
        SceneManager.LoadScene("GardenPart02");
        yield return new WaitForSeconds(0.2f);
        fadeControl.SetBool("Fade", false);
        StartCoroutine(ActivateInteractionAgain());

        anim.SetBool("isInteracting", false);
        player.GetComponent<AlisaMovement>().cantMove = false;
        playerUI.GetComponent<EquipmentMenu>().canOpenMenu = true;

        //unpauze
        //audio
        audioSource.PlayOneShot(closeIronGate, 1f);
        
        yield return new WaitForSeconds(0.18f);
        if (musicPlayer.audioSource.clip != musicPlayer.ironGarden01Song && !ProgressManager.instance.data.boss03Defeated) { musicPlayer.PlayIronGarden01Music(); }
        else if (musicPlayer.audioSource.clip != musicPlayer.ironGarden02Song && ProgressManager.instance.data.boss03Defeated) { musicPlayer.PlayIronGarden02Music(); }
        pauze.pauzeOff();

        if (AchievementManager.instance != null)
        {
            AchievementManager.instance.StoreSteamStats();
        }
    }

    /// <summary>
    /// Moves into GardenPart04 with the rope sound and no closing sound. Music is stopped at the
    /// start and the progress-matching garden song is started after the load.
    /// </summary>
    IEnumerator RopeGardenPart04Fade()
    {
        pauze.pauzeOn();
        //audio
        audioSource.PlayOneShot(ropeSound, 1f);
        musicPlayer.StopMusic();
        interactionIsActive = true;
        //fade
        fadeControl.SetBool("Fade", true);
        // Waits 3.75 s rather than the 1 s used elsewhere, so the rope sound and the fade run
        // longer before the scene swap.
        yield return new WaitForSeconds(3.75f);
        GameObject.Find("SceneContent").GetComponent<SceneContent>().OnSceneUnload();
        SceneManager.LoadScene("GardenPart04");
        yield return new WaitForSeconds(0.2f);
        fadeControl.SetBool("Fade", false);
        StartCoroutine(ActivateInteractionAgain());

        anim.SetBool("isInteracting", false);
        player.GetComponent<AlisaMovement>().cantMove = false;
        playerUI.GetComponent<EquipmentMenu>().canOpenMenu = true;

        //unpauze
        //audio

        yield return new WaitForSeconds(0.18f);

        // Called without a clip check because music was stopped unconditionally at the start.
        if (!ProgressManager.instance.data.boss03Defeated) { musicPlayer.PlayIronGarden01Music(); }
        else { musicPlayer.PlayIronGarden02Music(); }

            pauze.pauzeOff();

        // Runs the same clip-based check as the other garden fades after unpausing. It calls a
        // play method again only if the loaded clip is not the song matching progress.
        if (musicPlayer.audioSource.clip != musicPlayer.ironGarden01Song && !ProgressManager.instance.data.boss03Defeated) { musicPlayer.PlayIronGarden01Music(); }
        else if (musicPlayer.audioSource.clip != musicPlayer.ironGarden02Song && ProgressManager.instance.data.boss03Defeated) { musicPlayer.PlayIronGarden02Music(); }

        if (AchievementManager.instance != null)
        {
            AchievementManager.instance.StoreSteamStats();
        }
    }

    /// <summary>
    /// Moves into GardenPart05 through the iron gate. Here the unpause comes before the
    /// clip-checked garden music step.
    /// </summary>
    IEnumerator GardenPart05Fade()
    {
        pauze.pauzeOn();
        //audio
        audioSource.PlayOneShot(openIronGate, 1f);
        interactionIsActive = true;
        //fade
        fadeControl.SetBool("Fade", true);
        yield return new WaitForSeconds(1f);
        GameObject.Find("SceneContent").GetComponent<SceneContent>().OnSceneUnload();
        SceneManager.LoadScene("GardenPart05");
        yield return new WaitForSeconds(0.2f);
        fadeControl.SetBool("Fade", false);
        StartCoroutine(ActivateInteractionAgain());

        anim.SetBool("isInteracting", false);
        player.GetComponent<AlisaMovement>().cantMove = false;
        playerUI.GetComponent<EquipmentMenu>().canOpenMenu = true;

        //unpauze
        //audio
        audioSource.PlayOneShot(closeIronGate, 1f);

        yield return new WaitForSeconds(0.18f);
        // Pause is lifted before the music check, unlike GardenPart01Fade and GardenPart02Fade.
        pauze.pauzeOff();
        if (musicPlayer.audioSource.clip != musicPlayer.ironGarden01Song && !ProgressManager.instance.data.boss03Defeated) { musicPlayer.PlayIronGarden01Music(); }
        else if (musicPlayer.audioSource.clip != musicPlayer.ironGarden02Song && ProgressManager.instance.data.boss03Defeated) { musicPlayer.PlayIronGarden02Music(); }

        if (AchievementManager.instance != null)
        {
            AchievementManager.instance.StoreSteamStats();
        }
    }

    /// <summary>
    /// Moves into GardenBossRoom through the iron gate; music is stopped and no music is started
    /// here.
    /// </summary>
    IEnumerator GardenBossFade()
    {
        pauze.pauzeOn();
        //audio
        audioSource.PlayOneShot(openIronGate, 1f);
        musicPlayer.StopMusic();
        interactionIsActive = true;
        //fade
        fadeControl.SetBool("Fade", true);
        yield return new WaitForSeconds(1f);
        GameObject.Find("SceneContent").GetComponent<SceneContent>().OnSceneUnload();
        SceneManager.LoadScene("GardenBossRoom");
        yield return new WaitForSeconds(0.2f);
        fadeControl.SetBool("Fade", false);
        StartCoroutine(ActivateInteractionAgain());

        anim.SetBool("isInteracting", false);
        player.GetComponent<AlisaMovement>().cantMove = false;
        playerUI.GetComponent<EquipmentMenu>().canOpenMenu = true;

        //unpauze
        //audio
        audioSource.PlayOneShot(closeIronGate, 1f);

        yield return new WaitForSeconds(0.18f);
        pauze.pauzeOff();

        if (AchievementManager.instance != null)
        {
            AchievementManager.instance.StoreSteamStats();
        }
    }

    /// <summary>
    /// Moves into GardenBridge and sets music before the fade instead of stopping it. With
    /// boss03Defeated false it plays ironGarden01Song. With boss03Defeated true and
    /// sunnyBridgeActive false it plays ironGarden02Song. When both flags are true, no music call
    /// is made and the current music is left as it is.
    /// </summary>
    IEnumerator GardenBridgeFade()
    {
        pauze.pauzeOn();
        //audio
        audioSource.PlayOneShot(openIronGate, 1f);


        //music is set for the unsolved, after bridge activated its start playing the other bridge music
        if (!ProgressManager.instance.data.boss03Defeated) { musicPlayer.PlayIronGarden01Music(); }
        else if (ProgressManager.instance.data.boss03Defeated && !ProgressManager.instance.data.sunnyBridgeActive) { musicPlayer.PlayIronGarden02Music(); }


        // The flag is raised only after the music choice, which runs while pause is already on.
        interactionIsActive = true;

        //fade
        fadeControl.SetBool("Fade", true);
        yield return new WaitForSeconds(1f);
        GameObject.Find("SceneContent").GetComponent<SceneContent>().OnSceneUnload();
        SceneManager.LoadScene("GardenBridge");
        yield return new WaitForSeconds(0.2f);
        fadeControl.SetBool("Fade", false);
        StartCoroutine(ActivateInteractionAgain());

        anim.SetBool("isInteracting", false);
        player.GetComponent<AlisaMovement>().cantMove = false;
        playerUI.GetComponent<EquipmentMenu>().canOpenMenu = true;

        //unpauze
        //audio
        audioSource.PlayOneShot(closeIronGate, 1f);

        yield return new WaitForSeconds(0.18f);
        pauze.pauzeOff();

        // The same flag logic is repeated after the load, now guarded by a clip check, so a song
        // already started before the fade is not restarted.
        if (musicPlayer.audioSource.clip != musicPlayer.ironGarden01Song && !ProgressManager.instance.data.boss03Defeated) { musicPlayer.PlayIronGarden01Music(); }
        else if (musicPlayer.audioSource.clip != musicPlayer.ironGarden02Song && ProgressManager.instance.data.boss03Defeated && !ProgressManager.instance.data.sunnyBridgeActive) { musicPlayer.PlayIronGarden02Music(); }
            if (AchievementManager.instance != null)
        {
            AchievementManager.instance.StoreSteamStats();
        }
    }

    /// <summary>
    /// Moves into UpperHeaven with three door sounds chosen by the source room, and restarts upper
    /// heaven music unless boss05Ready is set.
    /// </summary>
    IEnumerator UpperHeavenFade()
    {
        // Type 0 is Library, type 1 is ElevatorRoom01 or StairCasesUp01, and every other scene,
        // CandleRoom included, becomes type 2 with the wooden door sounds.
        int doorType;
        //0 = Library ==> UpperHeaven - 1 = ElevatorRoom ==> UpperHeaven - 2 = Candleroom ==> UpperHeaven
        if (SceneManager.GetActiveScene().name == "Library")
        {
            doorType = 0;
        } else { if (SceneManager.GetActiveScene().name == "ElevatorRoom01" || SceneManager.GetActiveScene().name == "StairCasesUp01") { doorType = 1; } else { doorType = 2; } }

        pauze.pauzeOn();
        //audio
        if (doorType == 0)
        {
            audioSource.PlayOneShot(openSimpleDoorSound, 1f);
        }
        else if (doorType == 1)
        {
            audioSource.PlayOneShot(openBigDoor, 1f);
        }
        else if (doorType == 2)
        {
            audioSource.PlayOneShot(openDoor02, 1f);
        }
        // Music is stopped for types 0 and 1 and for CandleRoom; only a type 2 source other than
        // CandleRoom keeps its music running through the fade.
        if (doorType != 2 || SceneManager.GetActiveScene().name == "CandleRoom") { musicPlayer.StopMusic(); }

        interactionIsActive = true;
        //fade
        fadeControl.SetBool("Fade", true);
        yield return new WaitForSeconds(1f);
        GameObject.Find("SceneContent").GetComponent<SceneContent>().OnSceneUnload();
        SceneManager.LoadScene("UpperHeaven");
        yield return new WaitForSeconds(0.2f);
        fadeControl.SetBool("Fade", false);
        StartCoroutine(ActivateInteractionAgain());

        anim.SetBool("isInteracting", false);
        player.GetComponent<AlisaMovement>().cantMove = false;
        // The menu stays closed after this transition, as in ArchiveFade and CandleRoomFade, while
        // the other transitions reopen it.
        playerUI.GetComponent<EquipmentMenu>().canOpenMenu = false;

        //unpauze
        //audio
        if (doorType == 0)
        {
            audioSource.PlayOneShot(closeSimpleDoorSound, 1f);
        }
        else if (doorType == 1)
        {
            audioSource.PlayOneShot(closeBigDoor, 1f);
        }
        else if (doorType == 2)
        {
            audioSource.PlayOneShot(closeDoor02, 1f);
        }
        yield return new WaitForSeconds(0.2f);
        // With boss05Ready true, nothing here starts music, so a source whose music was stopped
        // above enters in silence.
        if (!ProgressManager.instance.data.boss05Ready)
        {
            // From Library or the elevator and stair rooms the song is always started. From a type
            // 2 room it starts only when another clip is loaded, so a kept upper heaven song is
            // not restarted.
            if(doorType != 2 || musicPlayer.audioSource.clip != musicPlayer.upperHeavenSong) { musicPlayer.PlayUpperHeavenMusic(); }

        }

        pauze.pauzeOff();

        if (AchievementManager.instance != null)
        {
            AchievementManager.instance.StoreSteamStats();
        }
    }

    /// <summary>
    /// Moves into Archive with simple door sounds, stops music without starting any, and leaves the
    /// equipment menu closed.
    /// </summary>
    IEnumerator ArchiveFade()
    {
        pauze.pauzeOn();
        //audio
        audioSource.PlayOneShot(openSimpleDoorSound, 1f);
        musicPlayer.StopMusic();
        interactionIsActive = true;
        //fade
        fadeControl.SetBool("Fade", true);
        yield return new WaitForSeconds(1f);
        GameObject.Find("SceneContent").GetComponent<SceneContent>().OnSceneUnload();
        SceneManager.LoadScene("Archive");
        yield return new WaitForSeconds(0.2f);
        fadeControl.SetBool("Fade", false);
        StartCoroutine(ActivateInteractionAgain());

        anim.SetBool("isInteracting", false);
        player.GetComponent<AlisaMovement>().cantMove = false;
        // Menu access is turned off here rather than restored.
        playerUI.GetComponent<EquipmentMenu>().canOpenMenu = false;

        //unpauze
        //audio
        audioSource.PlayOneShot(closeSimpleDoorSound, 1f);

        yield return new WaitForSeconds(0.2f);

        pauze.pauzeOff();

        if (AchievementManager.instance != null)
        {
            AchievementManager.instance.StoreSteamStats();
        }
    }

    /// <summary>
    /// Moves into CandleRoom through the wooden door. Music is stopped first and candle room music
    /// is started unconditionally after the load.
    /// </summary>
    IEnumerator CandleRoomFade()
    {
        pauze.pauzeOn();
        //audio
        audioSource.PlayOneShot(openDoor02, 1f);
        musicPlayer.StopMusic();
        interactionIsActive = true;
        //fade
        fadeControl.SetBool("Fade", true);
        yield return new WaitForSeconds(1f);
        GameObject.Find("SceneContent").GetComponent<SceneContent>().OnSceneUnload();
        SceneManager.LoadScene("CandleRoom");
        yield return new WaitForSeconds(0.2f);
        fadeControl.SetBool("Fade", false);
        StartCoroutine(ActivateInteractionAgain());

        anim.SetBool("isInteracting", false);
        player.GetComponent<AlisaMovement>().cantMove = false;
        // Menu access stays off after entering this room as well.
        playerUI.GetComponent<EquipmentMenu>().canOpenMenu = false;

        //unpauze
        //audio
        audioSource.PlayOneShot(closeDoor02, 1f);

        yield return new WaitForSeconds(0.2f);
        // No clip check is needed because music was always stopped before the fade.
        musicPlayer.PlayCandleRoomMusic();

        pauze.pauzeOff();

        if (AchievementManager.instance != null)
        {
            AchievementManager.instance.StoreSteamStats();
        }
    }
}
