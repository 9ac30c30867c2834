/*
 * Unlocks Steam achievements by name through Steamworks.NET's SteamUserStats, with each public
 * method called when its event happens in play. Most conditions read counters and flags from
 * ProgressManager.instance.data. Update tracks whether SteamManager reports Steam as initialized
 * and runs a 60-second timer. StoreSteamStats uploads only when both allow it, so calls routed
 * through it are throttled. Methods that call SteamUserStats.StoreStats directly upload at once,
 * and some methods only set the achievement.
 */
using UnityEngine;
using Steamworks;

public class AchievementManager : MonoBehaviour {

	/// <summary>
	/// Set in Awake; with more than one instance, the last one to wake is the one reached through
	/// this field.
	/// </summary>
	public static AchievementManager instance;

	public bool steamIsActive;

	/// <summary>
	/// Seconds counted while okayToStore is false; once past 60 it resets to 0 and reopens the
	/// gate.
	/// </summary>
	float timer;
	/// <summary>
	/// Gate for StoreSteamStats. It starts false, so the first throttled store can happen only
	/// after the first 60 seconds, and each store closes it again.
	/// </summary>
	bool okayToStore;

	void Awake()
	{
		instance = this;
	}

	void Update()
	{
		// Mirrors SteamManager.Initialized into steamIsActive every frame, in both directions.
		if(SteamManager.Initialized && !steamIsActive)
		{
			steamIsActive = true;
		}
		else if(!SteamManager.Initialized && steamIsActive)
		{
			steamIsActive = false;
		}

		if(!okayToStore)
		{
			timer += Time.deltaTime;
			if(timer > 60f)
			{
				timer = 0;
				okayToStore = true;
			}
		}
	}

	public void StoreSteamStats()
	{
		// Example: a store closes the gate, and a second call 30 seconds later does nothing. A
		// call made after the timer passes 60 seconds stores again.
		if(steamIsActive && okayToStore)
		{
			SteamUserStats.StoreStats();
			okayToStore = false;
		}
	}

	public void SlayerOfDolls()
	{
		// Threshold check, so any kill count of 50 or more unlocks it, e.g. 73.
		if(ProgressManager.instance.data.killCount >= 50)
		{
			SteamUserStats.SetAchievement("SlayerOfDolls");
			SteamUserStats.StoreStats();
			print("Slayer of Dolls");
		}
	}

	public void TheGreed()
	{
		// Unlocks only when the count is exactly 100; TheGreed2 sets the same achievement at 100
		// or more.
		if(ProgressManager.instance.data.currentToothWheels == 100)
		{
			SteamUserStats.SetAchievement("TheGreed");
		}
	}

	public void TheGreed2()
	{
		if(ProgressManager.instance.data.currentToothWheels >= 100)
		{
			SteamUserStats.SetAchievement("TheGreed");
		}
	}

	public void EliteSoldier()
	{
		// Only an exact count of 3 unlocks it.
		if(ProgressManager.instance.data.collectorsRetreated == 3)
		{
			SteamUserStats.SetAchievement("EliteSoldier");
			SteamUserStats.StoreStats();
		}
	}

	public void SlidePuzzleFast()
	{
		SteamUserStats.SetAchievement("GGEZ");
		SteamUserStats.StoreStats();
	}

	public void Fishy()
	{
		// The caughtFish flag makes this a one-time unlock: after the first call the flag stays
		// set and later calls do nothing.
		if(!ProgressManager.instance.data.caughtFish)
		{
			SteamUserStats.SetAchievement("Fishy");
			SteamUserStats.StoreStats();
			ProgressManager.instance.data.caughtFish = true;
		}
	}

	public void Relaxing()
	{
		SteamUserStats.SetAchievement("Relaxing");
		SteamUserStats.StoreStats();
	}

	public void Investigation()
	{
		SteamUserStats.SetAchievement("Investigation");
		StoreSteamStats();
	}

	public void ExpertCheck()
	{
		// Three independent checks. Each achievement is set when every flag in its own group
		// holds, whatever the other groups hold, and one throttled store follows. The weapon group
		// mixes sold flags with crossbowFound.
		if(ProgressManager.instance.data.m1Sold && ProgressManager.instance.data.saberSold && ProgressManager.instance.data.blunderbussSold &&
			ProgressManager.instance.data.revolverSold && ProgressManager.instance.data.shotgunSold &&
			ProgressManager.instance.data.crossbowFound && ProgressManager.instance.data.rifleSold &&
			ProgressManager.instance.data.hammerSold && ProgressManager.instance.data.lmgSold &&
			ProgressManager.instance.data.javelinSold && ProgressManager.instance.data.swordShieldSold &&
			ProgressManager.instance.data.trapSold && ProgressManager.instance.data.dualPistolsSold)
			{
				SteamUserStats.SetAchievement("WeaponExpert");
			}

			if(ProgressManager.instance.data.wetSuitSold && ProgressManager.instance.data.leatherArmorSold &&
				ProgressManager.instance.data.militaryDressSold && ProgressManager.instance.data.nurseDressSold &&
				ProgressManager.instance.data.EyeDressSold && ProgressManager.instance.data.whiteDressSold &&
				ProgressManager.instance.data.demonDressUnlocked && ProgressManager.instance.data.straightJacketUnlocked &&
				ProgressManager.instance.data.ironArmorUnlocked && ProgressManager.instance.data.blackNurseUnlocked &&
				ProgressManager.instance.data.bulletBeltsUnlocked)
				{
					SteamUserStats.SetAchievement("FashionExpert");
				}

			// autoAim counts as owned at any value above 0.
			if(ProgressManager.instance.data.superStrength && ProgressManager.instance.data.extraDefMod &&
				ProgressManager.instance.data.autoAim > 0 && ProgressManager.instance.data.makeUp &&
				ProgressManager.instance.data.blades && ProgressManager.instance.data.dodge)
				{
					SteamUserStats.SetAchievement("RejectHumanity");
				}

		StoreSteamStats();
	}

	public void NewGamePlusFinish()
	{
		// Only newGamePlus of exactly 1 unlocks it, but stats are stored directly on every call.
		if(ProgressManager.instance.data.newGamePlus == 1)
		{
			SteamUserStats.SetAchievement("AnotherRound");
		}
		SteamUserStats.StoreStats();
	}

	public void EliseSurvived()
	{
		SteamUserStats.SetAchievement("YourMotherCalled");
		StoreSteamStats();
	}

	public void Roulette()
	{
		SteamUserStats.SetAchievement("Roulette");
	}

	public void HelpElise()
	{
		SteamUserStats.SetAchievement("Friendship");
		StoreSteamStats();
	}

	public void BeatEdmiston()
	{
		SteamUserStats.SetAchievement("PierEdmiston");
		StoreSteamStats();
	}

	public void BeatEdith()
	{
		SteamUserStats.SetAchievement("EdithBoileau");
		StoreSteamStats();
	}

	public void BeatFlora()
	{
		// Catfight needs both weapon slots to hold 0 or less, or one of 14, 13, 12 or 3. For
		// example, slot01Weapon 0 with slot02Weapon 13 qualifies, while 5 in either slot does not.
		// IsabellaFlora is set either way.
		if(ProgressManager.instance.data.slot01Weapon <= 0 || ProgressManager.instance.data.slot01Weapon == 14 ||
			ProgressManager.instance.data.slot01Weapon == 13 || ProgressManager.instance.data.slot01Weapon == 12 ||
			ProgressManager.instance.data.slot01Weapon == 3)
		{
			if(ProgressManager.instance.data.slot02Weapon <= 0 || ProgressManager.instance.data.slot02Weapon == 14 ||
				ProgressManager.instance.data.slot02Weapon == 13 || ProgressManager.instance.data.slot02Weapon == 12 ||
				ProgressManager.instance.data.slot02Weapon == 3)
			{
			SteamUserStats.SetAchievement("Catfight");
			}
		}
		SteamUserStats.SetAchievement("IsabellaFlora");
		StoreSteamStats();
	}

	public void BeatAlbertus()
	{
		SteamUserStats.SetAchievement("AlbertusAlvarez");
		StoreSteamStats();
	}

	public void Speedrunning()
	{
		SteamUserStats.SetAchievement("Dollmaster");
		// Dollmaster is always set. Speedrunner is added when playtime is at most 7200, and
		// SaveTheDolls when killCount is exactly 0.
		if(ProgressManager.instance.data.playtime <= 7200f)
		{
			SteamUserStats.SetAchievement("Speedrunner");
		}

		if(ProgressManager.instance.data.killCount == 0)
		{
			SteamUserStats.SetAchievement("SaveTheDolls");
		}
		StoreSteamStats();
	}

	public void Ending_A()
	{
		// The ending methods only set their achievement and store nothing themselves.
		SteamUserStats.SetAchievement("HomeSweetHome");
	}

	public void Ending_B()
	{
		SteamUserStats.SetAchievement("TheUnknown");
	}

	public void Ending_C()
	{
		SteamUserStats.SetAchievement("NewMaster");
	}
}
