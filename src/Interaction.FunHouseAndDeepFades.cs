/*
 * Moves the player between scenes with a door transition. Each coroutine follows the same path:
 * pause with pauze, play an opening sound, stop or keep the music, raise the animator's Fade flag,
 * wait, tell the outgoing scene's SceneContent to unload, and load a fixed target scene. After the
 * load it lowers Fade, gives control back to the player and the menu, plays a closing sound and
 * picks music for the new scene. Unity ends a coroutine when its object is destroyed, so the steps
 * after LoadScene need this component to outlive the scene change. Some routines read the active
 * scene name first to choose matching door sounds.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.SceneManagement;

public partial class Interaction : MonoBehaviour
{
    /// <summary>
    /// This is a coroutine and must be run with StartCoroutine. Calling it directly only builds the
    /// iterator and runs none of its steps.
    /// </summary>
    private IEnumerator ToEpicenterFade ()
    {
        // The paused state is entered before any sound or fade starts. It is left only near the
        // end, so it spans the whole scene change, including the load.
        pauze.pauzeOn();

        // PlayOneShot at volume 1 lets the door sound overlap whatever else the same source is
        // playing instead of replacing its clip.
        audioSource.PlayOneShot(openDoor02, 1f);
        musicPlayer.StopMusic();

        // This file only ever sets this flag to true. Every routine sets it before the fade, and
        // none of them clears it.
        interactionIsActive = true;
            // The scene swap happens one second after Fade is raised, so any animation driven by
            // this flag has that long to play over the old scene.
            fadeControl.SetBool("Fade", true);
            yield return new WaitForSeconds(1f);

            // Stop map efects
            GameObject.Find("SceneContent").GetComponent<SceneContent>().OnSceneUnload();

            // OnSceneUnload on the outgoing scene's SceneContent runs just before this load, while
            // that object still exists. GameObject.Find returns null when no active object has
            // that name, and the chained call then throws, which ends the coroutine before the
            // load.
            SceneManager.LoadScene("Epicenter");
            // LoadScene in single mode completes on a later frame, and this wait gives the new
            // scene time to appear before Fade is lowered. Everything from here on runs only if
            // this component's object survives the load.
            yield return new WaitForSeconds(0.2f);

            // Lowering Fade reveals the newly loaded scene.
            fadeControl.SetBool("Fade", false);
            // ActivateInteractionAgain is started, not awaited, so the lines below run in this
            // same frame.
            StartCoroutine(ActivateInteractionAgain());
            // Control comes back only after the reveal, in this order: the animator leaves its
            // interacting state, movement unlocks, and the equipment menu may open again. Each
            // GetComponent call expects the component to be on player or on playerUI.
            anim.SetBool("isInteracting", false);
            player.GetComponent<AlisaMovement>().cantMove = false;
        playerUI.GetComponent<EquipmentMenu>().canOpenMenu = true;

        // The close sound plays when the player already has control, which is about 1.2 s after
        // the open sound.
        audioSource.PlayOneShot(closeDoor02, 1f);

        // With 0.18 s here, the fun house track starts roughly 1.38 s after the transition began.
        yield return new WaitForSeconds(0.18f);
        musicPlayer.PlayFunHouseMusic();

        // Unpausing comes after the new track is started, so the music begins while the game is
        // still in the paused state.
        pauze.pauzeOff();

        // When no AchievementManager instance exists, the stats call is skipped. By this point the
        // transition has already finished.
        if (AchievementManager.instance != null)
        {
            AchievementManager.instance.StoreSteamStats();
        }
    }

    // Desde comienzo pasillo a segunda parte pasillo

    private IEnumerator Corridor02Fade()
    {
        // Same sequence as the Epicenter transition. Only the target scene, the final wait and the
        // track chosen after the close sound differ.
        pauze.pauzeOn();

        audioSource.PlayOneShot(openDoor02, 1f);
        musicPlayer.StopMusic();

        interactionIsActive = true;
        fadeControl.SetBool("Fade", true);

        // The outgoing corridor stays visible under the fade for this one second before its
        // content is unloaded.
        yield return new WaitForSeconds(1f);

        // Stop map efects
        GameObject.Find("SceneContent").GetComponent<SceneContent>().OnSceneUnload();

        SceneManager.LoadScene("Corridor02");

        // This 0.2 s, plus the 0.2 s after the close sound, puts the corridor music about 0.4 s
        // after the load call.
        yield return new WaitForSeconds(0.2f);
        fadeControl.SetBool("Fade", false);

        StartCoroutine(ActivateInteractionAgain());
        anim.SetBool("isInteracting", false);

        player.GetComponent<AlisaMovement>().cantMove = false;
        playerUI.GetComponent<EquipmentMenu>().canOpenMenu = true;

        audioSource.PlayOneShot(closeDoor02, 1f);

        yield return new WaitForSeconds(0.2f);
        // The same fun corridor track is also used when entering Corridor03.
        musicPlayer.PlayFunCorridorMusic();

        pauze.pauzeOff();

        if (AchievementManager.instance != null)
        {
            AchievementManager.instance.StoreSteamStats();
        }
    }

    // De pasillo a sala gravedad

    private IEnumerator SpaceRoomFade()
    {
        // The space room transition differs from the plain pattern only in the music it chooses
        // after arrival.
        pauze.pauzeOn();

        audioSource.PlayOneShot(openDoor02, 1f);
        musicPlayer.StopMusic();

        interactionIsActive = true;
        fadeControl.SetBool("Fade", true);

        yield return new WaitForSeconds(1f);

        // Stop map efects
        GameObject.Find("SceneContent").GetComponent<SceneContent>().OnSceneUnload();

        SceneManager.LoadScene("SpaceRoom");

        yield return new WaitForSeconds(0.2f);
        fadeControl.SetBool("Fade", false);

        StartCoroutine(ActivateInteractionAgain());
        anim.SetBool("isInteracting", false);

        player.GetComponent<AlisaMovement>().cantMove = false;
        playerUI.GetComponent<EquipmentMenu>().canOpenMenu = true;

        audioSource.PlayOneShot(closeDoor02, 1f);

        yield return new WaitForSeconds(0.1f);
        // This needs ProgressManager.instance to be set, because it is read here without a null
        // check. A stage of exactly 2 leaves the music stopped, while any other value, such as 0,
        // 1 or 3, starts the space room track.
        if (ProgressManager.instance.data.spaceRoomStage != 2)
        {
            musicPlayer.PlaySpaceRoomMusic();
        }
        else
        {
            // Final
            musicPlayer.StopMusic();
        }

        // Splitting the wait into two 0.1 s steps still totals 0.2 s between the close sound and
        // pauzeOff.
        yield return new WaitForSeconds(0.1f);

        pauze.pauzeOff();

        if (AchievementManager.instance != null)
        {
            AchievementManager.instance.StoreSteamStats();
        }
    }

    // De pasillo a backstage

    private IEnumerator BackStageFade()
    {
        pauze.pauzeOn();

        // Cloth door sounds replace openDoor02/closeDoor02 here, and the matching closeClothDoor
        // plays after the load.
        audioSource.PlayOneShot(openClothDoor, 1f);
        musicPlayer.StopMusic();

        interactionIsActive = true;
        fadeControl.SetBool("Fade", true);

        yield return new WaitForSeconds(1f);

        // Stop map efects
        GameObject.Find("SceneContent").GetComponent<SceneContent>().OnSceneUnload();

        SceneManager.LoadScene("BackStage");

        yield return new WaitForSeconds(0.2f);
        fadeControl.SetBool("Fade", false);

        StartCoroutine(ActivateInteractionAgain());
        anim.SetBool("isInteracting", false);

        player.GetComponent<AlisaMovement>().cantMove = false;
        playerUI.GetComponent<EquipmentMenu>().canOpenMenu = true;

        audioSource.PlayOneShot(closeClothDoor, 1f);

        // No track is started after the music was stopped at the beginning, so the backstage opens
        // without music from this routine.
        yield return new WaitForSeconds(0.18f);

        pauze.pauzeOff();

        if (AchievementManager.instance != null)
        {
            AchievementManager.instance.StoreSteamStats();
        }
    }

    // De pasillo a sala operaciones

    private IEnumerator OperationRoomFade()
    {
        pauze.pauzeOn();

        audioSource.PlayOneShot(openDoor02, 1f);
        musicPlayer.StopMusic();

        interactionIsActive = true;
        fadeControl.SetBool("Fade", true);

        yield return new WaitForSeconds(1f);

        // Stop map efects
        GameObject.Find("SceneContent").GetComponent<SceneContent>().OnSceneUnload();

        // OperationRoom is loaded under the same fade timing: one second out, 0.2 s before the
        // reveal.
        SceneManager.LoadScene("OperationRoom");

        yield return new WaitForSeconds(0.2f);
        fadeControl.SetBool("Fade", false);

        StartCoroutine(ActivateInteractionAgain());
        anim.SetBool("isInteracting", false);

        player.GetComponent<AlisaMovement>().cantMove = false;
        playerUI.GetComponent<EquipmentMenu>().canOpenMenu = true;

        audioSource.PlayOneShot(closeDoor02, 1f);

        yield return new WaitForSeconds(0.2f);
        // The operation room track starts 0.2 s after the close sound.
        musicPlayer.PlayOperationRoomMusic();

        pauze.pauzeOff();

        if (AchievementManager.instance != null)
        {
            AchievementManager.instance.StoreSteamStats();
        }
    }

    // De paduano a acontecimiento armario monstruos

    private IEnumerator CurtainRoomFade()
    {
        pauze.pauzeOn();

        audioSource.PlayOneShot(openDoor02, 1f);
        musicPlayer.StopMusic();

        interactionIsActive = true;
        fadeControl.SetBool("Fade", true);

        yield return new WaitForSeconds(1f);

        // Stop map efects
        GameObject.Find("SceneContent").GetComponent<SceneContent>().OnSceneUnload();

        SceneManager.LoadScene("CurtainRoom");

        yield return new WaitForSeconds(0.2f);
        // StopMusic is called a second time after the load, and nothing is started afterwards. The
        // curtain room therefore opens without music from this routine.
        musicPlayer.StopMusic();
        fadeControl.SetBool("Fade", false);

        StartCoroutine(ActivateInteractionAgain());
        anim.SetBool("isInteracting", false);

        player.GetComponent<AlisaMovement>().cantMove = false;
        playerUI.GetComponent<EquipmentMenu>().canOpenMenu = true;

        audioSource.PlayOneShot(closeDoor02, 1f);

        yield return new WaitForSeconds(0.18f);

        pauze.pauzeOff();

        if (AchievementManager.instance != null)
        {
            AchievementManager.instance.StoreSteamStats();
        }
    }

    // De paduano a boxes

    private IEnumerator BoxesRoomFade()
    {
        pauze.pauzeOn();

        audioSource.PlayOneShot(openDoor02, 1f);
        musicPlayer.StopMusic();

        interactionIsActive = true;
        fadeControl.SetBool("Fade", true);

        yield return new WaitForSeconds(1f);

        // Stop map efects
        GameObject.Find("SceneContent").GetComponent<SceneContent>().OnSceneUnload();

        // The scene loaded is BoxesRoom, while the track chosen after arrival is the push cage
        // music.
        SceneManager.LoadScene("BoxesRoom");

        yield return new WaitForSeconds(0.2f);
        fadeControl.SetBool("Fade", false);

        StartCoroutine(ActivateInteractionAgain());
        anim.SetBool("isInteracting", false);

        player.GetComponent<AlisaMovement>().cantMove = false;
        playerUI.GetComponent<EquipmentMenu>().canOpenMenu = true;

        audioSource.PlayOneShot(closeDoor02, 1f);

        yield return new WaitForSeconds(0.2f);
        // This call runs 0.2 s after the close sound and just before pauzeOff.
        musicPlayer.PlayPushCageMusic();

        pauze.pauzeOff();

        if (AchievementManager.instance != null)
        {
            AchievementManager.instance.StoreSteamStats();
        }
    }

    // De Pasillo a Pasillo 01

    private IEnumerator Corridor01Fade()
    {
        pauze.pauzeOn();

        audioSource.PlayOneShot(openDoor02, 1f);
        musicPlayer.StopMusic();

        interactionIsActive = true;
        fadeControl.SetBool("Fade", true);

        yield return new WaitForSeconds(1f);

        // Stop map efects
        GameObject.Find("SceneContent").GetComponent<SceneContent>().OnSceneUnload();

        // Corridor01 gets no music call after arrival. It keeps the silence left by the StopMusic
        // at the start.
        SceneManager.LoadScene("Corridor01");

        yield return new WaitForSeconds(0.2f);
        fadeControl.SetBool("Fade", false);

        StartCoroutine(ActivateInteractionAgain());
        anim.SetBool("isInteracting", false);

        player.GetComponent<AlisaMovement>().cantMove = false;
        playerUI.GetComponent<EquipmentMenu>().canOpenMenu = true;

        audioSource.PlayOneShot(closeDoor02, 1f);

        yield return new WaitForSeconds(0.18f);

        pauze.pauzeOff();

        if (AchievementManager.instance != null)
        {
            AchievementManager.instance.StoreSteamStats();
        }
    }

    // Salir del backstage al pasillo de entrada del epicentro

    private IEnumerator ExitBackStageFade()
    {
        pauze.pauzeOn();

        audioSource.PlayOneShot(openClothDoor, 1f);
        musicPlayer.StopMusic();

        interactionIsActive = true;
        fadeControl.SetBool("Fade", true);

        yield return new WaitForSeconds(1f);

        // Stop map efects
        GameObject.Find("SceneContent").GetComponent<SceneContent>().OnSceneUnload();

        // This has the same target as the first Epicenter transition, but with cloth door sounds
        // and 0.2 s instead of 0.18 s before the fun house track.
        SceneManager.LoadScene("Epicenter");

        yield return new WaitForSeconds(0.2f);
        fadeControl.SetBool("Fade", false);

        StartCoroutine(ActivateInteractionAgain());
        anim.SetBool("isInteracting", false);

        player.GetComponent<AlisaMovement>().cantMove = false;
        playerUI.GetComponent<EquipmentMenu>().canOpenMenu = true;

        audioSource.PlayOneShot(closeClothDoor, 1f);

        yield return new WaitForSeconds(0.2f);
        // The fun house track restarts here because the music was stopped before leaving the
        // backstage.
        musicPlayer.PlayFunHouseMusic();

        pauze.pauzeOff();

        if (AchievementManager.instance != null)
        {
            AchievementManager.instance.StoreSteamStats();
        }
    }

    // Salir del backstage a la habitacion de vigilancia

    private IEnumerator NightWatchFade()
    {
        pauze.pauzeOn();

        audioSource.PlayOneShot(openDoor02, 1f);
        musicPlayer.StopMusic();

        interactionIsActive = true;
        fadeControl.SetBool("Fade", true);

        yield return new WaitForSeconds(1f);

        // Stop map efects
        GameObject.Find("SceneContent").GetComponent<SceneContent>().OnSceneUnload();

        // NightWatchRoom is entered with standard door sounds and no music call after arrival.
        SceneManager.LoadScene("NightWatchRoom");

        yield return new WaitForSeconds(0.2f);
        fadeControl.SetBool("Fade", false);

        StartCoroutine(ActivateInteractionAgain());
        anim.SetBool("isInteracting", false);

        player.GetComponent<AlisaMovement>().cantMove = false;
        playerUI.GetComponent<EquipmentMenu>().canOpenMenu = true;

        audioSource.PlayOneShot(closeDoor02, 1f);

        yield return new WaitForSeconds(0.18f);

        pauze.pauzeOff();

        if (AchievementManager.instance != null)
        {
            AchievementManager.instance.StoreSteamStats();
        }
    }

    // De pasillo a cuarto del reloj

    private IEnumerator ClockRoomFade()
    {
        pauze.pauzeOn();

        audioSource.PlayOneShot(openDoor02, 1f);
        musicPlayer.StopMusic();

        interactionIsActive = true;
        fadeControl.SetBool("Fade", true);

        yield return new WaitForSeconds(1f);

        // Stop map efects
        GameObject.Find("SceneContent").GetComponent<SceneContent>().OnSceneUnload();

        // ClockRoom, like NightWatchRoom, starts no track, so it opens silent after the initial
        // StopMusic.
        SceneManager.LoadScene("ClockRoom");

        yield return new WaitForSeconds(0.2f);
        fadeControl.SetBool("Fade", false);

        StartCoroutine(ActivateInteractionAgain());
        anim.SetBool("isInteracting", false);

        player.GetComponent<AlisaMovement>().cantMove = false;
        playerUI.GetComponent<EquipmentMenu>().canOpenMenu = true;

        audioSource.PlayOneShot(closeDoor02, 1f);

        yield return new WaitForSeconds(0.18f);

        pauze.pauzeOff();

        if (AchievementManager.instance != null)
        {
            AchievementManager.instance.StoreSteamStats();
        }
    }

    // De pasillo a pasillo 03

    private IEnumerator Corridor03Fade()
    {
        pauze.pauzeOn();

        audioSource.PlayOneShot(openDoor02, 1f);
        musicPlayer.StopMusic();

        interactionIsActive = true;
        fadeControl.SetBool("Fade", true);

        yield return new WaitForSeconds(1f);

        // Stop map efects
        GameObject.Find("SceneContent").GetComponent<SceneContent>().OnSceneUnload();

        // Corridor03 ends with the same fun corridor track as Corridor02.
        SceneManager.LoadScene("Corridor03");

        yield return new WaitForSeconds(0.2f);
        fadeControl.SetBool("Fade", false);

        StartCoroutine(ActivateInteractionAgain());
        anim.SetBool("isInteracting", false);

        player.GetComponent<AlisaMovement>().cantMove = false;
        playerUI.GetComponent<EquipmentMenu>().canOpenMenu = true;

        audioSource.PlayOneShot(closeDoor02, 1f);

        yield return new WaitForSeconds(0.2f);
        musicPlayer.PlayFunCorridorMusic();

        pauze.pauzeOff();

        if (AchievementManager.instance != null)
        {
            AchievementManager.instance.StoreSteamStats();
        }
    }

    // De pasillo a sala bar / parque noche

    private IEnumerator WarmRoomFade()
    {
        pauze.pauzeOn();

        int doorType;
        // The active scene is read before LoadScene, because afterwards it reports the new scene.
        // Keeping the result in doorType lets the arrival sound match the door used to leave.
        if (SceneManager.GetActiveScene().name == "DevilRoom")
        {
            // Leaving DevilRoom gives doorType 1 and the iron gate sounds. Any other source scene
            // gives 0 and the standard door sounds.
            doorType = 1;
        }
        else
        {
            doorType = 0;
        }

        if (doorType == 0)
        {
            audioSource.PlayOneShot(openDoor02, 1f);
        }
        else
        {
            audioSource.PlayOneShot(openIronGate, 1f);
        }

        // Music is stopped whichever door type was chosen, and this routine does not start any
        // track after arrival.
        musicPlayer.StopMusic();

        interactionIsActive = true;
        fadeControl.SetBool("Fade", true);

        yield return new WaitForSeconds(1f);

        // Stop map efects
        GameObject.Find("SceneContent").GetComponent<SceneContent>().OnSceneUnload();

        SceneManager.LoadScene("WarmRoom");

        yield return new WaitForSeconds(0.2f);
        fadeControl.SetBool("Fade", false);

        StartCoroutine(ActivateInteractionAgain());
        anim.SetBool("isInteracting", false);

        player.GetComponent<AlisaMovement>().cantMove = false;
        playerUI.GetComponent<EquipmentMenu>().canOpenMenu = true;

        // The same doorType picks the closing sound: 1 gives closeIronGate and 0 gives
        // closeDoor02, so the pair always matches.
        if (doorType == 0)
        {
            audioSource.PlayOneShot(closeDoor02, 1f);
        }
        else
        {
            audioSource.PlayOneShot(closeIronGate, 1f);
        }

        yield return new WaitForSeconds(0.18f);

        pauze.pauzeOff();

        if (AchievementManager.instance != null)
        {
            AchievementManager.instance.StoreSteamStats();
        }
    }

    // De pasillo a cuarto de maquillaje

    private IEnumerator MakeUpRoomFade()
    {
        pauze.pauzeOn();

        audioSource.PlayOneShot(openDoor02, 1f);
        musicPlayer.StopMusic();

        interactionIsActive = true;
        fadeControl.SetBool("Fade", true);

        yield return new WaitForSeconds(1f);

        // Stop map efects
        GameObject.Find("SceneContent").GetComponent<SceneContent>().OnSceneUnload();

        // MakeUpRoom uses the plain pattern with standard door sounds and no music call after
        // arrival.
        SceneManager.LoadScene("MakeUpRoom");

        yield return new WaitForSeconds(0.2f);
        fadeControl.SetBool("Fade", false);

        StartCoroutine(ActivateInteractionAgain());
        anim.SetBool("isInteracting", false);

        player.GetComponent<AlisaMovement>().cantMove = false;
        playerUI.GetComponent<EquipmentMenu>().canOpenMenu = true;

        audioSource.PlayOneShot(closeDoor02, 1f);

        yield return new WaitForSeconds(0.18f);

        pauze.pauzeOff();

        if (AchievementManager.instance != null)
        {
            AchievementManager.instance.StoreSteamStats();
        }
    }

    // Ir al pasillo profundo

    private IEnumerator DeepCorridorFade()
    {
        // doorType is chosen by source scene. StairCasesDown01 gives 0, ElevatorRoom01 gives 1,
        // DeepMaze gives 2, Sanctum or WaterHolesRoom gives 4, and any other scene gives 3. Values
        // 3 and 4 fall into the same final else branches, so leaving Sanctum sounds the same as
        // leaving an unlisted scene.
        int doorType;
        if (SceneManager.GetActiveScene().name == "StairCasesDown01")
        {
            doorType = 0;
        }
        else if (SceneManager.GetActiveScene().name == "ElevatorRoom01")
        {
            doorType = 1;
        }
        else if (SceneManager.GetActiveScene().name == "DeepMaze")
        {
            doorType = 2;
        }
        else if (SceneManager.GetActiveScene().name == "Sanctum" || SceneManager.GetActiveScene().name == "WaterHolesRoom")
        {
            doorType = 4;
        }
        else
        {
            doorType = 3;
        }

        // Pause begins after the scene name checks here. The checks only read the active scene and
        // do not depend on the paused state.
        pauze.pauzeOn();

        if (doorType == 0)
        {
            audioSource.PlayOneShot(openSimpleDoor_InWater, 1f);
        }
        else if (doorType == 1)
        {
            audioSource.PlayOneShot(openBigDoorInWater, 1f);
        }
        else if (doorType == 2)
        {
            audioSource.PlayOneShot(openSimpleDoorSound, 1f);
        }
        else
        {
            audioSource.PlayOneShot(openWaterDoor_NoWater, 1f);
        }

        // Music is stopped only when something other than deepCorridorSong is playing. If the deep
        // corridor song is already on, it runs on through the door. If another track is playing,
        // it is cut before the fade.
        if (musicAudio.clip != musicPlayer.deepCorridorSong && musicAudio.isPlaying)
        {
            musicPlayer.StopMusic();
        }

        interactionIsActive = true;
        fadeControl.SetBool("Fade", true);

        yield return new WaitForSeconds(1f);

        // Stop map efects
        GameObject.Find("SceneContent").GetComponent<SceneContent>().OnSceneUnload();

        SceneManager.LoadScene("LowerCorridor");

        yield return new WaitForSeconds(0.2f);
        fadeControl.SetBool("Fade", false);

        StartCoroutine(ActivateInteractionAgain());
        anim.SetBool("isInteracting", false);

        player.GetComponent<AlisaMovement>().cantMove = false;
        playerUI.GetComponent<EquipmentMenu>().canOpenMenu = true;

        // The closing sound mirrors the opening one through the same doorType. For example, 1
        // gives closeBigDoorInWater after openBigDoorInWater.
        if (doorType == 0)
        {
            audioSource.PlayOneShot(closeSimpleDoor_InWater, 1f);
        }
        else if (doorType == 1)
        {
            audioSource.PlayOneShot(closeBigDoorInWater, 1f);
        }
        else if (doorType == 2)
        {
            audioSource.PlayOneShot(closeSimpleDoorSound, 1f);
        }
        else
        {
            audioSource.PlayOneShot(closeWaterDoor_NoWater, 1f);
        }

        yield return new WaitForSeconds(0.2f);

        // The track is started only when musicAudio is silent. A deep corridor song kept running
        // at the start is therefore not restarted from the beginning.
        if (!musicAudio.isPlaying)
        {
            musicPlayer.PlayDeepCorridorMusic();
        }

        pauze.pauzeOff();

        if (AchievementManager.instance != null)
        {
            AchievementManager.instance.StoreSteamStats();
        }
    }

    // Ir al pasillo profundo donde hay que romper la estatua

    private IEnumerator DeepCorridorFade02()
    {
        pauze.pauzeOn();

        // This second route into LowerCorridor uses big door sounds and never touches the music.
        // Nothing is stopped before the load and nothing is started after it, so the current track
        // carries on.
        audioSource.PlayOneShot(openBigDoor, 1f);

        interactionIsActive = true;
        fadeControl.SetBool("Fade", true);

        yield return new WaitForSeconds(1f);

        // Stop map efects
        GameObject.Find("SceneContent").GetComponent<SceneContent>().OnSceneUnload();

        SceneManager.LoadScene("LowerCorridor");

        yield return new WaitForSeconds(0.2f);
        fadeControl.SetBool("Fade", false);

        StartCoroutine(ActivateInteractionAgain());
        anim.SetBool("isInteracting", false);

        player.GetComponent<AlisaMovement>().cantMove = false;
        playerUI.GetComponent<EquipmentMenu>().canOpenMenu = true;

        // The closing big door sound pairs with the openBigDoor played before the fade.
        audioSource.PlayOneShot(closeBigDoor, 1f);

        yield return new WaitForSeconds(0.18f);

        pauze.pauzeOff();

        if (AchievementManager.instance != null)
        {
            AchievementManager.instance.StoreSteamStats();
        }
    }

    // Ir del pasillo profundo al baño verde

    private IEnumerator GreenBathroomFade()
    {
        pauze.pauzeOn();

        // The water-door-without-water sounds are used for both leaving and arriving here.
        audioSource.PlayOneShot(openWaterDoor_NoWater, 1f);
        musicPlayer.StopMusic();

        interactionIsActive = true;
        fadeControl.SetBool("Fade", true);

        yield return new WaitForSeconds(1f);

        // Stop map efects
        GameObject.Find("SceneContent").GetComponent<SceneContent>().OnSceneUnload();

        SceneManager.LoadScene("GreenBathroom");

        yield return new WaitForSeconds(0.2f);
        fadeControl.SetBool("Fade", false);

        StartCoroutine(ActivateInteractionAgain());
        anim.SetBool("isInteracting", false);

        player.GetComponent<AlisaMovement>().cantMove = false;
        playerUI.GetComponent<EquipmentMenu>().canOpenMenu = true;

        audioSource.PlayOneShot(closeWaterDoor_NoWater, 1f);

        yield return new WaitForSeconds(0.18f);

        // No track is started for GreenBathroom. It keeps the silence from the StopMusic at the
        // start.
        pauze.pauzeOff();

        if (AchievementManager.instance != null)
        {
            AchievementManager.instance.StoreSteamStats();
        }
    }

    // Ir del pasillo profundo a la sala del spa

    private IEnumerator SpaRoomFade()
    {
        pauze.pauzeOn();

        audioSource.PlayOneShot(openWaterDoor_NoWater, 1f);
        musicPlayer.StopMusic();

        interactionIsActive = true;
        fadeControl.SetBool("Fade", true);

        yield return new WaitForSeconds(1f);

        // Stop map efects
        GameObject.Find("SceneContent").GetComponent<SceneContent>().OnSceneUnload();

        SceneManager.LoadScene("SpaRoom");

        yield return new WaitForSeconds(0.2f);
        fadeControl.SetBool("Fade", false);

        StartCoroutine(ActivateInteractionAgain());
        anim.SetBool("isInteracting", false);

        player.GetComponent<AlisaMovement>().cantMove = false;
        playerUI.GetComponent<EquipmentMenu>().canOpenMenu = true;

        audioSource.PlayOneShot(closeWaterDoor_NoWater, 1f);

        yield return new WaitForSeconds(0.2f);
        // The safe room track starts only while cutscene03 is false. Once it is true, the spa room
        // opens silent from this routine. This also needs ProgressManager.instance to be set.
        if (!ProgressManager.instance.data.cutscene03)
        {
            musicPlayer.PlayDeepSafeRoomMusic();
        }

        pauze.pauzeOff();

        if (AchievementManager.instance != null)
        {
            AchievementManager.instance.StoreSteamStats();
        }

    }

    // Ir a la sala del pozo de agua

    private IEnumerator WaterHoleFade()
    {
        pauze.pauzeOn();

        audioSource.PlayOneShot(openWaterDoor_NoWater, 1f);

        // This check reads musicPlayer.audioSource rather than musicAudio, and it ignores whether
        // the clip is playing. When the deep corridor song is the current clip, it is left alone.
        if (musicPlayer.audioSource.clip != musicPlayer.deepCorridorSong)
        {
            musicPlayer.StopMusic();
        }

        interactionIsActive = true;
        fadeControl.SetBool("Fade", true);

        yield return new WaitForSeconds(1f);

        // Stop map efects
        GameObject.Find("SceneContent").GetComponent<SceneContent>().OnSceneUnload();

        SceneManager.LoadScene("WaterHolesRoom");

        yield return new WaitForSeconds(0.2f);
        fadeControl.SetBool("Fade", false);

        StartCoroutine(ActivateInteractionAgain());
        anim.SetBool("isInteracting", false);

        player.GetComponent<AlisaMovement>().cantMove = false;
        playerUI.GetComponent<EquipmentMenu>().canOpenMenu = true;

        audioSource.PlayOneShot(closeWaterDoor_NoWater, 1f);

        yield return new WaitForSeconds(0.18f);

        // The deep corridor track is started only when the current clip is some other one. A clip
        // that was already the deep corridor song is not restarted.
        if (musicPlayer.audioSource.clip != musicPlayer.deepCorridorSong)
        {
            musicPlayer.PlayDeepCorridorMusic();
        }

        pauze.pauzeOff();

        if (AchievementManager.instance != null)
        {
            AchievementManager.instance.StoreSteamStats();
        }
    }

    // Ir a la sala del pozo de agua usando la cuerda

    private IEnumerator RopeWaterHoleFade()
    {
        pauze.pauzeOn();

        // The rope sound replaces a door sound, and no closing sound is played on arrival.
        audioSource.PlayOneShot(ropeSound, 1f);
        musicPlayer.StopMusic();

        interactionIsActive = true;
        fadeControl.SetBool("Fade", true);

        // The outgoing scene stays covered for 3.75 s instead of the usual 1 s before it is
        // unloaded.
        yield return new WaitForSeconds(3.75f);

        // Stop map efects
        GameObject.Find("SceneContent").GetComponent<SceneContent>().OnSceneUnload();

        SceneManager.LoadScene("WaterHolesRoom");

        yield return new WaitForSeconds(0.2f);
        fadeControl.SetBool("Fade", false);

        StartCoroutine(ActivateInteractionAgain());
        anim.SetBool("isInteracting", false);

        player.GetComponent<AlisaMovement>().cantMove = false;
        playerUI.GetComponent<EquipmentMenu>().canOpenMenu = true;

        yield return new WaitForSeconds(0.18f);

        
            // The deep corridor track always starts here, with no check of what is playing,
            // because the music was stopped before the fade.
            musicPlayer.PlayDeepCorridorMusic();
        

        pauze.pauzeOff();

        if (AchievementManager.instance != null)
        {
            AchievementManager.instance.StoreSteamStats();
        }
    }

    // Ir al santuario

    private IEnumerator SanctumFade()
    {
        // Any source other than LowerCorridor counts as doorType 1 and gets the in-water big door
        // sounds for both opening and closing.
        int doorType;
        if (SceneManager.GetActiveScene().name == "LowerCorridor")
        {
            doorType = 0;
        }
        else
        {
            // WaterHoleRoom
            doorType = 1;
        }

        pauze.pauzeOn();

        if (doorType == 0)
        {
            audioSource.PlayOneShot(openBigDoor, 1f);
        }
        else
        {
            audioSource.PlayOneShot(openBigDoorInWater, 1f);
        }

        // Music is neither stopped nor started on the way into Sanctum, so whatever is playing
        // carries over.
        interactionIsActive = true;
        fadeControl.SetBool("Fade", true);

        yield return new WaitForSeconds(1f);

        // Stop map efects
        GameObject.Find("SceneContent").GetComponent<SceneContent>().OnSceneUnload();

        SceneManager.LoadScene("Sanctum");

        yield return new WaitForSeconds(0.2f);
        fadeControl.SetBool("Fade", false);

        StartCoroutine(ActivateInteractionAgain());
        anim.SetBool("isInteracting", false);

        player.GetComponent<AlisaMovement>().cantMove = false;
        playerUI.GetComponent<EquipmentMenu>().canOpenMenu = true;

        if (doorType == 0)
        {
            // The close sound is picked from the same doorType, so 0 pairs closeBigDoor with
            // openBigDoor.
            audioSource.PlayOneShot(closeBigDoor, 1f);
        }
        else
        {
            audioSource.PlayOneShot(closeBigDoorInWater, 1f);
        }

        yield return new WaitForSeconds(0.18f);

        pauze.pauzeOff();

        if (AchievementManager.instance != null)
        {
            AchievementManager.instance.StoreSteamStats();
        }
    }

    // De Pasillo water bridge a sala central del agua

    private IEnumerator DeepCenterFade()
    {
        pauze.pauzeOn();

        audioSource.PlayOneShot(openBigDoorInWater, 1f);

        // This uses the same keep-the-song rule as the water hole transition. A current
        // deepCorridorSong clip survives the move into DeepCenter.
        if (musicPlayer.audioSource.clip != musicPlayer.deepCorridorSong)
        {
            musicPlayer.StopMusic();
        }
        interactionIsActive = true;
        fadeControl.SetBool("Fade", true);

        yield return new WaitForSeconds(1f);

        // Stop map efects
        GameObject.Find("SceneContent").GetComponent<SceneContent>().OnSceneUnload();

        SceneManager.LoadScene("DeepCenter");

        yield return new WaitForSeconds(0.2f);
        fadeControl.SetBool("Fade", false);

        StartCoroutine(ActivateInteractionAgain());
        anim.SetBool("isInteracting", false);

        player.GetComponent<AlisaMovement>().cantMove = false;
        playerUI.GetComponent<EquipmentMenu>().canOpenMenu = true;

        audioSource.PlayOneShot(closeBigDoorInWater, 1f);

        yield return new WaitForSeconds(0.18f);
        // When the current clip is already the deep corridor song, this call is skipped and that
        // clip is not restarted.
        if (musicPlayer.audioSource.clip != musicPlayer.deepCorridorSong)
        {
            musicPlayer.PlayDeepCorridorMusic();
        }

        pauze.pauzeOff();

        if (AchievementManager.instance != null)
        {
            AchievementManager.instance.StoreSteamStats();
        }
    }

    // Ir al laberinto profundo

    private IEnumerator DeepMazeFade()
    {
        pauze.pauzeOn();

        audioSource.PlayOneShot(openBigDoorInWater, 1f);
        // Music is stopped even if it is the deep corridor song, because DeepMaze gets its own
        // track after arrival.
        musicPlayer.StopMusic();

        interactionIsActive = true;
        fadeControl.SetBool("Fade", true);

        yield return new WaitForSeconds(1f);

        // Stop map efects
        GameObject.Find("SceneContent").GetComponent<SceneContent>().OnSceneUnload();

        SceneManager.LoadScene("DeepMaze");

        yield return new WaitForSeconds(0.2f);
        fadeControl.SetBool("Fade", false);

        StartCoroutine(ActivateInteractionAgain());
        anim.SetBool("isInteracting", false);

        player.GetComponent<AlisaMovement>().cantMove = false;
        playerUI.GetComponent<EquipmentMenu>().canOpenMenu = true;

        audioSource.PlayOneShot(closeBigDoorInWater, 1f);

        yield return new WaitForSeconds(0.2f);
        // The maze track starts 0.2 s after the close sound and just before pauzeOff.
        musicPlayer.PlayDeepMazeMusic();

        pauze.pauzeOff();

        if (AchievementManager.instance != null)
        {
            AchievementManager.instance.StoreSteamStats();
        }
    }
}
