/*
 * Shows dialogue lines taken from a text asset, either a whole line at a time or typed letter by
 * letter by a coroutine. The Action or Cancel key advances the lines. EnableTextBox and
 * DisableTextBox switch isActive. Closing the box clears the text and unpauses the game, then
 * either shows a door tip after a delay or restarts interaction through an Interaction coroutine.
 * The font is chosen every frame from the language setting.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;

public class TextBoxManager : MonoBehaviour
{

    public Text theText;
    public Text textHolder;
    public Text subtitleHolder;
    public TextAsset textFile;
    public string[] textLines;

    /// <summary>
    /// Index into textLines; endAtLine is the inclusive last index to show.
    /// </summary>
    public int currentLine;
    public int endAtLine;

    public bool isActive;

    private Interaction interaction;
    public bool isScrollingText;
    public bool isSubtitles;

    public bool isTyping;
    private bool cancelTyping;

    public GameObject specialnteractionCollider;

    private PauzeGame pauze;
    private Settings settings;

    public TipScreen tip;

    public bool watchDoor;
    public bool stopTip01;

    public Font standardFont;
    public Font japaneseFont;

    /// <summary>
    /// Seconds per typed letter, so a 100-character line takes about 1.5 seconds.
    /// </summary>
    float typeSpeed = 0.015f;
    private float skipTimer;
    /// <summary>
    /// With skipTimer, this makes non-scrolling text ignore key presses for 0.4 seconds after a
    /// line advances.
    /// </summary>
    private bool cantSkip;
    // Use this for initialization
    void Awake()
    {

        interaction = FindObjectOfType<Interaction>();

        

        if (textHolder == null)
        {
            textHolder = GameObject.Find("PlayerUIHolder/PlayerUI/TextHolder").GetComponent<Text>(); //assigns which text object get chosen by writing the crating's name in the search bar

        }

        theText = GameObject.FindWithTag("Text").GetComponent<Text>();
        pauze = GameObject.FindWithTag("PersistenceManager").GetComponent<PauzeGame>();
        tip = GameObject.FindWithTag("PlayerUI").GetComponentInChildren<TipScreen>();
        settings = GameObject.FindWithTag("PersistenceManager").GetComponent<Settings>();

        if (textFile != null)
        {
            // Splits on '\n' only, so a file that ends with a newline gives an empty last entry.
            textLines = (textFile.text.Split('\n'));
        }

        // 0 means "up to the last line", so five lines give an endAtLine of 4.
        if (endAtLine == 0)
        {
            endAtLine = textLines.Length - 1;
        }

        // Applies the inspector's starting state at once, so the box starts shown or hidden.
        if (isActive)
        {
            EnableTextBox();
        }
        else
        {
            DisableTextBox();
        }
    }

    private void Update()
    {
        TextLanguage();

        if (isActive == false)
        {
            return;
        }

        // Whole-line mode writes the line every frame, and one key press moves forward one line
        // unless the cooldown is running.
        if (isScrollingText == false)
        {
            theText.text = textLines[currentLine];

            if (isSubtitles == false)
            {
                if (Input.GetKeyDown(settings.keys["Action"]) || Input.GetKeyDown(settings.keys["Cancel"]))
                {
                    if (cantSkip == false)
                    {
                        cantSkip = true;
                        currentLine += 1;
                    }
                }
            }

            if (currentLine > endAtLine)
            {
                DisableTextBox();
            }
        }

        if (isScrollingText == true)
        {

            if (Input.GetKeyDown(settings.keys["Action"]) || Input.GetKeyDown(settings.keys["Cancel"]))
            {

                // A press after typing has finished moves to the next line; a press during typing
                // only sets cancelTyping, which makes TextScroll show the full line.
                if (isTyping == false)
                {
                    cantSkip = true;

                    currentLine += 1;


                    if (currentLine > endAtLine)
                    {
                        DisableTextBox();
                    }
                    else
                    {
                        StartCoroutine(TextScroll(textLines[currentLine]));
                    }
                }
                else if (isTyping == true && cancelTyping == false)
                {
                    cancelTyping = true;
                }
            }
        }

        // Mirrors the door-watching flag that DisableTextBox uses to decide on the tip.
        if (interaction.watchingDoor == true)
        {
            watchDoor = true;
        }
        else
        {
            watchDoor = false;
        }

        if (cantSkip == true)
        {
            skipTimer += Time.deltaTime;
            // At 60 frames per second, the cooldown lasts about 25 frames.
            if (skipTimer > 0.4f)
            {
                cantSkip = false;
                skipTimer = 0;
            }
        }
    }


    public void EnableTextBox()
    {
        // Starts the cooldown so the key press that opened the box does not at once skip the first
        // line in whole-line mode.
        cantSkip = true;

        isActive = true;

        FindObjectOfType<Interaction>().interactionIsActive = true;

        if (isScrollingText == true)
        {
            StartCoroutine(TextScroll(textLines[currentLine]));
        }
    }

    public void DisableTextBox()
    {
        theText.text = " ";
        isActive = false;

        pauze.pauzeOff();

        if (settings.showTips == true)
        {

            // The tip needs all four conditions; on this path interaction is not started again
            // here.
            if (watchDoor == true && ProgressManager.instance.data.stockroomDoorUnlock == false && tip.gotKey01 == true && tip.tip01Done == false)
            {
                StartCoroutine(ShowTip01());
            }
            else
            {
                StartCoroutine(interaction.ActivateInteractionAgain());
            }
        }
        else
        {
            StartCoroutine(interaction.ActivateInteractionAgain());
        }
    }

    /// <summary>
    /// Replaces the lines but keeps currentLine and endAtLine as they are.
    /// </summary>
    public void ReloadScript(TextAsset theText)
    {
        if (theText != null)
        {
            textLines = new string[1];
            textLines = (theText.text.Split('\n'));
        }
    }

    IEnumerator ShowTip01()
    {
        yield return new WaitForSeconds(0.5f);

        // Checked after the half-second wait, so setting stopTip01 during the wait cancels the
        // tip.
        if (stopTip01 == false)
        {
            tip.Tip01();
        }
    }

    IEnumerator TextScroll(string lineOfText)
    {
        int letter = 0;
        theText.text = "";
        isTyping = true;
        cancelTyping = false;

        // '@' in the text file marks a line break inside one line.
        lineOfText = lineOfText.Replace("@", "\n"); 

        // The loop stops one character early or on cancel; the assignment below then shows the
        // full line. For example, "Hi!" types "H" and "i", then shows "Hi!".
        while (isTyping && !cancelTyping && (letter < lineOfText.Length - 1))
        {
            theText.text += lineOfText[letter];
            letter += 1;

            yield return new WaitForSeconds(typeSpeed);
        }

        theText.text = lineOfText; //tryck på sista bokstaven om texten är klar
        isTyping = false;
        cancelTyping = false;
    }

    void TextLanguage()
    {
        // Language 3 uses the Japanese font with normal style; every other value uses the standard
        // font in bold.
        if (settings.language != 3)
        {
            theText.font = standardFont;
            theText.fontStyle = FontStyle.Bold;
        }
        else if (settings.language == 3)
        {
            theText.font = japaneseFont;
            theText.fontStyle = FontStyle.Normal;
        }
    }
}
