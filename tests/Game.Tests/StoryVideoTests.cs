/*
 * Drives three end-to-end sequences through the engine harness: the story intro video, whose
 * subtitles advance over time and which a key press skips into the first gameplay scene; the title
 * video, which hands over to the main menu; and the full-game credits, which lead to the ending
 * cutscene, then the results, then the splash screen. Each test builds its objects, advances
 * simulated time with Engine.Run or Frames, and checks scene names, UI text and saved progress at
 * fixed moments. The Video helper builds a PlayVideo inactive, so the test can set its fields
 * before activation wakes it. Every test ends by requiring that no exceptions were logged.
 */
using System.Linq;
using UnityEngine;
using UnityEngine.EventSystems;
using UnityEngine.SceneManagement;
using UnityEngine.UI;
using UnityEngine.Video;
using Xunit;

namespace Game.Tests
{
    /// The videos with their subtitles, the results and the credits.
    public class StoryVideoTests : EngineTest
    {
        /// <summary>
        /// Builds a subtitle asset of count newline-separated lines named line0 up to
        /// line(count-1). For example, Lines(145) gives line0 through line144, so the expected
        /// texts below index into it.
        /// </summary>
        static TextAsset Lines(int count) => new TextAsset(string.Join("\n", Enumerable.Range(0, count).Select(i => "line" + i)));

        /// <summary>
        /// Creates the object inactive, with the AudioSource and VideoPlayer that PlayVideo sits
        /// beside. This lets wire set PlayVideo fields before SetActive(true) runs the components'
        /// Awake and OnEnable. The clip length is in seconds.
        /// </summary>
        static PlayVideo Video(string name, double length, System.Action<PlayVideo> wire)
        {
            var go = StoryRig.Go(name);
            go.SetActive(false);
            go.AddComponent<AudioSource>();
            go.AddComponent<VideoPlayer>().clip = new VideoClip(name, length);
            var video = go.AddComponent<PlayVideo>();
            wire(video);
            go.SetActive(true);
            return video;
        }

        [Fact]
        public void StoryIntroPlaysWithSubtitlesAndSkippedEndsInCountrySide01()
        {
            // StoryRig supplies the pause state, progress data, settings and save slot that the
            // assertions read.
            var rig = new StoryRig();
            var subs = StoryRig.Go("Subs").AddComponent<IntroVideoSubtitles>();
            subs.theTextEnglish = Lines(145);
            subs.subtitles = StoryRig.Go("SubtitleText").AddComponent<Text>();
            var video = Video("StoryIntro", 80, v => { v.gameIntro = true; v.subtitles = subs; });
            var player = video.GetComponent<VideoPlayer>();

            // Times add up. After 1.9 seconds the video has not started and the game is paused; at
            // 1.9 + 3.3 = 5.2 seconds it plays and shows line129; at 6.7 seconds it shows line130.
            Engine.Run(1.9f);
            Assert.False(player.isPlaying);
            Assert.True(rig.pauze.pauzed);
            Engine.Run(3.3f);
            Assert.True(player.isPlaying);
            Assert.True(rig.data.canShowResults);
            Assert.Equal("line129", subs.subtitles.text);
            Engine.Run(1.5f);
            Assert.Equal("line130", subs.subtitles.text);

            // Select skips ahead. One frame later the player is expected near frame 1700, with a
            // frame of slack either way. The next 24 seconds let the video end, load
            // CountrySide01, blank the subtitle to a single space and write the save file.
            Input.PressKey(rig.settings.keys["Select"]);
            Frames(1);
            Assert.InRange(player.frame, 1700, 1702);
            Engine.Run(24f);
            Assert.Equal("CountrySide01", SceneManager.GetActiveScene().name);
            Assert.Equal(" ", subs.subtitles.text);
            // The save path joins the harness's saveFolder with the current slot number, so this
            // also checks which slot was written.
            Assert.True(System.IO.File.Exists(saveFolder + "/Slot" + rig.progress.currentSaveSlot + ".sav"));
            Assert.Empty(Debug.exceptions);
        }

        [Fact]
        public void TitleVideoFadesIntoTheMainMenu()
        {
            // An EventSystem is needed because the test later reads EventSystem.current to see
            // which menu button is selected.
            Make("EventSystem").AddComponent<EventSystem>();
            PersistenceRoot();
            Frames(1);
            var menu = MenuRig.MainMenuScene();
            // The menu canvas starts inactive; the test expects the video to turn it on and its
            // own canvas off.
            var menuCanvas = Make("MainMenuCanvas", active: false);
            var videoCanvas = Make("VideoCanvas");
            var video = Video("TitleVideo", 3, v =>
            {
                v.isGameOpeningVideo = true;
                v.background = StoryRig.Go("Background").AddComponent<Image>();
                v.myCanvas = videoCanvas;
                v.mainMenuCanvas = menuCanvas;
            });
            video.GetComponent<VideoPlayer>().Play();

            // At 3.5 seconds the 3-second clip has ended but the video canvas is still up. By 4.5
            // seconds the handover is done: the menu is shown, PlayVideo is disabled, New Game is
            // selected and the menu song plays.
            Engine.Run(3.5f);
            Assert.True(videoCanvas.activeSelf);
            Engine.Run(1f);
            Assert.False(videoCanvas.activeSelf);
            Assert.True(menuCanvas.activeSelf);
            Assert.False(video.enabled);
            Assert.Equal(menu.newGameButton, EventSystem.current.currentSelectedGameObject);
            Assert.Equal("menuSong", menu.musicPlayer.audioSource.clip.name);
            Assert.Empty(Debug.exceptions);
        }

        /// <summary>
        /// Creates count engine objects named name0, name1 and so on. For example,
        /// Named&lt;Sprite&gt;("x", 3) gives x0, x1 and x2.
        /// </summary>
        static T[] Named<T>(string name, int count) where T : Object, new()
        {
            var items = new T[count];
            for (int i = 0; i < count; i++) items[i] = new T { name = name + i };
            return items;
        }

        [Fact]
        public void CreditsLeadToTheEndingVideoThenTheResultsAndNewGamePlus()
        {
            Make("EventSystem").AddComponent<EventSystem>();
            // Each scene load adds a new EventSystem, so every scene the credits lead into has
            // one.
            SceneManager.sceneLoaded += (scene, mode) => Make("EventSystem").AddComponent<EventSystem>();
            var root = PersistenceRoot();
            root.AddComponent<AchievementManager>();
            var musicGo = Make("MusicPlayer", "MusicPlayer", active: false);
            musicGo.AddComponent<AudioSource>();
            var music = musicGo.AddComponent<MusicPlayer>();
            StoryRig.Clips(music);
            musicGo.SetActive(true);
            Frames(1);
            // The progress set here is what the results screen should show. Playtime 3725.4
            // seconds is 1 hour, 2 minutes and 5 seconds, expected as 1:02:05. Indices 4 and 2
            // carry the weapon and dress counts, expected as favWeaponSprites4 and
            // favDressSprites2. endingType 1 is expected to show as A.
            var data = ProgressManager.instance.data;
            data.endingType = 1;
            data.modsImplanted = 1;
            data.playtime = 3725.4f;
            data.shotsFired = 812;
            data.weaponOfChoice[4] = 30;
            data.dressOfChoicey[2] = 9;
            data.canShowResults = true;
            // Saving puts these values in the current slot's file before the credits begin.
            ProgressManager.instance.SaveGame();

            var creditsGo = Make("Credits", active: false);
            var credits = creditsGo.AddComponent<Credits>();
            credits.fullGameCredits = true;
            credits.credits = Make("Roll");
            // The roll starts far up. With Select held, the test expects the ending cutscene to be
            // loaded within 10.5 seconds.
            credits.credits.transform.position = new Vector3(0, 25700, 0);
            credits.fadeControl = Make("FadeEffect", "FadeEffect").AddComponent<Animator>();
            credits.continueScreen = Make("ContinueScreen");
            credits.backerCredits = Make("Backers").transform;
            credits.consoleCredits = Make("ConsoleCredits", active: false);
            creditsGo.SetActive(true);

            PlayVideo video = null;
            ResultScreen results = null;
            // Builds each scene's objects when it loads and stores them in the outer video and
            // results locals so the assertions below can reach them.
            SceneManager.sceneLoaded += (scene, mode) =>
            {
                if (scene.name == "EndingCutscene01")
                {
                    Make("ResultKeeper").AddComponent<ResultKeeper>();
                    var subs = Make("Subs").AddComponent<EndingVideoSubs>();
                    subs.theTextEnglish = Lines(296);
                    subs.subtitles = Make("SubText").AddComponent<Text>();
                    video = Video("EndingVideo", 20, v =>
                    {
                        v.isEndingVideo = true;
                        v.endSubs = subs;
                        // Four ending clips; with endingType 1 the test expects Ending1, the first
                        // of them.
                        v.endings = Enumerable.Range(1, 4).Select(i => new VideoClip("Ending" + i, 20)).ToArray();
                    });
                }
                if (scene.name == "EndResults")
                {
                    var go = Make("ResultScreen", active: false);
                    results = Inspector.Wire(go.AddComponent<ResultScreen>());
                    go.SetActive(true);
                }
            };

            // Select stays held for 1 + 9.5 seconds and is released before the scene check. After
            // the first second the music is expected to have changed to voidSong.
            Input.SetKey(ProgressManager.instance.GetComponent<Settings>().keys["Select"], true);
            Engine.Run(1f);
            Assert.Equal("voidSong", music.audioSource.clip.name);
            Engine.Run(9.5f);
            Input.SetKey(ProgressManager.instance.GetComponent<Settings>().keys["Select"], false);
            Assert.Equal("EndingCutscene01", SceneManager.GetActiveScene().name);

            Engine.Run(1.5f);
            var player = video.GetComponent<VideoPlayer>();
            Assert.Equal("Ending1", player.clip.name);
            Assert.Equal(0.3f, video.GetComponent<AudioSource>().volume);
            Assert.True(player.isPlaying);
            // Counting from the loaded cutscene: at 1.5 + 12.5 = 14 seconds the subtitle is
            // line293. At 21.5 seconds, past the 20-second clip, the subtitle is blank, the
            // achievement is set and newGamePlus is 1.
            Engine.Run(12.5f);
            Assert.Equal("line293", video.endSubs.subtitles.text);
            Engine.Run(7.5f);
            Assert.Equal(" ", video.endSubs.subtitles.text);
            Assert.Contains("HomeSweetHome", Steamworks.SteamUserStats.Achieved);
            Assert.Equal(1, ProgressManager.instance.data.newGamePlus);
            // After 2.5 more seconds the results scene has loaded; one frame lets ResultScreen
            // fill in its texts and sprites.
            Engine.Run(2.5f);
            Assert.Equal("EndResults", SceneManager.GetActiveScene().name);
            Frames(1);
            Assert.Equal("1:02:05", results.timePlayed.text);
            Assert.Equal("A", results.endingType.text);
            Assert.Equal("812", results.shotsFired.text);
            Assert.Equal("favWeaponSprites4", results.favWeapon.sprite.name);
            Assert.Equal("favDressSprites2", results.favDress.sprite.name);

            // After 2 more seconds the ResultKeeper from the cutscene is gone. Pressing Space then
            // leads to InfoSplashScreen within 3.2 seconds.
            Engine.Run(2f);
            Assert.Null(GameObject.Find("ResultKeeper"));
            Input.PressKey(KeyCode.Space);
            Engine.Run(3.2f);
            Assert.Equal("InfoSplashScreen", SceneManager.GetActiveScene().name);
            Assert.Empty(Debug.exceptions);
        }
    }
}
