/*
 * Plays the prologue and criminal-boss cutscenes against a StoryRig. Each test checks where the
 * scene leaves the player, Jean, the save data and the active scene. The builders create objects
 * inactive, fill their fields (some by reflection, by field name) and activate them last, so each
 * component starts with everything wired. Tests advance time with Engine.Run, mostly at
 * Time.fixedDeltaTime steps, press Select to try skipping, and check that a skipped scene ends as
 * a played one does. Tests that expect exceptions outside the scene under test check
 * StoryRig.ExceptionsOutside instead of the full log.
 */
using System.Linq;
using UnityEngine;
using UnityEngine.SceneManagement;
using Xunit;

namespace Game.Tests
{
    /// The prologue (train intro, Jean's road, the house door) and the criminal boss scenes.
    public class StoryPrologueTests : EngineTest
    {
        /// The criminal boss's room: the boss and two gunners with their rigs, sixteen cameras, the
        /// trigger at the player's feet; the phase comes from boss04Defeated.
        static CriminalBossCutscene CriminalScene(StoryRig rig, int phase)
        {
            // The text box comes first. The phase written to boss04Defeated picks the run: 1 plays
            // the meeting, 2 the outro, and 3 is expected to switch the manager off.
            rig.TextBox();
            rig.data.boss04Defeated = phase;
            // The player stands at height 4.2 and the trigger is put on that same spot, so the
            // player is inside it when the manager activates.
            rig.player.transform.position = new Vector3(0, 4.2f, 0);
            var go = Inactive("CriminalCutsceneManager");
            go.transform.position = rig.player.transform.position;
            go.AddComponent<BoxCollider>().isTrigger = true;
            var text = go.AddComponent<ActivateTextAtLine>();
            text.theText = new TextAsset(Lines(300));
            text.startLine = 200;
            text.endLine = 215;
            var scene = go.AddComponent<CriminalBossCutscene>();
            var cams = rig.Cameras(16);
            // Fills cam01 to cam16 by reflection: i 0 gives "cam01" and i 15 gives "cam16". If a
            // field name does not match, GetField returns null and SetValue throws here.
            for (int i = 0; i < 16; i++) typeof(CriminalBossCutscene).GetField("cam" + (i + 1).ToString("00")).SetValue(scene, cams[i]);
            // The same reflection fills the criminalBoss, gunner01 and gunner02 fields with
            // inactive actors. Only the two gunners get a BoxCollider.
            foreach (var name in new[] { "criminalBoss", "gunner01", "gunner02" })
            {
                var actor = Inactive(name);
                actor.AddComponent<Animator>();
                actor.AddComponent<Rigidbody>().useGravity = false;
                actor.AddComponent<AudioSource>();
                if (name != "criminalBoss") actor.AddComponent<BoxCollider>();
                typeof(CriminalBossCutscene).GetField(name).SetValue(scene, actor.transform);
            }
            scene.criminalBoss.position = new Vector3(4.5f, 4.215f, -3.6f);
            scene.criminalBoss.eulerAngles = new Vector3(0, 270, 0);
            scene.gunner01.position = new Vector3(5.2f, 4.207f, -3f);
            scene.gunnerBack = StoryRig.Go("GunnerBack", parent: scene.gunner02.gameObject).transform;
            scene.gunner01Smoke = StoryRig.Go("Smoke").AddComponent<ParticleSystem>();
            scene.gunnerExplotion = StoryRig.Go("Explosion").AddComponent<ParticleSystem>();
            // Seven shot positions at x -2, z -2.5, rising in steps of 0.1 from height 4.5 to 5.1.
            scene.shotPositions = Enumerable.Range(0, 7).Select(i => new Vector3(-2, 4.5f + i * 0.1f, -2.5f)).ToArray();
            scene.blackBars = rig.blackBars;
            scene.cutsceneCanvas = rig.canvas.GetComponent<Canvas>();
            // Inspector.Wire fills the remaining inspector fields. The clips and the activation
            // come after it.
            Inspector.Wire(scene);
            StoryRig.Clips(scene, 1f);
            go.SetActive(true);
            return scene;
        }

        static GameObject Inactive(string name, GameObject parent = null)
        {
            var go = StoryRig.Go(name, parent: parent);
            go.SetActive(false);
            return go;
        }

        /// What AlisaAnimationEvents finds in its Start (the rig keeps it disabled): her audio source and blob shadow.
        static void Events(StoryRig rig)
        {
            // Both fields are private instance fields, so the flags are NonPublic | Instance. If
            // Find returns null for Blobshadow, ?? creates one, so a shadow already made by Intro
            // is reused and never doubled.
            var flags = System.Reflection.BindingFlags.NonPublic | System.Reflection.BindingFlags.Instance;
            typeof(AlisaAnimationEvents).GetField("audioSource", flags).SetValue(rig.events, rig.playerAudio);
            var shadow = rig.player.transform.Find("Blobshadow") ?? StoryRig.Go("Blobshadow", parent: rig.player).transform;
            typeof(AlisaAnimationEvents).GetField("shadow", flags).SetValue(rig.events, shadow.gameObject);
        }

        /// <summary>
        /// Joins "line0" to "line{count-1}" with newlines. For example, Lines(3) gives three lines,
        /// line0 to line2. Subtitle asserts compare against these names.
        /// </summary>
        static string Lines(int count) => string.Join("\n", Enumerable.Range(0, count).Select(i => "line" + i));

        static PrologueIntro Intro(StoryRig rig, JeanBehaviour jean)
        {
            // Bones adds the hand chain and the breath smoke. The fade gets an Image, and a
            // Blobshadow is added under the player.
            Bones(rig);
            rig.fade.AddComponent<UnityEngine.UI.Image>();
            StoryRig.Go("Blobshadow", parent: rig.player);
            var items = rig.ui.AddComponent<KeyItemList>();
            items.enabled = false;
            // 24 key items under the UI. HandsBack expects index 20 shown and index 5 hidden.
            items.itemsTotal = Enumerable.Range(0, 24).Select(i => StoryRig.Go("KeyItem" + i, parent: rig.ui)).ToArray();
            var go = Inactive("IntroCutscene");
            var intro = go.AddComponent<PrologueIntro>();
            StoryRig.Clips(intro, 1f);
            intro.audioSource01 = go.AddComponent<AudioSource>();
            intro.audioSource02 = StoryRig.Go("Ride").AddComponent<AudioSource>();
            intro.audioSource03 = StoryRig.Go("Hiss").AddComponent<AudioSource>();
            intro.trans = StoryRig.Go("Train").transform;
            intro.trans.position = new Vector3(0, 0.5f, 0);
            intro.trans.gameObject.AddComponent<Animator>();
            intro.shadow = Inactive("TrainShadow");
            var cams = rig.Cameras(3);
            // Only the first camera starts on. The intro is expected to move to cam2 and then to
            // cam3.
            cams[0].SetActive(true);
            intro.cam1 = cams[0]; intro.cam2 = cams[1]; intro.cam3 = cams[2];
            intro.blackBars = rig.blackBars.gameObject;
            intro.jean = jean.gameObject;
            intro.jean.transform.eulerAngles = new Vector3(0, 90, 0);
            // Jean's animation events are given her own audio source, the one added in Jean.
            intro.jean.AddComponent<JeanAnimationEvents>().audioSource = intro.jean.GetComponent<AudioSource>();
            intro.blackScreen = new Sprite { name = "black" };
            intro.breathSmoke = StoryRig.Go("Smoke").transform;
            intro.backPack = StoryRig.Go("BackPack").transform;
            intro.photo = StoryRig.Go("IntroPhoto").transform;
            // Jean is activated before the intro root, so she is already awake when the intro
            // starts.
            jean.gameObject.SetActive(true);
            go.SetActive(true);
            return intro;
        }

        /// <summary>
        /// Final checks shared by the played and the skipped train intro: the pause is off and
        /// movement is on, the prologue map flag is set, 9 PPK rounds, dress slot 2, key item 20
        /// shown and 5 hidden, and Jean at stage 1 on her road spot.
        /// </summary>
        static void HandsBack(StoryRig rig, PrologueIntro intro, JeanBehaviour jean)
        {
            Assert.False(rig.pauze.pauzed);
            Assert.True(rig.movement.enabled);
            Assert.True(rig.data.isPrologueMap);
            Assert.Equal(9, rig.data.PPK_CurrentAmmo);
            Assert.Equal(2, rig.data.slot03Dress);
            Assert.True(rig.ui.GetComponent<KeyItemList>().itemsTotal[20].activeSelf);
            Assert.False(rig.ui.GetComponent<KeyItemList>().itemsTotal[5].activeSelf);
            Assert.Equal(1, jean.stage);
            Assert.Equal(new Vector3(18.187f, 0.072f, -2.278f), jean.transform.position);
        }

        [Fact]
        public void PrologueTrainRidesInJumpsOffWalksAndHandsBackControl()
        {
            var rig = new StoryRig();
            var jean = Jean(rig);
            var intro = Intro(rig, jean);
            Frames(1);
            Assert.True(rig.pauze.pauzed);
            Assert.True(rig.anim.GetBool("OnTrain"));
            Assert.Equal("outsideSong", rig.musicAudio.clip.name);
            Assert.Equal(rig.alisa.transform.Find("Armature/Spine02_Bone/Spine01_Bone"), intro.backPack.parent);

            // After 10 s, cam2 and CutsceneNext are on. The animator state is then forced to the
            // jump-off at 0.9 so the landing events and the camera change can run.
            Engine.Run(10f);
            Assert.True(intro.cam2.activeSelf);
            Assert.True(rig.anim.GetBool("CutsceneNext"));
            rig.anim.SetStateInfo("OnTrain_JumpOff", normalizedTime: 0.9f);
            Events(rig);
            rig.events.TrainJumpLand();
            intro.jean.GetComponent<JeanAnimationEvents>().JumpOffTrain();
            Frames(1);
            Assert.True(intro.cam3.activeSelf);
            Assert.False(rig.anim.GetBool("OnTrain"));
            // Moving the jump-off to 0.96 and then to Walk lets the intro pass its state checks.
            // Landing puts her at (4.7, 1.84, -17.9).
            rig.anim.SetStateInfo("OnTrain_JumpOff", normalizedTime: 0.96f);
            Frames(1);
            rig.anim.SetStateInfo("Walk");
            Assert.Equal(new Vector3(4.7f, 1.84f, -17.9f), rig.player.transform.position);
            Engine.Run(6f);
            // Still paused 6 s into the walk. 4 s later she has walked 3.6 along z, to z -14.3,
            // and control is back.
            Assert.True(rig.pauze.pauzed);
            Engine.Run(4f);
            Assert.Equal(-17.9f + 3.6f, rig.player.transform.position.z, 1);
            HandsBack(rig, intro, jean);
            // 30 s more lets the intro finish and deactivate itself.
            Engine.Run(30f);
            Assert.False(intro.gameObject.activeSelf);
            Assert.Empty(StoryRig.ExceptionsOutside());
        }

        [Fact]
        public void PrologueTrainSkippedOnlyInsideItsWindowLandsHerOnThePlatformOnce()
        {
            var rig = new StoryRig();
            var jean = Jean(rig);
            var intro = Intro(rig, jean);
            // The Select press at 1 s is ignored, so readyToSkip is still false. By 2 s it is
            // true, and the second press skips.
            Engine.Run(1f);
            Input.PressKey(rig.settings.keys["Select"]);
            Engine.Run(0.5f);
            Assert.False(intro.readyToSkip);
            Assert.True(rig.pauze.pauzed);
            Engine.Run(0.5f);
            Assert.True(intro.readyToSkip);
            Input.PressKey(rig.settings.keys["Select"]);
            Engine.Run(2f);
            // The skip places her at z -14.285, close to where the played walk ends (-14.3). cam3
            // is on, cam2 is off and no fade is left.
            Assert.Equal(new Vector3(4.7f, 1.84f, -14.285f), rig.player.transform.position);
            Assert.True(intro.cam3.activeSelf);
            Assert.False(intro.cam2.activeSelf);
            Assert.False(rig.fadeAnim.GetBool("Fade"));
            HandsBack(rig, intro, jean);
            // Ammo is changed after the hand-back. It must stay 3 through 20 more seconds and Jean
            // must stay at stage 1, so the hand-back setup does not run a second time when the
            // intro ends.
            rig.data.PPK_CurrentAmmo = 3;
            Engine.Run(20f);
            Assert.False(intro.gameObject.activeSelf);
            Assert.Equal(3, rig.data.PPK_CurrentAmmo);
            Assert.Equal(1, jean.stage);
            Assert.Empty(StoryRig.ExceptionsOutside());
        }

        static PrologueCutscene01 HouseDoor(StoryRig rig, JeanBehaviour jean)
        {
            rig.TextBox();
            Bones(rig);
            jean.gameObject.SetActive(true);
            var go = Inactive("HouseDoor");
            go.AddComponent<Animator>();
            go.AddComponent<AudioSource>();
            var text = go.AddComponent<ActivateTextAtLine>();
            text.theText = new TextAsset(Lines(100));
            text.startLine = 1;
            text.endLine = 16;
            var door = go.AddComponent<PrologueCutscene01>();
            StoryRig.Clips(door, 1f);
            door.jean = jean;
            door.oldmanAnim = StoryRig.Go("Oldman").AddComponent<Animator>();
            door.oldmanAnim.gameObject.AddComponent<AudioSource>();
            door.blackBarsAnim = rig.blackBars;
            door.alisaPositionTarget = StoryRig.Go("AlisaTarget").transform;
            door.alisaPositionTarget.position = new Vector3(76.5f, 0, -24.1f);
            door.subtitleCanvas = StoryRig.Go("DoorSubtitles").AddComponent<Canvas>();
            door.jeansKnockSource = StoryRig.Go("JeanKnock").AddComponent<AudioSource>();
            go.SetActive(true);
            rig.player.transform.position = new Vector3(76f, 0, -25f);
            Frames(1);
            return door;
        }

        [Fact]
        public void HouseDoorCutscenePlaysTheTalkAndLoadsTheHouseWithThePrologueHalfDone()
        {
            var rig = new StoryRig();
            var jean = Jean(rig);
            var door = HouseDoor(rig, jean);
            // The photo found by its full bone path is the one Bones created under
            // RightWeapon_Bone.
            var photo = GameObject.Find("AlisaController/Alisa/Armature/Spine02_Bone/Spine01_Bone/RightShoulder_Bone/RightUpperArm_Bone/RightLowerArm_Bone/RightHand_Bone/RightWeapon_Bone/Photo");
            var subtitles = rig.ui.transform.Find("Subtitles").GetComponent<UnityEngine.UI.Text>();

            door.ActivateCutscene();
            // One second in, the game is soft-paused, Jean has arrived, the knock has started and
            // the weapon slot is hidden.
            Engine.Run(1f, Time.fixedDeltaTime);
            Assert.True(rig.pauze.softPauzed);
            Assert.True(door.jeanIsHere);
            Assert.True(rig.anim.GetBool("KnockDoor"));
            Assert.False(rig.weaponSlot.activeSelf);
            Engine.Run(4f, Time.fixedDeltaTime);
            // By 5 s the scene is in state 4 and the player stands exactly on the target point.
            Assert.Equal(4, door.state);
            Assert.Equal(door.alisaPositionTarget.position, rig.player.transform.position);
            Engine.Run(10f, Time.fixedDeltaTime);
            Assert.True(door.GetComponent<Animator>().GetBool("Open"));
            Assert.True(door.oldmanAnim.GetBool("OpenDoor"));
            // At 15 s the door and the old man have opened, line3 is the subtitle and the photo is
            // shown.
            Assert.Equal("line3", subtitles.text);
            Assert.True(photo.activeSelf);
            Engine.Run(24f, Time.fixedDeltaTime);
            // At 39 s the save flag is still false. Jean is at stage 21 or later, and the player's
            // four lines have played in this order.
            Assert.False(rig.data.prologueHalfDone);
            Assert.True(jean.stage >= 21);
            Assert.Equal(new[] { "sorryForBothering", "lookingForMan", "hePassed", "haveYouSeen" }, rig.playerAudio.oneShots.Select(c => c.name));
            // 1.3 s later the weapon slot is back and the fade is on. 2 s after that
            // prologueHalfDone is saved and InHouse is loaded.
            Engine.Run(1.3f, Time.fixedDeltaTime);
            Assert.True(rig.weaponSlot.activeSelf);
            Assert.True(rig.fadeAnim.GetBool("Fade"));
            Engine.Run(2f, Time.fixedDeltaTime);
            Assert.True(rig.data.prologueHalfDone);
            Assert.Equal("InHouse", SceneManager.GetActiveScene().name);
            Assert.Empty(Debug.exceptions);
        }

        [Fact]
        public void HouseDoorCutsceneSkippedDuringTheWalkBackEndsTheSameWayOnce()
        {
            var rig = new StoryRig();
            var jean = Jean(rig);
            var door = HouseDoor(rig, jean);
            // A Select press before the cutscene starts does nothing, and state stays 0.
            Input.PressKey(rig.settings.keys["Select"]);
            Frames(2);
            Assert.Equal(0, door.state);

            door.ActivateCutscene();
            Engine.Run(4f, Time.fixedDeltaTime);
            // At 4 s the scene is in state 2. A Select press there sets state 9999 within a
            // second.
            Assert.Equal(2, door.state);
            Input.PressKey(rig.settings.keys["Select"]);
            Engine.Run(1f, Time.fixedDeltaTime);
            Assert.Equal(9999, door.state);
            Assert.False(rig.anim.GetBool("PrologueCutscene01"));
            Assert.True(rig.weaponSlot.activeSelf);
            // The skip leaves the player at x 76.988, clears the subtitles and restores the weapon
            // slot, but the flag is not yet saved. One second after another Select the flag is
            // saved and InHouse loads, as in the played run.
            Assert.Equal(76.988f, rig.player.transform.position.x, 3);
            Assert.Equal("", rig.ui.transform.Find("Subtitles").GetComponent<UnityEngine.UI.Text>().text);
            Assert.False(rig.data.prologueHalfDone);
            Input.PressKey(rig.settings.keys["Select"]);
            Engine.Run(1f, Time.fixedDeltaTime);
            Assert.True(rig.data.prologueHalfDone);
            Assert.Equal("InHouse", SceneManager.GetActiveScene().name);
            Assert.Empty(Debug.exceptions);
        }

        [Fact]
        public void JeanSearchingTalksWhenAskedThenLeadsToTheFirstTargetOncePlayerPasses()
        {
            var rig = new StoryRig();
            rig.TextBox();
            var jean = Jean(rig);
            var text = jean.GetComponent<ActivateTextAtLine>();
            text.startLine = 30;
            text.endLine = 35;
            text.scrollingText = false;
            text.subtitles = true;
            jean.gameObject.SetActive(true);
            jean.transform.position = new Vector3(18.187f, 0.072f, -2.278f);
            // At stage 1 with the player close by, Jean searches (Search 1) and her collider is
            // solid rather than a trigger.
            jean.stage = 1;
            rig.player.transform.position = new Vector3(17f, 0, -4f);
            Frames(2);
            Assert.Equal(1, jean.GetComponent<Animator>().GetInteger("Search"));
            Assert.False(jean.GetComponent<BoxCollider>().isTrigger);

            // The dialogue is started by a call and the soft pause is set by hand. After 15 s she
            // is at stage 2, the pause is off, the menu may open, her four lines have played in
            // order, the player's last line was whatIsIt, and she has not moved.
            jean.StartDialogue01();
            rig.pauze.SoftPauzeOn();
            Engine.Run(3f, Time.fixedDeltaTime);
            Assert.False(jean.canTalk);
            Assert.False(rig.weaponSlot.activeSelf);
            Assert.Equal("line31", rig.ui.transform.Find("Subtitles").GetComponent<UnityEngine.UI.Text>().text);
            Engine.Run(12f, Time.fixedDeltaTime);
            Assert.Equal(2, jean.stage);
            Assert.True(rig.weaponSlot.activeSelf);
            Assert.False(rig.pauze.softPauzed);
            Assert.True(rig.ui.GetComponent<EquipmentMenu>().canOpenMenu);
            Assert.Equal(new[] { "freshFootPrints", "someonePassed", "letsCheckHousesFurther", "seeForTracks" }, jean.GetComponent<AudioSource>().oneShots.Select(c => c.name));
            Assert.Equal("whatIsIt", rig.playerAudio.lastOneShot.name);
            Assert.Equal(new Vector3(18.187f, 0.072f, -2.278f), jean.transform.position);

            // Moving the player past her to (19, 0, -6) sends her on. 8 s later she is at stage 3
            // on target01, (20, 0, 0).
            rig.player.transform.position = new Vector3(19f, 0, -6f);
            Engine.Run(8f, Time.fixedDeltaTime);
            Assert.Equal(3, jean.stage);
            Assert.Equal(20f, jean.transform.position.x, 0);
            Assert.Equal(0f, jean.transform.position.z, 0);
            Assert.Empty(Debug.exceptions);
        }

        [Fact]
        public void CriminalBossMeetingFromItsTriggerEndsRidingTheGunnerIntoTheChase()
        {
            var rig = new StoryRig();
            var scene = CriminalScene(rig, 1);
            var bossAudio = scene.criminalBoss.GetComponent<AudioSource>();
            Events(rig);
            // One second into phase 1: paused, player collider off, main camera off, cutscene
            // lights on and the first scene light off.
            Engine.Run(1f, Time.fixedDeltaTime);
            Assert.True(rig.pauze.pauzed);
            Assert.False(rig.player.GetComponent<CapsuleCollider>().enabled);
            Assert.False(rig.mainCam.activeSelf);
            Assert.True(scene.cutsceneLights.activeSelf);
            Assert.False(scene.lights[0].activeSelf);
            Assert.False(rig.weaponSlot.activeSelf);
            Engine.Run(5f, Time.fixedDeltaTime);
            Assert.True(scene.cam02.activeSelf);
            Assert.True(rig.anim.GetBool("Cutscene08"));
            Assert.Equal("line202", rig.ui.transform.Find("Subtitles").GetComponent<UnityEngine.UI.Text>().text);
            // At 45 s the player rides the gunner, parented to gunnerBack while gunner02 jumps.
            Engine.Run(39f, Time.fixedDeltaTime);
            Assert.Same(scene.gunnerBack, rig.player.transform.parent);
            Assert.True(scene.gunner02.GetComponent<Animator>().GetBool("Jump"));
            // 36 s later ChaseBossBattle is loaded. The player object survived the load and is
            // unparented, control is back, and boss04Defeated is still 1.
            Engine.Run(36f, Time.fixedDeltaTime);
            Assert.Equal("ChaseBossBattle", SceneManager.GetActiveScene().name);
            // rig.player != null uses Unity's overloaded comparison, so a destroyed player fails
            // this check as well.
            Assert.True(rig.player != null);
            Assert.Null(rig.player.transform.parent);
            Assert.True(rig.weaponSlot.activeSelf);
            Assert.False(rig.pauze.pauzed);
            Assert.Equal(1, rig.data.boss04Defeated);
            Assert.Equal(16, scene.gunnerExplotion.emittedCount);
            Assert.Contains("albertus_King", bossAudio.oneShots.Select(c => c.name));
            Assert.Empty(StoryRig.ExceptionsOutside());
        }

        [Fact]
        public void CriminalBossOutroPlaysOnLoadAfterTheFightThenRecordsPhase3AndSwitchesOff()
        {
            var rig = new StoryRig();
            var scene = CriminalScene(rig, 2);
            Events(rig);
            // Phase 2 starts the outro on load. Two seconds in, boss04Active is off, cam11 is on
            // and the player already rides on gunnerBack.
            Engine.Run(2f, Time.fixedDeltaTime);
            Assert.True(rig.pauze.pauzed);
            Assert.False(rig.data.boss04Active);
            Assert.True(scene.cam11.activeSelf);
            Assert.Same(scene.gunnerBack, rig.player.transform.parent);
            Assert.False(rig.weaponSlot.activeSelf);
            // By 18 s the player is off the gunner, gunner02 is hidden, and the game stays paused.
            Engine.Run(16f, Time.fixedDeltaTime);
            Assert.Null(rig.player.transform.parent);
            Assert.False(scene.gunner02.gameObject.activeSelf);
            Assert.True(rig.pauze.pauzed);
            // By 88 s phase 3 is saved, the manager has switched itself off, control and the
            // collider are back, the toothwheel bag is at its outro spot and upperHeavenSong
            // plays.
            Engine.Run(70f, Time.fixedDeltaTime);
            Assert.Equal(3, rig.data.boss04Defeated);
            Assert.False(scene.gameObject.activeSelf);
            Assert.False(rig.pauze.pauzed);
            Assert.True(rig.weaponSlot.activeSelf);
            Assert.True(rig.player.GetComponent<CapsuleCollider>().enabled);
            Assert.Equal(new Vector3(20.425f, 4.217f, -6.445f), scene.toothwheelBag.position);
            Assert.Equal("upperHeavenSong", rig.musicAudio.clip.name);
            Assert.Equal("alisa_emperorNoLiar", rig.playerAudio.oneShots.Last().name);
            Assert.Empty(StoryRig.ExceptionsOutside());

            // Building the scene again at phase 3 switches it off within one frame and puts the
            // bag at a different position from the one after the played outro.
            var again = CriminalScene(rig, 3);
            Frames(1);
            Assert.False(again.gameObject.activeSelf);
            Assert.Equal(new Vector3(21.051f, 4.217f, -6.166f), again.toothwheelBag.position);
        }

        [Theory]
        [InlineData(1, 1, "ChaseBossBattle")]
        [InlineData(2, 3, null)]
        public void CriminalBossScenesSkippedEndAsPlayed(int phase, int phaseAfter, string sceneAfter)
        {
            var rig = new StoryRig();
            // Read before the scene starts, because a skipped phase 2 is expected to stay in this
            // scene.
            var sceneBefore = SceneManager.GetActiveScene().name;
            CriminalScene(rig, phase);
            Events(rig);
            Engine.Run(3f, Time.fixedDeltaTime);
            // Select at 3 s skips. Phase 1 ends as if played (phase 1, ChaseBossBattle), and phase
            // 2 ends at phase 3 in place. Both leave the player free and unparented.
            Input.PressKey(rig.settings.keys["Select"]);
            Engine.Run(1.5f, Time.fixedDeltaTime);
            Assert.Equal(phaseAfter, rig.data.boss04Defeated);
            Assert.Equal(sceneAfter ?? sceneBefore, SceneManager.GetActiveScene().name);
            Assert.False(rig.pauze.pauzed);
            Assert.True(rig.weaponSlot.activeSelf);
            Assert.Null(rig.player.transform.parent);
            // Only the phase 2 skip moves the player, to the outro's end point.
            if (phase == 2) Assert.Equal(new Vector3(21.3273f, 4.981f, -6.841f), rig.player.transform.position);
            Assert.Empty(StoryRig.ExceptionsOutside());
        }

        [Fact]
        public void JeanTalksAtTheHousesSearchesEveryPointAndWalksToTheDoor()
        {
            var rig = new StoryRig();
            rig.TextBox();
            var jean = Jean(rig);
            // endLine 48 lets the talk reach line47. It is on screen 3 s in, at stage 8.
            jean.GetComponent<ActivateTextAtLine>().endLine = 48;
            jean.gameObject.SetActive(true);
            jean.transform.position = new Vector3(54f, 0, -9f);
            jean.transform.eulerAngles = new Vector3(0, 90, 0);
            jean.stage = 7;
            rig.player.transform.position = new Vector3(55f, 0, -12f);
            var anim = jean.GetComponent<Animator>();
            // Records each Search value on the frame it turns on from 0, so every search adds one
            // entry.
            var searches = new System.Collections.Generic.List<int>();

            Engine.Run(3f, Time.fixedDeltaTime);
            Assert.Equal(8, jean.stage);
            Assert.True(rig.pauze.softPauzed);
            Assert.Equal("line47", rig.ui.transform.Find("Subtitles").GetComponent<UnityEngine.UI.Text>().text);
            int last = 0;
            // At most 5000 fixed steps, stopping as soon as Jean reaches stage 18.
            for (int i = 0; i < 5000 && jean.stage < 18; i++)
            {
                Frames(1, Time.fixedDeltaTime);
                int search = anim.GetInteger("Search");
                if (search != 0 && last == 0) searches.Add(search);
                last = search;
            }
            // Seven searches, one per search point, using animations 2 and 3 in this fixed order.
            // After its search, each point's tag has changed from NavPoint01 to NavPoint02.
            Assert.Equal(new[] { 2, 3, 2, 3, 3, 2, 3 }, searches);
            Assert.True(jean.stage >= 18);
            Assert.All(Enumerable.Range(1, 7), i => Assert.Equal("NavPoint02", GameObject.Find("SearchPoint0" + i).tag));
            Assert.False(rig.pauze.softPauzed);
            Assert.Equal("letsCheckTheseHouses", jean.GetComponent<AudioSource>().lastOneShot.name);
            Assert.Empty(Debug.exceptions);
        }

        [Fact]
        public void AfterTheFirstHalfTheTrainIsGoneJeanWalksOnAndTheDoorOnlyTalks()
        {
            var rig = new StoryRig();
            rig.data.prologueHalfDone = true;
            var jean = Jean(rig);
            var door = HouseDoor(rig, jean);
            var intro = Intro(rig, jean);
            rig.player.transform.position = new Vector3(50f, 0, -30f);
            Frames(2);
            Assert.False(intro.gameObject.activeSelf);
            Assert.False(intro.trans.gameObject.activeSelf);
            Assert.False(rig.pauze.pauzed);
            Assert.False(jean.canTalk);
            Assert.True(GameObject.Find("AlisaController/Alisa/Armature/Spine02_Bone/Spine01_Bone/Neck_Bone/Head_Bone/BreathSmoke").activeSelf);
            Assert.False(jean.GetComponent<BoxCollider>().isTrigger);
            Assert.Equal(88, door.GetComponent<ActivateTextAtLine>().startLine);
            Assert.Equal(26, jean.stage);
            Assert.True(jean.GetComponent<Animator>().GetBool("Skip"));

            // 30 s later she is at stage 30 on target12, (58, 0, -20).
            Engine.Run(30f, Time.fixedDeltaTime);
            Assert.Equal(30, jean.stage);
            Assert.Equal(58f, jean.transform.position.x, 0);
            Assert.Equal(-20f, jean.transform.position.z, 0);
            Assert.Empty(Debug.exceptions);
        }

        [Fact]
        public void JeanRoadsideTalksPlayInTurnWhenThePlayerWalksBesideHer()
        {
            var rig = new StoryRig();
            rig.TextBox();
            var jean = Jean(rig);
            jean.gameObject.SetActive(true);
            // Stage set to 9001, with the player 1.5 units beside her, so the roadside talk runs
            // while the menu is locked.
            jean.stage = 9001;
            jean.transform.position = new Vector3(55f, 0, 0);
            rig.player.transform.position = new Vector3(55f, 0, 1.5f);
            Frames(2);
            Assert.False(rig.ui.GetComponent<EquipmentMenu>().canOpenMenu);
            Engine.Run(30f);
            // Within 30 s Jean plays her three lines and the player her four, each in this order.
            // Then the menu unlocks and the subtitle is left as a single space.
            Assert.Equal(new[] { "youSmellThat", "loveSmell", "afterAll" }, jean.GetComponent<AudioSource>().oneShots.Select(c => c.name));
            Assert.Equal(new[] { "yesBurningWood", "IDontThinkAbandoned", "feelsCozy", "iWillGetHungry" }, rig.playerAudio.oneShots.Select(c => c.name));
            Assert.True(rig.ui.GetComponent<EquipmentMenu>().canOpenMenu);
            Assert.Equal(" ", rig.ui.transform.Find("Subtitles").GetComponent<UnityEngine.UI.Text>().text);
            Assert.Empty(Debug.exceptions);
        }

        /// The hand bone the photo hangs on and the breath smoke on the head, as the prologue finds them.
        static void Bones(StoryRig rig)
        {
            // Walks down the right arm: each new bone becomes the parent of the next, and Photo
            // ends up on RightWeapon_Bone. BreathSmoke goes under Head_Bone.
            var bone = rig.alisa.transform.Find("Armature/Spine02_Bone/Spine01_Bone").gameObject;
            foreach (var name in new[] { "RightShoulder_Bone", "RightUpperArm_Bone", "RightLowerArm_Bone", "RightHand_Bone", "RightWeapon_Bone" }) bone = StoryRig.Go(name, parent: bone);
            StoryRig.Go("Photo", parent: bone);
            StoryRig.Go("BreathSmoke", parent: rig.alisa.transform.Find("Armature/Spine02_Bone/Spine01_Bone/Neck_Bone/Head_Bone").gameObject);
        }

        /// JeanFrancois with her walk targets along the road (x 20..56, then south), search points and texts.
        static JeanBehaviour Jean(StoryRig rig)
        {
            var go = Inactive("JeanFrancois");
            go.AddComponent<Animator>();
            go.AddComponent<Rigidbody>().useGravity = false;
            go.AddComponent<BoxCollider>().isTrigger = true;
            go.AddComponent<AudioSource>();
            go.AddComponent<ActivateTextAtLine>().theText = new TextAsset(Lines(100));
            var jean = go.AddComponent<JeanBehaviour>();
            StoryRig.Clips(jean, 1f);
            jean.subtitleCanvas = StoryRig.Go("JeanSubtitles").AddComponent<Canvas>();
            // Thirteen walk targets as (field name, x, z). Each becomes an object Jean_<name> at y
            // 0 and is set into JeanBehaviour's field of the same name by reflection.
            var points = new[] { ("target01", 20f, 0f), ("target02", 24f, 0f), ("target03", 40f, 0f), ("target04", 54f, 0f), ("target05", 54f, -10f), ("target05b", 55f, -10f),
                ("target06", 70f, -23f), ("target07", 74.3f, -23.95f), ("target08", 75f, -24f), ("target09", 76f, -28f), ("target10", 66f, -20f), ("target11", 62f, -20f), ("target12", 58f, -20f) };
            foreach (var (name, x, z) in points)
            {
                var t = StoryRig.Go("Jean_" + name).transform;
                t.position = new Vector3(x, 0, z);
                typeof(JeanBehaviour).GetField(name).SetValue(jean, t);
            }
            // Seven search points tagged NavPoint01 at z -9, facing +x, from x 55.5 (i 1) to x
            // 64.5 (i 7) in steps of 1.5.
            for (int i = 1; i <= 7; i++)
            {
                var p = StoryRig.Go("SearchPoint0" + i, "NavPoint01").transform;
                p.position = new Vector3(54 + i * 1.5f, 0, -9);
                p.eulerAngles = new Vector3(0, 90, 0);
                typeof(JeanBehaviour).GetField("searchPoint0" + i).SetValue(jean, p);
            }
            return jean;
        }
    }
}
