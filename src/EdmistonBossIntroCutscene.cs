/*
 * A trigger on the stage picks its path by boss01Defeated. Before the win, it soft-pauses, plays
 * the intro coroutine and then gives control to the machine and the fight music. After the win, it
 * fully pauses and lets Update sink the player a little each frame. StartPhase02 reuses the same
 * soft pause, camera swap and black bars for the second phase. Each scene stores the active main
 * camera in mainCam before turning it off and turns that same object back on at the end. While
 * cutsceneIsPlaying is set, Update puts a soft pause that was lifted elsewhere back on the next
 * frame.
 */
using System.Collections;
using UnityEngine;

/// <summary>
/// First boss scenes on the stage. Walking into the trigger before boss01 is beaten shows Edmiston
/// going into his machine, then activates the machine and starts the fight music. StartPhase02 runs
/// when the machine breaks and sends Edmiston out to fight on foot. Once boss01 is beaten, the same
/// trigger drops the player into the pit (falling) until Boss01EndingCollider below stops the fall
/// and loads LowerCorridor.
/// </summary>
public class EdmistonBossIntroCutscene : MonoBehaviour
{
    PauzeGame pauze;
    MusicPlayer musicPlayer;

    Transform player;
    Animator playerAnim;
    CapsuleCollider playerCollision;
    AlisaMovement movement;
    WeaponControl weaponControl;

    public EdmistonMachine machine;
    public EdmistonBoss boss;
    Animator bossAnim;

    public Animator blackBars;
    Canvas cutsceneCanvas;
    GameObject mainCam;
    public GameObject[] cameras;

    /// <summary>
    /// Set when the intro starts and never cleared here, so the intro plays at most once while this
    /// object lives.
    /// </summary>
    bool introPlayed;
    /// <summary>
    /// True from the start of a scene until 0.3 seconds after its camera is restored. It blocks new
    /// trigger entries and drives the per-frame soft pause in Update.
    /// </summary>
    bool cutsceneIsPlaying;

    public bool falling;
    /// <summary>
    /// Units per second the player sinks while falling; at 30 frames per second that is 0.2 units a
    /// frame.
    /// </summary>
    float fallSpeed = 6f;

    void Start()
    {
        pauze = GameObject.FindWithTag("PersistenceManager").GetComponent<PauzeGame>();
        musicPlayer = GameObject.FindWithTag("MusicPlayer").GetComponent<MusicPlayer>();

        player = GameObject.FindWithTag("Player").transform;
        playerAnim = player.GetComponentInChildren<Animator>();
        playerCollision = player.GetComponent<CapsuleCollider>();
        movement = player.GetComponent<AlisaMovement>();
        weaponControl = player.GetComponent<WeaponControl>();

        bossAnim = boss.GetComponent<Animator>();
        cutsceneCanvas = blackBars.GetComponentInParent<Canvas>();
    }

    void Update()
    {
        // Points the black-bar canvas at whichever camera is main this frame, because the scenes
        // keep swapping the active camera.
        cutsceneCanvas.worldCamera = Camera.main;

        if (cutsceneIsPlaying && !pauze.softPauzed)
        {
            pauze.SoftPauzeOn();
        }

        if (falling)
        {
            // Only y changes, straight down by fallSpeed times the frame time, so the player keeps
            // their x and z through the fall.
            player.position = new Vector3(player.position.x, player.position.y - fallSpeed * Time.deltaTime, player.position.z);
        }
    }

    void OnTriggerEnter(Collider col)
    {
        // Only the player counts, and never while a scene plays or a fall is under way, so
        // entering again during either does nothing.
        if (col.gameObject.tag != "Player" || cutsceneIsPlaying || falling)
        {
            return;
        }

        // After the win, the same trigger always drops the player, with none of the animation
        // checks below.
        if (ProgressManager.instance.data.boss01Defeated)
        {
            StartFalling();
        }
        else if (!introPlayed && !movement.quickTurning && !weaponControl.isReloading)
        {
            // An entry during a weapon swap, dodge, quick turn or reload does not start the intro;
            // because this runs only on entry, only a later entry can start it.
            if (!playerAnim.GetCurrentAnimatorStateInfo(0).IsTag("Swap") && !playerAnim.GetCurrentAnimatorStateInfo(0).IsTag("SwapHold"))
            {
                if (!playerAnim.GetCurrentAnimatorStateInfo(0).IsName("Dodging") && !playerAnim.GetCurrentAnimatorStateInfo(0).IsName("DodgeLand"))
                {
                    introPlayed = true;
                    cutsceneIsPlaying = true;
                    pauze.SoftPauzeOn();

                    // Zeroes the movement blend values and sprinting so the player's animation
                    // stands still under the pause.
                    playerAnim.SetFloat("inputV", 0f);
                    playerAnim.SetFloat("inputH", 0f);
                    playerAnim.SetBool("sprinting", false);

                    StartCoroutine(Intro());
                }
            }
        }
    }

    IEnumerator Intro()
    {
        blackBars.SetBool("Fade", true);
        musicPlayer.QuickFadeOutMusic();

        yield return new WaitForSeconds(0.5f);

        // Stored because Camera.main no longer finds this camera once its object is off, and the
        // end of the scene needs it back.
        mainCam = Camera.main.gameObject;
        mainCam.SetActive(false);
        cameras[0].SetActive(true);
        bossAnim.SetTrigger("Intro");

        yield return new WaitForSeconds(6f);

        cameras[0].SetActive(false);
        mainCam.SetActive(true);
        blackBars.SetBool("Fade", false);

        yield return new WaitForSeconds(0.3f);

        cutsceneIsPlaying = false;
        pauze.SoftPauzeOff();
        // The machine starts acting only here, after the 0.3-second wait and after the pause is
        // lifted.
        machine.activated = true;
        musicPlayer.PlayEdmistonBossMusic();
    }

    /// <summary>
    /// EdmistonMachine, half a second after it breaks.
    /// </summary>
    public void StartPhase02()
    {
        cutsceneIsPlaying = true;
        pauze.SoftPauzeOn();

        playerAnim.SetFloat("inputV", 0f);
        playerAnim.SetFloat("inputH", 0f);
        playerAnim.SetBool("sprinting", false);

        StartCoroutine(Phase02());
    }

    IEnumerator Phase02()
    {
        blackBars.SetBool("Fade", true);
        mainCam = Camera.main.gameObject;
        mainCam.SetActive(false);
        cameras[1].SetActive(true);

        yield return new WaitForSeconds(1f);

        // Edmiston is sent running a second into the shot, once camera 1 is on him; the shot then
        // holds for three more seconds.
        boss.cutsceneRun = true;

        yield return new WaitForSeconds(3f);

        cameras[1].SetActive(false);
        mainCam.SetActive(true);
        blackBars.SetBool("Fade", false);

        yield return new WaitForSeconds(0.3f);

        cutsceneIsPlaying = false;
        pauze.SoftPauzeOff();
    }

    void StartFalling()
    {
        // Uses the full pause rather than the soft one, and nothing here lifts it again.
        pauze.pauzeOn();
        playerAnim.SetFloat("inputV", 0f);
        playerAnim.SetFloat("inputH", 0f);
        playerAnim.SetBool("sprinting", false);
        playerAnim.SetTrigger("BossRoomFall");
        // As a trigger, the player's capsule no longer collides with anything, so the fall in
        // Update carries them through the floor instead of landing on it.
        playerCollision.isTrigger = true;
        falling = true;
    }
}
