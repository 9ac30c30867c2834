/*
 * Lets a selected letter block be turned in quarter steps with vertical input, then used or taken
 * back, inside a LetterBlockPuzzle. EventSystem selection sets active. Each Update reads the axes,
 * which set one of four target flags, then eases myBlock toward the matching target Transform
 * until it arrives. While a flag is set, rotating is true, which blocks new input and hides the
 * arrow hints. The Action key passes the block to the puzzle manager, or starts returning the last
 * block when this is the return object; Cancel also returns a block or exits the puzzle.
 */
using UnityEngine;
using UnityEngine.UI;
using UnityEngine.EventSystems;

public class LetterBlockButton : MonoBehaviour, ICancelHandler, ISelectHandler, IDeselectHandler
{
    public GameObject arrowUp;
    public GameObject arrowDown;

    /// <summary>
    /// Recomputed every frame from the four target flags, so assigning it from outside has no
    /// lasting effect.
    /// </summary>
    public bool rotating;

    /// <summary>
    /// At most one of these should be set at a time; each is cleared once myBlock reaches its
    /// target rotation.
    /// </summary>
    bool rotateToNormalRot;
    bool rotateToKwart;
    bool rotateToHalf;
    bool rotateToDriekwart;

    /// <summary>
    /// Mirrors EventSystem selection through OnSelect and OnDeselect, and is also cleared after
    /// Action, Cancel or RemoveBlock.
    /// </summary>
    public bool active;

    /// <summary>
    /// Four target orientations a quarter turn apart; only their rotations are read.
    /// </summary>
    public Transform normalRot;
    public Transform kwart;
    public Transform half;
    public Transform driekwart;

    public GameObject myBlock;

    LetterBlockPuzzle puzzleManager;
    Settings settings;
    /// <summary>
    /// Degrees per second for RotateTowards. A 90 degree step at 60 frames per second moves 5
    /// degrees a frame and lands in about 18 frames.
    /// </summary>
    float speed = 300;

    // Start is called before the first frame update
    void Start()
    {
        // Both lookups happen here, so Update needs a LetterBlockPuzzle parent and a
        // ScenePersistenceManager object in the scene.
        puzzleManager = GetComponentInParent<LetterBlockPuzzle>();
        settings = GameObject.Find("ScenePersistenceManager").GetComponent<Settings>();
    }

    // Update is called once per frame
    void Update()
    {
        if (!puzzleManager.puzzleActive)
        {
            return;
        }

        // New turns start only when the previous one has finished. The return object never takes
        // turn input.
        if (active && !rotating && myBlock != puzzleManager.returnObj)
        {
            // GetAxis is continuous, so holding the key starts a new quarter turn as soon as the
            // previous one ends.
            if (Input.GetAxis("Vertical") > 0)
            {
                RotateBlockUp();
                puzzleManager.audioSource.PlayOneShot(puzzleManager.rotateBlockSound, 1.0f);
            }

            if (Input.GetAxis("Vertical") < 0)
            {
                RotateBlockDown();
                puzzleManager.audioSource.PlayOneShot(puzzleManager.rotateBlockSound, 1.0f);
            }

            if (settings.keyboardAlt > 0)
            {
                if (Input.GetAxis("Vertical_WASD") > 0)
                {
                    RotateBlockUp();
                    puzzleManager.audioSource.PlayOneShot(puzzleManager.rotateBlockSound, 1.0f);
                }

                if (Input.GetAxis("Vertical_WASD") < 0)
                {
                    RotateBlockDown();
                    puzzleManager.audioSource.PlayOneShot(puzzleManager.rotateBlockSound, 1.0f);
                }
            }

            else if (settings.keyboardAlt < 0)
            {
                if (Input.GetAxis("Vertical_ZQSD") > 0)
                {
                    RotateBlockUp();
                    puzzleManager.audioSource.PlayOneShot(puzzleManager.rotateBlockSound, 1.0f);
                }

                if (Input.GetAxis("Vertical_ZQSD") < 0)
                {
                    RotateBlockDown();
                    puzzleManager.audioSource.PlayOneShot(puzzleManager.rotateBlockSound, 1.0f);
                }
            }

            // A custom axis needs more than half deflection. A negative verticalAxis setting swaps
            // which direction turns up and which turns down.
            if (settings.verticalAxis > 0)
            {
                if (Input.GetAxis(settings.customVerticalAxis) > 0.5f)
                {
                    RotateBlockUp();
                    puzzleManager.audioSource.PlayOneShot(puzzleManager.rotateBlockSound, 1.0f);
                }
                if (Input.GetAxis(settings.customVerticalAxis) < -0.5f)
                {
                    RotateBlockDown();
                    puzzleManager.audioSource.PlayOneShot(puzzleManager.rotateBlockSound, 1.0f);
                }
            }

            if (settings.verticalAxis < 0)
            {
                if (Input.GetAxis(settings.customVerticalAxis) < -0.5f)
                {
                    RotateBlockUp();
                    puzzleManager.audioSource.PlayOneShot(puzzleManager.rotateBlockSound, 1.0f);
                }
                if (Input.GetAxis(settings.customVerticalAxis) > 0.5f)
                {
                    RotateBlockDown();
                    puzzleManager.audioSource.PlayOneShot(puzzleManager.rotateBlockSound, 1.0f);
                }
            }


            if (myBlock.gameObject.name != "Return_Obj")
            {
                arrowUp.SetActive(true);
                arrowDown.SetActive(true);
            }
        }

        // Evaluated after input handling, so a turn started this frame hides the arrows shown just
        // above, in the same frame.
        if (rotateToNormalRot || rotateToKwart || rotateToHalf || rotateToDriekwart)
        {
            rotating = true;
        }
        else
        {
            rotating = false;
        }

        if(rotating || !active)
        {
            arrowUp.SetActive(false);
            arrowDown.SetActive(false);
        }

        if (rotateToKwart)
        {
            // RotateTowards returns the target exactly once the remaining angle is smaller than
            // one step, so the equality check below will eventually pass.
            myBlock.transform.rotation = Quaternion.RotateTowards(myBlock.transform.rotation, kwart.rotation, speed * Time.deltaTime);
            if(myBlock.transform.rotation == kwart.rotation)
            {
                rotateToKwart = false;
            }
        }

        if (rotateToHalf)
        {
            myBlock.transform.rotation = Quaternion.RotateTowards(myBlock.transform.rotation, half.rotation, speed * Time.deltaTime);
            
            if (myBlock.transform.rotation == half.rotation)
            {
                rotateToHalf = false;
            }
        }

        if (rotateToDriekwart)
        {
            myBlock.transform.rotation = Quaternion.RotateTowards(myBlock.transform.rotation, driekwart.rotation, speed * Time.deltaTime);
           
            if (myBlock.transform.rotation == driekwart.rotation)
            {
                rotateToDriekwart = false;
            }
        }

        if (rotateToNormalRot)
        {
            myBlock.transform.rotation = Quaternion.RotateTowards(myBlock.transform.rotation, normalRot.rotation, speed * Time.deltaTime);
            if (myBlock.transform.rotation == normalRot.rotation)
            {
                rotateToNormalRot = false;
            }
        }

        // Refused while the puzzle's timer or rotation is running, so a block cannot be used twice
        // during one animation.
        if(Input.GetKeyDown(settings.keys["Action"]) && active && !puzzleManager.timerActive && !puzzleManager.rotationActive)
        {
            // Selection is cleared first, so OnDeselect also hides the arrows.
            EventSystem.current.SetSelectedGameObject(null);
            active = false;
            if (myBlock != puzzleManager.returnObj)
            {
                UseBlock();
                puzzleManager.timerActive = true;
            }
            if (myBlock == puzzleManager.returnObj)
            {
                RemoveBlock();
                
            }
        }

        if(Input.GetKeyDown(settings.keys["Cancel"]) && active)
        {
            // RemoveBlock sets timerActive, so the exit check below fails in the same frame. One
            // Cancel press either returns a block or leaves the puzzle, never both.
            if(!puzzleManager.timerActive && puzzleManager.lastBlock != null) {
                RemoveBlock();
            }

            if (!puzzleManager.timerActive && puzzleManager.lastBlock == null)
            {
                puzzleManager.ExitPuzzle();
                active = false;
                EventSystem.current.SetSelectedGameObject(null);
            }
        }

        RotateReturnObject();
    }

    /// <summary>
    /// While the return object is selected it spins at 85 degrees per second around its local z
    /// axis. When deselected it snaps back to its resting orientation.
    /// </summary>
    void RotateReturnObject()
    {
        if (myBlock == puzzleManager.returnObj)
        {
            if (active)
            {
                myBlock.transform.Rotate(0, 0, -85*Time.deltaTime);
            }

            else
            {
                puzzleManager.returnObj.transform.rotation = Quaternion.Euler(-90, 0, 0);
            }
        }
    }

    /// <summary>
    /// Advances one step in the cycle normal, kwart, half, driekwart, normal. The later checks
    /// cannot match in the same call, because setting a flag does not change the current rotation.
    /// </summary>
    void RotateBlockUp()
    {
        // If the block rests between targets, none of these match and the input is ignored.
        if (myBlock.transform.rotation == normalRot.rotation)
        {
            rotateToKwart = true;
        }

        if (myBlock.transform.rotation == kwart.rotation)
        {
            rotateToHalf = true;
        }

        if (myBlock.transform.rotation == half.rotation)
        {
            rotateToDriekwart = true;
        }

        if (myBlock.transform.rotation == driekwart.rotation)
        {
            rotateToNormalRot = true;
        }
    }

    /// <summary>
    /// Walks the same cycle in reverse, normal, driekwart, half, kwart.
    /// </summary>
    void RotateBlockDown()
    {
        if (myBlock.transform.rotation == normalRot.rotation)
        {
            rotateToDriekwart = true;
        }

        if (myBlock.transform.rotation == driekwart.rotation)
        {
            rotateToHalf = true;
        }

        if (myBlock.transform.rotation == half.rotation)
        {
            rotateToKwart = true;
        }

        if (myBlock.transform.rotation == kwart.rotation)
        {
            rotateToNormalRot = true;
        }
    }

    public void OnCancel(BaseEventData eventData)
    {
        
    }

    public void OnSelect(BaseEventData eventData)
    {
        active = true;
    }

    public void OnDeselect(BaseEventData eventData)
    {
        arrowUp.SetActive(false);
        arrowDown.SetActive(false);
        active = false;
    }

    /// <summary>
    /// Dispatches by GameObject name; any other name does nothing.
    /// </summary>
    void UseBlock()
    {
        if(myBlock.gameObject.name == "LetterBlock01")
        {
            puzzleManager.UseBlock01();
        }

        if (myBlock.gameObject.name == "LetterBlock02")
        {
            puzzleManager.UseBlock02();
        }

        if (myBlock.gameObject.name == "LetterBlock03")
        {
            puzzleManager.UseBlock03();
        }
    }

    /// <summary>
    /// Marks whichever placed block equals lastBlock for return and starts the timer.
    /// </summary>
    void RemoveBlock()
    {
        if (puzzleManager.lastBlock != null)
        {
            // The timer starts even if lastBlock matches none of the three blocks, but selection
            // is then left unchanged.
            puzzleManager.timerActive = true;

            if (puzzleManager.lastBlock == puzzleManager.block01)
            {
                 puzzleManager.returningBlock01 = true;
                 EventSystem.current.SetSelectedGameObject(null);
                 active = false;
            }

            if (puzzleManager.lastBlock == puzzleManager.block02)
            {
                puzzleManager.returningBlock02 = true;
                EventSystem.current.SetSelectedGameObject(null);
                active = false;
            }

            if (puzzleManager.lastBlock == puzzleManager.block03)
            {
                puzzleManager.returningBlock03 = true;
                EventSystem.current.SetSelectedGameObject(null);
                active = false;
            }
        }
    }
}
