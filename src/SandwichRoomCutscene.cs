/*
 * Runs a fall into a trap room as a state machine on cutsceneState, from 0 to 4, driven by the
 * player's animator. Start pauses the game and hides the equipped weapon. The end of the crawl
 * clip drops the player, and Update moves them down until they land. A point in the landing clip
 * starts the squeezing walls, music and subtitles. A point in the get-up clip returns the weapon
 * and, after short waits, restores play and collision. Each step checks the state it expects and
 * then advances it, so each runs once.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;

public class SandwichRoomCutscene : MonoBehaviour
{
    Canvas cutsceneCanvas;
    public Camera myCamera;
    ProgressManager progressManager;
    Settings settings;
    PauzeGame pauze;

    Transform player;
    Animator playerAnim;
    CapsuleCollider playerCollision;

    int weapon;
    GameObject weapon01;
    GameObject weapon02;
    WeaponControl weaponControl;

    public SqueezeWall wall01;
    public SqueezeWall wall02;

    /// <summary>
    /// 0 waits for the crawl to end, 1 is falling, 2 is landing, 3 means the walls are running, and
    /// 4 is done.
    /// </summary>
    public int cutsceneState;

    public GameObject fallingPlate;
    public GameObject fallingPole;

    Animator blackBars;

    public GameObject plateObj;
    public GameObject poleObj;

    ActivateTextAtLine activateText;
    TextBoxManager theTextBox;

    MusicPlayer musicPlayer;

    AudioSource alisaAudio;
    public AudioClip fallImpactVoice;
    bool voice;

    public AudioSource ambientAudio;
    public AudioClip wallsSound;
    public AudioClip alisa_OhNo;

    private void Awake()
    {
        // The cutscene canvas is rendered by this object's camera.
        cutsceneCanvas = GameObject.Find("/Cutscene").GetComponent<Canvas>();
        cutsceneCanvas.worldCamera = myCamera;
        

        settings = GameObject.Find("ScenePersistenceManager").GetComponent<Settings>();

        pauze = GameObject.FindWithTag("PersistenceManager").GetComponent<PauzeGame>();
        
        player = GameObject.FindWithTag("Player").transform;
        playerAnim = player.GetComponentInChildren<Animator>();
        weaponControl = player.GetComponent<WeaponControl>();
        playerCollision = player.GetComponent<CapsuleCollider>();

        blackBars = GameObject.FindWithTag("BlackBars").GetComponent<Animator>();

        activateText = GetComponent<ActivateTextAtLine>();
        theTextBox = GameObject.Find("AlisaController/TextManager").GetComponent<TextBoxManager>();

        musicPlayer = GameObject.FindWithTag("MusicPlayer").GetComponent<MusicPlayer>();

        alisaAudio = player.GetComponent<AudioSource>();
    }

    private void Start()
    {
        // References are gathered in Awake, and the pause begins in Start.
        pauze.pauzeOn();
        WeaponHolster();
    }

    private void Update()
    {
        AnimChecks();

        if(cutsceneState == 1)
        {
            AlisaFalls();
        }
    }

    void WeaponHolster()
    {
        // Also marks the left weapon holstered and disables weapon control until WeaponUnholster
        // runs.
        weapon01 = GameObject.FindWithTag("WeaponSlot1");
        weaponControl.leftWeaponHolstered = true;
        weaponControl.enabled = false;

        // Only one weapon slot is holstered: slot 1 if present, else slot 2 if present.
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
        // Shows only the object that WeaponHolster hid, then clears the record and gives weapon
        // control back.
        if (weapon == 1)
        { 
            weapon01.SetActive(true);
        }

        if (weapon == 2)
        {
            weapon02.SetActive(true);
        }

        weapon01 = null;
        weapon02 = null;
        weapon = 0;

        weaponControl.leftWeaponHolstered = false;
        weaponControl.enabled = true;
    }

    void AnimChecks()
    {
        AnimatorStateInfo stateInfo = playerAnim.GetCurrentAnimatorStateInfo(0);
        if (stateInfo.IsName("Crawl_Cutscene_End") && !playerAnim.IsInTransition(0))
        {
            // Once the crawl clip has fully played, the animator moves on, the falling pole
            // appears and the player is placed above the landing spot, starting the fall.
            if (playerAnim.GetCurrentAnimatorStateInfo(0).normalizedTime >= 1 && cutsceneState == 0)
            {
                playerAnim.SetTrigger("CutsceneNext");
                fallingPole.SetActive(true);
                player.position = new Vector3(-11.248f, -7.927f, -5.39f);

                cutsceneState = 1;
            }
        }

        if (stateInfo.IsName("Fall_Landing") && !playerAnim.IsInTransition(0))
        {
            // At 68.2% of the landing clip, the walls start closing. Only the pause flag is
            // cleared here; the pauzeOff call waits for WaitToPlay.
            if (playerAnim.GetCurrentAnimatorStateInfo(0).normalizedTime >= 0.682f && cutsceneState == 2)
            {
                wall01.activated = true;
                wall02.activated = true;

                pauze.pauzed = false;

                cutsceneState = 3;

                StartCoroutine(StartSubtitles());
                musicPlayer.PlayTrapRoomMusic();
                ambientAudio.Stop();
                ambientAudio.clip = wallsSound;
                // A blend of 0.5 makes the wall sound half 2D and half positional.
                ambientAudio.spatialBlend = 0.5f;
                ambientAudio.Play();

            }
        }

        if (stateInfo.IsTag("GetUp"))
        {
            // At 80% of any clip tagged GetUp, the weapon returns and play resumes shortly after.
            if (playerAnim.GetCurrentAnimatorStateInfo(0).normalizedTime >= 0.8f && cutsceneState == 3)
            {
                WeaponUnholster();
                
                StartCoroutine(WaitToPlay());

                cutsceneState = 4;
            }
        }
    }

    void AlisaFalls()
    {
        // Drops at 6 units/s: from y -7.927 to below -10.44 takes about 0.42 seconds. The player
        // is then snapped to -10.428, and the landing animation starts.
        player.position = new Vector3(player.position.x, player.position.y - 6 * Time.deltaTime, player.position.z);

        if(player.position.y < -10.44f)
        {
            cutsceneState = 2;
            player.position = new Vector3(-11.248f, -10.428f, -5.39f);
            playerAnim.SetTrigger("CutsceneNext");
        }
    }

    IEnumerator WaitToPlay()
    {
        // The unpause, the bar fade-out and solid collision come 0.2 seconds after the get-up
        // point.
        yield return new WaitForSeconds(0.2f);

        pauze.pauzeOff();
        blackBars.SetBool("Fade", false);
        playerCollision.isTrigger = false;

        yield return new WaitForSeconds(0.4f);

        // 0.4 seconds later, the black bars' parent moves under this object, and the falling props
        // are swapped for their resting copies.
        blackBars.transform.parent.SetParent(transform);
        //Set objects to newly fallen depart

        fallingPole.SetActive(false);
        fallingPlate.SetActive(false);

        poleObj.SetActive(true);
        plateObj.SetActive(true);
    }

    IEnumerator StartSubtitles()
    {
        // The first text and voice line come 0.7 seconds after the landing point. The lines
        // advance 2.6 and 2.8 seconds after that, and 0.1 seconds later the text box is pointed at
        // the object tagged Text.
        yield return new WaitForSeconds(0.7f);

        activateText.ActivateText();
        alisaAudio.PlayOneShot(alisa_OhNo, 2.5f);

        yield return new WaitForSeconds(2.6f);
        theTextBox.currentLine++;
        yield return new WaitForSeconds(0.2f);
        theTextBox.currentLine++;
        yield return new WaitForSeconds(0.1f);
        theTextBox.theText = GameObject.FindWithTag("Text").GetComponent<Text>();
    }

    public void GroundFall()
    {
        // Plays the impact voice on the player's audio source at a volume scale of 2.5.
        alisaAudio.PlayOneShot(fallImpactVoice, 2.5f);
    }
}
