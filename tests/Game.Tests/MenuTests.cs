/*
 * Builds the main menu, player and key config rigs in code (MenuRig) and tests the menu scripts on
 * them. The tests cover the settings buttons and their PlayerPrefs storage, key and axis
 * rebinding, and the Xbox preset and its detection at the next start. They also cover
 * language-dependent text and sprites, the auto aim question, menu button sounds, the console
 * controls picture and the fade before new game or quit. Each test starts from Boot, which makes
 * the persistence root with Settings and gives every loaded scene an event system; KeyConfigOpen
 * walks the menu on into the key config panel. Rig objects are mostly made inactive and activated
 * only once their components and fields are set.
 */
using System.Linq;
using UnityEngine;
using UnityEngine.EventSystems;
using UnityEngine.SceneManagement;
using UnityEngine.UI;
using Xunit;

namespace Game.Tests
{
    /// The parts of the menu scenes the menu scripts find; their inspector fields are filled by
    /// Inspector.Wire.
    static class MenuRig
    {
        /// <summary>
        /// A UI object with a RectTransform and an Image, left at the scene root.
        /// </summary>
        public static Image Widget(string name) => new GameObject(name, typeof(RectTransform)).AddComponent<Image>();

        /// <summary>
        /// A Text under parent, keeping its local layout. A null parent leaves it at the root.
        /// </summary>
        public static Text Label(string name, GameObject parent)
        {
            var go = new GameObject(name, typeof(RectTransform));
            if (parent != null) go.transform.SetParent(parent.transform, false);
            return go.AddComponent<Text>();
        }

        /// A key config panel: one button per action, named as its key, with its label as child 0.
        public static KeyBindScript KeyConfig(GameObject panel, MainMenu menu, PauseMenu pMenu)
        {
            // menu and pMenu tell KeyBindScript which menu owns the panel. The rigs pass one and
            // leave the other null.
            var kb = panel.AddComponent<KeyBindScript>();
            kb.menu = menu;
            kb.pMenu = pMenu;
            kb.changeable = true;
            kb.keysNames = new System.Collections.Generic.List<string>();
            kb.keyCodes = new System.Collections.Generic.List<KeyCode>();
            // Each button is a child of panel with an Image and a Button. Clicking it calls
            // ChangeAxis for Up, Down, Left and Right, and ChangeKey for the rest. It returns the
            // label, which sits under the button, so the direction buttons below are taken from
            // the label's parent.
            Text Button(string name)
            {
                var b = new GameObject(name, typeof(RectTransform));
                b.transform.SetParent(panel.transform, false);
                b.AddComponent<Image>();
                var direction = name == "Up" || name == "Down" || name == "Left" || name == "Right";
                b.AddComponent<Button>().onClick.AddListener(direction ? kb.ChangeAxis : kb.ChangeKey);
                return Label(name + "Label", b);
            }
            kb.action = Button("Action"); kb.cancel = Button("Cancel"); kb.sprint = Button("Sprint");
            kb.switchWeapon = Button("SwitchWeapon"); kb.aim = Button("Aim"); kb.submit = Button("Submit");
            kb.select = Button("Select"); kb.reload = Button("Reload"); kb.special = Button("Special");
            kb.upButton = Button("Up").transform.parent.gameObject;
            kb.downButton = Button("Down").transform.parent.gameObject;
            kb.leftButton = Button("Left").transform.parent.gameObject;
            kb.rightButton = Button("Right").transform.parent.gameObject;
            // In the order Settings.keys lists them.
            kb.buttons = new[] { kb.action, kb.cancel, kb.sprint, kb.switchWeapon, kb.aim, kb.submit, kb.select, kb.reload, kb.special };
            return kb;
        }

        /// <summary>
        /// The music player is inactive while its AudioSource and a 60 s menuSong are assigned. The
        /// main menu test expects menuSong to be the playing clip after StartTheMenu.
        /// </summary>
        public static MusicPlayer Music()
        {
            var go = new GameObject("MusicPlayer") { tag = "MusicPlayer" };
            go.SetActive(false);
            go.AddComponent<AudioSource>();
            var music = go.AddComponent<MusicPlayer>();
            music.menuSong = new AudioClip("menuSong", 60f);
            go.SetActive(true);
            return music;
        }

        /// The persistent player and its UI as a game scene holds them: the parts the pause and
        /// the loading scene reach. Scripts of other jobs only wake; they are not run.
        public class PlayerParts
        {
            public GameObject player, ui, enemy;
            public EquipmentMenu equipment;
            public Interaction interact;
            public QuickUIController quickUi;
            public TextBoxManager textBox;
            public KeyItemList keyItems;
        }

        public static PlayerParts Player()
        {
            var p = new PlayerParts();
            // FadeEffect and MusicPlayer are created only when no object with that tag exists yet.
            // The other tagged objects are made on every call.
            if (GameObject.FindWithTag("FadeEffect") == null)
                new GameObject("FadeEffect") { tag = "FadeEffect" }.AddComponent<Animator>();
            if (GameObject.FindWithTag("MusicPlayer") == null) Music();
            new GameObject("Text") { tag = "Text" }.AddComponent<Text>();
            new GameObject("AimTargeter") { tag = "AimTargeter" };
            new GameObject("Main Camera") { tag = "MainCamera" }.AddComponent<Camera>();

            // PlayerUI lives under PlayerUIHolder, which is kept across scene loads with
            // DontDestroyOnLoad.
            var holder = new GameObject("PlayerUIHolder") { tag = "PlayerUIHolder" };
            Object.DontDestroyOnLoad(holder);
            p.ui = new GameObject("PlayerUI") { tag = "PlayerUI" };
            p.ui.transform.SetParent(holder.transform, false);
            p.ui.AddComponent<AudioSource>();
            p.keyItems = p.ui.AddComponent<KeyItemList>();
            // 24 key item objects. The save test checks that entry 5 is shown after loading.
            p.keyItems.itemsTotal = Enumerable.Range(0, 24).Select(i => new GameObject("Item" + i)).ToArray();
            p.ui.AddComponent<EmblemBugFixer>();
            // A RectTransform child of parent with its local layout kept and the given active
            // state.
            GameObject Child(string name, GameObject parent, bool active = true)
            {
                var go = new GameObject(name, typeof(RectTransform));
                go.transform.SetParent(parent.transform, false);
                go.SetActive(active);
                return go;
            }
            Child("EquipmentScreen", p.ui);
            Child("EquipmentIconHolder", p.ui);
            Child("WeaponClosetScreen", p.ui);
            Child("TextHolder", p.ui).AddComponent<Text>();
            // UI_Base sits under QuickUI and starts inactive. It is activated only after the
            // player exists and both ray origins are set.
            var quick = Child("UI_Base", Child("QuickUI", p.ui), false);
            p.quickUi = quick.AddComponent<QuickUIController>();
            p.quickUi.enabled = false;

            // The player is inactive while its components are added, and each of them is disabled.
            // It is activated once the Alisa model with Head_Bone, TextManager and RayCastPoint
            // are in place.
            p.player = new GameObject("AlisaController") { tag = "Player" };
            p.player.SetActive(false);
            Object.DontDestroyOnLoad(p.player);
            var weapon = p.player.AddComponent<WeaponControl>();
            weapon.holsteredJavelin = new GameObject("HolsteredJavelin");
            weapon.enabled = false;
            p.player.AddComponent<AlisaMovement>().enabled = false;
            p.player.AddComponent<AlisaAttributes>().enabled = false;
            var alisa = new GameObject("Alisa");
            alisa.transform.SetParent(p.player.transform, false);
            alisa.AddComponent<Animator>();
            var head = new GameObject("Head_Bone");
            head.transform.SetParent(alisa.transform, false);
            var textManager = new GameObject("TextManager");
            textManager.transform.SetParent(p.player.transform, false);
            p.textBox = textManager.AddComponent<TextBoxManager>();
            p.textBox.endAtLine = 1;
            p.textBox.enabled = false;
            var ray = new GameObject("RayCastPoint") { tag = "RayCastPoint" };
            ray.transform.SetParent(p.player.transform, false);
            p.interact = ray.AddComponent<Interaction>();
            p.interact.mapScreen = new GameObject("MapScreen");
            p.interact.enabled = false;
            p.player.SetActive(true);

            p.quickUi.rayOriginMelee = head.transform;
            p.quickUi.rayOriginFireBall = p.player.transform;
            quick.SetActive(true);

            // EquipmentMenu goes on PlayerUI along with its Canvas and three hidden backgrounds.
            p.equipment = p.ui.AddComponent<EquipmentMenu>();
            p.equipment.playerUI = p.ui.AddComponent<Canvas>();
            p.equipment.equipmentMenuBackground = Child("EquipmentBackground", p.ui, false);
            p.equipment.keyMenuBackground = Child("KeyBackground", p.ui, false);
            p.equipment.statsMenuBackground = Child("StatsBackground", p.ui, false);

            // A disabled enemy tagged Enemy, whose pauzed flag the pause tests read.
            p.enemy = new GameObject("Enemy") { tag = "Enemy" };
            p.enemy.AddComponent<EnemyController>().enabled = false;
            return p;
        }

        /// The MainMenu scene: its controller with the load screen and the key config panel.
        public static MainMenu MainMenuScene()
        {
            // The controller stays inactive until every part is wired.
            var go = new GameObject("MainMenuController");
            go.SetActive(false);
            go.AddComponent<AudioSource>();
            var menu = go.AddComponent<MainMenu>();
            // The menu's own FadeEffect animator and music player. The new game and quit test
            // reads Fade on this animator.
            menu.fadeImage = new GameObject("FadeEffect") { tag = "FadeEffect" };
            menu.fadeImage.AddComponent<Animator>();
            menu.musicPlayer = Music();
            menu.loadScreen = new GameObject("LoadScreen");
            menu.loadScreen.SetActive(false);
            var load = menu.loadScreen.AddComponent<LoadMenu>();
            load.menu = menu;
            // The load screen is wired first. Its cursor and hold bar are then replaced with
            // RectTransform-backed objects, and every new game plus mark starts hidden.
            Inspector.Wire(load);
            load.cursor = new GameObject("Cursor", typeof(RectTransform)).transform;
            load.deleteHoldBar = Widget("DeleteHoldBar");
            foreach (var mark in load.newGamePlusMark) mark.SetActive(false);
            menu.customBackground = new GameObject("CustomBackground");
            menu.customBackground.SetActive(false);
            KeyConfig(menu.customBackground, menu, null);
            // Made before Inspector.Wire(menu), with a LanguageChangingSprite. The console test
            // checks that its sprites are entries of menu.lang01 and lang02.
            menu.buttonConfigButton = Widget("ButtonConfigButton").gameObject;
            menu.buttonConfigButton.AddComponent<Button>();
            menu.buttonConfigButton.AddComponent<LanguageChangingSprite>();
            Inspector.Wire(menu);
            // The sub-menus, the settings panels and every console controls picture start hidden,
            // leaving only the top-level buttons.
            foreach (var hidden in new[] { menu.prologueButton, menu.chapterButton, menu.gameSettingsButton, menu.buttonConfigButton,
                menu.gameSettingsBackground, menu.ButtonConfigBackground, menu.xboxButton, menu.xboxBackground }.Concat(menu.consoleControlsScreen))
                hidden.SetActive(false);
            go.SetActive(true);
            return menu;
        }
    }

    public class MenuTests : EngineTest
    {
        static Settings Boot()
        {
            new GameObject("EventSystem").AddComponent<EventSystem>();
            // Every scene has its own event system.
            SceneManager.sceneLoaded += (scene, mode) => new GameObject("EventSystem").AddComponent<EventSystem>();
            // Settings sit on the persistence root. One frame lets them read PlayerPrefs and apply
            // before the test looks.
            var settings = PersistenceRoot().GetComponent<Settings>();
            Frames(1);
            return settings;
        }

        /// The main menu with its key config panel open, as the settings and controls buttons leave it.
        static MainMenu KeyConfigOpen()
        {
            // The tests wait 1.1 s after StartTheMenu before using the menu. SettingButton and
            // then ButtonConfigButton open the panel, and one frame lets it start.
            var menu = MenuRig.MainMenuScene();
            menu.StartTheMenu();
            Engine.Run(1.1f);
            menu.SettingButton();
            menu.ButtonConfigButton();
            Frames(1);
            return menu;
        }

        static GameObject Selected => EventSystem.current.currentSelectedGameObject;

        [Fact]
        public void MainMenuButtonsOpenEachLevelChangeEverySettingAndStartThePrologue()
        {
            var settings = Boot();
            var menu = MenuRig.MainMenuScene();
            menu.StartTheMenu();
            Engine.Run(1.1f);
            Assert.Same(menu.musicPlayer.menuSong, menu.musicPlayer.audioSource.clip);

            // Start shows the prologue and chapter buttons with the prologue selected. Escape
            // returns to the top level.
            menu.StartGameFromButton();
            Assert.True(menu.prologueButton.activeSelf && menu.chapterButton.activeSelf);
            Assert.Same(menu.prologueButton, Selected);
            Press(KeyCode.Escape);
            Assert.True(menu.newGameButton.activeSelf);
            Assert.False(menu.prologueButton.activeSelf);

            menu.SettingButton();
            Assert.Same(menu.gameSettingsButton, Selected);
            menu.GameSettingsButton();
            Assert.True(menu.gameSettingsBackground.activeSelf);
            Assert.Same(menu.vsyncButton, Selected);
            // One step per setting: language 0 to 1 shows the french sprite, resolution 1 gives a
            // 600 px height, musicVolume reaches 3 and shows vol[3], and fullscreen turns off on
            // both Settings and Screen.
            foreach (var press in new System.Action[] { menu.VsyncButton, menu.FPSButton, menu.TipsButton, menu.FullscreenButton,
                menu.LanguageButton, menu.VoiceButton, menu.ResolutionButton, menu.RenderButton, menu.MusicVolumeButton, menu.ControlTypeButton })
            {
                press();
                press(); // the same press again within 0.1 s is dropped
                Engine.Run(0.2f);
            }
            Assert.False(settings.vsync);
            Assert.True(settings.showFPS);
            Assert.False(settings.showTips);
            Assert.False(Screen.fullScreen);
            Assert.False(settings.fullscreen);
            Assert.Equal(1, settings.language);
            Assert.Equal(1, settings.voice);
            Assert.Equal(1, settings.resolution);
            Assert.True(settings.rendering);
            Assert.Equal(3, settings.musicVolume);
            Assert.True(settings.controlType);
            Assert.Equal(0, QualitySettings.vSyncCount);
            Assert.Equal(600, Screen.height);
            Assert.True(menu.FPSDot.activeSelf);
            Assert.False(menu.vsyncDot.activeSelf || menu.tipsDot.activeSelf || menu.fullscreenDot.activeSelf);
            Assert.Same(menu.french, menu.languageText.GetComponent<Image>().sprite);
            Assert.Same(menu.off, menu.voiceText.GetComponent<Image>().sprite);
            Assert.Same(menu.r600p, menu.resolutionText.sprite);
            Assert.Same(menu.modern, menu.controlText.sprite);
            Assert.Same(menu.x2, menu.renderText.sprite);
            Assert.Same(menu.vol[3], menu.musicPercentage.sprite);

            // Escape leaves the settings panel, reselects its button and stores Language,
            // MusicVolume and VSync in PlayerPrefs.
            Press(KeyCode.Escape);
            Assert.False(menu.gameSettingsBackground.activeSelf);
            Assert.Same(menu.gameSettingsButton, Selected);
            Assert.Equal(1, PlayerPrefs.GetInt("Language"));
            Assert.Equal(3, PlayerPrefs.GetInt("MusicVolume"));
            Assert.Equal(0, PlayerPrefs.GetInt("VSync"));

            // Controls opens the button config background and the custom panel with customButton
            // selected. Two Escapes climb back to the config button and then to the top level.
            menu.ButtonConfigButton();
            Assert.True(menu.ButtonConfigBackground.activeSelf && menu.customBackground.activeSelf);
            Assert.Same(menu.customButton, Selected);
            Press(KeyCode.Escape);
            Assert.False(menu.ButtonConfigBackground.activeSelf);
            Assert.Same(menu.buttonConfigButton, Selected);
            Press(KeyCode.Escape);
            Assert.Same(menu.settingsButton, Selected);
            Assert.True(menu.newGameButton.activeSelf && menu.quitButton.activeSelf);

            // The load screen locks the menu until Escape closes it and reselects New Game.
            menu.OpenLoadScreen();
            Assert.True(menu.loadScreen.activeSelf && menu.locked);
            Frames(1);
            Press(KeyCode.Escape);
            Assert.False(menu.loadScreen.activeSelf || menu.locked);
            Assert.Same(menu.newGameButton, Selected);

            // Prologue reaches StoryIntroVideo within 2.1 s.
            menu.PrologueButton();
            Engine.Run(2.1f);
            Assert.Equal("StoryIntroVideo", SceneManager.GetActiveScene().name);
            Assert.Empty(Debug.exceptions);
        }
        [Fact]
        public void SettingsLoadFromPrefsWrapApplyAndSaveThePresets()
        {
            // Prefs are written before Boot, so Settings reads them at start. Language and volume
            // come through as 2, Action becomes K and Cancel keeps the Backspace default. Axis
            // numbers 6 and -7 become 6thAxis and 7thAxis, VSync 0 gives vSyncCount 0 with a 240
            // fps target, and Resolution 3 gives 960x720.
            PlayerPrefs.SetInt("VSync", 0);
            PlayerPrefs.SetInt("Resolution", 3);
            PlayerPrefs.SetInt("Language", 2);
            PlayerPrefs.SetInt("MusicVolume", 2);
            PlayerPrefs.SetString("Action", "K");
            PlayerPrefs.SetInt("HorizontalAxis", 6);
            PlayerPrefs.SetInt("VerticalAxis", -7);
            var settings = Boot();
            Assert.Equal(2, settings.language);
            Assert.Equal(2, settings.musicVolume);
            Assert.True(settings.showTips);
            Assert.Equal(KeyCode.K, settings.keys["Action"]);
            Assert.Equal(KeyCode.Backspace, settings.keys["Cancel"]);
            Assert.Equal("6thAxis", settings.customHorizontalAxis);
            Assert.Equal("7thAxis", settings.customVerticalAxis);
            Assert.Equal(0, QualitySettings.vSyncCount);
            Assert.Equal(240, Application.targetFrameRate);
            Assert.Equal((960, 720), (Screen.width, Screen.height));

            // Out-of-range values wrap on the next frame: language 4 and voice 2 go to 0,
            // resolution 10 to 0 (480 high) and musicVolume -1 to 4. vsync true sets vSyncCount to
            // 1.
            settings.language = 4; settings.voice = 2; settings.resolution = 10; settings.musicVolume = -1; settings.vsync = true;
            Frames(1);
            Assert.Equal((0, 0, 0, 4), (settings.language, settings.voice, settings.resolution, settings.musicVolume));
            Assert.Equal(1, QualitySettings.vSyncCount);
            Assert.Equal(480, Screen.height);

            // SaveSettings writes the wrapped values along with the key bindings.
            settings.SaveSettings();
            Assert.Equal(1, PlayerPrefs.GetInt("VSync"));
            Assert.Equal(4, PlayerPrefs.GetInt("MusicVolume"));
            Assert.Equal("K", PlayerPrefs.GetString("Action"));

            // The Xbox preset sets buttonMapping 1 and writes its buttons and axes, storing Reload
            // as None. The default preset then rewrites the keys but not the axes.
            settings.StartSetToXbox();
            Assert.Equal(1, settings.buttonMapping);
            Assert.Equal("JoystickButton1", PlayerPrefs.GetString("Cancel"));
            Assert.Equal("JoystickButton3", PlayerPrefs.GetString("SwitchWeapon"));
            Assert.Equal("None", PlayerPrefs.GetString("Reload"));
            Assert.Equal((1, -2), (PlayerPrefs.GetInt("HorizontalAxis"), PlayerPrefs.GetInt("VerticalAxis")));

            settings.StartSetToDefault();
            Assert.Equal("LeftControl", PlayerPrefs.GetString("Action"));
            Assert.Equal("Tab", PlayerPrefs.GetString("SwitchWeapon"));
            Assert.Equal(1, PlayerPrefs.GetInt("HorizontalAxis")); // the axes are left alone
            Assert.Empty(Debug.exceptions);
        }

        [Theory]
        [InlineData(false, false)]
        [InlineData(true, true)]
        public void TheSavedXboxPresetIsRecognisedOnTheNextStart(bool dpad, bool xboxType)
        {
            // Saves the Xbox preset, with the d-pad axes in the second case, then resets the
            // engine. A fresh Settings starts at buttonMapping 0 until CheckControlType recognises
            // the saved preset, and xboxType is true only with the d-pad.
            var settings = Boot();
            settings.StartSetToXbox();
            if (dpad) { settings.SetDpad(); settings.SaveAxis(); }

            Engine.Reset();
            settings = Boot();
            Assert.Equal(0, settings.buttonMapping);
            settings.CheckControlType();
            Assert.Equal(1, settings.buttonMapping);
            Assert.Equal(xboxType, settings.xboxType);
        }

        [Fact]
        public void LanguageTextSpriteAndArrowFollowTheLanguage()
        {
            var settings = Boot();
            // Language 3 chooses the japanese string and font, the japanese sprite and its
            // highlight, and arrow posX[3], which is 40.
            settings.language = 3;
            var go = new GameObject("Label", typeof(RectTransform));
            go.SetActive(false);
            var text = go.AddComponent<Text>();
            var words = go.AddComponent<LanguageChangeText>();
            words.english = "Start"; words.french = "Commencer"; words.italian = "Inizia"; words.japanese = "スタート";
            words.englishFont = new Font("latin"); words.japaneseFont = new Font("kana");
            var img = new GameObject("Sign", typeof(RectTransform));
            img.SetActive(false);
            img.AddComponent<Image>();
            var button = img.AddComponent<Button>();
            var sprite = Inspector.Wire(img.AddComponent<LanguageChangingSprite>());
            sprite.isButton = true;
            var arrow = new GameObject("Arrow").AddComponent<SettingsButtonArrow>();
            arrow.posX = new[] { 10f, 20f, 30f, 40f };
            go.SetActive(true);
            img.SetActive(true);
            Frames(2);
            Assert.Equal("スタート", text.text);
            Assert.Same(words.japaneseFont, text.font);
            Assert.Same(sprite.japanese, button.image.sprite);
            Assert.Same(sprite.highlightJapanese, button.spriteState.highlightedSprite);
            Assert.Equal(40f, arrow.transform.localPosition.x);

            // Switching to language 1 moves the sprite and the arrow (posX[1], 20) on the next
            // frame.
            settings.language = 1;
            Frames(1);
            Assert.Same(sprite.french, button.image.sprite);
            Assert.Same(sprite.highlightFrench, button.spriteState.highlightedSprite);
            Assert.Equal(20f, arrow.transform.localPosition.x);
            Assert.Equal("スタート", text.text); // the text is set once, at Start
            Assert.Empty(Debug.exceptions);
        }
        /// Selects a key config button and submits it, then waits out the 0.1 s before binding.
        static void StartBinding(Text label)
        {
            EventSystem.current.SetSelectedGameObject(label.transform.parent.gameObject);
            Frames(1);
            Press(KeyCode.Return);
            Assert.Equal("...", label.text);
            Engine.Run(0.15f);
        }

        [Fact]
        public void KeyConfigRebindsKeysPadButtonsAndAxesAndSavesOnLeaving()
        {
            var settings = Boot();
            var menu = KeyConfigOpen();
            var kb = menu.customBackground.GetComponent<KeyBindScript>();
            // The defaults before any rebinding: Action shows LeftControl and the left axis shows
            // Arrow Left.
            Assert.Equal("LeftControl", kb.action.text);
            Assert.Equal("Arrow Left", kb.leftButton.GetComponentInChildren<Text>().text);

            // K binds Action. 0.15 s later the action button is selected again, and neither
            // buttonPushed nor menu.locked is set.
            StartBinding(kb.action);
            Press(KeyCode.K);
            Assert.Equal(KeyCode.K, settings.keys["Action"]);
            Assert.Equal("K", kb.action.text);
            Engine.Run(0.15f);
            Assert.Same(kb.action.transform.parent.gameObject, Selected);
            Assert.False(kb.buttonPushed || menu.locked);

            StartBinding(kb.sprint);
            Press(KeyCode.K); // taken: Action is cleared
            Engine.Run(0.15f);
            Assert.Equal(KeyCode.K, settings.keys["Sprint"]);
            Assert.Equal(KeyCode.None, settings.keys["Action"]);
            Assert.Equal("None", kb.action.text);
            Press(KeyCode.Escape); // an unbound action keeps the config open
            // The refusal plays the menu's errorSound.
            Assert.Same(menu.errorSound, menu.GetComponent<AudioSource>().lastOneShot);
            Assert.True(menu.ButtonConfigBackground.activeSelf);

            // A pad button binds like a key and is labelled JS_Button3 in white.
            StartBinding(kb.action);
            Press(KeyCode.JoystickButton3);
            Engine.Run(0.15f);
            Assert.Equal(KeyCode.JoystickButton3, settings.keys["Action"]);
            Assert.Equal("JS_Button3", kb.action.text);
            Assert.Equal(Color.white, kb.action.color);

            // LeftShift is labelled with a space, as Left Shift.
            StartBinding(kb.aim);
            Press(KeyCode.LeftShift);
            Engine.Run(0.15f);
            Assert.Equal(KeyCode.LeftShift, settings.keys["Aim"]);
            Assert.Equal("Left Shift", kb.aim.text);

            StartBinding(kb.reload);
            Press(KeyCode.Escape); // Escape while binding unbinds
            Engine.Run(0.15f);
            Assert.Equal(KeyCode.None, settings.keys["Reload"]);
            Assert.Equal("None", kb.reload.text);
            Assert.True(menu.ButtonConfigBackground.activeSelf);

            // Pushing 1stAxis positive while Left is binding stores horizontalAxis -1. Left is
            // labelled 1st Axis + and Right the opposite sign.
            var left = kb.leftButton.GetComponentInChildren<Text>();
            StartBinding(left);
            Input.SetAxis("1stAxis", 1f);
            Frames(1);
            Input.ClearAxis("1stAxis");
            Engine.Run(0.15f);
            Assert.Equal(-1, settings.horizontalAxis);
            Assert.Equal("1st Axis +", left.text);
            Assert.Equal("1st Axis -", kb.rightButton.GetComponentInChildren<Text>().text);

            // W on Reload and D on Special, then A on Left, switch to WASD: keyboardAlt becomes 1,
            // both axes are cleared and Up reads W. Reload and Special, bound to W and D just
            // before, are cleared.
            StartBinding(kb.reload);
            Press(KeyCode.W);
            Engine.Run(0.15f);
            StartBinding(kb.special);
            Press(KeyCode.D);
            Engine.Run(0.15f);
            StartBinding(kb.leftButton.GetComponentInChildren<Text>());
            Input.SetKey(KeyCode.A, true); // WASD
            Frames(1);
            Input.SetKey(KeyCode.A, false);
            Engine.Run(0.15f);
            Assert.Equal((1, 0, 0), (settings.keyboardAlt, settings.horizontalAxis, settings.verticalAxis));
            Assert.Equal("W", kb.upButton.GetComponentInChildren<Text>().text);
            Assert.Equal((KeyCode.None, KeyCode.None), (settings.keys["Reload"], settings.keys["Special"]));
            // RefreshButtons relabels from the stored key names, so Action now reads
            // JoystickButton3 rather than JS_Button3.
            kb.RefreshButtons();
            Assert.Equal("JoystickButton3", kb.action.text);

            // Leaving the panel saves each binding as its KeyCode name, along with KeyboardAlt.
            Press(KeyCode.Escape);
            Assert.False(menu.ButtonConfigBackground.activeSelf);
            Assert.Equal("JoystickButton3", PlayerPrefs.GetString("Action"));
            Assert.Equal("K", PlayerPrefs.GetString("Sprint"));
            Assert.Equal("LeftShift", PlayerPrefs.GetString("Aim"));
            Assert.Equal(1, PlayerPrefs.GetInt("KeyboardAlt"));

            // ResetToDefault restores the keys, keyboardAlt and both axes, and relabels the
            // buttons.
            kb.ResetToDefault();
            Assert.Equal(KeyCode.LeftControl, settings.keys["Action"]);
            Assert.Equal(KeyCode.R, settings.keys["Reload"]);
            Assert.Equal((0, 0, 0), (settings.keyboardAlt, settings.horizontalAxis, settings.verticalAxis));
            Assert.Equal("LeftControl", kb.action.text);
            Assert.Equal("Arrow Up", kb.upButton.GetComponentInChildren<Text>().text);
            Assert.Empty(Debug.exceptions);
        }
        [Fact]
        public void XboxPresetLabelsItsButtonsAndTheControlsButtonSwitchesViewAndPad()
        {
            var settings = Boot();
            var menu = KeyConfigOpen();
            var kb = menu.customBackground.GetComponent<KeyBindScript>();
            // The preset binds Cancel, Sprint and SwitchWeapon to pad buttons 1 to 3 and labels Up
            // as 2ndAxis-.
            menu.SetDefaultXboxControls(); // the preset button on the key config panel
            Assert.Equal(1, settings.buttonMapping);
            Assert.Equal((KeyCode.JoystickButton1, "JS_Button1"), (settings.keys["Cancel"], kb.cancel.text));
            Assert.Equal((KeyCode.JoystickButton2, "JS_Button2"), (settings.keys["Sprint"], kb.sprint.text));
            Assert.Equal((KeyCode.JoystickButton3, "JS_Button3"), (settings.keys["SwitchWeapon"], kb.switchWeapon.text));
            Assert.Equal("2ndAxis-", kb.upButton.GetComponentInChildren<Text>().text);
            Press(KeyCode.Escape);
            Assert.Equal("JoystickButton1", PlayerPrefs.GetString("Cancel"));

            // With buttonMapping back at 0, Controls opens the Xbox picture instead of the custom
            // panel. After a frame the Xbox button is tinted (0, 236, 41).
            settings.buttonMapping = 0; // as on the next start
            menu.ButtonConfigButton();
            Assert.True(menu.xboxBackground.activeSelf);
            Assert.False(menu.customBackground.activeSelf);
            Assert.Same(menu.xboxButton, Selected);
            Frames(1);
            Assert.Equal(new Color32(0, 236, 41, 255), (Color32)menu.xboxButton.GetComponent<Image>().color);

            // The controller type switch: holding Right for three frames switches once, to layout
            // B with axes 6 and 7.
            var pad = menu.controllerTypeButton.AddComponent<ControlsMenuType>();
            pad.mainMenu = menu;
            pad.xboxControllerType = true;
            pad.audioSource = menu.GetComponent<AudioSource>();
            EventSystem.current.SetSelectedGameObject(menu.controllerTypeButton);
            Frames(2);
            Input.SetKey(KeyCode.RightArrow, true);
            Frames(3); // held: one switch
            Input.SetKey(KeyCode.RightArrow, false);
            Frames(1);
            Assert.True(settings.xboxType);
            Assert.Equal((6, 7), (settings.horizontalAxis, settings.verticalAxis));
            Assert.True(menu.typeB.activeSelf && menu.lineB.activeSelf);
            Assert.False(menu.typeA.activeSelf);

            var view = menu.xboxButton.AddComponent<ControlsMenuType>();
            view.mainMenu = menu;
            view.audioSource = menu.GetComponent<AudioSource>();
            EventSystem.current.SetSelectedGameObject(menu.xboxButton);
            Frames(2);
            Input.PressKey(KeyCode.LeftArrow); // no Xbox pad: nothing changes
            Frames(2);
            Assert.True(menu.xboxBackground.activeSelf);
            // Once a joystick with an Xbox name is reported, Left moves to the custom panel with
            // noControllerOverlay shown and customButton selected.
            Input.SetJoystickNames("Controller (Xbox One For Windows)");
            Input.PressKey(KeyCode.LeftArrow);
            Frames(2);
            Assert.True(menu.customBackground.activeSelf && menu.noControllerOverlay.activeSelf);
            Assert.False(menu.xboxBackground.activeSelf);
            Assert.Same(menu.customButton, Selected);
            Assert.Empty(Debug.exceptions);
        }

        [Theory]
        [InlineData(false)]
        [InlineData(true)]
        public void NewGameAndQuitFadeOutFirstAndTakeOnePress(bool quit)
        {
            Boot();
            var menu = MenuRig.MainMenuScene();
            menu.StartTheMenu();
            Engine.Run(1.1f);
            // Either button starts the fade, and the Prologue press that follows is not taken. At
            // 1.5 s neither a scene load nor a quit has happened. By 2.1 s new game has loaded
            // Stockroom01, or quit has been requested.
            if (quit) menu.QuitButton(); else menu.NewGameButton();
            menu.PrologueButton();
            Assert.True(menu.fadeImage.GetComponent<Animator>().GetBool("Fade"));
            Engine.Run(1.5f);
            Assert.False(Application.quitRequested);
            Assert.Equal("", SceneManager.GetActiveScene().name);
            Engine.Run(0.6f);
            Assert.Equal(quit ? "" : "Stockroom01", SceneManager.GetActiveScene().name);
            Assert.Equal(quit, Application.quitRequested);
            Application.quitRequested = false;
            Assert.Empty(Debug.exceptions);
        }

        [Theory]
        [InlineData(0f, 0, true)]
        [InlineData(0f, 0, false)]
        [InlineData(10f, 0, false)]
        [InlineData(0f, 1, false)]
        public void AutoAimQuestionAsksOnlyOnAFreshFirstRun(float playtime, int newGamePlus, bool yes)
        {
            Boot();
            var pm = ProgressManager.instance;
            pm.currentSaveSlot = 1;
            pm.data.playtime = playtime;
            pm.data.newGamePlus = newGamePlus;
            pm.data.location = 3;
            var go = new GameObject("AutoAimQuestion");
            go.SetActive(false);
            var question = Inspector.Wire(go.AddComponent<AutoAimQuestion>());
            question.bg.SetActive(false);
            go.SetActive(true);
            Engine.Run(0.7f);
            // The question shows only when playtime is 0 and newGamePlus is 0. In every other case
            // the game goes straight to StoryIntroVideo within 0.7 s, with No selected first when
            // it does ask.
            bool asked = playtime <= 0 && newGamePlus == 0;
            Assert.Equal(asked ? "" : "StoryIntroVideo", SceneManager.GetActiveScene().name);
            if (!asked) return;
            Assert.True(question.bg.activeSelf);
            Assert.Same(question.noButton, Selected);

            // Either answer loads StoryIntroVideo and sets location to 0. Yes also sets autoAim to
            // 2, startWithAutoAim and one implanted mod, and saves: currentSaveSlot 1 appears as
            // query index 0.
            if (yes) question.YesButton(); else question.NoButton();
            Frames(1);
            Assert.Equal("StoryIntroVideo", SceneManager.GetActiveScene().name);
            Assert.Equal(0, pm.data.location);
            Assert.Equal(yes ? 2 : 0, pm.data.autoAim);
            Assert.Equal(yes, pm.data.startWithAutoAim);
            Assert.Equal(yes ? 1 : 0, pm.data.modsImplanted);
            Assert.Equal(yes, pm.GetSlotExists(0));
            Assert.Empty(Debug.exceptions);
        }
        [Fact]
        public void MenuButtonsSoundOnlyWhenReachedByDirectionAndShowTheirArrows()
        {
            Boot();
            var source = new GameObject("Sounds").AddComponent<AudioSource>();
            var clip = new AudioClip("move", 0.1f);
            // Each item is inactive while its audio source, move clip and arrows are set.
            MainMenuButton Item(string name, float y)
            {
                var go = new GameObject(name, typeof(RectTransform));
                go.SetActive(false);
                go.transform.position = new Vector3(0, y, 0);
                go.AddComponent<Image>();
                go.AddComponent<Button>();
                var b = go.AddComponent<MainMenuButton>();
                b.audioSource = source;
                b.moveSelected = clip;
                b.isButtonSettingsThing = true;
                b.arrowsStuff = new GameObject(name + "Arrows");
                go.SetActive(true);
                return b;
            }
            // Below sits one unit under Top, so DownArrow moves from Top to Below.
            var top = Item("Top", 0);
            var below = Item("Below", -1);
            EventSystem.current.SetSelectedGameObject(top.gameObject);
            Frames(1);
            // Selecting Top directly plays no sound but shows its arrows. Reaching Below by
            // DownArrow plays one move sound, and the arrows follow a frame later.
            Assert.Empty(source.oneShots);
            Assert.True(top.arrowsStuff.activeSelf);
            Press(KeyCode.DownArrow);
            Assert.Same(below.gameObject, Selected);
            Assert.Single(source.oneShots);
            Frames(1);
            Assert.True(below.arrowsStuff.activeSelf);
            Assert.False(top.arrowsStuff.activeSelf);
            Assert.Empty(Debug.exceptions);
        }

        [Fact]
        public void OnAConsoleTheControlsButtonOpensItsFixedLayoutPicture()
        {
            var settings = Boot();
            // consoleType 2 is set before the menu is built. Controls then opens
            // consoleControlsScreen[1] instead of the config panel, Escape closes it, and a second
            // Escape after 0.15 s returns to the top level.
            settings.consoleType = 2;
            var menu = MenuRig.MainMenuScene();
            var lang = menu.buttonConfigButton.GetComponent<LanguageChangingSprite>();
            Assert.Same(menu.lang01[3], lang.japanese);
            Assert.Same(menu.lang02[0], lang.highlightEnglish);
            menu.StartTheMenu();
            Engine.Run(1.1f);
            menu.SettingButton();
            menu.ButtonConfigButton();
            Assert.True(menu.consoleControlsScreen[1].activeSelf);
            Assert.False(menu.ButtonConfigBackground.activeSelf);
            Press(KeyCode.Escape);
            Assert.False(menu.consoleControlsScreen[1].activeSelf);
            Assert.Same(menu.buttonConfigButton, Selected);
            Press(KeyCode.Escape); // the same press is not taken again for 0.1 s
            Assert.True(menu.gameSettingsButton.activeSelf);
            Engine.Run(0.15f);
            Press(KeyCode.Escape);
            Assert.True(menu.newGameButton.activeSelf);
            Assert.Empty(Debug.exceptions);
        }
    }
}
