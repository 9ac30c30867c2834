/*
 * Runs the in-game pause menu. It closes itself, opens the game-settings and button-config panels,
 * toggles values on the shared Settings component, and quits to the splash scene. Start looks up
 * its collaborators by tag or name. Update polls the cancel key through Cancel, redraws the
 * settings indicators through ShowSettings, and keeps the controller-layout visuals in step with
 * Settings. Button handlers change Settings and set menuDepth, which Cancel reads to decide which
 * layer to back out of and what to save. The locked flag gates Cancel and the settings handlers;
 * DoubleTabBlock clears it 0.1 seconds after a toggle.
 */
using UnityEngine;
using System.Collections;
using UnityEngine.UI;
using UnityEngine.EventSystems;
using UnityEngine.SceneManagement;

public class PauseMenu : MonoBehaviour
{
	/// <summary>
	/// Animator whose "Fade" bool QuitButton sets to true before the 1.5 second wait in QuitGame.
	/// </summary>
	public Animator fadeEffect;

	EquipmentMenu playerUI;

	AudioSource audioSource;
	public AudioClip confirmSound;
	public AudioClip cancelSound;

	public AudioClip errorSound;

	/// <summary>
	/// While true, Cancel and the settings handlers do nothing. Toggles set it and DoubleTabBlock
	/// clears it 0.1 seconds later. QuitButton also sets it, and nothing here clears it afterwards
	/// because the scene is replaced.
	/// </summary>
	public bool locked = false;

	public GameObject resumeButton;
	public GameObject gameSettingsButton;
	public GameObject buttonConfigButton;
	public GameObject quitButton;

	public GameObject vsyncButton;

	public GameObject gameSettingsBackground;
	public GameObject ButtonConfigBackground;

	public GameObject vsyncDot;
	public GameObject tipsDot;

	public GameObject FPSDot;

	public GameObject fullscreenDot;

	public GameObject voiceText; 

	public GameObject fullscreenButton;

	public GameObject voiceButton;

	public GameObject renderButton;

	public Sprite off; 
	public Sprite english;
	public Sprite japanese;
	public Sprite french;
	public Sprite italian;
	public Image controlText;
	public Sprite tank;
	public Sprite modern;

	public Image renderText;
	public Sprite x1;
	public Sprite x2;

	PauzeGame pauze;
	/// <summary>
	/// The open layer as Cancel reads it: 0 is the top level, 1 game settings, 2 button config, 10
	/// a console controls screen.
	/// </summary>
	int menuDepth;
	Settings settingsManager;

	Interaction interact;

	public Image musicPercentage;

	/// <summary>
	/// Indexed by settingsManager.musicVolume every frame, so that value must stay between 0 and
	/// vol.Length - 1.
	/// </summary>
	public Sprite[] vol;

	/// <summary>
	/// The button-config panel being shown: 1 is the Xbox panel, 0 the custom panel. It is seeded
	/// from buttonMapping when the config opens, and ButtonTypeSwitch flips it without writing back
	/// to Settings.
	/// </summary>
	int buttonView;

	public GameObject xboxButton;
	public GameObject customButton;

	public GameObject xboxBackground;
	public GameObject customBackground;

	public GameObject controllerTypeButton;

	public GameObject noControllerOverlay;

	public bool buttonPressed;

	public GameObject typeA;
	public GameObject typeB;
	public GameObject lineA;
	public GameObject lineB;

	KeyBindScript keyBind;

	/// <summary>
	/// Scratch state for the depth-2 cancel check. count is the loop position and is reset to 0
	/// after the loop. nope records that a binding read "None" and is cleared once the error sound
	/// plays.
	/// </summary>
	int count; 
	bool nope;

	Button controlsButton; 

	/// <summary>
	/// One screen per console type. Both open and close use consoleType - 1, so type 1 maps to
	/// element 0.
	/// </summary>
	public GameObject[] consoleControlsScreen;

	LanguageChangingSprite controlsButtonLang;

	/// <summary>
	/// Each array needs at least four entries, read in the order English, French, Italian,
	/// Japanese. lang01 supplies the normal sprites and lang02 the highlighted ones.
	/// </summary>
	public Sprite[] lang01;
	public Sprite[] lang02;

	void Start () 
	{
		// Each lookup requires its tagged or named object to exist when Start runs, or the chained
		// GetComponent call throws.
		audioSource = GameObject.FindWithTag("PlayerUI").GetComponent<AudioSource>(); 

		settingsManager = GameObject.Find("ScenePersistenceManager").GetComponent<Settings>();

		pauze = GameObject.FindWithTag("PersistenceManager").GetComponent<PauzeGame>();

		playerUI = GameObject.FindWithTag("PlayerUI").GetComponent<EquipmentMenu>();

		interact = GameObject.FindWithTag("RayCastPoint").GetComponent<Interaction>();

		keyBind = customBackground.GetComponent<KeyBindScript>();

		settingsManager.CheckControlType();

		// On a non-zero console type the controls button takes its language sprites from lang01
		// and lang02. On type 0 the sprites already on the component are kept.
		if (settingsManager.consoleType > 0)
		{
			controlsButton = buttonConfigButton.GetComponent<Button>();
			controlsButtonLang = controlsButton.GetComponent<LanguageChangingSprite>(); 

			controlsButtonLang.normalEnglish = lang01[0]; 
			controlsButtonLang.french = lang01[1]; 
			controlsButtonLang.italian = lang01[2]; 
			controlsButtonLang.japanese = lang01[3]; 
			controlsButtonLang.highlightEnglish = lang02[0]; 
			controlsButtonLang.highlightFrench = lang02[1]; 
			controlsButtonLang.highlightItalian = lang02[2]; 
			controlsButtonLang.highlightJapanese = lang02[3]; 
		}

	}

	void Update ()
	{
		Cancel();

		ShowSettings();



		// If Cancel closed the menu earlier in this call, isActiveAndEnabled is now false. This
		// block is then skipped, so it does not overwrite the stopTip01 = false that Cancel just
		// wrote.
		if (isActiveAndEnabled == true)
		{
			// While the menu is open, the equipment menu is forced shut whenever the player UI
			// reports it may not be opened.
			if (playerUI.canOpenMenu == false && interact.equipmentMenu.activeSelf == true)
			{
				interact.equipmentIconHolder.SetActive(false);
				interact.equipmentMenu.SetActive(false);
				interact.MenuCameraOff();
				print ("turned of the damn menu");
			}



			GameObject.FindWithTag ("Player").GetComponentInChildren <TextBoxManager> ().stopTip01 = true;
		}

		// Deactivating the object stops further Update calls, so this close runs once per opening
		// while the flag stays true.
		if(playerUI.disablePauseMenu == true)
		{
			TurnOffPauseMenu();
		}

		// xboxType false shows the A layout and line, true shows B. The activeSelf checks call
		// SetActive only when the state differs.
		if (settingsManager.xboxType == false)
		{
			if (typeA.activeSelf == false)
			{
				typeA.SetActive(true);
			}

			if (typeB.activeSelf == true)
			{
				typeB.SetActive(false);
			}

			if (lineA.activeSelf == false)
			{
				lineA.SetActive(true);
			}

			if (lineB.activeSelf == true)
			{
				lineB.SetActive(false);
			}

		}
		else
		{
			if (typeA.activeSelf == true)
			{
				typeA.SetActive(false);
			}

			if (typeB.activeSelf == false)
			{
				typeB.SetActive(true);
			}

			if (lineA.activeSelf == true)
			{
				lineA.SetActive(false);
			}

			if (lineB.activeSelf == false)
			{
				lineB.SetActive(true);
			}


		}

		// Marks the active mapping in green (0, 236, 41). buttonMapping 0 marks the custom button;
		// any other value marks the Xbox button.
		if (settingsManager.buttonMapping == 0)
		{

			customButton.GetComponent<Image>().color = new Color32(0, 236, 41, 255);

			xboxButton.GetComponent<Image>().color = new Color(1,1,1,1);

		}
		else
		{
			xboxButton.GetComponent<Image>().color = new Color32(0, 236, 41, 255);

			customButton.GetComponent<Image>().color = new Color(1,1,1,1);
		}


		musicPercentage.sprite = vol[settingsManager.musicVolume];
	}

	void ShowSettings()
	{
		if (gameSettingsBackground == isActiveAndEnabled)
		{
			if (settingsManager.showFPS == true)
			{
				FPSDot.SetActive(true);
			}
			else
			{
				FPSDot.SetActive(false);
			}

			if (settingsManager.vsync == true)
			{
				vsyncDot.SetActive(true);
			}
			else
			{
				vsyncDot.SetActive(false);
			}

			if (settingsManager.showTips == true)
			{
				tipsDot.SetActive(true);
			}
			else
			{
				tipsDot.SetActive(false);
			}

			if (settingsManager.fullscreen == true)
			{
				fullscreenDot.SetActive(true);
			}
			else
			{
				fullscreenDot.SetActive(false);
			}

			// Only voice values 0 and 1 have a sprite here; for any other value the previous
			// sprite stays.
			if (settingsManager.voice == 0)
			{
				voiceText.GetComponent<Image>().sprite = english;
			}
			else if (settingsManager.voice == 1)
			{
				voiceText.GetComponent<Image>().sprite = off;
			}

			// The inequality checks skip the assignment when the sprite already matches, so the
			// sprite is rewritten only on a change.
			if (controlText.sprite != tank && settingsManager.controlType == false)
			{
				controlText.sprite = tank;
			}
			else if (controlText.sprite != modern && settingsManager.controlType == true)
			{
				controlText.sprite = modern;
			}

			if (renderText.sprite != x1 && settingsManager.rendering == false)
			{
				renderText.sprite = x1;
			}
			else if (renderText.sprite != x2 && settingsManager.rendering == true)
			{
				renderText.sprite = x2;
			}
		}
	}

	public void GameSettingsButton()
	{
		if(locked == false)
		{
			// Selection is cleared before the panel opens and then moved to the vsync button, so
			// navigation starts inside the settings panel.
			EventSystem.current.SetSelectedGameObject(null);
			
			gameSettingsBackground.SetActive(true);
			
			EventSystem.current.SetSelectedGameObject(vsyncButton);
			
			audioSource.PlayOneShot(confirmSound, 1.0f);
			
			menuDepth = 1;
		}
	}
	public void ButtonConfigButton()
	{



		if (locked == false)
		{
			if (settingsManager.consoleType == 0)
			{
				EventSystem.current.SetSelectedGameObject(null);

				// The view starts from the saved mapping. Reopening therefore shows the panel last
				// chosen through SetDefaultXboxControls or SetCustomControls.
				buttonView = settingsManager.buttonMapping;

				settingsManager.CheckControlType();



				if (buttonView == 1)
				{

					xboxButton.SetActive(true);
					xboxBackground.SetActive(true);
					
					customButton.SetActive(false);
					customBackground.SetActive(false);
					
				}
				else if (buttonView == 0)
				{
					
					xboxButton.SetActive(false);
					xboxBackground.SetActive(false);
					
					customButton.SetActive(true);
					customBackground.SetActive(true);
				}
				ButtonConfigBackground.SetActive(true);

				if (buttonView == 1)
				{
					EventSystem.current.SetSelectedGameObject(xboxButton);
				}
				else if (buttonView == 0)
				{
					EventSystem.current.SetSelectedGameObject(customButton);
				}

				audioSource.PlayOneShot(confirmSound, 1.0f);


				menuDepth = 2;
			}
            else
            {
				// Any non-zero console type shows its fixed controls screen instead of the
				// rebinding panels; that method sets menuDepth to 10.
				OpenConsoleButtonScreen(); 
            }
		}
		

	}
	public void VsyncButton()
	{
		if(locked == false)
		{
			settingsManager.vsync = !settingsManager.vsync;
			
			audioSource.PlayOneShot(confirmSound, 1.0f);
			
			// A second press within 0.1 seconds is ignored until DoubleTabBlock clears the lock,
			// so the toggle is not flipped straight back.
			locked = true;
			
			StartCoroutine(DoubleTabBlock());
		}
	}
	public void FPSButton()
	{
		if(locked == false)
		{
			settingsManager.showFPS = !settingsManager.showFPS;
			
			audioSource.PlayOneShot(confirmSound, 1.0f);
			
			locked = true;
			
			StartCoroutine(DoubleTabBlock());
		}
	}
	public void TipsButton()
	{
		if(locked == false)
		{
			settingsManager.showTips = !settingsManager.showTips;
			
			audioSource.PlayOneShot(confirmSound, 1.0f);
			
			locked = true;
			
			StartCoroutine(DoubleTabBlock());
		}
	}
	public void FullscreenButton()
	{
		if(locked == false)
		{					
			// Changes Screen.fullScreen directly. The fullscreen dot in ShowSettings reads
			// settingsManager.fullscreen instead.
			Screen.fullScreen = !Screen.fullScreen;
			
			audioSource.PlayOneShot(confirmSound, 1.0f);
			
			locked = true;
			
			StartCoroutine(DoubleTabBlock());
		}
	}

	public void VoiceButton()
	{
		if(locked == false)
		{		
			settingsManager.voice++;
			
			audioSource.PlayOneShot(confirmSound, 1.0f);
			
			locked = true;
			
			StartCoroutine(DoubleTabBlock());
		}

	}

	public void ControlTypeButton()
	{
		if(locked == false)
		{		


			settingsManager.controlType = !settingsManager.controlType;

			
			
			audioSource.PlayOneShot(confirmSound, 1.0f);
			
			locked = true;
			
			StartCoroutine(DoubleTabBlock());
		}
		
	}

	public void RenderButton()
	{
		if(locked == false)
		{		
			settingsManager.rendering = !settingsManager.rendering;
			
			
			
			audioSource.PlayOneShot(confirmSound, 1.0f);
			
			locked = true;
			
			StartCoroutine(DoubleTabBlock());
		}
		
	}
	public void MusicVolumeButton()
	{
		if(locked == false)
		{		
			// Each press lowers musicVolume by one, and Update uses the result as an index into
			// vol.
			settingsManager.musicVolume--;
			
			
			
			audioSource.PlayOneShot(confirmSound, 1.0f);
			
			locked = true;
			
			StartCoroutine(DoubleTabBlock());
		}
	}
	/// <summary>
	/// Ignores locked. It performs the same steps as TurnOffPauseMenu.
	/// </summary>
	public void ResumeButton()
	{
		EventSystem.current.SetSelectedGameObject(null);

		audioSource.PlayOneShot(cancelSound, 1.0f);
		pauze.HardPauzeOff();
		
		playerUI.pauseMenuIsActive = false;
		
		gameObject.SetActive(false);

	}
	public void QuitButton()
	{
		audioSource.PlayOneShot(cancelSound, 1.0f);

		// From here locked stays true, blocking Cancel and the settings handlers while the fade
		// runs and the scene changes.
		locked = true;

		fadeEffect.SetBool("Fade", true);

		// QuitGame runs as a coroutine of this component, so the menu must stay active for its
		// wait to finish.
		StartCoroutine(QuitGame());

		EventSystem.current.SetSelectedGameObject(null);
	}

	public void TurnOffPauseMenu()
	{
		EventSystem.current.SetSelectedGameObject(null);
		
		audioSource.PlayOneShot(cancelSound, 1.0f);
		pauze.HardPauzeOff();
		
		playerUI.pauseMenuIsActive = false;
		
		gameObject.SetActive(false);
	}

	void Cancel()
	{
		if (locked == false)
		{
			if(Input.GetKeyDown (settingsManager.keys["Cancel"]) || Input.GetKeyDown (KeyCode.Escape))
			{
				// These are separate ifs rather than else-ifs, so their order matters. Each deeper
				// branch sets menuDepth to 0 only after the depth-0 check has been passed, so one
				// press backs out a single layer instead of also closing the menu.
				if (menuDepth == 0)
				{
					EventSystem.current.SetSelectedGameObject(null);
					audioSource.PlayOneShot(cancelSound, 1.0f);
					pauze.HardPauzeOff();
					playerUI.pauseMenuIsActive = false;
					gameObject.SetActive(false);

					GameObject.FindWithTag ("Player").GetComponentInChildren <TextBoxManager> ().stopTip01 = false;
				}

				if (menuDepth == 1)
				{
					EventSystem.current.SetSelectedGameObject(null);
					
					settingsManager.SaveSettings();
					settingsManager.SaveAxis();

					
					resumeButton.SetActive(true);
					quitButton.SetActive(true);
					gameSettingsButton.SetActive(true);
					buttonConfigButton.SetActive(true);
					
					ButtonConfigBackground.SetActive(false);
					gameSettingsBackground.SetActive(false);
					
					EventSystem.current.SetSelectedGameObject(gameSettingsButton);
					
					audioSource.PlayOneShot(cancelSound, 1.0f);
					
					menuDepth = 0;
				}
				if (menuDepth == 2)
				{
					// When buttonPushed is true, cancel is skipped: the config panel stays open
					// and nothing is saved.
					if (keyBind.buttonPushed == false)
					{
						foreach(Text textt in keyBind.buttons)
						{
							// Only the first seven entries of keyBind.buttons are checked. For
							// example, a "None" at index 3 turns that label red and keeps the
							// panel open with the error sound, while a "None" at index 7 is
							// ignored.
							if (count < 7)
							{
								if (textt.text == "None")
								{
									nope = true;

									textt.color = new Color32(223,0,0,255);
								}
								else
								{
									// Labels left red by an earlier failed attempt turn white
									// again once they hold a binding.
									if (textt.color == new Color32(223,0,0,255))
									{
										textt.color = new Color(1,1,1,1);
									}
								}
							}
							count++;
						}
						count = 0;

						if (nope == true)
						{
							nope = false;
							audioSource.PlayOneShot(errorSound);
						}
						else
						{
							// Every checked binding is set, so keys are saved through
							// KeyBindScript, then axes and settings, before returning to the top
							// level.
							EventSystem.current.SetSelectedGameObject(null);

							keyBind.SaveKeys();
							
							settingsManager.SaveAxis();
							settingsManager.SaveSettings();
							
							
							resumeButton.SetActive(true);
							quitButton.SetActive(true);
							gameSettingsButton.SetActive(true);
							buttonConfigButton.SetActive(true);
							
							ButtonConfigBackground.SetActive(false);
							gameSettingsBackground.SetActive(false);
							
							EventSystem.current.SetSelectedGameObject(buttonConfigButton);
							
							audioSource.PlayOneShot(cancelSound, 1.0f);
							
							menuDepth = 0;
						}
					}
				}

				// Backing out of a console screen saves, restores the top-level buttons and starts
				// a 0.1 second lock. Selection moves to the controls button last.
				if (menuDepth == 10)
				{


					EventSystem.current.SetSelectedGameObject(null);

					settingsManager.SaveSettings();
					settingsManager.SaveAxis();


					resumeButton.SetActive(true);
					quitButton.SetActive(true);
					gameSettingsButton.SetActive(true);
					buttonConfigButton.SetActive(true);
					
			

					audioSource.PlayOneShot(cancelSound, 1.0f);

					CloseConsoleButtonScreen(); 
					
					menuDepth = 0;

					locked = true;
					StartCoroutine(DoubleTabBlock());
					EventSystem.current.SetSelectedGameObject(buttonConfigButton);
				}
			}
		}

	}

	/// <summary>
	/// After a 1.5 second wait it disables the main camera and destroys the player, UI and manager
	/// objects before loading InfoSplashScreen. ProgressManager.instance must be set at that point.
	/// </summary>
	IEnumerator QuitGame()
	{
		GameObject.FindWithTag("MusicPlayer").GetComponent<MusicPlayer>().StopMusic();

		yield return new WaitForSeconds(1.5f);

		Camera.main.gameObject.SetActive(false);

		Destroy(GameObject.FindWithTag("MusicPlayer"));

		Destroy(ProgressManager.instance.gameObject);
		
		Destroy(GameObject.FindWithTag("Player"));
		
		Destroy(GameObject.FindWithTag("PlayerUIHolder"));
		
		Destroy(GameObject.FindWithTag("RenderTextureSet"));
		
		Destroy(GameObject.Find("MakeUpSet"));

		SceneManager.LoadScene("InfoSplashScreen");


	}

	/// <summary>
	/// Clears locked after 0.1 seconds of scaled time.
	/// </summary>
	IEnumerator DoubleTabBlock()
	{
		yield return new WaitForSeconds(0.1f);
		
		locked = false;
	}

	public void ButtonTypeSwitch()
	{
		
		// Switching happens only when the first joystick's name contains "xbox" in any letter case
		// and the player is not the macOS build; otherwise nothing changes.
		string[] joystickList = Input.GetJoystickNames();
		
		if (joystickList.Length > 0 && joystickList[0].ToLower().Contains("xbox") && Application.platform != RuntimePlatform.OSXPlayer)
		{
			EventSystem.current.SetSelectedGameObject(null);
			
			// buttonView alternates: 0 becomes 1, and 1 becomes 2, which wraps to 0.
			buttonView++;
			
			
			
			
			if (buttonView > 1)
			{
				buttonView = 0;
			}
			
			
			// The Xbox view also shows the controller type button and hides the no-controller
			// overlay; the custom view does the reverse.
			if (buttonView == 1)
			{
				xboxButton.SetActive(true);
				xboxBackground.SetActive(true);
				
				customButton.SetActive(false);
				customBackground.SetActive(false);

				controllerTypeButton.SetActive(true);

				noControllerOverlay.SetActive(false);
				
			}
			else if (buttonView == 0)
			{
				xboxButton.SetActive(false);
				xboxBackground.SetActive(false);
				
				customButton.SetActive(true);
				customBackground.SetActive(true);
				
				controllerTypeButton.SetActive(false);


				noControllerOverlay.SetActive(true);
			}
			
			if (buttonView == 1)
			{
				EventSystem.current.SetSelectedGameObject(xboxButton);
			}
			else if (buttonView == 0)
			{
				EventSystem.current.SetSelectedGameObject(customButton);
			}
		}

	}

	public void XboxControlTypeSwitch()
	{
		// Update reads xboxType each frame to pick the A or B layout, so the visuals follow this
		// toggle on the next frame.
		settingsManager.xboxType = !settingsManager.xboxType;

		if (settingsManager.xboxType == false)
		{
			settingsManager.SetAnalog();
		}
		else
		{
			settingsManager.SetDpad();
		}
	}

	public void PlaySubmitSound()
	{
		audioSource.PlayOneShot(confirmSound);
	}


	public void SetDefaultXboxControls()
	{
		// Does nothing on the macOS player.
		if (Application.platform != RuntimePlatform.OSXPlayer)
		{
			settingsManager.buttonMapping = 1;
			
			audioSource.PlayOneShot(confirmSound);
			
			
			// Rebinds each named action and direction to fixed defaults, leaving Reload and
			// Special unbound.
			settingsManager.keys ["Action"] = KeyCode.JoystickButton0;
			settingsManager.keys ["Cancel"] = KeyCode.JoystickButton1;
			settingsManager.keys ["Sprint"] = KeyCode.JoystickButton2;
			settingsManager.keys ["SwitchWeapon"] = KeyCode.JoystickButton3;
			settingsManager.keys ["Aim"] = KeyCode.JoystickButton5;
			settingsManager.keys ["Submit"] = KeyCode.JoystickButton7;
			settingsManager.keys ["Select"] = KeyCode.JoystickButton6;
			settingsManager.keys ["Reload"] = KeyCode.None;
			settingsManager.keys ["Special"] = KeyCode.None;
			
			settingsManager.keys["Up"] = KeyCode.UpArrow;
			settingsManager.keys["Down"] = KeyCode.DownArrow;
			settingsManager.keys["Left"] = KeyCode.LeftArrow;
			settingsManager.keys["Right"] = KeyCode.RightArrow;
			
			settingsManager.customHorizontalAxis = "1stAxis";
			settingsManager.customVerticalAxis = "2ndAxis";
			
			settingsManager.horizontalAxis = 1;
			settingsManager.verticalAxis = -2; 
			
			
			// The labels are set by hand to mirror the bindings above, so the two must be changed
			// together.
			keyBind.action.GetComponentInChildren<Text>().text = "JS_Button0";
			keyBind.sprint.GetComponentInChildren<Text>().text = "JS_Button2";
			keyBind.cancel.GetComponentInChildren<Text>().text = "JS_Button1";
			keyBind.switchWeapon.GetComponentInChildren<Text>().text = "JS_Button3";
			keyBind.aim.GetComponentInChildren<Text>().text = "JS_Button5";
			keyBind.submit.GetComponentInChildren<Text>().text = "JS_Button7";
			keyBind.select.GetComponentInChildren<Text>().text = "JS_Button6";
			keyBind.special.GetComponentInChildren<Text>().text = "None";
			keyBind.reload.GetComponentInChildren<Text>().text = "None";
			
			keyBind.upButton.GetComponentInChildren<Text>().text = "2ndAxis-";
			keyBind.downButton.GetComponentInChildren<Text>().text = "2ndAxis+";
			keyBind.leftButton.GetComponentInChildren<Text>().text = "1stAxis-";
			keyBind.rightButton.GetComponentInChildren<Text>().text = "1stAxis+";
		}
	}

	/// <summary>
	/// Only records that the custom mapping is chosen; the existing bindings are left as they are.
	/// </summary>
	public void SetCustomControls()
	{
		settingsManager.buttonMapping = 0;
		audioSource.PlayOneShot(confirmSound);
	}
	public void OpenConsoleButtonScreen()
    {
		audioSource.PlayOneShot(confirmSound);
		// Requires consoleType to be at least 1 and no larger than the array length; consoleType 2
		// opens element 1.
		consoleControlsScreen[settingsManager.consoleType - 1].SetActive(true);
		menuDepth = 10; 
	}
		/// <summary>
		/// Hides the screen chosen by the current consoleType; Cancel calls this at depth 10.
		/// </summary>
		void CloseConsoleButtonScreen()
	{
		audioSource.PlayOneShot(confirmSound);
		consoleControlsScreen[settingsManager.consoleType - 1].SetActive(false);
	}
}
