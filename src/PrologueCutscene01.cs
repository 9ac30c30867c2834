/*
 * Runs a prologue cutscene as a state machine kept in the state field. ActivateCutscene sets 1 and
 * StartCutscene raises it to 2. FixedUpdate then walks the player back and sets 3, Update chains
 * CutscenePart2 (4 to 5) and CutsceneEnd (6 to 7), FixedUpdate walks the player forward to 8, and
 * state 8 records prologueHalfDone and loads InHouse. Subtitles runs alongside CutscenePart2 on
 * its own fixed delays, so the two timelines must be retimed together. The Select key, once
 * readyToSkip is set, stops every coroutine and lets SkippingCutscene tidy up and jump straight to
 * state 8.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.SceneManagement;
using UnityEngine.UI;

public class PrologueCutscene01 : MonoBehaviour
{
    /// <summary>
    /// Stage of the cutscene: 1 starting, 2 and 7 player walking, 3 and 5 one-frame hand-offs
    /// picked up by Update, 4 and 6 coroutines running, 8 finishing, 9 done, 9999 skipping so no
    /// branch matches.
    /// </summary>
    public int state;

    [SerializeField]
    public bool jeanIsHere;

    [SerializeField]
    public JeanBehaviour jean;

    private Transform player;
    private Animator playerAnim;
    public Animator oldmanAnim;
    public Animator blackBarsAnim;
    public Animator doorAnim;

    private PauzeGame pauze;
    private Settings settings;
    public Transform alisaPositionTarget;
    private Rigidbody AlisaRB;
    private Animator fadeEffect;
    public Canvas subtitleCanvas;
    private GameObject photo;
    private GameObject alisaBreath;

    /// <summary>
    /// skipped makes the skip fire at most once; readyToSkip opens the skip window only after
    /// StartCutscene has holstered the weapon, and CutsceneEnd closes it after unholstering, so
    /// WeaponUnholster never runs twice.
    /// </summary>
    private bool skipped;
    private bool readyToSkip;
    private ActivateTextAtLine textComponent;
    private TextBoxManager theTextBox;

    private AudioSource doorAudioSource;
    [SerializeField] public AudioClip openDoor;
    [SerializeField] public AudioClip unlockHouseDoor;

    private AudioSource jeanAudio;
    [SerializeField] public AudioClip heCameIn;
    [SerializeField] public AudioClip takeQuickLook;
    [SerializeField] public AudioClip wontTakeLong;

    private AudioSource OldManAudio;
    [SerializeField] public AudioClip hello;
    [SerializeField] public AudioClip veryKindFellar;
    [SerializeField] public AudioClip heStayed;
    [SerializeField] public AudioClip comeIn;

    private AudioSource alisaAudio;
    [SerializeField] public AudioClip sorryForBothering;
    [SerializeField] public AudioClip lookingForMan;
    [SerializeField] public AudioClip hePassed;
    [SerializeField] public AudioClip haveYouSeen;

    /// <summary>
    /// Which weapon slot WeaponHolster hid: 1, 2, or 0 for none.
    /// </summary>
    public int weapon;
    private GameObject weapon01;
    private GameObject weapon02;
    private WeaponControl weaponControl;

    public AudioSource jeansKnockSource;

    private void Start()
    {
        player = GameObject.FindWithTag("Player").transform;
        playerAnim = player.GetComponentInChildren<Animator>();
        AlisaRB = player.GetComponent<Rigidbody>();
        weaponControl = player.GetComponent<WeaponControl>();
        settings = GameObject.FindWithTag("PersistenceManager").GetComponent<Settings>();
        pauze = GameObject.FindWithTag("PersistenceManager").GetComponent<PauzeGame>();
        doorAnim = gameObject.GetComponent<Animator>();
        fadeEffect = GameObject.FindWithTag("FadeEffect").GetComponent<Animator>();
        textComponent = gameObject.GetComponent<ActivateTextAtLine>();
        theTextBox = GameObject.Find("AlisaController/TextManager").GetComponent<TextBoxManager>();
        doorAudioSource = GetComponent<AudioSource>();
        jeanAudio = jean.gameObject.GetComponent<AudioSource>();
        OldManAudio = oldmanAnim.gameObject.GetComponent<AudioSource>();
        alisaAudio = player.GetComponent<AudioSource>();
        // Found by full bone path; GameObject.Find returns null if any bone in the path is
        // renamed, and the SetActive calls later would then throw.
        photo = GameObject.Find("AlisaController/Alisa/Armature/Spine02_Bone/Spine01_Bone/RightShoulder_Bone/RightUpperArm_Bone/RightLowerArm_Bone/RightHand_Bone/RightWeapon_Bone/Photo");
        alisaBreath = GameObject.Find("AlisaController/Alisa/Armature/Spine02_Bone/Spine01_Bone/Neck_Bone/Head_Bone/BreathSmoke");

        // Both floor fields are set to 0 every time this scene starts.
        ProgressManager.instance.data.currentFloor = 0;
        ProgressManager.instance.data.currentFloorScroller = 0;

        // On a revisit after the cutscene has already finished once, Jean's collider becomes solid
        // and the text component is limited to a single line; otherwise the first run shows its
        // text as subtitles without scrolling.
        if (ProgressManager.instance.data.prologueHalfDone)
        {
            jean.gameObject.GetComponent<BoxCollider>().isTrigger = false;
            textComponent.startLine = 88;
            textComponent.endLine = 88;
        }
        else
        {
            textComponent.subtitles = true;
            textComponent.scrollingText = false;
        }
    }

    private void Update()
    {
        // Latches true and is never cleared here, so a later stage change does not undo it.
        if (jean.stage > 16 && jean.stage < 21)
        {
            jeanIsHere = true;
        }

        // The state is advanced before starting the coroutine so the next frame does not start a
        // second copy.
        if (state == 3)
        {
            state = 4;

            StartCoroutine(CutscenePart2());
        }

        if (state == 5)
        {
            state = 6;
            // Pushes Jean past the 17 to 20 range used above.
            jean.stage = 21;

            StartCoroutine(CutsceneEnd());
        }

        // Checked every frame, even while no cutscene is running; readyToSkip keeps it inert until
        // StartCutscene opens the window.
        SkipCutscene();
    }

    private void SkipCutscene()
    {
        if (Input.GetKeyDown(settings.keys["Select"]))
        {
            if (skipped == false && readyToSkip == true)
            {
                skipped = true;
                // Halts whichever of StartCutscene, CutscenePart2, Subtitles or CutsceneEnd is
                // mid-wait; 9999 then keeps Update and FixedUpdate idle until SkippingCutscene
                // sets 8.
                StopAllCoroutines();
                state = 9999;
                StartCoroutine(SkippingCutscene());
            }
        }
    }

    /// <summary>
    /// Entry point called from outside. If Jean has not walked up yet, his knocking sound is
    /// stopped and he is placed beside the door, facing along +x.
    /// </summary>
    public void ActivateCutscene()
    {
        if (jeanIsHere == false)
        {
            jeansKnockSource.Stop();
            jean.stage = 17;
            jean.gameObject.transform.position = new Vector3(74.3f, jean.gameObject.transform.position.y, -23.95f);
            jean.gameObject.transform.eulerAngles = new Vector3(0, 90, 0);
            jean.GetComponent<Animator>().SetTrigger("Skip");
        }

        state = 1;
        pauze.SoftPauzeOn();
        StartCoroutine(StartCutscene());
    }

    /// <summary>
    /// The walk runs in FixedUpdate because it drives a Rigidbody's transform and zeroes its
    /// velocity each physics step.
    /// </summary>
    private void FixedUpdate()
    {
        MovePlayerToPosition();
    }

    /// <summary>
    /// Moves in local space at 0.9 units per second. Facing 151.17 degrees, local forward is about
    /// (0.482, 0, -0.876), so walking backward lowers x by about 0.434 per second; from the 76.988
    /// set in StartCutscene to 76.557 takes roughly one second.
    /// </summary>
    private void MovePlayerToPosition()
    {
        if (state == 2)
        {
            if (player.position.x > 76.557f && state == 2)
            {
                player.Translate(Vector3.forward * -0.9f * Time.deltaTime);
                // Zeroing velocity each step stops physics from carrying the player on after the
                // manual translate.
                AlisaRB.velocity = Vector3.zero;
                playerAnim.SetTrigger("PrologueCutscene01");
            }
            else
            {
                state = 3;

                // On arrival, the player snaps to the exact rotation and target point, whatever
                // small overshoot the last step left, and Subtitles begins.
                player.eulerAngles = new Vector3(0, 151.17f, 0);

                player.position = alisaPositionTarget.position;
                playerAnim.SetTrigger("CutsceneNext");
                playerAnim.ResetTrigger("PrologueCutscene01");

                StartCoroutine(Subtitles());
            }
        }

        // Both branches run in one call, so reaching 8 here falls straight through into the state
        // 8 block below on the same physics step.
        if (state == 7)
        {
            if (player.position.x < 76.988f && state == 7)
            {
                player.Translate(Vector3.forward * 0.9f * Time.deltaTime);
                AlisaRB.velocity = Vector3.zero;
            }
            else
            {
                state = 8;
                playerAnim.SetTrigger("CutsceneNext");

                player.Translate(Vector3.forward * 0.9f * Time.deltaTime);
                AlisaRB.velocity = Vector3.zero;
            }
        }

        if (state == 8)
        {
            ProgressManager.instance.data.prologueHalfDone = true;

            playerAnim.ResetTrigger("PrologueCutscene01");
            // Stops a Subtitles coroutine that may still be running, so it cannot touch objects
            // while the next scene loads.
            StopAllCoroutines();
            state = 9;
            NextScene();

            alisaBreath.SetActive(false);
        }
    }

    private void NextScene()
    {
        GameObject.FindWithTag("RayCastPoint").GetComponent<Interaction>().ExclusiveSceneFade();
        SceneManager.LoadScene("InHouse");
    }

    /// <summary>
    /// Hides the equipped weapon so the cutscene animations play empty-handed; the holstered flag
    /// is set even when no slot is found.
    /// </summary>
    private void WeaponHolster()
    {
        weapon01 = GameObject.FindWithTag("WeaponSlot1");
        weaponControl.leftWeaponHolstered = true;

        // If slot 1 is not found, slot 2 is looked up. weapon records which slot was hidden, or 0
        // for none, so WeaponUnholster can restore it.
        if (weapon01 == null)
        {
            weapon02 = GameObject.FindWithTag("WeaponSlot2");
            if (weapon02 != null)
            {
                weapon02.SetActive(false);
                weapon = 2;
                playerAnim.SetBool("equipSword", false);
            }
            else
            {
                weapon = 0;
            }
        }
        else
        {
            weapon01.SetActive(false);

            weapon = 1;
            playerAnim.SetBool("equipPPK", false);
        }
    }

    /// <summary>
    /// weapon01 and weapon02 are cleared afterwards, so the next holster must look them up again by
    /// tag.
    /// </summary>
    private void WeaponUnholster()
    {
        if (weapon == 1)
        {
            weapon01.SetActive(true);
            playerAnim.SetBool("equipPPK", true);
        }

        if (weapon == 2)
        {
            weapon02.SetActive(true);
            playerAnim.SetBool("equipSword", true);
        }

        weaponControl.leftWeaponHolstered = false;
        weapon01 = null;
        weapon02 = null;
        weapon = 0;
    }

    /// <summary>
    /// The knock pose is forced to a fixed point and heading, the same heading the walk in
    /// MovePlayerToPosition assumes.
    /// </summary>
    private IEnumerator StartCutscene()
    {
        WeaponHolster();

        subtitleCanvas.worldCamera = Camera.main;

        print("StartCutscene");

        player.position = new Vector3(76.988f, player.position.y, -24.9f);
        player.eulerAngles = new Vector3(0, 151.17f, 0);
        yield return new WaitForSeconds(0.1f);
        blackBarsAnim.SetBool("Fade", true);
        yield return new WaitForSeconds(0.4f);
        playerAnim.SetTrigger("KnockDoor");
        // Skipping becomes possible only after the weapon is holstered above, so the skip path's
        // unholster always has a slot to restore.
        readyToSkip = true;
        yield return new WaitForSeconds(3f);
        // Handing over to FixedUpdate, which starts the backward walk.
        state = 2;
    }

    /// <summary>
    /// Waits add up to about 34 seconds; the Subtitles delays, which start one frame earlier, are
    /// timed against these.
    /// </summary>
    private IEnumerator CutscenePart2()
    {
        print("CutscenePart2");

        yield return new WaitForSeconds(0.5f);
        doorAudioSource.PlayOneShot(unlockHouseDoor, 0.75f);
        playerAnim.SetTrigger("CutsceneNext");
        jean.GetComponent<Animator>().SetTrigger("LookAtAlisa");
        yield return new WaitForSeconds(2.5f);
        doorAnim.SetTrigger("Open");
        doorAudioSource.PlayOneShot(openDoor, 1f);
        yield return new WaitForSeconds(0.1f);
        oldmanAnim.SetTrigger("OpenDoor");
        yield return new WaitForSeconds(4.8f);
        playerAnim.SetTrigger("CutsceneNext");
        yield return new WaitForSeconds(5.5f);
        photo.SetActive(true);
        yield return new WaitForSeconds(2.15f);
        oldmanAnim.SetTrigger("Look");
        yield return new WaitForSeconds(5f);
        photo.SetActive(false);
        // Detaching the photo from the hand bone keeps it from following the player's arm once
        // hidden.
        photo.transform.SetParent(null);
        yield return new WaitForSeconds(0.3f);
        oldmanAnim.SetTrigger("Point");
        yield return new WaitForSeconds(5.8f);
        jean.GetComponent<Animator>().SetTrigger("Explain");
        yield return new WaitForSeconds(6.55f);
        oldmanAnim.SetTrigger("Enter");
        yield return new WaitForSeconds(1f);
        state = 5;
    }

    private IEnumerator CutsceneEnd()
    {
        print("CutsceneEnd");

        // state 7 is set before the fade and unholster so the forward walk starts at the same time
        // as them.
        yield return new WaitForSeconds(1.3f);
        state = 7;
        playerAnim.SetTrigger("CutsceneNext");
        yield return new WaitForSeconds(0.15f);
        fadeEffect.SetBool("Fade", true);
        // Closing the skip window here means the forward walk and scene load cannot be
        // interrupted.
        readyToSkip = false;

        WeaponUnholster();
    }

    /// <summary>
    /// Mirrors the tail of Subtitles and the end of the cutscene. pauzeOn is called before and
    /// after the subtitle cleanup, and the player is put back on the knock spot before state 8 lets
    /// FixedUpdate load the next scene.
    /// </summary>
    private IEnumerator SkippingCutscene()
    {
        jeanAudio.Stop();
        OldManAudio.Stop();

        pauze.pauzeOn();
        print("Skipped");
        fadeEffect.SetBool("Fade", true);
        yield return new WaitForSeconds(0.6f);
        blackBarsAnim.SetBool("Fade", false);
        photo.SetActive(false);
        photo.transform.SetParent(null);
        GameObject.FindWithTag("Subtitles").GetComponent<Text>().text = string.Empty;
        // The text box is pointed back at the regular Text object, since Subtitles may have
        // redirected it and been stopped mid-way.
        theTextBox.theText = GameObject.FindWithTag("Text").GetComponent<Text>();
        theTextBox.DisableTextBox();
        pauze.pauzeOn();
        playerAnim.SetBool("PrologueCutscene01", false);
        yield return new WaitForSeconds(0.05f);
        player.GetComponentInChildren<Animator>().SetTrigger("Skip");
        GameObject.FindWithTag("MusicPlayer").GetComponent<MusicPlayer>().StopMusic();
        player.position = new Vector3(76.988f, player.position.y, -24.9f);

        WeaponUnholster();

        yield return new WaitForSeconds(1f);
        state = 8;
    }

    /// <summary>
    /// The text box is temporarily redirected to the Subtitles text and then advanced one line per
    /// timed step, while voice clips play only when settings.voice is 0; with any other value the
    /// text still advances on the same timers.
    /// </summary>
    private IEnumerator Subtitles()
    {
        // A lower spatial blend makes the player's voice sound less positional during the
        // dialogue; it is raised to 0.9 at the end.
        alisaAudio.spatialBlend = 0.3f;
        theTextBox.theText = GameObject.FindWithTag("Subtitles").GetComponent<Text>();
        yield return new WaitForSeconds(4f);

        textComponent.ActivateText();
        if (settings.voice == 0)
        {
            OldManAudio.PlayOneShot(hello);
        }

        yield return new WaitForSeconds(1.2f);
        // Each increment shows the next line; the waits between them are matched to the clip
        // lengths and to CutscenePart2's animation cues.
        textComponent.theTextBox.currentLine++;
        yield return new WaitForSeconds(2.8f);
        textComponent.theTextBox.currentLine++;

        if (settings.voice == 0)
        {
            alisaAudio.PlayOneShot(sorryForBothering, 0.8f);
        }

        yield return new WaitForSeconds(2.7f);
        textComponent.theTextBox.currentLine++;

        if (settings.voice == 0)
        {
            alisaAudio.PlayOneShot(lookingForMan, 0.8f);
        }

        yield return new WaitForSeconds(2f);
        textComponent.theTextBox.currentLine++;

        if (settings.voice == 0)
        {
            alisaAudio.PlayOneShot(hePassed, 0.8f);
        }

        yield return new WaitForSeconds(2.2f);
        textComponent.theTextBox.currentLine++;

        if (settings.voice == 0)
        {
            alisaAudio.PlayOneShot(haveYouSeen, 0.8f);
        }

        yield return new WaitForSeconds(3f);
        textComponent.theTextBox.currentLine++;

        if (settings.voice == 0)
        {
            OldManAudio.PlayOneShot(veryKindFellar);
        }

        yield return new WaitForSeconds(2.8f);
        textComponent.theTextBox.currentLine++;

        if (settings.voice == 0)
        {
            OldManAudio.PlayOneShot(heStayed);
        }

        yield return new WaitForSeconds(2f);
        textComponent.theTextBox.currentLine++;
        yield return new WaitForSeconds(3f);
        textComponent.theTextBox.currentLine++;
        yield return new WaitForSeconds(1.3f);

        if (settings.voice == 0)
        {
            jeanAudio.PlayOneShot(heCameIn, 1f);
        }

        textComponent.theTextBox.currentLine++;
        yield return new WaitForSeconds(2.45f);

        if (settings.voice == 0)
        {
            jeanAudio.PlayOneShot(takeQuickLook, 1f);
        }

        textComponent.theTextBox.currentLine++;
        yield return new WaitForSeconds(2.2f);

        if (settings.voice == 0)
        {
            jeanAudio.PlayOneShot(wontTakeLong, 1f);
        }

        textComponent.theTextBox.currentLine++;
        yield return new WaitForSeconds(2.2f);
        textComponent.theTextBox.currentLine++;

        if (settings.voice == 0)
        {
            OldManAudio.PlayOneShot(comeIn);
        }

        yield return new WaitForSeconds(2f);
        textComponent.theTextBox.currentLine++;
        yield return new WaitForSeconds(0.25f);
        alisaAudio.spatialBlend = 0.9f;

        // Clears the subtitle text and hands the text box back to the regular Text object before
        // hiding it.
        GameObject.FindWithTag("Subtitles").GetComponent<Text>().text = string.Empty;
        theTextBox.theText = GameObject.FindWithTag("Text").GetComponent<Text>();
        theTextBox.DisableTextBox();
        pauze.SoftPauzeOn();
    }
}
