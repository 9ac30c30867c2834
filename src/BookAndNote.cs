using UnityEngine;
using System.Collections;

public class BookAndNote : MonoBehaviour 
{
	public GameObject mainCamera;
	public GameObject myCamera;
	public GameObject noteText;
	public GameObject noteTextFrench;
	public GameObject noteTextItalian;
	public GameObject noteTextJapanese;
	private PauzeGame pauze;
	private TextBoxManager textBox;
	/// <summary>
	/// 0 waits for a trigger line, 1 means the note is shown, and 2 means Ending is running.
	/// </summary>
	private int fase = 0;
	public Animator fadeAnim;
	private Interaction interaction;
	private EquipmentMenu equipMenu;
	private Settings settings;
	public Transform bookItem;
	private ActivateTextAtLine activateText;

	// Use this for initialization
	void Start () 
	{
		pauze = GameObject.FindWithTag ("PersistenceManager").GetComponent<PauzeGame> ();
		textBox = GameObject.FindWithTag ("Player").GetComponentInChildren<TextBoxManager> ();
		interaction = GameObject.FindWithTag ("RayCastPoint").GetComponent<Interaction> ();
		equipMenu = GameObject.FindWithTag ("PlayerUI").GetComponent<EquipmentMenu> ();
		settings = GameObject.FindWithTag ("PersistenceManager").GetComponent<Settings> ();
		activateText = GetComponent<ActivateTextAtLine>();
		if(ProgressManager.instance.data.eliseQuest == 2 || ProgressManager.instance.data.eliseQuest == 5)
		{
			transform.position = new Vector3(2.073f, -8.375f, 36.58f);
			bookItem.GetComponent<BoxCollider>().enabled = false;
			activateText.startLine = 442;
			activateText.endLine = 442;

			if(ProgressManager.instance.data.redWoodenBookTaken)
			{
				activateText.startLine = 444;
				activateText.endLine = 444;
			}
		}
	}

	// Update is called once per frame
	void Update () 
	{
		// Re-applies the pause every frame while the note sequence runs, so the game stays paused
		// until Ending returns fase to 0.
		if(fase > 0 && pauze.pauzed == false)
		{
			pauze.pauzeOn();
		}
		if(fase == 0)
		{
			if(textBox.currentLine == 441 || textBox.currentLine == 443 || textBox.currentLine == 445)
			{
				fase = 1;
				fadeAnim.SetBool("Dimmed", true);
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
				// Returning skips the fase 1 check in the same frame, so the key press that
				// advanced the dialogue cannot also close the note.
				return;
			}
		}
		if(fase == 1)
		{
			if(Input.GetKeyDown(settings.keys["Action"]) || Input.GetKeyDown(settings.keys["Cancel"]))
			{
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
				fadeAnim.SetBool("Dimmed", false);
				StartCoroutine(Ending());
				fase = 2;
				textBox.currentLine = 419;
			}
		}
	}

	public void Activate()
	{
		activateText.ActivateText();
		myCamera.SetActive(true);
		mainCamera.SetActive(false);
	}

	IEnumerator Ending()
	{
		yield return new WaitForSeconds (0.6f);
		myCamera.SetActive(false);
		mainCamera.SetActive(true);
		if(ProgressManager.instance.data.redWoodenBookTaken)
		{
			fase = 0;
			pauze.pauzeOff();
		}
		else
		{
			fase = 0;
			pauze.pauzeOff();
			yield return new WaitForSeconds (0.01f);
			bookItem.GetComponent<ItemIdentity>().StartWoodenBookPickUp();
			ProgressManager.instance.data.redWoodenBookTaken = true;
			activateText.startLine = 444;
			activateText.endLine = 444;
		}
	}
}
