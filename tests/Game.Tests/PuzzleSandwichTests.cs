/*
 * Checks the trap-room sequence: the fall cutscene, the two squeeze walls, the sliding bolt lock
 * that stops them, and the cutscene that follows. BuildLock, Wall, BuildRoom and BuildAfter each
 * build their objects inactive, set every field, then activate them. Wall reads bolts and the two
 * lock cameras, so BuildLock has to run before any wall is made. The tests move the bolts with
 * simulated keys, wait on engine time, and force animator states wherever a cutscene waits for an
 * animation to end. The saved sandwichState is expected to be 1 after the fall, and 2 once the
 * after-cutscene has played or been skipped.
 */
using UnityEngine;
using UnityEngine.SceneManagement;
using UnityEngine.UI;
using Xunit;

namespace Game.Tests
{
    public class PuzzleSandwichTests : PuzzleTest
    {
        /// <summary>
        /// Starting x of both bolts. A bolt still at this x has not moved, while a freed bolt ends
        /// well on the negative side: -0.00707 for bolt 1 and -0.00587 for bolt 2.
        /// </summary>
        const float lockPos01 = 0.004157409f;
        GameObject lockGO, gameCam, puzzleCam;
        SlideLockPuzzle bolts;
        ActivateTextAtLine lockText;
        Transform key01, key02, block03;

        static Transform Part(string name, GameObject parent, float x, float z)
        {
            // Places a child of the lock at local (x, 0, z).
            var t = Make(name, parent: parent).transform;
            t.localPosition = new Vector3(x, 0, z);
            return t;
        }

        /// The bolt lock: bolt 2 starts beside block 1, bolt 1 above it; blocks 2 and 3 sit where
        /// bolt 1 can pass once it has come down to bolt 2's height.
        void BuildLock()
        {
            lockGO = Make("BoltLock", active: false);
            lockGO.AddComponent<AudioSource>();
            lockText = Talk(lockGO, 408, 410);
            bolts = lockGO.AddComponent<SlideLockPuzzle>();
            key01 = bolts.key01 = Part("Bolt01", lockGO, lockPos01, 0.0035f);
            key02 = bolts.key02 = Part("Bolt02", lockGO, lockPos01, 0.002f);
            // Block heights relative to the bolts: block 1 at z 0.0035 - 0.00107 = 0.00243, block
            // 2 at 0.002 + 0.002458 = 0.004458, and block 3 at 0.002 - 0.00114 = 0.00086.
            bolts.block01 = Part("Block01", lockGO, 0, 0.0035f - 0.00107f);
            bolts.block02 = Part("Block02", lockGO, 0, 0.002f + 0.002458f);
            block03 = bolts.block03 = Part("Block03", lockGO, 0, 0.002f - 0.00114f);
            bolts.gameCamera = gameCam = Make("GameCamera", parent: lockGO);
            bolts.puzzleCamera = puzzleCam = Make("PuzzleCamera", parent: lockGO, active: false);
            bolts.arrow01 = Make("Arrow01", parent: lockGO);
            bolts.arrow02 = Make("Arrow02", parent: lockGO);
            bolts.buttons = Make("Buttons", parent: lockGO, active: false);
            bolts.boltButton01 = ButtonFor("Bolt01Button", bolts.buttons, bolts.Bolt01Button, false);
            bolts.boltButton02 = ButtonFor("Bolt02Button", bolts.buttons, bolts.Bolt02Button, false);
            bolts.exitButton = ButtonFor("ExitButton", bolts.buttons, bolts.ExitButton, false);
            bolts.unlockSound = new AudioClip("unlock", 1f);
            bolts.openDoorSound = new AudioClip("openDoor", 1f);
            bolts.moveBolt = new AudioClip("moveBolt", 1f);
            bolts.boltHit = new AudioClip("boltHit", 0.2f);
            lockGO.SetActive(true);
        }

        /// <summary>
        /// A wall starts at z and moves at speed toward endPos, holding the lock and its two
        /// cameras; in the death test, the inner wall goes from 0.3 down to -0.5.
        /// </summary>
        SqueezeWall Wall(string name, bool isRight, float z, float speed, float squishPos, float endPos)
        {
            var go = Make(name, active: false);
            go.transform.position = new Vector3(0, 0, z);
            var wall = go.AddComponent<SqueezeWall>();
            wall.isRight = isRight;
            wall.speed = speed;
            wall.squishPos = squishPos;
            wall.endPos = endPos;
            wall.puzzle = bolts;
            wall.gameCamera = gameCam;
            wall.puzzleCamera = puzzleCam;
            wall.redScreen = Make(name + "Red").AddComponent<Image>();
            wall.particles = go.AddComponent<ParticleSystem>();
            wall.ambientAudio = Make(name + "Ambient").AddComponent<AudioSource>();
            wall.wallsCloseSound = new AudioClip("wallsClose", 1f);
            go.SetActive(true);
            return wall;
        }

        /// The trap room: the cutscene drops the player in, then the walls start to close.
        SandwichRoomCutscene BuildRoom(SqueezeWall inner, SqueezeWall outer)
        {
            player.AddComponent<CapsuleCollider>();
            player.AddComponent<AudioSource>();
            // A WeaponSlot1-tagged object, which the fall test expects to be active once control
            // is handed back.
            Make("Weapon", "WeaponSlot1");
            var canvas = Make("Cutscene");
            canvas.AddComponent<Canvas>();
            Make("BlackBars", "BlackBars", Make("BarsHolder", parent: canvas)).AddComponent<Animator>();
            var go = Make("SandwichRoomCutscene", active: false);
            Talk(go, 400, 402);
            var room = go.AddComponent<SandwichRoomCutscene>();
            room.myCamera = Make("CutsceneCamera", parent: go).AddComponent<Camera>();
            room.wall01 = inner;
            room.wall02 = outer;
            room.fallingPlate = Make("FallingPlate", parent: go);
            room.fallingPole = Make("FallingPole", parent: go, active: false);
            room.plateObj = Make("Plate", parent: go, active: false);
            room.poleObj = Make("Pole", parent: go, active: false);
            room.ambientAudio = go.AddComponent<AudioSource>();
            room.wallsSound = new AudioClip("walls", 10f);
            room.alisa_OhNo = new AudioClip("ohNo", 1f);
            room.fallImpactVoice = new AudioClip("impact", 1f);
            go.SetActive(true);
            return room;
        }

        void PlayTheFall(SandwichRoomCutscene room)
        {
            // Steps the cutscene through states 1 to 4 by forcing the end of each animation it
            // waits on, checking the state one frame later.
            var anim = player.GetComponentInChildren<Animator>();
            Frames(1);
            anim.SetStateInfo("Crawl_Cutscene_End", normalizedTime: 1f);
            Frames(1);
            Assert.Equal(1, room.cutsceneState);
            Engine.Run(0.6f);
            Assert.Equal(2, room.cutsceneState);
            // The fall leaves the player at y -10.428, checked to three decimals.
            Assert.Equal(-10.428f, player.transform.position.y, 3);
            anim.SetStateInfo("Fall_Landing", normalizedTime: 0.7f);
            Frames(1);
            Assert.Equal(3, room.cutsceneState);
            anim.SetStateInfo("GetUp", "GetUp", 0.8f);
            Frames(1);
            // Control is handed back; the weapon system itself is not built here.
            var weapons = player.GetComponent<WeaponControl>();
            Assert.True(weapons.enabled && !weapons.leftWeaponHolstered);
            weapons.enabled = false;
            // Four more seconds bring the cutscene to its last state, 4.
            Engine.Run(4f);
            Assert.Equal(4, room.cutsceneState);
        }

        [Fact]
        public void AfterTheFallABumpThenBothBoltsSlideOutBeforeTheWallsCloseAndLowerCorridorLoads()
        {
            Scene();
            BuildLock();
            // The inner wall starts at z 3 and moves toward -1, and the outer one starts at -3 and
            // moves toward 1, so they close on the room from both sides.
            var inner = Wall("InnerWall", false, 3f, -0.1f, 0f, -1f);
            var outer = Wall("OuterWall", true, -3f, 0.1f, 0f, 1f);
            var room = BuildRoom(inner, outer);
            PlayTheFall(room);
            Assert.True(inner.activated && !pauze.pauzed);
            Assert.True(player.GetComponentInChildren<Animator>().GetBool("CutsceneNext"));
            Assert.True(GameObject.FindWithTag("WeaponSlot1").activeSelf);
            Assert.True(room.poleObj.activeSelf && !room.fallingPole.activeSelf);
            Assert.Equal(1, ProgressManager.instance.data.sandwichState);

            lockText.ActivateText();
            Engine.Run(0.3f);
            Action();
            Assert.True(puzzleCam.activeSelf && !gameCam.activeSelf);
            Action();
            Action(0.3f);
            Assert.True(bolts.buttons.activeSelf);
            Assert.Same(bolts.boltButton01, UnityEngine.EventSystems.EventSystem.current.currentSelectedGameObject);

            // Bolt 2 is tried first and cannot move: it plays the hit sound and stays at
            // lockPos01.
            Choose(bolts.boltButton02);
            Tap(KeyCode.RightArrow, 0.5f);
            Assert.Equal("boltHit", playerUI.GetComponent<AudioSource>().lastOneShot.name);
            Assert.Equal(lockPos01, key02.localPosition.x);
            // Bolt 1 is freed by the path right, down, right, right, down, right, ending at x
            // -0.00707.
            Cancel(0.2f);
            Choose(bolts.boltButton01);
            Tap(KeyCode.RightArrow, 0.5f);
            Hold(KeyCode.DownArrow, 9);
            Tap(KeyCode.RightArrow, 0.5f);
            Tap(KeyCode.RightArrow, 0.5f);
            Hold(KeyCode.DownArrow, 11);
            Tap(KeyCode.RightArrow, 0.8f);
            Assert.Equal(-0.00707f, key01.localPosition.x);

            // With bolt 1 out of the way, bolt 2 follows a similar path out.
            Cancel(0.2f);
            Choose(bolts.boltButton02);
            Tap(KeyCode.RightArrow, 0.5f);
            Tap(KeyCode.RightArrow, 0.5f);
            Hold(KeyCode.DownArrow, 11);
            Tap(KeyCode.RightArrow, 0.5f);
            // The inner wall's z just before the last move; after that move the wall must not have
            // gone further (within one decimal), because the lock finished first.
            var wallAt = inner.transform.position.z;
            Tap(KeyCode.RightArrow, 0.8f);
            Assert.True(bolts.finished);
            Assert.Equal(-0.00587f, key02.localPosition.x);
            Assert.Equal(wallAt, inner.transform.position.z, 1);
            Assert.False(bolts.dead);

            // After 2.6 seconds the LowerCorridor scene is active while sandwichState stays 1; in
            // these tests, only the after-cutscene raises it.
            Engine.Run(2.6f);
            Assert.Equal("LowerCorridor", SceneManager.GetActiveScene().name);
            Assert.Equal(1, ProgressManager.instance.data.sandwichState);
            Assert.Empty(Debug.exceptions);
        }

        AfterSandwichCutscene BuildAfter()
        {
            // Both guards let BuildAfter run a second time in the same test without adding a
            // second audio source or weapon.
            if (player.GetComponent<AudioSource>() == null) player.AddComponent<AudioSource>();
            if (GameObject.FindWithTag("WeaponSlot1") == null) Make("Weapon", "WeaponSlot1");
            // A Text tagged Subtitles for the cutscene to write its lines to.
            Make("SubtitleLine", "Subtitles").AddComponent<Text>();
            var go = Make("AfterSandwichCutscene", active: false);
            Talk(go, 420, 421);
            var after = go.AddComponent<AfterSandwichCutscene>();
            after.blackBars = Make("BlackBars", parent: go).AddComponent<Animator>();
            after.cutsceneCanvas = Make("Cutscene", parent: go).AddComponent<Canvas>();
            after.myCamera = Make("CutsceneCamera", parent: go, active: false);
            after.myCamera.AddComponent<Camera>();
            after.sandwichVoice = new AudioClip("sandwichVoice", 3f);
            after.closeDoorSound = new AudioClip("closeDoor", 1f);
            go.SetActive(true);
            return after;
        }

        /// Runs until the cutscene gives the weapons back, then stops them (the weapon system is not built here).
        void UntilWeaponsBack()
        {
            var weapons = player.GetComponent<WeaponControl>();
            // Steps one frame at a time, for at most 600 frames; the assert fails if the weapons
            // still have not been enabled.
            for (int i = 0; i < 600 && !weapons.enabled; i++) Frames(1);
            Assert.True(weapons.enabled);
            weapons.enabled = false;
        }

        [Fact]
        public void TheAfterCutscenePlaysFromStateOneEndsInStateTwoAndARevisitKeepsItThere()
        {
            Scene();
            // Set before BuildAfter so the cutscene plays when it is activated.
            ProgressManager.instance.data.sandwichState = 1;
            var after = BuildAfter();
            Engine.Run(2.5f);
            Assert.True(pauze.pauzed && after.myCamera.activeSelf);
            // While the cutscene runs, the weapon slot can no longer be found by its tag.
            Assert.Null(GameObject.FindWithTag("WeaponSlot1"));
            Assert.Equal("closeDoor", playerUI.GetComponent<AudioSource>().lastOneShot.name);
            // Moves the player's animation near its end (normalized time 0.96) so the cutscene can
            // finish and give the weapons back.
            player.GetComponentInChildren<Animator>().SetStateInfo("AfterSandwich", normalizedTime: 0.96f);
            UntilWeaponsBack();
            Assert.Equal(2, ProgressManager.instance.data.sandwichState);
            Assert.False(after.blackBars.GetBool("Fade"));
            // Seven more seconds are needed before the pause is lifted.
            Engine.Run(7f);
            Assert.False(pauze.pauzed);

            // A later visit to the trap room, then back to the corridor.
            Object.Destroy(after.gameObject);
            // Resets the player's animator to Idle before the trap room is built again.
            player.GetComponentInChildren<Animator>().SetStateInfo("Idle");
            BuildLock();
            Frames(1);
            Assert.Equal(2, ProgressManager.instance.data.sandwichState);
            var again = BuildAfter();
            Frames(1);
            // With sandwichState already at 2, the new cutscene ends up disabled instead of
            // playing.
            Assert.False(again.enabled);
            Assert.Empty(Debug.exceptions);
        }

        [Fact]
        public void SelectSkipsTheAfterCutsceneAndStillEndsInStateTwo()
        {
            Scene();
            ProgressManager.instance.data.sandwichState = 1;
            BuildAfter();
            Engine.Run(2.5f);
            // Taps the Select key from settings to skip; the zero wait leaves the timing to
            // UntilWeaponsBack.
            Tap(settings.keys["Select"], 0f);
            UntilWeaponsBack();
            Engine.Run(1.2f);
            Assert.Equal(2, ProgressManager.instance.data.sandwichState);
            // Skipping must clear both the full and the soft pause and re-enable the pause menu.
            Assert.False(pauze.pauzed || pauze.softPauzed);
            Assert.False(playerUI.GetComponent<EquipmentMenu>().disablePauseMenu);
            Assert.Empty(Debug.exceptions);
        }

        [Fact]
        public void WallsHoldStillWhilePausedThenCloseKillThePlayerAndTheLockStopsTakingInput()
        {
            Scene();
            player.AddComponent<CapsuleCollider>();
            // Ten health, which the closing walls must bring down to 0.
            ProgressManager.instance.data.PlayerHealth = 10;
            BuildLock();
            // Each wall starts 0.3 from the middle at speed 1 and ends 0.5 past it on the other
            // side, so they close within the runs below.
            var inner = Wall("InnerWall", false, 0.3f, -1f, 0f, -0.5f);
            var outer = Wall("OuterWall", true, -0.3f, 1f, 0f, 0.5f);
            lockText.ActivateText();
            Engine.Run(0.3f);
            Action();
            Action();
            Action(0.3f);
            Choose(bolts.boltButton01);
            Assert.True(puzzleCam.activeSelf);

            pauze.pauzeOn();
            // Activating the walls directly while paused checks that they hold still.
            inner.activated = outer.activated = true;
            Engine.Run(0.2f);
            // Still at its start of 0.3 after 0.2 seconds of pause, to four decimals.
            Assert.Equal(0.3f, inner.transform.position.z, 4);
            // Unpauses by clearing the flag directly rather than through a pause call.
            pauze.pauzed = false;
            Engine.Run(0.5f);
            Assert.Equal(0, ProgressManager.instance.data.PlayerHealth);
            // Death marks the lock dead, turns the player's collider into a trigger and switches
            // back to the game camera.
            Assert.True(bolts.dead && player.GetComponent<CapsuleCollider>().isTrigger);
            Assert.True(gameCam.activeSelf && !puzzleCam.activeSelf);
            Assert.Equal("wallsClose", inner.ambientAudio.lastOneShot.name);
            Engine.Run(1f);
            // The walls end at their endPos values, the red screen settles at alpha 0.3 and the
            // particles stop.
            Assert.Equal(-0.5f, inner.transform.position.z, 4);
            Assert.Equal(0.5f, outer.transform.position.z, 4);
            Assert.Equal(0.3f, inner.redScreen.color.a, 4);
            Assert.False(inner.particles.isPlaying);

            // After death, a right tap no longer moves bolt 1 and the lock's audio is muted.
            Tap(KeyCode.RightArrow, 0.5f);
            Assert.Equal(lockPos01, key01.localPosition.x);
            Assert.Equal(0f, lockGO.GetComponent<AudioSource>().volume);
            Assert.Empty(Debug.exceptions);
        }
    }
}
