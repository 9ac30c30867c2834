/*
 * Slides a puzzle key in half-unit steps on its local X/Z plane in response to the default,
 * alternate keyboard or custom controller axes. OnTriggerStay marks which directions are open from
 * the named objects the key touches. MoveKey starts a step only along an open direction and then
 * animates it. OnTriggerEnter reverses the step when the key meets a blocking object. Update
 * drives all of this only while the parent SlidePuzzle has keyActive set and locked cleared, and
 * Finished plays the key's exit animation.
 */
using UnityEngine;

public class SlidePuzzleKey : MonoBehaviour
{
    private SlidePuzzle puzzle;
    private Transform keyPiece;

    /// <summary>
    /// Open directions. OnTriggerStay sets them from the objects the key overlaps while it is not
    /// sliding. Starting a step clears all but the chosen one, so during a slide only that flag
    /// stays true, and OnTriggerEnter reads it as the slide direction.
    /// </summary>
    public bool up;
    public bool down;
    public bool left;
    public bool right;

    /// <summary>
    /// moving is set while heading to next, and moveBack while returning to back after a blocked
    /// step. No new step can start while either is true.
    /// </summary>
    public bool moving;
    public bool moveBack;

    /// <summary>
    /// Target and return positions of the current step. Both have Y forced to 0, so a step also
    /// settles the key onto Y = 0.
    /// </summary>
    public Vector3 next;
    public Vector3 back;
   
    public Animator anim;

    private Settings settings;

    // Start is called before the first frame update
    void Start()
    {
        // The SlidePuzzle is looked up on this object or its parents. Its keyActive and locked
        // flags, its audio source and its sounds drive everything below.
        puzzle = gameObject.GetComponentInParent<SlidePuzzle>();
        keyPiece = gameObject.transform;
        anim = gameObject.GetComponent<Animator>();
        // The step targets are seeded from the starting position so they hold real values before
        // the first input. Each new step recomputes them.
        back = new Vector3(keyPiece.localPosition.x, 0, keyPiece.localPosition.z);
        next = new Vector3(keyPiece.localPosition.x, 0, (keyPiece.localPosition.z + 0.5f));
        // The Animator stays off during play and is only turned on by Finished to run the KeyOut
        // trigger.
        anim.enabled = false;

        // A PersistenceManager-tagged object with Settings must exist. Otherwise FindWithTag
        // returns null and this line throws.
        settings = GameObject.FindWithTag("PersistenceManager").GetComponent<Settings>();
    }

    // Update is called once per frame
    void Update()
    {
        // While the puzzle is inactive or locked, MoveKey is skipped entirely. Input is ignored,
        // and any half-finished slide or return pauses where it is.
        if (puzzle.keyActive == true && puzzle.locked == false)
        {
            MoveKey();
        }
    }

    private void MoveKey()
    {
        // Each block starts one step only if the direction is open, the axis points that way and
        // no step is under way. For example, a key at (1, 0, 2) with up open and Vertical positive
        // gets back (1, 0, 2) and next (1, 0, 2.5). Setting moving makes every later block this
        // frame fail, so at most one step starts per frame.
        if (up == true && Input.GetAxis("Vertical") > 0 && moving == false && moveBack == false)
        {
            // Clearing the other flags leaves only the chosen direction for OnTriggerEnter to
            // test. It also stops later input blocks from picking another way.
            down = false;
            left = false;
            right = false;

            // back is re-read from the current position at each step, so a blocked step returns
            // exactly to where that step began.
            back = new Vector3(keyPiece.localPosition.x, 0, keyPiece.localPosition.z);
            next = new Vector3(keyPiece.localPosition.x, 0, (keyPiece.localPosition.z + 0.5f));
            moving = true;
            puzzle.audioSource.PlayOneShot(puzzle.moveKeySound, 1f);
        }

        if (down == true && Input.GetAxis("Vertical") < 0 && moving == false && moveBack == false)
        {
            up = false;
            left = false;
            right = false;
       
            back = new Vector3(keyPiece.localPosition.x, 0, keyPiece.localPosition.z);
            next = new Vector3(keyPiece.localPosition.x, 0, (keyPiece.localPosition.z - 0.5f));
            moving = true;
            puzzle.audioSource.PlayOneShot(puzzle.moveKeySound, 1f);
        }

        if (left == true && Input.GetAxis("Horizontal") < 0 && moving == false && moveBack == false)
        {
            down = false;
            up = false;
            right = false;

            back = new Vector3(keyPiece.localPosition.x, 0, keyPiece.localPosition.z);
            next = new Vector3((keyPiece.localPosition.x - 0.5f), 0, keyPiece.localPosition.z);
            moving = true;
            puzzle.audioSource.PlayOneShot(puzzle.moveKeySound, 1f);
        }

        if (right == true && Input.GetAxis("Horizontal") > 0 && moving == false && moveBack == false)
        {
            down = false;
            left = false;
            up = false;

            back = new Vector3(keyPiece.localPosition.x, 0, keyPiece.localPosition.z);
            next = new Vector3((keyPiece.localPosition.x + 0.5f), 0, keyPiece.localPosition.z);
            moving = true;
            puzzle.audioSource.PlayOneShot(puzzle.moveKeySound, 1f);
        }

        // keyboardAlt picks an extra layout: positive reads the _WASD axes, negative the _ZQSD
        // axes, and zero adds neither. These run after the default axes and use the same guards.
        if (settings.keyboardAlt > 0)
        {
            if (up == true && Input.GetAxis("Vertical_WASD") > 0 && moving == false && moveBack == false)
            {
                down = false;
                left = false;
                right = false;

                back = new Vector3(keyPiece.localPosition.x, 0, keyPiece.localPosition.z);
                next = new Vector3(keyPiece.localPosition.x, 0, (keyPiece.localPosition.z + 0.5f));
                moving = true;
                puzzle.audioSource.PlayOneShot(puzzle.moveKeySound, 1f);
            }

            if (down == true && Input.GetAxis("Vertical_WASD") < 0 && moving == false && moveBack == false)
            {
                up = false;
                left = false;
                right = false;

                back = new Vector3(keyPiece.localPosition.x, 0, keyPiece.localPosition.z);
                next = new Vector3(keyPiece.localPosition.x, 0, (keyPiece.localPosition.z - 0.5f));
                moving = true;
                puzzle.audioSource.PlayOneShot(puzzle.moveKeySound, 1f);
            }

            if (left == true && Input.GetAxis("Horizontal_WASD") < 0 && moving == false && moveBack == false)
            {
                down = false;
                up = false;
                right = false;

                back = new Vector3(keyPiece.localPosition.x, 0, keyPiece.localPosition.z);
                next = new Vector3((keyPiece.localPosition.x - 0.5f), 0, keyPiece.localPosition.z);
                moving = true;
                puzzle.audioSource.PlayOneShot(puzzle.moveKeySound, 1f);
            }

            if (right == true && Input.GetAxis("Horizontal_WASD") > 0 && moving == false && moveBack == false)
            {
                down = false;
                left = false;
                up = false;

                back = new Vector3(keyPiece.localPosition.x, 0, keyPiece.localPosition.z);
                next = new Vector3((keyPiece.localPosition.x + 0.5f), 0, keyPiece.localPosition.z);
                moving = true;
                puzzle.audioSource.PlayOneShot(puzzle.moveKeySound, 1f);
            }
        } else if (settings.keyboardAlt < 0)
        {
            if (up == true && Input.GetAxis("Vertical_ZQSD") > 0 && moving == false && moveBack == false)
            {
                down = false;
                left = false;
                right = false;

                back = new Vector3(keyPiece.localPosition.x, 0, keyPiece.localPosition.z);
                next = new Vector3(keyPiece.localPosition.x, 0, (keyPiece.localPosition.z + 0.5f));
                moving = true;
                puzzle.audioSource.PlayOneShot(puzzle.moveKeySound, 1f);
            }

            if (down == true && Input.GetAxis("Vertical_ZQSD") < 0 && moving == false && moveBack == false)
            {
                up = false;
                left = false;
                right = false;

                back = new Vector3(keyPiece.localPosition.x, 0, keyPiece.localPosition.z);
                next = new Vector3(keyPiece.localPosition.x, 0, (keyPiece.localPosition.z - 0.5f));
                moving = true;
                puzzle.audioSource.PlayOneShot(puzzle.moveKeySound, 1f);
            }

            if (left == true && Input.GetAxis("Horizontal_ZQSD") < 0 && moving == false && moveBack == false)
            {
                down = false;
                up = false;
                right = false;

                back = new Vector3(keyPiece.localPosition.x, 0, keyPiece.localPosition.z);
                next = new Vector3((keyPiece.localPosition.x - 0.5f), 0, keyPiece.localPosition.z);
                moving = true;
                puzzle.audioSource.PlayOneShot(puzzle.moveKeySound, 1f);
            }

            if (right == true && Input.GetAxis("Horizontal_ZQSD") > 0 && moving == false && moveBack == false)
            {
                down = false;
                left = false;
                up = false;

                back = new Vector3(keyPiece.localPosition.x, 0, keyPiece.localPosition.z);
                next = new Vector3((keyPiece.localPosition.x + 0.5f), 0, keyPiece.localPosition.z);
                moving = true;
                puzzle.audioSource.PlayOneShot(puzzle.moveKeySound, 1f);
            }
        }

        // Custom controller axes need a deflection beyond 0.5, and the sign of horizontalAxis sets
        // the mapping. Positive treats a negative reading as left; negative flips it, so with
        // horizontalAxis = -1 a reading of 0.8 moves left. Zero ignores the custom axis.
        if (settings.horizontalAxis > 0)
        {
            if (left == true && Input.GetAxis(settings.customHorizontalAxis) < -0.5f && moving == false && moveBack == false)
            {
                down = false;
                up = false;
                right = false;

                back = new Vector3(keyPiece.localPosition.x, 0, keyPiece.localPosition.z);
                next = new Vector3((keyPiece.localPosition.x - 0.5f), 0, keyPiece.localPosition.z);
                moving = true;
                puzzle.audioSource.PlayOneShot(puzzle.moveKeySound, 1f);
            }

            if (right == true && Input.GetAxis(settings.customHorizontalAxis) > 0.5f && moving == false && moveBack == false)
            {
                down = false;
                left = false;
                up = false;

                back = new Vector3(keyPiece.localPosition.x, 0, keyPiece.localPosition.z);
                next = new Vector3((keyPiece.localPosition.x + 0.5f), 0, keyPiece.localPosition.z);
                moving = true;
                puzzle.audioSource.PlayOneShot(puzzle.moveKeySound, 1f);
            }
        }

        if (settings.horizontalAxis < 0)
        {
            if (left == true && Input.GetAxis(settings.customHorizontalAxis) > 0.5f && moving == false && moveBack == false)
            {
                down = false;
                up = false;
                right = false;

                back = new Vector3(keyPiece.localPosition.x, 0, keyPiece.localPosition.z);
                next = new Vector3((keyPiece.localPosition.x - 0.5f), 0, keyPiece.localPosition.z);
                moving = true;
                puzzle.audioSource.PlayOneShot(puzzle.moveKeySound, 1f);
            }

            if (right == true && Input.GetAxis(settings.customHorizontalAxis) < -0.5f && moving == false && moveBack == false)
            {
                down = false;
                left = false;
                up = false;

                back = new Vector3(keyPiece.localPosition.x, 0, keyPiece.localPosition.z);
                next = new Vector3((keyPiece.localPosition.x + 0.5f), 0, keyPiece.localPosition.z);
                moving = true;
                puzzle.audioSource.PlayOneShot(puzzle.moveKeySound, 1f);
            }
        }

        // verticalAxis works the same way for up and down. When it is negative the mapping
        // inverts, so a reading of -0.8 moves up.
        if (settings.verticalAxis > 0)
        {
            if (up == true && Input.GetAxis(settings.customVerticalAxis) > 0.5f && moving == false && moveBack == false)
            {
                down = false;
                left = false;
                right = false;

                back = new Vector3(keyPiece.localPosition.x, 0, keyPiece.localPosition.z);
                next = new Vector3(keyPiece.localPosition.x, 0, (keyPiece.localPosition.z + 0.5f));
                moving = true;
                puzzle.audioSource.PlayOneShot(puzzle.moveKeySound, 1f);
            }

            if (down == true && Input.GetAxis(settings.customVerticalAxis) < -0.5f && moving == false && moveBack == false)
            {
                up = false;
                left = false;
                right = false;

                back = new Vector3(keyPiece.localPosition.x, 0, keyPiece.localPosition.z);
                next = new Vector3(keyPiece.localPosition.x, 0, (keyPiece.localPosition.z - 0.5f));
                moving = true;
                puzzle.audioSource.PlayOneShot(puzzle.moveKeySound, 1f);
            }
        }

        if (settings.verticalAxis < 0)
        {
            if (up == true && Input.GetAxis(settings.customVerticalAxis) < -0.5f && moving == false && moveBack == false)
            {
                down = false;
                left = false;
                right = false;

                back = new Vector3(keyPiece.localPosition.x, 0, keyPiece.localPosition.z);
                next = new Vector3(keyPiece.localPosition.x, 0, (keyPiece.localPosition.z + 0.5f));
                moving = true;
                puzzle.audioSource.PlayOneShot(puzzle.moveKeySound, 1f);
            }

            if (down == true && Input.GetAxis(settings.customVerticalAxis) > 0.5f && moving == false && moveBack == false)
            {
                up = false;
                left = false;
                right = false;

                back = new Vector3(keyPiece.localPosition.x, 0, keyPiece.localPosition.z);
                next = new Vector3(keyPiece.localPosition.x, 0, (keyPiece.localPosition.z - 0.5f));
                moving = true;
                puzzle.audioSource.PlayOneShot(puzzle.moveKeySound, 1f);
            }
        }

        if (moving == true)
        {
            // The speed is 2 units per second, so a flat 0.5 step takes 0.25 s. MoveTowards never
            // overshoots and returns next itself once within reach, which lets the equality check
            // below succeed.
            transform.localPosition = Vector3.MoveTowards(transform.localPosition, next, (2f * Time.deltaTime));

            // On arrival all flags are cleared. OnTriggerStay then re-opens directions from
            // whatever the key now touches.
            if (keyPiece.localPosition == next)
            {
                moving = false;
                left = false;
                right = false;
                down = false;
                up = false;
            }
        }

        // The return leg runs at the same speed, back to the position the step started from.
        if (moveBack == true)
        {
            transform.localPosition = Vector3.MoveTowards(transform.localPosition, back, (2f * Time.deltaTime));

            if (keyPiece.localPosition == back)
            {
                moveBack = false;
                left = false;
                right = false;
                down = false;
                up = false;
                // The hit sound plays only when the return completes, not at the moment of
                // contact.
                puzzle.audioSource.PlayOneShot(puzzle.blockHitSound, 1f);
            }
        }
    }

    /// <summary>
    /// Reverses the current step when the key enters a blocking trigger. A listed piece blocks only
    /// when the flag for the step's direction is set, while Piece01, Collision and Cursor block in
    /// any direction. Clearing moving stops the forward motion in MoveKey, and moveBack sends the
    /// key back to back.
    /// </summary>
    private void OnTriggerEnter(Collider col)
    {
        if (col.gameObject.name == "Piece02")
        {
            // During a slide only the step's own flag is true, so this tests whether the key was
            // heading down or right.
            if (down == true)
            {
                moving = false;
                moveBack = true;
            }

            if (right == true)
            {
                moving = false;
                moveBack = true;
            }
        }

        if (col.gameObject.name == "Piece03")
        {
            if (up == true)
            {
                moving = false;
                moveBack = true;
            }

            if (left == true)
            {
                moving = false;
                moveBack = true;
            }
        }

        if (col.gameObject.name == "Piece04")
        {
            if (left == true)
            {
                moving = false;
                moveBack = true;
            }

            if (down == true)
            {
                moving = false;
                moveBack = true;
            }
        }

        if (col.gameObject.name == "Piece05")
        {
            if (left == true)
            {
                moving = false;
                moveBack = true;
            }

            if (right == true)
            {
                moving = false;
                moveBack = true;
            }
        }

        if (col.gameObject.name == "Piece06")
        {
            if (left == true)
            {
                moving = false;
                moveBack = true;
            }

            if (right == true)
            {
                moving = false;
                moveBack = true;
            }
        }

        if (col.gameObject.name == "Piece07")
        {
            if (up == true)
            {
                moving = false;
                moveBack = true;
            }

            if (right == true)
            {
                moving = false;
                moveBack = true;
            }
        }

        if (col.gameObject.name == "Piece08")
        {
            if (up == true)
            {
                moving = false;
                moveBack = true;
            }

            if (down == true)
            {
                moving = false;
                moveBack = true;
            }
        }

        // These three reverse the key whatever its direction, even when no flag is set.
        if (col.gameObject.name == "Piece01")
        {
            moving = false;
            moveBack = true;
        }

        if (col.gameObject.name == "Collision")
        {
            moving = false;
            moveBack = true;
        }

        if (col.gameObject.name == "Cursor")
        {
            moving = false;
            moveBack = true;
        }
    }

    /// <summary>
    /// Runs each physics step while the key overlaps a trigger. Flags are only set here, never
    /// cleared, so overlaps add up: touching Piece05 and Piece08 at once opens all four directions.
    /// </summary>
    private void OnTriggerStay(Collider col)
    {
        // Each inner check also requires moving to be false, so no flags are added during a
        // forward slide. They can be added during a return, and MoveKey clears them when it ends.
        if (moving == false || moveBack == false)
        {
            if (col.gameObject.name == "Piece02" && moving == false)
            {
                right = true;
                down = true;
            }

            if (col.gameObject.name == "Piece03" && moving == false)
            {
                up = true;
                left = true;
            }

            if (col.gameObject.name == "Piece04" && moving == false)
            {
                left = true;
                down = true;
            }

            if (col.gameObject.name == "Piece05" && moving == false)
            {
                up = true;
                down = true;
            }

            if (col.gameObject.name == "Piece06" && moving == false)
            {
                up = true;
                down = true;
            }

            if (col.gameObject.name == "Piece07" && moving == false)
            {
                up = true;
                right = true;
            }

            if (col.gameObject.name == "Piece08" && moving == false)
            {
                left = true;
                right = true;
            }

            // From KeyStart only down is opened.
            if (col.gameObject.name == "KeyStart" && moving == false)
            {
                down = true;
            }
        }
    }

    /// <summary>
    /// Turns the Animator on, fires KeyOut, then sets isInteracting on the first Animator found on
    /// the Player-tagged object or its children. This throws if no Player-tagged object or no such
    /// Animator exists.
    /// </summary>
    public void Finished()
    {
        anim.enabled = true;
        anim.SetTrigger("KeyOut");
        GameObject.FindWithTag("Player").GetComponentInChildren<Animator>().SetBool("isInteracting", true);
    }
}
