/*
 * Runs a three-dial combination lock: while active, horizontal input moves an arrow between the
 * dials and vertical input turns the selected dial one 40-degree step, which RotateDial then
 * animates over the following frames. When a step ends, CalculateTheCode packs the three dial
 * values into a three-digit number and compares it with the pianoCode in the shared
 * ProgressManager data, and a match runs FinishedThePuzzle. CheckDialogue polls the text box line
 * against the ActivateTextAtLine range every frame. It uses that to switch cameras, start the
 * puzzle or re-arm it after cancelling, reveal and take the key, and finally run the Ending
 * coroutine.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;

public class PianoPuzzle : MonoBehaviour
{
    /// <summary>
    /// Replaced in CheckDialogue by the object tagged MainCamera at the moment the puzzle view
    /// opens; StopPuzzle and Ending reactivate that stored object.
    /// </summary>
    public GameObject gameCamera;
    public GameObject puzzleCamera;

    /// <summary>
    /// The dials turn about their local z axis, one value per 40-degree step, so the nine values
    /// make exactly one full turn.
    /// </summary>
    public Transform dial01;
    public Transform dial02;
    public Transform dial03;
    /// <summary>
    /// UI marker placed at arrowPos01 to arrowPos03 to show selectedDial; it is hidden whenever the
    /// puzzle is not active.
    /// </summary>
    public Transform arrow;
    /// <summary>
    /// Last code computed by CalculateTheCode: hundreds from dial01, tens from dial02, units from
    /// dial03.
    /// </summary>
    public int CurrentCode;
    /// <summary>
    /// Swapped to render02 and then render03 by CheckDialogue as the solved dialogue advances.
    /// </summary>
    public Image background;
    public Sprite render02;
    public Sprite render03;

    #region References
    private PauzeGame pauze;
    private Settings settings;
    #endregion

    // Movement

    public bool active;
    /// <summary>
    /// Index of the dial under the arrow, kept in 0 to 2 by wrapping at both ends.
    /// </summary>
    private int selectedDial;
    /// <summary>
    /// Latch that allows one selection change or one dial step per push: any handled input sets it,
    /// and Update clears it only once every checked axis reads exactly zero and no step is pending.
    /// </summary>
    private bool buttonPressed;
    /// <summary>
    /// 0 idle, 1 turning by +40 degrees (value up), 2 turning by -40 degrees (value down); a new
    /// step is only accepted at 0.
    /// </summary>
    private int moving;

    /// <summary>
    /// Rotation ResetDials gives all three dials while setting their values back to 1.
    /// </summary>
    private Vector3 resetRot = new Vector3(-12.136f, 0, 0);
    /// <summary>
    /// Values run 1 to 9; Update wraps 10 to 1 and 0 to 9 at the end of the frame in which they
    /// changed.
    /// </summary>
    private int dial01At = 1;
    private int dial02At = 1;
    private int dial03At = 1;

    private Vector3 currentDialRot;
    private Vector3 nextDialRot;
    /// <summary>
    /// Dial that RotateDial is turning, set by whichever input branch started the step.
    /// </summary>
    private Transform currentSelectedDial;
    /// <summary>
    /// Rotation the dial turns toward in the one case where a backward step starts from z 0.
    /// </summary>
    public Transform target09;

    /// <summary>
    /// Local positions of the arrow over dial 0, 1 and 2; Update compares only their x values
    /// before writing.
    /// </summary>
    private Vector3 arrowPos01 = new Vector3(-190, -137, 0);
    private Vector3 arrowPos02 = new Vector3(0, -137, 0);
    private Vector3 arrowPos03 = new Vector3(190, -137, 0);

    // Text
    private ActivateTextAtLine activateText;
    private TextBoxManager textBox;

    /// <summary>
    /// Set once the code matches; it blocks a second FinishedThePuzzle and keeps buttonPressed
    /// latched from then on.
    /// </summary>
    private bool finished;
    /// <summary>
    /// True from the start of a step until CalculateTheCode runs, so the input latch cannot clear
    /// in between.
    /// </summary>
    private bool waitForCalculation;
    private Animator playerAnim;

    public GameObject keyObj;
    /// <summary>
    /// Given the cameraRender sprites on completion, and again in Start on later loads once
    /// pianoPuzzleDone is saved.
    /// </summary>
    public Image cameraBackground02;
    public Image cameraBackground03;
    public Sprite cameraRender02;
    public Sprite cameraRender03;

    /// <summary>
    /// Guards the Ending coroutine so it starts only once.
    /// </summary>
    private bool end;

    // Audio
    private AudioSource audioSource;
    public AudioClip openPiano;
    public AudioClip moveDial;
    public AudioClip unlockedSound;
    public AudioClip takeKey;

    /// <summary>
    /// Looks up shared objects by name and tag, so ScenePersistenceManager, a Player-tagged object
    /// and a PlayerUI-tagged object must exist when it runs.
    /// </summary>
    void Start()
    {
        pauze = GameObject.Find("ScenePersistenceManager").gameObject.GetComponent<PauzeGame>();
        settings = GameObject.Find("ScenePersistenceManager").gameObject.GetComponent<Settings>();
        textBox = GameObject.FindWithTag("Player").GetComponentInChildren<TextBoxManager>();
        playerAnim = GameObject.FindWithTag("Player").GetComponentInChildren<Animator>();
        activateText = GetComponent<ActivateTextAtLine>();
        audioSource = GameObject.FindWithTag("PlayerUI").GetComponent<AudioSource>();

        arrow.gameObject.SetActive(false);

        if (ProgressManager.instance.data.pianoPuzzleDone)
        {
            activateText.startLine = 403;
            activateText.endLine = 403;
            cameraBackground02.sprite = cameraRender02;
            cameraBackground03.sprite = cameraRender03;
        }
    }

    void Update()
    {
        // These run every frame whether or not the puzzle is active, so a started step finishes
        // and dialogue events fire even while input is ignored.
        RotateDial();
        CheckDialogue();

        if (active)
        {
            #region Buttons
            // Snaps the arrow over the selected dial, writing the position only when its x
            // differs.
            if (selectedDial == 0)
            {
                if (arrow.localPosition.x != -190)
                {
                    arrow.localPosition = arrowPos01;
                }
            }

            if (selectedDial == 1)
            {
                if (arrow.localPosition.x != 0)
                {
                    arrow.localPosition = arrowPos02;
                }
            }

            if (selectedDial == 2)
            {
                if (arrow.localPosition.x != 190)
                {
                    arrow.localPosition = arrowPos03;
                }
            }

            // Left and right wrap the selection, so left from 0 gives 2 and right from 2 gives 0.
            // The default axis is always read, while the WASD or ZQSD axes are read only when
            // keyboardAlt is positive or negative.
            if (Input.GetAxis("Horizontal") < -0.1f && !buttonPressed)
            {
                selectedDial -= 1;

                if (selectedDial < 0)
                {
                    selectedDial = 2;
                }
                buttonPressed = true;
            }

            if (Input.GetAxis("Horizontal") > 0.1f && !buttonPressed)
            {
                selectedDial += 1;

                if (selectedDial > 2)
                {
                    selectedDial = 0;
                }
                buttonPressed = true;
            }

            if (settings.keyboardAlt > 0)
            {
                if (Input.GetAxis("Horizontal_WASD") < -0.1f && !buttonPressed)
                {
                    selectedDial -= 1;

                    if (selectedDial < 0)
                    {
                        selectedDial = 2;
                    }
                    buttonPressed = true;
                }

                if (Input.GetAxis("Horizontal_WASD") > 0.1f && !buttonPressed)
                {
                    selectedDial += 1;

                    if (selectedDial > 2)
                    {
                        selectedDial = 0;
                    }
                    buttonPressed = true;
                }
            }

            if (settings.keyboardAlt < 0)
            {
                if (Input.GetAxis("Horizontal_ZQSD") < -0.1f && !buttonPressed)
                {
                    selectedDial -= 1;

                    if (selectedDial < 0)
                    {
                        selectedDial = 2;
                    }
                    buttonPressed = true;
                }

                if (Input.GetAxis("Horizontal_ZQSD") > 0.1f && !buttonPressed)
                {
                    selectedDial += 1;

                    if (selectedDial > 2)
                    {
                        selectedDial = 0;
                    }
                    buttonPressed = true;
                }
            }

            // The custom horizontal axis is read when horizontalAxis is nonzero; with either sign,
            // positive input selects the next dial and negative input the previous one.
            if (settings.horizontalAxis > 0 && !buttonPressed)
            {
                if (Input.GetAxis(settings.customHorizontalAxis) > 0.1f)
                {
                    selectedDial += 1;

                    if (selectedDial > 2)
                    {
                        selectedDial = 0;
                    }

                    buttonPressed = true;
                }

                if (Input.GetAxis(settings.customHorizontalAxis) < -0.1f)
                {
                    selectedDial -= 1;

                    if (selectedDial < 0)
                    {
                        selectedDial = 2;
                    }

                    buttonPressed = true;
                }
            }

            if (settings.horizontalAxis < 0 && !buttonPressed)
            {
                if (Input.GetAxis(settings.customHorizontalAxis) < -0.1f)
                {
                    selectedDial -= 1;

                    if (selectedDial < 0)
                    {
                        selectedDial = 2;
                    }

                    buttonPressed = true;
                }

                if (Input.GetAxis(settings.customHorizontalAxis) > 0.1f)
                {
                    selectedDial += 1;

                    if (selectedDial > 2)
                    {
                        selectedDial = 0;
                    }

                    buttonPressed = true;
                }
            }

            // On the default vertical axis, pulling down raises the selected dial's value and
            // turns it +40 degrees, and pushing up lowers the value and turns it -40 degrees.
            if (Input.GetAxis("Vertical") < -0.1f && !buttonPressed && moving == 0)
            {
                if (selectedDial == 0)
                {
                    currentSelectedDial = dial01;
                    dial01At += 1;
                    audioSource.PlayOneShot(moveDial);
                }
                if (selectedDial == 1)
                {
                    currentSelectedDial = dial02;
                    dial02At += 1;
                    audioSource.PlayOneShot(moveDial);
                }
                if (selectedDial == 2)
                {
                    currentSelectedDial = dial03;
                    dial03At += 1;
                    audioSource.PlayOneShot(moveDial);
                }
                buttonPressed = true;

                currentDialRot = currentSelectedDial.localEulerAngles;
                // The target is the current local z plus 40, rounded to a whole degree; RotateDial
                // snaps to it at the end, so frame-sized overshoot does not build up. Example:
                // from z 80 the target is 120.
                nextDialRot = new Vector3(currentSelectedDial.localEulerAngles.x, currentSelectedDial.localEulerAngles.y, Mathf.Round(currentSelectedDial.localEulerAngles.z + 40));
                // moving blocks further steps and waitForCalculation keeps the latch set until
                // RotateDial completes this step.
                moving = 1;
                waitForCalculation = true;
            }

            if (Input.GetAxis("Vertical") > 0.1f && !buttonPressed && moving == 0)
            {
                if (selectedDial == 0)
                {
                    currentSelectedDial = dial01;
                    dial01At -= 1;
                    audioSource.PlayOneShot(moveDial);
                }
                if (selectedDial == 1)
                {
                    currentSelectedDial = dial02;
                    dial02At -= 1;
                    audioSource.PlayOneShot(moveDial);
                }
                if (selectedDial == 2)
                {
                    currentSelectedDial = dial03;
                    dial03At -= 1;
                    audioSource.PlayOneShot(moveDial);
                }
                buttonPressed = true;

                currentDialRot = currentSelectedDial.localEulerAngles;
                nextDialRot = new Vector3(currentSelectedDial.localEulerAngles.x, currentSelectedDial.localEulerAngles.y, Mathf.Round(currentSelectedDial.localEulerAngles.z - 40));
                moving = 2;
                waitForCalculation = true;
            }

            // These blocks repeat the default vertical mapping on the alternate keyboard axes.
            if (settings.keyboardAlt > 0)
            {
                if (Input.GetAxis("Vertical_WASD") < -0.1f && !buttonPressed && moving == 0)
                {
                    if (selectedDial == 0)
                    {
                        currentSelectedDial = dial01;
                        dial01At += 1;
                        audioSource.PlayOneShot(moveDial);
                    }
                    if (selectedDial == 1)
                    {
                        currentSelectedDial = dial02;
                        dial02At += 1;
                        audioSource.PlayOneShot(moveDial);
                    }
                    if (selectedDial == 2)
                    {
                        currentSelectedDial = dial03;
                        dial03At += 1;
                        audioSource.PlayOneShot(moveDial);
                    }
                    buttonPressed = true;

                    currentDialRot = currentSelectedDial.localEulerAngles;
                    nextDialRot = new Vector3(currentSelectedDial.localEulerAngles.x, currentSelectedDial.localEulerAngles.y, Mathf.Round(currentSelectedDial.localEulerAngles.z + 40));
                    moving = 1;
                    waitForCalculation = true;
                }

                if (Input.GetAxis("Vertical_WASD") > 0.1f && !buttonPressed && moving == 0)
                {
                    if (selectedDial == 0)
                    {
                        currentSelectedDial = dial01;
                        dial01At -= 1;
                        audioSource.PlayOneShot(moveDial);
                    }
                    if (selectedDial == 1)
                    {
                        currentSelectedDial = dial02;
                        dial02At -= 1;
                        audioSource.PlayOneShot(moveDial);
                    }
                    if (selectedDial == 2)
                    {
                        currentSelectedDial = dial03;
                        dial03At -= 1;
                        audioSource.PlayOneShot(moveDial);
                    }
                    buttonPressed = true;

                    currentDialRot = currentSelectedDial.localEulerAngles;
                    nextDialRot = new Vector3(currentSelectedDial.localEulerAngles.x, currentSelectedDial.localEulerAngles.y, Mathf.Round(currentSelectedDial.localEulerAngles.z - 40));
                    moving = 2;
                    waitForCalculation = true;
                }
            }

            if (settings.keyboardAlt < 0)
            {
                if (Input.GetAxis("Vertical_ZQSD") < -0.1f && !buttonPressed && moving == 0)
                {
                    if (selectedDial == 0)
                    {
                        currentSelectedDial = dial01;
                        dial01At += 1;
                        audioSource.PlayOneShot(moveDial);
                    }
                    if (selectedDial == 1)
                    {
                        currentSelectedDial = dial02;
                        dial02At += 1;
                        audioSource.PlayOneShot(moveDial);
                    }
                    if (selectedDial == 2)
                    {
                        currentSelectedDial = dial03;
                        dial03At += 1;
                        audioSource.PlayOneShot(moveDial);
                    }
                    buttonPressed = true;

                    currentDialRot = currentSelectedDial.localEulerAngles;
                    nextDialRot = new Vector3(currentSelectedDial.localEulerAngles.x, currentSelectedDial.localEulerAngles.y, Mathf.Round(currentSelectedDial.localEulerAngles.z + 40));
                    moving = 1;
                    waitForCalculation = true;
                }

                if (Input.GetAxis("Vertical_ZQSD") > 0.1f && !buttonPressed && moving == 0)
                {
                    if (selectedDial == 0)
                    {
                        currentSelectedDial = dial01;
                        dial01At -= 1;
                        audioSource.PlayOneShot(moveDial);
                    }
                    if (selectedDial == 1)
                    {
                        currentSelectedDial = dial02;
                        dial02At -= 1;
                        audioSource.PlayOneShot(moveDial);
                    }
                    if (selectedDial == 2)
                    {
                        currentSelectedDial = dial03;
                        dial03At -= 1;
                        audioSource.PlayOneShot(moveDial);
                    }
                    buttonPressed = true;

                    currentDialRot = currentSelectedDial.localEulerAngles;
                    nextDialRot = new Vector3(currentSelectedDial.localEulerAngles.x, currentSelectedDial.localEulerAngles.y, Mathf.Round(currentSelectedDial.localEulerAngles.z - 40));
                    moving = 2;
                    waitForCalculation = true;
                }
            }

            // The custom vertical axis needs more than 0.5 in either direction; with either sign
            // of verticalAxis, positive input raises the value and negative input lowers it.
            if (settings.verticalAxis > 0)
            {
                if (Input.GetAxis(settings.customVerticalAxis) > 0.5f && !buttonPressed && moving == 0)
                {
                    if (selectedDial == 0)
                    {
                        currentSelectedDial = dial01;
                        dial01At += 1;
                        audioSource.PlayOneShot(moveDial);
                    }
                    if (selectedDial == 1)
                    {
                        currentSelectedDial = dial02;
                        dial02At += 1;
                        audioSource.PlayOneShot(moveDial);
                    }
                    if (selectedDial == 2)
                    {
                        currentSelectedDial = dial03;
                        dial03At += 1;
                        audioSource.PlayOneShot(moveDial);
                    }
                    buttonPressed = true;

                    currentDialRot = currentSelectedDial.localEulerAngles;
                    nextDialRot = new Vector3(currentSelectedDial.localEulerAngles.x, currentSelectedDial.localEulerAngles.y, Mathf.Round(currentSelectedDial.localEulerAngles.z + 40));
                    moving = 1;
                    waitForCalculation = true;
                }

                if (Input.GetAxis(settings.customVerticalAxis) < -0.5f && !buttonPressed && moving == 0)
                {
                    if (selectedDial == 0)
                    {
                        currentSelectedDial = dial01;
                        dial01At -= 1;
                        audioSource.PlayOneShot(moveDial);
                    }
                    if (selectedDial == 1)
                    {
                        currentSelectedDial = dial02;
                        dial02At -= 1;
                        audioSource.PlayOneShot(moveDial);
                    }
                    if (selectedDial == 2)
                    {
                        currentSelectedDial = dial03;
                        dial03At -= 1;
                        audioSource.PlayOneShot(moveDial);
                    }
                    buttonPressed = true;

                    currentDialRot = currentSelectedDial.localEulerAngles;
                    nextDialRot = new Vector3(currentSelectedDial.localEulerAngles.x, currentSelectedDial.localEulerAngles.y, Mathf.Round(currentSelectedDial.localEulerAngles.z - 40));
                    moving = 2;
                    waitForCalculation = true;
                }
            }

            if (settings.verticalAxis < 0)
            {
                if (Input.GetAxis(settings.customVerticalAxis) < -0.5f && !buttonPressed && moving == 0)
                {
                    if (selectedDial == 0)
                    {
                        currentSelectedDial = dial01;
                        dial01At -= 1;
                        audioSource.PlayOneShot(moveDial);
                    }
                    if (selectedDial == 1)
                    {
                        currentSelectedDial = dial02;
                        dial02At -= 1;
                        audioSource.PlayOneShot(moveDial);
                    }
                    if (selectedDial == 2)
                    {
                        currentSelectedDial = dial03;
                        dial03At -= 1;
                        audioSource.PlayOneShot(moveDial);
                    }
                    buttonPressed = true;

                    currentDialRot = currentSelectedDial.localEulerAngles;
                    nextDialRot = new Vector3(currentSelectedDial.localEulerAngles.x, currentSelectedDial.localEulerAngles.y, Mathf.Round(currentSelectedDial.localEulerAngles.z - 40));
                    moving = 2;
                    waitForCalculation = true;
                }

                if (Input.GetAxis(settings.customVerticalAxis) > 0.5f && !buttonPressed && moving == 0)
                {
                    if (selectedDial == 0)
                    {
                        currentSelectedDial = dial01;
                        dial01At += 1;
                        audioSource.PlayOneShot(moveDial);
                    }
                    if (selectedDial == 1)
                    {
                        currentSelectedDial = dial02;
                        dial02At += 1;
                        audioSource.PlayOneShot(moveDial);
                    }
                    if (selectedDial == 2)
                    {
                        currentSelectedDial = dial03;
                        dial03At += 1;
                        audioSource.PlayOneShot(moveDial);
                    }
                    buttonPressed = true;

                    currentDialRot = currentSelectedDial.localEulerAngles;
                    nextDialRot = new Vector3(currentSelectedDial.localEulerAngles.x, currentSelectedDial.localEulerAngles.y, Mathf.Round(currentSelectedDial.localEulerAngles.z + 40));
                    moving = 1;
                    waitForCalculation = true;
                }
            }
            #endregion
        }

        #region Cancel Button
        // Cancel leaves the puzzle only while it is active, no dial is turning and the latch is
        // clear.
        if (Input.GetKeyDown(settings.keys["Cancel"]) && moving == 0 && !buttonPressed && active)
        {
            StopPuzzle();
        }
        #endregion

        // The latch clears only when every axis that could have set it under the current
        // keyboardAlt reads exactly zero, no dial is turning, no code check is pending and the
        // puzzle is unfinished.
        if (settings.keyboardAlt == 0 && Input.GetAxis(settings.customHorizontalAxis) == 0 && Input.GetAxis(settings.customVerticalAxis) == 0 && Input.GetAxis("Horizontal") == 0 && Input.GetAxis("Vertical") == 0 && moving == 0 && !finished && !waitForCalculation)
        {
            buttonPressed = false;
        }
        else if (settings.keyboardAlt > 0 && Input.GetAxis("Horizontal_WASD") == 0 && Input.GetAxis("Vertical_WASD") == 0 && Input.GetAxis("Horizontal") == 0 && Input.GetAxis("Vertical") == 0 && Input.GetAxis(settings.customHorizontalAxis) == 0 && Input.GetAxis(settings.customVerticalAxis) == 0 && moving == 0 && !finished && !waitForCalculation)
        {
            buttonPressed = false;
        }
        else if (settings.keyboardAlt < 0 && Input.GetAxis("Horizontal_ZQSD") == 0 && Input.GetAxis("Vertical_ZQSD") == 0 && Input.GetAxis("Horizontal") == 0 && Input.GetAxis("Vertical") == 0 && Input.GetAxis(settings.customHorizontalAxis) == 0 && Input.GetAxis(settings.customVerticalAxis) == 0 && moving == 0 && !finished && !waitForCalculation)
        {
            buttonPressed = false;
        }

        // Wrapping runs after the input steps, so a 10 or 0 from this frame is corrected before
        // RotateDial next calls CalculateTheCode. Example: dial01At 9 stepped up becomes 10, then
        // 1.
        if (dial01At > 9)
        {
            dial01At = 1;
        }

        if (dial01At < 1)
        {
            dial01At = 9;
        }

        if (dial02At > 9)
        {
            dial02At = 1;
        }

        if (dial02At < 1)
        {
            dial02At = 9;
        }

        if (dial03At > 9)
        {
            dial03At = 1;
        }

        if (dial03At < 1)
        {
            dial03At = 9;
        }
    }

    #region Puzzle functions
    /// <summary>
    /// Pauses the game and enables input and the arrow; the puzzle camera was already switched on
    /// by CheckDialogue.
    /// </summary>
    public void StartPuzzle()
    {
        pauze.pauzeOn();
        active = true;
        arrow.gameObject.SetActive(true);
    }

    public void StopPuzzle()
    {
        activateText.startLine = 394;
        activateText.endLine = 394;

        active = false;
        puzzleCamera.SetActive(false);
        gameCamera.SetActive(true);
        ResetDials();
        activateText.ActivateText();
        arrow.gameObject.SetActive(false);
    }

    /// <summary>
    /// Returns every dial to value 1 at resetRot and selects the first dial, so the stored values
    /// again match the dial rotations.
    /// </summary>
    public void ResetDials()
    {
        dial01.eulerAngles = resetRot;
        dial02.eulerAngles = resetRot;
        dial03.eulerAngles = resetRot;

        dial01At = 1;
        dial02At = 1;
        dial03At = 1;

        selectedDial = 0;
    }

    /// <summary>
    /// Advances the pending step at 500 degrees per second, so a 40-degree step takes about 0.08
    /// seconds, then snaps to the exact target and recomputes the code.
    /// </summary>
    private void RotateDial()
    {
        if (moving == 1)
        {
            currentSelectedDial.Rotate(0, 0, 500 * Time.deltaTime, Space.Self);

            // eulerAngles reports z in 0 to 360, so a target above 360 is never reached directly
            // and the second test catches the wrap. Example: from 340 the target is 380; once z
            // wraps to about 5, 5 <= 380 - 179 ends the step.
            if (currentSelectedDial.eulerAngles.z >= nextDialRot.z || currentSelectedDial.eulerAngles.z <= nextDialRot.z - 179)
            {
                moving = 0;
                currentSelectedDial.eulerAngles = nextDialRot;
                CalculateTheCode();
            }
        }

        if (moving == 2)
        {
            // A target of -40 only arises when the step starts at z 0. There the wrap test would
            // end the step as soon as z dropped to just under 360, so the dial turns toward
            // target09 instead.
            if (nextDialRot.z != -40)
            {
                currentSelectedDial.Rotate(0, 0, -500 * Time.deltaTime, Space.Self);

                // Mirror of the forward test. Example: from 20 the target is -20; when z wraps to
                // about 355, 355 >= -20 + 179 ends the step.
                if (currentSelectedDial.eulerAngles.z <= nextDialRot.z || currentSelectedDial.eulerAngles.z >= nextDialRot.z + 179)
                {
                    moving = 0;
                    currentSelectedDial.eulerAngles = nextDialRot;
                    CalculateTheCode();
                }
            }
            else
            {
                // RotateTowards moves at most 500 * deltaTime degrees per frame and lands exactly
                // on the target once within that range, which the equality test then detects.
                currentSelectedDial.rotation = Quaternion.RotateTowards(currentSelectedDial.rotation, target09.rotation, 500 * Time.deltaTime);
                if (currentSelectedDial.transform.rotation == target09.rotation)
                {
                    moving = 0;
                    currentSelectedDial.eulerAngles = nextDialRot;
                    CalculateTheCode();
                }
            }
        }
    }

    /// <summary>
    /// Example: values 4, 1 and 9 give 419. A match with the saved pianoCode finishes the puzzle
    /// only once, and the pending-check flag is cleared whether or not it matched.
    /// </summary>
    private void CalculateTheCode()
    {
        CurrentCode = 0;

        CurrentCode = (dial01At * 100) + (dial02At * 10) + dial03At;

        if (CurrentCode == ProgressManager.instance.data.pianoCode && !finished)
        {
            FinishedThePuzzle();
        }
        waitForCalculation = false;
    }

    #endregion

    #region Dialogue Event
    /// <summary>
    /// Compares the trigger's endLine with the text box's currentLine to act at set points of each
    /// dialogue; several branches also test a sprite or an object's state so their action runs
    /// once.
    /// </summary>
    private void CheckDialogue()
    {
        // The current MainCamera is found and stored before it is disabled, because FindWithTag
        // does not return inactive objects; the activeSelf test limits this to one run.
        if (activateText.endLine == 391 && textBox.currentLine == 391 && !puzzleCamera.activeSelf)
        {
            gameCamera = GameObject.FindWithTag("MainCamera");

            gameCamera.SetActive(false);
            puzzleCamera.SetActive(true);
        }

        if (activateText.endLine == 391 && textBox.currentLine == 392)
        {
            textBox.currentLine = 388;
            StartPuzzle();
        }

        // After the cancel text, the text box goes back to 388 and the range returns to 389 to
        // 391, so the next interaction opens the puzzle again.
        if (activateText.endLine == 394 && textBox.currentLine == 395)
        {
            textBox.currentLine = 388;
            activateText.startLine = 389;
            activateText.endLine = 391;
        }

        if (activateText.endLine == 399 && textBox.currentLine == 397 && background.sprite != render02)
        {
            dial01.gameObject.SetActive(false);
            dial02.gameObject.SetActive(false);
            dial03.gameObject.SetActive(false);
            background.sprite = render02;
        }

        if (activateText.endLine == 399 && textBox.currentLine == 398 && background.sprite != render03)
        {
            audioSource.PlayOneShot(openPiano);
            background.sprite = render03;
            keyObj.SetActive(true);
        }

        if (activateText.endLine == 399 && textBox.currentLine == 399 && activateText.scrollingText == true)
        {
            activateText.scrollingText = false;
        }
        
        if (activateText.endLine == 399 && textBox.currentLine == 400 && keyObj.activeSelf)
        {
            // Pick up the key
            keyObj.SetActive(false);

            activateText.startLine = 400;
            activateText.endLine = 400;
            activateText.ActivateText();

            audioSource.PlayOneShot(takeKey);
        }

        if (activateText.endLine == 400 && textBox.currentLine == 401 && !end)
        {
            end = true;
            StartCoroutine(Ending());
        }
    }
    #endregion

    #region Puzzle Complete
    /// <summary>
    /// Stops input, hides the arrow and starts the 396 to 399 dialogue that CheckDialogue steps
    /// through. It also saves pianoPuzzleDone, so Start shows the solved state on later loads.
    /// </summary>
    private void FinishedThePuzzle()
    {
        finished = true;
        active = false;

        activateText.startLine = 396;
        activateText.endLine = 399;

        arrow.gameObject.SetActive(false);
        activateText.ActivateText();

        ProgressManager.instance.data.pianoPuzzleDone = true;

        audioSource.PlayOneShot(unlockedSound);

        cameraBackground02.sprite = cameraRender02;
        cameraBackground03.sprite = cameraRender03;
    }

    private IEnumerator Ending()
    {
        pauze.pauzeOn();

        yield return new WaitForSeconds(0.1f);

        activateText.scrollingText = true;
        activateText.startLine = 403;
        activateText.endLine = 403;

        puzzleCamera.SetActive(false);
        gameCamera.SetActive(true);

        yield return new WaitForSeconds(0.1f);

        pauze.pauzeOff();
    }
    #endregion
}
