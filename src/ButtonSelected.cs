/*
 * Drives the equipment closet menu from Unity UI selection events, based on inspector flags that
 * give each button a role. Slot buttons show one of three button sets and mark which preview slot
 * rotates on the GuiObjects component. Item buttons light their background and rewrite the
 * GuiObjects preview flags so that only the flags matching this button's own booleans end up true.
 * While a button stays selected, Update polls the Cancel key from Settings, and Cancel sends focus
 * back to the owning slot button, clears preview flags, resets the ClosetButtonsSorting page
 * counters and plays a sound. Awake must have found the shared scene objects before any selection
 * event arrives.
 */
using UnityEngine.UI;
using UnityEngine;
using UnityEngine.EventSystems;

/// <summary>
/// One instance sits on each menu button; the public booleans set in the inspector decide which
/// branches of OnSelect, OnDeselect and Cancel apply to it.
/// </summary>
public class ButtonSelected : MonoBehaviour, ISelectHandler, IDeselectHandler 
{

	//Slot Buttons
	public bool slotButton01;
	public bool slotButton02;
	public bool slotButton03;

	/// <summary>
	/// Item buttons in slot 01 or 02 drive the weapon preview flags, and those in slot 03 drive the
	/// dress flags; any of the three also toggles myHighlightedBackground.
	/// </summary>
	public bool itemButtonSlot01;
	public bool itemButtonSlot02;
	public bool itemButtonSlot03;
	
	//Button sets
	public GameObject buttonSet01;
	/// <summary>
	/// These three sets are switched so that exactly one is active when a slot button is selected;
	/// Cancel only hides buttonSet03.
	/// </summary>
	public GameObject buttonSet02;
	public GameObject buttonSet03;

	GameObject raycastObject;

	/// <summary>
	/// Focus targets for Cancel: an item button in slot N hands selection back to slot_ButtonN.
	/// </summary>
	public GameObject slot_Button01;
	public GameObject slot_Button02;
	public GameObject slot_Button03;

	//RenderTexture Script
	GuiObjects renderTextureScript;
	/// <summary>
	/// Must be assigned in the inspector, since Awake reads its GuiObjects component immediately
	/// and every later method writes to that component.
	/// </summary>
	public GameObject renderTextureSet;

	//Weapon Buttons
	public bool PPKButton;
	public bool M1Button;
	public bool saberButton;
	public bool blunderbussButton;

	public bool blunderbussBaudioutton;
	public bool revolverButton;
	public bool shotgunButton;
	public bool crossbowButton;
	public bool rifleButton;
	public bool trapButton;
	public bool swordShieldButton;
	public bool hammerButton;
	public bool JavelinButton;
	public bool lmgButton;
	public bool dualPistolsButton;

	//Dress Buttons
	public bool blueDressButton;
	public bool militaryDressButton;
	public bool wetSuitButton;
	public bool leatherButton;
	public bool nurseDressButton;
	public bool eyeDressButton;
	public bool whiteDressButton;
	public bool bulletBeltsButton;
	public bool blackNurseButton;
	public bool demonButton;
	public bool ironArmorButton;
	public bool straightJacketButton;

	public bool nextPageButton;
	public bool previousPageButton;

	/// <summary>
	/// Only touched when an item-slot flag is set, so it can stay unassigned on pure slot buttons.
	/// </summary>
	public GameObject myHighlightedBackground;

	EquipmentMenuButtons menuScript;
	Settings settings;

	ClosetButtonsSorting closetButtons;

	/// <summary>
	/// Cancel is only honoured while selected is true, and OnDeselect clears it again.
	/// </summary>
	bool selected;
	/// <summary>
	/// Frame number of the last OnSelect; Update skips that frame so the key press that caused the
	/// selection is not also read as Cancel. Example: selected during frame 120, so the Cancel
	/// check first runs in frame 121.
	/// </summary>
	int selectedFrame = -1;



	// Use this for initialization
	void Awake ()
	{
		// Lookups by tag and by name; if no object matches, the chained GetComponent calls below
		// throw at startup rather than later in the menu.
		raycastObject = GameObject.FindWithTag("RayCastPoint");
		renderTextureScript = renderTextureSet.GetComponent<GuiObjects>();
		menuScript = GameObject.FindWithTag("PlayerUI").GetComponent<EquipmentMenuButtons>();
		settings = GameObject.Find("ScenePersistenceManager").GetComponent<Settings>();
		// ClosetButtonsSorting is expected on the same GameObject as EquipmentMenuButtons, the
		// PlayerUI-tagged object.
		closetButtons = menuScript.GetComponent<ClosetButtonsSorting>();
		
	}
	
	// Update is called once per frame
	void Update ()
	{
		// Polled every frame because the Cancel key comes from the rebindable Settings.keys table,
		// not from a UI submit or cancel event.
		if(selected == true && Time.frameCount != selectedFrame)
		{
			if(Input.GetKeyDown(settings.keys["Cancel"]))
			{
				Cancel();
				print("Cancel");
			}
		}
	}

	public void OnSelect(BaseEventData eventData)
	{

		// The highlight is shown here and hidden again in OnDeselect.
		if(itemButtonSlot01 || itemButtonSlot02 || itemButtonSlot03)
		{
			myHighlightedBackground.SetActive(true);
		}

		

		// If more than one slot flag were set, the later block would win, since each one
		// overwrites all three sets and all three rotate flags.
		if(slotButton01)
		{
			buttonSet01.SetActive(true);
			buttonSet02.SetActive(false);
			buttonSet03.SetActive(false);
			renderTextureScript.slot01Rotate = true;
			renderTextureScript.slot02Rotate = false;
			renderTextureScript.slot03Rotate = false;
		}

		if(slotButton02)
		{
			buttonSet01.SetActive(false);
			buttonSet02.SetActive(true);
			buttonSet03.SetActive(false);
			renderTextureScript.slot01Rotate = false;
			renderTextureScript.slot02Rotate = true;
			renderTextureScript.slot03Rotate = false;
		}

		if(slotButton03)
		{
			buttonSet01.SetActive(false);
			buttonSet02.SetActive(false);
			buttonSet03.SetActive(true);
			renderTextureScript.slot01Rotate = false;
			renderTextureScript.slot02Rotate = false;
			renderTextureScript.slot03Rotate = true;
		}

		//PPKButton
		if(itemButtonSlot01 || itemButtonSlot02)
		{
			// Every preview flag follows the same pattern: true only when this button both belongs
			// to the right slot and has that item's flag set, and false otherwise. For example, a
			// slot 03 button with PPKButton ticked still writes false. Selecting a plain slot
			// button takes every else branch and so clears all previews.
			if(PPKButton)
			{
				renderTextureScript.ClosetPPKSelected = true;
			}
			else
			{
				renderTextureScript.ClosetPPKSelected = false;
			}
		}
		else
		{
			renderTextureScript.ClosetPPKSelected = false;
		}

		//M1 button

		if(itemButtonSlot01 || itemButtonSlot02)
		{
			if(M1Button)
			{
				renderTextureScript.ClosetM1Selected = true;
			}
			else
			{
				renderTextureScript.ClosetM1Selected = false;
			}
		}
		else
		{
			renderTextureScript.ClosetM1Selected = false;
		}

		//Saber

		if(itemButtonSlot01 || itemButtonSlot02)
		{
			if(saberButton)
			{
				renderTextureScript.ClosetSaberSelected = true;
			}
			else
			{
				renderTextureScript.ClosetSaberSelected = false;
			}
		}
		else
		{
			renderTextureScript.ClosetSaberSelected = false;
		}

		//Blunderbuss Button

		if(itemButtonSlot01 || itemButtonSlot02)
		{
			if(blunderbussButton)
			{
				renderTextureScript.ClosetBlunderbussSelected = true;
			}
			else
			{
				renderTextureScript.ClosetBlunderbussSelected = false;
			}
		}
		else
		{
			renderTextureScript.ClosetBlunderbussSelected = false;
		}
		
		//Revolver

		if(itemButtonSlot01 || itemButtonSlot02)
		{
			if(revolverButton)
			{
				renderTextureScript.ClosetRevolverSelected = true;
			}
			else
			{
				renderTextureScript.ClosetRevolverSelected = false;
			}
		}
		else
		{
			renderTextureScript.ClosetRevolverSelected = false;
		}

		//Shotgun

		if(itemButtonSlot01 || itemButtonSlot02)
		{
			if(shotgunButton)
			{
				// The remaining weapon flags follow the same slot 01/02 rule; only the GuiObjects
				// field names switch to a lower-case closet prefix.
				renderTextureScript.closetShotgunSelected = true;
			}
			else
			{
				renderTextureScript.closetShotgunSelected = false;
			}
		}
		else
		{
			renderTextureScript.closetShotgunSelected = false;
		}

		//Crossbow

		if(itemButtonSlot01 || itemButtonSlot02)
		{
			if(crossbowButton)
			{
				renderTextureScript.closetCrossbowSelected = true;
			}
			else
			{
				renderTextureScript.closetCrossbowSelected = false;
			}
		}
		else
		{
			renderTextureScript.closetCrossbowSelected = false;
		}

		//Rifle

		if(itemButtonSlot01 || itemButtonSlot02)
		{
			if(rifleButton)
			{
				renderTextureScript.closetRifleSelected = true;
			}
			else
			{
				renderTextureScript.closetRifleSelected = false;
			}
		}
		else
		{
			renderTextureScript.closetRifleSelected = false;
		}


		//SwordShield

		if(itemButtonSlot01 || itemButtonSlot02)
		{
			if(swordShieldButton)
			{
				renderTextureScript.closetSwordShieldSelected = true;
			}
			else
			{
				renderTextureScript.closetSwordShieldSelected = false;
			}
		}
		else
		{
			renderTextureScript.closetSwordShieldSelected = false;
		}

		//Hammer

		if(itemButtonSlot01 || itemButtonSlot02)
		{
			if(hammerButton)
			{
				renderTextureScript.closetHammerSelected = true;
			}
			else
			{
				renderTextureScript.closetHammerSelected = false;
			}
		}
		else
		{
			renderTextureScript.closetHammerSelected = false;
		}


		//Trap

		if(itemButtonSlot01 || itemButtonSlot02)
		{
			if(trapButton)
			{
				renderTextureScript.closetTrapSelected = true;
			}
			else
			{
				renderTextureScript.closetTrapSelected = false;
			}
		}
		else
		{
			renderTextureScript.closetTrapSelected = false;
		}

		//Javelin

		if(itemButtonSlot01 || itemButtonSlot02)
		{
			if(JavelinButton)
			{
				renderTextureScript.closetJavelinSelected = true;
			}
			else
			{
				renderTextureScript.closetJavelinSelected = false;
			}
		}
		else
		{
			renderTextureScript.closetJavelinSelected = false;
		}

		//DualPistols

		if(itemButtonSlot01 || itemButtonSlot02)
		{
			if(dualPistolsButton)
			{
				renderTextureScript.closetDualPisolsSelected = true;
			}
			else
			{
				renderTextureScript.closetDualPisolsSelected = false;
			}
		}
		else
		{
			renderTextureScript.closetDualPisolsSelected = false;
		}

		//LMG

		if(itemButtonSlot01 || itemButtonSlot02)
		{
			if(lmgButton)
			{
				renderTextureScript.closetLMGSelected = true;
			}
			else
			{
				renderTextureScript.closetLMGSelected = false;
			}
		}
		else
		{
			renderTextureScript.closetLMGSelected = false;
		}



		//Blue Dress
		if(itemButtonSlot03)
		{
			// Dress previews are gated on slot 03 alone, so selecting a weapon button always
			// clears them and the reverse also holds.
			if(blueDressButton)
			{
				renderTextureScript.ClosetBlueDressSelected = true;
			}
			else
			{
				renderTextureScript.ClosetBlueDressSelected = false;
			}
		}
		else
		{
			renderTextureScript.ClosetBlueDressSelected = false;
		}

		//Military Dress
		if(itemButtonSlot03)
		{
			if(militaryDressButton)
			{
				renderTextureScript.ClosetMilitaryDressSelected = true;
			}
			else
			{
				renderTextureScript.ClosetMilitaryDressSelected = false;
			}
		}
		else
		{
			renderTextureScript.ClosetMilitaryDressSelected = false;
		}

		//Wetsuit
		if(itemButtonSlot03)
		{
			if(wetSuitButton)
			{
				renderTextureScript.ClosetWetSuitSelected = true;
			}
			else
			{
				renderTextureScript.ClosetWetSuitSelected = false;
			}
		}
		else
		{
			renderTextureScript.ClosetWetSuitSelected = false;
		}
		
		//Leather
		if(itemButtonSlot03)
		{
			if(leatherButton)
			{
				renderTextureScript.ClosetLeatherArmorSelected = true;
			}
			else
			{
				renderTextureScript.ClosetLeatherArmorSelected = false;
			}
		}
		else
		{
			renderTextureScript.ClosetLeatherArmorSelected = false;
		}

		//Nurse
		if(itemButtonSlot03)
		{
			if(nurseDressButton)
			{
				renderTextureScript.ClosetNurseDressSelected = true;
			}
			else
			{
				renderTextureScript.ClosetNurseDressSelected = false;
			}
		}
		else
		{
			renderTextureScript.ClosetNurseDressSelected = false;
		}

		//Eye
		if(itemButtonSlot03)
		{
			if(eyeDressButton)
			{
				renderTextureScript.ClosetEyeDressSelected = true;
			}
			else
			{
				renderTextureScript.ClosetEyeDressSelected = false;
			}
		}
		else
		{
			renderTextureScript.ClosetEyeDressSelected = false;
		}

		//White
		if(itemButtonSlot03)
		{
			if(whiteDressButton)
			{
				renderTextureScript.ClosetWhiteDressSelected = true;
			}
			else
			{
				renderTextureScript.ClosetWhiteDressSelected = false;
			}
		}
		else
		{
			renderTextureScript.ClosetWhiteDressSelected = false;
		}

		//BulletBelts
		if(itemButtonSlot03)
		{
			if(bulletBeltsButton)
			{
				renderTextureScript.ClosetBulletBeltsSelected = true;
			}
			else
			{
				renderTextureScript.ClosetBulletBeltsSelected = false;
			}
		}
		else
		{
			renderTextureScript.ClosetBulletBeltsSelected = false;
		}

		//BlackNurse
		if(itemButtonSlot03)
		{
			if(blackNurseButton)
			{
				renderTextureScript.ClosetBlackNurseSelected = true;
			}
			else
			{
				renderTextureScript.ClosetBlackNurseSelected = false;
			}
		}
		else
		{
			renderTextureScript.ClosetBlackNurseSelected = false;
		}


		//Demon
		if(itemButtonSlot03)
		{
			if(demonButton)
			{
				renderTextureScript.ClosetDemonSelected = true;
			}
			else
			{
				renderTextureScript.ClosetDemonSelected = false;
			}
		}
		else
		{
			renderTextureScript.ClosetDemonSelected = false;
		}

		//IronArmor
		if(itemButtonSlot03)
		{
			if(ironArmorButton)
			{
				renderTextureScript.ClosetIronArmorSelected = true;
			}
			else
			{
				renderTextureScript.ClosetIronArmorSelected = false;
			}
		}
		else
		{
			renderTextureScript.ClosetIronArmorSelected = false;
		}

		//StraightJacket
		if(itemButtonSlot03)
		{
			if(straightJacketButton)
			{
				renderTextureScript.ClosetStraightJacketSelected = true;
			}
			else
			{
				renderTextureScript.ClosetStraightJacketSelected = false;
			}
		}
		else
		{
			renderTextureScript.ClosetStraightJacketSelected = false;
		}

		//Next Page
		if(itemButtonSlot01 || itemButtonSlot02)
		{
			if(nextPageButton)
			{
				// Page buttons write to separate flags per group: 01 covers weapon slots 1 and 2,
				// and 02 covers the dress slot 3. Each select therefore leaves at most one of each
				// pair true.
				renderTextureScript.closetNextPage01Selected = true;
			}
			else
			{
				renderTextureScript.closetNextPage01Selected = false;
			}
		}
		else
		{
			renderTextureScript.closetNextPage01Selected = false;
		}
		
		if(itemButtonSlot03)
		{
			if(nextPageButton)
			{
				renderTextureScript.closetNextPage02Selected = true;
			}
			else
			{
				renderTextureScript.closetNextPage02Selected = false;
			}
		}
		else
		{
			renderTextureScript.closetNextPage02Selected = false;
		}

		//Previous Page
		if(itemButtonSlot01 || itemButtonSlot02)
		{
			if(previousPageButton)
			{
				renderTextureScript.closetPreviousPage01Selected = true;
			}
			else
			{
				renderTextureScript.closetPreviousPage01Selected = false;
			}
		}
		else
		{
			renderTextureScript.closetPreviousPage01Selected = false;
		}
		
		if(itemButtonSlot03)
		{
			if(previousPageButton)
			{
				renderTextureScript.closetPreviousPage02Selected = true;
			}
			else
			{
				renderTextureScript.closetPreviousPage02Selected = false;
			}
		}
		else
		{
			renderTextureScript.closetPreviousPage02Selected = false;
		}

		// The select sound plays only if a navigation axis is non-zero at the moment of selection,
		// so a selection made with no axis held plays no sound.
		if(Input.GetAxis("Vertical") != 0 || Input.GetAxis("Horizontal") != 0)
        {
            menuScript.audioSource.PlayOneShot(menuScript.selectSound, 1);
        }
        // Custom axes are read only when Settings reports a non-zero verticalAxis or
        // horizontalAxis value.
        if(settings.verticalAxis != 0 || settings.horizontalAxis != 0)
        {
            if(Input.GetAxis(settings.customVerticalAxis) != 0 || Input.GetAxis(settings.customHorizontalAxis) != 0)
            {
                 menuScript.audioSource.PlayOneShot(menuScript.selectSound, 1);
            }
        }
        // The sign of keyboardAlt picks the alternate key layout: positive checks the WASD axes,
        // negative checks ZQSD, and zero checks neither.
        if(settings.keyboardAlt > 0)
        {
            if(Input.GetAxis("Horizontal_WASD") != 0 || Input.GetAxis("Vertical_WASD") != 0)
            {
                menuScript.audioSource.PlayOneShot(menuScript.selectSound, 1);
            }
        }
        if(settings.keyboardAlt < 0)
        {
            if(Input.GetAxis("Horizontal_ZQSD") != 0 || Input.GetAxis("Vertical_ZQSD") != 0)
            {
                menuScript.audioSource.PlayOneShot(menuScript.selectSound, 1);
            }
        }


        // The frame number is recorded last, so Update ignores Cancel for the rest of this frame.
        selected = true;
        selectedFrame = Time.frameCount;
	}

	public void OnDeselect(BaseEventData eventData)
	{
		// Clearing the flag stops Update from reacting to Cancel once focus has moved elsewhere.
		selected = false;

		if(itemButtonSlot01 || itemButtonSlot02 || itemButtonSlot03)
		{
			myHighlightedBackground.SetActive(false);
		}
	}

	void Cancel()
	{
		// Leaving the closet from a slot button hides buttonSet03, calls CloseCharlotte on the
		// Interaction found on the RayCastPoint object, and stops all three preview rotations.
		if(slotButton01 || slotButton02 || slotButton03)
		{
			buttonSet03.SetActive(false);
			raycastObject.GetComponent<Interaction>().CloseCharlotte();
			renderTextureScript.slot01Rotate = false;
			renderTextureScript.slot02Rotate = false;
			renderTextureScript.slot03Rotate = false;
		}

		if(itemButtonSlot01)
		{
			// SetSelectedGameObject makes the event system send deselect to this button and select
			// to slot_Button01. If that object carries this script as a slot button, its OnSelect
			// then reactivates its button set and clears the preview flags again.
			EventSystem.current.SetSelectedGameObject(slot_Button01);
			renderTextureScript.ClosetPPKSelected = false;
			renderTextureScript.ClosetM1Selected = false;
			renderTextureScript.ClosetSaberSelected = false;
			renderTextureScript.ClosetBlunderbussSelected = false;
			renderTextureScript.ClosetRevolverSelected = false;
			renderTextureScript.closetShotgunSelected = false;
			renderTextureScript.closetCrossbowSelected = false;
			renderTextureScript.closetSwordShieldSelected = false;
			renderTextureScript.closetHammerSelected = false;
			renderTextureScript.closetTrapSelected = false;
			renderTextureScript.closetJavelinSelected = false;
			renderTextureScript.closetDualPisolsSelected = false;
			renderTextureScript.closetLMGSelected = false;
			renderTextureScript.closetRifleSelected = false;
			renderTextureScript.closetNextPage01Selected = false;
			renderTextureScript.closetNextPage02Selected = false;
			renderTextureScript.closetPreviousPage01Selected = false;
			renderTextureScript.closetPreviousPage02Selected = false;

			// All three page counters are reset, not only this slot's, so every list opens again
			// at page 0.
			closetButtons.slot01Page = 0;
			closetButtons.slot02Page = 0;
			closetButtons.slot03Page = 0;
		}

		if(itemButtonSlot02)
		{

			EventSystem.current.SetSelectedGameObject(slot_Button02);
			renderTextureScript.ClosetPPKSelected = false;
			renderTextureScript.ClosetM1Selected = false;
			renderTextureScript.ClosetSaberSelected = false;
			renderTextureScript.ClosetBlunderbussSelected = false;
			renderTextureScript.ClosetRevolverSelected = false;
			renderTextureScript.closetShotgunSelected = false;
			renderTextureScript.closetCrossbowSelected = false;
			renderTextureScript.closetSwordShieldSelected = false;
			renderTextureScript.closetHammerSelected = false;
			renderTextureScript.closetTrapSelected = false;
			renderTextureScript.closetJavelinSelected = false;
			renderTextureScript.closetDualPisolsSelected = false;
			renderTextureScript.closetLMGSelected = false;
			renderTextureScript.closetRifleSelected = false;
			renderTextureScript.closetNextPage01Selected = false;
			renderTextureScript.closetNextPage02Selected = false;
			renderTextureScript.closetPreviousPage01Selected = false;
			renderTextureScript.closetPreviousPage02Selected = false;

			closetButtons.slot01Page = 0;
			closetButtons.slot02Page = 0;
			closetButtons.slot03Page = 0;
		}

		if(itemButtonSlot03)
		{
			EventSystem.current.SetSelectedGameObject(slot_Button03);
			// Slot 03 cancel clears the first four dress flags and the four page flags before
			// resetting the counters.
			renderTextureScript.ClosetBlueDressSelected = false;
			renderTextureScript.ClosetMilitaryDressSelected = false;
			renderTextureScript.ClosetWetSuitSelected = false;
			renderTextureScript.ClosetLeatherArmorSelected = false;
			renderTextureScript.closetNextPage01Selected = false;
			renderTextureScript.closetNextPage02Selected = false;
			renderTextureScript.closetPreviousPage01Selected = false;
			renderTextureScript.closetPreviousPage02Selected = false;

			closetButtons.slot01Page = 0;
			closetButtons.slot02Page = 0;
			closetButtons.slot03Page = 0;
		}

		// Played for every Cancel, whatever role this button has, including when no branch above
		// matched.
		menuScript.audioSource.PlayOneShot(menuScript.cancelSound, 1);
	}
}
