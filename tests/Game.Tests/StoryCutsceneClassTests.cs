/*
 * Runs each story cutscene component against a StoryRig. A test builds the objects the cutscene
 * reads, then starts it as the game does: a direct method call, activating a trigger root,
 * animation events on rig.events, or the Action key. It then steps frames and simulated seconds
 * and asserts on the pause flags, cameras, animator bools, played clips, rig.data save fields and
 * the active scene. Event methods are called in the order the animations would raise them. Every
 * test ends by requiring an empty exception log. TriggerRoot and InFront are shared builders for
 * cutscene roots that start from a trigger or from interaction.
 */
using UnityEngine;
using UnityEngine.SceneManagement;
using Xunit;

namespace Game.Tests
{
    /// The seven cutscene classes the game's scripts call, each run from its callers.
    public class StoryCutsceneClassTests : EngineTest
    {
        [Fact]
        public void DollMasterScenesPlantTheBombWakeTheMasterAndAfterHisDeathLeaveForTheCredits()
        {
            var rig = new StoryRig();
            var root = StoryRig.Go("DollMasterCutsceneManager");
            // The root stays inactive while its fields are filled. The cutscene's start-up code
            // then finds them set when the root is activated below.
            root.SetActive(false);
            var audio = root.AddComponent<AudioSource>();
            var scene = root.AddComponent<DollMasterCutscenes>();
            StoryRig.Clips(scene);
            var master = StoryRig.Go("DollMaster");
            // The master starts hidden with his AI off. The cutscene is expected to show him and
            // set awake later.
            master.SetActive(false);
            master.AddComponent<Animator>();
            scene.dollMaster = master.AddComponent<DollMaster>();
            scene.dollMaster.enabled = false;
            scene.polAnim = StoryRig.Go("Pol").AddComponent<Animator>();
            scene.bomb = StoryRig.Go("Bomb").transform;
            scene.bomb.gameObject.AddComponent<AudioSource>();
            scene.bomb.gameObject.SetActive(false);
            scene.bombWinding = StoryRig.Go("Winding", parent: scene.bomb.gameObject).transform;
            scene.playerHand = StoryRig.Go("Hand", parent: rig.alisa).transform;
            scene.plugPoint = StoryRig.Go("PlugPoint").transform;
            scene.blackBars = rig.blackBars;
            // Five cutscene cameras. The asserts check index 1 after the bomb is planted.
            scene.cameras = rig.Cameras(5);
            scene.collectors = StoryRig.Go("Collectors");
            scene.collectors.SetActive(false);
            var collectorGo = StoryRig.Go("Collector", parent: scene.collectors);
            // The collector starts at x 50, in line with its nav points, and gravity is off so it
            // keeps height 0 while it moves.
            collectorGo.transform.position = new Vector3(50, 0, 0);
            collectorGo.AddComponent<Rigidbody>().useGravity = false;
            collectorGo.AddComponent<CapsuleCollider>();
            var collectorAudio = collectorGo.AddComponent<AudioSource>();
            var collector = collectorGo.AddComponent<CollectorEndingCutscene>();
            collector.cutsceneManager = scene;
            collector.walkSound = new AudioClip("walk", 0.5f);
            collector.navPoints = new Transform[5];
            // Five nav points at x 50, spaced 3 along z: z 0, 3, 6, 9 and 12. The test later
            // expects pathNumber 4, the last index.
            for (int i = 0; i < 5; i++)
            {
                collector.navPoints[i] = StoryRig.Go("NavPoint" + i).transform;
                collector.navPoints[i].position = new Vector3(50, 0, 3 * i);
            }
            root.SetActive(true);
            Frames(1);

            // Planting is driven by calling the player's animation events in turn: PlantBomb shows
            // the bomb and plays plantSound, and BombRotOn starts the winding spin.
            scene.StartCutscene();
            rig.events.PlantBomb();
            rig.events.BombRotOn();
            Frames(3);
            Assert.True(rig.pauze.softPauzed);
            Assert.True(rig.anim.GetBool("PlantBomb"));
            Assert.False(rig.weaponSlot.activeSelf);
            Assert.True(scene.bomb.gameObject.activeSelf);
            Assert.Equal("plantSound", audio.lastOneShot.name);
            // BombRotOn is expected to turn the winding each frame, so after three frames its
            // rotation is no longer identity.
            Assert.NotEqual(Quaternion.identity, scene.bombWinding.localRotation);
            rig.events.BombTicking();
            rig.events.BombRotOff();
            rig.events.PolFall();
            // BombRotOff clears bombRot. About a second later camera 1 is on, the bomb's own
            // source holds the ticking clip, and Pol's Fall bool is set.
            Engine.Run(1.1f);
            Assert.False(scene.bombRot);
            Assert.True(scene.cameras[1].activeSelf);
            Assert.Equal("tickingSound", scene.bomb.GetComponent<AudioSource>().clip.name);
            Assert.True(scene.polAnim.GetBool("Fall"));

            // After 8.5 s the master appears with a one-shot on the music source. After 4.5 s more
            // the main camera, the soft-pause release, the fight song and the weapon slot are all
            // back, and the master is awake.
            Engine.Run(8.5f);
            Assert.True(master.activeSelf);
            Assert.Equal("dollmasterSeeSound", rig.musicAudio.lastOneShot.name);
            Engine.Run(4.5f);
            Assert.True(rig.mainCam.activeSelf);
            Assert.True(scene.dollMaster.awake);
            Assert.False(rig.pauze.softPauzed);
            Assert.Equal("dollMasterSong", rig.musicAudio.clip.name);
            Assert.True(rig.weaponSlot.activeSelf);

            // These values are set before the ending starts. With them the ending is expected to
            // record endingType 4 and cutsceneVersion 1 and to mark boss05Defeated.
            rig.data.modsImplanted = 12;
            rig.data.eliseQuest = 4;
            scene.StartCutsceneEnding();
            rig.events.PickUpBomb();
            // PickUpBomb parents the bomb to the player's hand. PlugBomb then reparents it to the
            // plug point, and StepOnMaster plays stepSound.
            Assert.Equal(scene.playerHand, scene.bomb.parent);
            rig.events.PlugBomb();
            rig.events.StepOnMaster();
            Assert.Equal(scene.plugPoint, scene.bomb.parent);
            Assert.Equal("stepSound", audio.lastOneShot.name);
            Assert.Equal(4, rig.data.endingType);
            Assert.Equal(1, scene.cutsceneVersion);
            Assert.True(rig.data.boss05Defeated);
            // After 15.5 s the collectors are shown and the collector has walked to its last nav
            // point and waits there.
            Engine.Run(15.5f);
            Assert.True(scene.collectors.activeSelf);
            Assert.True(collector.wait);
            Assert.Equal(4, collector.pathNumber);
            collector.GrabSound();
            Assert.Equal("collectorGrabSound", collectorAudio.lastOneShot.name);
            // 3.5 s after the grab the escape song has played and EndingCredits is the active
            // scene.
            Engine.Run(3.5f);
            Assert.Equal("escapeSong", rig.musicAudio.lastOneShot.name);
            Assert.Equal("EndingCredits", SceneManager.GetActiveScene().name);
            Assert.Empty(Debug.exceptions);
        }

        /// <summary>
        /// Returns an inactive root with a trigger BoxCollider and an audio source. The caller adds
        /// the cutscene, wires it and activates the root. The tests then start these cutscenes only
        /// by activating the root and waiting a few frames.
        /// </summary>
        static GameObject TriggerRoot(string name)
        {
            var root = StoryRig.Go(name);
            root.SetActive(false);
            root.AddComponent<BoxCollider>().isTrigger = true;
            root.AddComponent<AudioSource>();
            return root;
        }

        [Fact]
        public void KnightFloraSceneWakesTheBossWithHerVoiceAndAfterHerDeathTakesKeyAndElise()
        {
            var rig = new StoryRig();
            // Elise's quest stage before the fight. The grab-Elise event is expected to raise it
            // to 4.
            rig.data.eliseQuest = 1;
            var root = TriggerRoot("CutsceneManager");
            var scene = root.AddComponent<KnightFloraCutscene>();
            StoryRig.Clips(scene, 5f);
            var floraGo = StoryRig.Go("KnightFlora");
            floraGo.transform.position = new Vector3(20, 0, 0);
            floraGo.AddComponent<Animator>();
            var floraAudio = floraGo.AddComponent<AudioSource>();
            scene.flora = floraGo.AddComponent<KnightFlora>();
            scene.flora.enabled = false;
            scene.flora.cutsceneManager = scene;
            scene.elise = StoryRig.Go("Elise");
            scene.elise.AddComponent<EliseCombat>().enabled = false;
            scene.baba = StoryRig.Go("Baba").transform;
            scene.baba.gameObject.AddComponent<Animator>();
            scene.baba.gameObject.SetActive(false);
            scene.key = StoryRig.Go("Key");
            scene.blackBars = rig.blackBars;
            scene.cameras = rig.Cameras(3);
            root.SetActive(true);

            // Three frames after activation the game is soft-paused. 4.5 s later the boss and
            // Elise are awake, the fight song plays and the voice flags are set on the scene and
            // in the save data.
            Frames(3);
            Assert.True(rig.pauze.softPauzed);
            Engine.Run(4.5f);
            Assert.True(scene.flora.awake);
            Assert.True(scene.elise.GetComponent<EliseCombat>().awake);
            Assert.Equal("floraFightSong", rig.musicAudio.clip.name);
            Assert.True(scene.voiceIsPlaying);
            Assert.True(rig.data.floraVoicePlaying);
            // AttackVoice is expected to play floraVoice exactly once, on the boss's own audio
            // source.
            scene.flora.AttackVoice();
            Assert.Equal(new[] { "floraVoice" }, floraAudio.oneShots.ConvertAll(c => c.name));

            // EndingCutscene clears the voice flag, records boss03Defeated, opens the sunny
            // bridge, sets FloraEnd on the player and switches to camera 1. The rest waits for the
            // animation events below.
            scene.EndingCutscene();
            Assert.False(scene.voiceIsPlaying);
            Assert.True(rig.data.boss03Defeated);
            Assert.True(rig.data.sunnyBridgeActive);
            Assert.True(rig.anim.GetBool("FloraEnd"));
            Assert.True(scene.cameras[1].activeSelf);
            // The key grab, the Elise grab and the camera swap arrive as animation events. The key
            // hides, eliseQuest becomes 4 and camera 2 takes over.
            rig.events.GrabKey();
            rig.events.BabaGrabElise();
            rig.events.SwapCameras();
            Assert.False(scene.key.activeSelf);
            Assert.Equal(4, rig.data.eliseQuest);
            Assert.True(scene.cameras[2].activeSelf);
            // 9.5 s later Elise is gone, the main camera is back and the soft pause has lifted.
            Engine.Run(9.5f);
            Assert.False(scene.elise.activeSelf);
            Assert.True(rig.mainCam.activeSelf);
            Assert.False(rig.pauze.softPauzed);
            Assert.Empty(Debug.exceptions);
        }

        [Fact]
        public void EdmistonSceneActivatesTheMachineStartsPhaseTwoAndAfterTheBossDropsThePlayerToLowerCorridor()
        {
            var rig = new StoryRig();
            var root = TriggerRoot("EdmistonCutscene");
            var scene = root.AddComponent<EdmistonBossIntroCutscene>();
            var machineGo = StoryRig.Go("EdmistonMachine");
            machineGo.transform.position = new Vector3(30, 0, 0);
            scene.machine = machineGo.AddComponent<EdmistonMachine>();
            scene.machine.enabled = false;
            var bossGo = StoryRig.Go("Edmiston");
            bossGo.transform.position = new Vector3(40, 0, 0);
            bossGo.AddComponent<Animator>();
            scene.boss = bossGo.AddComponent<EdmistonBoss>();
            scene.boss.enabled = false;
            scene.blackBars = rig.blackBars;
            scene.cameras = rig.Cameras(2);
            root.SetActive(true);

            // After 7 s the intro has activated the machine, started the fight song and lifted the
            // soft pause.
            Frames(3);
            Assert.True(rig.pauze.softPauzed);
            Engine.Run(7f);
            Assert.True(scene.machine.activated);
            Assert.Equal("edmistonFightSong", rig.musicAudio.clip.name);
            Assert.False(rig.pauze.softPauzed);

            // StartPhase02 is called directly. After 1.2 s the boss has run its cutscene, and 3.5
            // s after that the main camera is back.
            scene.StartPhase02();
            Engine.Run(1.2f);
            Assert.True(scene.boss.cutsceneRun);
            Engine.Run(3.5f);
            Assert.True(rig.mainCam.activeSelf);

            rig.data.boss01Defeated = true;
            // The player is moved away for two frames while the pit trigger is built and
            // activated, then moved back to the origin. Entering the pit is the step under test.
            rig.player.transform.position = new Vector3(0, 0, 10);
            Frames(2);
            var pit = StoryRig.Go("PitBottom");
            pit.SetActive(false);
            pit.transform.position = new Vector3(0, -4, 0);
            pit.AddComponent<BoxCollider>().isTrigger = true;
            pit.AddComponent<Boss01EndingCollider>().cutsceneManager = scene;
            pit.SetActive(true);
            rig.player.transform.position = Vector3.zero;
            Frames(2);
            // With boss01Defeated set, entering the pit starts the fall: falling and BossRoomFall
            // are set, and after 1 s LowerCorridor is active with the fade bool on.
            Assert.True(scene.falling);
            Assert.True(rig.anim.GetBool("BossRoomFall"));
            Engine.Run(1f);
            Assert.Equal("LowerCorridor", SceneManager.GetActiveScene().name);
            Assert.True(rig.fadeAnim.GetBool("Fade"));
            Assert.Empty(Debug.exceptions);
        }

        [Fact]
        public void ForestSceneRunsTheCriminalUntilHisEventsStopHimThenStartsTheBattle()
        {
            var rig = new StoryRig();
            var root = TriggerRoot("CutsceneManager");
            var scene = root.AddComponent<ForestCutscenes>();
            var criminal = StoryRig.Go("Criminal");
            criminal.SetActive(false);
            criminal.transform.position = new Vector3(20, 0, 0);
            criminal.AddComponent<Animator>();
            criminal.AddComponent<AudioSource>();
            var events = criminal.AddComponent<CriminalBehaviour>();
            scene.criminal = criminal.transform;
            scene.collectors = StoryRig.Go("Collectors");
            scene.collectors.SetActive(false);
            scene.blackBars = rig.blackBars;
            scene.cameras = rig.Cameras(1);
            root.SetActive(true);

            // Unlike the other cutscenes this one uses the full pause. Three frames in, the forest
            // song plays. A second later the criminal is active and has run past z 0.5.
            Frames(3);
            Assert.Equal("forestSong", rig.musicAudio.clip.name);
            Assert.True(rig.pauze.pauzed);
            Engine.Run(1f);
            Assert.True(criminal.activeSelf);
            Assert.True(criminal.transform.position.z > 0.5f);
            // SlowDown and Stop are the criminal's own events. SlowDown sets the run speed to 0.2.
            // Within 2.5 s after Stop the collectors appear, the battle song plays and the pause
            // lifts.
            events.SlowDown();
            Assert.Equal(0.2f, scene.criminalSpeed);
            events.Stop();
            Engine.Run(2.5f);
            Assert.True(scene.collectors.activeSelf);
            Assert.Equal("forestBattleSong", rig.musicAudio.clip.name);
            Assert.False(rig.pauze.pauzed);
            Assert.Empty(Debug.exceptions);
        }

        [Fact]
        public void OutOfTubeSceneSplashesOnTheEventsAndPlaysOnce()
        {
            var rig = new StoryRig();
            var root = StoryRig.Go("CutsceneManager");
            root.SetActive(false);
            var audio = root.AddComponent<AudioSource>();
            var scene = root.AddComponent<OutOfTubeCutscene>();
            StoryRig.Clips(scene);
            scene.tubeExit = StoryRig.Go("TubeExit").transform;
            scene.tubeExit.position = new Vector3(5, 1, 0);
            scene.waterSprinkles = StoryRig.Go("Sprinkles").AddComponent<ParticleSystem>();
            scene.waterSplash = StoryRig.Go("Splash").AddComponent<ParticleSystem>();
            scene.blackBars = rig.blackBars;
            scene.cutsceneCamera = rig.Cameras(1)[0];
            root.SetActive(true);

            // Two frames in, the game is paused and the player is placed on the tube exit at (5,
            // 1, 0).
            Frames(2);
            Assert.True(rig.pauze.pauzed);
            Assert.Equal(new Vector3(5, 1, 0), rig.player.transform.position);
            Engine.Run(0.6f);
            Assert.True(rig.anim.GetBool("OutOfTube"));
            // WaterSprinkle starts the sprinkles. CutsceneWaterFall emits 12 splash particles and
            // plays splashSound on the manager's source.
            rig.events.WaterSprinkle();
            rig.events.CutsceneWaterFall();
            Assert.True(scene.waterSprinkles.isPlaying);
            Assert.Equal(12, scene.waterSplash.emittedCount);
            Assert.Equal("splashSound", audio.lastOneShot.name);
            // 6 s later the cutscene is saved as done, the deep corridor song plays and control is
            // back.
            Engine.Run(6f);
            Assert.True(rig.data.outOfTubeCutsceneDone);
            Assert.Equal("deepCorridorSong", rig.musicAudio.clip.name);
            Assert.False(rig.pauze.pauzed);
            Assert.True(rig.mainCam.activeSelf);

            // A second OutOfTubeCutscene made after the done flag is set disables itself in its
            // first frame, so the scene plays only once.
            var again = StoryRig.Go("CutsceneManager2").AddComponent<OutOfTubeCutscene>();
            Frames(1);
            Assert.False(again.enabled);
            Assert.Empty(Debug.exceptions);
        }

        /// <summary>
        /// Moves the player's ray point 0.3 forward and puts a collider at z 1.05, right in front
        /// of it, where an Action press can reach it.
        /// </summary>
        static GameObject InFront(string name, StoryRig rig)
        {
            rig.rayPoint.transform.localPosition = new Vector3(0, 0, 0.3f);
            var go = StoryRig.Go(name);
            go.transform.position = new Vector3(0, 0, 1.05f);
            go.AddComponent<BoxCollider>();
            return go;
        }

        [Fact]
        public void CharlotteDoorsPlayCutscene03_2FirstThenOpenTheCloset()
        {
            var rig = new StoryRig();
            // Interaction is switched on here so the Action press below reaches the doors.
            rig.interact.enabled = true;
            var doors = InFront("CharlotteDoors", rig);
            var doorAnim = doors.AddComponent<Animator>();
            var root = StoryRig.Go("Cutscene03_2Manager");
            root.SetActive(false);
            var scene = root.AddComponent<Cutscene03_2>();
            scene.polAnim = StoryRig.Go("Pol").AddComponent<Animator>();
            scene.blackBars = rig.blackBars;
            scene.cameras = rig.Cameras(1);
            root.SetActive(true);
            Frames(2);

            // The first Action at the doors starts the cutscene, not the door. After 7.5 s more,
            // cutscene03_2 is saved, the main camera is back and the door's CharlotteIsOpen bool
            // is set.
            Input.PressKey(rig.settings.keys["Action"]);
            Frames(1);
            Assert.True(scene.cutsceneActive);
            Assert.True(rig.pauze.pauzed);
            Engine.Run(1f);
            Assert.True(scene.cameras[0].activeSelf);
            Assert.True(scene.polAnim.GetBool("Cutscene03_2"));
            Engine.Run(6.5f);
            Assert.True(rig.data.cutscene03_2);
            Assert.True(rig.mainCam.activeSelf);
            Assert.True(doorAnim.GetBool("CharlotteIsOpen"));
            Assert.Empty(Debug.exceptions);
        }

        [Fact]
        public void MachineHatchOpensWithTheTHandleThenTheCrawlPullsThePlayerToTheSandwichRoom()
        {
            var rig = new StoryRig();
            // Twenty inventory item objects under the RenderTextureSet tag, built before UseKeys
            // is added to the player.
            var items = StoryRig.Go("RenderTextureSet", "RenderTextureSet").AddComponent<InventoryItems>();
            items.itemList = new GameObject[20];
            for (int i = 0; i < 20; i++) items.itemList[i] = StoryRig.Go("Item" + i);
            var useKeys = rig.player.AddComponent<UseKeys>();
            var hatch = InFront("MachineHatch", rig);
            // The crawl root takes the same spot as the hatch in front of the player. It stays
            // inactive until its fields are filled.
            var root = InFront("MachineEnterance", rig);
            root.SetActive(false);
            var audio = root.AddComponent<AudioSource>();
            var crawl = root.AddComponent<MachineCrawl>();
            StoryRig.Clips(crawl);
            crawl.hatchAnim = hatch.AddComponent<Animator>();
            crawl.hatchCollider = hatch.GetComponent<BoxCollider>();
            crawl.machineAnim = StoryRig.Go("Machine").AddComponent<Animator>();
            crawl.crawlPoint = StoryRig.Go("CrawlPoint").transform;
            crawl.crawlPoint.position = new Vector3(3, 0, 0);
            crawl.cutsceneCanvas = rig.canvas;
            crawl.crawlCamera = rig.Cameras(1)[0];
            root.SetActive(true);
            Frames(2);

            // Using the T-handle opens the hatch. After 1.6 s the open state is saved and the
            // player is free again, with isInteracting cleared.
            useKeys.UseTHandle();
            Engine.Run(1.6f);
            Assert.True(crawl.hatchAnim.GetBool("Open"));
            Assert.True(rig.data.machineHatchIsOpen);
            Assert.False(rig.pauze.pauzed);
            Assert.False(rig.anim.GetBool("isInteracting"));

            // Interaction is enabled only now, one frame before the Action press, so the press
            // goes to the open entrance and starts the crawl.
            rig.interact.enabled = true;
            Frames(1);
            Input.PressKey(rig.settings.keys["Action"]);
            Frames(1);
            Assert.True(rig.anim.GetBool("MachineCrawl"));
            Assert.True(crawl.crawlCamera.activeSelf);
            Assert.Equal(new Vector3(3, 0, 0), rig.player.transform.position);
            // MachinePull comes from the crawl animation. It sets the machine's Pull bool and
            // plays pullSound. After 7.5 s SandwichRoom is active and a root object named Cutscene
            // exists.
            rig.events.MachinePull();
            Assert.True(crawl.machineAnim.GetBool("Pull"));
            Assert.Equal("pullSound", audio.lastOneShot.name);
            Engine.Run(7.5f);
            Assert.Equal("SandwichRoom", SceneManager.GetActiveScene().name);
            Assert.NotNull(GameObject.Find("/Cutscene"));
            Assert.Empty(Debug.exceptions);
        }
    }
}
