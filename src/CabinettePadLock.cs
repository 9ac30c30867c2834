/*
 * Runs a four-dial combination lock puzzle. While active, each frame reads directional input to
 * move a cursor between four dials, or to turn the selected dial one step up or down. It then
 * animates that turn and compares the resulting four-digit number with a code read from
 * ProgressManager. Activate must be called first, because Update does nothing until active is
 * true. A turn is a small state machine: input sets moving to 1 or 2 and records which of five
 * reference rotations the dial matches, later frames rotate toward the neighbouring reference, and
 * on arrival the dial's number changes by one with wrap-around and currentCode is rebuilt. A match
 * calls Finished, while the cancel key makes Quit reset every dial and hand control back to the
 * CabinetteInteract camera and text.
 */
using UnityEngine;
using UnityEngine.UI;

public class CabinettePadLock : MonoBehaviour 
{
	/// <summary>
	/// Both components come from the object tagged PersistenceManager in Start; settings supplies
	/// the alternate keyboard layout flag, the custom axis names with their enable flags, and the
	/// key table used for cancelling.
	/// </summary>
	private PauzeGame pauze;
	private Settings settings;
	/// <summary>
	/// The four dial transforms, matched to currentSelectedPiece 1 to 4; turns rotate them and
	/// compare their rotation against the targetRot references.
	/// </summary>
	public Transform piece01;
	public Transform piece02;
	public Transform piece03;
	public Transform piece04;
	/// <summary>
	/// Degrees per second passed to Quaternion.RotateTowards; a step spanning d degrees takes d/400
	/// seconds, so a 90 degree step would take 0.225 s.
	/// </summary>
	private float rotationSpeed = 400f;
	/// <summary>
	/// The combination shown by the dials, built as number01*1000 + number02*100 + number03*10 +
	/// number04, so numbers 3, 1, 5, 2 give 3152; it is recomputed only when a turn finishes.
	/// </summary>
	public int currentCode = 1111;
	/// <summary>
	/// Digit of each dial, kept in 1 to 5 by the wrap after every turn: a dial at 5 turned up
	/// becomes 1, and a dial at 1 turned down becomes 5.
	/// </summary>
	public int number01 = 1;
	public int number02 = 1;
	public int number03 = 1;
	public int number04 = 1;
	/// <summary>
	/// Local cursor positions under each dial, 1.4 units apart along x; CursorPosition picks one
	/// from currentSelectedPiece.
	/// </summary>
	Vector3 cursorPos01 = new Vector3(-2.1f, -2.3f, -1.35f);
	Vector3 cursorPos02 = new Vector3(-0.7f, -2.3f, -1.35f);
	Vector3 cursorPos03 = new Vector3(0.7f, -2.3f, -1.35f);
	Vector3 cursorPos04 = new Vector3(2.1f, -2.3f, -1.35f);
	/// <summary>
	/// Selected dial, 1 to 4; stepping left from 1 wraps to 4 and stepping right from 4 wraps to 1.
	/// </summary>
	public int currentSelectedPiece;
	/// <summary>
	/// Dial being turned, resolved from currentSelectedPiece when a turn starts, so the animation
	/// keeps rotating the same transform until it lands.
	/// </summary>
	private Transform currentPiece;
	/// <summary>
	/// Edge latch: any accepted input sets it, so a held stick or key gives one step. It also means
	/// only the first input handled in a frame takes effect, for example a horizontal press blocks
	/// a vertical one read later in the same frame.
	/// </summary>
	private bool buttonPressed = false;
	/// <summary>
	/// 0 idle, 1 turning up (number increases), 2 turning down (number decreases); while non-zero,
	/// no selection, turn or release input is read.
	/// </summary>
	public int moving = 0;
	/// <summary>
	/// Five reference rotations treated as a ring 1, 2, 3, 4, 5, then back to 1; a turn up moves to
	/// the next and a turn down to the previous. Starting from number 1 on targetRot01, the
	/// reference index and the dial's number advance together.
	/// </summary>
	public Transform targetRot01;
	public Transform targetRot02;
	public Transform targetRot03;
	public Transform targetRot04;
	public Transform targetRot05;
	/// <summary>
	/// Index of the reference the dial matched when the turn started; if it matches none, the value
	/// from the last turn is kept.
	/// </summary>
	public int previousRotState;
	public Transform cursor;
	/// <summary>
	/// Gate for Update; set by Activate, cleared by Quit and Finished.
	/// </summary>
	public bool active = false;
	public GameObject puzzleCam;
	public CabinetteInteract interaction;
	/// <summary>
	/// Target combination; only values whose four digits are each 1 to 5 can ever equal
	/// currentCode.
	/// </summary>
	private int theCode;
	private AudioSource audioSource;
	public AudioClip scrollNumber;
	public AudioClip unlocked;

	void Start()
	{
		// ProgressManager.instance and the tagged objects must exist when Start runs, as each
		// lookup is dereferenced at once.
		pauze = GameObject.FindWithTag ("PersistenceManager").GetComponent<PauzeGame>();
		settings = GameObject.FindWithTag ("PersistenceManager").GetComponent<Settings>();
		// Forced to 1111 so it agrees with the dials starting at 1, whatever the inspector holds.
		currentCode = 1111;
		audioSource = GameObject.FindWithTag ("PlayerUI").GetComponent<AudioSource> ();
		// Read once, so changes to sheepCode after Start are not seen by this lock.
		theCode = ProgressManager.instance.data.sheepCode;
	}

	/// <summary>
	/// Public entry point: selects dial 1 and shows the cursor; digits and rotations are left as
	/// they are, so after a Quit they resume from the reset values.
	/// </summary>
	public void Activate() //activate padlock puzzle
	{
		currentSelectedPiece = 1;
		cursor.gameObject.SetActive(true);
		active = true;
	}

	//Controls
	void Update ()
	{
		if (active == true) 
		{
			// CursorPosition and Quit run every active frame, even mid-turn; Quit itself refuses
			// to act while a turn runs or an input is latched.
			CursorPosition ();
			Quit();
			// Input is accepted only when idle, so a turn always completes before another can
			// start.
			if (moving == 0)
			{
				#region Selection Controls
				// Default axis with a 0.1 dead zone; each accepted direction steps the selection
				// once and latches buttonPressed.
				if (Input.GetAxis ("Horizontal") < -0.1f && buttonPressed == false)  //left
				{
					currentSelectedPiece--;
					if (currentSelectedPiece < 1) {
						currentSelectedPiece = 4;
					}
					buttonPressed = true;
				}
				if (Input.GetAxis ("Horizontal") > 0.1f && buttonPressed == false)  //right
				{
					currentSelectedPiece++;
					if (currentSelectedPiece > 4) {
						currentSelectedPiece = 1;
					}
					buttonPressed = true;
				}

				//WASD
				if (settings.keyboardAlt > 0)
				{
					// keyboardAlt above 0 adds the WASD axes, below 0 the ZQSD axes, and 0
					// neither; the default axes stay active in every case.
					if (Input.GetAxis ("Horizontal_WASD") < -0.1f && buttonPressed == false)  //A
					{
						currentSelectedPiece--;
						if (currentSelectedPiece < 1) {
							currentSelectedPiece = 4;
						}
						buttonPressed = true;
					}
					if (Input.GetAxis ("Horizontal_WASD") > 0.1f && buttonPressed == false)  //D
					{
						currentSelectedPiece++;
						if (currentSelectedPiece > 4) {
							currentSelectedPiece = 1;
						}
						buttonPressed = true;
					}
				}
				else if (settings.keyboardAlt < 0)
				{

					if (Input.GetAxis ("Horizontal_ZQSD") < -0.1f && buttonPressed == false)  //Q
					{
						currentSelectedPiece--;
						if (currentSelectedPiece < 1) {
							currentSelectedPiece = 4;
						}
						buttonPressed = true;
					}
					if (Input.GetAxis ("Horizontal_ZQSD") > 0.1f && buttonPressed == false)  //d
					{
						currentSelectedPiece++;
						if (currentSelectedPiece > 4) {
							currentSelectedPiece = 1;
						}
						buttonPressed = true;
					}
				}

				//Custom
				if (settings.horizontalAxis > 0 && buttonPressed == false) 
				{
					// Custom axes use a wider 0.5 threshold. The sign of settings.horizontalAxis
					// only decides which direction is tested first: either sign maps positive to
					// right and negative to left, and 0 turns the custom axis off.
					if (Input.GetAxis(settings.customHorizontalAxis) > 0.5f)
					{
						currentSelectedPiece++;
						if (currentSelectedPiece > 4) {
							currentSelectedPiece = 1;
						}
						buttonPressed = true;
					}
					if (Input.GetAxis(settings.customHorizontalAxis) < -0.5f)
					{
						currentSelectedPiece--;
						if (currentSelectedPiece < 1) {
							currentSelectedPiece = 4;
						}
						buttonPressed = true;
					}
				}
				if (settings.horizontalAxis < 0 && buttonPressed == false) 
				{
					if (Input.GetAxis(settings.customHorizontalAxis) < -0.5f)
					{
						currentSelectedPiece--;
						if (currentSelectedPiece < 1) {
							currentSelectedPiece = 4;
						}
						buttonPressed = true;
					}
					if (Input.GetAxis(settings.customHorizontalAxis) > 0.5f)
					{
						currentSelectedPiece++;
						if (currentSelectedPiece > 4) {
							currentSelectedPiece = 1;
						}
						buttonPressed = true;
					}
				}
				#endregion

				#region Number Controls

				// Turning down: currentPiece is bound to the selected dial and its current
				// reference index recorded before moving is set, because the animation block below
				// reads both in this same frame.
				if (Input.GetAxis ("Vertical") < -0.1f && buttonPressed == false)  //down
				{
					if (currentSelectedPiece == 1) {if (currentPiece != piece01) {currentPiece = piece01;}}
					else if (currentSelectedPiece == 2) {if (currentPiece != piece02) {currentPiece = piece02;}}
					else if (currentSelectedPiece == 3) {if (currentPiece != piece03) {currentPiece = piece03;}}
					else if (currentSelectedPiece == 4) {if (currentPiece != piece04) {currentPiece = piece04;}}

					// Unity's Quaternion equality tolerates tiny float differences, and
					// RotateTowards lands exactly on its target, so a dial left by a finished turn
					// matches one reference.
					if (currentPiece.rotation == targetRot01.rotation) {previousRotState = 1;}
					if (currentPiece.rotation == targetRot02.rotation) {previousRotState = 2;}
					if (currentPiece.rotation == targetRot03.rotation) {previousRotState = 3;}
					if (currentPiece.rotation == targetRot04.rotation) {previousRotState = 4;}
					if (currentPiece.rotation == targetRot05.rotation) {previousRotState = 5;}

					// 2 means down; the scroll sound plays when the turn starts, not when it
					// lands.
					moving = 2;
					buttonPressed = true;
					audioSource.PlayOneShot (scrollNumber);
				}
				if (Input.GetAxis ("Vertical") > 0.1f && buttonPressed == false)  //up
				{
					if (currentSelectedPiece == 1) {if (currentPiece != piece01) {currentPiece = piece01;}}
					else if (currentSelectedPiece == 2) {if (currentPiece != piece02) {currentPiece = piece02;}}
					else if (currentSelectedPiece == 3) {if (currentPiece != piece03) {currentPiece = piece03;}}
					else if (currentSelectedPiece == 4) {if (currentPiece != piece04) {currentPiece = piece04;}}

					if (currentPiece.rotation == targetRot01.rotation) {previousRotState = 1;}
					if (currentPiece.rotation == targetRot02.rotation) {previousRotState = 2;}
					if (currentPiece.rotation == targetRot03.rotation) {previousRotState = 3;}
					if (currentPiece.rotation == targetRot04.rotation) {previousRotState = 4;}
					if (currentPiece.rotation == targetRot05.rotation) {previousRotState = 5;}

					// 1 means up.
					moving = 1;
					buttonPressed = true;
					audioSource.PlayOneShot (scrollNumber);
				}

				//WASD
				if (settings.keyboardAlt > 0)
				{
					// Alternate layouts use the same turn logic: negative vertical turns down,
					// positive turns up.
					if (Input.GetAxis ("Vertical_WASD") < -0.1f && buttonPressed == false)  //s
					{
						if (currentSelectedPiece == 1) {if (currentPiece != piece01) {currentPiece = piece01;}}
						else if (currentSelectedPiece == 2) {if (currentPiece != piece02) {currentPiece = piece02;}}
						else if (currentSelectedPiece == 3) {if (currentPiece != piece03) {currentPiece = piece03;}}
						else if (currentSelectedPiece == 4) {if (currentPiece != piece04) {currentPiece = piece04;}}

						if (currentPiece.rotation == targetRot01.rotation) {previousRotState = 1;}
						if (currentPiece.rotation == targetRot02.rotation) {previousRotState = 2;}
						if (currentPiece.rotation == targetRot03.rotation) {previousRotState = 3;}
						if (currentPiece.rotation == targetRot04.rotation) {previousRotState = 4;}
						if (currentPiece.rotation == targetRot05.rotation) {previousRotState = 5;}

						moving = 2;
						buttonPressed = true;
						audioSource.PlayOneShot (scrollNumber);
					}
					if (Input.GetAxis ("Vertical_WASD") > 0.1f && buttonPressed == false)  //w
					{
						if (currentSelectedPiece == 1) {if (currentPiece != piece01) {currentPiece = piece01;}}
						else if (currentSelectedPiece == 2) {if (currentPiece != piece02) {currentPiece = piece02;}}
						else if (currentSelectedPiece == 3) {if (currentPiece != piece03) {currentPiece = piece03;}}
						else if (currentSelectedPiece == 4) {if (currentPiece != piece04) {currentPiece = piece04;}}

						if (currentPiece.rotation == targetRot01.rotation) {previousRotState = 1;}
						if (currentPiece.rotation == targetRot02.rotation) {previousRotState = 2;}
						if (currentPiece.rotation == targetRot03.rotation) {previousRotState = 3;}
						if (currentPiece.rotation == targetRot04.rotation) {previousRotState = 4;}
						if (currentPiece.rotation == targetRot05.rotation) {previousRotState = 5;}

						moving = 1;
						buttonPressed = true;
						audioSource.PlayOneShot (scrollNumber);
					}
				}
				else if (settings.keyboardAlt < 0)
				{
					if (Input.GetAxis ("Vertical_ZQSD") < -0.1f && buttonPressed == false)  //s
					{
						if (currentSelectedPiece == 1) {if (currentPiece != piece01) {currentPiece = piece01;}}
						else if (currentSelectedPiece == 2) {if (currentPiece != piece02) {currentPiece = piece02;}}
						else if (currentSelectedPiece == 3) {if (currentPiece != piece03) {currentPiece = piece03;}}
						else if (currentSelectedPiece == 4) {if (currentPiece != piece04) {currentPiece = piece04;}}

						if (currentPiece.rotation == targetRot01.rotation) {previousRotState = 1;}
						if (currentPiece.rotation == targetRot02.rotation) {previousRotState = 2;}
						if (currentPiece.rotation == targetRot03.rotation) {previousRotState = 3;}
						if (currentPiece.rotation == targetRot04.rotation) {previousRotState = 4;}
						if (currentPiece.rotation == targetRot05.rotation) {previousRotState = 5;}

						moving = 2;
						buttonPressed = true;
						audioSource.PlayOneShot (scrollNumber);
					}
					if (Input.GetAxis ("Vertical_ZQSD") > 0.1f && buttonPressed == false)  //z
					{
						if (currentSelectedPiece == 1) {if (currentPiece != piece01) {currentPiece = piece01;}}
						else if (currentSelectedPiece == 2) {if (currentPiece != piece02) {currentPiece = piece02;}}
						else if (currentSelectedPiece == 3) {if (currentPiece != piece03) {currentPiece = piece03;}}
						else if (currentSelectedPiece == 4) {if (currentPiece != piece04) {currentPiece = piece04;}}

						if (currentPiece.rotation == targetRot01.rotation) {previousRotState = 1;}
						if (currentPiece.rotation == targetRot02.rotation) {previousRotState = 2;}
						if (currentPiece.rotation == targetRot03.rotation) {previousRotState = 3;}
						if (currentPiece.rotation == targetRot04.rotation) {previousRotState = 4;}
						if (currentPiece.rotation == targetRot05.rotation) {previousRotState = 5;}

						moving = 1;
						buttonPressed = true;
						audioSource.PlayOneShot (scrollNumber);
					}
				}

				//Custom
				if (settings.verticalAxis > 0 && buttonPressed == false) 
				{
					// Custom vertical axis with 0.5 threshold: positive turns up and negative
					// turns down whichever sign settings.verticalAxis has; only a non-zero value
					// enables it.
					if (Input.GetAxis(settings.customVerticalAxis) > 0.5f)
					{
						if (currentSelectedPiece == 1) {if (currentPiece != piece01) {currentPiece = piece01;}}
						else if (currentSelectedPiece == 2) {if (currentPiece != piece02) {currentPiece = piece02;}}
						else if (currentSelectedPiece == 3) {if (currentPiece != piece03) {currentPiece = piece03;}}
						else if (currentSelectedPiece == 4) {if (currentPiece != piece04) {currentPiece = piece04;}}

						if (currentPiece.rotation == targetRot01.rotation) {previousRotState = 1;}
						if (currentPiece.rotation == targetRot02.rotation) {previousRotState = 2;}
						if (currentPiece.rotation == targetRot03.rotation) {previousRotState = 3;}
						if (currentPiece.rotation == targetRot04.rotation) {previousRotState = 4;}
						if (currentPiece.rotation == targetRot05.rotation) {previousRotState = 5;}

						moving = 1;
						buttonPressed = true;
						audioSource.PlayOneShot (scrollNumber);
					}
					else if (Input.GetAxis(settings.customVerticalAxis) < -0.5f)
					{
						if (currentSelectedPiece == 1) {if (currentPiece != piece01) {currentPiece = piece01;}}
						else if (currentSelectedPiece == 2) {if (currentPiece != piece02) {currentPiece = piece02;}}
						else if (currentSelectedPiece == 3) {if (currentPiece != piece03) {currentPiece = piece03;}}
						else if (currentSelectedPiece == 4) {if (currentPiece != piece04) {currentPiece = piece04;}}

						if (currentPiece.rotation == targetRot01.rotation) {previousRotState = 1;}
						if (currentPiece.rotation == targetRot02.rotation) {previousRotState = 2;}
						if (currentPiece.rotation == targetRot03.rotation) {previousRotState = 3;}
						if (currentPiece.rotation == targetRot04.rotation) {previousRotState = 4;}
						if (currentPiece.rotation == targetRot05.rotation) {previousRotState = 5;}

						moving = 2;
						buttonPressed = true;
						audioSource.PlayOneShot (scrollNumber);
					}
				}
				else if (settings.verticalAxis < 0 && buttonPressed == false) 
				{
					if (Input.GetAxis(settings.customVerticalAxis) < -0.5f)
					{
						if (currentSelectedPiece == 1) {if (currentPiece != piece01) {currentPiece = piece01;}}
						else if (currentSelectedPiece == 2) {if (currentPiece != piece02) {currentPiece = piece02;}}
						else if (currentSelectedPiece == 3) {if (currentPiece != piece03) {currentPiece = piece03;}}
						else if (currentSelectedPiece == 4) {if (currentPiece != piece04) {currentPiece = piece04;}}

						if (currentPiece.rotation == targetRot01.rotation) {previousRotState = 1;}
						if (currentPiece.rotation == targetRot02.rotation) {previousRotState = 2;}
						if (currentPiece.rotation == targetRot03.rotation) {previousRotState = 3;}
						if (currentPiece.rotation == targetRot04.rotation) {previousRotState = 4;}
						if (currentPiece.rotation == targetRot05.rotation) {previousRotState = 5;}

						moving = 2;
						buttonPressed = true;
						audioSource.PlayOneShot (scrollNumber);
					}
					else if (Input.GetAxis(settings.customVerticalAxis) > 0.5f)
					{
						if (currentSelectedPiece == 1) {if (currentPiece != piece01) {currentPiece = piece01;}}
						else if (currentSelectedPiece == 2) {if (currentPiece != piece02) {currentPiece = piece02;}}
						else if (currentSelectedPiece == 3) {if (currentPiece != piece03) {currentPiece = piece03;}}
						else if (currentSelectedPiece == 4) {if (currentPiece != piece04) {currentPiece = piece04;}}

						if (currentPiece.rotation == targetRot01.rotation) {previousRotState = 1;}
						if (currentPiece.rotation == targetRot02.rotation) {previousRotState = 2;}
						if (currentPiece.rotation == targetRot03.rotation) {previousRotState = 3;}
						if (currentPiece.rotation == targetRot04.rotation) {previousRotState = 4;}
						if (currentPiece.rotation == targetRot05.rotation) {previousRotState = 5;}

						moving = 1;
						buttonPressed = true;
						audioSource.PlayOneShot (scrollNumber);
					}
				}
				#endregion
				
				//Released buttons
				if (settings.keyboardAlt == 0 && 
				    Input.GetAxis (settings.customHorizontalAxis) == 0f && Input.GetAxis (settings.customVerticalAxis) == 0f &&
				    Input.GetAxis ("Horizontal") == 0f && Input.GetAxis ("Vertical") == 0f &&
				    moving == 0)
				{
					// Unlatch only when every axis the current layout reads is exactly 0, custom
					// axes included; a stick resting at 0.05 keeps the latch set and blocks all
					// further input until it returns fully.
					buttonPressed = false;
				}
				else if (settings.keyboardAlt > 0 &&
				         Input.GetAxis ("Horizontal_WASD") == 0f && Input.GetAxis ("Vertical_WASD") == 0f && moving == 0 &&
				         Input.GetAxis (settings.customHorizontalAxis) == 0f && Input.GetAxis (settings.customVerticalAxis) == 0f &&
				         Input.GetAxis ("Horizontal") == 0f && Input.GetAxis ("Vertical") == 0f) 
				{
					// With WASD enabled, its two axes must also read 0.
					buttonPressed = false;
				}
				else if (settings.keyboardAlt < 0 && Input.GetAxis ("Horizontal_ZQSD") == 0f && Input.GetAxis ("Vertical_ZQSD") == 0f && moving == 0 &&
				         Input.GetAxis (settings.customHorizontalAxis) == 0f && Input.GetAxis (settings.customVerticalAxis) == 0f &&
				         Input.GetAxis ("Horizontal") == 0f && Input.GetAxis ("Vertical") == 0f) 
				{
					// With ZQSD enabled, its two axes must also read 0.
					buttonPressed = false;
				}
			}

			//Animation
			if (moving == 1) 
			{
				// Up turn: each frame rotates toward the next reference (state 5 wraps to
				// targetRot01). On landing, the selected dial's number rises by one, all digits
				// are wrapped into 1 to 5, currentCode is rebuilt and moving returns to 0.
				// Example: number02 at 5 on state 5 lands on targetRot01, becomes 6, wraps to 1,
				// and 1511 becomes 1111.
				if (previousRotState == 1) {currentPiece.rotation = Quaternion.RotateTowards (currentPiece.rotation, targetRot02.rotation, rotationSpeed * Time.deltaTime); 
				if (currentPiece.transform.rotation == targetRot02.rotation) {if (currentSelectedPiece == 1) {number01++;} else if (currentSelectedPiece == 2) {number02++;} else if (currentSelectedPiece == 3) {number03++;} else if (currentSelectedPiece == 4) {number04++;}
					// All four digits are wrapped, but only the one just changed can be out of
					// range.
					if (number01 > 5) {number01 = 1;} if (number02 > 5) {number02 = 1;} if (number03 > 5) {number03 = 1;} if (number04 > 5) {number04 = 1;}
					currentCode = number01 * 1000 + number02 * 100 + number03 * 10 + number04; moving = 0;}} 
				else if (previousRotState == 2) {currentPiece.rotation = Quaternion.RotateTowards (currentPiece.rotation, targetRot03.rotation, rotationSpeed * Time.deltaTime); 
				if (currentPiece.transform.rotation == targetRot03.rotation) {if (currentSelectedPiece == 1) {number01++;} else if (currentSelectedPiece == 2) {number02++;} else if (currentSelectedPiece == 3) {number03++;} else if (currentSelectedPiece == 4) {number04++;}
					if (number01 > 5) {number01 = 1;} if (number02 > 5) {number02 = 1;} if (number03 > 5) {number03 = 1;} if (number04 > 5) {number04 = 1;}
					currentCode = number01 * 1000 + number02 * 100 + number03 * 10 + number04; moving = 0;}} 
				else if (previousRotState == 3) {currentPiece.rotation = Quaternion.RotateTowards (currentPiece.rotation, targetRot04.rotation, rotationSpeed * Time.deltaTime); 
				if (currentPiece.transform.rotation == targetRot04.rotation) {if (currentSelectedPiece == 1) {number01++;} else if (currentSelectedPiece == 2) {number02++;} else if (currentSelectedPiece == 3) {number03++;} else if (currentSelectedPiece == 4) {number04++;}
					if (number01 > 5) {number01 = 1;} if (number02 > 5) {number02 = 1;} if (number03 > 5) {number03 = 1;} if (number04 > 5) {number04 = 1;}
					currentCode = number01 * 1000 + number02 * 100 + number03 * 10 + number04; moving = 0;}} 
				else if (previousRotState == 4) {currentPiece.rotation = Quaternion.RotateTowards (currentPiece.rotation, targetRot05.rotation, rotationSpeed * Time.deltaTime); 
				if (currentPiece.transform.rotation == targetRot05.rotation) {if (currentSelectedPiece == 1) {number01++;} else if (currentSelectedPiece == 2) {number02++;} else if (currentSelectedPiece == 3) {number03++;} else if (currentSelectedPiece == 4) {number04++;}
					if (number01 > 5) {number01 = 1;} if (number02 > 5) {number02 = 1;} if (number03 > 5) {number03 = 1;} if (number04 > 5) {number04 = 1;}
					currentCode = number01 * 1000 + number02 * 100 + number03 * 10 + number04; moving = 0;}} 
				else if (previousRotState == 5) {currentPiece.rotation = Quaternion.RotateTowards (currentPiece.rotation, targetRot01.rotation, rotationSpeed * Time.deltaTime); 
				if (currentPiece.transform.rotation == targetRot01.rotation) {if (currentSelectedPiece == 1) {number01++;} else if (currentSelectedPiece == 2) {number02++;} else if (currentSelectedPiece == 3) {number03++;} else if (currentSelectedPiece == 4) {number04++;}
					if (number01 > 5) {number01 = 1;} if (number02 > 5) {number02 = 1;} if (number03 > 5) {number03 = 1;} if (number04 > 5) {number04 = 1;}
					currentCode = number01 * 1000 + number02 * 100 + number03 * 10 + number04; moving = 0;}} 
			}
			if (moving == 2) 
			{ 
				// Down turn mirrors the up turn: the destination is the previous reference (state
				// 1 wraps to targetRot05) and the number drops by one, wrapping 0 to 5; number04
				// at 1 on state 1 ends at 5, turning 2221 into 2225.
				if (previousRotState == 1) {currentPiece.rotation = Quaternion.RotateTowards (currentPiece.rotation, targetRot05.rotation, rotationSpeed * Time.deltaTime); 
				if (currentPiece.transform.rotation == targetRot05.rotation) {if (currentSelectedPiece == 1) {number01--;} else if (currentSelectedPiece == 2) {number02--;} else if (currentSelectedPiece == 3) {number03--;} else if (currentSelectedPiece == 4) {number04--;}
					if (number01 < 1) {number01 = 5;} if (number02 < 1) {number02 = 5;} if (number03 < 1) {number03 = 5;} if (number04 < 1) {number04 = 5;}
					currentCode = number01 * 1000 + number02 * 100 + number03 * 10 + number04; moving = 0;}} 
				else if (previousRotState == 2) {currentPiece.rotation = Quaternion.RotateTowards (currentPiece.rotation, targetRot01.rotation, rotationSpeed * Time.deltaTime); 
				if (currentPiece.transform.rotation == targetRot01.rotation) {if (currentSelectedPiece == 1) {number01--;} else if (currentSelectedPiece == 2) {number02--;} else if (currentSelectedPiece == 3) {number03--;} else if (currentSelectedPiece == 4) {number04--;}
					if (number01 < 1) {number01 = 5;} if (number02 < 1) {number02 = 5;} if (number03 < 1) {number03 = 5;} if (number04 < 1) {number04 = 5;}
					currentCode = number01 * 1000 + number02 * 100 + number03 * 10 + number04; moving = 0;}} 
				else if (previousRotState == 3) {currentPiece.rotation = Quaternion.RotateTowards (currentPiece.rotation, targetRot02.rotation, rotationSpeed * Time.deltaTime); 
				if (currentPiece.transform.rotation == targetRot02.rotation) {if (currentSelectedPiece == 1) {number01--;} else if (currentSelectedPiece == 2) {number02--;} else if (currentSelectedPiece == 3) {number03--;} else if (currentSelectedPiece == 4) {number04--;}
					if (number01 < 1) {number01 = 5;} if (number02 < 1) {number02 = 5;} if (number03 < 1) {number03 = 5;} if (number04 < 1) {number04 = 5;}
					currentCode = number01 * 1000 + number02 * 100 + number03 * 10 + number04; moving = 0;}} 
				else if (previousRotState == 4) {currentPiece.rotation = Quaternion.RotateTowards (currentPiece.rotation, targetRot03.rotation, rotationSpeed * Time.deltaTime); 
				if (currentPiece.transform.rotation == targetRot03.rotation) {if (currentSelectedPiece == 1) {number01--;} else if (currentSelectedPiece == 2) {number02--;} else if (currentSelectedPiece == 3) {number03--;} else if (currentSelectedPiece == 4) {number04--;}
					if (number01 < 1) {number01 = 5;} if (number02 < 1) {number02 = 5;} if (number03 < 1) {number03 = 5;} if (number04 < 1) {number04 = 5;}
					currentCode = number01 * 1000 + number02 * 100 + number03 * 10 + number04; moving = 0;}} 
				else if (previousRotState == 5) {currentPiece.rotation = Quaternion.RotateTowards (currentPiece.rotation, targetRot04.rotation, rotationSpeed * Time.deltaTime); 
				if (currentPiece.transform.rotation == targetRot04.rotation) {if (currentSelectedPiece == 1) {number01--;} else if (currentSelectedPiece == 2) {number02--;} else if (currentSelectedPiece == 3) {number03--;} else if (currentSelectedPiece == 4) {number04--;}
					if (number01 < 1) {number01 = 5;} if (number02 < 1) {number02 = 5;} if (number03 < 1) {number03 = 5;} if (number04 < 1) {number04 = 5;}
					currentCode = number01 * 1000 + number02 * 100 + number03 * 10 + number04; moving = 0;}} 
			}
			if (moving != 0) 
			{
				// While a turn runs, the selected dial's local position is pinned to its parent's
				// origin each frame; selection cannot change mid-turn, so this is the dial being
				// rotated.
				if (currentSelectedPiece == 1) {piece01.localPosition = new Vector3 (0, 0, 0);} 
				else if (currentSelectedPiece == 2) {piece02.localPosition = new Vector3 (0, 0, 0);} 
				else if (currentSelectedPiece == 3) {piece03.localPosition = new Vector3 (0, 0, 0);} 
				else if (currentSelectedPiece == 4) {piece04.localPosition = new Vector3 (0, 0, 0);}
			}

			//Unlocking
			if (currentCode == theCode && moving == 0) {audioSource.PlayOneShot (unlocked);
				// Checked only when idle, so a match is never taken mid-animation. Finished clears
				// active, so the sound and text fire once per activation; if theCode were 1111 the
				// match would occur on the first active frame, since the dials start there.
				Finished ();}
		}
	}

	//Cursor
	void CursorPosition()
	{
		// The cursor is written only when it differs from the slot for the selected dial; a
		// selection outside 1 to 4 leaves it where it is.
		if (currentSelectedPiece == 1 && cursor.localPosition != cursorPos01) {cursor.localPosition = cursorPos01;}
		else if (currentSelectedPiece == 2 && cursor.localPosition != cursorPos02) {cursor.localPosition = cursorPos02;}
		else if (currentSelectedPiece == 3 && cursor.localPosition != cursorPos03) {cursor.localPosition = cursorPos03;}
		else if (currentSelectedPiece == 4 && cursor.localPosition != cursorPos04) {cursor.localPosition = cursorPos04;}
	}
		
	//Esc
	void Quit()  //deactivate padlock puzzle
	{
		// The cancel key comes from the settings key table and is ignored while a turn runs or any
		// input is latched, so a held direction delays the exit until released.
		if (Input.GetKeyDown (settings.keys ["Cancel"]) && moving == 0 && !buttonPressed) 
		{
			active = false;
			interaction.theTextBox.currentLine = 235;
			// Digits, code, selection and all dial rotations return to the first state together,
			// so a dial at number n again sits on the n-th reference.
			currentCode = 1111;
			number01 = 1;
			number02 = 1;
			number03 = 1;
			number04 = 1;
			currentSelectedPiece = 1;
			// Cleared so the next turn binds a dial afresh from currentSelectedPiece.
			currentPiece = null;
			piece01.localRotation = targetRot01.localRotation;
			piece02.localRotation = targetRot01.localRotation;
			piece03.localRotation = targetRot01.localRotation;
			piece04.localRotation = targetRot01.localRotation;
			cursor.localPosition = cursorPos01;
			cursor.gameObject.SetActive(false);
			// Swaps the puzzle camera off and the interaction's own camera back on.
			puzzleCam.SetActive(false);
			interaction.myCam.SetActive(true);
			// Start and end receive the same value before ActivateText is called.
			interaction.activateText.startLine = 252;
			interaction.activateText.endLine = 252;
			interaction.activateText.ActivateText();
		}
	}

	//Complete padlock puzzle
	void Finished() 
	{
		// Called from Update on a match: triggers the interaction text and hides the cursor.
		// Clearing active stops Update, while the puzzle camera, digits and rotations are left as
		// they are, unlike in Quit.
		interaction.activateText.startLine = 248;
		interaction.activateText.endLine = 248;
		interaction.activateText.ActivateText();
		cursor.gameObject.SetActive(false);
		active = false;
	}
}
