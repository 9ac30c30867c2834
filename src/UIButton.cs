/*
 * Gives a UI Button its own keyboard and gamepad handling by polling input in Update. While this
 * button is the EventSystem's current selection, the Action, Submit or Return key invokes its
 * onClick unless locked is set. Axis input moves the selection to navUp, navDown, navLeft or
 * navRight when that target is assigned and active. The buttonPressed latch allows one move per
 * push: every move sets it, and so does being unselected. It clears only when all the axes checked
 * for the current keyboard mode read zero. With automaticNavigation, 2D raycasts refresh the four
 * targets every frame.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;
using UnityEngine.EventSystems;

public class UIButton : MonoBehaviour, ISelectHandler, IDeselectHandler
{

    public bool selected;
    /// <summary>
    /// Starts true, so a button that has just received selection ignores axes still held from the
    /// move that selected it; otherwise a held direction would step through a new button on each
    /// frame.
    /// </summary>
    bool buttonPressed = true;
    Settings settings;
    Button button;
    public bool locked;

    public GameObject navUp;
    public GameObject navDown;
    public GameObject navLeft;
    public GameObject navRight;
    public bool dynamicButton; // for wrapping buttons
    public bool automaticNavigation; // used for dynamic list generation

    Button myButton;
    RaycastHit2D rayHit; // used for dynamic list generation

    // Use this for initialization
    void Start()
    {
        // Settings is found by object name; it supplies key bindings, custom axis names, axis
        // direction signs and the keyboardAlt mode.
        settings = GameObject.Find("ScenePersistenceManager").GetComponent<Settings>();
        button = GetComponent<Button>();
        if (automaticNavigation)
        {
            myButton = GetComponent<Button>();
        }
    }

    // Update is called once per frame
    void Update()
    {
        // All submit and navigation handling sits inside this block, so an unselected button
        // ignores input entirely.
        if (selected)
        {

            // Return is accepted as well as the two bound keys, and locked blocks all three.
            if (Input.GetKeyDown(settings.keys["Action"]) || Input.GetKeyDown(settings.keys["Submit"]) || Input.GetKeyDown(KeyCode.Return))
            {
                if (!locked)
                {
                    ButtonFunction();
                }
            }

            // The sign of settings.horizontalAxis sets which way the custom axis runs: a positive
            // sign maps readings above 0.5 to right and below -0.5 to left, and a negative sign
            // swaps them. Example: with a negative sign, a reading of -0.8 selects navRight.
            if (settings.horizontalAxis > 0 && !buttonPressed)
            {
                if (Input.GetAxis(settings.customHorizontalAxis) > 0.5f)
                {
                    // A move happens only when the target is assigned and active itself; an
                    // inactive target leaves the selection and the latch unchanged, so the button
                    // keeps listening.
                    if (navRight != null && navRight.activeSelf)
                    {
                        // Setting buttonPressed just after this keeps the remaining blocks of this
                        // frame from moving again, and selected false stops the release check
                        // below from clearing the latch in the same frame.
                        selected = false;
                        EventSystem.current.SetSelectedGameObject(navRight);
                        buttonPressed = true;
                    }
                }
                if (Input.GetAxis(settings.customHorizontalAxis) < -0.5f)
                {
                    if (navLeft != null && navLeft.activeSelf)
                    {
                        selected = false;
                        EventSystem.current.SetSelectedGameObject(navLeft);
                        buttonPressed = true;
                    }
                }
            }

            if (settings.horizontalAxis < 0 && !buttonPressed)
            {
                if (Input.GetAxis(settings.customHorizontalAxis) < -0.5f)
                {
                    if (navRight != null && navRight.activeSelf)
                    {
                        selected = false;
                        EventSystem.current.SetSelectedGameObject(navRight);
                        buttonPressed = true;
                    }
                }
                if (Input.GetAxis(settings.customHorizontalAxis) > 0.5f)
                {
                    if (navLeft != null && navLeft.activeSelf)
                    {
                        selected = false;
                        EventSystem.current.SetSelectedGameObject(navLeft);
                        buttonPressed = true;
                    }
                }
            }

            // Vertical uses the same scheme with settings.verticalAxis: a positive sign maps
            // custom vertical readings above 0.5 to up.
            if (settings.verticalAxis > 0 && !buttonPressed)
            {
                if (Input.GetAxis(settings.customVerticalAxis) > 0.5f)
                {
                    if (navUp != null && navUp.activeSelf)
                    {
                        selected = false;
                        EventSystem.current.SetSelectedGameObject(navUp);
                        buttonPressed = true;
                    }
                }
                if (Input.GetAxis(settings.customVerticalAxis) < -0.5f)
                {
                    if (navDown != null && navDown.activeSelf)
                    {
                        selected = false;
                        EventSystem.current.SetSelectedGameObject(navDown);
                        buttonPressed = true;
                    }
                }
            }

            // With a negative verticalAxis sign, a reading below -0.5 selects navUp and one above
            // 0.5 selects navDown.
            if (settings.verticalAxis < 0 && !buttonPressed)
            {
                if (Input.GetAxis(settings.customVerticalAxis) < -0.5f)
                {
                    if (navUp != null && navUp.activeSelf)
                    {
                        selected = false;
                        EventSystem.current.SetSelectedGameObject(navUp);
                        buttonPressed = true;
                    }
                }
                if (Input.GetAxis(settings.customVerticalAxis) > 0.5f)
                {
                    if (navDown != null && navDown.activeSelf)
                    {
                        selected = false;
                        EventSystem.current.SetSelectedGameObject(navDown);
                        buttonPressed = true;
                    }
                }
            }

            // keyboardAlt ON
            if (settings.keyboardAlt > 0)
            {
                // In WASD mode any non-zero reading counts, with no 0.5 threshold. The vertical
                // pair is tried before the horizontal, so when both are held and an up or down
                // target is available, vertical wins.
                if (!buttonPressed)
                {
                    if (Input.GetAxis("Vertical_WASD") > 0)
                    {
                        if (navUp != null && navUp.activeSelf)
                        {
                            selected = false;
                            EventSystem.current.SetSelectedGameObject(navUp);
                            buttonPressed = true;
                        }
                    }
                    if (Input.GetAxis("Vertical_WASD") < 0)
                    {
                        if (navDown != null && navDown.activeSelf)
                        {
                            selected = false;
                            EventSystem.current.SetSelectedGameObject(navDown);
                            buttonPressed = true;
                        }
                    }
                }
                if (!buttonPressed)
                {
                    if (Input.GetAxis("Horizontal_WASD") > 0)
                    {
                        if (navRight != null && navRight.activeSelf)
                        {
                            selected = false;
                            EventSystem.current.SetSelectedGameObject(navRight);
                            buttonPressed = true;
                        }
                    }
                    if (Input.GetAxis("Horizontal_WASD") < 0)
                    {
                        if (navLeft != null && navLeft.activeSelf)
                        {
                            selected = false;
                            EventSystem.current.SetSelectedGameObject(navLeft);
                            buttonPressed = true;
                        }
                    }
                }
            }
            else if (settings.keyboardAlt < 0)
            {
                // ZQSD mode mirrors the WASD handling, using its own axis names.
                if (!buttonPressed)
                {
                    if (Input.GetAxis("Vertical_ZQSD") > 0)
                    {
                        if (navUp != null && navUp.activeSelf)
                        {
                            selected = false;
                            EventSystem.current.SetSelectedGameObject(navUp);
                            buttonPressed = true;
                        }
                    }
                    if (Input.GetAxis("Vertical_ZQSD") < 0)
                    {
                        if (navDown != null && navDown.activeSelf)
                        {
                            selected = false;
                            EventSystem.current.SetSelectedGameObject(navDown);
                            buttonPressed = true;
                        }
                    }
                }
                if (!buttonPressed)
                {
                    if (Input.GetAxis("Horizontal_ZQSD") > 0)
                    {
                        if (navRight != null && navRight.activeSelf)
                        {
                            selected = false;
                            EventSystem.current.SetSelectedGameObject(navRight);
                            buttonPressed = true;
                        }
                    }
                    if (Input.GetAxis("Horizontal_ZQSD") < 0)
                    {
                        if (navLeft != null && navLeft.activeSelf)
                        {
                            selected = false;
                            EventSystem.current.SetSelectedGameObject(navLeft);
                            buttonPressed = true;
                        }
                    }
                }
            }

            // Dynamic buttons also respond to the default Vertical and Horizontal axes at a 0.1
            // threshold, with no direction inversion, in every keyboard mode.
            if (dynamicButton)
            {
                if (Input.GetAxis("Vertical") > 0.1f)
                {
                    if (!buttonPressed)
                    {
                        if (navUp != null && navUp.activeSelf)
                        {
                            selected = false;
                            EventSystem.current.SetSelectedGameObject(navUp);
                            buttonPressed = true;
                        }
                    }
                }
                if (Input.GetAxis("Vertical") < -0.1f)
                {
                    if (!buttonPressed)
                    {
                        if (navDown != null && navDown.activeSelf)
                        {
                            selected = false;
                            EventSystem.current.SetSelectedGameObject(navDown);
                            buttonPressed = true;
                        }
                    }
                }
                if (Input.GetAxis("Horizontal") > 0.1f)
                {
                    if (!buttonPressed)
                    {
                        if (navRight != null && navRight.activeSelf)
                        {
                            selected = false;
                            EventSystem.current.SetSelectedGameObject(navRight);
                            buttonPressed = true;
                        }
                    }
                }
                if (Input.GetAxis("Horizontal") < -0.1f)
                {
                    if (!buttonPressed)
                    {
                        if (navLeft != null && navLeft.activeSelf)
                        {
                            selected = false;
                            EventSystem.current.SetSelectedGameObject(navLeft);
                            buttonPressed = true;
                        }
                    }
                }
            }

            // The latch clears only when every axis checked for the current keyboardAlt mode reads
            // exactly zero, so the stick or key must be released before the next move. Example: in
            // WASD mode, a Vertical_WASD reading of 1 keeps buttonPressed true for as long as it
            // is held.
            if (settings.keyboardAlt == 0 && Input.GetAxis(settings.customHorizontalAxis) == 0 && Input.GetAxis(settings.customVerticalAxis) == 0 && Input.GetAxis("Vertical") == 0 && Input.GetAxis("Horizontal") == 0 && selected == true)
            {
                buttonPressed = false;
            }

            else if (settings.keyboardAlt > 0 && Input.GetAxis("Vertical_WASD") == 0 && Input.GetAxis("Horizontal_WASD") == 0 && selected == true && Input.GetAxis("Vertical") == 0 && Input.GetAxis("Horizontal") == 0 && Input.GetAxis(settings.customHorizontalAxis) == 0 && Input.GetAxis(settings.customVerticalAxis) == 0)
            {
                // WASD mode also requires the default and custom axes to be at rest, not just the
                // WASD pair.
                buttonPressed = false;
            }

            else if (settings.keyboardAlt < 0 && Input.GetAxis("Vertical_ZQSD") == 0 && Input.GetAxis("Horizontal_ZQSD") == 0 && selected == true && Input.GetAxis("Vertical") == 0 && Input.GetAxis("Horizontal") == 0 && Input.GetAxis(settings.customHorizontalAxis) == 0 && Input.GetAxis(settings.customVerticalAxis) == 0)
            {
                buttonPressed = false;
            }

        }

        // Selection is read back from EventSystem after the input handling, so a newly selected
        // button reacts to input from the next frame at the earliest, and losing selection re-arms
        // the latch.
        if (EventSystem.current.currentSelectedGameObject == gameObject)
        {
            selected = true;
        }
        else if (EventSystem.current.currentSelectedGameObject != gameObject)
        {
            selected = false;
            buttonPressed = true;
        }

        if (automaticNavigation)
        {
            SetAutomaticNavigation();
        }
    }

    /// <summary>
    /// Selection is tracked by polling EventSystem in Update, so these handlers, which the
    /// interfaces require, do nothing.
    /// </summary>
    public void OnSelect(BaseEventData eventData)
    {

    }

    public void OnDeselect(BaseEventData eventData)
    {

    }

    /// <summary>
    /// Waits 0.1 seconds, then clears locked so submit input reaches ButtonFunction again.
    /// </summary>
    IEnumerator Break()
    {
        yield return new WaitForSeconds(0.1f);
        locked = false;
    }

    void ButtonFunction()
    {
        // Invokes the listeners registered on the Button's onClick directly, so the effect matches
        // a click.
        button.onClick.Invoke();
    }

    void SetAutomaticNavigation()
    {

        // Physics2D.Raycast reports the first collider hit along the ray. A direction with no hit
        // keeps whatever target it already had. Because this runs every frame, the targets follow
        // changes in the positions of neighbouring buttons.
        rayHit = Physics2D.Raycast(transform.position, Vector2.up);

        if (rayHit.collider != null)
        {
            navUp = rayHit.collider.gameObject; 
        }

        rayHit = Physics2D.Raycast(transform.position, Vector2.down);

        if (rayHit.collider != null)
        {
            navDown = rayHit.collider.gameObject;
        }

        rayHit = Physics2D.Raycast(transform.position, Vector2.left);

        if (rayHit.collider != null)
        {
            navLeft = rayHit.collider.gameObject;
        }

        rayHit = Physics2D.Raycast(transform.position, Vector2.right);

        if (rayHit.collider != null)
        {
            navRight = rayHit.collider.gameObject;
        }

    }

}
