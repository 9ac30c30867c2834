/*
 * Shows a note in close-up in four phases, each keyed to currentLine relative to changeNumber. At
 * changeNumber-(1+extraMinus) it switches to its own camera. At changeNumber it dims and shows the
 * localized note plus the optional extraDetail. At changeNumber+1 it undims, hides the note and
 * records it through NoteProgress. At changeNumber+2 it restores the main camera, unpauses and
 * sets the counter to 12. fase makes each phase run once and only in this order. Activate pauses
 * the game and starts the dialogue.
 */
using UnityEngine;

public class GenericNoteInteraction : MonoBehaviour
{
    public GameObject mainCamera;
    public GameObject myCamera;
    public GameObject noteText;
    public GameObject noteTextFrench;
    public GameObject noteTextItalian;
    public GameObject noteTextJapanese;
    PauzeGame pauze;
    TextBoxManager textBox;
    /// <summary>
    /// Phase counter 0 to 3; it returns to 0 after the camera is restored, so the note can be read
    /// again.
    /// </summary>
    int fase;
    public Animator fadeAnim;
    Settings settings;

    public int changeNumber;

    public GameObject extraDetail;
    public int extraMinus;

    /// <summary>
    /// True when Interaction01 borrowed Camera.main because no mainCamera was assigned. The final
    /// phase then clears the field again, so each run looks up Camera.main anew.
    /// </summary>
    bool noCam;

    void Start()
    {
        pauze = GameObject.FindWithTag("PersistenceManager").GetComponent<PauzeGame>();
        textBox = GameObject.FindWithTag("Player").GetComponentInChildren<TextBoxManager>();
        settings = GameObject.FindWithTag("PersistenceManager").GetComponent<Settings>();
    }

    // Update is called once per frame
    void Update()
    {
        if(textBox.currentLine == changeNumber - (1+extraMinus) && fase == 0 )
        {
            Interaction01();
            fase = 1;
        }

        if (textBox.currentLine == changeNumber && fase == 1)
        {
            Interaction02();
            fase = 2;
        }

        if (textBox.currentLine == changeNumber+1 && fase == 2)
        {
            fase = 3;
            InteractionEnd();
        }

        if (textBox.currentLine == changeNumber + 2 && fase == 3)
        {
            fase = 0;
            myCamera.SetActive(false);
            mainCamera.SetActive(true);
            pauze.pauzeOff();
            if(noCam)
            {
                mainCamera = null;
            }
            // Moves the counter off changeNumber+2 once this run is finished.
            textBox.currentLine = 12;
        }
    }

    public void Activate()
    {
        pauze.pauzeOn();
        GetComponent<ActivateTextAtLine>().ActivateText();
    }

    /// <summary>
    /// Camera.main is read before myCamera is enabled, while the scene's main camera is still
    /// active.
    /// </summary>
    void Interaction01()
    {
        if (mainCamera == null)
        {
            mainCamera = Camera.main.gameObject;
            noCam = true;
        }
        myCamera.SetActive(true);
        mainCamera.SetActive(false);
    }

    void Interaction02()
    {
        fadeAnim.SetBool("Dimmed", true);

        // Only language values 0 to 3 show text. The optional extraDetail is shown alongside the
        // note in every case.
        if (settings.language == 0)
        {
            noteText.SetActive(true);
            if (extraDetail != null)
            {
                extraDetail.SetActive(true);
            }
        }
        else if (settings.language == 1)
        {
            noteTextFrench.SetActive(true);
            if (extraDetail != null)
            {
                extraDetail.SetActive(true);
            }
        }
        else if (settings.language == 2)
        {
            noteTextItalian.SetActive(true);
            if (extraDetail != null)
            {
                extraDetail.SetActive(true);
            }
        }
        else if (settings.language == 3)
        {
            noteTextJapanese.SetActive(true);
            if (extraDetail != null)
            {
                extraDetail.SetActive(true);
            }
        }
    }

    void InteractionEnd()
    {
        fadeAnim.SetBool("Dimmed", false);

        if (settings.language == 0)
        {
            noteText.SetActive(false);
        }
        else if (settings.language == 1)
        {
            noteTextFrench.SetActive(false);
        }
        else if (settings.language == 2)
        {
            noteTextItalian.SetActive(false);
        }
        else if (settings.language == 3)
        {
            noteTextJapanese.SetActive(false);
        }

        if (extraDetail != null)
        {
            extraDetail.SetActive(false);
        }

        // The note is recorded on the Player's NoteProgress only after it has been hidden.
        GameObject.FindWithTag("Player").GetComponent<NoteProgress>().SetNote();
    }
}
