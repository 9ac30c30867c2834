using System.Collections;
using UnityEngine;
using UnityEngine.SceneManagement;

/// <summary>
/// The crawl hole of the machine, on the root "MachineEnterance", whose own collider is what the
/// player's ray hits once the hatch is open. OpenHatch opens the hatch and saves machineHatchIsOpen;
/// StartCutscene sends the player crawling in until the machine pulls her (MachinePull) through to
/// the SandwichRoom, where SandwichRoomCutscene takes over from the end of the crawl.
/// </summary>
public class MachineCrawl : MonoBehaviour
{
    PauzeGame pauze;

    Transform player;
    Animator playerAnim;
    CapsuleCollider playerCollision;

    Collider myCollision;
    public Animator hatchAnim;
    public Collider hatchCollider;
    public Animator machineAnim;
    public Transform crawlPoint;

    // The root "Cutscene" canvas holding the black bars. It goes along into the SandwichRoom,
    // whose cutscene finds it there and takes it over.
    public GameObject cutsceneCanvas;
    Animator blackBars;
    public GameObject crawlCamera;

    bool cutsceneIsPlaying;

    AudioSource audioSource;
    public AudioClip hatchSound;
    public AudioClip pullSound;

    void Start()
    {
        pauze = GameObject.FindWithTag("PersistenceManager").GetComponent<PauzeGame>();

        player = GameObject.FindWithTag("Player").transform;
        playerAnim = player.GetComponentInChildren<Animator>();
        playerCollision = player.GetComponent<CapsuleCollider>();

        myCollision = GetComponent<Collider>();
        audioSource = GetComponent<AudioSource>();
        blackBars = cutsceneCanvas.GetComponentInChildren<Animator>();

        if (ProgressManager.instance.data.machineHatchIsOpen)
        {
            hatchAnim.SetBool("Open", true);
            hatchCollider.enabled = false;
            myCollision.enabled = true;
        }
        else
        {
            myCollision.enabled = false;
        }
    }

    void Update()
    {
        if (cutsceneIsPlaying && !pauze.pauzed)
        {
            pauze.pauzeOn();
        }
    }

    /// <summary>
    /// UseKeys.UseTHandle on MachineHatch; the caller has paused and used up the T-handle.
    /// </summary>
    public void OpenHatch()
    {
        StartCoroutine(OpeningHatch());
    }

    IEnumerator OpeningHatch()
    {
        playerAnim.SetBool("isInteracting", true);

        yield return new WaitForSeconds(0.4f);

        hatchAnim.SetBool("Open", true);
        audioSource.PlayOneShot(hatchSound);
        hatchCollider.enabled = false;
        myCollision.enabled = true;
        ProgressManager.instance.data.machineHatchIsOpen = true;

        yield return new WaitForSeconds(1f);

        playerAnim.SetBool("isInteracting", false);
        pauze.pauzeOff();
    }

    /// <summary>
    /// Interaction, on MachineEnterance.
    /// </summary>
    public void StartCutscene()
    {
        cutsceneIsPlaying = true;
        pauze.pauzeOn();
        myCollision.enabled = false;

        player.position = crawlPoint.position;
        player.rotation = crawlPoint.rotation;
        playerCollision.isTrigger = true;

        Camera.main.gameObject.SetActive(false);
        crawlCamera.SetActive(true);
        cutsceneCanvas.GetComponent<Canvas>().worldCamera = crawlCamera.GetComponent<Camera>();
        blackBars.SetBool("Fade", true);

        playerAnim.SetTrigger("MachineCrawl");
        StartCoroutine(Crawl());
    }

    public void MachinePull()
    {
        machineAnim.SetTrigger("Pull");
        audioSource.PlayOneShot(pullSound);
    }

    IEnumerator Crawl()
    {
        yield return new WaitForSeconds(7f);

        cutsceneCanvas.transform.SetParent(null);
        DontDestroyOnLoad(cutsceneCanvas);
        GameObject.Find("SceneContent").GetComponent<SceneContent>().OnSceneUnload();
        SceneManager.LoadScene("SandwichRoom");
    }
}
