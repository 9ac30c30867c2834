/*
 * If boss03Defeated is saved, Start turns the whole object off before any lookup. Otherwise Elise
 * is shown only when eliseQuest is 1. Entering the trigger soft-pauses the game and plays the
 * intro; afterwards Flora, and Elise if shown, are woken, and FloraVoice holds both voiceIsPlaying
 * and the saved floraVoicePlaying true for the length of the clip. EndingCutscene cancels that,
 * saves the win and runs a 9-second shot, while GrabKey, BabaGrabElise and SwapCameras carry out
 * the key, the grab and the camera change as separate public steps. Update keeps the soft pause on
 * while cutsceneIsPlaying is set.
 */
using System.Collections;
using UnityEngine;

/// <summary>
/// Garden boss scenes on the root "CutsceneManager". Walking into the trigger shows Flora, wakes
/// her (and Elise when she came along) and starts the music, with Flora's voice line running into
/// the fight. EndingCutscene plays after Flora falls: the key is taken, the creature takes Elise if
/// she is there, and boss03Defeated and sunnyBridgeActive are saved.
/// </summary>
public class KnightFloraCutscene : MonoBehaviour
{
    PauzeGame pauze;
    MusicPlayer musicPlayer;

    Transform player;
    Animator playerAnim;
    AlisaMovement movement;
    WeaponControl weaponControl;
    BoxCollider myCollision;


    public KnightFlora flora;
    Animator floraAnim;
    AudioSource floraAudio;
    public AudioClip floraVoice;

    // Read by KnightFlora, which keeps its attack voices quiet while this is set.
    public bool voiceIsPlaying;

    public GameObject elise;
    public Transform baba;
    Animator babaAnim;

    public GameObject key;

    public Animator blackBars;
    Canvas cutsceneCanvas;
    GameObject mainCam;
    public GameObject[] cameras;

    bool cutsceneIsPlaying;

    AudioSource audioSource;
    public AudioClip grabKeySound;

    void Start()
    {
        // With the object inactive, Update and the trigger never run, so the unfilled references
        // are never read.
        if (ProgressManager.instance.data.boss03Defeated)
        {
            gameObject.SetActive(false);
            return;
        }

        pauze = GameObject.FindWithTag("PersistenceManager").GetComponent<PauzeGame>();
        musicPlayer = GameObject.FindWithTag("MusicPlayer").GetComponent<MusicPlayer>();

        player = GameObject.FindWithTag("Player").transform;
        playerAnim = player.GetComponentInChildren<Animator>();
        movement = player.GetComponent<AlisaMovement>();
        weaponControl = player.GetComponent<WeaponControl>();
        myCollision = GetComponent<BoxCollider>();

        floraAnim = flora.GetComponent<Animator>();
        floraAudio = flora.GetComponent<AudioSource>();
        babaAnim = baba.GetComponent<Animator>();
        audioSource = GetComponent<AudioSource>();
        cutsceneCanvas = blackBars.GetComponentInParent<Canvas>();

        // Elise shows only when eliseQuest is exactly 1; every other value hides her.
        // BabaGrabElise uses the same test.
        elise.SetActive(ProgressManager.instance.data.eliseQuest == 1);
    }

    void Update()
    {
        cutsceneCanvas.worldCamera = Camera.main;

        if (cutsceneIsPlaying && !pauze.softPauzed)
        {
            pauze.SoftPauzeOn();
        }
    }

    void OnTriggerEnter(Collider col)
    {
        if (!cutsceneIsPlaying && !movement.quickTurning && !weaponControl.isReloading)
        {
            // A swap, dodge, quick turn or reload blocks the entry, and the collider stays on so a
            // later entry can still start the scene.
            if (!playerAnim.GetCurrentAnimatorStateInfo(0).IsTag("Swap") && !playerAnim.GetCurrentAnimatorStateInfo(0).IsTag("SwapHold"))
            {
                if (!playerAnim.GetCurrentAnimatorStateInfo(0).IsName("Dodging") && !playerAnim.GetCurrentAnimatorStateInfo(0).IsName("DodgeLand"))
                {
                    if (col.gameObject.tag == "Player")
                    {
                        // Turned off so the intro can play only once.
                        myCollision.enabled = false;
                        cutsceneIsPlaying = true;
                        pauze.SoftPauzeOn();

                        playerAnim.SetFloat("inputV", 0f);
                        playerAnim.SetFloat("inputH", 0f);
                        playerAnim.SetBool("sprinting", false);

                        StartCoroutine(PlayCutscene());
                    }
                }
            }
        }
    }

    IEnumerator PlayCutscene()
    {
        blackBars.SetBool("Fade", true);

        yield return new WaitForSeconds(0.5f);

        mainCam = Camera.main.gameObject;
        mainCam.SetActive(false);
        cameras[0].SetActive(true);
        floraAnim.SetTrigger("Intro");

        yield return new WaitForSeconds(3.5f);

        cameras[0].SetActive(false);
        mainCam.SetActive(true);
        blackBars.SetBool("Fade", false);

        yield return new WaitForSeconds(0.3f);

        cutsceneIsPlaying = false;
        pauze.SoftPauzeOff();
        // Flora wakes after the pause is lifted, 4.3 seconds after the bars start (0.5 + 3.5 +
        // 0.3).
        flora.awake = true;
        // Tests activeSelf, which Start set from eliseQuest, so Elise is woken only when she is
        // shown.
        if (elise.activeSelf)
        {
            elise.GetComponent<EliseCombat>().awake = true;
        }
        musicPlayer.PlayFloraBossMusic();

        // Started last so the voice line runs into the first seconds of the fight.
        StartCoroutine(FloraVoice());
    }

    IEnumerator FloraVoice()
    {
        voiceIsPlaying = true;
        // The same flag is also set in the saved progress data; both are set and cleared together.
        ProgressManager.instance.data.floraVoicePlaying = true;
        floraAudio.PlayOneShot(floraVoice);

        // Waits the clip's own length, so both flags drop when the line ends.
        yield return new WaitForSeconds(floraVoice.length);

        voiceIsPlaying = false;
        ProgressManager.instance.data.floraVoicePlaying = false;
    }

    /// <summary>
    /// KnightFlora, once, when her health runs out.
    /// </summary>
    public void EndingCutscene()
    {
        // Stopping FloraVoice early skips its own clearing of the flags, so they are cleared by
        // hand right after.
        StopAllCoroutines();
        floraAudio.Stop();
        voiceIsPlaying = false;
        ProgressManager.instance.data.floraVoicePlaying = false;

        // The win and the bridge are saved at the start of the ending, before any shot plays.
        ProgressManager.instance.data.boss03Defeated = true;
        ProgressManager.instance.data.sunnyBridgeActive = true;

        cutsceneIsPlaying = true;
        pauze.SoftPauzeOn();

        // A ramming attack under way is stopped first; Ending resets that trigger so it cannot
        // fire later.
        if (playerAnim.GetCurrentAnimatorStateInfo(0).IsTag("Ramming") || playerAnim.GetCurrentAnimatorStateInfo(0).IsTag("RamAttack"))
        {
            playerAnim.SetTrigger("StopAttack");
        }
        playerAnim.SetFloat("inputV", 0f);
        playerAnim.SetFloat("inputH", 0f);
        playerAnim.SetBool("sprinting", false);
        weaponControl.WeaponHolster();

        mainCam = Camera.main.gameObject;
        mainCam.SetActive(false);
        cameras[1].SetActive(true);
        blackBars.SetBool("Fade", true);

        playerAnim.SetTrigger("FloraEnd");

        StartCoroutine(Ending());
    }

    IEnumerator Ending()
    {
        yield return new WaitForSeconds(9f);

        // Every cutscene camera is turned off, since SwapCameras may have moved the shot from
        // camera 1 to camera 2.
        foreach (GameObject cam in cameras)
        {
            cam.SetActive(false);
        }
        mainCam.SetActive(true);
        blackBars.SetBool("Fade", false);
        playerAnim.ResetTrigger("StopAttack");
        weaponControl.WeaponUnholster();

        yield return new WaitForSeconds(0.3f);

        cutsceneIsPlaying = false;
        pauze.SoftPauzeOff();
    }

    public void GrabKey()
    {
        key.SetActive(false);
        audioSource.PlayOneShot(grabKeySound);
    }

    public void BabaGrabElise()
    {
        // Does nothing unless Elise came along. Otherwise it sets eliseQuest to 4, the value the
        // ending split reads as her having been taken.
        if (ProgressManager.instance.data.eliseQuest != 1)
        {
            return;
        }

        baba.gameObject.SetActive(true);
        babaAnim.SetTrigger("Grab");
        ProgressManager.instance.data.eliseQuest = 4;
        StartCoroutine(EliseTaken());
    }

    IEnumerator EliseTaken()
    {
        // Elise and the creature are both hidden two seconds after the grab starts.
        yield return new WaitForSeconds(2f);
        elise.SetActive(false);
        baba.gameObject.SetActive(false);
    }

    public void SwapCameras()
    {
        // Moves the ending shot from camera 1 to camera 2; Ending later turns both off along with
        // the rest.
        cameras[1].SetActive(false);
        cameras[2].SetActive(true);
    }
}
