/*
 * Drives a three-slot save selection screen. While loadScreenActive is set, Update reads every
 * input source to move a cursor between slots and to switch between starting and deleting, then
 * refreshes the delete controls for the highlighted slot. OpenLoadScreen enables the screen and
 * fills each slot row from ProgressManager. Submitting stores the one-based slot number in
 * ProgressManager.currentSaveSlot and fades out to the LoadingDummy scene, while holding submit on
 * the delete option fills a bar and then erases that slot. slotSelected, deleteSelected and
 * buttonPressed are shared by all of these steps.
 */
using UnityEngine;
using System.Collections;
using UnityEngine.UI;
using UnityEngine.SceneManagement;

public class LoadMenu : MonoBehaviour
{
	public Transform cursor;
	public Image arrow;
	public Image start;
	public Image cross;
	public Image delete;

	Settings settings;

	public MainMenu menu;

	/// <summary>
	/// True when the cross and delete option is highlighted instead of the start arrow; submit then
	/// deletes instead of loading.
	/// </summary>
	bool deleteSelected;

	/// <summary>
	/// Set each frame by DeleteCheck, and true only when the highlighted slot holds a save, so only
	/// saved slots can switch to delete.
	/// </summary>
	bool canSelectDelete;

	/// <summary>
	/// Zero-based slot index, kept within 0 to 2; currentSaveSlot is set to this value plus one.
	/// </summary>
	int slotSelected;

	public Image slot01Title;
	public Image slot02Title;
	public Image slot03Title;

	public Text[] slot01Time;
	public Text[] slot02Time;
	public Text[] slot03Time;
	public Sprite[] locationSprites;

	public Sprite newGameSprite;

	/// <summary>
	/// Allows one cursor step per push: any move sets it, and it is cleared only once every axis
	/// read for the current keyboard layout returns to exactly zero.
	/// </summary>
	bool buttonPressed;

	public bool loadScreenActive;
	public Animator fadeControl;

	/// <summary>
	/// Cursor local positions for slots 0, 1 and 2, each 120 units apart.
	/// </summary>
	Vector3 slot01 = new Vector3(0, 116, 0);
	Vector3 slot02 = new Vector3(0, -4, 0);
	Vector3 slot03 = new Vector3(0, -124, 0);

	Color orange = new Color(1, 0.6f, 0, 1);
	Color gray = new Color(0.5215f, 0.5215f, 0.5215f, 1);

	public Image deleteHoldBar;

	public GameObject[] newGamePlusMark;
	public Text[] newGamePlusCounter;

	public GameObject loadingText;

	AudioSource audioSource;
	public AudioClip selectSound;
	public AudioClip submitSound;

	// Use this for initialization
	void Start ()
	{
		settings = ProgressManager.instance.gameObject.GetComponent<Settings> ();
		audioSource = menu.GetComponent<AudioSource> ();
	}
	
	// Update is called once per frame
	void Update ()
	{
		if(loadScreenActive)
		{
			Controlling();
			DeleteCheck();
		}
	}

	void Controlling()
	{
		// Loading starts only on the frame of the press, and only when start is highlighted;
		// clearing loadScreenActive stops Update from reading more input while the fade coroutine
		// runs.
		if(Input.GetKeyDown(settings.keys["Action"]) || Input.GetKeyDown(settings.keys["Submit"]) || Input.GetKeyDown(KeyCode.Return))
		{
			if(!deleteSelected)
			{
				audioSource.PlayOneShot(submitSound);
				loadScreenActive = false;
				ProgressManager.instance.currentSaveSlot = slotSelected + 1;
				StartCoroutine(StartFade());
				start.gameObject.SetActive(false);
				arrow.gameObject.SetActive(false);
				cross.gameObject.SetActive(false);
				delete.gameObject.SetActive(false);
			}
		}
		// Holding submit on delete grows the hold bar each frame in DeleteHold, and releasing it
		// resets the bar, so the hold must be unbroken.
		if(Input.GetKey(settings.keys["Action"]) || Input.GetKey(settings.keys["Submit"]) || Input.GetKey(KeyCode.Return))
		{
			if(deleteSelected)
			{
				DeleteHold();
			}
		}
		if(Input.GetKeyUp(settings.keys["Action"]) || Input.GetKeyUp(settings.keys["Submit"]) || Input.GetKeyUp(KeyCode.Return))
		{
			deleteHoldBar.rectTransform.sizeDelta = new Vector2(0, 4);
		}
		if(Input.GetKeyDown(settings.keys["Cancel"]) || Input.GetKeyDown(settings.keys["Select"]) || Input.GetKeyDown(KeyCode.Escape))
		{
			menu.CloseLoadScreen();
		}

		// The sign of settings.horizontalAxis flips the custom axis. When it is positive, pushing
		// above 0.5 selects delete and below -0.5 selects start; when it is negative the
		// directions swap; when it is zero the custom axis is ignored here.
		if(settings.horizontalAxis > 0 && !buttonPressed)
		{
			if(Input.GetAxis(settings.customHorizontalAxis) > 0.5f)
			{
				buttonPressed = true;
				if(canSelectDelete)
				{
					if(!deleteSelected)
					{
						audioSource.PlayOneShot(selectSound);
					}
					deleteSelected = true;
				}
			}
			if(Input.GetAxis(settings.customHorizontalAxis) < -0.5f)
			{
				buttonPressed = true;
				if(canSelectDelete)
				{
					if(deleteSelected)
					{
						audioSource.PlayOneShot(selectSound);
					}
					deleteSelected = false;
				}
			}
		}
		if(settings.horizontalAxis < 0 && !buttonPressed)
		{
			if(Input.GetAxis(settings.customHorizontalAxis) > 0.5f)
			{
				buttonPressed = true;
				if(canSelectDelete)
				{
					if(deleteSelected)
					{
						audioSource.PlayOneShot(selectSound);
					}
					deleteSelected = false;
				}
			}
			if(Input.GetAxis(settings.customHorizontalAxis) < -0.5f)
			{
				buttonPressed = true;
				if(canSelectDelete)
				{
					if(!deleteSelected)
					{
						audioSource.PlayOneShot(selectSound);
					}
					deleteSelected = true;
				}
			}
		}

		// The custom vertical axis works the same way: with verticalAxis positive, above 0.5 moves
		// up (slotSelected minus one). The sound plays only if the index will really change, and
		// the index is then clamped, so 0 minus 1 gives -1 and is reset to 0. Any slot change
		// drops back to the start option.
		if(settings.verticalAxis > 0 && !buttonPressed)
		{
			if(Input.GetAxis(settings.customVerticalAxis) > 0.5f)
			{
				buttonPressed = true;
				if(slotSelected != 0)
				{
					audioSource.PlayOneShot(selectSound);
				}
				slotSelected --;
				if(slotSelected < 0)
				{
					slotSelected = 0;
				}
				if(deleteSelected)
				{
					deleteSelected = false;
				}
			}
			if(Input.GetAxis(settings.customVerticalAxis) < -0.5f)
			{
				buttonPressed = true;
				if(slotSelected != 2)
				{
					audioSource.PlayOneShot(selectSound);
				}
				slotSelected ++;
				if(slotSelected > 2)
				{
					slotSelected = 2;
				}
				if(deleteSelected)
				{
					deleteSelected = false;
				}
			}
		}
		if(settings.verticalAxis < 0 && !buttonPressed)
		{
			if(Input.GetAxis(settings.customVerticalAxis) < -0.5f)
			{
				buttonPressed = true;
				if(slotSelected != 0)
				{
					audioSource.PlayOneShot(selectSound);
				}
				slotSelected --;
				if(slotSelected < 0)
				{
					slotSelected = 0;
				}
				if(deleteSelected)
				{
					deleteSelected = false;
				}
			}
			if(Input.GetAxis(settings.customVerticalAxis) > 0.5f)
			{
				buttonPressed = true;
				if(slotSelected != 2)
				{
					audioSource.PlayOneShot(selectSound);
				}
				slotSelected ++;
				if(slotSelected > 2)
				{
					slotSelected = 2;
				}
				if(deleteSelected)
				{
					deleteSelected = false;
				}
			}
		}


		// The built-in Vertical and Horizontal axes are read in every layout with a smaller dead
		// zone of 0.1. Positive Vertical moves up the list, and positive Horizontal selects
		// delete.
		if(Input.GetAxis("Vertical") > 0.1f && !buttonPressed)
		{
			buttonPressed = true;
			if(slotSelected != 0)
			{
				audioSource.PlayOneShot(selectSound);
			}
			slotSelected --;
			if(slotSelected < 0)
			{
				slotSelected = 0;
			}
			if(deleteSelected)
			{
				deleteSelected = false;
			}
		}
		if(Input.GetAxis("Vertical") < -0.1f && !buttonPressed)
		{
			buttonPressed = true;
			if(slotSelected != 2)
			{
				audioSource.PlayOneShot(selectSound);
			}
			slotSelected ++;
			if(slotSelected > 2)
			{
				slotSelected = 2;
			}
			if(deleteSelected)
			{
				deleteSelected = false;
			}
		}
		if(Input.GetAxis("Horizontal") > 0.1f && !buttonPressed)
		{
			buttonPressed = true;
			if(canSelectDelete)
			{
				if(!deleteSelected)
				{
					audioSource.PlayOneShot(selectSound);
				}
				deleteSelected = true;
			}
		}
		if(Input.GetAxis("Horizontal") < -0.1f && !buttonPressed)
		{
			buttonPressed = true;
			if(canSelectDelete)
			{
				if(deleteSelected)
				{
					audioSource.PlayOneShot(selectSound);
				}
				deleteSelected = false;
			}
		}

		// keyboardAlt chooses an extra layout: a positive value adds the WASD axes, a negative
		// value the ZQSD axes, and zero adds neither.
		if(settings.keyboardAlt > 0)
		{
			if(Input.GetAxis("Vertical_WASD") > 0.1f && !buttonPressed)
			{
				buttonPressed = true;
				if(slotSelected != 0)
				{
					audioSource.PlayOneShot(selectSound);
				}
				slotSelected --;
				if(slotSelected < 0)
				{
					slotSelected = 0;
				}
				if(deleteSelected)
				{
					deleteSelected = false;
				}
			}
			if(Input.GetAxis("Vertical_WASD") < -0.1f && !buttonPressed)
			{
				buttonPressed = true;
				if(slotSelected != 2)
				{
					audioSource.PlayOneShot(selectSound);
				}
				slotSelected ++;
				if(slotSelected > 2)
				{
					slotSelected = 2;
				}
				if(deleteSelected)
				{
					deleteSelected = false;
				}
			}
			if(Input.GetAxis("Horizontal_WASD") > 0.1f && !buttonPressed)
			{
				buttonPressed = true;
				if(canSelectDelete)
				{
					if(!deleteSelected)
					{
						audioSource.PlayOneShot(selectSound);
					}
					deleteSelected = true;
				}
			}
			if(Input.GetAxis("Horizontal_WASD") < -0.1f && !buttonPressed)
			{
				buttonPressed = true;
				if(canSelectDelete)
				{
					if(deleteSelected)
					{
						audioSource.PlayOneShot(selectSound);
					}
					deleteSelected = false;
				}
			}
		}

		if(settings.keyboardAlt < 0)
		{
			if(Input.GetAxis("Vertical_ZQSD") > 0.1f && !buttonPressed)
			{
				buttonPressed = true;
				if(slotSelected != 0)
				{
					audioSource.PlayOneShot(selectSound);
				}
				slotSelected --;
				if(slotSelected < 0)
				{
					slotSelected = 0;
				}
				if(deleteSelected)
				{
					deleteSelected = false;
				}
			}
			if(Input.GetAxis("Vertical_ZQSD") < -0.1f && !buttonPressed)
			{
				buttonPressed = true;
				if(slotSelected != 2)
				{
					audioSource.PlayOneShot(selectSound);
				}
				slotSelected ++;
				if(slotSelected > 2)
				{
					slotSelected = 2;
				}
				if(deleteSelected)
				{
					deleteSelected = false;
				}
			}
			if(Input.GetAxis("Horizontal_ZQSD") > 0.1f && !buttonPressed)
			{
				buttonPressed = true;
				if(canSelectDelete)
				{
					if(!deleteSelected)
					{
						audioSource.PlayOneShot(selectSound);
					}
					deleteSelected = true;
				}
			}
			if(Input.GetAxis("Horizontal_ZQSD") < -0.1f && !buttonPressed)
			{
				buttonPressed = true;
				if(canSelectDelete)
				{
					if(deleteSelected)
					{
						audioSource.PlayOneShot(selectSound);
					}
					deleteSelected = false;
				}
			}
		}

		//Buttons are no longer pressed
		if(settings.keyboardAlt == 0)
		{
			// The release test checks only the axes of the active layout; any of them not at
			// exactly zero keeps buttonPressed set, so a held direction steps only once.
			if(Input.GetAxis(settings.customHorizontalAxis) == 0 && Input.GetAxis(settings.customVerticalAxis) == 0 && Input.GetAxis("Vertical") == 0 && Input.GetAxis("Horizontal") == 0)
			{
				buttonPressed = false;
			}
		}
		else if(settings.keyboardAlt > 0)
		{
			if(Input.GetAxis("Vertical_WASD") == 0 && Input.GetAxis("Horizontal_WASD") == 0 && Input.GetAxis("Vertical") == 0 && Input.GetAxis("Horizontal") == 0 && Input.GetAxis(settings.customHorizontalAxis) == 0 && Input.GetAxis(settings.customVerticalAxis) == 0)
			{
				buttonPressed = false;
			}
		}
		else if(settings.keyboardAlt < 0)
		{
			if(Input.GetAxis("Vertical_ZQSD") == 0 && Input.GetAxis("Horizontal_ZQSD") == 0 && Input.GetAxis("Vertical") == 0 && Input.GetAxis("Horizontal") == 0 && Input.GetAxis(settings.customHorizontalAxis) == 0 && Input.GetAxis(settings.customVerticalAxis) == 0)
			{
				buttonPressed = false;
			}
		}



		if(slotSelected == 0)
		{
			if(cursor.localPosition != slot01)
			{
				cursor.localPosition = slot01;
			}
		}
		else if(slotSelected == 1)
		{
			if(cursor.localPosition != slot02)
			{
				cursor.localPosition = slot02;
			}
		}
		else if(slotSelected == 2)
		{
			if(cursor.localPosition != slot03)
			{
				cursor.localPosition = slot03;
			}
		}


		if(deleteSelected)
		{
			arrow.color = gray;
			start.color = gray;
			cross.color = orange;
			delete.color = orange;
		}
		else
		{
			arrow.color = orange;
			start.color = orange;
			cross.color = gray;
			delete.color = gray;
		}

		// canSelectDelete still holds the previous frame's DeleteCheck result, because Update
		// calls DeleteCheck after this method; this step clears a delete highlight left on a slot
		// with no save.
		if(!canSelectDelete)
		{
			if(deleteSelected)
			{
				deleteSelected = false;
			}
		}
	}

	/// <summary>
	/// Resets the selection to slot 0 on start. It sets buttonPressed so that a direction still
	/// held when the screen opens does not move the cursor until all axes return to zero. It then
	/// rewrites all three slot rows, which is also how rows are refreshed after a delete.
	/// </summary>
	public void OpenLoadScreen()
	{
		loadScreenActive = true;
		slotSelected = 0;
		buttonPressed = true;
		deleteSelected = false;
		for(int i = 0; i < 3; i++)
		{
			if(ProgressManager.instance.GetSlotExists(i))
			{
				// The playtime is split on colons and written in reverse order; for "1:23:45",
				// Time[0] gets "45", Time[1] gets "23" and Time[2] gets "1". The string needs at
				// least three parts.
				string[] timeDisplay = ProgressManager.instance.GetSlotPlaytime(i).Split(':');
				int newGamePlusNum = ProgressManager.instance.GetSlotNewGamePlus(i);
				// Only the counter text is capped at 99, so 150 shows as 99; the mark itself
				// depends on the uncapped value being above zero.
				if(newGamePlusNum > 99)
				{
					newGamePlusNum = 99;
				}
				if(i == 0)
				{
					slot01Time[0].text = timeDisplay[2];
					slot01Time[1].text = timeDisplay[1];
					slot01Time[2].text = timeDisplay[0];
					// The saved location number is used directly as an index into locationSprites.
					slot01Title.sprite = locationSprites[ProgressManager.instance.GetSlotLocation(i)];
					if(ProgressManager.instance.GetSlotNewGamePlus(i) > 0)
					{
						newGamePlusMark[i].SetActive(true);
						newGamePlusCounter[i].text = newGamePlusNum.ToString();
					}
				}
				if(i == 1)
				{
					slot02Time[0].text = timeDisplay[2];
					slot02Time[1].text = timeDisplay[1];
					slot02Time[2].text = timeDisplay[0];
					slot02Title.sprite = locationSprites[ProgressManager.instance.GetSlotLocation(i)];
					if(ProgressManager.instance.GetSlotNewGamePlus(i) > 0)
					{
						newGamePlusMark[i].SetActive(true);
						newGamePlusCounter[i].text = newGamePlusNum.ToString();
					}
				}
				if(i == 2)
				{
					slot03Time[0].text = timeDisplay[2];
					slot03Time[1].text = timeDisplay[1];
					slot03Time[2].text = timeDisplay[0];
					slot03Title.sprite = locationSprites[ProgressManager.instance.GetSlotLocation(i)];
					if(ProgressManager.instance.GetSlotNewGamePlus(i) > 0)
					{
						newGamePlusMark[i].SetActive(true);
						newGamePlusCounter[i].text = newGamePlusNum.ToString();
					}
				}
			}
			else
			{
				// An empty slot shows a zeroed time, the new game title sprite and no new game
				// plus mark.
				if(i == 0)
				{
					slot01Time[0].text = "00";
					slot01Time[1].text = "00";
					slot01Time[2].text = "0";
					slot01Title.sprite = newGameSprite;
					newGamePlusMark[0].SetActive(false);
					newGamePlusCounter[0].text = "";
				}
				if(i == 1)
				{
					slot02Time[0].text = "00";
					slot02Time[1].text = "00";
					slot02Time[2].text = "0";
					slot02Title.sprite = newGameSprite;
					newGamePlusMark[1].SetActive(false);
					newGamePlusCounter[1].text = "";
				}
				if(i == 2)
				{
					slot03Time[0].text = "00";
					slot03Time[1].text = "00";
					slot03Time[2].text = "0";
					slot03Title.sprite = newGameSprite;
					newGamePlusMark[2].SetActive(false);
					newGamePlusCounter[2].text = "";
				}
			}
		}
	}

	/// <summary>
	/// Shows the cross and delete images, and allows delete, only when the highlighted slot has a
	/// save; an object's active state is changed only when it differs.
	/// </summary>
	void DeleteCheck()
	{
		if(ProgressManager.instance.GetSlotExists(slotSelected))
		{
			if(!delete.gameObject.activeSelf)
			{
				delete.gameObject.SetActive(true);
			}
			if(!cross.gameObject.activeSelf)
			{
				cross.gameObject.SetActive(true);
			}

			canSelectDelete = true;
		}
		else
		{
			if(delete.gameObject.activeSelf)
			{
				delete.gameObject.SetActive(false);
			}
			if(cross.gameObject.activeSelf)
			{
				cross.gameObject.SetActive(false);
			}

			canSelectDelete = false;
		}
	}

	/// <summary>
	/// Fades out, and after half a second starts a new game through ProgressManager if the chosen
	/// slot is empty. The loading text appears 0.1 seconds before the LoadingDummy scene loads.
	/// </summary>
	IEnumerator StartFade()
	{
		fadeControl.SetBool("Fade", true);
		yield return new WaitForSeconds(0.5f);
		if(!ProgressManager.instance.GetSlotExists(slotSelected))
		{
			ProgressManager.instance.NewGame();
		}
		loadingText.SetActive(true);
		yield return new WaitForSeconds(0.1f);
		SceneManager.LoadScene("LoadingDummy");
	}

	/// <summary>
	/// Grows the bar by 25 units per second of holding, and deletes the slot once the width passes
	/// 64, after about 2.6 seconds. At 60 frames per second each frame adds about 0.42, so this
	/// takes about 154 frames.
	/// </summary>
	void DeleteHold()
	{
		deleteHoldBar.rectTransform.sizeDelta = new Vector2(deleteHoldBar.rectTransform.sizeDelta.x + 25 * Time.deltaTime, 4);
		if(deleteHoldBar.rectTransform.sizeDelta.x > 64)
		{
			deleteHoldBar.rectTransform.sizeDelta = new Vector2(0, 4);
			// The highlighted slot is stored in currentSaveSlot before DeleteGame. OpenLoadScreen
			// then resets slotSelected to 0, so the selection is read back from currentSaveSlot
			// afterwards, and currentSaveSlot is then cleared to 0.
			ProgressManager.instance.currentSaveSlot = slotSelected + 1;
			ProgressManager.instance.DeleteGame();
			OpenLoadScreen();
			slotSelected = ProgressManager.instance.currentSaveSlot - 1;
			ProgressManager.instance.currentSaveSlot = 0;
			print("Delete save");
		}
	}
}
