/*
 * Plays a scripted boss encounter as two timed cutscenes, picked in Start from ProgressManager's
 * boss04Defeated value: 1 caches references and waits for the player to enter this object's
 * trigger to run the intro; 2 runs the outro at once; 3 places the bag and switches the object
 * off; any other value only switches it off. Coroutines form the timelines: they cut between
 * camera objects, fire animator triggers and set small integer mode fields and flags. FixedUpdate,
 * Update and LateUpdate read those fields each frame to move the boss, the two gunners and the
 * player, sweep focus points and turn neck bones toward them. Subtitle and voice coroutines run
 * beside each timeline with largely the same waits, stepping the text box's currentLine while
 * clips play on the characters' AudioSources. The intro ends by loading the ChaseBossBattle scene
 * with the player kept across the load; the outro ends by setting boss04Defeated to 3 and
 * disabling this object.
 */
using UnityEngine;
using UnityEngine.SceneManagement;
using UnityEngine.UI;
using System.Collections;

public class CriminalBossCutscene : MonoBehaviour 
{
	//Player
	private Settings settings;
	/// <summary>
	/// Pause controller: turned on at the start of every sequence, turned on again each frame while
	/// cutsceneActive is true, and turned off only by EndCutscene, EndCutscene2 and
	/// OutroCutsceneEnd.
	/// </summary>
	private PauzeGame pauze;
	private Transform player;
	private AlisaMovement movement;

	//Animator
	public int state;
	/// <summary>
	/// Its "Fade" bool is set true when either cutscene starts and false at the end of the outro
	/// and of the outro skip.
	/// </summary>
	public Animator blackBars;
	/// <summary>
	/// Its worldCamera is reassigned every frame in Update, because each cut changes which camera
	/// is active.
	/// </summary>
	public Canvas cutsceneCanvas;
	/// <summary>
	/// Fade overlay found by tag; the skip sets its "Fade" bool to true, and only SkipCutscene2
	/// sets it back to false.
	/// </summary>
	private Animator fadeEffect;
	/// <summary>
	/// Gates the Select-key skip in Update. It is set true part way into each sequence and false
	/// again a few seconds before each ending, so a late press cannot start a skip routine on top
	/// of the normal ending.
	/// </summary>
	private bool skipPossible;

	//characters
	public Transform criminalBoss;
	/// <summary>
	/// Found in the player's children; its base-layer state tags are also checked in OnTriggerEnter
	/// and StartOutroCutscene before any trigger is set.
	/// </summary>
	private Animator playerAnim;
	private Animator bossAnim;

	//Focus
	public GameObject cam01;
	/// <summary>
	/// Each cut in the coroutines disables the camera object that was on and enables the next one,
	/// so the scene view jumps between these fixed shots.
	/// </summary>
	public GameObject cam02;
	public GameObject cam03;
	public GameObject cam04;
	public GameObject cam05;
	/// <summary>
	/// Besides being a cut target in the intro, this camera's pitch is tilted every frame by
	/// BackgroundScrolling while scrollingBackground is true.
	/// </summary>
	public GameObject cam06;
	public GameObject cam07;
	public GameObject cam08;
	public GameObject cam09;
	public GameObject cam10;
	public GameObject cam11;
	public GameObject cam12;
	public GameObject cam13;
	public GameObject cam14;
	public GameObject cam15;
	public GameObject cam16;

	//Gunner
	public Transform gunner01;
	/// <summary>
	/// Appears in both cutscenes. In the intro it walks, shoots and carries the player on
	/// gunnerBack; in the outro it carries the player off and is then switched off.
	/// </summary>
	public Transform gunner02;
	/// <summary>
	/// Assigned only when boss04Defeated is 1, because the first gunner takes part only in the
	/// intro.
	/// </summary>
	private Animator gunnerAnim01;
	private Animator gunnerAnim02;

	//Movement
	//Rigidbody
	private Rigidbody bossRB;
	/// <summary>
	/// FixedUpdate moves these bodies through their Transforms and sets the velocity to zero on
	/// every step, so physics does not push them away from the scripted path.
	/// </summary>
	private Rigidbody gunner01RB;
	private Rigidbody gunner02RB;
	private Rigidbody playerRB;

	//Move points
	//Boss
	private int bossMove;
	//Gunner01
	private int gunner01Move;
	//Gunner02
	private int gunner02Move;
	//Player
	private int playerMove;
	/// <summary>
	/// Start speed of the boss's backward slide (bossMove 4). FixedUpdate takes 0.55 per second off
	/// it and stops the slide at zero: 0.8 / 0.55 ≈ 1.45 s, covering about 0.8² / (2 × 0.55) ≈ 0.58
	/// units.
	/// </summary>
	private float slideSpeed = 0.8f;

	/// <summary>
	/// Which slot WeaponHolster hid: 0 none, 1 the WeaponSlot1 object, 2 the WeaponSlot2 object;
	/// WeaponUnholster reads it to show that one again.
	/// </summary>
	private int weapon;
	private GameObject weapon01;
	private GameObject weapon02;
	/// <summary>
	/// Disabled while a cutscene holds the weapon away and re-enabled by WeaponUnholster; its
	/// isReloading flag also blocks the intro trigger.
	/// </summary>
	private WeaponControl weaponControl;

	//Neck positions
	public Transform playerfocusPoint;
	/// <summary>
	/// Target that LateUpdate turns neckBone01 toward; ShootPositions moves it back and forth while
	/// gunnerGetHit is nonzero.
	/// </summary>
	public Transform gunner01FocusPoint;
	/// <summary>
	/// Target for neckBone02. ShootPositions sweeps it over shotPositions, Update and gunner02Move
	/// 7 ease it toward fixed points, and the coroutines also place it directly.
	/// </summary>
	public Transform gunner02FocusPoint;

	//Look at neck
	public Transform neckBone01;
	/// <summary>
	/// Turned toward gunner02FocusPoint unless stopFocus is set, and toward otherFocusPoint while
	/// differentFocus is set.
	/// </summary>
	public Transform neckBone02;

	//Voice lines
	private ActivateTextAtLine textComponent;
	/// <summary>
	/// Subtitles advance by incrementing its currentLine; its theText is switched to the
	/// "Subtitles"-tagged Text for a cutscene and back to the "Text"-tagged one afterwards.
	/// </summary>
	private TextBoxManager theTextBox;

	//Shooting
	//Points
	private int shootPointCounter;
	/// <summary>
	/// Needs at least seven entries: ShootPositions reads index shootPointCounter - 1 while the
	/// counter runs from 1 to 7, and CutscenePart02 reads element 0 directly.
	/// </summary>
	public Vector3[] shotPositions;
	/// <summary>
	/// While gunner02 is active, ShootPositions copies this into the animator's "Shooting" float
	/// each frame, as 1 or 0.
	/// </summary>
	private bool shooting;

	//Shoot at Face
	public Transform gunnerBack;
	/// <summary>
	/// True stops LateUpdate turning neckBone02; it is set once gunner02 starts running at the end
	/// of the intro, or once it leaves in the outro.
	/// </summary>
	public bool stopFocus;
	/// <summary>
	/// Set after the first gunner dies, so its neck is no longer forced toward a focus point.
	/// </summary>
	private bool stopFocus2;
	/// <summary>
	/// 0 idle; 1 and 2 make ShootPositions bounce gunner01FocusPoint between two fixed points. Each
	/// state switches to the other on arrival.
	/// </summary>
	private int gunnerGetHit;

	//Face particles
	public ParticleSystem gunner01Smoke;
	/// <summary>
	/// Emits a burst of 16 particles once, when the first gunner dies.
	/// </summary>
	public ParticleSystem gunnerExplotion;
	/// <summary>
	/// Switched off part way through the intro; nothing in this class switches it on again.
	/// </summary>
	public GameObject bossShadow;

	//Gunner02 focus point
	private bool differentFocus;
	/// <summary>
	/// While differentFocus is set, LateUpdate turns neckBone02 toward this point after its normal
	/// look, so this look wins for that frame.
	/// </summary>
	public Transform otherFocusPoint;

	//Lights
	public GameObject[] lights;
	/// <summary>
	/// Switched on by StartCutscene while every object in lights is switched off.
	/// </summary>
	public GameObject cutsceneLights;

	//Background scrolling
	private bool scrollingBackground;
	/// <summary>
	/// UI image that BackgroundScrolling slides down by 20 units per second.
	/// </summary>
	public Image background;

	//Changed Focus
	private bool changeFocus;

	//End Cutscene
	public Transform toothwheelBag;   

	//skip
	private bool cutsceneActive;

	//AUDIO
	//Sources
	private AudioSource playerAudio;
	/// <summary>
	/// AudioSource on the boss; every boss line and laugh plays through it with PlayOneShot, so
	/// clips may overlap instead of cutting each other off.
	/// </summary>
	private AudioSource criminalAudio;

	//Voice lines
	//Albertus
	public AudioClip albertus_OutCrowAgain;
	/// <summary>
	/// Intro boss lines, played by Voice01 and Voice02 only when settings.voice is 0.
	/// </summary>
	public AudioClip albertus_LongGone;
	public AudioClip albertus_EmperorNoRelevant;
	public AudioClip albertus_MySafety;
	public AudioClip albertus_King;
	public AudioClip albertus_Magnificent;
	public AudioClip albertus_YourStrength;
	public AudioClip albertus_However;
	public AudioClip albertus_Invincible;
	public AudioClip albertus_YourEnd;
	/// <summary>
	/// The two laughs are played straight from CutscenePart02, so they sound even when
	/// settings.voice is not 0.
	/// </summary>
	public AudioClip albertus_LaughFly;
	public AudioClip albertus_LaughBackground;

	//Alisa
	//Custcene 1
	public AudioClip alisa_wait;
	public AudioClip alisa_WhatTalkingAbout;
	/// <summary>
	/// Played from CutscenePart02 itself at a 1.5 volume scale, so it ignores the voice setting.
	/// </summary>
	public AudioClip alisa_JumpAway;

	//Cutscene 2
	public AudioClip albertus_ItsOver;
	/// <summary>
	/// Outro boss lines, played by OutroVoice at fixed offsets from the outro's start when
	/// settings.voice is 0.
	/// </summary>
	public AudioClip albertus_EveryoneMad;
	public AudioClip albertus_ThatThing;
	public AudioClip albertus_ItBearsPower;
	public AudioClip albertus_ItProtectsPlace;
	public AudioClip albertus_DestroyIt;
	public AudioClip albertus_ChemicalBomb;
	public AudioClip albertus_NearLibrary;
	public AudioClip albertus_OnlyWayOut;
	public AudioClip albertus_OneAndOnlyExit;
	public AudioClip albertus_OnceItsGone;
	public AudioClip albertus_FallApart; //long audio
	public AudioClip albertus_KnowTruth;
	public AudioClip albertus_AboutBluePrints;
	public AudioClip albertus_ThereArePeople;
	public AudioClip albertus_TheyWillShow;

	//Player
	public AudioClip alisa_ButWhy;
	/// <summary>
	/// The player's outro lines are played from OutroVoice through playerAudio.
	/// </summary>
	public AudioClip alisa_WhyTrust; //long
	public AudioClip alisa_emperorNoLiar;

	//Music
	private MusicPlayer musicPlayer;

	//gunnerSounds
	//Voice lines
	public AudioClip gunnerExplosionSound;
	/// <summary>
	/// Played on gunner02's own AudioSource when it jumps in the intro.
	/// </summary>
	public AudioClip gunnerVoice01;
	/// <summary>
	/// Played in the outro through playerAudio, not through the gunner, at a 2.7 volume scale.
	/// </summary>
	public AudioClip gunnerVoice02;

    private void Start()
	{
        // Resolved before the branch, because mode 2 fades the music out right away.
        musicPlayer = GameObject.FindWithTag("MusicPlayer").GetComponent<MusicPlayer>();

        // Mode 1: cache everything the intro needs and wait; nothing plays until OnTriggerEnter
        // sees the player.
        if (ProgressManager.instance.data.boss04Defeated == 1)
        {
            //GameObjects
            settings = GameObject.Find("ScenePersistenceManager").GetComponent<Settings>();
            pauze = GameObject.FindWithTag("PersistenceManager").GetComponent<PauzeGame>();
            player = GameObject.FindWithTag("Player").transform;
            fadeEffect = GameObject.FindWithTag("FadeEffect").GetComponent<Animator>();
            playerAnim = player.GetComponentInChildren<Animator>();
            bossAnim = criminalBoss.GetComponent<Animator>();
            gunnerAnim01 = gunner01.GetComponent<Animator>();
            gunnerAnim02 = gunner02.GetComponent<Animator>();
            bossRB = criminalBoss.GetComponent<Rigidbody>();
            gunner01RB = gunner01.GetComponent<Rigidbody>();
            gunner02RB = gunner02.GetComponent<Rigidbody>();
            playerRB = player.GetComponent<Rigidbody>();
            weaponControl = player.GetComponent<WeaponControl>();
            textComponent = GetComponent<ActivateTextAtLine>();
            // A slash in the name makes Find follow a hierarchy path and return the child object
            // at its end.
            theTextBox = GameObject.Find("AlisaController/TextManager").GetComponent<TextBoxManager>();
            criminalAudio = criminalBoss.GetComponent<AudioSource>();
            movement = player.GetComponent<AlisaMovement>();
        }
        else if (ProgressManager.instance.data.boss04Defeated == 2)
        {
            // Mode 2 caches the same references except the first gunner's, which the outro never
            // uses.
            settings = GameObject.Find("ScenePersistenceManager").GetComponent<Settings>();
            pauze = GameObject.FindWithTag("PersistenceManager").GetComponent<PauzeGame>();
            player = GameObject.FindWithTag("Player").transform;
            fadeEffect = GameObject.FindWithTag("FadeEffect").GetComponent<Animator>();
            playerAnim = player.GetComponentInChildren<Animator>();
            bossAnim = criminalBoss.GetComponent<Animator>();
            gunnerAnim02 = gunner02.GetComponent<Animator>();
            bossRB = criminalBoss.GetComponent<Rigidbody>();
            gunner02RB = gunner02.GetComponent<Rigidbody>();
            playerRB = player.GetComponent<Rigidbody>();
            weaponControl = player.GetComponent<WeaponControl>();
            textComponent = GetComponent<ActivateTextAtLine>();
            theTextBox = GameObject.Find("AlisaController/TextManager").GetComponent<TextBoxManager>();
            // Set before the outro starts, so Update keeps the game paused for the whole outro.
            cutsceneActive = true;
            criminalAudio = criminalBoss.GetComponent<AudioSource>();
            movement = player.GetComponent<AlisaMovement>();
            
            // Set the line range that ActivateText will show; both skip routines later jump
            // currentLine straight to endLine.
            textComponent.startLine = 237;
            textComponent.endLine = 260;
            
            // OutroSubtitles is started from here, and it calls ActivateText 4.5 s later, so the
            // range above is already in place.
            StartOutroCutscene();
            pauze.pauzeOn();
            musicPlayer.FadeOutMusic();
        }
        else if (ProgressManager.instance.data.boss04Defeated == 3)
        {
            // Mode 3: no references are cached, so the object is switched off at once and its
            // update methods never run.
            toothwheelBag.position = new Vector3(21.051f, 4.217f, -6.166f);
            gameObject.SetActive(false);
        }
        else
        {
            gameObject.SetActive(false);
        }

        // SetActive(false) does not end Start, so this lookup still runs on every branch.
        playerAudio = GameObject.FindWithTag("Player").GetComponent<AudioSource>();
    }

    //Update is called once per frame
    void Update()
    {
        // Camera.main is read again every frame, so the canvas follows the camera that is active
        // after each cut.
        cutsceneCanvas.worldCamera = Camera.main;

        // Both run every frame and do nothing until their own counters or flags are set.
        ShootPositions();
        BackgroundScrolling();

        //Skip
        if (skipPossible)
        {
            if (Input.GetKeyDown(settings.keys["Select"]))
            {
                skipPossible = false;
                fadeEffect.SetBool("Fade", true);
                // Stops every coroutine on this behaviour, including the subtitle and voice ones.
                // The skip routine is started afterwards, so it keeps running.
                StopAllCoroutines();
                StopAllCoroutines();
                if (ProgressManager.instance.data.boss04Defeated == 1)
                {
                    StartCoroutine(SkipCutscene());
                }
                else if (ProgressManager.instance.data.boss04Defeated == 2)
                {
                    StartCoroutine(SkipCutscene2());
                }
            }
        }

        // Eases the focus point toward a fixed point by 1.8 × deltaTime of the remaining distance
        // each frame, about 3% per frame at 60 fps. gunner02Move 7 clears the flag and takes over
        // the easing.
        if (changeFocus)
        {
            gunner02FocusPoint.position = Vector3.Slerp(gunner02FocusPoint.position, new Vector3(23.600f, 5.370f, -9.860f), 1.8f * Time.deltaTime);
        }

        // Turns the pause back on whenever it has been lifted while a cutscene runs, so it holds
        // for the cutscene's whole length.
        if (cutsceneActive && !pauze.pauzed)
        {
            pauze.pauzeOn();
        }

    }

    //Rotate the head
    void LateUpdate()
    {
        // LateUpdate runs after the Animator has posed the bones for the frame, so these LookAt
        // calls override the animated neck rotation.
        if (!stopFocus2)
        {
            neckBone01.LookAt(gunner01FocusPoint);
        }

        if (!stopFocus)
        {
            neckBone02.LookAt(gunner02FocusPoint);
        }

        // Applied after the look above, so while differentFocus is set, neckBone02 ends the frame
        // facing otherFocusPoint.
        if (differentFocus)
        {
            neckBone02.LookAt(otherFocusPoint);
        }
    }

    /// <summary>
    /// Time.deltaTime inside FixedUpdate returns the fixed timestep, so every speed here is in
    /// units or degrees per second.
    /// </summary>
    void FixedUpdate()
    {        
        //Boss 01
        if (bossMove == 1)
        {
            // Walks forward at 0.5 units/s while turning left at 8 degrees/s, until x drops below
            // 4.110.
            criminalBoss.Translate(Vector3.forward * 0.5f * Time.deltaTime);
            bossRB.velocity = Vector3.zero;

            criminalBoss.eulerAngles = new Vector3(0, criminalBoss.eulerAngles.y - 8 * Time.deltaTime, 0);
           
            if (criminalBoss.position.x < 4.110f)
            {
                // The hand-off happens only while state is 0; with any other value the boss keeps
                // walking and the intro does not go on.
                if (state == 0)
                {
                    bossMove = 0;
                    criminalBoss.Translate(Vector3.forward * 0);
                    bossRB.velocity = Vector3.zero;
                    bossAnim.SetTrigger("Next");

                    // The boss's arrival starts the second part of the intro, so that part begins
                    // after a variable walk time, not after a fixed delay.
                    StartCoroutine(CutscenePart02());
                    bossAnim.speed = 1;
                }
            }
        }

        //Boss 02
        else if (bossMove == 2)
        {
            // Slerp by 0.75 × deltaTime of the remaining offset each step (1.5% at a 0.02 s step).
            // The boss slows as it nears the point and never reaches it exactly.
            criminalBoss.position = Vector3.Slerp(criminalBoss.position, new Vector3(5.420f, 7.148f, -8.110f), 0.75f * Time.deltaTime);
        }

        else if (bossMove == 3)
        {
            // Backs away at 2 units/s; OutroCutscene switches to mode 4 after 0.9 s, so this
            // covers about 1.8 units.
            criminalBoss.Translate(Vector3.back * 2f * Time.deltaTime);
            bossRB.velocity = Vector3.zero;
        }

        else if (bossMove == 4)
        {
            criminalBoss.Translate(Vector3.back * slideSpeed * Time.deltaTime);
            bossRB.velocity = Vector3.zero;

            // Linear slow-down: each step takes 0.55 × deltaTime off the speed until it reaches
            // zero.
            slideSpeed -= 0.55f * Time.deltaTime;

            if (slideSpeed <= 0)
            {
                bossMove = 0;
            }
        }
            
        ///////////////////////////////////////////////////////////////////////////////////

        //Gunner 01
        if (gunner01Move == 1)
        {
            gunner01.Translate(Vector3.forward * 0.6f * Time.deltaTime);
            gunner01RB.velocity = Vector3.zero;

            // eulerAngles.y is read back in the 0–360 range, so this turns the gunner left at 15
            // degrees/s until x drops below 4.850.
            gunner01.eulerAngles = new Vector3(0, gunner01.eulerAngles.y - 15 * Time.deltaTime, 0);

            if (gunner01.position.x < 4.850f)
            {
                gunner01.Translate(Vector3.forward * 0);
                gunner01RB.velocity = Vector3.zero;
                gunner01Move = 0;

                gunnerAnim01.SetBool("Moving", false);
                gunnerAnim01.speed = 1;
            }
        }

        //Gunner 02
        if (gunner02Move == 1)
        {
            gunner02.Translate(Vector3.forward * 0.6f * Time.deltaTime);
            gunner02RB.velocity = Vector3.zero;

            gunner02.eulerAngles = new Vector3(0, gunner02.eulerAngles.y - 15 * Time.deltaTime, 0);

            // The stop test uses the angle as read back in 0–360, so the turn must start above 306
            // degrees and not pass through 0.
            if (gunner02.eulerAngles.y < 306)
            {
                gunner02Move = 0;
                gunnerAnim02.SetBool("Moving", false);
                gunnerAnim02.speed = 1;
            }
        }
        else if (gunner02Move == 2)
        {
            // Walks at 0.9 units/s until x drops below -1.001.
            gunner02.Translate(Vector3.forward * 0.9f * Time.deltaTime);
            gunner02RB.velocity = Vector3.zero;

            if (gunner02.position.x < -1.001f)
            {
                gunner02Move = 0;
                gunnerAnim02.SetBool("Moving", false);
            }
        }
        else if (gunner02Move == 3)
        {
            // Spins at 100 degrees/s. Starting from the -90 yaw that CutscenePart02 sets (read
            // back as 270), it reaches 90 after 1.8 s, a half turn.
            gunner02.eulerAngles = new Vector3(0, gunner02.eulerAngles.y - 100 * Time.deltaTime, 0);

            if (gunner02.eulerAngles.y < 90)
            {
                gunner02Move = 0;
                stopFocus = false;
                // Neck tracking resumes at a fixed point, but differentFocus stays set for part of
                // this time, so otherFocusPoint still wins until it is cleared.
                gunner02FocusPoint.position = new Vector3(4.84f, 5.75f, -4.574f);
            }
        }
        else if (gunner02Move == 4)
        {
            // No end test: CutscenePart02 sets the mode back to 0 about 4 s later, after roughly 4
            // × 0.45 = 1.8 units.
            gunner02.Translate(Vector3.forward * 0.45f * Time.deltaTime);
            gunner02RB.velocity = Vector3.zero;
        }
        else if (gunner02Move == 5)
        {
            // Runs at 2.2 units/s with no end test; the intro's scene load 2.2 s later ends it.
            gunner02.Translate(Vector3.forward * 2.2f * Time.deltaTime);
            gunner02RB.velocity = Vector3.zero;
        }
        else if (gunner02Move == 6)
        {
            gunner02.Translate(Vector3.forward * 1.2f * Time.deltaTime);
            gunner02RB.velocity = Vector3.zero;

            // Carries the player at 1.2 units/s until x passes 19.786.
            if (gunner02.position.x > 19.786f)
            {
                gunner02.Translate(Vector3.forward * 0);
                gunner02RB.velocity = Vector3.zero;
                gunner02Move = 0;
                gunnerAnim02.SetBool("Moving", false);
            }
        }
        else if (gunner02Move == 7)
        {
            // Clearing the flag stops Update's easing, so only the easing below moves the focus
            // point from now on.
            if (changeFocus)
            {
                changeFocus = false;
            }
            
            gunner02.Translate(Vector3.forward * 1.2f * Time.deltaTime);
            gunner02RB.velocity = Vector3.zero;

            gunner02FocusPoint.position = Vector3.Slerp(gunner02FocusPoint.position, new Vector3(25.490f, 5.370f, -13.510f), 1.8f * Time.deltaTime);

            if (gunner02.position.x > 24.25f)
            {
                // The gunner is switched off once it passes x 24.25, and neck tracking stops with
                // it.
                gunner02.gameObject.SetActive(false);
                gunner02Move = 0;
                stopFocus = true;
            }
        }

        ///////////////////////////////////////////////////////////////////////////////////

        //Player 01
        if (playerMove == 1)
        {
            // Walks at 0.9 units/s. On passing x 21.04 it starts OutroCutscenePart2, and switches
            // to mode 2 in the same step, so that coroutine starts only once.
            player.Translate(Vector3.forward * 0.9f * Time.deltaTime);
            playerRB.velocity = Vector3.zero;

            if (player.position.x > 21.04f)
            {
                // StartCoroutine runs the coroutine up to its first yield at once, so the player
                // is moved to the new start point before mode 2 takes over.
                StartCoroutine(OutroCutscenePart2());
                playerMove = 2;
            }
        }
        //Player 02
        else if (playerMove == 2)
        {
            player.Translate(Vector3.forward * 0.9f * Time.deltaTime);
            playerRB.velocity = Vector3.zero;

            // After that move, z must go from -8.081 to past -6.846 (1.235 units). Facing yaw 14,
            // the forward z speed is 0.9 × cos 14° ≈ 0.87, so this takes about 1.4 s.
            if (player.position.z > -6.846f)
            {
                playerMove = 0;
                player.Translate(Vector3.forward * 0);
                playerRB.velocity = Vector3.zero;
                playerAnim.SetTrigger("CutsceneNext");
            }
        }
    }

    //Tirgger Detection
    void OnTriggerEnter(Collider other)
    {
        // Runs for any collider that enters, before the tag check: a ram attack in progress is
        // cancelled.
        if (playerAnim.GetCurrentAnimatorStateInfo(0).IsTag("Ramming") || playerAnim.GetCurrentAnimatorStateInfo(0).IsTag("RamAttack"))
        {
            playerAnim.SetTrigger("StopAttack");
        }

        // OnTriggerEnter fires only on entry, so if the player enters while quick turning,
        // reloading, swapping or dodging, the intro waits until they leave and enter again.
        if (other.tag == "Player" && !movement.quickTurning && !weaponControl.isReloading)
        {
            if (!playerAnim.GetCurrentAnimatorStateInfo(0).IsTag("Swap"))
            {
                if (!playerAnim.GetCurrentAnimatorStateInfo(0).IsTag("SwapHold"))
                {
                    if (!playerAnim.GetCurrentAnimatorStateInfo(0).IsName("Dodging"))
                    {
                        if (!playerAnim.GetCurrentAnimatorStateInfo(0).IsName("DodgeLand"))
                        {
                            // Turning the player's collider off keeps the trigger from firing
                            // again. Within this class it is turned back on only by SkipCutscene2
                            // and OutroCutsceneEnd.
                            player.GetComponent<CapsuleCollider>().enabled = false;
                            StartCutscene();
                        }
                    }
                }
            }
        }
        
    }

    //Starts the cutscene
    void StartCutscene()
    {
        // Pause, black bars and lights change at once; the camera switch and the NPC moves wait
        // for CutscenePart01's first 0.6 s delay.
        pauze.pauzeOn();
        blackBars.SetBool("Fade", true);

        StartCoroutine(CutscenePart01());

        //Lights
        foreach (GameObject cutsceneLight in lights)
        {
            cutsceneLight.SetActive(false);
        }
        cutsceneLights.SetActive(true);
        cutsceneActive = true;
    }

    IEnumerator CutscenePart01()
    {
        yield return new WaitForSeconds(0.6f);
        playerAnim.ResetTrigger("StopAttack");
        // Switches off the gameplay camera's object, so cam01, enabled below, is the only view.
        Camera.main.gameObject.SetActive(false);

        //Characters
        criminalBoss.gameObject.SetActive(true);
        gunner01.gameObject.SetActive(true);
        gunner02.gameObject.SetActive(true);

        //Animations
        gunnerAnim01.SetBool("Moving", true);
        gunnerAnim02.SetBool("Moving", true);
        gunnerAnim01.speed = 0.5f;
        gunnerAnim02.speed = 0.5f;
        bossAnim.speed = 0.6f;

        cam01.SetActive(true);

        //MoveNPC
        bossMove = 1;
        gunner01Move = 1;
        gunner02Move = 1;

        // The player is placed by x and z only, keeping their current height.
        player.position = new Vector3(-2.714f, player.position.y, -2.546f);
        player.eulerAngles = new Vector3(0, -252, 0);
        WeaponHolster();
        
        yield return new WaitForSeconds(0.05f);

        //Voicelines
        StartCoroutine(Subtitles());
        // Subtitles always run; the voice track runs beside them only when settings.voice is 0.
        if (settings.voice == 0)
        {
            StartCoroutine(Voice01());
        }

        skipPossible = true;
    }

    IEnumerator CutscenePart02()
    {
        yield return new WaitForSeconds(0.1f);

        cam01.SetActive(false);

        // Snaps everyone to fixed staging spots, so any drift from the walks in FixedUpdate does
        // not carry over to the next shot.
        criminalBoss.position = new Vector3(4.067f, 4.215f, -3.612f);
        criminalBoss.eulerAngles = new Vector3(0, -77.5f, 0);
        gunner01.position = new Vector3(5.000f, 4.207f, -3.080f);
        gunner01.eulerAngles = new Vector3(0, -70.42f, 0);
        gunner02.position = new Vector3(4.730f, 4.207f, -4.480f);
        gunner02.eulerAngles = new Vector3(0, 305.75f, 0);

        cam02.SetActive(true);

        playerAnim.SetTrigger("Cutscene08");
        yield return new WaitForSeconds(5.5f);
        cam02.SetActive(false);
        cam08.SetActive(true);

        //cam08
        bossAnim.SetTrigger("Next");
        player.position = new Vector3(-2.6f, player.position.y, -2.851f);
        player.eulerAngles = new Vector3(0, -259, 0);
        yield return new WaitForSeconds(20f);
        cam08.SetActive(false);
        cam09.SetActive(true);

        //cam09
        playerAnim.SetTrigger("CutsceneNext");
        // The gunner's aim starts on the first shot point before the sweep begins.
        gunner02FocusPoint.position = shotPositions[0];
        gunner02.position = new Vector3(3.71f, 4.207f, -3.45f);
        gunner02.eulerAngles = new Vector3(0, -90, 0);
        gunner01.position = new Vector3(4.87f, 4.207f, -4.84f);
        gunner01.eulerAngles = new Vector3(0, -74.47f, 0);
        criminalBoss.position = new Vector3(5.48f, 4.215f, -8.6f);
        criminalBoss.eulerAngles = new Vector3(0, -77.5f, 0);
        

        yield return new WaitForSeconds(3.2f);

        // Starts ShootPositions' sweep through shotPositions; the counter is forced back to 0
        // about 3.3 s later, even if the sweep is not finished.
        shootPointCounter = 1;

        yield return new WaitForSeconds(0.1f);

        shooting = true;

        yield return new WaitForSeconds(0.2f);
        playerAnim.SetTrigger("CutsceneNext");

        yield return new WaitForSeconds(0.3f);
        playerAudio.PlayOneShot(alisa_JumpAway, 1.5f);

        yield return new WaitForSeconds(2.7f);

        shooting = false;
        shootPointCounter = 0;

        yield return new WaitForSeconds(1.5f);

        //cam03
        gunner02FocusPoint.position = new Vector3(-2.29f, 4.779f, -2.498f);
        cam09.SetActive(false);
        playerAnim.SetTrigger("CutsceneNext");
        player.position = new Vector3(-2.463f, player.position.y, -2.084f);
        player.eulerAngles = new Vector3(0, -178.2f, 0);
        cam03.SetActive(true);
        gunnerAnim02.SetBool("Moving", true);
        gunner02Move = 2;       

        yield return new WaitForSeconds(3);

        //cam04
        cam03.SetActive(false);
        cam04.SetActive(true);

        yield return new WaitForSeconds(1.5f);

        // From here until the outro or a skip, the player's shadow stays hidden.
        player.GetComponentInChildren<AlisaAnimationEvents>().HideShadow();
        player.position = new Vector3(-2.746f, player.position.y, -2.808f);
        player.eulerAngles = new Vector3(0, -296.2f, 0);
        playerAnim.SetTrigger("CutsceneNext");

        yield return new WaitForSeconds(2.05f);

        playerAnim.SetTrigger("CutsceneNext");
        // Parented to the gunner's back, so the player rides along with every move and spin the
        // gunner makes; the local pose puts them in place on it.
        player.SetParent(gunnerBack);
        player.localEulerAngles = new Vector3(-90, -180, 0);
        player.localPosition = new Vector3(0f, 0.00277f, -0.00027f);
       
        yield return new WaitForSeconds(0.05f);
        differentFocus = true;
        gunnerAnim02.SetTrigger("Jump");
        // Same frame as the "Jump" trigger: mode 3 spins the gunner around with the player on its
        // back.
        gunner02Move = 3;
        
        yield return new WaitForSeconds(0.2f);

        gunner02.GetComponent<AudioSource>().PlayOneShot(gunnerVoice01, 1.3f);

        yield return new WaitForSeconds(1.1f);

        differentFocus = false;
        shooting = true;

        yield return new WaitForSeconds(0.5f);

        // Starts the bouncing of gunner01FocusPoint in ShootPositions; the animator is sped up to
        // 3× for the same 1.5 s.
        gunnerGetHit = 1;
        gunnerAnim01.speed = 3;

        yield return new WaitForSeconds(0.8f);

        gunner01Smoke.Play();

        yield return new WaitForSeconds(0.7f);

        gunnerAnim01.speed = 1;
        gunnerAnim01.SetTrigger("Die");
        gunnerExplotion.Emit(16);
        // spatialBlend 0 makes the source fully 2D, so the explosion plays at the same volume
        // wherever the listener is.
        AudioSource gunneraudio = gunner01.GetComponent<AudioSource>();
        gunneraudio.volume = 1f;
        gunneraudio.spatialBlend = 0f;
        gunneraudio.PlayOneShot(gunnerExplosionSound, 1.2f);
        stopFocus2 = true;

        // Disabling the dead gunner's box collider keeps it from blocking anything.
        gunner01.GetComponent<BoxCollider>().enabled = false;

        musicPlayer.audioSource.Stop();
        

        yield return new WaitForSeconds(1.5f);

        shooting = false;

        //cam05
        yield return new WaitForSeconds(0.5f);

        // Mode 4 walks the gunner slowly for the next 4 s.
        gunner02Move = 4;
        cam10.SetActive(true);
        cam04.SetActive(false);
        gunnerAnim02.SetBool("Moving", true);
        gunnerAnim02.speed = 0.5f;
        playerAnim.SetTrigger("CutsceneNext");

        bossShadow.SetActive(false);
        // Stops the focus bouncing; the first gunner is switched off 4 s later.
        gunnerGetHit = 0;

        yield return new WaitForSeconds(2f);

        criminalAudio.PlayOneShot(albertus_LaughBackground);
        
        //cam10
        yield return new WaitForSeconds(2f);

        gunnerAnim02.SetBool("Moving", false);
        gunnerAnim02.speed = 1;
        gunner02Move = 0;
        gunner01Smoke.Stop();
        gunner01.gameObject.SetActive(false);

        yield return new WaitForSeconds(0.35f);

        //Background
        bossAnim.SetTrigger("Next");
        criminalBoss.position = new Vector3(3.502f, 7.488f, -4.352f);
        criminalBoss.eulerAngles = new Vector3(16.646f, -71.030f, 0f);
        //cam06
        cam10.SetActive(false);
        cam06.SetActive(true);
        musicPlayer.PlayCriminalBossIntroMusic();
        
        yield return new WaitForSeconds(0.25f);
        scrollingBackground = true;

        yield return new WaitForSeconds(0.1f);

        // The 18.8 s wait below matches the sum of Subtitles02's waits before its last line
        // change.
        StartCoroutine(Subtitles02());
        if (settings.voice == 0)
        {
            StartCoroutine(Voice02());
        }

        yield return new WaitForSeconds(18.8f);
        bossAnim.SetTrigger("Next");

        //cam07
        yield return new WaitForSeconds(3f);

        cam06.SetActive(false);
        criminalBoss.position = new Vector3(5.705f, 7.148f, -4.547f);
        criminalBoss.eulerAngles = new Vector3(4.233f, -71.03f, 0f);
        cam07.SetActive(true);

        yield return new WaitForSeconds(1.5f);

        // From here the end is about 3.2 s away (0.3 + 0.7 + 2.2), so skipping is turned off.
        skipPossible = false;
        // Mode 2 eases the boss toward its flight point for the rest of the intro.
        bossMove = 2;

        yield return new WaitForSeconds(0.3f);
        criminalAudio.PlayOneShot(albertus_LaughFly);

        yield return new WaitForSeconds(0.7f);
        stopFocus = true;
        gunner02Move = 5;
        gunnerAnim02.SetBool("Moving", true);
        gunnerAnim02.SetBool("Running", true);

        yield return new WaitForSeconds(2.2f);
        // Cleared before EndCutscene, so Update stops turning the pause back on once EndCutscene
        // lifts it.
        cutsceneActive = false;
        EndCutscene();
    }

    /// <summary>
    /// Hides whichever weapon is equipped and remembers which one, so WeaponUnholster can show it
    /// again. If no object carries the WeaponSlot1 tag, one tagged WeaponSlot2 is looked up.
    /// </summary>
    void WeaponHolster()
    {
        weapon01 = GameObject.FindWithTag("WeaponSlot1");

        // The holster flag is set and WeaponControl switched off even when no slot object is
        // found, which leaves weapon at 0.
        weaponControl.leftWeaponHolstered = true;
        weaponControl.enabled = false;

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

    /// <summary>
    /// Makes visible again the object that WeaponHolster hid, and hands weapon control back to the
    /// player.
    /// </summary>
    void WeaponUnholster()
    {
        if (weapon == 1)
        {
            weapon01.SetActive(true);
        }

        if (weapon == 2)
        {
            weapon02.SetActive(true);
        }

        // After clearing, a second call only re-enables WeaponControl, since weapon is 0.
        weapon01 = null;
        weapon02 = null;
        weapon = 0;

        weaponControl.leftWeaponHolstered = false;
        weaponControl.enabled = true;
    }

    IEnumerator Subtitles()
    {
        // Subtitles go to the "Subtitles"-tagged Text until Subtitles02 switches back to the
        // "Text"-tagged one.
        theTextBox.theText = GameObject.FindWithTag("Subtitles").GetComponent<Text>();

        yield return new WaitForSeconds(0.1f);

        // Voice01 uses the same waits, so line changes and clips fall on the same ticks. For
        // example, both reach 3.9 s (0.1 + 3.3 + 0.5), where the line advances and the player's
        // first clip plays.
        textComponent.ActivateText();
 
        //SKIP LINE + 0.5f
        yield return new WaitForSeconds(3.3f); //player
        theTextBox.currentLine++;
        yield return new WaitForSeconds(0.5f); //player
        theTextBox.currentLine++;
        yield return new WaitForSeconds(1.8f); //Gunner02
        theTextBox.currentLine++;
        yield return new WaitForSeconds(3.3f); //player
        theTextBox.currentLine++;        
        yield return new WaitForSeconds(3.6f); //Criminal
        theTextBox.currentLine++;
        yield return new WaitForSeconds(3f); //Criminal
        theTextBox.currentLine++;
        yield return new WaitForSeconds(4f); //Criminal
        theTextBox.currentLine++;
        yield return new WaitForSeconds(4.5f); //Criminal
        theTextBox.currentLine++;
        yield return new WaitForSeconds(4.6f); //Player
        theTextBox.currentLine++;
        yield return new WaitForSeconds(3f); //Criminal
        theTextBox.currentLine++;
        yield return new WaitForSeconds(4f); //Criminal
    }

    /// <summary>
    /// Keeps counting on the text box that Subtitles started, without calling ActivateText again.
    /// The waits add up to 22.8 s before the last two steps.
    /// </summary>
    IEnumerator Subtitles02()
    {
        //SKIP LINE + 0.01f
        theTextBox.currentLine++;
        yield return new WaitForSeconds(3.5f); //Criminal - Magnificent
        theTextBox.currentLine++;
        yield return new WaitForSeconds(3.5f); //Criminal - Your Strength
        theTextBox.currentLine++;
        yield return new WaitForSeconds(3f); //Criminal - Howewer
        theTextBox.currentLine++;
        yield return new WaitForSeconds(2f); //Criminal - Invincible
        theTextBox.currentLine++;
        yield return new WaitForSeconds(3.8f); //Criminal - Your End
        theTextBox.currentLine++;
        yield return new WaitForSeconds(3f); //Criminal - ItsOver
        theTextBox.currentLine++;
        yield return new WaitForSeconds(4f); //Criminal - EveryoneMad
        theTextBox.currentLine++;
        yield return new WaitForSeconds(1f); //Criminal - ThatThing

        ////Skip add line+
        theTextBox.currentLine++;

        //Textbox01
        yield return new WaitForSeconds(0.02f);
        // The last step restores the normal text box and turns the pause on again; the wait of
        // 0.02 s comes first.
        theTextBox.theText = GameObject.FindWithTag("Text").GetComponent<Text>();
        pauze.pauzeOn();
    }

    /// <summary>
    /// Some waits have no clip after them. They keep this timeline in step with Subtitles, where
    /// the same tick only advances the line.
    /// </summary>
    IEnumerator Voice01()
    {
        yield return new WaitForSeconds(0.1f);
        criminalAudio.PlayOneShot(albertus_OutCrowAgain);

        yield return new WaitForSeconds(3.3f);
        //SKIP LINE + 0.5f
        
        yield return new WaitForSeconds(0.5f); //player
        playerAudio.PlayOneShot(alisa_wait, 1.15f);

        yield return new WaitForSeconds(1.8f); //Gunner02
        
        yield return new WaitForSeconds(3.3f); //player
        criminalAudio.PlayOneShot(albertus_LongGone);

        yield return new WaitForSeconds(3.6f);//Emperor No Relevant
        criminalAudio.PlayOneShot(albertus_EmperorNoRelevant);

        yield return new WaitForSeconds(3f); //My Safety
        
        yield return new WaitForSeconds(4f); //King
        criminalAudio.PlayOneShot(albertus_MySafety);

        yield return new WaitForSeconds(4.5f);
        criminalAudio.PlayOneShot(albertus_King);

        yield return new WaitForSeconds(4.6f); //Player
        playerAudio.PlayOneShot(alisa_WhatTalkingAbout, 1.15f);       
    }

    IEnumerator Voice02()
    {      
        // Starts on the same frame as Subtitles02, whose first line change happens without a wait.
        criminalAudio.PlayOneShot(albertus_Magnificent);
        
        yield return new WaitForSeconds(3.5f); 
        criminalAudio.PlayOneShot(albertus_YourStrength);

        yield return new WaitForSeconds(3.5f); 

        yield return new WaitForSeconds(3f); //Howewer
        criminalAudio.PlayOneShot(albertus_However);

        yield return new WaitForSeconds(2f);

        yield return new WaitForSeconds(3.8f); //Your End
        criminalAudio.PlayOneShot(albertus_Invincible);

        yield return new WaitForSeconds(3f);
        criminalAudio.PlayOneShot(albertus_YourEnd);
    }

    void ShootPositions()
    {
        if (shootPointCounter > 0)
        {
            // Each frame the aim point closes 1.5 × deltaTime of its gap to the current shot
            // point. Within 0.4 units it moves on to the next point.
            gunner02FocusPoint.position = Vector3.Lerp(gunner02FocusPoint.position, shotPositions[shootPointCounter - 1], 1.5f * Time.deltaTime);

            if (Vector3.Distance(gunner02FocusPoint.position, shotPositions[shootPointCounter - 1]) < 0.4f)
            {
                shootPointCounter++;

                // The counter targets index counter - 1, so counters 1 to 7 cover elements 0 to 6;
                // reaching element 6 makes it 8, which resets it to 0 and ends the sweep.
                if (shootPointCounter > 7)
                {
                    shootPointCounter = 0;
                }
            }
        }

        // Only drives the animator while gunner02's object is active.
        if (gunner02.gameObject.activeSelf)
        {
            if (shooting)
            {
                gunnerAnim02.SetFloat("Shooting", 1f);
            }
            else
            {
                gunnerAnim02.SetFloat("Shooting", 0);
            }
        }

        //control gunner of face
        if (gunnerGetHit == 1)
        {
            // MoveTowards at 80 units/s: the two points are about 5.4 units apart, so each leg
            // takes roughly 0.07 s before the state flips at the 0.6-unit threshold.
            gunner01FocusPoint.position = Vector3.MoveTowards(gunner01FocusPoint.position, new Vector3(-2.46f, 7.5f, -3.274f), 80 * Time.deltaTime);

            if (Vector3.Distance(gunner01FocusPoint.position, new Vector3(-2.46f, 7.5f, -3.274f)) < 0.6f)
            {
                gunnerGetHit = 2;
            }
        }
        else if (gunnerGetHit == 2)
        {
            gunner01FocusPoint.position = Vector3.MoveTowards(gunner01FocusPoint.position, new Vector3(-3.01f, 2.2f, -2.59f), 80 * Time.deltaTime);

            if (Vector3.Distance(gunner01FocusPoint.position, new Vector3(-3.01f, 2.2f, -2.59f)) < 0.6f)
            {
                gunnerGetHit = 1;
            }
        }
    }

    void BackgroundScrolling()
    {
        if (scrollingBackground)
        {
            // Slides the image down by 20 units per second and tilts cam06 upward by 2 degrees per
            // second, with yaw fixed at 180 and roll at 0.
            background.transform.localPosition = new Vector3(background.transform.localPosition.x, background.transform.localPosition.y - 20 * Time.deltaTime, background.transform.localPosition.z);

            cam06.transform.localEulerAngles = new Vector3(cam06.transform.localEulerAngles.x - 2f * Time.deltaTime, 180, 0);
            
            // The stop test uses the angle as read back in 0–360 and needs both bounds. For
            // example, a pitch starting at 5 passes 0, reads as 359.x, and stops only after
            // dropping below 336.5 (about 28.5 degrees, roughly 14 s).
            if (cam06.transform.localEulerAngles.x < 336.5f)
            {
                if (cam06.transform.localEulerAngles.x > 10)
                {
                    scrollingBackground = false;
                }
            }                
        }
    }

    void EndCutscene()
    {
        // The weapon comes back before the player is detached and carried into the next scene.
        WeaponUnholster();
        player.SetParent(null);
        // DontDestroyOnLoad acts only on root objects, so the player is unparented first.
        DontDestroyOnLoad(player);

        pauze.pauzeOff();
        // Moves the player to a fixed spot before the load.
        GameObject.FindWithTag("Player").transform.position = new Vector3(1500, 500, 0);
        SceneManager.LoadScene("ChaseBossBattle");
    }

    IEnumerator SkipCutscene()
    {
        // Started after StopAllCoroutines, so all intro timelines are already dead. This routine
        // must finish the text box, pause and scene-load steps they would have done.
        print("skip intro");

        yield return new WaitForSeconds(0.6f);

        //skip text
        theTextBox.currentLine = textComponent.endLine;

        yield return new WaitForSeconds(0.2f);

        // Moves the text box one line past the range's end, just as the normal subtitle run
        // finishes past its last line.
        theTextBox.currentLine++;

        //Switch back textbox
        yield return new WaitForSeconds(0.1f);
        // Switches subtitles back to the normal text box, which Subtitles02 would otherwise have
        // done.
        theTextBox.theText = GameObject.FindWithTag("Text").GetComponent<Text>();

        playerAnim.SetTrigger("Skip");
        playerAnim.GetComponent<AlisaAnimationEvents>().HideShadow();
        pauze.pauzeOn();

        yield return new WaitForSeconds(0.3f);

        // Cleared before EndCutscene lifts the pause, so Update does not turn it back on.
        cutsceneActive = false;

        EndCutscene();
    }

    IEnumerator SkipCutscene2()
    {
        print("skip outro");

        // Rebuilds the outro's end state directly: text box finished, boss positioned and set to
        // its "Dead" trigger, bag placed, player detached and placed, gunner switched off.
        yield return new WaitForSeconds(0.6f);

        //skip text
        theTextBox.currentLine = textComponent.endLine;

        yield return new WaitForSeconds(0.1f);

        theTextBox.currentLine++;

        yield return new WaitForSeconds(0.1f);

        // The black bars lift here, since OutroCutscenePart2 was stopped before it could lift
        // them.
        blackBars.SetBool("Fade", false);

        //Switch back textbox
        theTextBox.theText = GameObject.FindWithTag("Text").GetComponent<Text>();

        playerAnim.SetTrigger("Skip");
        playerAnim.GetComponent<AlisaAnimationEvents>().ShowShadow();
        pauze.pauzeOn();

        //Reset player
        toothwheelBag.position = new Vector3(20.425f, 4.217f, -6.445f);

        bossAnim.SetTrigger("Dead");

        player.SetParent(null);
        DontDestroyOnLoad(player);

        criminalBoss.position = new Vector3(21.142270f, 4.215f, -5.740f);
        criminalBoss.eulerAngles = new Vector3(0f, -184f, 00);

        yield return new WaitForSeconds(0.1f);

        // StopAllCoroutines does not reset FixedUpdate's modes, so the player walk is stopped
        // here; otherwise mode 1 could still start OutroCutscenePart2.
        playerMove = 0;

        gunner02.gameObject.SetActive(false);

        // After SetParent(null) above, localPosition is the world position.
        player.localPosition = new Vector3(21.327300f, 4.981f, -6.841f);
        player.localEulerAngles = new Vector3(0f, 14f, 00);
        player.GetComponent<CapsuleCollider>().enabled = true;

        yield return new WaitForSeconds(0.3f);

        cutsceneActive = false;
        // The fade that Update turned on for the skip is lifted just before the hand-back.
        fadeEffect.SetBool("Fade", false);
        EndCutscene2();
    }






    //OUTRO
    void StartOutroCutscene()
    {
        // Unless the base layer is already in a state tagged "Riding", both triggers are set to
        // bring the player's animator into the riding pose.
        if (!playerAnim.GetCurrentAnimatorStateInfo(0).IsTag("Riding"))
        {
            playerAnim.SetTrigger("Cutscene08");
            playerAnim.SetTrigger("Skip");
        }
        
        // Clearing boss04Active happens as soon as the outro starts, not when it ends.
        ProgressManager.instance.data.boss04Active = false;
        pauze.pauzeOn();
        WeaponHolster();

        cam11.SetActive(true);

        gunner02.gameObject.SetActive(true);
        gunner02.position = new Vector3(15.740f, 4.207f, -13.530f);
        gunner02.eulerAngles = new Vector3(0, 90, 0);

        blackBars.SetBool("Fade", true);

        criminalBoss.position = new Vector3(21.31f, 4.215f, -8.14f);
        criminalBoss.eulerAngles = new Vector3(0, -184f, 00);
        criminalBoss.gameObject.SetActive(true);

        playerAnim.GetComponent<AlisaAnimationEvents>().HideShadow();

        // All three start on the same frame; OutroSubtitles and OutroVoice both wait 4.5 s first,
        // so the first line shows as the first clip plays.
        StartCoroutine(OutroCutscene());
        StartCoroutine(OutroSubtitles());
        if (settings.voice == 0)
        {
            StartCoroutine(OutroVoice());
        }
    }

    IEnumerator OutroCutscene()
    {
        // Same riding pose on gunnerBack as in the intro, since the outro opens with the player
        // carried by gunner02.
        player.SetParent(gunnerBack);
        player.localEulerAngles = new Vector3(-90, -180, 0);
        player.localPosition = new Vector3(0f, 0.00277f, -0.00027f);

        // Set to the point that gunner02Move 7 later eases toward.
        gunner02FocusPoint.position = new Vector3(25.490f, 5.370f, -13.510f);

        yield return new WaitForSeconds(1f);

        //Inform achiementmanager that the boss is defeated
        if (AchievementManager.instance != null)
        {
            AchievementManager.instance.BeatAlbertus();
        }

        bossAnim.SetTrigger("Fall");
        // Mode 3 backs the boss off for 0.9 s, then mode 4's slide takes over: about 1.8 + 0.58
        // units in all.
        bossMove = 3;

        yield return new WaitForSeconds(0.9f);

        bossMove = 4;
        // Skipping opens 1.9 s into the outro, once the fall has started.
        skipPossible = true;

        yield return new WaitForSeconds(4.8f);

        cam11.SetActive(false);
        gunnerAnim02.SetBool("Moving", true);
        playerAnim.SetTrigger("CutsceneNext");
        cam12.SetActive(true);
        gunner02Move = 6;

        yield return new WaitForSeconds(3.5f);

        playerAnim.SetTrigger("CutsceneNext");
        // Detached from the gunner and kept across scene loads; only the height is reset, to
        // 4.981.
        player.SetParent(null);
        DontDestroyOnLoad(player);
        player.localPosition = new Vector3(player.localPosition.x, 4.981f, player.localPosition.z);

        yield return new WaitForSeconds(1.75f);

        // Update now eases the gunner's aim toward a fixed point for 1.5 s, until mode 7 clears
        // the flag.
        changeFocus = true;
        playerAnim.SetTrigger("CutsceneNext");

        player.localPosition = new Vector3(19.673f, 4.981f, -12.931f);
        player.localEulerAngles = new Vector3(0, 21, 00);
        playerAnim.GetComponent<AlisaAnimationEvents>().ShowShadow();

        yield return new WaitForSeconds(1.5f);

        gunner02Move = 7;

        gunnerAnim02.SetBool("Moving", true);
        playerAudio.PlayOneShot(gunnerVoice02, 2.7f);

        yield return new WaitForSeconds(0.3f);

        playerAnim.SetTrigger("CutsceneNext");
        // The player's walk in FixedUpdate starts OutroCutscenePart2 once x passes 21.04, so the
        // outro's length depends on this walk.
        playerMove = 1;
    }

    IEnumerator OutroCutscenePart2()
    {
        // Places the player at the start of the second walk leg, which FixedUpdate mode 2
        // finishes.
        player.localPosition = new Vector3(21.018f, 4.981f, -8.081f);
        player.localEulerAngles = new Vector3(0, 14, 00);
        cam12.SetActive(false);
        cam11.SetActive(true);
        
        // From here the waits add up to about 67.6 s before OutroCutsceneEnd.
        yield return new WaitForSeconds(1.2f);

        bossAnim.SetTrigger("Next");

        yield return new WaitForSeconds(6f);

        cam11.SetActive(false);
        cam14.SetActive(true);

        yield return new WaitForSeconds(9f);

        cam14.SetActive(false);
        cam11.SetActive(true);
        bossAnim.SetTrigger("Next");

        yield return new WaitForSeconds(9.1f);

        cam11.SetActive(false);
        cam13.SetActive(true);

        yield return new WaitForSeconds(0.3f);

        playerAnim.SetTrigger("CutsceneNext");

        yield return new WaitForSeconds(2.5f);

        cam13.SetActive(false);
        cam11.SetActive(true);

        yield return new WaitForSeconds(0.3f);

        bossAnim.SetTrigger("Next");

        yield return new WaitForSeconds(3f);

        cam11.SetActive(false);
        cam15.SetActive(true);

        yield return new WaitForSeconds(12f);

        cam15.SetActive(false);
        cam13.SetActive(true);

        yield return new WaitForSeconds(0.2f);

        playerAnim.SetTrigger("CutsceneNext");

        yield return new WaitForSeconds(3.3f);

        cam13.SetActive(false);
        cam11.SetActive(true);

        yield return new WaitForSeconds(0.2f);
        bossAnim.SetTrigger("Next");

        yield return new WaitForSeconds(13.1f);

        cam11.SetActive(false);
        cam16.SetActive(true);

        yield return new WaitForSeconds(0.15f);

        playerAnim.SetTrigger("CutsceneNext");
        toothwheelBag.position = new Vector3(20.425f, 4.217f, -6.445f);
        // Skipping closes 7.3 s (6.9 + 0.4) before the end.
        skipPossible = false;

        yield return new WaitForSeconds(6.9f);

        //EndCutscene
        blackBars.SetBool("Fade", false);
        
        yield return new WaitForSeconds(0.4f);

        // The weapon comes back before OutroCutsceneEnd re-enables the player's collider and lifts
        // the pause.
        WeaponUnholster();

        // Cleared first so Update stops turning the pause back on.
        cutsceneActive = false;
        OutroCutsceneEnd();
    }
    
    IEnumerator OutroSubtitles()
    {
        // Subtitles go to the "Subtitles"-tagged Text; the first line is activated after the same
        // 4.5 s that OutroVoice waits before its first clip.
        theTextBox.theText = GameObject.FindWithTag("Subtitles").GetComponent<Text>();

        yield return new WaitForSeconds(4.5f);
        textComponent.ActivateText();

        //albertus - It's Over....
        yield return new WaitForSeconds(2.3f);
        theTextBox.currentLine++;

        //albertus - Everyone is Mad... //trigger chemial bomb
        yield return new WaitForSeconds(12.85f);
        theTextBox.currentLine++;

        //albertus - That Thing..
        yield return new WaitForSeconds(3.8f);
        theTextBox.currentLine++;

        //albertus - {It} Bears Power...
        yield return new WaitForSeconds(2f);
        theTextBox.currentLine++;

        //albertus - {It} Protect This Place
        yield return new WaitForSeconds(3.4f);
        theTextBox.currentLine++;

        //albertus - Destroy it.
        yield return new WaitForSeconds(2.9f);
        theTextBox.currentLine++;

        //albertus - Chemial The Chemial Bomb
        yield return new WaitForSeconds(2.5f);
        theTextBox.currentLine++;

        //albertus -  Explode Near The Library
        yield return new WaitForSeconds(3.7f);
        theTextBox.currentLine++;

        //albertus - The Only Way Out..
        yield return new WaitForSeconds(3.1f);
        theTextBox.currentLine++;

        //alisa - But Your Doing Illegal Stuff
        yield return new WaitForSeconds(2.8f);
        theTextBox.currentLine++;

        //albertus - One And Only Exit
        yield return new WaitForSeconds(2.2f);
        theTextBox.currentLine++;

        //albertus - Once It Is Gone...
        yield return new WaitForSeconds(3f);
        theTextBox.currentLine++;

        //albertus -  Will fall apart
        yield return new WaitForSeconds(3.5f);
        theTextBox.currentLine++;

        //alisa - why should I trust
        yield return new WaitForSeconds(2.5f);
        theTextBox.currentLine++;

        //albertus - You don't know truth
        yield return new WaitForSeconds(3f);
        theTextBox.currentLine++;

        //Albertus - About the bomb's blueprints
        yield return new WaitForSeconds(3.6f);
        theTextBox.currentLine++;

        //Aolbertun - There are people..
        yield return new WaitForSeconds(3.6f);
        theTextBox.currentLine++;

        //Abertus - They will show them... long
        yield return new WaitForSeconds(2.7f);
        theTextBox.currentLine++;

        //alisa - the emperor is no liar... long
        yield return new WaitForSeconds(3.8f);
        theTextBox.currentLine++;

        //EndOutro
        yield return new WaitForSeconds(3f);
        theTextBox.currentLine++;
        yield return new WaitForSeconds(3f); //skip extra line
        theTextBox.currentLine++;
        yield return new WaitForSeconds(1f); //remove extra line
        theTextBox.currentLine++;
        yield return new WaitForSeconds(3f);
        theTextBox.currentLine++;
        theTextBox.currentLine++;

        //Textbox01
        yield return new WaitForSeconds(0.02f);
        // Restores the normal text box and turns the pause on again.
        theTextBox.theText = GameObject.FindWithTag("Text").GetComponent<Text>();
        pauze.pauzeOn();
    }

    IEnumerator OutroVoice()
    {
        // Runs only when settings.voice is 0. Its waits mostly follow OutroSubtitles, with the
        // comments naming the subtitle line at each tick.
        yield return new WaitForSeconds(4.5f);

        //albertus - It's Over....
        criminalAudio.PlayOneShot(albertus_ItsOver);

        yield return new WaitForSeconds(2.3f);
        
        //albertus - Everyone is Mad...
        yield return new WaitForSeconds(12.85f);
        criminalAudio.PlayOneShot(albertus_EveryoneMad);

        //albertus - That Thing..
        yield return new WaitForSeconds(3.8f);
        criminalAudio.PlayOneShot(albertus_ThatThing);

        //albertus - {It} Bears Power...
        yield return new WaitForSeconds(2f);
        criminalAudio.PlayOneShot(albertus_ItBearsPower);

        //albertus - {It} Protect This Place
        yield return new WaitForSeconds(3.4f);
        criminalAudio.PlayOneShot(albertus_ItProtectsPlace);

        //albertus - Destroy it.
        yield return new WaitForSeconds(2.9f);
        criminalAudio.PlayOneShot(albertus_DestroyIt);

        //albertus - Chemial The Chemial Bomb
        yield return new WaitForSeconds(2.5f);
        criminalAudio.PlayOneShot(albertus_ChemicalBomb);

        //albertus -  Explode Near The Library
        yield return new WaitForSeconds(3.7f);
        criminalAudio.PlayOneShot(albertus_NearLibrary);

        //albertus - The Only Way Out..
        yield return new WaitForSeconds(3.1f);

        //alisa - But Your Doing Illegal Stuff
        yield return new WaitForSeconds(2.8f);
        playerAudio.PlayOneShot(alisa_ButWhy, 2.1f);

        //albertus - One And Only Exit
        yield return new WaitForSeconds(2.2f);
        criminalAudio.PlayOneShot(albertus_OnlyWayOut);

        //albertus - Once It Is Gone...
        yield return new WaitForSeconds(3f);
        criminalAudio.PlayOneShot(albertus_OneAndOnlyExit);

        
        //albertus -  Will fall apart
        yield return new WaitForSeconds(3.5f);
        criminalAudio.PlayOneShot(albertus_OnceItsGone);

        //alisa - why should I trust
        yield return new WaitForSeconds(2.5f);
        criminalAudio.PlayOneShot(albertus_FallApart);
        yield return new WaitForSeconds(3f);

        //albertus - You don't know truth
        yield return new WaitForSeconds(3.6f);

        //Alisa
        playerAudio.PlayOneShot(alisa_WhyTrust, 1.75f);

        //Albertus - About the bomb's blueprints
        yield return new WaitForSeconds(3.6f);
        criminalAudio.PlayOneShot(albertus_KnowTruth);

        //Aolbertun - There are people..
        yield return new WaitForSeconds(2.7f);
        criminalAudio.PlayOneShot(albertus_AboutBluePrints);

        //Abertus - They will show them... long
        yield return new WaitForSeconds(3.8f);
        criminalAudio.PlayOneShot(albertus_ThereArePeople);

        //alisa - the emperor is no liar... long
        yield return new WaitForSeconds(3f);
        criminalAudio.PlayOneShot(albertus_TheyWillShow);

        //EndOutro
        yield return new WaitForSeconds(3f);
        
        yield return new WaitForSeconds(1f); //remove extra line
        playerAudio.PlayOneShot(alisa_emperorNoLiar);
    }

    void OutroCutsceneEnd()
    {
        // Undoes the collider change made for the cutscene, then lifts the pause.
        player.GetComponent<CapsuleCollider>().enabled = true;

        pauze.pauzeOff();
        
        // Value 3 makes the next Start take its third branch: the bag is placed and this object is
        // switched off at once.
        ProgressManager.instance.data.boss04Defeated = 3;
        gameObject.SetActive(false);

        musicPlayer.PlayUpperHeavenMusic();
    }

    void EndCutscene2()
    {
        // Same progress value as the normal outro end, so a skipped outro does not play again
        // either.
        ProgressManager.instance.data.boss04Defeated = 3;
        WeaponUnholster();
        pauze.pauzeOff();
        gameObject.SetActive(false);
    }

}
