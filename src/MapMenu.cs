/*
 * Drives the in-game map screen by mirroring progress data from ProgressManager.instance.data onto
 * a large set of scene objects every frame. Update handles input while canControl is set: Cancel
 * starts the closing coroutine, and vertical input moves the floor index currentFloorScroller and
 * refreshes the floor titles. After that, every frame, DiscoveredRooms lights the rooms the player
 * has found, ShowLockedDoors syncs door and fence objects (and clears a few lock flags), and
 * CurrentLocation marks the room of the active scene. LateUpdate then runs the prologue-map rules,
 * clamping the floor index and picking its area title. Start must have resolved the cached
 * components before any of this runs, and every public object used below must be assigned.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;

/// <summary>
/// Map screen component. Most public GameObject fields are used without a null check, so an
/// unassigned one throws a NullReferenceException on the first frame that reaches it. Only a few
/// current-location markers are null-checked.
/// </summary>
public class MapMenu : MonoBehaviour {

    /// <summary>
    /// Animator found by the "FadeEffect" tag in Start. ClosingMapMenu sets its "Fade" bool to true
    /// to cover the screen swap and back to false to reveal the equipment screen.
    /// </summary>
    private Animator fadeControl;

    /// <summary>
    /// Activated by ClosingMapMenu while the fade covers the screen. It must carry an
    /// InventoryTabButtons component, because the coroutine calls two of its methods.
    /// </summary>
    public GameObject equipmentScreen;
    public GameObject equipmentIconHolder;

    /// <summary>
    /// Set to this component's own GameObject in Start. Deactivating it as the last step of
    /// ClosingMapMenu also stops this component's Update and LateUpdate until something turns the
    /// map back on.
    /// </summary>
    private GameObject mapScreen;

    private MapStatus mapStatus;    

    /// <summary>
    /// Gates only the input block at the top of Update; the room, door and location refresh below
    /// it runs whether or not this is set. Update clears it as soon as Cancel starts the close, so
    /// further key presses and paging are ignored during the fade.
    /// </summary>
    public bool canControl;

    //Locations discoveried
    //Stockroom
    public GameObject stockroom01_ME;
    //Lounge
    public GameObject lounge01_ME;
    //Hallway
    public GameObject firstfloorHallway01_ME;
    /// <summary>
    /// The single hallway01 flag lights both hallway markers, ground floor and first floor, at once
    /// in DiscoveredRooms.
    /// </summary>
    public GameObject groundfloorHallway01_ME;
    //Studyroom
    public GameObject StudyRoom_ME;
    //MasterBedroom
    public GameObject masterBedroom_ME;
    //Bathroom
    public GameObject bathroom01_ME;
    //FunGate
    public GameObject funGateRoom_ME;
    //Elevator
    public GameObject elevatorRoom01_ME;
    //Staircases
    public GameObject groundfloorStaircaseUp_ME;
    /// <summary>
    /// staircaseDown lights this marker and undergroundStaircaseDown_ME together.
    /// </summary>
    public GameObject groundfloorStaircaseDown_ME;
    /// <summary>
    /// staircaseUp lights this marker together with the ground-floor and second-floor up-staircase
    /// markers.
    /// </summary>
    public GameObject firstfloorStaircaseUp_ME;
    public GameObject secondFloorStaircaseUp_ME;
    public GameObject undergroundStaircaseDown_ME;
    //Kitchen
    public GameObject kitchen01_ME;
    //CountrySide
    public GameObject countrysidePart01_ME;
    /// <summary>
    /// DiscoveredRooms never lights this marker. Only ShowProloguePlaces turns it on, from the
    /// countrysidePart2 flag, so it appears only while the prologue map is active.
    /// </summary>
    public GameObject countrysidePart02_ME;
    //House
    public GameObject houseLower_ME;
    /// <summary>
    /// Lit only by ShowProloguePlaces from inHousePart2, while DiscoveredRooms lights the lower
    /// half from inHouse.
    /// </summary>
    public GameObject houseUpper_ME;
    //Forest
    public GameObject forestPart01_ME;
    /// <summary>
    /// No save flag lights this marker. CurrentLocation turns it on when Camera13 is the active
    /// camera in the Forest scene, and nothing in this class turns it off again.
    /// </summary>
    public GameObject forestPart02_ME;
    //Corridors
    public GameObject corridor01_ME;
    public GameObject corridor02_ME;
    /// <summary>
    /// Each corridor marker has its own discovery flag, corridor01 to corridor03.
    /// </summary>
    public GameObject corridor03_ME;
    //Epicenter
    public GameObject epicenter_ME;
    //BackStage
    public GameObject backStageRoom_ME;
    //BossRoom
    public GameObject bossRoom_ME;
    //OperationRoom
    public GameObject operationRoom_ME;
    //CurtainRoom
    public GameObject curtainRoom_ME;
    //BoxesRoom;
    public GameObject boxesRoom_ME;
    //MakeUpRoom
    public GameObject makeUpRoom_ME;
    //WarmRoom
    public GameObject warmRoom_ME;
    //DevilRoom
    public GameObject devilRoom_ME;
    //SpaceRoom
    public GameObject spaceRoom_ME;
    //NightWatchRoom
    public GameObject nightWatchRoom_ME;
    //ClockRoom
    public GameObject clockRoom_ME;
    //Lower Corridors
    public GameObject lowerCorridor_ME;
    /// <summary>
    /// Lit from the lowerCorridor02 flag. In CurrentLocation the matching current marker is picked
    /// by camera inside the single LowerCorridor scene.
    /// </summary>
    public GameObject lowerCorridor2_ME;
    //Sandwich Room
    public GameObject sandwichRoom_ME;
    //Green Bathroom
    public GameObject greenBathroom_ME;
    //Spa Room
    public GameObject spaRoom_ME;
    //WaterHoles Room
    public GameObject waterHolesRoom_ME;
    //Sanctum Room
    public GameObject sanctum_ME;
    //Deep Center Room
    public GameObject deepCenter_ME;
    //Deep Maze Room
    public GameObject deepMaze_ME;
    //Elise Room
    public GameObject eliseRoom_ME;
    //Treasure Room
    public GameObject deepTreasure_ME;
    //Water Boss Room
    public GameObject waterBossRoom_ME;
    //LowerElevatorRoom
    public GameObject lowerElevatorRoom_ME;
    //Library
    public GameObject library_ME;
    //UpperLibrary 
    public GameObject libraryUpper_ME;
    //Archive
    public GameObject archive_ME;
    //Music Room
    public GameObject musicRoom_ME;
    //Upper Corridor
    public GameObject upperCorridor_ME;
    //Ball Room
    public GameObject ballRoom_ME;
    //Machine Room
    public GameObject machineRoom_ME;
    //Garden
    public GameObject gardenEnterance_ME;
    /// <summary>
    /// The garden markers each map to one flag of the same stem in DiscoveredRooms. gardenEnterance
    /// also widens the floor paging range in Update from -1..2 to -1..3.
    /// </summary>
    public GameObject gardenTreasure_ME;
    public GameObject gardenPuzzleArea_ME;
    public GameObject gardenBridge_ME;
    public GameObject gardenBoss_ME;
    public GameObject gardenPart01_ME;
    public GameObject gardenPart02_ME;
    public GameObject gardenPart03_ME;
    public GameObject gardenPart04_ME;
    public GameObject gardenPart05_ME;
    public GameObject gardenPart06_ME;
    //Heavens
    public GameObject upperHeaven01_ME;
    public GameObject upperHeaven02_ME;
    /// <summary>
    /// Heaven-area markers, each lit by the flag of the same stem.
    /// </summary>
    public GameObject altarRoom_ME;
    public GameObject switchRoom_ME;
    public GameObject candleRoom_ME;
    //Upper Elevator
    public GameObject upperElevatorRoom_ME;

    //Locked Doors
    //Tutorial Doors
    public GameObject stockroomDoor;

    /// <summary>
    /// Each library door mirrors its own lock flag, libraryDoor1Locked and libraryDoor2Locked.
    /// </summary>
    public GameObject libraryDoor1;
    public GameObject libraryDoor2;

    public GameObject masterbedroomDoor;

    public GameObject gardenDoor;
    public GameObject shedDoor;

    /// <summary>
    /// Shown while funGateLocked is true. ShowLockedDoors also clears that flag once puzzle02Done
    /// is set, so after the puzzle the gate disappears on the following frame.
    /// </summary>
    public GameObject funGate;

    public GameObject lowerCorridorDoor;
    public GameObject upperCorridorDoor;

    public GameObject heavensGate;

    public GameObject funTreasureDoor;

    public GameObject spaceRoomDoor;

    public GameObject clockRoomDoor;

    public GameObject boxesRoomDoor;

    public GameObject devilDoor;

    public GameObject mazeDoor;

    public GameObject sanctumDoor;

    public GameObject deepTreasureDoor;

    public GameObject LowerElevatorDoor;

    /// <summary>
    /// Inverse of a lock: shown while waterHolesSwitchOn is false and hidden once the switch is on.
    /// </summary>
    public GameObject fence01;

    public GameObject archiveDoor;
    public GameObject archiveDoor2;

    public GameObject libraryMidDoor;
    public GameObject archiveMidDoor;

    public GameObject gardenGatePart01;
    public GameObject gardenGatePart02;
    public GameObject gardenBossGate;

    /// <summary>
    /// Always opposite to fence01: shown only while waterHolesSwitchOn is true.
    /// </summary>
    public GameObject specialFence;

    /// <summary>
    /// The A and B pairs swap. With the switch on, the 01 fence is shown and the 02 fence is
    /// hidden; with it off, the reverse.
    /// </summary>
    public GameObject fence_A01;
    public GameObject fence_A02;
    public GameObject fence_B01;
    public GameObject fence_B02;
    /// <summary>
    /// The C pair moves together: both are shown while gardenSwitch_C_On is false and both are
    /// hidden when it is true.
    /// </summary>
    public GameObject fence_C01;
    public GameObject fence_C02;

    public GameObject gardenTreasureDoor;

    /// <summary>
    /// In ShowLockedDoors, fence_01 and fence_02 are only ever hidden (once heavenSwitch01On) and
    /// fence_04 and fence_05 are only ever shown (once boss05Started).
    /// </summary>
    public GameObject fence_01;
    public GameObject fence_02;
    public GameObject fence_03;
    public GameObject fence_04;
    public GameObject fence_05;

    public GameObject altarRoomDoor;
    public GameObject candleRoomDoor;
    public GameObject libraryUpperDoor;

    /// <summary>
    /// Only ever switched on in this class, once theMazeFound is set.
    /// </summary>
    public GameObject theMaze;

    /// <summary>
    /// Only ever switched on in this class, while churchGateLocked is true; clearing the flag does
    /// not hide it here.
    /// </summary>
    public GameObject lockedChurchGate;

    //Current Location
    //Scene
    private UnityEngine.SceneManagement.Scene currentScene;
    //Stockroom
    public GameObject stockroomCurrent;
    //Lounge
    public GameObject loungeCurrent;
    //Hallway
    public GameObject firstfloorHallwayCurrent;
    /// <summary>
    /// Inside the Hallway01 scene, currentFloor picks the marker: 0 lights this one and 1 lights
    /// the first-floor one. Any other value lights neither.
    /// </summary>
    public GameObject groundfloorHallwayCurrent;
    //Studyroom
    public GameObject studyroomCurrent;
    //MasterBedroom
    public GameObject masterBedroomCurrent;
    //Bathroom
    public GameObject bathroom01Current;
    //FunGate
    public GameObject funGateRoomCurrent;
    //Elevator
    public GameObject elevatorRoom01Current;
    //Staircase
    public GameObject groundfloorStaircaseUpCurrent;
    /// <summary>
    /// All three up-staircase markers light together in StairCasesUp01, and both down markers light
    /// together in StairCasesDown01.
    /// </summary>
    public GameObject groundfloorStaircaseDownCurrent;
    public GameObject firstfloorStaircaseUpCurrent;
    public GameObject secondFloorStaircaseUpCurrent;
    public GameObject undergroundStaircaseDownCurrent;
    //Kitchen
    public GameObject kitchen01Current;
    /// <summary>
    /// In Kitchen01 this marker is shown instead of kitchen01Current when the object at
    /// CameraPoint01/Camera01 is active.
    /// </summary>
    public GameObject kitchenStockroomCurrent;
    //CountrySide
    public GameObject countrysidePart01_Current;
    public GameObject countrysidePart02_Current;
    //House
    public GameObject houseLower_Current;
    public GameObject houseUpper_Current;
    //Forest
    public GameObject forestPart01_Current;
    public GameObject forestPart02_Current;
    //Corridors
    public GameObject corridor01_1_Current;
    /// <summary>
    /// Corridor01 is split by camera: Camera14 to Camera16 light this second part and every other
    /// camera lights the first.
    /// </summary>
    public GameObject corridor01_2_Current;
    public GameObject corridor02_Current;
    public GameObject corridor03_Current;
    //Epicenter
    public GameObject epicenter_Current;
    //BackStage
    public GameObject backStageRoom_Current;
    //BossRoom
    public GameObject bossRoom_Current;
    //OperationRoom
    public GameObject operationRoom_Current;
    //CurtainRoom
    public GameObject curtainRoom_Current;
    //BoxesRoom;
    public GameObject boxesRoom_Current;
    //MakeUpRoom
    public GameObject makeUpRoom_Current;
    //WarmRoom
    public GameObject warmRoom_Current;
    //DevilRoom
    public GameObject devilRoom_Current;
    //SpaceRoom
    public GameObject spaceRoom_Current;
    //NightWatchRoom
    public GameObject nightWatchRoom_Current;
    //ClockRoom
    public GameObject clockRoom_Current;
    //Lower Corridors
    public GameObject lowerCorridor01_Current;
    public GameObject lowerCorridor02_Current;
    //Sandwich Room
    public GameObject sandwichRoom_Current;
    //Green Bathroom
    public GameObject greenBathroom_Current;
    //Spa Room
    public GameObject spaRoom_Current;
    //WaterHoles Room
    public GameObject waterHolesRoom_Current;
    //Sanctum Room
    public GameObject sanctum_Current;
    //Deep Center Room
    public GameObject deepCenter_Current;
    //Deep Maze Room
    public GameObject deepMaze_Current;
    //Elise Room
    public GameObject eliseRoom_Current;
    //Treasure Room
    public GameObject deepTreasure_Current;
    //Water Boss Room
    public GameObject waterBossRoom_Current;
    //LowerElevatorRoom
    public GameObject lowerElevatorRoom_Current;
    //Library
    public GameObject library_Current;
    /// <summary>
    /// The library fallback marker, lit in the Library scene when the main camera is none of
    /// Camera01 to Camera10.
    /// </summary>
    public GameObject libraryCorridor_Current;
    //UpperLibrary 
    public GameObject libraryUpper_Current;
    //Archive 
    public GameObject archive_Current;
    //Music Room
    public GameObject musicRoom_Current;
    //Upper Corridor
    public GameObject upperCorridor_Current;
    //Ball Room
    public GameObject ballRoom_Current;
    //Machine Room
    public GameObject machineRoom_Current;
    //Garden
    public GameObject gardenEnterance_Current;
    public GameObject gardenTreasure_Current;
    public GameObject gardenPuzzleArea_Current;
    public GameObject gardenBridge_Current;
    public GameObject gardenBoss_Current;
    public GameObject gardenPart01_Current;
    public GameObject gardenPart02_Current;
    public GameObject gardenPart03_Current;
    public GameObject gardenPart04_Current;
    public GameObject gardenPart05_Current;
    public GameObject gardenPart06_Current;
    //Heavens
    public GameObject upperHeaven01_Current;
    public GameObject upperHeaven02_Current;
    /// <summary>
    /// Lit only when the main camera in UpperHeaven is Camera08.
    /// </summary>
    public GameObject upperHeavenUp_Current;
    public GameObject altarRoom_Current;
    public GameObject switchRoom_Current;
    public GameObject candleRoom_Current;
    //Upper Elevator
    public GameObject upperElevatorRoom_Current;

    /// <summary>
    /// Caps how far the prologue map can page. It starts at 0 and is raised to 2 by inHouse and to
    /// 3 by forest. It is never lowered and lives only on this component, not in the save data, so
    /// it starts again at 0 whenever the component is created.
    /// </summary>
    private int prologuePlacesDiscovered;


    //HUD Title
    public GameObject secondfloor;
    public GameObject firstFloor;
    public GameObject groundFloor;
    public GameObject undergound;
    public GameObject outside;
    /// <summary>
    /// Prologue area titles chosen in LateUpdate from the scroller: 0 countryside, 1 house, 2
    /// second house, 3 forest. Update hides all four whenever the prologue map is off.
    /// </summary>
    public GameObject countrysideTitle;
    public GameObject houseTitle;
    public GameObject houseTitle2; 
    public GameObject forestTitle;

    private bool countrysidepart2;
    private bool forestpart2;

    /// <summary>
    /// AudioSource on the object tagged "PlayerUI", shared for the page sound and the close sound.
    /// </summary>
    private AudioSource audioSource;
    public AudioClip closeMapSound;
    /// <summary>
    /// Played at volume 0.7 on every page step, in either direction.
    /// </summary>
    public AudioClip nextPage;

    /// <summary>
    /// Edge latch so a held stick or key pages only once. Every paging branch sets it, and it is
    /// cleared only when all four vertical axes read exactly zero. Because all the blocks share it,
    /// only the first block that fires in a frame changes the floor.
    /// </summary>
    private bool pushedRawAxis;

    /// <summary>
    /// Found on this object or a parent. Its buttonLock flag is read before closing and set while
    /// closing, which keeps EquipmentMenu and this screen from both acting on one Cancel press.
    /// </summary>
    private EquipmentMenu equipment;
    /// <summary>
    /// Read from the "ScenePersistenceManager" object. It supplies the key map used for Cancel, the
    /// keyboard layout sign in keyboardAlt, and the custom vertical axis name with its direction
    /// sign in verticalAxis.
    /// </summary>
    private Settings settings;

    // Use this for initialization
    void Start()
    {
        // Each lookup expects its tagged or named object to exist. If one is missing, the find
        // returns null and the chained GetComponent call throws, which leaves later fields unset
        // and breaks Update.
        fadeControl = GameObject.FindWithTag("FadeEffect").GetComponent<Animator>();
        mapScreen = this.gameObject;
        mapStatus = GameObject.FindGameObjectWithTag("Player").GetComponent<MapStatus>();
        audioSource = GameObject.FindWithTag("PlayerUI").GetComponent<AudioSource>();
        // GetComponentInParent also searches this object itself before walking up through the
        // parents.
        equipment = GetComponentInParent<EquipmentMenu>();
        settings = GameObject.Find("ScenePersistenceManager").GetComponent<Settings>();
    }

    // Update is called once per frame
    void Update()
    {
        // Paging on the floor index is stored in the save data, not on this component, so the
        // selected floor persists across map openings.
        if (canControl)
        {
            // The Cancel key comes from the settings key map and is ignored while buttonLock is
            // held. The lock is set before the coroutine starts and is not released anywhere in
            // this class.
            if (Input.GetKeyDown(settings.keys["Cancel"]) && !equipment.buttonLock)
            {
                equipment.buttonLock = true;
                StartCoroutine(ClosingMapMenu());
                canControl = false;
            }
            // Paging up with wrap-around. Outside the prologue the range is -1..2, or -1..3 once
            // gardenEnterance is set. For example, with no garden the value 2 becomes 3, exceeds 2
            // and wraps to -1; with the garden the value 3 becomes 4 and wraps to -1.
            if(Input.GetAxis("Vertical") > 0.1f && pushedRawAxis == false)
            {
                ProgressManager.instance.data.currentFloorScroller += 1;
                // && binds tighter than ||, so this reads as (value > 2 and no garden) or (value >
                // 3 and garden).
                if(ProgressManager.instance.data.currentFloorScroller > 2 && ProgressManager.instance.data.gardenEnterance == false
                    || ProgressManager.instance.data.currentFloorScroller > 3 && ProgressManager.instance.data.gardenEnterance == true)
                {
                    // The prologue map does not wrap upward. It is clamped by the next check
                    // instead.
                    if (ProgressManager.instance.data.isPrologueMap == false)
                    {
                        ProgressManager.instance.data.currentFloorScroller = -1;
                    }
                }
                // In the prologue, stepping past 2 is held at 3. For example 3 goes to 4 and comes
                // back to 3; LateUpdate can then clamp it lower through ShowProloguePlaces.
                if (ProgressManager.instance.data.currentFloorScroller > 2 && ProgressManager.instance.data.isPrologueMap == true)
                {
                    ProgressManager.instance.data.currentFloorScroller = 3;
                }
                // Titles are refreshed before the sound and latch. In the prologue this call only
                // hides firstFloor, and the area title follows in LateUpdate.
                ShowFloorLocation();
                audioSource.PlayOneShot(nextPage, 0.7f);
                pushedRawAxis = true;
            }
            // Paging down with wrap-around. -1 goes to -2 and wraps to the top: 2 without the
            // garden, 3 with it. In the prologue, 0 goes to -1, which is not below -1 and so
            // stays; LateUpdate's clamp then pulls it back to 0.
            if(Input.GetAxis("Vertical") < -0.1f && pushedRawAxis == false)
            {
                ProgressManager.instance.data.currentFloorScroller -= 1;
                if(ProgressManager.instance.data.currentFloorScroller < -1)
                {
                    if (ProgressManager.instance.data.gardenEnterance == false && ProgressManager.instance.data.isPrologueMap == false)
                    {
                        // The else-if below is the exact negation of this test, so when the value
                        // falls below -1 exactly one of the two targets is always chosen.
                        ProgressManager.instance.data.currentFloorScroller = 2;
                    }
                    else if(ProgressManager.instance.data.gardenEnterance == true || ProgressManager.instance.data.isPrologueMap == true)
                    {
                        ProgressManager.instance.data.currentFloorScroller = 3;
                    }
                }
                ShowFloorLocation();
                audioSource.PlayOneShot(nextPage, 0.7f);
                pushedRawAxis = true;
            }
            // Keyboard paging axis chosen by layout. WASD is used when keyboardAlt is positive, and
            // ZQSD when it is negative. The paging rules are the same as on the default axis.
            if (settings.keyboardAlt > 0)
            {
                // If the default Vertical axis already paged this frame, the shared latch makes
                // these checks fail, so a key bound to both axes still moves one floor.
                if (Input.GetAxis("Vertical_WASD") > 0.1f && pushedRawAxis == false)
                {
                    ProgressManager.instance.data.currentFloorScroller += 1;
                    if (ProgressManager.instance.data.currentFloorScroller > 2 && ProgressManager.instance.data.gardenEnterance == false
                        || ProgressManager.instance.data.currentFloorScroller > 3 && ProgressManager.instance.data.gardenEnterance == true)
                    {
                        if (ProgressManager.instance.data.isPrologueMap == false)
                        {
                            ProgressManager.instance.data.currentFloorScroller = -1;
                        }
                    }
                    if (ProgressManager.instance.data.currentFloorScroller > 2 && ProgressManager.instance.data.isPrologueMap == true)
                    {
                        ProgressManager.instance.data.currentFloorScroller = 3;
                    }
                    ShowFloorLocation();
                    audioSource.PlayOneShot(nextPage, 0.7f);
                    pushedRawAxis = true;
                }
                if (Input.GetAxis("Vertical_WASD") < -0.1f && pushedRawAxis == false)
                {
                    ProgressManager.instance.data.currentFloorScroller -= 1;
                    if (ProgressManager.instance.data.currentFloorScroller < -1)
                    {
                        if (ProgressManager.instance.data.gardenEnterance == false && ProgressManager.instance.data.isPrologueMap == false)
                        {
                            ProgressManager.instance.data.currentFloorScroller = 2;
                        }
                        else if (ProgressManager.instance.data.gardenEnterance == true || ProgressManager.instance.data.isPrologueMap == true)
                        {
                            ProgressManager.instance.data.currentFloorScroller = 3;
                        }
                    }
                    ShowFloorLocation();
                    audioSource.PlayOneShot(nextPage, 0.7f);
                    pushedRawAxis = true;
                }
            }
            else if (settings.keyboardAlt < 0)
            {
                // Same up and down rules as above, read from the ZQSD axis when keyboardAlt is
                // negative. With keyboardAlt at zero, neither layout axis pages.
                if (Input.GetAxis("Vertical_ZQSD") > 0.1f && pushedRawAxis == false)
                {
                    ProgressManager.instance.data.currentFloorScroller += 1;
                    if (ProgressManager.instance.data.currentFloorScroller > 2 && ProgressManager.instance.data.gardenEnterance == false
                        || ProgressManager.instance.data.currentFloorScroller > 3 && ProgressManager.instance.data.gardenEnterance == true)
                    {
                        if (ProgressManager.instance.data.isPrologueMap == false)
                        {
                            ProgressManager.instance.data.currentFloorScroller = -1;
                        }
                    }
                    if (ProgressManager.instance.data.currentFloorScroller > 2 && ProgressManager.instance.data.isPrologueMap == true)
                    {
                        ProgressManager.instance.data.currentFloorScroller = 3;
                    }
                    ShowFloorLocation();
                    audioSource.PlayOneShot(nextPage, 0.7f);
                    pushedRawAxis = true;
                }
                if (Input.GetAxis("Vertical_ZQSD") < -0.1f && pushedRawAxis == false)
                {
                    ProgressManager.instance.data.currentFloorScroller -= 1;
                    if (ProgressManager.instance.data.currentFloorScroller < -1)
                    {
                        if (ProgressManager.instance.data.gardenEnterance == false && ProgressManager.instance.data.isPrologueMap == false)
                        {
                            ProgressManager.instance.data.currentFloorScroller = 2;
                        }
                        else if (ProgressManager.instance.data.gardenEnterance == true || ProgressManager.instance.data.isPrologueMap == true)
                        {
                            ProgressManager.instance.data.currentFloorScroller = 3;
                        }
                    }
                    ShowFloorLocation();
                    audioSource.PlayOneShot(nextPage, 0.7f);
                    pushedRawAxis = true;
                }
            }
            // Custom controller axis with a wider dead zone of 0.5 instead of 0.1. A positive
            // verticalAxis keeps the natural direction: up pages up.
            if (settings.verticalAxis > 0)
            {
                if (Input.GetAxis(settings.customVerticalAxis) > 0.5f && pushedRawAxis == false)
                {
                    ProgressManager.instance.data.currentFloorScroller += 1;
                    if (ProgressManager.instance.data.currentFloorScroller > 2 && ProgressManager.instance.data.gardenEnterance == false
                        || ProgressManager.instance.data.currentFloorScroller > 3 && ProgressManager.instance.data.gardenEnterance == true)
                    {
                        if (ProgressManager.instance.data.isPrologueMap == false)
                        {
                            ProgressManager.instance.data.currentFloorScroller = -1;
                        }
                    }
                    if (ProgressManager.instance.data.currentFloorScroller > 2 && ProgressManager.instance.data.isPrologueMap == true)
                    {
                        ProgressManager.instance.data.currentFloorScroller = 3;
                    }
                    ShowFloorLocation();
                    audioSource.PlayOneShot(nextPage, 0.7f);
                    pushedRawAxis = true;
                }
                if (Input.GetAxis(settings.customVerticalAxis) < -0.5f && pushedRawAxis == false)
                {
                    ProgressManager.instance.data.currentFloorScroller -= 1;
                    if (ProgressManager.instance.data.currentFloorScroller < -1)
                    {
                        if (ProgressManager.instance.data.gardenEnterance == false && ProgressManager.instance.data.isPrologueMap == false)
                        {
                            ProgressManager.instance.data.currentFloorScroller = 2;
                        }
                        else if (ProgressManager.instance.data.gardenEnterance == true || ProgressManager.instance.data.isPrologueMap == true)
                        {
                            ProgressManager.instance.data.currentFloorScroller = 3;
                        }
                    }
                    ShowFloorLocation();
                    audioSource.PlayOneShot(nextPage, 0.7f);
                    pushedRawAxis = true;
                }
            }
            // A negative verticalAxis inverts the custom axis: pushing below -0.5 pages up and
            // above 0.5 pages down. All other wrap rules are unchanged.
            if (settings.verticalAxis < 0)
            {
                if (Input.GetAxis(settings.customVerticalAxis) < -0.5f && pushedRawAxis == false)
                {
                    ProgressManager.instance.data.currentFloorScroller += 1;
                    if (ProgressManager.instance.data.currentFloorScroller > 2 && ProgressManager.instance.data.gardenEnterance == false
                        || ProgressManager.instance.data.currentFloorScroller > 3 && ProgressManager.instance.data.gardenEnterance == true)
                    {
                        if (ProgressManager.instance.data.isPrologueMap == false)
                        {
                            ProgressManager.instance.data.currentFloorScroller = -1;
                        }
                    }
                    if (ProgressManager.instance.data.currentFloorScroller > 2 && ProgressManager.instance.data.isPrologueMap == true)
                    {
                        ProgressManager.instance.data.currentFloorScroller = 3;
                    }
                    ShowFloorLocation();
                    audioSource.PlayOneShot(nextPage, 0.7f);
                    pushedRawAxis = true;
                }
                if (Input.GetAxis(settings.customVerticalAxis) > 0.5f && pushedRawAxis == false)
                {
                    ProgressManager.instance.data.currentFloorScroller -= 1;
                    if (ProgressManager.instance.data.currentFloorScroller < -1)
                    {
                        if (ProgressManager.instance.data.gardenEnterance == false && ProgressManager.instance.data.isPrologueMap == false)
                        {
                            ProgressManager.instance.data.currentFloorScroller = 2;
                        }
                        else if (ProgressManager.instance.data.gardenEnterance == true || ProgressManager.instance.data.isPrologueMap == true)
                        {
                            ProgressManager.instance.data.currentFloorScroller = 3;
                        }
                    }
                    ShowFloorLocation();
                    audioSource.PlayOneShot(nextPage, 0.7f);
                    pushedRawAxis = true;
                }
            }
            // The latch resets only when every axis is exactly zero, so a stick resting slightly
            // off centre keeps paging blocked. customVerticalAxis is read here on every frame,
            // even when verticalAxis is zero, so it must name an axis defined in the input
            // settings; Unity throws for an unknown axis name.
            if (Input.GetAxis("Vertical") == 0 && Input.GetAxis(settings.customVerticalAxis) == 0 && Input.GetAxis("Vertical_ZQSD") == 0 && Input.GetAxis("Vertical_WASD") == 0)
            {
                pushedRawAxis = false;
            }
        }
        // These three refreshes run every frame, even while the map is closing. ShowLockedDoors
        // may clear lock flags in the save data, so doors depending on those flags change only on
        // the next frame.
        DiscoveredRooms();
        ShowLockedDoors();
        CurrentLocation();
        // Outside the prologue, the four prologue area titles are forced off. The activeSelf
        // checks avoid calling SetActive when nothing would change.
        if (ProgressManager.instance.data.isPrologueMap == false)
        {
            if (countrysideTitle.activeSelf == true)
            {
                countrysideTitle.SetActive(false);
            }
            if (houseTitle.activeSelf == true)
            {
                houseTitle.SetActive(false);
            }
            if (houseTitle2.activeSelf == true)
            {
                houseTitle2.SetActive(false);
            }
            if (forestTitle.activeSelf == true)
            {
                forestTitle.SetActive(false);
            }
        }
    }

    /// <summary>
    /// Runs after every Update, so the prologue clamp in ShowProloguePlaces corrects whatever the
    /// paging code stored this frame before the area title is chosen from it.
    /// </summary>
    private void LateUpdate()
    {
        if (ProgressManager.instance.data.isPrologueMap == true)
        {
            ShowProloguePlaces();
            // ShowProloguePlaces has just pulled the scroller into 0..3, so one of these four
            // blocks always applies and exactly one area title is left on.
            if(ProgressManager.instance.data.currentFloorScroller == 1)
            {
                countrysideTitle.SetActive(false);
                houseTitle.SetActive(true);
                houseTitle2.SetActive(false);
                forestTitle.SetActive(false);
            }
            if (ProgressManager.instance.data.currentFloorScroller == 2)
            {
                countrysideTitle.SetActive(false);
                houseTitle.SetActive(false);
                houseTitle2.SetActive(true);
                forestTitle.SetActive(false);
            }
            if (ProgressManager.instance.data.currentFloorScroller == 3)
            {
                countrysideTitle.SetActive(false);
                houseTitle.SetActive(false);
                houseTitle2.SetActive(false);
                forestTitle.SetActive(true);
            }
            if(ProgressManager.instance.data.currentFloorScroller == 0)
            {
                countrysideTitle.SetActive(true);
                houseTitle.SetActive(false);
                houseTitle2.SetActive(false);
                forestTitle.SetActive(false);
            }
        }
    }

    /// <summary>
    /// Called only from the paging branches, so the floor titles keep their previous state until
    /// the first page step. A value outside -1..3 changes no title.
    /// </summary>
    private void ShowFloorLocation()
    {
        if (ProgressManager.instance.data.isPrologueMap == false)
        {
            if (ProgressManager.instance.data.currentFloorScroller == -1)
            {
                undergound.SetActive(true);
                groundFloor.SetActive(false);
                firstFloor.SetActive(false);
                secondfloor.SetActive(false);
                outside.SetActive(false);
            }
            else if (ProgressManager.instance.data.currentFloorScroller == 0)
            {
                undergound.SetActive(false);
                groundFloor.SetActive(true);
                firstFloor.SetActive(false);
                secondfloor.SetActive(false);
                outside.SetActive(false);
            }
            else if (ProgressManager.instance.data.currentFloorScroller == 1)
            {
                undergound.SetActive(false);
                groundFloor.SetActive(false);
                firstFloor.SetActive(true);
                secondfloor.SetActive(false);
                outside.SetActive(false);
            }
            else if (ProgressManager.instance.data.currentFloorScroller == 2)
            {
                undergound.SetActive(false);
                groundFloor.SetActive(false);
                firstFloor.SetActive(false);
                secondfloor.SetActive(true);
                outside.SetActive(false);
            }
            else if (ProgressManager.instance.data.currentFloorScroller == 3)
            {
                undergound.SetActive(false);
                groundFloor.SetActive(false);
                firstFloor.SetActive(false);
                secondfloor.SetActive(false);
                outside.SetActive(true);
            }
        }
        else
        {
            // On the prologue map, only firstFloor is hidden. The other floor titles are not
            // touched, and the area titles are handled in LateUpdate.
            if (firstFloor.activeSelf == true)
            {
                firstFloor.SetActive(false);
            }
        }
    }

    /// <summary>
    /// One-way sync from save flags to map markers: each marker is only ever switched on, so
    /// clearing a flag later does not hide an already lit marker. Running it every frame is
    /// idempotent.
    /// </summary>
    private void DiscoveredRooms()
    {
        //Discoveried Rooms
        //Stockroom
        if (ProgressManager.instance.data.stockroom01 == true)
        {
            stockroom01_ME.SetActive(true);
        }
        //Lounge
        if (ProgressManager.instance.data.lounge01 == true)
        {
            lounge01_ME.SetActive(true);
        }
        //Hallway
        if (ProgressManager.instance.data.hallway01 == true)
        {
            firstfloorHallway01_ME.SetActive(true);
            groundfloorHallway01_ME.SetActive(true);
        }
        //StudayRoom
        if (ProgressManager.instance.data.studyroom01 == true)
        {
            StudyRoom_ME.SetActive(true);
        }
        //MasterBedroom
        if (ProgressManager.instance.data.masterbedroom == true)
        {
            masterBedroom_ME.SetActive(true);
        }
        //Bathroom
        if (ProgressManager.instance.data.bathroom01 == true)
        {
            bathroom01_ME.SetActive(true);
        }
        //FunGateRoom
        if (ProgressManager.instance.data.funGateRoom == true)
        {
            funGateRoom_ME.SetActive(true);
        }
        //ElevatorRoom
        if (ProgressManager.instance.data.elevatorRoom01 == true)
        {
            elevatorRoom01_ME.SetActive(true);
        }
        //Lower Elevator
        if (ProgressManager.instance.data.lowerElevatorRoom == true)
        {
            lowerElevatorRoom_ME.SetActive(true);
        }
        //Upper Elevator
        if (ProgressManager.instance.data.upperElevatorRoom == true)
        {
            upperElevatorRoom_ME.SetActive(true);
        }
        //Staircase
        if (ProgressManager.instance.data.staircaseDown == true)
        {
            groundfloorStaircaseDown_ME.SetActive(true);
            undergroundStaircaseDown_ME.SetActive(true);
        }
        if (ProgressManager.instance.data.staircaseUp == true)
        {
            firstfloorStaircaseUp_ME.SetActive(true);
            groundfloorStaircaseUp_ME.SetActive(true);
            secondFloorStaircaseUp_ME.SetActive(true);
        }
        //Kitchen
        if (ProgressManager.instance.data.kitchen01 == true)
        {
            kitchen01_ME.SetActive(true);
        }
        //House
        if (ProgressManager.instance.data.inHouse == true)
        {
            // House and forest check activeSelf first, which only skips a redundant SetActive
            // call; the result is the same as in the unconditional branches above.
            if (houseLower_ME.activeSelf == false)
            {
                houseLower_ME.SetActive(true);
            }
        }
        //Forest
        if (ProgressManager.instance.data.forest == true)
        {
            if (forestPart01_ME.activeSelf == false)
            {
                forestPart01_ME.SetActive(true);
            }
        }
        //BackStage
        if (ProgressManager.instance.data.backStageRoom == true)
        {
            backStageRoom_ME.SetActive(true);
        }
        //BoxesRoom
        if (ProgressManager.instance.data.boxesRoom == true)
        {
            boxesRoom_ME.SetActive(true);
        }
        //ClockRoom
        if (ProgressManager.instance.data.clockRoom == true)
        {
            clockRoom_ME.SetActive(true);
        }
        //Corridor
        if (ProgressManager.instance.data.corridor01 == true)
        {
            corridor01_ME.SetActive(true);
        }
        if (ProgressManager.instance.data.corridor02 == true)
        {
            corridor02_ME.SetActive(true);
        }
        if (ProgressManager.instance.data.corridor03 == true)
        {
            corridor03_ME.SetActive(true);
        }
        //CurtainRoom
        if (ProgressManager.instance.data.curtainRoom == true)
        {
            curtainRoom_ME.SetActive(true);
        }
        //Epicenter
        if (ProgressManager.instance.data.epicenter == true)
        {
            epicenter_ME.SetActive(true);
        }
        //MakeUpRoom
        if (ProgressManager.instance.data.makeUpRoom == true)
        {
            makeUpRoom_ME.SetActive(true);
        }
        //NightWatchRoom
        if (ProgressManager.instance.data.nightWatchRoom == true)
        {
            nightWatchRoom_ME.SetActive(true);
        }
        //OperationRoom
        if (ProgressManager.instance.data.operationRoom == true)
        {
            operationRoom_ME.SetActive(true);
        }
        //SpaceRoom
        if (ProgressManager.instance.data.spaceRoom == true)
        {
            spaceRoom_ME.SetActive(true);
        }
        //WarmRoom
        if (ProgressManager.instance.data.warmRoom == true)
        {
            warmRoom_ME.SetActive(true);
        }
        if (ProgressManager.instance.data.bossRoom == true)
        {
            bossRoom_ME.SetActive(true);
        }
        if (ProgressManager.instance.data.devilRoom == true)
        {
            devilRoom_ME.SetActive(true);
        }
        if (ProgressManager.instance.data.lowerCorridor01 == true)
        {
            lowerCorridor_ME.SetActive(true);
        }
        if (ProgressManager.instance.data.lowerCorridor02 == true)
        {
            lowerCorridor2_ME.SetActive(true);
        }
        if (ProgressManager.instance.data.greenBathroom == true)
        {
            greenBathroom_ME.SetActive(true);
        }
        if (ProgressManager.instance.data.sandwichRoom == true)
        {
            sandwichRoom_ME.SetActive(true);
        }
        if (ProgressManager.instance.data.spaRoom == true)
        {
            spaRoom_ME.SetActive(true);
        }
        if (ProgressManager.instance.data.waterHolesRoom == true)
        {
            waterHolesRoom_ME.SetActive(true);
        }
        if (ProgressManager.instance.data.sanctum == true)
        {
            sanctum_ME.SetActive(true);
        }
        if (ProgressManager.instance.data.deepCenter == true)
        {
            deepCenter_ME.SetActive(true);
        }
        if (ProgressManager.instance.data.deepMaze == true)
        {
            deepMaze_ME.SetActive(true);
        }
        if (ProgressManager.instance.data.eliseRoom == true)
        {
            eliseRoom_ME.SetActive(true);
        }
        if (ProgressManager.instance.data.deepTreasure == true)
        {
            deepTreasure_ME.SetActive(true);
        }
        if (ProgressManager.instance.data.waterBossRoom == true)
        {
            waterBossRoom_ME.SetActive(true);
        }
        if (ProgressManager.instance.data.library == true)
        {
            library_ME.SetActive(true);
        }
        if (ProgressManager.instance.data.libraryUpper == true)
        {
            libraryUpper_ME.SetActive(true);
        }
        if (ProgressManager.instance.data.archive == true)
        {
            archive_ME.SetActive(true);
        }
        if (ProgressManager.instance.data.musicRoom == true)
        {
            musicRoom_ME.SetActive(true);
        }
        if (ProgressManager.instance.data.upperCorridor == true)
        {
            upperCorridor_ME.SetActive(true);
        }
        if (ProgressManager.instance.data.ballRoom == true)
        {
            ballRoom_ME.SetActive(true);
        }
        if (ProgressManager.instance.data.machineRoom == true)
        {
            machineRoom_ME.SetActive(true);
        }
        // The same gardenEnterance flag also extends the paging range in Update.
        if (ProgressManager.instance.data.gardenEnterance == true)
        {
            gardenEnterance_ME.SetActive(true);
        }
        if (ProgressManager.instance.data.gardenPuzzleArea == true)
        {
            gardenPuzzleArea_ME.SetActive(true);
        }
        if (ProgressManager.instance.data.gardenBridge == true)
        {
            gardenBridge_ME.SetActive(true);
        }
        if (ProgressManager.instance.data.gardenBoss == true)
        {
            gardenBoss_ME.SetActive(true);
        }
        if (ProgressManager.instance.data.gardenPart01 == true)
        {
            gardenPart01_ME.SetActive(true);
        }
        if (ProgressManager.instance.data.gardenPart02 == true)
        {
            gardenPart02_ME.SetActive(true);
        }
        if (ProgressManager.instance.data.gardenPart03 == true)
        {
            gardenPart03_ME.SetActive(true);
        }
        if (ProgressManager.instance.data.gardenPart04 == true)
        {
            gardenPart04_ME.SetActive(true);
        }
        if (ProgressManager.instance.data.gardenPart05 == true)
        {
            gardenPart05_ME.SetActive(true);
        }
        if (ProgressManager.instance.data.gardenPart06 == true)
        {
            gardenPart06_ME.SetActive(true);
        }
        if (ProgressManager.instance.data.gardenTreasure == true)
        {
            gardenTreasure_ME.SetActive(true);
        }
        if (ProgressManager.instance.data.upperHeaven01 == true)
        {
            upperHeaven01_ME.SetActive(true);
        }
        if (ProgressManager.instance.data.upperHeaven02 == true)
        {
            upperHeaven02_ME.SetActive(true);
        }
        if (ProgressManager.instance.data.candleRoom == true)
        {
            candleRoom_ME.SetActive(true);
        }
        if (ProgressManager.instance.data.altarRoom == true)
        {
            altarRoom_ME.SetActive(true);
        }
        if (ProgressManager.instance.data.switchRoom == true)
        {
            switchRoom_ME.SetActive(true);
        }
    }

    /// <summary>
    /// Two-way sync of doors, gates and fences with save flags. Most pairs show the object while
    /// its lock flag is true and hide it when false, acting only when the current state differs.
    /// The switch-driven fences use inverted or paired rules, a few objects are only switched one
    /// way, and some blocks write lock flags back into the save data.
    /// </summary>
    private void ShowLockedDoors()
    {
        //StockroomDoor
        if (ProgressManager.instance.data.stockroomDoorLocked == true && stockroomDoor.activeSelf == false)
        {
            stockroomDoor.SetActive(true);
        }
        else if (ProgressManager.instance.data.stockroomDoorLocked == false && stockroomDoor.activeSelf == true)
        {
            stockroomDoor.SetActive(false);
        }
        //MasterBedroomDoor
        if (ProgressManager.instance.data.masterbedroomDoorLocked == true && masterbedroomDoor.activeSelf == false)
        {
            masterbedroomDoor.SetActive(true);
        }
        else if (ProgressManager.instance.data.masterbedroomDoorLocked == false && masterbedroomDoor.activeSelf == true)
        {
            masterbedroomDoor.SetActive(false);
        }
        //GardenDoor
        if (ProgressManager.instance.data.gardenDoorLocked == true && gardenDoor.activeSelf == false)
        {
            gardenDoor.SetActive(true);
        }
        else if (ProgressManager.instance.data.gardenDoorLocked == false && gardenDoor.activeSelf == true)
        {
            gardenDoor.SetActive(false);
        }
        //ShedDoor
        if (ProgressManager.instance.data.shedDoorLocked == true && shedDoor.activeSelf == false)
        {
            shedDoor.SetActive(true);
        }
        else if (ProgressManager.instance.data.shedDoorLocked == false && shedDoor.activeSelf == true)
        {
            shedDoor.SetActive(false);
        }
        //FunGate
        if (ProgressManager.instance.data.funGateLocked == true && funGate.activeSelf == false)
        {
            funGate.SetActive(true);
        }
        else if (ProgressManager.instance.data.funGateLocked == false && funGate.activeSelf == true)
        {
            funGate.SetActive(false);
        }
        // Writes to the save data rather than the scene. Because the funGate sync above has
        // already run this frame, the gate hides on the next call.
        if (ProgressManager.instance.data.puzzle02Done == true)
        {
            if (ProgressManager.instance.data.funGateLocked == true)
            {
                ProgressManager.instance.data.funGateLocked = false;
            }
        }
        //Library 1 Door
        if (ProgressManager.instance.data.libraryDoor1Locked == true && libraryDoor1.activeSelf == false)
        {
            libraryDoor1.SetActive(true);
        }
        else if (ProgressManager.instance.data.libraryDoor1Locked == false && libraryDoor1.activeSelf == true)
        {
            libraryDoor1.SetActive(false);
        }
        //Library 2 Door
        if (ProgressManager.instance.data.libraryDoor2Locked == true && libraryDoor2.activeSelf == false)
        {
            libraryDoor2.SetActive(true);
        }
        else if (ProgressManager.instance.data.libraryDoor2Locked == false && libraryDoor2.activeSelf == true)
        {
            libraryDoor2.SetActive(false);
        }
        //LowerCorridorDoor
        if (ProgressManager.instance.data.lowerCorridorDoorLocked == true && lowerCorridorDoor.activeSelf == false)
        {
            lowerCorridorDoor.SetActive(true);
        }
        else if (ProgressManager.instance.data.lowerCorridorDoorLocked == false && lowerCorridorDoor.activeSelf == true)
        {
            lowerCorridorDoor.SetActive(false);
        }
        //UpperCorridorDoor
        if (ProgressManager.instance.data.upperCorridorDoorLocked == true && upperCorridorDoor.activeSelf == false)
        {
            upperCorridorDoor.SetActive(true);
        }
        else if (ProgressManager.instance.data.upperCorridorDoorLocked == false && upperCorridorDoor.activeSelf == true)
        {
            upperCorridorDoor.SetActive(false);
        }
        //Heavens Gate
        if (ProgressManager.instance.data.heavensGateLocked == true && heavensGate.activeSelf == false)
        {
            heavensGate.SetActive(true);
        }
        else if (ProgressManager.instance.data.heavensGateLocked == false && heavensGate.activeSelf == true)
        {
            heavensGate.SetActive(false);
        }
        //SpaceRoomDoor
        if (ProgressManager.instance.data.spaceRoomDoorLocked == true && spaceRoomDoor.activeSelf == false)
        {
            spaceRoomDoor.SetActive(true);
        }
        else if (ProgressManager.instance.data.spaceRoomDoorLocked == false && spaceRoomDoor.activeSelf == true)
        {
            spaceRoomDoor.SetActive(false);
        }
        // Boxes Door
        if (ProgressManager.instance.data.boxesRoomDoorLocked == true && boxesRoomDoor.activeSelf == false)
        {
            boxesRoomDoor.SetActive(true);
        }
        else if (ProgressManager.instance.data.boxesRoomDoorLocked == false && boxesRoomDoor.activeSelf == true)
        {
            boxesRoomDoor.SetActive(false);
        }
        // Clock Room
        if (ProgressManager.instance.data.clockRoomLocked == true && clockRoomDoor.activeSelf == false)
        {
            clockRoomDoor.SetActive(true);
        }
        else if (ProgressManager.instance.data.clockRoomLocked == false && clockRoomDoor.activeSelf == true)
        {
            clockRoomDoor.SetActive(false);
        }
        // DevilDoor
        if (ProgressManager.instance.data.devilDoorLocked == true && devilDoor.activeSelf == false)
        {
            devilDoor.SetActive(true);
        }
        else if (ProgressManager.instance.data.devilDoorLocked == false && devilDoor.activeSelf == true)
        {
            devilDoor.SetActive(false);
        }
        // Maze
        if (ProgressManager.instance.data.mazeDoorLocked == true && mazeDoor.activeSelf == false)
        {
            mazeDoor.SetActive(true);
        }
        else if (ProgressManager.instance.data.mazeDoorLocked == false && mazeDoor.activeSelf == true)
        {
            mazeDoor.SetActive(false);
        }
        // Sanctum
        if (ProgressManager.instance.data.sanctumDoorLocked == true && sanctumDoor.activeSelf == false)
        {
            sanctumDoor.SetActive(true);
        }
        else if(ProgressManager.instance.data.sanctumDoorLocked == false && sanctumDoor.activeSelf == true)
        {
            sanctumDoor.SetActive(false);
        }
        // LowerElevator
        if (ProgressManager.instance.data.lowerElevatorLocked == true && LowerElevatorDoor.activeSelf == false)
        {
            LowerElevatorDoor.SetActive(true);
        }
        else if (ProgressManager.instance.data.lowerElevatorLocked == false && LowerElevatorDoor.activeSelf == true)
        {
            LowerElevatorDoor.SetActive(false);
        }
        // Shown while the water-holes switch is off, the opposite of specialFence below, so
        // toggling the switch swaps the two.
        if (ProgressManager.instance.data.waterHolesSwitchOn == false && fence01.activeSelf == false)
        {
            fence01.SetActive(true);
        }
        else if (ProgressManager.instance.data.waterHolesSwitchOn == true && fence01.activeSelf == true)
        {
            fence01.SetActive(false);
        }
        // Archive
        if (ProgressManager.instance.data.archiveDoorLocked == true && archiveDoor.activeSelf == false)
        {
            archiveDoor.SetActive(true);
        }
        else if (ProgressManager.instance.data.archiveDoorLocked == false && archiveDoor.activeSelf == true)
        {
            archiveDoor.SetActive(false);
        }
        if (ProgressManager.instance.data.archiveDoor2Locked == true && archiveDoor2.activeSelf == false)
        {
            archiveDoor2.SetActive(true);
        }
        else if (ProgressManager.instance.data.archiveDoor2Locked == false && archiveDoor2.activeSelf == true)
        {
            archiveDoor2.SetActive(false);
        }

        // Library Mid Door
        if (ProgressManager.instance.data.libraryMidDoorLocked == true && libraryMidDoor.activeSelf == false)
        {
            libraryMidDoor.SetActive(true);
        }
        else if (ProgressManager.instance.data.libraryMidDoorLocked == false && libraryMidDoor.activeSelf == true)
        {
            libraryMidDoor.SetActive(false);
        }
        // Garden Gates
        if (ProgressManager.instance.data.gardenGatePart01Locked == true && gardenGatePart01.activeSelf == false)
        {
            gardenGatePart01.SetActive(true);
        }
        else if (ProgressManager.instance.data.gardenGatePart01Locked == false && gardenGatePart01.activeSelf == true)
        {
            gardenGatePart01.SetActive(false);
        }

        if (ProgressManager.instance.data.gardenGatePart02Locked == true && gardenGatePart02.activeSelf == false)
        {
            gardenGatePart02.SetActive(true);
        }
        else if (ProgressManager.instance.data.gardenGatePart02Locked == false && gardenGatePart02.activeSelf == true)
        {
            gardenGatePart02.SetActive(false);
        }

        if (ProgressManager.instance.data.gardenBossGateLocked == true && gardenBossGate.activeSelf == false)
        {
            gardenBossGate.SetActive(true);
        }
        else if (ProgressManager.instance.data.gardenBossGateLocked == false && gardenBossGate.activeSelf == true)
        {
            gardenBossGate.SetActive(false);
        }

        // Shown only while waterHolesSwitchOn is true.
        if (ProgressManager.instance.data.waterHolesSwitchOn == false && specialFence.activeSelf == true)
        {
            specialFence.SetActive(false);
        }
        else if (ProgressManager.instance.data.waterHolesSwitchOn == true && specialFence.activeSelf == false)
        {
            specialFence.SetActive(true);
        }

        //Library Upper Door
        if (ProgressManager.instance.data.libraryUpperDoorLocked == true && libraryUpperDoor.activeSelf == false)
        {
            libraryUpperDoor.SetActive(true);
        }
        else if (ProgressManager.instance.data.libraryUpperDoorLocked == false && libraryUpperDoor.activeSelf == true)
        {
            libraryUpperDoor.SetActive(false);
        }
        // Only shows the gate. There is no else branch, so unlocking the church gate leaves it
        // visible on the map.
        if (ProgressManager.instance.data.churchGateLocked == true && lockedChurchGate.activeSelf == false)
        {
            lockedChurchGate.SetActive(true);
        }
        // Switch A swaps its pair so exactly one of fence_A01 and fence_A02 is visible: A01 while
        // on, A02 while off.
        if (ProgressManager.instance.data.gardenSwitch_A_On == true)
        {
            if (fence_A01.activeSelf == false)
            {
                fence_A01.SetActive(true);
            }
            if (fence_A02.activeSelf == true)
            {
                fence_A02.SetActive(false);
            }
        }
        else if (ProgressManager.instance.data.gardenSwitch_A_On == false)
        {
            if (fence_A01.activeSelf == true)
            {
                fence_A01.SetActive(false);
            }
            if (fence_A02.activeSelf == false)
            {
                fence_A02.SetActive(true);
            }
        }
        // Switch B follows the same swap rule as switch A.
        if (ProgressManager.instance.data.gardenSwitch_B_On == true)
        {
            if (fence_B01.activeSelf == false)
            {
                fence_B01.SetActive(true);
            }
            if (fence_B02.activeSelf == true)
            {
                fence_B02.SetActive(false);
            }
        }
        else if (ProgressManager.instance.data.gardenSwitch_B_On == false)
        {
            if (fence_B01.activeSelf == true)
            {
                fence_B01.SetActive(false);
            }
            if (fence_B02.activeSelf == false)
            {
                fence_B02.SetActive(true);
            }
        }
        // Switch C works in reverse order to A and B and moves both fences together: off shows
        // both, on hides both.
        if (ProgressManager.instance.data.gardenSwitch_C_On == false)
        {
            if (fence_C01.activeSelf == false)
            {
                fence_C01.SetActive(true);
            }
            if (fence_C02.activeSelf == false)
            {
                fence_C02.SetActive(true);
            }
        }
        else if (ProgressManager.instance.data.gardenSwitch_C_On == true)
        {
            if (fence_C01.activeSelf == true)
            {
                fence_C01.SetActive(false);
            }
            if (fence_C02.activeSelf == true)
            {
                fence_C02.SetActive(false);
            }
        }
        // One-way: the maze is revealed once found and never hidden here.
        if (ProgressManager.instance.data.theMazeFound == true && theMaze.activeSelf == false)
        {
            theMaze.SetActive(true);
        }
        // One-way: the switch only hides fence_01 and fence_02. If the flag turns false again,
        // they stay hidden.
        if (ProgressManager.instance.data.heavenSwitch01On == true)
        {
            if (fence_01.activeSelf == true)
            {
                fence_01.SetActive(false);
            }
            if (fence_02.activeSelf == true)
            {
                fence_02.SetActive(false);
            }
        }
        // This switch changes no scene objects here. It clears three lock flags in the save data,
        // and the change is permanent unless other code sets them again.
        if (ProgressManager.instance.data.heavenSwitch02On == true)
        {
            if (ProgressManager.instance.data.candleRoomDoorLocked == true)
            {
                ProgressManager.instance.data.candleRoomDoorLocked = false;
            }
            if (ProgressManager.instance.data.altarRoomDoorLocked == true)
            {
                ProgressManager.instance.data.altarRoomDoorLocked = false;
            }
            if (ProgressManager.instance.data.archiveMidDoorLocked == true)
            {
                ProgressManager.instance.data.archiveMidDoorLocked = false;
            }
        }
        // One-way: once the boss has started, fence_04 and fence_05 are shown, and this class
        // never hides them.
        if (ProgressManager.instance.data.boss05Started == true)
        {
            if (fence_04.activeSelf == false)
            {
                fence_04.SetActive(true);
            }
            if (fence_05.activeSelf == false)
            {
                fence_05.SetActive(true);
            }
        }
        // Fun Treasure Door
        if (ProgressManager.instance.data.funTreasureLocked == true && funTreasureDoor.activeSelf == false)
        {
            funTreasureDoor.SetActive(true);
        }
        else if (ProgressManager.instance.data.funTreasureLocked == false && funTreasureDoor.activeSelf == true)
        {
            funTreasureDoor.SetActive(false);
        }
        // Water Treasure Door
        if (ProgressManager.instance.data.deepTreasureLocked == true && deepTreasureDoor.activeSelf == false)
        {
            deepTreasureDoor.SetActive(true);
        }
        else if (ProgressManager.instance.data.deepTreasureLocked == false && deepTreasureDoor.activeSelf == true)
        {
            deepTreasureDoor.SetActive(false);
        }
        // Garden Treasure Door
        if (ProgressManager.instance.data.gardenTreasureLocked == true && gardenTreasureDoor.activeSelf == false)
        {
            gardenTreasureDoor.SetActive(true);
        }
        else if (ProgressManager.instance.data.gardenTreasureLocked == false && gardenTreasureDoor.activeSelf == true)
        {
            gardenTreasureDoor.SetActive(false);
        }
    }

    /// <summary>
    /// Marks where the player is by comparing the active scene's name exactly and case-sensitively.
    /// Each current marker is set on or off on every call. Where one scene covers several map
    /// rooms, the active camera's name picks the marker; a camera outside every listed group leaves
    /// those markers as they were.
    /// </summary>
    private void CurrentLocation()
    {
        // The scene is fetched fresh on every call, so a scene change updates the markers on the
        // next frame without any extra hook.
        currentScene = UnityEngine.SceneManagement.SceneManager.GetActiveScene();      
        //Location
        //Stockroom
        if (currentScene.name == "Stockroom01")
        {
            stockroomCurrent.SetActive(true);
        }
        else
        {
            stockroomCurrent.SetActive(false);
        }
        //Lounge
        if(currentScene.name == "Lounge01" || currentScene.name == "Lounge01V2")
        {
            loungeCurrent.SetActive(true);
        }
        else
        {
            loungeCurrent.SetActive(false);
        }
        //Hallway
        if(currentScene.name == "Hallway01" && ProgressManager.instance.data.currentFloor == 1)
        {
            firstfloorHallwayCurrent.SetActive(true);
        }
        else
        {
            firstfloorHallwayCurrent.SetActive(false);
        }

        if (currentScene.name == "Hallway01" && ProgressManager.instance.data.currentFloor == 0)
        {
            groundfloorHallwayCurrent.SetActive(true);
        }
        else
        {
            groundfloorHallwayCurrent.SetActive(false);
        }
        //Studyroom
        if(currentScene.name == "StudyRoom01")
        {
            studyroomCurrent.SetActive(true);
        }
        else
        {
            studyroomCurrent.SetActive(false);
        }
        //MasterBedroom
        if (currentScene.name == "MasterBedroom01")
        {
            masterBedroomCurrent.SetActive(true);
        }
        else
        {
            masterBedroomCurrent.SetActive(false);
        }
        //Kitchen
        if (currentScene.name == "Kitchen01")
        {
            // GameObject.Find with a path returns only active objects, so an inactive camera
            // yields null here. The checks run in order and Camera01 is tested last, so if several
            // cameras are active the stockroom marker wins. If none is active, both markers keep
            // their last state.
            GameObject camera01 = GameObject.Find("CameraPoint01/Camera01");
            GameObject camera02 = GameObject.Find("CameraPoint02/Camera02");
            GameObject camera03 = GameObject.Find("CameraPoint03/Camera03");
            if(camera02 != null && camera02.activeInHierarchy == true)
            {
                kitchen01Current.SetActive(true);
                kitchenStockroomCurrent.SetActive(false);
            }
            if (camera03 != null && camera03.activeInHierarchy == true)
            {
                kitchen01Current.SetActive(true);
                kitchenStockroomCurrent.SetActive(false);
            }
            if (camera01 != null && camera01.activeInHierarchy == true)
            {
                kitchenStockroomCurrent.SetActive(true);
                kitchen01Current.SetActive(false);
            }
        }
        else
        {
            kitchen01Current.SetActive(false);
            kitchenStockroomCurrent.SetActive(false);
        }
        //Staircase
        if (currentScene.name == "StairCasesUp01")
        {
            firstfloorStaircaseUpCurrent.SetActive(true);
            secondFloorStaircaseUpCurrent.SetActive(true);
            groundfloorStaircaseUpCurrent.SetActive(true);
        }
        else
        {
            firstfloorStaircaseUpCurrent.SetActive(false);
            secondFloorStaircaseUpCurrent.SetActive(false);
            groundfloorStaircaseUpCurrent.SetActive(false);
        }
        if (currentScene.name == "StairCasesDown01")
        {
            undergroundStaircaseDownCurrent.SetActive(true);
            groundfloorStaircaseDownCurrent.SetActive(true);
        }
        else
        {
            undergroundStaircaseDownCurrent.SetActive(false);
            groundfloorStaircaseDownCurrent.SetActive(false);
        }
        //Elevator
        if(currentScene.name == "ElevatorRoom01")
        {
            // Camera.main is the first enabled camera tagged MainCamera. Camera01/02 mark the main
            // elevator room, 03/04 the upper and 05/06 the lower one. Any other name leaves all
            // three markers unchanged.
            if(Camera.main.name == "Camera01" || Camera.main.name == "Camera02")
            {
                elevatorRoom01Current.SetActive(true);
                lowerElevatorRoom_Current.SetActive(false);
                upperElevatorRoom_Current.SetActive(false);
            }
            if (Camera.main.name == "Camera03" || Camera.main.name == "Camera04")
            {
                elevatorRoom01Current.SetActive(false);
                lowerElevatorRoom_Current.SetActive(false);
                upperElevatorRoom_Current.SetActive(true);
            }
            if (Camera.main.name == "Camera05" || Camera.main.name == "Camera06")
            {
                elevatorRoom01Current.SetActive(false);
                lowerElevatorRoom_Current.SetActive(true);
                upperElevatorRoom_Current.SetActive(false);
            }
        }
        else
        {
            elevatorRoom01Current.SetActive(false);
            lowerElevatorRoom_Current.SetActive(false);
            upperElevatorRoom_Current.SetActive(false);
        }
        //FunGate
        if(currentScene.name == "FunGateRoom")
        {
            funGateRoomCurrent.SetActive(true);
        }
        else
        {
            funGateRoomCurrent.SetActive(false);
        }
        //Bathroom
        if(currentScene.name == "Bathroom01")
        {
            bathroom01Current.SetActive(true);
        }
        else
        {
            bathroom01Current.SetActive(false);
        }
        //CountrySide
        if(currentScene.name == "CountrySide01")
        {
            // Camera03 to Camera13 mark the first countryside part and Camera14 to Camera22 the
            // second. Other cameras, such as Camera01, leave both markers as they were.
            if (Camera.main.name == "Camera03" || Camera.main.name == "Camera04" || Camera.main.name == "Camera05" ||
                Camera.main.name == "Camera06" || Camera.main.name == "Camera07" || Camera.main.name == "Camera08" ||
                Camera.main.name == "Camera09" || Camera.main.name == "Camera10" || Camera.main.name == "Camera11" ||
                Camera.main.name == "Camera12" || Camera.main.name == "Camera13")
            {
                countrysidePart01_Current.SetActive(true);
                countrysidePart02_Current.SetActive(false);
            }
            if (Camera.main.name == "Camera14" || Camera.main.name == "Camera15" || Camera.main.name == "Camera16" ||
                Camera.main.name == "Camera17" || Camera.main.name == "Camera18" || Camera.main.name == "Camera19" ||
                Camera.main.name == "Camera20" || Camera.main.name == "Camera21" || Camera.main.name == "Camera22")
            {
                countrysidePart01_Current.SetActive(false);
                countrysidePart02_Current.SetActive(true);
            }
        }
        else
        {
            // These six prologue markers are null-checked when outside their scenes, so they may
            // be left unassigned for maps that only use them there. They are still used without a
            // check inside their own scenes.
            if (countrysidePart01_Current != null)
            {
                countrysidePart01_Current.SetActive(false);
            }
            if(countrysidePart02_Current != null)
            {
                countrysidePart02_Current.SetActive(false);
            }
        }
        //House
        if (currentScene.name == "InHouse")
        {
            GameObject camera01 = GameObject.Find("CameraPoint01/Camera01");
            GameObject camera03 = GameObject.Find("CameraPoint03/Camera03");
            // Camera01 marks the lower house and Camera03 the upper house. Camera03 is tested
            // second, so it wins if both are active.
            if(camera01 != null && camera01.activeSelf == true)
            {
                houseLower_Current.SetActive(true);
                houseUpper_Current.SetActive(false);
            }
            if (camera03 != null && camera03.activeSelf == true)
            {
                houseLower_Current.SetActive(false);
                houseUpper_Current.SetActive(true);
            }
        }
        else
        {
            if(houseLower_Current != null)
            {
                houseLower_Current.SetActive(false);
            }
            if (houseUpper_Current != null)
            {
                houseUpper_Current.SetActive(false);
            }
        }
        //Forest
        if(currentScene.name == "Forest")
        {
            GameObject camera01 = GameObject.Find("CameraPoint01/Camera01");
            GameObject camera13 = GameObject.Find("CameraPoint13/Camera13");
            if(camera01 != null && camera01.activeSelf == true)
            {
                forestPart01_Current.SetActive(true);
                forestPart02_Current.SetActive(false);
            }
            if(camera13 != null && camera13.activeSelf == true)
            {
                forestPart01_Current.SetActive(false);
                forestPart02_Current.SetActive(true);
                // Viewing this camera also reveals the second forest part on the map. That reveal
                // is not written to the save data here.
                forestPart02_ME.SetActive(true);
            }
        }
        else
        {
            if (forestPart01_Current != null)
            {
                forestPart01_Current.SetActive(false);
            }
            if (forestPart02_Current != null)
            {
                forestPart02_Current.SetActive(false);
            }
        }
        //Corridors
        if(currentScene.name == "Corridor01")
        {
            // Unlike the other blocks, this one looks up the MainCamera tag directly. Camera14 to
            // Camera16 mark the second part, and every other camera marks the first, so one marker
            // is always lit in this scene.
            if (UnityEngine.GameObject.FindWithTag("MainCamera").name == "Camera14" || UnityEngine.GameObject.FindWithTag("MainCamera").name == "Camera15" ||
                UnityEngine.GameObject.FindWithTag("MainCamera").name == "Camera16")
            {
                corridor01_2_Current.SetActive(true);
                corridor01_1_Current.SetActive(false);
            }
            else
            {
                corridor01_2_Current.SetActive(false);
                corridor01_1_Current.SetActive(true);
            }
        }
        else
        {
            corridor01_2_Current.SetActive(false);
            corridor01_1_Current.SetActive(false);
        }

        if(currentScene.name == "Corridor02")
        {
            corridor02_Current.SetActive(true);
        }
        else
        {
            corridor02_Current.SetActive(false);
        }

        if(currentScene.name == "Corridor03")
        {
            corridor03_Current.SetActive(true);
        }
        else
        {
            corridor03_Current.SetActive(false);
        }
        //BackStage
        if (currentScene.name == "BackStage")
        {
            // The boss room shares the BackStage scene: Camera04/05 mark the boss room and every
            // other camera marks the backstage room.
            if (UnityEngine.GameObject.FindWithTag("MainCamera").name == "Camera04" || UnityEngine.GameObject.FindWithTag("MainCamera").name == "Camera05")
            {

                bossRoom_Current.SetActive(true);
                backStageRoom_Current.SetActive(false);
            }
            else
            {
                bossRoom_Current.SetActive(false);
                backStageRoom_Current.SetActive(true);
            }
        }
        else
        {
            bossRoom_Current.SetActive(false);
            backStageRoom_Current.SetActive(false);
        }
        //BoxesRoom
        if(currentScene.name == "BoxesRoom")
        {
            boxesRoom_Current.SetActive(true);
        }
        else
        {
            boxesRoom_Current.SetActive(false);
        }
        //ClockRoom
        if(currentScene.name == "ClockRoom")
        {
            clockRoom_Current.SetActive(true);
        }
        else
        {
            clockRoom_Current.SetActive(false);
        }
        //CurtainRoom
        if(currentScene.name == "CurtainRoom")
        {
            curtainRoom_Current.SetActive(true);
        }
        else
        {
            curtainRoom_Current.SetActive(false);
        }
        //Epicenter
        if(currentScene.name == "Epicenter")
        {
            epicenter_Current.SetActive(true);
        }
        else
        {
            epicenter_Current.SetActive(false);
        }
        //MakeUpRoom
        if(currentScene.name == "MakeUpRoom")
        {
            makeUpRoom_Current.SetActive(true);
        }
        else
        {
            makeUpRoom_Current.SetActive(false);
        }
        //NightWatchRoom
        if(currentScene.name == "NightWatchRoom")
        {
            nightWatchRoom_Current.SetActive(true);
        }
        else
        {
            nightWatchRoom_Current.SetActive(false);
        }
        //OperationRoom
        if(currentScene.name == "OperationRoom")
        {
            operationRoom_Current.SetActive(true);
        }
        else
        {
            operationRoom_Current.SetActive(false);
        }
        //SpaceRoom
        if(currentScene.name == "SpaceRoom")
        {
            spaceRoom_Current.SetActive(true);
        }
        else
        {
            spaceRoom_Current.SetActive(false);
        }
        //WarmRoom
        if(currentScene.name == "WarmRoom")
        {
            warmRoom_Current.SetActive(true);
        }
        else
        {
            warmRoom_Current.SetActive(false);
        }
        //DevilRoom
        if(currentScene.name == "DevilRoom")
        {
            devilRoom_Current.SetActive(true);
        }
        else
        {
            devilRoom_Current.SetActive(false);
        }
        //LowerCorridors
        if(currentScene.name == "LowerCorridor")
        {
            // Camera01 to Camera08 mark the first lower corridor, and any other camera marks the
            // second.
            if (UnityEngine.Camera.main.name == "Camera01" || UnityEngine.Camera.main.name == "Camera02" || UnityEngine.Camera.main.name == "Camera03"
                || UnityEngine.Camera.main.name == "Camera04" || UnityEngine.Camera.main.name == "Camera05" || UnityEngine.Camera.main.name == "Camera06"
                || UnityEngine.Camera.main.name == "Camera07" || UnityEngine.Camera.main.name == "Camera08" )
            {
                lowerCorridor01_Current.SetActive(true);
                lowerCorridor02_Current.SetActive(false);
            }
            else
            {
                lowerCorridor01_Current.SetActive(false);
                lowerCorridor02_Current.SetActive(true);
            }
        }
        else
        {
            lowerCorridor01_Current.SetActive(false);
            lowerCorridor02_Current.SetActive(false);
        }
        //SandwichRoom
        if(currentScene.name == "SandwichRoom")
        {
            sandwichRoom_Current.SetActive(true);
        }
        else
        {
            sandwichRoom_Current.SetActive(false);
        }
        //GreenBathroom
        if(currentScene.name == "GreenBathroom")
        {
            greenBathroom_Current.SetActive(true);
        }
        else
        {
            greenBathroom_Current.SetActive(false);
        }
        //SpaRoom
        if(currentScene.name == "SpaRoom")
        {
            spaRoom_Current.SetActive(true);
        }
        else
        {
            spaRoom_Current.SetActive(false);
        }
        //WaterHolesRoom
        if(currentScene.name == "WaterHolesRoom")
        {
            waterHolesRoom_Current.SetActive(true);
        }
        else
        {
            waterHolesRoom_Current.SetActive(false);
        }
        //Sanctum
        if(currentScene.name == "Sanctum")
        {
            sanctum_Current.SetActive(true);
        }
        else
        {
            sanctum_Current.SetActive(false);
        }
        //DeepCenter
        if(currentScene.name == "DeepCenter")
        {
            deepCenter_Current.SetActive(true);
        }
        else
        {
            deepCenter_Current.SetActive(false);
        }
        //DeepMaze
        if(currentScene.name == "DeepMaze")
        {
            deepMaze_Current.SetActive(true);
        }
        else
        {
            deepMaze_Current.SetActive(false);
        }
        //EliseRoom
        if(currentScene.name == "EliseRoom")
        {
            eliseRoom_Current.SetActive(true);
        }
        else
        {
            eliseRoom_Current.SetActive(false);
        }
        //DeepTreasureRoom
        if(currentScene.name == "WaterTreasureRoom")
        {
            deepTreasure_Current.SetActive(true);
        }
        else
        {
            deepTreasure_Current.SetActive(false);
        }
        //DeepBossRoom
        if(currentScene.name == "WaterBossRoom")
        {
            waterBossRoom_Current.SetActive(true);
        }
        else
        {
            waterBossRoom_Current.SetActive(false);
        }
        //Library
        if(currentScene.name == "Library")
        {
            // Three markers share the Library scene: Camera01/02 mark the upper library, Camera03
            // to Camera10 the main library, and every other camera the library corridor.
            if (UnityEngine.Camera.main.name == "Camera01" || UnityEngine.Camera.main.name == "Camera02")
            {
                libraryUpper_Current.SetActive(true);
                library_Current.SetActive(false);
                libraryCorridor_Current.SetActive(false);
            }
            else if (UnityEngine.Camera.main.name == "Camera03" || UnityEngine.Camera.main.name == "Camera04" ||
                UnityEngine.Camera.main.name == "Camera05" || UnityEngine.Camera.main.name == "Camera06" ||
                UnityEngine.Camera.main.name == "Camera07" || UnityEngine.Camera.main.name == "Camera08" ||
                UnityEngine.Camera.main.name == "Camera09" || UnityEngine.Camera.main.name == "Camera10")
            {
                libraryUpper_Current.SetActive(false);
                library_Current.SetActive(true);
                libraryCorridor_Current.SetActive(false);
            }
            else
            {
                libraryUpper_Current.SetActive(false);
                library_Current.SetActive(false);
                libraryCorridor_Current.SetActive(true);
            }
        }
        else
        {
            libraryUpper_Current.SetActive(false);
            library_Current.SetActive(false);
            libraryCorridor_Current.SetActive(false);
        }
        //Archive
        if(currentScene.name == "Archive")
        {
            archive_Current.SetActive(true);
        }
        else
        {
            archive_Current.SetActive(false);
        }
        //MusicRoom
        if(currentScene.name == "MusicRoom")
        {
            musicRoom_Current.SetActive(true);
        }
        else
        {
            musicRoom_Current.SetActive(false);
        }
        //UpperCorridor
        if(currentScene.name == "UpperCorridor")
        {
            upperCorridor_Current.SetActive(true);
        }
        else
        {
            upperCorridor_Current.SetActive(false);
        }
        //Ballroom
        if(currentScene.name == "BallRoom")
        {
            ballRoom_Current.SetActive(true);
        }
        else
        {
            ballRoom_Current.SetActive(false);
        }
        //MachineRoom
        if(currentScene.name == "MachineRoom")
        {
            machineRoom_Current.SetActive(true);
        }
        else
        {
            machineRoom_Current.SetActive(false);
        }
        // Garden
        if(currentScene.name == "GardenEnterance")
        {
            gardenEnterance_Current.SetActive(true);
        }
        else
        {
            gardenEnterance_Current.SetActive(false);
        }

        if(currentScene.name == "GardenPuzzleArea")
        {
            gardenPuzzleArea_Current.SetActive(true);
        }
        else
        {
            gardenPuzzleArea_Current.SetActive(false);
        }

        if(currentScene.name == "GardenTreasure")
        {
            gardenTreasure_Current.SetActive(true);
        }
        else
        {
            gardenTreasure_Current.SetActive(false);
        }

        if(currentScene.name == "GardenBridge")
        {
            gardenBridge_Current.SetActive(true);
        }
        else
        {
            gardenBridge_Current.SetActive(false);
        }

        if(currentScene.name == "GardenBossRoom")
        {
            gardenBoss_Current.SetActive(true);
        }
        else
        {
            gardenBoss_Current.SetActive(false);
        }

        if(currentScene.name == "GardenPart01")
        {
            gardenPart01_Current.SetActive(true);
        }
        else
        {
            gardenPart01_Current.SetActive(false);
        }

        if(currentScene.name == "GardenPart02")
        {
            gardenPart02_Current.SetActive(true);
        }
        else
        {
            gardenPart02_Current.SetActive(false);
        }

        if(currentScene.name == "GardenPart03")
        {
            gardenPart03_Current.SetActive(true);
        }
        else
        {
            gardenPart03_Current.SetActive(false);
        }

        if(currentScene.name == "GardenPart04")
        {
            gardenPart04_Current.SetActive(true);
        }
        else
        {
            gardenPart04_Current.SetActive(false);
        }

        if(currentScene.name == "GardenPart05")
        {
            gardenPart05_Current.SetActive(true);
        }
        else
        {
            gardenPart05_Current.SetActive(false);
        }

        if(currentScene.name == "GardenPart06")
        {
            gardenPart06_Current.SetActive(true);
        }
        else
        {
            gardenPart06_Current.SetActive(false);
        }
        //UpperHeaven
        if (currentScene.name == "UpperHeaven")
        {
            // Eight listed cameras mark the first upper-heaven area and Camera08 marks the upper
            // section. Every other camera falls to the second area, so one marker is always lit in
            // this scene.
            if (Camera.main.name == "Camera01" || Camera.main.name == "Camera02" || Camera.main.name == "Camera12" ||
                 Camera.main.name == "Camera14" || Camera.main.name == "Camera15" ||
                 Camera.main.name == "Camera16" || Camera.main.name == "Camera17" || Camera.main.name == "Camera18")
            {
                upperHeaven01_Current.SetActive(true);
                upperHeaven02_Current.SetActive(false);
                upperHeavenUp_Current.SetActive(false);
            }
            else if (Camera.main.name == "Camera08")
            {
                upperHeaven01_Current.SetActive(false);
                upperHeaven02_Current.SetActive(false);
                upperHeavenUp_Current.SetActive(true);
            }
            else
            {
                upperHeaven01_Current.SetActive(false);
                upperHeaven02_Current.SetActive(true);
                upperHeavenUp_Current.SetActive(false);
            }
        }
        else
        {
            upperHeaven01_Current.SetActive(false);
            upperHeaven02_Current.SetActive(false);
            upperHeavenUp_Current.SetActive(false);
        }
        //AltarRoom
        if(currentScene.name == "AltarRoom")
        {
            altarRoom_Current.SetActive(true);
        }
        else
        {
            altarRoom_Current.SetActive(false);
        }
        //CandleRoom
        if(currentScene.name == "CandleRoom")
        {
            candleRoom_Current.SetActive(true);
        }
        else
        {
            candleRoom_Current.SetActive(false);
        }
        //SwitchRoom
        if(currentScene.name == "SwitchRoom")
        {
            switchRoom_Current.SetActive(true);
        }
        else
        {
            switchRoom_Current.SetActive(false);
        }
    }

    /// <summary>
    /// Keeps the prologue scroller inside the range unlocked so far, then raises the unlock count
    /// from the save flags. The clamp uses the count from before this frame's update, so a newly
    /// reached area becomes pageable one frame later. For example, with the count at 2 and the
    /// scroller at 3, the scroller is set back to 2.
    /// </summary>
    private void ShowProloguePlaces()
    {
        // With nothing counted yet, the scroller is pinned to 0, the countryside title.
        if (prologuePlacesDiscovered == 0)
        {
            if (ProgressManager.instance.data.currentFloorScroller != 0)
            {
                ProgressManager.instance.data.currentFloorScroller = 0;
            }
        }
        // A count of 1 would allow 0..1. Only 0, 2 and 3 are assigned below.
        if (prologuePlacesDiscovered == 1)
        {
            if (ProgressManager.instance.data.currentFloorScroller > 1)
            {
                ProgressManager.instance.data.currentFloorScroller = 1;
            }
            if (ProgressManager.instance.data.currentFloorScroller < 0)
            {
                ProgressManager.instance.data.currentFloorScroller = 0;
            }
        }
        if (prologuePlacesDiscovered == 2)
        {
            if (ProgressManager.instance.data.currentFloorScroller > 2)
            {
                ProgressManager.instance.data.currentFloorScroller = 2;
            }
            if (ProgressManager.instance.data.currentFloorScroller < 0)
            {
                ProgressManager.instance.data.currentFloorScroller = 0;
            }
        }
        // With all three areas counted, the full range 0..3 is allowed, the same upper limit that
        // paging up enforces.
        if (prologuePlacesDiscovered == 3)
        {
            if (ProgressManager.instance.data.currentFloorScroller > 3)
            {
                ProgressManager.instance.data.currentFloorScroller = 3;
            }
            if (ProgressManager.instance.data.currentFloorScroller < 0)
            {
                ProgressManager.instance.data.currentFloorScroller = 0;
            }
        }

        // Counts only ever rise: inHouse lifts the count to 2 and forest lifts it to 3, whichever
        // flag is checked last.
        if (ProgressManager.instance.data.inHouse == true)
        {
            if (prologuePlacesDiscovered < 2)
            {
                prologuePlacesDiscovered = 2;
            }
        }

        if (ProgressManager.instance.data.forest == true)
        {
            if (prologuePlacesDiscovered < 3)
            {
                prologuePlacesDiscovered = 3;
            }
        }

        // The upper house and second countryside markers are lit only here, so outside the
        // prologue these flags do not affect the map.
        if (ProgressManager.instance.data.inHousePart2 == true)
        {
            if (houseUpper_ME.activeSelf == false)
            {
                houseUpper_ME.SetActive(true);
            }
        }

        if (ProgressManager.instance.data.countrysidePart2 == true)
        {
            if (countrysidePart02_ME.activeSelf == false)
            {
                countrysidePart02_ME.SetActive(true);
            }
        }
    }//ShowProloguePlaces

    /// <summary>
    /// Closes the map in timed steps: play the close sound, fade out, and after 0.3 s activate the
    /// equipment screen behind the fade. It then fades back in and, 0.05 s later, selects the map
    /// tab and restores the icon holders. WaitForSeconds counts scaled time, so these steps do not
    /// advance while Time.timeScale is 0.
    /// </summary>
    private IEnumerator ClosingMapMenu()
    {
        audioSource.PlayOneShot(closeMapSound, 1f);
        fadeControl.SetBool("Fade", true);
        yield return new WaitForSeconds(0.3f);
        equipmentScreen.SetActive(true);
        fadeControl.SetBool("Fade", false);
        // The short wait gives the newly activated equipment screen a frame or more to initialise
        // before its InventoryTabButtons methods are called.
        yield return new WaitForSeconds(0.05f);
        equipmentScreen.GetComponent<InventoryTabButtons>().SelectMapButton();
        equipmentScreen.GetComponent<InventoryTabButtons>().TurnOnIconHolders();
        // This must stay last. Deactivating this GameObject stops the coroutines running on this
        // component, so any step placed after it would not run.
        mapScreen.SetActive(false);
    }
}
