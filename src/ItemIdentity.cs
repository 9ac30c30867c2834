/*
 * Runs pickup sequences for world items. Each public Start method credits ProgressManager data
 * where it applies, starts a coroutine and calls pauze.pauzeOn(). The coroutine records the
 * ActivateTextAtLine start line and sets a player Animator bool. It then waits 0.4 or 0.7 seconds,
 * shows the item's text, plays the pickup sound and sets pickUpIsActive, and in most cases it also
 * hides a renderer. Update then waits for the TextBoxManager to move past the recorded line and
 * runs EndPickUp, which clears both animator bools and deactivates the item 0.2 seconds later.
 * Start must have run first, since every path uses the references it looks up.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;

public class ItemIdentity : MonoBehaviour
{
	/// <summary>
	/// Serialized item kind. The numbers in the enum comments match each member's implicit integer
	/// value.
	/// </summary>
	[SerializeField ] public ItemType WhatItem;

	/// <summary>
	/// Set by a pickup coroutine once the text is showing. Update polls the text box only while
	/// this is true, and it clears the flag when it starts EndPickUp, so the end sequence starts
	/// only once per pickup.
	/// </summary>
	public bool pickUpIsActive;
	//bullets
	int PPKAmmoBox = 12;

	/// <summary>
	/// The box sizes here and in the fields around it are added to ProgressManager totals by the
	/// matching Start methods. For example, a pistol box adds 12 to martinShots_Total and an M1 box
	/// adds 30 to luisBullets_Total.
	/// </summary>
	int M1AmmoBox = 30;

	int bobAmmoBox = 6;

	int hanzAmmoBox = 8;

	int boltAmmoBox = 8;

	private PauzeGame pauze;
	private Settings settings;
	private GameObject player;
	private Animator anim;
	public WeaponControl weaponController;
	private AlisaAttributes attributes;
	private AudioSource audioSource;
	public AudioClip myPickUpSound;
	/// <summary>
	/// Chooses the PickingUp pose over isInteracting, but only in genericInteraction and
	/// HealItemPickup.
	/// </summary>
	public bool itemOnGround;
	private TextBoxManager textBox;
	/// <summary>
	/// The text line captured when a pickup begins. Update ends the pickup once currentLine is
	/// greater than this value.
	/// </summary>
	private int firstLine;
	private ActivateTextAtLine activateText;

	/// <summary>
	/// Every lookup is by tag or scene path. If one of these objects is absent, the GetComponent
	/// call on the null result throws before any pickup can run.
	/// </summary>
	private void Start()
	{
		player = GameObject.FindWithTag("Player");
		anim = player.transform.GetComponentInChildren<Animator>();
		weaponController = player.transform.GetComponent<WeaponControl>();
		pauze = GameObject.FindWithTag("PersistenceManager").GetComponent<PauzeGame>();
		// The sound plays from the PlayerUI object's AudioSource rather than this item's, so it
		// keeps playing after EndPickUp deactivates the item.
		audioSource = GameObject.FindWithTag("PlayerUI").GetComponent<AudioSource>();
		settings = GameObject.Find("ScenePersistenceManager").GetComponent<Settings>();
		attributes = player.GetComponent<AlisaAttributes>();
		textBox = GameObject.Find("AlisaController/TextManager").GetComponent<TextBoxManager>();
		activateText = GetComponent<ActivateTextAtLine>();
	}

    private void Update()
    {
		if (!pickUpIsActive)
        {
			return;
        }
		else
        {

			if (textBox.currentLine > firstLine && pickUpIsActive)
			{
				StartCoroutine(EndPickUp());
				pickUpIsActive = false;
			}
		}
        
       
    }

    /// <summary>
    /// The ammo is credited immediately, before the 0.4 second visual sequence. StartCoroutine runs
    /// the coroutine up to its first wait before pauzeOn is called, so firstLine and the animator
    /// bool are already set.
    /// </summary>
    public void StartPistolAmmoPickup()
	{

		ProgressManager.instance.data.martinShots_Total += PPKAmmoBox;

		StartCoroutine(PistolAmmoPickup());
		pauze.pauzeOn();
	}

	/// <summary>
	/// This ground variant uses the PickingUp pose and a 0.7 second wait instead of isInteracting
	/// and 0.4 seconds.
	/// </summary>
	public void StartPistolAmmoPickupGround()
	{
		ProgressManager.instance.data.martinShots_Total += PPKAmmoBox;

		StartCoroutine(PistolAmmoPickupGround());
		pauze.pauzeOn();

	}
	public void StartM1AmmoPickup()
	{
		ProgressManager.instance.data.luisBullets_Total += M1AmmoBox;

		StartCoroutine(M1AmmoPickup());
		pauze.pauzeOn();
	}

	public void StartM1AmmoPickupGround()
	{
		ProgressManager.instance.data.luisBullets_Total += M1AmmoBox;

		StartCoroutine(M1AmmoPickupGround());
		pauze.pauzeOn();

	}
	/// <summary>
	/// The Bob, Hanz and Bolt ammo pickups share genericInteraction, so their pose depends on
	/// itemOnGround.
	/// </summary>
	public void StartBobShellsPickup()
	{
		ProgressManager.instance.data.bobShells_Total += bobAmmoBox;
		StartCoroutine(genericInteraction());
		pauze.pauzeOn();
	}
    public void StartHanzAmmoPickup()
    {
        ProgressManager.instance.data.hanzRounds_Total += hanzAmmoBox;
        StartCoroutine(genericInteraction());
        pauze.pauzeOn();
    }
    public void StartBoltAmmoPickup()
    {
        ProgressManager.instance.data.sigwardBolts_Total += boltAmmoBox;
        StartCoroutine(genericInteraction());
        pauze.pauzeOn();
    }
    public void StartHealItemPickup()
	{
		// Adds one medkit per pickup, with no upper bound in this code.
		ProgressManager.instance.data.medkitAmount ++;

		StartCoroutine(HealItemPickup());
		pauze.pauzeOn();
	}

	/// <summary>
	/// A bundle adds 3 tooth wheels, and the torso and bag variants below add 4 and 15. The
	/// achievement call happens only if an AchievementManager instance exists.
	/// </summary>
	public void StartTWBundlePickup()
	{
		ProgressManager.instance.data.currentToothWheels += 3;

		StartCoroutine(ToothWheelBundle());
		pauze.pauzeOn();

		if (AchievementManager.instance != null)
		{
			AchievementManager.instance.TheGreed2();
		}
	}

	public void StartTorsoTWPickup()
	{
		ProgressManager.instance.data.currentToothWheels += 4;

		StartCoroutine(TorsoToothwheels());
		pauze.pauzeOn();

		if (AchievementManager.instance != null)
		{
			AchievementManager.instance.TheGreed2();
		}
	}
	public void StartPickupRedHat()
	{
		StartCoroutine(RedHatPickup());
		pauze.pauzeOn();
	}

	public void StartPickupYellowHat()
	{
		StartCoroutine(YellowHatPickup());
		pauze.pauzeOn();
	}
	public void StartPickupGreenHat()
	{
		StartCoroutine(GreenHatPickup());
		pauze.pauzeOn();
	}
	public void StartPickupTHandle()
	{
		StartCoroutine(THandlePickup());
		pauze.pauzeOn();
	}

	public void StartPoseidonDiscPickup()
	{
		StartCoroutine(PoseidonDiscPickup());
		pauze.pauzeOn();
	}

	public void StartPickupTWBag()
	{
		ProgressManager.instance.data.currentToothWheels += 15;

		StartCoroutine(ToothWheelBag());
		pauze.pauzeOn();
		
		if (AchievementManager.instance != null)
		{
			AchievementManager.instance.TheGreed2();
		}
	}
	public void StartWoodenBookPickUp()
	{
		StartCoroutine(WoodenBook());
		pauze.pauzeOn();
	}

	public void StartRopePickup()
	{
		StartCoroutine(RopePickup());
		pauze.pauzeOn();
	}
	public void StartCrossbowPickup()
	{
		StartCoroutine(CrossbowPickup());
		pauze.pauzeOn();
	}

	/// <summary>
	/// Marks key objects for the menu, counts the block, and switches on entry 3 of the
	/// KeyItemList.itemsTotal array on the PlayerUI object before the sequence starts.
	/// </summary>
	public void StartPickupLetterBlock()
	{
		ProgressManager.instance.data.setKeyObjectsInMenu = true;
		ProgressManager.instance.data.letterBlockCount += 1;
		GameObject.FindWithTag("PlayerUI").GetComponent<KeyItemList>().itemsTotal[3].SetActive(true);
		StartCoroutine(LetterBlockPickup());
		pauze.pauzeOn();
	}
	public void StartPulseMeterPickup()
	{
		StartCoroutine(PulseMeterPickup());
		pauze.pauzeOn();
	}
	public void StartDollLegPickup()
	{
		StartCoroutine(DollLegPickUp());
		pauze.pauzeOn();
	}
	public void StartWarriorDiscPickup()
	{
		StartCoroutine(WarriorDiscPickup());
		pauze.pauzeOn();
	}
	public void StartChemicalAPickup()
	{
		StartCoroutine(ChemicalAPickup());
		pauze.pauzeOn();
	}
	public void StartChemicalCPickup()
	{
		StartCoroutine(ChemicalCPickup());
		pauze.pauzeOn();
	}
	public void StartWindingMechanismPickup()
	{
		StartCoroutine(WindingMechanismPickup());
		pauze.pauzeOn();
	}
	public void StartBombPickup()
	{
		StartCoroutine(BombPickup());
		pauze.pauzeOn();
	}
	public void StartStraightJacketPickup()
	{
		StartCoroutine(StraightJacketPickup());
		pauze.pauzeOn();
	}

	public void StartTrapPickup()
	{
		StartCoroutine(TrapPickup());
		pauze.pauzeOn();
	}
	public void StartFishingRodPickup()
	{
		StartCoroutine(FishingRodPickup());
		pauze.pauzeOn();
	}


	/// <summary>
	/// Both bools are cleared because different pickups set different ones. The 0.2 second delay
	/// lets the animator leave the pose before this object is deactivated, and deactivation stops
	/// this object's Update and coroutines.
	/// </summary>
	private IEnumerator EndPickUp()
    {
		anim.SetBool("PickingUp", false);
		anim.SetBool("isInteracting", false);
		yield return new WaitForSeconds(0.2f);
		this.gameObject.SetActive(false);

	}

	private IEnumerator PistolAmmoPickupGround()
	{
		// Captured before ActivateText runs, so Update measures progress from the line the text
		// starts on.
		firstLine = activateText.startLine;
		anim.SetBool("PickingUp", true);

		yield return new WaitForSeconds(0.7f);
		this.gameObject.GetComponent<MeshRenderer>().enabled = false;
		activateText.ActivateText();
		// Set only after the text has been activated, so Update starts comparing lines only from
		// this point on.
		pickUpIsActive = true;
		audioSource.PlayOneShot(myPickUpSound, 1f);


	}

	private IEnumerator PistolAmmoPickup()
	{
		firstLine = activateText.startLine;
		anim.SetBool("isInteracting", true);


		yield return new WaitForSeconds(0.4f);
		this.gameObject.GetComponent<MeshRenderer>().enabled = false;
		activateText.ActivateText();
		pickUpIsActive = true;
		audioSource.PlayOneShot(myPickUpSound, 1f);


	}

	public IEnumerator M1AmmoPickupGround()
	{
		firstLine = activateText.startLine;
		anim.SetBool("PickingUp", true);


		yield return new WaitForSeconds(0.7f);
		this.gameObject.GetComponent<MeshRenderer>().enabled = false;
		activateText.ActivateText();
		pickUpIsActive = true;
		audioSource.PlayOneShot(myPickUpSound, 1f);

	}

	public IEnumerator M1AmmoPickup()
	{
		firstLine = activateText.startLine;
		anim.SetBool("isInteracting", true);


		yield return new WaitForSeconds(0.4f);
		this.gameObject.GetComponent<MeshRenderer>().enabled = false;
		activateText.ActivateText();
		pickUpIsActive = true;
		audioSource.PlayOneShot(myPickUpSound, 1f);

	}

	/// <summary>
	/// The pose depends on itemOnGround, but the wait is always 0.7 seconds.
	/// </summary>
	public IEnumerator genericInteraction()
	{
		firstLine = activateText.startLine;
		if(!itemOnGround)
		anim.SetBool("isInteracting", true);
		else
        {
			anim.SetBool("PickingUp", true);
		}


		yield return new WaitForSeconds(0.7f);
		this.gameObject.GetComponent<MeshRenderer>().enabled = false;
		activateText.ActivateText();
		pickUpIsActive = true;
		audioSource.PlayOneShot(myPickUpSound, 1f);


	}

	public IEnumerator LetterBlockPickup()
    {
		firstLine = activateText.startLine;
		anim.SetBool("isInteracting", true);


		yield return new WaitForSeconds(0.4f);
		// GetComponentInChildren also searches this object's children, so it can hide an item
		// whose mesh sits on a child object.
		this.gameObject.GetComponentInChildren<MeshRenderer>().enabled = false;
		activateText.ActivateText();
		pickUpIsActive = true;
		audioSource.PlayOneShot(myPickUpSound, 1f);
	}

	/// <summary>
	/// The same pose choice as genericInteraction, but with the shorter 0.4 second wait.
	/// </summary>
	private IEnumerator HealItemPickup()
	{
		firstLine = activateText.startLine;

		if(!itemOnGround)
		anim.SetBool("isInteracting", true);
		else
        {
			anim.SetBool("PickingUp", true);
		}

		yield return new WaitForSeconds(0.4f);
		this.gameObject.GetComponent<MeshRenderer>().enabled = false;
		activateText.ActivateText();
		pickUpIsActive = true;
		audioSource.PlayOneShot(myPickUpSound, 1f);

	}

	private IEnumerator ToothWheelBundle()
	{
		firstLine = activateText.startLine;
		anim.SetBool("isInteracting", true);

		yield return new WaitForSeconds(0.4f);
		this.gameObject.GetComponent<MeshRenderer>().enabled = false;

		activateText.ActivateText();
		pickUpIsActive = true;
		audioSource.PlayOneShot(myPickUpSound, 1f);

	}

	private IEnumerator TorsoToothwheels()
	{
		firstLine = activateText.startLine;

		anim.SetBool("isInteracting", true);

		yield return new WaitForSeconds(0.4f);

		activateText.ActivateText();
		pickUpIsActive = true;
		audioSource.PlayOneShot(myPickUpSound, 1f);

	}

	public IEnumerator PulseMeterPickup()
	{
		firstLine = activateText.startLine;
		anim.SetBool("PickingUp", true);



		yield return new WaitForSeconds(0.7f);

		this.gameObject.GetComponentInChildren<MeshRenderer>().enabled = false;

		activateText.ActivateText();
		pickUpIsActive = true;
		audioSource.PlayOneShot(myPickUpSound, 1f);
		// Key items each switch on their own entry in InventoryItems.itemList on the
		// RenderTextureSet object. These indices are not the ItemType values: the pulse meter is
		// ItemType 6 but list entry 5, and the hats use entries 6 to 8.
		GameObject.FindWithTag("RenderTextureSet").GetComponent<InventoryItems>().itemList[5].SetActive(true);
		yield return new WaitForSeconds(0.1f);
	}

	public IEnumerator RedHatPickup()
	{
		firstLine = activateText.startLine;
		anim.SetBool("isInteracting", true);


		yield return new WaitForSeconds(0.4f);

		this.gameObject.GetComponent<MeshRenderer>().enabled = false;
		

		activateText.ActivateText();
		pickUpIsActive = true;
		audioSource.PlayOneShot(myPickUpSound, 1f);
		GameObject.FindWithTag("RenderTextureSet").GetComponent<InventoryItems>().itemList[6].SetActive(true);
		yield return new WaitForSeconds(0.1f);
	}

	public IEnumerator YellowHatPickup()
	{
		firstLine = activateText.startLine;
		anim.SetBool("isInteracting", true);


		yield return new WaitForSeconds(0.4f);

		this.gameObject.GetComponent<MeshRenderer>().enabled = false;


		activateText.ActivateText();
		pickUpIsActive = true;
		audioSource.PlayOneShot(myPickUpSound, 1f);
		GameObject.FindWithTag("RenderTextureSet").GetComponent<InventoryItems>().itemList[7].SetActive(true);
		yield return new WaitForSeconds(0.1f);
	}

	public IEnumerator GreenHatPickup()
	{
		firstLine = activateText.startLine;
		anim.SetBool("isInteracting", true);


		yield return new WaitForSeconds(0.4f);

		this.gameObject.GetComponent<MeshRenderer>().enabled = false;


		activateText.ActivateText();
		pickUpIsActive = true;
		audioSource.PlayOneShot(myPickUpSound, 1f);
		GameObject.FindWithTag("RenderTextureSet").GetComponent<InventoryItems>().itemList[8].SetActive(true);
		yield return new WaitForSeconds(0.1f);
	}
	public IEnumerator THandlePickup()
	{
		firstLine = activateText.startLine;
		anim.SetBool("PickingUp", true);

		yield return new WaitForSeconds(0.7f);
		this.gameObject.GetComponentInChildren<MeshRenderer>().enabled = false;

		activateText.ActivateText();
		pickUpIsActive = true;
		audioSource.PlayOneShot(myPickUpSound, 1f);
		GameObject.FindWithTag("RenderTextureSet").GetComponent<InventoryItems>().itemList[9].SetActive(true);
		yield return new WaitForSeconds(0.1f);
	}

	public IEnumerator PoseidonDiscPickup()
	{
		firstLine = activateText.startLine;
		anim.SetBool("isInteracting", true);

		yield return new WaitForSeconds(0.4f);

		this.gameObject.GetComponentInChildren<MeshRenderer>().enabled = false;
		activateText.ActivateText();
		pickUpIsActive = true;
		audioSource.PlayOneShot(myPickUpSound, 1f);
		GameObject.FindWithTag("RenderTextureSet").GetComponent<InventoryItems>().itemList[10].SetActive(true);
		yield return new WaitForSeconds(0.1f);

	}
	private IEnumerator ToothWheelBag()
	{
		// Although it uses the PickingUp pose, this bag waits only 0.4 seconds rather than 0.7.
		firstLine = activateText.startLine;
		anim.SetBool("PickingUp", true);

		yield return new WaitForSeconds(0.4f);
		this.gameObject.GetComponent<MeshRenderer>().enabled = false;

		activateText.ActivateText();
		pickUpIsActive = true;
		audioSource.PlayOneShot(myPickUpSound, 1f);

	}

	public IEnumerator DollLegPickUp()
	{
		firstLine = activateText.startLine;
		anim.SetBool("PickingUp", true);

		yield return new WaitForSeconds(0.7f);
		this.gameObject.GetComponentInChildren<MeshRenderer>().enabled = false;

		activateText.ActivateText();
		pickUpIsActive = true;
		audioSource.PlayOneShot(myPickUpSound, 1f);
		GameObject.FindWithTag("RenderTextureSet").GetComponent<InventoryItems>().itemList[11].SetActive(true);
		yield return new WaitForSeconds(0.1f);
	}

	public IEnumerator WoodenBook()
	{
		firstLine = activateText.startLine;
		anim.SetBool("PickingUp", true);

		yield return new WaitForSeconds(0.7f);
		this.gameObject.GetComponentInChildren<MeshRenderer>().enabled = false;

		activateText.ActivateText();
		pickUpIsActive = true;
		audioSource.PlayOneShot(myPickUpSound, 1f);
		GameObject.FindWithTag("RenderTextureSet").GetComponent<InventoryItems>().itemList[12].SetActive(true);
		yield return new WaitForSeconds(0.1f);
	}

	public IEnumerator RopePickup()
	{
		firstLine = activateText.startLine;
		anim.SetBool("isInteracting", true);

		yield return new WaitForSeconds(0.4f);

		this.gameObject.GetComponentInChildren<MeshRenderer>().enabled = false;
		
		activateText.ActivateText();
		pickUpIsActive = true;
		audioSource.PlayOneShot(myPickUpSound, 1f);
		GameObject.FindWithTag("RenderTextureSet").GetComponent<InventoryItems>().itemList[13].SetActive(true);
		yield return new WaitForSeconds(0.1f);


	}

	public IEnumerator WarriorDiscPickup()
	{
		firstLine = activateText.startLine;
		anim.SetBool("isInteracting", true);

		yield return new WaitForSeconds(0.4f);

		this.gameObject.GetComponentInChildren<MeshRenderer>().enabled = false;
		activateText.ActivateText();
		pickUpIsActive = true;
		audioSource.PlayOneShot(myPickUpSound, 1f);
		GameObject.FindWithTag("RenderTextureSet").GetComponent<InventoryItems>().itemList[14].SetActive(true);
		yield return new WaitForSeconds(0.1f);


	}

	public IEnumerator ChemicalAPickup()
    {
		firstLine = activateText.startLine;
		anim.SetBool("isInteracting", true);

		yield return new WaitForSeconds(0.4f);

		this.gameObject.GetComponentInChildren<MeshRenderer>().enabled = false;
		activateText.ActivateText();
		pickUpIsActive = true;
		audioSource.PlayOneShot(myPickUpSound, 1f);
		// Chemical A uses entry 16 and Chemical C uses 17, while the winding mechanism below takes
		// 15, so the list order differs from the order of the methods.
		GameObject.FindWithTag("RenderTextureSet").GetComponent<InventoryItems>().itemList[16].SetActive(true);
		yield return new WaitForSeconds(0.1f);
	}
	public IEnumerator ChemicalCPickup()
	{
		firstLine = activateText.startLine;
		anim.SetBool("isInteracting", true);

		yield return new WaitForSeconds(0.4f);

		this.gameObject.GetComponentInChildren<MeshRenderer>().enabled = false;
		activateText.ActivateText();
		pickUpIsActive = true;
		audioSource.PlayOneShot(myPickUpSound, 1f);
		GameObject.FindWithTag("RenderTextureSet").GetComponent<InventoryItems>().itemList[17].SetActive(true);
		yield return new WaitForSeconds(0.1f);
	}

	public IEnumerator WindingMechanismPickup()
	{
		firstLine = activateText.startLine;
		anim.SetBool("isInteracting", true);

		yield return new WaitForSeconds(0.4f);

		this.gameObject.GetComponentInChildren<MeshRenderer>().enabled = false;
		activateText.ActivateText();
		pickUpIsActive = true;
		audioSource.PlayOneShot(myPickUpSound, 1f);
		GameObject.FindWithTag("RenderTextureSet").GetComponent<InventoryItems>().itemList[15].SetActive(true);
		yield return new WaitForSeconds(0.1f);
	}
	public IEnumerator BombPickup()
	{
		firstLine = activateText.startLine;
		anim.SetBool("isInteracting", true);

		yield return new WaitForSeconds(0.4f);

		activateText.ActivateText();
		pickUpIsActive = true;
		audioSource.PlayOneShot(myPickUpSound, 1f);
		GameObject.FindWithTag("RenderTextureSet").GetComponent<InventoryItems>().itemList[18].SetActive(true);
		yield return new WaitForSeconds(0.1f);
	}

	/// <summary>
	/// After the wait, the crossbow (weapon id 7) goes into the first weapon slot whose value is 0,
	/// checking slot01 before slot02. If both slots are non-zero, crossbowFound and the bolts are
	/// still granted but no slot is changed. It then holsters weapons, hides the Quiver and
	/// Crossbow objects found by path, adds 5 bolts and marks treasureTaken.
	/// </summary>
	public IEnumerator CrossbowPickup()
	{
		firstLine = activateText.startLine;
		anim.SetBool("isInteracting", true);

		yield return new WaitForSeconds(0.4f);
		ProgressManager.instance.data.crossbowFound = true;
		if (ProgressManager.instance.data.slot01Weapon == 0)
		{
			ProgressManager.instance.data.slot01Weapon = 7;
		}
		else if (ProgressManager.instance.data.slot02Weapon == 0)
		{
			ProgressManager.instance.data.slot02Weapon = 7;
		}


		weaponController.Holsters();
		GameObject.Find("CrossbowItem/Quiver").SetActive(false);
		GameObject.Find("CrossbowItem/Crossbow").SetActive(false);
		ProgressManager.instance.data.sigwardBolts_Total += 5;
		activateText.ActivateText();
		pickUpIsActive = true;
		audioSource.PlayOneShot(myPickUpSound, 1f);
		ProgressManager.instance.data.treasureTaken = true;
		yield return new WaitForSeconds(0.1f);

		if(AchievementManager.instance != null)
        {
			// Runs 0.1 seconds after treasureTaken is set, and only if an AchievementManager
			// instance exists.
			AchievementManager.instance.ExpertCheck();
        }
	}

	public IEnumerator StraightJacketPickup()
	{
		firstLine = activateText.startLine;
		anim.SetBool("isInteracting", true);

		yield return new WaitForSeconds(0.4f);
		ProgressManager.instance.data.straightJacketUnlocked = true;

		// Overwrites slot03Dress with 12 whatever it held before.
		ProgressManager.instance.data.slot03Dress = 12;

		weaponController.Holsters();

		activateText.ActivateText();
		pickUpIsActive = true;
		audioSource.PlayOneShot(myPickUpSound, 1f);
		ProgressManager.instance.data.treasureTaken = true;
		yield return new WaitForSeconds(0.1f);
		if (AchievementManager.instance != null)
		{
			AchievementManager.instance.ExpertCheck();
		}
	}

	private IEnumerator TrapPickup()
	{
		firstLine = activateText.startLine;
		anim.SetBool("PickingUp", true);

		yield return new WaitForSeconds(0.7f);
		// The trap is drawn by a SkinnedMeshRenderer, so that component is the one disabled here.
		this.gameObject.GetComponentInChildren<SkinnedMeshRenderer>().enabled = false;

		activateText.ActivateText();
		pickUpIsActive = true;
		audioSource.PlayOneShot(myPickUpSound, 1f);
		// Moves one trap from spent back to total. For example, 2 total and 1 spent become 3 and
		// 0.
		ProgressManager.instance.data.traps_total ++;
		ProgressManager.instance.data.trapsSpent --;

	}

	public IEnumerator FishingRodPickup()
    {
		firstLine = activateText.startLine;
		anim.SetBool("isInteracting", true);

		yield return new WaitForSeconds(0.4f);
		// Gathers every MeshRenderer on this object and its children, so all of its meshes are
		// hidden before list entry 24 is enabled.
		MeshRenderer[] meshes = this.gameObject.GetComponentsInChildren<MeshRenderer>();

        foreach (MeshRenderer mesh in meshes)
        {
			mesh.enabled = false;
		}

		activateText.ActivateText();
		pickUpIsActive = true;
		audioSource.PlayOneShot(myPickUpSound, 1f);
		GameObject.FindWithTag("RenderTextureSet").GetComponent<InventoryItems>().itemList[24].SetActive(true);
		yield return new WaitForSeconds(0.1f);
	}

	/// <summary>
	/// The implicit values run from 0 to 27 in declaration order, with None as the last value.
	/// </summary>
	public enum ItemType
	{
		HealthPack,//0
		PistolAmmo,//1
		M1Ammo,//2
		LetterBlock,//3
		ToothWheelBundle,//4
		TorsoToothwheels,//5
		PulseMeter,//6
		RedHat,//7
		YellowHat,//8
		GreenHat,//9
		THandle,//10
		poseidonDisc,//11
		toothWheelBag,//12
		DollLeg,//13
		WoodenBook,//14
		Rope,//15
		WarriorDisc,//16
		Chemical_A,//17
		Chemical_C,//18
		WindingMechanism,//19
		Bomb,//20
        BobAmmo,//21
        HanzAmmo,//22
        BoltAmmo,//23
		Crossbow,//24
		StraightJacket,//25
		fishingRod,//26
		None//27
	}
}
