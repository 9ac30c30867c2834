using System.Collections;
using UnityEngine;
using UnityEngine.SceneManagement;

/// <summary>
/// Both scenes of the last boss, on the root "DollMasterCutsceneManager". StartCutscene plants the
/// bomb on FingerOfGod, the Doll Master shows himself and the fight starts; StartCutsceneEnding runs
/// after his death, arms the bomb, sets the ending and leaves for the end credits. The bomb, Pol
/// and the footsteps follow the player's animation events.
/// </summary>
public class DollMasterCutscenes : MonoBehaviour
{
    PauzeGame pauze;
    MusicPlayer musicPlayer;
    Animator fadeEffect;

    Transform player;
    Animator playerAnim;
    WeaponControl weaponControl;


    public DollMaster dollMaster;
    public Animator polAnim;

    public Transform bomb;
    public Transform bombWinding;
    public Transform playerHand;
    public Transform plugPoint;
    AudioSource bombAudio;

    public Animator blackBars;
    Canvas cutsceneCanvas;
    GameObject mainCam;
    public GameObject[] cameras;

    public GameObject collectors;

    // Read by the Crawler, Biker and Fly made on demand by the Doll Master: they switch off while
    // this is set.
    public bool cutsceneActive;
    public bool bombRot;
    // Picks the collectors' pace in CollectorEndingCutscene: 0 for endings 1 and 2, 1 for 3 and 4.
    public int cutsceneVersion;

    AudioSource audioSource;
    public AudioClip plantSound;
    public AudioClip tickingSound;
    public AudioClip polFallSound;
    public AudioClip stepSound;
    public AudioClip pickUpSound;
    public AudioClip plugSound;
    public AudioClip collectorGrabSound;

    void Start()
    {
        pauze = GameObject.FindWithTag("PersistenceManager").GetComponent<PauzeGame>();
        musicPlayer = GameObject.FindWithTag("MusicPlayer").GetComponent<MusicPlayer>();
        fadeEffect = GameObject.FindWithTag("FadeEffect").GetComponent<Animator>();

        player = GameObject.FindWithTag("Player").transform;
        playerAnim = player.GetComponentInChildren<Animator>();
        weaponControl = player.GetComponent<WeaponControl>();

        audioSource = GetComponent<AudioSource>();
        bombAudio = bomb.GetComponent<AudioSource>();
        cutsceneCanvas = blackBars.GetComponentInParent<Canvas>();
    }

    void Update()
    {
        cutsceneCanvas.worldCamera = Camera.main;

        if (cutsceneActive && !pauze.softPauzed)
        {
            pauze.SoftPauzeOn();
        }

        if (bombRot)
        {
            bombWinding.Rotate(0f, 0f, 360f * Time.deltaTime);
        }
    }

    /// <summary>
    /// UseKeys.UseBomb, standing on FingerOfGod. Nothing is paused by the caller.
    /// </summary>
    public void StartCutscene()
    {
        cutsceneActive = true;
        pauze.SoftPauzeOn();

        playerAnim.SetFloat("inputV", 0f);
        playerAnim.SetFloat("inputH", 0f);
        playerAnim.SetBool("sprinting", false);
        weaponControl.WeaponHolster();

        mainCam = Camera.main.gameObject;
        mainCam.SetActive(false);
        cameras[0].SetActive(true);
        blackBars.SetBool("Fade", true);
        musicPlayer.FadeOutMusic();

        playerAnim.SetTrigger("PlantBomb");
        StartCoroutine(Intro());
    }

    IEnumerator Intro()
    {
        yield return new WaitForSeconds(9f);

        foreach (GameObject cam in cameras)
        {
            cam.SetActive(false);
        }
        cameras[2].SetActive(true);
        dollMaster.gameObject.SetActive(true);
        dollMaster.GetComponent<Animator>().SetTrigger("Intro");
        musicPlayer.PlayDollmasterSee();

        yield return new WaitForSeconds(4f);

        cameras[2].SetActive(false);
        mainCam.SetActive(true);
        blackBars.SetBool("Fade", false);
        weaponControl.WeaponUnholster();

        yield return new WaitForSeconds(0.3f);

        cutsceneActive = false;
        pauze.SoftPauzeOff();
        dollMaster.awake = true;
        musicPlayer.PlayDollmasterMusic();
    }

    public void PlantBomb()
    {
        bomb.gameObject.SetActive(true);
        audioSource.PlayOneShot(plantSound);
    }

    public void BombRotOn()
    {
        bombRot = true;
    }

    public void BombTickingFade()
    {
        bombAudio.clip = tickingSound;
        bombAudio.loop = true;
        bombAudio.Play();
        StartCoroutine(TickingFade());
    }

    IEnumerator TickingFade()
    {
        fadeEffect.SetBool("Fade", true);
        yield return new WaitForSeconds(1f);
        cameras[0].SetActive(false);
        cameras[1].SetActive(true);
        fadeEffect.SetBool("Fade", false);
    }

    public void PolFalls()
    {
        polAnim.SetTrigger("Fall");
        audioSource.PlayOneShot(polFallSound);
    }

    /// <summary>
    /// DollMaster, 4 seconds of play after its death.
    /// </summary>
    public void StartCutsceneEnding()
    {
        cutsceneActive = true;
        pauze.SoftPauzeOn();

        ProgressManager.instance.data.boss05Defeated = true;
        ProgressManager.instance.data.endingType = EndingType();
        cutsceneVersion = ProgressManager.instance.data.endingType < 3 ? 0 : 1;

        playerAnim.SetFloat("inputV", 0f);
        playerAnim.SetFloat("inputH", 0f);
        playerAnim.SetBool("sprinting", false);
        weaponControl.WeaponHolster();

        Camera.main.gameObject.SetActive(false);
        cameras[3].SetActive(true);
        blackBars.SetBool("Fade", true);

        playerAnim.SetTrigger("DollMasterEnd");
        StartCoroutine(Ending());
    }

    IEnumerator Ending()
    {
        yield return new WaitForSeconds(9f);

        cameras[3].SetActive(false);
        cameras[4].SetActive(true);
        collectors.SetActive(true);

        yield return new WaitForSeconds(6f);

        musicPlayer.PlayEscapeMusic();

        yield return new WaitForSeconds(2f);

        fadeEffect.SetBool("Fade", true);

        yield return new WaitForSeconds(1.5f);

        GameObject.Find("SceneContent").GetComponent<SceneContent>().OnSceneUnload();
        SceneManager.LoadScene("EndingCredits");
    }

    /// <summary>
    /// The same split as ResultKeeper: A (1) under 2 mods, B (2) under 10, C-1 (3) from 10 on, and
    /// C-2 (4) when Elise was taken.
    /// </summary>
    int EndingType()
    {
        if (ProgressManager.instance.data.modsImplanted < 2)
        {
            return 1;
        }
        if (ProgressManager.instance.data.modsImplanted < 10)
        {
            return 2;
        }
        if (ProgressManager.instance.data.eliseQuest != 4)
        {
            return 3;
        }
        return 4;
    }

    public void StepOn()
    {
        audioSource.PlayOneShot(stepSound);
    }

    public void BombPickUp()
    {
        bombAudio.Stop();
        bomb.SetParent(playerHand);
        bomb.localPosition = Vector3.zero;
        audioSource.PlayOneShot(pickUpSound);
    }

    public void BombPlug()
    {
        bomb.SetParent(plugPoint);
        bomb.localPosition = Vector3.zero;
        audioSource.PlayOneShot(plugSound);
        bombAudio.Play();
    }
}
