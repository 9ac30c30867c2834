/*
 * Moves sliding-puzzle pieces by treating this object as the empty cell. In slide mode, each frame
 * it raycasts in four world directions for an adjacent Item that is not the key, sets a flag for
 * each side that has one, and shows the matching arrow. An input pointing away from a flagged
 * piece starts a move: the cursor jumps to that piece's cell, and the piece glides into the
 * cursor's old cell, with no new detection or move until it arrives. Input is read from the
 * default axes, from an alternate keyboard layout chosen by the sign of settings.keyboardAlt, and
 * from custom axes whose sign can flip the pairing. SlidePuzzle reads moving and clears the flags
 * on Cancel, and its resetPieces flag pins the cursor to its start.
 */
using UnityEngine;

public class SlidePuzzleCursor : MonoBehaviour
{
    private SlidePuzzle puzzle;
    /// <summary>
    /// Detection skips any hit whose local position equals this transform's local position, so the
    /// key is never flagged as movable.
    /// </summary>
    public Transform key;

    public GameObject upArrow;
    public GameObject downArrow;
    public GameObject leftArrow;
    public GameObject rightArrow;

    private Transform cursor;
    /// <summary>
    /// cursorLocation is the empty cell the sliding piece heads for; nextLocation is the piece's
    /// old cell, where the cursor goes.
    /// </summary>
    private Vector3 cursorLocation;
    private Vector3 nextLocation;
    /// <summary>
    /// The cursor's local position at Start, restored by resetCursor.
    /// </summary>
    private Vector3 startLocation;

    private RaycastHit hit;

    /// <summary>
    /// A flag is true when a movable piece was found on that side. Detection is the only thing that
    /// sets these, and they are cleared when a move starts or when SlidePuzzle leaves slide mode.
    /// </summary>
    public bool up;
    public bool down;
    public bool left;
    public bool right;
    /// <summary>
    /// True from the start of a slide until the piece reaches cursorLocation; it blocks detection,
    /// new moves, and Cancel in SlidePuzzle.
    /// </summary>
    public bool moving;

    /// <summary>
    /// The piece currently sliding, taken from the move raycast when a move starts.
    /// </summary>
    private GameObject pieceToMove;
    

    private Settings settings;

	void Start ()
    {
        // The parent SlidePuzzle supplies slideActive, resetPieces, the audio source and the move
        // clip.
        puzzle = this.gameObject.GetComponentInParent<SlidePuzzle>();

        // The cursor is this object's own transform, so moving it moves the empty cell.
        cursor = this.gameObject.transform;
        startLocation = cursor.localPosition;

        settings = GameObject.FindWithTag("PersistenceManager").GetComponent<Settings>();
	}
	
	// Update is called once per frame
	void Update ()
    {
        // Detection, input and motion run only in slide mode, but the reset check below runs every
        // frame.
        if(puzzle.slideActive == true)
        {
            MovePieces();
            ShowArrows();
        }

        resetCursor();

        // Scene-view debug rays 0.65 long, the same as the raycast range: magenta forward, green
        // back, blue left, white right.
        Debug.DrawRay(cursor.position, cursor.forward*0.65f, Color.magenta);
        Debug.DrawRay(cursor.position, cursor.forward*-0.65f, Color.green);
        Debug.DrawRay(cursor.position, cursor.right*-0.65f, Color.blue);
        Debug.DrawRay(cursor.position, cursor.right*0.65f, Color.white);
    }

    /// <summary>
    /// Copies each flag onto its arrow every frame of slide mode, so an arrow is shown exactly
    /// while its flag is true.
    /// </summary>
    void ShowArrows()
    {
        if(up == true)
        {
            upArrow.SetActive(true);
        }
        else
        {
            upArrow.SetActive(false);
        }

        if(down == true)
        {
            downArrow.SetActive(true);
        }
        else
        {
            downArrow.SetActive(false);
        }

        if(left == true)
        {
            leftArrow.SetActive(true);
        }
        else
        {
            leftArrow.SetActive(false);
        }

        if(right == true)
        {
            rightArrow.SetActive(true);
        }
        else
        {
            rightArrow.SetActive(false);
        }
    }

    /// <summary>
    /// Each call runs detection, then input, then motion. Every input block requires moving ==
    /// false and sets it to true, so at most one move starts per frame, and the first matching
    /// block in this order wins.
    /// </summary>
    void MovePieces()
    {
        // Flags are only switched on here; a side with no movable piece keeps whatever value it
        // already had.
        if(moving == false)
        {
            //Down
            if(Physics.Raycast(cursor.position, Vector3.back, out hit, 0.65f) && hit.collider.tag == "Item" && hit.collider.transform.localPosition != key.localPosition)
            {
                // The ray goes toward -Z and stops at 0.65 units. Only the first collider hit
                // counts, so if the key is the nearest thing on a side, that side stays unflagged.
                down = true;
            }

            //Up
            if(Physics.Raycast(cursor.position, Vector3.forward, out hit, 0.65f) && hit.collider.tag == "Item" && hit.collider.transform.localPosition != key.localPosition)
            {
                up = true;
            }

            //Left
            if(Physics.Raycast(cursor.position, Vector3.left, out hit, 0.65f) && hit.collider.tag == "Item" && hit.collider.transform.localPosition != key.localPosition)
            {
                left = true;
            }

            //Right
            if(Physics.Raycast(cursor.position, Vector3.right, out hit, 0.65f) && hit.collider.tag == "Item" && hit.collider.transform.localPosition != key.localPosition)
            {
                right = true;
            }
        }

        // The up flag pairs with negative Vertical: the piece above (+Z) is pulled down into the
        // empty cell, so a piece always moves the way the input points.
        if(moving == false && up == true && Input.GetAxis("Vertical") < 0)
        {
            up = false;
            down = false;
            right = false;
            left = false;

            // Snapshot of the empty cell before the cursor moves; it becomes the sliding piece's
            // target.
            cursorLocation = new Vector3(cursor.localPosition.x,cursor.localPosition.y,cursor.localPosition.z);

            // The same ray as detection picks the piece, and that piece's current position becomes
            // the cursor's next cell.
            if(Physics.Raycast(cursor.position, Vector3.forward, out hit, 0.65f) && hit.collider.tag == "Item")
            {
                pieceToMove = hit.collider.gameObject;
                nextLocation = new Vector3(pieceToMove.transform.localPosition.x, pieceToMove.transform.localPosition.y, pieceToMove.transform.localPosition.z);
            }

            moving = true;
            // One sound per started move, since moving now blocks every later block this frame.
            puzzle.audioSource.PlayOneShot(puzzle.moveBlockSound, 1f);
        }
        // The down flag pairs with positive Vertical: the piece below (-Z) slides up into the gap.
        if(moving == false && down == true && Input.GetAxis("Vertical") > 0)
        {
            up = false;
            down = false;
            right = false;
            left = false;

            cursorLocation = new Vector3(cursor.localPosition.x,cursor.localPosition.y,cursor.localPosition.z);

            if(Physics.Raycast(cursor.position, Vector3.back, out hit, 0.65f) && hit.collider.tag == "Item")
            {
                pieceToMove = hit.collider.gameObject;
                nextLocation = new Vector3(pieceToMove.transform.localPosition.x, pieceToMove.transform.localPosition.y, pieceToMove.transform.localPosition.z);
            }

            moving = true;
            puzzle.audioSource.PlayOneShot(puzzle.moveBlockSound, 1f);
        }
        // The left flag pairs with positive Horizontal: the piece on the left (-X) slides right
        // into the gap.
        if(moving == false && left == true && Input.GetAxis("Horizontal") > 0)
        {
            up = false;
            down = false;
            right = false;
            left = false;

            cursorLocation = new Vector3(cursor.localPosition.x,cursor.localPosition.y,cursor.localPosition.z);

            if(Physics.Raycast(cursor.position, Vector3.left, out hit, 0.65f) && hit.collider.tag == "Item")
            {
                pieceToMove = hit.collider.gameObject;
                nextLocation = new Vector3(pieceToMove.transform.localPosition.x, pieceToMove.transform.localPosition.y, pieceToMove.transform.localPosition.z);
            }

            moving = true;
            puzzle.audioSource.PlayOneShot(puzzle.moveBlockSound, 1f);
        }
        // The right flag pairs with negative Horizontal: the piece on the right (+X) slides left
        // into the gap.
        if(moving == false && right == true && Input.GetAxis("Horizontal") < 0)
        {
            up = false;
            down = false;
            right = false;
            left = false;

            cursorLocation = new Vector3(cursor.localPosition.x,cursor.localPosition.y,cursor.localPosition.z);

            if(Physics.Raycast(cursor.position, Vector3.right, out hit, 0.65f) && hit.collider.tag == "Item")
            {
                pieceToMove = hit.collider.gameObject;
                nextLocation = new Vector3(pieceToMove.transform.localPosition.x, pieceToMove.transform.localPosition.y, pieceToMove.transform.localPosition.z);
            }

            moving = true;
            puzzle.audioSource.PlayOneShot(puzzle.moveBlockSound, 1f);
        }

        // Alternate keyboard layouts: a positive keyboardAlt reads the *_WASD axes, a negative one
        // reads *_ZQSD, and zero reads neither; each block uses the same sign pairing as the
        // default axes.
        if(settings.keyboardAlt > 0)
        {
            // Negative Vertical_WASD pulls the piece above down into the gap.
            if(moving == false && up == true && Input.GetAxis("Vertical_WASD") < 0)
            {
                up = false;
                down = false;
                right = false;
                left = false;

                cursorLocation = new Vector3(cursor.localPosition.x,cursor.localPosition.y,cursor.localPosition.z);

                if(Physics.Raycast(cursor.position, Vector3.forward, out hit, 0.65f) && hit.collider.tag == "Item")
                {
                    pieceToMove = hit.collider.gameObject;
                    nextLocation = new Vector3(pieceToMove.transform.localPosition.x, pieceToMove.transform.localPosition.y, pieceToMove.transform.localPosition.z);
                }

                moving = true;
                puzzle.audioSource.PlayOneShot(puzzle.moveBlockSound, 1f);
            }
            // Positive Vertical_WASD pulls the piece below up into the gap.
            if(moving == false && down == true && Input.GetAxis("Vertical_WASD") > 0)
            {
                up = false;
                down = false;
                right = false;
                left = false;

                cursorLocation = new Vector3(cursor.localPosition.x,cursor.localPosition.y,cursor.localPosition.z);

                if(Physics.Raycast(cursor.position, Vector3.back, out hit, 0.65f) && hit.collider.tag == "Item")
                {
                    pieceToMove = hit.collider.gameObject;
                    nextLocation = new Vector3(pieceToMove.transform.localPosition.x, pieceToMove.transform.localPosition.y, pieceToMove.transform.localPosition.z);
                }

                moving = true;
                puzzle.audioSource.PlayOneShot(puzzle.moveBlockSound, 1f);
            }
            // Positive Horizontal_WASD pulls the left piece right into the gap.
            if(moving == false && left == true && Input.GetAxis("Horizontal_WASD") > 0)
            {
                up = false;
                down = false;
                right = false;
                left = false;

                cursorLocation = new Vector3(cursor.localPosition.x,cursor.localPosition.y,cursor.localPosition.z);

                if(Physics.Raycast(cursor.position, Vector3.left, out hit, 0.65f) && hit.collider.tag == "Item")
                {
                    pieceToMove = hit.collider.gameObject;
                    nextLocation = new Vector3(pieceToMove.transform.localPosition.x, pieceToMove.transform.localPosition.y, pieceToMove.transform.localPosition.z);
                }

                moving = true;
                puzzle.audioSource.PlayOneShot(puzzle.moveBlockSound, 1f);
            }
            // Negative Horizontal_WASD pulls the right piece left into the gap.
            if(moving == false && right == true && Input.GetAxis("Horizontal_WASD") < 0)
            {
                up = false;
                down = false;
                right = false;
                left = false;

                cursorLocation = new Vector3(cursor.localPosition.x,cursor.localPosition.y,cursor.localPosition.z);

                if(Physics.Raycast(cursor.position, Vector3.right, out hit, 0.65f) && hit.collider.tag == "Item")
                {
                    pieceToMove = hit.collider.gameObject;
                    nextLocation = new Vector3(pieceToMove.transform.localPosition.x, pieceToMove.transform.localPosition.y, pieceToMove.transform.localPosition.z);
                }

                moving = true;
                puzzle.audioSource.PlayOneShot(puzzle.moveBlockSound, 1f);
            }
        }
        else if(settings.keyboardAlt < 0)
        {
            // ZQSD layout, same pairing: negative vertical moves the upper piece down into the
            // gap.
            if(moving == false && up == true && Input.GetAxis("Vertical_ZQSD") < 0)
            {
                up = false;
                down = false;
                right = false;
                left = false;

                cursorLocation = new Vector3(cursor.localPosition.x,cursor.localPosition.y,cursor.localPosition.z);

                if(Physics.Raycast(cursor.position, Vector3.forward, out hit, 0.65f) && hit.collider.tag == "Item")
                {
                    pieceToMove = hit.collider.gameObject;
                    nextLocation = new Vector3(pieceToMove.transform.localPosition.x, pieceToMove.transform.localPosition.y, pieceToMove.transform.localPosition.z);
                }

                moving = true;
                puzzle.audioSource.PlayOneShot(puzzle.moveBlockSound, 1f);
            }
            // Positive Vertical_ZQSD moves the lower piece up into the gap.
            if(moving == false && down == true && Input.GetAxis("Vertical_ZQSD") > 0)
            {
                up = false;
                down = false;
                right = false;
                left = false;

                cursorLocation = new Vector3(cursor.localPosition.x,cursor.localPosition.y,cursor.localPosition.z);

                if(Physics.Raycast(cursor.position, Vector3.back, out hit, 0.65f) && hit.collider.tag == "Item")
                {
                    pieceToMove = hit.collider.gameObject;
                    nextLocation = new Vector3(pieceToMove.transform.localPosition.x, pieceToMove.transform.localPosition.y, pieceToMove.transform.localPosition.z);
                }

                moving = true;
                puzzle.audioSource.PlayOneShot(puzzle.moveBlockSound, 1f);
            }
            // Positive Horizontal_ZQSD moves the left piece right into the gap.
            if(moving == false && left == true && Input.GetAxis("Horizontal_ZQSD") > 0)
            {
                up = false;
                down = false;
                right = false;
                left = false;

                cursorLocation = new Vector3(cursor.localPosition.x,cursor.localPosition.y,cursor.localPosition.z);

                if(Physics.Raycast(cursor.position, Vector3.left, out hit, 0.65f) && hit.collider.tag == "Item")
                {
                    pieceToMove = hit.collider.gameObject;
                    nextLocation = new Vector3(pieceToMove.transform.localPosition.x, pieceToMove.transform.localPosition.y, pieceToMove.transform.localPosition.z);
                }

                moving = true;
                puzzle.audioSource.PlayOneShot(puzzle.moveBlockSound, 1f);
            }
            // Negative Horizontal_ZQSD moves the right piece left into the gap.
            if(moving == false && right == true && Input.GetAxis("Horizontal_ZQSD") < 0)
            {
                up = false;
                down = false;
                right = false;
                left = false;

                cursorLocation = new Vector3(cursor.localPosition.x,cursor.localPosition.y,cursor.localPosition.z);

                if(Physics.Raycast(cursor.position, Vector3.right, out hit, 0.65f) && hit.collider.tag == "Item")
                {
                    pieceToMove = hit.collider.gameObject;
                    nextLocation = new Vector3(pieceToMove.transform.localPosition.x, pieceToMove.transform.localPosition.y, pieceToMove.transform.localPosition.z);
                }

                moving = true;
                puzzle.audioSource.PlayOneShot(puzzle.moveBlockSound, 1f);
            }
        }

        // Custom vertical axis named in settings; a positive verticalAxis keeps the default
        // pairing (up flag with negative input, down flag with positive).
        if(settings.verticalAxis > 0)
        {
            if(moving == false && up == true && Input.GetAxis(settings.customVerticalAxis) < 0)
            {
                up = false;
                down = false;
                right = false;
                left = false;

                cursorLocation = new Vector3(cursor.localPosition.x,cursor.localPosition.y,cursor.localPosition.z);

                if(Physics.Raycast(cursor.position, Vector3.forward, out hit, 0.65f) && hit.collider.tag == "Item")
                {
                    pieceToMove = hit.collider.gameObject;
                    nextLocation = new Vector3(pieceToMove.transform.localPosition.x, pieceToMove.transform.localPosition.y, pieceToMove.transform.localPosition.z);
                }

                moving = true;
                puzzle.audioSource.PlayOneShot(puzzle.moveBlockSound, 1f);
            }
            // Positive custom vertical input pulls the lower piece up into the gap.
            if(moving == false && down == true && Input.GetAxis(settings.customVerticalAxis) > 0)
            {
                up = false;
                down = false;
                right = false;
                left = false;

                cursorLocation = new Vector3(cursor.localPosition.x,cursor.localPosition.y,cursor.localPosition.z);

                if(Physics.Raycast(cursor.position, Vector3.back, out hit, 0.65f) && hit.collider.tag == "Item")
                {
                    pieceToMove = hit.collider.gameObject;
                    nextLocation = new Vector3(pieceToMove.transform.localPosition.x, pieceToMove.transform.localPosition.y, pieceToMove.transform.localPosition.z);
                }

                moving = true;
                puzzle.audioSource.PlayOneShot(puzzle.moveBlockSound, 1f);
            }
        }
        // A positive horizontalAxis keeps the default pairing on the custom horizontal axis: left
        // flag with positive input, right flag with negative.
        if(settings.horizontalAxis > 0)
        {
            if(moving == false && left == true && Input.GetAxis(settings.customHorizontalAxis) > 0)
            {
                up = false;
                down = false;
                right = false;
                left = false;

                cursorLocation = new Vector3(cursor.localPosition.x,cursor.localPosition.y,cursor.localPosition.z);

                if(Physics.Raycast(cursor.position, Vector3.left, out hit, 0.65f) && hit.collider.tag == "Item")
                {
                    pieceToMove = hit.collider.gameObject;
                    nextLocation = new Vector3(pieceToMove.transform.localPosition.x, pieceToMove.transform.localPosition.y, pieceToMove.transform.localPosition.z);
                }

                moving = true;
                puzzle.audioSource.PlayOneShot(puzzle.moveBlockSound, 1f);
            }
            // Negative custom horizontal input pulls the right piece left into the gap.
            if(moving == false && right == true && Input.GetAxis(settings.customHorizontalAxis) < 0)
            {
                up = false;
                down = false;
                right = false;
                left = false;

                cursorLocation = new Vector3(cursor.localPosition.x,cursor.localPosition.y,cursor.localPosition.z);

                if(Physics.Raycast(cursor.position, Vector3.right, out hit, 0.65f) && hit.collider.tag == "Item")
                {
                    pieceToMove = hit.collider.gameObject;
                    nextLocation = new Vector3(pieceToMove.transform.localPosition.x, pieceToMove.transform.localPosition.y, pieceToMove.transform.localPosition.z);
                }

                moving = true;
                puzzle.audioSource.PlayOneShot(puzzle.moveBlockSound, 1f);
            }
        }
        // A negative verticalAxis inverts the pairing: the up flag now needs a positive custom
        // value and the down flag a negative one.
        if(settings.verticalAxis < 0)
        {
            if(moving == false && up == true && Input.GetAxis(settings.customVerticalAxis) > 0)
            {
                up = false;
                down = false;
                right = false;
                left = false;

                cursorLocation = new Vector3(cursor.localPosition.x,cursor.localPosition.y,cursor.localPosition.z);

                if(Physics.Raycast(cursor.position, Vector3.forward, out hit, 0.65f) && hit.collider.tag == "Item")
                {
                    pieceToMove = hit.collider.gameObject;
                    nextLocation = new Vector3(pieceToMove.transform.localPosition.x, pieceToMove.transform.localPosition.y, pieceToMove.transform.localPosition.z);
                }

                moving = true;
                puzzle.audioSource.PlayOneShot(puzzle.moveBlockSound, 1f);
            }
            // With verticalAxis inverted, negative custom vertical input pulls the lower piece up
            // into the gap.
            if(moving == false && down == true && Input.GetAxis(settings.customVerticalAxis) < 0)
            {
                up = false;
                down = false;
                right = false;
                left = false;

                cursorLocation = new Vector3(cursor.localPosition.x,cursor.localPosition.y,cursor.localPosition.z);

                if(Physics.Raycast(cursor.position, Vector3.back, out hit, 0.65f) && hit.collider.tag == "Item")
                {
                    pieceToMove = hit.collider.gameObject;
                    nextLocation = new Vector3(pieceToMove.transform.localPosition.x, pieceToMove.transform.localPosition.y, pieceToMove.transform.localPosition.z);
                }

                moving = true;
                puzzle.audioSource.PlayOneShot(puzzle.moveBlockSound, 1f);
            }
        }
        // A negative horizontalAxis inverts the pairing: the left flag needs a negative custom
        // value and the right flag a positive one.
        if(settings.horizontalAxis < 0)
        {
            if(moving == false && left == true && Input.GetAxis(settings.customHorizontalAxis) < 0)
            {
                up = false;
                down = false;
                right = false;
                left = false;

                cursorLocation = new Vector3(cursor.localPosition.x,cursor.localPosition.y,cursor.localPosition.z);

                if(Physics.Raycast(cursor.position, Vector3.left, out hit, 0.65f) && hit.collider.tag == "Item")
                {
                    pieceToMove = hit.collider.gameObject;
                    nextLocation = new Vector3(pieceToMove.transform.localPosition.x, pieceToMove.transform.localPosition.y, pieceToMove.transform.localPosition.z);
                }

                moving = true;
                puzzle.audioSource.PlayOneShot(puzzle.moveBlockSound, 1f);
            }
            // With horizontalAxis inverted, positive custom horizontal input pulls the right piece
            // left into the gap.
            if(moving == false && right == true && Input.GetAxis(settings.customHorizontalAxis) > 0)
            {
                up = false;
                down = false;
                right = false;
                left = false;

                cursorLocation = new Vector3(cursor.localPosition.x,cursor.localPosition.y,cursor.localPosition.z);

                if(Physics.Raycast(cursor.position, Vector3.right, out hit, 0.65f) && hit.collider.tag == "Item")
                {
                    pieceToMove = hit.collider.gameObject;
                    nextLocation = new Vector3(pieceToMove.transform.localPosition.x, pieceToMove.transform.localPosition.y, pieceToMove.transform.localPosition.z);
                }

                moving = true;
                puzzle.audioSource.PlayOneShot(puzzle.moveBlockSound, 1f);
            }
        }

        // Motion phase. The cursor is set to the piece's old cell on every frame of the slide,
        // always the same value, while the piece advances toward the old empty cell.
        if(moving == true)
        {
            cursor.localPosition = nextLocation;
            // Speed is 2 local units per second. For example, a 1-unit gap takes 0.5 seconds,
            // about 0.033 units per frame at 60 fps.
            pieceToMove.transform.localPosition = Vector3.MoveTowards(pieceToMove.transform.localPosition, cursorLocation, 2f * Time.deltaTime);
            // MoveTowards returns the exact target once it is within one step, so this equality
            // ends the move, and detection resumes on the next frame.
            if(pieceToMove.transform.localPosition == cursorLocation)
            {
                moving = false;
            }
        }
    }

    /// <summary>
    /// Runs every frame, in slide mode or not: while SlidePuzzle.resetPieces stays true, the cursor
    /// is held at startLocation.
    /// </summary>
    void resetCursor()
    {
        if(puzzle.resetPieces == true)
        {
            cursor.localPosition = startLocation;
        }
    }

}
