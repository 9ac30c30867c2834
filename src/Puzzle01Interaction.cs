using System.Collections;
using System.Collections.Generic;
using UnityEngine;

public class Puzzle01Interaction : MonoBehaviour
{
    public bool interacting;
    public GameObject setup;
    public TextBoxManager textBox;
    public GameObject camera01;
    public GameObject camera02;
    public GameObject camera03;
    PauzeGame pauze;
    public SlidePuzzle slidePuzzle;
    public SlidePuzzleKey keyPieceCode;
    /// <summary>
    /// Gates the first two steps. It is cleared when the puzzle starts, so the camera switch and
    /// the puzzle start run once.
    /// </summary>
    public bool startState;


    public GameObject currectCamera;
    public ActivateTextAtLine theText;

    AudioSource audioSource;
    public AudioClip pickKeySound;

    Settings settings;

    void Start()
    {
        textBox = GameObject.FindWithTag("Player").GetComponentInChildren<TextBoxManager>();
        pauze = GameObject.FindWithTag("PersistenceManager").GetComponent<PauzeGame>();
        audioSource = GameObject.FindWithTag("PlayerUI").GetComponent<AudioSource>();
        settings = GameObject.FindWithTag("PersistenceManager").GetComponent<Settings>();
    }

    // Update is called once per frame
    void Update()
    {
        // Both the start and end lines must differ from 32 before the range is rewritten and
        // scrolling text is enabled, so this block runs once after the puzzle is solved.
        if(ProgressManager.instance.data.puzzle01Done && theText.startLine != 32 && theText.endLine != 32)
        {
            theText.startLine = 32;
            theText.endLine = 32;
            theText.scrollingText = true;
        }

        if (interacting && !ProgressManager.instance.data.puzzle01Done)
        {
            // With currentLine 23 and startState true, one press passes both this test and the
            // next. The camera switch and the puzzle start then happen in the same frame.
            if (textBox.currentLine >= 22 && textBox.isTyping == false && textBox.isActive == true && startState == true)
            {
                if (Input.GetKeyDown(settings.keys["Action"]) || Input.GetKeyDown(settings.keys["Cancel"]))
                {
                    Interaction01();
                }
            }

            if (textBox.currentLine >= 23 && textBox.isTyping == false && startState == true)
            {
                if (Input.GetKeyDown(settings.keys["Action"]) || Input.GetKeyDown(settings.keys["Cancel"]))
                {
                    slidePuzzle.activated = true;
                    slidePuzzle.ShowButtons();
                    startState = false;
                }
            }

            if (textBox.currentLine == 27 && !textBox.isTyping)
            {
                if (Input.GetKeyDown(settings.keys["Action"]) || Input.GetKeyDown(settings.keys["Cancel"]))
                {
                    Interaction03();
                }
            }

            if (textBox.currentLine >= 28 && !textBox.isTyping)
            {
                if (Input.GetKeyDown(settings.keys["Action"]) || Input.GetKeyDown(settings.keys["Cancel"]))
                {
                    // normalizedTime above 1 means the current state on layer 0 has played past
                    // one full cycle, so the key animation has finished.
                    if (keyPieceCode.anim.GetCurrentAnimatorStateInfo(0).normalizedTime > 1)
                    {
                        // The collider stays off during the pickup. EndPickUp turns it back on 0.6
                        // s later.
                        gameObject.GetComponent<BoxCollider>().enabled = false;
                        pauze.pauzeOn();
                        Interaction04();
                    }
                }
            }
        }
    }

    public void GetCamera()
    {
        currectCamera = GameObject.FindWithTag("MainCamera");
    }

    void Interaction01()
    {
        camera01.SetActive(false);
        camera02.SetActive(false);
        camera03.SetActive(true);
        pauze.pauzeOn();
    }

    public void InteractionEnd()
    {
        theText.startLine = 26;
        theText.endLine = 26;
        StartCoroutine(activateText());
    }

    /// <summary>
    /// Leaves the puzzle without solving it: resets the pieces, unpauses, clears interacting and
    /// restores the recorded camera. Ending then restores the intro range.
    /// </summary>
    void Interaction03()
    {
        camera03.SetActive(false);
        pauze.pauzeOff();
        slidePuzzle.ResetPieces();
        interacting = false;
        currectCamera.SetActive(true);
        StartCoroutine(Ending());
    }

    void Interaction04()
    {
        pauze.pauzeOn();
        camera03.SetActive(false);
        currectCamera.SetActive(true);
        StartCoroutine(EndPickUp());
    }

    IEnumerator Ending()
    {
        yield return new WaitForSeconds(0.1f);
        theText.startLine = 22;
        theText.endLine = 24;
    }

    IEnumerator activateText()
    {
        yield return new WaitForSeconds(0.15f);
        theText.ActivateText();
    }

    IEnumerator EndPickUp()
    {
        pauze.pauzeOn();
        GameObject.FindWithTag("Player").GetComponentInChildren<Animator>().SetBool("isInteracting", false);
        audioSource.PlayOneShot(pickKeySound, 1.0f);
        yield return new WaitForSeconds(0.3f);
        pauze.pauzeOff();
        ProgressManager.instance.data.puzzle01Done = true;
        yield return new WaitForSeconds(0.3f);
        gameObject.GetComponent<BoxCollider>().enabled = true;
    }
}
