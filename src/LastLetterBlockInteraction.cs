using System.Collections;
using System.Collections.Generic;
using UnityEngine;

public class LastLetterBlockInteraction : MonoBehaviour
{
    public GameObject mainCamera;
    public GameObject myCamera;
    public GameObject noteText;
    public GameObject noteTextFrench;
    public GameObject noteTextItalian;
    public GameObject noteTextJapanese;
    PauzeGame pauze;
    TextBoxManager textBox;
    int fase;
    public Animator fadeAnim;

    public GameObject letterBlock;

    ActivateTextAtLine textAtLine;

    Interaction interaction;
    EquipmentMenu equipMenu;

    Settings settings;

    Transform player;

    // Start is called before the first frame update
    void Start()
    {
        pauze = GameObject.FindWithTag("PersistenceManager").GetComponent<PauzeGame>();
        textBox = GameObject.FindWithTag("Player").GetComponentInChildren<TextBoxManager>();
        textAtLine = GetComponent<ActivateTextAtLine>();
        interaction = GameObject.FindWithTag("RayCastPoint").GetComponent<Interaction>();
        equipMenu = GameObject.FindWithTag("PlayerUI").GetComponent<EquipmentMenu>();
        settings = GameObject.FindWithTag("PersistenceManager").GetComponent<Settings>();
        player = GameObject.FindWithTag("Player").transform;


        // The range is fixed once here, from whether the letter block is still present when the
        // scene starts.
        if (letterBlock.activeSelf)
        {
            textAtLine.startLine = 113;
            textAtLine.endLine = 117;
        }
        else
        {
            textAtLine.startLine = 118;
            textAtLine.endLine = 121;
        }
    }

    // Update is called once per frame
    void Update()
    {
        // Both ranges share each handler through the OR test. fase keeps each step to one run and
        // in order.
        if (textBox.currentLine == 115 || textBox.currentLine == 120)
        {

            if (fase == 0)
            {
                Interaction01();
                fase = 1;
            }
        }

        if (textBox.currentLine == 116 || textBox.currentLine == 121)
        {
            if (fase == 1)
            {
                Interaction02();
                fase = 2;
            }
        }

        // End of the first range. fase must be 2, so the note has been shown and hidden first.
        if (textBox.currentLine == 117 && fase == 2)
        {
            InteractionEnd();
            fase = 0;
            textBox.DisableTextBox();
        }

        // End of the second range, one past its endLine of 121. Only the camera is restored here.
        if (textBox.currentLine == 122 && fase == 2)
        {
            fase = 0;
            mainCamera.SetActive(true);
            myCamera.SetActive(false);
        }

        if(textBox.currentLine == 118)
        {
            if(player.position.x > 8.1f)
            {
                player.position = new Vector3(8.1f, player.position.y, player.position.z);
            }
        }
    }

    /// <summary>
    /// Pauses and switches to this object's camera before the text opens, so the first line is
    /// already seen through it.
    /// </summary>
    public void Activate()
    {
        pauze.pauzeOn();
        mainCamera.SetActive(false);
        myCamera.SetActive(true);
        textAtLine.ActivateText();
    }

    void Interaction01()
    {
        fadeAnim.SetBool("Dimmed", true);

        if (settings.language == 0)
        {
            noteText.SetActive(true);
        }
        else if (settings.language == 1)
        {
            noteTextFrench.SetActive(true);
        }
        else if (settings.language == 2)
        {
            noteTextItalian.SetActive(true);
        }
        else if (settings.language == 3)
        {
            noteTextJapanese.SetActive(true);
        }
    }

    void Interaction02()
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
    }

    void InteractionEnd()
    {
        mainCamera.SetActive(true);
        myCamera.SetActive(false);
        StartCoroutine(Break());
    }

    /// <summary>
    /// Waits 0.1 s after the camera is restored, then pauses again and starts the letter-block
    /// pickup on its ItemIdentity. It marks the raycast interaction active, blocks the equipment
    /// menu, switches to the second range and records the note.
    /// </summary>
    IEnumerator Break()
    {
        yield return new WaitForSeconds(0.1f);
        pauze.pauzeOn();
        letterBlock.GetComponent<ItemIdentity>().StartPickupLetterBlock();
        interaction.interactionIsActive = true;
        equipMenu.canOpenMenu = false;
        textAtLine.startLine = 118;
        textAtLine.endLine = 121;
        GameObject.FindWithTag("Player").GetComponent<NoteProgress>().SetNote();
    }
}
