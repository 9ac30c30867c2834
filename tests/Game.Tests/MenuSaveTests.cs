/*
 * Tests save slots: writing them scrambled, reading them back, deleting them, and loading them
 * through the main menu's LoadMenu. Boot builds the persistence root and hooks sceneLoaded, so the
 * LoadingDummy scene gets the player rig and a LoadingDummy component. Hold keeps a key down for a
 * span of engine time, then releases it. currentSaveSlot counts from 1 and names the file, so slot
 * 1 is Slot1.sav, while GetSlotExists, GetSlotPlaytime and GetSlotNewGamePlus count from 0;
 * deleting resets currentSaveSlot to 0.
 */
using System.IO;
using UnityEngine;
using UnityEngine.EventSystems;
using UnityEngine.SceneManagement;
using UnityEngine.UI;
using Xunit;

namespace Game.Tests
{
    public class MenuSaveTests : EngineTest
    {
        /// <summary>
        /// The sceneLoaded handler is registered before anything loads. Every loaded scene gets an
        /// event system, and LoadingDummy also gets the player rig and its LoadingDummy component.
        /// </summary>
        static ProgressManager Boot()
        {
            new GameObject("EventSystem").AddComponent<EventSystem>();
            SceneManager.sceneLoaded += (scene, mode) =>
            {
                new GameObject("EventSystem").AddComponent<EventSystem>();
                if (scene.name != "LoadingDummy") return;
                MenuRig.Player();
                new GameObject("LoadingDummy").AddComponent<LoadingDummy>();
            };
            PersistenceRoot();
            Frames(1);
            return ProgressManager.instance;
        }

        /// <summary>
        /// Holds key for the given seconds of engine time, then releases it and runs one frame so
        /// the release is read.
        /// </summary>
        static void Hold(KeyCode key, float seconds)
        {
            Input.SetKey(key, true);
            Engine.Run(seconds);
            Input.SetKey(key, false);
            Frames(1);
        }

        [Fact]
        public void LoadScreenShowsTheSlotsDeletesOnAHeldSubmitAndStartsASavedGameWhereItWasSaved()
        {
            // Slot 3 (query index 2) is saved at location 1. Slot 2 is saved at location 2 with
            // 3725 s played, new game plus 2 and key item 5 active. Slot 1 is left empty.
            var pm = Boot();
            pm.currentSaveSlot = 3;
            pm.data.location = 1;
            pm.SaveGame();
            pm.currentSaveSlot = 2;
            pm.data.location = 2;
            pm.data.playtime = 3725f;
            pm.data.newGamePlus = 2;
            pm.data.activeItemsInList[5] = true;
            pm.SaveGame();
            var menu = MenuRig.MainMenuScene();
            var load = menu.loadScreen.GetComponent<LoadMenu>();
            menu.StartTheMenu();
            Engine.Run(1.1f);

            menu.OpenLoadScreen();
            Frames(1);
            // Times are shown as hours, minutes and seconds in elements 2, 1 and 0. 3725 s is 1 h
            // 2 min 5 s, giving 1, 02, 05, and an empty slot reads 0, 00, 00 with the new game
            // sprite. Each title is the locationSprites entry for the saved location.
            Assert.Equal(new[] { "0", "00", "00" }, new[] { load.slot01Time[2].text, load.slot01Time[1].text, load.slot01Time[0].text });
            Assert.Same(load.newGameSprite, load.slot01Title.sprite);
            Assert.Equal(new[] { "1", "02", "05" }, new[] { load.slot02Time[2].text, load.slot02Time[1].text, load.slot02Time[0].text });
            Assert.Same(load.locationSprites[2], load.slot02Title.sprite);
            Assert.True(load.newGamePlusMark[1].activeSelf);
            Assert.Equal("2", load.newGamePlusCounter[1].text);
            Assert.Same(load.locationSprites[1], load.slot03Title.sprite);
            Assert.False(load.newGamePlusMark[2].activeSelf);
            Assert.False(load.delete.gameObject.activeSelf); // slot 0 is empty

            // Three presses down from the first slot reach the last one at y -124, and the cursor
            // stays there. The delete prompt appears only on a filled slot.
            Hold(KeyCode.DownArrow, 0.1f);
            Hold(KeyCode.DownArrow, 0.1f);
            Hold(KeyCode.DownArrow, 0.1f); // stays on the last slot
            Assert.Equal(new Vector3(0, -124, 0), load.cursor.localPosition);
            Assert.True(load.delete.gameObject.activeSelf);
            // Right moves to delete, tinted orange (1, 0.6, 0). Holding Return for 1 s does not
            // delete, but 2.7 s deletes query index 2, redraws its row as empty, resets
            // currentSaveSlot to 0 and leaves the cursor in place.
            Hold(KeyCode.RightArrow, 0.1f);
            Assert.Equal(load.delete.color, new Color(1, 0.6f, 0, 1));
            Hold(KeyCode.Return, 1f); // let go too early
            Assert.True(pm.GetSlotExists(2));
            Hold(KeyCode.Return, 2.7f);
            Assert.False(pm.GetSlotExists(2));
            Assert.Equal("0", load.slot03Time[2].text);
            Assert.Same(load.newGameSprite, load.slot03Title.sprite);
            Assert.Equal(new Vector3(0, -124, 0), load.cursor.localPosition);
            Assert.Equal(0, pm.currentSaveSlot);

            // Up to slot 2 and Return sets currentSaveSlot to 2 and closes the load screen. After
            // 0.7 s LoadingDummy is active with the game paused.
            Hold(KeyCode.UpArrow, 0.1f);
            Input.PressKey(KeyCode.Return);
            Frames(1);
            Assert.Equal(2, pm.currentSaveSlot);
            Assert.False(load.loadScreenActive);
            Engine.Run(0.7f);
            Assert.Equal("LoadingDummy", SceneManager.GetActiveScene().name);
            Assert.True(pm.GetComponent<PauzeGame>().pauzed);

            // 2.1 s later StudyRoom01 (location 2) is active, with the player at the saved
            // position and the pause lifted. Of the key items, entry 5 is shown and entry 4 is
            // not, and playtime keeps counting from 3725.
            Engine.Run(2.1f);
            Assert.Equal("StudyRoom01", SceneManager.GetActiveScene().name);
            Assert.InRange(pm.data.playtime, 3725f, 3726f); // play time counts on
            Assert.Equal(2, pm.data.location);
            var player = GameObject.FindWithTag("Player");
            Assert.Equal(new Vector3(6.113f, 0.75f, -10.4f), player.transform.position);
            Assert.False(pm.GetComponent<PauzeGame>().pauzed);
            Assert.True(GameObject.FindWithTag("PlayerUI").GetComponent<KeyItemList>().itemsTotal[5].activeSelf);
            Assert.False(GameObject.FindWithTag("PlayerUI").GetComponent<KeyItemList>().itemsTotal[4].activeSelf);
            Assert.Empty(Debug.exceptions);
        }

        [Fact]
        public void AnEmptySlotStartsANewGameThatLoadsIntoTheStartQuestion()
        {
            // With no saves, Return on the first slot writes Slot1.sav, resets playtime from 50 to
            // 0 and clears scene progress, then passes through LoadingDummy to StartQuestion.
            var pm = Boot();
            pm.data.playtime = 50f;
            var menu = MenuRig.MainMenuScene();
            menu.StartTheMenu();
            Engine.Run(1.1f);
            menu.OpenLoadScreen();
            Frames(2);
            Input.PressKey(KeyCode.Return);
            Engine.Run(0.7f);
            Assert.True(File.Exists(Path.Combine(saveFolder, "Slot1.sav")));
            Assert.Equal("LoadingDummy", SceneManager.GetActiveScene().name);
            Engine.Run(2.1f);
            Assert.Equal("StartQuestion", SceneManager.GetActiveScene().name);
            Assert.Equal(0f, pm.data.playtime);
            Assert.Empty(pm.data.sceneProgressDictionary);
            Assert.Empty(Debug.exceptions);
        }

        [Fact]
        public void SlotsAreWrittenScrambledAndReadBackWithTheirSceneProgress()
        {
            var pm = Boot();
            // LoadGame throws FileNotFoundException while the current slot has no file.
            Assert.Throws<FileNotFoundException>(() => pm.LoadGame());
            pm.currentSaveSlot = 1;
            // SaveScene records the enemy and item flags in sceneProgressDictionary, which
            // LoadGame brings back below.
            pm.SaveScene(new[] { true, false }, new[] { false, true, true });
            pm.data.playtime = 59.9f;
            pm.SaveGame();
            var raw = File.ReadAllText(Path.Combine(saveFolder, "Slot1.sav"));
            var json = JsonUtility.ToJson(pm.data);
            // The file is the JSON of pm.data with each character raised by a repeating
            // eight-entry table, at the same length. Character 9 is json[9] + shift[1], that is
            // json[9] + 3. Only the first 16 characters are compared.
            int[] shift = { 1, 3, 2, 5, 3, 8, 6, 4 };
            Assert.Equal(json.Length, raw.Length);
            for (int i = 0; i < 16; i++) Assert.Equal(json[i] + shift[i % 8], raw[i]);

            // Loading into a fresh ProgressData restores timesSaved 1 and the scene flags.
            // Slot1.sav answers as query index 0, and 59.9 s formats as 0:00:59, whole seconds
            // only.
            pm.data = new ProgressData();
            pm.LoadGame();
            Assert.Equal(1, pm.data.timesSaved);
            Assert.Equal(new[] { true, false }, pm.data.sceneProgressDictionary[""].enemies);
            Assert.Equal(new[] { false, true, true }, pm.data.sceneProgressDictionary[""].items);
            Assert.True(pm.GetSlotExists(0));
            Assert.False(pm.GetSlotExists(1));
            Assert.Equal("0:00:59", pm.GetSlotPlaytime(0));
            Assert.Equal(0, pm.GetSlotNewGamePlus(0));

            // DeleteGame removes the current slot's file, so index 0 no longer exists.
            pm.DeleteGame();
            Assert.False(pm.GetSlotExists(0));
            Assert.Empty(Debug.exceptions);
        }
    }
}
