/*
 * Runs a first-launch language prompt and, when an Xbox controller is found, a control-scheme
 * prompt, then fades into MainMenu. WaitAMoment reads Settings.newSettings to decide whether to
 * skip the prompt entirely. A language button writes Settings.language, and after a short pause
 * CheckXboxController either shows the controller screen or saves and leaves. On the controller
 * screen, Update applies keyboard or Xbox bindings through Settings, which save, and MoveOn loads
 * the menu.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.SceneManagement;
using UnityEngine.EventSystems;

public class LanguageStartScreen : MonoBehaviour
{
	GameObject fadeImage;
	Animator fadeControl;
	bool locked;
	Settings settings;
	
	public GameObject englishButton;
	public GameObject languageScreen;
	public GameObject controllerScreen;
	public GameObject loadingText;
	/// <summary>
	/// Set once a control scheme is chosen, so presses in later frames can't re-run the bindings or
	/// start a second MoveOn.
	/// </summary>
	bool end;
	AudioSource audioSource;
	public AudioClip confirmSound;
	
    // Start is called before the first frame update
    void Start()
    {
		fadeImage = GameObject.FindWithTag("FadeEffect");
		fadeControl = fadeImage.GetComponent<Animator>();
		settings = GameObject.Find("ScenePersistenceManager").GetComponent<Settings>();
		audioSource = GetComponent<AudioSource>();
		Cursor.lockState = CursorLockMode.Locked;
		Cursor.visible = false;
		StartCoroutine(WaitAMoment());

	}

	void Update()
	{
		// Both the inner if and its else-if sit under this guard. Keys are read only while the
		// controller screen is up and nothing is chosen yet: Return, Space, Escape or Left Ctrl
		// pick keyboard, and joystick buttons 7 or 9 pick Xbox.
		if(controllerScreen.activeSelf && end == false)
		if(Input.GetKeyDown(KeyCode.Return) || Input.GetKeyDown(KeyCode.Space) || Input.GetKeyDown(KeyCode.Escape) || Input.GetKeyDown(KeyCode.LeftControl))
		{
			end = true;
			settings.StartSetToDefault();
			StartCoroutine(MoveOn());
			audioSource.PlayOneShot(confirmSound);
			print("set default keyboard");
		}
		else if(Input.GetKeyDown(KeyCode.JoystickButton7) || Input.GetKeyDown(KeyCode.JoystickButton9))
		{
			end = true;
			settings.StartSetToXbox();
			StartCoroutine(MoveOn());
			audioSource.PlayOneShot(confirmSound);
			print("set default xbox");
		}
	}
	
	IEnumerator Questions (){
		yield return new WaitForSeconds(.6f);
		EventSystem.current.SetSelectedGameObject(englishButton);
	}
	
	IEnumerator SkippingToGame()
	{
		yield return new WaitForSeconds(.5f);
		SceneManager.LoadScene("MainMenu");
	}

	public void SetEnglish(){
		PlayerPrefs.GetInt("Language",0);
		// The four handlers use 0 English, 1 French, 2 Italian and 3 Japanese; Settings.Update
		// wraps anything above 3 back to 0.
		settings.language = 0;
		EventSystem.current.SetSelectedGameObject(null);
		audioSource.PlayOneShot(confirmSound);
		StartCoroutine(SmallBreak());
	}

	public void SetFrench(){
		PlayerPrefs.GetInt("Language",1);
		settings.language = 1;
		EventSystem.current.SetSelectedGameObject(null);
		audioSource.PlayOneShot(confirmSound);
		StartCoroutine(SmallBreak());
	}

	public void SetItalian(){
		PlayerPrefs.GetInt("Language",2);
		settings.language = 2;
		EventSystem.current.SetSelectedGameObject(null);
		audioSource.PlayOneShot(confirmSound);
		StartCoroutine(SmallBreak());
	}

	public void SetJapanese(){
		PlayerPrefs.GetInt("Language",3);
		settings.language = 3;
		EventSystem.current.SetSelectedGameObject(null);
		audioSource.PlayOneShot(confirmSound);
		StartCoroutine(SmallBreak());
	}

	void CheckXboxController(){
		// The Xbox check runs only off the macOS player and looks only at the first joystick name,
		// ignoring case. Every other path saves straight away and goes to the menu.
		if(Application.platform != RuntimePlatform.OSXPlayer){
			string[] controllerNames = Input.GetJoystickNames();
			if(controllerNames.Length > 0){
				if(controllerNames[0].ToLower().Contains("xbox")){
					languageScreen.SetActive(false);
					controllerScreen.SetActive(true);
					print("found xbox controller");
				}else{
					settings.SaveSettings();
					StartCoroutine(MoveOn());
					print("moved on");
				}
			}else{
				settings.SaveSettings();
				StartCoroutine(MoveOn());
				print("moved on");
			}
		}else{
			settings.SaveSettings();
			StartCoroutine(MoveOn());
			print("moved on");
		}
	}
	
	IEnumerator MoveOn()
	{
		// Takes about one second in all: fade out, show the loading text halfway through, then
		// load MainMenu.
		fadeControl.SetBool("Fade", true);
		yield return new WaitForSeconds(.5f);
		loadingText.SetActive(true);
		yield return new WaitForSeconds(.5f);
		SceneManager.LoadScene("MainMenu");
	}

	IEnumerator SmallBreak()
	{
		yield return new WaitForSeconds(.1f);
		CheckXboxController();
	}
	
	IEnumerator WaitAMoment()
	{
		yield return new WaitForSeconds(.25f); 
		// True means an earlier run already showed the prompt, so it goes straight to MainMenu.
		// Otherwise it fades in, focuses the English button after 0.6 s and sets the flag, which
		// the SaveSettings calls made after a choice then persist.
		if(settings.newSettings == true){
			StartCoroutine(SkippingToGame());
			print("found NewSettings");
			loadingText.SetActive(true);
		}else{
		fadeControl.SetBool("Fade", false);
		StartCoroutine(Questions());
		settings.newSettings = true;
		}
	}
}
