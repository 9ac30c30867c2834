/*
 * Runs the water boss room's intro and ending cutscenes. If the save says the boss is beaten,
 * Start sets the room straight to its after-fight look and disables the component; otherwise
 * Update waits for the key item to be gone and the player to reach a corner of the room, then
 * StartCutscene raises the first spike fence and plays a video. MoveSpikeFence, called every
 * frame, moves the fences and, once the video passes frame 108, wakes the boss and branches on
 * eliseQuest into one of two fight openings. The public StartEndingCutscene lowers both fences,
 * restores the exit names and settles eliseQuest.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;
using UnityEngine.Video;

public class WaterBossCutscene : MonoBehaviour 
{
    Settings settings;
    PauzeGame pauze;
    Transform player;

    public Animator blackBars;
    public Canvas cutsceneCanvas;
    Animator fadeEffect;

    bool skipPossible;
    /// <summary>
    /// Cutscene stage: 0 waiting for the player, 1 intro running, 2 boss awake, 3 ending started.
    /// </summary>
    int activated;

    public GameObject cameraTriggers01;
    public GameObject cameraTriggers02;
    public GameObject cameraTriggersExtra;

    public GameObject stairsCol01;
    public GameObject stairsCol02;

    public GameObject boss;
    Animator bossAnim;
    /// <summary>
    /// World position the boss is moved to when it wakes.
    /// </summary>
    Vector3 bossPos = new Vector3(-17.437f, -11.251f, 12.215f);

    public GameObject keyItem;

    bool spikefence01Up;
    public Transform spikeFence01;

    /// <summary>
    /// Starts raised; MoveSpikeFence has no raising branch for this fence, so it only moves down,
    /// after Cutscene02 clears this flag.
    /// </summary>
    bool spikefence02Up = true;
    public Transform spikeFence02_1;
    public Transform spikeFence02_2;

    public GameObject camera01;
    public GameObject camera02;
    public GameObject camera03;
    public GameObject firstCamera;
    public GameObject endCamera;
    public GameObject eliseCamera;
    public GameObject bigDoorCamera;
    public GameObject camera11;
    public GameObject camera07;

    public Image background03;
    public Image background04;
    public Image background05;
    public Image background06;
    public Image background07;
    public Sprite background03_B;
    public Sprite background04_B;
    public Sprite background05_B;
    public Sprite background06_B;
    public Sprite background07_B;

    public VideoPlayer video;
    public GameObject octoqueenMaskMesh;

    public GameObject creatureInterationCol;
    ActivateTextAtLine interactText;

    public GameObject elise;

    public GameObject bigDoor;

    public Transform baba;
    Animator babaAnim;

    private AudioSource fence01Audio;
    private AudioSource fence02Audio;
    public AudioClip fenceUpSound;
    public AudioClip fenceDownSound;

    MusicPlayer musicPlayer;
    AudioSource videoAudio;
    public AudioClip videoAudioTrack;

    Animator playerAnim;
    public GameObject bossPushOut;

    AlisaMovement movement;
    WeaponControl weaponControl;

    void Start () 
    {
        if (ProgressManager.instance.data.boss02Defeated == false)
        {
            settings = GameObject.Find("ScenePersistenceManager").GetComponent<Settings>();
            pauze = GameObject.FindWithTag("PersistenceManager").GetComponent<PauzeGame>();
            player = GameObject.FindWithTag("Player").transform;

            fadeEffect = GameObject.FindWithTag("FadeEffect").GetComponent<Animator>();

            bossAnim = boss.GetComponent<Animator>();

            interactText = creatureInterationCol.GetComponent<ActivateTextAtLine>();

            // The gate keeps this name until Cutscene02 renames it GateToDeepCenter.
            bigDoor.name = "DialogueCollider";

            babaAnim = baba.GetComponent<Animator>();

            fence01Audio = spikeFence01.GetComponent<AudioSource>();
            fence02Audio = spikeFence02_2.GetComponent<AudioSource>();

            playerAnim = player.GetComponentInChildren<Animator>();

            videoAudio = GameObject.FindWithTag("PlayerUI").GetComponent<AudioSource>();

            movement = player.GetComponent<AlisaMovement>();
            weaponControl = player.GetComponent<WeaponControl>();
        }
        else
        {
            // Boss already beaten: backgrounds, mask, fences and camera triggers are set directly
            // to their after-fight state, with the fences placed at their lowered height of
            // -14.73.
            background03.sprite = background03_B;
            background04.sprite = background04_B;
            background05.sprite = background05_B;
            background06.sprite = background06_B;
            background07.sprite = background07_B;
            octoqueenMaskMesh.SetActive(false);
            creatureInterationCol.SetActive(false);
            spikefence02Up = false;
            boss.GetComponent<Octoqueen>().TWBag.position = new Vector3(-1.653f, -11.242f, -6.07f);
            spikeFence02_1.position = new Vector3(spikeFence02_1.position.x, -14.73f, spikeFence02_1.position.z);
            spikeFence02_2.position = new Vector3(spikeFence02_2.position.x, -14.73f, spikeFence02_2.position.z);
            spikeFence01.position = new Vector3(spikeFence01.position.x, -14.73f, spikeFence01.position.z);
            cameraTriggers01.SetActive(false);
            cameraTriggers02.SetActive(true);
            cameraTriggersExtra.SetActive(true);
            // Disabling the component stops Update, so no cutscene or fence movement happens in
            // this room again.
            this.enabled = false;
        }
        // Fetched in both branches; only the fight openings use it, through StartMusic.
        musicPlayer = GameObject.FindWithTag("MusicPlayer").GetComponent<MusicPlayer>();
    }
	
	void Update () 
    {
        // While the intro runs the stairs are renamed away from StairsTop; the check on
        // stairsCol02's name makes this run once, and Cutscene02 restores StairsTop after
        // activated has become 3.
        if (activated == 1 && stairsCol02.name == "StairsTop")
        {
            stairsCol01.name = "DialogueCollider";
            stairsCol02.name = "DialogueCollider";
        }

        // Nothing happens until the key item object has been deactivated.
        if (keyItem.activeSelf == false)
        {
            if (activated == 0)
            {
                if (player.position.x > -16.2f)
                {
                    if (player.position.z > 29.2f)
                    {
                        // A ram is cancelled every frame the player is in the zone; the cutscene
                        // itself waits until the player is not quick-turning, reloading, swapping
                        // or dodging, so it starts from a neutral pose.
                        if (playerAnim.GetCurrentAnimatorStateInfo(0).IsTag("Ramming") || playerAnim.GetCurrentAnimatorStateInfo(0).IsTag("RamAttack"))
                        {
                            playerAnim.SetTrigger("StopAttack");
                        }
                        if (movement.quickTurning == false && weaponControl.isReloading == false)
                        {
                            if (playerAnim.GetCurrentAnimatorStateInfo(0).IsTag("Swap") == false)
                            {
                                if (playerAnim.GetCurrentAnimatorStateInfo(0).IsTag("SwapHold") == false)
                                {
                                    if (playerAnim.GetCurrentAnimatorStateInfo(0).IsName("Dodging") == false)
                                    {
                                        if (playerAnim.GetCurrentAnimatorStateInfo(0).IsName("DodgeLand") == false)
                                        {
                                            activated = 1;
                                            StartCutscene();
                                            creatureInterationCol.SetActive(false);
                                        }
                                    }
                                }
                            }
                        }
                    }
                }
            }
            // Runs once, even after the cutscene has started, because the new name stops the check
            // from matching again.
            if (creatureInterationCol.name != "DialogueCollider")
            {
                creatureInterationCol.name = "DialogueCollider";
                interactText.endLine = 421;
            }
        }

        // Reassigned every frame because the cutscenes switch between camera objects; Camera.main
        // returns the enabled camera tagged MainCamera, so the canvas follows whichever is
        // current.
        cutsceneCanvas.worldCamera = Camera.main;

        MoveSpikeFence();
    }

    void StartCutscene ()
    {
        cameraTriggers01.SetActive(false);
        pauze.SoftPauzeOn ();
        firstCamera.SetActive(false);
        camera01.SetActive(true);
        blackBars.SetBool("Fade", true);
        StartCoroutine (Cutscene ());
    }

    void MoveSpikeFence ()
    {
        if (spikefence01Up == true)
        {
            // The fence moves 7 units per second toward its target and snaps once within the
            // threshold; rising from -14.73, it passes -12.3 after about 0.35 seconds and is set
            // to -12.425, after which the inequality stops the movement.
            if (spikeFence01.position.y != -12.425F)
            {
                spikeFence01.position = new Vector3 (spikeFence01.position.x, spikeFence01.position.y + 7 * Time.deltaTime, spikeFence01.position.z);

                if (spikeFence01.position.y > -12.3F)
                {
                    spikeFence01.position = new Vector3 (spikeFence01.position.x, -12.425F, spikeFence01.position.z);
                }
            }
        }
        if (spikefence01Up == false)
        {
            if (spikeFence01.position.y != -14.73F)
            {
                spikeFence01.position = new Vector3 (spikeFence01.position.x, spikeFence01.position.y - 7 * Time.deltaTime, spikeFence01.position.z);

                if (spikeFence01.position.y < -14.65F)
                {
                    spikeFence01.position = new Vector3 (spikeFence01.position.x, -14.73F, spikeFence01.position.z);
                }
            }
        }

        // Both halves move together, but only the first half's height is checked, so they snap to
        // -14.73 in the same frame.
        if (spikefence02Up == false)
        {
            if (spikeFence02_1.position.y != -14.73F)
            {
                spikeFence02_1.position = new Vector3 (spikeFence02_1.position.x, spikeFence02_1.position.y - 7 * Time.deltaTime, spikeFence02_1.position.z);
                spikeFence02_2.position = new Vector3 (spikeFence02_2.position.x, spikeFence02_2.position.y - 7 * Time.deltaTime, spikeFence02_2.position.z);
                if (spikeFence02_1.position.y < -14.65F)
                {
                    spikeFence02_1.position = new Vector3 (spikeFence02_1.position.x, -14.73F, spikeFence02_1.position.z);
                    spikeFence02_2.position = new Vector3 (spikeFence02_2.position.x, -14.73F, spikeFence02_2.position.z);
                }
            }
        }

        // camera02 is switched off inside this block, so the wake step runs once per intro, when
        // the video is past frame 108.
        if (camera02.activeSelf == true && video.frame > 108)
        {
            bossAnim.SetTrigger("Wake");
            octoqueenMaskMesh.SetActive(false);
            background03.sprite = background03_B;
            background04.sprite = background04_B;
            background05.sprite = background05_B;
            background06.sprite = background06_B;
            background07.sprite = background07_B;
            boss.transform.position = bossPos;
            camera02.SetActive(false);
            camera03.SetActive(true);
            boss.GetComponent<Octoqueen>().PlayAwakeVoice();
            // eliseQuest equal to 1 selects the opening in which Elise joins the fight; any other
            // value uses the plain opening.
            if (ProgressManager.instance.data.eliseQuest != 1)
            {
                StartCoroutine(CutsceneEnding());
            }
            else
            {
                StartCoroutine(EliseDropsIn());
            }
            player.eulerAngles = new Vector3(0, -165, 0);
            activated = 2;
        }
    }

    IEnumerator Cutscene()
    {
        // Intro timeline: fence up 0.15 seconds after the start, then 1.1 seconds later the video
        // camera, the video and its audio, played through the PlayerUI object's AudioSource.
        yield return new WaitForSeconds (0.15F);
        spikefence01Up = true;
        fence01Audio.PlayOneShot(fenceUpSound);
        yield return new WaitForSeconds (1.1F);
        camera01.SetActive(false);
        camera02.SetActive(true);
        video.Play ();
        videoAudio.PlayOneShot(videoAudioTrack);
    }

    IEnumerator CutsceneEnding ()
    {
        // Clears a StopAttack trigger left by Update's ram check so it cannot fire after control
        // returns.
        playerAnim.ResetTrigger("StopAttack");
        // Timeline from the wake step: control returns at 3.4 seconds, the boss wakes at 4.4, it
        // yells at 4.5 with music 0.5 seconds later, and bossPushOut is shown at 5.5.
        yield return new WaitForSeconds (3.4F);
        endCamera.SetActive(true);
        cameraTriggers02.SetActive(true);
        camera03.SetActive(false);
        blackBars.SetBool("Fade", false);
        pauze.SoftPauzeOff ();
        yield return new WaitForSeconds (1F);
        boss.GetComponent<Octoqueen>().awake = true;
        yield return new WaitForSeconds (0.1F);
        StartCoroutine(StartMusic());
        boss.GetComponent<Octoqueen>().Yell();
        yield return new WaitForSeconds (1F);
        bossPushOut.SetActive(true);
    }

    IEnumerator EliseDropsIn()
    {
        // Timeline from the wake step: Elise appears at 3.4 seconds, control returns at 5.4, Elise
        // fights from 5.9, the boss wakes at 6.2 and yells at 6.3; this opening does not show
        // bossPushOut.
        yield return new WaitForSeconds(3.4f);
        eliseCamera.SetActive(true);
        camera03.SetActive(false);
        elise.SetActive(true);
       
        yield return new WaitForSeconds(2f);
        eliseCamera.SetActive(false);
        endCamera.SetActive(true);
        cameraTriggers02.SetActive(true);
        blackBars.SetBool("Fade", false);
        pauze.SoftPauzeOff();
        yield return new WaitForSeconds(0.5f);
        elise.GetComponent<EliseCombat>().awake = true;
        yield return new WaitForSeconds(0.3f);
        boss.GetComponent<Octoqueen>().awake = true;
        yield return new WaitForSeconds(0.1f);
        StartCoroutine(StartMusic());
        boss.GetComponent<Octoqueen>().Yell();
    }

    public void StartEndingCutscene ()
    {
        cameraTriggers02.SetActive(false);
        if (playerAnim.GetCurrentAnimatorStateInfo(0).IsTag("Ramming") || playerAnim.GetCurrentAnimatorStateInfo(0).IsTag("RamAttack"))
        {
            playerAnim.SetTrigger("StopAttack");
        }
        pauze.SoftPauzeOn ();
        // FindWithTag finds only active objects, so this hides whichever active camera is tagged
        // MainCamera before camera01 takes over.
        GameObject.FindWithTag("MainCamera").SetActive(false);
        camera01.SetActive(true);
        blackBars.SetBool("Fade", true);
        StartCoroutine (Cutscene02 ());
        activated = 3;
        elise.GetComponent<EliseCombat>().end = true;
        if (playerAnim.GetCurrentAnimatorStateInfo(0).IsTag("Slide"))
        {
            playerAnim.SetTrigger("StandUp");
        }
        if (ProgressManager.instance.data.eliseQuest == 1)
        {
            elise.transform.position = new Vector3(-19.04f, elise.transform.position.y, 15.56f);
            elise.transform.eulerAngles = new Vector3(0, 12.639f, 0);
        }
        // The player, and Elise when eliseQuest is 1, are moved to fixed spots and angles for the
        // ending shots.
        player.position = new Vector3(-15.35f, player.position.y, 21.40f);
        player.eulerAngles = new Vector3(0, 167.847f, 0);
    }

    IEnumerator Cutscene02 ()
    {
        // Ending timeline: fence one down at 0.15 seconds, the door camera at 1.35, fence two down
        // at 1.5, names restored at 2.7.
        yield return new WaitForSeconds (0.15F);
        spikefence01Up = false;
        fence01Audio.PlayOneShot(fenceDownSound);
        yield return new WaitForSeconds (1.2F);
        playerAnim.ResetTrigger("StopAttack");
        camera01.SetActive(false);
        bigDoorCamera.SetActive(true);
        yield return new WaitForSeconds (0.15F);
        spikefence02Up = false;
        fence02Audio.PlayOneShot(fenceDownSound);
        yield return new WaitForSeconds (1.2F);
        // Restores the names that Start and Update had replaced with DialogueCollider.
        stairsCol01.name = "StairsTop";
        stairsCol02.name = "StairsTop";
        bigDoor.name = "GateToDeepCenter";
        if (ProgressManager.instance.data.eliseQuest == 1)
        {
            // The achievement call is skipped when no AchievementManager instance exists.
            if (AchievementManager.instance != null)
            {
                AchievementManager.instance.EliseSurvived();
            }
            elise.GetComponent<Animator>().SetTrigger("BossEnd");
            player.GetComponentInChildren<Animator>().SetTrigger("WaterBossEnd");
            yield return new WaitForSeconds(0.1f);
            bigDoorCamera.SetActive(false);
            camera11.SetActive(true);
            yield return new WaitForSeconds(3.5f);
            // Baba is shown with its Fall trigger for 4.2 seconds and then hidden; Elise is hidden
            // too, eliseQuest becomes 4, and control returns 0.8 seconds after the fade.
            baba.gameObject.SetActive(true);
            babaAnim.SetTrigger("Fall");
            yield return new WaitForSeconds(4.2f);
            baba.gameObject.SetActive(false);
            camera11.SetActive(false);
            camera07.SetActive(true);
            blackBars.SetBool("Fade", false);
            cameraTriggers02.SetActive(true);
            cameraTriggersExtra.SetActive(true);
            elise.SetActive(false);
            ProgressManager.instance.data.eliseQuest = 4;
            yield return new WaitForSeconds(0.8F);
            pauze.SoftPauzeOff();
        }
        else
        {
            if (ProgressManager.instance.data.eliseQuest == 0 || ProgressManager.instance.data.eliseQuest == 3) //so that the room does not reset when you grap her in the end
            {
                ProgressManager.instance.data.eliseQuest = 5;
            }
            blackBars.SetBool("Fade", false);
            cameraTriggers02.SetActive(true);
            cameraTriggersExtra.SetActive(true);
            // The camera follows the player's side of z = 23; at exactly 23 neither camera is
            // switched on here.
            if (player.position.z > 23f)
            {
                endCamera.SetActive(true);
            }
            else if (player.position.z < 23f)
            {
                camera07.SetActive(true);
            }
            yield return new WaitForSeconds(0.2f);
            pauze.SoftPauzeOff();
        }
        // Clears any StandUp trigger from StartEndingCutscene that the animator has not consumed.
        playerAnim.ResetTrigger("StandUp");
    }

    IEnumerator StartMusic()
    {
        // Music starts half a second after the boss yells.
        yield return new WaitForSeconds(0.5f);
        musicPlayer.PlayOctoqueenFightMusic();
    }
}
