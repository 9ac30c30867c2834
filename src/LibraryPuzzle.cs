/*
 * Runs a shelf puzzle of twenty books around a middle book: choosing a book and pushing toggles it
 * and its two neighbours between pushed-in and pulled-out, and the puzzle is solved when all 21
 * sit at the pushed-in position. Start restores the shelf from the saved libraryPuzzleState,
 * ActivatePuzzle plays the first-time slide-in cutscene, and Interact later resumes the puzzle or
 * replays text. Each frame Update runs the cutscene and, while puzzleActive, maps the cursor index
 * to three Transforms, reads input, animates the move and advances the ending. It then derives
 * in/out states from positions and pulses the glow. The counters cutsceneBook and finished act as
 * state machines stepped across frames, and coroutines add short delays around camera switches and
 * unpausing.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;

/// <summary>
/// Needs mainBook, books, cursor, glowBit, interactor and the cameras set in the Inspector, and
/// objects tagged PersistenceManager, Player and PlayerUI present in the scene.
/// </summary>
public class LibraryPuzzle : MonoBehaviour
{
	public GameObject gameCam;
	public GameObject puzzleCam;
	public GameObject endCam;

	private PauzeGame pauze;
	private Settings settings;
	private ActivateTextAtLine activateText;
	private TextBoxManager textBox;
	private AudioSource audioSource;

	public Transform mainBook; // book with thingo
	/// <summary>
	/// Indices 0 to 19 are used directly, so the array must hold at least twenty entries; books[9]
	/// and books[10] are the two neighbours of mainBook.
	/// </summary>
	public Transform[] books;  // 20 books
	public Transform cursor; // An empty where the books are, will move around to show clear which book you are selecting

	/// <summary>
	/// Index n from 1 to 10 selects books[10 - n], and -n selects books[9 + n]; for example 3
	/// selects books[7] with neighbours books[8] and books[6].
	/// </summary>
	private int currentSelectedBook; // -10 - 10 (main book is 0), select a book
	private Transform selectedBook; // The book thats selected
	private Transform selectedBookLeft; // The book on the left of the selected book
	private Transform selectedBookRight; // The book on the right of the selected book
	private float posIn = 0.0011f;  // The position a book has when its filled into the books selves correctly
	private float posOut = 0.00143f; //  The position a book has when its pulled out to check it
	/// <summary>
	/// Z euler angles given to a book when it is snapped in or out, so an out book is visibly
	/// tilted.
	/// </summary>
	private float rotIn = 0;
	private float rotOut = -4.7f;

	/// <summary>
	/// Stays true from the push until CheckResult clears it, and it stays true for good once the
	/// puzzle is solved, which keeps Controlling from running again.
	/// </summary>
	private bool moveBooks; // Check if left / right / up / down is pressed
	private bool buttonPressed; // Keep it so after the first time a button is pressed it doesnt go through the button pressed steps.

	/// <summary>
	/// These are set in Update from each book's x position, and only while no move is running.
	/// </summary>
	public int selectedBookState; // state of the selected book: 0 means its in 1 means its out
	public int selectedBookLeftState; // state of the book on the left of the selected book: 0 means its in 1 means its out
	public int selectedBookRightState; // state of the book on the right of the selected book: 0 means its in 1 means its out

	public Transform glowBit;
	private Color glow;
	private Renderer glowRenderer;
	/// <summary>
	/// 0 means alpha is rising, 1 means it is falling.
	/// </summary>
	private int glowPulse; // variable to know if alpha is pulsing up or down
	private float alpha;

	/// <summary>
	/// cursorPosMiddle is for index 0, cursorPos01 to cursorPos10 for indices 10 down to 1, and
	/// cursorPos11 to cursorPos20 for indices -1 down to -10.
	/// </summary>
	private Vector3 cursorPosMiddle = new Vector3(-2, 118, 0);
	private Vector3 cursorPos01 = new Vector3(258, 118, 0);
	private Vector3 cursorPos02 = new Vector3(230, 118, 0);
	private Vector3 cursorPos03 = new Vector3(204, 118, 0);
	private Vector3 cursorPos04 = new Vector3(178, 118, 0);
	private Vector3 cursorPos05 = new Vector3(154, 118, 0);
	private Vector3 cursorPos06 = new Vector3(128, 118, 0);
	private Vector3 cursorPos07 = new Vector3(102, 118, 0);
	private Vector3 cursorPos08 = new Vector3(78, 118, 0);
	private Vector3 cursorPos09 = new Vector3(52, 118, 0);
	private Vector3 cursorPos10 = new Vector3(26, 118, 0);
	private Vector3 cursorPos11 = new Vector3(-24, 118, 0);
	private Vector3 cursorPos12 = new Vector3(-50, 118, 0);
	private Vector3 cursorPos13 = new Vector3(-76, 118, 0);
	private Vector3 cursorPos14 = new Vector3(-100, 118, 0);
	private Vector3 cursorPos15 = new Vector3(-126, 118, 0);
	private Vector3 cursorPos16 = new Vector3(-152, 118, 0);
	private Vector3 cursorPos17 = new Vector3(-176, 118, 0);
	private Vector3 cursorPos18 = new Vector3(-202, 118, 0);
	private Vector3 cursorPos19 = new Vector3(-228, 118, 0);
	private Vector3 cursorPos20 = new Vector3(-256, 118, 0);

	private bool puzzleActive; // stop the player from controlling the books while the camera is zooming in

	/// <summary>
	/// 0 means no cutscene, 1 means the main book slides in, 2 means its two neighbours slide out.
	/// </summary>
	private int cutsceneBook; // When you trigger the puzzle with the first time with the book the book moves into the puzzle

	public GenericSpecialInteraction interactor;

	public Transform outsideMiddleBookGraphics; // The middle bookish object that you can see from outside the glass

	/// <summary>
	/// Reset and recounted on every check; 21 means the twenty books plus mainBook are all in.
	/// </summary>
	private int booksCorrect;

	private int finished; // Progress of the puzzle. 0 = puzzle still goes on 1 = you solved it and the middle book slides out 2 = the middle book falls 3 and up = ending scene

	/// <summary>
	/// Makes the fall sound play only once while the main book keeps dropping.
	/// </summary>
	private bool bookfell;
	public Animator keyAnim;
	private Animator playerAnim;

	public AudioClip takeKey;
	public AudioClip bookFall;
	public AudioClip bookOut;
	public AudioClip bookIn;
	public AudioClip booksMove;

    // Use this for initialization
    void Start()
	{
		// All lookups happen once here, so the tagged objects must already exist when this
		// component starts.
		pauze = GameObject.FindWithTag("PersistenceManager").gameObject.GetComponent<PauzeGame>();
		settings = GameObject.FindWithTag("PersistenceManager").gameObject.GetComponent<Settings>();
		textBox = GameObject.FindWithTag("Player").GetComponentInChildren<TextBoxManager>();
		activateText = GetComponent<ActivateTextAtLine>();
		audioSource = GameObject.FindWithTag("PlayerUI").GetComponent<AudioSource>();

		// Freezes the key animation until EndingText sets its speed back to 1.
		keyAnim.speed = 0;
		playerAnim = GameObject.FindWithTag("Player").GetComponentInChildren<Animator>();

		if (ProgressManager.instance.data.libraryPuzzleState == 0) // Puzzle hasnt started. This will most likely happen only 1 time. Set all the books so they are at the right angle
		{
			// Only x is set here; rotations and mainBook are left alone, and mainBook stays hidden
			// by zero scale until ActivatePuzzle scales it up.
			SetBooksCorrect();

			mainBook.localScale = new Vector3(0, 0, 0);
			outsideMiddleBookGraphics.localScale = new Vector3(0, 0, 0);
		}
		else if (ProgressManager.instance.data.libraryPuzzleState == 1) // Puzzle has started but you havent solved the puzzle yet to complete it
		{
			// Books are returned to the starting layout rather than a saved one, so progress
			// inside an unsolved puzzle is not kept.
			ResetBooks();
		}
		else if (ProgressManager.instance.data.libraryPuzzleState == 2) // Puzzle is solved
		{
			outsideMiddleBookGraphics.localScale = new Vector3(0, 0, 0);
			// Points the interactor's text at a single line once the puzzle is solved.
			interactor.GetComponent<ActivateTextAtLine>().startLine = 536;
			interactor.GetComponent<ActivateTextAtLine>().endLine = 536;
		}

		glowRenderer = glowBit.GetComponent<Renderer>();
	}

    // Update is called once per frame
    void Update()
	{
		// Runs outside the puzzleActive check, because puzzleActive only becomes true through
		// WaitToStart, which the cutscene itself starts.
		BookMovingInCutscene();

		if (puzzleActive)
		{
			// The trio is refreshed before Controlling, so an index change made by input takes
			// effect on the next frame.
			SelectedBooks();

			// Skipping input during a move keeps the index, and so the trio being moved, fixed
			// until CheckResult clears moveBooks.
			if (!moveBooks)
			{
				Controlling();
			}

			MovingBooks();

			EndingText();
		}

		// States are derived only while no move runs, so the targets chosen in MovingBooks cannot
		// flip halfway. With posIn, 0.0011 * 10000 floors to 11, below 12, so the state is 0. With
		// posOut, 14.3 floors to 14, so it is 1. A value that floors to exactly 12 leaves the
		// state unchanged.
		if (selectedBook != null && !moveBooks)
		{
			if (Mathf.Floor(selectedBook.localPosition.x * 10000) < 12)
			{
				selectedBookState = 0;
			}
			else if (Mathf.Floor(selectedBook.localPosition.x * 10000) > 12)
			{
				selectedBookState = 1;
			}

			if (selectedBookLeft != null)
			{
				if (Mathf.Floor(selectedBookLeft.localPosition.x * 10000) < 12)
				{
					selectedBookLeftState = 0;
				}
				else if (Mathf.Floor(selectedBookLeft.localPosition.x * 10000) > 12)
				{
					selectedBookLeftState = 1;
				}
			}

			if (selectedBookRight != null)
			{
				if (Mathf.Floor(selectedBookRight.localPosition.x * 10000) < 12)
				{
					selectedBookRightState = 0;
				}
				else if (Mathf.Floor(selectedBookRight.localPosition.x * 10000) > 12)
				{
					selectedBookRightState = 1;
				}
			}
		}

		// At 0.08 per second alpha takes about 1.4 seconds to travel between the 0.01 and 0.12
		// turning points, giving a slow pulse.
		if (selectedBook != null && glowBit.gameObject.activeSelf)
		{
			if (glowPulse == 0)
			{
				alpha += 0.08f * Time.deltaTime;
				if (alpha > 0.12f)
				{
					glowPulse = 1;
				}
			}

			if (glowPulse == 1)
			{
				alpha -= 0.08f * Time.deltaTime;
				if (alpha < 0.01f)
				{
					glowPulse = 0;
				}
			}

			glow = new Color(1, 0.31f, 0, alpha);
			glowRenderer.material.SetColor("_TintColor", glow);

			// Reparenting every frame makes the glow follow whichever book is selected, at a fixed
			// offset on that book.
			glowBit.SetParent(selectedBook);
			glowBit.localPosition = new Vector3(0, 0.00142f, 0);
			glowBit.localEulerAngles = new Vector3(0f, 0f, 0f);
		}
	}

	/// <summary>
	/// Scales in the main book, switches to the puzzle camera and starts cutscene phase 1; the
	/// neighbours set here are the ones phase 2 slides out.
	/// </summary>
	public void ActivatePuzzle() // activate puzzle with the first book, needs to be activated from los script since TextBoxManager can't hit triggers
	{
		mainBook.localScale = new Vector3(1, 1, 1);

		puzzleCam.SetActive(true);
		gameCam.SetActive(false);

		cutsceneBook = 1;
		audioSource.PlayOneShot(bookIn);

		selectedBookLeft = books[10];
		selectedBookRight = books[9];

		outsideMiddleBookGraphics.localScale = new Vector3(1, 1, 1);
	}

	/// <summary>
	/// Branches on the saved puzzle state: 0 hands off to the interactor, 1 reopens the puzzle view
	/// after a delay, 2 only shows text.
	/// </summary>
	public void Interact() // activate puzzle for after the first time
	{
		if (ProgressManager.instance.data.libraryPuzzleState == 0) // starts the puzzle
		{
			interactor.Activate();
			interactor.GetComponent<ActivateTextAtLine>().ActivateText();
		}
		else if (ProgressManager.instance.data.libraryPuzzleState == 1) // Resumes the puzzle
		{
			puzzleCam.SetActive(true);
			gameCam.SetActive(false);

			StartCoroutine(WaitToStart());
		}
		else if (ProgressManager.instance.data.libraryPuzzleState == 2) // after completing puzzle
		{
			interactor.GetComponent<ActivateTextAtLine>().ActivateText();
		}
	}

	/// <summary>
	/// Pushes all 21 books in with a (90, 0, 0) rotation, then pulls the main book's neighbours
	/// books[9] and books[10] out and tilts them. This is the layout the cutscene leaves, and it is
	/// used on load in state 1 and after cancelling.
	/// </summary>
	private void ResetBooks()
	{
		foreach (Transform book in books)
		{
			book.localPosition = new Vector3(posIn, book.localPosition.y, book.localPosition.z);
			book.localEulerAngles = new Vector3(90f, 0f, 0f);
		}
		mainBook.localPosition = new Vector3(posIn, mainBook.localPosition.y, mainBook.localPosition.z);
		mainBook.localEulerAngles = new Vector3(90f, 0f, 0f);

		books[9].localPosition = new Vector3(posOut, books[9].localPosition.y, books[9].localPosition.z);
		books[9].localEulerAngles = new Vector3(90f, 0f, rotOut);

		books[10].localPosition = new Vector3(posOut, books[10].localPosition.y, books[10].localPosition.z);
		books[10].localEulerAngles = new Vector3(90f, 0f, rotOut);
	}

	/// <summary>
	/// Reads one input per press: the buttonPressed latch blocks any further action until every
	/// relevant axis returns to zero.
	/// </summary>
	private void Controlling()
	{
		// The vertical axis past 0.7 in either direction, or the Action key, starts a toggle of
		// the current trio.
		if (Input.GetAxis("Vertical") < -0.7f || Input.GetAxis("Vertical") > 0.7f || Input.GetKeyDown(settings.keys["Action"]))
		{
			if (!buttonPressed)
			{
				buttonPressed = true;
				moveBooks = true;
				audioSource.PlayOneShot(booksMove);
			}
		}
		// Both sign branches accept either direction, so the sign of verticalAxis does not change
		// the result.
		if (settings.verticalAxis > 0)
		{
			if (Input.GetAxis(settings.customVerticalAxis) > 0.7f || Input.GetAxis(settings.customVerticalAxis) < -0.7f)
			{
				if (!buttonPressed)
				{
					buttonPressed = true;
					moveBooks = true;
					audioSource.PlayOneShot(booksMove);
				}
			}
		}
		if (settings.verticalAxis < 0)
		{
			if (Input.GetAxis(settings.customVerticalAxis) < -0.7f || Input.GetAxis(settings.customVerticalAxis) > 0.7f)
			{
				if (!buttonPressed)
				{
					buttonPressed = true;
					moveBooks = true;
					audioSource.PlayOneShot(booksMove);
				}
			}
		}

		// Horizontal input moves the index by one step per press; SelectedBooks wraps it at the
		// ends.
		if (Input.GetAxis("Horizontal") < -0.1f && !buttonPressed)
		{
			buttonPressed = true;
			currentSelectedBook -= 1;
		}
		if (Input.GetAxis("Horizontal") > 0.1f && !buttonPressed)
		{
			buttonPressed = true;
			currentSelectedBook += 1;
		}

		if (settings.keyboardAlt > 0)
		{
			if (Input.GetAxis("Horizontal_WASD") < -0.1f && !buttonPressed)
			{
				buttonPressed = true;
				currentSelectedBook -= 1;
			}
			if (Input.GetAxis("Horizontal_WASD") > 0.1f && !buttonPressed)
			{
				buttonPressed = true;
				currentSelectedBook += 1;
			}
		}
		else if (settings.keyboardAlt < 0)
		{
			if (Input.GetAxis("Horizontal_ZQSD") < -0.1f && !buttonPressed)
			{
				buttonPressed = true;
				currentSelectedBook -= 1;
			}
			if (Input.GetAxis("Horizontal_ZQSD") > 0.1f && !buttonPressed)
			{
				buttonPressed = true;
				currentSelectedBook += 1;
			}
		}

		// Custom horizontal axis with a 0.5 threshold; a negative horizontalAxis setting swaps
		// which direction raises the index.
		if (settings.horizontalAxis > 0)
		{
			if (Input.GetAxis(settings.customHorizontalAxis) > 0.5f && !buttonPressed)
			{
				buttonPressed = true;
				currentSelectedBook += 1;
			}
			if (Input.GetAxis(settings.customHorizontalAxis) < -0.5f && !buttonPressed)
			{
				buttonPressed = true;
				currentSelectedBook -= 1;
			}
		}
		if (settings.horizontalAxis < 0)
		{
			if (Input.GetAxis(settings.customHorizontalAxis) < -0.5f && !buttonPressed)
			{
				buttonPressed = true;
				currentSelectedBook += 1;
			}
			if (Input.GetAxis(settings.customHorizontalAxis) > 0.5f && !buttonPressed)
			{
				buttonPressed = true;
				currentSelectedBook -= 1;
			}
		}

		// Cancel is ignored while another input in the same press is latched.
		if (Input.GetKeyDown(settings.keys["Cancel"]) && !buttonPressed)
		{
			StopPuzzle();
		}

		// The latch is released only when every axis of the active keyboard layout (none, WASD or
		// ZQSD) reads zero. The Action key is not an axis, so it never holds the latch by itself.
		if (settings.keyboardAlt == 0 && Input.GetAxis(settings.customHorizontalAxis) == 0 && Input.GetAxis(settings.customVerticalAxis) == 0 && Input.GetAxis("Horizontal") == 0 && Input.GetAxis("Vertical") == 0)
		{
			buttonPressed = false;
		}
		else if (settings.keyboardAlt > 0 && Input.GetAxis("Horizontal_WASD") == 0 && Input.GetAxis("Vertical_WASD") == 0 && Input.GetAxis("Horizontal") == 0 && Input.GetAxis("Vertical") == 0 && Input.GetAxis(settings.customHorizontalAxis) == 0 && Input.GetAxis(settings.customVerticalAxis) == 0)
		{
			buttonPressed = false;
		}
		else if (settings.keyboardAlt < 0 && Input.GetAxis("Horizontal_ZQSD") == 0 && Input.GetAxis("Vertical_ZQSD") == 0 && Input.GetAxis("Horizontal") == 0 && Input.GetAxis("Vertical") == 0 && Input.GetAxis(settings.customHorizontalAxis) == 0 && Input.GetAxis(settings.customVerticalAxis) == 0)
		{
			buttonPressed = false;
		}
	}

	/// <summary>
	/// Hides the glow and cursor and stops input at once; Stopping restores the cameras and books a
	/// little later.
	/// </summary>
	private void StopPuzzle()
	{
		StartCoroutine(Stopping());

		glowBit.gameObject.SetActive(false);
		cursor.gameObject.SetActive(false);
		puzzleActive = false;
	}

	/// <summary>
	/// Animates one toggle: the selected book and its neighbours each head for the opposite of
	/// their current state, then everything is snapped when the selected book arrives.
	/// </summary>
	private void MovingBooks()
	{
		if (moveBooks && finished == 0) // state 0 = book is in; state 1 = book is out
		{
			// The in and out positions are 0.00033 apart, so at 0.002 per second a move takes
			// about 0.17 seconds.
			if (selectedBookState == 0)
			{
				selectedBook.localPosition = Vector3.MoveTowards(selectedBook.localPosition, new Vector3(posOut, selectedBook.localPosition.y, selectedBook.localPosition.z), 0.002f * Time.deltaTime);
			}
			else if (selectedBookState == 1)
			{
				selectedBook.localPosition = Vector3.MoveTowards(selectedBook.localPosition, new Vector3(posIn, selectedBook.localPosition.y, selectedBook.localPosition.z), 0.002f * Time.deltaTime);
			}

			if (selectedBookLeft != null)
			{
				if (selectedBookLeftState == 0)
				{
					selectedBookLeft.localPosition = Vector3.MoveTowards(selectedBookLeft.localPosition, new Vector3(posOut, selectedBookLeft.localPosition.y, selectedBookLeft.localPosition.z), 0.002f * Time.deltaTime);
				}
				else if (selectedBookLeftState == 1)
				{
					selectedBookLeft.localPosition = Vector3.MoveTowards(selectedBookLeft.localPosition, new Vector3(posIn, selectedBookLeft.localPosition.y, selectedBookLeft.localPosition.z), 0.002f * Time.deltaTime);
				}
			}

			if (selectedBookRight != null)
			{
				if (selectedBookRightState == 0)
				{
					selectedBookRight.localPosition = Vector3.MoveTowards(selectedBookRight.localPosition, new Vector3(posOut, selectedBookRight.localPosition.y, selectedBookRight.localPosition.z), 0.002f * Time.deltaTime);
				}
				else if (selectedBookRightState == 1)
				{
					selectedBookRight.localPosition = Vector3.MoveTowards(selectedBookRight.localPosition, new Vector3(posIn, selectedBookRight.localPosition.y, selectedBookRight.localPosition.z), 0.002f * Time.deltaTime);
				}
			}

			// Arrival is judged on the selected book only; SetOtherBooks then snaps the neighbours
			// to their targets in the same frame.
			if (selectedBookState == 0)
			{
				if (selectedBook.localPosition.x >= posOut)
				{
					selectedBook.localPosition = new Vector3(posOut, selectedBook.localPosition.y, selectedBook.localPosition.z);
					selectedBook.localEulerAngles = new Vector3(selectedBook.localEulerAngles.x, 0, rotOut);
					SetOtherBooks();
				}
			}

			if (selectedBookState == 1)
			{
				if (selectedBook.localPosition.x <= posIn)
				{
					selectedBook.localPosition = new Vector3(posIn, selectedBook.localPosition.y, selectedBook.localPosition.z);
					selectedBook.localEulerAngles = new Vector3(selectedBook.localEulerAngles.x, 0, rotIn);
					SetOtherBooks();
				}
			}
		}

		// Win phase 1: the main book slides out from 0.0011 to past 0.0028, which takes about 0.17
		// seconds at 0.01 per second.
		if (finished == 1)
		{
			mainBook.localPosition = new Vector3(mainBook.localPosition.x + 0.01f * Time.deltaTime, mainBook.localPosition.y, mainBook.localPosition.z);

			if (mainBook.localPosition.x > 0.0028f)
			{
				finished = 2;
			}
		}
		// Win phase 2: the main book spins at 120 degrees per second while drifting outward and
		// dropping in z.
		if (finished == 2)
		{
			mainBook.Rotate(0, 0, -120 * Time.deltaTime, Space.Self);
			mainBook.localPosition = new Vector3(mainBook.localPosition.x + 0.0025f * Time.deltaTime, mainBook.localPosition.y, mainBook.localPosition.z);
			mainBook.localPosition = new Vector3(mainBook.localPosition.x, mainBook.localPosition.y, mainBook.localPosition.z - 0.006f * Time.deltaTime);

			if (mainBook.localPosition.z < -0.0038f && !bookfell)
			{
				audioSource.PlayOneShot(bookFall);
				bookfell = true;
			}

			// PuzzleFinished moves finished to 3, so this branch and the call run only once.
			if (mainBook.localPosition.z < -0.0044f)
			{
				PuzzleFinished(); 
			}
		}
	}

	/// <summary>
	/// Snaps both neighbours and calls CheckResult once per move: from the left branch only when
	/// there is no right neighbour (index 10), otherwise from the right branch.
	/// </summary>
	private void SetOtherBooks()
	{
		if (selectedBookLeft != null) // Set the book on the left, if its the full book and its 0 / 1 and the right side is also null, check for a win
		{
			if (selectedBookLeftState == 0)
			{
				selectedBookLeft.localPosition = new Vector3(posOut, selectedBookLeft.localPosition.y, selectedBookLeft.localPosition.z);
				selectedBookLeft.localEulerAngles = new Vector3(selectedBookLeft.localEulerAngles.x, 0, rotOut);
				if (selectedBookRight == null)
				{
					CheckResult();
				}
			}

			else if (selectedBookLeftState == 1)
			{
				selectedBookLeft.localPosition = new Vector3(posIn, selectedBookLeft.localPosition.y, selectedBookLeft.localPosition.z);
				selectedBookLeft.localEulerAngles = new Vector3(selectedBookLeft.localEulerAngles.x, 0, rotIn);
				if (selectedBookRight == null)
				{
					CheckResult();
				}
			}
		}

		if (selectedBookRight != null) // set the book on the right and check for a win
		{
			if (selectedBookRightState == 0)
			{
				selectedBookRight.localPosition = new Vector3(posOut, selectedBookRight.localPosition.y, selectedBookRight.localPosition.z);
				selectedBookRight.localEulerAngles = new Vector3(selectedBookRight.localEulerAngles.x, 0, rotOut);
				CheckResult();
			}

			else if (selectedBookRightState == 1)
			{
				selectedBookRight.localPosition = new Vector3(posIn, selectedBookRight.localPosition.y, selectedBookRight.localPosition.z);
				selectedBookRight.localEulerAngles = new Vector3(selectedBookRight.localEulerAngles.x, 0, rotIn);
				CheckResult();
			}
		}
	}

	/// <summary>
	/// First-time cutscene: phase 1 moves the main book inward at 0.003 per second until it passes
	/// posIn, then phase 2 moves both neighbours outward at 0.002 per second.
	/// </summary>
	private void BookMovingInCutscene()
	{
		if (cutsceneBook == 1)
		{
			mainBook.localPosition = new Vector3(mainBook.localPosition.x - 0.003f * Time.deltaTime, mainBook.localPosition.y, mainBook.localPosition.z);
			if (mainBook.localPosition.x < posIn)
			{
				cutsceneBook = 2;
			}
		}
		if (cutsceneBook == 2)
		{
			selectedBookLeft.localPosition = new Vector3(selectedBookLeft.localPosition.x + 0.002f * Time.deltaTime, selectedBookLeft.localPosition.y, selectedBookLeft.localPosition.z);
			selectedBookRight.localPosition = new Vector3(selectedBookRight.localPosition.x + 0.002f * Time.deltaTime, selectedBookRight.localPosition.y, selectedBookRight.localPosition.z);

			// Only the left neighbour is tested; both started in and move at the same rate, and
			// both are snapped here.
			if (selectedBookLeft.localPosition.x > posOut)
			{
				selectedBookLeft.localPosition = new Vector3(posOut, selectedBookLeft.localPosition.y, selectedBookLeft.localPosition.z);
				selectedBookLeft.localEulerAngles = new Vector3(selectedBookLeft.localEulerAngles.x, 0, rotOut);

				selectedBookRight.localPosition = new Vector3(posOut, selectedBookRight.localPosition.y, selectedBookRight.localPosition.z);
				selectedBookRight.localEulerAngles = new Vector3(selectedBookRight.localEulerAngles.x, 0, rotOut);

				// Saving state 1 here makes later Interact calls and Start treat the puzzle as
				// started.
				StartCoroutine(WaitToStart());
				ProgressManager.instance.data.libraryPuzzleState = 1;

				cutsceneBook = 0;
			}
		}
	}

	/// <summary>
	/// Wraps the index into -10..10 and points the cursor, selectedBook and both neighbours at the
	/// matching Transforms; the != checks only skip rewriting values that already match.
	/// </summary>
	private void SelectedBooks()
	{
		// Wrapping lets the cursor run past one end and reappear at the other, for example 11
		// becomes -10.
		if (currentSelectedBook < -10)
		{
			currentSelectedBook = 10;
		}
		else if (currentSelectedBook > 10)
		{
			currentSelectedBook = -10;
		}

		// Middle book
		if (currentSelectedBook == 0)
		{
			if (cursor.localPosition != cursorPosMiddle)
			{
				cursor.localPosition = cursorPosMiddle;
			}
			if (selectedBook != mainBook)
			{
				selectedBook = mainBook;
			}
			if (selectedBookLeft != books[10])
			{
				selectedBookLeft = books[10];
			}
			if (selectedBookRight != books[9])
			{
				selectedBookRight = books[9];
			}
		}

		// Books on the left of center
		if (currentSelectedBook == 1)
		{
			if (cursor.localPosition != cursorPos10)
			{
				cursor.localPosition = cursorPos10;
			}
			if (selectedBook != books[9])
			{
				selectedBook = books[9];
			}
			if (selectedBookLeft != mainBook)
			{
				selectedBookLeft = mainBook;
			}
			if (selectedBookRight != books[8])
			{
				selectedBookRight = books[8];
			}
		}
		if (currentSelectedBook == 2)
		{
			if (cursor.localPosition != cursorPos09)
			{
				cursor.localPosition = cursorPos09;
			}
			if (selectedBook != books[8])
			{
				selectedBook = books[8];
			}
			if (selectedBookLeft != books[9])
			{
				selectedBookLeft = books[9];
			}
			if (selectedBookRight != books[7])
			{
				selectedBookRight = books[7];
			}
		}
		if (currentSelectedBook == 3)
		{
			if (cursor.localPosition != cursorPos08)
			{
				cursor.localPosition = cursorPos08;
			}
			if (selectedBook != books[7])
			{
				selectedBook = books[7];
			}
			if (selectedBookLeft != books[8])
			{
				selectedBookLeft = books[8];
			}
			if (selectedBookRight != books[6])
			{
				selectedBookRight = books[6];
			}
		}
		if (currentSelectedBook == 4)
		{
			if (cursor.localPosition != cursorPos07)
			{
				cursor.localPosition = cursorPos07;
			}
			if (selectedBook != books[6])
			{
				selectedBook = books[6];
			}
			if (selectedBookLeft != books[7])
			{
				selectedBookLeft = books[7];
			}
			if (selectedBookRight != books[5])
			{
				selectedBookRight = books[5];
			}
		}
		if (currentSelectedBook == 5)
		{
			if (cursor.localPosition != cursorPos06)
			{
				cursor.localPosition = cursorPos06;
			}
			if (selectedBook != books[5])
			{
				selectedBook = books[5];
			}
			if (selectedBookLeft != books[6])
			{
				selectedBookLeft = books[6];
			}
			if (selectedBookRight != books[4])
			{
				selectedBookRight = books[4];
			}
		}
		if (currentSelectedBook == 6)
		{
			if (cursor.localPosition != cursorPos05)
			{
				cursor.localPosition = cursorPos05;
			}
			if (selectedBook != books[4])
			{
				selectedBook = books[4];
			}
			if (selectedBookLeft != books[5])
			{
				selectedBookLeft = books[5];
			}
			if (selectedBookRight != books[3])
			{
				selectedBookRight = books[3];
			}
		}
		if (currentSelectedBook == 7)
		{
			if (cursor.localPosition != cursorPos04)
			{
				cursor.localPosition = cursorPos04;
			}
			if (selectedBook != books[3])
			{
				selectedBook = books[3];
			}
			if (selectedBookLeft != books[4])
			{
				selectedBookLeft = books[4];
			}
			if (selectedBookRight != books[2])
			{
				selectedBookRight = books[2];
			}
		}
		if (currentSelectedBook == 8)
		{
			if (cursor.localPosition != cursorPos03)
			{
				cursor.localPosition = cursorPos03;
			}
			if (selectedBook != books[2])
			{
				selectedBook = books[2];
			}
			if (selectedBookLeft != books[3])
			{
				selectedBookLeft = books[3];
			}
			if (selectedBookRight != books[1])
			{
				selectedBookRight = books[1];
			}
		}
		if (currentSelectedBook == 9)
		{
			if (cursor.localPosition != cursorPos02)
			{
				cursor.localPosition = cursorPos02;
			}
			if (selectedBook != books[1])
			{
				selectedBook = books[1];
			}
			if (selectedBookLeft != books[2])
			{
				selectedBookLeft = books[2];
			}
			if (selectedBookRight != books[0])
			{
				selectedBookRight = books[0];
			}
		}
		if (currentSelectedBook == 10)
		{
			if (cursor.localPosition != cursorPos01)
			{
				cursor.localPosition = cursorPos01;
			}
			if (selectedBook != books[0])
			{
				selectedBook = books[0];
			}
			if (selectedBookLeft != books[1])
			{
				selectedBookLeft = books[1];
			}
			// The last book on this side has no right neighbour, so only two books move and
			// SetOtherBooks checks the result from the left branch.
			if (selectedBookRight != null)
			{
				selectedBookRight = null;
			}
		}

		// Books on the right of center
		if (currentSelectedBook == -1)
		{
			if (cursor.localPosition != cursorPos11)
			{
				cursor.localPosition = cursorPos11;
			}
			if (selectedBook != books[10])
			{
				selectedBook = books[10];
			}
			if (selectedBookLeft != books[11])
			{
				selectedBookLeft = books[11];
			}
			if (selectedBookRight != mainBook)
			{
				selectedBookRight = mainBook;
			}
		}
		if (currentSelectedBook == -2)
		{
			if (cursor.localPosition != cursorPos12)
			{
				cursor.localPosition = cursorPos12;
			}
			if (selectedBook != books[11])
			{
				selectedBook = books[11];
			}
			if (selectedBookLeft != books[12])
			{
				selectedBookLeft = books[12];
			}
			if (selectedBookRight != books[10])
			{
				selectedBookRight = books[10];
			}
		}
		if (currentSelectedBook == -3)
		{
			if (cursor.localPosition != cursorPos13)
			{
				cursor.localPosition = cursorPos13;
			}
			if (selectedBook != books[12])
			{
				selectedBook = books[12];
			}
			if (selectedBookLeft != books[13])
			{
				selectedBookLeft = books[13];
			}
			if (selectedBookRight != books[11])
			{
				selectedBookRight = books[11];
			}
		}
		if (currentSelectedBook == -4)
		{
			if (cursor.localPosition != cursorPos14)
			{
				cursor.localPosition = cursorPos14;
			}
			if (selectedBook != books[13])
			{
				selectedBook = books[13];
			}
			if (selectedBookLeft != books[14])
			{
				selectedBookLeft = books[14];
			}
			if (selectedBookRight != books[12])
			{
				selectedBookRight = books[12];
			}
		}
		if (currentSelectedBook == -5)
		{
			if (cursor.localPosition != cursorPos15)
			{
				cursor.localPosition = cursorPos15;
			}
			if (selectedBook != books[14])
			{
				selectedBook = books[14];
			}
			if (selectedBookLeft != books[15])
			{
				selectedBookLeft = books[15];
			}
			if (selectedBookRight != books[13])
			{
				selectedBookRight = books[13];
			}
		}
		if (currentSelectedBook == -6)
		{
			if (cursor.localPosition != cursorPos16)
			{
				cursor.localPosition = cursorPos16;
			}
			if (selectedBook != books[15])
			{
				selectedBook = books[15];
			}
			if (selectedBookLeft != books[16])
			{
				selectedBookLeft = books[16];
			}
			if (selectedBookRight != books[14])
			{
				selectedBookRight = books[14];
			}
		}
		if (currentSelectedBook == -7)
		{
			if (cursor.localPosition != cursorPos17)
			{
				cursor.localPosition = cursorPos17;
			}
			if (selectedBook != books[16])
			{
				selectedBook = books[16];
			}
			if (selectedBookLeft != books[17])
			{
				selectedBookLeft = books[17];
			}
			if (selectedBookRight != books[15])
			{
				selectedBookRight = books[15];
			}
		}
		if (currentSelectedBook == -8)
		{
			if (cursor.localPosition != cursorPos18)
			{
				cursor.localPosition = cursorPos18;
			}
			if (selectedBook != books[17])
			{
				selectedBook = books[17];
			}
			if (selectedBookLeft != books[18])
			{
				selectedBookLeft = books[18];
			}
			if (selectedBookRight != books[16])
			{
				selectedBookRight = books[16];
			}
		}
		if (currentSelectedBook == -9)
		{
			if (cursor.localPosition != cursorPos19)
			{
				cursor.localPosition = cursorPos19;
			}
			if (selectedBook != books[18])
			{
				selectedBook = books[18];
			}
			if (selectedBookLeft != books[19])
			{
				selectedBookLeft = books[19];
			}
			if (selectedBookRight != books[17])
			{
				selectedBookRight = books[17];
			}
		}
		if (currentSelectedBook == -10)
		{
			if (cursor.localPosition != cursorPos20)
			{
				cursor.localPosition = cursorPos20;
			}
			if (selectedBook != books[19])
			{
				selectedBook = books[19];
			}
			// The last book on this side has no left neighbour, so only it and its right neighbour
			// move.
			if (selectedBookLeft != null)
			{
				selectedBookLeft = null;
			}
			if (selectedBookRight != books[18])
			{
				selectedBookRight = books[18];
			}
		}
	}

	/// <summary>
	/// Sets only the x position of the twenty shelf books; rotations and mainBook are not touched.
	/// </summary>
	private void SetBooksCorrect()
	{
		books[0].localPosition = new Vector3(posIn, books[0].localPosition.y, books[0].localPosition.z);
		books[1].localPosition = new Vector3(posIn, books[1].localPosition.y, books[1].localPosition.z);
		books[2].localPosition = new Vector3(posIn, books[2].localPosition.y, books[2].localPosition.z);
		books[3].localPosition = new Vector3(posIn, books[3].localPosition.y, books[3].localPosition.z);
		books[4].localPosition = new Vector3(posIn, books[4].localPosition.y, books[4].localPosition.z);
		books[5].localPosition = new Vector3(posIn, books[5].localPosition.y, books[5].localPosition.z);
		books[6].localPosition = new Vector3(posIn, books[6].localPosition.y, books[6].localPosition.z);
		books[7].localPosition = new Vector3(posIn, books[7].localPosition.y, books[7].localPosition.z);
		books[8].localPosition = new Vector3(posIn, books[8].localPosition.y, books[8].localPosition.z);
		books[9].localPosition = new Vector3(posIn, books[9].localPosition.y, books[9].localPosition.z);
		books[10].localPosition = new Vector3(posIn, books[10].localPosition.y, books[10].localPosition.z);
		books[11].localPosition = new Vector3(posIn, books[11].localPosition.y, books[11].localPosition.z);
		books[12].localPosition = new Vector3(posIn, books[12].localPosition.y, books[12].localPosition.z);
		books[13].localPosition = new Vector3(posIn, books[13].localPosition.y, books[13].localPosition.z);
		books[14].localPosition = new Vector3(posIn, books[14].localPosition.y, books[14].localPosition.z);
		books[15].localPosition = new Vector3(posIn, books[15].localPosition.y, books[15].localPosition.z);
		books[16].localPosition = new Vector3(posIn, books[16].localPosition.y, books[16].localPosition.z);
		books[17].localPosition = new Vector3(posIn, books[17].localPosition.y, books[17].localPosition.z);
		books[18].localPosition = new Vector3(posIn, books[18].localPosition.y, books[18].localPosition.z);
		books[19].localPosition = new Vector3(posIn, books[19].localPosition.y, books[19].localPosition.z);
	}

	/// <summary>
	/// Has no effect once finished is past 0. It counts only books whose x equals posIn exactly, as
	/// the snaps in MovingBooks, SetOtherBooks and ResetBooks set it.
	/// </summary>
	private void CheckResult()
	{
		if (finished == 0)
		{
			booksCorrect = 0;

			foreach (Transform book in books)
			{
				if (book.localPosition.x == posIn)
				{
					booksCorrect++;
				}
			}

			if (mainBook.localPosition.x == posIn)
			{
				booksCorrect++;
			}
			// 21 is the twenty shelf books plus mainBook.
			if (booksCorrect == 21)
			{
				finished = 1;
				print("Puzzle Finished!");
				glowBit.gameObject.SetActive(false);
				cursor.gameObject.SetActive(false);
				audioSource.PlayOneShot(bookOut);
			}
			else
			{
				// Without a win, clearing moveBooks lets Controlling run again. On a win it is
				// left true, so input stays off for the ending.
				moveBooks = false;
			}
		}
	}

	/// <summary>
	/// Sets finished to 3 at once, and BookFellWait switches cameras and saves state 2 after its
	/// delay.
	/// </summary>
	private void PuzzleFinished()
	{
		StartCoroutine(BookFellWait());
		finished = 3;
	}

	/// <summary>
	/// Steps the ending through finished 3, 4, 5 and 6, each step waiting for a text line or a key
	/// press.
	/// </summary>
	private void EndingText()
	{
		if (finished == 3 && textBox.currentLine == 545)
		{
			textBox.currentLine = 508;
			pauze.pauzeOn();
			keyAnim.speed = 1;

			activateText.startLine = 546;
			activateText.endLine = 546;
			activateText.scrollingText = false;

			finished = 4;
			playerAnim.SetBool("PickingUp", true);
		}

		if (finished == 4)
		{
			// A normalizedTime above 1 on layer 0 means the key animation has played through once,
			// and only then does a key press continue.
			if (keyAnim.GetCurrentAnimatorStateInfo(0).normalizedTime > 1f)
			{
				if (Input.GetKeyDown(settings.keys["Action"]) || Input.GetKeyDown(settings.keys["Cancel"]))
				{
					finished = 5;
					activateText.ActivateText();
					endCam.SetActive(false);
					gameCam.SetActive(true);

					audioSource.PlayOneShot(takeKey);
				}
			}
		}

		if (finished == 5 && textBox.currentLine == 547)
		{
			textBox.currentLine = 508;
			pauze.pauzeOn();
			finished = 6;
			playerAnim.SetBool("PickingUp", false);
			StartCoroutine(StandUp());

			interactor.GetComponent<ActivateTextAtLine>().startLine = 536;
			interactor.GetComponent<ActivateTextAtLine>().endLine = 536;
		}
	}

    /// <summary>
    /// The half-second delay keeps input, glow and cursor off while the camera change settles.
    /// </summary>
    private IEnumerator WaitToStart()
    {
		yield return new WaitForSeconds(0.5f);
		puzzleActive = true;
		glowBit.gameObject.SetActive(true);
		cursor.gameObject.SetActive(true);
	}

	/// <summary>
	/// Switches cameras after 0.1 seconds, then after another 0.1 seconds unpauses and puts the
	/// books back in the starting layout.
	/// </summary>
	private IEnumerator Stopping()
	{
		yield return new WaitForSeconds(0.1f);
		puzzleCam.SetActive(false);
		gameCam.SetActive(true);
		yield return new WaitForSeconds(0.1f);
		pauze.pauzeOff();
		ResetBooks();
	}

	private IEnumerator StandUp()
	{
		yield return new WaitForSeconds(0.5f);
		pauze.pauzeOff();
	}

	/// <summary>
	/// Waits 0.8 seconds after the fall, then saves the solved state and shows the ending camera
	/// and text.
	/// </summary>
	private IEnumerator BookFellWait()
	{
		yield return new WaitForSeconds(0.8f);
		ProgressManager.instance.data.libraryPuzzleState = 2;

		puzzleCam.SetActive(false);
		endCam.SetActive(true);
		activateText.ActivateText();
	}
}
