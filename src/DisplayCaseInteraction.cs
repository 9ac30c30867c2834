using UnityEngine;
using UnityEngine.SceneManagement;

public class DisplayCaseInteraction : MonoBehaviour 
{
	public GameObject background;
	public GameObject theCamera;
	public GameObject mainCamera;
	public GameObject noteText;
	public GameObject noteTextFrench;
	public GameObject noteTextItalian;
	public GameObject noteTextJapanese;
	private TextBoxManager textBox;
	private PauzeGame pauze;
	private bool start = false;
	private Settings settings;

	// Use this for initialization
	void Awake () 
	{
		textBox = GameObject.FindWithTag ("Player").GetComponentInChildren<TextBoxManager> ();
		pauze = GameObject.FindWithTag ("PersistenceManager").GetComponent<PauzeGame> ();
		settings = GameObject.FindWithTag ("PersistenceManager").GetComponent<Settings> ();
	}
	
	// Update is called once per frame
	void Update () 
	{
		if(textBox.currentLine == 13)
		{
			Interaction01();
		}
		if(textBox.currentLine == 16)
		{
			Interaction02();
		}
		if(textBox.currentLine == 17)
		{
			Interaction03();
		}
		if(textBox.currentLine == 18)
		{
			InteractionEnd();
		}
	}

	private void Interaction01()
	{
		if(!start)
		{
			// Looked up here while the main camera is still active, since FindWithTag does not
			// return inactive objects. InteractionEnd relies on this cached reference after the
			// camera has been turned off.
			mainCamera = GameObject.FindWithTag ("MainCamera");
			theCamera.SetActive(true);
			mainCamera.SetActive(false);
			start = true;
		}
	}

	private void Interaction02()
	{
		GameObject.FindWithTag ("FadeEffect").GetComponent<Animator> ().SetBool ("Dimmed", true);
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
	
	private void Interaction03()
	{
		GameObject.FindWithTag ("FadeEffect").GetComponent<Animator> ().SetBool ("Dimmed", false);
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

	private void InteractionEnd()
	{
		start = false;
		mainCamera.SetActive(true);
		theCamera.SetActive(false);
		pauze.pauzeOff();
		GameObject.FindWithTag ("Player").GetComponent<NoteProgress> ().SetNote ();
		this.enabled = false;
	}
}
