// The start: plays the engine's part for the game's opening. It builds the persistent root and,
// on each scene load, just the objects that scene's scripts find or are handed, runs the frame
// loop, presses each key named on standard input for one frame, and prints each scene as it loads
// and the selected UI object when it changes. When the input ends it prints the settings the game
// saved and deletes its folder.
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Reflection;
using UnityEngine;
using UnityEngine.EventSystems;
using UnityEngine.SceneManagement;
using UnityEngine.UI;
using UnityEngine.Video;

static class Program
{
    const float Frame = 1f / 30f;
    static string selected;

    static void Main()
    {
        Engine.Reset();
        // A first start: settings and saves go to a fresh folder, so the language screen shows.
        Application.persistentDataPath = Path.Combine(Path.GetTempPath(), "game-host-" + Guid.NewGuid().ToString("N"));
        SceneManager.sceneLoaded += (scene, mode) => { Console.WriteLine("scene: " + scene.name); Build(scene.name); };

        var root = new GameObject("ScenePersistenceManager") { tag = "PersistenceManager" };
        root.AddComponent<ProgressManager>();
        root.AddComponent<Settings>();
        root.AddComponent<PauzeGame>();
        root.AddComponent<KillCounter>();
        var music = new GameObject("MusicPlayer", typeof(AudioSource)) { tag = "MusicPlayer" };
        music.SetActive(false);
        Hand(music.AddComponent<MusicPlayer>());
        music.SetActive(true);
        new GameObject("EventSystem").AddComponent<EventSystem>();
        new GameObject("GameStartTimer").AddComponent<GameStartTimer>();

        string line;
        while ((line = Console.ReadLine()) != null)
        {
            if (!Enum.TryParse(line.Trim(), true, out KeyCode key)) { Console.WriteLine("unknown key: " + line); continue; }
            WaitForInput();
            Input.PressKey(key);
            Step();
        }
        WaitForInput();
        var prefs = Path.Combine(Application.persistentDataPath, PlayerPrefs.FileName);
        Console.WriteLine("saved settings: " + (File.Exists(prefs) ? File.ReadAllText(prefs) : "none"));
        if (Directory.Exists(Application.persistentDataPath)) Directory.Delete(Application.persistentDataPath, true);
    }

    /// Runs frames until the game waits on the player: a UI object is selected and nothing is
    /// pending for half a second, or no scene change came for 20 seconds.
    static void WaitForInput()
    {
        float quiet = 0, total = 0;
        while (quiet < 0.5f && total < 20f)
        {
            string scene = SceneManager.GetActiveScene().name, before = selected;
            Step();
            total += Frame;
            bool waiting = EventSystem.current != null && EventSystem.current.currentSelectedGameObject != null && Engine.Idle;
            quiet = waiting && scene == SceneManager.GetActiveScene().name && before == selected ? quiet + Frame : 0;
        }
    }

    static void Step()
    {
        Engine.Step(Frame);
        foreach (var e in Debug.exceptions) Console.Error.WriteLine(e);
        Debug.exceptions.Clear();
        var now = EventSystem.current?.currentSelectedGameObject?.name;
        if (now != selected && now != null) Console.WriteLine("selected: " + now);
        selected = now;
    }

    static void Build(string scene)
    {
        var fade = new GameObject("FadeEffect", typeof(Animator)) { tag = "FadeEffect" };
        new GameObject("EventSystem").AddComponent<EventSystem>();
        switch (scene)
        {
            case "InfoSplashScreen":
                new GameObject("InfoSplashScreen").AddComponent<InfoSplashScreen>();
                break;
            case "SplashScreenSetting":
            {
                var go = new GameObject("LanguageStartScreen", typeof(AudioSource));
                go.SetActive(false);
                var screen = Hand(go.AddComponent<LanguageStartScreen>());
                screen.controllerScreen.SetActive(false);
                screen.loadingText.SetActive(false);
                Column(screen.languageScreen, 0, 0, (screen.englishButton, screen.SetEnglish),
                    (new GameObject("FrenchButton"), screen.SetFrench), (new GameObject("ItalianButton"), screen.SetItalian),
                    (new GameObject("JapaneseButton"), screen.SetJapanese));
                go.SetActive(true);
                break;
            }
            case "MainMenu":
            {
                var go = new GameObject("MainMenuController", typeof(AudioSource));
                go.SetActive(false);
                var menu = Hand(go.AddComponent<MainMenu>());
                menu.fadeImage = fade;
                menu.musicPlayer = GameObject.FindWithTag("MusicPlayer").GetComponent<MusicPlayer>();
                // The button config screen: the preset buttons, and the custom keys one under another.
                var config = menu.ButtonConfigBackground;
                config.SetActive(false);
                Column(config, 2, 0, (menu.customButton, menu.ButtonTypeSwitch));
                Column(config, 2, 0, (menu.xboxButton, menu.ButtonTypeSwitch));
                var keys = menu.customBackground;
                keys.SetActive(false);
                keys.transform.SetParent(config.transform);
                var keyBind = keys.AddComponent<KeyBindScript>();
                keyBind.menu = menu;
                keyBind.changeable = true;
                keyBind.keysNames = new List<string>();
                keyBind.keyCodes = new List<KeyCode>();
                // One button per key it rebinds, named as the key, with its label Text as child 0.
                var keyButtons = new List<(GameObject, UnityEngine.Events.UnityAction)>();
                Text Key(string name, UnityEngine.Events.UnityAction click)
                {
                    var button = new GameObject(name);
                    keyButtons.Add((button, click));
                    var label = new GameObject(name + "Label", typeof(RectTransform)).AddComponent<Text>();
                    label.transform.SetParent(button.transform);
                    return label;
                }
                keyBind.buttons = new[] { keyBind.action = Key("Action", keyBind.ChangeKey), keyBind.cancel = Key("Cancel", keyBind.ChangeKey),
                    keyBind.sprint = Key("Sprint", keyBind.ChangeKey), keyBind.switchWeapon = Key("SwitchWeapon", keyBind.ChangeKey),
                    keyBind.aim = Key("Aim", keyBind.ChangeKey), keyBind.submit = Key("Submit", keyBind.ChangeKey),
                    keyBind.select = Key("Select", keyBind.ChangeKey), keyBind.reload = Key("Reload", keyBind.ChangeKey),
                    keyBind.special = Key("Special", keyBind.ChangeKey) };
                keyBind.upButton = Key("Up", keyBind.ChangeAxis).transform.parent.gameObject;
                keyBind.downButton = Key("Down", keyBind.ChangeAxis).transform.parent.gameObject;
                keyBind.leftButton = Key("Left", keyBind.ChangeAxis).transform.parent.gameObject;
                keyBind.rightButton = Key("Right", keyBind.ChangeAxis).transform.parent.gameObject;
                Column(keys, 2, -1, keyButtons.ToArray());
                var load = new GameObject("LoadMenu");
                load.SetActive(false);
                var loadMenu = Hand(load.AddComponent<LoadMenu>());
                loadMenu.menu = menu;
                loadMenu.fadeControl = fade.GetComponent<Animator>();
                menu.loadScreen = load;
                foreach (var b in new[] { menu.prologueButton, menu.chapterButton, menu.gameSettingsButton, menu.buttonConfigButton }) b.SetActive(false);
                Column(null, 0, 0, (menu.newGameButton, menu.StartGameFromButton), (menu.settingsButton, menu.SettingButton), (menu.quitButton, menu.QuitButton));
                Column(null, 0, 0, (menu.prologueButton, menu.PrologueButton), (menu.chapterButton, menu.OpenLoadScreen));
                Column(null, 0, 0, (menu.gameSettingsButton, menu.GameSettingsButton), (menu.buttonConfigButton, menu.ButtonConfigButton));
                // The game settings screen, beside the settings choices that stay shown.
                menu.gameSettingsBackground.SetActive(false);
                Column(menu.gameSettingsBackground, 1, 0, (menu.vsyncButton, menu.VsyncButton), (new GameObject("FPSButton"), menu.FPSButton),
                    (new GameObject("TipsButton"), menu.TipsButton), (menu.fullscreenButton, menu.FullscreenButton),
                    (menu.languageButton, menu.LanguageButton), (menu.voiceButton, menu.VoiceButton),
                    (new GameObject("ResolutionButton"), menu.ResolutionButton), (menu.renderButton, menu.RenderButton),
                    (new GameObject("MusicVolumeButton"), menu.MusicVolumeButton), (menu.controllerTypeButton, menu.ControlTypeButton));
                go.SetActive(true);
                load.SetActive(true);

                var video = new GameObject("TitleVideo", typeof(AudioSource), typeof(VideoPlayer));
                video.SetActive(false);
                video.GetComponent<VideoPlayer>().clip = new VideoClip("Title", 2);
                var play = Hand(video.AddComponent<PlayVideo>());
                play.isGameOpeningVideo = true;
                play.mainMenuCanvas.SetActive(false);
                video.SetActive(true);
                video.GetComponent<VideoPlayer>().Play();
                break;
            }
        }
    }

    /// Places a screen's buttons one under another from (x, y), in the order the screen shows them,
    /// so Up and Down move between them, and wires each to the game's method.
    static void Column(GameObject screen, float x, float y, params (GameObject button, UnityEngine.Events.UnityAction click)[] buttons)
    {
        for (int i = 0; i < buttons.Length; i++)
        {
            if (screen != null) buttons[i].button.transform.SetParent(screen.transform);
            buttons[i].button.transform.position = new Vector3(x, y - i, 0);
            Button(buttons[i].button, buttons[i].click);
        }
    }

    static void Button(GameObject go, UnityEngine.Events.UnityAction click) =>
        (go.GetComponent<Button>() ?? go.AddComponent<Button>()).onClick.AddListener(click);

    /// Hands a script a plain object for each scene reference it has in its public fields, as the
    /// scene would: objects (UI images), texts, images, sprites and clips (arrays get ten).
    static T Hand<T>(T script) where T : MonoBehaviour
    {
        foreach (var f in typeof(T).GetFields(BindingFlags.Public | BindingFlags.Instance))
        {
            if (f.GetValue(script) is object v && !(v is Array a && a.Length == 0)) continue;
            var type = f.FieldType.IsArray ? f.FieldType.GetElementType() : f.FieldType;
            Func<int, object> make = null;
            if (type == typeof(GameObject)) make = i => new GameObject(f.Name + (i > 0 ? i.ToString() : ""), typeof(Image));
            else if (type == typeof(Transform)) make = i => new GameObject(f.Name).transform;
            else if (typeof(Graphic).IsAssignableFrom(type)) make = i => new GameObject(f.Name, typeof(RectTransform)).AddComponent(type);
            else if (type == typeof(Sprite)) make = i => new Sprite { name = f.Name };
            else if (type == typeof(AudioClip)) make = i => new AudioClip(f.Name, 1);
            if (make == null) continue;
            if (!f.FieldType.IsArray) { f.SetValue(script, make(0)); continue; }
            var array = Array.CreateInstance(type, 10);
            for (int i = 0; i < 10; i++) array.SetValue(make(i), i);
            f.SetValue(script, array);
        }
        return script;
    }
}
