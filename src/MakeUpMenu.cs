using UnityEngine;
using System.Collections;
using UnityEngine.UI;

public class MakeUpMenu : MonoBehaviour {

	Settings settings;
	PauzeGame pauze;

	public Transform character;

	SkinnedMeshRenderer characterMesh;
	SkinnedMeshRenderer playerMesh;

	/// <summary>
	/// Indexed by slotSelected and currectMakeUp, alongside costumeMats, slotPositions, makeUpNames
	/// and iconHolders, so each array needs an entry for every icon. Entry 0 is overwritten by
	/// RefreshCostumes.
	/// </summary>
	public Mesh[] costumeMeshes;
	public Material[] costumeMats;

	/// <summary>
	/// 0 means hidden, 1 means fading with the canvas shown but no input, and 2 means interactive.
	/// </summary>
	int activeState = 0;

	// slot selection
	public int slotSelected = 0;
	public Transform selectionBackground;
	public Vector3[] slotPositions;
	
	Canvas myCanvas;

	// button pressed
	bool buttonPressed;

	/// <summary>
	/// Captured in EnterFade and restored in ExitFade, so ExitFade relies on EnterFade having run
	/// first.
	/// </summary>
	Camera mainCam;
	Camera myCam;

	public Animator fadeEffect;
	TextBoxManager textBox;
	ActivateTextAtLine activateText;

	public Transform[] iconHolders;
	float speed = 25f;

	public GameObject statsScreen;

	public GameObject makeUpItem;

	public GameObject wings;
	public GameObject tail;
	public GameObject ghostChain01;
	public GameObject ghostChain02;

	AudioSource audioSource;

	public AudioClip changeMakeUpSound;
	public AudioClip closeMenuSound;
	public AudioClip openMenuSound;
	public AudioClip selectSound;

	public string[] makeUpNames;
	public Text title;

	/// <summary>
	/// Highest valid slot index, iconHolders.Length - 1; for example, 6 icons give 5.
	/// </summary>
	int makeUpAmount;

	void Awake() {
		// Keeps the parent object, and this menu with it, across scene loads.
		DontDestroyOnLoad (transform.parent.gameObject);
	}
	
	void Start () {
		settings = ProgressManager.instance.GetComponent<Settings>();
		pauze = settings.GetComponent<PauzeGame>();
		characterMesh = character.GetComponentInChildren<SkinnedMeshRenderer>();
		// The player is found only once, here, so it must exist when Start runs.
		playerMesh = GameObject.FindWithTag("Player").GetComponentInChildren<SkinnedMeshRenderer>();
		myCanvas = GetComponent<Canvas>();
		textBox = GameObject.FindWithTag("Player").GetComponentInChildren<TextBoxManager>();
		activateText = GetComponent<ActivateTextAtLine>();
		myCam = myCanvas.worldCamera;
		audioSource = GetComponent<AudioSource>();
		makeUpAmount = iconHolders.Length-1;
		// Applies the saved look right away, before the menu is ever opened.
		RefreshCostumes();
	}

	void Update () {
		if(activeState == 0) {
			if(!statsScreen.activeSelf) {
				// Outside the menu the preview faces forward, except while the stats screen is
				// showing.
				character.eulerAngles = new Vector3(0, 0, 0);
			}

			if(myCanvas.enabled) {
				myCanvas.enabled = false;
			}

			if(selectionBackground.gameObject.activeSelf) {
				selectionBackground.gameObject.SetActive(false);
			}

			// Reaching this text line opens the menu. Moving the line on to 684 keeps the check
			// from firing again on the next frame.
			if(textBox.currentLine == 683) {
				textBox.currentLine = 684;
				StartCoroutine(EnterFade());
			}
		} else if(activeState == 1) {
			if(!myCanvas.enabled) {
				myCanvas.enabled = true;
			}
		} else {
			if(!myCanvas.enabled) {
				myCanvas.enabled = true;
			} 

			character.transform.Rotate(0, speed * Time.deltaTime, 0, Space.World);
			SlotSelection();
			IconActions();
		}

		// Checked after the branch, so the selection highlight appears as soon as state 2 begins;
		// ExitFade hides it again.
		if(activeState == 2 && !selectionBackground.gameObject.activeSelf) {
			selectionBackground.gameObject.SetActive(true);
		}

		if(statsScreen.activeSelf) {
			makeUpItem.SetActive(false);
		} else {
			makeUpItem.SetActive(true);
		}

		// Makeup slot 4 shows both ghost chains; any other slot hides them.
		if(ProgressManager.instance.data.currectMakeUp == 4) {
			if(!ghostChain01.activeSelf) ghostChain01.SetActive(true);
			if(!ghostChain02.activeSelf) ghostChain02.SetActive(true);
		} else {
			if(ghostChain01.activeSelf) ghostChain01.SetActive(false);
			if(ghostChain02.activeSelf) ghostChain02.SetActive(false);
		}

		// Runs in every state, so the title follows slotSelected even while the menu is closed.
		SetNames();
	}

	void SlotSelection () {
		// Moves the highlight onto the selected icon's position every frame.
		selectionBackground.localPosition = slotPositions[slotSelected];

		// Allows one step per push. Each Slot method sets buttonPressed, and only a frame where
		// all eight axes read exactly 0 clears it, so holding a direction does not repeat.
		if (!buttonPressed) {

			// VERTICAL AND HORIZONTAL CUSTOM BUTTONS
			if(settings.horizontalAxis > 0) {
				// The sign of the settings value picks the direction: positive reads the custom
				// axes as they are, and negative flips them in the blocks below. Custom axes need
				// more than 0.5 of travel; the keyboard and default axes need only 0.1.
				if(Input.GetAxis(settings.customHorizontalAxis) > 0.5)
				{
					SlotRight();
				}
				if(Input.GetAxis(settings.customHorizontalAxis) < -0.5)
				{
					SlotLeft();
				}
			}
			
			if(settings.verticalAxis > 0) {
				if(Input.GetAxis(settings.customVerticalAxis) > 0.5)
				{
					SlotUp();
				}
				if(Input.GetAxis(settings.customVerticalAxis) < -0.5)
				{
					SlotDown();
				}
			}

			/// INVERTED =========================
			if(settings.horizontalAxis < 0) {
				if(Input.GetAxis(settings.customHorizontalAxis) < -0.5)
				{
					SlotRight();
				}
				if(Input.GetAxis(settings.customHorizontalAxis) > 0.5)
				{
					SlotLeft();
				}
			}

			if(settings.verticalAxis < 0) {
				if(Input.GetAxis(settings.customVerticalAxis) < -0.5)
				{
					SlotUp();
				}
				if(Input.GetAxis(settings.customVerticalAxis) > 0.5)
				{
					SlotDown();
				}
			}

			// KEYBOARD - WASD
			if(settings.keyboardAlt > 0) {
				if(Input.GetAxis("Horizontal_WASD") < -0.1f)
				{
					SlotLeft();
				}
				
				if(Input.GetAxis("Horizontal_WASD") > 0.1f)
				{
					SlotRight();
				}
				
				if(Input.GetAxis("Vertical_WASD") < -0.1f)
				{
					SlotDown();
				}
				
				if(Input.GetAxis("Vertical_WASD") > 0.1f)
				{
					SlotUp();
				}
			}

			// KEYBOARD - ZQSD
			if(settings.keyboardAlt < 0) {
				if(Input.GetAxis("Horizontal_ZQSD") < -0.1f)
				{
					SlotLeft();
				}
				
				if(Input.GetAxis("Horizontal_ZQSD") > 0.1f)
				{
					SlotRight();
				}
				
				if(Input.GetAxis("Vertical_ZQSD") < -0.1f)
				{
					SlotDown();
				}
				
				if(Input.GetAxis("Vertical_ZQSD") > 0.1f)
				{
					SlotUp();
				}
			}


			if (Input.GetAxis("Horizontal") > 0.1f)
			{
				SlotRight();
			}
			
			if (Input.GetAxis("Horizontal") < -0.1f)
			{
				SlotLeft();
			}
			
			if (Input.GetAxis("Vertical") > 0.1f)
			{
				SlotUp();
			}
			
			if (Input.GetAxis("Vertical") < -0.1f)
			{
				SlotDown();
			}
		}
		
		// These keys sit outside the latch; GetKeyDown already limits them to one call per press.
		if(Input.GetKeyDown(settings.keys["Action"]) || Input.GetKeyDown(settings.keys["Submit"]))
		{
			SetCostume();
		}

		// Cancel is read only here, so the menu can be left only from state 2.
		if(Input.GetKeyDown(settings.keys["Cancel"]))
		{	
			ExitMenu();
		}
		
		if(Input.GetAxis("Horizontal") == 0 && Input.GetAxis("Vertical") == 0 && Input.GetAxis(settings.customHorizontalAxis) == 0 && Input.GetAxis(settings.customVerticalAxis) == 0
			&& Input.GetAxis("Horizontal_ZQSD") == 0 && Input.GetAxis("Vertical_ZQSD") == 0 && Input.GetAxis("Horizontal_WASD") == 0 && Input.GetAxis("Vertical_WASD") == 0)
		{
			buttonPressed = false;
		}
	}

	void SlotLeft ()
	{
		int lastSelection = slotSelected;
		buttonPressed = true;
		slotSelected --;
		if (slotSelected < 0)
		{
			// Wraps from the first slot to the last.
			slotSelected = makeUpAmount;
		}

		ResetIconRot();
		// The sound plays only when the index moved; with a single icon the index stays 0 and no
		// sound plays.
		if(lastSelection != slotSelected) audioSource.PlayOneShot(selectSound);
	}

	void SlotRight()
	{
		int lastSelection = slotSelected;
		buttonPressed = true;
		slotSelected ++;
		if(slotSelected > makeUpAmount)
		{
			slotSelected = 0;
		}

		ResetIconRot();
		if(lastSelection != slotSelected) audioSource.PlayOneShot(selectSound);
	}
	
	void SlotUp()
	{
		int lastSelection = slotSelected;
		buttonPressed = true;
		// Up and down jump a row of three, and past either end the index wraps to the far end
		// instead of keeping its column. With makeUpAmount 5, slot 1 up gives -2 and then 5, and
		// slot 4 down gives 7 and then 0.
		slotSelected -= 3;
		if (slotSelected < 0)
		{
			slotSelected = makeUpAmount;
		}

		ResetIconRot();
		if(lastSelection != slotSelected) audioSource.PlayOneShot(selectSound);
	}
	
	void SlotDown()
	{
		int lastSelection = slotSelected;
		buttonPressed = true;
		slotSelected += 3;
		if(slotSelected > makeUpAmount)
		{
			slotSelected = 0;
		}

		ResetIconRot();
		if(lastSelection != slotSelected) audioSource.PlayOneShot(selectSound);
	}

	void SetCostume () {
		// Saving the choice first lets ShowDemonParts, and the ghost chain check in Update, read
		// the new value.
		ProgressManager.instance.data.currectMakeUp = slotSelected;
		playerMesh.sharedMesh = costumeMeshes[slotSelected];
		// A material whose name already contains the target's name, such as a copy whose name adds
		// a suffix, counts as applied and is left in place.
		if(!playerMesh.sharedMaterial.name.Contains(costumeMats[slotSelected].name))
		playerMesh.sharedMaterial = costumeMats[slotSelected];
		characterMesh.sharedMesh = costumeMeshes[slotSelected];
		if(!characterMesh.sharedMaterial.name.Contains(costumeMats[slotSelected].name))
		characterMesh.sharedMaterial = costumeMats[slotSelected];
		character.eulerAngles = new Vector3(0, 0, 0);
		ResetIconRot();
		audioSource.PlayOneShot(changeMakeUpSound);
		ShowDemonParts();
	}

	void ExitMenu () {
		StartCoroutine(ExitFade());
	}

	public void SetMakeUpRemotely () 
	{
		// Reapplies the saved look without sound, preview reset or ShowDemonParts.
		playerMesh.sharedMesh = costumeMeshes[ProgressManager.instance.data.currectMakeUp];
		if(!playerMesh.sharedMaterial.name.Contains(costumeMats[ProgressManager.instance.data.currectMakeUp].name))
		playerMesh.sharedMaterial = costumeMats[ProgressManager.instance.data.currectMakeUp];
		characterMesh.sharedMesh = costumeMeshes[ProgressManager.instance.data.currectMakeUp];
		if(!characterMesh.sharedMaterial.name.Contains(costumeMats[ProgressManager.instance.data.currectMakeUp].name))
		characterMesh.sharedMaterial = costumeMats[ProgressManager.instance.data.currectMakeUp];
	}

	public void OpenMenu () {
		activateText.ActivateText();
	}

	public void RefreshCostumes () {
		var buttons = GameObject.FindWithTag("PlayerUI").GetComponent<EquipmentMenuButtons>();
		// Slot 0 takes the mesh and material of the equipped dress. A slot03Dress value outside 0
		// to 12 leaves slot 0 as it was.
		if(ProgressManager.instance.data.slot03Dress == 0) {
			costumeMeshes[0] = buttons.undressedMesh;
			costumeMats[0] = buttons.undressedMaterial;
		} else if(ProgressManager.instance.data.slot03Dress == 1) {
			costumeMeshes[0] = buttons.blueDressMesh;
			costumeMats[0] = buttons.blueDressMaterial;
		} else if(ProgressManager.instance.data.slot03Dress == 2) {
			costumeMeshes[0] = buttons.militaryMesh;
			costumeMats[0] = buttons.militaryMaterial;
		} else if(ProgressManager.instance.data.slot03Dress == 3) {
			costumeMeshes[0] = buttons.wetSuitMesh;
			costumeMats[0] = buttons.wetSuitMaterial;
		} else if(ProgressManager.instance.data.slot03Dress == 4) {
			costumeMeshes[0] = buttons.LeatherArmorMesh;
			costumeMats[0] = buttons.leatherArmorMaterial;
		} else if(ProgressManager.instance.data.slot03Dress == 5) {
			costumeMeshes[0] = buttons.nurseDressMesh;
			costumeMats[0] = buttons.nurseDressMaterial;
		} else if(ProgressManager.instance.data.slot03Dress == 6) {
			costumeMeshes[0] = buttons.eyeDressMesh;
			costumeMats[0] = buttons.eyeDressMaterial;
		} else if(ProgressManager.instance.data.slot03Dress == 7) {
			costumeMeshes[0] = buttons.whiteDressMesh;
			costumeMats[0] = buttons.whiteDressMaterial;
		} else if(ProgressManager.instance.data.slot03Dress == 8) {
			costumeMeshes[0] = buttons.bulletBeltMesh;
			costumeMats[0] = buttons.bulletBeltMaterial;
		} else if(ProgressManager.instance.data.slot03Dress == 9) {
			costumeMeshes[0] = buttons.blackNurseMesh;
			costumeMats[0] = buttons.blackNurseMaterial;
		} else if(ProgressManager.instance.data.slot03Dress == 10) {
			costumeMeshes[0] = buttons.demonMesh;
			costumeMats[0] = buttons.demonMaterial;
		} else if(ProgressManager.instance.data.slot03Dress == 11) {
			costumeMeshes[0] = buttons.ironArmorMesh;
			costumeMats[0] = buttons.ironArmorMaterial;
		} else if(ProgressManager.instance.data.slot03Dress == 12) {
			costumeMeshes[0] = buttons.straigtJacketMesh01;
			costumeMats[0] = buttons.straigtJacketMaterial;
		}

		// Unlike SetCostume, this assigns the material without the name check.
		playerMesh.sharedMesh = costumeMeshes[ProgressManager.instance.data.currectMakeUp];
		playerMesh.sharedMaterial = costumeMats[ProgressManager.instance.data.currectMakeUp];
		characterMesh.sharedMesh = costumeMeshes[ProgressManager.instance.data.currectMakeUp];
		characterMesh.sharedMaterial = costumeMats[ProgressManager.instance.data.currectMakeUp];
		ShowDemonParts();
	}

	void ShowDemonParts () {
		// Wings and tail show only for dress 10 worn with makeup slot 0, the slot that carries the
		// equipped dress.
		if(ProgressManager.instance.data.slot03Dress == 10 && ProgressManager.instance.data.currectMakeUp == 0) {
			wings.SetActive(true);
			tail.SetActive(true);
		} else {
			wings.SetActive(false);
			tail.SetActive(false);
		}
	}

	void IconActions () {
		// Spins only the selected icon, at 85 degrees per second; ResetIconRot on each move snaps
		// the previous icon back to zero.
		iconHolders[slotSelected].Rotate(0, -85f * Time.deltaTime, 0);
	}

	void ResetIconRot () {
		foreach(Transform icon in iconHolders) {
			icon.localEulerAngles = new Vector3(0, 0, 0);
		}
	}
	
	IEnumerator EnterFade () {
		audioSource.PlayOneShot(openMenuSound);
		// Refreshing here picks up a dress changed since the menu was last opened.
		RefreshCostumes();
		mainCam = Camera.main;
		pauze.pauzeOn();
		fadeEffect.SetBool("Fade", true);
		// The cameras swap while the fade is held at its peak, and input turns on 0.7 seconds
		// later.
		yield return new WaitForSeconds(1f);
		activeState = 1;
		fadeEffect.SetBool("Fade", false);
		mainCam.gameObject.SetActive(false);
		myCam.gameObject.SetActive(true);
		yield return new WaitForSeconds(0.7f);
		activeState = 2;
	}

	IEnumerator ExitFade () {
		// Dropping to state 1 at once stops input, so a second Cancel press cannot start another
		// exit.
		activeState = 1;
		ResetIconRot();
		pauze.pauzeOn();
		fadeEffect.SetBool("Fade", true);
		selectionBackground.gameObject.SetActive(false);
		audioSource.PlayOneShot(closeMenuSound);
		yield return new WaitForSeconds(1f);
		activeState = 0;
		fadeEffect.SetBool("Fade", false);
		mainCam.gameObject.SetActive(true);
		myCam.gameObject.SetActive(false);
		// The menu reopens on slot 0, and the game unpauses 0.5 seconds after the cameras switch
		// back.
		slotSelected = 0;
		yield return new WaitForSeconds(0.5f);
		pauze.pauzeOff();
	}

	void SetNames () {
		title.text = makeUpNames[slotSelected];
	}
}
