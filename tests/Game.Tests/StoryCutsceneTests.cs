using System.Linq;
using UnityEngine;
using UnityEngine.SceneManagement;
using Xunit;

namespace Game.Tests
{
    /// The story cutscenes, each from its trigger, skipped where it can be.
    public class StoryCutsceneTests : EngineTest
    {
        static GameObject Inactive(string name, GameObject parent = null)
        {
            var go = StoryRig.Go(name, parent: parent);
            go.SetActive(false);
            return go;
        }

        static SneakPlay SneakScene(StoryRig rig)
        {
            rig.TextBox();
            var root = Inactive("SneakPlayManager");
            var sneak = root.AddComponent<SneakPlay>();
            var text = root.AddComponent<ActivateTextAtLine>();
            text.theText = new TextAsset("line0\nline1");
            sneak.triggerCol01 = StoryRig.Go("Trigger01");
            sneak.triggerCol02 = StoryRig.Go("Trigger02");
            sneak.gunners = new Gunner[0];
            sneak.cutsceneCanvas = rig.canvas.GetComponent<Canvas>();
            sneak.blackBars = rig.blackBars;
            var cams = rig.Cameras(3);
            sneak.camera01 = cams[0]; sneak.camera02 = cams[1]; sneak.camera03 = cams[2];
            var spider = Inactive("Spiderman");
            spider.transform.position = new Vector3(8, 4, -13);
            spider.AddComponent<Animator>();
            spider.AddComponent<AudioSource>();
            StoryRig.Clips(spider.AddComponent<SpidermanAnimEvents>());
            sneak.spiderman = spider.transform;
            sneak.shotSource = StoryRig.Go("ShotSource").transform;
            sneak.shotSource.gameObject.AddComponent<LineRenderer>();
            sneak.shotEnd = StoryRig.Go("ShotEnd").transform;
            StoryRig.Go("Impact", parent: sneak.shotEnd.gameObject).AddComponent<ParticleSystem>();
            sneak.shots = new Vector3[2];
            sneak.tracerPoints = new Vector3[8];
            var gunner = Inactive("GunnerMonster");
            gunner.transform.position = new Vector3(20, 0, 0);
            gunner.AddComponent<Animator>();
            sneak.gunnerMonster = gunner.transform;
            sneak.neckBone = StoryRig.Go("Neck", parent: gunner).transform;
            sneak.aimTarget = StoryRig.Go("AimTarget").transform;
            sneak.spidermanParticles = StoryRig.Go("SpiderParticles").AddComponent<ParticleSystem>();
            sneak.toothWheel = Engine.Prefab("ToothWheel");
            sneak.gunnerAudio = StoryRig.Go("GunnerAudio").AddComponent<AudioSource>();
            sneak.shootSound = new AudioClip("shoot", 1f);
            root.SetActive(true);

            var starter = Inactive("SneakCutsceneCollider");
            starter.transform.position = new Vector3(5.42f, 0, -8.36f);
            starter.AddComponent<BoxCollider>().isTrigger = true;
            starter.AddComponent<SneakPlayCollider>().cutsceneStarter = true;
            starter.SetActive(true);
            return sneak;
        }

        [Fact]
        public void SneakPlayCutsceneFromItsTriggerSkippedWhileThePlayerWalksLeavesHerStanding()
        {
            var rig = new StoryRig();
            rig.player.transform.position = new Vector3(5.42f, 0, -8.36f);
            var sneak = SneakScene(rig);
            Frames(3);
            Assert.Empty(Debug.exceptions);
            Assert.True(rig.anim.GetBool("SneakCutscene"));
            Assert.True(rig.pauze.pauzed);
            Assert.True(rig.anim.GetBool("SneakCutscene"));
            Assert.True(sneak.camera01.activeSelf);

            Engine.Run(3.1f, Time.fixedDeltaTime);
            Input.PressKey(rig.settings.keys["Select"]);
            Engine.Run(1f, Time.fixedDeltaTime);
            Assert.Equal(1, rig.data.sneakPlayState);
            Assert.True(sneak.camera03.activeSelf);
            Assert.Equal(5.45f, rig.player.transform.position.x, 3);
            Assert.Equal(-11.38f, rig.player.transform.position.z, 3);
            Engine.Run(3f, Time.fixedDeltaTime);
            Assert.Equal(5.45f, rig.player.transform.position.x, 3);
            Assert.Equal(-11.38f, rig.player.transform.position.z, 3);
            Assert.Equal(5, System.Linq.Enumerable.Count(Object.FindObjectsOfType<Transform>(), t => t.name.StartsWith("ToothWheel")));
            Assert.True(rig.weapon.enabled);
            Assert.Empty(StoryRig.ExceptionsOutside());
        }

        [Theory]
        [InlineData(0, 16)]
        [InlineData(1, 0)]
        public void InHouseDialogueRunsItsSubtitlesAndVoicesOnlyWhenVoiceIsOn(int voice, int clips)
        {
            var rig = new StoryRig();
            rig.ui.transform.Find("MapScreen").gameObject.SetActive(false);
            foreach (var name in new[] { "KeysScreen", "StatsScreen", "PauseMenuBackground" }) Inactive(name, rig.ui);
            var go = Inactive("InHouseManager");
            var audio = go.AddComponent<AudioSource>();
            var talk = go.AddComponent<InHouseManager>();
            StoryRig.Clips(talk, 1f);
            var jean = StoryRig.Go("Jean");
            jean.transform.position = new Vector3(20, 0, 0);
            talk.jeanAnim = jean.AddComponent<Animator>();
            jean.AddComponent<Rigidbody>().useGravity = false;
            var walk = jean.AddComponent<JeanBehaviour2>();
            walk.houseManager = talk;
            walk.target01 = StoryRig.Go("JeanTarget").transform;
            walk.target01.position = new Vector3(20, 0, 4);
            talk.oldmanAnim = StoryRig.Go("Oldman").AddComponent<Animator>();
            var holder = StoryRig.Go("SubtitleHolder");
            talk.subtitleHolder = holder.AddComponent<Canvas>();
            var text = StoryRig.Go("Subtitles", parent: holder).AddComponent<UnityEngine.UI.Text>();
            talk.theTextEnglish = new TextAsset(string.Join("\n", System.Linq.Enumerable.Range(0, 80).Select(i => "line" + i)));
            talk.dialogueBoxJean = StoryRig.Go("DialogueBoxJean");
            talk.dialogueBoxOldman = StoryRig.Go("DialogueBoxOldman");
            talk.dialogueBoxOldman.AddComponent<ActivateTextAtLine>();
            go.SetActive(true);
            Frames(1);
            rig.settings.voice = voice;

            Engine.Run(4.2f);
            Assert.Equal("line52", text.text);
            Assert.Equal(1, talk.jeanAnim.GetInteger("Talk"));
            Assert.Equal(new Vector3(20, 0, 0), jean.transform.position);
            Engine.Run(60f);
            Assert.True(talk.dialogueEnded);
            Assert.False(talk.dialogueBoxJean.activeSelf);
            Assert.Equal(199, talk.dialogueBoxOldman.GetComponent<ActivateTextAtLine>().startLine);
            Assert.Equal(clips, audio.oneShots.Select(c => c.name).Distinct().Count());
            Engine.Run(8f);
            Assert.Equal(4f, jean.transform.position.z, 0);
            Assert.Equal(305.825f, jean.transform.eulerAngles.y, 2);
            Assert.False(talk.jeanAnim.GetBool("Walk"));
            Assert.Empty(Debug.exceptions);
        }

        [Fact]
        public void GhostWalkAndKyleScreamPlayOnceAndAreRemembered()
        {
            var rig = new StoryRig();
            var ghostTrigger = Inactive("GhostTrigger");
            ghostTrigger.AddComponent<BoxCollider>().isTrigger = true;
            var ghostEvent = ghostTrigger.AddComponent<GhostEvent>();
            ghostEvent.ghost = Inactive("Ghost");
            ghostEvent.ghost.transform.position = new Vector3(10, 0, 0);
            ghostTrigger.SetActive(true);
            var kyle = Inactive("Kyle");
            var scream = kyle.AddComponent<AudioSource>();
            kyle.AddComponent<KyleScream>().kyleScream = new AudioClip("kyleScream", 2f);
            kyle.SetActive(true);

            rig.pauze.pauzeOn();
            Engine.Run(3f);
            Assert.True(ghostEvent.ghost.activeSelf);
            Assert.Equal(0.85f * 3f, ghostEvent.ghost.transform.position.z, 1);
            Assert.Empty(scream.oneShots);
            rig.pauze.pauzeOff();
            Engine.Run(3.5f);
            Assert.False(ghostEvent.ghost.activeSelf);
            Assert.False(ghostTrigger.activeSelf);
            Assert.True(rig.data.ghostEventDone);
            Engine.Run(10f);
            Assert.Single(scream.oneShots);
            Assert.True(rig.data.kyleScreamDone);

            var again = Inactive("GhostTrigger2");
            again.AddComponent<GhostEvent>().ghost = Inactive("Ghost2");
            again.SetActive(true);
            Frames(1);
            Assert.False(again.activeSelf);
            Assert.Empty(Debug.exceptions);
        }

        [Fact]
        public void NightWatchSceneRunsAtDialogueLine17AndLeavesTheCaseBroken()
        {
            var rig = new StoryRig();
            var box = rig.TextBox();
            var bone = rig.alisa.transform.Find("Armature/Spine02_Bone/Spine01_Bone").gameObject;
            foreach (var name in new[] { "LeftShoulder_Bone", "LeftUpperArm_Bone", "LeftLowerArm_Bone", "LeftHand_Bone" }) bone = StoryRig.Go(name, parent: bone);
            var go = Inactive("NightWatchRoom");
            var room = go.AddComponent<NightWatchRoom>();
            room.background01 = StoryRig.Go("Background01").AddComponent<UnityEngine.UI.Image>();
            room.background02 = StoryRig.Go("Background02").AddComponent<UnityEngine.UI.Image>();
            room.image01 = new Sprite { name = "image01" };
            room.image02 = new Sprite { name = "image02" };
            room.blackBars = rig.blackBars;
            room.hatObj = Inactive("Hat");
            room.glassCase = StoryRig.Go("GlassCase").AddComponent<ActivateTextAtLine>();
            room.audioSource = go.AddComponent<AudioSource>();
            room.glassBreak = new AudioClip("glassBreak", 1f);
            room.glassGround = Inactive("GlassGround");
            go.SetActive(true);
            Frames(1);

            box.currentLine = 17;
            Engine.Run(0.5f);
            Assert.Equal(19, box.currentLine);
            Assert.True(rig.pauze.pauzed);
            Assert.True(rig.anim.GetBool("Cutscene04"));
            Assert.Equal(bone.transform, room.hatObj.transform.parent);
            Engine.Run(3.7f);
            Assert.True(rig.data.babaEscaped);
            Assert.Equal("image01", room.background01.sprite.name);
            Assert.True(room.glassGround.activeSelf);
            Engine.Run(3f);
            Assert.True(room.hatObj == null);
            Assert.Equal(333, room.glassCase.startLine);
            Assert.False(rig.pauze.pauzed);
            Assert.Empty(Debug.exceptions);
        }

        [Fact]
        public void SpaceRoomIntroThenTheMoveToTheRoomFollowTheDialogue()
        {
            var rig = new StoryRig();
            var box = rig.TextBox();
            Frames(1);
            var go = Inactive("SpaceRoom");
            go.AddComponent<AudioSource>();
            var text = go.AddComponent<ActivateTextAtLine>();
            text.theText = new TextAsset(string.Join("\n", Enumerable.Range(0, 300).Select(i => "line" + i)));
            text.startLine = 1;
            text.endLine = 14;
            var room = go.AddComponent<SpaceRoom>();
            room.spaceScene = StoryRig.Go("SpaceScene");
            room.roomScene = Inactive("RoomScene");
            room.camera01 = Inactive("Camera01");
            room.camera04 = Inactive("Camera04");
            room.fade01 = StoryRig.Go("Fade01").AddComponent<Animator>();
            room.fade02 = StoryRig.Go("Fade02").AddComponent<Animator>();
            room.lightOnSound = new AudioClip("lightOn", 1f);
            go.SetActive(true);
            Assert.True(rig.pauze.pauzed);
            Assert.Equal(1, rig.data.spaceRoomStage);
            Engine.Run(1.2f);
            Assert.Equal("line1", box.textLines[box.currentLine]);

            box.currentLine = 15;
            Engine.Run(5f);
            Assert.Equal(2, rig.data.spaceRoomStage);
            Assert.False(room.spaceScene.activeSelf);
            Assert.True(room.roomScene.activeSelf);
            Assert.Equal(new Vector3(44f, 0, -36.2f), rig.player.transform.position);
            Assert.Equal(278, box.currentLine);
            Assert.True(rig.pauze.pauzed);
            box.currentLine = 279;
            Frames(1);
            Assert.True(room.camera01.activeSelf);
            Assert.False(room.camera04.activeSelf);
            Assert.True(rig.player.GetComponent<CapsuleCollider>().enabled);
            Assert.Empty(Debug.exceptions);
        }

        [Fact]
        public void BabaFallsLandsGrabsEliseAndRises()
        {
            new StoryRig();
            var babaGo = Inactive("Baba");
            babaGo.transform.position = new Vector3(30, 5, 0);
            var babaAnim = babaGo.AddComponent<Animator>();
            babaGo.AddComponent<Rigidbody>().useGravity = false;
            var baba = babaGo.AddComponent<BabaCutscene>();
            baba.groundHeight = -1f;
            baba.elise = StoryRig.Go("Elise").transform;
            baba.elise.position = new Vector3(40, 0, 0);
            var eliseAnim = baba.elise.gameObject.AddComponent<Animator>();
            baba.eliseLocPoint = StoryRig.Go("EliseLocPoint", parent: babaGo).transform;
            baba.eliseShadow = StoryRig.Go("EliseShadow");
            babaGo.SetActive(true);

            Engine.Run(1f);
            Assert.Equal(-1f, babaGo.transform.position.y, 3);
            Assert.True(babaAnim.GetBool("Land"));
            baba.Grab();
            Assert.Equal(baba.eliseLocPoint, baba.elise.parent);
            Assert.True(eliseAnim.GetBool("Captured"));
            baba.ShadowOff();
            Engine.Run(1f);
            Assert.False(baba.eliseShadow.activeSelf);
            Assert.True(babaGo.transform.position.y > 10f);
            Assert.Empty(Debug.exceptions);
        }

        [Fact]
        public void WarmRoomCutsceneStartsAfterTheStrainManDiesAndIsSkippedToTheSafeRoom()
        {
            var rig = new StoryRig();
            rig.TextBox();
            rig.data.cutscene03 = true;
            StoryRig.Go("PPK_Holster", parent: rig.alisa.transform.Find("Armature/Spine02_Bone").gameObject);
            rig.ui.GetComponent<EquipmentMenuButtons>().PPKAtSlot01 = Inactive("PPKAtSlot01");
            var go = Inactive("WarmRoomCutscene");
            go.transform.position = new Vector3(0, 0, 5);
            go.AddComponent<BoxCollider>().isTrigger = true;
            var text = go.AddComponent<ActivateTextAtLine>();
            text.theText = new TextAsset(string.Join("\n", Enumerable.Range(0, 400).Select(i => "line" + i)));
            var warm = go.AddComponent<WarmRoomCutscene>();
            StoryRig.Clips(warm, 1f);
            var strainMan = Inactive("StrainMan");
            strainMan.transform.position = new Vector3(30, 0, 0);
            warm.enemy = strainMan.AddComponent<StrainMan>();
            warm.enemy.enabled = false;
            warm.enemy.enemyIsDead = true;
            warm.polAnim = StoryRig.Go("Pol").AddComponent<Animator>();
            warm.firePlace = StoryRig.Go("FirePlace").AddComponent<ActivateTextAtLine>();
            warm.blackBarsCanvas = rig.canvas.GetComponent<Canvas>();
            warm.cameras = rig.Cameras(9);
            warm.targetPosition = StoryRig.Go("Target").transform;
            warm.targetPosition.position = new Vector3(47.5f, -3.4f, 8f);
            warm.shopCollider = StoryRig.Go("ShopCollider");
            warm.CharlotteDoors = StoryRig.Go("CharlotteDoors");
            go.SetActive(true);
            Frames(2);
            Assert.Equal(360, warm.firePlace.startLine);

            rig.player.transform.position = new Vector3(0, 0, 5);
            Engine.Run(1f);
            Assert.False(rig.data.cutscene03);
            Assert.Equal(5, rig.data.martinAmmoStock);
            Assert.True(warm.polAnim.GetBool("Cutscene03"));
            Assert.True(warm.cameras[6].activeSelf);
            Input.PressKey(rig.settings.keys["Select"]);
            Engine.Run(2.5f);
            Assert.Equal(warm.targetPosition.position, rig.player.transform.position);
            Assert.Equal("redSafeRoomSong", rig.musicAudio.clip.name);
            Assert.True(warm.cameras[3].activeSelf);
            Assert.False(go.activeSelf);
            Assert.True(rig.ui.GetComponent<EquipmentMenu>().canOpenMenu);
            Assert.Empty(Debug.exceptions);
        }

        [Fact]
        public void SunnyBridgeAfterFloraPlaysOnceFromTheBridgeCameraThenGoesGray()
        {
            var rig = new StoryRig();
            rig.TextBox();
            rig.data.sunnyBridgeActive = true;
            rig.mainCam.name = "Camera03";
            var go = Inactive("GardenBridge");
            var text = go.AddComponent<ActivateTextAtLine>();
            text.theText = new TextAsset(string.Join("\n", Enumerable.Range(0, 400).Select(i => "line" + i)));
            text.startLine = 1;
            text.endLine = 3;
            text.scrollingText = false;
            var bridge = go.AddComponent<GardenBridge>();
            bridge.camera02 = StoryRig.Go("Camera02Image").AddComponent<UnityEngine.UI.Image>();
            bridge.camera03 = StoryRig.Go("Camera03Image").AddComponent<UnityEngine.UI.Image>();
            bridge.camera04 = StoryRig.Go("Camera04Image").AddComponent<UnityEngine.UI.Image>();
            foreach (var name in new[] { "bg02Basic", "bg03Basic", "bg04Basic", "bg02Sunny", "bg03Sunny", "bg04Sunny" })
                typeof(GardenBridge).GetField(name).SetValue(bridge, new Sprite { name = name });
            bridge.whiteScreen = StoryRig.Go("WhiteScreen").AddComponent<UnityEngine.UI.Image>();
            bridge.whiteFadeCanvas = Inactive("WhiteFadeCanvas");
            bridge.lightCol = StoryRig.Go("LightCollider").AddComponent<MaterialLightCollider>();
            bridge.light01 = StoryRig.Go("Light01");
            bridge.light02 = StoryRig.Go("Light02");
            bridge.sun = Inactive("Sun");
            bridge.sun.AddComponent<Light>().intensity = 2f;
            bridge.blackBars = rig.blackBars;
            bridge.voiceline = new AudioClip("voiceline", 3f);
            go.SetActive(true);
            Frames(2);
            Assert.Equal("bg03Sunny", bridge.camera03.sprite.name);
            Assert.True(bridge.sun.activeSelf);
            Assert.True(rig.pauze.softPauzed);
            Assert.True(rig.anim.GetBool("BridgeLook"));

            Engine.Run(4.5f);
            Assert.Equal(-27.714f, rig.player.transform.position.x, 3);
            Assert.Equal(180f, rig.player.transform.eulerAngles.y, 1);
            Engine.Run(22f);
            Assert.False(rig.data.sunnyBridgeActive);
            Assert.Equal("ironGarden02Song", rig.musicAudio.clip.name);
            Assert.False(bridge.sun.activeSelf);
            Assert.Equal("bg02Basic", bridge.camera02.sprite.name);
            Assert.False(rig.pauze.softPauzed);
            Assert.True(rig.weaponSlot.activeSelf);
            Assert.Equal("voiceline", rig.playerAudio.lastOneShot.name);
            Assert.Empty(Debug.exceptions);
        }

        [Fact]
        public void SpaRoomCutscenePlaysThroughOnceWithItsVoicesAndEndsOnTheSafeRoomSong()
        {
            var rig = new StoryRig();
            rig.TextBox();
            rig.data.cutscene03 = true;
            StoryRig.Go("PPK_Holster", parent: rig.alisa.transform.Find("Armature/Spine02_Bone").gameObject);
            rig.ui.GetComponent<EquipmentMenuButtons>().PPKAtSlot01 = Inactive("PPKAtSlot01");
            var go = Inactive("SpaRoom");
            go.AddComponent<BoxCollider>().isTrigger = true;
            var text = go.AddComponent<ActivateTextAtLine>();
            text.theText = new TextAsset(string.Join("\n", Enumerable.Range(0, 400).Select(i => "line" + i)));
            var spa = go.AddComponent<SpaRoom>();
            StoryRig.Clips(spa, 1f);
            spa.polAnim = StoryRig.Go("Pol").AddComponent<Animator>();
            spa.blackBarsCanvas = rig.canvas.GetComponent<Canvas>();
            spa.cameras = rig.Cameras(9);
            spa.targetPosition = StoryRig.Go("Target").transform;
            spa.targetPosition.position = new Vector3(1f, 0f, 2f);
            spa.shopCollider = StoryRig.Go("Shop");
            spa.CharlotteDoors = StoryRig.Go("Doors");
            go.SetActive(true);

            Frames(2);
            Assert.Equal("NothingToFindHere", spa.shopCollider.name);
            Assert.Equal(2, rig.data.healItemStock);
            Engine.Run(3f);
            Assert.False(rig.data.cutscene03);
            Assert.Equal("ShopCollider", spa.shopCollider.name);
            Engine.Run(70f);
            Assert.False(go.activeSelf);
            Assert.Equal("deepSafeRoomSong", rig.musicAudio.clip.name);
            Assert.Equal("polThemeSong", rig.musicAudio.oneShots[0].name);
            Assert.Equal(12, rig.playerAudio.oneShots.Select(c => c.name).Distinct().Count());
            Assert.True(rig.ui.GetComponent<EquipmentMenu>().canOpenMenu);
            Assert.True(rig.movement.enabled);
            Assert.Empty(Debug.exceptions);
        }

        [Fact]
        public void Cutscene03_3AfterTheFirstBossIsSkippedAndSavedInTheStudyRoom()
        {
            SceneManager.LoadScene("StudyRoom01");
            Frames(1);
            var rig = new StoryRig();
            rig.TextBox();
            rig.data.boss01Defeated = true;
            rig.data.cutscene03 = false;
            var shop = StoryRig.Go("ShopMenu", parent: rig.ui).AddComponent<PuppetShopMenu>();
            shop.enabled = false;
            rig.ui.GetComponent<EquipmentMenu>().shopMenu = shop;
            var go = Inactive("Cutscene03_3");
            go.AddComponent<BoxCollider>().isTrigger = true;
            go.AddComponent<AudioSource>();
            var text = go.AddComponent<ActivateTextAtLine>();
            text.theText = new TextAsset(string.Join("\n", Enumerable.Range(0, 400).Select(i => "line" + i)));
            var scene = go.AddComponent<Cutscene03_3>();
            StoryRig.Clips(scene, 1f);
            scene.pierAnim = StoryRig.Go("Pier").AddComponent<Animator>();
            scene.polPuppet = StoryRig.Go("Pol").transform;
            scene.polPuppet.position = new Vector3(10, 0, 0);
            scene.polPuppet.gameObject.AddComponent<Animator>();
            scene.polMoveTarget = StoryRig.Go("PolTarget").transform;
            scene.edHammer = StoryRig.Go("EdHammer");
            scene.blackBars = rig.blackBars;
            scene.cameras = rig.Cameras(3);
            scene.posRot = new[] { new Vector3(1, 0, 1), new Vector3(0, 90, 0) };
            go.SetActive(true);

            Frames(2);
            Assert.True(rig.pauze.pauzed);
            Engine.Run(2f);
            Assert.True(scene.cameras[0].activeSelf);
            Assert.True(rig.anim.GetBool("Cutscene03_3"));
            Assert.False(rig.weaponSlot.activeSelf);
            Input.PressKey(rig.settings.keys["Select"]);
            Engine.Run(3f);
            Assert.True(rig.data.cutscene03_3);
            Assert.True(shop.shopchanged);
            Assert.False(scene.edHammer.activeSelf);
            Assert.Equal(new Vector3(10, 0, 0), scene.polPuppet.position);
            Assert.Equal("safeRoomSong", rig.musicAudio.clip.name);
            Assert.False(rig.pauze.pauzed);
            Assert.False(scene.cutsceneIsPlaying);
            Assert.True(rig.weaponSlot.activeSelf);
            Assert.Empty(Debug.exceptions);
        }

        [Fact]
        public void JeanStepsSoundByTheGroundBelowHerAndKnocksAtNormalPitch()
        {
            var jean = Inactive("Jean");
            jean.transform.position = new Vector3(0, 1, 0);
            var events = jean.AddComponent<JeanAnimationEvents>();
            events.audioSource = jean.AddComponent<AudioSource>();
            StoryRig.Clips(events, 0.3f);
            jean.SetActive(true);
            var ground = StoryRig.Go("StoneGround");
            ground.AddComponent<BoxCollider>();

            var heard = new System.Collections.Generic.List<string>();
            foreach (var name in new[] { "StoneGround", "WoodenFloor", "DirtGround", "GrassLeavesGround", "Carpet" })
            {
                ground.name = name;
                Frames(1);
                events.FootStepSound();
                heard.Add(events.audioSource.lastOneShot.name);
            }
            Assert.Equal(new[] { "stoneGround", "woodenGround", "dirtGround", "leavesGround", "leavesGround" }, heard);
            Frames(1);
            Assert.InRange(events.audioSource.pitch, 0.75f, 1f);
            events.KnockDoor();
            Frames(1);
            Assert.Equal(1f, events.audioSource.pitch);
            Assert.Equal("knockDoor", events.audioSource.lastOneShot.name);
            Assert.Empty(Debug.exceptions);
        }

        [Fact]
        public void JeanLeadsFromWaypointToWaypointOnlyAfterThePlayerPassesAndRunsWhenLeftBehind()
        {
            var rig = new StoryRig();
            var jeanGo = Inactive("Jean");
            jeanGo.AddComponent<Animator>();
            jeanGo.AddComponent<Rigidbody>().useGravity = false;
            var jean = jeanGo.AddComponent<JeanBehaviour3>();
            var targets = new Transform[8];
            for (int i = 0; i < 8; i++)
            {
                targets[i] = StoryRig.Go("Target0" + (i + 1)).transform;
                targets[i].position = new Vector3(3 * (i + 1), 0, 0);
                typeof(JeanBehaviour3).GetField("target0" + (i + 1)).SetValue(jean, targets[i]);
            }
            jeanGo.SetActive(true);
            rig.player.transform.position = new Vector3(0, 0, -3);

            Engine.Run(1.5f, Time.fixedDeltaTime);
            Assert.Equal(0, jean.stage);
            Engine.Run(6f, Time.fixedDeltaTime);
            Assert.Equal(2, jean.stage);
            Assert.Equal(3f, jeanGo.transform.position.x, 0);
            Assert.False(jeanGo.GetComponent<Animator>().GetBool("Walk"));

            rig.player.transform.position = new Vector3(7.5f, 0, -3);
            Frames(2, Time.fixedDeltaTime);
            Assert.True(jean.running);
            Assert.True(jeanGo.GetComponent<Animator>().GetBool("Run"));
            Engine.Run(5f, Time.fixedDeltaTime);
            Assert.False(jean.running);
            Assert.Equal(4, jean.stage);
            Assert.Equal(9f, jeanGo.transform.position.x, 0);

            // On the way to the last waypoint she waits while she is ahead of the player.
            jean.stage = 7;
            jeanGo.transform.position = new Vector3(19, 0, 0);
            rig.player.transform.position = new Vector3(18.5f, 0, -3);
            Engine.Run(1f, Time.fixedDeltaTime);
            Assert.Equal(19f, jeanGo.transform.position.x, 3);
            rig.player.transform.position = new Vector3(20, 0, -3);
            Engine.Run(1f, Time.fixedDeltaTime);
            Assert.True(jeanGo.transform.position.x > 19.2f);
            Assert.Empty(Debug.exceptions);
        }

        [Theory]
        [InlineData(1, 4, true)]
        [InlineData(0, 5, false)]
        [InlineData(2, 2, false)]
        public void WaterBossEndingLowersTheFencesAndSettlesElisesQuest(int quest, int after, bool survived)
        {
            var rig = new StoryRig();
            rig.persistence.AddComponent<AchievementManager>();
            rig.data.eliseQuest = quest;
            var go = Inactive("WaterBossCutscene");
            var water = go.AddComponent<WaterBossCutscene>();
            water.spikeFence01 = StoryRig.Go("SpikeFence01").transform;
            water.spikeFence01.gameObject.AddComponent<AudioSource>();
            water.spikeFence01.position = new Vector3(0, -12.425f, 0);
            water.spikeFence02_1 = StoryRig.Go("SpikeFence02_1").transform;
            water.spikeFence02_2 = StoryRig.Go("SpikeFence02_2").transform;
            water.spikeFence02_2.gameObject.AddComponent<AudioSource>();
            water.creatureInterationCol = StoryRig.Go("CreatureCol");
            water.creatureInterationCol.AddComponent<ActivateTextAtLine>();
            water.elise = StoryRig.Go("Elise");
            water.elise.transform.position = new Vector3(-40, 0, 0);
            water.elise.AddComponent<Animator>();
            water.elise.AddComponent<EliseCombat>().enabled = false;
            water.baba = Inactive("Baba").transform;
            water.baba.gameObject.AddComponent<Animator>();
            water.cutsceneCanvas = rig.canvas.GetComponent<Canvas>();
            water.blackBars = rig.blackBars;
            Inspector.Wire(water);
            foreach (var cam in new[] { water.camera01, water.camera02, water.camera03, water.firstCamera, water.eliseCamera, water.bigDoorCamera, water.camera11, water.camera07, water.endCamera }) cam.SetActive(false);
            go.SetActive(true);
            Frames(1);

            water.StartEndingCutscene();
            Assert.True(rig.pauze.softPauzed);
            Assert.True(water.camera01.activeSelf);
            Engine.Run(11.5f);
            Assert.Equal(-14.73f, water.spikeFence01.position.y);
            Assert.Equal(-14.73f, water.spikeFence02_1.position.y);
            Assert.Equal("GateToDeepCenter", water.bigDoor.name);
            Assert.Equal(after, rig.data.eliseQuest);
            Assert.Equal(survived, Steamworks.SteamUserStats.Achieved.Contains("YourMotherCalled"));
            Assert.Equal(!survived, water.elise.activeSelf);
            Assert.False(rig.pauze.softPauzed);
            Assert.True(water.camera07.activeSelf);
            Assert.Empty(Debug.exceptions);
        }

        [Fact]
        public void WakeUpCutsceneOnTheFirstVisitEquipsThePlayerPlaysOnceAndHandsBackControl()
        {
            var rig = new StoryRig();
            rig.TextBox();
            var shadow = StoryRig.Go("Blobshadow", parent: rig.player);
            var items = rig.ui.AddComponent<KeyItemList>();
            items.enabled = false;
            items.itemsTotal = new GameObject[24];
            for (int i = 0; i < 24; i++) items.itemsTotal[i] = StoryRig.Go("KeyItem" + i, parent: rig.ui);
            var go = Inactive("WakeUpCutscene");
            var text = go.AddComponent<ActivateTextAtLine>();
            text.theText = new TextAsset(string.Join("\n", Enumerable.Range(0, 20).Select(i => "line" + i)));
            text.startLine = 1;
            text.endLine = 4;
            text.subtitles = true;
            var wake = go.AddComponent<WakeUpCutscene>();
            StoryRig.Clips(wake, 1f);
            wake.blackBarsCanvas = rig.canvas.GetComponent<Canvas>();
            var cams = rig.Cameras(3);
            wake.camera01 = cams[0]; wake.camera02 = cams[1]; wake.camera03 = cams[2];
            wake.spawnPoint = Inactive("SpawnPoint");
            go.SetActive(true);

            Frames(2);
            Assert.True(items.itemsTotal[0].activeSelf);
            Assert.True(items.itemsTotal[21].activeSelf);
            Assert.False(items.itemsTotal[5].activeSelf);
            Assert.Equal(1, rig.data.slot03Dress);
            Assert.Equal(9, rig.data.PPK_CurrentAmmo);
            Assert.True(rig.anim.GetBool("WakeUpCutscene"));
            Assert.True(cams[2].activeSelf);
            Assert.False(shadow.activeSelf);
            Assert.True(System.IO.File.Exists(saveFolder + "/Slot0.sav"));
            Engine.Run(1f);
            Assert.Equal("mysteryRoom", rig.musicAudio.clip.name);
            Assert.Equal("line1", rig.ui.transform.Find("Subtitles").GetComponent<UnityEngine.UI.Text>().text);
            Engine.Run(21.5f);
            Assert.False(rig.data.cutscene_WakeUp);
            Assert.Equal(new[] { "alisa01", "alisa02", "alisa04" }, rig.playerAudio.oneShots.Select(c => c.name));
            Assert.False(rig.anim.GetBool("WakeUpCutscene"));
            Assert.True(shadow.activeSelf);
            Assert.True(rig.movement.enabled);
            Assert.True(rig.ui.GetComponent<EquipmentMenu>().canOpenMenu);
            Assert.Empty(StoryRig.ExceptionsOutside("WeaponControl.", "EquipmentMenu."));
            Assert.False(go.activeSelf);

            var again = Inactive("WakeUpCutscene2");
            var second = again.AddComponent<WakeUpCutscene>();
            second.blackBarsCanvas = wake.blackBarsCanvas;
            second.spawnPoint = Inactive("SpawnPoint2");
            again.SetActive(true);
            Frames(1);
            Assert.True(second.spawnPoint.activeSelf);
        }

        [Fact]
        public void Cutscene02WakesTheLadyDollAndSkippedStartsTheBattleOnce()
        {
            var rig = new StoryRig();
            rig.TextBox();
            StoryRig.Go("PPK_Holster", parent: rig.alisa.transform.Find("Armature/Spine02_Bone").gameObject);
            rig.ui.GetComponent<EquipmentMenuButtons>().PPKAtSlot01 = Inactive("PPKAtSlot01");
            var doll = StoryRig.Go("LadyDoll");
            doll.transform.position = new Vector3(30, 0, 0);
            doll.AddComponent<CapsuleCollider>();
            doll.AddComponent<BoxCollider>();
            var lady = doll.AddComponent<LadyDollBehaviour>();
            lady.enabled = false;
            lady.startInCutscene = true;
            var graphics = StoryRig.Go("LadyDollGraphics", parent: doll);
            graphics.AddComponent<Animator>();
            var handler = graphics.AddComponent<DollAnimationEventHandler>();
            handler.enabled = false;
            var go = Inactive("Cutscene02");
            go.AddComponent<BoxCollider>().isTrigger = true;
            var text = go.AddComponent<ActivateTextAtLine>();
            text.theText = new TextAsset(string.Join("\n", Enumerable.Range(0, 20).Select(i => "line" + i)));
            var scene = go.AddComponent<Cutscene02>();
            StoryRig.Clips(scene, 1f);
            scene.enemy = doll;
            scene.enemyGraphics = graphics;
            scene.blackBarsCanvas = rig.canvas.GetComponent<Canvas>();
            var cams = rig.Cameras(5);
            scene.camera01 = cams[0]; scene.camera02 = cams[1]; scene.camera03 = cams[2]; scene.camera04 = cams[3]; scene.camera05 = cams[4];
            scene.weapon01 = Inactive("Weapon01");
            go.SetActive(true);

            Frames(2);
            Assert.True(handler.startInCutscene01);
            Assert.False(doll.GetComponent<BoxCollider>().enabled);
            Engine.Run(1.5f);
            Assert.False(rig.data.cutscene02);
            Assert.True(rig.anim.GetBool("Cutscene02"));
            Assert.True(cams[2].activeSelf);
            Input.PressKey(rig.settings.keys["Select"]);
            Engine.Run(4f);
            Assert.Equal("battleSong", rig.musicAudio.clip.name);
            Assert.True(cams[0].activeSelf);
            Assert.True(scene.weapon01.activeSelf);
            Assert.False(lady.startInCutscene);
            Assert.False(handler.startInCutscene01);
            Assert.True(doll.GetComponent<BoxCollider>().enabled);
            Assert.False(go.activeSelf);
            Assert.Empty(rig.playerAudio.oneShots);
            Assert.Empty(Debug.exceptions);
        }
    }
}
