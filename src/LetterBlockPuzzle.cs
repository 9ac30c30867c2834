/*
 * Runs a lock puzzle with one to three blocks, the number taken from saved progress. The blocks
 * sit on UI slot buttons and are sent one at a time into a row of three lock positions, where
 * raycasts test them against colliders named Correct01 to Correct03. Update drives the whole loop
 * each frame while puzzleActive is on: input moves the EventSystem selection between slots,
 * MoveBlocks animates a block that a UseBlock call placed at startUsePos, MoveLastBlockBack
 * animates a flagged block back out, and SelectPosition refocuses a slot after Timer clears the
 * motion flags. The counts blockAmount and blockTotal, the per-block Used flags and the public
 * motion flags are shared by nearly every method, so a change to one path needs checking against
 * the others. After each insert or return, the slots are repacked by rebinding each
 * LetterBlockButton.myBlock and moving returnObj into the rightmost active slot.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.EventSystems;
using UnityEngine.UI;

public class LetterBlockPuzzle : MonoBehaviour
{
    /// <summary>
    /// Entry point for a used block. UseBlock teleports a block here, and MoveBlocks starts the
    /// insert for any block found at this position. It shares x and y with inLockPos_three and lies
    /// 0.556 lower in z, so the first leg of the insert is a straight slide along z.
    /// </summary>
    private Vector3 startUsePos = new Vector3(0.184f, 1.223f, -9.214f);
    /// <summary>
    /// The three lock slots sit in one row at z −8.658, with x at −0.184, 0 and 0.184. Every block
    /// enters at slot three, which is in line with startUsePos. It then slides to slot one or slot
    /// two, or stays at slot three, as MoveBlocks picks from blockAmount and blockTotal.
    /// </summary>
    private Vector3 inLockPos_One = new Vector3(-0.184f, 1.223f, -8.658f);
    private Vector3 inLockPos_two = new Vector3(0f, 1.223f, -8.658f);
    private Vector3 inLockPos_three = new Vector3(0.184f, 1.223f, -8.658f);
    /// <summary>
    /// Exit point for a returning block in MoveLastBlockBack. It lies 0.004 from startUsePos on z,
    /// far more than the roughly 1e-5 tolerance of Unity's Vector3 equality. A block parked here
    /// therefore does not match the startUsePos test in MoveBlocks.
    /// </summary>
    private Vector3 EndPos = new Vector3(0.184f, 1.223f, -9.21f);

    /// <summary>
    /// The three physical blocks. SortBlocks switches block02 and block03 off when the saved count
    /// is lower. BlockRayCheck casts its rays from all three.
    /// </summary>
    public GameObject block01;
    public GameObject block02;
    public GameObject block03;
    
    /// <summary>
    /// Slot buttons. Left, middle and right form the three-wide layout; leftMiddle and rightMiddle
    /// form the two-wide one. The layout methods switch one set on and the other off. They also
    /// rebind each slot's LetterBlockButton.myBlock to the block or returnObj now sitting there.
    /// </summary>
    public GameObject left;
    public GameObject leftMiddle;
    public GameObject middle;
    public GameObject rightMiddle;
    public GameObject right;

    /// <summary>
    /// Return control that occupies a slot the way a block does. Update sets its visibility from
    /// returnOn every frame.
    /// </summary>
    public GameObject returnObj;

    /// <summary>
    /// World positions of the slot buttons, cached once in Start. Blocks and returnObj are moved
    /// onto these points to appear in a slot, so moving a slot button later does not change where
    /// blocks land.
    /// </summary>
    private Vector3 leftPos;
    private Vector3 leftMiddlePos;
    private Vector3 middlePos;
    private Vector3 rightMiddlePos;
    private Vector3 rightPos;

    /// <summary>
    /// Input options used by SelectBlocks. The sign of keyboardAlt picks the extra axis: above zero
    /// WASD, below zero ZQSD, zero neither. The sign of horizontalAxis sets which direction of
    /// customHorizontalAxis counts as right.
    /// </summary>
    private Settings settings;

    /// <summary>
    /// Edge latch for navigation. A horizontal input that moves the selection sets it, and it is
    /// cleared only once every watched axis reads exactly zero. Holding a direction therefore moves
    /// one slot, not one slot per frame.
    /// </summary>
    private bool buttonPushed;

    /// <summary>
    /// Whether returnObj is shown. The SortBlocks..Again coroutines set it to blockAmount &lt;
    /// blockTotal, and Update forces it false whenever every block is back.
    /// </summary>
    private bool returnOn;
    /// <summary>
    /// True while that block sits in the lock. The relayout methods read the other blocks' flags to
    /// work out which unused block goes to which slot.
    /// </summary>
    private bool block01Used;
    private bool block02Used;
    private bool block03Used;

    /// <summary>
    /// blockAmount counts unused blocks, from blockTotal (the saved count of 1 to 3) down to 0.
    /// UseBlock decrements it before the insert animation starts, and a finished return increments
    /// it. Almost every branch in this class keys off this pair of numbers.
    /// </summary>
    public int blockAmount;
    public int blockTotal;

    /// <summary>
    /// Blocks navigation in SelectBlocks and the win test in CorrectionCheck. This class only ever
    /// clears it, at the end of Timer.
    /// </summary>
    public bool timerActive;

    /// <summary>
    /// Copy of the EventSystem selection, refreshed in Update after MoveBlocks.
    /// </summary>
    public GameObject currentSelected;

    /// <summary>
    /// Motion state for the insert animation. Each movingBlockNN flag says which block is
    /// travelling. The three movingToLockPos flags and moveBlockPhase2 are shared by all three
    /// blocks, so they describe whichever block is moving. Timer clears all of them.
    /// </summary>
    public bool movingBlock01;
    public bool movingBlock02;
    public bool movingBlock03;
    public bool movingToLockPos01;
    public bool movingToLockPos02;
    public bool movingToLockPos03;
    public bool moveBlockPhase2;
    public bool moveToStart;

    /// <summary>
    /// Marker that MoveCheckBlock moves to the lock slot of the latest insert. The whatBlock value
    /// (0 to 3) on its CheckerBlock selects lastBlock.
    /// </summary>
    public GameObject checkerCube;
    public CheckerBlock blockCheck;

    /// <summary>
    /// The block in the checker's slot, or null when whatBlock is 0. MoveLastBlockBack compares its
    /// position with inLockPos_three to choose the return route.
    /// </summary>
    public GameObject lastBlock;

    /// <summary>
    /// Return requests, one per block. MoveLastBlockBack animates the flagged block out of the
    /// lock, and this class only ever clears these flags.
    /// </summary>
    public bool returningBlock01;
    public bool returningBlock02;
    public bool returningBlock03;

    /// <summary>
    /// First leg of a return. It is true while the block slides back to inLockPos_three, before
    /// moveToStart carries it on to EndPos.
    /// </summary>
    public bool moveBackToLockEnd;

    /// <summary>
    /// Set by Timer. SelectPosition consumes it to focus the right slot once that slot's button is
    /// active.
    /// </summary>
    public bool selecting;

    /// <summary>
    /// Set from BlockRayCheck hits and wiped by CorrectionCheck while anything moves. The win needs
    /// all three to be true.
    /// </summary>
    public bool block01Correct;
    public bool block02Correct;
    public bool block03Correct;
    private RaycastHit hit01;
    private RaycastHit hit02;
    private RaycastHit hit03;

    /// <summary>
    /// Latch that makes the win branch in CorrectionCheck play its sound and hand off to
    /// interactionCollider only once.
    /// </summary>
    private bool stopWin;

    /// <summary>
    /// Receives FinishedThePuzzle on a win and ExitPuzzle when the player leaves.
    /// </summary>
    public Puzzle02Interaction interactionCollider;

    public AudioSource audioSource;
    public AudioClip rotateBlockSound;
    public AudioClip moveBlockSound;
    public AudioClip blockHitSound;
    public AudioClip moveInLockSound;
    public AudioClip lockReleaseSound;

    private EquipmentMenu menu;

    /// <summary>
    /// True while any of the first five letterblockButtons reports rotating. It is recomputed at
    /// the end of every active Update.
    /// </summary>
    public bool rotationActive;
    public LetterBlockButton[] letterblockButtons;

    /// <summary>
    /// Gate for everything in Update after the menu lock. ExitPuzzle clears it, and Timer sets it
    /// true again.
    /// </summary>
    public bool puzzleActive;

    // Start is called before the first frame update
    void Start()
    {
        // Takes the AudioSource on this object, replacing any value set in the inspector, so every
        // clip plays from here.
        audioSource = gameObject.GetComponent<AudioSource>();
        // The PersistenceManager and PlayerUI tagged objects must both exist when Start runs.
        // FindWithTag returns null otherwise, and the chained call then throws.
        settings = GameObject.FindWithTag("PersistenceManager").gameObject.GetComponent<Settings>();

        // The slot positions must be cached before SortBlocks runs below, because it places blocks
        // on them.
        leftPos = left.transform.position;
        leftMiddlePos = leftMiddle.transform.position;
        middlePos = middle.transform.position;
        rightMiddlePos = rightMiddle.transform.position;
        rightPos = right.transform.position;

        blockCheck = checkerCube.GetComponent<CheckerBlock>();

        menu = GameObject.FindWithTag("PlayerUI").GetComponent<EquipmentMenu>();

        // The saved count sets blockTotal and starts with every block unused. Focus goes to the
        // leftmost slot of the matching layout: middle for 1, leftMiddle for 2, left for 3. Any
        // other count leaves both numbers at their inspector values and selects nothing.
        if(ProgressManager.instance.data.letterBlockCount == 1)
        {
            EventSystem.current.SetSelectedGameObject(middle);
            blockTotal = 1;
            blockAmount = blockTotal;
        }
        if (ProgressManager.instance.data.letterBlockCount == 2)
        {
            EventSystem.current.SetSelectedGameObject(leftMiddle);
            blockTotal = 2;
            blockAmount = blockTotal;
        }
        if (ProgressManager.instance.data.letterBlockCount == 3)
        {
            EventSystem.current.SetSelectedGameObject(left);
            blockTotal = 3;
            blockAmount = blockTotal;
        }

        // Lays blocks and slots out for the same saved count read above.
        SortBlocks();
    }

    // Update is called once per frame
    void Update()
    {
        if (isActiveAndEnabled)
        {
            // This line comes before the puzzleActive return, so menu access stays blocked even
            // while the puzzle is paused.
            menu.canOpenMenu = false;
        }
        if(puzzleActive == false)
        {
            return;
        }

        // The frame order is navigation, return-button visibility, insert animation, checker
        // tracking, return animation, refocus, ray tests and then the win test.
        SelectBlocks();

        // When every block is unused there is nothing to return. This check overrides whatever
        // value the coroutines last wrote to returnOn.
        if (blockAmount == blockTotal)
        {
            returnOn = false;
        }
        // This runs every frame, so any active state that other methods give returnObj only lasts
        // until the next Update.
        if (returnOn)
        {
            returnObj.SetActive(true);
        }
        else
        {
            returnObj.SetActive(false);
        }

        MoveBlocks();

        currentSelected = EventSystem.current.currentSelectedGameObject;

        // The checker and lastBlock are updated before MoveLastBlockBack reads lastBlock in the
        // same frame.
        MoveCheckBlock();
        MoveLastBlockBack();
        SelectPosition();

        // BlockRayCheck runs before CorrectionCheck so the win test sees this frame's hits.
        // CorrectionCheck then clears the flags again if anything is still moving.
        BlockRayCheck();
        CorrectionCheck();

        if(blockAmount == blockTotal)
        {
            // With every block back, the checker's block id is reset. MoveCheckBlock turns that
            // into a null lastBlock on the next frame.
            blockCheck.whatBlock = 0;
        }

        // letterblockButtons needs at least five entries, or this indexing throws.
        if (letterblockButtons[0].rotating == false && letterblockButtons[1].rotating == false && letterblockButtons[2].rotating == false && letterblockButtons[3].rotating == false && letterblockButtons[4].rotating == false)
        {
            rotationActive = false;
        }
        else
        {
            rotationActive = true;
        }
    }

    /// <summary>
    /// Casts a 0.2-unit ray from each block along its own axis: −forward for block01, +right for
    /// block02 and −right for block03. Each block's Correct flag is set from the name of the first
    /// collider hit. When a ray hits nothing, the flag keeps its previous value, and clearing it is
    /// left to CorrectionCheck.
    /// </summary>
    public void BlockRayCheck()
    {
        Debug.DrawRay(block01.transform.position, -block01.transform.forward * 0.2f, Color.green);
        Debug.DrawRay(block02.transform.position, block02.transform.right * 0.2f, Color.green);
        Debug.DrawRay(block03.transform.position, -block03.transform.right * 0.2f, Color.green);

        if (Physics.Raycast(block01.transform.position, -block01.transform.forward, out hit01, 0.2f))
        {
            // Only the exact name Correct01 sets the flag. A hit on any other collider sets it
            // false.
            if (hit01.collider.name == "Correct01")
            {
                block01Correct = true;
            }
            else if(hit01.collider == null)
            {
                block01Correct = false;
            }
            else
            {
                block01Correct = false;
            }
        }

        if (Physics.Raycast(block02.transform.position, block02.transform.right, out hit02, 0.2f))
        {
            // block02's ray must hit a collider named Correct02; any other name clears the flag.
            if (hit02.collider.name == "Correct02")
            {
                block02Correct = true;
            }
            else if (hit02.collider == null)
            {
                block02Correct = false;
            }
            else
            {
                block02Correct = false;
            }
        }

        if (Physics.Raycast(block03.transform.position, -block03.transform.right, out hit03, 0.2f))
        {
            // block03's ray must hit a collider named Correct03; any other name clears the flag.
            if (hit03.collider.name == "Correct03")
            {
                block03Correct = true;
            }
            else if (hit03.collider == null)
            {
                block03Correct = false;
            }
            else
            {
                block03Correct = false;
            }
        }
    }

    private void CorrectionCheck()
    {
        // The win guard checks the three block-moving flags, the three returning flags and
        // timerActive. It does not look at the lock-path flags or moveBlockPhase2.
        if(movingBlock01 == false && movingBlock02 == false && movingBlock03 == false && returningBlock01 == false && returningBlock02 == false && returningBlock03 == false && timerActive == false)
        {
            if (block01Correct && block02Correct && block03Correct)
            {
                returnObj.SetActive(false);
                // stopWin never resets, so the release sound, deselection and FinishedThePuzzle
                // happen once for the life of this component.
                if (stopWin == false)
                {
                    print("WIN");
                    audioSource.PlayOneShot(lockReleaseSound);
                    EventSystem.current.SetSelectedGameObject(null);
                    interactionCollider.FinishedThePuzzle();
                    stopWin = true;
                }
            }
        }
        // While any motion flag is on, including the lock-path ones, all three Correct flags are
        // wiped. A ray grazing the wrong collider mid-slide then cannot carry over into the next
        // win test.
        if(movingBlock01 == true || movingBlock02 == true || movingBlock03 == true || movingToLockPos01 == true || movingToLockPos02 == true || movingToLockPos03 == true || returningBlock01 == true || returningBlock02 == true || returningBlock03 == true || moveBlockPhase2 == true)
        {
            block01Correct = false;
            block02Correct = false;
            block03Correct = false;
        }
    }

    /// <summary>
    /// Builds the initial layout for the saved count. One block sits alone in the middle slot, two
    /// use the leftMiddle and rightMiddle pair, and three fill left, middle and right. Unused slots
    /// are switched off and each active slot's myBlock is bound to its block. A count outside 1 to
    /// 3 changes nothing.
    /// </summary>
    public void SortBlocks()
    {
        if (ProgressManager.instance.data.letterBlockCount == 1)
        {
            block01.transform.position = middlePos;
            block02.SetActive(false);
            block03.SetActive(false);

            left.SetActive(false);
            leftMiddle.SetActive(false);
            middle.SetActive(true);
            rightMiddle.SetActive(false);
            right.SetActive(false);

            middle.GetComponent<LetterBlockButton>().myBlock = block01;
        }
        if(ProgressManager.instance.data.letterBlockCount == 2)
        {
            block02.SetActive(true);
            block01.transform.position = leftMiddlePos;
            block02.transform.position = rightMiddlePos;
            block03.SetActive(false);

            left.SetActive(false);
            leftMiddle.SetActive(true);
            middle.SetActive(false);
            rightMiddle.SetActive(true);
            right.SetActive(false);

            leftMiddle.GetComponent<LetterBlockButton>().myBlock = block01;
            rightMiddle.GetComponent<LetterBlockButton>().myBlock = block02;
        }
        if (ProgressManager.instance.data.letterBlockCount == 3)
        {
            block02.SetActive(true);
            block03.SetActive(true);
            block01.transform.position = leftPos;
            block02.transform.position = middlePos;
            block03.transform.position = rightPos;

            left.SetActive(true);
            leftMiddle.SetActive(false);
            middle.SetActive(true);
            rightMiddle.SetActive(false);
            right.SetActive(true);

            left.GetComponent<LetterBlockButton>().myBlock = block01;
            middle.GetComponent<LetterBlockButton>().myBlock = block02;
            right.GetComponent<LetterBlockButton>().myBlock = block03;
        }
    }

    /// <summary>
    /// Moves the selection one slot left or right from horizontal input while timerActive is false.
    /// Four sources count: the Horizontal axis always, Horizontal_WASD or Horizontal_ZQSD depending
    /// on keyboardAlt, and customHorizontalAxis beyond ±0.5. Every source also checks buttonPushed,
    /// so one press moves at most one slot even when several sources fire in the same frame.
    /// </summary>
    private void SelectBlocks()
    {
        if(timerActive == false)
        {
            // Two-wide layout, which holds either one unused block of three with returnObj or both
            // blocks of a two-block set. With blockAmount 2 and blockTotal 2, the three-wide test
            // below is also true. It has no effect then, because left, middle and right are
            // switched off and cannot be the selection.
            if (blockAmount == 1 || (blockAmount == 2 && blockTotal == 2))
            {
                if (EventSystem.current.currentSelectedGameObject == leftMiddle)
                {
                    if (Input.GetAxis("Horizontal") > 0 && buttonPushed == false)
                    {
                        buttonPushed = true;
                        EventSystem.current.SetSelectedGameObject(null);
                        EventSystem.current.SetSelectedGameObject(rightMiddle);
                    }
                    if (settings.keyboardAlt > 0 && Input.GetAxis("Horizontal_WASD") > 0 && buttonPushed == false)
                    {
                        buttonPushed = true;
                        EventSystem.current.SetSelectedGameObject(null);
                        EventSystem.current.SetSelectedGameObject(rightMiddle);
                    }
                    if (settings.keyboardAlt < 0 && Input.GetAxis("Horizontal_ZQSD") > 0 && buttonPushed == false)
                    {
                        buttonPushed = true;
                        EventSystem.current.SetSelectedGameObject(null);
                        EventSystem.current.SetSelectedGameObject(rightMiddle);
                    }
                    // Custom axis: with horizontalAxis positive, a value above 0.5 means right.
                    // With it negative, the direction flips, so a value below −0.5 means right.
                    if (settings.horizontalAxis > 0 && Input.GetAxis(settings.customHorizontalAxis) > 0.5f && buttonPushed == false)
                    {
                        buttonPushed = true;
                        EventSystem.current.SetSelectedGameObject(null);
                        EventSystem.current.SetSelectedGameObject(rightMiddle);
                    }
                    if (settings.horizontalAxis < 0 && Input.GetAxis(settings.customHorizontalAxis) < -0.5f && buttonPushed == false)
                    {
                        buttonPushed = true;
                        EventSystem.current.SetSelectedGameObject(null);
                        EventSystem.current.SetSelectedGameObject(rightMiddle);
                    }
                }
                // This runs after the leftMiddle block, so a move just made there has already set
                // buttonPushed. The selection therefore cannot bounce straight back in the same
                // frame.
                if (EventSystem.current.currentSelectedGameObject == rightMiddle)
                {
                    if (Input.GetAxis("Horizontal") < 0 && buttonPushed == false)
                    {
                        buttonPushed = true;
                        EventSystem.current.SetSelectedGameObject(null);
                        EventSystem.current.SetSelectedGameObject(leftMiddle);
                    }
                    if (settings.keyboardAlt > 0 && Input.GetAxis("Horizontal_WASD") < 0 && buttonPushed == false)
                    {
                        buttonPushed = true;
                        EventSystem.current.SetSelectedGameObject(null);
                        EventSystem.current.SetSelectedGameObject(leftMiddle);
                    }
                    if (settings.keyboardAlt < 0 && Input.GetAxis("Horizontal_ZQSD") < 0 && buttonPushed == false)
                    {
                        buttonPushed = true;
                        EventSystem.current.SetSelectedGameObject(null);
                        EventSystem.current.SetSelectedGameObject(leftMiddle);
                    }
                    if (settings.horizontalAxis > 0 && Input.GetAxis(settings.customHorizontalAxis) < -0.5f && buttonPushed == false)
                    {
                        buttonPushed = true;
                        EventSystem.current.SetSelectedGameObject(null);
                        EventSystem.current.SetSelectedGameObject(leftMiddle);
                    }
                    if (settings.horizontalAxis < 0 && Input.GetAxis(settings.customHorizontalAxis) > 0.5f && buttonPushed == false)
                    {
                        buttonPushed = true;
                        EventSystem.current.SetSelectedGameObject(null);
                        EventSystem.current.SetSelectedGameObject(leftMiddle);
                    }
                }
            }
            // Three-wide layout, where returnObj or the third block fills the right slot. Example:
            // with left selected and Horizontal above 0, the selection moves to middle and
            // buttonPushed is set. The middle block just below therefore cannot carry the
            // selection on to right in the same frame.
            if (blockAmount > 1)
            {
                if (EventSystem.current.currentSelectedGameObject == left)
                {
                    if (Input.GetAxis("Horizontal") > 0 && buttonPushed == false)
                    {
                        buttonPushed = true;
                        EventSystem.current.SetSelectedGameObject(null);
                        EventSystem.current.SetSelectedGameObject(middle);
                    }
                    if (settings.keyboardAlt > 0 && Input.GetAxis("Horizontal_WASD") > 0 && buttonPushed == false)
                    {
                        buttonPushed = true;
                        EventSystem.current.SetSelectedGameObject(null);
                        EventSystem.current.SetSelectedGameObject(middle);
                    }
                    if (settings.keyboardAlt < 0 && Input.GetAxis("Horizontal_ZQSD") > 0 && buttonPushed == false)
                    {
                        buttonPushed = true;
                        EventSystem.current.SetSelectedGameObject(null);
                        EventSystem.current.SetSelectedGameObject(middle);
                    }
                    if (settings.horizontalAxis > 0 && Input.GetAxis(settings.customHorizontalAxis) > 0.5f && buttonPushed == false)
                    {
                        buttonPushed = true;
                        EventSystem.current.SetSelectedGameObject(null);
                        EventSystem.current.SetSelectedGameObject(middle);
                    }
                    if (settings.horizontalAxis < 0 && Input.GetAxis(settings.customHorizontalAxis) < -0.5f && buttonPushed == false)
                    {
                        buttonPushed = true;
                        EventSystem.current.SetSelectedGameObject(null);
                        EventSystem.current.SetSelectedGameObject(middle);
                    }
                }
                // Middle is tested twice, for rightward movement here and for leftward movement
                // further down. The latch keeps one press to one step in either direction.
                if (EventSystem.current.currentSelectedGameObject == middle)
                {
                    if (Input.GetAxis("Horizontal") > 0 && buttonPushed == false)
                    {
                        buttonPushed = true;
                        EventSystem.current.SetSelectedGameObject(null);
                        EventSystem.current.SetSelectedGameObject(right);
                    }
                    if (settings.keyboardAlt > 0 && Input.GetAxis("Horizontal_WASD") > 0 && buttonPushed == false)
                    {
                        buttonPushed = true;
                        EventSystem.current.SetSelectedGameObject(null);
                        EventSystem.current.SetSelectedGameObject(right);
                    }
                    if (settings.keyboardAlt < 0 && Input.GetAxis("Horizontal_ZQSD") > 0 && buttonPushed == false)
                    {
                        buttonPushed = true;
                        EventSystem.current.SetSelectedGameObject(null);
                        EventSystem.current.SetSelectedGameObject(right);
                    }
                    if (settings.horizontalAxis > 0 && Input.GetAxis(settings.customHorizontalAxis) > 0.5f && buttonPushed == false)
                    {
                        buttonPushed = true;
                        EventSystem.current.SetSelectedGameObject(null);
                        EventSystem.current.SetSelectedGameObject(right);
                    }
                    if (settings.horizontalAxis < 0 && Input.GetAxis(settings.customHorizontalAxis) < -0.5f && buttonPushed == false)
                    {
                        buttonPushed = true;
                        EventSystem.current.SetSelectedGameObject(null);
                        EventSystem.current.SetSelectedGameObject(right);
                    }
                }
                // From right, only a leftward input is possible, and it returns to middle.
                if (EventSystem.current.currentSelectedGameObject == right)
                {
                    if (Input.GetAxis("Horizontal") < 0 && buttonPushed == false)
                    {
                        buttonPushed = true;
                        EventSystem.current.SetSelectedGameObject(null);
                        EventSystem.current.SetSelectedGameObject(middle);
                    }
                    if (settings.keyboardAlt > 0 && Input.GetAxis("Horizontal_WASD") < 0 && buttonPushed == false)
                    {
                        buttonPushed = true;
                        EventSystem.current.SetSelectedGameObject(null);
                        EventSystem.current.SetSelectedGameObject(middle);
                    }
                    if (settings.keyboardAlt < 0 && Input.GetAxis("Horizontal_ZQSD") < 0 && buttonPushed == false)
                    {
                        buttonPushed = true;
                        EventSystem.current.SetSelectedGameObject(null);
                        EventSystem.current.SetSelectedGameObject(middle);
                    }
                    if (settings.horizontalAxis > 0 && Input.GetAxis(settings.customHorizontalAxis) < -0.5f && buttonPushed == false)
                    {
                        buttonPushed = true;
                        EventSystem.current.SetSelectedGameObject(null);
                        EventSystem.current.SetSelectedGameObject(middle);
                    }
                    if (settings.horizontalAxis < 0 && Input.GetAxis(settings.customHorizontalAxis) > 0.5f && buttonPushed == false)
                    {
                        buttonPushed = true;
                        EventSystem.current.SetSelectedGameObject(null);
                        EventSystem.current.SetSelectedGameObject(middle);
                    }
                }
                if (EventSystem.current.currentSelectedGameObject == middle)
                {
                    if (Input.GetAxis("Horizontal") < 0 && buttonPushed == false)
                    {
                        buttonPushed = true;
                        EventSystem.current.SetSelectedGameObject(null);
                        EventSystem.current.SetSelectedGameObject(left);
                    }
                    if (settings.keyboardAlt > 0 && Input.GetAxis("Horizontal_WASD") < 0 && buttonPushed == false)
                    {
                        buttonPushed = true;
                        EventSystem.current.SetSelectedGameObject(null);
                        EventSystem.current.SetSelectedGameObject(left);
                    }
                    if (settings.keyboardAlt < 0 && Input.GetAxis("Horizontal_ZQSD") < 0 && buttonPushed == false)
                    {
                        buttonPushed = true;
                        EventSystem.current.SetSelectedGameObject(null);
                        EventSystem.current.SetSelectedGameObject(left);
                    }
                    if (settings.horizontalAxis > 0 && Input.GetAxis(settings.customHorizontalAxis) < -0.5f && buttonPushed == false)
                    {
                        buttonPushed = true;
                        EventSystem.current.SetSelectedGameObject(null);
                        EventSystem.current.SetSelectedGameObject(left);
                    }
                    if (settings.horizontalAxis < 0 && Input.GetAxis(settings.customHorizontalAxis) > 0.5f && buttonPushed == false)
                    {
                        buttonPushed = true;
                        EventSystem.current.SetSelectedGameObject(null);
                        EventSystem.current.SetSelectedGameObject(left);
                    }
                }
            }
        }

        // Releases the latch only when every axis in use for the current keyboardAlt reads exactly
        // zero. The custom axis must be at zero too, not merely inside the ±0.5 threshold used for
        // moving. This runs even while timerActive is on.
        if (settings.keyboardAlt == 0 && Input.GetAxis("Horizontal") == 0 && Input.GetAxis(settings.customHorizontalAxis) == 0)
        {
            buttonPushed = false;
        }
        else if (settings.keyboardAlt > 0 && Input.GetAxis("Horizontal") == 0 && Input.GetAxis("Horizontal_WASD") == 0 && Input.GetAxis(settings.customHorizontalAxis) == 0)
        {
            buttonPushed = false;
        }
        else if (settings.keyboardAlt < 0 && Input.GetAxis("Horizontal") == 0 && Input.GetAxis("Horizontal_ZQSD") == 0 && Input.GetAxis(settings.customHorizontalAxis) == 0)
        {
            buttonPushed = false;
        }
    }

    /// <summary>
    /// Animates a block from startUsePos into the lock in two legs. Leg one slides it toward
    /// inLockPos_three with a MoveTowards step of 2 × deltaTime, about 0.28 s for the 0.556
    /// distance, and plays moveInLockSound on arrival. Leg two, marked by moveBlockPhase2, picks
    /// the final slot from blockAmount, which UseBlock has already lowered, and slides with a step
    /// of 1 × deltaTime. Each block has its own section with this structure, and each finish calls
    /// StartTimer.
    /// </summary>
    private void MoveBlocks()
    {
        // A block sitting on startUsePos starts leg one. After the first MoveTowards step moves it
        // away, this test no longer matches.
        if (block01.transform.position == startUsePos)
        {
            movingBlock01 = true;
            movingToLockPos03 = true;
        }
        if(block02.transform.position == startUsePos)
        {
            movingBlock02 = true;
            movingToLockPos03 = true;
        }    
        if (block03.transform.position == startUsePos)
        {
            movingBlock03 = true;
            movingToLockPos03 = true;
        }

        if (movingBlock01)
        {
            if (movingToLockPos03)
            {
                block01.transform.position = Vector3.MoveTowards(block01.transform.position, inLockPos_three, 2 * Time.deltaTime);
                // MoveTowards lands exactly on the target when it is within one step, so this
                // equality holds on arrival.
                if (block01.transform.position == inLockPos_three)
                {
                    movingToLockPos03 = false;
                    moveBlockPhase2 = true;
                    audioSource.PlayOneShot(moveInLockSound);
                }
            }

            // Destination table, using the already-lowered blockAmount. With three blocks: amount
            // 2 goes to slot one, 1 to slot two, and 0 stays at slot three. With two blocks:
            // amount 1 goes to slot one and 0 to slot two. With one block, it goes to slot one.
            // Example: the first of three leaves amount 2, so it slides 0.368 in x from slot three
            // to slot one. These branches re-run every frame until moveBlockPhase2 drops.
            if (moveBlockPhase2)
            {
                if (blockAmount == 2 && blockTotal > 2)
                {
                    movingToLockPos01 = true;
                }
                else if (blockAmount == 1 && blockTotal > 2)
                {
                    movingToLockPos02 = true;
                }
                else if ((blockAmount == 0) && blockTotal > 2)
                {
                    audioSource.Stop();
                    audioSource.PlayOneShot(blockHitSound);
                    movingBlock01 = false;
                    StartTimer();
                }
                if (blockAmount == 1 && blockTotal == 2)
                {
                    movingToLockPos01 = true;
                }
                else if (blockAmount == 0 && blockTotal == 2)
                {
                    movingToLockPos02 = true;
                }
                else if (blockAmount == 0 && blockTotal == 1)
                {
                    movingToLockPos01 = true;
                }
                // When the last of three blocks goes in, it stays in slot three. The hit sound
                // plays and StartTimer ends the insert; Timer clears every motion flag after 0.2
                // s.
                if (blockAmount == 0 && blockTotal == 3)
                {
                    audioSource.Stop();
                    audioSource.PlayOneShot(blockHitSound);
                    movingBlock03 = false;
                    moveBlockPhase2 = false;
                    StartTimer();
                }
            }

            // Leg two ends on arrival. The block's flags drop, and StartTimer schedules the full
            // reset and the refocus.
            if (movingToLockPos01)
            {
                block01.transform.position = Vector3.MoveTowards(block01.transform.position, inLockPos_One, 1f * Time.deltaTime);
                if (block01.transform.position == inLockPos_One)
                {
                    movingToLockPos01 = false;
                    movingBlock01 = false;
                    moveBlockPhase2 = false;
                    StartTimer();
                }
            }                           
            if (movingToLockPos02)      
            {                           
                block01.transform.position = Vector3.MoveTowards(block01.transform.position, inLockPos_two, 1f * Time.deltaTime);
                if (block01.transform.position == inLockPos_two)
                {
                    movingToLockPos02 = false;
                    movingBlock01 = false;
                    moveBlockPhase2 = false;
                    StartTimer();
                }
            }
        }

        // block02 follows the same two legs and the same slot choice as block01.
        if (movingBlock02)
        {
            if (movingToLockPos03)
            {
                block02.transform.position = Vector3.MoveTowards(block02.transform.position, inLockPos_three, 2 * Time.deltaTime);
                if (block02.transform.position == inLockPos_three)
                {
                    audioSource.PlayOneShot(moveInLockSound);
                    movingToLockPos03 = false;
                    moveBlockPhase2 = true;
                }
            }

            if (moveBlockPhase2)
            {
                if (blockAmount == 2 && blockTotal > 2)
                {
                    movingToLockPos01 = true;
                }
                else if (blockAmount == 1 && blockTotal > 2)
                {
                    movingToLockPos02 = true;
                }
                else if ((blockAmount == 0) && blockTotal > 2)
                {
                    audioSource.Stop();
                    audioSource.PlayOneShot(blockHitSound);
                    movingBlock01 = false;
                    StartTimer();
                }
                if (blockAmount == 1 && blockTotal == 2)
                {
                    movingToLockPos01 = true;
                }
                else if (blockAmount == 0 && blockTotal == 2)
                {
                    movingToLockPos02 = true;
                }
                else if (blockAmount == 0 && blockTotal == 1)
                {
                    movingToLockPos01 = true;
                }
                if (blockAmount == 0 && blockTotal == 3)
                {
                    movingBlock03 = false;
                    moveBlockPhase2 = false;
                    StartTimer();
                    audioSource.Stop();
                    audioSource.PlayOneShot(blockHitSound);
                }
            }

            if (movingToLockPos01)
            {
                block02.transform.position = Vector3.MoveTowards(block02.transform.position, inLockPos_One, 1f * Time.deltaTime);
                if (block02.transform.position == inLockPos_One)
                {
                    movingToLockPos01 = false;
                    movingBlock02 = false;
                    moveBlockPhase2 = false;
                    StartTimer();
                }
            }
            if (movingToLockPos02)
            {
                block02.transform.position = Vector3.MoveTowards(block02.transform.position, inLockPos_two, 1f * Time.deltaTime);
                if (block02.transform.position == inLockPos_two)
                {
                    movingToLockPos02 = false;
                    movingBlock02 = false;
                    moveBlockPhase2 = false;
                    StartTimer();
                }
            }
        }

        // block03 follows the same two legs and the same slot choice.
        if (movingBlock03)
        {
            if (movingToLockPos03)
            {
                block03.transform.position = Vector3.MoveTowards(block03.transform.position, inLockPos_three, 2 * Time.deltaTime);
                if (block03.transform.position == inLockPos_three)
                {
                    movingToLockPos03 = false;
                    moveBlockPhase2 = true;
                    audioSource.PlayOneShot(moveInLockSound);
                }
            }

            if (moveBlockPhase2)
            {
                if (blockAmount == 2 && blockTotal > 2)
                {
                    movingToLockPos01 = true;
                }
                else if (blockAmount == 1 && blockTotal > 2)
                {
                    movingToLockPos02 = true;
                }
                else if ((blockAmount == 0) && blockTotal > 2)
                {
                    audioSource.Stop();
                    audioSource.PlayOneShot(blockHitSound);
                    movingBlock03 = false;
                    StartTimer();
                }
                if (blockAmount == 1 && blockTotal == 2)
                {
                    movingToLockPos01 = true;
                }
                else if (blockAmount == 0 && blockTotal == 2)
                {
                    movingToLockPos02 = true;
                }
                else if(blockAmount == 0 && blockTotal == 1)
                {
                    movingToLockPos01 = true;
                }
                if (blockAmount == 0 && blockTotal == 3)
                {
                    movingBlock03 = false;
                    moveBlockPhase2 = false;
                    StartTimer();
                    audioSource.Stop();
                    audioSource.PlayOneShot(blockHitSound);
                }
            }

            if (movingToLockPos01)
            {
                block03.transform.position = Vector3.MoveTowards(block03.transform.position, inLockPos_One, 1f * Time.deltaTime);
                if (block03.transform.position == inLockPos_One)
                {
                    movingToLockPos01 = false;
                    movingBlock03 = false;
                    moveBlockPhase2 = false;
                    StartTimer();
                }
            }
            if (movingToLockPos02)
            {
                block03.transform.position = Vector3.MoveTowards(block03.transform.position, inLockPos_two, 1f * Time.deltaTime);
                if (block03.transform.position == inLockPos_two)
                {
                    movingToLockPos02 = false;
                    movingBlock03 = false;
                    moveBlockPhase2 = false;
                    StartTimer();
                }
            }
        }
    }

    /// <summary>
    /// Teleporting block01 to startUsePos is what MoveBlocks detects on the next frame. blockAmount
    /// drops before the animation, so both MoveBlocks and the relayout coroutine see the new count.
    /// SortBlocks01Again waits 0.05 s, while the other two relayouts wait 0.5 s.
    /// </summary>
    public void UseBlock01()
    {
        block01.transform.position = startUsePos;
        blockAmount--;
        block01Used = true;
        StartCoroutine(SortBlocks01Again());
    }

    /// <summary>
    /// Same as UseBlock01 for block02, with a 0.5 s wait before the relayout.
    /// </summary>
    public void UseBlock02()
    {
        block02.transform.position = startUsePos;
        blockAmount--;
        block02Used = true;
        StartCoroutine(SortBlocks02Again());
    }

    /// <summary>
    /// Same as UseBlock01 for block03, with a 0.5 s wait before the relayout.
    /// </summary>
    public void UseBlock03()
    {
        block03.transform.position = startUsePos;
        blockAmount--;
        block03Used = true;
        StartCoroutine(SortBlocks03Again());
    }

    /// <summary>
    /// Every insert and return ends through here or through a direct StartCoroutine(Timer()).
    /// </summary>
    public void StartTimer()
    {
        StartCoroutine(Timer());
    }

    /// <summary>
    /// Two-step reset. After 0.2 s it clears every insert and return flag. After a further 0.05 s
    /// it clears timerActive, sets selecting so SelectPosition refocuses a slot, and sets
    /// puzzleActive back to true. A second run only repeats the same writes.
    /// </summary>
    IEnumerator Timer()
    {
        yield return new WaitForSeconds(0.2f);
        moveBackToLockEnd = false;
        movingBlock01 = false;
        movingBlock02 = false;
        movingBlock03 = false;
        movingToLockPos01 = false;
        movingToLockPos02 = false;
        movingToLockPos03 = false;
        moveBlockPhase2 = false;
        moveToStart = false;
        yield return new WaitForSeconds(0.05f);
        timerActive = false;
        selecting = true;
        puzzleActive = true;
    }

    /// <summary>
    /// Parks the checker cube in a lock slot chosen from the counts, then turns the checker's
    /// whatBlock into lastBlock. With three blocks: amount of 2 or more goes to slot one, 1 to slot
    /// two, 0 to slot three. With two: amount 1 goes to slot one, 0 to slot two. With one and
    /// amount 0, it goes to slot one. Other combinations, such as two of two unused, leave the cube
    /// where it was.
    /// </summary>
    private void MoveCheckBlock()
    {
        if (blockTotal == 3)
        {
            if (blockAmount >= 2)
            {
                checkerCube.transform.position = inLockPos_One;
            }
            if (blockAmount == 1)
            {
                checkerCube.transform.position = inLockPos_two;
            }
            if (blockAmount == 0)
            {
                checkerCube.transform.position = inLockPos_three;
            }
        }
        if (blockTotal == 2)
        {
            if (blockAmount == 1)
            {
                checkerCube.transform.position = inLockPos_One;
            }
            if (blockAmount == 0)
            {
                checkerCube.transform.position = inLockPos_two;
            }
        }
        if (blockTotal <= 1 && blockAmount == 0)
        {
            checkerCube.transform.position = inLockPos_One;
        }

        // whatBlock 0 clears lastBlock. A value outside 0 to 3 keeps the previous block.
        if (blockCheck.whatBlock == 0)
        {
            lastBlock = null;
        }
        if (blockCheck.whatBlock == 1)
        {
            lastBlock = block01;
        }
        if (blockCheck.whatBlock == 2)
        {
            lastBlock = block02;
        }
        if (blockCheck.whatBlock == 3)
        {
            lastBlock = block03;
        }
    }

    /// <summary>
    /// Moves a block flagged by returningBlockNN out of the lock to EndPos, counts it back as
    /// unused and rebuilds the slots. If lastBlock is not at slot three, the block first slides to
    /// slot three with a 1 × deltaTime step, playing moveBlockSound whenever the source is idle. It
    /// then heads for EndPos with a 2.5 × step. lastBlock must be non-null while a return flag is
    /// on, because its position is read here.
    /// </summary>
    public void MoveLastBlockBack()
    {
        if (returningBlock01)
        {
            // Slot three shares its x with EndPos, so the block passes through it before heading
            // out along z.
            if (lastBlock.transform.position != inLockPos_three)
            {
                moveBackToLockEnd = true;
                if (moveBackToLockEnd)
                {
                    block01.transform.position = Vector3.MoveTowards(block01.transform.position, inLockPos_three, 1 * Time.deltaTime);
                    if (audioSource.isPlaying == false)
                    {
                        audioSource.PlayOneShot(moveBlockSound);
                    }
                }
                if (moveBackToLockEnd && block01.transform.position == inLockPos_three)
                {
                    audioSource.Stop();
                    moveBackToLockEnd = false;
                    moveToStart = true;
                }
                if (moveToStart)
                {
                    block01.transform.position = Vector3.MoveTowards(block01.transform.position, EndPos, 2.5f * Time.deltaTime);
                }
                // On arrival the block is unmarked and added back to blockAmount, and the layout
                // is rebuilt for the new count. StopAllCoroutines stops any pending relayout or
                // Timer from rearranging things afterwards. A fresh Timer then clears the flags
                // and refocuses a slot.
                if (moveToStart && block01.transform.position == EndPos)
                {
                    block01Used = false;
                    blockAmount++;
                    ReturningBlock01();
                    StopAllCoroutines();
                    StartCoroutine(Timer());
                    returningBlock01 = false;
                    moveToStart = false;
                }
            }
            // With three of three in the lock, the block moves straight toward EndPos with no
            // slot-three leg. From slot three that is 0.552 in z, about 0.55 s at a 1 × step.
            if (blockAmount == 0 && blockTotal == 3)
            {
                moveToStart = true;
                if (moveToStart)
                {
                    block01.transform.position = Vector3.MoveTowards(block01.transform.position, EndPos, 1 * Time.deltaTime);
                }
                if (moveToStart && block01.transform.position == EndPos)
                {
                    block01Used = false;
                    blockAmount++;
                    ReturningBlock01();
                    StopAllCoroutines();
                    StartCoroutine(Timer());
                    returningBlock01 = false;
                    moveToStart = false;
                }
            }
        }

        // block02 uses the same legs and the same finish as block01.
        if (returningBlock02)
        {
            if (lastBlock.transform.position != inLockPos_three)
            {
                moveBackToLockEnd = true;
                if (moveBackToLockEnd)
                {
                    block02.transform.position = Vector3.MoveTowards(block02.transform.position, inLockPos_three, 1 * Time.deltaTime);
                    if (audioSource.isPlaying == false)
                    {
                        audioSource.PlayOneShot(moveBlockSound);
                    }
                }
                if (moveBackToLockEnd && block02.transform.position == inLockPos_three)
                {
                    audioSource.Stop();
                    moveBackToLockEnd = false;
                    moveToStart = true;
                }
                if (moveToStart)
                {
                    block02.transform.position = Vector3.MoveTowards(block02.transform.position, EndPos, 2.5f * Time.deltaTime);
                }
                if (moveToStart && block02.transform.position == EndPos)
                {
                    block02Used = false;
                    blockAmount++;
                    ReturningBlock02();
                    StopAllCoroutines();
                    StartCoroutine(Timer());
                    returningBlock02 = false;
                    moveToStart = false;
                }
            }
            if (blockAmount == 0 && blockTotal == 3)
            {
                moveToStart = true;
                if (moveToStart)
                {
                    block02.transform.position = Vector3.MoveTowards(block02.transform.position, EndPos, 1 * Time.deltaTime);
                }
                if (moveToStart && block02.transform.position == EndPos)
                {
                    block02Used = false;
                    blockAmount++;
                    ReturningBlock02();
                    StopAllCoroutines();
                    StartCoroutine(Timer());
                    returningBlock02 = false;
                    moveToStart = false;
                }
            }
        }

        // block03 uses the same legs and the same finish.
        if (returningBlock03)
        {
            if (lastBlock.transform.position != inLockPos_three)
            {
                moveBackToLockEnd = true;
                if (moveBackToLockEnd)
                {
                    block03.transform.position = Vector3.MoveTowards(block03.transform.position, inLockPos_three, 1 * Time.deltaTime);
                    if (audioSource.isPlaying == false)
                    {
                        audioSource.PlayOneShot(moveBlockSound);
                    }
                }
                if (moveBackToLockEnd && block03.transform.position == inLockPos_three)
                {
                    audioSource.Stop();
                    moveBackToLockEnd = false;
                    moveToStart = true;
                }
                if (moveToStart)
                {
                    block03.transform.position = Vector3.MoveTowards(block03.transform.position, EndPos, 2.5f * Time.deltaTime);
                }
                if (moveToStart && block03.transform.position == EndPos)
                {
                    block03Used = false;
                    blockAmount++;
                    ReturningBlock03();
                    StopAllCoroutines();
                    StartCoroutine(Timer());
                    returningBlock03 = false;
                    moveToStart = false;
                }
            }
            if (blockAmount == 0 && blockTotal == 3)
            {
                moveToStart = true;
                if (moveToStart)
                {
                    block03.transform.position = Vector3.MoveTowards(block03.transform.position, EndPos, 1 * Time.deltaTime);
                }
                if (moveToStart && block03.transform.position == EndPos)
                {
                    block03Used = false;
                    blockAmount++;
                    ReturningBlock03();
                    StopAllCoroutines();
                    StartCoroutine(Timer());
                    returningBlock03 = false;
                    moveToStart = false;
                }
            }
        }
    }

    /// <summary>
    /// After block01 goes in, repacks the unused blocks and returnObj onto the slots from the left.
    /// With two left, they take left and middle and returnObj takes right. With one left, the
    /// two-wide layout holds the remaining block on leftMiddle and returnObj on rightMiddle. With
    /// none left, only middle stays on, holding returnObj. The final blockAmount test then sets
    /// returnOn.
    /// </summary>
    IEnumerator SortBlocks01Again()
    {
        yield return new WaitForSeconds(0.05f);

        // An amount of 2 after a use means a three-block set, whose three-wide slots are still on.
        if (blockAmount == 2)
        {
            left.GetComponent<LetterBlockButton>().myBlock = block02;
            block02.transform.position = leftPos;
            middle.GetComponent<LetterBlockButton>().myBlock = block03;
            block03.transform.position = middlePos;
            right.GetComponent<LetterBlockButton>().myBlock = returnObj;
            returnObj.transform.position = rightPos;
        }
        if (blockAmount == 1)
        {
            left.SetActive(false);
            middle.SetActive(false);
            right.SetActive(false);
            leftMiddle.SetActive(true);
            rightMiddle.SetActive(true);

            // Example: with three blocks, block02 used earlier and now block01, amount is 1 and
            // block02Used is true. block03 is the one left, so it goes to leftMiddle.
            if (blockTotal == 3)
            {
                if (block02Used)
                {
                    leftMiddle.GetComponent<LetterBlockButton>().myBlock = block03;
                    block03.transform.position = leftMiddlePos;
                    rightMiddle.GetComponent<LetterBlockButton>().myBlock = returnObj;
                    returnObj.transform.position = rightMiddlePos;
                }
                if (block03Used)
                {
                    leftMiddle.GetComponent<LetterBlockButton>().myBlock = block02;
                    block02.transform.position = leftMiddlePos;
                    rightMiddle.GetComponent<LetterBlockButton>().myBlock = returnObj;
                    returnObj.transform.position = rightMiddlePos;
                }
            }
            // In a two-block set, block02 is the only other block.
            if(blockTotal == 2)
            {
                leftMiddle.GetComponent<LetterBlockButton>().myBlock = block02;
                block02.transform.position = leftMiddlePos;
                rightMiddle.GetComponent<LetterBlockButton>().myBlock = returnObj;
                returnObj.transform.position = rightMiddlePos;
            }
        }
        // With no blocks left, only the return control stays, centred.
        if (blockAmount == 0)
        {
            leftMiddle.SetActive(false);
            rightMiddle.SetActive(false);
            middle.SetActive(true);
            middle.GetComponent<LetterBlockButton>().myBlock = returnObj;
            returnObj.transform.position = middlePos;
        }
        if (blockAmount == blockTotal)
        {
            returnOn = false;
        }
        if (blockAmount < blockTotal)
        {
            returnOn = true;
        }
    }

    /// <summary>
    /// Same repacking after block02 goes in, after a 0.5 s wait. The blocks that remain keep their
    /// index order from left to right.
    /// </summary>
    IEnumerator SortBlocks02Again()
    {
        yield return new WaitForSeconds(0.5f);

        if (blockAmount == 2)
        {
            left.GetComponent<LetterBlockButton>().myBlock = block01;
            block01.transform.position = leftPos;
            middle.GetComponent<LetterBlockButton>().myBlock = block03;
            block03.transform.position = middlePos;
            right.GetComponent<LetterBlockButton>().myBlock = returnObj;
            returnObj.transform.position = rightPos;
        }
        if (blockAmount == 1)
        {
            left.SetActive(false);
            middle.SetActive(false);
            right.SetActive(false);
            leftMiddle.SetActive(true);
            rightMiddle.SetActive(true);

            // Example: with block01Used true, block03 is the one left for leftMiddle. With
            // block03Used true, block01 takes it.
            if (blockTotal == 3)
            {
                if (block01Used)
                {
                    leftMiddle.GetComponent<LetterBlockButton>().myBlock = block03;
                    block03.transform.position = leftMiddlePos;
                    rightMiddle.GetComponent<LetterBlockButton>().myBlock = returnObj;
                    returnObj.transform.position = rightMiddlePos;
                }
                if (block03Used)
                {
                    leftMiddle.GetComponent<LetterBlockButton>().myBlock = block01;
                    block01.transform.position = leftMiddlePos;
                    rightMiddle.GetComponent<LetterBlockButton>().myBlock = returnObj;
                    returnObj.transform.position = rightMiddlePos;
                }
            }
            if (blockTotal == 2)
            {
                leftMiddle.GetComponent<LetterBlockButton>().myBlock = block01;
                block03.transform.position = leftMiddlePos;
                rightMiddle.GetComponent<LetterBlockButton>().myBlock = returnObj;
                returnObj.transform.position = rightMiddlePos;
            }
        }
        if (blockAmount == 0)
        {
            leftMiddle.SetActive(false);
            rightMiddle.SetActive(false);
            middle.SetActive(true);
            middle.GetComponent<LetterBlockButton>().myBlock = returnObj;
            returnObj.transform.position = middlePos;
        }
        if (blockAmount == blockTotal)
        {
            returnOn = false;
        }
        if (blockAmount < blockTotal)
        {
            returnOn = true;
        }
    }

    /// <summary>
    /// Same repacking after block03 goes in, after a 0.5 s wait. The one-left case does not test
    /// blockTotal; it picks block01 or block02 by the other's Used flag.
    /// </summary>
    IEnumerator SortBlocks03Again()
    {
        yield return new WaitForSeconds(0.5f);

        if (blockAmount == 2)
        {
            left.GetComponent<LetterBlockButton>().myBlock = block01;
            block01.transform.position = leftPos;
            middle.GetComponent<LetterBlockButton>().myBlock = block02;
            block02.transform.position = middlePos;
            right.GetComponent<LetterBlockButton>().myBlock = returnObj;
            returnObj.transform.position = rightPos;
        }
        if (blockAmount == 1)
        {
            left.SetActive(false);
            middle.SetActive(false);
            right.SetActive(false);
            leftMiddle.SetActive(true);
            rightMiddle.SetActive(true);

            if (block01Used)
            {
                leftMiddle.GetComponent<LetterBlockButton>().myBlock = block02;
                block02.transform.position = leftMiddlePos;
                rightMiddle.GetComponent<LetterBlockButton>().myBlock = returnObj;
                returnObj.transform.position = rightMiddlePos;
            }
            if (block02Used)
            {
                leftMiddle.GetComponent<LetterBlockButton>().myBlock = block01;
                block01.transform.position = leftMiddlePos;
                rightMiddle.GetComponent<LetterBlockButton>().myBlock = returnObj;
                returnObj.transform.position = rightMiddlePos;
            }
        }
        if (blockAmount == 0)
        {
            leftMiddle.SetActive(false);
            rightMiddle.SetActive(false);
            middle.SetActive(true);
            middle.GetComponent<LetterBlockButton>().myBlock = returnObj;
            returnObj.transform.position = middlePos;
        }
        if (blockAmount == blockTotal)
        {
            returnOn = false;
        }
        if (blockAmount < blockTotal)
        {
            returnOn = true;
        }
    }

    /// <summary>
    /// Rebuilds the slots after block01 comes back, with blockAmount already incremented. When
    /// every block is back it restores the initial layout for the count and hides returnObj.
    /// Otherwise block01 takes the leftmost slot, any other unused block takes the middle, and
    /// returnObj takes the rightmost active slot.
    /// </summary>
    private void ReturningBlock01()
    {
        if (blockTotal == 3)
        {
            if (blockAmount == 3)
            { 
                block01.transform.position = leftPos;
                block02.transform.position = middlePos;
                block03.transform.position = rightPos;

                left.SetActive(true);
                leftMiddle.SetActive(false);
                middle.SetActive(true);
                rightMiddle.SetActive(false);
                right.SetActive(true);

                left.GetComponent<LetterBlockButton>().myBlock = block01;
                middle.GetComponent<LetterBlockButton>().myBlock = block02;
                right.GetComponent<LetterBlockButton>().myBlock = block03;

                returnObj.SetActive(false);
            }
            // One of block02 and block03 is still in the lock. Example: with block02Used true,
            // block03 is free and goes to middle beside block01.
            if(blockAmount == 2)
            {
                block01.transform.position = leftPos;
                if (block02Used)
                {
                    block03.transform.position = middlePos;
                    middle.GetComponent<LetterBlockButton>().myBlock = block03;
                }              
                if (block03Used)
                {
                    block02.transform.position = middlePos;
                    middle.GetComponent<LetterBlockButton>().myBlock = block02;
                }

                left.SetActive(true);
                leftMiddle.SetActive(false);
                middle.SetActive(true);
                rightMiddle.SetActive(false);
                right.SetActive(true);

                left.GetComponent<LetterBlockButton>().myBlock = block01;
                right.GetComponent<LetterBlockButton>().myBlock = returnObj;
                returnObj.SetActive(true);
                returnObj.transform.position = rightPos;

            }
            // Only block01 is free, so the two-wide layout puts it on the left and returnObj on
            // the right.
            if(blockAmount == 1)
            {        
                block01.transform.position = leftMiddlePos;
                
                left.SetActive(false);
                leftMiddle.SetActive(true);
                middle.SetActive(false);
                rightMiddle.SetActive(true);
                right.SetActive(false);

                leftMiddle.GetComponent<LetterBlockButton>().myBlock = block01;
                rightMiddle.GetComponent<LetterBlockButton>().myBlock = returnObj;
                returnObj.SetActive(true);
                returnObj.transform.position = rightMiddlePos;
            }
        }
        if(blockTotal == 2)
        {
            if (blockAmount == 2)
            {
                block01.transform.position = leftMiddlePos;
                block02.transform.position = rightMiddlePos;

                left.SetActive(false);
                leftMiddle.SetActive(true);
                middle.SetActive(false);
                rightMiddle.SetActive(true);
                right.SetActive(false);

                leftMiddle.GetComponent<LetterBlockButton>().myBlock = block01;
                rightMiddle.GetComponent<LetterBlockButton>().myBlock = block02;

                returnObj.SetActive(false);
            }
            if (blockAmount == 1)
            {
                block01.transform.position = leftMiddlePos;

                left.SetActive(false);
                leftMiddle.SetActive(true);
                middle.SetActive(false);
                rightMiddle.SetActive(true);
                right.SetActive(false);

                leftMiddle.GetComponent<LetterBlockButton>().myBlock = block01;
                rightMiddle.GetComponent<LetterBlockButton>().myBlock = returnObj;
                returnObj.SetActive(true);
                returnObj.transform.position = rightMiddlePos;
            }
        }
        // In a single-block set, block01 goes back to the lone middle slot.
        if (blockTotal == 1 && blockAmount == 1)
        {
            block01.transform.position = middlePos;

            left.SetActive(false);
            leftMiddle.SetActive(false);
            middle.SetActive(true);
            rightMiddle.SetActive(false);
            right.SetActive(false);

            middle.GetComponent<LetterBlockButton>().myBlock = block01;
            returnObj.SetActive(false);
        }

    }

    /// <summary>
    /// Same rebuild after block02 returns. With two of three free, the pair keeps index order:
    /// block02 sits left of block03, or right of block01.
    /// </summary>
    private void ReturningBlock02()
    {
        if (blockTotal == 3)
        {
            if (blockAmount == 3)
            {
                block01.transform.position = leftPos;
                block02.transform.position = middlePos;
                block03.transform.position = rightPos;

                left.SetActive(true);
                leftMiddle.SetActive(false);
                middle.SetActive(true);
                rightMiddle.SetActive(false);
                right.SetActive(true);

                left.GetComponent<LetterBlockButton>().myBlock = block01;
                middle.GetComponent<LetterBlockButton>().myBlock = block02;
                right.GetComponent<LetterBlockButton>().myBlock = block03;

                returnObj.SetActive(false);
            }
            // With block01Used true: block02 goes left and block03 middle. With block03Used true:
            // block01 goes left and block02 middle.
            if (blockAmount == 2)
            {
                if (block01Used)
                {
                    block03.transform.position = middlePos;
                    middle.GetComponent<LetterBlockButton>().myBlock = block03;
                    left.GetComponent<LetterBlockButton>().myBlock = block02;
                    block02.transform.position = leftPos;
                }
                if (block03Used)
                {
                    block01.transform.position = leftPos;
                    left.GetComponent<LetterBlockButton>().myBlock = block01;
                    middle.GetComponent<LetterBlockButton>().myBlock = block02;
                    block02.transform.position = middlePos;
                }

                left.SetActive(true);
                leftMiddle.SetActive(false);
                middle.SetActive(true);
                rightMiddle.SetActive(false);
                right.SetActive(true);

                right.GetComponent<LetterBlockButton>().myBlock = returnObj;
                returnObj.SetActive(true);
                returnObj.transform.position = rightPos;
            }
            if (blockAmount == 1)
            {
                block02.transform.position = leftMiddlePos;

                left.SetActive(false);
                leftMiddle.SetActive(true);
                middle.SetActive(false);
                rightMiddle.SetActive(true);
                right.SetActive(false);

                leftMiddle.GetComponent<LetterBlockButton>().myBlock = block02;
                rightMiddle.GetComponent<LetterBlockButton>().myBlock = returnObj;
                returnObj.SetActive(true);
                returnObj.transform.position = rightMiddlePos;
            }
        }
        if (blockTotal == 2)
        {
            if (blockAmount == 2)
            {
                block01.transform.position = leftMiddlePos;
                block02.transform.position = rightMiddlePos;

                left.SetActive(false);
                leftMiddle.SetActive(true);
                middle.SetActive(false);
                rightMiddle.SetActive(true);
                right.SetActive(false);

                leftMiddle.GetComponent<LetterBlockButton>().myBlock = block01;
                rightMiddle.GetComponent<LetterBlockButton>().myBlock = block02;

                returnObj.SetActive(false);
            }
            if (blockAmount == 1)
            {
                block02.transform.position = leftMiddlePos;

                left.SetActive(false);
                leftMiddle.SetActive(true);
                middle.SetActive(false);
                rightMiddle.SetActive(true);
                right.SetActive(false);

                leftMiddle.GetComponent<LetterBlockButton>().myBlock = block02;
                rightMiddle.GetComponent<LetterBlockButton>().myBlock = returnObj;
                returnObj.SetActive(true);
                returnObj.transform.position = rightMiddlePos;
            }
        }
    }

    /// <summary>
    /// Same rebuild after block03 returns. SortBlocks leaves block03 active only in the three-block
    /// layout, so only blockTotal 3 is handled.
    /// </summary>
    private void ReturningBlock03()
    {
        if (blockTotal == 3)
        {
            if (blockAmount == 3)
            {
                block01.transform.position = leftPos;
                block02.transform.position = middlePos;
                block03.transform.position = rightPos;

                left.SetActive(true);
                leftMiddle.SetActive(false);
                middle.SetActive(true);
                rightMiddle.SetActive(false);
                right.SetActive(true);

                left.GetComponent<LetterBlockButton>().myBlock = block01;
                middle.GetComponent<LetterBlockButton>().myBlock = block02;
                right.GetComponent<LetterBlockButton>().myBlock = block03;

                returnObj.SetActive(false);
            }
            // block03 is placed in the middle, and the free one of block01 and block02 goes on its
            // left.
            if (blockAmount == 2)
            {
                block03.transform.position = middlePos;
                if (block01Used)
                {
                    block03.transform.position = middlePos;
                    middle.GetComponent<LetterBlockButton>().myBlock = block03;
                    block02.transform.position = leftPos;
                    left.GetComponent<LetterBlockButton>().myBlock = block02;
                }
                if (block02Used)
                {
                    block01.transform.position = leftPos;
                    left.GetComponent<LetterBlockButton>().myBlock = block01;
                    block03.transform.position = middlePos;
                    middle.GetComponent<LetterBlockButton>().myBlock = block03;
                }

                left.SetActive(true);
                leftMiddle.SetActive(false);
                middle.SetActive(true);
                rightMiddle.SetActive(false);
                right.SetActive(true);

                right.GetComponent<LetterBlockButton>().myBlock = returnObj;
                returnObj.SetActive(true);
                returnObj.transform.position = rightPos;
            }
            if (blockAmount == 1)
            {
                block03.transform.position = leftMiddlePos;

                left.SetActive(false);
                leftMiddle.SetActive(true);
                middle.SetActive(false);
                rightMiddle.SetActive(true);
                right.SetActive(false);

                leftMiddle.GetComponent<LetterBlockButton>().myBlock = block03;
                rightMiddle.GetComponent<LetterBlockButton>().myBlock = returnObj;
                returnObj.SetActive(true);
                returnObj.transform.position = rightMiddlePos;
            }
        }
    }

    /// <summary>
    /// Once Timer sets selecting, focuses a slot for the current counts, marks its
    /// LetterBlockButton active and clears selecting. Most branches first wait for their slot to be
    /// active in the hierarchy. If a relayout has not switched the slot on yet, selecting stays set
    /// and the check repeats next frame.
    /// </summary>
    private void SelectPosition()
    {
        if (selecting== true)
        {
            if (blockAmount == 3 && left.activeInHierarchy == true)
            {
                EventSystem.current.SetSelectedGameObject(left);
                left.GetComponent<LetterBlockButton>().active = true;
                selecting = false;
            }
            if (blockAmount == 2 && blockTotal == 3 && left.activeInHierarchy == true)
            {
                EventSystem.current.SetSelectedGameObject(left);
                left.GetComponent<LetterBlockButton>().active = true;
                selecting = false;
            }
            // Two-wide cases: one block free of three, or a two-block set with one or both free.
            if (blockAmount == 1 && blockTotal == 3 || (blockAmount == 2 && blockTotal == 2) || (blockAmount == 1 && blockTotal == 2))
            {
                if (leftMiddle.activeInHierarchy == true)
                {
                    EventSystem.current.SetSelectedGameObject(leftMiddle);
                    leftMiddle.GetComponent<LetterBlockButton>().active = true;
                    selecting = false;
                }
            }
            if (blockAmount == 1 && blockTotal == 1)
            {
                EventSystem.current.SetSelectedGameObject(middle);
                middle.GetComponent<LetterBlockButton>().active = true;
                selecting = false;
            }
            // With no blocks free, focus goes to the return control in the middle.
            if (blockAmount == 0 && middle.activeInHierarchy == true)
            {
                EventSystem.current.SetSelectedGameObject(middle);
                middle.GetComponent<LetterBlockButton>().active = true;
                selecting = false;
            }            
        }
    }

    /// <summary>
    /// Hands the exit to interactionCollider and stops Update's puzzle logic. A Timer that finishes
    /// after this sets puzzleActive back to true.
    /// </summary>
    public void ExitPuzzle()
    {
        interactionCollider.ExitPuzzle();
        puzzleActive = false;
    }
}
