/*
 * Entering the trigger turns the trigger off, fully pauses the game and starts a shot of the
 * criminal running. Update then moves him along his forward axis by criminalSpeed each frame until
 * criminalStop turns true, and at that point starts BattleStarts exactly once. BattleStarts
 * restores the stored main camera, lifts the bars, shows the collectors and switches the music,
 * then lifts the pause 0.3 seconds later. While cutsceneIsPlaying is set, Update puts the full
 * pause back on each frame.
 */
using System.Collections;
using UnityEngine;

/// <summary>
/// Forest scenes on the root "CutsceneManager". The forest song starts with the scene. Walking into
/// the trigger shows the criminal running off; his own animation events slow him down
/// (criminalSpeed) and stop him (criminalStop), after which the collectors come out and the forest
/// battle music starts.
/// </summary>
public class ForestCutscenes : MonoBehaviour
{
    PauzeGame pauze;
    MusicPlayer musicPlayer;

    Transform player;
    Animator playerAnim;
    AlisaMovement movement;
    WeaponControl weaponControl;
    /// <summary>
    /// Turned off on the first accepted entry, so the scene starts only once while this object
    /// lives.
    /// </summary>
    BoxCollider myCollision;

    public Transform criminal;
    Animator criminalAnim;
    /// <summary>
    /// Units per second along the criminal's own forward axis; the default of 2 moves him about
    /// 0.067 units a frame at 30 frames per second.
    /// </summary>
    public float criminalSpeed = 2f;
    public bool criminalStop;
    /// <summary>
    /// Set when the running shot starts and cleared on the first frame criminalStop is seen.
    /// </summary>
    bool criminalRuns;

    public GameObject collectors;

    public Animator blackBars;
    Canvas cutsceneCanvas;
    GameObject mainCam;
    public GameObject[] cameras;

    bool cutsceneIsPlaying;

    void Start()
    {
        pauze = GameObject.FindWithTag("PersistenceManager").GetComponent<PauzeGame>();
        musicPlayer = GameObject.FindWithTag("MusicPlayer").GetComponent<MusicPlayer>();

        player = GameObject.FindWithTag("Player").transform;
        playerAnim = player.GetComponentInChildren<Animator>();
        movement = player.GetComponent<AlisaMovement>();
        weaponControl = player.GetComponent<WeaponControl>();
        myCollision = GetComponent<BoxCollider>();

        criminalAnim = criminal.GetComponent<Animator>();
        cutsceneCanvas = blackBars.GetComponentInParent<Canvas>();

        musicPlayer.PlayForestSong();
    }

    void Update()
    {
        cutsceneCanvas.worldCamera = Camera.main;

        if (cutsceneIsPlaying && !pauze.pauzed)
        {
            pauze.pauzeOn();
        }

        if (criminalRuns)
        {
            if (!criminalStop)
            {
                criminal.Translate(Vector3.forward * criminalSpeed * Time.deltaTime);
            }
            else
            {
                // Clearing the flag before starting the coroutine keeps later frames from starting
                // BattleStarts a second time.
                criminalRuns = false;
                StartCoroutine(BattleStarts());
            }
        }
    }

    void OnTriggerEnter(Collider col)
    {
        // The player's state is checked before the tag. A blocked entry leaves the collider on, so
        // a later entry can still start the scene.
        if (!cutsceneIsPlaying && !movement.quickTurning && !weaponControl.isReloading)
        {
            if (!playerAnim.GetCurrentAnimatorStateInfo(0).IsTag("Swap") && !playerAnim.GetCurrentAnimatorStateInfo(0).IsTag("SwapHold"))
            {
                if (col.gameObject.tag == "Player")
                {
                    myCollision.enabled = false;
                    cutsceneIsPlaying = true;
                    pauze.pauzeOn();

                    playerAnim.SetFloat("inputV", 0f);
                    playerAnim.SetFloat("inputH", 0f);
                    playerAnim.SetBool("sprinting", false);

                    StartCoroutine(CriminalRunsOff());
                }
            }
        }
    }

    IEnumerator CriminalRunsOff()
    {
        blackBars.SetBool("Fade", true);

        yield return new WaitForSeconds(0.5f);

        // Kept because Camera.main cannot find this camera once it is off, and BattleStarts turns
        // it back on.
        mainCam = Camera.main.gameObject;
        mainCam.SetActive(false);
        cameras[0].SetActive(true);
        criminal.gameObject.SetActive(true);
        criminalAnim.SetTrigger("Run");
        criminalRuns = true;
    }

    IEnumerator BattleStarts()
    {
        // The stopped criminal stays on screen for two seconds before the cut back.
        yield return new WaitForSeconds(2f);

        cameras[0].SetActive(false);
        mainCam.SetActive(true);
        blackBars.SetBool("Fade", false);
        collectors.SetActive(true);
        musicPlayer.PlayForestBattleMusic();

        yield return new WaitForSeconds(0.3f);

        cutsceneIsPlaying = false;
        // The pause is lifted 0.3 seconds after the bars, collectors and music, so the fight
        // starts only once the view is back.
        pauze.pauzeOff();
    }
}
