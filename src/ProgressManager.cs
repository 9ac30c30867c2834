/*
 * Keeps the game's progress in one persistent ProgressData object and moves it between memory and
 * per-slot save files under Application.persistentDataPath. Awake keeps the first instance alive
 * across scene loads and destroys later copies, so other scripts reach the live data through the
 * static instance. Scenes push enemy and item states into a per-scene dictionary with SaveScene.
 * SaveGame copies that dictionary into parallel arrays for JsonUtility, shifts every character of
 * the JSON text with EncodeString and writes the slot file, and LoadGame reverses both steps.
 * DeathGame and SetNewGamePlus reload or reset the data while carrying selected fields across, and
 * the GetSlot helpers read a slot by zero-based index.
 */
using System.Collections.Generic;
using UnityEngine;
using System.IO;
using UnityEngine.SceneManagement;

public class ProgressManager : MonoBehaviour
{
    /// <summary>
    /// Set by the first instance to run Awake; every other script in this document reads and writes
    /// progress through instance.data.
    /// </summary>
    public static ProgressManager instance;
    /// <summary>
    /// The live progress record. NewGame, LoadGame, DeathGame, SetNewGamePlus and each GetSlot
    /// reader replace it with a new object, so a reference held elsewhere points at the old record
    /// after any of these calls.
    /// </summary>
    public ProgressData data;

    /// <summary>
    /// Slot number used as is in the file name, so slot 1 maps to Slot1.sav; the GetSlot helpers
    /// instead take a zero-based index and add one.
    /// </summary>
    public int currentSaveSlot;

    /// <summary>
    /// Repeating offsets that EncodeString adds to each character and DecodeString subtracts; both
    /// must use the same table, or files written with one cannot be read with the other.
    /// </summary>
    private int[] randomInts;

    /// <summary>
    /// Runs once per instance; only the first becomes the singleton, so the data and the offset
    /// table exist on that one object.
    /// </summary>
    void Awake()
    {
        if (instance == null)
        {
            data = new ProgressData();
            DontDestroyOnLoad(gameObject);
            instance = this;

            // Filled only on the surviving instance, since duplicates are destroyed before they
            // could use it.
            randomInts = new int[] { 1, 3, 2, 5, 3, 8, 6, 4 };
        }
        else if (instance != this)
        {
            // A second manager that arrives with a newly loaded scene is removed, so the
            // persistent one keeps its data.
            Destroy(gameObject);
        }
    }

    void Update()
    {

    }

    /// <summary>
    /// Stores a scene's flags under the active scene's name, creating the entry on the first save
    /// of that scene. The arrays are stored by reference, so later changes the caller makes to them
    /// show up in the stored state.
    /// </summary>
    public void SaveScene(bool[] enemies, bool[] items)
    {
        // Checking first avoids the exception Dictionary.Add throws on an existing key.
        if (data.sceneProgressDictionary.ContainsKey(SceneManager.GetActiveScene().name) == false)
        {
            data.sceneProgressDictionary.Add(SceneManager.GetActiveScene().name, new SceneProgress());
        }
        data.sceneProgressDictionary[SceneManager.GetActiveScene().name].enemies = enemies;
        data.sceneProgressDictionary[SceneManager.GetActiveScene().name].items = items;
    }

    /// <summary>
    /// Starts a fresh record and writes it straight to the current slot. StreamWriter with a path
    /// creates the file or truncates an existing one, so any earlier save in that slot is lost.
    /// </summary>
    public void NewGame()
    {
        data = new ProgressData();

        StreamWriter writer = new StreamWriter(Application.persistentDataPath + "/Slot" + currentSaveSlot + ".sav");
        writer.Write(EncodeString(JsonUtility.ToJson(data)));
        writer.Close();
    }

    /// <summary>
    /// Writes the whole record to the current slot. The dictionary is first copied into
    /// sceneProgressKeys and sceneProgressValues because JsonUtility does not serialize Dictionary
    /// fields; LoadGame rebuilds it from the same index pairs.
    /// </summary>
    public void SaveGame()
    {
        data.sceneProgressKeys = new string[data.sceneProgressDictionary.Count];
        data.sceneProgressValues = new SceneProgress[data.sceneProgressDictionary.Count];

        int counter = 0;
        // Enumeration order sets the array positions, but each key and its value are written at
        // the same counter, so entry i of both arrays belongs together.
        foreach (KeyValuePair<string, SceneProgress> pair in data.sceneProgressDictionary)
        {
            data.sceneProgressKeys[counter] = pair.Key;
            data.sceneProgressValues[counter] = pair.Value;
            counter++;
        }

        // The intro video scene counts as location 0, like the main menu. A scene not named in any
        // of these checks leaves location at its previous value.
        if(UnityEngine.SceneManagement.SceneManager.GetActiveScene().name == "StoryIntroVideo")
        {
            data.location = 0;
        }

        // Example: saving in WarmRoom stores 3, which GetSlotLocation later returns for that slot.
        if (UnityEngine.SceneManagement.SceneManager.GetActiveScene().name == "MainMenu")
        {
            data.location = 0;
        }
        else if (UnityEngine.SceneManagement.SceneManager.GetActiveScene().name == "Stockroom01")
        {
            data.location = 1;
        }
        else if (UnityEngine.SceneManagement.SceneManager.GetActiveScene().name == "StudyRoom01")
        {
            data.location = 2;
        }
        else if (UnityEngine.SceneManagement.SceneManager.GetActiveScene().name == "WarmRoom")
        {
            data.location = 3;
        }
        else if (UnityEngine.SceneManagement.SceneManager.GetActiveScene().name == "SpaRoom")
        {
            data.location = 4;
        }

        // Incremented before writing, so the stored count includes this save.
        data.timesSaved++;

        // Same file name scheme and encoding as NewGame; the file is overwritten, not appended.
        StreamWriter writer = new StreamWriter(Application.persistentDataPath + "/Slot" + currentSaveSlot + ".sav");
        writer.Write(EncodeString(JsonUtility.ToJson(data)));
        writer.Close();

        print("Save");
    }

    /// <summary>
    /// Reads the current slot, undoes the character shift and parses the JSON into a new record.
    /// The file must exist, or StreamReader throws; GetSlotExists can check first, using
    /// currentSaveSlot minus one as its index.
    /// </summary>
    public void LoadGame()
    {
        StreamReader reader = new StreamReader(Application.persistentDataPath + "/Slot" + currentSaveSlot + ".sav");
        data = JsonUtility.FromJson<ProgressData>(DecodeString(reader.ReadToEnd()));
        reader.Close();

        // Rebuilds the dictionary from the parallel arrays written by SaveGame.
        // sceneProgressValues must be at least as long as sceneProgressKeys, and a repeated key
        // would make Add throw; neither happens with arrays taken from a dictionary.
        data.sceneProgressDictionary = new Dictionary<string, SceneProgress>();

        for (int i = 0; i < data.sceneProgressKeys.Length; i++)
        {
            data.sceneProgressDictionary.Add(data.sceneProgressKeys[i], data.sceneProgressValues[i]);
        }
    }

    /// <summary>
    /// Removes the current slot's file and leaves the in-memory record as it is; File.Delete does
    /// not throw when the file is already gone.
    /// </summary>
    public void DeleteGame()
    {
        File.Delete(Application.persistentDataPath + "/Slot" + currentSaveSlot + ".sav");
    }

    /// <summary>
    /// Rolls progress back to the last save after a death while keeping playtime, found notes and
    /// the death count. It then writes the result back, so the death is recorded in the file at
    /// once.
    /// </summary>
    public void DeathGame()
    {
        // Captured before the reload replaces data; the note array is kept by reference, not
        // copied.
        float saveTime = data.playtime;
        bool[] saveNotes = data.noteScenes;
        int saveTimesDied = data.timesDied;

        StreamReader reader = new StreamReader(Application.persistentDataPath + "/Slot" + currentSaveSlot + ".sav");
        data = JsonUtility.FromJson<ProgressData>(DecodeString(reader.ReadToEnd()));
        reader.Close();

        // Same rebuild as in LoadGame, so SaveScene and SceneContent see the saved scene states.
        data.sceneProgressDictionary = new Dictionary<string, SceneProgress>();

        for (int i = 0; i < data.sceneProgressKeys.Length; i++)
        {
            data.sceneProgressDictionary.Add(data.sceneProgressKeys[i], data.sceneProgressValues[i]);
        }

        data.playtime = saveTime;
        data.noteScenes = saveNotes;
        // Example: with 2 deaths in memory, the reloaded record gets timesDied 3, whatever count
        // the file held.
        data.timesDied = saveTimesDied + 1;

        // Written immediately, so the rolled-back state and the new counters are already on disk
        // if the game is closed right after the death.
        StreamWriter writer = new StreamWriter(Application.persistentDataPath + "/Slot" + currentSaveSlot + ".sav");
        writer.Write(EncodeString(JsonUtility.ToJson(data)));
        writer.Close();
    }

    /// <summary>
    /// Starts a New Game Plus run in the current slot. Shop purchases, unlocks, implanted mods, the
    /// aim and dodge settings and the found notes are set aside; everything else returns to its
    /// constructor default, and the result is written out with location 0.
    /// </summary>
    public void SetNewGamePlus()
    {
        //save these vars
        int practiceCount = data.newGamePlus;

        bool m1Sold = data.m1Sold;
        bool saberSold = data.saberSold;
        bool blunderbussSold = data.blunderbussSold;
        bool revolverSold = data.revolverSold;
        bool shotgunSold = data.shotgunSold;
        bool rifleSold = data.rifleSold;
        bool crossbowFound = data.crossbowFound;
        bool swordShieldSold = data.swordShieldSold;
        bool hammerSold = data.hammerSold;
        bool trapSold = data.trapSold;
        bool javelinSold = data.javelinSold;
        bool dualPistolsSold = data.dualPistolsSold;
        bool lmgSold = data.lmgSold;

        bool militaryDressSold = data.militaryDressSold;
        bool wetSuitSold = data.wetSuitSold;
        bool leatherArmorSold = data.leatherArmorSold;

        bool nurseDressSold = data.nurseDressSold;
        bool EyeDressSold = data.EyeDressSold;
        bool whiteDressSold = data.whiteDressSold;
        bool demonDressUnlocked = data.demonDressUnlocked;
        bool blackNurseUnlocked = data.blackNurseUnlocked;

        bool bulletBeltsUnlocked = data.bulletBeltsUnlocked;
        bool ironArmorUnlocked = data.ironArmorUnlocked;
        bool straightJacketUnlocked = data.straightJacketUnlocked;

        bool bladesModUnlocked = data.bladesModUnlocked;

        int shopUnlocks = data.shopUnlocks;

        int autoAim = data.autoAim;
        bool dodge = data.dodge;
        
        bool makeUp = data.makeUp;
        bool extraDefMod = data.extraDefMod;
        bool superStrength = data.superStrength;
        bool blades = data.blades;
        int modsImplanted = data.modsImplanted;

        bool[] noteScenes = data.noteScenes;

        //save these settings, reset the rest
        StreamReader reader = new StreamReader(Application.persistentDataPath + "/Slot" + currentSaveSlot + ".sav");
        data = JsonUtility.FromJson<ProgressData>(DecodeString(reader.ReadToEnd()));
        reader.Close();

        // Gives fresh defaults to every field that is not copied back below, including ammo, story
        // flags, doors and scene states.
        data = new ProgressData();

        // The run counter rises by one and stops at 9: 0 becomes 1, 8 becomes 9, and 9 stays 9.
        if (practiceCount < 9)
        {
            data.newGamePlus = practiceCount + 1;
        }
        else
        {
            data.newGamePlus = 9;
        }
        

        // A ProgressData field that should survive New Game Plus must be saved in a local above
        // and restored here as well.
        data.m1Sold = m1Sold;
        data.saberSold = saberSold;
        data.blunderbussSold = blunderbussSold;
        data.revolverSold = revolverSold;
        data.shotgunSold = shotgunSold;
        data.rifleSold = rifleSold;
        data.crossbowFound = crossbowFound;
        data.swordShieldSold = swordShieldSold;
        data.hammerSold = hammerSold;
        data.trapSold = trapSold;
        data.javelinSold = javelinSold;
        data.dualPistolsSold = dualPistolsSold;
        data.lmgSold = lmgSold;

        data.militaryDressSold = militaryDressSold;
        data.wetSuitSold = wetSuitSold;
        data.leatherArmorSold = leatherArmorSold;

        data.nurseDressSold = nurseDressSold;
        data.EyeDressSold = EyeDressSold;
        data.whiteDressSold = whiteDressSold;
        data.demonDressUnlocked = demonDressUnlocked;
        data.blackNurseUnlocked = blackNurseUnlocked;

        data.bulletBeltsUnlocked = bulletBeltsUnlocked;
        data.ironArmorUnlocked = ironArmorUnlocked;
        data.straightJacketUnlocked = straightJacketUnlocked;

        data.bladesModUnlocked = bladesModUnlocked;

        data.shopUnlocks = shopUnlocks;

        data.autoAim = autoAim;
        data.dodge = dodge;
        
        data.makeUp = makeUp;
        data.extraDefMod = extraDefMod;
        data.superStrength = superStrength;
        data.blades = blades;
        data.modsImplanted = modsImplanted;

        data.noteScenes = noteScenes;
        // 0 is the same location code SaveGame uses for MainMenu and StoryIntroVideo.
        data.location = 0;

        //save
        StreamWriter writer = new StreamWriter(Application.persistentDataPath + "/Slot" + currentSaveSlot + ".sav");
        writer.Write(EncodeString(JsonUtility.ToJson(data)));
        writer.Close();

        print("Saved a NG+ slot");
    }

    /// <summary>
    /// Takes a zero-based index: number 0 checks Slot1.sav, which matches a currentSaveSlot of 1.
    /// </summary>
    public bool GetSlotExists(int number)
    {
        return File.Exists(Application.persistentDataPath + "/Slot" + (number + 1).ToString() + ".sav");
    }

    /// <summary>
    /// Loads slot number plus one into data and returns its location code. The live record then
    /// holds that slot's content until another load or NewGame replaces it.
    /// </summary>
    public int GetSlotLocation(int number)
    {
        StreamReader reader = new StreamReader(Application.persistentDataPath + "/Slot" + (number + 1).ToString() + ".sav");
        data = JsonUtility.FromJson<ProgressData>(DecodeString(reader.ReadToEnd()));
        reader.Close();

        return data.location;
    }

    /// <summary>
    /// Same load as GetSlotLocation, returning the stored playtime as hours:minutes:seconds through
    /// FormatTime.
    /// </summary>
    public string GetSlotPlaytime(int number)
    {
        StreamReader reader = new StreamReader(Application.persistentDataPath + "/Slot" + (number + 1).ToString() + ".sav");
        data = JsonUtility.FromJson<ProgressData>(DecodeString(reader.ReadToEnd()));
        reader.Close();

        return FormatTime(data.playtime);
    }

    /// <summary>
    /// Same load, returning the stored New Game Plus count: 0 for a new game and at most 9 after
    /// SetNewGamePlus.
    /// </summary>
    public int GetSlotNewGamePlus(int number)
    {
        StreamReader reader = new StreamReader(Application.persistentDataPath + "/Slot" + (number + 1).ToString() + ".sav");
        data = JsonUtility.FromJson<ProgressData>(DecodeString(reader.ReadToEnd()));
        reader.Close();

        return data.newGamePlus;
    }

    /// <summary>
    /// Shifts each character up by the table entry at its position modulo the table length, so the
    /// offsets repeat every eight characters. DecodeString with the same table restores the text.
    /// </summary>
    string EncodeString(string data)
    {
        char[] array = data.ToCharArray();

        for (int i = 0; i < array.Length; i++)
        {
            // Convert.ToChar throws OverflowException if a sum falls outside the char range.
            array[i] = System.Convert.ToChar(array[i] + randomInts[i % randomInts.Length]);
        }

        return new string(array);
    }

    /// <summary>
    /// Exact inverse of EncodeString: position i subtracts the offset that was added there.
    /// Inserting or removing one character in the file shifts every later offset, and a character
    /// smaller than its offset gives a negative value that makes Convert.ToChar throw.
    /// </summary>
    string DecodeString(string data)
    {
        char[] array = data.ToCharArray();

        for (int i = 0; i < array.Length; i++)
        {
            array[i] = System.Convert.ToChar(array[i] - randomInts[i % randomInts.Length]);
        }

        return new string(array);
    }

    /// <summary>
    /// Splits a count of seconds into whole hours, minutes and seconds, dropping fractions.
    /// Example: 3725.5 gives hours 1, minutes floor(125.5 / 60) = 2 and seconds floor(5.5) = 5, so
    /// the result is 1:02:05.
    /// </summary>
    string FormatTime(float time)
    {
        int hours = Mathf.FloorToInt(time / 3600f);
        int minutes = Mathf.FloorToInt((time - (hours * 3600)) / 60f);
        int seconds = Mathf.FloorToInt(time - (hours * 3600) - (minutes * 60));

        // Minutes and seconds below 10 get a leading zero, but hours are not padded: 36000 seconds
        // shows as 10:00:00 and 59 seconds as 0:00:59.
        string niceTime = string.Concat(hours, ":", (minutes < 10 ? "0" : string.Empty), minutes.ToString(), ":", (seconds < 10 ? "0" : string.Empty), seconds.ToString());

        print(niceTime);

        return niceTime;
    }
}

/// <summary>
/// The whole save record, written and read with JsonUtility. Field initializers supply new-game
/// values such as starting ammo, health and floor, and the constructor allocates the collections.
/// </summary>
[System.Serializable]
public class ProgressData
{
    //general data
    public Dictionary<string, SceneProgress> sceneProgressDictionary;
    /// <summary>
    /// Index i of both arrays forms one scene entry. SaveGame fills them, and LoadGame and
    /// DeathGame read them back into the dictionary.
    /// </summary>
    public string[] sceneProgressKeys;
    public SceneProgress[] sceneProgressValues;

    /// <summary>
    /// Location code from 0 to 4, set by SaveGame from the scene name and by SetNewGamePlus, and
    /// read by GetSlotLocation.
    /// </summary>
    public int location;

    /// <summary>
    /// Seconds, the unit FormatTime expects.
    /// </summary>
    public float playtime;

    //flags
    public bool cutscene_WakeUp = true;
    /// <summary>
    /// These cutscene flags start true on new data, while the flags below start false.
    /// </summary>
    public bool cutscene02 = true;
    public bool cutscene03 = true;

    public bool stockroomDoorUnlock;
    public bool masterBedroomDoorUnlock;
    public bool stockroomDrawerInteractionDone;
    public bool cutscene03_2;
    public bool cutscene03_3;
    public bool puzzle01Done;

    public bool setKeyObjectsInMenu;
    public bool DisableKeyObjectsInMenu;

    public int letterBlockCount;

    public bool puzzle02Done;
    public bool ghostEventDone;
    public bool prologueHalfDone;

    public bool torsoPuzzleDone;

    public bool spaceRoomDoorUnlocked;
    public bool boxesRoomDoorUnlocked;
    public bool clockRoomDoorUnlocked;

    public bool libraryDoorUnlocked;
    public bool sanctumDoorUnlocked;
    public bool mazeDoorUnlocked;
    public bool upperCorridorDoorUnlocked;
    public bool libraryDoor2Unlocked;
    public bool lowerCorridorUnlocked;
    public bool lowerElevatorDoorUnlocked;
    public bool archiveDoorUnlocked;
    public bool archiveDoor2Unlocked;

    public bool gardenDoorUnlocked;
    public bool gardenPart2GateUnlocked;
    public bool gardenPart5GateUnlocked;
    public bool gardenBossGateUnlocked;

    public bool heavenDoorFromLibraryUnlocked;
    public bool heavenDoorFromStairsUnlocked;

    public bool kyleScreamDone;

    public bool devilGateUnlocked;

    public bool funTreasureUnlocked;
    public bool deepTreasureUnlocked;
    public bool gardenTreasureUnlocked;

    public int sheepCode;
    public bool boss01Defeated;

    public bool cabinetteUnlocked;

    public bool pulseMeterUsed;

    public bool clockPointersUsed;
    public bool clockPuzzleIsDone;
    
    public int bust01Hat;
    public int bust02Hat;
    public int bust03Hat;

    public bool backstagePuzzleDone;
    public bool boxesRoomFinished;

    public int spaceRoomStage;
    public bool babaEscaped;
    public bool outOfTubeCutsceneDone;
    
    public int pianoCode;
    public bool pianoPuzzleDone;
    public bool checkedTheMirror;
    public int sandwichState;

    public bool libraryCutsceneDone;
    public bool machineHatchIsOpen;
    public bool elevatorIsWorking;
    public bool boss02Defeated;
    public int eliseQuest;
    public int eliseQuestCurrent;
    public bool pierLegDialogue;
    public int collectorsRetreated;
    public bool redWoodenBookTaken;

    public bool waterCreaturesActive;
    public bool gardenPuzzleDone;
    public int libraryPuzzleState;
    public bool boss03Defeated;
    public bool sunnyBridgeActive;

    public bool shortcutMade;

    public bool elevatorPos;

    public int candleCode;
    public bool candlePuzzleDone;
    public bool heavenSwitch01On;
    public bool heavenSwitch02On;
    public int sneakPlayState;
    public int boss04Defeated;
    public bool boss04Active;

    public bool boss05Ready;
    public bool boss05Defeated;
    public int bombCraftState;
    public bool boss05Started;
    public bool floraVoicePlaying;

    public bool dollmasterSpook;

    public bool waterHolesSwitchOn;

    public bool gardenSwitch_A_On;
    public bool gardenSwitch_B_On;
    public bool gardenSwitch_C_On;
    public int discSlot01;
    public int discSlot02;

    //public members
    public int luisAmmoStock = 3;
    public int martinAmmoStock = 5;
    public int hanzAmmoStock = 2;
    public int bobAmmoStock = 2;
    public int boltAmmoStock = 2;
    public int healItemStock = 2;
    public int keyAmount = 1;

    public int PPK_CurrentAmmo = 9;
    public int M1_CurrentAmmo = 30;
    public int LMG_CurrentAmmo;
    public int revolver_CurrentAmmo = 5;
    public int blunderbuss_CurrentAmmo = 1;
    public int shotgun_CurrentAmmo = 5;
    public int crossbow_CurrentAmmo = 1;
    public int rifle_CurrentAmmo = 2;
    public int dualPistols_CurrentAmmo = 16;

    public int luisBullets_Total;
    public int martinShots_Total;
    public int hanzRounds_Total;
    public int bobShells_Total;
    public int sigwardBolts_Total;

    public int traps_Holding = 1;
    public int traps_total = 1;
    public int javelin_Holding = 1;
    public int trapsSpent;

    public int usedToothwheels;
    public int modsImplanted;

    public bool m1Sold;
    public bool saberSold;
    public bool blunderbussSold;
    public bool revolverSold;
    public bool shotgunSold;
    public bool rifleSold;
    public bool crossbowFound;
    public bool swordShieldSold;
    public bool hammerSold;
    public bool trapSold;
    public bool javelinSold;
    public bool dualPistolsSold;
    public bool lmgSold;

    public bool militaryDressSold;
    public bool wetSuitSold;
    public bool leatherArmorSold;

    public bool nurseDressSold;
    public bool EyeDressSold;
    public bool whiteDressSold;
    public bool demonDressUnlocked;
    public bool blackNurseUnlocked;

    public bool bulletBeltsUnlocked;
    public bool ironArmorUnlocked;
    public bool straightJacketUnlocked;

    public bool bladesModUnlocked;

    public int shopUnlocks;

    public bool usedThorns;
    public bool usedCherub;

    public int slot01Weapon;
    public int slot02Weapon;
    /// <summary>
    /// SceneContent uses this as an index into dressOfChoicey, so it must stay between 0 and 12.
    /// </summary>
    public int slot03Dress;
    public int slot04Mod;

    public bool blunderbuss_ShellEjected;
    public bool shotgun_ShellReady;

    public float quickLose;

    public int currentToothWheels;
    public int medkitAmount;
    public int resurectOrb;
    public int killCount;

    public bool caughtFish;

    /// <summary>
    /// New Game Plus run count: 0 for a new game and capped at 9 by SetNewGamePlus.
    /// </summary>
    public int newGamePlus;

    public bool treasureTaken;
    public int endingType;

    public int autoAim;
    public bool dodge;
    public bool makeUp;
    public int currectMakeUp;

    public bool extraDefMod;
    public bool superStrength;
    public bool blades;

    public bool startWithAutoAim;

    public bool reward01Claimed;
    public bool reward02Claimed;
    public bool reward03Claimed;
    public bool reward04Claimed;
    public bool reward05Claimed;

    //doors
    public bool stockroomDoorLocked;
    public bool libraryDoor1Locked;
    public bool libraryDoor2Locked;
    public bool masterbedroomDoorLocked;
    public bool gardenDoorLocked;
    public bool shedDoorLocked;
    public bool funGateLocked;
    public bool funTreasureLocked;
    public bool lowerCorridorDoorLocked;
    public bool upperCorridorDoorLocked;
    public bool heavensGateLocked;

    public bool spaceRoomDoorLocked;
    public bool clockRoomLocked;
    public bool boxesRoomDoorLocked;
    public bool devilDoorLocked;

    public bool mazeDoorLocked;
    public bool sanctumDoorLocked;
    public bool deepTreasureLocked;
    public bool lowerElevatorLocked;
    public bool archiveDoorLocked;
    public bool archiveDoor2Locked;
    public bool libraryMidDoorLocked;
    public bool archiveMidDoorLocked;

    public bool gardenGatePart01Locked;
    public bool gardenGatePart02Locked;
    public bool gardenBossGateLocked;
    public bool gardenTreasureLocked;

    public bool altarRoomDoorLocked;
    public bool candleRoomDoorLocked;
    public bool libraryUpperDoorLocked;

    public bool theMazeFound;

    public int currentFloorScroller;

    //spawnpoints
    public bool isPrologueMap;
    public bool churchGateLocked;

    public bool inHouse;
    public bool inHousePart2;
    public bool forest;
    public bool countrysidePart2;

    public bool stockroom01;
    public bool lounge01;
    public bool hallway01;
    public bool studyroom01;
    public bool masterbedroom;
    public bool bathroom01;
    public bool kitchen01;
    public bool elevatorRoom01;
    public bool funGateRoom;

    public bool staircaseUp;
    public bool staircaseDown;
    public bool corridor01;
    public bool corridor02;
    public bool corridor03;
    public bool epicenter;
    public bool backStageRoom;
    public bool bossRoom;
    public bool operationRoom;
    public bool curtainRoom;
    public bool boxesRoom;
    public bool makeUpRoom;
    public bool warmRoom;
    public bool devilRoom;
    public bool spaceRoom;
    public bool nightWatchRoom;
    public bool clockRoom;

    public bool lowerCorridor01;
    public bool lowerCorridor02;
    public bool sanctum;
    public bool deepMaze;
    public bool eliseRoom;
    public bool deepTreasure;
    public bool greenBathroom;
    public bool sandwichRoom;
    public bool spaRoom;
    public bool waterHolesRoom;
    public bool deepCenter;
    public bool waterBossRoom;
    public bool lowerElevatorRoom;
    public bool library;
    public bool libraryUpper;
    public bool archive;
    public bool musicRoom;

    public bool upperCorridor;
    public bool machineRoom;
    public bool ballRoom;

    public bool gardenEnterance;
    public bool gardenTreasure;
    public bool gardenPuzzleArea;
    public bool gardenBridge;
    public bool gardenBoss;
    public bool gardenPart01;
    public bool gardenPart02;
    public bool gardenPart03;
    public bool gardenPart04;
    public bool gardenPart05;
    public bool gardenPart06;

    public bool upperHeaven01;
    public bool upperHeaven02;
    public bool altarRoom;
    public bool switchRoom;
    public bool candleRoom;
    public bool upperElevatorRoom;

    //arrays & lists
    public bool[] activeItemsInList;
    /// <summary>
    /// DeathGame and SetNewGamePlus both carry this array across their resets.
    /// </summary>
    public bool[] noteScenes;

    public int shotsFired;
    public int timesDied;
    public int timesSaved;
    public int[] weaponOfChoice;
    /// <summary>
    /// Counters indexed by slot03Dress; SceneContent adds one on each scene unload.
    /// </summary>
    public int[] dressOfChoicey;
    public int medkitsUsed;

    public int allMakeUp = 2;
    public float PlayerHealth = 100;
    public float PlayerMaxHealth = 100;

    public bool canShowResults;

    public int currentFloor = 1;

    /// <summary>
    /// Allocates the collections, so a new record is usable at once. The array sizes set here bound
    /// the valid indices: 50 active items, 18 notes, 13 dresses and 18 weapons.
    /// </summary>
    public ProgressData()
    {
        sceneProgressDictionary = new Dictionary<string, SceneProgress>();
        activeItemsInList = new bool[50];
        noteScenes = new bool[18];
        dressOfChoicey = new int[13];
        weaponOfChoice = new int[18];
    }
}

/// <summary>
/// Saved state of one scene, in the order SceneContent collected its objects: enemies[i] is true
/// while enemy i is alive, and items[i] is true while item i is still active.
/// </summary>
[System.Serializable]
public class SceneProgress
{
    public bool[] enemies;
    public bool[] items;
}
