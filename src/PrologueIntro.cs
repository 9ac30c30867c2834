/*
 * Runs the opening train arrival, unless the saved data says the prologue is half done; in that
 * case it switches off the train and itself at once. During the cutscene, the train (trans) drives
 * everything: it moves along z, the player and jean are pinned to it, and fixed z thresholds
 * switch cameras, fade sounds, open the skip window and start animation steps. After the player's
 * jump-off animation, state01, state02 and state03 hand over in turn to a short walk. Control is
 * then restored and the starting loadout is set. SkipCutscene jumps straight to the same end
 * state.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;

public class PrologueIntro : MonoBehaviour
{
    /// <summary>
    /// Runs a short start-up timer that fades the black bars in about a third of a second after
    /// load.
    /// </summary>
    private bool timerActive = true;

    public bool move = true;
    /// <summary>
    /// Stage flags in order: state01 lasts until the train nears its stop, state02 covers the
    /// jump-off, and state03 covers the short walk. At most one of them is true at a time.
    /// </summary>
    private bool state01 = true;
    private bool state02;
    private bool state03;

    public Transform trans;
    Vector3 startPos;
    Vector3 endPos;

    /// <summary>
    /// movingLerp eases the train into the stop once move ends; moveAway then accelerates it out.
    /// </summary>
    bool movingLerp;
    bool moveAway;

    /// <summary>
    /// Current speed of the departing train in units per second; it grows by 0.85 every second.
    /// </summary>
    float moveSpeed;

    public GameObject shadow;
    GameObject firstShadow;

    /// <summary>
    /// Measured by GetSpeed from the position change over the last frame.
    /// </summary>
    public float speedPerSec;
    float speed;
    Vector3 oldPosition;
    Animator trainAnim;

    public GameObject cam1;
    public GameObject cam2;
    public GameObject cam3;

    GameObject player;
    Animator playerAnim;
    AlisaMovement movement;

    public GameObject blackBars;
    Animator blackBarsAnim;

    public float timer;

    //Control Alisa
    bool alisaWalks;
    float alisaWalkTimer;
    bool activateWalkPauseTimer;
    float startWalkPauseTimer;

    public GameObject jean;
    public bool follow = true;
    public bool followJean = true;
    Animator jeanAnim;
    bool jeanWalkTimerActive;
    float startJeanWalkTimer;
    bool goJean;

    bool cutsceneActive;

    Settings settings;

    bool skipped;

    PauzeGame pauze;

    EquipmentMenu equipment;
    EquipmentMenuButtons equipmentMenu;

    WeaponControl weapon;

    /// <summary>
    /// Opens once the train is between z -45 and 45 and closes past 49; Skip both sets and clears
    /// it.
    /// </summary>
    public bool readyToSkip;

    Animator fadeControl;

    public AudioSource audioSource01;
    public AudioSource audioSource02;
    public AudioSource audioSource03;

    public AudioClip hiss;
    public AudioClip riding;
    public AudioClip mechanism;

    /// <summary>
    /// Volume of the riding loop, lowered and raised by SoundControl depending on the train's z.
    /// </summary>
    float soundFade = 1f;
    public Sprite blackScreen;

    public Transform breathSmoke;
    public Transform backPack;
    public Transform photo;

    private void Awake()
    {
        // The else branch skips the whole cutscene when the saved data says the prologue is half
        // done.
        if (!ProgressManager.instance.data.prologueHalfDone)
        {
            GameObject.FindWithTag("MusicPlayer").GetComponent<MusicPlayer>().PlayOutsideSong();

            player = GameObject.FindWithTag("Player");
            playerAnim = player.GetComponentInChildren<Animator>();
            // OnTrain keeps the player's animator in its on-train states until the jump-off
            // reaches 80%, or until a skip.
            playerAnim.SetBool("OnTrain", true);
            movement = player.GetComponent<AlisaMovement>();

            // The train starts at z -75 and eases toward 16.3; x and y keep their scene values.
            startPos = new Vector3(trans.position.x, trans.position.y, -75);
            endPos = new Vector3(trans.position.x, trans.position.y, 16.3f);

            firstShadow = GameObject.Find("AlisaController/Blobshadow");

            trans.position = startPos;

            trainAnim = trans.GetComponent<Animator>();
            blackBarsAnim = blackBars.GetComponent<Animator>();
            jeanAnim = jean.GetComponent<Animator>();

            // The player collider stays a trigger for the whole cutscene; ShortWalk or
            // SkipCutscene sets it back.
            player.GetComponent<CapsuleCollider>().isTrigger = true;

            settings = GameObject.FindWithTag("PersistenceManager").GetComponent<Settings>();

            pauze = GameObject.FindWithTag("PersistenceManager").GetComponent<PauzeGame>();

            equipment = GameObject.FindWithTag("PlayerUI").GetComponent<EquipmentMenu>();
            equipmentMenu = equipment.GetComponent<EquipmentMenuButtons>();

            weapon = player.GetComponent<WeaponControl>();

            fadeControl = GameObject.FindWithTag("FadeEffect").GetComponent<Animator>();

            // The pause, plus the disabled movement and weapon scripts, keep the player from
            // acting until the cutscene ends.
            pauze.pauzeOn();

            cutsceneActive = true;

            audioSource02.clip = riding;
            audioSource02.Play();
            audioSource01.PlayOneShot(mechanism);

            StartCoroutine(StartFade());

            movement.enabled = false;
            weapon.enabled = false;

            ProgressManager.instance.data.slot03Dress = 2;

            player.transform.eulerAngles = new Vector3(0, 90, 0);

            // Props are attached to the player's bones with fixed local offsets and angles, so
            // they move with the animation.
            breathSmoke.SetParent(GameObject.Find("AlisaController/Alisa/Armature/Spine02_Bone/Spine01_Bone/Neck_Bone/Head_Bone").transform);
            breathSmoke.localPosition = new Vector3(0, 0.000117f, 0.001161f);
            breathSmoke.localEulerAngles = new Vector3(-13.419f, -0.361f, -89.97301f);

            backPack.SetParent(GameObject.Find("AlisaController/Alisa/Armature/Spine02_Bone/Spine01_Bone").transform);
            backPack.localPosition = new Vector3(0, 0, 0);
            backPack.localEulerAngles = new Vector3(-90, 0, 0);

            photo.SetParent(GameObject.Find("AlisaController/Alisa/Armature/Spine02_Bone/Spine01_Bone/RightShoulder_Bone/RightUpperArm_Bone/RightLowerArm_Bone/RightHand_Bone/RightWeapon_Bone").transform);
            photo.localPosition = new Vector3(0.000426f, 0.00054f, -0.000156f);
            photo.localEulerAngles = new Vector3(-233.821f, 282.107f, 167.419f);
        }
        else
        {
            // For a half-done prologue, only the breath effect is turned on and jean is kept from
            // talking. Both the train and this object are then switched off, so Update never runs.
            GameObject.Find("AlisaController/Alisa/Armature/Spine02_Bone/Spine01_Bone/Neck_Bone/Head_Bone/BreathSmoke").SetActive(true);

            jean.GetComponent<JeanBehaviour>().canTalk = false;

            trans.gameObject.SetActive(false);
            gameObject.SetActive(false);
        }
    }

    private void Update()
    {
        if (follow)
        {
            // Holds the player 33.823 units behind the train on z, at a fixed x and y, so the two
            // move together.
            player.transform.position = new Vector3(2.956f, 2.125f, trans.position.z - 33.823f);
        }

        if (followJean)
        {
            // Pins jean to the train the same way, at fixed offsets on all three axes.
            jean.transform.position = new Vector3(trans.position.x + 0.72f, trans.position.y + 1.183f, trans.position.z - 22.09f);
        }

        if (move)
        {
            // Cruises at 18 units per second: from -75, the train reaches z 0 in about 4.2
            // seconds, where ChangingCameras hands over to the lerp.
            trans.position = new Vector3(trans.position.x, trans.position.y, trans.position.z + 18 * Time.deltaTime);
        }

        if (movingLerp)
        {
            // A Lerp with t = 0.4 × deltaTime shrinks the remaining gap by about a third each
            // second, so the train slows smoothly and never quite reaches 16.3. Starting from 0,
            // it passes 14.5 after about 5.5 seconds, with 1.8 units still to go.
            trans.position = Vector3.Lerp(trans.position, endPos, 0.4f * Time.deltaTime);
        }

        // Near the stop (z over 14.5), both characters get their next cutscene step, once, and the
        // sequence moves to state02.
        if (trans.position.z > 14.5f && state01)
        {
            playerAnim.SetTrigger("CutsceneNext");
            jeanAnim.SetTrigger("CutsceneNext");
            state01 = false;
            state02 = true;
        }

        if (moveAway)
        {
            // Accelerates at 0.85 units/s². Leaving from rest at 16.3, the train passes z 200
            // after about 21 seconds; after a skip, it starts at z 50 with speed 7 and takes about
            // 12.
            moveSpeed = moveSpeed + 0.85f * Time.deltaTime;
            trans.position = new Vector3(trans.position.x, trans.position.y, trans.position.z + moveSpeed * Time.deltaTime);
        }

        // Switching this object off also stops this Update and any coroutine running on it.
        if (trans.position.z > 200 && trans.gameObject.activeSelf)
        {
            trans.gameObject.SetActive(false);
            moveAway = false;

            gameObject.SetActive(false);
        }

        if (cutsceneActive)
        {
            // Reasserted each frame while the cutscene runs, rather than set once.
            equipment.canOpenMenu = false;
        }

        // Speed is measured after this frame's moves, and the stage checks read the positions that
        // were just set above.
        GetSpeed();
        ChangingCameras();
        Timers();
        ShadowControl();
        ShortWalk();
        Skip();
        SoundControl();

        if (trans.position.z > -48)
        {
            // From z -48 onward, the fade image uses the black sprite.
            fadeControl.GetComponent<Image>().sprite = blackScreen;
        }
    }

    void GetSpeed()
    {
        // Distance moved since the last frame divided by the frame time. At the 18 units/s cruise,
        // the train animator runs at 4.5× speed, and it slows along with the lerp.
        speedPerSec = Vector3.Distance(oldPosition, trans.position) / Time.deltaTime;
        speed = Vector3.Distance(oldPosition, trans.position);
        oldPosition = trans.position;

        trainAnim.speed = speedPerSec / 4;
    }

    void ChangingCameras()
    {
        // Happens once, when the cruising train reaches z 0: cruising stops, cam2 takes over and
        // the ease-in starts. After a skip, this switch never happens.
        if (trans.position.z > 0 && move && !skipped)
        {
            move = false;
            cam1.SetActive(false);
            cam2.SetActive(true);
            movingLerp = true;
        }
    }

    void Timers()
    {
        if (timerActive)
        {
            // Counts at a rate of 3 per second, so the black bars fade in after about 0.33
            // seconds, once.
            timer = timer + 3 * Time.deltaTime;

            if (timer >= 1)
            {
                blackBarsAnim.SetBool("Fade", true);
                timerActive = false;
                timer = 0;
            }
        }

        if(activateWalkPauseTimer)
        {
            // 3.5 seconds after the player lands on the platform, the short walk starts and the
            // sequence moves to state03.
            startWalkPauseTimer = startWalkPauseTimer + 1 * Time.deltaTime;

            if (startWalkPauseTimer >= 3.5f)
            {
                alisaWalks = true;

                state02 = false;
                state03 = true;

                activateWalkPauseTimer = false;
            }
        }
    }

    void ShadowControl()
    {
        // Steps keyed to progress through the OnTrain_JumpOff clip. From 43.2%, the blob shadow
        // hides; from 52%, the separate shadow shows; from 80% (in state02), the train departs and
        // cam3 takes over. From 95%, the player is placed on the platform facing +z, the shadows
        // swap back, and the walk pause and jean's timer start. None of these steps run after a
        // skip.
        AnimatorStateInfo stateInfo = playerAnim.GetCurrentAnimatorStateInfo(0);
        if (stateInfo.IsName("OnTrain_JumpOff"))
        {
            if (playerAnim.GetCurrentAnimatorStateInfo(0).normalizedTime > 0.432f && !playerAnim.IsInTransition(0) && !skipped)
            {
                firstShadow.SetActive(false);
            }

            if (playerAnim.GetCurrentAnimatorStateInfo(0).normalizedTime > 0.52f && !playerAnim.IsInTransition(0) && !skipped)
            {
                shadow.SetActive(true);
            }

            if (playerAnim.GetCurrentAnimatorStateInfo(0).normalizedTime > 0.8f && !playerAnim.IsInTransition(0) && state02 && !skipped)
            {
                moveAway = true;
                cam3.SetActive(true);
                cam2.SetActive(false);
                movingLerp = false;

                playerAnim.SetBool("OnTrain", false);
            }

            if (playerAnim.GetCurrentAnimatorStateInfo(0).normalizedTime > 0.95f && !playerAnim.IsInTransition(0) && !skipped)
            {
                player.transform.position = new Vector3(4.7f, 1.84f, -17.9f);
                player.transform.eulerAngles = new Vector3(0, 0, 0);
                shadow.SetActive(false);
                firstShadow.SetActive(true);

                activateWalkPauseTimer = true;
                playerAnim.SetTrigger("CutsceneNext");
                jeanAnim.SetTrigger("CutsceneNext");

                jeanWalkTimerActive = true;

                jean.transform.position = new Vector3(5.95f, 1.074f, -2.94f);
            }
        }
    }

    void SetEquipment()
    {
        // Hides every key item and then shows the three at indices 19 to 21, so itemsTotal needs
        // at least 22 entries. Weapon slots, ammunition and map values are then written to the
        // saved data.
        KeyItemList keyItemList = GameObject.FindWithTag("PlayerUI").GetComponent<KeyItemList>();
        foreach (GameObject item in keyItemList.itemsTotal)
        {
            item.SetActive(false);
        }

        keyItemList.itemsTotal[19].SetActive(true);
        keyItemList.itemsTotal[20].SetActive(true);
        keyItemList.itemsTotal[21].SetActive(true);


        ProgressManager.instance.data.slot01Weapon = 1;
        ProgressManager.instance.data.slot02Weapon = 3;

        ProgressManager.instance.data.martinShots_Total = 18;
        ProgressManager.instance.data.PPK_CurrentAmmo = 9;

        ProgressManager.instance.data.isPrologueMap = true;

        ProgressManager.instance.data.currentFloorScroller = 0;
    }

    void ShortWalk()
    {
        if(alisaWalks == true)
        {
            // Translate uses the player's local forward, so 0.9 units/s for 4 seconds covers about
            // 3.6 units.
            player.transform.Translate(Vector3.forward * 0.9f * Time.deltaTime);
            alisaWalkTimer = alisaWalkTimer + 1 * Time.deltaTime;

            if(alisaWalkTimer >= 4)
            {
                alisaWalks = false;
            }
        }

        // Runs in the first frame after the walk ends while in state03: it closes the cutscene,
        // returns control and sets the loadout. Clearing state03 keeps it from running twice.
        if(state03 == true && alisaWalks == false)
        {
            playerAnim.SetTrigger("CutsceneNext");
            blackBarsAnim.SetBool("Fade", false);
            

            state03 = false;

            player.GetComponent<CapsuleCollider>().isTrigger = false;
            pauze.pauzeOff();

            cutsceneActive = false;
            SetEquipment();

            player.GetComponent<AlisaMovement>().enabled = true;
            player.GetComponent<WeaponControl>().enabled = true;
        }

        if (jeanWalkTimerActive)
        {
            // jean starts walking 5.8 seconds after the jump-off landing and moves at 0.8 units/s
            // along its own forward until its x passes 8.15.
            startJeanWalkTimer = startJeanWalkTimer + 1 * Time.deltaTime;

            if(startJeanWalkTimer >= 5.8f)
            {
                jeanWalkTimerActive = false;
                goJean = true;
            }
        }

        if (goJean)
        {
            jean.transform.Translate(Vector3.forward * 0.8f * Time.deltaTime);

            if(jean.transform.position.x > 8.15f)
            {
                goJean = false;
                jeanAnim.SetTrigger("CutsceneNext");

                ActivateJeanBehaviour();
            }
        }
    }

    void ActivateJeanBehaviour()
    {
        // Places jean at its search start and sets JeanBehaviour to stage 1; both the normal path
        // and the skip use this.
        jean.transform.position = new Vector3(18.187f, 0.072f, -2.278f);
        jean.transform.eulerAngles = new Vector3(0, 49.021f, 0);
        jean.GetComponent<JeanBehaviour>().stage = 1;

        print("Jean starts to search");
    }

    void Skip()
    {
        // Select starts the skip only inside the window. The skipped flag blocks a second start
        // and also halts the stage steps that check it.
        if (Input.GetKeyDown(settings.keys["Select"]) && !skipped && readyToSkip)
        {
            StartCoroutine(SkipCutscene());
            skipped = true;
        }

        // The window opens for z between -45 and 45 and closes past 49, unless a skip has already
        // begun; between 45 and 49, it keeps its current state.
        if(trans.position.z > -45)
        {
            if(trans.position.z < 45 && readyToSkip == false)
            {
                readyToSkip = true;
            }
        }

        if(trans.position.z > 49 && readyToSkip && !skipped)
        {
            readyToSkip = false;
        }
    }

    void SoundControl()
    {
        // The riding loop fades by 0.18 per second while the train is between z 3 and 16, and
        // rises by 0.3 per second beyond 16.
        if(trans.position.z > 3)
        {
            if(trans.position.z < 16)
            {
                soundFade = soundFade - 0.18f * Time.deltaTime;
                audioSource02.volume = soundFade;
            }
        }

        if(trans.position.z > 6)
        {
            if(trans.position.z < 10)
            {
                // Between z 6 and 10, the hiss starts whenever audioSource03 is idle, so it can
                // play again if it ends inside that range.
                if (!audioSource03.isPlaying)
                {
                    audioSource03.PlayOneShot(hiss);
                }
            }
        }

        if(trans.position.z > 16)
        {
            soundFade = soundFade + 0.3f * Time.deltaTime;
            audioSource02.volume = soundFade;
        }
    }

    IEnumerator SkipCutscene()
    {
        // Fades to black and waits 0.5 seconds before changing anything, so the jumps in position
        // happen behind the black screen.
        fadeControl.SetBool("Fade", true);
        yield return new WaitForSeconds(0.5f);

        audioSource03.Stop();
        audioSource03.volume = 0;

        follow = false;
        alisaWalks = false;
        activateWalkPauseTimer = false;
        timerActive = false;

        blackBarsAnim.SetBool("Fade", false);
        playerAnim.SetBool("OnTrain", false);
        // Short 0.02-second waits split the teardown, so the animators receive each bool and
        // trigger change in a separate step.
        yield return new WaitForSeconds(0.02f);

        playerAnim.SetTrigger("Skip");
        yield return new WaitForSeconds(0.02f);

        cam1.SetActive(false);
        cam2.SetActive(false);
        yield return new WaitForSeconds(0.02f);

        state01 = false;
        state02 = false;
        state03 = false;

        // The train is placed at z 50, past the skip window, and leaves with a starting speed of
        // 7.
        trans.position = new Vector3(trans.position.x, trans.position.y, 50);
        move = false;
        movingLerp = false;

        moveAway = true;
        moveSpeed = 7;
        yield return new WaitForSeconds(0.02f);

        goJean = false;
        jeanWalkTimerActive = false;
        followJean = false;

        shadow.SetActive(false);
        firstShadow.SetActive(true);
        yield return new WaitForSeconds(0.02f);

        jeanAnim.SetTrigger("Skip");
        yield return new WaitForSeconds(0.02f);

        jeanAnim.ResetTrigger("Skip");

        // This is the jump-off landing spot moved 3.615 units along z, which is about where the
        // 3.6-unit short walk would end.
        player.transform.position = new Vector3(4.7f, 1.84f, -14.285f);
        player.transform.eulerAngles = new Vector3(0, 0, 0);

        ActivateJeanBehaviour();

        cam3.SetActive(true);

        player.GetComponent<CapsuleCollider>().isTrigger = false;

        yield return new WaitForSeconds(0.2f);
        fadeControl.SetBool("Fade", false);

        // If the player's animator is still in the jump-off clip after the fade, Skip is set
        // again.
        if (playerAnim.GetCurrentAnimatorStateInfo(0).IsName("OnTrain_JumpOff")) 
        {
            playerAnim.SetTrigger("Skip");
        }

        yield return new WaitForSeconds(.5f);
        // Control returns last, after the fade back, matching the end of the normal path in
        // ShortWalk.
        playerAnim.ResetTrigger("Skip");
        cutsceneActive = false;
        pauze.pauzeOff();
        SetEquipment();

        player.GetComponent<AlisaMovement>().enabled = true;
        player.GetComponent<WeaponControl>().enabled = true;
    }

    IEnumerator StartFade()
    {
        // The fade screen clears 0.12 seconds after load.
        yield return new WaitForSeconds(0.12f);

        fadeControl.SetBool("Fade", false);
    }
}
