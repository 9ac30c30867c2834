/*
 * Puts the player at the tube exit and swaps to the cutscene camera behind black bars. It then
 * fades in from black and plays her climb out of the tube while the game stays paused. After 5.5
 * seconds the main camera and collision come back, and 0.3 seconds later control, the saved flag
 * and the corridor music follow. Start decides the whole thing: once outOfTubeCutsceneDone is
 * saved, the component turns itself off before looking anything up, so neither Start's setup nor
 * Update runs again.
 */
using System.Collections;
using UnityEngine;

/// <summary>
/// Arrival in LowerCorridor after the drop from the stage, on the root "CutsceneManager": the
/// player comes out of the tube into the water, and control comes back with the corridor music.
/// Plays once; outOfTubeCutsceneDone is saved at its end.
/// </summary>
public class OutOfTubeCutscene : MonoBehaviour
{
    PauzeGame pauze;
    MusicPlayer musicPlayer;
    Animator fadeEffect;

    Transform player;
    Animator playerAnim;
    CapsuleCollider playerCollision;

    public Transform tubeExit;
    public ParticleSystem waterSprinkles;
    public ParticleSystem waterSplash;

    public Animator blackBars;
    Canvas cutsceneCanvas;
    GameObject mainCam;
    public GameObject cutsceneCamera;

    bool cutsceneIsPlaying;

    AudioSource audioSource;
    public AudioClip splashSound;

    void Start()
    {
        if (ProgressManager.instance.data.outOfTubeCutsceneDone)
        {
            // Disabling stops Update too, which matters because Update reads cutsceneCanvas, and
            // it is never looked up on this path.
            enabled = false;
            return;
        }

        pauze = GameObject.FindWithTag("PersistenceManager").GetComponent<PauzeGame>();
        musicPlayer = GameObject.FindWithTag("MusicPlayer").GetComponent<MusicPlayer>();
        fadeEffect = GameObject.FindWithTag("FadeEffect").GetComponent<Animator>();

        player = GameObject.FindWithTag("Player").transform;
        playerAnim = player.GetComponentInChildren<Animator>();
        playerCollision = player.GetComponent<CapsuleCollider>();

        audioSource = GetComponent<AudioSource>();
        cutsceneCanvas = blackBars.GetComponentInParent<Canvas>();

        cutsceneIsPlaying = true;
        pauze.pauzeOn();
        StartCoroutine(PlayCutscene());
    }

    void Update()
    {
        // Runs each frame so the black-bar canvas renders through whatever Camera.main is at that
        // moment, following the camera swaps made in PlayCutscene.
        cutsceneCanvas.worldCamera = Camera.main;

        // Pauses again if anything unpaused the game while the cutscene runs, until PlayCutscene
        // clears cutsceneIsPlaying.
        if (cutsceneIsPlaying && !pauze.pauzed)
        {
            pauze.pauzeOn();
        }
    }

    IEnumerator PlayCutscene()
    {
        player.position = tubeExit.position;
        player.rotation = tubeExit.rotation;

        // Kept in a field because an inactive camera is no longer returned by Camera.main, and
        // this one has to be switched back on at the end.
        mainCam = Camera.main.gameObject;
        mainCam.SetActive(false);
        cutsceneCamera.SetActive(true);
        blackBars.SetBool("Fade", true);

        yield return new WaitForSeconds(0.5f);

        fadeEffect.SetBool("Fade", false);
        playerAnim.SetTrigger("OutOfTube");

        yield return new WaitForSeconds(5f);

        waterSprinkles.Stop();
        playerCollision.isTrigger = false;
        cutsceneCamera.SetActive(false);
        mainCam.SetActive(true);
        blackBars.SetBool("Fade", false);

        yield return new WaitForSeconds(0.3f);

        cutsceneIsPlaying = false;
        pauze.pauzeOff();
        ProgressManager.instance.data.outOfTubeCutsceneDone = true;
        musicPlayer.PlayDeepCorridorMusic();
    }

    public void WaterSprinkle()
    {
        waterSprinkles.Play();
    }

    public void WaterSplash()
    {
        // Emits 12 particles in one burst, whatever the splash system's own emission settings are.
        waterSplash.Emit(12);
        audioSource.PlayOneShot(splashSound);
    }
}
