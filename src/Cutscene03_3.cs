using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.SceneManagement;
using UnityEngine.UI;

public class Cutscene03_3 : MonoBehaviour
{
    MusicPlayer musicPlayer;

    PauzeGame pauze;

    GameObject player, interaction;
    Animator playerAnim;
    CapsuleCollider playerCollision;
    BoxCollider[] myCollision;

    EquipmentMenu equipment;

    private ActivateTextAtLine textComponent;
    private TextBoxManager theTextBox;

    AlisaMovement movement;

    Settings settings;

    Animator polAnim;
    public Animator pierAnim;

    public Transform polPuppet;
    private bool polMoves;
    private Vector3 firstPolLoc;
    public Transform polMoveTarget;

    public GameObject edHammer;

    private Canvas blackBarsCanvas;
    public Animator blackBars;

    public bool cutsceneIsPlaying;
    private GameObject mainCam;
    public GameObject[] cameras;

    Animator fadeControl;

    private bool skipped;
    private bool readyToSkip;
    public Vector3[] posRot;

    private AudioSource audioSource;
    public AudioClip hammerHitSound;
    public AudioClip polVoice01;
    public AudioClip polScream;
    public AudioClip alisaVoice01;
    public AudioClip alisaVoice02;
    public AudioClip alisaVoice03;
    public AudioClip pierVoice01;
    public AudioClip pierVoice02;
    public AudioClip pierVoice03;
    public AudioClip pierVoice04;

    private AudioSource alisaAudio;

    int weapon;
    GameObject weapon01, weapon02;
    WeaponControl weaponControl;

    public GameObject enemy;
    StrainMan enemyCode;
    bool turnedOn;
    float colliderTimer;

    float turnOnTimer;
    bool canTurnOn;


    // Start is called before the first frame update
    void Start()
    {
        musicPlayer = GameObject.FindWithTag("MusicPlayer").GetComponent<MusicPlayer>();

        pauze = ProgressManager.instance.GetComponent<PauzeGame>();

        player = GameObject.FindWithTag("Player");
        playerAnim = player.GetComponentInChildren<Animator>();
        playerCollision = player.GetComponent<CapsuleCollider>();
        myCollision = gameObject.GetComponents<BoxCollider>();

        interaction = GameObject.FindWithTag("RayCastPoint");
        equipment = GameObject.FindWithTag("PlayerUI").GetComponent<EquipmentMenu>();

        textComponent = GetComponent<ActivateTextAtLine>();
        theTextBox = GameObject.Find("AlisaController/TextManager").GetComponent<TextBoxManager>();

        weaponControl = player.GetComponent<WeaponControl>();
        movement = player.GetComponent<AlisaMovement>();
        audioSource = GetComponent<AudioSource>();
        settings = ProgressManager.instance.GetComponent<Settings>();
        fadeControl = GameObject.FindWithTag("FadeEffect").GetComponent<Animator>();
        blackBarsCanvas = blackBars.GetComponentInParent<Canvas>();

        firstPolLoc = polPuppet.position;
        polAnim = polPuppet.GetComponent<Animator>();

        alisaAudio = player.GetComponent<AudioSource>();


        if (ProgressManager.instance.data.cutscene03 == true)
        {
            gameObject.SetActive(false);
        }


        if (enemy != null)
        {
            enemyCode = enemy.GetComponent<StrainMan>();
        }

        if (ProgressManager.instance.data.cutscene03_3 == false && ProgressManager.instance.data.boss01Defeated == true && ProgressManager.instance.data.cutscene03 == false)
        {
            if (SceneManager.GetActiveScene().name != "WarmRoom")
            {
                myCollision[0].enabled = true;
                if (myCollision.Length > 1)
                {
                    myCollision[1].enabled = true;
                }
                turnedOn = true;
                print("Not WarmRoom");
            }
            else
            {
                if (enemy != null)
                {
                    print("enemy != null");
                    if (enemyCode.enemyIsDead || enemyCode.deadAndGone)
                    {
                        myCollision[0].enabled = true;
                        if (myCollision.Length > 1)
                        {
                            myCollision[1].enabled = true;
                        }
                        turnedOn = true;
                        print("Enemy is dead");
                    }
                    else
                    {
                        myCollision[0].enabled = false;
                        if (myCollision.Length > 1)
                        {
                            myCollision[1].enabled = false;
                        }

                        print("collider off");
                    }
                }
            }


            
        }
        else
        {
            if (ProgressManager.instance.data.cutscene03_3 == true && ProgressManager.instance.data.boss01Defeated == true && ProgressManager.instance.data.cutscene03 == false)
            {
                edHammer.SetActive(false);
                myCollision[0].enabled = false;
                if (myCollision.Length > 1)
                {
                    myCollision[1].enabled = false;
                }
                polAnim.SetBool("CutsceneIsDone", true);
                pierAnim.SetTrigger("ComeUp");
            }
            else
            {
                myCollision[0].enabled = false;
                if (myCollision.Length > 1)
                {
                    myCollision[1].enabled = false;
                }
                edHammer.SetActive(false);
            }
            
        }
            


    }

    // Update is called once per frame
    void Update()
    {
        blackBarsCanvas.worldCamera = Camera.main;

        if (cutsceneIsPlaying == true && pauze.pauzed == false)
        {
            pauze.pauzeOn();
        }

        if (Input.GetKeyDown(settings.keys["Select"]) && skipped == false && readyToSkip == true)
        {
            SkipCutscene();
            skipped = true;
        }

            if (polMoves == true)
        {
            float distanceToMovePoint = Vector3.Distance(polPuppet.position, polMoveTarget.position);
            polPuppet.position = Vector3.Lerp(polPuppet.position, polMoveTarget.position, 0.6f * Time.deltaTime);

            if (distanceToMovePoint < 0.001f)
            {
                polMoves = false;
            }
        }


        if (SceneManager.GetActiveScene().name == "WarmRoom")
        {
            if (turnedOn == false)
            {
                if (enemy != null)
                {
                    if (ProgressManager.instance.data.cutscene03_3 == false && ProgressManager.instance.data.boss01Defeated == true && ProgressManager.instance.data.cutscene03 == false)
                    {
                        if (enemyCode.enemyIsDead || enemyCode.deadAndGone)
                        {
                            colliderTimer += Time.deltaTime;
                            if(colliderTimer > 3)
                            {
                                myCollision[0].enabled = true;
                                if (myCollision.Length > 1)
                                {
                                    myCollision[1].enabled = true;
                                }
                                print("I can turn on");
                                turnedOn = true;
                            }
                        }
                    }
                }
            }
        }
    }


    private void OnTriggerEnter(Collider col)
    {
        if (cutsceneIsPlaying == false && movement.quickTurning == false && weaponControl.isReloading == false)
        {
            if (playerAnim.GetCurrentAnimatorStateInfo(0).IsTag("Swap") == false)
            {
                if (playerAnim.GetCurrentAnimatorStateInfo(0).IsTag("SwapHold") == false)
                {
                    if (playerAnim.GetCurrentAnimatorStateInfo(0).IsName("Dodging") == false)
                    {
                        if (playerAnim.GetCurrentAnimatorStateInfo(0).IsName("DodgeLand") == false)
                        {
                            if (playerAnim.GetCurrentAnimatorStateInfo(0).IsTag("Ramming") == true || playerAnim.GetCurrentAnimatorStateInfo(0).IsTag("RamAttack") == true)
                            {
                                playerAnim.SetTrigger("StopAttack");
                            }

                            if (col.gameObject.tag == "Player")
                            {
                                weaponControl.disabled = true;
                                playerCollision.enabled = false;

                                myCollision[0].enabled = false;
                                if (myCollision.Length > 1)
                                {
                                    myCollision[1].enabled = false;
                                }


                                cutsceneIsPlaying = true;
                                mainCam = Camera.main.gameObject;
                                StartCoroutine(PlayCutscene());
                                StartCoroutine(StartSubtitles());

                                if (settings.voice == 0)
                                {
                                    StartCoroutine(Voices());
                                }

                                playerAnim.SetFloat("inputV", 0);
                                playerAnim.SetFloat("inputH", 0);
                                playerAnim.SetBool("sprinting", false);

                                pauze.pauzeOn();
                            }
                        }
                    }
                }
            }
        }
    }

    void SkipCutscene()
    {
        StopAllCoroutines();
        StopAllCoroutines();
        StopAllCoroutines();

        StartCoroutine(SkippingCutscene());
    }

    void WeaponHolster()
    {
        weapon01 = GameObject.FindWithTag("WeaponSlot1");
        weaponControl.leftWeaponHolstered = true;

        weaponControl.disabled = true;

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
    }

    IEnumerator SkippingCutscene()
    {
        ProgressManager.instance.data.cutscene03_3 = true;
        fadeControl.SetBool("Fade", true);

        GameObject.FindWithTag("PlayerUI").GetComponent<EquipmentMenu>().shopMenu.shopchanged = true;

        yield return new WaitForSeconds(0.5f);

        cutsceneIsPlaying = false;
        audioSource.Stop();

        theTextBox.theText = GameObject.FindWithTag("Text").GetComponent<Text>();

        theTextBox.DisableTextBox();

        playerAnim.SetTrigger("Skip");
        polAnim.SetTrigger("Skip");
        polAnim.SetBool("Hide", true);
        pierAnim.SetTrigger("Skip");
        edHammer.SetActive(false);
        GameObject.FindWithTag("Subtitles").GetComponent<Text>().text = " ";

        blackBars.SetBool("Fade", false);

        polMoves = false;
        polPuppet.position = firstPolLoc;

        musicPlayer.StopMusic();

        yield return new WaitForSeconds(0.3f);

        foreach(GameObject cameraF in cameras)
        {
            cameraF.SetActive(false);
        }

        WeaponUnholster();

        yield return new WaitForSeconds(0.6f);

        fadeControl.SetBool("Fade", false);

        if (SceneManager.GetActiveScene().name == "WarmRoom")
        {
            player.transform.position = new Vector3(47.08F, -3.4045F, 8.286F);
            player.transform.eulerAngles = new Vector3(0, -179.4F, 0);
        }

        playerCollision.enabled = true;

        yield return new WaitForSeconds(0.4f);

        pauze.pauzeOff();

        musicPlayer.StopMusic();

        yield return new WaitForSeconds(0.5f);

        if (SceneManager.GetActiveScene().name == "StudyRoom01")
        {
            musicPlayer.PlaySafeRoomSong();
        }
        else
        {
            if (SceneManager.GetActiveScene().name == "WarmRoom")
            {
                musicPlayer.PlayRedSafeRoom();
            }
            else
            {
                musicPlayer.PlayDeepSafeRoomMusic();
            }
        }

        yield return new WaitForSeconds(0.4f);
        cutsceneIsPlaying = false;
    }

    IEnumerator PlayCutscene()
    {
        blackBars.SetBool("Fade", true);

        yield return new WaitForSeconds(0.6f);

        mainCam.SetActive(false);
        cameras[0].SetActive(true);

        yield return new WaitForSeconds(0.55f);

        WeaponHolster();

        polAnim.SetTrigger("Cutscene03_3");
        playerAnim.SetTrigger("Cutscene03_3");
        player.transform.position = posRot[0];
        player.transform.eulerAngles = posRot[1];

        musicPlayer.QuickFadeOutMusic();

        playerAnim.ResetTrigger("StopAttack");

        yield return new WaitForSeconds(0.4f);

        readyToSkip = true;

        yield return new WaitForSeconds(3f);

        polMoves = true;

        yield return new WaitForSeconds(1f);

        pierAnim.SetTrigger("Cutscene03_3");

        yield return new WaitForSeconds(1.7f);

        cameras[0].SetActive(false);
        cameras[2].SetActive(true);

        playerAnim.SetTrigger("CutsceneNext");

        yield return new WaitForSeconds(2.2f);

        cameras[2].SetActive(false);
        cameras[0].SetActive(true);

        polAnim.SetTrigger("CutsceneNext");
        polAnim.SetBool("Hide", true);

        yield return new WaitForSeconds(1.1f);

        pierAnim.SetTrigger("CutsceneNext");

        yield return new WaitForSeconds(9f);

        playerAnim.SetTrigger("CutsceneNext");

        yield return new WaitForSeconds(0.1f);

        cameras[0].SetActive(false);
        cameras[1].SetActive(true);

        yield return new WaitForSeconds(0.2f);

        edHammer.SetActive(false);

        yield return new WaitForSeconds(4.6f);

        cameras[1].SetActive(false);
        cameras[0].SetActive(true);

        pierAnim.SetTrigger("CutsceneNext");

        yield return new WaitForSeconds(4.5f);

        playerAnim.SetTrigger("CutsceneNext");
        cameras[0].SetActive(false);
        cameras[1].SetActive(true);

        yield return new WaitForSeconds(2.65f);


        cameras[1].SetActive(false);
        cameras[0].SetActive(true);
        pierAnim.SetTrigger("CutsceneNext");
        readyToSkip = false;
        polMoves = false;

        yield return new WaitForSeconds(3f);


        WeaponUnholster();

        polPuppet.position = firstPolLoc;

        if (SceneManager.GetActiveScene().name == "WarmRoom")
        {
            player.transform.position = new Vector3(47.08F, -3.4045F, 8.286F);
            player.transform.eulerAngles = new Vector3(0, -179.4F, 0);
        }

        playerCollision.enabled = true;

        yield return new WaitForSeconds(0.1f);

        blackBars.SetBool("Fade", false);

        yield return new WaitForSeconds(0.2f);

        cutsceneIsPlaying = false;

        pauze.pauzeOff();


        ProgressManager.instance.data.cutscene03_3 = true;

        GameObject.FindWithTag("PlayerUI").GetComponent<EquipmentMenu>().shopMenu.shopchanged = true;


        yield return new WaitForSeconds(0.9f);

        if (SceneManager.GetActiveScene().name == "StudyRoom01")
        {
            musicPlayer.PlaySafeRoomSong();
        }
        else
        {
            if (SceneManager.GetActiveScene().name == "WarmRoom")
            {
                musicPlayer.PlayRedSafeRoom();
            }
            else
            {
                musicPlayer.PlayDeepSafeRoomMusic();
            }
        }

        cutsceneIsPlaying = false;
    }

    IEnumerator StartSubtitles()
    {
        theTextBox.theText = GameObject.FindWithTag("Subtitles").GetComponent<Text>();

        yield return new WaitForSeconds(1.75f);

        textComponent.ActivateText();

        yield return new WaitForSeconds(4.3f);

        textComponent.theTextBox.currentLine += 1;

        yield return new WaitForSeconds(1.85f);
        textComponent.theTextBox.currentLine += 1;

        yield return new WaitForSeconds(2.5f);
        textComponent.theTextBox.currentLine += 1;

        yield return new WaitForSeconds(0.7f);
        textComponent.theTextBox.currentLine += 1;

        yield return new WaitForSeconds(0.7f);
        textComponent.theTextBox.currentLine += 1;

        yield return new WaitForSeconds(0.6f);
        musicPlayer.PlayPierTheme();
        textComponent.theTextBox.currentLine += 1;

        yield return new WaitForSeconds(1.7f);
        textComponent.theTextBox.currentLine += 1;

        yield return new WaitForSeconds(4f);
        textComponent.theTextBox.currentLine += 1;

        yield return new WaitForSeconds(2f);
        textComponent.theTextBox.currentLine += 1;

        yield return new WaitForSeconds(4.4f);
        textComponent.theTextBox.currentLine += 1;

        yield return new WaitForSeconds(4.5f);
        textComponent.theTextBox.currentLine += 1;

        yield return new WaitForSeconds(2.9f);
        musicPlayer.FadeOutMusic();
        textComponent.theTextBox.currentLine += 1;


        yield return new WaitForSeconds(0.1f);

        theTextBox.theText = GameObject.FindWithTag("Text").GetComponent<Text>();

        yield return new WaitForSeconds(0.2f);
    }

    IEnumerator Voices()
    {
        yield return new WaitForSeconds(1.75f);
        audioSource.PlayOneShot(polVoice01, 1f);
        yield return new WaitForSeconds(4.3f);
        yield return new WaitForSeconds(2f);
        alisaAudio.PlayOneShot(alisaVoice01, 1.4f);
        yield return new WaitForSeconds(2.35f);
        yield return new WaitForSeconds(0.7f);
        audioSource.PlayOneShot(polScream, 1f);
        yield return new WaitForSeconds(0.7f);
        yield return new WaitForSeconds(0.6f);
        audioSource.PlayOneShot(pierVoice01, 1f);
        yield return new WaitForSeconds(1.7f);
        audioSource.PlayOneShot(pierVoice02, 1f);
        yield return new WaitForSeconds(3.85f);
        audioSource.PlayOneShot(pierVoice03, 1f);
        yield return new WaitForSeconds(2.3500001f);
        alisaAudio.PlayOneShot(alisaVoice02, 1.25f);
        yield return new WaitForSeconds(4.5f);
        audioSource.PlayOneShot(pierVoice04, 1f);
        yield return new WaitForSeconds(4.5f);
        alisaAudio.PlayOneShot(alisaVoice03, 1.25f);
    }

    public void HammerHitSound()
    {
        audioSource.Stop();
        audioSource.PlayOneShot(hammerHitSound);
    }
}
