/*
 * Drives a note scene from the dialogue position. Activate pauses the game and starts the text.
 * Update then watches the text box's current line and advances fase one step at a time: at 110 it
 * switches to this object's camera, at 111 it dims and shows the note, and at 112 it hides the
 * note. At 113 it restores the main camera, unpauses and calls SetNote on the player. Each step
 * needs the matching fase, so a line that stays current acts once and the lines must be reached in
 * order.
 */
using UnityEngine;

public class BottleDialogue : MonoBehaviour 
{
	public GameObject mainCamera;
	public GameObject myCamera;
	public GameObject noteText;
	public GameObject noteTextFrench;
	public GameObject noteTextItalian;
	public GameObject noteTextJapanese;
	private PauzeGame pauze;
	private TextBoxManager textBox;
	private int fase = 0;
	public Animator fadeAnim;
	private Settings settings;

	// Use this for initialization
	void Start () 
	{
		pauze = GameObject.FindWithTag ("PersistenceManager").GetComponent<PauzeGame> ();
		textBox = GameObject.FindWithTag ("Player").GetComponentInChildren<TextBoxManager> ();
		settings = GameObject.FindWithTag ("PersistenceManager").GetComponent<Settings> ();
	}

	// Update is called once per frame
	void Update () 
	{
		if(textBox.currentLine == 110 && fase == 0)
		{
			Interaction01();
			fase = 1;
		}
		if(textBox.currentLine == 111 && fase == 1)
		{
			Interaction02();
			fase = 2;
		}
		if(textBox.currentLine == 112 && fase == 2)
		{
			fase = 3;
			InteractionEnd();
		}
		if(textBox.currentLine == 113 && fase == 3)
		{
			fase = 0;
			myCamera.SetActive(false);
			mainCamera.SetActive(true);
			pauze.pauzeOff();
			GameObject.FindWithTag("Player").GetComponent<NoteProgress>().SetNote();
		}
	}

	public void Activate()
	{
		pauze.pauzeOn ();
		GetComponent<ActivateTextAtLine> ().ActivateText ();
	}

	private void Interaction01()
	{
		myCamera.SetActive(true);
		mainCamera.SetActive(false);
	}
	
	private void Interaction02()
	{
		fadeAnim.SetBool("Dimmed", true);
		// Only languages 0 to 3 show a note, and the same index picks the note that InteractionEnd
		// hides.
		if(settings.language == 0)
		{
			noteText.SetActive(true);
		}
		else if(settings.language == 1)
		{
			noteTextFrench.SetActive(true);
		}
		else if(settings.language == 2)
		{
			noteTextItalian.SetActive(true);
		}
		else if(settings.language == 3)
		{
			noteTextJapanese.SetActive(true);
		}
	}
	
	private void InteractionEnd()
	{
		fadeAnim.SetBool("Dimmed", false);
		if(settings.language == 0)
		{
			noteText.SetActive(false);
		}
		else if(settings.language == 1)
		{
			noteTextFrench.SetActive(false);
		}
		else if(settings.language == 2)
		{
			noteTextItalian.SetActive(false);
		}
		else if(settings.language == 3)
		{
			noteTextJapanese.SetActive(false);
		}
	}
}
