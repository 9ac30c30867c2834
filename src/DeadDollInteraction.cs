using UnityEngine;

public class DeadDollInteraction : MonoBehaviour 
{
	public GameObject theCamera;
	public GameObject mainCamera;
	private TextBoxManager textBox;
	private PauzeGame pauze;
	public bool activated = false;
	public GameObject graphics;

	// Use this for initialization
	void Start () 
	{
		textBox = GameObject.FindWithTag ("Player").GetComponentInChildren<TextBoxManager> ();
		pauze = GameObject.FindWithTag ("PersistenceManager").GetComponent<PauzeGame> ();
		if (ProgressManager.instance.data.epicenter) 
		{
			graphics.SetActive(false);
			gameObject.SetActive(false);
		}
	}
	
	// Update is called once per frame
	void Update () 
	{
		if(activated)
		{
			// Checking the camera's state makes each switch happen once, even though the line
			// stays current for many frames.
			if(textBox.currentLine == 38 && theCamera.activeSelf == false)
			{
				Interaction01();
			}
			if(textBox.currentLine == 40 && theCamera.activeSelf == true)
			{
				InteractionEnd();
			}
		}
	}

	private void Interaction01()
	{
		theCamera.SetActive(true);
		mainCamera.SetActive(false);
	}

	private void InteractionEnd()
	{
		mainCamera.SetActive(true);
		theCamera.SetActive(false);
		pauze.pauzeOff();
		activated = false;
	}
}
