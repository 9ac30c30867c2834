/*
 * Runs a six-dial garden puzzle and the dialogue and camera sequence around it. ActivatePuzzle
 * starts a dialogue, and Dialogue then advances a state counter as the text box reaches set line
 * numbers, switching cameras and enabling dial control. While the puzzle is active, Update reads
 * input through ControllingDials. That input moves the selection cursor or calls MoveDialLeft or
 * MoveDialRight, which turn the chosen dial and one or two coupled dials by 60 degrees; RotateDial
 * animates the turn and snaps the dials on arrival. When the rounded dial angles match the
 * solution, Finished runs, and later dialogue states open the apple, glide the key out and record
 * the puzzle as done in ProgressManager.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;

public class GardenPuzzle : MonoBehaviour {
	/// <summary>
	/// The three cameras are swapped with SetActive: gameCam in normal play, puzzleCam while the
	/// dials are turned, endCam while the apple opens and the key is shown.
	/// </summary>
	[SerializeField]
	public GameObject gameCam, puzzleCam, endCam;
	PauzeGame pauze; //Persistant
	Settings settings;
	ActivateTextAtLine activateText;
	TextBoxManager textBox;

	public Transform arrowsCursor;
	/// <summary>
	/// Local positions of the selection cursor, one per dial index 0 to 5; Update moves
	/// arrowsCursor to the one matching selectedDial.
	/// </summary>
	Vector3 arrowPos01 = new Vector3 (0, -130, 0);
	Vector3 arrowPos02 = new Vector3 (0, -66, 0);
	Vector3 arrowPos03 = new Vector3 (0, -8, 0);
	Vector3 arrowPos04 = new Vector3 (0, 58, 0);
	Vector3 arrowPos05 = new Vector3 (0, 114, 0);
	Vector3 arrowPos06 = new Vector3 (0, 166, 0);
	public Transform dial01, dial02, dial03, dial04, dial05, dial06;
	/// <summary>
	/// The dial being turned and the one or two dials coupled to it for the current move;
	/// otherSelectedDial2 is null when only one dial is coupled.
	/// </summary>
	Transform currentSelectedDial, otherSelectedDial, otherSelectedDial2;
	/// <summary>
	/// Angles read at the start of a move; nextDialRot and the otherNext fields hold the targets
	/// each dial is snapped to when the move ends.
	/// </summary>
	Vector3 currentDialRot, otherDialRot, otherDialRot2;
	public Vector3 currentRot;
	public Vector3 nextDialRot;
	Vector3 otherNextDialRot, otherNextDialRot2;
	/// <summary>
	/// 0 when no dial is turning, 1 while turning after MoveDialLeft (selected dial's angle
	/// rising), 2 after MoveDialRight (falling); new dial input is read only while it is 0.
	/// </summary>
	int moving;
	public bool puzzleActive;

	/// <summary>
	/// Index 0 to 5 of the selected dial; vertical input wraps it around at both ends.
	/// </summary>
	int selectedDial;

	/// <summary>
	/// Latch set by any handled input and cleared only when all watched axes rest at zero, so
	/// holding a direction gives one step, not one per frame.
	/// </summary>
	bool buttonPressed;

	/// <summary>
	/// Dialogue stage: 0 idle, 1 intro text shown, 2 puzzle camera on, 3 puzzle playable, 4 apple
	/// opening, 5 key taken and waiting for PickupEnd to reset it to 0.
	/// </summary>
	int state;

	/// <summary>
	/// Each dial's local Y angle rounded to whole degrees and reduced to 0 to 359, refreshed each
	/// frame and compared against the solution.
	/// </summary>
	public float dial01rot, dial02rot, dial03rot, dial04rot, dial05rot, dial06rot;

	public Animator appleAnim;

	bool keyMoving;
	public Transform appleKey;

	/// <summary>
	/// Local position the key glides to after the apple opens; reaching it sets readyToEnd.
	/// </summary>
	Vector3 keyEndPos = new Vector3 (0f, 0.376f, 0.643f);

	/// <summary>
	/// readyToEnd waits for a key press to take the key; finished makes ActivatePuzzle skip the
	/// puzzle and only show its text.
	/// </summary>
	bool readyToEnd, finished;

	Animator playerAnim;

	AudioSource audioSource;
	public AudioClip takeKey, moveDialSound, appleOpenSound, unlockSound;

	void Start(){
		pauze = GameObject.FindWithTag ("PersistenceManager").gameObject.GetComponent<PauzeGame> ();
		settings = GameObject.FindWithTag ("PersistenceManager").gameObject.GetComponent<Settings> ();
		textBox = GameObject.FindWithTag ("Player").GetComponentInChildren<TextBoxManager> ();
		activateText = gameObject.GetComponent<ActivateTextAtLine> ();
		playerAnim = GameObject.FindWithTag ("Player").GetComponentInChildren<Animator> ();
		audioSource = GameObject.FindWithTag ("PlayerUI").GetComponent<AudioSource> ();
		if(ProgressManager.instance.data.gardenPuzzleDone){
			activateText.scrollingText = true;
			activateText.startLine = 536;
			activateText.endLine = 536;
			finished = true;
		}
	}

	void Update () {
		if(puzzleActive){
			// Input is read only between moves, while RotateDial runs every frame so a move in
			// progress keeps turning.
			if(moving == 0){
				ControllingDials();
			}
			RotateDial();
		}
		if(state != 0){
			Dialogue ();
		}
		if(selectedDial == 0 && arrowsCursor.localPosition != arrowPos01){arrowsCursor.localPosition = arrowPos01;}
		if(selectedDial == 1 && arrowsCursor.localPosition != arrowPos02){arrowsCursor.localPosition = arrowPos02;}
		if(selectedDial == 2 && arrowsCursor.localPosition != arrowPos03){arrowsCursor.localPosition = arrowPos03;}
		if(selectedDial == 3 && arrowsCursor.localPosition != arrowPos04){arrowsCursor.localPosition = arrowPos04;}
		if(selectedDial == 4 && arrowsCursor.localPosition != arrowPos05){arrowsCursor.localPosition = arrowPos05;}
		if(selectedDial == 5 && arrowsCursor.localPosition != arrowPos06){arrowsCursor.localPosition = arrowPos06;}

		if(currentSelectedDial != null){
			currentRot = currentSelectedDial.localEulerAngles;
		}

		// This check runs before the dial*rot values are refreshed below, so it tests the previous
		// frame's rounded angles. Dial six accepts a small band instead of exact 0 because its
		// rest angle may read back as 0 or as a value just past it.
		if(dial01rot == 60 && dial02rot == 300 && dial03rot == 60 && dial04rot == 120 && dial05rot == 300 && dial06rot > -1 && dial06rot < 5 && puzzleActive){
			// Clearing puzzleActive first keeps Finished from running again on later frames and
			// stops dial input. Solved means dials at 60, 300, 60, 120, 300 and about 0 degrees.
			puzzleActive = false;
			Finished ();
			arrowsCursor.gameObject.SetActive (false);
		}
		// Rounding turns a reading such as 59.9999 into 60, and one just under 360 into 0, so the
		// exact match above depends on the snap in RotateDial leaving clean multiples of 60.
		dial01rot = Mathf.Round (dial01.localEulerAngles.y) % 360;
		dial02rot = Mathf.Round (dial02.localEulerAngles.y) % 360;
		dial03rot = Mathf.Round (dial03.localEulerAngles.y) % 360;
		dial04rot = Mathf.Round (dial04.localEulerAngles.y) % 360;
		dial05rot = Mathf.Round (dial05.localEulerAngles.y) % 360;
		dial06rot = Mathf.Round (dial06.localEulerAngles.y) % 360;

		if(keyMoving){
			// The key moves 0.35 units per second and pitches back 20 degrees per second; the
			// exact equality below holds because MoveTowards lands exactly on the target once the
			// remaining distance is within one step.
			appleKey.localPosition = Vector3.MoveTowards (appleKey.localPosition, keyEndPos, 0.35f * Time.deltaTime);
			appleKey.Rotate (-20f * Time.deltaTime, 0, 0, Space.Self);
			if(appleKey.localPosition == keyEndPos){
				keyMoving = false;
				readyToEnd = true;
			}
		}

		if(readyToEnd){
			if (Input.GetKeyDown (settings.keys ["Cancel"]) || Input.GetKeyDown (settings.keys ["Action"])) {
				readyToEnd = false;
				ProgressManager.instance.data.gardenPuzzleDone = true;
				activateText.scrollingText = false;
				activateText.startLine = 538;
				activateText.endLine = 538;
				activateText.ActivateText ();
				playerAnim.SetBool ("isInteracting", true);
				endCam.SetActive (false);
				gameCam.SetActive (true);
				audioSource.PlayOneShot (takeKey);
			}
		}
	}

	void ControllingDials(){
		// Each check also requires buttonPressed to be false, so only the first matching input in
		// a frame acts; with selectedDial at 0, a negative Vertical reading gives -1, wrapped to
		// 5.
		if (Input.GetAxis ("Vertical") < -0.1f && buttonPressed == false) {
			selectedDial--;
			if (selectedDial < 0) {
				selectedDial = 5;
			}
			buttonPressed = true;
		}
		if (Input.GetAxis ("Vertical") > 0.1f && buttonPressed == false) {
			selectedDial++;
			if (selectedDial > 5) {
				selectedDial = 0;
			}
			buttonPressed = true;
		} 
		// keyboardAlt picks an extra layout: positive reads the WASD axes, negative the ZQSD axes,
		// zero neither.
		if (settings.keyboardAlt > 0) {
			if (Input.GetAxis ("Vertical_WASD") < -0.1f && buttonPressed == false) {
				selectedDial--;
				if (selectedDial < 0) {
					selectedDial = 5;
				}
				buttonPressed = true;
			}
			if (Input.GetAxis ("Vertical_WASD") > 0.1f && buttonPressed == false) {
				selectedDial++;
				if (selectedDial > 5) {
					selectedDial = 0;
				}
				buttonPressed = true;
			}
		} else if (settings.keyboardAlt < 0) {
			if (Input.GetAxis ("Vertical_ZQSD") < -0.1f && buttonPressed == false) {
				selectedDial--;
				if (selectedDial < 0) {
					selectedDial = 5;
				}
				buttonPressed = true;
			}
			if (Input.GetAxis ("Vertical_ZQSD") > 0.1f && buttonPressed == false) {
				selectedDial++;
				if (selectedDial > 5) {
					selectedDial = 0;
				}
				buttonPressed = true;
			}
		}

		// A negative verticalAxis inverts the custom axis: pushing it positive decreases
		// selectedDial instead of increasing it.
		if (settings.verticalAxis > 0 && buttonPressed == false) {
			if (Input.GetAxis (settings.customVerticalAxis) > 0.1f) {
				selectedDial++;
				if (selectedDial > 5) {
					selectedDial = 0;
				}
				buttonPressed = true;
			}
			if (Input.GetAxis (settings.customVerticalAxis) < -0.1f) {
				selectedDial--;
				if (selectedDial < 0) {
					selectedDial = 5;
				}
				buttonPressed = true;
			}
		}
		if (settings.verticalAxis < 0 && buttonPressed == false) {
			if (Input.GetAxis (settings.customVerticalAxis) > 0.1f) {
				selectedDial--;
				if (selectedDial < 0) {
					selectedDial = 5;
				}
				buttonPressed = true;
			}
			if (Input.GetAxis (settings.customVerticalAxis) < -0.1f) {
				selectedDial++;
				if (selectedDial > 5) {
					selectedDial = 0;
				}
				buttonPressed = true;
			}
		}
		if (Input.GetAxis ("Horizontal") < -0.1f && buttonPressed == false && moving == 0) {
			MoveDialLeft ();
		}
		if (Input.GetAxis ("Horizontal") > 0.1f && buttonPressed == false && moving == 0) {
			MoveDialRight ();
		} 
		if (settings.keyboardAlt > 0) {
			if (Input.GetAxis ("Horizontal_WASD") < -0.1f && buttonPressed == false && moving == 0) {
				MoveDialLeft ();
			}
			if (Input.GetAxis ("Horizontal_WASD") > 0.1f && buttonPressed == false && moving == 0) {
				MoveDialRight ();
			}
		} else if (settings.keyboardAlt < 0) {
			if (Input.GetAxis ("Horizontal_ZQSD") < -0.1f && buttonPressed == false && moving == 0) {
				MoveDialLeft ();
			}
			if (Input.GetAxis ("Horizontal_ZQSD") > 0.1f && buttonPressed == false && moving == 0) {
				MoveDialRight ();
			}
		}

		// Custom horizontal axes need a push past 0.5 rather than 0.1 before a dial turns.
		if (settings.horizontalAxis > 0) {
			if (Input.GetAxis (settings.customHorizontalAxis) < -0.5f && buttonPressed == false && moving == 0) {
				MoveDialLeft ();
			}
			if (Input.GetAxis (settings.customHorizontalAxis) > 0.5f && buttonPressed == false && moving == 0) {
				MoveDialRight ();
			}
		}
		if (settings.horizontalAxis < 0) {
			if (Input.GetAxis (settings.customHorizontalAxis) > 0.5f && buttonPressed == false && moving == 0) {
				MoveDialRight ();
			}
			if (Input.GetAxis (settings.customHorizontalAxis) < -0.5f && buttonPressed == false && moving == 0) {
				MoveDialLeft ();
			}
		}
		// Cancel leaves the puzzle only between moves and after the previous input has been
		// released.
		if (Input.GetKeyDown (settings.keys ["Cancel"]) && moving == 0 && buttonPressed == false) {
			StopPuzzle ();
		}

		// Releasing input only counts on the axes of the active keyboard layout, picked by the
		// sign of keyboardAlt, plus the default and custom axes.
		if (settings.keyboardAlt == 0 && Input.GetAxis (settings.customHorizontalAxis) == 0 && Input.GetAxis (settings.customVerticalAxis) == 0 && Input.GetAxis ("Horizontal") == 0 && Input.GetAxis ("Vertical") == 0 && moving == 0) {
			buttonPressed = false;
		} else if ( settings.keyboardAlt > 0 && Input.GetAxis (settings.customHorizontalAxis) == 0 && Input.GetAxis (settings.customVerticalAxis) == 0 && Input.GetAxis ("Horizontal_WASD") == 0 && Input.GetAxis ("Vertical_WASD") == 0 && Input.GetAxis ("Horizontal") == 0 && Input.GetAxis ("Vertical") == 0 && moving == 0) {
			buttonPressed = false;
		} else if (settings.keyboardAlt < 0 && Input.GetAxis (settings.customHorizontalAxis) == 0 && Input.GetAxis (settings.customVerticalAxis) == 0 && Input.GetAxis ("Horizontal_ZQSD") == 0 && Input.GetAxis ("Vertical_ZQSD") == 0 && Input.GetAxis ("Horizontal") == 0 && Input.GetAxis ("Vertical") == 0 && moving == 0) {
			buttonPressed = false;
		}
	}

	/// <summary>
	/// Starts a move that raises the selected dial by 60 degrees and turns its coupled dials by 60;
	/// RotateDial animates and ends it. Coupling by index 0 to 5: dial01 with dial05 and dial06,
	/// dial02 with dial04 and dial06, dial03 with dial04, dial04 with dial02, dial05 with dial01,
	/// dial06 with dial03 and dial01.
	/// </summary>
	void MoveDialLeft(){
		print ("Left");
		audioSource.PlayOneShot (moveDialSound);
		if(selectedDial == 0){
			currentSelectedDial = dial01;
			otherSelectedDial = dial05;
			otherSelectedDial2 = dial06;
		}
		if(selectedDial == 1){
			currentSelectedDial = dial02;
			otherSelectedDial = dial04;
			otherSelectedDial2 = dial06;
		}
		if(selectedDial == 2){
			currentSelectedDial = dial03;
			otherSelectedDial = dial04;
			otherSelectedDial2 = null;
		}
		if(selectedDial == 3){
			currentSelectedDial = dial04;
			otherSelectedDial = dial02;
			otherSelectedDial2 = null;
		}
		if(selectedDial == 4){
			currentSelectedDial = dial05;
			otherSelectedDial = dial01;
			otherSelectedDial2 = null;
		}
		if(selectedDial == 5){
			currentSelectedDial = dial06;
			otherSelectedDial = dial03;
			otherSelectedDial2 = dial01;
		}
		buttonPressed = true;

		// Fix rotation 0 -> 360
		if (currentDialRot.y == 0) {nextDialRot = new Vector3 (0, 360, 0);}
		if (otherDialRot.y == 0) {otherNextDialRot = new Vector3 (0, 360, 0);}
		if (otherDialRot2.y == 0 && otherSelectedDial2 != null) {otherNextDialRot2 = new Vector3 (0, 360, 0);}

		currentDialRot = currentSelectedDial.localEulerAngles;
		otherDialRot = otherSelectedDial.localEulerAngles; 
		if(otherSelectedDial2 != null){otherDialRot2 = otherSelectedDial2.localEulerAngles;}


		// dial02 and dial06 turn the first coupled dial down and the second up; dial01, dial04 and
		// dial05 turn both coupled dials down; dial03 turns its coupled dial up. Targets are
		// rounded to whole degrees so drift from the animation does not build up.
		if (currentSelectedDial == dial02 || currentSelectedDial == dial06){
			nextDialRot = new Vector3 (0, Mathf.Round (currentSelectedDial.localEulerAngles.y + 60), 0);
			otherNextDialRot = new Vector3 (0, Mathf.Round (otherSelectedDial.localEulerAngles.y - 60), 0);
			otherNextDialRot2 = new Vector3 (0, Mathf.Round (otherSelectedDial2.localEulerAngles.y + 60), 0);
		}else if (currentSelectedDial == dial01 || currentSelectedDial == dial04 || currentSelectedDial == dial05){
			nextDialRot = new Vector3 (0, Mathf.Round (currentSelectedDial.localEulerAngles.y + 60), 0);
			otherNextDialRot = new Vector3 (0, Mathf.Round (otherSelectedDial.localEulerAngles.y - 60), 0);
			if(otherSelectedDial2 != null){
			otherNextDialRot2 = new Vector3 (0, Mathf.Round (otherSelectedDial2.localEulerAngles.y - 60), 0);}
		}else{
			nextDialRot = new Vector3 (0, Mathf.Round (currentSelectedDial.localEulerAngles.y + 60), 0);
			otherNextDialRot = new Vector3 (0, Mathf.Round (otherSelectedDial.localEulerAngles.y + 60), 0);
		}
		// Only the selected dial's target is kept within 60 to 360: a read of 359.9 gives 420,
		// replaced by 60, while a dial at 300 gets 360, which RotateDial treats as a wrap. Coupled
		// targets such as -60 are passed to eulerAngles as they are.
		if(nextDialRot.y > 360){
			nextDialRot = new Vector3 (0, 60, 0);
		}
		moving = 1;
	}

	/// <summary>
	/// Same as MoveDialLeft with every direction reversed, so the selected dial drops by 60
	/// degrees.
	/// </summary>
	void MoveDialRight(){
		print ("Right");
		audioSource.PlayOneShot (moveDialSound);
		if(selectedDial == 0){
			currentSelectedDial = dial01;
			otherSelectedDial = dial05;
			otherSelectedDial2 = dial06;
		}
		if(selectedDial == 1){
			currentSelectedDial = dial02;
			otherSelectedDial = dial04;
			otherSelectedDial2 = dial06;
		}
		if(selectedDial == 2){
			currentSelectedDial = dial03;
			otherSelectedDial = dial04;
			otherSelectedDial2 = null;
		}
		if(selectedDial == 3){
			currentSelectedDial = dial04;
			otherSelectedDial = dial02;
			otherSelectedDial2 = null;
		}
		if(selectedDial == 4){
			currentSelectedDial = dial05;
			otherSelectedDial = dial01;
			otherSelectedDial2 = null;
		}
		if(selectedDial == 5){
			currentSelectedDial = dial06;
			otherSelectedDial = dial03;
			otherSelectedDial2 = dial01;
		}
		buttonPressed = true;

		// Fix rotation 0 -> 360
		if (currentDialRot.y == 0) {nextDialRot = new Vector3 (0, 360, 0);}
		if (otherDialRot.y == 0) {otherNextDialRot = new Vector3 (0, 360, 0);}
		if (otherDialRot2.y == 0 && otherSelectedDial2 != null) {otherNextDialRot2 = new Vector3 (0, 360, 0);}

		currentDialRot = currentSelectedDial.localEulerAngles;
		otherDialRot = otherSelectedDial.localEulerAngles; 
		if(otherSelectedDial2 != null){otherDialRot2 = otherSelectedDial2.localEulerAngles;}


		if (currentSelectedDial == dial02 || currentSelectedDial == dial06){
			nextDialRot = new Vector3 (0, Mathf.Round (currentSelectedDial.localEulerAngles.y - 60), 0);
			otherNextDialRot = new Vector3 (0, Mathf.Round (otherSelectedDial.localEulerAngles.y + 60), 0);
			otherNextDialRot2 = new Vector3 (0, Mathf.Round (otherSelectedDial2.localEulerAngles.y - 60), 0);
		}else if (currentSelectedDial == dial01 || currentSelectedDial == dial04 || currentSelectedDial == dial05){
			nextDialRot = new Vector3 (0, Mathf.Round (currentSelectedDial.localEulerAngles.y - 60), 0);
			otherNextDialRot = new Vector3 (0, Mathf.Round (otherSelectedDial.localEulerAngles.y + 60), 0);
			if(otherSelectedDial2 != null){
				otherNextDialRot2 = new Vector3 (0, Mathf.Round (otherSelectedDial2.localEulerAngles.y + 60), 0);}
		}else{
			nextDialRot = new Vector3 (0, Mathf.Round (currentSelectedDial.localEulerAngles.y - 60), 0);
			otherNextDialRot = new Vector3 (0, Mathf.Round (otherSelectedDial.localEulerAngles.y - 60), 0);
		}
		// A target of 0 becomes 360 so RotateDial's wrap test applies, and a negative target (a
		// dial at 0, minus 60) becomes 300.
		if(nextDialRot.y == 0){
			nextDialRot = new Vector3 (0, 360, 0);
		}else{
			if(nextDialRot.y < 0){
				nextDialRot = new Vector3 (0, 300, 0);
			}
		}
		moving = 2;
	}


	/// <summary>
	/// Turns the dials of a move at 200 degrees per second, using the same direction table as the
	/// move methods, until the selected dial reaches its target, then sets each to its target angle
	/// on that frame, whatever angle the coupled dials had reached.
	/// </summary>
	void RotateDial(){
		if(moving == 1){
			if(currentSelectedDial == dial02 || currentSelectedDial == dial06){
				currentSelectedDial.Rotate (0, 200f * Time.deltaTime, 0, Space.Self);
				otherSelectedDial.Rotate (0, -200f * Time.deltaTime, 0, Space.Self);
				otherSelectedDial2.Rotate (0, 200f * Time.deltaTime, 0, Space.Self);

				}else if (currentSelectedDial == dial01 || currentSelectedDial == dial04 || currentSelectedDial == dial05){
				currentSelectedDial.Rotate (0, 200f * Time.deltaTime, 0, Space.Self);
				otherSelectedDial.Rotate (0, -200f * Time.deltaTime, 0, Space.Self);
				if(otherSelectedDial2 != null){otherSelectedDial2.Rotate (0, -200f * Time.deltaTime, 0, Space.Self);}
			}else{
				currentSelectedDial.Rotate (0, 200f * Time.deltaTime, 0, Space.Self);
				otherSelectedDial.Rotate (0, 200f * Time.deltaTime, 0, Space.Self);
			}

			// && binds before ||: a normal target stops once the angle reaches it, while a target
			// of 360 stops once the angle has wrapped past 360 to above 0 and below 240. Example:
			// from 300 the angle climbs to 359.x, then reads 1.5, which stops and snaps to 360.
			if(currentSelectedDial.eulerAngles.y >= nextDialRot.y && nextDialRot.y != 360 || (currentSelectedDial.eulerAngles.y  < 240 && currentSelectedDial.eulerAngles.y > 0 && nextDialRot.y == 360)){
				moving = 0;
				currentSelectedDial.eulerAngles = nextDialRot;
				otherSelectedDial.eulerAngles = otherNextDialRot;
				if(otherSelectedDial2 != null){otherSelectedDial2.eulerAngles = otherNextDialRot2;}
			}

		}

		if(moving == 2){
			if(currentSelectedDial == dial02 || currentSelectedDial == dial06){
				currentSelectedDial.Rotate (0, -200f * Time.deltaTime, 0, Space.Self);
				otherSelectedDial.Rotate (0, 200f * Time.deltaTime, 0, Space.Self);
				otherSelectedDial2.Rotate (0, -200f * Time.deltaTime, 0, Space.Self);

			}else if (currentSelectedDial == dial01 || currentSelectedDial == dial04 || currentSelectedDial == dial05){
				currentSelectedDial.Rotate (0, -200f * Time.deltaTime, 0, Space.Self);
				otherSelectedDial.Rotate (0, 200f * Time.deltaTime, 0, Space.Self);
				if(otherSelectedDial2 != null){otherSelectedDial2.Rotate (0, 200f * Time.deltaTime, 0, Space.Self);}
			}else{
				currentSelectedDial.Rotate (0, -200f * Time.deltaTime, 0, Space.Self);
				otherSelectedDial.Rotate (0, -200f * Time.deltaTime, 0, Space.Self);
			}


			// Rotation happens before this test, so a dial starting at 0 with target 300 already
			// reads about 356 and does not stop at once. A target of 360 stops once the angle has
			// wrapped below 0 into the band above 240, e.g. 60, then 0.x, then 358.
			if(currentSelectedDial.eulerAngles.y <= nextDialRot.y && nextDialRot.y != 360 || (currentSelectedDial.eulerAngles.y < 360 && currentSelectedDial.eulerAngles.y > 240 && nextDialRot.y == 360)){
				moving = 0;
				currentSelectedDial.eulerAngles = nextDialRot;
				otherSelectedDial.eulerAngles = otherNextDialRot;
				if(otherSelectedDial2 != null){otherSelectedDial2.eulerAngles = otherNextDialRot2;}
			}
		}
	}

	public void ActivatePuzzle(){
		if(finished == false){
		activateText.startLine = 528;
		activateText.endLine = 530;
		state = 1;
	}
		activateText.ActivateText ();
	}

	/// <summary>
	/// Each stage fires once, when the text box is on its line and state matches, and then moves
	/// state on.
	/// </summary>
	void Dialogue(){
		if (textBox.currentLine == 530 && state == 1){
			gameCam.SetActive (false);
			puzzleCam.SetActive (true);
			state = 2;
		}
		if (textBox.currentLine == 531 && state == 2){
			state = 3;
			activateText.startLine = 532;
			activateText.endLine = 532;
			puzzleActive = true;
			pauze.pauzeOn ();
			arrowsCursor.gameObject.SetActive (true);
			textBox.currentLine = 448;
		}

		if (textBox.currentLine == 535 && state == 3){
			state = 4;
			puzzleCam.SetActive (false);
			endCam.SetActive (true);
			pauze.pauzeOn ();
			StartCoroutine (AppleOpen ());
		}

		// Reached after the take-key text at 538 advances.
		if (textBox.currentLine == 539 && state == 4){
			state = 5;
			pauze.pauzeOn ();
			playerAnim.SetBool ("isInteracting", false);
			StartCoroutine (PickupEnd ());
		}
	}

	/// <summary>
	/// Leaves an unsolved puzzle: shows the line queued at stage 3, returns to gameCam, resets
	/// state so ActivatePuzzle starts over, and puts every dial back to 0.
	/// </summary>
	void StopPuzzle(){
		activateText.ActivateText ();
		puzzleActive = false;
		gameCam.SetActive (true);
		puzzleCam.SetActive (false);
		state = 0;
		arrowsCursor.gameObject.SetActive (false);
		ResetDials ();
	}

	/// <summary>
	/// Angles of 0 on every dial do not match the solution, so the win check in Update cannot fire
	/// after a reset.
	/// </summary>
	void ResetDials(){
		currentSelectedDial = dial01;
		selectedDial = 0;
		dial01.localEulerAngles = new Vector3(0, 0, 0);
		dial02.localEulerAngles = new Vector3(0, 0, 0);
		dial03.localEulerAngles = new Vector3(0, 0, 0);
		dial04.localEulerAngles = new Vector3(0, 0, 0);
		dial05.localEulerAngles = new Vector3(0, 0, 0);
		dial06.localEulerAngles = new Vector3(0, 0, 0);
	}

	void Finished(){
		activateText.startLine = 534;
		activateText.endLine = 534;
		print ("Finished");
		activateText.ActivateText ();
		audioSource.PlayOneShot (unlockSound);
	}

	/// <summary>
	/// Waits half a second before the apple opens, then two more seconds before Update starts
	/// moving the key.
	/// </summary>
	IEnumerator AppleOpen(){
		yield return new WaitForSeconds (0.5f);
		appleAnim.SetTrigger ("Open");
		audioSource.PlayOneShot (appleOpenSound);
		yield return new WaitForSeconds (2f);
		keyMoving = true;
	}

	IEnumerator PickupEnd(){
		yield return new WaitForSeconds (0.6f);
		activateText.scrollingText = true;
		activateText.startLine = 536;
		activateText.endLine = 536;
		textBox.currentLine = 448;
		state = 0;
		yield return new WaitForSeconds (0.1f);
		pauze.pauzeOff ();
		finished = true;
	}
}
