/*
 * Marks map areas as visited by turning on boolean flags in ProgressManager.instance.data whenever
 * the active scene matches a known scene name. Update runs every frame: it reads the active scene
 * into currentScene, lets PrologueMap handle the prologue scenes, then tests each name in turn.
 * Flags only ever go from false to true here, so leaving a scene keeps its flag. A few scenes are
 * split into several map parts by which camera is Camera.main, or by which camera object is found,
 * so one scene can set more than one flag.
 */
using UnityEngine;
using UnityEngine.UI;
using UnityEngine.SceneManagement;

public class MapStatus : MonoBehaviour
{
    /// <summary>
    /// Refreshed at the top of every Update, so PrologueMap and the checks below always see this
    /// frame's active scene.
    /// </summary>
    private Scene currentScene;
    void Update()
    {
        // GetActiveScene returns only the active scene. With several scenes loaded additively,
        // rooms in the other loaded scenes are not recorded.
        currentScene = SceneManager.GetActiveScene();
        // PrologueMap reads currentScene, so it has to run after the assignment above.
        PrologueMap();
        // Names are compared as exact, case-sensitive strings. If a scene is renamed, its flag
        // stops being set until the string here matches again.
        if (currentScene.name == "Stockroom01")
        {
            // The guard only skips a write that would change nothing; setting the flag every frame
            // would give the same result.
            if (!ProgressManager.instance.data.stockroom01)
            {
                // Writes go to the in-memory progress data. Nothing in this class calls SaveGame,
                // so persisting these flags depends on a save made elsewhere.
                ProgressManager.instance.data.stockroom01 = true;
            }
        }
        // Both Lounge01 and Lounge01V2 set the same lounge01 flag.
        if (currentScene.name == "Lounge01" || currentScene.name == "Lounge01V2")
        {
            if (!ProgressManager.instance.data.lounge01)
            {
                ProgressManager.instance.data.lounge01 = true;
            }
        }
        if (currentScene.name == "Hallway01")
        {
            if (!ProgressManager.instance.data.hallway01)
            {
                ProgressManager.instance.data.hallway01 = true;
            }
        }
        if (currentScene.name == "StudyRoom01")
        {
            if (!ProgressManager.instance.data.studyroom01)
            {
                ProgressManager.instance.data.studyroom01 = true;
            }
        }
        if (currentScene.name == "Kitchen01")
        {
            if (!ProgressManager.instance.data.kitchen01)
            {
                ProgressManager.instance.data.kitchen01 = true;
            }
        }
        if (currentScene.name == "Bathroom01")
        {
            if (!ProgressManager.instance.data.bathroom01)
            {
                ProgressManager.instance.data.bathroom01 = true;
            }
        }
        // ElevatorRoom01 maps to three flags, chosen by the main camera's object name. Camera01
        // sets elevatorRoom01, Camera05 or Camera06 sets lowerElevatorRoom, and Camera03 sets
        // upperElevatorRoom. A camera with any other name sets none of them.
        if (currentScene.name == "ElevatorRoom01")
        {
            if (!ProgressManager.instance.data.elevatorRoom01)
            {
                if (!ProgressManager.instance.data.elevatorRoom01)
                {
                    // Camera.main is read here without a null test, so ElevatorRoom01 needs an
                    // enabled camera tagged MainCamera while this runs.
                    if (Camera.main.gameObject.name == "Camera01")
                    {
                        ProgressManager.instance.data.elevatorRoom01 = true;
                    }
                }
            }
        }
        // The lower part is decided by the camera alone. For example, moving from Camera01 to
        // Camera05 sets lowerElevatorRoom on the first frame that Camera05 is main.
        if (currentScene.name == "ElevatorRoom01")
        {
            if (!ProgressManager.instance.data.lowerElevatorRoom)
            {
                if (!ProgressManager.instance.data.lowerElevatorRoom)
                {
                    if (Camera.main.gameObject.name == "Camera05" || Camera.main.gameObject.name == "Camera06")
                    {
                        ProgressManager.instance.data.lowerElevatorRoom = true;
                    }
                }
            }
        }
        if (currentScene.name == "ElevatorRoom01")
        {
            if (!ProgressManager.instance.data.upperElevatorRoom)
            {
                if (!ProgressManager.instance.data.upperElevatorRoom)
                {
                    if (Camera.main.gameObject.name == "Camera03")
                    {
                        ProgressManager.instance.data.upperElevatorRoom = true;
                    }
                }
            }
        }
        if (currentScene.name == "MasterBedroom01")
        {
            if (!ProgressManager.instance.data.masterbedroom)
            {
                ProgressManager.instance.data.masterbedroom = true;
            }
        }
        // The up and down staircases are separate scenes with separate flags.
        if (currentScene.name == "StairCasesUp01")
        {
            if (!ProgressManager.instance.data.staircaseUp)
            {
                ProgressManager.instance.data.staircaseUp = true;
            }
        }
        if (currentScene.name == "StairCasesDown01")
        {
            if (!ProgressManager.instance.data.staircaseDown)
            {
                ProgressManager.instance.data.staircaseDown = true;
            }
        }
        if (currentScene.name == "FunGateRoom")
        {
            if (!ProgressManager.instance.data.funGateRoom)
            {
                ProgressManager.instance.data.funGateRoom = true;
            }
        }
        // BackStage sets backStageRoom on any frame in the scene. The bossRoom flag further down
        // also depends on this scene, but only through Camera04 or Camera05.
        if (currentScene.name == "BackStage")
        {
            if (!ProgressManager.instance.data.backStageRoom)
            {
                ProgressManager.instance.data.backStageRoom = true;
            }
        }
        if (currentScene.name == "BoxesRoom")
        {
            if (!ProgressManager.instance.data.boxesRoom)
            {
                ProgressManager.instance.data.boxesRoom = true;
            }
        }
        if (currentScene.name == "ClockRoom")
        {
            if (!ProgressManager.instance.data.clockRoom)
            {
                ProgressManager.instance.data.clockRoom = true;
            }
        }
        if (currentScene.name == "Corridor01")
        {
            if (!ProgressManager.instance.data.corridor01)
            {
                ProgressManager.instance.data.corridor01 = true;
            }
        }
        if (currentScene.name == "Corridor02")
        {
            if (!ProgressManager.instance.data.corridor02)
            {
                ProgressManager.instance.data.corridor02 = true;
            }
        }
        if (currentScene.name == "Corridor03")
        {
            if (!ProgressManager.instance.data.corridor03)
            {
                ProgressManager.instance.data.corridor03 = true;
            }
        }
        if (currentScene.name == "CurtainRoom")
        {
            if (!ProgressManager.instance.data.curtainRoom)
            {
                ProgressManager.instance.data.curtainRoom = true;
            }
        }
        if (currentScene.name == "Epicenter")
        {
            if (!ProgressManager.instance.data.epicenter)
            {
                ProgressManager.instance.data.epicenter = true;
            }
        }
        if (currentScene.name == "NightWatchRoom")
        {
            if (!ProgressManager.instance.data.nightWatchRoom)
            {
                ProgressManager.instance.data.nightWatchRoom = true;
            }
        }
        if (currentScene.name == "OperationRoom")
        {
            if (!ProgressManager.instance.data.operationRoom)
            {
                ProgressManager.instance.data.operationRoom = true;
            }
        }
        if (currentScene.name == "SpaceRoom")
        {
            if (!ProgressManager.instance.data.spaceRoom)
            {
                ProgressManager.instance.data.spaceRoom = true;
            }
        }
        if (currentScene.name == "WarmRoom")
        {
            if (!ProgressManager.instance.data.warmRoom)
            {
                ProgressManager.instance.data.warmRoom = true;
            }
        }
        if (currentScene.name == "MakeUpRoom")
        {
            if (!ProgressManager.instance.data.makeUpRoom)
            {
                ProgressManager.instance.data.makeUpRoom = true;
            }
        }
        if (currentScene.name == "DevilRoom")
        {
            if (!ProgressManager.instance.data.devilRoom)
            {
                ProgressManager.instance.data.devilRoom = true;
            }
        }
        // This second BackStage check sets bossRoom only when Camera.main exists and is named
        // Camera04 or Camera05. bossRoom can therefore stay false after a visit that never reaches
        // those views.
        if (currentScene.name == "BackStage")
        {
            if (!ProgressManager.instance.data.bossRoom)
            {
                // The null test skips frames with no enabled MainCamera-tagged camera instead of
                // throwing on .gameObject.
                if (Camera.main != null)
                {
                    if (Camera.main.gameObject.name == "Camera04" || Camera.main.gameObject.name == "Camera05")
                    {
                        ProgressManager.instance.data.bossRoom = true;
                    }
                }
            }
        }
        // LowerCorridor holds two flags split by camera: Camera01 sets lowerCorridor01 and
        // Camera10 sets lowerCorridor02. Both can become true in one visit if the player passes
        // both views.
        if (currentScene.name == "LowerCorridor")
        {
            if (Camera.main != null)
            {
                if (!ProgressManager.instance.data.lowerCorridor01)
                {
                    if (Camera.main.gameObject.name == "Camera01")
                    {
                        ProgressManager.instance.data.lowerCorridor01 = true;
                    }
                }
                if (!ProgressManager.instance.data.lowerCorridor02)
                {
                    if (Camera.main.gameObject.name == "Camera10")
                    {
                        ProgressManager.instance.data.lowerCorridor02 = true;
                    }
                }
            }
        }
        if (currentScene.name == "GreenBathroom")
        {
            if (!ProgressManager.instance.data.greenBathroom)
            {
                ProgressManager.instance.data.greenBathroom = true;
            }
        }
        if (currentScene.name == "SandwichRoom")
        {
            if (!ProgressManager.instance.data.sandwichRoom)
            {
                ProgressManager.instance.data.sandwichRoom = true;
            }
        }
        if (currentScene.name == "SpaRoom")
        {
            if (!ProgressManager.instance.data.spaRoom)
            {
                ProgressManager.instance.data.spaRoom = true;
            }
        }
        if (currentScene.name == "WaterHolesRoom")
        {
            if (!ProgressManager.instance.data.waterHolesRoom)
            {
                ProgressManager.instance.data.waterHolesRoom = true;
            }
        }
        if (currentScene.name == "Sanctum")
        {
            if (!ProgressManager.instance.data.sanctum)
            {
                ProgressManager.instance.data.sanctum = true;
            }
        }
        if (currentScene.name == "DeepCenter")
        {
            if (!ProgressManager.instance.data.deepCenter)
            {
                ProgressManager.instance.data.deepCenter = true;
            }
        }
        if (currentScene.name == "DeepMaze")
        {
            if (!ProgressManager.instance.data.deepMaze)
            {
                ProgressManager.instance.data.deepMaze = true;
            }
        }
        if (currentScene.name == "EliseRoom")
        {
            if (!ProgressManager.instance.data.eliseRoom)
            {
                ProgressManager.instance.data.eliseRoom = true;
            }
        }
        // The scene name and the flag name differ here: WaterTreasureRoom sets deepTreasure.
        if (currentScene.name == "WaterTreasureRoom")
        {
            if (!ProgressManager.instance.data.deepTreasure)
            {
                ProgressManager.instance.data.deepTreasure = true;
            }
        }
        if (currentScene.name == "WaterBossRoom")
        {
            if (!ProgressManager.instance.data.waterBossRoom)
            {
                ProgressManager.instance.data.waterBossRoom = true;
            }
        }
        // In Library, Camera07 sets library, while Camera01 or Camera02 sets libraryUpper. The
        // null test guards both checks.
        if (currentScene.name == "Library")
        {
            if (Camera.main != null)
            {
                if (!ProgressManager.instance.data.library)
                {
                    if (Camera.main.gameObject.name == "Camera07")
                    {
                        ProgressManager.instance.data.library = true;
                    }
                }
                if (!ProgressManager.instance.data.libraryUpper)
                {
                    if (Camera.main.gameObject.name == "Camera01" || Camera.main.gameObject.name == "Camera02")
                    {
                        ProgressManager.instance.data.libraryUpper = true;
                    }
                }
            }
        }
        if (currentScene.name == "Archive")
        {
            if (!ProgressManager.instance.data.archive)
            {
                ProgressManager.instance.data.archive = true;
            }
        }
        if (currentScene.name == "MusicRoom")
        {
            if (!ProgressManager.instance.data.musicRoom)
            {
                ProgressManager.instance.data.musicRoom = true;
            }
        }
        if (currentScene.name == "BallRoom")
        {
            if (!ProgressManager.instance.data.ballRoom)
            {
                ProgressManager.instance.data.ballRoom = true;
            }
        }
        if (currentScene.name == "UpperCorridor")
        {
            if (!ProgressManager.instance.data.upperCorridor)
            {
                ProgressManager.instance.data.upperCorridor = true;
            }
        }
        if (currentScene.name == "MachineRoom")
        {
            if (!ProgressManager.instance.data.machineRoom)
            {
                ProgressManager.instance.data.machineRoom = true;
            }
        }
        if (currentScene.name == "GardenEnterance")
        {
            if (!ProgressManager.instance.data.gardenEnterance)
            {
                ProgressManager.instance.data.gardenEnterance = true;
            }
        }
        if (currentScene.name == "GardenPuzzleArea")
        {
            if (!ProgressManager.instance.data.gardenPuzzleArea)
            {
                ProgressManager.instance.data.gardenPuzzleArea = true;
            }
        }
        // GardenBossRoom sets the flag named gardenBoss.
        if (currentScene.name == "GardenBossRoom")
        {
            if (!ProgressManager.instance.data.gardenBoss)
            {
                ProgressManager.instance.data.gardenBoss = true;
            }
        }
        if (currentScene.name == "GardenBridge")
        {
            if (!ProgressManager.instance.data.gardenBridge)
            {
                ProgressManager.instance.data.gardenBridge = true;
            }
        }
        if (currentScene.name == "GardenTreasure")
        {
            if (!ProgressManager.instance.data.gardenTreasure)
            {
                ProgressManager.instance.data.gardenTreasure = true;
            }
        }
        // The six garden parts are separate scenes, GardenPart01 through GardenPart06, each with
        // its own flag.
        if (currentScene.name == "GardenPart01")
        {
            if (!ProgressManager.instance.data.gardenPart01)
            {
                ProgressManager.instance.data.gardenPart01 = true;
            }
        }
        if (currentScene.name == "GardenPart02")
        {
            if (!ProgressManager.instance.data.gardenPart02)
            {
                ProgressManager.instance.data.gardenPart02 = true;
            }
        }
        if (currentScene.name == "GardenPart03")
        {
            if (!ProgressManager.instance.data.gardenPart03)
            {
                ProgressManager.instance.data.gardenPart03 = true;
            }
        }
        if (currentScene.name == "GardenPart04")
        {
            if (!ProgressManager.instance.data.gardenPart04)
            {
                ProgressManager.instance.data.gardenPart04 = true;
            }
        }
        if (currentScene.name == "GardenPart05")
        {
            if (!ProgressManager.instance.data.gardenPart05)
            {
                ProgressManager.instance.data.gardenPart05 = true;
            }
        }
        if (currentScene.name == "GardenPart06")
        {
            if (!ProgressManager.instance.data.gardenPart06)
            {
                ProgressManager.instance.data.gardenPart06 = true;
            }
        }
        // In UpperHeaven, Camera01 or Camera14 sets upperHeaven01, and Camera03 sets
        // upperHeaven02.
        if (currentScene.name == "UpperHeaven")
        {
            if (Camera.main != null)
            {
                if (!ProgressManager.instance.data.upperHeaven01)
                {
                    if (Camera.main.gameObject.name == "Camera01" || Camera.main.gameObject.name == "Camera14")
                    {
                        ProgressManager.instance.data.upperHeaven01 = true;
                    }
                }
                // This check is independent of the one above. Since the camera names differ, one
                // frame sets at most one of the two flags, but a visit through both views sets
                // both.
                if (!ProgressManager.instance.data.upperHeaven02)
                {
                    if (Camera.main.gameObject.name == "Camera03")
                    {
                        ProgressManager.instance.data.upperHeaven02 = true;
                    }
                }
            }
        }
        if (currentScene.name == "AltarRoom")
        {
            if (!ProgressManager.instance.data.altarRoom)
            {
                ProgressManager.instance.data.altarRoom = true;
            }
        }
        if (currentScene.name == "SwitchRoom")
        {
            if (!ProgressManager.instance.data.switchRoom)
            {
                ProgressManager.instance.data.switchRoom = true;
            }
        }
        // There is no lookup table: a new area needs its own block here with its scene name and
        // data flag.
        if (currentScene.name == "CandleRoom")
        {
            if (!ProgressManager.instance.data.candleRoom)
            {
                ProgressManager.instance.data.candleRoom = true;
            }
        }
    }

    /// <summary>
    /// Applies the same pattern to the prologue scenes and is called from Update before the main
    /// checks. The InHouse and CountrySide01 parts use camera objects found by hierarchy path
    /// rather than Camera.main. These parts therefore depend on the parent names CameraPoint18,
    /// CameraPoint13 and CameraPoint03 as well as on the camera names.
    /// </summary>
    private void PrologueMap()
    {
        if (currentScene.name == "InHouse")
        {
            if (!ProgressManager.instance.data.inHouse)
            {
                ProgressManager.instance.data.inHouse = true;
            }
        }
        if (currentScene.name == "Forest")
        {
            if (!ProgressManager.instance.data.forest)
            {
                ProgressManager.instance.data.forest = true;
            }
        }
        if (currentScene.name == "CountrySide01")
        {
            // GameObject.Find with a path returns only active objects and returns null when the
            // object is missing or inactive. The null tests prevent an exception when a camera is
            // not found.
            GameObject camera18 = GameObject.Find("CameraPoint18/Camera18");
            GameObject camera13 = GameObject.Find("CameraPoint13/Camera13");
            // && binds tighter than ||, so this reads as (camera18 found and active) or (camera13
            // found and active). Either view is enough to set countrysidePart2.
            if (camera18 != null && camera18.activeSelf || camera13 != null && camera13.activeSelf)
            {
                ProgressManager.instance.data.countrysidePart2 = true;
            }
        }
        // The first InHouse block sets inHouse on any frame in the scene; this second block adds
        // inHousePart2.
        if (currentScene.name == "InHouse")
        {
            GameObject camera3 = GameObject.Find("CameraPoint03/Camera03");
            // Only Camera03 decides the second InHouse part.
            if (camera3 != null && camera3.activeSelf)
            {
                // Once set, inHousePart2 stays true even after Camera03 is deactivated.
                ProgressManager.instance.data.inHousePart2 = true;
            }
        }
    }
}
