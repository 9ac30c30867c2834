/*
 * Keeps the closet's buttons in step with the saved progress flags by checking every flag each
 * frame. Weapon buttons come in pairs and this code only ever switches them on, so it never hides
 * one once shown. Outfit and unlock buttons are switched on or off to match their flag. Every
 * SetActive call is guarded by activeSelf, so a button is only touched when its state has to
 * change.
 */
using UnityEngine;

public class ClosetManager : MonoBehaviour
{
	/// <summary>
	/// Two buttons per weapon. Both are shown together when that weapon's sold flag is set.
	/// </summary>
	public GameObject m1Button01;
	public GameObject m1Button02;
	public GameObject saberButton01;
	public GameObject saberButton02;
	public GameObject blunderbussButton01;
	public GameObject blunderbussButton02;
	public GameObject revolverButton01;
	public GameObject revolverButton02;
	public GameObject shotgunButton01;
	public GameObject shotgunButton02;
	public GameObject rifleButton01;
	public GameObject rifleButton02;
	public GameObject swordShieldButton01;
	public GameObject swordShieldButton02;
	public GameObject hammerButton01;
	public GameObject hammerButton02;
	public GameObject trapButton01;
	public GameObject trapButton02;
	public GameObject javelinButton01;
	public GameObject javelinButton02;
	public GameObject dualPisolsButton01;
	public GameObject dualPisolsButton02;
	public GameObject lmgButton01;
	public GameObject lmgButton02;
	/// <summary>
	/// One button per outfit, shown or hidden to match its own flag.
	/// </summary>
	public GameObject militaryDressButton;
	public GameObject wetSuitButton;
	public GameObject leatherArmorButton;
	public GameObject nurseDressButton;
	public GameObject eyeDressButton;
	public GameObject whiteDressButton;
	public GameObject bulletBeltsButton;
	public GameObject blackNurseButton;
	public GameObject demonButton;
	public GameObject ironArmorButton;
	/// <summary>
	/// The outfit and unlock buttons must be assigned in the scene, since Update reads their
	/// activeSelf every frame whatever the flag. Weapon buttons are only read once their flag is
	/// set.
	/// </summary>
	public GameObject straightJacketButton;
	// Use this for initialization
	void Start ()
	{
		
	}
	
	// Update is called once per frame
	void Update ()
	{

		// Update runs only while this component is enabled on an active object, so flags changed
		// in the meantime are applied on the first frame it runs again.
		if (ProgressManager.instance.data.saberSold) 
		{
			if(!saberButton01.activeSelf)
				saberButton01.SetActive(true);
			if(!saberButton02.activeSelf)
				saberButton02.SetActive(true);
		}
		if (ProgressManager.instance.data.blunderbussSold) 
		{
			if(!blunderbussButton01.activeSelf)
				blunderbussButton01.SetActive(true);
			if(!blunderbussButton02.activeSelf)
				blunderbussButton02.SetActive(true);
		}
		if (ProgressManager.instance.data.m1Sold) 
		{
			if(!m1Button01.activeSelf)
				m1Button01.SetActive(true);
			if(!m1Button02.activeSelf)
				m1Button02.SetActive(true);
		}
		if (ProgressManager.instance.data.revolverSold) 
		{
			if(!revolverButton01.activeSelf)
				revolverButton01.SetActive(true);
			if(!revolverButton02.activeSelf)
				revolverButton02.SetActive(true);
		}
		if (ProgressManager.instance.data.revolverSold) 
		{
			if(!revolverButton01.activeSelf)
				revolverButton01.SetActive(true);
			if(!revolverButton02.activeSelf)
				revolverButton02.SetActive(true);
		}
		if (ProgressManager.instance.data.shotgunSold) 
		{
			if(!shotgunButton01.activeSelf)
				shotgunButton01.SetActive(true);
			if(!shotgunButton02.activeSelf)
				shotgunButton02.SetActive(true);
		}
		if (ProgressManager.instance.data.rifleSold) 
		{
			if(!rifleButton01.activeSelf)
				rifleButton01.SetActive(true);
			if(!rifleButton02.activeSelf)
				rifleButton02.SetActive(true);
		}
		if (ProgressManager.instance.data.swordShieldSold) 
		{
			if(!swordShieldButton01.activeSelf)
				swordShieldButton01.SetActive(true);
			if(!swordShieldButton02.activeSelf)
				swordShieldButton02.SetActive(true);
		}
		if (ProgressManager.instance.data.hammerSold) 
		{
			if(!hammerButton01.activeSelf)
				hammerButton01.SetActive(true);
			if(!hammerButton02.activeSelf)
				hammerButton02.SetActive(true);
		}
		if (ProgressManager.instance.data.trapSold) 
		{
			if(!trapButton01.activeSelf)
				trapButton01.SetActive(true);
			if(!trapButton02.activeSelf)
				trapButton02.SetActive(true);
		}
		if (ProgressManager.instance.data.javelinSold) 
		{
			if(!javelinButton01.activeSelf)
				javelinButton01.SetActive(true);
			if(!javelinButton02.activeSelf)
				javelinButton02.SetActive(true);
		}
		// The field is spelled dualPisols while the flag is dualPistolsSold. Renaming the field
		// drops its Inspector assignment.
		if (ProgressManager.instance.data.dualPistolsSold) 
		{
			if(!dualPisolsButton01.activeSelf)
				dualPisolsButton01.SetActive(true);
			if(!dualPisolsButton02.activeSelf)
				dualPisolsButton02.SetActive(true);
		}
		if (ProgressManager.instance.data.lmgSold) 
		{
			if(!lmgButton01.activeSelf)
				lmgButton01.SetActive(true);
			if(!lmgButton02.activeSelf)
				lmgButton02.SetActive(true);
		}
		// From here on, a cleared flag also hides the button, so progress without the outfit
		// removes it on the next frame.
		if (ProgressManager.instance.data.militaryDressSold) 
		{
			if (!militaryDressButton.activeSelf)
				militaryDressButton.SetActive (true);
		}
		else
		{
			if (militaryDressButton.activeSelf)
				militaryDressButton.SetActive (false);
		}
		if (ProgressManager.instance.data.wetSuitSold) 
		{
			if (!wetSuitButton.activeSelf)
				wetSuitButton.SetActive (true);
		}
		else
		{
			if (wetSuitButton.activeSelf)
				wetSuitButton.SetActive (false);
		}
		if (ProgressManager.instance.data.leatherArmorSold) 
		{
			if (!leatherArmorButton.activeSelf)
				leatherArmorButton.SetActive (true);
		}
		else
		{
			if (leatherArmorButton.activeSelf)
				leatherArmorButton.SetActive (false);
		}
		if (ProgressManager.instance.data.nurseDressSold) 
		{
			if (!nurseDressButton.activeSelf)
				nurseDressButton.SetActive (true);
		}
		else
		{
			if (nurseDressButton.activeSelf)
				nurseDressButton.SetActive (false);
		}
		if (ProgressManager.instance.data.EyeDressSold) 
		{
			if (!eyeDressButton.activeSelf)
				eyeDressButton.SetActive (true);
		}
		else
		{
			if (eyeDressButton.activeSelf)
				eyeDressButton.SetActive (false);
		}
		if (ProgressManager.instance.data.whiteDressSold) 
		{
			if (!whiteDressButton.activeSelf)
				whiteDressButton.SetActive (true);
		}
		else
		{
			if (whiteDressButton.activeSelf)
				whiteDressButton.SetActive (false);
		}
		// These five buttons follow unlocked flags rather than sold flags, but they are shown and
		// hidden the same way.
		if (ProgressManager.instance.data.bulletBeltsUnlocked) 
		{
			if (!bulletBeltsButton.activeSelf)
				bulletBeltsButton.SetActive (true);
		}
		else
		{
			if (bulletBeltsButton.activeSelf)
				bulletBeltsButton.SetActive (false);
		}
		if (ProgressManager.instance.data.blackNurseUnlocked) 
		{
			if (!blackNurseButton.activeSelf)
				blackNurseButton.SetActive (true);
		}
		else
		{
			if (blackNurseButton.activeSelf)
				blackNurseButton.SetActive (false);
		}
		if (ProgressManager.instance.data.demonDressUnlocked) 
		{
			if (!demonButton.activeSelf)
				demonButton.SetActive (true);
		}
		else
		{
			if (demonButton.activeSelf)
				demonButton.SetActive (false);
		}
		if (ProgressManager.instance.data.ironArmorUnlocked) 
		{
			if (!ironArmorButton.activeSelf)
				ironArmorButton.SetActive (true);
		}
		else
		{
			if (ironArmorButton.activeSelf)
				ironArmorButton.SetActive (false);
		}
		if (ProgressManager.instance.data.straightJacketUnlocked) 
		{
			if (!straightJacketButton.activeSelf)
				straightJacketButton.SetActive (true);
		}
		else
		{
			if (straightJacketButton.activeSelf)
				straightJacketButton.SetActive (false);
		}
	}
}
