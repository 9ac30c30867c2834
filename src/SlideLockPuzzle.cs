/*
 * Runs a sliding-bolt lock puzzle: two keys step between fixed x columns and slide along z, and in
 * each column a key drags one of three blocks, whose positions then decide where the keys may
 * cross. A depth value moves the puzzle from inactive (0) to picking a bolt with on-screen buttons
 * (1) to steering the picked key (2), and the Cancel key steps back one level. A sideways move
 * only picks a target; the key then glides there over several frames, and a refused move plays a
 * short bounce out and back, with input ignored until either finishes. The puzzle opens when the
 * player's text box reaches set line values. Once both keys reach their end columns a timed
 * sequence plays sounds, fades out and loads the next scene, while leaving early puts every piece
 * back where Start found it.
 */
using System.Collections;
using UnityEngine;
using UnityEngine.SceneManagement;
using UnityEngine.EventSystems;
using UnityEngine.UI;

public class SlideLockPuzzle : MonoBehaviour
{
    /// <summary>
    /// Soft pause owner: switched on while the puzzle is open and switched off by ExitWait after
    /// leaving.
    /// </summary>
    private PauzeGame pauze;
    /// <summary>
    /// Supplies the Cancel key binding and the custom axis names and direction signs that Update
    /// reads.
    /// </summary>
    private Settings settings;

    /// <summary>
    /// Keys and blocks are only ever read and written through localPosition, so all the numbers
    /// below are local-space values.
    /// </summary>
    public Transform key01;
    public Transform key02;
    public Transform block01;
    public Transform block02;
    public Transform block03;
    /// <summary>
    /// The x columns a key can occupy. MoveRight steps toward lockPos04 and then the end columns
    /// (decreasing x), and MoveLeft steps back. Keys are compared with == against these, so a key
    /// counts as being in a column only at exactly this value.
    /// </summary>
    private float lockPos01 = 0.004157409f;
    private float lockPos02 = 0.00226f;
    /// <summary>
    /// lockPos03 has no initializer, so it holds the float default 0 and the third column sits at x
    /// = 0.
    /// </summary>
    private float lockPos03;
    private float lockPos04 = -0.0022f;
    /// <summary>
    /// Final x for key01 and key02 respectively; Finished requires both keys to sit exactly on
    /// these.
    /// </summary>
    private float endPos01 = -0.00707f;
    private float endPos02 = -0.00587f;
    /// <summary>
    /// currentSelectedKey is the key that input moves and is null outside depth 2. theOtherKey is
    /// refreshed each frame in Update and is used to refuse a move into a column the unselected key
    /// holds.
    /// </summary>
    private Transform currentSelectedKey;
    private Transform theOtherKey;

    /// <summary>
    /// nextPos is the target of a glide or the outer point of a bounce; lastPos is where a bounce
    /// returns to.
    /// </summary>
    private Vector3 nextPos;
    private Vector3 lastPos;
    /// <summary>
    /// True while the selected key glides toward nextPos; set by the horizontal moves and cleared
    /// in MovingToNext.
    /// </summary>
    private bool moveToNext;
    /// <summary>
    /// Bounce state: 0 idle, 1 moving out to nextPos, 2 returning to lastPos. Update reads no
    /// movement input unless this is 0.
    /// </summary>
    private int blockedMove;

    public GameObject gameCamera;
    public GameObject puzzleCamera;

    /// <summary>
    /// 0 puzzle closed, 1 choosing a bolt with the buttons, 2 moving the chosen key. Only
    /// Bolt01Button/Bolt02Button raise it to 2, and only Cancel or ExitPuzzle lower it.
    /// </summary>
    private int puzzleDepth;
    public GameObject arrow01;
    public GameObject arrow02;
    /// <summary>
    /// Captured in Start and written back by ExitPuzzle, so leaving the puzzle discards any
    /// progress.
    /// </summary>
    private Vector3 key01Start;
    private Vector3 key02Start;
    private Vector3 block01Start;
    private Vector3 block02Start;
    private Vector3 block03Start;

    public GameObject boltButton01;
    public GameObject boltButton02;
    public GameObject exitButton;

    /// <summary>
    /// Its currentLine value drives the camera swap and the puzzle opening in Update.
    /// </summary>
    private TextBoxManager textBox;

    /// <summary>
    /// Button that WaitForSelection focuses. It follows the last bolt picked and resets to
    /// boltButton01 on exit.
    /// </summary>
    private GameObject lastSelectedButton;

    /// <summary>
    /// dead makes Update only mute the bolt sound and return. finished is set once by Finished; it
    /// blocks all further input and keeps the end sequence from starting twice.
    /// </summary>
    public bool dead;
    public bool finished;
    public GameObject buttons;

    Animator playerAnim;

    /// <summary>
    /// audioSource sits on the PlayerUI-tagged object and is used only for one-shot clips.
    /// boltAudio is this object's own source, started and stopped as keys slide.
    /// </summary>
    private AudioSource audioSource;
    public AudioClip unlockSound;
    public AudioClip openDoorSound;
    public AudioClip moveBolt;
    public AudioClip boltHit;
    private AudioSource boltAudio;

    /// <summary>
    /// Saves the starting poses and looks up the shared objects. GameObject.Find returns null when
    /// nothing matches, so a missing ScenePersistenceManager fails here with a null reference.
    /// </summary>
    void Start()
    {
        key01Start = key01.localPosition;
        key02Start = key02.localPosition;
        block01Start = block01.localPosition;
        block02Start = block02.localPosition;
        block03Start = block03.localPosition;

        pauze = GameObject.Find("ScenePersistenceManager").gameObject.GetComponent<PauzeGame>();
        settings = GameObject.Find("ScenePersistenceManager").gameObject.GetComponent<Settings>();

        textBox = GameObject.FindWithTag("Player").GetComponentInChildren<TextBoxManager>();

        playerAnim = GameObject.FindWithTag("Player").GetComponentInChildren<Animator>();

        // Entering this scene marks the trap as under way (1); a revisit after the corridor
        // cutscene keeps 2, so that cutscene does not play again.
        if (ProgressManager.instance.data.sandwichState < 2)
            ProgressManager.instance.data.sandwichState = 1;

        // The first bolt button is the one focused when the puzzle first opens.
        lastSelectedButton = boltButton01;

        audioSource = GameObject.FindWithTag("PlayerUI").GetComponent<AudioSource>();
        boltAudio = GetComponent<AudioSource>();
    }

    /// <summary>
    /// Order each frame: movement input (only when idle), then MovingToNext advances any glide or
    /// bounce, then UI refresh, then the finish check, then bookkeeping for theOtherKey, the pause,
    /// the button panel and the dialogue triggers.
    /// </summary>
    void Update()
    {
        if (!dead)
        {
            // Input, including Cancel, is not read while a glide or bounce runs or after
            // finishing, so nothing can redirect a key mid-move.
            if (moveToNext == false && blockedMove == 0 && !finished)
            {
                // Cancel at depth 0 falls through both branches of Cancel and does nothing.
                if (Input.GetKeyDown(settings.keys["Cancel"]))
                {
                    Cancel();
                }

                // Standard axes use a 0.1 dead zone. Each enabled source below is checked on its
                // own, so two sources held the same way call the same move twice in one frame, and
                // a vertical slide then covers twice the distance.
                if (puzzleDepth == 2)
                {
                    if (Input.GetAxis("Horizontal") > 0.1)
                    {
                        MoveRight();
                    }

                    if (Input.GetAxis("Horizontal") < -0.1)
                    {
                        MoveLeft();
                    }

                    if (Input.GetAxis("Vertical") > 0.1)
                    {
                        MoveUp();
                    }

                    if (Input.GetAxis("Vertical") < -0.1)
                    {
                        MoveDown();
                    }

                    // Custom axes use a 0.5 threshold, and the sign of settings.horizontalAxis
                    // sets their direction: positive keeps it, negative swaps left and right, zero
                    // turns this source off. Example: horizontalAxis −1 with the custom axis at
                    // 0.8 calls MoveLeft.
                    if (settings.horizontalAxis > 0)
                    {
                        if (Input.GetAxis(settings.customHorizontalAxis) > 0.5f)
                        {
                            MoveRight();
                        }

                        if (Input.GetAxis(settings.customHorizontalAxis) < -0.5f)
                        {
                            MoveLeft();
                        }
                    }

                    if (settings.horizontalAxis < 0)
                    {
                        if (Input.GetAxis(settings.customHorizontalAxis) < -0.5f)
                        {
                            MoveRight();
                        }

                        if (Input.GetAxis(settings.customHorizontalAxis) > 0.5f)
                        {
                            MoveLeft();
                        }
                    }

                    // Same sign scheme as the horizontal custom axis: a negative verticalAxis
                    // swaps up and down, and zero ignores the axis.
                    if (settings.verticalAxis > 0)
                    {
                        if (Input.GetAxis(settings.customVerticalAxis) > 0.5f)
                        {
                            MoveUp();
                        }

                        if (Input.GetAxis(settings.customVerticalAxis) < -0.5f)
                        {
                            MoveDown();
                        }
                    }

                    if (settings.verticalAxis < 0)
                    {
                        if (Input.GetAxis(settings.customVerticalAxis) < -0.5f)
                        {
                            MoveUp();
                        }

                        if (Input.GetAxis(settings.customVerticalAxis) > 0.5f)
                        {
                            MoveDown();
                        }
                    }

                    // keyboardAlt picks one alternative key layout: positive reads the WASD axes,
                    // negative the ZQSD axes, zero neither.
                    if (settings.keyboardAlt > 0)
                    {
                        if (Input.GetAxis("Horizontal_WASD") > 0.1)
                        {
                            MoveRight();
                        }

                        if (Input.GetAxis("Horizontal_WASD") < -0.1)
                        {
                            MoveLeft();
                        }

                        if (Input.GetAxis("Vertical_WASD") > 0.1)
                        {
                            MoveUp();
                        }

                        if (Input.GetAxis("Vertical_WASD") < -0.1)
                        {
                            MoveDown();
                        }
                    }
                    else if (settings.keyboardAlt < 0)
                    {
                        if (Input.GetAxis("Horizontal_ZQSD") > 0.1)
                        {
                            MoveRight();
                        }

                        if (Input.GetAxis("Horizontal_ZQSD") < -0.1)
                        {
                            MoveLeft();
                        }

                        if (Input.GetAxis("Vertical_ZQSD") > 0.1)
                        {
                            MoveUp();
                        }

                        if (Input.GetAxis("Vertical_ZQSD") < -0.1)
                        {
                            MoveDown();
                        }
                    }
                }

                // Stops the slide sound once every axis the current layout reads is at rest. With
                // keyboardAlt 0 the custom axes are checked; otherwise the matching WASD or ZQSD
                // pair is checked together with the standard axes.
                if (puzzleDepth == 2)
                {
                    if (settings.keyboardAlt == 0 &&
                    Input.GetAxis(settings.customVerticalAxis) == 0 &&
                    Input.GetAxis(settings.customHorizontalAxis) == 0 &&
                    Input.GetAxis("Horizontal") == 0 &&
                    Input.GetAxis("Vertical") == 0)
                    {
                        boltAudio.Stop();
                    }
                    else if (settings.keyboardAlt > 0 &&
                    Input.GetAxis("Horizontal_WASD") == 0 &&
                    Input.GetAxis("Vertical_WASD") == 0 &&
                    Input.GetAxis("Horizontal") == 0 &&
                    Input.GetAxis("Vertical") == 0)
                    {
                        boltAudio.Stop();
                    }
                    else if (settings.keyboardAlt < 0 &&
                    Input.GetAxis("Horizontal_ZQSD") == 0 &&
                    Input.GetAxis("Vertical_ZQSD") == 0 &&
                    Input.GetAxis("Horizontal") == 0 &&
                    Input.GetAxis("Vertical") == 0)
                    {
                        boltAudio.Stop();
                    }
                }
                else if (puzzleDepth != 2)
                {
                    boltAudio.Stop();
                }
            }
        }
        else
        {
            // The volume is zeroed rather than the source stopped, and the return skips movement,
            // UI and the finish check for as long as dead stays true.
            if (boltAudio.volume != 0)
            {
                boltAudio.volume = 0;
            }
            return;
        }

        // Runs even at depth 0 or 1; it only moves a key while a glide or bounce is pending.
        MovingToNext();

        UIElements();

        Finished();

        // When no key is selected neither branch matches and theOtherKey keeps its previous value.
        if (currentSelectedKey == key01 && theOtherKey != key02)
        {
            theOtherKey = key02;
        }
        else if (currentSelectedKey == key02 && theOtherKey != key01)
        {
            theOtherKey = key01;
        }

        // Turns the soft pause back on whenever it is off while the puzzle is open at depth 1 or
        // 2.
        if (puzzleDepth > 0 && pauze.softPauzed == false)
        {
            pauze.SoftPauzeOn();
        }

        // The button panel is shown only at depth 1, toggled only when its state differs.
        if (puzzleDepth != 1 && buttons.activeSelf)
        {
            buttons.SetActive(false);
        }
        else if (puzzleDepth == 1 && !buttons.activeSelf)
        {
            buttons.SetActive(true);
        }

        // When the text box reaches line value 409, the view switches from the game camera to the
        // puzzle camera.
        if (textBox.currentLine == 409 && gameCamera.activeSelf)
        {
            gameCamera.SetActive(false);
            puzzleCamera.SetActive(true);
        }

        // At line value 411 the puzzle opens at depth 1. currentLine is then moved to 385, and the
        // depth check keeps this branch from repeating while the puzzle is open; the saved button
        // is focused after a short wait.
        if (textBox.currentLine == 411 && puzzleDepth == 0)
        {
            puzzleDepth = 1;
            pauze.SoftPauzeOn();
            textBox.currentLine = 385;
            StartCoroutine(WaitForSelection());
        }
    }

    /// <summary>
    /// Tries to step the selected key one column further right. Only the branch whose column equals
    /// the key's exact x runs, since x does not change until MovingToNext moves the key. A step is
    /// allowed when the block that the target column drives already sits, within ±0.0003, at the z
    /// the key would give it there, and the other key is not in that column. Success starts a
    /// glide; refusal sets up a bounce.
    /// </summary>
    private void MoveRight()
    {
        if (currentSelectedKey.localPosition.x == lockPos01)
        {
            // Column 2 drives block01 at key z − 0.00107. Example: key z 0.0012 and block01 z
            // 0.00015: 0.0012 − 0.00107 = 0.00013 is within 0.0003, so the key glides to lockPos02
            // at z 0.00015 + 0.00107 = 0.00122, lining up exactly with the block.
            if ((block01.localPosition.z < (currentSelectedKey.localPosition.z - 0.00107f) + 0.0003f) && (block01.localPosition.z > (currentSelectedKey.localPosition.z - 0.00107f) - 0.0003f))
            {
                // From column 1, key01 is never refused here, while key02 is refused when key01
                // already sits on lockPos02.
                if (currentSelectedKey == key01 || (currentSelectedKey == key02 && key01.localPosition.x != lockPos02))
                {
                    nextPos = new Vector3(lockPos02, currentSelectedKey.localPosition.y, block01.localPosition.z + 0.00107f);
                    moveToNext = true;
                    if (!boltAudio.isPlaying)
                    {
                        boltAudio.Play();
                    }
                }
                else
                {
                    // Bounce: remember the current pose and aim 0.0008 in the direction of the
                    // move (toward smaller x), then MovingToNext brings the key back.
                    lastPos = currentSelectedKey.localPosition;
                    nextPos = new Vector3(currentSelectedKey.localPosition.x - 0.0008f, currentSelectedKey.localPosition.y, currentSelectedKey.localPosition.z);
                    blockedMove = 1;
                    if (!boltAudio.isPlaying)
                    {
                        boltAudio.Play();
                    }
                }
            }
            else
            {
                // When block01 is out of line, the bounce target comes from the column rather than
                // the key: lockPos02 + 0.00095, about 0.00095 from lockPos01.
                lastPos = currentSelectedKey.localPosition;
                nextPos = new Vector3(lockPos02 + 0.00095f, currentSelectedKey.localPosition.y, currentSelectedKey.localPosition.z);
                blockedMove = 1;
                if (!boltAudio.isPlaying)
                {
                    boltAudio.Play();
                }
            }
        }

        if (currentSelectedKey.localPosition.x == lockPos02)
        {
            // Column 3 drives block02 at key z + 0.002458, so the key arrives at block02.z −
            // 0.002458.
            if ((block02.localPosition.z < (currentSelectedKey.localPosition.z + 0.002458f) + 0.0003f) && (block02.localPosition.z > (currentSelectedKey.localPosition.z + 0.002458f) - 0.0003f))
            {
                if (theOtherKey.localPosition.x != lockPos03)
                {
                    nextPos = new Vector3(lockPos03, currentSelectedKey.localPosition.y, block02.localPosition.z - 0.002458f);
                    moveToNext = true;
                    if (!boltAudio.isPlaying)
                    {
                        boltAudio.Play();
                    }
                }
                else
                {
                    lastPos = currentSelectedKey.localPosition;
                    nextPos = new Vector3(currentSelectedKey.localPosition.x - 0.0008f, currentSelectedKey.localPosition.y, currentSelectedKey.localPosition.z);
                    blockedMove = 1;
                    if (!boltAudio.isPlaying)
                    {
                        boltAudio.Play();
                    }
                }
            }
            else
            {
                lastPos = currentSelectedKey.localPosition;
                nextPos = new Vector3(currentSelectedKey.localPosition.x - 0.0008f, currentSelectedKey.localPosition.y, currentSelectedKey.localPosition.z);
                blockedMove = 1;
                if (!boltAudio.isPlaying)
                {
                    boltAudio.Play();
                }
            }
        }

        if (currentSelectedKey.localPosition.x == lockPos03)
        {
            // Column 4 drives block03 at key z − 0.00114, so the key arrives at block03.z +
            // 0.00114.
            if ((block03.localPosition.z < (currentSelectedKey.localPosition.z - 0.00114f) + 0.0003f) && (block03.localPosition.z > (currentSelectedKey.localPosition.z - 0.00114f) - 0.0003f))
            {
                if (theOtherKey.localPosition.x != lockPos04)
                {
                    nextPos = new Vector3(lockPos04, currentSelectedKey.localPosition.y, block03.localPosition.z + 0.00114f);
                    moveToNext = true;
                    if (!boltAudio.isPlaying)
                    {
                        boltAudio.Play();
                    }
                }
                else
                {
                    lastPos = currentSelectedKey.localPosition;
                    nextPos = new Vector3(currentSelectedKey.localPosition.x - 0.0008f, currentSelectedKey.localPosition.y, currentSelectedKey.localPosition.z);
                    blockedMove = 1;
                    if (!boltAudio.isPlaying)
                    {
                        boltAudio.Play();
                    }
                }
            }
            else
            {
                lastPos = currentSelectedKey.localPosition;
                nextPos = new Vector3(currentSelectedKey.localPosition.x - 0.0008f, currentSelectedKey.localPosition.y, currentSelectedKey.localPosition.z);
                blockedMove = 1;
                if (!boltAudio.isPlaying)
                {
                    boltAudio.Play();
                }
            }
        }

        if (currentSelectedKey.localPosition.x == lockPos04)
        {
            // From lockPos04 the key leaves for its own end column only when block03 lies strictly
            // between −0.00099 and −0.000825. Both keys end at z 0.00024, which is 0.00114 above a
            // block03 of −0.0009, the middle of that range. The other key is not checked here.
            if ((block03.localPosition.z < -0.000825f) && (block03.localPosition.z > -0.00099f))
            {
                if (currentSelectedKey == key01)
                {
                    nextPos = new Vector3(endPos01, currentSelectedKey.localPosition.y, 0.00024f);
                }
                else if (currentSelectedKey == key02)
                {
                    nextPos = new Vector3(endPos02, currentSelectedKey.localPosition.y, 0.00024f);
                }

                moveToNext = true;
                if (!boltAudio.isPlaying)
                {
                    boltAudio.Play();
                }
            }
            else
            {
                lastPos = currentSelectedKey.localPosition;
                nextPos = new Vector3(currentSelectedKey.localPosition.x - 0.0008f, currentSelectedKey.localPosition.y, currentSelectedKey.localPosition.z);
                blockedMove = 1;
                if (!boltAudio.isPlaying)
                {
                    boltAudio.Play();
                }
            }
        }
    }

    /// <summary>
    /// Mirror of MoveRight: steps the key one column back toward lockPos01. The target column's
    /// block must line up at the offset that column uses, and the other key must not hold that
    /// column. Refusals bounce toward larger x.
    /// </summary>
    private void MoveLeft()
    {
        if (currentSelectedKey.localPosition.x == lockPos02)
        {
            // Column 1 has no block and two fixed slots instead: z 0.0012 when block01 is between
            // 0.00002 and 0.00023, and z −0.00084 when block01 is between −0.002 and −0.00175.
            // Check: 0.0012 − 0.00107 = 0.00013 and −0.00084 − 0.00107 = −0.00191 fall inside
            // those ranges. If block01 is in neither range, no branch runs and the key stays put
            // without a bounce.
            if (block01.localPosition.z < 0.00023f && block01.localPosition.z > 0.00002f)
            {
                // The upper slot is refused only when the other key is already in column 1 with z
                // above 0.
                if ((currentSelectedKey == key01 && (key02.localPosition.x != lockPos01 || !(key02.localPosition.z > 0))) || (currentSelectedKey == key02 && (key01.localPosition.x != lockPos01 || !(key01.localPosition.z > 0))))
                {
                    nextPos = new Vector3(lockPos01, currentSelectedKey.localPosition.y, 0.0012f);
                    moveToNext = true;
                    if (!boltAudio.isPlaying)
                    {
                        boltAudio.Play();
                    }
                }
                else
                {
                    lastPos = currentSelectedKey.localPosition;
                    nextPos = new Vector3(currentSelectedKey.localPosition.x + 0.0008f, currentSelectedKey.localPosition.y, currentSelectedKey.localPosition.z);
                    blockedMove = 1;
                    if (!boltAudio.isPlaying)
                    {
                        boltAudio.Play();
                    }
                }
            }

            if (block01.localPosition.z < -0.00175f && block01.localPosition.z > -0.00200f)
            {
                // The lower slot is refused only when the other key is already in column 1 with z
                // below 0.
                if ((currentSelectedKey == key01 && (key02.localPosition.x != lockPos01 || !(key02.localPosition.z < 0))) || (currentSelectedKey == key02 && (key01.localPosition.x != lockPos01 || !(key01.localPosition.z < 0))))
                {
                    nextPos = new Vector3(lockPos01, currentSelectedKey.localPosition.y, -0.00084f);
                    moveToNext = true;
                    if (!boltAudio.isPlaying)
                    {
                        boltAudio.Play();
                    }
                }
                else
                {
                    lastPos = currentSelectedKey.localPosition;
                    nextPos = new Vector3(currentSelectedKey.localPosition.x + 0.0008f, currentSelectedKey.localPosition.y, currentSelectedKey.localPosition.z);
                    blockedMove = 1;
                    if (!boltAudio.isPlaying)
                    {
                        boltAudio.Play();
                    }
                }
            }
        }

        if (currentSelectedKey.localPosition.x == lockPos03)
        {
            // Back into column 2, using block01's offset of 0.00107 as in MoveRight.
            if ((block01.localPosition.z < (currentSelectedKey.localPosition.z - 0.00107f) + 0.0003f) && (block01.localPosition.z > (currentSelectedKey.localPosition.z - 0.00107f) - 0.0003f))
            {
                if (theOtherKey.localPosition.x != lockPos02)
                {
                    nextPos = new Vector3(lockPos02, currentSelectedKey.localPosition.y, block01.localPosition.z + 0.00107f);
                    moveToNext = true;
                    if (!boltAudio.isPlaying)
                    {
                        boltAudio.Play();
                    }
                }
                else
                {
                    lastPos = currentSelectedKey.localPosition;
                    nextPos = new Vector3(currentSelectedKey.localPosition.x + 0.0008f, currentSelectedKey.localPosition.y, currentSelectedKey.localPosition.z);
                    blockedMove = 1;
                    if (!boltAudio.isPlaying)
                    {
                        boltAudio.Play();
                    }
                }
            }
            else
            {
                lastPos = currentSelectedKey.localPosition;
                nextPos = new Vector3(currentSelectedKey.localPosition.x + 0.0008f, currentSelectedKey.localPosition.y, currentSelectedKey.localPosition.z);
                blockedMove = 1;
                if (!boltAudio.isPlaying)
                {
                    boltAudio.Play();
                }
            }
        }

        if (currentSelectedKey.localPosition.x == lockPos04)
        {
            // Back into column 3, using block02's offset of 0.002458.
            if ((block02.localPosition.z < (currentSelectedKey.localPosition.z + 0.002458f) + 0.0003f) && (block02.localPosition.z > (currentSelectedKey.localPosition.z + 0.002458f) - 0.0003f))
            {
                if (theOtherKey.localPosition.x != lockPos03)
                {
                    nextPos = new Vector3(lockPos03, currentSelectedKey.localPosition.y, block02.localPosition.z - 0.002458f);
                    moveToNext = true;
                    if (!boltAudio.isPlaying)
                    {
                        boltAudio.Play();
                    }
                }
                else
                {
                    lastPos = currentSelectedKey.localPosition;
                    nextPos = new Vector3(currentSelectedKey.localPosition.x + 0.0008f, currentSelectedKey.localPosition.y, currentSelectedKey.localPosition.z);
                    blockedMove = 1;
                    if (!boltAudio.isPlaying)
                    {
                        boltAudio.Play();
                    }
                }
            }
            else
            {
                lastPos = currentSelectedKey.localPosition;
                nextPos = new Vector3(currentSelectedKey.localPosition.x + 0.0008f, currentSelectedKey.localPosition.y, currentSelectedKey.localPosition.z);
                blockedMove = 1;
                if (!boltAudio.isPlaying)
                {
                    boltAudio.Play();
                }
            }
        }

        // From endPos01 the key can return to lockPos04 if block03 still lines up 0.00114 below it
        // and the other key is not in column 4.
        if (currentSelectedKey.localPosition.x == endPos01)
        {
            if ((block03.localPosition.z < (currentSelectedKey.localPosition.z - 0.00114f) + 0.0003f) && (block03.localPosition.z > (currentSelectedKey.localPosition.z - 0.00114f) - 0.0003f))
            {
                if (theOtherKey.localPosition.x != lockPos04)
                {
                    nextPos = new Vector3(lockPos04, currentSelectedKey.localPosition.y, block03.localPosition.z + 0.00114f);
                    moveToNext = true;
                    if (!boltAudio.isPlaying)
                    {
                        boltAudio.Play();
                    }
                }
                else
                {
                    lastPos = currentSelectedKey.localPosition;
                    nextPos = new Vector3(currentSelectedKey.localPosition.x + 0.0008f, currentSelectedKey.localPosition.y, currentSelectedKey.localPosition.z);
                    blockedMove = 1;
                    if (!boltAudio.isPlaying)
                    {
                        boltAudio.Play();
                    }
                }
            }
            else
            {
                lastPos = currentSelectedKey.localPosition;
                nextPos = new Vector3(currentSelectedKey.localPosition.x + 0.0008f, currentSelectedKey.localPosition.y, currentSelectedKey.localPosition.z);
                blockedMove = 1;
                if (!boltAudio.isPlaying)
                {
                    boltAudio.Play();
                }
            }
        }
    }

    /// <summary>
    /// While held, slides the key toward +z at 0.005 units per second, up to a cap that depends on
    /// the column, and the column's block follows it. A block moving up pushes block02 ahead of it
    /// rather than passing it.
    /// </summary>
    private void MoveUp()
    {
        if (currentSelectedKey.localPosition.x == lockPos02)
        {
            // In column 2 the slide stops when key01 is within 0.001 of lockPos03 (so key01 drives
            // block02) and block02 is below block01, because block01 would have to push it. The
            // return also skips the block update below.
            if ((key01.localPosition.x < lockPos03 + 0.001f) && (key01.localPosition.x > lockPos03 - 0.001f) && (block02.localPosition.z < block01.localPosition.z) && currentSelectedKey.localPosition.z < 0.004717f)
            {
                if (boltAudio.isPlaying)
                {
                    boltAudio.Stop();
                }
                return;
            }
            else if (currentSelectedKey.localPosition.z < 0.004717f && (!(key01.localPosition.x < lockPos03 + 0.001f) || !(key01.localPosition.x > lockPos03 - 0.001f)))
            {
                // Free slide: key01 is not in column 3, so nothing holds block02. Cap 0.004717.
                currentSelectedKey.localPosition = new Vector3(currentSelectedKey.localPosition.x, currentSelectedKey.localPosition.y, currentSelectedKey.localPosition.z + (0.005f * Time.deltaTime));
                if (!boltAudio.isPlaying)
                {
                    boltAudio.Play();
                }
            }
            else if (currentSelectedKey.localPosition.z < 0.004717f && (key01.localPosition.x < lockPos03 + 0.001f) && (key01.localPosition.x > lockPos03 - 0.001f) && (block02.localPosition.z > block01.localPosition.z))
            {
                // key01 holds block02, but block02 is above block01, so nothing is pushed. If the
                // two blocks have exactly equal z, none of these branches moves the key.
                currentSelectedKey.localPosition = new Vector3(currentSelectedKey.localPosition.x, currentSelectedKey.localPosition.y, currentSelectedKey.localPosition.z + (0.005f * Time.deltaTime));
                if (!boltAudio.isPlaying)
                {
                    boltAudio.Play();
                }
            }
            else
            {
                // Reaching or passing the cap clamps z to exactly 0.004717 and silences the slide.
                if (currentSelectedKey.localPosition.z >= 0.004717f)
                {
                    currentSelectedKey.localPosition = new Vector3(currentSelectedKey.localPosition.x, currentSelectedKey.localPosition.y, 0.004717f);
                    if (boltAudio.isPlaying)
                    {
                        boltAudio.Stop();
                    }
                }
            }

            // block01 is rebuilt from the key on every call: at the cap 0.004717 it lands at
            // 0.003647.
            block01.localPosition = new Vector3(block01.localPosition.x, block01.localPosition.y, currentSelectedKey.localPosition.z - 0.00107f);

            // Pushing: block02 is raised to block01's z when block01 would overtake it.
            if (block01.localPosition.z > block02.localPosition.z)
            {
                block02.localPosition = new Vector3(block02.localPosition.x, block02.localPosition.y, block01.localPosition.z);
            }
        }

        if (currentSelectedKey.localPosition.x == lockPos03)
        {
            // Column 3 has no blocking check. Cap 0.001145, which puts block02 at 0.001145 +
            // 0.002458 = 0.003603.
            if (currentSelectedKey.localPosition.z < 0.001145)
            {
                currentSelectedKey.localPosition = new Vector3(currentSelectedKey.localPosition.x, currentSelectedKey.localPosition.y, currentSelectedKey.localPosition.z + (0.005f * Time.deltaTime));
                if (!boltAudio.isPlaying)
                {
                    boltAudio.Play();
                }
            }
            else if (currentSelectedKey.localPosition.z >= 0.001145)
            {
                currentSelectedKey.localPosition = new Vector3(currentSelectedKey.localPosition.x, currentSelectedKey.localPosition.y, 0.001145f);
                if (boltAudio.isPlaying)
                {
                    boltAudio.Stop();
                }
            }

            block02.localPosition = new Vector3(block02.localPosition.x, block02.localPosition.y, currentSelectedKey.localPosition.z + 0.002458f);
        }

        if (currentSelectedKey.localPosition.x == lockPos04)
        {
            // Column 4 mirrors column 2, with key02 as the key that can hold block02 and block03
            // as the pushing block. Cap 0.004774.
            if ((key02.localPosition.x < lockPos03 + 0.001f) && (key02.localPosition.x > lockPos03 - 0.001f) && (block02.localPosition.z < block03.localPosition.z) && currentSelectedKey.localPosition.z < 0.004774)
            {
                if (boltAudio.isPlaying)
                {
                    boltAudio.Stop();
                }
                return;
            }
            else if (currentSelectedKey.localPosition.z < 0.004774 && (!(key02.localPosition.x < lockPos03 + 0.001f) || !(key02.localPosition.x > lockPos03 - 0.001f)))
            {
                currentSelectedKey.localPosition = new Vector3(currentSelectedKey.localPosition.x, currentSelectedKey.localPosition.y, currentSelectedKey.localPosition.z + (0.005f * Time.deltaTime));
                if (!boltAudio.isPlaying)
                {
                    boltAudio.Play();
                }
            }
            else if (currentSelectedKey.localPosition.z < 0.004774 && (key02.localPosition.x < lockPos03 + 0.001f) && (key02.localPosition.x > lockPos03 - 0.001f) && (block02.localPosition.z > block03.localPosition.z))
            {
                currentSelectedKey.localPosition = new Vector3(currentSelectedKey.localPosition.x, currentSelectedKey.localPosition.y, currentSelectedKey.localPosition.z + (0.005f * Time.deltaTime));
                if (!boltAudio.isPlaying)
                {
                    boltAudio.Play();
                }
            }
            else
            {
                if (currentSelectedKey.localPosition.z >= 0.004774)
                {
                    currentSelectedKey.localPosition = new Vector3(currentSelectedKey.localPosition.x, currentSelectedKey.localPosition.y, 0.004774f);
                    if (boltAudio.isPlaying)
                    {
                        boltAudio.Stop();
                    }
                }
            }

            // block03 trails 0.00114 below the key, so at the cap it sits at 0.003634, then pushes
            // block02 up if it would pass it.
            block03.localPosition = new Vector3(block03.localPosition.x, block03.localPosition.y, currentSelectedKey.localPosition.z - 0.00114f);

            if (block03.localPosition.z > block02.localPosition.z)
            {
                block02.localPosition = new Vector3(block02.localPosition.x, block02.localPosition.y, block03.localPosition.z);
            }
        }
    }

    /// <summary>
    /// While held, slides the key toward −z at 0.005 units per second down to a floor that depends
    /// on the column, and the block follows. Only column 3 can be refused, and only block02 pushes
    /// other blocks downward.
    /// </summary>
    private void MoveDown()
    {
        if (currentSelectedKey.localPosition.x == lockPos02)
        {
            // Column 2 floor −0.00234, which puts block01 at −0.00341. Moving block01 down never
            // pushes block02.
            if (currentSelectedKey.localPosition.z > -0.00234)
            {
                currentSelectedKey.localPosition = new Vector3(currentSelectedKey.localPosition.x, currentSelectedKey.localPosition.y, currentSelectedKey.localPosition.z - (0.005f * Time.deltaTime));
                if (!boltAudio.isPlaying)
                {
                    boltAudio.Play();
                }
            }
            else if (currentSelectedKey.localPosition.z <= -0.00234)
            {
                currentSelectedKey.localPosition = new Vector3(currentSelectedKey.localPosition.x, currentSelectedKey.localPosition.y, -0.00234f);
                if (boltAudio.isPlaying)
                {
                    boltAudio.Stop();
                }
            }

            block01.localPosition = new Vector3(block01.localPosition.x, block01.localPosition.y, currentSelectedKey.localPosition.z - 0.00107f);
        }

        if (currentSelectedKey.localPosition.x == lockPos03)
        {
            // In column 3 the slide stops when key01 holds block03 from column 4 and block02 is
            // below block03, or when key02 holds block01 from column 2 and block02 is below
            // block01. These checks name key01 and key02 specifically, not theOtherKey.
            if (currentSelectedKey.localPosition.z > -0.005653f)
            {
                if ((key01.localPosition.x > lockPos04 - 0.001f) && (key01.localPosition.x < lockPos04 + 0.001f) && (block02.localPosition.z < block03.localPosition.z))
                {
                    if (boltAudio.isPlaying)
                    {
                        boltAudio.Stop();
                    }
                    return;
                }
                else if ((key02.localPosition.x > lockPos02 - 0.001f) && (key02.localPosition.x < lockPos02 + 0.001f) && (block02.localPosition.z < block01.localPosition.z))
                {
                    if (boltAudio.isPlaying)
                    {
                        boltAudio.Stop();
                    }
                    return;
                }
                else if ((!(key01.localPosition.x > lockPos04 - 0.001f) || !(key01.localPosition.x < lockPos04 + 0.001f)) &&
                        (!(key02.localPosition.x > lockPos02 - 0.001f) || !(key02.localPosition.x < lockPos02 + 0.001f)))
                {
                    currentSelectedKey.localPosition = new Vector3(currentSelectedKey.localPosition.x, currentSelectedKey.localPosition.y, currentSelectedKey.localPosition.z - (0.005f * Time.deltaTime));
                    if (!boltAudio.isPlaying)
                    {
                        boltAudio.Play();
                    }
                }
                else if ((key02.localPosition.x > lockPos02 - 0.001f && key02.localPosition.x < lockPos02 + 0.001f && block02.localPosition.z > block01.localPosition.z) ||
                         (key01.localPosition.x > lockPos04 - 0.001f && key01.localPosition.x < lockPos04 + 0.001f && block02.localPosition.z > block03.localPosition.z))
                {
                    currentSelectedKey.localPosition = new Vector3(currentSelectedKey.localPosition.x, currentSelectedKey.localPosition.y, currentSelectedKey.localPosition.z - (0.005f * Time.deltaTime));
                    if (!boltAudio.isPlaying)
                    {
                        boltAudio.Play();
                    }
                }

            }
            else if (currentSelectedKey.localPosition.z <= -0.005653f)
            {
                // Reaching the floor clamps z to exactly −0.005653, which puts block02 at
                // −0.003195.
                currentSelectedKey.localPosition = new Vector3(currentSelectedKey.localPosition.x, currentSelectedKey.localPosition.y, -0.005653f);
                if (boltAudio.isPlaying)
                {
                    boltAudio.Stop();
                }
            }

            // block02 follows 0.002458 above the key, then pushes block01 and block03 down to its
            // own z when they sit above it.
            block02.localPosition = new Vector3(block02.localPosition.x, block02.localPosition.y, currentSelectedKey.localPosition.z + 0.002458f);

            if (block01.localPosition.z > block02.localPosition.z)
            {
                block01.localPosition = new Vector3(block01.localPosition.x, block01.localPosition.y, block02.localPosition.z);
            }

            if (block03.localPosition.z > block02.localPosition.z)
            {
                block03.localPosition = new Vector3(block03.localPosition.x, block03.localPosition.y, block02.localPosition.z);
            }
        }

        if (currentSelectedKey.localPosition.x == lockPos04)
        {
            // Column 4 floor −0.00209, which puts block03 at −0.00323.
            if (currentSelectedKey.localPosition.z > -0.00209f)
            {
                currentSelectedKey.localPosition = new Vector3(currentSelectedKey.localPosition.x, currentSelectedKey.localPosition.y, currentSelectedKey.localPosition.z - (0.005f * Time.deltaTime));
                if (!boltAudio.isPlaying)
                {
                    boltAudio.Play();
                }
            }
            else if (currentSelectedKey.localPosition.z <= -0.00209f)
            {
                currentSelectedKey.localPosition = new Vector3(currentSelectedKey.localPosition.x, currentSelectedKey.localPosition.y, -0.00209f);
                if (boltAudio.isPlaying)
                {
                    boltAudio.Stop();
                }
            }

            block03.localPosition = new Vector3(block03.localPosition.x, block03.localPosition.y, currentSelectedKey.localPosition.z - 0.00114f);
        }
    }

    /// <summary>
    /// Advances whatever motion is pending, once per frame. Glides travel at 0.015 units per
    /// second; bounces go out at 0.018 and return at 0.015. When a bounce reaches its outer point,
    /// state 2 runs in the same call, so the return starts immediately.
    /// </summary>
    private void MovingToNext()
    {
        if (moveToNext == true)
        {
            currentSelectedKey.localPosition = Vector3.MoveTowards(currentSelectedKey.localPosition, nextPos, 0.015f * Time.deltaTime);
            // Vector3 == in Unity is approximate, so the key is snapped to nextPos exactly; the
            // exact float comparisons in the Move methods and in Finished depend on x matching a
            // column value.
            if (currentSelectedKey.localPosition == nextPos)
            {
                currentSelectedKey.localPosition = nextPos;
                moveToNext = false;
                if (boltAudio.isPlaying)
                {
                    boltAudio.Stop();
                }
            }
        }

        if (blockedMove == 1)
        {
            currentSelectedKey.localPosition = Vector3.MoveTowards(currentSelectedKey.localPosition, nextPos, 0.018f * Time.deltaTime);
            if (currentSelectedKey.localPosition == nextPos)
            {
                // The impact sound plays once, at the outer point of the bounce.
                blockedMove = 2;
                audioSource.PlayOneShot(boltHit);
            }
        }

        if (blockedMove == 2)
        {
            currentSelectedKey.localPosition = Vector3.MoveTowards(currentSelectedKey.localPosition, lastPos, 0.015f * Time.deltaTime);
            // The snap to lastPos restores the exact column x so later moves still match their
            // column.
            if (currentSelectedKey.localPosition == lastPos)
            {
                currentSelectedKey.localPosition = lastPos;
                blockedMove = 0;
                if (boltAudio.isPlaying)
                {
                    boltAudio.Stop();
                }
            }
        }
    }

    /// <summary>
    /// Shows the bolt and exit buttons only at depth 1 and hides them, along with both arrows, at
    /// any other depth. Each button is toggled only when its state differs.
    /// </summary>
    private void UIElements()
    {
        if (puzzleDepth == 1)
        {
            if (!boltButton01.activeSelf)
            {
                boltButton01.SetActive(true);
            }

            if (!boltButton02.activeSelf)
            {
                boltButton02.SetActive(true);
            }

            if (!exitButton.activeSelf)
            {
                exitButton.SetActive(true);
            }

            // The arrow beside whichever bolt button has focus is shown; both arrows are hidden
            // when the exit button or nothing is focused.
            if (EventSystem.current.currentSelectedGameObject == boltButton01)
            {
                arrow01.gameObject.SetActive(true);
                arrow02.gameObject.SetActive(false);

            }
            else if (EventSystem.current.currentSelectedGameObject == boltButton02)
            {
                arrow01.gameObject.SetActive(false);
                arrow02.gameObject.SetActive(true);
            }
            else if (EventSystem.current.currentSelectedGameObject != boltButton01 && EventSystem.current.currentSelectedGameObject != boltButton02)
            {
                arrow01.gameObject.SetActive(false);
                arrow02.gameObject.SetActive(false);
            }
        }
        else
        {
            arrow01.gameObject.SetActive(false);
            arrow02.gameObject.SetActive(false);
            if (boltButton01.activeSelf)
            {
                boltButton01.SetActive(false);
            }

            if (boltButton02.activeSelf)
            {
                boltButton02.SetActive(false);
            }

            if (exitButton.activeSelf)
            {
                exitButton.SetActive(false);
            }
        }
    }

    /// <summary>
    /// Starts the end sequence once key01 and key02 both sit exactly on their end columns and no
    /// glide is running. Clearing the selection and setting finished stops any further input, and
    /// the finished check keeps the coroutine from starting twice.
    /// </summary>
    private void Finished()
    {
        if (key01.localPosition.x == endPos01)
        {
            if (key02.localPosition.x == endPos02 && moveToNext == false && finished == false)
            {
                currentSelectedKey = null;
                EventSystem.current.SetSelectedGameObject(null);
                finished = true;
                StartCoroutine(FinishCutscene());
            }
        }
    }

    /// <summary>
    /// Button callback: at depth 1 it hands key01 to input and records this button for later
    /// refocus. Clearing the UI selection drops focus from the panel, which Update hides at depth
    /// 2. At any other depth it does nothing.
    /// </summary>
    public void Bolt01Button()
    {
        if (puzzleDepth == 1)
        {
            puzzleDepth = 2;
            currentSelectedKey = key01;
            lastSelectedButton = boltButton01;
            EventSystem.current.SetSelectedGameObject(null);
        }
    }

    /// <summary>
    /// Same as Bolt01Button, but selects key02 and records the second button.
    /// </summary>
    public void Bolt02Button()
    {
        if (puzzleDepth == 1)
        {
            puzzleDepth = 2;
            currentSelectedKey = key02;
            lastSelectedButton = boltButton02;
            EventSystem.current.SetSelectedGameObject(null);
        }
    }

    /// <summary>
    /// Button callback that leaves the puzzle unconditionally; the button is only shown at depth 1.
    /// </summary>
    public void ExitButton()
    {
        ExitPuzzle();
    }

    /// <summary>
    /// Steps back one level. From key control it returns to the bolt buttons and refocuses the last
    /// one picked after 0.1 s; from the buttons it leaves the puzzle.
    /// </summary>
    public void Cancel()
    {
        if (puzzleDepth == 2)
        {
            puzzleDepth = 1;
            currentSelectedKey = null;

            StartCoroutine(WaitForSelection());
        }
        else if (puzzleDepth == 1)
        {
            ExitPuzzle();
        }
    }

    /// <summary>
    /// Closes the puzzle: stops the slide sound, returns to the game camera, puts every key and
    /// block back to its Start pose, and releases the soft pause after a delay. lastSelectedButton
    /// resets so the next opening focuses bolt 1.
    /// </summary>
    private void ExitPuzzle()
    {
        if (boltAudio.isPlaying)
        {
            boltAudio.Stop();
        }

        lastSelectedButton = boltButton01;

        puzzleDepth = 0;
        EventSystem.current.SetSelectedGameObject(null);
        gameCamera.SetActive(true);
        puzzleCamera.SetActive(false);

        key01.localPosition = key01Start;
        key02.localPosition = key02Start;
        block01.localPosition = block01Start;
        block02.localPosition = block02Start;
        block03.localPosition = block03Start;

        // Update stops re-applying the pause once depth is 0, so the pause turned off here stays
        // off.
        StartCoroutine(ExitWait());
    }

    /// <summary>
    /// Releases the soft pause 0.2 s after the puzzle closes.
    /// </summary>
    IEnumerator ExitWait()
    {
        yield return new WaitForSeconds(0.2f);
        pauze.SoftPauzeOff();
    }

    /// <summary>
    /// Timed unlock sequence, measured from the unlock sound: camera back at 1 s, player interact
    /// animation at 1.5 s, door sound and fade at 1.7 s, interaction ends and music stops at 1.9 s,
    /// and LowerCorridor loads at 2.3 s. A MusicPlayer-tagged object and a FadeEffect-tagged object
    /// must exist by then.
    /// </summary>
    IEnumerator FinishCutscene()
    {
        if (boltAudio.isPlaying)
        {
            boltAudio.Stop();
        }

        audioSource.PlayOneShot(unlockSound);

        yield return new WaitForSeconds(1f);
        gameCamera.SetActive(true);
        puzzleCamera.SetActive(false);

        yield return new WaitForSeconds(0.5f);
        playerAnim.SetBool("isInteracting", true);

        yield return new WaitForSeconds(0.2f);
        audioSource.PlayOneShot(openDoorSound);

        GameObject.FindWithTag("FadeEffect").GetComponent<Animator>().SetBool("Fade", true);

        yield return new WaitForSeconds(0.2f);
        playerAnim.SetBool("isInteracting", false);

        GameObject.FindWithTag("MusicPlayer").GetComponent<MusicPlayer>().StopMusic();

        yield return new WaitForSeconds(0.4f);
        SceneManager.LoadScene("LowerCorridor");
    }

    /// <summary>
    /// Focuses lastSelectedButton 0.1 s after being started instead of in the same frame as the
    /// button press or Cancel key that triggered it.
    /// </summary>
    IEnumerator WaitForSelection()
    {
        yield return new WaitForSeconds(0.1f);
        EventSystem.current.SetSelectedGameObject(lastSelectedButton);
    }
}
