using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;

public class Puzzle02Interaction : MonoBehaviour
{
    public bool interacting;
    public GameObject setup;
    TextBoxManager textBox;
    public GameObject mainCamera;
    public GameObject puzzleCamera;
    PauzeGame pauze;
    public LetterBlockPuzzle blockPuzzle;
    public ActivateTextAtLine theText;
    public MapMenu mapScreen;

    public bool normalInteractionActive;
    public bool puzzleActivated;
    Animator fadeAnim;

    public Image backgroundImage;
    public Sprite newBackground;

    AudioSource audioSource;
    public AudioClip chainSound;

    public Camera camera01;

    // Start is called before the first frame update
    void Start()
    {
        textBox = GameObject.FindWithTag("Player").GetComponentInChildren<TextBoxManager>();
        pauze = GameObject.FindWithTag("PersistenceManager").GetComponent<PauzeGame>();
        fadeAnim = GameObject.FindWithTag("FadeEffect").GetComponent<Animator>();
        mapScreen = GameObject.FindGameObjectWithTag("PlayerUI").GetComponentInChildren<MapMenu>();
        audioSource = gameObject.GetComponent<AudioSource>();
    }

    // Update is called once per frame
    void Update()
    {
        if (normalInteractionActive)
        {
            NormalInteraction();
        }

        // puzzleActivated, together with StartPuzzle moving the counter to 14, keeps the start
        // from running twice.
        if(!normalInteractionActive && textBox.currentLine == 42 && !puzzleActivated)
        {
            StartPuzzle();
        }

        if(textBox.currentLine == 44 && puzzleActivated)
        {
            StartFinishFade();
        }

        // The sprite comparison makes this apply once after the flag is saved, including in a
        // later session.
        if(ProgressManager.instance.data.puzzle02Done && backgroundImage.sprite != newBackground)
        {
            backgroundImage.sprite = newBackground;
            camera01.fieldOfView = 61.9f;
        }
    }

    public void NormalInteraction()
    {
        if (textBox.currentLine == 35)
        {
            NormalInteraction01();
        }
        if(textBox.currentLine == 40)
        {
            NormalInteractionEnd();
        }

    }

    void NormalInteraction01()
    {
        puzzleCamera.SetActive(true);
        mainCamera.SetActive(false);
    }

    /// <summary>
    /// Disabling the component stops Update, so no further line checks run until something enables
    /// it again.
    /// </summary>
    void NormalInteractionEnd()
    {
        mainCamera.SetActive(true);
        puzzleCamera.SetActive(false);
        enabled = false;
        pauze.pauzeOff();
        normalInteractionActive = false;
    }

    void StartPuzzle()
    {
        setup.SetActive(true);
        mainCamera.SetActive(false);
        puzzleCamera.SetActive(true);
        puzzleActivated = true;
        pauze.pauzeOn();
        blockPuzzle.StartTimer();
        textBox.currentLine = 14;
    }

    public void ExitPuzzle()
    {
        textBox.currentLine = 33;
        setup.SetActive(false);
        mainCamera.SetActive(true);
        puzzleCamera.SetActive(false);
        puzzleActivated = false;
        theText.startLine = 45;
        theText.endLine = 45;
        theText.ActivateText();
    }

    public void FinishedThePuzzle()
    {
        theText.startLine = 43;
        theText.endLine = 43;
        theText.ActivateText();
    }

    void StartFinishFade()
    {
        textBox.currentLine = 33;
        textBox.DisableTextBox();
        pauze.pauzeOn();
        fadeAnim.SetBool("Fade", true);
        audioSource.PlayOneShot(chainSound, 1.0f);

        StartCoroutine(EndingThePuzzleFade());
    }

    /// <summary>
    /// Timeline: after 3 s it saves puzzle02Done, zeroes letterBlockCount, hides itemList[3] and
    /// turns off the puzzle camera. After 0.02 s it hides the setup and shows the main camera.
    /// After 1 s more it clears Fade, and after another 1.5 s it unpauses, about 5.5 s in total.
    /// </summary>
    IEnumerator EndingThePuzzleFade()
    {
        yield return new WaitForSeconds(3.0f);
        ProgressManager.instance.data.puzzle02Done = true;
        ProgressManager.instance.data.letterBlockCount = 0;
        GameObject.FindWithTag("RenderTextureSet").GetComponent<InventoryItems>().itemList[3].SetActive(false);
        puzzleCamera.SetActive(false);
        yield return new WaitForSeconds(0.02f);
        setup.SetActive(false);
        mainCamera.SetActive(true);
        yield return new WaitForSeconds(1.0f);
        fadeAnim.SetBool("Fade", false);
        yield return new WaitForSeconds(1.5f);
        pauze.pauzeOff();
    }
}
