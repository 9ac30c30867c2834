using UnityEngine;
using System.Collections;
using UnityEngine.UI;

public class NightWatchRoom : MonoBehaviour {

	public Image background01;
	public Image background02;
	public Sprite image01;
	public Sprite image02;
	public Animator blackBars;
	private PauzeGame pauze;
	private TextBoxManager textBox;
	private bool active;
	private Animator playerAnim;
	public GameObject hatObj;
	private Transform alisaHand;
	public ActivateTextAtLine glassCase;

	public AudioSource audioSource;
	public AudioClip glassBreak;
	public GameObject glassGround;

	// Use this for initialization
	void Start () {
		pauze = GameObject.FindWithTag ("PersistenceManager").GetComponent<PauzeGame> ();
		textBox = GameObject.FindWithTag ("Player").GetComponentInChildren<TextBoxManager> ();
		// The hand bone is found by its full hierarchy path, so the player rig must keep exactly
		// these object names.
		alisaHand = GameObject.Find ("AlisaController/Alisa/Armature/Spine02_Bone/Spine01_Bone/LeftShoulder_Bone/LeftUpperArm_Bone/LeftLowerArm_Bone/LeftHand_Bone").transform;
		playerAnim = GameObject.FindWithTag ("Player").GetComponentInChildren<Animator> ();

		if (ProgressManager.instance.data.babaEscaped == true) {
			background01.sprite = image01;
			background02.sprite = image02;
			glassCase.startLine = 333;
			glassCase.endLine = 333;
			glassGround.SetActive (true);
		}
	
	}
	
	// Update is called once per frame
	void Update () {
	
		if (textBox.currentLine == 17 && active == false) {
			textBox.currentLine = 19;
			active = true;
			StartCoroutine (Cutscene ());
		}

		// Reapplies the pause on any frame where it was lifted while the cutscene is active.
		if (active && pauze.pauzed == false) {
			pauze.pauzeOn();
		}
	}

	IEnumerator Cutscene(){

		yield return new WaitForSeconds (0.2f);

		blackBars.SetBool ("Fade", true);
		playerAnim.SetTrigger ("Cutscene04");


		yield return new WaitForSeconds(0.15f);

		hatObj.transform.SetParent (alisaHand);
		hatObj.transform.localPosition = new Vector3 (0.00068f, 0.00043f, 0.0009f);
		hatObj.transform.localEulerAngles = new Vector3 (-8.772f, 189.791f, 60.571f);
		hatObj.SetActive (true);


		// The break sound plays 4.0 s after the cutscene starts, after waits of 0.2, 0.15 and 3.65
		// s.
		yield return new WaitForSeconds(3.65f);

		print ("SOUND");
		audioSource.PlayOneShot (glassBreak);

		background01.sprite = image01;
		background02.sprite = image02;
		ProgressManager.instance.data.babaEscaped = true;
		glassGround.SetActive (true);


		yield return new WaitForSeconds (0.15f);
		Destroy (hatObj);

		yield return new WaitForSeconds (2.6f);
		// active is cleared 0.3 s before pauzeOff, so Update stops re-pausing before the pause is
		// lifted.
		active = false;		
		blackBars.SetBool ("Fade", false);

		yield return new WaitForSeconds(0.3f);
		glassCase.startLine = 333;
		glassCase.endLine = 333;
		pauze.pauzeOff ();

	}
}
