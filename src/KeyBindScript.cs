/*
 * Runs a key-rebinding screen. A UI button starts a capture, and the next keyboard key, shift key,
 * joystick button or joystick axis that is pressed gets written into the shared Settings component
 * on ProgressManager.instance and shown on that button's child label. ChangeKey and ChangeAxis
 * record the selected button in currentKey, lock whichever of menu or pMenu is set, and after a
 * 0.1 s coroutine raise readyToBind or readyForAxis. Update (through ControllerInput) and OnGUI
 * (key events and AxisInput) then poll for input, and the first match writes the binding, clears
 * the flag and starts BindedWait, or StopBind on Escape. Those coroutines release buttonPushed,
 * restore the selection and rebuild keysNames and keyCodes, the snapshot of settings.keys that the
 * overlap scans read to set any other action holding the same key to None. Directions are stored
 * as signed axis numbers plus a keyboard layout flag, DpadNames turns them back into labels, and
 * SaveKeys writes settings.keys to PlayerPrefs.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;
using UnityEngine.EventSystems;


/// <summary>
/// The two capture modes are plain flags, not a state machine. Within this class readyToBind and
/// readyForAxis cannot both be raised, because ChangeKey and ChangeAxis share the same buttonPushed
/// guard and only one of them can get past it until BindedWait or StopBind clears it.
/// </summary>
public class KeyBindScript : MonoBehaviour
{
	/// <summary>
	/// These are the labels for the nine rebindable actions. Start and RefreshButtons fill each one
	/// with KeyCode.ToString of its settings.keys entry; for example, Reload bound to KeyCode.R
	/// shows R, and Action bound to LeftControl shows LeftControl.
	/// </summary>
	public Text action;
	public Text cancel;
	public Text sprint;
	public Text switchWeapon;
	public Text aim;
	public Text submit;
	public Text select;
	public Text reload;
	public Text special;
	/// <summary>
	/// This is the button being rebound, taken from the EventSystem selection in ChangeKey or
	/// ChangeAxis. Its name is used as the settings.keys key and compared with Left, Right, Up and
	/// Down, and its first child carries the label that shows the binding. BindedWait and StopBind
	/// reselect it and then set it back to null.
	/// </summary>
	public GameObject currentKey;
	/// <summary>
	/// Every lock and unlock checks menu first and falls back to pMenu, so one of the two must be
	/// assigned or those paths throw on the null pMenu.
	/// </summary>
	public MainMenu menu;
	public PauseMenu pMenu;
	/// <summary>
	/// ChangeKey and ChangeAxis set this, and only BindedWait and StopBind clear it. A new capture
	/// therefore cannot start until 0.1 s after the current one has ended or been cancelled.
	/// </summary>
	public bool buttonPushed;
	/// <summary>
	/// Timer raises this 0.1 s after ChangeKey. While it is true, Update polls the shift keys and
	/// joystick buttons and OnGUI reads keyboard events. Every bind or Escape cancel sets it back
	/// to false before the closing coroutine starts.
	/// </summary>
	public bool readyToBind;
	/// <summary>
	/// AxisTimer raises this after ChangeAxis. While it is true, AxisInput accepts either a letter
	/// layout or a joystick axis for the direction named by currentKey.
	/// </summary>
	public bool readyForAxis;
	/// <summary>
	/// These four direction buttons each show their binding on their first child label. AxisInput,
	/// DpadNames, CheckButtonAndAxisOverlap and ResetToDefault rewrite these labels, usually as a
	/// pair or all four at once.
	/// </summary>
	public GameObject upButton;
	public GameObject downButton;
	public GameObject leftButton;
	public GameObject rightButton;
	/// <summary>
	/// This is the shared Settings component read from ProgressManager.instance. Bindings are
	/// written straight into its keys dictionary and axis fields, and SaveKeys only copies the keys
	/// to PlayerPrefs.
	/// </summary>
	private Settings settings;
	/// <summary>
	/// These labels are indexed in step with keysNames and keyCodes: a scan that matches at
	/// snapshot position count writes None to buttons[count]. For the right label to change, the
	/// first nine entries of settings.keys, in enumeration order, must line up with this array.
	/// </summary>
	public Text[] buttons;
	/// <summary>
	/// This is a shared loop index for the overlap scans. Each scan sets it to 0 before the loop
	/// and again after, so no scan depends on the value another one left behind.
	/// </summary>
	private int count;
	/// <summary>
	/// This holds the name of another action found using the conflicting key. After the loop that
	/// action is set to KeyCode.None in settings.keys, then the field is emptied so the next scan
	/// starts without a stale name.
	/// </summary>
	private string thatKey;
	/// <summary>
	/// This chooses the key set CheckForDirectionOverlap clears. Values 1 and 2 both mean W, A, S,
	/// D, 3 and 4 both mean Z, Q, S, D, and any other value clears nothing. AxisInput sets it
	/// immediately before each call.
	/// </summary>
	private int directionOverlapType;
	/// <summary>
	/// Each flag is true while its numbered axis has been held at exactly 1 or -1 for about half a
	/// second, as measured in BlockAxis. AxisInput skips any axis whose flag is set, so an axis
	/// resting at full deflection cannot be captured.
	/// </summary>
	private bool axis01;
	private bool axis02;
	private bool axis03;
	private bool axis04;
	private bool axis05;
	private bool axis06;
	private bool axis07;
	private bool axis08;
	private bool axis09;
	private bool axis10;
	private bool axis11;
	private bool axis12;
	/// <summary>
	/// These are per-axis timers. BlockAxis adds 2 × deltaTime for each frame the axis sits at ±1,
	/// resets the timer to 0 on any other frame, and clamps it at 1.
	/// </summary>
	private float axis01Locker;
	private float axis02Locker;
	private float axis03Locker;
	private float axis04Locker;
	private float axis05Locker;
	private float axis06Locker;
	private float axis07Locker;
	private float axis08Locker;
	private float axis09Locker;
	private float axis10Locker;
	private float axis11Locker;
	private float axis12Locker;
	/// <summary>
	/// This gates Update. While it is false, ControllerInput, the Select and Cancel corrections and
	/// BlockAxis all stop, but OnGUI still runs its Escape, key and AxisInput checks.
	/// </summary>
	public bool changeable;
	/// <summary>
	/// keysNames and keyCodes are a parallel snapshot of settings.keys, with a name and its code at
	/// the same position. The snapshot is taken in Start and rebuilt after each capture. Scans loop
	/// over it instead of over the dictionary, so they can assign to settings.keys while iterating.
	/// </summary>
	public List<string> keysNames;
	public List<KeyCode> keyCodes;

	/// <summary>
	/// Start fills every label before any capture can start, because ChangeKey, DpadNames and the
	/// scans all rely on settings being set and on the snapshot lists being filled.
	/// </summary>
	void Start()
	{
		// ProgressManager.instance must already exist and carry a Settings component when Start
		// runs, otherwise every later access to settings fails.
		settings = ProgressManager.instance.GetComponent<Settings>();

		// Sets buttons to correspond to actual keys
		action.text = settings.keys["Action"].ToString();
		cancel.text = settings.keys["Cancel"].ToString();
		sprint.text = settings.keys["Sprint"].ToString();
		switchWeapon.text = settings.keys["SwitchWeapon"].ToString();
		aim.text = settings.keys["Aim"].ToString();
		submit.text = settings.keys["Submit"].ToString();
		select.text = settings.keys["Select"].ToString();
		special.text = settings.keys["Special"].ToString();
		reload.text = settings.keys["Reload"].ToString();

		// Set the directional buttons name
		DpadNames();

		// thatKey starts empty so the emptiness test after the first scan sees no recorded
		// conflict.
		thatKey = string.Empty;

		// This builds the first snapshot. keysNames[i] and keyCodes[i] come from the same
		// settings.keys entry, in the dictionary's enumeration order, and that order is what lines
		// positions up with buttons.
		foreach (KeyValuePair <string, KeyCode> entry in settings.keys )
		  {
			keysNames.Add(entry.Key);
			keyCodes.Add(entry.Value);
		  }
	}

	/// <summary>
	/// Unity runs Update before OnGUI in a frame. ControllerInput therefore gets the first look at
	/// a shift or joystick press, and because it clears readyToBind, OnGUI later in that frame no
	/// longer tries to bind a key.
	/// </summary>
	void Update()
	{
        // With changeable false nothing below runs, including BlockAxis, so the axis flags keep
        // whatever values they had when it was turned off.
        if (!changeable) {
            return;
        }

		if (readyToBind == true)
		{
			// Shift keys and joystick buttons are polled here only while a key capture is pending;
			// axis captures are handled in AxisInput instead.
			ControllerInput();
		}

		// Checks for simultenious keycode and sets new value
		if (settings.keys["Select"] == KeyCode.None)
		{
			// Select may not be None or Return, and either one is replaced with Escape. One
			// result: pressing Escape while capturing Select sets it to None in OnGUI, and the
			// next Update sets it back to Escape with the matching label.
			settings.keys["Select"] = KeyCode.Escape;
			select.text = "Escape";
		}

		else if (settings.keys["Select"] == KeyCode.Return)
		{
			settings.keys["Select"] = KeyCode.Escape;
			select.text = "Escape";
		}

		else if (settings.keys["Cancel"] == KeyCode.Return)
		{
			// Cancel on Return becomes Backspace. The chain is else-if, so at most one correction
			// runs per frame. For example, with Select on None and Cancel on Return, frame one
			// fixes Select and frame two fixes Cancel.
			settings.keys["Cancel"] = KeyCode.Backspace;
			cancel.text = "Backspace";
		}

		// Blocks maxed out axes
		BlockAxis();

	}

	void LateUpdate()
	{
	}

	// Refreshes the name of each button to reference refreshed keys
	public void RefreshButtons()
	{
		// These labels use KeyCode.ToString. A shift or joystick button bound by ControllerInput
		// shows Left Shift or JS_Button3 until this runs, and LeftShift or JoystickButton3
		// afterwards.
		action.text = settings.keys["Action"].ToString();
		cancel.text = settings.keys["Cancel"].ToString();
		sprint.text = settings.keys["Sprint"].ToString();
		switchWeapon.text = settings.keys["SwitchWeapon"].ToString();
		aim.text = settings.keys["Aim"].ToString();
		submit.text = settings.keys["Submit"].ToString();
		select.text = settings.keys["Select"].ToString();
		special.text = settings.keys["Special"].ToString();
		reload.text = settings.keys["Reload"].ToString();

		// Direction labels come only from horizontalAxis, verticalAxis and keyboardAlt, not from
		// the Up, Down, Left and Right entries of settings.keys.
		DpadNames();
	}

	/// <summary>
	/// Unity can call OnGUI several times per frame, once for each GUI event. The checks below run
	/// on layout and repaint passes too, and the isKey test picks the pass that carries the key.
	/// AxisInput runs at the end of each pass whether or not a key capture is pending.
	/// </summary>
	void OnGUI()
	{
        // Arrow keys are never taken as action keys. While a key capture is pending, holding any
        // arrow makes this pass return before binding and before AxisInput.
        if (readyToBind) {
			// Ignores arrow keys
			if (Input.GetKey(KeyCode.LeftArrow) || Input.GetKey(KeyCode.UpArrow) || Input.GetKey(KeyCode.RightArrow) || Input.GetKey(KeyCode.DownArrow))
				return;

			// Sets the current key to NONE if Escape is pressed
			if (Input.GetKeyDown(KeyCode.Escape))
			{
				// Escape sets the action to KeyCode.None instead of keeping its old key. The
				// capture then ends through StopBind, which skips the CheckControlType call that
				// BindedWait makes.
				settings.keys[currentKey.name] = KeyCode.None;
				currentKey.transform.GetChild(0).GetComponent<Text>().text = "None";
				if (menu != null)
					menu.locked = false;
				else
					pMenu.locked = false;
				// Clearing readyToBind before StopBind's 0.1 s wait stops later OnGUI passes from
				// reading another key. buttonPushed stays true until the coroutine finishes.
				readyToBind = false;
				StartCoroutine(StopBind());
				return;
			}

			// Uses current key event to bind it to a key on the keyboard, inputs "None" if a key is taken
			if (Input.anyKeyDown && currentKey != null)
			{
				// Event.current is the event for this OnGUI pass. Input.anyKeyDown stays true for
				// the whole frame, so the isKey test below is what picks the one pass that
				// actually holds the key code.
				Event keyEvent = Event.current;

				if (keyEvent.isKey)
				{
					// During a normal capture the label reads ..., as set by ChangeKey, so this
					// branch is the usual one: bind, then clear conflicts. The else branch runs
					// only when the label already reads None, and it binds without either scan.
					if (currentKey.transform.GetChild(0).GetComponent<Text>().text != "None")
					{
						// The binding is written before CheckOverlap runs. The scan skips
						// currentKey.name, so the action being bound is never cleared by its own
						// new key.
						settings.keys[currentKey.name] = keyEvent.keyCode;
						currentKey.transform.GetChild(0).GetComponent<Text>().text = keyEvent.keyCode.ToString();
                		// Example: Reload sits at a snapshot position below nine on R, and Action
                		// is rebound to R. CheckOverlap finds Reload, labels its button None and
                		// sets settings.keys[Reload] to None. CheckButtonAndAxisOverlap then
                		// leaves the direction layout alone, because R is not one of the letter
                		// layout keys.
                		CheckOverlap();
						// If the new key is S while WASD or ZQSD is active, this resets all four
						// directions to the arrow keys, since S belongs to both letter layouts.
						CheckButtonAndAxisOverlap();
					}

					else
					{
						settings.keys[currentKey.name] = keyEvent.keyCode;
						currentKey.transform.GetChild(0).GetComponent<Text>().text = keyEvent.keyCode.ToString();
					}
					
					if (menu != null)
						menu.locked = false;
					else
						pMenu.locked = false;
					readyToBind = false;
					// BindedWait releases buttonPushed, reselects the button and rebuilds the
					// snapshot after 0.1 s. Until then keysNames and keyCodes still hold the codes
					// from before this capture.
					StartCoroutine(BindedWait());
					return;                    
				}
            }
        }

		// This is called for every GUI event, so the keyboardAlt cleanup at the end of AxisInput
		// runs even when no axis capture is pending.
		AxisInput();
	}

	/// <summary>
	/// This polls with Input.GetKeyDown for both shift keys and JoystickButton0 to
	/// JoystickButton19. The blocks are tested in source order and each returns after binding, so
	/// when several are pressed in the same frame the earliest block wins: LeftShift before
	/// RightShift before JoystickButton0, and so on up to JoystickButton19.
	/// </summary>
	void ControllerInput()
	{
        // These are the same steps as the keyboard path in OnGUI, but the conflict scan is written
        // out here and compares with KeyCode.LeftShift, because in Update there is no key event
        // whose code CheckOverlap could read.
        if (Input.GetKeyDown(KeyCode.LeftShift))
        {
            print("LeftShift");
            if (currentKey.transform.GetChild(0).GetComponent<Text>().text != "None"){
                // The binding is written first and the snapshot scanned afterwards. keyCodes still
                // holds the codes from before this capture, so the previous LeftShift owner is
                // found; with the defaults from ResetToDefault that is Sprint, which becomes None.
                settings.keys[currentKey.name] = KeyCode.LeftShift;
                currentKey.transform.GetChild(0).GetComponent<Text>().text = "Left Shift";
                // count is reset before and after the scan because CheckOverlap and
                // CheckForDirectionOverlap use the same field.
                count = 0;
                foreach (string key in keysNames)
                {
                    // The count < 9 test limits changes to the first nine snapshot positions, the
                    // ones that have a label in buttons. An action at position nine or later keeps
                    // its code even if it matches.
                    if (keyCodes[count] == KeyCode.LeftShift && key != currentKey.name && count < 9)
                    {
                        thatKey = key;
                        buttons[count].text = "None";
                    }
                    count++;
                }
                count = 0;
                // Only the name held in thatKey is written to settings.keys. The null-and-empty
                // test means nothing changes when no other action used LeftShift.
                if (thatKey != null && thatKey != string.Empty)
                {
                    settings.keys[thatKey] = KeyCode.None;
                }
                // thatKey is emptied so the next scan, in any of the overlap methods, starts
                // without a stale name.
                thatKey = string.Empty;
            } else {
                // This branch runs only when the label reads None, and it binds without scanning,
                // so another action can keep the same code.
                settings.keys[currentKey.name] = KeyCode.LeftShift;
                currentKey.transform.GetChild(0).GetComponent<Text>().text = "Left Shift";
            }

            // Unlocking the menu here happens immediately. buttonPushed is released later by
            // BindedWait, so the menu is usable 0.1 s before another capture can start.
            if (menu != null)
                menu.locked = false;
            else
             	pMenu.locked = false;
            readyToBind = false;
            StartCoroutine(BindedWait());
            return;
        }
        // This mirrors the LeftShift block for KeyCode.RightShift, shown as Right Shift. With the
        // default table no action uses RightShift, so the scan usually finds nothing.
        if (Input.GetKeyDown(KeyCode.RightShift))
        {
            print("LeftShift");
            if (currentKey.transform.GetChild(0).GetComponent<Text>().text != "None"){
                settings.keys[currentKey.name] = KeyCode.RightShift;
                currentKey.transform.GetChild(0).GetComponent<Text>().text = "Right Shift";
                count = 0;
                foreach (string key in keysNames)
                {
                    // This is the same scan as above with RightShift as the code being searched
                    // for.
                    if (keyCodes[count] == KeyCode.RightShift && key != currentKey.name && count < 9)
                    {
                        thatKey = key;
                        buttons[count].text = "None";
                    }
                    count++;
                }
                count = 0;
                if (thatKey != null && thatKey != string.Empty)
                {
                    settings.keys[thatKey] = KeyCode.None;
                }
                thatKey = string.Empty;
            } else {
                settings.keys[currentKey.name] = KeyCode.RightShift;
                currentKey.transform.GetChild(0).GetComponent<Text>().text = "Right Shift";
            }

            if (menu != null)
                menu.locked = false;
            else
             	pMenu.locked = false;
            readyToBind = false;
            StartCoroutine(BindedWait());
            return;
        }
		// From here to JoystickButton19 each block differs only in its KeyCode and its JS_Button
		// label. Any change to the binding steps has to be made in all twenty-two blocks, shift
		// blocks included.
		if (Input.GetKeyDown(KeyCode.JoystickButton0))
        {
            if (currentKey.transform.GetChild(0).GetComponent<Text>().text != "None"){
                settings.keys[currentKey.name] = KeyCode.JoystickButton0;
                currentKey.transform.GetChild(0).GetComponent<Text>().text = "JS_Button0";
                count = 0;
                foreach (string key in keysNames)
                {
                    // Example: Aim is already on JoystickButton0 and Action is being rebound to
                    // it. At Aim's snapshot position the code matches and the name differs, so
                    // Aim's label becomes None and thatKey becomes Aim, which is set to None after
                    // the loop.
                    if (keyCodes[count] == KeyCode.JoystickButton0 && key != currentKey.name && count < 9)
                    {
                        thatKey = key;
                        buttons[count].text = "None";
                    }
                    count++;
                }
                count = 0;
                if (thatKey != null && thatKey != string.Empty)
                {
                    settings.keys[thatKey] = KeyCode.None;
                }
                thatKey = string.Empty;
            } else {
                settings.keys[currentKey.name] = KeyCode.JoystickButton0;
                currentKey.transform.GetChild(0).GetComponent<Text>().text = "JS_Button0";
            }

            if (menu != null)
                menu.locked = false;
            else
             	pMenu.locked = false;
            // readyToBind is cleared before BindedWait, so OnGUI later in this frame skips the key
            // branch and only runs AxisInput.
            readyToBind = false;
            StartCoroutine(BindedWait());
            return;
        }
        if (Input.GetKeyDown((KeyCode.JoystickButton1)))
        {
            if (currentKey.transform.GetChild(0).GetComponent<Text>().text != "None"){
                settings.keys[currentKey.name] = KeyCode.JoystickButton1;
                currentKey.transform.GetChild(0).GetComponent<Text>().text = "JS_Button1";
                count = 0;
                foreach (string key in keysNames)
                {
                    if (keyCodes[count] == KeyCode.JoystickButton1 && key != currentKey.name && count < 9)
                    {
                        thatKey = key;
                        buttons[count].text = "None";
                    }
                    count++;
                }
                count = 0;
                if (thatKey != null && thatKey != string.Empty)
                {
                    settings.keys[thatKey] = KeyCode.None;
                }
                thatKey = string.Empty;
            } else {
                settings.keys[currentKey.name] = KeyCode.JoystickButton1;
                currentKey.transform.GetChild(0).GetComponent<Text>().text = "JS_Button1";
            }

			if (menu != null)
                menu.locked = false;
            else
             	pMenu.locked = false;
            readyToBind = false;
            StartCoroutine(BindedWait());
            return;
        }
        // A joystick button has no arrow-key exclusion like the one in OnGUI, so any of these
        // codes is accepted for any action, Select and Cancel included.
        if (Input.GetKeyDown((KeyCode.JoystickButton2)))
        {
            if (currentKey.transform.GetChild(0).GetComponent<Text>().text != "None"){
                settings.keys[currentKey.name] = KeyCode.JoystickButton2;
                currentKey.transform.GetChild(0).GetComponent<Text>().text = "JS_Button2";
                count = 0;
                foreach (string key in keysNames)
                {
                    if (keyCodes[count] == KeyCode.JoystickButton2 && key != currentKey.name && count < 9)
                    {
                        thatKey = key;
                        buttons[count].text = "None";
                    }
                    count++;
                }
                count = 0;
                if (thatKey != null && thatKey != string.Empty)
                {
                    settings.keys[thatKey] = KeyCode.None;
                }
                thatKey = string.Empty;
            } else {
                settings.keys[currentKey.name] = KeyCode.JoystickButton2;
                currentKey.transform.GetChild(0).GetComponent<Text>().text = "JS_Button2";
            }

			if (menu != null)
                menu.locked = false;
            else
             	pMenu.locked = false;
            readyToBind = false;
            StartCoroutine(BindedWait());
            return;
        }
        // Once any block binds, its return skips every later block for this frame. This block is
        // reached only when no shift key and no lower-numbered button went down.
        if (Input.GetKeyDown((KeyCode.JoystickButton3)))
        {
            if (currentKey.transform.GetChild(0).GetComponent<Text>().text != "None"){
                settings.keys[currentKey.name] = KeyCode.JoystickButton3;
                currentKey.transform.GetChild(0).GetComponent<Text>().text = "JS_Button3";
                count = 0;
                foreach (string key in keysNames)
                {
                    if (keyCodes[count] == KeyCode.JoystickButton3 && key != currentKey.name && count < 9)
                    {
                        thatKey = key;
                        buttons[count].text = "None";
                    }
                    count++;
                }
                count = 0;
                if (thatKey != null && thatKey != string.Empty)
                {
                    settings.keys[thatKey] = KeyCode.None;
                }
                thatKey = string.Empty;
            } else {
                settings.keys[currentKey.name] = KeyCode.JoystickButton3;
                currentKey.transform.GetChild(0).GetComponent<Text>().text = "JS_Button3";
            }

			if (menu != null)
                menu.locked = false;
            else
             	pMenu.locked = false;
            readyToBind = false;
            StartCoroutine(BindedWait());
            return;
        }
        // Input.GetKeyDown is true only in the frame the button goes down. A button already held
        // when Timer raised readyToBind is not captured here until it is released and pressed
        // again.
        if (Input.GetKeyDown((KeyCode.JoystickButton4)))
        {
            if (currentKey.transform.GetChild(0).GetComponent<Text>().text != "None"){
                settings.keys[currentKey.name] = KeyCode.JoystickButton4;
                currentKey.transform.GetChild(0).GetComponent<Text>().text = "JS_Button4";
                count = 0;
                foreach (string key in keysNames)
                {
                    if (keyCodes[count] == KeyCode.JoystickButton4 && key != currentKey.name && count < 9)
                    {
                        thatKey = key;
                        buttons[count].text = "None";
                    }
                    count++;
                }
                count = 0;
                if (thatKey != null && thatKey != string.Empty)
                {
                    settings.keys[thatKey] = KeyCode.None;
                }
                thatKey = string.Empty;
            } else {
                settings.keys[currentKey.name] = KeyCode.JoystickButton4;
                currentKey.transform.GetChild(0).GetComponent<Text>().text = "JS_Button4";
            }

			if (menu != null)
                menu.locked = false;
            else
             	pMenu.locked = false;
            readyToBind = false;
            StartCoroutine(BindedWait());
            return;
        }
        if (Input.GetKeyDown((KeyCode.JoystickButton5)))
        {
            if (currentKey.transform.GetChild(0).GetComponent<Text>().text != "None"){
                settings.keys[currentKey.name] = KeyCode.JoystickButton5;
                currentKey.transform.GetChild(0).GetComponent<Text>().text = "JS_Button5";
                count = 0;
                foreach (string key in keysNames)
                {
                    if (keyCodes[count] == KeyCode.JoystickButton5 && key != currentKey.name && count < 9)
                    {
                        thatKey = key;
                        buttons[count].text = "None";
                    }
                    count++;
                }
                count = 0;
                if (thatKey != null && thatKey != string.Empty)
                {
                    settings.keys[thatKey] = KeyCode.None;
                }
                thatKey = string.Empty;
            } else {
                settings.keys[currentKey.name] = KeyCode.JoystickButton5;
                currentKey.transform.GetChild(0).GetComponent<Text>().text = "JS_Button5";
            }

			if (menu != null)
                menu.locked = false;
            else
             	pMenu.locked = false;
            readyToBind = false;
            StartCoroutine(BindedWait());
            return;
        }
        // Each block repeats the menu-or-pMenu unlock, so the rule that one of the two must be
        // assigned applies to every one of them.
        if (Input.GetKeyDown((KeyCode.JoystickButton6)))
        {
            if (currentKey.transform.GetChild(0).GetComponent<Text>().text != "None"){
                settings.keys[currentKey.name] = KeyCode.JoystickButton6;
                currentKey.transform.GetChild(0).GetComponent<Text>().text = "JS_Button6";
                count = 0;
                foreach (string key in keysNames)
                {
                    if (keyCodes[count] == KeyCode.JoystickButton6 && key != currentKey.name && count < 9)
                    {
                        thatKey = key;
                        buttons[count].text = "None";
                    }
                    count++;
                }
                count = 0;
                if (thatKey != null && thatKey != string.Empty)
                {
                    settings.keys[thatKey] = KeyCode.None;
                }
                thatKey = string.Empty;
            } else {
                settings.keys[currentKey.name] = KeyCode.JoystickButton6;
                currentKey.transform.GetChild(0).GetComponent<Text>().text = "JS_Button6";
            }

			if (menu != null)
                menu.locked = false;
            else
             	pMenu.locked = false;
            readyToBind = false;
            StartCoroutine(BindedWait());
            return;
        }
        // A capture nobody answers keeps polling here every frame. Only a bound input or Escape,
        // which OnGUI handles, ends it.
        if (Input.GetKeyDown((KeyCode.JoystickButton7)))
        {
            if (currentKey.transform.GetChild(0).GetComponent<Text>().text != "None"){
                settings.keys[currentKey.name] = KeyCode.JoystickButton7;
                currentKey.transform.GetChild(0).GetComponent<Text>().text = "JS_Button7";
                count = 0;
                foreach (string key in keysNames)
                {
                    if (keyCodes[count] == KeyCode.JoystickButton7 && key != currentKey.name && count < 9)
                    {
                        thatKey = key;
                        buttons[count].text = "None";
                    }
                    count++;
                }
                count = 0;
                if (thatKey != null && thatKey != string.Empty)
                {
                    settings.keys[thatKey] = KeyCode.None;
                }
                thatKey = string.Empty;
            } else {
                settings.keys[currentKey.name] = KeyCode.JoystickButton7;
                currentKey.transform.GetChild(0).GetComponent<Text>().text = "JS_Button7";
            }

			if (menu != null)
                menu.locked = false;
            else
             	pMenu.locked = false;
            readyToBind = false;
            StartCoroutine(BindedWait());
            return;
        }
        if (Input.GetKeyDown((KeyCode.JoystickButton8)))
        {
            if (currentKey.transform.GetChild(0).GetComponent<Text>().text != "None"){
                settings.keys[currentKey.name] = KeyCode.JoystickButton8;
                currentKey.transform.GetChild(0).GetComponent<Text>().text = "JS_Button8";
                count = 0;
                foreach (string key in keysNames)
                {
                    if (keyCodes[count] == KeyCode.JoystickButton8 && key != currentKey.name && count < 9)
                    {
                        thatKey = key;
                        buttons[count].text = "None";
                    }
                    count++;
                }
                count = 0;
                if (thatKey != null && thatKey != string.Empty)
                {
                    settings.keys[thatKey] = KeyCode.None;
                }
                thatKey = string.Empty;
            } else {
                settings.keys[currentKey.name] = KeyCode.JoystickButton8;
                currentKey.transform.GetChild(0).GetComponent<Text>().text = "JS_Button8";
            }

			if (menu != null)
                menu.locked = false;
            else
             	pMenu.locked = false;
            readyToBind = false;
            StartCoroutine(BindedWait());
            return;
        }
        if (Input.GetKeyDown((KeyCode.JoystickButton9)))
        {
            if (currentKey.transform.GetChild(0).GetComponent<Text>().text != "None"){
                settings.keys[currentKey.name] = KeyCode.JoystickButton9;
                currentKey.transform.GetChild(0).GetComponent<Text>().text = "JS_Button9";
                count = 0;
                foreach (string key in keysNames)
                {
                    if (keyCodes[count] == KeyCode.JoystickButton9 && key != currentKey.name && count < 9)
                    {
                        thatKey = key;
                        buttons[count].text = "None";
                    }
                    count++;
                }
                count = 0;
                if (thatKey != null && thatKey != string.Empty)
                {
                    settings.keys[thatKey] = KeyCode.None;
                }
                thatKey = string.Empty;
            } else {
                settings.keys[currentKey.name] = KeyCode.JoystickButton9;
                currentKey.transform.GetChild(0).GetComponent<Text>().text = "JS_Button9";
            }

			if (menu != null)
                menu.locked = false;
            else
             	pMenu.locked = false;
            readyToBind = false;
            StartCoroutine(BindedWait());
            return;
        }
        // The JoystickButton10 and higher blocks follow the same pattern; their codes are tested
        // like any other KeyCode through Input.GetKeyDown.
        if (Input.GetKeyDown((KeyCode.JoystickButton10)))
        {
            if (currentKey.transform.GetChild(0).GetComponent<Text>().text != "None"){
                settings.keys[currentKey.name] = KeyCode.JoystickButton10;
                currentKey.transform.GetChild(0).GetComponent<Text>().text = "JS_Button10";
                count = 0;
                foreach (string key in keysNames)
                {
                    if (keyCodes[count] == KeyCode.JoystickButton10 && key != currentKey.name && count < 9)
                    {
                        thatKey = key;
                        buttons[count].text = "None";
                    }
                    count++;
                }
                count = 0;
                if (thatKey != null && thatKey != string.Empty)
                {
                    settings.keys[thatKey] = KeyCode.None;
                }
                thatKey = string.Empty;
            } else {
                settings.keys[currentKey.name] = KeyCode.JoystickButton10;
                currentKey.transform.GetChild(0).GetComponent<Text>().text = "JS_Button10";
            }

			if (menu != null)
                menu.locked = false;
            else
             	pMenu.locked = false;
            readyToBind = false;
            StartCoroutine(BindedWait());
            return;
        }
        // The scan compares against the snapshot from the last BindedWait or StopBind, or from
        // Start. Codes written to settings.keys since then by other methods are not in it.
        if (Input.GetKeyDown((KeyCode.JoystickButton11)))
        {
            if (currentKey.transform.GetChild(0).GetComponent<Text>().text != "None"){
                settings.keys[currentKey.name] = KeyCode.JoystickButton11;
                currentKey.transform.GetChild(0).GetComponent<Text>().text = "JS_Button11";
                count = 0;
                foreach (string key in keysNames)
                {
                    if (keyCodes[count] == KeyCode.JoystickButton11 && key != currentKey.name && count < 9)
                    {
                        thatKey = key;
                        buttons[count].text = "None";
                    }
                    count++;
                }
                count = 0;
                if (thatKey != null && thatKey != string.Empty)
                {
                    settings.keys[thatKey] = KeyCode.None;
                }
                thatKey = string.Empty;
            } else {
                settings.keys[currentKey.name] = KeyCode.JoystickButton11;
                currentKey.transform.GetChild(0).GetComponent<Text>().text = "JS_Button11";
            }

			if (menu != null)
                menu.locked = false;
            else
             	pMenu.locked = false;
            readyToBind = false;
            StartCoroutine(BindedWait());
            return;
        }
        if (Input.GetKeyDown((KeyCode.JoystickButton12)))
        {
            if (currentKey.transform.GetChild(0).GetComponent<Text>().text != "None"){
                settings.keys[currentKey.name] = KeyCode.JoystickButton12;
                currentKey.transform.GetChild(0).GetComponent<Text>().text = "JS_Button12";
                count = 0;
                foreach (string key in keysNames)
                {
                    if (keyCodes[count] == KeyCode.JoystickButton12 && key != currentKey.name && count < 9)
                    {
                        thatKey = key;
                        buttons[count].text = "None";
                    }
                    count++;
                }
                count = 0;
                if (thatKey != null && thatKey != string.Empty)
                {
                    settings.keys[thatKey] = KeyCode.None;
                }
                thatKey = string.Empty;
            } else {
                settings.keys[currentKey.name] = KeyCode.JoystickButton12;
                currentKey.transform.GetChild(0).GetComponent<Text>().text = "JS_Button12";
            }

			if (menu != null)
                menu.locked = false;
            else
             	pMenu.locked = false;
            readyToBind = false;
            StartCoroutine(BindedWait());
            return;
        }
        if (Input.GetKeyDown((KeyCode.JoystickButton13)))
        {
            if (currentKey.transform.GetChild(0).GetComponent<Text>().text != "None"){
                settings.keys[currentKey.name] = KeyCode.JoystickButton13;
                currentKey.transform.GetChild(0).GetComponent<Text>().text = "JS_Button13";
                count = 0;
                foreach (string key in keysNames)
                {
                    if (keyCodes[count] == KeyCode.JoystickButton13 && key != currentKey.name && count < 9)
                    {
                        thatKey = key;
                        buttons[count].text = "None";
                    }
                    count++;
                }
                count = 0;
                if (thatKey != null && thatKey != string.Empty)
                {
                    settings.keys[thatKey] = KeyCode.None;
                }
                thatKey = string.Empty;
            } else {
                settings.keys[currentKey.name] = KeyCode.JoystickButton13;
                currentKey.transform.GetChild(0).GetComponent<Text>().text = "JS_Button13";
            }

			if (menu != null)
                menu.locked = false;
            else
             	pMenu.locked = false;
            readyToBind = false;
            StartCoroutine(BindedWait());
            return;
        }
        // The JS_Button14 label text is what the next capture of this button compares with None,
        // so it always leads into the scanning branch.
        if (Input.GetKeyDown((KeyCode.JoystickButton14)))
        {
            if (currentKey.transform.GetChild(0).GetComponent<Text>().text != "None"){
                settings.keys[currentKey.name] = KeyCode.JoystickButton14;
                currentKey.transform.GetChild(0).GetComponent<Text>().text = "JS_Button14";
                count = 0;
                foreach (string key in keysNames)
                {
                    if (keyCodes[count] == KeyCode.JoystickButton14 && key != currentKey.name && count < 9)
                    {
                        thatKey = key;
                        buttons[count].text = "None";
                    }
                    count++;
                }
                count = 0;
                if (thatKey != null && thatKey != string.Empty)
                {
                    settings.keys[thatKey] = KeyCode.None;
                }
                thatKey = string.Empty;
            } else {
                settings.keys[currentKey.name] = KeyCode.JoystickButton14;
                currentKey.transform.GetChild(0).GetComponent<Text>().text = "JS_Button14";
            }

			if (menu != null)
                menu.locked = false;
            else
             	pMenu.locked = false;
            readyToBind = false;
            StartCoroutine(BindedWait());
            return;
        }
        if (Input.GetKeyDown((KeyCode.JoystickButton15)))
        {
            if (currentKey.transform.GetChild(0).GetComponent<Text>().text != "None"){
                settings.keys[currentKey.name] = KeyCode.JoystickButton15;
                currentKey.transform.GetChild(0).GetComponent<Text>().text = "JS_Button15";
                count = 0;
                foreach (string key in keysNames)
                {
                    if (keyCodes[count] == KeyCode.JoystickButton15 && key != currentKey.name && count < 9)
                    {
                        thatKey = key;
                        buttons[count].text = "None";
                    }
                    count++;
                }
                count = 0;
                if (thatKey != null && thatKey != string.Empty)
                {
                    settings.keys[thatKey] = KeyCode.None;
                }
                thatKey = string.Empty;
            } else {
                settings.keys[currentKey.name] = KeyCode.JoystickButton15;
                currentKey.transform.GetChild(0).GetComponent<Text>().text = "JS_Button15";
            }

			if (menu != null)
                menu.locked = false;
            else
             	pMenu.locked = false;
            readyToBind = false;
            StartCoroutine(BindedWait());
            return;
        }
        // The same steps hold for JoystickButton16; thatKey is always cleared whether or not a
        // match was found.
        if (Input.GetKeyDown((KeyCode.JoystickButton16)))
        {
            if (currentKey.transform.GetChild(0).GetComponent<Text>().text != "None"){
                settings.keys[currentKey.name] = KeyCode.JoystickButton16;
                currentKey.transform.GetChild(0).GetComponent<Text>().text = "JS_Button16";
                count = 0;
                foreach (string key in keysNames)
                {
                    if (keyCodes[count] == KeyCode.JoystickButton16 && key != currentKey.name && count < 9)
                    {
                        thatKey = key;
                        buttons[count].text = "None";
                    }
                    count++;
                }
                count = 0;
                if (thatKey != null && thatKey != string.Empty)
                {
                    settings.keys[thatKey] = KeyCode.None;
                }
                thatKey = string.Empty;
            } else {
                settings.keys[currentKey.name] = KeyCode.JoystickButton16;
                currentKey.transform.GetChild(0).GetComponent<Text>().text = "JS_Button16";
            }

			if (menu != null)
                menu.locked = false;
            else
             	pMenu.locked = false;
            readyToBind = false;
            StartCoroutine(BindedWait());
            return;
        }
        if (Input.GetKeyDown((KeyCode.JoystickButton17)))
        {
            if (currentKey.transform.GetChild(0).GetComponent<Text>().text != "None"){
                settings.keys[currentKey.name] = KeyCode.JoystickButton17;
                currentKey.transform.GetChild(0).GetComponent<Text>().text = "JS_Button17";
                count = 0;
                foreach (string key in keysNames)
                {
                    if (keyCodes[count] == KeyCode.JoystickButton17 && key != currentKey.name && count < 9)
                    {
                        thatKey = key;
                        buttons[count].text = "None";
                    }
                    count++;
                }
                count = 0;
                if (thatKey != null && thatKey != string.Empty)
                {
                    settings.keys[thatKey] = KeyCode.None;
                }
                thatKey = string.Empty;
            } else {
                settings.keys[currentKey.name] = KeyCode.JoystickButton17;
                currentKey.transform.GetChild(0).GetComponent<Text>().text = "JS_Button17";
            }

			if (menu != null)
                menu.locked = false;
            else
             	pMenu.locked = false;
            readyToBind = false;
            StartCoroutine(BindedWait());
            return;
        }
        if (Input.GetKeyDown((KeyCode.JoystickButton18)))
        {
            if (currentKey.transform.GetChild(0).GetComponent<Text>().text != "None"){
                settings.keys[currentKey.name] = KeyCode.JoystickButton18;
                currentKey.transform.GetChild(0).GetComponent<Text>().text = "JS_Button18";
                count = 0;
                foreach (string key in keysNames)
                {
                    if (keyCodes[count] == KeyCode.JoystickButton18 && key != currentKey.name && count < 9)
                    {
                        thatKey = key;
                        buttons[count].text = "None";
                    }
                    count++;
                }
                count = 0;
                if (thatKey != null && thatKey != string.Empty)
                {
                    settings.keys[thatKey] = KeyCode.None;
                }
                thatKey = string.Empty;
            } else {
                settings.keys[currentKey.name] = KeyCode.JoystickButton18;
                currentKey.transform.GetChild(0).GetComponent<Text>().text = "JS_Button18";
            }

			if (menu != null)
                menu.locked = false;
            else
             	pMenu.locked = false;
            readyToBind = false;
            StartCoroutine(BindedWait());
            return;
        }
        // JoystickButton19 is the last code polled, so this method never binds a higher-numbered
        // joystick button.
        if (Input.GetKeyDown((KeyCode.JoystickButton19)))
        {
            if (currentKey.transform.GetChild(0).GetComponent<Text>().text != "None"){
                settings.keys[currentKey.name] = KeyCode.JoystickButton19;
                currentKey.transform.GetChild(0).GetComponent<Text>().text = "JS_Button19";
                count = 0;
                foreach (string key in keysNames)
                {
                    if (keyCodes[count] == KeyCode.JoystickButton19 && key != currentKey.name && count < 9)
                    {
                        thatKey = key;
                        buttons[count].text = "None";
                    }
                    count++;
                }
                count = 0;
                if (thatKey != null && thatKey != string.Empty)
                {
                    settings.keys[thatKey] = KeyCode.None;
                }
                thatKey = string.Empty;
            } else {
                settings.keys[currentKey.name] = KeyCode.JoystickButton19;
                currentKey.transform.GetChild(0).GetComponent<Text>().text = "JS_Button19";
            }

			// After the last block the method falls through with no binding, and capture continues
			// on the next frame.
			if (menu != null)
                menu.locked = false;
            else
             	pMenu.locked = false;
            readyToBind = false;
            StartCoroutine(BindedWait());
            return;
        }
    }

	/// <summary>
	/// This handles direction capture for buttons named Left, Right, Up and Down. Escape restores
	/// the arrow keys for the pair. A letter layout sets keyboardAlt and zeroes both axes. A
	/// joystick axis past ±0.5 stores its number with a sign in horizontalAxis or verticalAxis. A
	/// positive value means the axis's positive end is Right or Up, so Left captured on 3rd Axis +
	/// stores -3, and Right captured on 3rd Axis + stores 3.
	/// </summary>
	void AxisInput()
	{
		// Axis setting
		if (readyForAxis == true)
		{
			/////////////////////
			// A
			/////////////////////
			if (currentKey.name == "Left" || currentKey.name == "Right")
			    if (Input.GetKeyDown(KeyCode.Escape))
			    {
			        // The Escape test sits under the name check without braces, so here it only
			        // acts for Left or Right and resets just the horizontal pair. verticalAxis and
			        // keyboardAlt keep their values.
			        EventSystem.current.SetSelectedGameObject(currentKey);
			        settings.horizontalAxis = 0;
			        rightButton.transform.GetChild(0).GetComponent<Text>().text = "Arrow Right";
			        leftButton.transform.GetChild(0).GetComponent<Text>().text = "Arrow Left";

			        if (menu != null)
			            menu.locked = false;
			        else
			            pMenu.locked = false;
			        readyForAxis = false;
			        // StopBind unlocks the menu again after 0.1 s and reselects currentKey, even
			        // though both were already done above.
			        StartCoroutine(StopBind());
			        return;
			    }

			/////////////////////
			// W
			/////////////////////
			if (currentKey.name == "Up" || currentKey.name == "Down")
			    if (Input.GetKeyDown(KeyCode.Escape))
			    {
			        // This does the same for the vertical pair: verticalAxis 0 makes Up and Down
			        // follow the arrow keys again.
			        EventSystem.current.SetSelectedGameObject(currentKey);
			        settings.verticalAxis = 0;
			        upButton.transform.GetChild(0).GetComponent<Text>().text = "Arrow Up";
			        downButton.transform.GetChild(0).GetComponent<Text>().text = "Arrow Down";

			        if (menu != null)
			            menu.locked = false;
			        else
			            pMenu.locked = false;
			        readyForAxis = false;
			        StartCoroutine(StopBind());
			        return;
			    }

			/////////////////////
			// WASD Keyboard
			/////////////////////
			// Left
			if (currentKey.name == "Left")
			{
				// Input.GetAxis throws if the named axis is not defined in the project's input
				// settings, so Horizontal_WASD, the ZQSD axes and 1stAxis to 12thAxis must all
				// exist there.
				if (Input.GetAxis("Horizontal_WASD") < 0)
				{
					// Choosing a letter layout from one direction sets all four at once. Both axis
					// numbers go to 0, keyboardAlt goes to 1 for WASD, and the other three labels
					// change to D, W and S.
					settings.horizontalAxis = 0;
					settings.verticalAxis = 0;
					settings.keyboardAlt = 1;
					currentKey.transform.GetChild(0).GetComponent<Text>().text = "A";
					EventSystem.current.SetSelectedGameObject(currentKey);

					// CheckForDirectionOverlap then sets to None any other action bound to A, D, S
					// or W, using the snapshot taken after the last capture.
					directionOverlapType = 1;
					CheckForDirectionOverlap();

					rightButton.transform.GetChild(0).GetComponent<Text>().text = "D";
					upButton.transform.GetChild(0).GetComponent<Text>().text = "W";
					downButton.transform.GetChild(0).GetComponent<Text>().text = "S";
					
					if (menu != null)
                		menu.locked = false;
					else
						pMenu.locked = false;
					readyForAxis = false;
					StartCoroutine(BindedWait());
					return;
				}

				// Left also accepts the ZQSD layout, stored as keyboardAlt -1 with overlap type 3
				// and labels Q, D, Z and S.
				if (Input.GetAxis("Horizontal_ZQSD") < 0)
				{
					settings.horizontalAxis = 0;
					settings.verticalAxis = 0;
					settings.keyboardAlt = -1;
					currentKey.transform.GetChild(0).GetComponent<Text>().text = "Q";
					EventSystem.current.SetSelectedGameObject(currentKey);

					directionOverlapType = 3;
					CheckForDirectionOverlap();

					rightButton.transform.GetChild(0).GetComponent<Text>().text = "D";
					upButton.transform.GetChild(0).GetComponent<Text>().text = "Z";
					downButton.transform.GetChild(0).GetComponent<Text>().text = "S";
					
					if (menu != null)
                		menu.locked = false;
					else
						pMenu.locked = false;
					readyForAxis = false;
					StartCoroutine(BindedWait());
					return;
				}
			    // Positive tests for all twelve axes run before any negative test. A single axis
			    // reads only one sign at a time, so the order matters only when two axes pass 0.5
			    // in the same event, and then the lower-numbered positive one wins.
			    if (Input.GetAxis("1stAxis") > 0.5f && axis01 == false)
			    {
			        // Left on the positive end means Right is the negative end, hence -1.
			        // DpadNames reads -1 back as Left "1st Axis +" and Right "1st Axis -".
			        settings.horizontalAxis = -1;
			        currentKey.transform.GetChild(0).GetComponent<Text>().text = "1st Axis +";
			        EventSystem.current.SetSelectedGameObject(currentKey);
			        // Only the opposite label in the pair is set here. The vertical pair and
			        // keyboardAlt keep their values; the cleanup at the end of this method may
			        // clear keyboardAlt later.
			        rightButton.transform.GetChild(0).GetComponent<Text>().text = "1st Axis -";

			        if (menu != null)
			            menu.locked = false;
			        else
			            pMenu.locked = false;
			        readyForAxis = false;
			        StartCoroutine(BindedWait());
			        return;
			    }
			    if (Input.GetAxis("2ndAxis") > 0.5f && axis02 == false)
			    {
			        settings.horizontalAxis = -2;
			        currentKey.transform.GetChild(0).GetComponent<Text>().text = "2nd Axis +";
			        EventSystem.current.SetSelectedGameObject(currentKey);
			        rightButton.transform.GetChild(0).GetComponent<Text>().text = "2nd Axis -";

			        if (menu != null)
			            menu.locked = false;
			        else
			            pMenu.locked = false;
			        readyForAxis = false;
			        StartCoroutine(BindedWait());
			        return;
			    }
			    if (Input.GetAxis("3rdAxis") > 0.5f && axis03 == false)
			    {
			        settings.horizontalAxis = -3;
			        currentKey.transform.GetChild(0).GetComponent<Text>().text = "3rd Axis +";
			        EventSystem.current.SetSelectedGameObject(currentKey);
			        rightButton.transform.GetChild(0).GetComponent<Text>().text = "3rd Axis -";

			        if (menu != null)
			            menu.locked = false;
			        else
			            pMenu.locked = false;
			        readyForAxis = false;
			        StartCoroutine(BindedWait());
			        return;
			    }
			    if (Input.GetAxis("4thAxis") > 0.5f && axis04 == false)
			    {
			        settings.horizontalAxis = -4;
			        currentKey.transform.GetChild(0).GetComponent<Text>().text = "4th Axis +";
			        EventSystem.current.SetSelectedGameObject(currentKey);
			        rightButton.transform.GetChild(0).GetComponent<Text>().text = "4th Axis -";

			        if (menu != null)
			            menu.locked = false;
			        else
			            pMenu.locked = false;
			        readyForAxis = false;
			        StartCoroutine(BindedWait());
			        return;
			    }
			    // Every nth-axis block stores ±n, so the horizontal value runs from -12 to 12,
			    // with 0 reserved for arrows or a letter layout.
			    if (Input.GetAxis("5thAxis") > 0.5f && axis05 == false)
			    {
			        settings.horizontalAxis = -5;
			        currentKey.transform.GetChild(0).GetComponent<Text>().text = "5th Axis +";
			        EventSystem.current.SetSelectedGameObject(currentKey);
			        rightButton.transform.GetChild(0).GetComponent<Text>().text = "5th Axis -";

			        if (menu != null)
			            menu.locked = false;
			        else
			            pMenu.locked = false;
			        readyForAxis = false;
			        StartCoroutine(BindedWait());
			        return;
			    }
			    if (Input.GetAxis("6thAxis") > 0.5f && axis06 == false)
			    {
			        settings.horizontalAxis = -6;
			        currentKey.transform.GetChild(0).GetComponent<Text>().text = "6th Axis +";
			        EventSystem.current.SetSelectedGameObject(currentKey);
			        rightButton.transform.GetChild(0).GetComponent<Text>().text = "6th Axis -";

			        if (menu != null)
			            menu.locked = false;
			        else
			            pMenu.locked = false;
			        readyForAxis = false;
			        StartCoroutine(BindedWait());
			        return;
			    }
			    if (Input.GetAxis("7thAxis") > 0.5f && axis07 == false)
			    {
			        settings.horizontalAxis = -7;
			        currentKey.transform.GetChild(0).GetComponent<Text>().text = "7th Axis +";
			        EventSystem.current.SetSelectedGameObject(currentKey);
			        rightButton.transform.GetChild(0).GetComponent<Text>().text = "7th Axis -";

			        if (menu != null)
			            menu.locked = false;
			        else
			            pMenu.locked = false;
			        readyForAxis = false;
			        StartCoroutine(BindedWait());
			        return;
			    }
			    if (Input.GetAxis("8thAxis") > 0.5f && axis08 == false)
			    {
			        settings.horizontalAxis = -8;
			        currentKey.transform.GetChild(0).GetComponent<Text>().text = "8th Axis +";
			        EventSystem.current.SetSelectedGameObject(currentKey);
			        rightButton.transform.GetChild(0).GetComponent<Text>().text = "8th Axis -";

			        if (menu != null)
			            menu.locked = false;
			        else
			            pMenu.locked = false;
			        readyForAxis = false;
			        StartCoroutine(BindedWait());
			        return;
			    }
			    if (Input.GetAxis("9thAxis") > 0.5f && axis09 == false)
			    {
			        settings.horizontalAxis = -9;
			        currentKey.transform.GetChild(0).GetComponent<Text>().text = "9th Axis +";
			        EventSystem.current.SetSelectedGameObject(currentKey);
			        rightButton.transform.GetChild(0).GetComponent<Text>().text = "9th Axis -";

			        if (menu != null)
			            menu.locked = false;
			        else
			            pMenu.locked = false;
			        readyForAxis = false;
			        StartCoroutine(BindedWait());
			        return;
			    }
			    if (Input.GetAxis("10thAxis") > 0.5f && axis10 == false)
			    {
			        settings.horizontalAxis = -10;
			        currentKey.transform.GetChild(0).GetComponent<Text>().text = "10th Axis +";
			        EventSystem.current.SetSelectedGameObject(currentKey);
			        rightButton.transform.GetChild(0).GetComponent<Text>().text = "10th Axis -";

			        if (menu != null)
			            menu.locked = false;
			        else
			            pMenu.locked = false;
			        readyForAxis = false;
			        StartCoroutine(BindedWait());
			        return;
			    }
			    if (Input.GetAxis("11thAxis") > 0.5f && axis11 == false)
			    {
			        settings.horizontalAxis = -11;
			        currentKey.transform.GetChild(0).GetComponent<Text>().text = "11th Axis +";
			        EventSystem.current.SetSelectedGameObject(currentKey);
			        rightButton.transform.GetChild(0).GetComponent<Text>().text = "11th Axis -";

			        if (menu != null)
			            menu.locked = false;
			        else
			            pMenu.locked = false;
			        readyForAxis = false;
			        StartCoroutine(BindedWait());
			        return;
			    }
			    // 12thAxis is the highest axis tested, and DpadNames has labels for exactly ±1 to
			    // ±12.
			    if (Input.GetAxis("12thAxis") > 0.5f && axis12 == false)
			    {
			        settings.horizontalAxis = -12;
			        currentKey.transform.GetChild(0).GetComponent<Text>().text = "12th Axis +";
			        EventSystem.current.SetSelectedGameObject(currentKey);
			        rightButton.transform.GetChild(0).GetComponent<Text>().text = "12th Axis -";

			        if (menu != null)
			            menu.locked = false;
			        else
			            pMenu.locked = false;
			        readyForAxis = false;
			        StartCoroutine(BindedWait());
			        return;
			    }


			    // With the negative end pushed for Left, Right becomes the positive end, so the
			    // value is +n. For example, 1st Axis at -0.8 stores 1, the same value Right stores
			    // on 1st Axis +.
			    if (Input.GetAxis("1stAxis") < -0.5f && axis01 == false)
			    {
			        settings.horizontalAxis = 1;
			        currentKey.transform.GetChild(0).GetComponent<Text>().text = "1st Axis -";
			        EventSystem.current.SetSelectedGameObject(currentKey);
			        rightButton.transform.GetChild(0).GetComponent<Text>().text = "1st Axis +";

			        if (menu != null)
			            menu.locked = false;
			        else
			            pMenu.locked = false;
			        readyForAxis = false;
			        StartCoroutine(BindedWait());
			        return;
			    }
			    if (Input.GetAxis("2ndAxis") < -0.5f && axis02 == false)
			    {
			        settings.horizontalAxis = 2;
			        currentKey.transform.GetChild(0).GetComponent<Text>().text = "2nd Axis -";
			        EventSystem.current.SetSelectedGameObject(currentKey);
			        rightButton.transform.GetChild(0).GetComponent<Text>().text = "2nd Axis +";

			        if (menu != null)
			            menu.locked = false;
			        else
			            pMenu.locked = false;
			        readyForAxis = false;
			        StartCoroutine(BindedWait());
			        return;
			    }
			    if (Input.GetAxis("3rdAxis") < -0.5f && axis03 == false)
			    {
			        settings.horizontalAxis = 3;
			        currentKey.transform.GetChild(0).GetComponent<Text>().text = "3rd Axis -";
			        EventSystem.current.SetSelectedGameObject(currentKey);
			        rightButton.transform.GetChild(0).GetComponent<Text>().text = "3rd Axis +";

			        if (menu != null)
			            menu.locked = false;
			        else
			            pMenu.locked = false;
			        readyForAxis = false;
			        StartCoroutine(BindedWait());
			        return;
			    }
			    if (Input.GetAxis("4thAxis") < -0.5f && axis04 == false)
			    {
			        settings.horizontalAxis = 4;
			        currentKey.transform.GetChild(0).GetComponent<Text>().text = "4th Axis -";
			        EventSystem.current.SetSelectedGameObject(currentKey);
			        rightButton.transform.GetChild(0).GetComponent<Text>().text = "4th Axis +";

			        if (menu != null)
			            menu.locked = false;
			        else
			            pMenu.locked = false;
			        readyForAxis = false;
			        StartCoroutine(BindedWait());
			        return;
			    }
			    if (Input.GetAxis("5thAxis") < -0.5f && axis05 == false)
			    {
			        settings.horizontalAxis = 5;
			        currentKey.transform.GetChild(0).GetComponent<Text>().text = "5th Axis -";
			        EventSystem.current.SetSelectedGameObject(currentKey);
			        rightButton.transform.GetChild(0).GetComponent<Text>().text = "5th Axis +";

			        if (menu != null)
			            menu.locked = false;
			        else
			            pMenu.locked = false;
			        readyForAxis = false;
			        StartCoroutine(BindedWait());
			        return;
			    }
			    if (Input.GetAxis("6thAxis") < -0.5f && axis06 == false)
			    {
			        settings.horizontalAxis = 6;
			        currentKey.transform.GetChild(0).GetComponent<Text>().text = "6th Axis -";
			        EventSystem.current.SetSelectedGameObject(currentKey);
			        rightButton.transform.GetChild(0).GetComponent<Text>().text = "6th Axis +";

			        if (menu != null)
			            menu.locked = false;
			        else
			            pMenu.locked = false;
			        readyForAxis = false;
			        StartCoroutine(BindedWait());
			        return;
			    }
			    if (Input.GetAxis("7thAxis") < -0.5f && axis07 == false)
			    {
			        settings.horizontalAxis = 7;
			        currentKey.transform.GetChild(0).GetComponent<Text>().text = "7th Axis -";
			        EventSystem.current.SetSelectedGameObject(currentKey);
			        rightButton.transform.GetChild(0).GetComponent<Text>().text = "7th Axis +";

			        if (menu != null)
			            menu.locked = false;
			        else
			            pMenu.locked = false;
			        readyForAxis = false;
			        StartCoroutine(BindedWait());
			        return;
			    }
			    if (Input.GetAxis("8thAxis") < -0.5f && axis08 == false)
			    {
			        settings.horizontalAxis = 8;
			        currentKey.transform.GetChild(0).GetComponent<Text>().text = "8th Axis -";
			        EventSystem.current.SetSelectedGameObject(currentKey);
			        rightButton.transform.GetChild(0).GetComponent<Text>().text = "8th Axis +";

			        if (menu != null)
			            menu.locked = false;
			        else
			            pMenu.locked = false;
			        readyForAxis = false;
			        StartCoroutine(BindedWait());
			        return;
			    }
			    if (Input.GetAxis("9thAxis") < -0.5f && axis09 == false)
			    {
			        settings.horizontalAxis = 9;
			        currentKey.transform.GetChild(0).GetComponent<Text>().text = "9th Axis -";
			        EventSystem.current.SetSelectedGameObject(currentKey);
			        rightButton.transform.GetChild(0).GetComponent<Text>().text = "9th Axis +";

			        if (menu != null)
			            menu.locked = false;
			        else
			            pMenu.locked = false;
			        readyForAxis = false;
			        StartCoroutine(BindedWait());
			        return;
			    }
			    if (Input.GetAxis("10thAxis") < -0.5f && axis10 == false)
			    {
			        settings.horizontalAxis = 10;
			        currentKey.transform.GetChild(0).GetComponent<Text>().text = "10th Axis -";
			        EventSystem.current.SetSelectedGameObject(currentKey);
			        rightButton.transform.GetChild(0).GetComponent<Text>().text = "10th Axis +";

			        if (menu != null)
			            menu.locked = false;
			        else
			            pMenu.locked = false;
			        readyForAxis = false;
			        StartCoroutine(BindedWait());
			        return;
			    }
			    if (Input.GetAxis("11thAxis") < -0.5f && axis11 == false)
			    {
			        settings.horizontalAxis = 11;
			        currentKey.transform.GetChild(0).GetComponent<Text>().text = "11th Axis -";
			        EventSystem.current.SetSelectedGameObject(currentKey);
			        rightButton.transform.GetChild(0).GetComponent<Text>().text = "11th Axis +";

			        if (menu != null)
			            menu.locked = false;
			        else
			            pMenu.locked = false;
			        readyForAxis = false;
			        StartCoroutine(BindedWait());
			        return;
			    }
			    if (Input.GetAxis("12thAxis") < -0.5f && axis12 == false)
			    {
			        settings.horizontalAxis = 12;
			        currentKey.transform.GetChild(0).GetComponent<Text>().text = "12th Axis -";
			        EventSystem.current.SetSelectedGameObject(currentKey);
			        rightButton.transform.GetChild(0).GetComponent<Text>().text = "12th Axis +";

			        if (menu != null)
			            menu.locked = false;
			        else
			            pMenu.locked = false;
			        readyForAxis = false;
			        StartCoroutine(BindedWait());
			        return;
			    }
				
			}

			/////////////////////
			// D
			/////////////////////
			// Right
			if (currentKey.name == "Right")
			{
			    // Right offers only the WASD layout; this section has no ZQSD test, and neither
			    // does Down.
			    if (Input.GetAxis("Horizontal_WASD") > 0)
				{
					settings.horizontalAxis = 0;
					settings.verticalAxis = 0;
					settings.keyboardAlt = 1;
					currentKey.transform.GetChild(0).GetComponent<Text>().text = "D";
					EventSystem.current.SetSelectedGameObject(currentKey);

					directionOverlapType = 1;
					CheckForDirectionOverlap();

					leftButton.transform.GetChild(0).GetComponent<Text>().text = "A";
					upButton.transform.GetChild(0).GetComponent<Text>().text = "W";
					downButton.transform.GetChild(0).GetComponent<Text>().text = "S";
					
					if (menu != null)
                		menu.locked = false;
					else
						pMenu.locked = false;
					readyForAxis = false;
					StartCoroutine(BindedWait());
					return;
				}

			    if (Input.GetAxis("1stAxis") > 0.5f && axis01 == false)
			    {
			        // Right on the positive end stores +n. For example, 1st Axis at 0.7 stores 1
			        // and labels Left "1st Axis -".
			        settings.horizontalAxis = 1;
			        currentKey.transform.GetChild(0).GetComponent<Text>().text = "1st Axis +";
			        EventSystem.current.SetSelectedGameObject(currentKey);
			        leftButton.transform.GetChild(0).GetComponent<Text>().text = "1st Axis -";

			        if (menu != null)
			            menu.locked = false;
			        else
			            pMenu.locked = false;
			        readyForAxis = false;
			        StartCoroutine(BindedWait());
			        return;
			    }
			    if (Input.GetAxis("2ndAxis") > 0.5f && axis02 == false)
			    {
			        settings.horizontalAxis = 2;
			        currentKey.transform.GetChild(0).GetComponent<Text>().text = "2nd Axis +";
			        EventSystem.current.SetSelectedGameObject(currentKey);
			        leftButton.transform.GetChild(0).GetComponent<Text>().text = "2nd Axis -";

			        if (menu != null)
			            menu.locked = false;
			        else
			            pMenu.locked = false;
			        readyForAxis = false;
			        StartCoroutine(BindedWait());
			        return;
			    }
			    if (Input.GetAxis("3rdAxis") > 0.5f && axis03 == false)
			    {
			        settings.horizontalAxis = 3;
			        currentKey.transform.GetChild(0).GetComponent<Text>().text = "3rd Axis +";
			        EventSystem.current.SetSelectedGameObject(currentKey);
			        leftButton.transform.GetChild(0).GetComponent<Text>().text = "3rd Axis -";

			        if (menu != null)
			            menu.locked = false;
			        else
			            pMenu.locked = false;
			        readyForAxis = false;
			        StartCoroutine(BindedWait());
			        return;
			    }
			    if (Input.GetAxis("4thAxis") > 0.5f && axis04 == false)
			    {
			        settings.horizontalAxis = 4;
			        currentKey.transform.GetChild(0).GetComponent<Text>().text = "4th Axis +";
			        EventSystem.current.SetSelectedGameObject(currentKey);
			        leftButton.transform.GetChild(0).GetComponent<Text>().text = "4th Axis -";

			        if (menu != null)
			            menu.locked = false;
			        else
			            pMenu.locked = false;
			        readyForAxis = false;
			        StartCoroutine(BindedWait());
			        return;
			    }
			    if (Input.GetAxis("5thAxis") > 0.5f && axis05 == false)
			    {
			        settings.horizontalAxis = 5;
			        currentKey.transform.GetChild(0).GetComponent<Text>().text = "5th Axis +";
			        EventSystem.current.SetSelectedGameObject(currentKey);
			        leftButton.transform.GetChild(0).GetComponent<Text>().text = "5th Axis -";

			        if (menu != null)
			            menu.locked = false;
			        else
			            pMenu.locked = false;
			        readyForAxis = false;
			        StartCoroutine(BindedWait());
			        return;
			    }
			    if (Input.GetAxis("6thAxis") > 0.5f && axis06 == false)
			    {
			        settings.horizontalAxis = 6;
			        currentKey.transform.GetChild(0).GetComponent<Text>().text = "6th Axis +";
			        EventSystem.current.SetSelectedGameObject(currentKey);
			        leftButton.transform.GetChild(0).GetComponent<Text>().text = "6th Axis -";

			        if (menu != null)
			            menu.locked = false;
			        else
			            pMenu.locked = false;
			        readyForAxis = false;
			        StartCoroutine(BindedWait());
			        return;
			    }
			    if (Input.GetAxis("7thAxis") > 0.5f && axis07 == false)
			    {
			        settings.horizontalAxis = 7;
			        currentKey.transform.GetChild(0).GetComponent<Text>().text = "7th Axis +";
			        EventSystem.current.SetSelectedGameObject(currentKey);
			        leftButton.transform.GetChild(0).GetComponent<Text>().text = "7th Axis -";

			        if (menu != null)
			            menu.locked = false;
			        else
			            pMenu.locked = false;
			        readyForAxis = false;
			        StartCoroutine(BindedWait());
			        return;
			    }
			    if (Input.GetAxis("8thAxis") > 0.5f && axis08 == false)
			    {
			        settings.horizontalAxis = 8;
			        currentKey.transform.GetChild(0).GetComponent<Text>().text = "8th Axis +";
			        EventSystem.current.SetSelectedGameObject(currentKey);
			        leftButton.transform.GetChild(0).GetComponent<Text>().text = "8th Axis -";

			        if (menu != null)
			            menu.locked = false;
			        else
			            pMenu.locked = false;
			        readyForAxis = false;
			        StartCoroutine(BindedWait());
			        return;
			    }
			    if (Input.GetAxis("9thAxis") > 0.5f && axis09 == false)
			    {
			        settings.horizontalAxis = 9;
			        currentKey.transform.GetChild(0).GetComponent<Text>().text = "9th Axis +";
			        EventSystem.current.SetSelectedGameObject(currentKey);
			        leftButton.transform.GetChild(0).GetComponent<Text>().text = "9th Axis -";

			        if (menu != null)
			            menu.locked = false;
			        else
			            pMenu.locked = false;
			        readyForAxis = false;
			        StartCoroutine(BindedWait());
			        return;
			    }
			    if (Input.GetAxis("10thAxis") > 0.5f && axis10 == false)
			    {
			        settings.horizontalAxis = 10;
			        currentKey.transform.GetChild(0).GetComponent<Text>().text = "10th Axis +";
			        EventSystem.current.SetSelectedGameObject(currentKey);
			        leftButton.transform.GetChild(0).GetComponent<Text>().text = "10th Axis -";

			        if (menu != null)
			            menu.locked = false;
			        else
			            pMenu.locked = false;
			        readyForAxis = false;
			        StartCoroutine(BindedWait());
			        return;
			    }
			    if (Input.GetAxis("11thAxis") > 0.5f && axis11 == false)
			    {
			        settings.horizontalAxis = 11;
			        currentKey.transform.GetChild(0).GetComponent<Text>().text = "11th Axis +";
			        EventSystem.current.SetSelectedGameObject(currentKey);
			        leftButton.transform.GetChild(0).GetComponent<Text>().text = "11th Axis -";

			        if (menu != null)
			            menu.locked = false;
			        else
			            pMenu.locked = false;
			        readyForAxis = false;
			        StartCoroutine(BindedWait());
			        return;
			    }
			    if (Input.GetAxis("12thAxis") > 0.5f && axis12 == false)
			    {
			        settings.horizontalAxis = 12;
			        currentKey.transform.GetChild(0).GetComponent<Text>().text = "12th Axis +";
			        EventSystem.current.SetSelectedGameObject(currentKey);
			        leftButton.transform.GetChild(0).GetComponent<Text>().text = "12th Axis -";

			        if (menu != null)
			            menu.locked = false;
			        else
			            pMenu.locked = false;
			        readyForAxis = false;
			        StartCoroutine(BindedWait());
			        return;
			    }


			    // Right on the negative end stores -n, which matches what Left stores when it
			    // captures the positive end of the same axis.
			    if (Input.GetAxis("1stAxis") < -0.5f && axis01 == false)
			    {
			        settings.horizontalAxis = -1;
			        currentKey.transform.GetChild(0).GetComponent<Text>().text = "1st Axis -";
			        EventSystem.current.SetSelectedGameObject(currentKey);
			        leftButton.transform.GetChild(0).GetComponent<Text>().text = "1st Axis +";

			        if (menu != null)
			            menu.locked = false;
			        else
			            pMenu.locked = false;
			        readyForAxis = false;
			        StartCoroutine(BindedWait());
			        return;
			    }
			    if (Input.GetAxis("2ndAxis") < -0.5f && axis02 == false)
			    {
			        settings.horizontalAxis = -2;
			        currentKey.transform.GetChild(0).GetComponent<Text>().text = "2nd Axis -";
			        EventSystem.current.SetSelectedGameObject(currentKey);
			        leftButton.transform.GetChild(0).GetComponent<Text>().text = "2nd Axis +";

			        if (menu != null)
			            menu.locked = false;
			        else
			            pMenu.locked = false;
			        readyForAxis = false;
			        StartCoroutine(BindedWait());
			        return;
			    }
			    if (Input.GetAxis("3rdAxis") < -0.5f && axis03 == false)
			    {
			        settings.horizontalAxis = -3;
			        currentKey.transform.GetChild(0).GetComponent<Text>().text = "3rd Axis -";
			        EventSystem.current.SetSelectedGameObject(currentKey);
			        leftButton.transform.GetChild(0).GetComponent<Text>().text = "3rd Axis +";

			        if (menu != null)
			            menu.locked = false;
			        else
			            pMenu.locked = false;
			        readyForAxis = false;
			        StartCoroutine(BindedWait());
			        return;
			    }
			    if (Input.GetAxis("4thAxis") < -0.5f && axis04 == false)
			    {
			        settings.horizontalAxis = -4;
			        currentKey.transform.GetChild(0).GetComponent<Text>().text = "4th Axis -";
			        EventSystem.current.SetSelectedGameObject(currentKey);
			        leftButton.transform.GetChild(0).GetComponent<Text>().text = "4th Axis +";

			        if (menu != null)
			            menu.locked = false;
			        else
			            pMenu.locked = false;
			        readyForAxis = false;
			        StartCoroutine(BindedWait());
			        return;
			    }
			    if (Input.GetAxis("5thAxis") < -0.5f && axis05 == false)
			    {
			        settings.horizontalAxis = -5;
			        currentKey.transform.GetChild(0).GetComponent<Text>().text = "5th Axis -";
			        EventSystem.current.SetSelectedGameObject(currentKey);
			        leftButton.transform.GetChild(0).GetComponent<Text>().text = "5th Axis +";

			        if (menu != null)
			            menu.locked = false;
			        else
			            pMenu.locked = false;
			        readyForAxis = false;
			        StartCoroutine(BindedWait());
			        return;
			    }
			    if (Input.GetAxis("6thAxis") < -0.5f && axis06 == false)
			    {
			        settings.horizontalAxis = -6;
			        currentKey.transform.GetChild(0).GetComponent<Text>().text = "6th Axis -";
			        EventSystem.current.SetSelectedGameObject(currentKey);
			        leftButton.transform.GetChild(0).GetComponent<Text>().text = "6th Axis +";

			        if (menu != null)
			            menu.locked = false;
			        else
			            pMenu.locked = false;
			        readyForAxis = false;
			        StartCoroutine(BindedWait());
			        return;
			    }
			    if (Input.GetAxis("7thAxis") < -0.5f && axis07 == false)
			    {
			        settings.horizontalAxis = -7;
			        currentKey.transform.GetChild(0).GetComponent<Text>().text = "7th Axis -";
			        EventSystem.current.SetSelectedGameObject(currentKey);
			        leftButton.transform.GetChild(0).GetComponent<Text>().text = "7th Axis +";

			        if (menu != null)
			            menu.locked = false;
			        else
			            pMenu.locked = false;
			        readyForAxis = false;
			        StartCoroutine(BindedWait());
			        return;
			    }
			    if (Input.GetAxis("8thAxis") < -0.5f && axis08 == false)
			    {
			        settings.horizontalAxis = -8;
			        currentKey.transform.GetChild(0).GetComponent<Text>().text = "8th Axis -";
			        EventSystem.current.SetSelectedGameObject(currentKey);
			        leftButton.transform.GetChild(0).GetComponent<Text>().text = "8th Axis +";

			        if (menu != null)
			            menu.locked = false;
			        else
			            pMenu.locked = false;
			        readyForAxis = false;
			        StartCoroutine(BindedWait());
			        return;
			    }
			    if (Input.GetAxis("9thAxis") < -0.5f && axis09 == false)
			    {
			        settings.horizontalAxis = -9;
			        currentKey.transform.GetChild(0).GetComponent<Text>().text = "9th Axis -";
			        EventSystem.current.SetSelectedGameObject(currentKey);
			        leftButton.transform.GetChild(0).GetComponent<Text>().text = "9th Axis +";

			        if (menu != null)
			            menu.locked = false;
			        else
			            pMenu.locked = false;
			        readyForAxis = false;
			        StartCoroutine(BindedWait());
			        return;
			    }
			    if (Input.GetAxis("10thAxis") < -0.5f && axis10 == false)
			    {
			        settings.horizontalAxis = -10;
			        currentKey.transform.GetChild(0).GetComponent<Text>().text = "10th Axis -";
			        EventSystem.current.SetSelectedGameObject(currentKey);
			        leftButton.transform.GetChild(0).GetComponent<Text>().text = "10th Axis +";

			        if (menu != null)
			            menu.locked = false;
			        else
			            pMenu.locked = false;
			        readyForAxis = false;
			        StartCoroutine(BindedWait());
			        return;
			    }
			    if (Input.GetAxis("11thAxis") < -0.5f && axis11 == false)
			    {
			        settings.horizontalAxis = -11;
			        currentKey.transform.GetChild(0).GetComponent<Text>().text = "11th Axis -";
			        EventSystem.current.SetSelectedGameObject(currentKey);
			        leftButton.transform.GetChild(0).GetComponent<Text>().text = "11th Axis +";

			        if (menu != null)
			            menu.locked = false;
			        else
			            pMenu.locked = false;
			        readyForAxis = false;
			        StartCoroutine(BindedWait());
			        return;
			    }
			    if (Input.GetAxis("12thAxis") < -0.5f && axis12 == false)
			    {
			        settings.horizontalAxis = -12;
			        currentKey.transform.GetChild(0).GetComponent<Text>().text = "12th Axis -";
			        EventSystem.current.SetSelectedGameObject(currentKey);
			        leftButton.transform.GetChild(0).GetComponent<Text>().text = "12th Axis +";

			        if (menu != null)
			            menu.locked = false;
			        else
			            pMenu.locked = false;
			        readyForAxis = false;
			        StartCoroutine(BindedWait());
			        return;
			    }
			}

			/////////////////////
			// S
			/////////////////////
			// Down
			if (currentKey.name == "Down")
			{
			    // Vertical_WASD below zero selects WASD with overlap type 2, which clears the same
			    // four keys as type 1.
			    if (Input.GetAxis("Vertical_WASD") < 0)
				{
					settings.horizontalAxis = 0;
					settings.verticalAxis = 0;
					settings.keyboardAlt = 1;
					currentKey.transform.GetChild(0).GetComponent<Text>().text = "S";
					EventSystem.current.SetSelectedGameObject(currentKey);

					directionOverlapType = 2;
					CheckForDirectionOverlap();

					upButton.transform.GetChild(0).GetComponent<Text>().text = "W";
					leftButton.transform.GetChild(0).GetComponent<Text>().text = "A";
					rightButton.transform.GetChild(0).GetComponent<Text>().text = "D";
					
					if (menu != null)
                		menu.locked = false;
					else
						pMenu.locked = false;
					readyForAxis = false;
					StartCoroutine(BindedWait());
					return;
				}

			    if (Input.GetAxis("1stAxis") > 0.5f && axis01 == false)
			    {
			        // Down on the positive end means Up is the negative end, so verticalAxis gets
			        // -n, following the same sign rule as the horizontal pair.
			        settings.verticalAxis = -1;
			        currentKey.transform.GetChild(0).GetComponent<Text>().text = "1st Axis +";
			        EventSystem.current.SetSelectedGameObject(currentKey);
			        upButton.transform.GetChild(0).GetComponent<Text>().text = "1st Axis -";

			        if (menu != null)
			            menu.locked = false;
			        else
			            pMenu.locked = false;
			        readyForAxis = false;
			        StartCoroutine(BindedWait());
			        return;
			    }
			    if (Input.GetAxis("2ndAxis") > 0.5f && axis02 == false)
			    {
			        settings.verticalAxis = -2;
			        currentKey.transform.GetChild(0).GetComponent<Text>().text = "2nd Axis +";
			        EventSystem.current.SetSelectedGameObject(currentKey);
			        upButton.transform.GetChild(0).GetComponent<Text>().text = "2nd Axis -";

			        if (menu != null)
			            menu.locked = false;
			        else
			            pMenu.locked = false;
			        readyForAxis = false;
			        StartCoroutine(BindedWait());
			        return;
			    }
			    if (Input.GetAxis("3rdAxis") > 0.5f && axis03 == false)
			    {
			        settings.verticalAxis = -3;
			        currentKey.transform.GetChild(0).GetComponent<Text>().text = "3rd Axis +";
			        EventSystem.current.SetSelectedGameObject(currentKey);
			        upButton.transform.GetChild(0).GetComponent<Text>().text = "3rd Axis -";

			        if (menu != null)
			            menu.locked = false;
			        else
			            pMenu.locked = false;
			        readyForAxis = false;
			        StartCoroutine(BindedWait());
			        return;
			    }
			    if (Input.GetAxis("4thAxis") > 0.5f && axis04 == false)
			    {
			        settings.verticalAxis = -4;
			        currentKey.transform.GetChild(0).GetComponent<Text>().text = "4th Axis +";
			        EventSystem.current.SetSelectedGameObject(currentKey);
			        upButton.transform.GetChild(0).GetComponent<Text>().text = "4th Axis -";

			        if (menu != null)
			            menu.locked = false;
			        else
			            pMenu.locked = false;
			        readyForAxis = false;
			        StartCoroutine(BindedWait());
			        return;
			    }
			    if (Input.GetAxis("5thAxis") > 0.5f && axis05 == false)
			    {
			        settings.verticalAxis = -5;
			        currentKey.transform.GetChild(0).GetComponent<Text>().text = "5th Axis +";
			        EventSystem.current.SetSelectedGameObject(currentKey);
			        upButton.transform.GetChild(0).GetComponent<Text>().text = "5th Axis -";

			        if (menu != null)
			            menu.locked = false;
			        else
			            pMenu.locked = false;
			        readyForAxis = false;
			        StartCoroutine(BindedWait());
			        return;
			    }
			    if (Input.GetAxis("6thAxis") > 0.5f && axis06 == false)
			    {
			        settings.verticalAxis = -6;
			        currentKey.transform.GetChild(0).GetComponent<Text>().text = "6th Axis +";
			        EventSystem.current.SetSelectedGameObject(currentKey);
			        upButton.transform.GetChild(0).GetComponent<Text>().text = "6th Axis -";

			        if (menu != null)
			            menu.locked = false;
			        else
			            pMenu.locked = false;
			        readyForAxis = false;
			        StartCoroutine(BindedWait());
			        return;
			    }
			    if (Input.GetAxis("7thAxis") > 0.5f && axis07 == false)
			    {
			        settings.verticalAxis = -7;
			        currentKey.transform.GetChild(0).GetComponent<Text>().text = "7th Axis +";
			        EventSystem.current.SetSelectedGameObject(currentKey);
			        upButton.transform.GetChild(0).GetComponent<Text>().text = "7th Axis -";

			        if (menu != null)
			            menu.locked = false;
			        else
			            pMenu.locked = false;
			        readyForAxis = false;
			        StartCoroutine(BindedWait());
			        return;
			    }
			    if (Input.GetAxis("8thAxis") > 0.5f && axis08 == false)
			    {
			        settings.verticalAxis = -8;
			        currentKey.transform.GetChild(0).GetComponent<Text>().text = "8th Axis +";
			        EventSystem.current.SetSelectedGameObject(currentKey);
			        upButton.transform.GetChild(0).GetComponent<Text>().text = "8th Axis -";

			        if (menu != null)
			            menu.locked = false;
			        else
			            pMenu.locked = false;
			        readyForAxis = false;
			        StartCoroutine(BindedWait());
			        return;
			    }
			    if (Input.GetAxis("9thAxis") > 0.5f && axis09 == false)
			    {
			        settings.verticalAxis = -9;
			        currentKey.transform.GetChild(0).GetComponent<Text>().text = "9th Axis +";
			        EventSystem.current.SetSelectedGameObject(currentKey);
			        upButton.transform.GetChild(0).GetComponent<Text>().text = "9th Axis -";

			        if (menu != null)
			            menu.locked = false;
			        else
			            pMenu.locked = false;
			        readyForAxis = false;
			        StartCoroutine(BindedWait());
			        return;
			    }
			    if (Input.GetAxis("10thAxis") > 0.5f && axis10 == false)
			    {
			        settings.verticalAxis = -10;
			        currentKey.transform.GetChild(0).GetComponent<Text>().text = "10th Axis +";
			        EventSystem.current.SetSelectedGameObject(currentKey);
			        upButton.transform.GetChild(0).GetComponent<Text>().text = "10th Axis -";

			        if (menu != null)
			            menu.locked = false;
			        else
			            pMenu.locked = false;
			        readyForAxis = false;
			        StartCoroutine(BindedWait());
			        return;
			    }
			    if (Input.GetAxis("11thAxis") > 0.5f && axis11 == false)
			    {
			        settings.verticalAxis = -11;
			        currentKey.transform.GetChild(0).GetComponent<Text>().text = "11th Axis +";
			        EventSystem.current.SetSelectedGameObject(currentKey);
			        upButton.transform.GetChild(0).GetComponent<Text>().text = "11th Axis -";

			        if (menu != null)
			            menu.locked = false;
			        else
			            pMenu.locked = false;
			        readyForAxis = false;
			        StartCoroutine(BindedWait());
			        return;
			    }
			    if (Input.GetAxis("12thAxis") > 0.5f && axis12 == false)
			    {
			        settings.verticalAxis = -12;
			        currentKey.transform.GetChild(0).GetComponent<Text>().text = "12th Axis +";
			        EventSystem.current.SetSelectedGameObject(currentKey);
			        upButton.transform.GetChild(0).GetComponent<Text>().text = "12th Axis -";

			        if (menu != null)
			            menu.locked = false;
			        else
			            pMenu.locked = false;
			        readyForAxis = false;
			        StartCoroutine(BindedWait());
			        return;
			    }


			    if (Input.GetAxis("1stAxis") < -0.5f && axis01 == false)
			    {
			        // Down on the negative end stores +n. For example, 2nd Axis at -0.9 stores 2,
			        // and DpadNames then shows Up "2nd Axis +" and Down "2nd Axis -".
			        settings.verticalAxis = 1;
			        currentKey.transform.GetChild(0).GetComponent<Text>().text = "1st Axis -";
			        EventSystem.current.SetSelectedGameObject(currentKey);
			        upButton.transform.GetChild(0).GetComponent<Text>().text = "1st Axis +";

			        if (menu != null)
			            menu.locked = false;
			        else
			            pMenu.locked = false;
			        readyForAxis = false;
			        StartCoroutine(BindedWait());
			        return;
			    }
			    if (Input.GetAxis("2ndAxis") < -0.5f && axis02 == false)
			    {
			        settings.verticalAxis = 2;
			        currentKey.transform.GetChild(0).GetComponent<Text>().text = "2nd Axis -";
			        EventSystem.current.SetSelectedGameObject(currentKey);
			        upButton.transform.GetChild(0).GetComponent<Text>().text = "2nd Axis +";

			        if (menu != null)
			            menu.locked = false;
			        else
			            pMenu.locked = false;
			        readyForAxis = false;
			        StartCoroutine(BindedWait());
			        return;
			    }
			    if (Input.GetAxis("3rdAxis") < -0.5f && axis03 == false)
			    {
			        settings.verticalAxis = 3;
			        currentKey.transform.GetChild(0).GetComponent<Text>().text = "3rd Axis -";
			        EventSystem.current.SetSelectedGameObject(currentKey);
			        upButton.transform.GetChild(0).GetComponent<Text>().text = "3rd Axis +";

			        if (menu != null)
			            menu.locked = false;
			        else
			            pMenu.locked = false;
			        readyForAxis = false;
			        StartCoroutine(BindedWait());
			        return;
			    }
			    if (Input.GetAxis("4thAxis") < -0.5f && axis04 == false)
			    {
			        settings.verticalAxis = 4;
			        currentKey.transform.GetChild(0).GetComponent<Text>().text = "4th Axis -";
			        EventSystem.current.SetSelectedGameObject(currentKey);
			        upButton.transform.GetChild(0).GetComponent<Text>().text = "4th Axis +";

			        if (menu != null)
			            menu.locked = false;
			        else
			            pMenu.locked = false;
			        readyForAxis = false;
			        StartCoroutine(BindedWait());
			        return;
			    }
			    if (Input.GetAxis("5thAxis") < -0.5f && axis05 == false)
			    {
			        settings.verticalAxis = 5;
			        currentKey.transform.GetChild(0).GetComponent<Text>().text = "5th Axis -";
			        EventSystem.current.SetSelectedGameObject(currentKey);
			        upButton.transform.GetChild(0).GetComponent<Text>().text = "5th Axis +";

			        if (menu != null)
			            menu.locked = false;
			        else
			            pMenu.locked = false;
			        readyForAxis = false;
			        StartCoroutine(BindedWait());
			        return;
			    }
			    if (Input.GetAxis("6thAxis") < -0.5f && axis06 == false)
			    {
			        settings.verticalAxis = 6;
			        currentKey.transform.GetChild(0).GetComponent<Text>().text = "6th Axis -";
			        EventSystem.current.SetSelectedGameObject(currentKey);
			        upButton.transform.GetChild(0).GetComponent<Text>().text = "6th Axis +";

			        if (menu != null)
			            menu.locked = false;
			        else
			            pMenu.locked = false;
			        readyForAxis = false;
			        StartCoroutine(BindedWait());
			        return;
			    }
			    if (Input.GetAxis("7thAxis") < -0.5f && axis07 == false)
			    {
			        settings.verticalAxis = 7;
			        currentKey.transform.GetChild(0).GetComponent<Text>().text = "7th Axis -";
			        EventSystem.current.SetSelectedGameObject(currentKey);
			        upButton.transform.GetChild(0).GetComponent<Text>().text = "7th Axis +";

			        if (menu != null)
			            menu.locked = false;
			        else
			            pMenu.locked = false;
			        readyForAxis = false;
			        StartCoroutine(BindedWait());
			        return;
			    }
			    if (Input.GetAxis("8thAxis") < -0.5f && axis08 == false)
			    {
			        settings.verticalAxis = 8;
			        currentKey.transform.GetChild(0).GetComponent<Text>().text = "8th Axis -";
			        EventSystem.current.SetSelectedGameObject(currentKey);
			        upButton.transform.GetChild(0).GetComponent<Text>().text = "8th Axis +";

			        if (menu != null)
			            menu.locked = false;
			        else
			            pMenu.locked = false;
			        readyForAxis = false;
			        StartCoroutine(BindedWait());
			        return;
			    }
			    if (Input.GetAxis("9thAxis") < -0.5f && axis09 == false)
			    {
			        settings.verticalAxis = 9;
			        currentKey.transform.GetChild(0).GetComponent<Text>().text = "9th Axis -";
			        EventSystem.current.SetSelectedGameObject(currentKey);
			        upButton.transform.GetChild(0).GetComponent<Text>().text = "9th Axis +";

			        if (menu != null)
			            menu.locked = false;
			        else
			            pMenu.locked = false;
			        readyForAxis = false;
			        StartCoroutine(BindedWait());
			        return;
			    }
			    if (Input.GetAxis("10thAxis") < -0.5f && axis10 == false)
			    {
			        settings.verticalAxis = 10;
			        currentKey.transform.GetChild(0).GetComponent<Text>().text = "10th Axis -";
			        EventSystem.current.SetSelectedGameObject(currentKey);
			        upButton.transform.GetChild(0).GetComponent<Text>().text = "10th Axis +";

			        if (menu != null)
			            menu.locked = false;
			        else
			            pMenu.locked = false;
			        readyForAxis = false;
			        StartCoroutine(BindedWait());
			        return;
			    }
			    if (Input.GetAxis("11thAxis") < -0.5f && axis11 == false)
			    {
			        settings.verticalAxis = 11;
			        currentKey.transform.GetChild(0).GetComponent<Text>().text = "11th Axis -";
			        EventSystem.current.SetSelectedGameObject(currentKey);
			        upButton.transform.GetChild(0).GetComponent<Text>().text = "11th Axis +";

			        if (menu != null)
			            menu.locked = false;
			        else
			            pMenu.locked = false;
			        readyForAxis = false;
			        StartCoroutine(BindedWait());
			        return;
			    }
			    if (Input.GetAxis("12thAxis") < -0.5f && axis12 == false)
			    {
			        settings.verticalAxis = 12;
			        currentKey.transform.GetChild(0).GetComponent<Text>().text = "12th Axis -";
			        EventSystem.current.SetSelectedGameObject(currentKey);
			        upButton.transform.GetChild(0).GetComponent<Text>().text = "12th Axis +";

			        if (menu != null)
			            menu.locked = false;
			        else
			            pMenu.locked = false;
			        readyForAxis = false;
			        StartCoroutine(BindedWait());
			        return;
			    }

			}

			/////////////////////
			// W
			/////////////////////
			// Up
			if (currentKey.name == "Up")
			{
			    // Up accepts WASD with overlap type 2 and ZQSD with type 4. The ZQSD branch also
			    // relabels Left to Q.
			    if (Input.GetAxis("Vertical_WASD") > 0)
			    {
			        settings.horizontalAxis = 0;
			        settings.verticalAxis = 0;
			        settings.keyboardAlt = 1;
			        currentKey.transform.GetChild(0).GetComponent<Text>().text = "W";
			        EventSystem.current.SetSelectedGameObject(currentKey);
			        
					directionOverlapType = 2;
					CheckForDirectionOverlap();
			        
					downButton.transform.GetChild(0).GetComponent<Text>().text = "S";
			        leftButton.transform.GetChild(0).GetComponent<Text>().text = "A";
			        rightButton.transform.GetChild(0).GetComponent<Text>().text = "D";

			        if (menu != null)
			            menu.locked = false;
			        else
			            pMenu.locked = false;
			        readyForAxis = false;
			        StartCoroutine(BindedWait());
			        return;
			    }

			    if (Input.GetAxis("Vertical_ZQSD") > 0)
			    {
			        settings.horizontalAxis = 0;
			        settings.verticalAxis = 0;
			        settings.keyboardAlt = -1;
			        currentKey.transform.GetChild(0).GetComponent<Text>().text = "Z";
			        EventSystem.current.SetSelectedGameObject(currentKey);

			        directionOverlapType = 4;
			        CheckForDirectionOverlap();

			        downButton.transform.GetChild(0).GetComponent<Text>().text = "S";
			        leftButton.transform.GetChild(0).GetComponent<Text>().text = "Q";
			        rightButton.transform.GetChild(0).GetComponent<Text>().text = "D";

			        if (menu != null)
			            menu.locked = false;
			        else
			            pMenu.locked = false;
			        readyForAxis = false;
			        StartCoroutine(BindedWait());
			        return;
			    }

			    if (Input.GetAxis("1stAxis") > 0.5f && axis01 == false)
			    {
			        // Up on the positive end stores +n, so this axis direction moves up.
			        settings.verticalAxis = 1;
			        currentKey.transform.GetChild(0).GetComponent<Text>().text = "1st Axis +";
			        EventSystem.current.SetSelectedGameObject(currentKey);
			        downButton.transform.GetChild(0).GetComponent<Text>().text = "1st Axis -";

			        if (menu != null)
			            menu.locked = false;
			        else
			            pMenu.locked = false;
			        readyForAxis = false;
			        StartCoroutine(BindedWait());
			        return;
			    }
			    if (Input.GetAxis("2ndAxis") > 0.5f && axis02 == false)
			    {
			        settings.verticalAxis = 2;
			        currentKey.transform.GetChild(0).GetComponent<Text>().text = "2nd Axis +";
			        EventSystem.current.SetSelectedGameObject(currentKey);
			        downButton.transform.GetChild(0).GetComponent<Text>().text = "2nd Axis -";

			        if (menu != null)
			            menu.locked = false;
			        else
			            pMenu.locked = false;
			        readyForAxis = false;
			        StartCoroutine(BindedWait());
			        return;
			    }
			    if (Input.GetAxis("3rdAxis") > 0.5f && axis03 == false)
			    {
			        settings.verticalAxis = 3;
			        currentKey.transform.GetChild(0).GetComponent<Text>().text = "3rd Axis +";
			        EventSystem.current.SetSelectedGameObject(currentKey);
			        downButton.transform.GetChild(0).GetComponent<Text>().text = "3rd Axis -";

			        if (menu != null)
			            menu.locked = false;
			        else
			            pMenu.locked = false;
			        readyForAxis = false;
			        StartCoroutine(BindedWait());
			        return;
			    }
			    if (Input.GetAxis("4thAxis") > 0.5f && axis04 == false)
			    {
			        settings.verticalAxis = 4;
			        currentKey.transform.GetChild(0).GetComponent<Text>().text = "4th Axis +";
			        EventSystem.current.SetSelectedGameObject(currentKey);
			        downButton.transform.GetChild(0).GetComponent<Text>().text = "4th Axis -";

			        if (menu != null)
			            menu.locked = false;
			        else
			            pMenu.locked = false;
			        readyForAxis = false;
			        StartCoroutine(BindedWait());
			        return;
			    }
			    if (Input.GetAxis("5thAxis") > 0.5f && axis05 == false)
			    {
			        settings.verticalAxis = 5;
			        currentKey.transform.GetChild(0).GetComponent<Text>().text = "5th Axis +";
			        EventSystem.current.SetSelectedGameObject(currentKey);
			        downButton.transform.GetChild(0).GetComponent<Text>().text = "5th Axis -";

			        if (menu != null)
			            menu.locked = false;
			        else
			            pMenu.locked = false;
			        readyForAxis = false;
			        StartCoroutine(BindedWait());
			        return;
			    }
			    if (Input.GetAxis("6thAxis") > 0.5f && axis06 == false)
			    {
			        settings.verticalAxis = 6;
			        currentKey.transform.GetChild(0).GetComponent<Text>().text = "6th Axis +";
			        EventSystem.current.SetSelectedGameObject(currentKey);
			        downButton.transform.GetChild(0).GetComponent<Text>().text = "6th Axis -";

			        if (menu != null)
			            menu.locked = false;
			        else
			            pMenu.locked = false;
			        readyForAxis = false;
			        StartCoroutine(BindedWait());
			        return;
			    }
			    if (Input.GetAxis("7thAxis") > 0.5f && axis07 == false)
			    {
			        settings.verticalAxis = 7;
			        currentKey.transform.GetChild(0).GetComponent<Text>().text = "7th Axis +";
			        EventSystem.current.SetSelectedGameObject(currentKey);
			        downButton.transform.GetChild(0).GetComponent<Text>().text = "7th Axis -";

			        if (menu != null)
			            menu.locked = false;
			        else
			            pMenu.locked = false;
			        readyForAxis = false;
			        StartCoroutine(BindedWait());
			        return;
			    }
			    if (Input.GetAxis("8thAxis") > 0.5f && axis08 == false)
			    {
			        settings.verticalAxis = 8;
			        currentKey.transform.GetChild(0).GetComponent<Text>().text = "8th Axis +";
			        EventSystem.current.SetSelectedGameObject(currentKey);
			        downButton.transform.GetChild(0).GetComponent<Text>().text = "8th Axis -";

			        if (menu != null)
			            menu.locked = false;
			        else
			            pMenu.locked = false;
			        readyForAxis = false;
			        StartCoroutine(BindedWait());
			        return;
			    }
			    if (Input.GetAxis("9thAxis") > 0.5f && axis09 == false)
			    {
			        settings.verticalAxis = 9;
			        currentKey.transform.GetChild(0).GetComponent<Text>().text = "9th Axis +";
			        EventSystem.current.SetSelectedGameObject(currentKey);
			        downButton.transform.GetChild(0).GetComponent<Text>().text = "9th Axis -";

			        if (menu != null)
			            menu.locked = false;
			        else
			            pMenu.locked = false;
			        readyForAxis = false;
			        StartCoroutine(BindedWait());
			        return;
			    }
			    if (Input.GetAxis("10thAxis") > 0.5f && axis10 == false)
			    {
			        settings.verticalAxis = 10;
			        currentKey.transform.GetChild(0).GetComponent<Text>().text = "10th Axis +";
			        EventSystem.current.SetSelectedGameObject(currentKey);
			        downButton.transform.GetChild(0).GetComponent<Text>().text = "10th Axis -";

			        if (menu != null)
			            menu.locked = false;
			        else
			            pMenu.locked = false;
			        readyForAxis = false;
			        StartCoroutine(BindedWait());
			        return;
			    }
			    if (Input.GetAxis("11thAxis") > 0.5f && axis11 == false)
			    {
			        settings.verticalAxis = 11;
			        currentKey.transform.GetChild(0).GetComponent<Text>().text = "11th Axis +";
			        EventSystem.current.SetSelectedGameObject(currentKey);
			        downButton.transform.GetChild(0).GetComponent<Text>().text = "11th Axis -";

			        if (menu != null)
			            menu.locked = false;
			        else
			            pMenu.locked = false;
			        readyForAxis = false;
			        StartCoroutine(BindedWait());
			        return;
			    }
			    if (Input.GetAxis("12thAxis") > 0.5f && axis12 == false)
			    {
			        settings.verticalAxis = 12;
			        currentKey.transform.GetChild(0).GetComponent<Text>().text = "12th Axis +";
			        EventSystem.current.SetSelectedGameObject(currentKey);
			        downButton.transform.GetChild(0).GetComponent<Text>().text = "12th Axis -";

			        if (menu != null)
			            menu.locked = false;
			        else
			            pMenu.locked = false;
			        readyForAxis = false;
			        StartCoroutine(BindedWait());
			        return;
			    }


			    // Up on the negative end stores -n. For example, 1st Axis at -0.6 stores -1, shown
			    // as Up "1st Axis -" and Down "1st Axis +".
			    if (Input.GetAxis("1stAxis") < -0.5f && axis01 == false)
			    {
			        settings.verticalAxis = -1;
			        currentKey.transform.GetChild(0).GetComponent<Text>().text = "1st Axis -";
			        EventSystem.current.SetSelectedGameObject(currentKey);
			        downButton.transform.GetChild(0).GetComponent<Text>().text = "1st Axis +";

			        if (menu != null)
			            menu.locked = false;
			        else
			            pMenu.locked = false;
			        readyForAxis = false;
			        StartCoroutine(BindedWait());
			        return;
			    }
			    if (Input.GetAxis("2ndAxis") < -0.5f && axis02 == false)
			    {
			        settings.verticalAxis = -2;
			        currentKey.transform.GetChild(0).GetComponent<Text>().text = "2nd Axis -";
			        EventSystem.current.SetSelectedGameObject(currentKey);
			        downButton.transform.GetChild(0).GetComponent<Text>().text = "2nd Axis +";

			        if (menu != null)
			            menu.locked = false;
			        else
			            pMenu.locked = false;
			        readyForAxis = false;
			        StartCoroutine(BindedWait());
			        return;
			    }
			    if (Input.GetAxis("3rdAxis") < -0.5f && axis03 == false)
			    {
			        settings.verticalAxis = -3;
			        currentKey.transform.GetChild(0).GetComponent<Text>().text = "3rd Axis -";
			        EventSystem.current.SetSelectedGameObject(currentKey);
			        downButton.transform.GetChild(0).GetComponent<Text>().text = "3rd Axis +";

			        if (menu != null)
			            menu.locked = false;
			        else
			            pMenu.locked = false;
			        readyForAxis = false;
			        StartCoroutine(BindedWait());
			        return;
			    }
			    if (Input.GetAxis("4thAxis") < -0.5f && axis04 == false)
			    {
			        settings.verticalAxis = -4;
			        currentKey.transform.GetChild(0).GetComponent<Text>().text = "4th Axis -";
			        EventSystem.current.SetSelectedGameObject(currentKey);
			        downButton.transform.GetChild(0).GetComponent<Text>().text = "4th Axis +";

			        if (menu != null)
			            menu.locked = false;
			        else
			            pMenu.locked = false;
			        readyForAxis = false;
			        StartCoroutine(BindedWait());
			        return;
			    }
			    if (Input.GetAxis("5thAxis") < -0.5f && axis05 == false)
			    {
			        settings.verticalAxis = -5;
			        currentKey.transform.GetChild(0).GetComponent<Text>().text = "5th Axis -";
			        EventSystem.current.SetSelectedGameObject(currentKey);
			        downButton.transform.GetChild(0).GetComponent<Text>().text = "5th Axis +";

			        if (menu != null)
			            menu.locked = false;
			        else
			            pMenu.locked = false;
			        readyForAxis = false;
			        StartCoroutine(BindedWait());
			        return;
			    }
			    if (Input.GetAxis("6thAxis") < -0.5f && axis06 == false)
			    {
			        settings.verticalAxis = -6;
			        currentKey.transform.GetChild(0).GetComponent<Text>().text = "6th Axis -";
			        EventSystem.current.SetSelectedGameObject(currentKey);
			        downButton.transform.GetChild(0).GetComponent<Text>().text = "6th Axis +";

			        if (menu != null)
			            menu.locked = false;
			        else
			            pMenu.locked = false;
			        readyForAxis = false;
			        StartCoroutine(BindedWait());
			        return;
			    }
			    if (Input.GetAxis("7thAxis") < -0.5f && axis07 == false)
			    {
			        settings.verticalAxis = -7;
			        currentKey.transform.GetChild(0).GetComponent<Text>().text = "7th Axis -";
			        EventSystem.current.SetSelectedGameObject(currentKey);
			        downButton.transform.GetChild(0).GetComponent<Text>().text = "7th Axis +";

			        if (menu != null)
			            menu.locked = false;
			        else
			            pMenu.locked = false;
			        readyForAxis = false;
			        StartCoroutine(BindedWait());
			        return;
			    }
			    if (Input.GetAxis("8thAxis") < -0.5f && axis08 == false)
			    {
			        settings.verticalAxis = -8;
			        currentKey.transform.GetChild(0).GetComponent<Text>().text = "8th Axis -";
			        EventSystem.current.SetSelectedGameObject(currentKey);
			        downButton.transform.GetChild(0).GetComponent<Text>().text = "8th Axis +";

			        if (menu != null)
			            menu.locked = false;
			        else
			            pMenu.locked = false;
			        readyForAxis = false;
			        StartCoroutine(BindedWait());
			        return;
			    }
			    if (Input.GetAxis("9thAxis") < -0.5f && axis09 == false)
			    {
			        settings.verticalAxis = -9;
			        currentKey.transform.GetChild(0).GetComponent<Text>().text = "9th Axis -";
			        EventSystem.current.SetSelectedGameObject(currentKey);
			        downButton.transform.GetChild(0).GetComponent<Text>().text = "9th Axis +";

			        if (menu != null)
			            menu.locked = false;
			        else
			            pMenu.locked = false;
			        readyForAxis = false;
			        StartCoroutine(BindedWait());
			        return;
			    }
			    if (Input.GetAxis("10thAxis") < -0.5f && axis10 == false)
			    {
			        settings.verticalAxis = -10;
			        currentKey.transform.GetChild(0).GetComponent<Text>().text = "10th Axis -";
			        EventSystem.current.SetSelectedGameObject(currentKey);
			        downButton.transform.GetChild(0).GetComponent<Text>().text = "10th Axis +";

			        if (menu != null)
			            menu.locked = false;
			        else
			            pMenu.locked = false;
			        readyForAxis = false;
			        StartCoroutine(BindedWait());
			        return;
			    }
			    if (Input.GetAxis("11thAxis") < -0.5f && axis11 == false)
			    {
			        settings.verticalAxis = -11;
			        currentKey.transform.GetChild(0).GetComponent<Text>().text = "11th Axis -";
			        EventSystem.current.SetSelectedGameObject(currentKey);
			        downButton.transform.GetChild(0).GetComponent<Text>().text = "11th Axis +";

			        if (menu != null)
			            menu.locked = false;
			        else
			            pMenu.locked = false;
			        readyForAxis = false;
			        StartCoroutine(BindedWait());
			        return;
			    }
			    if (Input.GetAxis("12thAxis") < -0.5f && axis12 == false)
			    {
			        settings.verticalAxis = -12;
			        currentKey.transform.GetChild(0).GetComponent<Text>().text = "12th Axis -";
			        EventSystem.current.SetSelectedGameObject(currentKey);
			        downButton.transform.GetChild(0).GetComponent<Text>().text = "12th Axis +";

			        if (menu != null)
			            menu.locked = false;
			        else
			            pMenu.locked = false;
			        readyForAxis = false;
			        StartCoroutine(BindedWait());
			        return;
			    }

			}
		}
		
		// Once both pairs are joystick axes, keyboardAlt is cleared. Example: after picking WASD
		// (keyboardAlt 1, both axes 0), Left captured on 2nd Axis - stores 1 and keyboardAlt stays
		// 1. Up captured on 4th Axis + then stores 4, both values are nonzero, and keyboardAlt
		// becomes 0.
		if (settings.verticalAxis != 0 && settings.horizontalAxis != 0 && settings.keyboardAlt != 0)
			settings.keyboardAlt = 0;
	}

	/// <summary>
	/// This rebuilds the four direction labels from the stored values alone. Each value test is
	/// independent, and a value outside -12 to 12 matches none of them and leaves those labels as
	/// they were. The keyboardAlt tests come last, so a letter layout overwrites whatever the axis
	/// tests wrote.
	/// </summary>
	void DpadNames()
	{
	    // A 0 on the horizontal axis means the Left and Right pair uses the arrow keys.
	    if (settings.horizontalAxis == 0)
	    {
	        leftButton.transform.GetChild(0).GetComponent<Text>().text = "Arrow Left";
	        rightButton.transform.GetChild(0).GetComponent<Text>().text = "Arrow Right";
	    }

	    if (settings.verticalAxis == 0)
	    {
	        upButton.transform.GetChild(0).GetComponent<Text>().text = "Arrow Up";
	        downButton.transform.GetChild(0).GetComponent<Text>().text = "Arrow Down";
	    }

	    // For a positive n, Left and Down show the minus end and Right and Up show the plus end,
	    // matching the sign rule AxisInput uses when storing.
	    if (settings.horizontalAxis == 1)
	    {
	        leftButton.transform.GetChild(0).GetComponent<Text>().text = "1st Axis -";
	        rightButton.transform.GetChild(0).GetComponent<Text>().text = "1st Axis +";
	    }

	    if (settings.horizontalAxis == 2)
	    {
	        leftButton.transform.GetChild(0).GetComponent<Text>().text = "2nd Axis -";
	        rightButton.transform.GetChild(0).GetComponent<Text>().text = "2nd Axis +";
	    }

	    if (settings.horizontalAxis == 3)
	    {
	        leftButton.transform.GetChild(0).GetComponent<Text>().text = "3rd Axis -";
	        rightButton.transform.GetChild(0).GetComponent<Text>().text = "3rd Axis +";
	    }

	    if (settings.horizontalAxis == 4)
	    {
	        leftButton.transform.GetChild(0).GetComponent<Text>().text = "4th Axis -";
	        rightButton.transform.GetChild(0).GetComponent<Text>().text = "4th Axis +";
	    }

	    if (settings.horizontalAxis == 5)
	    {
	        leftButton.transform.GetChild(0).GetComponent<Text>().text = "5th Axis -";
	        rightButton.transform.GetChild(0).GetComponent<Text>().text = "5th Axis +";
	    }

	    if (settings.horizontalAxis == 6)
	    {
	        leftButton.transform.GetChild(0).GetComponent<Text>().text = "6th Axis -";
	        rightButton.transform.GetChild(0).GetComponent<Text>().text = "6th Axis +";
	    }

	    if (settings.horizontalAxis == 7)
	    {
	        leftButton.transform.GetChild(0).GetComponent<Text>().text = "7th Axis -";
	        rightButton.transform.GetChild(0).GetComponent<Text>().text = "7th Axis +";
	    }
	    
	    if (settings.horizontalAxis == 8)
	    {
	        leftButton.transform.GetChild(0).GetComponent<Text>().text = "8th Axis -";
	        rightButton.transform.GetChild(0).GetComponent<Text>().text = "8th Axis +";
	    }

	    if (settings.horizontalAxis == 9)
	    {
	        leftButton.transform.GetChild(0).GetComponent<Text>().text = "9th Axis -";
	        rightButton.transform.GetChild(0).GetComponent<Text>().text = "9th Axis +";
	    }

	    if (settings.horizontalAxis == 10)
	    {
	        leftButton.transform.GetChild(0).GetComponent<Text>().text = "10th Axis -";
	        rightButton.transform.GetChild(0).GetComponent<Text>().text = "10th Axis +";
	    }

	    if (settings.horizontalAxis == 11)
	    {
	        leftButton.transform.GetChild(0).GetComponent<Text>().text = "11th Axis -";
	        rightButton.transform.GetChild(0).GetComponent<Text>().text = "11th Axis +";
	    }
	    
	    if (settings.horizontalAxis == 12)
	    {
	        leftButton.transform.GetChild(0).GetComponent<Text>().text = "12th Axis -";
	        rightButton.transform.GetChild(0).GetComponent<Text>().text = "12th Axis +";
	    }

	    // A negative n swaps the ends, so -5 shows Left "5th Axis +" and Right "5th Axis -".
	    if (settings.horizontalAxis == -1)
	    {
	        leftButton.transform.GetChild(0).GetComponent<Text>().text = "1st Axis +";
	        rightButton.transform.GetChild(0).GetComponent<Text>().text = "1st Axis -";
	    }

	    if (settings.horizontalAxis == -2)
	    {
	        leftButton.transform.GetChild(0).GetComponent<Text>().text = "2nd Axis +";
	        rightButton.transform.GetChild(0).GetComponent<Text>().text = "2nd Axis -";
	    }

	    if (settings.horizontalAxis == -3)
	    {
	        leftButton.transform.GetChild(0).GetComponent<Text>().text = "3rd Axis +";
	        rightButton.transform.GetChild(0).GetComponent<Text>().text = "3rd Axis -";
	    }

	    if (settings.horizontalAxis == -4)
	    {
	        leftButton.transform.GetChild(0).GetComponent<Text>().text = "4th Axis +";
	        rightButton.transform.GetChild(0).GetComponent<Text>().text = "4th Axis -";
	    }

	    if (settings.horizontalAxis == -5)
	    {
	        leftButton.transform.GetChild(0).GetComponent<Text>().text = "5th Axis +";
	        rightButton.transform.GetChild(0).GetComponent<Text>().text = "5th Axis -";
	    }

	    if (settings.horizontalAxis == -6)
	    {
	        leftButton.transform.GetChild(0).GetComponent<Text>().text = "6th Axis +";
	        rightButton.transform.GetChild(0).GetComponent<Text>().text = "6th Axis -";
	    }

	    if (settings.horizontalAxis == -7)
	    {
	        leftButton.transform.GetChild(0).GetComponent<Text>().text = "7th Axis +";
	        rightButton.transform.GetChild(0).GetComponent<Text>().text = "7th Axis -";
	    }
	    
	    if (settings.horizontalAxis == -8)
	    {
	        leftButton.transform.GetChild(0).GetComponent<Text>().text = "8th Axis +";
	        rightButton.transform.GetChild(0).GetComponent<Text>().text = "8th Axis -";
	    }

	    if (settings.horizontalAxis == -9)
	    {
	        leftButton.transform.GetChild(0).GetComponent<Text>().text = "9th Axis +";
	        rightButton.transform.GetChild(0).GetComponent<Text>().text = "9th Axis -";
	    }

	    if (settings.horizontalAxis == -10)
	    {
	        leftButton.transform.GetChild(0).GetComponent<Text>().text = "10th Axis +";
	        rightButton.transform.GetChild(0).GetComponent<Text>().text = "10th Axis -";
	    }

	    if (settings.horizontalAxis == -11)
	    {
	        leftButton.transform.GetChild(0).GetComponent<Text>().text = "11th Axis +";
	        rightButton.transform.GetChild(0).GetComponent<Text>().text = "11th Axis -";
	    }
	    
	    if (settings.horizontalAxis == -12)
	    {
	        leftButton.transform.GetChild(0).GetComponent<Text>().text = "12th Axis +";
	        rightButton.transform.GetChild(0).GetComponent<Text>().text = "12th Axis -";
	    }

		
	    // A positive vertical value puts the plus end on Up, so 3 shows Up "3rd Axis +".
	    if (settings.verticalAxis == 1)
	    {
	        upButton.transform.GetChild(0).GetComponent<Text>().text = "1st Axis +";
	        downButton.transform.GetChild(0).GetComponent<Text>().text = "1st Axis -";
	    }

	    if (settings.verticalAxis == 2)
	    {
	        upButton.transform.GetChild(0).GetComponent<Text>().text = "2nd Axis +";
	        downButton.transform.GetChild(0).GetComponent<Text>().text = "2nd Axis -";
	    }

	    if (settings.verticalAxis == 3)
	    {
	        upButton.transform.GetChild(0).GetComponent<Text>().text = "3rd Axis +";
	        downButton.transform.GetChild(0).GetComponent<Text>().text = "3rd Axis -";
	    }

	    if (settings.verticalAxis == 4)
	    {
	        upButton.transform.GetChild(0).GetComponent<Text>().text = "4th Axis +";
	        downButton.transform.GetChild(0).GetComponent<Text>().text = "4th Axis -";
	    }

	    if (settings.verticalAxis == 5)
	    {
	        upButton.transform.GetChild(0).GetComponent<Text>().text = "5th Axis +";
	        downButton.transform.GetChild(0).GetComponent<Text>().text = "5th Axis -";
	    }

	    if (settings.verticalAxis == 6)
	    {
	        upButton.transform.GetChild(0).GetComponent<Text>().text = "6th Axis +";
	        downButton.transform.GetChild(0).GetComponent<Text>().text = "6th Axis -";
	    }

	    if (settings.verticalAxis == 7)
	    {
	        upButton.transform.GetChild(0).GetComponent<Text>().text = "7th Axis +";
	        downButton.transform.GetChild(0).GetComponent<Text>().text = "7th Axis -";
	    }

	    if (settings.verticalAxis == 8)
	    {
	        upButton.transform.GetChild(0).GetComponent<Text>().text = "8th Axis +";
	        downButton.transform.GetChild(0).GetComponent<Text>().text = "8th Axis -";
	    }
	    
	    if (settings.verticalAxis == 9)
	    {
	        upButton.transform.GetChild(0).GetComponent<Text>().text = "9th Axis +";
	        downButton.transform.GetChild(0).GetComponent<Text>().text = "9th Axis -";
	    }

	    if (settings.verticalAxis == 10)
	    {
	        upButton.transform.GetChild(0).GetComponent<Text>().text = "10th Axis +";
	        downButton.transform.GetChild(0).GetComponent<Text>().text = "10th Axis -";
	    }

	    if (settings.verticalAxis == 11)
	    {
	        upButton.transform.GetChild(0).GetComponent<Text>().text = "11th Axis +";
	        downButton.transform.GetChild(0).GetComponent<Text>().text = "11th Axis -";
	    }

	    if (settings.verticalAxis == 12)
	    {
	        upButton.transform.GetChild(0).GetComponent<Text>().text = "12th Axis +";
	        downButton.transform.GetChild(0).GetComponent<Text>().text = "12th Axis -";
	    }

	    // A negative vertical value puts the minus end on Up, so -1 shows Up "1st Axis -" and Down
	    // "1st Axis +".
	    if (settings.verticalAxis == -1)
	    {
	        upButton.transform.GetChild(0).GetComponent<Text>().text = "1st Axis -";
	        downButton.transform.GetChild(0).GetComponent<Text>().text = "1st Axis +";
	    }

	    if (settings.verticalAxis == -2)
	    {
	        upButton.transform.GetChild(0).GetComponent<Text>().text = "2nd Axis -";
	        downButton.transform.GetChild(0).GetComponent<Text>().text = "2nd Axis +";
	    }

	    if (settings.verticalAxis == -3)
	    {
	        upButton.transform.GetChild(0).GetComponent<Text>().text = "3rd Axis -";
	        downButton.transform.GetChild(0).GetComponent<Text>().text = "3rd Axis +";
	    }

	    if (settings.verticalAxis == -4)
	    {
	        upButton.transform.GetChild(0).GetComponent<Text>().text = "4th Axis -";
	        downButton.transform.GetChild(0).GetComponent<Text>().text = "4th Axis +";
	    }

	    if (settings.verticalAxis == -5)
	    {
	        upButton.transform.GetChild(0).GetComponent<Text>().text = "5th Axis -";
	        downButton.transform.GetChild(0).GetComponent<Text>().text = "5th Axis +";
	    }

	    if (settings.verticalAxis == -6)
	    {
	        upButton.transform.GetChild(0).GetComponent<Text>().text = "6th Axis -";
	        downButton.transform.GetChild(0).GetComponent<Text>().text = "6th Axis +";
	    }

	    if (settings.verticalAxis == -7)
	    {
	        upButton.transform.GetChild(0).GetComponent<Text>().text = "7th Axis -";
	        downButton.transform.GetChild(0).GetComponent<Text>().text = "7th Axis +";
	    }

	    if (settings.verticalAxis == -8)
	    {
	        upButton.transform.GetChild(0).GetComponent<Text>().text = "8th Axis -";
	        downButton.transform.GetChild(0).GetComponent<Text>().text = "8th Axis +";
	    }
	    
	    if (settings.verticalAxis == -9)
	    {
	        upButton.transform.GetChild(0).GetComponent<Text>().text = "9th Axis -";
	        downButton.transform.GetChild(0).GetComponent<Text>().text = "9th Axis +";
	    }

	    if (settings.verticalAxis == -10)
	    {
	        upButton.transform.GetChild(0).GetComponent<Text>().text = "10th Axis -";
	        downButton.transform.GetChild(0).GetComponent<Text>().text = "10th Axis +";
	    }

	    if (settings.verticalAxis == -11)
	    {
	        upButton.transform.GetChild(0).GetComponent<Text>().text = "11th Axis -";
	        downButton.transform.GetChild(0).GetComponent<Text>().text = "11th Axis +";
	    }

	    if (settings.verticalAxis == -12)
	    {
	        upButton.transform.GetChild(0).GetComponent<Text>().text = "12th Axis -";
	        downButton.transform.GetChild(0).GetComponent<Text>().text = "12th Axis +";
	    }


		// keyboardAlt 1 relabels with W, A, S and D, and -1 with Z, Q, S and D. Both label pairs
		// here depend on verticalAxis being 0.
		if (settings.keyboardAlt > 0)
		{
			if (settings.verticalAxis == 0)
			{
				leftButton.transform.GetChild(0).GetComponent<Text>().text = "A";
				rightButton.transform.GetChild(0).GetComponent<Text>().text = "D";
			}

			if (settings.verticalAxis == 0)
			{
				upButton.transform.GetChild(0).GetComponent<Text>().text = "W";
				downButton.transform.GetChild(0).GetComponent<Text>().text = "S";
			}
		}

		else if (settings.keyboardAlt < 0)
		{
			
			if (settings.verticalAxis == 0)
			{
				leftButton.transform.GetChild(0).GetComponent<Text>().text = "Q";
				rightButton.transform.GetChild(0).GetComponent<Text>().text = "D";
			}

			if (settings.verticalAxis == 0)
			{
				upButton.transform.GetChild(0).GetComponent<Text>().text = "Z";
				downButton.transform.GetChild(0).GetComponent<Text>().text = "S";
			}
		}
	}

	// Checks if a certain axis is maxed out
	void BlockAxis()
	{
		/////////////////////
		// 1
		/////////////////////
		if (Input.GetAxis("1stAxis") == 1 || Input.GetAxis("1stAxis") == -1)
			axis01Locker = axis01Locker + (2 * Time.deltaTime);
		else
			axis01Locker = 0;

		// The locker grows by 2 × deltaTime per frame at exactly ±1, so it reaches 1 after about
		// half a second. At 60 frames per second each frame adds about 0.033, which takes about 30
		// frames. Any frame away from full deflection resets it, and the flag drops at once.
		if (axis01Locker >= 1f)
		{
			// The locker is clamped at 1 so it stays bounded however long the axis is held.
			axis01Locker = 1;
			axis01 = true;
		}
		else
			axis01 = false;

		/////////////////////
		// 2
		/////////////////////
		if (Input.GetAxis("2ndAxis") == 1 || Input.GetAxis("2ndAxis") == -1)
			axis02Locker = axis02Locker + (2 * Time.deltaTime);
		else
			axis02Locker = 0;

		// The 2nd axis follows the same rule. Each axis has its own locker, so holding one axis
		// never blocks another.
		if (axis02Locker >= 1f)
		{
			axis02Locker = 1;
			axis02 = true;
		}
		else
			axis02 = false;

		/////////////////////
		// 3
		/////////////////////
		if (Input.GetAxis("3rdAxis") == 1 || Input.GetAxis("3rdAxis") == -1)
			axis03Locker = axis03Locker + (2 * Time.deltaTime);
		else
			axis03Locker = 0;

		if (axis03Locker >= 1f)
		{
			axis03Locker = 1;
			axis03 = true;
		}
		else
			axis03 = false;

		/////////////////////
		// 4
		/////////////////////
		if (Input.GetAxis("4thAxis") == 1 || Input.GetAxis("4thAxis") == -1)
			axis04Locker = axis04Locker + (2 * Time.deltaTime);
		else
			axis04Locker = 0;

		if (axis04Locker >= 1f)
		{
			axis04Locker = 1;
			axis04 = true;
		}
		else
			axis04 = false;

		/////////////////////
		// 5
		/////////////////////
		if (Input.GetAxis("5thAxis") == 1 || Input.GetAxis("5thAxis") == -1)
			axis05Locker = axis05Locker + (2 * Time.deltaTime);
		else
			axis05Locker = 0;

		// The test is exact equality with 1 or -1, so an axis that settles at 0.99 never builds up
		// and stays available to AxisInput.
		if (axis05Locker >= 1f)
		{
			axis05Locker = 1;
			axis05 = true;
		}
		else
			axis05 = false;

		/////////////////////
		// 6
		/////////////////////
		if (Input.GetAxis("6thAxis") == 1 || Input.GetAxis("6thAxis") == -1)
			axis06Locker = axis06Locker + (2 * Time.deltaTime);
		else
			axis06Locker = 0;

		if (axis06Locker >= 1f)
		{
			axis06Locker = 1;
			axis06 = true;
		}
		else
			axis06 = false;

		/////////////////////
		// 7
		/////////////////////
		if (Input.GetAxis("7thAxis") == 1 || Input.GetAxis("7thAxis") == -1)
			axis07Locker = axis07Locker + (2 * Time.deltaTime);
		else
			axis07Locker = 0;

		if (axis07Locker >= 1f)
		{
			axis07Locker = 1;
			axis07 = true;
		}
		else
			axis07 = false;

		/////////////////////
		// 8
		/////////////////////
		if (Input.GetAxis("8thAxis") == 1 || Input.GetAxis("8thAxis") == -1)
			axis08Locker = axis08Locker + (2 * Time.deltaTime);
		else
			axis08Locker = 0;

		if (axis08Locker >= 1f)
		{
			axis08Locker = 1;
			axis08 = true;
		}
		else
			axis08 = false;

		/////////////////////
		// 9
		/////////////////////
		if (Input.GetAxis("9thAxis") == 1 || Input.GetAxis("9thAxis") == -1)
			axis09Locker = axis09Locker + (2 * Time.deltaTime);
		else
			axis09Locker = 0;

		if (axis09Locker >= 1f)
		{
			axis09Locker = 1;
			axis09 = true;
		}
		else
			axis09 = false;

		/////////////////////
		// 10
		/////////////////////
		if (Input.GetAxis("10thAxis") == 1 || Input.GetAxis("10thAxis") == -1)
			axis10Locker = axis10Locker + (2 * Time.deltaTime);
		else
			axis10Locker = 0;

		if (axis10Locker >= 1f)
		{
			axis10Locker = 1;
			axis10 = true;
		}
		else
			axis10 = false;

		/////////////////////
		// 11
		/////////////////////
		if (Input.GetAxis("11thAxis") == 1 || Input.GetAxis("11thAxis") == -1)
			axis11Locker = axis11Locker + (2 * Time.deltaTime);
		else
			axis11Locker = 0;

		if (axis11Locker >= 1f)
		{
			axis11Locker = 1;
			axis11 = true;
		}
		else
			axis11 = false;

		/////////////////////
		// 12
		/////////////////////
		if (Input.GetAxis("12thAxis") == 1 || Input.GetAxis("12thAxis") == -1)
			axis12Locker = axis12Locker + (2 * Time.deltaTime);
		else
			axis12Locker = 0;

		// The 12th axis is last. Because BlockAxis runs from Update only while changeable is true,
		// all flags keep their last values otherwise.
		if (axis12Locker >= 1f)
		{
			axis12Locker = 1;
			axis12 = true;
		}
		else
			axis12 = false;
	}

	// Access through this method individually on buttons to replace that values to a new seleceted key
	public void ChangeKey()
	{
		// currentKey comes from the EventSystem selection, so a selected object must exist when
		// this runs, and its name must be a settings.keys key for the binding paths.
		if (!buttonPushed)
		{
            print("activated!");
			currentKey = EventSystem.current.currentSelectedGameObject;
			// The ... label is also the text the binding paths compare with None, so a normal
			// capture always takes the scanning branch.
			currentKey.transform.GetChild(0).GetComponent<Text>().text = "...";
			currentKey.transform.GetChild(0).GetComponent<Text>().color = new Color(1, 1, 1, 1);

			// Clearing the selection stops EventSystem navigation from moving to other menu
			// buttons while capture waits. BindedWait or StopBind reselect currentKey afterwards.
			EventSystem.current.SetSelectedGameObject(null);

			// buttonPushed blocks any further ChangeKey or ChangeAxis call until the capture ends.
			buttonPushed = true;
			
			if (menu != null)
				menu.locked = true;
			else
				pMenu.locked = true;
			// Timer raises readyToBind after 0.1 s. By then the down frame of the press that
			// triggered this call has passed, so that press is not captured as the new key.
			StartCoroutine(Timer());
		}
	}

	// Access through this method individually on buttons for Axis to replace that values to a new seleceted key
	public void ChangeAxis()
	{
		// These are the same steps as ChangeKey, except the label colour is left as it is and
		// AxisTimer raises readyForAxis. currentKey must be named Left, Right, Up or Down, or
		// AxisInput never matches and only Escape cannot end the capture either.
		if (!buttonPushed)
		{
			print("activated!");
			currentKey = EventSystem.current.currentSelectedGameObject;
			currentKey.transform.GetChild(0).GetComponent<Text>().text = "...";

			EventSystem.current.SetSelectedGameObject(null);

			buttonPushed = true;

			if (menu != null)
				menu.locked = true;
			else
				pMenu.locked = true;
			// Like Timer, AxisTimer waits 0.1 s, so the click that opened the capture has already
			// left its down frame.
			StartCoroutine(AxisTimer());
		}
	}

	// Saves keys when applied
	public void SaveKeys()
	{
		// SaveKeys may run before Start has set settings, so it fetches the component itself.
		if (settings == null)
		{
			settings = ProgressManager.instance.GetComponent<Settings>();
		}

		// Each entry is stored as a KeyCode name under its action name; for example, key Reload
		// gets value R. horizontalAxis, verticalAxis and keyboardAlt are not written here.
		foreach (KeyValuePair <string, KeyCode> entry in settings.keys )
		{
			// Save each key with its string equivalant
			PlayerPrefs.SetString(entry.Key, entry.Value.ToString());
		}
		// PlayerPrefs.Save writes the values to storage now instead of leaving that until the
		// application exits.
		PlayerPrefs.Save();
		print("saved");
	}

	IEnumerator Timer()
	{
		// The 0.1 s wait is counted in scaled time, like every WaitForSeconds in this class.
		yield return new WaitForSeconds(0.1f);
		readyToBind = true;
	}

	IEnumerator AxisTimer()
	{
		yield return new WaitForSeconds(0.1f);
		readyForAxis = true;
	}

	IEnumerator StopBind()
	{
		// StopBind runs 0.1 s after an Escape cancel. It unlocks the menu again, clears
		// buttonPushed and returns the selection to the button before forgetting it.
		yield return new WaitForSeconds(0.1f);

		if (menu != null)
			menu.locked = false;
		else
			pMenu.locked = false;
		buttonPushed = false;

		EventSystem.current.SetSelectedGameObject(currentKey);
		currentKey = null;


		// Rebuilding the snapshot lets the next overlap scan see the codes as they are now,
		// including the None just written.
		keysNames.Clear();
		keyCodes.Clear();
		foreach (KeyValuePair <string, KeyCode> entry in settings.keys )
		  {
			keysNames.Add(entry.Key);
			keyCodes.Add(entry.Value);
		  }
	}

	IEnumerator BindedWait()
	{
		yield return new WaitForSeconds(0.1f);

		// Clearing buttonPushed here, after the wait, is what allows the next ChangeKey or
		// ChangeAxis call.
		buttonPushed = false;

		EventSystem.current.SetSelectedGameObject(currentKey);
		currentKey = null;

		// The rebuilt lists pick up the new binding and any action the scans set to None, so the
		// next capture compares against current codes.
		keysNames.Clear();
		keyCodes.Clear();
		foreach (KeyValuePair <string, KeyCode> entry in settings.keys )
		  {
			keysNames.Add(entry.Key);
			keyCodes.Add(entry.Value);
		  }
        // After the lists are rebuilt this calls Settings.CheckControlType and sets buttonMapping
        // to 0; the cancel path in StopBind does neither.
        settings.CheckControlType();
        settings.buttonMapping = 0;
	}

	// Detach same key assignment
    void CheckOverlap()
    {
		// This reads Event.current, so the key code is only available when it is called from OnGUI
		// during a key event, as the keyboard path does.
		Event keyEvent = Event.current;
        count = 0;
        foreach (string key in keysNames)
        {
            // Example: Sprint is on LeftControl and Action is rebound to LeftControl. At Sprint's
            // position below nine the code matches and the name differs, so Sprint's label becomes
            // None and thatKey holds Sprint.
            if (keyCodes[count] == keyEvent.keyCode && key != currentKey.name && count < 9)
            {
				thatKey = key;
                buttons[count].text = "None";
            }
            count++;
        }
        count = 0;
        // Only the name in thatKey is written to settings.keys, and nothing changes when no other
        // action used the key.
        if (thatKey != null && thatKey != string.Empty)
        {
			settings.keys[thatKey] = KeyCode.None;
        }
        thatKey = string.Empty;
    }

	// Checks if any of the direction axises are using the same keycode
	void CheckForDirectionOverlap()
	{
		// The _case values start as None. With directionOverlapType 0 none of them is replaced and
		// the test further down skips the scan.
		KeyCode _case1 = KeyCode.None;
		KeyCode _case2 = KeyCode.None;
		KeyCode _case3 = KeyCode.None;
		KeyCode _case4 = KeyCode.None;

		// Types 1 and 2 list the same four keys in a different order, and the scan accepts any of
		// them, so both clear exactly A, D, S and W.
		if (directionOverlapType == 1) // WASD
        {
		    _case1 = KeyCode.A;
		    _case2 = KeyCode.D;
		    _case3 = KeyCode.S;
		    _case4 = KeyCode.W;
        }

		else if (directionOverlapType == 2) // WASD
        {
		    _case1 = KeyCode.W;
		    _case2 = KeyCode.S;
		    _case3 = KeyCode.A;
		    _case4 = KeyCode.D;
        }
	
		else if (directionOverlapType == 3) // ZQSD
        {
		    // Types 3 and 4 both mean Z, Q, S and D.
		    _case1 = KeyCode.Q;
		    _case2 = KeyCode.D;
		    _case3 = KeyCode.Z;
		    _case4 = KeyCode.S;
        }
		else if (directionOverlapType == 4) // ZQSD
        {
		    _case1 = KeyCode.Z;
		    _case2 = KeyCode.S;
		    _case3 = KeyCode.Q;
		    _case4 = KeyCode.D;
        }

		if (directionOverlapType != 0)
		{
			count = 0;
			foreach (string key in keysNames)
			{
                // A snapshot position matches when its code is any one of the four layout keys.
                if (keyCodes[count] == _case1 || keyCodes[count] == _case2 || keyCodes[count] == _case3 || keyCodes[count] == _case4)
                {
                    if (key != currentKey.name && count < 9)
                    {
                        thatKey = key;
                        // Here each match is set to None inside the loop, so every conflicting
                        // action among the first nine positions is cleared. For example, under
                        // WASD, Aim on W and Special on S would both become None.
                        settings.keys[key] = KeyCode.None;
                        buttons[count].text = "None";
                    }
                }
				count++;
			}
			count = 0;
			// thatKey still holds the last match and is written once more after the loop, then
			// emptied for the next scan.
			if (thatKey != null && thatKey != string.Empty)
			{
				settings.keys[thatKey] = KeyCode.None;
			}
			thatKey = string.Empty;
		}
	}

	// Checks if axis is currently being used with a keyboard key
	void CheckButtonAndAxisOverlap()
	{
		// This reads Event.current.keyCode, so like CheckOverlap it depends on OnGUI's key event.
		// S and D belong to both letter layouts, so either one resets any active layout.
		if (Event.current.keyCode == KeyCode.S || Event.current.keyCode == KeyCode.D)
		{
			if (settings.keyboardAlt != 0)
			{
				// The reset puts all four directions back on the arrow keys, axis numbers
				// included, and redraws all four labels.
				settings.verticalAxis = 0;
				settings.horizontalAxis = 0;
				settings.keyboardAlt = 0;
				upButton.transform.GetChild(0).GetComponent<Text>().text = "Arrow Up";
				downButton.transform.GetChild(0).GetComponent<Text>().text = "Arrow Down";
				leftButton.transform.GetChild(0).GetComponent<Text>().text = "Arrow Left";
				rightButton.transform.GetChild(0).GetComponent<Text>().text = "Arrow Right";
			}
		}

		else if (Event.current.keyCode == KeyCode.W || Event.current.keyCode == KeyCode.A)
		{
			// W and A belong only to WASD, so they reset the layout only when keyboardAlt is 1.
			// For example, with ZQSD active, rebinding Action to A changes nothing here.
			if (settings.keyboardAlt == 1)
			{
				settings.verticalAxis = 0;
				settings.horizontalAxis = 0;
				settings.keyboardAlt = 0;
				upButton.transform.GetChild(0).GetComponent<Text>().text = "Arrow Up";
				downButton.transform.GetChild(0).GetComponent<Text>().text = "Arrow Down";
				leftButton.transform.GetChild(0).GetComponent<Text>().text = "Arrow Left";
				rightButton.transform.GetChild(0).GetComponent<Text>().text = "Arrow Right";
			}
		}

		else if (Event.current.keyCode == KeyCode.Z || Event.current.keyCode == KeyCode.Q)
		{
			// Z and Q belong only to ZQSD, so they reset the layout only when keyboardAlt is -1.
			if (settings.keyboardAlt == -1)
			{
				settings.verticalAxis = 0;
				settings.horizontalAxis = 0;
				settings.keyboardAlt = 0;
				upButton.transform.GetChild(0).GetComponent<Text>().text = "Arrow Up";
				downButton.transform.GetChild(0).GetComponent<Text>().text = "Arrow Down";
				leftButton.transform.GetChild(0).GetComponent<Text>().text = "Arrow Left";
				rightButton.transform.GetChild(0).GetComponent<Text>().text = "Arrow Right";
			}
		}
	}

	// Resets all keys and axis to their default value
	public void ResetToDefault()
	{
		// The submit sound plays through whichever menu is assigned before the default table is
		// written.
		if (menu != null)
			menu.PlaySubmitSound();
		else
			pMenu.PlaySubmitSound();
		// Keys
		settings.keys["Action"] = KeyCode.LeftControl;
		// The table has thirteen entries, including the four arrow directions. The default labels
		// below match KeyCode.ToString, so RefreshButtons would show the same text.
		settings.keys["Sprint"] = KeyCode.LeftShift;
		settings.keys["Cancel"] = KeyCode.Backspace;
		settings.keys["SwitchWeapon"] = KeyCode.Tab;
		settings.keys["Aim"] = KeyCode.Space;
		settings.keys["Submit"] = KeyCode.Return;
		settings.keys["Select"] = KeyCode.Escape;
		settings.keys["Special"] = KeyCode.CapsLock;
		settings.keys["Reload"] = KeyCode.R;
		settings.keys["Up"] = KeyCode.UpArrow;
		settings.keys["Down"] = KeyCode.DownArrow;
		settings.keys["Left"] = KeyCode.LeftArrow;
		settings.keys["Right"] = KeyCode.RightArrow;

		// Axis
		settings.keyboardAlt = 0;
		// Both axes at 0 with keyboardAlt 0 mean arrow keys for all four directions, which is what
		// DpadNames would also show.
		settings.horizontalAxis = 0;
		settings.verticalAxis = 0;

		// Buttons keyboard text
		action.GetComponentInChildren<Text>().text = "LeftControl";
		// On a Text field, GetComponentInChildren returns that Text itself, since Unity searches
		// the object before its children.
		sprint.GetComponentInChildren<Text>().text = "LeftShift";
		cancel.GetComponentInChildren<Text>().text = "Backspace";
		switchWeapon.GetComponentInChildren<Text>().text = "Tab";
		aim.GetComponentInChildren<Text>().text = "Space";
		submit.GetComponentInChildren<Text>().text = "Return";
		select.GetComponentInChildren<Text>().text = "Escape";
		special.GetComponentInChildren<Text>().text = "CapsLock";
		reload.GetComponentInChildren<Text>().text = "R";

		// Buttons for axis text
		upButton.GetComponentInChildren<Text>().text = "Arrow Up";
		// The direction labels go back to arrows to match the zeroed axis values.
		downButton.GetComponentInChildren<Text>().text = "Arrow Down";
		leftButton.GetComponentInChildren<Text>().text = "Arrow Left";
		rightButton.GetComponentInChildren<Text>().text = "Arrow Right";
		// buttonMapping is zeroed as in BindedWait. keysNames and keyCodes are not touched here;
		// they are rebuilt at the end of the next capture.
		settings.buttonMapping = 0;
	}
}
