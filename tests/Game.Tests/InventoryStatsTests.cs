using UnityEngine;
using UnityEngine.EventSystems;
using UnityEngine.UI;
using Xunit;

namespace Game.Tests
{
    public class InventoryStatsTests : InventoryScene
    {
        /// <summary>
        /// Builds a StatsScreen on the given object: six mod labels, the last named AutoAimText, on
        /// and off markers, eight stat texts, and a character whose child model has an animator.
        /// </summary>
        StatsScreen AddStatsScreen(GameObject screen)
        {
            var stats = screen.AddComponent<StatsScreen>();
            stats.equipmentScreen = equipmentScreen;
            stats.modsText = new Transform[6];
            for (int i = 0; i < 6; i++) stats.modsText[i] = Make(i == 5 ? "AutoAimText" : "Mod" + i, parent: screen).transform;
            stats.onOff = new[] { Make("On", parent: screen), Make("Off", parent: screen) };
            stats.statsText = new Text[8];
            for (int i = 0; i < 8; i++) stats.statsText[i] = Make("Stat" + i, parent: screen).AddComponent<Text>();
            stats.character = Make("StatsCharacter", parent: screen).transform;
            Make("StatsModel", parent: stats.character.gameObject).AddComponent<Animator>();
            return Inspector.Wire(stats, props);
        }

        /// <summary>
        /// Opens the stats screen through the help tab with dodge on, autoAim 1 and 7 tooth wheels,
        /// checks the labels, switches auto aim with R, and returns with backspace.
        /// </summary>
        [Fact]
        public void TheHelpTabOpensTheStatsScreenWhoseKeySwitchesAutoAim()
        {
            BuildScene();
            var tabs = AddTabs();
            AddEquipmentButtons();
            playerUI.AddComponent<ClosetButtonsSorting>().enabled = false;
            tabs.helpScreen = Make("StatsScreen", parent: playerUI, active: false);
            var stats = AddStatsScreen(tabs.helpScreen);
            stats.makeUpMenu = AddMakeUpMenu(3, tabs.helpScreen);
            data.dodge = true;
            // autoAim 1 must show the off marker; the R press must change it to 2 and show on.
            data.autoAim = 1;
            data.currentToothWheels = 7;
            Frames(2);

            interaction.OpenMenu();
            Engine.Run(1f);
            tabs.OpenHelpMenu();
            Engine.Run(0.7f);
            Assert.True(tabs.helpScreen.activeSelf);
            Assert.False(equipmentScreen.activeSelf);
            Assert.True(stats.canControl);
            Assert.True(stats.modsText[0].gameObject.activeSelf);
            Assert.False(stats.modsText[1].gameObject.activeSelf);
            // With the first mod shown and the second hidden, the auto aim text must sit at y -158
            // - 10 = -168.
            Assert.Equal(new Vector3(16, -158 - 10, 0), stats.modsText[5].localPosition);
            Assert.True(stats.onOff[1].activeSelf);
            Assert.Equal("7", stats.statsText[2].text);

            Input.PressKey(KeyCode.R);
            Frames(1);
            Assert.Equal(2, data.autoAim);
            Assert.True(stats.onOff[0].activeSelf);
            Assert.False(stats.onOff[1].activeSelf);

            // Backspace restores the equipment screen and icon holder, selects the help button and
            // releases the lock.
            Input.PressKey(KeyCode.Backspace);
            Engine.Run(1f);
            Assert.False(tabs.helpScreen.activeSelf);
            Assert.True(equipmentScreen.activeSelf);
            Assert.True(iconHolder.activeSelf);
            Assert.Equal(tabs.helpButton, EventSystem.current.currentSelectedGameObject);
            Assert.False(equipmentMenu.buttonLock);
            NoExceptions();
        }
    
        /// <summary>
        /// Holds the axis for one frame and releases it for one, so each call is one step.
        /// </summary>
        void Push(string axis, float value)
        {
            Input.SetAxis(axis, value);
            Frames(1);
            Input.SetAxis(axis, 0f);
            Frames(1);
        }

        /// <summary>
        /// Pages a HelpScreen with keyboardAlt 1, where both Horizontal and Horizontal_WASD turn
        /// pages. Right steps 1, 2, 3, 4, right again wraps to 1, and left from 1 wraps to 4.
        /// Backspace then returns to the help tab.
        /// </summary>
        [Fact]
        public void HelpPagesTurnEitherWayAndWrapThenCancelReturnsToTheHelpTab()
        {
            BuildScene();
            var tabs = AddTabs();
            var help = Make("HelpScreen", parent: playerUI, active: false).AddComponent<HelpScreen>();
            help.equipmentScreen = equipmentScreen;
            Inspector.Wire(help, props);
            help.gameObject.SetActive(true);
            Frames(1);
            // Set after the first frame, before any input is given.
            settings.keyboardAlt = 1;
            help.canControl = true;

            Push("Horizontal", 1f);
            Assert.True(help.screen02.activeSelf);
            Assert.False(help.screen01.activeSelf);
            Push("Horizontal_WASD", 1f);
            Push("Horizontal", 1f);
            Assert.True(help.screen04.activeSelf);
            Push("Horizontal", 1f);
            Assert.True(help.screen01.activeSelf);
            Assert.False(help.screen04.activeSelf);
            Push("Horizontal_WASD", -1f);
            Assert.True(help.screen04.activeSelf);

            Input.PressKey(KeyCode.Backspace);
            Engine.Run(1f);
            Assert.False(help.gameObject.activeSelf);
            Assert.True(equipmentScreen.activeSelf);
            Assert.Equal(tabs.helpButton, EventSystem.current.currentSelectedGameObject);
            Assert.False(equipmentMenu.buttonLock);
            NoExceptions();
        }

        /// <summary>
        /// Four reward buttons of types 1 to 4. With boss02Defeated and boss04Defeated 1, only type
        /// 1 is active; its image shows the unselected sprite and its highlight uses the selected
        /// one. The later changes must turn on the other three.
        /// </summary>
        [Fact]
        public void BossRewardButtonsLightUpOnceTheirBossIsBeatenOrNewGamePlusBegins()
        {
            PersistenceRoot();
            Make("EventSystem").AddComponent<EventSystem>();
            var rewards = new BossRewardButton[4];
            for (int i = 0; i < 4; i++)
            {
                var go = Make("Reward" + (i + 1), active: false);
                go.AddComponent<Image>();
                go.AddComponent<Button>();
                rewards[i] = go.AddComponent<BossRewardButton>();
                rewards[i].buttonType = i + 1;
                rewards[i].buttonSelected = new Sprite { name = "Selected" };
                rewards[i].buttonUnselected = new Sprite { name = "Unselected" };
                // Each button is activated only after its type and sprites are set.
                go.SetActive(true);
            }
            var data = ProgressManager.instance.data;
            data.boss02Defeated = true;
            data.boss04Defeated = 1;
            Frames(1);
            Assert.True(rewards[0].buttonActive);
            Assert.Equal(rewards[0].buttonUnselected, rewards[0].GetComponent<Image>().sprite);
            Assert.Equal(rewards[0].buttonSelected, rewards[0].GetComponent<Button>().spriteState.highlightedSprite);
            Assert.False(rewards[1].buttonActive);
            Assert.False(rewards[2].buttonActive);
            Assert.False(rewards[3].buttonActive);

            // All three values change together, so this test does not tell which of them turns on
            // each of the last three buttons.
            data.boss03Defeated = true;
            data.boss04Defeated = 2;
            data.newGamePlus = 1;
            Frames(1);
            Assert.True(rewards[1].buttonActive && rewards[2].buttonActive && rewards[3].buttonActive);
            NoExceptions();
        }
    }
}
