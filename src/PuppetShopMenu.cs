/*
 * Runs a two-sided in-game shop menu, with ProgressManager.instance.data as the one store of
 * money, stock and purchase flags. UI buttons call the Buy methods, which check and spend
 * currentToothWheels, set a flag or lower a stock count, and queue a thank-you line. Update
 * redraws every counter, sold-out marker, price sprite and unlock curtain from that data each
 * frame. The first side (puppetAnim, buttons/buttons2) sells weapons, dresses and ammo; the second
 * (puppetAnim2, buttons3, shopBackground02) sells mods and boss rewards, and shopchanged records
 * which side is showing. The waitToQuit and saveWait guards hold off closing or switching until
 * the puppets have settled and a purchase has finished.
 */
using UnityEngine;
using System.Collections;
using UnityEngine.UI;
using UnityEngine.EventSystems;

/// <summary>
/// The component's own Image is read in Awake as screenGraphics, so the object needs an Image;
/// Update swaps that Image's sprite once cutscene03_3 is set.
/// </summary>
public class PuppetShopMenu : MonoBehaviour 
{
	/// <summary>
	/// puppetAnim belongs to the first side and puppetAnim2 to the second; each takes an "Active"
	/// bool that raises or lowers it, plus "Thank" and "NotEnough" triggers.
	/// </summary>
	public Animator puppetAnim;
	public Animator puppetAnim2;
	public GameObject renderTextureSet;
	/// <summary>
	/// Found through the "RayCastPoint" tag and used only by ClosingMenu, which calls CloseShopMenu
	/// on it after the closing delay.
	/// </summary>
	Interaction interaction;
	Image screenGraphics;
	public Text moneyCounter;
	AlisaAttributes attributes;
	WeaponControl weaponControl;
	/// <summary>
	/// buttons is the first side's main category group before cutscene03_3 is set and buttons2 is
	/// the group after it; buttons3 is the second side's top-level group.
	/// </summary>
	public GameObject buttons;
	public GameObject buttons2;
	public GameObject buttons3;

	/// <summary>
	/// Sub-screens opened from the category buttons; every BackToMain method hides all three at
	/// once, whichever one is open.
	/// </summary>
	public GameObject weaponsScreen;
	public GameObject dressesScreen;
	public GameObject itemsScreen;

	/// <summary>
	/// Each pair is the same category button in buttons and in buttons2; BackToMain selects the one
	/// whose group matches cutscene03_3, so focus returns to the category just left.
	/// </summary>
	public GameObject weaponsButton;
	public GameObject weaponsButton2;
	public GameObject dressesButton;
	public GameObject dressesButton2;
	public GameObject itemsButton;
	public GameObject itemsButton2;

	/// <summary>
	/// Selected when the matching sub-screen opens, so keyboard or pad navigation starts inside it.
	/// </summary>
	public GameObject firstWeaponsSlot;
	public GameObject firstDressesSlot;
	public GameObject firstItemsSlot;

	public GameObject blunderbuss_info;
	/// <summary>
	/// The *SoldOut objects are switched on and the *_price objects' Image sprites are swapped to
	/// noPrice in ItemStock once the matching purchase flag is set.
	/// </summary>
	public GameObject weaponSlot01SoldOut;
	public GameObject blunderbuss_price;
	public GameObject saber_info;
	public GameObject weaponSlot02SoldOut;
	public GameObject saber_price;
	public GameObject M1_info;
	public GameObject weaponSlot03SoldOut;
	public GameObject m1_price;
	public GameObject revolver_info;
	public GameObject weaponSlot04SoldOut;
	public GameObject revolver_price;
	public GameObject shotgun_info;
	public GameObject weaponSlot05SoldOut;
	public GameObject shotgun_price;
	public GameObject rifle_info;
	public GameObject weaponSlot06SoldOut;
	public GameObject rifle_price;

	public GameObject militaryDress_info;
	public GameObject dressSlot01SoldOut;
	public GameObject militaryDress_price;
	public GameObject wetSuit_info;
	public GameObject wetSuitSoldOut;
	public GameObject wetSuit_price;
	public GameObject leatherArmor_info;
	public GameObject leatherArmorSoldOut;
	public GameObject leatherArmor_price;
	public GameObject nurseDress_info;
	public GameObject nurseDressSoldOut;
	public GameObject nurseDress_price;
	public GameObject eyeDress_info;
	public GameObject eyeDressSoldOut;
	public GameObject eyeDress_price;
	public GameObject whiteDress_info;
	public GameObject whiteDressSoldOut;
	public GameObject whiteDress_price;

	public GameObject pistolAmmo_info;
	public GameObject m1Ammo_info;
	public GameObject healItem_info;
	public GameObject bobAmmo_info;
	public GameObject hanzAmmo_info;
	public GameObject boltAmmo_info;

	/// <summary>
	/// Sold-out markers for the stock-limited goods; unlike weapon and dress markers they are
	/// switched off again when stock rises above zero.
	/// </summary>
	public GameObject pistolAmmoSoldOut;
	public GameObject m1AmmoSoldOut;
	public GameObject healItemSoldOut;
	public GameObject bobAmmoSoldOut;
	public GameObject hanzAmmoSoldOut;
	public GameObject boltAmmoSoldOut;

	/// <summary>
	/// Price tags for the stock-limited goods; ItemStock never swaps these to noPrice, so only the
	/// marker and material show that a good is exhausted.
	/// </summary>
	public GameObject pistolAmmoPrice;
	public GameObject m1AmmoPrice;
	public GameObject healItemPrice;
	public GameObject bobAmmoPrice;
	public GameObject hanzAmmoPrice;
	public GameObject boltAmmoPrice;

	/// <summary>
	/// Background shown while the second side is open; OpeningShop and ChangingShopMenu switch it.
	/// </summary>
	public GameObject shopBackground02;

	/// <summary>
	/// Screens that shopDepth tracks: modScreen is depth -1, rewardScreen depth 1 and
	/// rewardClosetScreen with one boss slot group depth 2.
	/// </summary>
	public GameObject modScreen;
	public GameObject rewardScreen;
	public GameObject rewardClosetScreen;
	/// <summary>
	/// Selected when the reward screen opens through RewardsButton.
	/// </summary>
	public GameObject edmistonButton;
	public GameObject edmistonSlots;
	public GameObject edithSlots;
	public GameObject floraSlots;
	public GameObject albertusSlots;
	public GameObject dollmasterSlots;
	/// <summary>
	/// Indexed by BossRewardButton.buttonType 0 to 4 in BossButton, so it needs at least five
	/// entries in the same order as the slot groups.
	/// </summary>
	public GameObject[] rewardsFirstSelected;
	public GameObject firstSlectedMod;

	public GameObject modCurtain06Closed;
	public GameObject modCurtain06Open;
	public GameObject modBladesButton;

	/// <summary>
	/// Assigned to this object's Image once cutscene03_3 is set in the progress data.
	/// </summary>
	public Sprite newShopScreen;
	/// <summary>
	/// False while the first side is showing. ChangingShopMenu flips it at the end of its delays,
	/// and closing the menu leaves it as it is, so OpeningShop reopens whichever side was last
	/// shown.
	/// </summary>
	public bool shopchanged;


	/// <summary>
	/// ShowInfos indexes this by the selected button's name, using indices 0 to 15, so it needs at
	/// least sixteen entries.
	/// </summary>
	public GameObject[] itemInfos;
	public GameObject saveInfo;

	/// <summary>
	/// The reward purchases switch on itemsTotal entries 21, 22, 23, 25 and 26. BuySaveGame copies
	/// every entry's activeSelf into the saved data at the same index.
	/// </summary>
	KeyItemList itemList;
	/// <summary>
	/// Write index for BuySaveGame's loop over itemsTotal; it must be zero when that loop starts
	/// and is reset to zero after the save.
	/// </summary>
	int counter;

	/// <summary>
	/// Rewritten every frame by ItemStock as "x" followed by the remaining stock.
	/// </summary>
	public Text pistolAmmoCounter;
	public Text M1AmmoCounter;
	public Text healItemCounter;
	public Text bobAmmoCounter;
	public Text hanzAmmoCounter;
	public Text boltAmmoCounter;

	// Ammo Material
	public Material luisAmmo_Mat;
	/// <summary>
	/// The normal material of each stock-limited render, restored by ItemStock when stock is above
	/// zero.
	/// </summary>
	public Material martinAmmo_Mat;
	public Material bobAmmo_Mat;
	public Material hanzAmmo_Mat;
	public Material boltAmmo_Mat;
	public Material healItem_Mat;


	/// <summary>
	/// Shared greyed-out material given to every sold or exhausted product render.
	/// </summary>
	public Material soldMat;

	// RENDERS
	public GameObject renderM1;
	/// <summary>
	/// Both saber renders are greyed together once the saber flag is set.
	/// </summary>
	public GameObject renderSaber1;
	public GameObject renderSaber2;
	/// <summary>
	/// renderBlunderbuss, renderShotgun and renderRifle are read as SkinnedMeshRenderer and the
	/// rest as MeshRenderer, so each object needs the matching renderer type.
	/// </summary>
	public GameObject renderBlunderbuss;
	public GameObject renderRevolver;
	public GameObject renderShotgun;
	public GameObject renderRifle;

	public GameObject renderMilitaryDress;
	public GameObject renderWetSuit;
	public GameObject renderLeatherArmor;
	public GameObject renderNurseDress;
	public GameObject renderEyeDress;
	public GameObject renderWhiteDress;

	/// <summary>
	/// Price-tag sprite shown once a one-off product is sold.
	/// </summary>
	public Sprite noPrice;

	/// <summary>
	/// Renders of the stock-limited goods; ItemStock flips their sharedMaterial between soldMat and
	/// the good's own material.
	/// </summary>
	public GameObject renderPistolAmmo;
	public GameObject renderM1Ammo;
	public GameObject renderhealItem;
	public GameObject renderBobAmmo;
	public GameObject renderHanzAmmo;
	public GameObject renderBoltAmmo;

	/// <summary>
	/// Each locked slot has a closed curtain, an open curtain and a button. Unlocks activates the
	/// button and swaps the curtains once the progress data allows it.
	/// </summary>
	public GameObject item04_CurtainsClosed;
	public GameObject item05_CurtainsClosed;
	public GameObject item06_CurtainsClosed;
	public GameObject item04_CurtainsOpen;
	public GameObject item05_CurtainsOpen;
	public GameObject item06_CurtainsOpen;
	public GameObject weapon03_CurtainsClosed;
	public GameObject weapon04_CurtainsClosed;
	public GameObject weapon05_CurtainsClosed;
	public GameObject weapon06_CurtainsClosed;
	public GameObject weapon03_CurtainsOpen;
	public GameObject weapon04_CurtainsOpen;
	public GameObject weapon05_CurtainsOpen;
	public GameObject weapon06_CurtainsOpen;
	public GameObject dress02_CurtainsClosed;
	public GameObject dress03_CurtainsClosed;
	public GameObject dress04_CurtainsClosed;
	public GameObject dress05_CurtainsClosed;
	public GameObject dress06_CurtainsClosed;
	public GameObject dress02_CurtainsOpen;
	public GameObject dress03_CurtainsOpen;
	public GameObject dress04_CurtainsOpen;
	public GameObject dress05_CurtainsOpen;
	public GameObject dress06_CurtainsOpen;
	public GameObject item04_Button;
	public GameObject item05_Button;
	public GameObject item06_Button;
	public GameObject weapon03_Button;
	public GameObject weapon04_Button;
	public GameObject weapon05_Button;
	public GameObject weapon06_Button;
	public GameObject dress02_Button;
	public GameObject dress03_Button;
	public GameObject dress04_Button;
	public GameObject dress05_Button;
	public GameObject dress06_Button;



	
	/// <summary>
	/// The subtitles object's Image gets a language-specific sprite, and Update keeps the object
	/// active only while showSubtitles is true.
	/// </summary>
	public GameObject subtitles;
	
	/// <summary>
	/// English lines, used when settings.language is 0.
	/// </summary>
	public Sprite thankyou;
	public Sprite welcome;
	public Sprite notenough;
	
	/// <summary>
	/// Set by the three Subtitles methods and cleared by SubtitlesTimer after 2 seconds, or at once
	/// by CloseMenu and ChangeShopButton.
	/// </summary>
	bool showSubtitles;

	/// <summary>
	/// French, Italian and Japanese lines, used for settings.language 1, 2 and 3; any other value
	/// keeps whatever sprite the subtitles already show.
	/// </summary>
	public Sprite thankyouFrench;
	public Sprite welcomeFrench;
	public Sprite notenoughFrench;
	public Sprite thankyouItalian;
	public Sprite welcomeItalian;
	public Sprite notenoughItalian;
	public Sprite thankyouJapanese;
	public Sprite welcomeJapanese;
	public Sprite notenoughJapanese;
	
	/// <summary>
	/// Taken from the "PlayerUI" object; every not-enough branch checks isPlaying on it, so a
	/// rejected purchase does not restart the line while a clip is still sounding.
	/// </summary>
	AudioSource audioSource;
	/// <summary>
	/// Voice lines for the first side; the pier_ clips below take their place while shopchanged is
	/// true.
	/// </summary>
	public AudioClip welcomeVoice;
	public AudioClip thanksVoice;
	public AudioClip notEnoughVoice;
	public AudioClip buySound;
	public AudioClip comeUpSound;
	public AudioClip goDownSound;
	public AudioClip enterSound;
	public AudioClip closeSound;
	public AudioClip selectSound;

	public AudioClip pier_WelcomeVoice;
	public AudioClip pier_ThanksVoice;
	public AudioClip pier_NotEnoughVoice;
	
	/// <summary>
	/// Recomputed by Update from both puppets' animator states; while true, CloseMenu,
	/// ChangeShopButton and the Cancel key in GoBack do nothing.
	/// </summary>
	public bool waitToQuit;
	/// <summary>
	/// Set by each purchase and by BuySaveGame; Update clears it after 0.7 seconds, and until then
	/// closing, switching sides and Cancel are blocked.
	/// </summary>
	public bool saveWait;
	float saveTimer;
	
	/// <summary>
	/// Taken from the object named "ScenePersistenceManager"; its language, voice and keys values
	/// choose subtitle sprites, voice playback and the Cancel and Action keys.
	/// </summary>
	Settings settings;
	ClosetManager closetManager;

	



	/// <summary>
	/// Second-side navigation level: 0 is the top menu, 1 the reward screen, 2 one boss's reward
	/// closet and -1 the mod screen. SecondShopBack moves it one step toward 0.
	/// </summary>
	public int shopDepth;
	/// <summary>
	/// The selection that was current when the reward or mod screen opened; SecondShopBack restores
	/// it and then clears it.
	/// </summary>
	GameObject previousButton;
	/// <summary>
	/// The boss button that opened the reward closet, restored when stepping back from depth 2.
	/// </summary>
	GameObject previousRewardButton;

	/// <summary>
	/// Shown by ShowInfos for the selected boss button: the claimed panel if that boss's reward was
	/// taken, the available panel otherwise.
	/// </summary>
	public GameObject rewardInfoAvailable;
	public GameObject rewardInfoClaimed;

	/// <summary>
	/// Parallel arrays for the mods and boss rewards in ItemStock. They do not share indices past
	/// 5, and ItemStock uses objectsRenders up to 16, prices up to 15 and newSoldOuts up to 15.
	/// </summary>
	public Image[] prices;
	public MeshRenderer[] objectsRenders;
	public GameObject[] newSoldOuts;

	/// <summary>
	/// First selection on the second side, set by OpeningShop and ChangingShopMenu.
	/// </summary>
	public GameObject modificationsButton;

	/// <summary>
	/// Latch set when Cancel steps back. GoBack clears it only once Cancel and Action are both
	/// released, so holding the key steps back only one level.
	/// </summary>
	bool buttonPressed;
	
	/// <summary>
	/// Every lookup chains GetComponent on a found object, so the tagged and named objects must
	/// exist by Awake; if one is missing, that GetComponent call throws.
	/// </summary>
	void Awake ()
	{
		interaction = GameObject.FindWithTag("RayCastPoint").GetComponent<Interaction>();
		attributes = GameObject.FindWithTag("Player").GetComponent<AlisaAttributes>();
		audioSource = GameObject.FindWithTag("PlayerUI").GetComponent<AudioSource>();
		weaponControl = GameObject.FindWithTag("Player").GetComponent<WeaponControl>();
		settings = GameObject.Find("ScenePersistenceManager").GetComponent<Settings>();
		closetManager = GameObject.FindWithTag("PlayerUI").GetComponent<ClosetManager>();
		itemList = GameObject.FindWithTag("PlayerUI").GetComponent<KeyItemList>();

		screenGraphics = GetComponent<Image>();
	}
	
	/// <summary>
	/// Runs the redraw helpers every frame in this order: money counter, stock and sold state, then
	/// unlocks, before reading the current UI selection.
	/// </summary>
	void Update ()
	{
		UpdateCounter();
		ItemStock();
		Unlocks();

		// ShowInfos reads the name of the current selection, so it runs only while something is
		// selected.
		if(EventSystem.current.currentSelectedGameObject != null)
			ShowInfos ();

		// Checked every frame for the Cancel key; GoBack does nothing unless the second side is
		// open.
		GoBack();

		if(showSubtitles)
			subtitles.SetActive(true);
		else
			subtitles.SetActive(false);

		// waitToQuit is recomputed only while puppetAnim's object is active in the hierarchy;
		// otherwise it keeps its last value.
		if(puppetAnim.gameObject.activeInHierarchy)
		{
			// True only when neither puppet is in an "Idle"-tagged state. For example, if
			// puppetAnim is playing a thank-you state while puppetAnim2 sits in Idle, waitToQuit
			// is false.
			if(!puppetAnim.GetCurrentAnimatorStateInfo(0).IsTag("Idle") &&
			   !puppetAnim2.GetCurrentAnimatorStateInfo(0).IsTag("Idle"))
			{
				waitToQuit = true;
			}
			else
				waitToQuit = false;
		}

		// saveWait lasts just over 0.7 seconds of frame time, about 43 frames at 60 frames per
		// second, and saveTimer restarts from zero for the next purchase.
		if(saveWait)
		{
			saveTimer += Time.deltaTime;
			if(saveTimer > 0.7f)
			{
				saveTimer = 0f;
				saveWait = false;
			}
		}

		// The sprite check keeps the assignment from repeating every frame once the new screen is
		// in place.
		if(ProgressManager.instance.data.cutscene03_3 && screenGraphics.sprite != newShopScreen)
			screenGraphics.sprite = newShopScreen;
	}

	/// <summary>
	/// Public entry that queues the delayed welcome line without the puppet activation OpeningShop
	/// also does.
	/// </summary>
	public void Welcome()
	{
		StartCoroutine(WelcomeSubtitles());
	}
	
	/// <summary>
	/// Pads the wheel count to four digits: 7 gives "0007", 42 gives "0042", 512 gives "0512", and
	/// 1234 or more is shown unpadded.
	/// </summary>
	void UpdateCounter()
	{
		if(ProgressManager.instance.data.currentToothWheels < 10)
			moneyCounter.text = "000" + ProgressManager.instance.data.currentToothWheels.ToString();
		if(ProgressManager.instance.data.currentToothWheels < 100 && ProgressManager.instance.data.currentToothWheels > 9)
			moneyCounter.text = "00" + ProgressManager.instance.data.currentToothWheels.ToString();
		if(ProgressManager.instance.data.currentToothWheels < 1000 && ProgressManager.instance.data.currentToothWheels > 99)
			moneyCounter.text = "0" + ProgressManager.instance.data.currentToothWheels.ToString();
		if(ProgressManager.instance.data.currentToothWheels > 999)
			moneyCounter.text = ProgressManager.instance.data.currentToothWheels.ToString();
	}
	

	/// <summary>
	/// Weapon and dress purchases all work this way: with enough wheels and the flag unset, the
	/// price is spent, added to usedToothwheels and the flag set. For example, 40 wheels leave 8
	/// after this price of 32. With too few wheels and silent audio, the first puppet plays
	/// NotEnough. Once the item is sold, neither branch runs.
	/// </summary>
	public void BuyM1()
	{
		if(ProgressManager.instance.data.currentToothWheels >= 32 && !ProgressManager.instance.data.m1Sold)
		{
			audioSource.PlayOneShot(buySound, 1f);
			ProgressManager.instance.data.currentToothWheels -= 32;
			ProgressManager.instance.data.m1Sold = true;
			ProgressManager.instance.data.usedToothwheels += 32;
			// Stops every coroutine on this component, including pending welcome, thank-you and
			// subtitle timers, so only the new thank-you runs; it also sets saveWait, which blocks
			// closing for 0.7 seconds.
			StopAllCoroutines();StopAllCoroutines();StopAllCoroutines();
			StartCoroutine(SayThankYou());
			saveWait = true;
		}
		else if(ProgressManager.instance.data.currentToothWheels < 32 && !audioSource.isPlaying && !ProgressManager.instance.data.m1Sold)
		{
			puppetAnim.SetTrigger("NotEnough");
			SubtitlesNotEnough();
		}
	}

	/// <summary>
	/// Same flow as BuyM1 with price 12 and the saberSold flag.
	/// </summary>
	public void BuySaber()
	{
		if(ProgressManager.instance.data.currentToothWheels >= 12 && !ProgressManager.instance.data.saberSold)
		{
			audioSource.PlayOneShot(buySound, 1f);
			ProgressManager.instance.data.currentToothWheels -= 12;
			ProgressManager.instance.data.saberSold = true;
			ProgressManager.instance.data.usedToothwheels += 12;
			StopAllCoroutines();StopAllCoroutines();StopAllCoroutines();
			StartCoroutine(SayThankYou());
			saveWait = true;
		}
		else if(ProgressManager.instance.data.currentToothWheels < 12 && !audioSource.isPlaying && !ProgressManager.instance.data.saberSold)
		{
			puppetAnim.SetTrigger("NotEnough");
			SubtitlesNotEnough();
		}
	}

	/// <summary>
	/// Same flow with price 22 and the blunderbussSold flag.
	/// </summary>
	public void BuyBlunderbuss()
	{
		if(ProgressManager.instance.data.currentToothWheels >= 22 && !ProgressManager.instance.data.blunderbussSold)
		{
			audioSource.PlayOneShot(buySound, 1f);
			ProgressManager.instance.data.currentToothWheels -= 22;
			ProgressManager.instance.data.blunderbussSold = true;
			ProgressManager.instance.data.usedToothwheels += 22;
			StopAllCoroutines();StopAllCoroutines();StopAllCoroutines();
			StartCoroutine(SayThankYou());
			saveWait = true;
		}
		else if(ProgressManager.instance.data.currentToothWheels < 22 && !audioSource.isPlaying && !ProgressManager.instance.data.blunderbussSold)
		{
			puppetAnim.SetTrigger("NotEnough");
			SubtitlesNotEnough();
		}
	}

	/// <summary>
	/// Same flow with price 35 and the revolverSold flag.
	/// </summary>
	public void BuyRevolver()
	{
		if(ProgressManager.instance.data.currentToothWheels >= 35 && !ProgressManager.instance.data.revolverSold)
		{
			audioSource.PlayOneShot(buySound, 1f);
			ProgressManager.instance.data.currentToothWheels -= 35;
			ProgressManager.instance.data.revolverSold = true;
			ProgressManager.instance.data.usedToothwheels += 35;
			StopAllCoroutines();StopAllCoroutines();StopAllCoroutines();
			StartCoroutine(SayThankYou());
			saveWait = true;
		}
		else if(ProgressManager.instance.data.currentToothWheels < 35 && !audioSource.isPlaying && !ProgressManager.instance.data.revolverSold)
		{
			puppetAnim.SetTrigger("NotEnough");
			SubtitlesNotEnough();
		}
	}

	/// <summary>
	/// Same flow with price 45 and the shotgunSold flag.
	/// </summary>
	public void BuyShotgun()
	{
		if(ProgressManager.instance.data.currentToothWheels >= 45 && !ProgressManager.instance.data.shotgunSold)
		{
			audioSource.PlayOneShot(buySound, 1f);
			ProgressManager.instance.data.currentToothWheels -= 45;
			ProgressManager.instance.data.shotgunSold = true;
			ProgressManager.instance.data.usedToothwheels += 45;
			StopAllCoroutines();StopAllCoroutines();StopAllCoroutines();
			StartCoroutine(SayThankYou());
			saveWait = true;
		}
		else if(ProgressManager.instance.data.currentToothWheels < 45 && !audioSource.isPlaying && !ProgressManager.instance.data.shotgunSold)
		{
			puppetAnim.SetTrigger("NotEnough");
			SubtitlesNotEnough();
		}
	}

	/// <summary>
	/// Same flow with price 55 and the rifleSold flag.
	/// </summary>
	public void BuyRifle()
	{
		if(ProgressManager.instance.data.currentToothWheels >= 55 && !ProgressManager.instance.data.rifleSold)
		{
			audioSource.PlayOneShot(buySound, 1f);
			ProgressManager.instance.data.currentToothWheels -= 55;
			ProgressManager.instance.data.rifleSold = true;
			ProgressManager.instance.data.usedToothwheels += 55;
			StopAllCoroutines();StopAllCoroutines();StopAllCoroutines();
			StartCoroutine(SayThankYou());
			saveWait = true;
		}
		else if(ProgressManager.instance.data.currentToothWheels < 55 && !audioSource.isPlaying && !ProgressManager.instance.data.rifleSold)
		{
			puppetAnim.SetTrigger("NotEnough");
			SubtitlesNotEnough();
		}
	}

	/// <summary>
	/// Dress purchases follow the weapon flow; this one costs 12 and sets militaryDressSold.
	/// </summary>
	public void BuyMilitaryDress()
	{
		if(ProgressManager.instance.data.currentToothWheels >= 12 && !ProgressManager.instance.data.militaryDressSold)
		{
			audioSource.PlayOneShot(buySound, 1f);
			ProgressManager.instance.data.currentToothWheels -= 12;
			ProgressManager.instance.data.militaryDressSold = true;
			ProgressManager.instance.data.usedToothwheels += 12;
			StopAllCoroutines();StopAllCoroutines();StopAllCoroutines();
			StartCoroutine(SayThankYou());
			saveWait = true;
		}
		else if(ProgressManager.instance.data.currentToothWheels < 12 && !audioSource.isPlaying && !ProgressManager.instance.data.militaryDressSold)
		{
			puppetAnim.SetTrigger("NotEnough");
			SubtitlesNotEnough();
		}
	}

	/// <summary>
	/// Costs 16 and sets wetSuitSold.
	/// </summary>
	public void BuyWetSuitDress()
	{
		if(ProgressManager.instance.data.currentToothWheels >= 16 && !ProgressManager.instance.data.wetSuitSold)
		{
			audioSource.PlayOneShot(buySound, 1f);
			ProgressManager.instance.data.currentToothWheels -= 16;
			ProgressManager.instance.data.wetSuitSold = true;
			ProgressManager.instance.data.usedToothwheels += 16;
			StopAllCoroutines();StopAllCoroutines();StopAllCoroutines();
			StartCoroutine(SayThankYou());
			saveWait = true;
		}
		else if(ProgressManager.instance.data.currentToothWheels < 16 && !audioSource.isPlaying && !ProgressManager.instance.data.wetSuitSold)
		{
			puppetAnim.SetTrigger("NotEnough");
			SubtitlesNotEnough();
		}
	}

	/// <summary>
	/// Costs 22 and sets leatherArmorSold.
	/// </summary>
	public void BuyLeatherArmorDress()
	{
		if(ProgressManager.instance.data.currentToothWheels >= 22 && !ProgressManager.instance.data.leatherArmorSold)
		{
			audioSource.PlayOneShot(buySound, 1f);
			ProgressManager.instance.data.currentToothWheels -= 22;
			ProgressManager.instance.data.leatherArmorSold = true;
			ProgressManager.instance.data.usedToothwheels += 22;
			StopAllCoroutines();StopAllCoroutines();StopAllCoroutines();
			StartCoroutine(SayThankYou());
			saveWait = true;
		}
		else if(ProgressManager.instance.data.currentToothWheels < 22 && !audioSource.isPlaying && !ProgressManager.instance.data.leatherArmorSold)
		{
			puppetAnim.SetTrigger("NotEnough");
			SubtitlesNotEnough();
		}
	}

	/// <summary>
	/// Costs 20 and sets nurseDressSold.
	/// </summary>
	public void BuyNurseDress()
	{
		if(ProgressManager.instance.data.currentToothWheels >= 20 && !ProgressManager.instance.data.nurseDressSold)
		{
			audioSource.PlayOneShot(buySound, 1f);
			ProgressManager.instance.data.currentToothWheels -= 20;
			ProgressManager.instance.data.nurseDressSold = true;
			ProgressManager.instance.data.usedToothwheels += 20;
			StopAllCoroutines();StopAllCoroutines();StopAllCoroutines();
			StartCoroutine(SayThankYou());
			saveWait = true;
		}
		else if(ProgressManager.instance.data.currentToothWheels < 20 && !audioSource.isPlaying && !ProgressManager.instance.data.nurseDressSold)
		{
			puppetAnim.SetTrigger("NotEnough");
			SubtitlesNotEnough();
		}
	}

	/// <summary>
	/// Costs 25 and sets EyeDressSold.
	/// </summary>
	public void BuyEyeDress()
	{
		if(ProgressManager.instance.data.currentToothWheels >= 25 && !ProgressManager.instance.data.EyeDressSold)
		{
			audioSource.PlayOneShot(buySound, 1f);
			ProgressManager.instance.data.currentToothWheels -= 25;
			ProgressManager.instance.data.EyeDressSold = true;
			ProgressManager.instance.data.usedToothwheels += 25;
			StopAllCoroutines();StopAllCoroutines();StopAllCoroutines();
			StartCoroutine(SayThankYou());
			saveWait = true;
		}
		else if(ProgressManager.instance.data.currentToothWheels < 25 && !audioSource.isPlaying && !ProgressManager.instance.data.EyeDressSold)
		{
			puppetAnim.SetTrigger("NotEnough");
			SubtitlesNotEnough();
		}
	}

	/// <summary>
	/// Costs 35 and sets whiteDressSold.
	/// </summary>
	public void BuyWhiteDress()
	{
		if(ProgressManager.instance.data.currentToothWheels >= 35 && !ProgressManager.instance.data.whiteDressSold)
		{
			audioSource.PlayOneShot(buySound, 1f);
			ProgressManager.instance.data.currentToothWheels -= 35;
			ProgressManager.instance.data.whiteDressSold = true;
			ProgressManager.instance.data.usedToothwheels += 35;
			StopAllCoroutines();StopAllCoroutines();StopAllCoroutines();
			StartCoroutine(SayThankYou());
			saveWait = true;
		}
		else if(ProgressManager.instance.data.currentToothWheels < 35 && !audioSource.isPlaying && !ProgressManager.instance.data.whiteDressSold)
		{
			puppetAnim.SetTrigger("NotEnough");
			SubtitlesNotEnough();
		}
	}


	/// <summary>
	/// Stock-limited purchase: each buy lowers martinAmmoStock by one and adds 12 to
	/// martinShots_Total. For example, stock 2 and 10 wheels become stock 1 and 7 wheels. At zero
	/// stock neither branch runs, so nothing is said.
	/// </summary>
	public void BuyPistolAmmo()
	{
		if(ProgressManager.instance.data.currentToothWheels >= 3 && ProgressManager.instance.data.martinAmmoStock > 0)
		{
			audioSource.PlayOneShot(buySound, 1f);
			ProgressManager.instance.data.currentToothWheels -= 3;
			ProgressManager.instance.data.martinAmmoStock --;
			ProgressManager.instance.data.martinShots_Total += 12;
				ProgressManager.instance.data.usedToothwheels += 3;
			StopAllCoroutines();StopAllCoroutines();StopAllCoroutines();
			StartCoroutine(SayThankYou());
			saveWait = true;
		}
		else if(ProgressManager.instance.data.currentToothWheels < 3 && !audioSource.isPlaying && ProgressManager.instance.data.martinAmmoStock > 0)
		{
			puppetAnim.SetTrigger("NotEnough");
			SubtitlesNotEnough();
		}
	}

	/// <summary>
	/// Costs 6, lowers luisAmmoStock by one and adds 30 to luisBullets_Total.
	/// </summary>
	public void BuyM1Ammo()
	{
		if(ProgressManager.instance.data.currentToothWheels >= 6 && ProgressManager.instance.data.luisAmmoStock > 0)
		{
			audioSource.PlayOneShot(buySound, 1f);
			ProgressManager.instance.data.currentToothWheels -= 6;
			ProgressManager.instance.data.luisAmmoStock --;
			ProgressManager.instance.data.luisBullets_Total += 30;
			ProgressManager.instance.data.usedToothwheels += 6;
			StopAllCoroutines();StopAllCoroutines();StopAllCoroutines();
			StartCoroutine(SayThankYou());
			saveWait = true;
		}
		else if(ProgressManager.instance.data.currentToothWheels < 6 && !audioSource.isPlaying && ProgressManager.instance.data.luisAmmoStock > 0)
		{
			puppetAnim.SetTrigger("NotEnough");
			SubtitlesNotEnough();
		}
	}

	/// <summary>
	/// Costs 5, lowers bobAmmoStock by one and adds 6 to bobShells_Total.
	/// </summary>
	public void BuyBobAmmo()
	{
		if(ProgressManager.instance.data.currentToothWheels >= 5 && ProgressManager.instance.data.bobAmmoStock > 0)
		{
			audioSource.PlayOneShot(buySound, 1f);
			ProgressManager.instance.data.currentToothWheels -= 5;
			ProgressManager.instance.data.bobAmmoStock --;
			ProgressManager.instance.data.bobShells_Total += 6;
			ProgressManager.instance.data.usedToothwheels += 5;
			StopAllCoroutines();StopAllCoroutines();StopAllCoroutines();
			StartCoroutine(SayThankYou());
			saveWait = true;
		}
		else if(ProgressManager.instance.data.currentToothWheels < 5 && !audioSource.isPlaying && ProgressManager.instance.data.bobAmmoStock > 0)
		{
			puppetAnim.SetTrigger("NotEnough");
			SubtitlesNotEnough();
		}
	}

	/// <summary>
	/// Costs 8, lowers hanzAmmoStock by one and adds 8 to hanzRounds_Total.
	/// </summary>
	public void BuyHanzAmmo()
	{
		if(ProgressManager.instance.data.currentToothWheels >= 8 && ProgressManager.instance.data.hanzAmmoStock > 0)
		{
			audioSource.PlayOneShot(buySound, 1f);
			ProgressManager.instance.data.currentToothWheels -= 8;
			ProgressManager.instance.data.hanzAmmoStock --;
			ProgressManager.instance.data.hanzRounds_Total += 8;
			ProgressManager.instance.data.usedToothwheels += 8;
			StopAllCoroutines();StopAllCoroutines();StopAllCoroutines();
			StartCoroutine(SayThankYou());
			saveWait = true;
		}
		else if(ProgressManager.instance.data.currentToothWheels < 8 && !audioSource.isPlaying && ProgressManager.instance.data.hanzAmmoStock > 0)
		{
			puppetAnim.SetTrigger("NotEnough");
			SubtitlesNotEnough();
		}
	}

	/// <summary>
	/// Costs 10, lowers boltAmmoStock by one and adds 8 to sigwardBolts_Total.
	/// </summary>
	public void BuyBoltAmmo()
	{
		if(ProgressManager.instance.data.currentToothWheels >= 10 && ProgressManager.instance.data.boltAmmoStock > 0)
		{
			audioSource.PlayOneShot(buySound, 1f);
			ProgressManager.instance.data.currentToothWheels -= 10;
			ProgressManager.instance.data.boltAmmoStock --;
			ProgressManager.instance.data.sigwardBolts_Total += 8;
			ProgressManager.instance.data.usedToothwheels += 10;
			StopAllCoroutines();StopAllCoroutines();StopAllCoroutines();
			StartCoroutine(SayThankYou());
			saveWait = true;
		}
		else if(ProgressManager.instance.data.currentToothWheels < 10 && !audioSource.isPlaying && ProgressManager.instance.data.boltAmmoStock > 0)
		{
			puppetAnim.SetTrigger("NotEnough");
			SubtitlesNotEnough();
		}
	}

	/// <summary>
	/// Costs 5, lowers healItemStock by one and adds one to medkitAmount.
	/// </summary>
	public void BuyHealItem()
	{
		if(ProgressManager.instance.data.currentToothWheels >= 5 && ProgressManager.instance.data.healItemStock > 0)
		{
			audioSource.PlayOneShot(buySound, 1f);
			ProgressManager.instance.data.currentToothWheels -= 5;
			ProgressManager.instance.data.healItemStock --;
			ProgressManager.instance.data.medkitAmount += 1;
			ProgressManager.instance.data.usedToothwheels += 5;
			StopAllCoroutines();StopAllCoroutines();StopAllCoroutines();
			StartCoroutine(SayThankYou());
			saveWait = true;
		}
		else if(ProgressManager.instance.data.currentToothWheels < 5 && !audioSource.isPlaying && ProgressManager.instance.data.healItemStock > 0)
		{
			puppetAnim.SetTrigger("NotEnough");
			SubtitlesNotEnough();
		}
	}

	/// <summary>
	/// Saving costs one wheel, and both branches require silent audio, unlike the other purchases.
	/// The wheel is deducted before SaveGame, so the saved data already holds the lower count.
	/// </summary>
	public void BuySaveGame()
	{
		if(ProgressManager.instance.data.currentToothWheels >= 1 && !audioSource.isPlaying)
		{
			audioSource.PlayOneShot(buySound, 1f);
			ProgressManager.instance.data.currentToothWheels -= 1;
			ProgressManager.instance.data.usedToothwheels ++;

			// Copies each itemsTotal entry's active state into activeItemsInList at the same
			// index, so that saved array must be at least as long as itemsTotal.
			foreach(GameObject g in itemList.itemsTotal)
			{
				if(g.activeSelf)
					ProgressManager.instance.data.activeItemsInList[counter] = true;
				else
					ProgressManager.instance.data.activeItemsInList[counter] = false;
				
				counter++;
			}
			
			// Runs before SaveGame, so anything OnSceneUnload writes into the progress data is
			// included in the save; it needs an object named "SceneContent" carrying a
			// SceneContent.
			GameObject.Find ("SceneContent").GetComponent<SceneContent>().OnSceneUnload();
			ProgressManager.instance.SaveGame();
			counter = 0;
			StartCoroutine(SayThankYou());
			saveWait = true;
		}
		else if(ProgressManager.instance.data.currentToothWheels < 1 && !audioSource.isPlaying)
		{
			puppetAnim.SetTrigger("NotEnough");
			SubtitlesNotEnough();
		}
	}

	/// <summary>
	/// Redraws shop state from the progress data every frame. Stock-limited goods flip both ways
	/// between sold-out and available. One-off weapons, dresses, mods and rewards are only pushed
	/// toward the sold look, and clearing a flag later does not undo it.
	/// </summary>
	void ItemStock()
	{
		if(ProgressManager.instance.data.healItemStock == 0)
		{
			if(!healItemSoldOut.activeSelf)
				healItemSoldOut.SetActive(true);

			// MeshRenderer.sharedMaterial is the assigned asset itself, so this comparison matches
			// once set and the assignment runs only when the state changes.
			if(renderhealItem.GetComponent<MeshRenderer>().sharedMaterial != soldMat)
			{
				renderhealItem.GetComponent<MeshRenderer>().sharedMaterial = soldMat;
			}
		}
		else if(ProgressManager.instance.data.healItemStock > 0)
		{
			if(healItemSoldOut.activeSelf)
				healItemSoldOut.SetActive(false);
			
			if(renderhealItem.GetComponent<MeshRenderer>().sharedMaterial != healItem_Mat)
			{
				renderhealItem.GetComponent<MeshRenderer>().sharedMaterial = healItem_Mat;
			}
		}

		// Same two-way check as the heal item: luisAmmoStock drives the m1Ammo marker and
		// renderM1Ammo's material.
		if(ProgressManager.instance.data.luisAmmoStock == 0)
		{
			if(!m1AmmoSoldOut.activeSelf)
				m1AmmoSoldOut.SetActive(true);
			
			if(renderM1Ammo.GetComponent<MeshRenderer>().sharedMaterial != soldMat)
			{
				renderM1Ammo.GetComponent<MeshRenderer>().sharedMaterial = soldMat;
			}
		}
		else if(ProgressManager.instance.data.luisAmmoStock > 0)
		{
			if(m1AmmoSoldOut.activeSelf)
				m1AmmoSoldOut.SetActive(false);
			
			if(renderM1Ammo.GetComponent<MeshRenderer>().sharedMaterial != luisAmmo_Mat)
			{
				renderM1Ammo.GetComponent<MeshRenderer>().sharedMaterial = luisAmmo_Mat;
			}
		}

		// martinAmmoStock drives the pistolAmmo marker and renderPistolAmmo.
		if(ProgressManager.instance.data.martinAmmoStock == 0)
		{
			if(!pistolAmmoSoldOut.activeSelf)
				pistolAmmoSoldOut.SetActive(true);
			
			if(renderPistolAmmo.GetComponent<MeshRenderer>().sharedMaterial != soldMat)
			{
				renderPistolAmmo.GetComponent<MeshRenderer>().sharedMaterial = soldMat;
			}
		}
		else if(ProgressManager.instance.data.martinAmmoStock > 0)
		{
			if(pistolAmmoSoldOut.activeSelf)
				pistolAmmoSoldOut.SetActive(false);
			
			if(renderPistolAmmo.GetComponent<MeshRenderer>().sharedMaterial != martinAmmo_Mat)
			{
				renderPistolAmmo.GetComponent<MeshRenderer>().sharedMaterial = martinAmmo_Mat;
			}
		}

		// bobAmmoStock drives its marker and render the same way.
		if(ProgressManager.instance.data.bobAmmoStock == 0)
		{
			if(!bobAmmoSoldOut.activeSelf)
				bobAmmoSoldOut.SetActive(true);
			
			if(renderBobAmmo.GetComponent<MeshRenderer>().sharedMaterial != soldMat)
			{
				renderBobAmmo.GetComponent<MeshRenderer>().sharedMaterial = soldMat;
			}
		}
		else if(ProgressManager.instance.data.bobAmmoStock > 0)
		{
			if(bobAmmoSoldOut.activeSelf)
				bobAmmoSoldOut.SetActive(false);
			
			if(renderBobAmmo.GetComponent<MeshRenderer>().sharedMaterial != bobAmmo_Mat)
			{
				renderBobAmmo.GetComponent<MeshRenderer>().sharedMaterial = bobAmmo_Mat;
			}
		}

		// hanzAmmoStock drives its marker and render the same way.
		if(ProgressManager.instance.data.hanzAmmoStock == 0)
		{
			if(!hanzAmmoSoldOut.activeSelf)
				hanzAmmoSoldOut.SetActive(true);
			
			if(renderHanzAmmo.GetComponent<MeshRenderer>().sharedMaterial != soldMat)
			{
				renderHanzAmmo.GetComponent<MeshRenderer>().sharedMaterial = soldMat;
			}
		}
		else if(ProgressManager.instance.data.hanzAmmoStock > 0)
		{
			if(hanzAmmoSoldOut.activeSelf)
				hanzAmmoSoldOut.SetActive(false);
			
			if(renderHanzAmmo.GetComponent<MeshRenderer>().sharedMaterial != hanzAmmo_Mat)
			{
				renderHanzAmmo.GetComponent<MeshRenderer>().sharedMaterial = hanzAmmo_Mat;
			}
		}

		// boltAmmoStock drives its marker and render the same way.
		if(ProgressManager.instance.data.boltAmmoStock == 0)
		{
			if(!boltAmmoSoldOut.activeSelf)
				boltAmmoSoldOut.SetActive(true);
			
			if(renderBoltAmmo.GetComponent<MeshRenderer>().sharedMaterial != soldMat)
			{
				renderBoltAmmo.GetComponent<MeshRenderer>().sharedMaterial = soldMat;
			}
		}
		else if(ProgressManager.instance.data.boltAmmoStock > 0)
		{
			if(boltAmmoSoldOut.activeSelf)
				boltAmmoSoldOut.SetActive(false);
			
			if(renderBoltAmmo.GetComponent<MeshRenderer>().sharedMaterial != boltAmmo_Mat)
			{
				renderBoltAmmo.GetComponent<MeshRenderer>().sharedMaterial = boltAmmo_Mat;
			}
		}
	



		// Weapon Slots
		if(ProgressManager.instance.data.blunderbussSold)
		{
			// Sold weapons and dresses are written again every frame without a change check,
			// through the renderer's material rather than sharedMaterial; the slot stays
			// sold-looking for as long as the flag holds.
			weaponSlot01SoldOut.SetActive(true);
			renderBlunderbuss.GetComponent<SkinnedMeshRenderer>().material = soldMat;
			blunderbuss_price.GetComponent<Image>().sprite = noPrice;
		}
		if(ProgressManager.instance.data.saberSold)
		{
			weaponSlot02SoldOut.SetActive(true);
			// The saber slot has two render objects, and both are greyed.
			renderSaber1.GetComponent<MeshRenderer>().material = soldMat;
			renderSaber2.GetComponent<MeshRenderer>().material = soldMat;
			saber_price.GetComponent<Image>().sprite = noPrice;
		}
		if(ProgressManager.instance.data.m1Sold)
		{
			weaponSlot03SoldOut.SetActive(true);
			renderM1.GetComponent<MeshRenderer>().material = soldMat;
			m1_price.GetComponent<Image>().sprite = noPrice;
		}
		if(ProgressManager.instance.data.revolverSold)
		{
			weaponSlot04SoldOut.SetActive(true);
			renderRevolver.GetComponent<MeshRenderer>().material = soldMat;
			revolver_price.GetComponent<Image>().sprite = noPrice;
		}
		if(ProgressManager.instance.data.shotgunSold)
		{
			weaponSlot05SoldOut.SetActive(true);
			renderShotgun.GetComponent<SkinnedMeshRenderer>().material = soldMat;
			shotgun_price.GetComponent<Image>().sprite = noPrice;
		}
		if(ProgressManager.instance.data.rifleSold)
		{
			weaponSlot06SoldOut.SetActive(true);
			renderRifle.GetComponent<SkinnedMeshRenderer>().material = soldMat;
			rifle_price.GetComponent<Image>().sprite = noPrice;
		}

		// Dress Slots
		if(ProgressManager.instance.data.militaryDressSold)
		{
			// Dress slots follow the weapon pattern: marker on, render greyed, price swapped to
			// noPrice.
			dressSlot01SoldOut.SetActive(true);
			renderMilitaryDress.GetComponent<MeshRenderer>().material = soldMat;
			militaryDress_price.GetComponent<Image>().sprite = noPrice;
		}
		if(ProgressManager.instance.data.wetSuitSold)
		{
			wetSuitSoldOut.SetActive(true);
			renderWetSuit.GetComponent<MeshRenderer>().material = soldMat;
			wetSuit_price.GetComponent<Image>().sprite = noPrice;
		}
		if(ProgressManager.instance.data.leatherArmorSold)
		{
			leatherArmorSoldOut.SetActive(true);
			renderLeatherArmor.GetComponent<MeshRenderer>().material = soldMat;
			leatherArmor_price.GetComponent<Image>().sprite = noPrice;
		}
		if(ProgressManager.instance.data.nurseDressSold)
		{
			nurseDressSoldOut.SetActive(true);
			renderNurseDress.GetComponent<MeshRenderer>().material = soldMat;
			nurseDress_price.GetComponent<Image>().sprite = noPrice;
		}
		if(ProgressManager.instance.data.EyeDressSold)
		{
			eyeDressSoldOut.SetActive(true);
			renderEyeDress.GetComponent<MeshRenderer>().material = soldMat;
			eyeDress_price.GetComponent<Image>().sprite = noPrice;
		}
		if(ProgressManager.instance.data.whiteDressSold)
		{
			whiteDressSoldOut.SetActive(true);
			renderWhiteDress.GetComponent<MeshRenderer>().material = soldMat;
			whiteDress_price.GetComponent<Image>().sprite = noPrice;
		}

		// Stock counters are rebuilt every frame, so stock 3 shows "x3" and zero shows "x0".
		pistolAmmoCounter.text = "x" + ProgressManager.instance.data.martinAmmoStock.ToString();
		M1AmmoCounter.text = "x" + ProgressManager.instance.data.luisAmmoStock.ToString();
		healItemCounter.text = "x" + ProgressManager.instance.data.healItemStock.ToString();
		hanzAmmoCounter.text = "x" + ProgressManager.instance.data.hanzAmmoStock.ToString();
		bobAmmoCounter.text = "x" + ProgressManager.instance.data.bobAmmoStock.ToString();
		boltAmmoCounter.text = "x" + ProgressManager.instance.data.boltAmmoStock.ToString();

		// Mod slots 0 to 5 use the same index in all three arrays: autoAim, dodge, extraDefMod,
		// makeUp, superStrength, blades. autoAim is an int, and any value above zero counts as
		// bought.
		if(ProgressManager.instance.data.autoAim > 0)
		{
			newSoldOuts[0].SetActive(true);
			objectsRenders[0].material = soldMat;
			prices[0].sprite = noPrice;
		}
		if(ProgressManager.instance.data.dodge)
		{
			newSoldOuts[1].SetActive(true);
			objectsRenders[1].material = soldMat;
			prices[1].sprite = noPrice;
		}
		if(ProgressManager.instance.data.extraDefMod)
		{
			newSoldOuts[2].SetActive(true);
			objectsRenders[2].material = soldMat;
			prices[2].sprite = noPrice;
		}
		if(ProgressManager.instance.data.makeUp)
		{
			newSoldOuts[3].SetActive(true);
			objectsRenders[3].material = soldMat;
			prices[3].sprite = noPrice;
		}
		if(ProgressManager.instance.data.superStrength)
		{
			newSoldOuts[4].SetActive(true);
			objectsRenders[4].material = soldMat;
			prices[4].sprite = noPrice;
		}
		if(ProgressManager.instance.data.blades)
		{
			newSoldOuts[5].SetActive(true);
			objectsRenders[5].material = soldMat;
			prices[5].sprite = noPrice;
		}

		// Each boss reward can be taken once, either as the free item or as a bought alternative.
		// Claiming reward01 greys both choices (renders 6 and 11, prices 6 and 10). Marker 7
		// appears only if key item 22 is active or a treasure flag is set.
		if(ProgressManager.instance.data.reward01Claimed)
		{
			if(itemList.itemsTotal[22].activeSelf || ProgressManager.instance.data.gardenTreasureUnlocked || ProgressManager.instance.data.deepTreasureUnlocked || ProgressManager.instance.data.funTreasureUnlocked)
				newSoldOuts[7].SetActive(true);

			objectsRenders[6].material = soldMat;
			prices[6].sprite = noPrice;

			objectsRenders[11].material = soldMat;
			prices[10].sprite = noPrice;
		}
		// reward02 greys renders 7 and 12 and prices 7 and 11; marker 9 appears only while
		// resurectOrb is above zero.
		if(ProgressManager.instance.data.reward02Claimed)
		{
			if(ProgressManager.instance.data.resurectOrb > 0)
				newSoldOuts[9].SetActive(true);

			objectsRenders[7].material = soldMat;
			prices[7].sprite = noPrice;

			objectsRenders[12].material = soldMat;
			prices[11].sprite = noPrice;
		}
		// reward03 is shared by three choices (thorns, sword and shield, iron armor), so renders
		// 8, 13, 14 and 10 and prices 8, 12 and 14 are all greyed. Marker 12 needs key item 25
		// active or usedThorns.
		if(ProgressManager.instance.data.reward03Claimed)
		{
			if(itemList.itemsTotal[25].activeSelf || ProgressManager.instance.data.usedThorns)
				newSoldOuts[12].SetActive(true);
			
			objectsRenders[8].material = soldMat;
			prices[8].sprite = noPrice;

			objectsRenders[13].material = soldMat;
			objectsRenders[14].material = soldMat;
			prices[12].sprite = noPrice;

			objectsRenders[10].material = soldMat;
			prices[14].sprite = noPrice;
		}
		// reward04 greys renders 9 and 15 and prices 9 and 13; marker 14 needs key item 26 active
		// or usedCherub.
		if(ProgressManager.instance.data.reward04Claimed)
		{
			if(itemList.itemsTotal[26].activeSelf || ProgressManager.instance.data.usedCherub)
				newSoldOuts[14].SetActive(true);

			objectsRenders[9].material = soldMat;
			prices[9].sprite = noPrice;

			objectsRenders[15].material = soldMat;
			prices[13].sprite = noPrice;
		}
		// reward05 has a single choice, so its marker 15 is shown whenever the reward is claimed.
		if(ProgressManager.instance.data.reward05Claimed)
		{
			newSoldOuts[15].SetActive(true);

			objectsRenders[16].material = soldMat;
			prices[15].sprite = noPrice;
		}
		// The bought alternatives also set their reward flag, so their renders are already greyed
		// above. This block adds only the marker that shows which choice was taken: 6 for the
		// hammer, 8 javelin, 11 sword and shield, 13 LMG, 10 iron armor.
		if(ProgressManager.instance.data.hammerSold)
		{
			newSoldOuts[6].SetActive(true);

			objectsRenders[11].material = soldMat;
			prices[10].sprite = noPrice;
		}
		if(ProgressManager.instance.data.javelinSold)
		{
			newSoldOuts[8].SetActive(true);

			objectsRenders[12].material = soldMat;
			prices[11].sprite = noPrice;
		}
		if(ProgressManager.instance.data.swordShieldSold)
		{
			newSoldOuts[11].SetActive(true);

			objectsRenders[13].material = soldMat;
			objectsRenders[14].material = soldMat;
			prices[12].sprite = noPrice;
		}

		if(ProgressManager.instance.data.lmgSold)
		{
			newSoldOuts[13].SetActive(true);
			
			objectsRenders[15].material = soldMat;
			prices[13].sprite = noPrice;
		}

		if(ProgressManager.instance.data.ironArmorUnlocked)
		{
			newSoldOuts[10].SetActive(true);

			objectsRenders[10].material = soldMat;
			prices[14].sprite = noPrice;
		}
	}



	/// <summary>
	/// Clears the selection before hiding the category groups, then selects the first weapon slot
	/// once the screen is shown, so navigation starts inside the new screen.
	/// </summary>
	public void WeaponsButton()
	{
		EventSystem.current.SetSelectedGameObject(null);
		buttons.SetActive(false);
		buttons2.SetActive(false);
		weaponsScreen.SetActive(true);
		audioSource.PlayOneShot(enterSound, 1f);
		EventSystem.current.SetSelectedGameObject(firstWeaponsSlot);
	}

	/// <summary>
	/// Same as WeaponsButton for the dress screen.
	/// </summary>
	public void DressesButton()
	{
		EventSystem.current.SetSelectedGameObject(null);
		buttons.SetActive(false);
		buttons2.SetActive(false);
		dressesScreen.SetActive(true);
		audioSource.PlayOneShot(enterSound, 1f);
		EventSystem.current.SetSelectedGameObject(firstDressesSlot);
	}

	/// <summary>
	/// Same as WeaponsButton for the item screen.
	/// </summary>
	public void ItemsButton()
	{
		EventSystem.current.SetSelectedGameObject(null);
		buttons.SetActive(false);
		buttons2.SetActive(false);
		itemsScreen.SetActive(true);
		audioSource.PlayOneShot(enterSound, 1f);
		EventSystem.current.SetSelectedGameObject(firstItemsSlot);
	}

	/// <summary>
	/// Blocked while a puppet is busy or a purchase is settling. It lowers the current side's
	/// puppet, hides the first-side groups and hands over to ChangingShopMenu, which flips
	/// shopchanged after its delays.
	/// </summary>
	public void ChangeShopButton()
	{
		if(!waitToQuit && !saveWait)
		{
			EventSystem.current.SetSelectedGameObject(null);

			if(!shopchanged)
				puppetAnim.SetBool("Active", false);
			else
				puppetAnim2.SetBool("Active", false);

			buttons.SetActive(false);buttons2.SetActive(false);
			showSubtitles = false;
			StartCoroutine(ChangingShopMenu());
		}
	}

	/// <summary>
	/// Returns from any first-side sub-screen to the category group that matches cutscene03_3,
	/// selecting the weapons button there.
	/// </summary>
	public void WeaponsBackToMain()
	{
		weaponsScreen.SetActive(false);
		dressesScreen.SetActive(false);
		itemsScreen.SetActive(false);

		if(ProgressManager.instance.data.cutscene03_3)
			buttons2.SetActive(true);
		else
			buttons.SetActive(true);

		EventSystem.current.SetSelectedGameObject(null);
		if(ProgressManager.instance.data.cutscene03_3)
			EventSystem.current.SetSelectedGameObject(weaponsButton2);
		else
			EventSystem.current.SetSelectedGameObject(weaponsButton);
	}

	/// <summary>
	/// Same return as WeaponsBackToMain, selecting the dresses button.
	/// </summary>
	public void DressesBackToMain()
	{
		weaponsScreen.SetActive(false);
		dressesScreen.SetActive(false);
		itemsScreen.SetActive(false);

		if(ProgressManager.instance.data.cutscene03_3)
			buttons2.SetActive(true);
		else
			buttons.SetActive(true);

		EventSystem.current.SetSelectedGameObject(null);

		if(ProgressManager.instance.data.cutscene03_3)
			EventSystem.current.SetSelectedGameObject(dressesButton2);
		else
			EventSystem.current.SetSelectedGameObject(dressesButton);
	}

	/// <summary>
	/// Same return, selecting the items button.
	/// </summary>
	public void ItemsBackToMain()
	{
		weaponsScreen.SetActive(false);
		dressesScreen.SetActive(false);
		itemsScreen.SetActive(false);

		if(ProgressManager.instance.data.cutscene03_3)
			buttons2.SetActive(true);
		else
			buttons.SetActive(true);

		EventSystem.current.SetSelectedGameObject(null);
		if(ProgressManager.instance.data.cutscene03_3)
			EventSystem.current.SetSelectedGameObject(itemsButton2);
		else
			EventSystem.current.SetSelectedGameObject(itemsButton);
	}


	/// <summary>
	/// Steps back one level on the second side. From -1 (mods) or 1 (rewards) it restores the top
	/// menu and previousButton, playing the close sound only from 1. From 2 it returns from a boss
	/// closet to the reward screen. At 0 it closes the menu.
	/// </summary>
	public void SecondShopBack()
	{
		if(shopDepth == 1 || shopDepth == -1)
		{
			modScreen.SetActive(false);
			rewardScreen.SetActive(false);

			buttons3.SetActive(true);
			EventSystem.current.SetSelectedGameObject(null);
			EventSystem.current.SetSelectedGameObject(previousButton);
			previousButton = null;

			if(shopDepth == 1)
				audioSource.PlayOneShot(closeSound);
		}
		else if(shopDepth == 2)
		{
			rewardScreen.SetActive(true);
			rewardClosetScreen.SetActive(false);
			edmistonSlots.SetActive(false);
			edithSlots.SetActive(false);
			floraSlots.SetActive(false);
			albertusSlots.SetActive(false);
			dollmasterSlots.SetActive(false);
			EventSystem.current.SetSelectedGameObject(null);
			EventSystem.current.SetSelectedGameObject(previousRewardButton);
			previousRewardButton = null;
		}

		// shopDepth is still the value the call began with here, so only a call made at depth 0
		// closes the menu.
		if(shopDepth == 0)
			CloseMenu();

		// Moves depth toward zero: 2 becomes 1, 1 becomes 0 and -1 becomes 0; 0 stays 0.
		if(shopDepth > 0)
			shopDepth --;
		else if(shopDepth < 0)
			shopDepth ++;
	}

	/// <summary>
	/// Opens the reward screen at depth 1 and saves the current selection, normally the button that
	/// was pressed, for SecondShopBack to restore.
	/// </summary>
	public void RewardsButton()
	{
		modScreen.SetActive(false);
		rewardScreen.SetActive(true);
		buttons3.SetActive(false);

		shopDepth = 1;
		previousButton = EventSystem.current.currentSelectedGameObject;

		EventSystem.current.SetSelectedGameObject(null);
		EventSystem.current.SetSelectedGameObject(edmistonButton);
		audioSource.PlayOneShot(enterSound);
	}

	/// <summary>
	/// The current selection must carry a BossRewardButton. The enter sound plays even for an
	/// inactive button, but nothing else happens then. buttonType 0 to 4 picks both the slot group
	/// and its first selection, and any other value opens the closet with no slots and nothing
	/// selected.
	/// </summary>
	public void BossButton()
	{
		BossRewardButton rewardButton = EventSystem.current.currentSelectedGameObject.GetComponent<BossRewardButton>();
		audioSource.PlayOneShot(enterSound);
		if(rewardButton.buttonActive)
		{
			rewardClosetScreen.SetActive(true);
			shopDepth = 2;
			
			if(rewardButton.buttonType == 0)
				edmistonSlots.SetActive(true);
			else if(rewardButton.buttonType == 1)
				edithSlots.SetActive(true);
			else if(rewardButton.buttonType == 2)
				floraSlots.SetActive(true);
			else if(rewardButton.buttonType == 3)
				albertusSlots.SetActive(true);
			else if(rewardButton.buttonType == 4)
				dollmasterSlots.SetActive(true);
			
			previousRewardButton = EventSystem.current.currentSelectedGameObject;
			
			EventSystem.current.SetSelectedGameObject(null);
			
			if(rewardButton.buttonType == 0)
				EventSystem.current.SetSelectedGameObject(rewardsFirstSelected[0]);
			else if(rewardButton.buttonType == 1)
				EventSystem.current.SetSelectedGameObject(rewardsFirstSelected[1]);
			else if(rewardButton.buttonType == 2)
				EventSystem.current.SetSelectedGameObject(rewardsFirstSelected[2]);
			else if(rewardButton.buttonType == 3)
				EventSystem.current.SetSelectedGameObject(rewardsFirstSelected[3]);
			else if(rewardButton.buttonType == 4)
				EventSystem.current.SetSelectedGameObject(rewardsFirstSelected[4]);
		}
	}

	/// <summary>
	/// Opens the mod screen at depth -1, which SecondShopBack tells apart from the reward screen
	/// only by skipping the close sound.
	/// </summary>
	public void ModificationButton()
	{
		modScreen.SetActive(true);
		buttons3.SetActive(false);
		
		shopDepth = -1;
		previousButton = EventSystem.current.currentSelectedGameObject;
		
		EventSystem.current.SetSelectedGameObject(null);
		EventSystem.current.SetSelectedGameObject(firstSlectedMod);
		audioSource.PlayOneShot(enterSound);
	}
	

	/// <summary>
	/// Cancels pending coroutines and stops all audio, which cuts off the buy sound. It then
	/// triggers Thank on the active side's puppet, shows the language sprite, plays the side's
	/// voice only when settings.voice is 0, and starts a fresh 2-second hide timer.
	/// </summary>
	public void SubtitlesThankYou()
	{
		// Because coroutines are cancelled first, a timer left from an earlier line cannot hide
		// this subtitle early.
		StopAllCoroutines();StopAllCoroutines();
		audioSource.Stop();
		if(!shopchanged)
			puppetAnim.SetTrigger("Thank");
		else
			puppetAnim2.SetTrigger("Thank");

		showSubtitles = true;

		if(settings.language == 0)
			subtitles.GetComponent<Image>().sprite = thankyou;
		else if(settings.language == 1)
			subtitles.GetComponent<Image>().sprite = thankyouFrench;
		else if(settings.language == 2)
			subtitles.GetComponent<Image>().sprite = thankyouItalian;
		else if(settings.language == 3)
			subtitles.GetComponent<Image>().sprite = thankyouJapanese;

		if(settings.voice == 0)
		{
			if(!shopchanged)
				audioSource.PlayOneShot(thanksVoice, 1f);
			else
				audioSource.PlayOneShot(pier_ThanksVoice, 1f);
		}

		StartCoroutine(SubtitlesTimer());
	}

	/// <summary>
	/// Same steps as SubtitlesThankYou with the welcome sprites and voices, but no puppet trigger.
	/// </summary>
	public void SubtitlesWelcome()
	{
		StopAllCoroutines();StopAllCoroutines();
		audioSource.Stop();

		showSubtitles = true;
		
		if(settings.language == 0)
			subtitles.GetComponent<Image>().sprite = welcome;
		else if(settings.language == 1)
			subtitles.GetComponent<Image>().sprite = welcomeFrench;
		else if(settings.language == 2)
			subtitles.GetComponent<Image>().sprite = welcomeItalian;
		else if(settings.language == 3)
			subtitles.GetComponent<Image>().sprite = welcomeJapanese;
		
		if(settings.voice == 0)
		{
			if(!shopchanged)
				audioSource.PlayOneShot(welcomeVoice, 1f);
			else
				audioSource.PlayOneShot(pier_WelcomeVoice, 1f);
		}
		
		StartCoroutine(SubtitlesTimer());
	}

	/// <summary>
	/// Callers set the NotEnough trigger themselves before calling: first-side purchases use
	/// puppetAnim, mod and reward purchases use puppetAnim2.
	/// </summary>
	public void SubtitlesNotEnough()
	{
		StopAllCoroutines();StopAllCoroutines();
		audioSource.Stop();

		showSubtitles = true;
		
		if(settings.language == 0)
			subtitles.GetComponent<Image>().sprite = notenough;
		else if(settings.language == 1)
			subtitles.GetComponent<Image>().sprite = notenoughFrench;
		else if(settings.language == 2)
			subtitles.GetComponent<Image>().sprite = notenoughItalian;
		else if(settings.language == 3)
			subtitles.GetComponent<Image>().sprite = notenoughJapanese;
		
		if(settings.voice == 0)
		{
			if(!shopchanged)
				audioSource.PlayOneShot(notEnoughVoice, 1f);
			else
				audioSource.PlayOneShot(pier_NotEnoughVoice, 1f);
		}

		StartCoroutine(SubtitlesTimer());
	}
	
	/// <summary>
	/// Blocked by the same guards as ChangeShopButton; the menu closes 0.33 seconds later in
	/// ClosingMenu. The second side's buttons3 group is not hidden here.
	/// </summary>
	public void CloseMenu()
	{
		if(!waitToQuit && !saveWait)
		{
			EventSystem.current.SetSelectedGameObject(null);

			if(!shopchanged)
				puppetAnim.SetBool("Active", false);
			else
				puppetAnim2.SetBool("Active", false);

			buttons.SetActive(false);buttons2.SetActive(false);
			showSubtitles = false;
			StartCoroutine(ClosingMenu());
		}
	}

	/// <summary>
	/// Unlock levels add up. For example, shopUnlocks 3 runs the first three blocks and opens
	/// dresses 02 to 05, weapons 03 to 05 and items 04 and 05. Changes are one-way, so lowering the
	/// value never closes a slot again.
	/// </summary>
	void Unlocks()
	{
		if(ProgressManager.instance.data.shopUnlocks >= 1)
		{
			// The inactive button doubles as the not-yet-opened marker, so the curtains are
			// swapped only once.
			if(!dress02_Button.activeSelf)
			{
				dress02_Button.SetActive(true);
				dress02_CurtainsClosed.SetActive(false);
				dress02_CurtainsOpen.SetActive(true);
			}

			if(!dress03_Button.activeSelf)
			{
				dress03_Button.SetActive(true);
				dress03_CurtainsClosed.SetActive(false);
				dress03_CurtainsOpen.SetActive(true);
			}
			
			if(!weapon03_Button.activeSelf)
			{
				weapon03_Button.SetActive(true);
				weapon03_CurtainsClosed.SetActive(false);
				weapon03_CurtainsOpen.SetActive(true);
			}
			
			// Item slots check the button and the curtain separately, so each is corrected on its
			// own.
			if(!item04_Button.activeSelf)
				item04_Button.SetActive(true);
			
			if(item04_CurtainsClosed.activeSelf){
				item04_CurtainsClosed.SetActive(false);
				item04_CurtainsOpen.SetActive(true);
			}
		}
		if(ProgressManager.instance.data.shopUnlocks >= 2)
		{
			if(!dress04_Button.activeSelf)
			{
				dress04_Button.SetActive(true);
				dress04_CurtainsClosed.SetActive(false);
				dress04_CurtainsOpen.SetActive(true);
			}
			
			if(!weapon04_Button.activeSelf)
			{
				weapon04_Button.SetActive(true);
				weapon04_CurtainsClosed.SetActive(false);
				weapon04_CurtainsOpen.SetActive(true);
			}
			
			if(!item05_Button.activeSelf)
				item05_Button.SetActive(true);
			
			if(item05_CurtainsClosed.activeSelf)
			{
				item05_CurtainsClosed.SetActive(false);
				item05_CurtainsOpen.SetActive(true);
			}
		}
		if(ProgressManager.instance.data.shopUnlocks >= 3)
		{
			if(!dress05_Button.activeSelf)
			{
				dress05_Button.SetActive(true);
				dress05_CurtainsClosed.SetActive(false);
				dress05_CurtainsOpen.SetActive(true);
			}
			
			if(!weapon05_Button.activeSelf)
			{
				weapon05_Button.SetActive(true);
				weapon05_CurtainsClosed.SetActive(false);
				weapon05_CurtainsOpen.SetActive(true);
			}
		}
		if(ProgressManager.instance.data.shopUnlocks >= 4)
		{
			if(!item06_Button.activeSelf)
				item06_Button.SetActive(true);
			
			if(item06_CurtainsClosed.activeSelf){
				item06_CurtainsClosed.SetActive(false);
				item06_CurtainsOpen.SetActive(true);
			}
			
			if(!weapon06_Button.activeSelf)
			{
				weapon06_Button.SetActive(true);
				weapon06_CurtainsClosed.SetActive(false);
				weapon06_CurtainsOpen.SetActive(true);
			}
		}

		// The sixth mod slot opens from bladesModUnlocked rather than from shopUnlocks.
		if(ProgressManager.instance.data.bladesModUnlocked)
		{
			if(!modBladesButton.activeSelf)
				modBladesButton.SetActive(true);

			if(modCurtain06Closed.activeSelf){
				modCurtain06Closed.SetActive(false);
				modCurtain06Open.SetActive(true);
			}
		}

		// The sixth dress slot opens only once newGamePlus is above zero.
		if(ProgressManager.instance.data.newGamePlus > 0)
		{
			if(!dress06_Button.activeSelf)
			{
				dress06_Button.SetActive(true);
				dress06_CurtainsClosed.SetActive(false);
				dress06_CurtainsOpen.SetActive(true);
			}
		}
	}
	
	/// <summary>
	/// Plays the lowering sound and waits 0.33 seconds before Interaction closes the menu; the
	/// achievement check runs only if an AchievementManager instance exists.
	/// </summary>
	IEnumerator ClosingMenu()
	{
		audioSource.Stop();
		audioSource.PlayOneShot(goDownSound, 1f);

		yield return new WaitForSeconds(0.33f);
		interaction.CloseShopMenu();
		
		if(AchievementManager.instance != null)
			AchievementManager.instance.ExpertCheck();
	}

	/// <summary>
	/// Only the newest timer survives, because every subtitle method cancels coroutines before
	/// starting one.
	/// </summary>
	public IEnumerator SubtitlesTimer()
	{
		yield return new WaitForSeconds(2f);
		
		showSubtitles = false;
	}

	/// <summary>
	/// Waits 0.35 seconds so the opening transition starts first, then stops any audio still
	/// playing and shows the welcome line.
	/// </summary>
	public IEnumerator WelcomeSubtitles()
	{
		yield return new WaitForSeconds(0.35f);
		
		audioSource.Stop();
		SubtitlesWelcome ();
	}

	/// <summary>
	/// Lets the buy sound play for 0.35 seconds before SubtitlesThankYou stops the audio and starts
	/// the voice.
	/// </summary>
	public IEnumerator SayThankYou()
	{
		yield return new WaitForSeconds(0.35f);
		
		SubtitlesThankYou ();
	}

	/// <summary>
	/// Opens on whichever side shopchanged records. Both branches queue the welcome line (0.35
	/// seconds) and the puppet activation (0.25 seconds), then show that side's buttons with a
	/// first selection.
	/// </summary>
	public void OpeningShop()
	{
		if(!shopchanged)
		{
			EventSystem.current.SetSelectedGameObject(null);
			
			StartCoroutine(WelcomeSubtitles());
			StartCoroutine(ActivateAnimsOnOpen());

			buttons3.SetActive(false);

			// On the first side, cutscene03_3 decides between the original buttons group and
			// buttons2.
			if(!ProgressManager.instance.data.cutscene03_3)
			{
				buttons.SetActive(true);
				EventSystem.current.SetSelectedGameObject(weaponsButton);
			}
			else
			{
				buttons2.SetActive(true);
				EventSystem.current.SetSelectedGameObject(weaponsButton2);
			}
		}
		else
		{
			EventSystem.current.SetSelectedGameObject(null);
			
			// The second side opens at its top menu; shopDepth is not reset here.
			shopBackground02.SetActive(true);
			StartCoroutine(WelcomeSubtitles());
			StartCoroutine(ActivateAnimsOnOpen());

			buttons2.SetActive(false);
			buttons3.SetActive(true);
			
			EventSystem.current.SetSelectedGameObject(modificationsButton);
		}
	}

	/// <summary>
	/// Matches the selected object's name against fixed button names, so renaming a button in the
	/// scene stops its info panel from showing. Each itemInfos entry is active only while its own
	/// button is selected, and the name-to-index mapping is not sequential.
	/// </summary>
	void ShowInfos()
	{

		if(EventSystem.current.currentSelectedGameObject.name == "MagneticFingersButton")
			itemInfos[0].SetActive(true);
		else
			itemInfos[0].SetActive(false);
		
		if(EventSystem.current.currentSelectedGameObject.name == "QuickStringsButton")
			itemInfos[3].SetActive(true);
		else
			itemInfos[3].SetActive(false);
		
		if(EventSystem.current.currentSelectedGameObject.name == "LaquerSkinButton")
			itemInfos[4].SetActive(true);
		else
			itemInfos[4].SetActive(false);
		
		if(EventSystem.current.currentSelectedGameObject.name == "MakeUpButton")
			itemInfos[2].SetActive(true);
		else
			itemInfos[2].SetActive(false);
		
		if(EventSystem.current.currentSelectedGameObject.name == "SuperStrengthButton")
			itemInfos[1].SetActive(true);
		else
			itemInfos[1].SetActive(false);		
		
		if(EventSystem.current.currentSelectedGameObject.name == "WristBladesButton")
			itemInfos[5].SetActive(true);
		else
			itemInfos[5].SetActive(false);

		if(EventSystem.current.currentSelectedGameObject.name == "HammerButton")
			itemInfos[10].SetActive(true);
		else
			itemInfos[10].SetActive(false);

		if(EventSystem.current.currentSelectedGameObject.name == "TeethStoneButton")
			itemInfos[6].SetActive(true);
		else
			itemInfos[6].SetActive(false);

		if(EventSystem.current.currentSelectedGameObject.name == "JavelinButton")
			itemInfos[11].SetActive(true);
		else
			itemInfos[11].SetActive(false);
		
		if(EventSystem.current.currentSelectedGameObject.name == "GlassOrbButton")
			itemInfos[7].SetActive(true);
		else
			itemInfos[7].SetActive(false);

		if(EventSystem.current.currentSelectedGameObject.name == "IronArmorButton")
			itemInfos[14].SetActive(true);
		else
			itemInfos[14].SetActive(false);

		if(EventSystem.current.currentSelectedGameObject.name == "SwordAndShieldButton")
			itemInfos[12].SetActive(true);
		else
			itemInfos[12].SetActive(false);

		if(EventSystem.current.currentSelectedGameObject.name == "IronThornsButton")
			itemInfos[8].SetActive(true);
		else
			itemInfos[8].SetActive(false);

		if(EventSystem.current.currentSelectedGameObject.name == "LMGButton")
			itemInfos[13].SetActive(true);
		else
			itemInfos[13].SetActive(false);

		if(EventSystem.current.currentSelectedGameObject.name == "CherubButton")
			itemInfos[9].SetActive(true);
		else
			itemInfos[9].SetActive(false);

		if(EventSystem.current.currentSelectedGameObject.name == "CoinButton")
			itemInfos[15].SetActive(true);
		else
			itemInfos[15].SetActive(false);

		// Boss buttons show the claimed or available panel from their reward flag when
		// buttonActive is set and hide both panels when it is not; each must carry a
		// BossRewardButton.
		if(EventSystem.current.currentSelectedGameObject.name == "EdmistonButton")
		{
			if(EventSystem.current.currentSelectedGameObject.GetComponent<BossRewardButton>().buttonActive)
			{
				if(ProgressManager.instance.data.reward01Claimed)
				{
					rewardInfoClaimed.SetActive(true);
					rewardInfoAvailable.SetActive(false);
				}
				else
				{
					rewardInfoClaimed.SetActive(false);
					rewardInfoAvailable.SetActive(true);
				}
			}
			else
			{
				rewardInfoClaimed.SetActive(false);
				rewardInfoAvailable.SetActive(false);
			}
		}
		else if(EventSystem.current.currentSelectedGameObject.name == "EdithButton")
		{
			if(EventSystem.current.currentSelectedGameObject.GetComponent<BossRewardButton>().buttonActive)
			{
				if(ProgressManager.instance.data.reward02Claimed)
				{
					rewardInfoClaimed.SetActive(true);
					rewardInfoAvailable.SetActive(false);
				}
				else
				{
					rewardInfoClaimed.SetActive(false);
					rewardInfoAvailable.SetActive(true);
				}
			}
			else
			{
				rewardInfoClaimed.SetActive(false);
				rewardInfoAvailable.SetActive(false);
			}
		}
		else if(EventSystem.current.currentSelectedGameObject.name == "FloraButton")
		{
			if(EventSystem.current.currentSelectedGameObject.GetComponent<BossRewardButton>().buttonActive)
			{
				if(ProgressManager.instance.data.reward03Claimed)
				{
					rewardInfoClaimed.SetActive(true);
					rewardInfoAvailable.SetActive(false);
				}
				else
				{
					rewardInfoClaimed.SetActive(false);
					rewardInfoAvailable.SetActive(true);
				}
			}
			else
			{
				rewardInfoClaimed.SetActive(false);
				rewardInfoAvailable.SetActive(false);
			}
		}
		else if(EventSystem.current.currentSelectedGameObject.name == "AlbertusButton")
		{
			if(EventSystem.current.currentSelectedGameObject.GetComponent<BossRewardButton>().buttonActive)
			{
				if(ProgressManager.instance.data.reward04Claimed)
				{
					rewardInfoClaimed.SetActive(true);
					rewardInfoAvailable.SetActive(false);
				}
				else
				{
					rewardInfoClaimed.SetActive(false);
					rewardInfoAvailable.SetActive(true);
				}
			}
			else
			{
				rewardInfoClaimed.SetActive(false);
				rewardInfoAvailable.SetActive(false);
			}
		}
		else if(EventSystem.current.currentSelectedGameObject.name == "DollmasterButton" && ProgressManager.instance.data.newGamePlus > 0)
		{
			if(EventSystem.current.currentSelectedGameObject.GetComponent<BossRewardButton>().buttonActive)
			{
				if(ProgressManager.instance.data.reward05Claimed)
				{
					rewardInfoClaimed.SetActive(true);
					rewardInfoAvailable.SetActive(false);
				}
				else
				{
					rewardInfoClaimed.SetActive(false);
					rewardInfoAvailable.SetActive(true);
				}
			}
			else
			{
				rewardInfoClaimed.SetActive(false);
				rewardInfoAvailable.SetActive(false);
			}
		}
		else if(shopDepth == 1)
		{
			rewardInfoClaimed.SetActive(false);
			rewardInfoAvailable.SetActive(false);
		}
		else
		{
			rewardInfoClaimed.SetActive(false);
			rewardInfoAvailable.SetActive(false);
		}
	}

	/// <summary>
	/// Mod purchases work like weapons but use puppetAnim2 for NotEnough and also raise
	/// modsImplanted. autoAim is an int that can be bought only while 0, and buying sets it to 2.
	/// For example, 30 wheels leave 0 and modsImplanted rises by one.
	/// </summary>
	public void BuyMagneticFingers()
	{
		if(ProgressManager.instance.data.autoAim == 0)
		{
			if(ProgressManager.instance.data.currentToothWheels >= 30)
			{
				audioSource.PlayOneShot(buySound, 1f);
				ProgressManager.instance.data.currentToothWheels -= 30;

				ProgressManager.instance.data.autoAim = 2;
				ProgressManager.instance.data.usedToothwheels += 30;
				ProgressManager.instance.data.modsImplanted ++;
				StopAllCoroutines();StopAllCoroutines();StopAllCoroutines();
				StartCoroutine(SayThankYou());
				saveWait = true;
			}
			else if(ProgressManager.instance.data.currentToothWheels < 30 && !audioSource.isPlaying)
			{
				puppetAnim2.SetTrigger("NotEnough");
				SubtitlesNotEnough();
			}
		}
	}
	
	/// <summary>
	/// Costs 50, sets dodge and adds 2 to modsImplanted.
	/// </summary>
	public void BuyQuickStrings()
	{
		if(!ProgressManager.instance.data.dodge)
		{
			if(ProgressManager.instance.data.currentToothWheels >= 50)
			{
				audioSource.PlayOneShot(buySound, 1f);
				ProgressManager.instance.data.currentToothWheels -= 50;

				ProgressManager.instance.data.dodge = true;
				ProgressManager.instance.data.usedToothwheels += 50;
				ProgressManager.instance.data.modsImplanted += 2;

				StopAllCoroutines();StopAllCoroutines();StopAllCoroutines();
				StartCoroutine(SayThankYou());
				saveWait = true;
			}
			else if(ProgressManager.instance.data.currentToothWheels < 50 && !audioSource.isPlaying)
			{
				puppetAnim2.SetTrigger("NotEnough");
				SubtitlesNotEnough();
			}
		}
	}
	
	/// <summary>
	/// Costs 40, sets extraDefMod and adds 2 to modsImplanted.
	/// </summary>
	public void BuySkinLacquer()
	{
		if(!ProgressManager.instance.data.extraDefMod)
		{
			if(ProgressManager.instance.data.currentToothWheels >= 40)
			{
				audioSource.PlayOneShot(buySound, 1f);
				ProgressManager.instance.data.currentToothWheels -= 40;

				ProgressManager.instance.data.extraDefMod = true;
				ProgressManager.instance.data.usedToothwheels += 40;
				ProgressManager.instance.data.modsImplanted += 2;

				StopAllCoroutines();StopAllCoroutines();StopAllCoroutines();
				StartCoroutine(SayThankYou());
				saveWait = true;
			}
			else if(ProgressManager.instance.data.currentToothWheels < 40 && !audioSource.isPlaying)
			{
				puppetAnim2.SetTrigger("NotEnough");
				SubtitlesNotEnough();
			}
		}
	}
	
	/// <summary>
	/// Costs 20, sets makeUp and adds 1 to modsImplanted.
	/// </summary>
	public void BuyMakeUp()
	{
		if(!ProgressManager.instance.data.makeUp)
		{
			if(ProgressManager.instance.data.currentToothWheels >= 20)
			{
				audioSource.PlayOneShot(buySound, 1f);
				ProgressManager.instance.data.currentToothWheels -= 20;

				ProgressManager.instance.data.makeUp = true;
				ProgressManager.instance.data.usedToothwheels += 20;
				ProgressManager.instance.data.modsImplanted ++;

				StopAllCoroutines();StopAllCoroutines();StopAllCoroutines();
				StartCoroutine(SayThankYou());
				saveWait = true;
			}
			else if(ProgressManager.instance.data.currentToothWheels < 20 && !audioSource.isPlaying)
			{
				puppetAnim2.SetTrigger("NotEnough");
				SubtitlesNotEnough();
			}
		}
	}
	
	/// <summary>
	/// Costs 50, sets superStrength and adds 2 to modsImplanted.
	/// </summary>
	public void BuyGearImplants()
	{
		if(!ProgressManager.instance.data.superStrength)
		{
			if(ProgressManager.instance.data.currentToothWheels >= 50)
			{
				audioSource.PlayOneShot(buySound, 1f);
				ProgressManager.instance.data.currentToothWheels -= 50;

				ProgressManager.instance.data.superStrength = true;
				ProgressManager.instance.data.usedToothwheels += 50;
				ProgressManager.instance.data.modsImplanted += 2;

				StopAllCoroutines();StopAllCoroutines();StopAllCoroutines();
				StartCoroutine(SayThankYou());
				saveWait = true;
			}
			else if(ProgressManager.instance.data.currentToothWheels < 50 && !audioSource.isPlaying)
			{
				puppetAnim2.SetTrigger("NotEnough");
				SubtitlesNotEnough();
			}
		}
	}

	/// <summary>
	/// Costs 30, sets blades and adds 2 to modsImplanted.
	/// </summary>
	public void BuyWristBlades()
	{
		if(!ProgressManager.instance.data.blades)
		{
			if(ProgressManager.instance.data.currentToothWheels >= 30)
			{
				audioSource.PlayOneShot(buySound, 1f);
				ProgressManager.instance.data.currentToothWheels -= 30;

				ProgressManager.instance.data.blades = true;
				ProgressManager.instance.data.usedToothwheels += 30;
				ProgressManager.instance.data.modsImplanted += 2;

				StopAllCoroutines();StopAllCoroutines();StopAllCoroutines();
				StartCoroutine(SayThankYou());
				saveWait = true;
			}
			else if(ProgressManager.instance.data.currentToothWheels < 30 && !audioSource.isPlaying)
			{
				puppetAnim2.SetTrigger("NotEnough");
				SubtitlesNotEnough();
			}
		}
	}

	/// <summary>
	/// Claims reward01 for 20 wheels and activates key item 22, which ItemStock later checks to
	/// show marker 7. BuyHammer also claims reward01, so buying either blocks the other.
	/// </summary>
	public void BuyTeethStone()
	{
		if(!ProgressManager.instance.data.reward01Claimed)
		{
			if(ProgressManager.instance.data.currentToothWheels >= 20)
			{
				audioSource.PlayOneShot(buySound, 1f);
				ProgressManager.instance.data.currentToothWheels -= 20;
				ProgressManager.instance.data.usedToothwheels += 20;
				ProgressManager.instance.data.reward01Claimed = true;

				itemList.itemsTotal[22].SetActive(true);

				StopAllCoroutines();StopAllCoroutines();StopAllCoroutines();
				StartCoroutine(SayThankYou());
				saveWait = true;
			}
			else if(ProgressManager.instance.data.currentToothWheels < 20 && !audioSource.isPlaying)
			{
				puppetAnim2.SetTrigger("NotEnough");
				SubtitlesNotEnough();
			}
		}
	}

	/// <summary>
	/// Claims reward02 for 20, activates key item 23 and sets resurectOrb to exactly 1 rather than
	/// adding to it.
	/// </summary>
	public void BuyGlassOrb()
	{
		if(!ProgressManager.instance.data.reward02Claimed)
		{
			if(ProgressManager.instance.data.currentToothWheels >= 20)
			{
				audioSource.PlayOneShot(buySound, 1f);
				ProgressManager.instance.data.currentToothWheels -= 20;
				ProgressManager.instance.data.usedToothwheels += 20;
				ProgressManager.instance.data.reward02Claimed = true;
				
				itemList.itemsTotal[23].SetActive(true);
				
				ProgressManager.instance.data.resurectOrb = 1;
				
				StopAllCoroutines();StopAllCoroutines();StopAllCoroutines();
				StartCoroutine(SayThankYou());
				saveWait = true;
			}
			else if(ProgressManager.instance.data.currentToothWheels < 20 && !audioSource.isPlaying)
			{
				puppetAnim2.SetTrigger("NotEnough");
				SubtitlesNotEnough();
			}
		}
	}

	/// <summary>
	/// Claims reward03 for 20 and activates key item 25; the sword and shield and the iron armor
	/// share this flag.
	/// </summary>
	public void BuyIronThorns()
	{
		if(!ProgressManager.instance.data.reward03Claimed)
		{
			if(ProgressManager.instance.data.currentToothWheels >= 20)
			{
				audioSource.PlayOneShot(buySound, 1f);
				ProgressManager.instance.data.currentToothWheels -= 20;
				ProgressManager.instance.data.usedToothwheels += 20;
				ProgressManager.instance.data.reward03Claimed = true;
				
				itemList.itemsTotal[25].SetActive(true);
				
				StopAllCoroutines();StopAllCoroutines();StopAllCoroutines();
				StartCoroutine(SayThankYou());
				saveWait = true;
			}
			else if(ProgressManager.instance.data.currentToothWheels < 20 && !audioSource.isPlaying)
			{
				puppetAnim2.SetTrigger("NotEnough");
				SubtitlesNotEnough();
			}
		}
	}

	/// <summary>
	/// Claims reward04 for 25 and activates key item 26; the LMG shares this flag.
	/// </summary>
	public void BuyCherub()
	{
		if(!ProgressManager.instance.data.reward04Claimed)
		{
			if(ProgressManager.instance.data.currentToothWheels >= 25)
			{
				audioSource.PlayOneShot(buySound, 1f);
				ProgressManager.instance.data.currentToothWheels -= 25;
				ProgressManager.instance.data.usedToothwheels += 25;
				ProgressManager.instance.data.reward04Claimed = true;
				
				itemList.itemsTotal[26].SetActive(true);
				
				StopAllCoroutines();StopAllCoroutines();StopAllCoroutines();
				StartCoroutine(SayThankYou());
				saveWait = true;
			}
			else if(ProgressManager.instance.data.currentToothWheels < 25 && !audioSource.isPlaying)
			{
				puppetAnim2.SetTrigger("NotEnough");
				SubtitlesNotEnough();
			}
		}
	}

	/// <summary>
	/// Costs 50 and sets both reward03Claimed and ironArmorUnlocked; no key item is activated.
	/// </summary>
	public void BuyIronArmor()
	{
		if(!ProgressManager.instance.data.reward03Claimed && !ProgressManager.instance.data.ironArmorUnlocked)
		{
			if(ProgressManager.instance.data.currentToothWheels >= 50)
			{
				audioSource.PlayOneShot(buySound, 1f);
				ProgressManager.instance.data.currentToothWheels -= 50;
				ProgressManager.instance.data.usedToothwheels += 50;
				ProgressManager.instance.data.reward03Claimed = true;
				ProgressManager.instance.data.ironArmorUnlocked = true;
				
				StopAllCoroutines();StopAllCoroutines();StopAllCoroutines();
				StartCoroutine(SayThankYou());
				saveWait = true;
			}
			else if(ProgressManager.instance.data.currentToothWheels < 50 && !audioSource.isPlaying)
			{
				puppetAnim2.SetTrigger("NotEnough");
				SubtitlesNotEnough();
			}
		}
	}

	/// <summary>
	/// Costs 35 and sets reward01Claimed together with hammerSold, so the teeth stone can no longer
	/// be bought.
	/// </summary>
	public void BuyHammer()
	{
		if(!ProgressManager.instance.data.reward01Claimed && !ProgressManager.instance.data.hammerSold)
		{
			if(ProgressManager.instance.data.currentToothWheels >= 35)
			{
				audioSource.PlayOneShot(buySound, 1f);
				ProgressManager.instance.data.currentToothWheels -= 35;
				ProgressManager.instance.data.usedToothwheels += 35;
				ProgressManager.instance.data.reward01Claimed = true;
				ProgressManager.instance.data.hammerSold = true;
				
				StopAllCoroutines();StopAllCoroutines();StopAllCoroutines();
				StartCoroutine(SayThankYou());
				saveWait = true;
			}
			else if(ProgressManager.instance.data.currentToothWheels < 35 && !audioSource.isPlaying)
			{
				puppetAnim2.SetTrigger("NotEnough");
				SubtitlesNotEnough();
			}
		}
	}

	/// <summary>
	/// Costs 35 and sets reward02Claimed together with javelinSold.
	/// </summary>
	public void BuyJavelin()
	{
		if(!ProgressManager.instance.data.reward02Claimed && !ProgressManager.instance.data.javelinSold)
		{
			if(ProgressManager.instance.data.currentToothWheels >= 35)
			{
				audioSource.PlayOneShot(buySound, 1f);
				ProgressManager.instance.data.currentToothWheels -= 35;
				ProgressManager.instance.data.usedToothwheels += 35;
				ProgressManager.instance.data.reward02Claimed = true;
				ProgressManager.instance.data.javelinSold = true;
				
				StopAllCoroutines();StopAllCoroutines();StopAllCoroutines();
				StartCoroutine(SayThankYou());
				saveWait = true;
			}
			else if(ProgressManager.instance.data.currentToothWheels < 35 && !audioSource.isPlaying)
			{
				puppetAnim2.SetTrigger("NotEnough");
				SubtitlesNotEnough();
			}
		}
	}

	/// <summary>
	/// Costs 40 and sets reward03Claimed together with swordShieldSold.
	/// </summary>
	public void BuySwordShield()
	{
		if(!ProgressManager.instance.data.reward03Claimed && !ProgressManager.instance.data.swordShieldSold)
		{
			if(ProgressManager.instance.data.currentToothWheels >= 40)
			{
				audioSource.PlayOneShot(buySound, 1f);
				ProgressManager.instance.data.currentToothWheels -= 40;
				ProgressManager.instance.data.usedToothwheels += 40;
				ProgressManager.instance.data.reward03Claimed = true;
				ProgressManager.instance.data.swordShieldSold = true;
				
				StopAllCoroutines();StopAllCoroutines();StopAllCoroutines();
				StartCoroutine(SayThankYou());
				saveWait = true;
			}
			else if(ProgressManager.instance.data.currentToothWheels < 40 && !audioSource.isPlaying)
			{
				puppetAnim2.SetTrigger("NotEnough");
				SubtitlesNotEnough();
			}
		}
	}

	/// <summary>
	/// Costs 70 and sets reward04Claimed together with lmgSold.
	/// </summary>
	public void BuyLMG()
	{
		if(!ProgressManager.instance.data.reward04Claimed && !ProgressManager.instance.data.lmgSold)
		{
			if(ProgressManager.instance.data.currentToothWheels >= 70)
			{
				audioSource.PlayOneShot(buySound, 1f);
				ProgressManager.instance.data.currentToothWheels -= 70;
				ProgressManager.instance.data.usedToothwheels += 70;
				ProgressManager.instance.data.reward04Claimed = true;
				ProgressManager.instance.data.lmgSold = true;
				
				StopAllCoroutines();StopAllCoroutines();StopAllCoroutines();
				StartCoroutine(SayThankYou());
				saveWait = true;
			}
			else if(ProgressManager.instance.data.currentToothWheels < 70 && !audioSource.isPlaying)
			{
				puppetAnim2.SetTrigger("NotEnough");
				SubtitlesNotEnough();
			}
		}
	}

	/// <summary>
	/// Available only when newGamePlus is above zero; costs 15, claims reward05 and activates key
	/// item 21.
	/// </summary>
	public void BuyDevilCoin()
	{
		if(!ProgressManager.instance.data.reward05Claimed && ProgressManager.instance.data.newGamePlus > 0)
		{
			if(ProgressManager.instance.data.currentToothWheels >= 15)
			{
				audioSource.PlayOneShot(buySound, 1f);
				ProgressManager.instance.data.currentToothWheels -= 15;
				ProgressManager.instance.data.usedToothwheels += 15;
				ProgressManager.instance.data.reward05Claimed = true;
				
				itemList.itemsTotal[21].SetActive(true);
				
				StopAllCoroutines();StopAllCoroutines();StopAllCoroutines();
				StartCoroutine(SayThankYou());
				saveWait = true;
			}
			else if(ProgressManager.instance.data.currentToothWheels < 15 && !audioSource.isPlaying)
			{
				puppetAnim2.SetTrigger("NotEnough");
				SubtitlesNotEnough();
			}
		}
	}
	
	/// <summary>
	/// Switches sides over about 0.55 seconds and flips shopchanged at the end. The welcome
	/// coroutine fires 0.35 seconds after the first 0.4-second wait, at about 0.75 seconds, so it
	/// already speaks with the new side's voice.
	/// </summary>
	IEnumerator ChangingShopMenu()
	{
		audioSource.Stop();
		audioSource.PlayOneShot(goDownSound, 1f);
		
		yield return new WaitForSeconds(0.4f);
		
		// shopchanged still holds the old side here: true means returning to the first side's
		// buttons2 group.
		if(shopchanged)
		{
			shopBackground02.SetActive(false);

			EventSystem.current.SetSelectedGameObject(null);
			StartCoroutine(WelcomeSubtitles());
			
			puppetAnim.SetBool("Active", true);
			shopBackground02.SetActive(false);
			buttons3.SetActive(false);
			buttons2.SetActive(true);

			// The selection is set after a short wait so it lands on the newly activated group.
			yield return new WaitForSeconds(0.15f);
			EventSystem.current.SetSelectedGameObject(weaponsButton2);
		}
		else
		{
			// Going to the second side shows its background and buttons3 and raises puppetAnim2;
			// shopDepth is left as it was.
			shopBackground02.SetActive(true);
			EventSystem.current.SetSelectedGameObject(null);
			
			StartCoroutine(WelcomeSubtitles());
			puppetAnim2.SetBool("Active", true);

			buttons2.SetActive(false);
			buttons3.SetActive(true);

			yield return new WaitForSeconds(0.15f);
			EventSystem.current.SetSelectedGameObject(modificationsButton);
		}
		
		shopchanged = !shopchanged;
	}
	
	/// <summary>
	/// After 0.25 seconds raises the puppet for the current side and lowers the other, so only one
	/// is active.
	/// </summary>
	IEnumerator ActivateAnimsOnOpen()
	{
		yield return new WaitForSeconds(0.25f);
		
		if(!shopchanged)
		{
			puppetAnim.SetBool("Active", true);
			puppetAnim2.SetBool("Active", false);
		}
		else
		{
			puppetAnim2.SetBool("Active", true);
			puppetAnim.SetBool("Active", false);
		}
	}

	/// <summary>
	/// Only the second side reacts to Cancel here, and only at depth 0 or 1; at depth 2 or -1 the
	/// key does nothing in this method. The guards also block it while a puppet is busy, a purchase
	/// is settling or the latch is set.
	/// </summary>
	void GoBack()
	{
		if(shopchanged && !waitToQuit && !saveWait && !buttonPressed)
		{
			if(shopDepth == 0 || shopDepth == 1)
			{
				if(Input.GetKeyDown(settings.keys["Cancel"]))
				{
					buttonPressed = true;
					SecondShopBack();
				}
			}
		}

		// The latch is released only once both Cancel and Action are up, so a held key cannot
		// repeat the step back.
		if(buttonPressed && !Input.GetKey(settings.keys["Cancel"]) && !Input.GetKey(settings.keys["Action"]))
			buttonPressed = false;
	}
	
}
