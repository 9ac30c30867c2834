/*
 * Tests the in-game pause menu on a scene built by Scene(): the MenuRig player rig, with a
 * PauseMenu parented under the player UI and registered with EquipmentMenu. Escape opens the menu
 * and freezes the player, enemy, interaction and UI pieces. Escape inside the settings or key
 * config sub-panel closes only that panel, stores its values and reselects its button. Resume or a
 * last Escape restores control, while Quit fades out to the splash scene and removes the
 * persistent objects. The last test calls PauzeGame directly to compare its hard pause with its
 * soft pause.
 */
using UnityEngine;
using UnityEngine.EventSystems;
using UnityEngine.SceneManagement;
using UnityEngine.UI;
using Xunit;

namespace Game.Tests
{
    public class MenuPauseTests : EngineTest
    {
        /// <summary>
        /// The object selected by whichever event system is current.
        /// </summary>
        static GameObject Selected => EventSystem.current.currentSelectedGameObject;

        /// A game scene with the player, its UI and the pause menu under it.
        static (Settings, MenuRig.PlayerParts, PauseMenu) Scene()
        {
            // One event system for the starting scene, and a fresh one for every scene loaded
            // later.
            new GameObject("EventSystem").AddComponent<EventSystem>();
            SceneManager.sceneLoaded += (scene, mode) => new GameObject("EventSystem").AddComponent<EventSystem>();
            // The persistence root carries Settings. One frame lets it start before the player rig
            // is built.
            var settings = PersistenceRoot().GetComponent<Settings>();
            Frames(1);
            var parts = MenuRig.Player();
            // The pause menu object is made inactive before PauseMenu is added, and stays hidden
            // until Escape opens it.
            var go = new GameObject("PauseMenu");
            go.transform.SetParent(parts.ui.transform, false);
            go.SetActive(false);
            var pause = go.AddComponent<PauseMenu>();
            pause.customBackground = new GameObject("CustomBackground");
            pause.customBackground.transform.SetParent(go.transform, false);
            pause.customBackground.SetActive(false);
            // A key config panel whose KeyBindScript reports to this pause menu, with no main
            // menu.
            MenuRig.KeyConfig(pause.customBackground, null, pause);
            // Uses the FadeEffect animator that MenuRig.Player creates when none exists. The quit
            // test reads its Fade flag.
            pause.fadeEffect = GameObject.FindWithTag("FadeEffect").GetComponent<Animator>();
            Inspector.Wire(pause);
            // After wiring, the sub-panels and Xbox pieces are hidden, so opening the menu shows
            // only its top level.
            foreach (var hidden in new[] { pause.gameSettingsBackground, pause.ButtonConfigBackground, pause.xboxButton, pause.xboxBackground })
                hidden.SetActive(false);
            // EquipmentMenu toggles this object as its pause menu and selects resumeButton.
            // canOpenMenu has to be true for Escape to open it.
            parts.equipment.pauseMenu = go;
            parts.equipment.resumeButton = pause.resumeButton;
            parts.equipment.canOpenMenu = true;
            Frames(2);
            return (settings, parts, pause);
        }

        [Fact]
        public void EscapePausesEverythingTheMenuChangesSettingsAndKeysAndEscapeResumes()
        {
            var (settings, parts, pause) = Scene();
            var pauze = ProgressManager.instance.GetComponent<PauzeGame>();
            var kb = pause.customBackground.GetComponent<KeyBindScript>();
            // Escape opens the menu and selects Resume. In the same frame it pauses PauzeGame and
            // the enemy, disables movement, weapons and interaction, freezes the player animator
            // and sends the quick UI back. The tip box stops only after two more frames.
            Press(KeyCode.Escape);
            Assert.True(pause.gameObject.activeSelf);
            Assert.True(parts.equipment.pauseMenuIsActive);
            Assert.Same(pause.resumeButton, Selected);
            Assert.True(pauze.pauzed);
            Assert.True(parts.enemy.GetComponent<EnemyController>().pauzed);
            Assert.True(parts.player.GetComponent<AlisaMovement>().disabled);
            Assert.True(parts.player.GetComponent<WeaponControl>().disabled);
            Assert.True(parts.interact.disabled);
            Assert.True(parts.player.GetComponent<AlisaAttributes>().animPaused);
            Assert.True(parts.quickUi.returningPos);
            Frames(2);
            Assert.True(parts.textBox.stopTip01);

            // Each settings button is pressed twice with no time between, then 0.2 s runs. Only
            // the first press counts, so each setting moves one step: vsync goes off, voice goes
            // to 1 and musicVolume to 3.
            pause.GameSettingsButton();
            Assert.True(pause.gameSettingsBackground.activeSelf);
            Assert.Same(pause.vsyncButton, Selected);
            foreach (var press in new System.Action[] { pause.VsyncButton, pause.FPSButton, pause.TipsButton, pause.VoiceButton,
                pause.RenderButton, pause.MusicVolumeButton, pause.ControlTypeButton })
            {
                press();
                press();
                Engine.Run(0.2f);
            }
            Assert.Equal((false, true, false, 1, true, 3, true),
                (settings.vsync, settings.showFPS, settings.showTips, settings.voice, settings.rendering, settings.musicVolume, settings.controlType));
            Assert.Same(pause.off, pause.voiceText.GetComponent<Image>().sprite);
            Assert.Same(pause.x2, pause.renderText.sprite);
            Assert.Same(pause.vol[3], pause.musicPercentage.sprite);
            // Escape inside the settings panel closes only that panel and reselects its button. It
            // also writes the settings to PlayerPrefs, which is why VSync reads 0.
            Press(KeyCode.Escape);
            Assert.True(pause.gameObject.activeSelf);
            Assert.False(pause.gameSettingsBackground.activeSelf);
            Assert.Same(pause.gameSettingsButton, Selected);
            Assert.Equal(0, PlayerPrefs.GetInt("VSync"));

            // In the key config panel, Return on the action button starts a binding, and K pressed
            // 0.15 s later binds it. The Xbox preset then relabels cancel and sprint as pad
            // buttons.
            pause.ButtonConfigButton();
            Frames(1);
            Assert.True(pause.customBackground.activeSelf);
            EventSystem.current.SetSelectedGameObject(kb.action.transform.parent.gameObject);
            Frames(1);
            Press(KeyCode.Return);
            Engine.Run(0.15f);
            Press(KeyCode.K);
            Engine.Run(0.15f);
            Assert.Equal("K", kb.action.text);
            pause.SetDefaultXboxControls();
            Assert.Equal("JS_Button1", kb.cancel.text);
            Assert.Equal("JS_Button2", kb.sprint.text);
            // Leaving the panel saves the bindings. Action is stored as JoystickButton0 from the
            // preset, replacing the K bound just before.
            Press(KeyCode.Escape);
            Assert.False(pause.ButtonConfigBackground.activeSelf);
            Assert.Same(pause.buttonConfigButton, Selected);
            Assert.Equal("JoystickButton0", PlayerPrefs.GetString("Action"));
            Assert.Equal("JoystickButton1", PlayerPrefs.GetString("Cancel"));

            Press(KeyCode.Escape); // Cancel is now pad button 1; Escape still closes
            Assert.False(pause.gameObject.activeSelf);
            // Closing the menu lifts the pause on PauzeGame and the enemy and restarts the tips in
            // the same frame.
            Assert.False(parts.equipment.pauseMenuIsActive);
            Assert.False(pauze.pauzed);
            Assert.False(parts.enemy.GetComponent<EnemyController>().pauzed);
            Assert.False(parts.textBox.stopTip01);
            Assert.True(parts.player.GetComponent<AlisaMovement>().disabled); // control returns 0.1 s later
            // 0.25 s later movement, interaction and the player animator are back and canOpenMenu
            // is set again.
            Engine.Run(0.25f);
            Assert.False(parts.player.GetComponent<AlisaMovement>().disabled || parts.interact.disabled);
            Assert.False(parts.player.GetComponent<AlisaAttributes>().animPaused);
            Assert.True(parts.equipment.canOpenMenu);
            Assert.Empty(Debug.exceptions);
        }

        [Fact]
        public void ResumeAndQuitLeaveThePauseMenu()
        {
            var (_, parts, pause) = Scene();
            var pauze = ProgressManager.instance.GetComponent<PauzeGame>();
            // Opens with Escape and waits a frame. Resume then closes the menu and unpauses within
            // the same call.
            Press(KeyCode.Escape);
            Frames(1);
            pause.ResumeButton();
            Assert.False(pause.gameObject.activeSelf || pauze.pauzed || parts.equipment.pauseMenuIsActive);

            // canOpenMenu returns only after time runs, so Escape can reopen the menu once 0.3 s
            // has passed.
            Engine.Run(0.3f);
            Assert.True(parts.equipment.canOpenMenu);
            Press(KeyCode.Escape);
            Assert.True(pause.gameObject.activeSelf);
            Frames(1);
            // Quit starts the fade. After 1.6 s InfoSplashScreen is active and the player, the
            // persistence manager and the music player are gone.
            pause.QuitButton();
            Assert.True(pause.fadeEffect.GetBool("Fade"));
            Press(KeyCode.Escape); // locked while quitting
            Assert.True(pause.gameObject.activeSelf);
            Engine.Run(1.6f);
            Assert.Equal("InfoSplashScreen", SceneManager.GetActiveScene().name);
            Assert.Null(GameObject.FindWithTag("Player"));
            Assert.Null(GameObject.FindWithTag("PersistenceManager"));
            Assert.Null(GameObject.FindWithTag("MusicPlayer"));
            Assert.Empty(Debug.exceptions);
        }

        [Fact]
        public void NormalPauseKeepsAnimationAndSoftPauseLeavesEnemiesRunning()
        {
            var (_, parts, _) = Scene();
            var pauze = ProgressManager.instance.GetComponent<PauzeGame>();
            var movement = parts.player.GetComponent<AlisaMovement>();
            var enemy = parts.enemy.GetComponent<EnemyController>();

            // pauzeOn freezes the enemy, movement and interaction and blocks the menu, but leaves
            // the player animator running. pauzeOff undoes all of it within the call.
            pauze.pauzeOn();
            Frames(1);
            Assert.True(pauze.pauzed && enemy.pauzed && movement.disabled && parts.interact.disabled);
            Assert.False(parts.player.GetComponent<AlisaAttributes>().animPaused);
            Assert.False(parts.equipment.canOpenMenu);
            pauze.pauzeOff();
            Assert.False(pauze.pauzed || enemy.pauzed || movement.disabled || parts.interact.disabled);
            Assert.True(parts.equipment.canOpenMenu);

            // SoftPauzeOn disables movement and the menu only. PauzeGame.pauzed and the enemy stay
            // off, and Escape cannot open the pause menu.
            pauze.SoftPauzeOn();
            Assert.True(pauze.softPauzed && movement.disabled);
            Assert.False(pauze.pauzed || enemy.pauzed || parts.equipment.canOpenMenu);
            Press(KeyCode.Escape); // no pause menu during a soft pause
            Assert.False(pauze.pauzed);
            pauze.SoftPauzeOff();
            Assert.False(pauze.softPauzed || movement.disabled);
            Assert.True(parts.equipment.canOpenMenu);
            Assert.Empty(Debug.exceptions);
        }
    }
}
