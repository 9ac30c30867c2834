using System.Collections;
using UnityEngine;

/// <summary>
/// First use of Charlotte's doors in the spa room, on "Cutscene03_2Manager": Pol shows the closet,
/// cutscene03_2 is saved and the closet opens for the first time. cutsceneActive keeps the game
/// paused until Interaction's OpeningCharlotte clears it.
/// </summary>
public class Cutscene03_2 : MonoBehaviour
{
    PauzeGame pauze;
    Animator fadeEffect;
    Interaction interaction;

    public Animator polAnim;

    public Animator blackBars;
    Canvas cutsceneCanvas;
    GameObject mainCam;
    public GameObject[] cameras;

    public bool cutsceneActive;

    void Start()
    {
        pauze = GameObject.FindWithTag("PersistenceManager").GetComponent<PauzeGame>();
        fadeEffect = GameObject.FindWithTag("FadeEffect").GetComponent<Animator>();
        interaction = GameObject.FindWithTag("RayCastPoint").GetComponent<Interaction>();
        cutsceneCanvas = blackBars.GetComponentInParent<Canvas>();
    }

    void Update()
    {
        cutsceneCanvas.worldCamera = Camera.main;

        if (cutsceneActive && !pauze.pauzed)
        {
            pauze.pauzeOn();
        }
    }

    /// <summary>
    /// Interaction, on CharlotteDoors while cutscene03_2 is not saved yet; the caller has paused.
    /// </summary>
    public void StartCutscene()
    {
        cutsceneActive = true;
        StartCoroutine(PlayCutscene());
    }

    IEnumerator PlayCutscene()
    {
        blackBars.SetBool("Fade", true);
        fadeEffect.SetBool("Fade", true);

        yield return new WaitForSeconds(0.5f);

        mainCam = Camera.main.gameObject;
        mainCam.SetActive(false);
        cameras[0].SetActive(true);
        fadeEffect.SetBool("Fade", false);
        polAnim.SetTrigger("Cutscene03_2");

        yield return new WaitForSeconds(6f);

        fadeEffect.SetBool("Fade", true);

        yield return new WaitForSeconds(0.5f);

        cameras[0].SetActive(false);
        mainCam.SetActive(true);
        blackBars.SetBool("Fade", false);
        fadeEffect.SetBool("Fade", false);
        ProgressManager.instance.data.cutscene03_2 = true;

        yield return new WaitForSeconds(0.3f);

        interaction.OpenCharlotteFirstTime();
    }
}
