/*
 * When the saved sunny-bridge flag is set at scene start, this script shows the sunny version of
 * the bridge, fades a white screen out and, once Camera03 becomes the main camera, plays a
 * scripted cutscene. In the cutscene the player walks, turns, hears timed subtitles and watches
 * the scene fade to its darker lighting, after which weapons, pause and music are restored and the
 * flag is cleared. The integer state is advanced by Update, FixedUpdate and GrayFade in turn,
 * while active keeps a soft pause applied each frame. About 1.25 s after the cutscene starts,
 * pressing Select calls Skip, which cancels the coroutines and jumps straight to the end result
 * through Skipping.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;
using UnityEngine.SceneManagement;

public class GardenBridge : MonoBehaviour
{   
    PauzeGame pauze;
    Settings settings;
    public Image camera02, camera03, camera04;
    public Sprite bg02Basic, bg03Basic, bg04Basic, bg02Sunny, bg03Sunny, bg04Sunny;
    public Image whiteScreen;
    public GameObject whiteFadeCanvas;
    public MaterialLightCollider lightCol;
    public GameObject light01, light02, sun;

    /// <summary>
    /// dark matches the floor that GrayFade lowers materialLightColor to.
    /// </summary>
    Color dark = new Color(0.1686f, 0.1686f, 0.1686f);
    Color bright = new Color(0.69f, 0.69f, 0.69f);
    /// <summary>
    /// This drops from 0.69 to 0.1686 at 0.08 per second in GrayFade, which takes about (0.69 -
    /// 0.1686) / 0.08 ≈ 6.5 s.
    /// </summary>
    float materialLightColor = 0.69f;

    /// <summary>
    /// The white overlay loses 0.165 alpha per second, so it passes 0.4 after about 3.6 s, which
    /// releases the pause, and reaches 0.01 after about 6 s.
    /// </summary>
    float alpha = 1f;
    bool fadeOutWhite;
    float alpha2 = 1f;
    bool fadeToGray;
    bool active;

    Transform player;
    Animator anim;
    Rigidbody playerRB;
    /// <summary>
    /// State runs from 0 to 4 as listed at the end of the file, and is set to 100 by Skip so that
    /// no FixedUpdate branch runs any more.
    /// </summary>
    int state;
    public Animator blackBars;

    int weapon;
    GameObject weapon01, weapon02;
    WeaponControl weaponControl;
    ActivateTextAtLine activateText;
    TextBoxManager textBox;

    Light sunlight;

    bool skipPossible;
    Animator fadeEffect;
    MusicPlayer musicPlayer;

    AudioSource playerAudio;
    public AudioClip voiceline;

    void Start()
    {
        pauze = GameObject.FindWithTag("PersistenceManager").GetComponent<PauzeGame>();
        settings = GameObject.Find("ScenePersistenceManager").GetComponent<Settings>();
        // Player, animator and audio references are only fetched when the flag is set. Update
        // touches them only under the same flag, and the skip path only opens from inside that
        // branch.
        if (ProgressManager.instance.data.sunnyBridgeActive)
        {
            camera02.sprite = bg02Sunny;
            camera03.sprite = bg03Sunny;
            camera04.sprite = bg04Sunny;
            whiteFadeCanvas.SetActive(true);

            lightCol.newColor = bright;

            active = true;

            light01.SetActive(false);
            light02.SetActive(false);
            sun.SetActive(true);

            StartCoroutine(WaitForFade());
            player = GameObject.FindWithTag("Player").transform;
            anim = player.GetComponentInChildren<Animator>();
            playerRB = player.GetComponent<Rigidbody>();
            weaponControl = player.GetComponent<WeaponControl>();
            activateText = GetComponent<ActivateTextAtLine>();
            textBox = GameObject.Find("AlisaController/TextManager").GetComponent<TextBoxManager>();
            sunlight = sun.GetComponent<Light>();
            fadeEffect = GameObject.FindWithTag("FadeEffect").GetComponent<Animator>();
            musicPlayer = GameObject.FindWithTag("MusicPlayer").GetComponent<MusicPlayer>();
            playerAudio = player.GetComponent<AudioSource>();
        }
    }

    void Update()
    {

        if (ProgressManager.instance.data.sunnyBridgeActive)
        {
            if (fadeOutWhite && whiteFadeCanvas.activeSelf)
            {
                alpha -= 0.165f * Time.deltaTime;
                whiteScreen.color = new Color(1, 1, 1, alpha);
                if (alpha < 0.4f && active)
                {
                    active = false;
                    pauze.SoftPauzeOff();
                    pauze.pauzeOff();
                }
                if (alpha <= 0.01f)
                {
                    alpha = 0;
                    fadeOutWhite = false;
                }
            }

            if (active)
            {
                // The soft pause is re-applied every frame unless pauzed and softPauzed are both
                // already true.
                if (!(pauze.pauzed && pauze.softPauzed)) pauze.SoftPauzeOn();
            }
            
            
            // A ramming attack is stopped first. During a swap or dodge the method returns with
            // state still 0, so the cutscene start is retried on the next frame.
            if (Camera.main.name == "Camera03" && state == 0)
            {
                if (anim.GetCurrentAnimatorStateInfo(0).IsTag("Ramming") || anim.GetCurrentAnimatorStateInfo(0).IsTag("RamAttack"))
                {
                    anim.SetTrigger("StopAttack");
                }
                if (anim.GetCurrentAnimatorStateInfo(0).IsTag("Swap") || anim.GetCurrentAnimatorStateInfo(0).IsTag("SwapHold") ||
                    anim.GetCurrentAnimatorStateInfo(0).IsName("Dodging") || anim.GetCurrentAnimatorStateInfo(0).IsName("DodgeLand"))
                {
                    return;
                }

                state = 1;
                // This fixed start point and the 90° heading set up the walk in FixedUpdate.
                player.position = new Vector3(-30.1f, player.position.y, 15.3f);
                player.eulerAngles = new Vector3(0, 90, 0);
                active = true;
                anim.SetTrigger("BridgeLook");
                blackBars.SetBool("Fade", true);
                WeaponHolster();
                StartCoroutine(WaitForSkip());
            }

            if (fadeToGray)
            {
                GrayFade();
            }
        }

        // This check sits outside the flag branch, but skipPossible is only ever set by
        // WaitForSkip, which only runs once the cutscene has started.
        if (skipPossible && Input.GetKeyDown(settings.keys["Select"]))
        {
            skipPossible = false;
            Skip();
        }
     }


    void FixedUpdate()
    {
        // The player moves forward at 0.9 units per second, and velocity is zeroed so physics adds
        // nothing. From x = -30.1 to -27.714 is 2.386 units, which takes about 2.65 s.
        if(state == 1)
        {
            // Player walks right
            player.Translate(Vector3.forward * 0.9f * Time.deltaTime);
            playerRB.velocity = Vector3.zero;
            
            if(player.position.x > -27.714f)
            {
                player.Translate(Vector3.forward * 0);
                playerRB.velocity = Vector3.zero;
                state = 2;
                // The position is snapped to the end x in case the last step overshot it.
                player.position = new Vector3(-27.714f, player.position.y, player.position.z);
            }
        }

        if(state == 2)
        {
            // Player turns around
            player.eulerAngles = new Vector3(0, player.eulerAngles.y + (180 * Time.deltaTime), 0);
            if(player.eulerAngles.y > 179.9f)
            {
                player.eulerAngles = new Vector3(0, 180, 0);
                state = 3;
                anim.SetTrigger("CutsceneNext");
                StartCoroutine(Subtitles());
            }
        }
    }

    void SetColorsBack()
    {
        RenderSettings.ambientLight = new Color(0.2058824f, 0.2058824f, 0.2058824f);

        lightCol.newColor = dark;
    }

    IEnumerator WaitForFade()
    {
        yield return new WaitForSeconds(1);
        fadeOutWhite = true;
    }

    IEnumerator Subtitles()
    {
        print("subs started");
        // Subtitles go to the Subtitles-tagged text until theText is pointed back at the
        // Text-tagged object near the end.
        textBox.theText = GameObject.FindWithTag("Subtitles").GetComponent<Text>();
        yield return new WaitForSeconds(1.5f);

        activateText.ActivateText();

        // The voice line only plays when settings.voice is 0.
        if (settings.voice == 0) playerAudio.PlayOneShot(voiceline, 2.4f);

        yield return new WaitForSeconds(3f);
        textBox.currentLine++;
        yield return new WaitForSeconds(5f);

        // The gray fade starts 9.5 s after the coroutine begins and runs in Update through
        // GrayFade.
        fadeToGray = true;

        yield return new WaitForSeconds(0.5f);

        textBox.currentLine++;
        yield return new WaitForSeconds(4.8f);
        textBox.currentLine++;
        yield return new WaitForSeconds(0.1f);
        textBox.theText = GameObject.FindWithTag("Text").GetComponent<Text>();

        yield return new WaitForSeconds(5f);

        anim.SetTrigger("CutsceneNext");

        yield return new WaitForSeconds(0.5f);

        anim.SetTrigger("CutsceneNext");
        blackBars.SetBool("Fade", false);
        yield return new WaitForSeconds(0.1f);
        // Clearing active stops Update from re-applying the soft pause, which is then lifted 0.3 s
        // later.
        active = false;
        WeaponUnholster();

        yield return new WaitForSeconds(0.3f);

        pauze.SoftPauzeOff();
        pauze.pauzeOff();
        // Clearing the flag stops the whole cutscene branch in Update, so the cutscene does not
        // repeat.
        ProgressManager.instance.data.sunnyBridgeActive = false;
        musicPlayer.PlayIronGarden02Music();
    }

    void WeaponHolster()
    {
        weapon01 = GameObject.FindWithTag("WeaponSlot1");

        // Weapon control is disabled here, and WeaponUnholster only resets leftWeaponHolstered.
        weaponControl.leftWeaponHolstered = true;
        weaponControl.disabled = true;

        // Slot 1 is checked first; when it is absent the slot 2 weapon is looked up instead.
        if (weapon01 == null)
        {
            weapon02 = GameObject.FindWithTag("WeaponSlot2");
            if (weapon02 != null)
            {
                weapon02.SetActive(false);
                weapon = 2;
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
        }
    }

    void WeaponUnholster()
    {
        // The weapon value recorded by WeaponHolster picks which slot object is reactivated; 0
        // reactivates nothing.
        if (weapon == 1) weapon01.SetActive(true);
        if (weapon == 2) weapon02.SetActive(true);

        weapon01 = null;
        weapon02 = null;
        weapon = 0;
        weaponControl.leftWeaponHolstered = false;
    }

    void GrayFade()
    {
        // Camera03's overlay loses 0.14 alpha per second, so it reaches 0.5 after about 3.6 s and
        // 0.015 after about 7 s.
        camera03.color = new Color(1, 1, 1, alpha2);
        alpha2 -= 0.14f * Time.deltaTime;

        // Sun intensity falls by 3 per second and is clamped at 0.75.
        if (sunlight.intensity > 0.75f)
        {
            sunlight.intensity -= 3f * Time.deltaTime;
            if (sunlight.intensity <= 0.75f) sunlight.intensity = 0.75f;
        }

        if (materialLightColor > 0.1686f)
        {
            materialLightColor -= 0.08f * Time.deltaTime;
            lightCol.newColor = new Color(materialLightColor, materialLightColor, materialLightColor);
            if (materialLightColor <= 0.1686f) materialLightColor = 0.1686f;

        }

        if (alpha2 < 0.5f)
        {
            // The sun.activeSelf check makes the swap from sun to the two lights happen only once,
            // and skipping is closed off from this point.
            if (sun.activeSelf)
            {
                sun.SetActive(false);
                light01.SetActive(true);
                light02.SetActive(true);

                skipPossible = false;
            }
        }
        // The state == 3 check finishes the fade only during the subtitle phase, then swaps the
        // remaining sprites to their basic versions.
        if (alpha2 < 0.015f && state == 3)
        {
            state = 4;
            alpha2 = 0;
            camera03.color = new Color(1, 1, 1, 0);
            camera02.sprite = bg02Basic;
            camera04.sprite = bg04Basic;
            fadeToGray = false;
        }
    }

    IEnumerator WaitForSkip()
    {
        yield return new WaitForSeconds(1.25f);
        anim.ResetTrigger("StopAttack");
        skipPossible = true;
    }

    void Skip()
    {
        // Stopping coroutines cancels Subtitles and any pending WaitForSkip, so their later timed
        // steps never run.
        StopAllCoroutines();
        StopAllCoroutines();
        StopAllCoroutines();

        // The fade effect covers the screen for the 0.45 s before Skipping snaps the player into
        // place.
        fadeEffect.SetBool("Fade", true);
        GameObject.FindWithTag("Subtitles").GetComponent<Text>().text = " ";
        textBox.theText.text = " ";
        textBox.DisableTextBox();

        // Setting state to 100 stops the FixedUpdate walk and turn and prevents GrayFade from ever
        // reaching state 4.
        state = 100;
        textBox.theText = GameObject.FindWithTag("Text").GetComponent<Text>();

        StartCoroutine(Skipping());
    }

    /// <summary>
    /// Skipping rebuilds the end of Subtitles without its timing. It places the player at the
    /// walk's end, fires the three CutsceneNext triggers, switches the lighting and sprites, and
    /// hides camera03 outright instead of fading it.
    /// </summary>
    IEnumerator Skipping()
    {
        yield return new WaitForSeconds(0.45f);

        player.Translate(Vector3.forward * 0);
        playerRB.velocity = Vector3.zero;
        player.position = new Vector3(-27.714f, player.position.y, player.position.z);
        player.eulerAngles = new Vector3(0, 180, 0);
        fadeToGray = false;

        blackBars.SetBool("Fade", false);

        anim.SetTrigger("CutsceneNext");

        yield return new WaitForSeconds(0.5f);

        // This cuts off the voice line if it is still playing.
        playerAudio.Stop();

        anim.SetTrigger("CutsceneNext");

        yield return new WaitForSeconds(0.5f);

        anim.SetTrigger("CutsceneNext");

        WeaponUnholster();
        lightCol.newColor = dark;

        sun.SetActive(false);
        light01.SetActive(true);
        light02.SetActive(true);
        camera02.sprite = bg02Basic;
        camera04.sprite = bg04Basic;
        camera03.gameObject.SetActive(false);
        ProgressManager.instance.data.sunnyBridgeActive = false;

        yield return new WaitForSeconds(0.5f);
        // Resetting the trigger keeps one that is still pending from advancing the animator later.
        anim.ResetTrigger("CutsceneNext");
        fadeEffect.SetBool("Fade", false);
        active = false;

        yield return new WaitForSeconds(0.3f);

        pauze.SoftPauzeOff();
        pauze.pauzeOff();

        musicPlayer.PlayIronGarden02Music();

        // The text target is set again here because Skip already pointed it at the Text-tagged
        // object before these waits.
        textBox.theText = GameObject.FindWithTag("Text").GetComponent<Text>();
    }
}

/// ACTIONS ///
// State 0: waiting for player
// State 1: player is walking right
// State 2: player is turning round
// State 3: subtitles
// State 4: black bars removed, echo is dead (this state exists because of how "looking" is implemented)
