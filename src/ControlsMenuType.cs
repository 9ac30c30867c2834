/*
 * Lets a selected menu entry be changed with left or right input. While the EventSystem has this
 * object selected, a horizontal push calls the button-type or Xbox control-type switch on mainMenu
 * or pauseMenu and plays a sound. buttonPressed latches after a switch and clears only when every
 * horizontal axis reads zero, so holding a direction switches once.
 */
using UnityEngine;
using UnityEngine.UI;
using UnityEngine.EventSystems;

public class ControlsMenuType : MonoBehaviour 
{
	public MainMenu mainMenu;
	public PauseMenu pauseMenu;
	/// <summary>
	/// Starts true, so a direction already held when the entry gets selected is ignored until
	/// released.
	/// </summary>
	private bool buttonPressed = true;

	private Settings settings;
	public bool xboxControllerType;

	public AudioSource audioSource;

	public AudioClip moveSelected;

	// Use this for initialization
	void Start () 
	{
		settings = ProgressManager.instance.GetComponent<Settings> ();
	}

	// Update is called once per frame
	void Update () 
	{
		if(EventSystem.current.currentSelectedGameObject == this.gameObject)
		{
			if(!buttonPressed)
			{
				//first, check the custom horizontal axis value
				if(Input.GetAxis("Horizontal") != 0 || Input.GetAxis(settings.customHorizontalAxis) != 0)
				{
					if(!xboxControllerType)
					{
						// mainMenu takes priority. pauseMenu is used only when mainMenu is
						// unassigned, so one of the two must be set.
						if(mainMenu != null)
							mainMenu.ButtonTypeSwitch();
						else
							pauseMenu.ButtonTypeSwitch();

						audioSource.PlayOneShot(moveSelected, 1f);
					}
					else
					{
						if(mainMenu != null)
							mainMenu.XboxControlTypeSwitch();
						else
							pauseMenu.XboxControlTypeSwitch();
						
						audioSource.PlayOneShot(moveSelected, 1f);
					}
					
					buttonPressed = true;
				} 

				//then, we check the WASD inputs is they are activated for that type of keyboard
				if(settings.keyboardAlt > 0)
				{
					if(Input.GetAxis("Horizontal_WASD") != 0)
					{
						if(!xboxControllerType)
						{
							if(mainMenu != null)
								mainMenu.ButtonTypeSwitch();
							else
								pauseMenu.ButtonTypeSwitch();

							audioSource.PlayOneShot(moveSelected, 1f);
						}
						else
						{
							if(mainMenu != null)
								mainMenu.XboxControlTypeSwitch();
							else
								pauseMenu.XboxControlTypeSwitch();
							
							audioSource.PlayOneShot(moveSelected, 1f);
						}
						
						buttonPressed = true;
					} 
				}
				else if(settings.keyboardAlt < 0)
				{
					if(Input.GetAxis("Horizontal_ZQSD") != 0)
					{
						if(!xboxControllerType)
						{
							if(mainMenu != null)
								mainMenu.ButtonTypeSwitch();
							else
								pauseMenu.ButtonTypeSwitch();

							audioSource.PlayOneShot(moveSelected, 1f);
						}
						else
						{
							if(mainMenu != null)
								mainMenu.XboxControlTypeSwitch();
							else
								pauseMenu.XboxControlTypeSwitch();
							
							audioSource.PlayOneShot(moveSelected, 1f);
						}
						
						buttonPressed = true;
					} 
				}
			}
			else
			{
				// Checks all four axes regardless of keyboardAlt, so any direction still held
				// keeps the latch set.
				if(Input.GetAxis("Horizontal") == 0 && Input.GetAxis(settings.customHorizontalAxis) == 0 && Input.GetAxis("Horizontal_WASD") == 0 && Input.GetAxis("Horizontal_ZQSD") == 0)
				{
					buttonPressed = false;
				}
			}

		}
	}
}
