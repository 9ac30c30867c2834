/*
 * Runs a fishing minigame on a canvas, in three phases. First a menu stakes one to three tooth
 * wheels from the saved progress data as lures. Then the game waits a random time for a bite. Last
 * comes a timing bar, where Action must be pressed while the moving fish icon is inside the shot
 * bar. Update drives it all each frame from the integer minigameActive and from the player
 * Animator's current state name and normalized time, which gate steps such as dropping the lure or
 * closing the panel. Three hits land the catch: level 1 hangs a fish on the lure, while levels 2
 * and 3 spawn an enemy and leave the game. Line health drains over time and by 35 per miss, and
 * reaching zero fails the round.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;
using UnityEngine.EventSystems;
using UnityEngine.SceneManagement;

/// <summary>
/// Fields are shared between Update, the coroutines and the public callbacks, and several integers
/// act as mode selectors read every frame, so changing one value's meaning means checking every
/// place that reads it.
/// </summary>
public class FishingGame : MonoBehaviour
{
    /// <summary>
    /// Enabled only while the fishing UI is open, and the Cancel key in Update is ignored while it
    /// is disabled.
    /// </summary>
    private Canvas myCanvas;
    public GameObject ui01;
    /// <summary>
    /// The minigame panel: StartButton shows it, and it is hidden when Catch_End or Catch_Fail
    /// completes or after a big catch; its active state also gates the end-of-round handling in
    /// Update so that handling runs once.
    /// </summary>
    public GameObject ui02;
    public GameObject exitButton;
    public GameObject startButton;
    public GameObject plusButton;
    public GameObject minusButton;
    public GameObject arrow;
    public Transform lureIcon;
    public Transform fishIcon;
    /// <summary>
    /// Height is set every frame to health rounded up, so a full bar is 110 units tall.
    /// </summary>
    public RectTransform healthBar;
    /// <summary>
    /// Its rect height is used as the width of the hit zone along x, both when placing it in
    /// ChangeLureSpot and when testing the fish icon in MiniGamePlaying.
    /// </summary>
    public RectTransform shotBar;
    private Image shotBarImg;
    /// <summary>
    /// X position of the fish icon on the track, held between -185 and 185 by the bounce logic in
    /// MiniGamePlaying.
    /// </summary>
    public float fishIconPosX;
    public Text toothwheelCounter;
    public Text lureCounter;
    private Settings settings;
    private Animator fadeEffect;
    /// <summary>
    /// Tooth wheels currently staked, 0 to 3; each one is taken from currentToothWheels and
    /// ExitingFishingGame gives back whatever is still staked.
    /// </summary>
    private int lureAmount;
    private float catchWaitTimer;
    /// <summary>
    /// Seconds to wait for a bite, chosen in StartButton and compared against catchWaitTimer in
    /// WaitForCatch.
    /// </summary>
    private float waitTime;
    /// <summary>
    /// 1 to 3 once a round starts; it decides what is caught and raises fishSpeed, and is zeroed
    /// after a catch or failure.
    /// </summary>
    public int fishLevel;
    /// <summary>
    /// Mode selector: 0 menu or idle, 1 waiting for a bite, 2 timing game, 3 caught, 4 small fish
    /// held until Action, 5 failed.
    /// </summary>
    public int minigameActive;
    private int fishState;
    private Animator healthBarAnim;
    /// <summary>
    /// 0 moves the fish icon toward -185, 1 toward 185.
    /// </summary>
    private int fishDirection;
    /// <summary>
    /// Counts successful hits; reaching 3 lands the catch in ShotHit, and ResetEnd sets it back to
    /// 0.
    /// </summary>
    public float fishHealth;
    private float timerRandomDirection;
    /// <summary>
    /// When timerRandomDirection passes this, a new drift target and speed are chosen for the water
    /// point; the fish icon's direction is not changed by it.
    /// </summary>
    private float randomDirectionMax;
    /// <summary>
    /// Line health, full at 110; drains 3 per second in mode 2 and loses 35 per miss.
    /// </summary>
    private float health = 110;
    /// <summary>
    /// Base 10, set to 12 plus fishLevel at start and raised by 2 per hit; MiniGamePlaying moves
    /// the icon fishSpeed * 60 units per second.
    /// </summary>
    public float fishSpeed = 10;
    public List<GlassHag> enemies = new List<GlassHag>();
    public Material[] displayMats;
	public Image display;
    private Animator playerAnim;
    private Transform player;
    public bool fishingActionBusy;
    public GameObject fishingRodHolder;
    public GameObject fishingRod;
    private Transform alisaRightHand;
    private Transform alisaLeftHand;
    /// <summary>
    /// Index of the fishing spot: selects the waterPoints, particle and enemySpawnPoints entries
    /// and which SetPos method runs on opening. Every array indexed by it needs an entry at that
    /// index.
    /// </summary>
    public int posNumber;
    public Transform endPoint;
    public Transform lureObj;
    public float lureHeight;
    public LineRenderer lineRender;
    /// <summary>
    /// One surface point per spot; during mode 2 the active one drifts toward lureRandomPoint and
    /// the lure chases it, and ResetWaterPoints returns all of them to local zero.
    /// </summary>
    public Transform[] waterPoints;
    /// <summary>
    /// Local drift target for the water point, within ±0.7 on x and ±0.4 on z.
    /// </summary>
    private Vector3 lureRandomPoint;
    private float lureSpeed;
    public Transform toothWheelObj;
    public ParticleSystem[] splash;
    public ParticleSystem[] waterRings;
    public ParticleSystem[] bigSplash;
    public ParticleSystem[] splashThin;
    /// <summary>
    /// 1 keeps the tooth wheel 0.05 below the left hand, 2 hangs it 0.16 below the lure, and any
    /// other value parks it at -200 on every axis.
    /// </summary>
    private int toothWheelFollow;
    /// <summary>
    /// 0 means the bobbing lure is rising, 1 means it is sinking.
    /// </summary>
    public int floatState;
    /// <summary>
    /// Which slot WeaponHolster hid: 1, 2, or 0 when none was found; WeaponUnholster restores only
    /// that slot.
    /// </summary>
    public int weapon;
    private GameObject weapon01;
    private GameObject weapon02;
    private WeaponControl weaponControl;
    private PauzeGame pauze;
    public Transform fish01;
    public Transform fish01RotationPoint;
    /// <summary>
    /// While true, Update eases fish01 toward fish01RotationPoint in position and rotation.
    /// </summary>
    private bool dropFish;
    public ParticleSystem glassSparks;
    public GameObject toothwheelPrefab;
    public Transform spawnPoint;
    /// <summary>
    /// 1 eases the lure toward 0.8 below the rod end, 2 snaps it to the left hand, 3 eases it
    /// toward the left hand, and 0 leaves it alone.
    /// </summary>
    public int lureFollow;
    public GameObject glassmaidPrefab;
    public GameObject glasshagPrefab;
    /// <summary>
    /// Set by level 2 and 3 catches until PullingOutOfTheGame finishes; GrabFish does nothing while
    /// it is set.
    /// </summary>
    private bool bigFish;
    private AudioSource rodAudio;
    /// <summary>
    /// Second sources found by ChildAudio, so one-shot effects can play without cutting the looping
    /// clip on the main source.
    /// </summary>
    private AudioSource rodAudioExtra;
    private AudioSource lureAudio;
    private AudioSource lureAudioExtra;
    private AudioSource menuAudio;
    /// <summary>
    /// Taken from the current water point when the game opens, and used for the splash when a glass
    /// hag is spawned.
    /// </summary>
    private AudioSource audioSource;
    public AudioClip creatureWaterSplash;
    public AudioClip fishBiteSound;
    public AudioClip lureDropSound;
    public AudioClip fishBreakSound;
    public AudioClip rodSuccessSound;
    public AudioClip rodFailSound;
    public AudioClip gameFailSound;
    public AudioClip fishPullOutSound;
    public AudioClip fishMoveSound;
    public AudioClip grabFishSound;
    public AudioClip rodStartSound;
    public AudioClip twSound;
    public AudioClip hangTW;
    public AudioClip submitSound;
    public AudioClip closeSound;
    public Transform[] enemySpawnPoints;
    private MusicPlayer musicPlayer;
    public MeshRenderer[] walls;



    void Start()
    {
        // The player, FadeEffect and MusicPlayer lookups need objects with those tags in the
        // scene, and ProgressManager.instance must already exist when Start runs.
        player = GameObject.FindWithTag("Player").transform;
        myCanvas = GetComponent<Canvas>();
		settings = ProgressManager.instance.GetComponent<Settings>();
		fadeEffect = GameObject.FindWithTag("FadeEffect").GetComponent<Animator>();
        healthBarAnim = healthBar.GetComponent<Animator>();

        playerAnim = player.GetComponentInChildren<Animator>();
        // The leading slash makes GameObject.Find resolve this as a path from a scene root, so
        // renaming any bone along it makes Find return null and the .transform access throw.
        alisaRightHand = GameObject.Find("/AlisaController/Alisa/Armature/Spine02_Bone/Spine01_Bone/RightShoulder_Bone/RightUpperArm_Bone/RightLowerArm_Bone/RightHand_Bone/RightWeapon_Bone").transform;
        alisaLeftHand = GameObject.Find("/AlisaController/Alisa/Armature/Spine02_Bone/Spine01_Bone/LeftShoulder_Bone/LeftUpperArm_Bone/LeftLowerArm_Bone/LeftHand_Bone/WhipLockLeft").transform;
        weaponControl = player.GetComponent<WeaponControl>();
        pauze = ProgressManager.instance.GetComponent<PauzeGame>();

        // Gives the water point a first drift target before any timing game has run.
        lureRandomPoint = new Vector3(Random.Range(-0.7f, 0.7f), 0, Random.Range(-0.4f, 0.4f));
        lureSpeed = 1;

        fish01.GetComponent<Animator>().SetBool("Hanging", true);

        shotBar.gameObject.SetActive(false);
        shotBarImg = shotBar.GetComponent<Image>();
        rodAudio = fishingRod.GetComponent<AudioSource>();
        // If the rod has no second AudioSource, rodAudio and rodAudioExtra are the same component.
        rodAudioExtra = ChildAudio(fishingRod.transform, rodAudio);
        lureAudio = lureObj.GetComponent<AudioSource>();
        lureAudioExtra = ChildAudio(lureObj, lureAudio);
        musicPlayer = GameObject.FindWithTag("MusicPlayer").GetComponent<MusicPlayer>();
        menuAudio = GetComponent<AudioSource>();
    }

    /// <summary>
    /// Returns the first AudioSource on root or its children that is not own;
    /// GetComponentsInChildren includes root itself, which is why own is skipped. If there is no
    /// other source, own is returned.
    /// </summary>
    private AudioSource ChildAudio(Transform root, AudioSource own)
    {
        foreach (AudioSource a in root.GetComponentsInChildren<AudioSource>())
        {
            if (a != own)
            {
                return a;
            }
        }
        return own;
    }

    /// <summary>
    /// Order matters: the mode logic runs before Counters and the animation checks, and the lure is
    /// parked for non-fishing states before the lureFollow step, so that step can still move it in
    /// the same frame.
    /// </summary>
    void Update()
    {
        // The two wall renderers are hidden while either panel is open and shown again once both
        // are closed.
        if (ui01.activeSelf || ui02.activeSelf)
        {
            if (walls[0].enabled)
            {
                walls[0].enabled = false;
            }
            if (walls[1].enabled)
            {
                walls[1].enabled = false;
            }
            
        }
        else
        {
            if (!walls[0].enabled)
            {
                walls[0].enabled = true;
            }
            if (!walls[1].enabled)
            {
                walls[1].enabled = true;
            }
        }
        if(ui02.activeSelf)
        {
            
            // Sends health as a percentage, for example 55 / 110 * 100 = 50.
            healthBarAnim.SetFloat("Health", (health / 110) * 100);
        }
        lureCounter.text = lureAmount.ToString();
        healthBar.sizeDelta = new Vector2(16, Mathf.Ceil(health));

        // Only modes 1 and 2 run game logic; the other modes fall through to the hand-off and
        // hiding branch below.
        if(minigameActive == 1)
        {
            WaitForCatch();
        }
        else if(minigameActive == 2)
        {
            MiniGamePlaying();
            fishIcon.gameObject.SetActive(true);
        }
        else
        {
            // In mode 4 Action is accepted only after Catch_Start has nearly finished (normalized
            // time over 0.99) and no transition is running; it then returns to mode 0 and advances
            // the cutscene.
            if (minigameActive == 4 && playerAnim.GetCurrentAnimatorStateInfo(0).IsName("Catch_Start") && playerAnim.GetCurrentAnimatorStateInfo(0).normalizedTime > 0.99f && !playerAnim.IsInTransition(0))
            {
                if (Input.GetKeyDown(settings.keys["Action"]))
                {
                    minigameActive = 0;
                    playerAnim.SetTrigger("CutsceneNext");
                }
            }
            else
            {
                // Modes 0, 3 and 5, and mode 4 before its animation ends, keep the icon and shot
                // bar hidden.
                fishIcon.gameObject.SetActive(false);
                shotBar.gameObject.SetActive(false);
            }

        }
        Counters();

        // The lure lands near the end of Fishing_HangBait, but only from mode 0; switching to 1
        // straight away makes this fire once per cast.
        if(playerAnim.GetCurrentAnimatorStateInfo(0).IsName("Fishing_HangBait") && playerAnim.GetCurrentAnimatorStateInfo(0).normalizedTime > 0.95f && !playerAnim.IsInTransition(0) && minigameActive == 0)
        {
            LureDropInWater();
            minigameActive = 1;
        }
        // Once a FishingAction-tagged animation (triggered after a hit or miss) is 90% done, input
        // is re-armed and the shot bar reappears at a new random spot.
        if(playerAnim.GetCurrentAnimatorStateInfo(0).IsTag("FishingAction") && playerAnim.GetCurrentAnimatorStateInfo(0).normalizedTime > 0.9f && !playerAnim.IsInTransition(0) && fishingActionBusy )
        {
            fishingActionBusy = false;
            ChangeLureSpot();
            shotBar.gameObject.SetActive(true);
        }
        if(playerAnim.GetCurrentAnimatorStateInfo(0).IsName("Fishing_StartIdle"))
        {
            lureObj.transform.position = new Vector3(alisaLeftHand.position.x, alisaLeftHand.position.y, alisaLeftHand.position.z);
        }
        // && binds tighter than ||, so this reads as (Catch_Fail past 0.75) or (Catch_End past
        // 0.95), and either one returns the lure to the hand.
        if(playerAnim.GetCurrentAnimatorStateInfo(0).IsName("Catch_Fail") && playerAnim.GetCurrentAnimatorStateInfo(0).normalizedTime > 0.75f || playerAnim.GetCurrentAnimatorStateInfo(0).IsName("Catch_End") && playerAnim.GetCurrentAnimatorStateInfo(0).normalizedTime > 0.95f)
        {
            lureObj.transform.position = new Vector3(alisaLeftHand.position.x, alisaLeftHand.position.y, alisaLeftHand.position.z);
        }
        if(playerAnim.GetCurrentAnimatorStateInfo(0).IsName("Fishing_HangBait"))
        {
            // Before 85% of the animation the lure rises toward 1 unit below the rod end at 0.5
            // units per second; after that it flies to the water point at 2.8, and the isPlaying
            // check stops the start sound from restarting every frame.
            if(playerAnim.GetCurrentAnimatorStateInfo(0).normalizedTime < 0.85f && !playerAnim.IsInTransition(0))
            {
                lureHeight = endPoint.position.y - 1;
                lureObj.position = Vector3.MoveTowards(lureObj.position, new Vector3(endPoint.position.x, lureHeight, endPoint.position.z), 0.5f * Time.deltaTime);
            }
            else if(playerAnim.GetCurrentAnimatorStateInfo(0).normalizedTime > 0.85f && !playerAnim.IsInTransition(0))
            {
                lureObj.position = Vector3.MoveTowards(lureObj.position, waterPoints[posNumber].position, 2.8f * Time.deltaTime);
                if(!rodAudioExtra.isPlaying)
                {
                    rodAudioExtra.PlayOneShot(rodStartSound, 2);
                }
            }
        }
        // A finished Catch_End closes the panel, stakes one tooth wheel for the next round if any
        // are saved, and selects the exit button after 0.5 seconds; hiding ui02 here keeps this
        // from running again.
        if(playerAnim.GetCurrentAnimatorStateInfo(0).IsName("Catch_End") && playerAnim.GetCurrentAnimatorStateInfo(0).normalizedTime > 0.95f && !playerAnim.IsInTransition(0) && ui02.activeSelf)
        {
            ui02.SetActive(false);
            if(ProgressManager.instance.data.currentToothWheels > 0)
            {
                lureAmount = 1;
                ProgressManager.instance.data.currentToothWheels -= 1;
            }
            else
            {
                lureAmount = 0;
            }
            lureFollow = 0;
            StartCoroutine(SelectExit());
            fishingActionBusy = false;
        }
        // Same as the Catch_End step, but it also returns to mode 0 and clears the Fail trigger so
        // it cannot fire again later.
        if(playerAnim.GetCurrentAnimatorStateInfo(0).IsName("Catch_Fail") && playerAnim.GetCurrentAnimatorStateInfo(0).normalizedTime > 0.95f && !playerAnim.IsInTransition(0) && ui02.activeSelf)
        {
            ui02.SetActive(false);
            if(ProgressManager.instance.data.currentToothWheels > 0)
            {
                lureAmount = 1;
                ProgressManager.instance.data.currentToothWheels -= 1;
            }
            else
            {
                lureAmount = 0;
            }
            playerAnim.ResetTrigger("Fail");
            minigameActive = 0;
            lureFollow = 0;
            StartCoroutine(SelectExit());
            fishingActionBusy = false;
            
            musicPlayer.PlayFishingCalm();
        }
        if(fishingRod.activeSelf)
        {
            // Reparenting only when the parent differs sets the local pose once per switch, not
            // every frame.
            if(fishingRod.transform.parent != alisaRightHand)
            {
                fishingRod.transform.SetParent(alisaRightHand);
                fishingRod.transform.localPosition = new Vector3(0, 0.000168f, -0.000547f);
                        fishingRod.transform.localEulerAngles = new Vector3(0, 0, 0);
            }
        }
        else
        {
            if(fishingRod.transform.parent != fishingRodHolder.transform)
            {
                fishingRod.transform.SetParent(fishingRodHolder.transform);
                fishingRod.transform.localPosition = new Vector3(0, 0, 0);
            }
        }
        if(EventSystem.current.currentSelectedGameObject == plusButton)
        {
            // Scale y of 1 points the arrow one way for plus, and -1 flips it for minus.
            arrow.transform.localScale = new Vector3(1, 1, 1);
            arrow.SetActive(true);
        }
        else if(EventSystem.current.currentSelectedGameObject == minusButton)
        {
            arrow.transform.localScale = new Vector3(1, -1, 1);
            arrow.SetActive(true);
        }
        else
        {
            arrow.SetActive(false);
        }
        // Draws the fishing line from the rod end to the lure.
        lineRender.SetPosition(0, endPoint.position);
        lineRender.SetPosition(1, lureObj.position);
        if(toothWheelFollow == 1)
        {
            toothWheelObj.position = new Vector3(alisaLeftHand.position.x, alisaLeftHand.position.y - 0.05f, alisaLeftHand.position.z);
        }
        else if(toothWheelFollow == 2)
        {
            toothWheelObj.position = new Vector3(lureObj.position.x, lureObj.position.y - 0.16f, lureObj.position.z);
        }
        else
        {
            toothWheelObj.position = new Vector3(-200, -200, -200);
        }
        
        if(minigameActive == 1 || minigameActive == 2)
        {
            LureFloat();
        }
        // Outside Fishing and FishingAction tagged states the lure is parked far away; the
        // lureFollow step below can still move it again this frame.
        if(!playerAnim.GetCurrentAnimatorStateInfo(0).IsTag("Fishing") && !playerAnim.GetCurrentAnimatorStateInfo(0).IsTag("FishingAction"))
        {
            lureObj.position = new Vector3(-200, -200, -200);
        }
        if(dropFish)
        {
            fish01.position = Vector3.MoveTowards(fish01.position, fish01RotationPoint.position, 1.5f * Time.deltaTime);
            fish01.rotation = Quaternion.RotateTowards(fish01.rotation, fish01RotationPoint.rotation, 45 * Time.deltaTime);
        }
        if(lureFollow == 1)
        {
            lureHeight = endPoint.position.y - 0.8f;
            lureObj.position = Vector3.MoveTowards(lureObj.position, new Vector3(endPoint.position.x, lureHeight, endPoint.position.z), 3 * Time.deltaTime);
        }
        else if(lureFollow == 2)
        {
            lureObj.transform.position = new Vector3(alisaLeftHand.position.x, alisaLeftHand.position.y, alisaLeftHand.position.z);
        }
        else if(lureFollow == 3)
        {
            lureObj.transform.position = Vector3.MoveTowards(lureObj.position, alisaLeftHand.position, 2.5f * Time.deltaTime);
        }
        // Cancel closes the menu only in mode 0, with the minigame panel hidden, something
        // selected and the canvas enabled.
        if(minigameActive == 0 && !ui02.activeSelf)
        {
            if(EventSystem.current.currentSelectedGameObject != null)
            {
                if(myCanvas.enabled == true)
                {
                    if(Input.GetKeyDown(settings.keys["Cancel"]))
                    {
                        EventSystem.current.SetSelectedGameObject(null);
                        ExitFishingMenu();
                    }
                }
            }
        }
        // Restarts the looping rod sound if anything stopped it during the timing game.
        if(minigameActive == 2 && !rodAudio.isPlaying)
        {
            rodAudio.Play();
        }
    }

    /// <summary>
    /// Starts bobbing on the rising half, hides the tooth wheel bait and plays the drop effects for
    /// the current spot.
    /// </summary>
    private void LureDropInWater()
    {
        floatState = 0;
        splash[posNumber].Emit(1);
        waterRings[posNumber].Play();
        print("Dropped the lure");
        toothWheelFollow = 0;
        toothWheelObj.gameObject.SetActive(false);
        lureAudioExtra.PlayOneShot(lureDropSound);
    }

    /// <summary>
    /// The stake is taken at once, while the coroutine's first step waits 0.1 seconds, so the
    /// counter already shows it when the menu appears.
    /// </summary>
    public void OpenFishingMenu()
    {
        StartCoroutine(OpeningFishingGame());
        if(ProgressManager.instance.data.currentToothWheels > 0)
        {
            lureAmount = 1;
            ProgressManager.instance.data.currentToothWheels --;
        }
        else
        {
            lureAmount = 0;
        }
    }
    /// <summary>
    /// Moves one tooth wheel from savings into the stake, up to 3; for example 5 saved and 1 staked
    /// becomes 4 and 2.
    /// </summary>
    public void PlusButton()
    {
        if(ProgressManager.instance.data.currentToothWheels > 0 && lureAmount < 3)
        {
            lureAmount ++;
            ProgressManager.instance.data.currentToothWheels --;
            menuAudio.PlayOneShot(twSound);
        }
    }
    /// <summary>
    /// Will not go below 1, so a stake of 0 only happens when no tooth wheels were saved.
    /// </summary>
    public void MinusButton()
    {
        if(lureAmount > 1)
        {
            lureAmount --;
            ProgressManager.instance.data.currentToothWheels ++;
            menuAudio.PlayOneShot(twSound);
        }
    }
    public void ExitFishingMenu()
    {
        EventSystem.current.SetSelectedGameObject(null);
        StartCoroutine(ExitingFishingGame());
        menuAudio.PlayOneShot(closeSound);
    }
    /// <summary>
    /// Does nothing with an empty stake. Random.Range with integers excludes the maximum, so 1
    /// wheel gives level 1 or 2, 2 wheels give 1 to 3, and 3 wheels give 2 or 3. The bite wait is
    /// an integer from 2 + level up to 29 seconds, for example 5 to 29 at level 3.
    /// </summary>
    public void StartButton()
    {
        if(lureAmount > 0)
        {
            EventSystem.current.SetSelectedGameObject(null);
            ui02.SetActive(true);
            fishLevel = 0;
            if(lureAmount == 1)
            {
                fishLevel = Random.Range(1, 3);
            }
            else if (lureAmount == 2)
            {
                fishLevel = Random.Range(1, 4);
            }
            else if (lureAmount == 3)
            {
                fishLevel = Random.Range(2, 4);
            }
            fishState = fishLevel;
            fishSpeed = 12 + fishLevel;
            waitTime = Random.Range(2 + fishLevel, 30);
            // Gives the hanging tooth wheel a random yaw for each round.
            toothWheelObj.eulerAngles = new Vector3(153.500f, Random.Range(0, 360), -186);
            playerAnim.SetTrigger("CutsceneNext");

            // The fish's resting point sits under the player at the animator's height, and the
            // spawn point copies it with the player's yaw so spawned tooth wheels face that way.
            fish01RotationPoint.position = new Vector3(player.position.x, playerAnim.transform.position.y, player.position.z);
            spawnPoint.position = fish01RotationPoint.position;
            spawnPoint.eulerAngles = new Vector3(0, player.eulerAngles.y, 0);

            menuAudio.PlayOneShot(submitSound);
        }
    }
    /// <summary>
    /// Keeps the whole bar inside the ±187 track: with height 160 the half is 80 and x falls in
    /// -107 to 107, and after one hit (height 108) it falls in -133 to 133. The lure icon follows
    /// the bar's x at y 33.
    /// </summary>
    private void ChangeLureSpot()
    {
        float size = Mathf.Ceil(shotBar.rect.height / 2);
        float yPoint = Mathf.Ceil(Random.Range(-187 + size, 187 - size));
        shotBar.transform.localPosition = new Vector3(yPoint, -1, 0);
        lureIcon.localPosition = new Vector3(shotBar.transform.localPosition.x, 33, 0);
    }
    /// <summary>
    /// Runs every frame in mode 2. With no misses, the drain of 3 per second empties 110 health in
    /// about 37 seconds.
    /// </summary>
    private void MiniGamePlaying()
    {
        health -= 3 * Time.deltaTime;
        // ResetEnd restores health and the fish values before the fail trigger, and mode 5 stops
        // this method from running on later frames.
        if(health <= 0)
        {
            ResetEnd();
            playerAnim.SetTrigger("Fail");
            waterRings[posNumber].Stop();
            splash[posNumber].Stop();
            print("I failed...");
            lureFollow = 3;
            fishIcon.gameObject.SetActive(false);
            minigameActive = 5;
            rodAudio.Stop();
            lureAudio.Stop();
            lureAmount = 0;
            fishLevel = 0;
            musicPlayer.StopMusic();
        }
        // The icon moves first and is clamped afterwards, so it can overshoot a bound for one
        // frame before being set to ±185 and turned around; at speed 13 it covers 780 units per
        // second.
        if(fishDirection == 0 && fishIconPosX > -185)
        {
            fishIconPosX -= fishSpeed * 60 * Time.deltaTime;   
        }
        else if(fishDirection == 1 && fishIconPosX < 185)
        {
            fishIconPosX += fishSpeed * 60 * Time.deltaTime;
        }
        if(fishDirection == 0 && fishIconPosX < -185)
        {
            fishIconPosX = -185;
            fishDirection = 1;
        }
        else if(fishDirection == 1 && fishIconPosX > 185)
        {
            fishIconPosX = 185;
            fishDirection = 0;
        }
        fishIcon.localPosition = new Vector3(fishIconPosX, -35, 0);
        timerRandomDirection += Time.deltaTime;
        // Each expiry picks a new 0.1 to 0.5 second interval, a new drift target and a drift speed
        // of 0.5 to 1.2.
        if(timerRandomDirection > randomDirectionMax)
        {
            randomDirectionMax = Random.Range(0.1f, 0.5f);
            timerRandomDirection = 0;
            lureRandomPoint = new Vector3(Random.Range(-0.7f, 0.7f), 0, Random.Range(-0.4f, 0.4f));
            lureSpeed = Random.Range(0.5f, 1.2f);
        }
        // The lure chases the drifting water point at 3 units per second, so it trails behind the
        // random motion.
        lureObj.position = Vector3.MoveTowards(lureObj.position, waterPoints[posNumber].position, 3 * Time.deltaTime);
        waterPoints[posNumber].localPosition = Vector3.MoveTowards(waterPoints[posNumber].localPosition, lureRandomPoint, lureSpeed * Time.deltaTime);
        if(!splash[posNumber].isPlaying)
        {
            splash[posNumber].Play();
        }
        // A hit needs the icon strictly inside bar x ± half its height; the bar turns lighter
        // orange while that is true.
        if(fishIconPosX < shotBar.localPosition.x + (shotBar.rect.height / 2) && fishIconPosX > shotBar.localPosition.x - (shotBar.rect.height / 2))
        {
            shotBarImg.color = new Color32(255, 153, 0, 255);
            // fishingActionBusy allows one press per bar placement; Update clears it when the
            // FishingAction animation finishes.
            if(!fishingActionBusy)
            {
                if(Input.GetKeyDown(settings.keys["Action"]))
                {
                    ShotHit();
                    fishingActionBusy = true;
                }
            }
            
        }
        else
        {
            shotBarImg.color = new Color32(235, 89, 0, 255);
            if(!fishingActionBusy)
            {
                if(Input.GetKeyDown(settings.keys["Action"]))
                {
                    ShotMiss();
                    fishingActionBusy = true;
                }
            }
        }
    }

    /// <summary>
    /// Counts up in mode 1 and, after waitTime, starts the timing game with the icon at a random
    /// integer x from -180 to 179 and a random direction. The first drift change comes after 0.5 to
    /// 2 seconds.
    /// </summary>
    private void WaitForCatch()
    {
        catchWaitTimer += Time.deltaTime;
        if(catchWaitTimer > waitTime)
        {
            minigameActive = 2;
            catchWaitTimer = 0;
            fishIconPosX = Random.Range(-180, 180);
            fishDirection = Random.Range(0, 2);
            fishIcon.gameObject.SetActive(true);
            randomDirectionMax = Random.Range(0.5f, 2);
            shotBar.gameObject.SetActive(true);
            playerAnim.SetTrigger("CutsceneNext");
            bigSplash[posNumber].Emit(Random.Range(1,3));
            splashThin[posNumber].Emit(Random.Range(1, 3));
            lureAudio.Play();
            lureAudioExtra.PlayOneShot(fishBiteSound);
            musicPlayer.StopMusic();
            musicPlayer.PlayFishingWild();

            rodAudio.Play();
        }
    }
    /// <summary>
    /// Each hit shrinks the bar to twice ceil(height / 3): 160 becomes 108, then 72. The bar stays
    /// hidden until Update re-shows it after the animation. On the third hit fishLevel picks the
    /// outcome, and every branch ends the round through ResetEnd.
    /// </summary>
    private void ShotHit()
    {
        rodAudioExtra.PlayOneShot(rodSuccessSound, 7);
        fishState += fishLevel;
        fishHealth ++;
        fishSpeed += 2;
        shotBar.sizeDelta = new Vector2(shotBar.rect.width, Mathf.Ceil(shotBar.rect.height / 3) * 2);
        shotBar.gameObject.SetActive(false);
        bigSplash[posNumber].Emit(Random.Range(1,4));
        splashThin[posNumber].Emit(Random.Range(1, 4));
        if(fishHealth >= 3)
        {
            if(AchievementManager.instance != null)
            {
                AchievementManager.instance.Fishy();
            }
            if(fishLevel == 1)
            {
                // A level 1 fish hangs from the lure and rides it back as lureFollow 3 pulls the
                // lure to the hand.
                fish01.SetParent(lureObj);
                fish01.localPosition = new Vector3(0, -0.06f, 0);
                fish01.localEulerAngles = new Vector3(0, 90, 0);
                splashThin[posNumber].Emit(Random.Range(1, 4));
                waterRings[posNumber].Stop();
                splash[posNumber].Stop();
                print("I caught it!");
                lureFollow = 3;
                fishIcon.gameObject.SetActive(false);
                playerAnim.SetTrigger("Catch");
                minigameActive = 3;
                lureAudio.Stop();
                rodAudio.Stop();
                lureAudioExtra.PlayOneShot(fishPullOutSound);
                lureAmount = 0;
                fishLevel = 0;
                ResetEnd();
                musicPlayer.StopMusic();
                musicPlayer.PlayFishingCalm();
            }
            else if(fishLevel == 2)
            {
                // Levels 2 and 3 spawn an enemy and set bigFish, so GrabFish ignores the
                // small-fish grab that follows.
                PullOutGlassMaid();
                bigFish = true;
                waterRings[posNumber].Stop();
                splash[posNumber].Stop();
                print("I caught it!");
                lureFollow = 3;
                fishIcon.gameObject.SetActive(false);
                playerAnim.SetTrigger("Catch2");
                minigameActive = 3;
                lureAudio.Stop();
                rodAudio.Stop();
                lureAudioExtra.PlayOneShot(fishPullOutSound);
                lureAmount = 0;
                fishLevel = 0;
                ResetEnd();
                musicPlayer.StopMusic();
                musicPlayer.PlayDeepCorridorMusic();
            }
            else if(fishLevel == 3)
            {
                PullOutGlassHag();
                bigFish = true;
                waterRings[posNumber].Stop();
                splash[posNumber].Stop();
                print("I caught it!");
                lureFollow = 3;
                fishIcon.gameObject.SetActive(false);
                playerAnim.SetTrigger("Catch2");
                minigameActive = 3;
                lureAudio.Stop();
                rodAudio.Stop();
                lureAudioExtra.PlayOneShot(fishPullOutSound);
                lureAmount = 0;
                fishLevel = 0;
                ResetEnd();
                musicPlayer.StopMusic();
                musicPlayer.PlayDeepCorridorMusic();
            }
            
        }
        else
        {
            // Below three hits the fish struggles and the round goes on.
            playerAnim.SetTrigger("Shoot");
            lureAudioExtra.PlayOneShot(fishMoveSound);
        }
    }
    /// <summary>
    /// Health is clamped at 0, so from a full 110 and ignoring the drain, misses leave 75, 40, 5
    /// and then 0, which fails on the fourth miss.
    /// </summary>
    private void ShotMiss()
    {
        rodAudioExtra.PlayOneShot(rodFailSound, 6);
        shotBar.gameObject.SetActive(false);
        health -= 35;
        if(health < 0)
        {
            health = 0;
        }
        fishingActionBusy = true;
        lureAudioExtra.PlayOneShot(fishMoveSound);
        if(health <= 0)
        {
            playerAnim.SetTrigger("Fail");
            waterRings[posNumber].Stop();
            splash[posNumber].Stop();
            print("I failed...");
            lureFollow = 3;
            fishIcon.gameObject.SetActive(false);
            minigameActive = 5;
            rodAudio.Stop();
            lureAudio.Stop();
            lureAmount = 0;
            fishLevel = 0;
            ResetEnd();
            musicPlayer.StopMusic();
        }
        else
        {
            playerAnim.SetTrigger("Punch");
        }
        bigSplash[posNumber].Emit(Random.Range(1,4));
    }

    /// <summary>
    /// Pads the saved count to four digits, for example 7 gives "0007", 42 gives "0042" and 1234
    /// gives "1234"; the stake shows as two digits such as "03".
    /// </summary>
    private void Counters()
    {
        if(ProgressManager.instance.data.currentToothWheels < 10)
        {
            toothwheelCounter.text = "000" + ProgressManager.instance.data.currentToothWheels.ToString();
        }
        else if(ProgressManager.instance.data.currentToothWheels < 100 && ProgressManager.instance.data.currentToothWheels > 9)
        {
            toothwheelCounter.text = "00" + ProgressManager.instance.data.currentToothWheels.ToString();
        }
        else if(ProgressManager.instance.data.currentToothWheels < 1000 && ProgressManager.instance.data.currentToothWheels > 99)
        {
            toothwheelCounter.text = "0" + ProgressManager.instance.data.currentToothWheels.ToString();
        }
        else if(ProgressManager.instance.data.currentToothWheels > 999)
        {
            toothwheelCounter.text = ProgressManager.instance.data.currentToothWheels.ToString();
        }
        lureCounter.text = "0" + lureAmount.ToString();
    }

    /// <summary>
    /// Each SetPos method moves the player to its spot at the current height, turns them to face
    /// the water and shows the matching display material; the number matches posNumber plus one.
    /// </summary>
    private void SetPos01()
    {
        player.position = new Vector3(-16.280f, player.position.y, -15.070f);
        player.eulerAngles = new Vector3(0, -126, 0);
        display.material = displayMats[0];
    }
    private void SetPos02()
    {
        player.position = new Vector3(-16.054f, player.position.y, -12.545f);
        player.eulerAngles = new Vector3(0, -88, 0);
        display.material = displayMats[1];
    }
    private void SetPos03()
    {
        player.position = new Vector3(-17.720f, player.position.y, -7.275f);
        player.eulerAngles = new Vector3(0, -180, 0);
        display.material = displayMats[2];
    }

    /// <summary>
    /// Runs in order: stop the music, place the player and stow the weapon, start the fishing
    /// animation, then show the canvas and fade in. The exit button is selected last so menu
    /// navigation starts there.
    /// </summary>
    private IEnumerator OpeningFishingGame()
    {
        musicPlayer.StopMusic();
        yield return new WaitForSeconds(0.1f);
        if(posNumber == 0)
        {
            SetPos01();

        }
        else if(posNumber == 1)
        {
            SetPos02();
        }
        else if(posNumber == 2)
        {
            SetPos03();
        }
        WeaponHolster();
        fishingRod.SetActive(true);
        yield return new WaitForSeconds(0.2f);
        playerAnim.SetTrigger("StartFishing");
        myCanvas.worldCamera = Camera.main;
        myCanvas.enabled = true;
        fadeEffect.SetBool("Fade", false);
        yield return new WaitForSeconds(0.5f);
        musicPlayer.PlayFishingCalm();
        EventSystem.current.SetSelectedGameObject(exitButton);
        audioSource = waterPoints[posNumber].GetComponent<AudioSource>();
    }
    /// <summary>
    /// Hides the swap behind a 0.5 second fade, returns the unused stake to savings, then fades
    /// back and unpauses. posNumber is reset first, so the next opening uses spot 0 unless it is
    /// set again.
    /// </summary>
    private IEnumerator ExitingFishingGame()
    {
        musicPlayer.StopMusic();
        posNumber = 0;
        fadeEffect.SetBool("Fade", true);
        yield return new WaitForSeconds(0.5f);
        WeaponUnholster();
        fishingRod.SetActive(false);
        myCanvas.enabled = false;
        playerAnim.SetTrigger("SwapWeapon");
        ProgressManager.instance.data.currentToothWheels += lureAmount;
        lureAmount = 0;
        yield return new WaitForSeconds(0.2f);
        fadeEffect.SetBool("Fade", false);
        yield return new WaitForSeconds(0.4f);
        musicPlayer.PlayDeepCorridorMusic();
        pauze.pauzeOff();
    }

    /// <summary>
    /// If no slot-1 weapon is found, the slot-2 weapon is hidden instead when there is one.
    /// </summary>
    private void WeaponHolster()
    {
        // WeaponControl is disabled while fishing, and the hidden slot is recorded in weapon for
        // WeaponUnholster.
        weapon01 = GameObject.FindWithTag("WeaponSlot1");
        weaponControl.leftWeaponHolstered = true;
        weaponControl.enabled = false;
        if(weapon01 == null)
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
    /// Reactivates only the slot that was hidden, then clears the saved references and re-enables
    /// WeaponControl.
    /// </summary>
    private void WeaponUnholster()
    {
        if(weapon == 1)
        {
            weapon01.SetActive(true);
        }
        if(weapon == 2)
        {
            weapon02.SetActive(true);
        }
        weapon01 = null;
        weapon02 = null;
        weapon = 0;
        weaponControl.leftWeaponHolstered = false;
        weaponControl.enabled = true;
    }

    /// <summary>
    /// Bobs the lure 0.01 above and below the water point at 0.02 units per second, so each half of
    /// the bob takes about one second; floatState flips at each limit.
    /// </summary>
    void LureFloat()
    {
        float speed = 0.02f;
        float tempPos = lureObj.position.y;
        float highLimit = waterPoints[posNumber].transform.position.y + 0.01f;
        float lowLimit = waterPoints[posNumber].transform.position.y - 0.01f;
       if(floatState == 0)
       {
            lureObj.position = new Vector3(lureObj.position.x, tempPos + speed * Time.deltaTime, lureObj.position.z);
            if(lureObj.position.y > highLimit)
            {
                floatState = 1;
            }
       }
       else
       {
            lureObj.position = new Vector3(lureObj.position.x, tempPos - speed * Time.deltaTime, lureObj.position.z);
            if(lureObj.position.y < lowLimit)
            {
                floatState = 0;
            }
       }
    }

    public void ToothWheelFollow01()
    {
        toothWheelFollow = 1;
    }
    /// <summary>
    /// Hangs the tooth wheel under the lure and plays the hanging sound on the extra rod source.
    /// </summary>
    public void ToothWheelFollow02()
    {
        toothWheelFollow = 2;
        rodAudioExtra.PlayOneShot(hangTW, 3);
    }

    /// <summary>
    /// Returns every spot's water point to its local origin, undoing the drift from
    /// MiniGamePlaying.
    /// </summary>
    private void ResetWaterPoints()
    {
        foreach (Transform t in waterPoints)
        {
            t.localPosition = new Vector3(0, 0, 0);
        }
    }

    /// <summary>
    /// Only for small fish: the fish moves to the left hand, the lure heads back to the rod end,
    /// and mode 4 waits for Action in Update.
    /// </summary>
    public void GrabFish()
    {
        if(!bigFish)
        {
            fish01.SetParent(alisaLeftHand);
            fish01.localPosition = new Vector3(0, 0, 0);
            lureFollow = 1;
            minigameActive = 4;
            rodAudioExtra.PlayOneShot(grabFishSound);
        }
    }
    /// <summary>
    /// MoveGameObjectToScene needs a root object, which is why the fish is unparented first;
    /// dropFish then eases it to its resting point.
    /// </summary>
    public void DropFish()
    {
        fish01.SetParent(null);
        SceneManager.MoveGameObjectToScene(fish01.gameObject, SceneManager.GetActiveScene());
        dropFish = true;
    }
    /// <summary>
    /// Parks the fish out of sight, bursts 6 to 14 sparks, spawns two tooth wheels and sends the
    /// lure back to the rod end.
    /// </summary>
    public void StompFish()
    {
        fish01.position = new Vector3(-200, -200, 0);
        glassSparks.Emit(Random.Range(6, 15));
        StartCoroutine(SpawnTWs());
        ResetWaterPoints();
        lureFollow = 1;
        dropFish = false;
        lureAudioExtra.PlayOneShot(fishBreakSound);
    }
    /// <summary>
    /// Spawns two tooth wheels 0.125 seconds apart, after a 0.7 second delay, at the sparks'
    /// position with the spawn point's rotation.
    /// </summary>
    private IEnumerator SpawnTWs()
    {
        yield return new WaitForSeconds(0.7f);
        Instantiate(toothwheelPrefab, glassSparks.transform.position, spawnPoint.rotation);
        yield return new WaitForSeconds(0.125f);
        Instantiate(toothwheelPrefab, glassSparks.transform.position, spawnPoint.rotation);
    }

    private IEnumerator SelectExit()
    {
        yield return new WaitForSeconds(0.5f);
        EventSystem.current.SetSelectedGameObject(exitButton);
    }

    /// <summary>
    /// Restores round defaults: full health, zero hits, a 16 by 160 shot bar centred at x 0, speed
    /// 10, water points at their origins and the tooth wheel object shown again.
    /// </summary>
    private void ResetEnd()
    {
        health = 110;
        fishHealth = 0;
        fishLevel = 0;
        fishState = 0;
        lureIcon.localPosition = new Vector3(0, 33, 0);
        shotBar.transform.localPosition = new Vector3(0, -1, 0);
        shotBar.sizeDelta = new Vector2(16, 160);
        fishSpeed = 10;
        ResetWaterPoints();
        toothWheelFollow = 0;
        toothWheelObj.gameObject.SetActive(true);
    }
    private void PullOutGlassMaid()
    {
        Instantiate(glassmaidPrefab, enemySpawnPoints[posNumber].position, enemySpawnPoints[posNumber].rotation);
        StartCoroutine(PullingOutOfTheGame());
    }
    /// <summary>
    /// The spawned hag gets a trigger collider and cantHit set while it jumps out, a random yaw and
    /// a fixed height, and is added to enemies. The splash uses the current spot's source with
    /// pitch varied between 0.9 and 1.1.
    /// </summary>
    private void PullOutGlassHag()
    {
        GameObject gHag = Instantiate(glasshagPrefab, enemySpawnPoints[posNumber].position, enemySpawnPoints[posNumber].rotation);
        StartCoroutine(PullingOutOfTheGame());
        gHag.GetComponent<CapsuleCollider>().isTrigger = true;
        gHag.GetComponent<GlassHag>().JumpOutOfTheWater();
        gHag.GetComponent<GlassHag>().cantHit = true;
        audioSource.pitch = Random.Range(0.9f, 1.1f);
        audioSource.PlayOneShot(creatureWaterSplash, 0.25f);
        gHag.transform.position = new Vector3(gHag.transform.position.x, -11.19f, gHag.transform.position.z);
        gHag.transform.eulerAngles = new Vector3(0, Random.Range(0, 360), 0);
        enemies.Add(gHag.GetComponent<GlassHag>());
    }
    /// <summary>
    /// Closes the fishing UI 0.35 seconds after a big catch and restores the weapon; bigFish is
    /// cleared and the game unpaused 0.6 seconds after that.
    /// </summary>
    private IEnumerator PullingOutOfTheGame()
    {
        yield return new WaitForSeconds(0.35f);
        minigameActive = 0;
        posNumber = 0;
        lureFollow = 0;
        WeaponUnholster();
        fishingRod.SetActive(false);
        myCanvas.enabled = false;
        ui02.SetActive(false);
        playerAnim.SetTrigger("SwapWeapon");
        lureAmount = 0;
        fishingActionBusy = false;
        yield return new WaitForSeconds(0.6f);
        bigFish = false;
        pauze.pauzeOff();
    }

    /// <summary>
    /// Gives the extra rod source priority: the main rod loop stops while it plays and resumes
    /// afterwards if its object is active.
    /// </summary>
    private void AudioInteruptions()
    {
        
        if(rodAudioExtra.isPlaying)
        {
            rodAudio.Stop();
        }
        else
        {
            if(!rodAudio.isPlaying && rodAudio.gameObject.activeSelf)
            {
                rodAudio.Play();
            }
        }
        
    }
    /// <summary>
    /// Plays the game fail sound at volume scale 3 on the extra rod source.
    /// </summary>
    public void GameFailSound()
    {
        rodAudioExtra.PlayOneShot(gameFailSound, 3);
    }
}
