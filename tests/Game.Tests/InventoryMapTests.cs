/*
 * Tests the map screen: opening it from the tab bar, paging between floors with either keyboard
 * layout, and MapStatus marking rooms from the loaded scene. Tests that depend on a room load that
 * scene before building anything, so MapStatus wakes inside it. Reflection over MapMenu and
 * ProgressData field names lets one theory cover several rooms.
 */
using UnityEngine;
using UnityEngine.EventSystems;
using UnityEngine.SceneManagement;
using Xunit;

namespace Game.Tests
{
    public class InventoryMapTests : InventoryScene
    {
        [Fact]
        public void TheMapTabOpensOnTheCurrentFloorWithVisitedRoomsAndPagesUp()
        {
            // Loaded first, so MapStatus, added after BuildScene, runs in Stockroom01 and sets
            // data.stockroom01.
            SceneManager.LoadScene("Stockroom01");
            Frames(1);
            BuildScene();
            player.AddComponent<MapStatus>();
            var tabs = AddTabs();
            var map = mapScreen.AddComponent<MapMenu>();
            map.equipmentScreen = equipmentScreen;
            Inspector.Wire(map, props);
            // The tab bar is given the map's own floor objects.
            tabs.groundFloor = map.groundFloor;
            tabs.firstFloor = map.firstFloor;
            data.currentFloor = 0;
            Frames(2);
            Assert.True(data.stockroom01);

            interaction.OpenMenu();
            Engine.Run(1f);
            tabs.OpenMapMenu();
            Engine.Run(0.7f);
            Assert.True(mapScreen.activeSelf);
            Assert.True(map.canControl);
            Assert.True(map.groundFloor.activeSelf);
            Assert.True(map.stockroom01_ME.activeSelf);
            Assert.True(map.stockroomCurrent.activeSelf);

            // One step up moves the floor scroller from 0 to 1, showing the first floor instead of
            // the ground floor.
            Input.SetAxis("Vertical", 1f);
            Frames(1);
            Input.SetAxis("Vertical", 0f);
            Frames(1);
            Assert.Equal(1, data.currentFloorScroller);
            Assert.True(map.firstFloor.activeSelf);
            Assert.False(map.groundFloor.activeSelf);

            // Backspace returns to the equipment screen with the map button selected and the lock
            // released.
            Input.PressKey(KeyCode.Backspace);
            Engine.Run(1f);
            Assert.False(mapScreen.activeSelf);
            Assert.True(equipmentScreen.activeSelf);
            Assert.Equal(tabs.mapButton, EventSystem.current.currentSelectedGameObject);
            Assert.False(equipmentMenu.buttonLock);
            NoExceptions();
        }
    
        /// <summary>
        /// keyboardAlt 1 pages with Vertical_WASD, and -1 with Vertical_ZQSD. Starting on floor 2,
        /// one step up wraps to -1, the underground, and one step down wraps back to 2.
        /// </summary>
        [Theory]
        [InlineData(1, "Vertical_WASD")]
        [InlineData(-1, "Vertical_ZQSD")]
        public void TheMapPagesWithTheChosenKeyboardLayoutAndWrapsAroundTheFloors(int keyboardAlt, string axis)
        {
            BuildScene();
            var map = mapScreen.AddComponent<MapMenu>();
            map.equipmentScreen = equipmentScreen;
            Inspector.Wire(map, props);
            Frames(1);
            settings.keyboardAlt = keyboardAlt;
            data.currentFloorScroller = 2;
            mapScreen.SetActive(true);
            // Control is granted directly, bypassing the tab path.
            map.canControl = true;
            Frames(1);

            Input.SetAxis(axis, 1f);
            Frames(1);
            Input.SetAxis(axis, 0f);
            Frames(1);
            Assert.Equal(-1, data.currentFloorScroller);
            Assert.True(map.undergound.activeSelf);

            Input.SetAxis(axis, -1f);
            Frames(1);
            Input.SetAxis(axis, 0f);
            Frames(1);
            Assert.Equal(2, data.currentFloorScroller);
            Assert.True(map.secondfloor.activeSelf);
            Assert.False(map.undergound.activeSelf);
            NoExceptions();
        }

        /// <summary>
        /// Lounge01V2 must set the same flag and markers as Lounge01.
        /// </summary>
        [Theory]
        [InlineData("Lounge01", "lounge01", "lounge01_ME", "loungeCurrent")]
        [InlineData("Lounge01V2", "lounge01", "lounge01_ME", "loungeCurrent")]
        [InlineData("GardenBossRoom", "gardenBoss", "gardenBoss_ME", "gardenBoss_Current")]
        public void ARoomIsMarkedVisitedAndCurrentInItsOwnScene(string scene, string flag, string visitedMarker, string currentMarker)
        {
            SceneManager.LoadScene(scene);
            Frames(1);
            BuildScene();
            player.AddComponent<MapStatus>();
            var map = mapScreen.AddComponent<MapMenu>();
            map.equipmentScreen = equipmentScreen;
            Inspector.Wire(map, props);
            mapScreen.SetActive(true);
            Frames(2);
            // The flag and markers are read by field name, so each row names its own room.
            Assert.True((bool)typeof(ProgressData).GetField(flag).GetValue(data));
            Assert.True(((GameObject)typeof(MapMenu).GetField(visitedMarker).GetValue(map)).activeSelf);
            Assert.True(((GameObject)typeof(MapMenu).GetField(currentMarker).GetValue(map)).activeSelf);
            // Marking the current room must not also mark the stockroom.
            Assert.False(map.stockroomCurrent.activeSelf);
            NoExceptions();
        }

        /// <summary>
        /// Built without BuildScene: only the persistence root, an event system and a player
        /// carrying MapStatus, all kept across the load.
        /// </summary>
        [Fact]
        public void TheSplitElevatorSceneMarksOnlyTheRoomItsCameraShows()
        {
            PersistenceRoot();
            Object.DontDestroyOnLoad(Make("EventSystem").AddComponent<UnityEngine.EventSystems.EventSystem>());
            var status = Make("AlisaController", "Player");
            Object.DontDestroyOnLoad(status);
            status.AddComponent<MapStatus>();
            var data = ProgressManager.instance.data;

            SceneManager.LoadScene("ElevatorRoom01");
            // The handler runs when ElevatorRoom01 finishes loading and adds a camera named
            // Camera05. With that camera, only the lower elevator room may be marked.
            SceneManager.sceneLoaded += (scene, mode) => Make("Camera05", "MainCamera").AddComponent<Camera>();
            Frames(2);
            Assert.True(data.lowerElevatorRoom);
            Assert.False(data.elevatorRoom01);
            Assert.False(data.upperElevatorRoom);
            NoExceptions();
        }
    }
}
