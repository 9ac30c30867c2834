/*
 * Runs the candle puzzle. One dialogue line switches to the puzzle camera, and the next pauses the
 * game and gives input to an eight-position cursor; the Action key lights the candle under the
 * cursor and appends its number to a digit string. After eight candles the string is compared with
 * the code saved by CandleCodeMaker: a match plays a short cutscene that raises a fence and
 * records the puzzle as done, and a mismatch fades all candles out and clears the string. Update
 * drives everything each frame through the flags puzzleActive, lightingCandle and
 * turningOffCandles, which block input and checking while a fade runs.
 */
using UnityEngine;
using System.Collections;
using UnityEngine.UI;

public class CandlePuzzle : MonoBehaviour
{
    private Animator playerAnim;

    private PauzeGame pauze;

    public GameObject mainCamera;
    public GameObject puzzleCamera;
    public GameObject camera01;

    /// <summary>
    /// Indexed by cursorPos, so it needs eight entries in the same order as the cursor spots below;
    /// a candle's number is its index plus one.
    /// </summary>
    public Image[] candles;
    public Transform cursor;

    public bool puzzleActive;

    private ActivateTextAtLine activateText;
    private TextBoxManager textBox;

    private Settings settings;
    /// <summary>
    /// Cursor spots for cursorPos 0 to 7 in a three-three-two layout: 0 to 2 are the top row, 3 to
    /// 5 the middle row, and 6 and 7 the bottom row.
    /// </summary>
    private Vector3 cursorPos01 = new Vector3(-118, 58, 0);
    private Vector3 cursorPos02 = new Vector3(0, 96, 0);
    private Vector3 cursorPos03 = new Vector3(114, 58, 0);
    private Vector3 cursorPos04 = new Vector3(-170, -42, 0);
    private Vector3 cursorPos05 = new Vector3(0, -14, 0);
    private Vector3 cursorPos06 = new Vector3(166, -42, 0);
    private Vector3 cursorPos07 = new Vector3(-86, -148, 0);
    private Vector3 cursorPos08 = new Vector3(86, -148, 0);

    public int cursorPos;
    private bool buttonPressed;

    public bool lightingCandle;
    public bool turningOffCandles;
    public Image currentSelectedCandle;

    /// <summary>
    /// Digits entered so far, behind a leading 0 so that int.Parse always gets a number; e.g.
    /// "0318" after candles 3, 1 and 8.
    /// </summary>
    public string result;

    public Image background;
    public Sprite newBackground;

    public GameObject candleLight;

    private bool moveFence;
    public Transform smallFence;

    /// <summary>
    /// Opacity of the candle under the cursor when Action was pressed; LightCandle ignores a candle
    /// that is already at full opacity.
    /// </summary>
    public float alpha;

    /// <summary>
    /// Keeps TurnedOffCandles from being started again on every frame while the fade-out runs.
    /// </summary>
    private bool fixer;

    public GameObject fenceCollision;

    private AudioSource audioSource;
    public AudioClip candleOnSound;
    public AudioClip fenceOpenSound;

    // Use this for initialization
    void Start()
    {
        playerAnim = GameObject.FindWithTag("Player").GetComponentInChildren<Animator>();

        pauze = GameObject.FindGameObjectWithTag("PersistenceManager").gameObject.GetComponent<PauzeGame>();

        activateText = this.GetComponent<ActivateTextAtLine>();
        textBox = activateText.theTextBox;

        settings = GameObject.FindGameObjectWithTag("PersistenceManager").gameObject.GetComponent<Settings>();
        audioSource = GameObject.FindWithTag("PlayerUI").GetComponent<AudioSource>();
        result = "0";

        if (ProgressManager.instance.data.candlePuzzleDone)
        {
            background.sprite = newBackground;
            activateText.startLine = 602;
            activateText.endLine = 602;
            candleLight.SetActive(true);
            smallFence.position = new Vector3(smallFence.position.x, 5.937f, smallFence.position.z);
            fenceCollision.SetActive(false);
        }
    }
	
	// Update is called once per frame
	void Update ()
    {
        if (textBox.currentLine == 597 && mainCamera.activeSelf == true)
        {
            mainCamera.SetActive(false);
            puzzleCamera.SetActive(true);
        }

        if (textBox.currentLine == 598 && !puzzleActive)
        {
            textBox.currentLine = 593;
            pauze.pauzeOn();
            StartCoroutine(WaitToStart());
        }

        if (puzzleActive)
        {
            ControllingThePuzzle();
            // Checking waits until any fade-in or fade-out finishes, so the eighth candle is fully
            // lit before the verdict, and a wrong entry is not checked again while it fades out.
            if (!lightingCandle && !turningOffCandles)
                CheckResult();
            ChangingCandleAlpha();
            if (this.cursor.gameObject.activeSelf == false)
                this.cursor.gameObject.SetActive(true);
        }
        else
        {
            if (this.cursor.gameObject.activeSelf == true)
                this.cursor.gameObject.SetActive(false);
        }

        // Raises the fence at 0.5 units per second until it passes 5.937, the same height Start
        // uses for a solved puzzle.
        if (moveFence == true)
        {
            smallFence.position = new Vector3(smallFence.position.x, smallFence.position.y + 0.5f * Time.deltaTime, smallFence.position.z);
            if (smallFence.position.y > 5.937f)
                moveFence = false;
        }
	}

    /// <summary>
    /// Cancel path: the cameras switch back at once, but unpausing waits 0.2 s, and the current
    /// attempt is thrown away.
    /// </summary>
    void StopPuzzle()
    {
        mainCamera.SetActive(true);
        puzzleCamera.SetActive(false);
        StartCoroutine(StoppingBreak());
        puzzleActive = false;

        this.ResetCandles();
    }

    IEnumerator StoppingBreak()
    {
        yield return new WaitForSeconds(0.2f);
        pauze.pauzeOff();
    }

    /// <summary>
    /// Clears the attempt: the cursor goes back to slot 0, the string back to "0", and every candle
    /// becomes fully transparent.
    /// </summary>
    void ResetCandles()
    {
        cursorPos = 0;
        cursor.localPosition = cursorPos01;
        currentSelectedCandle = null;
        result = "0";

        foreach (Image img in candles)
            img.color = new Color(1, 1, 1, 0);
    }

    void ControllingThePuzzle()
    {
	    // Snaps the cursor graphic to the spot for cursorPos; a cursorPos outside 0 to 7 leaves it
	    // where it is.
	    if (cursorPos == 0 && cursor.localPosition != cursorPos01)
	    {
		    cursor.localPosition = cursorPos01;
	    }
	    if (cursorPos == 1 && cursor.localPosition != cursorPos02)
	    {
		    cursor.localPosition = cursorPos02;
	    }
	    if (cursorPos == 2 && cursor.localPosition != cursorPos03)
	    {
		    cursor.localPosition = cursorPos03;
	    }
	    if (cursorPos == 3 && cursor.localPosition != cursorPos04)
	    {
		    cursor.localPosition = cursorPos04;
	    }
	    if (cursorPos == 4 && cursor.localPosition != cursorPos05)
	    {
		    cursor.localPosition = cursorPos05;
	    }
	    if (cursorPos == 5 && cursor.localPosition != cursorPos06)
	    {
		    cursor.localPosition = cursorPos06;
	    }
	    if (cursorPos == 6 && cursor.localPosition != cursorPos07)
	    {
		    cursor.localPosition = cursorPos07;
	    }
	    if (cursorPos == 7 && cursor.localPosition != cursorPos08)
	    {
		    cursor.localPosition = cursorPos08;
	    }

        // buttonPressed clears only when every axis of the active scheme is centred, so a held
        // direction moves the cursor one step, not one per frame. The custom axes count under every
        // layout; keyboardAlt above 0 adds WASD, below 0 ZQSD.
        if (settings.keyboardAlt == 0 &&
            Input.GetAxis(settings.customHorizontalAxis) == 0 &&
            Input.GetAxis(settings.customVerticalAxis) == 0 &&
            Input.GetAxis("Horizontal") == 0 &&
            Input.GetAxis("Vertical") == 0)
            buttonPressed = false;

        if (settings.keyboardAlt > 0 &&
            Input.GetAxis("Horizontal_WASD") == 0 &&
            Input.GetAxis("Vertical_WASD") == 0 &&
            Input.GetAxis(settings.customHorizontalAxis) == 0 &&
            Input.GetAxis(settings.customVerticalAxis) == 0 &&
            Input.GetAxis("Horizontal") == 0 &&
            Input.GetAxis("Vertical") == 0)
            buttonPressed = false;

        if (settings.keyboardAlt < 0 &&
            Input.GetAxis("Horizontal_ZQSD") == 0 &&
            Input.GetAxis("Vertical_ZQSD") == 0 &&
            Input.GetAxis(settings.customHorizontalAxis) == 0 &&
            Input.GetAxis(settings.customVerticalAxis) == 0 &&
            Input.GetAxis("Horizontal") == 0 &&
            Input.GetAxis("Vertical") == 0)
            buttonPressed = false;

	    // Input is read only when no fade is running and the previous push has been released. The
	    // default axes are always read; the WASD or ZQSD axes are read only when keyboardAlt has
	    // the matching sign.
	    if (lightingCandle == false && turningOffCandles == false && !buttonPressed)
        {
		    if (Input.GetAxis("Vertical") < -0.1f)
            {
                MoveCursorDown();
                buttonPressed = true;
		    }
		
            if (Input.GetAxis("Vertical") > 0.1f)
            {
                MoveCursorUp();
                buttonPressed = true;
		    }

            if (settings.keyboardAlt > 0)
            {
                if (Input.GetAxis("Vertical_WASD") < -0.1f)
                {
                    MoveCursorDown();
                    buttonPressed = true;
                }

                if (Input.GetAxis("Vertical_WASD") > 0.1f)
                {
                    MoveCursorUp();
                    buttonPressed = true;
                }
            }

            else if (settings.keyboardAlt < 0)
            {
                if (Input.GetAxis("Vertical_ZQSD") < -0.1f)
                {
                    MoveCursorDown();
                    buttonPressed = true;
                }

                if (Input.GetAxis("Vertical_ZQSD") > 0.1f)
                {
                    MoveCursorUp();
                    buttonPressed = true;
                }
            }

            // The custom vertical axis is read only if nothing else moved the cursor this frame; a
            // negative verticalAxis setting reverses its direction.
            if (settings.verticalAxis > 0 && !buttonPressed)
            {
                if (Input.GetAxis(settings.customVerticalAxis) > 0.1f)
                {
                    MoveCursorUp();
                    buttonPressed = true;
                }
                if (Input.GetAxis(settings.customVerticalAxis) < -0.1f)
                {
                    MoveCursorDown();
                    buttonPressed = true;
                }
            }
            if (settings.verticalAxis < 0 && !buttonPressed)
            {
                if (Input.GetAxis(settings.customVerticalAxis) < -0.1f)
                {
                    MoveCursorUp();
                    buttonPressed = true;
                }
                if (Input.GetAxis(settings.customVerticalAxis) > 0.1f)
                {
                    MoveCursorDown();
                    buttonPressed = true;
                }
            }
            if (Input.GetAxis("Horizontal") < -0.1f)
            {
                MoveCursorLeft();
                buttonPressed = true;
            }
                
            if (Input.GetAxis("Horizontal") > 0.1f)
            {
                MoveCursorRight();
                buttonPressed = true;
            }

            if (settings.keyboardAlt > 0)
            {
                if (Input.GetAxis("Horizontal_WASD") < -0.1f)
                {
                    MoveCursorLeft();
                    buttonPressed = true;
                }

                if (Input.GetAxis("Horizontal_WASD") > 0.1f)
                {
                    MoveCursorRight();
                    buttonPressed = true;
                }
            }

            else if (settings.keyboardAlt < 0)
            {
                if (Input.GetAxis("Horizontal_ZQSD") < -0.1f)
                {
                    MoveCursorLeft();
                    buttonPressed = true;
                }

                if (Input.GetAxis("Horizontal_ZQSD") > 0.1f)
                {
                    MoveCursorRight();
                    buttonPressed = true;
                }
            }

            // The custom horizontal axis needs a push past 0.5 rather than 0.1, and a negative
            // horizontalAxis setting reverses it; unlike the vertical case, it is read even if
            // another axis already moved the cursor.
            if (settings.horizontalAxis > 0)
            {
                if (Input.GetAxis(settings.customHorizontalAxis) > 0.5f)
                {
                    MoveCursorRight();
                    buttonPressed = true;
                }
                if (Input.GetAxis(settings.customHorizontalAxis) < -0.5f)
                {
                    MoveCursorLeft();
                    buttonPressed = true;
                }
            }
            if (settings.horizontalAxis < 0)
            {
                if (Input.GetAxis(settings.customHorizontalAxis) < -0.5f)
                {
                    MoveCursorRight();
                    buttonPressed = true;
                }
                if (Input.GetAxis(settings.customHorizontalAxis) > 0.5f)
                {
                    MoveCursorLeft();
                    buttonPressed = true;
                }
            }
            if (Input.GetKeyDown(settings.keys["Cancel"]))
            {
                StopPuzzle();
            }

            // Stores the selected candle's opacity before LightCandle runs, so that an already lit
            // candle can be refused.
            if (Input.GetKeyDown(settings.keys["Action"]))
            {
                this.alpha = candles[cursorPos].color.a;
                LightCandle();
                buttonPressed = true;
            }
	    }
    }

    /// <summary>
    /// Moves up one row: from the middle row to the spot above it, from bottom-left 6 to 3 and from
    /// bottom-right 7 to 5; the top row stays put.
    /// </summary>
    void MoveCursorUp()
    {
        if (cursorPos == 3)
            cursorPos = 0;
        else if (cursorPos == 4)
            cursorPos = 1;
        else if (cursorPos == 5)
            cursorPos = 2;
        else if (cursorPos == 6)
            cursorPos = 3;
        else if (cursorPos == 7)
            cursorPos = 5;
    }

    /// <summary>
    /// Moves down one row: from the top row to the spot below; both 3 and 4 lead to 6, and 5 leads
    /// to 7; the bottom row stays put.
    /// </summary>
    void MoveCursorDown()
    {
        if (cursorPos == 0)
            cursorPos = 3;
        else if (cursorPos == 1)
            cursorPos = 4;
        else if (cursorPos == 2)
            cursorPos = 5;
        else if (cursorPos == 3)
            cursorPos = 6;
        else if (cursorPos == 4)
            cursorPos = 6;
        else if (cursorPos == 5)
            cursorPos = 7;
    }

    /// <summary>
    /// Steps left within a row; the leftmost spot of each row (0, 3, 6) stays put.
    /// </summary>
    void MoveCursorLeft()
    {
        if (cursorPos == 1)
            cursorPos = 0;
        else if (cursorPos == 2)
            cursorPos = 1;
        else if (cursorPos == 4)
            cursorPos = 3;
        else if (cursorPos == 5)
            cursorPos = 4;
        else if (cursorPos == 7)
            cursorPos = 6;
    }

    /// <summary>
    /// Steps right within a row; the rightmost spot of each row (2, 5, 7) stays put.
    /// </summary>
    void MoveCursorRight()
    {
        if (cursorPos == 0)
            cursorPos = 1;
        else if (cursorPos == 1)
            cursorPos = 2;
        else if (cursorPos == 3)
            cursorPos = 4;
        else if (cursorPos == 4)
            cursorPos = 5;
        else if (cursorPos == 6)
            cursorPos = 7;
    }

    /// <summary>
    /// Only a candle below full opacity counts. The digit cursorPos + 1 is appended, e.g. cursorPos
    /// 2 adds "3", and lightingCandle then blocks input and checking until the fade-in ends.
    /// </summary>
    void LightCandle()
    {
	    if (alpha != 1)
		{
			result += (cursorPos + 1).ToString();
			print("Doing Action");
			currentSelectedCandle = candles[cursorPos];
			lightingCandle = true;
            audioSource.PlayOneShot(candleOnSound);
			
		}
    }

    void ChangingCandleAlpha()
    {
	    if (lightingCandle == true)
		{
			// The fade-in adds 3.5 alpha per second and snaps to 1 once past 0.9, which takes
			// about a quarter second from 0.
			currentSelectedCandle.color = new Color(1,1,1,currentSelectedCandle.color.a + 3.5f * Time.deltaTime);
			if (currentSelectedCandle.color.a > 0.9f)
			{
				currentSelectedCandle.color = new Color(1,1,1,1);
				lightingCandle = false;
			}
		}
		
		if (turningOffCandles == true)
		{
			foreach(Image img in candles)
				
			{
				// Every candle loses 1.7 alpha per second and snaps to 0 below 0.1, which takes
				// about 0.53 s from full; TurnedOffCandles stops the fade after 1 s.
				img.color = new Color(1,1,1,img.color.a - 1.7f * Time.deltaTime);
				if (img.color.a < 0.1f)
					img.color = new Color(1,1,1,0);
			}
            if (!this.fixer)
            {
                this.fixer = true;
                StartCoroutine(TurnedOffCandles());
            }
		}
    }

    void CheckResult()
    {
        // A complete entry has eight digits, so the string only exceeds 9999999 once the eighth
        // candle is added; with the leading "0", "031825467" parses as 31825467.
        if (int.Parse(result) > 9999999)
        {
            if (int.Parse(result) == ProgressManager.instance.data.candleCode)
            {
                print("Finished");
                // Turning puzzleActive off stops input and hides the cursor; the game stays paused
                // until the cutscene ends.
                this.puzzleActive = false;
                StartCoroutine(EndingCutscene());
                ProgressManager.instance.data.candlePuzzleDone = true;
            }

            // A wrong order fades every candle out. The string keeps its eight digits until
            // TurnedOffCandles clears it, and checking is skipped in the meantime.
            if (int.Parse(result) != ProgressManager.instance.data.candleCode)
            {
                lightingCandle = false;
                turningOffCandles = true;
            }
        }
    }

    /// <summary>
    /// Timeline: after 0.5 s it shows the scene through camera01 and applies the solved visuals;
    /// after another 0.5 s it starts raising the fence with its sound; after 2 s it returns to the
    /// main camera; and after 0.2 s more it unpauses and removes the fence collider.
    /// </summary>
    IEnumerator EndingCutscene()
    {
        yield return new WaitForSeconds(0.5f);
        puzzleCamera.SetActive(false);
        camera01.SetActive(true);
        background.sprite = newBackground;
        activateText.startLine = 602;
        activateText.endLine = 602;
        candleLight.SetActive(true);
        yield return new WaitForSeconds(0.5f);
        moveFence = true;
        audioSource.PlayOneShot(fenceOpenSound, 0.7f);
        yield return new WaitForSeconds(2f);
        camera01.SetActive(false);
        mainCamera.SetActive(true);
        yield return new WaitForSeconds(0.2f);
        pauze.pauzeOff();
        fenceCollision.SetActive(false);
    }

    IEnumerator WaitToStart()
    {
        yield return new WaitForSeconds(0.2f);
        puzzleActive = true;
        // Gives currentSelectedCandle a value from the start of each session.
        currentSelectedCandle = candles[0];
    }

    IEnumerator TurnedOffCandles()
    {
        // The 1 s wait outlasts the fade-out, so every candle is at 0 when the fade stops and the
        // entry is cleared; fixer is released 0.1 s later so that a later wrong entry can start
        // this again.
        yield return new WaitForSeconds(1f);
        turningOffCandles = false;
        result = "0";
        yield return new WaitForSeconds(0.1f);
        fixer = false;
    }
}
