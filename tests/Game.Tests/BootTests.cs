/*
 * Plays the boot sequence from GameStartTimer to the main menu in timed stages. A sceneLoaded
 * handler builds what each scene needs. The test checks the scene order, the focused button and a
 * French choice saved as language 1.
 */
using UnityEngine;
using UnityEngine.EventSystems;
using UnityEngine.SceneManagement;
using UnityEngine.UI;
using Xunit;

namespace Game.Tests
{
    public class BootTests : EngineTest
    {
        [Fact]
        public void BootGoesThroughTheSplashesAndTheLanguageChoiceToTheMainMenu()
        {
            var settings = PersistenceRoot().GetComponent<Settings>();
            var loaded = new System.Collections.Generic.List<string>();
            LanguageStartScreen screen = null;
            // Runs on every load. Each scene gets its own FadeEffect and EventSystem, and only
            // SplashScreenSetting goes on to build the language screen.
            SceneManager.sceneLoaded += (scene, mode) =>
            {
                loaded.Add(scene.name);
                Make("FadeEffect", "FadeEffect").AddComponent<Animator>();
                Make("EventSystem").AddComponent<EventSystem>();
                if (scene.name == "InfoSplashScreen") Make("Splash").AddComponent<InfoSplashScreen>();
                if (scene.name != "SplashScreenSetting") return;
                // Built inactive so every reference is set before it wakes at go.SetActive(true).
                var go = Make("LanguageStartScreen", active: false);
                go.AddComponent<AudioSource>();
                screen = go.AddComponent<LanguageStartScreen>();
                screen.languageScreen = Make("LanguageScreen");
                screen.controllerScreen = Make("ControllerScreen", active: false);
                screen.loadingText = Make("Loading", active: false);
                screen.englishButton = Make("English", parent: screen.languageScreen);
                screen.englishButton.AddComponent<Button>().onClick.AddListener(screen.SetEnglish);
                var french = Make("French", parent: screen.languageScreen).AddComponent<Button>();
                // One unit below English, so a down move from the focused English button selects
                // French.
                french.transform.position = Vector3.down;
                french.onClick.AddListener(screen.SetFrench);
                go.SetActive(true);
            };
            Make("EventSystem").AddComponent<EventSystem>();
            // The timer starts the chain, and 1.2 s in only the info splash has loaded.
            Make("Timer").AddComponent<GameStartTimer>();

            Engine.Run(1.2f);
            Assert.Equal(new[] { "InfoSplashScreen" }, loaded);
            Engine.Run(5f);
            Assert.Equal("SplashScreenSetting", SceneManager.GetActiveScene().name);
            Engine.Run(1f);
            Assert.Equal("English", EventSystem.current.currentSelectedGameObject.name);

            // Down, then Return clicks French and calls SetFrench, read back as language 1.
            Input.PressKey(KeyCode.DownArrow);
            Frames(2);
            Input.PressKey(KeyCode.Return);
            Engine.Run(1.5f);

            Assert.Equal(1, settings.language);
            Assert.Equal(new[] { "InfoSplashScreen", "SplashScreenSetting", "MainMenu" }, loaded);
            Assert.Equal(1, PlayerPrefs.GetInt("Language"));
            Assert.Empty(Debug.exceptions);
        }
    }
}
