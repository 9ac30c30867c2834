/*
 * Checks several one-off puzzle pieces: the rope shortcut, the cabinet padlock, the hat busts, the
 * disc statues, the bomb craft table, and the levers with their spike fence and switch room. Each
 * test builds its objects inactive, sets their fields, activates them and runs one frame. It then
 * plays the player's item use or interaction through UseKeys, simulated keys and engine time. The
 * tests check ProgressManager save data, inventory slots, cameras, sounds and shown text.
 * LeverRig, Lever and Spikes are builders shared by the two lever tests.
 */
using UnityEngine;
using UnityEngine.UI;
using Xunit;

namespace Game.Tests
{
    public class PuzzleSetPieceTests : PuzzleTest
    {
        [Theory]
        [InlineData(true, "RopeToWaterHoles")]
        [InlineData(false, "RopeToGarden")]
        public void TheRopeMakesTheShortcutNamedAndDrawnAsTheSceneShowsItOnReload(bool isGarden, string ropeName)
        {
            Scene();
            // Inventory slots; this test expects slot 13 to be used up by the rope.
            var list = Inventory();
            var hole = Make("ClimbHole");
            // The hole sits at z 5 with a collider, which is what Face turns the player toward.
            hole.transform.position = new Vector3(0, 0, 5f);
            hole.AddComponent<BoxCollider>();
            var go = Make("ShortCutManager", active: false);
            var shortcut = go.AddComponent<ShortcutManager>();
            shortcut.doorObj = hole;
            // isGarden true must rename the hole RopeToWaterHoles, and false must rename it
            // RopeToGarden.
            shortcut.isGarden = isGarden;
            shortcut.camera01 = Make("Camera01Bg").AddComponent<Image>();
            shortcut.camera02 = Make("Camera02Bg").AddComponent<Image>();
            shortcut.background01 = new Sprite();
            shortcut.background02 = new Sprite();
            shortcut.makeRopeSound = new AudioClip("rope", 1f);
            go.SetActive(true);
            Frames(1);

            Face(hole);
            player.GetComponent<UseKeys>().UseRope();
            // The rope leaves the inventory at once, and the shortcut is saved half a second
            // later.
            Assert.False(list[13].activeSelf);
            Engine.Run(0.5f);
            Assert.True(ProgressManager.instance.data.shortcutMade);
            Assert.Equal(ropeName, hole.name);
            Assert.Same(shortcut.background01, shortcut.camera01.sprite);
            Assert.Same(shortcut.background02, shortcut.camera02.sprite);
            Assert.Equal("rope", playerUI.GetComponent<AudioSource>().lastOneShot.name);
            // A further 2.8 seconds let the fade finish and lift the pause.
            Engine.Run(2.8f);
            Assert.False(pauze.pauzed || GameObject.FindWithTag("FadeEffect").GetComponent<Animator>().GetBool("Fade"));
            Assert.Empty(Debug.exceptions);
        }

        [Fact]
        public void TheCabinetPadlockTakesTheSheepCodeAfterALeftAttemptAndGivesTheClockHands()
        {
            Scene();
            var list = Inventory();
            // Slot 4 starts hidden and is expected back once the cabinet has been opened.
            list[4].SetActive(false);
            // Four-digit code that the padlock must match.
            ProgressManager.instance.data.sheepCode = 2531;
            var lockGO = Make("PadLock", active: false);
            var padlock = lockGO.AddComponent<CabinettePadLock>();
            // Makes a child rotated about z by the given number of degrees.
            Transform Part(string name, float z) { var t = Make(name, parent: lockGO).transform; t.rotation = Quaternion.Euler(0, 0, z); return t; }
            padlock.piece01 = Part("Piece01", 0); padlock.piece02 = Part("Piece02", 0);
            padlock.piece03 = Part("Piece03", 0); padlock.piece04 = Part("Piece04", 0);
            // Five target rotations spaced 72 degrees apart, from 0 to 288.
            padlock.targetRot01 = Part("Rot01", 0); padlock.targetRot02 = Part("Rot02", 72); padlock.targetRot03 = Part("Rot03", 144);
            padlock.targetRot04 = Part("Rot04", 216); padlock.targetRot05 = Part("Rot05", 288);
            padlock.cursor = Make("Cursor", parent: lockGO, active: false).transform;
            padlock.puzzleCam = Make("PadLockCam", parent: lockGO, active: false);
            padlock.scrollNumber = new AudioClip("scroll", 0.1f);
            padlock.unlocked = new AudioClip("unlocked", 1f);
            var cabinet = Make("Cabinette", active: false);
            Talk(cabinet, 0, 0);
            var interact = cabinet.AddComponent<CabinetteInteract>();
            interact.thePuzzleCam = padlock.puzzleCam;
            interact.cabinetteCam = Make("CabinetteCam", parent: cabinet, active: false);
            interact.itemAnim = Make("Hands", parent: cabinet).AddComponent<Animator>();
            interact.pickUpItem = new AudioClip("pickUp", 1f);
            interact.openCloset = new AudioClip("openCloset", 1f);
            padlock.interaction = interact;
            lockGO.SetActive(true);
            cabinet.SetActive(true);
            Frames(1);

            // Replays Interaction at the cabinet: activate, pause, wait, then two actions to reach
            // the padlock.
            void Open() { interact.Activate(); pauze.pauzeOn(); Engine.Run(0.3f); Action(); Action(); }
            Open();
            Assert.True(padlock.active && padlock.puzzleCam.activeSelf && !mainCamera.activeSelf);
            // All four digits start at 1, so one up tap on the first gives 2111.
            Tap(KeyCode.UpArrow, 0.3f);
            Assert.Equal(2111, padlock.currentCode);
            Cancel();
            Assert.False(padlock.active || padlock.puzzleCam.activeSelf);
            Assert.Equal(1111, padlock.currentCode);
            Assert.Equal("L252", shownText.text);
            Action();

            Open();
            // Second attempt: first digit 1 + 1 = 2, second 1 + 4 = 5, third 1 + 2 = 3, fourth
            // left at 1, giving 2531.
            Tap(KeyCode.UpArrow, 0.3f);
            Tap(KeyCode.RightArrow, 0.1f);
            for (int i = 0; i < 4; i++) Tap(KeyCode.UpArrow, 0.3f);
            Tap(KeyCode.RightArrow, 0.1f);
            Tap(KeyCode.UpArrow, 0.3f);
            Tap(KeyCode.UpArrow, 0.3f);
            Assert.Equal(2531, padlock.currentCode);
            Assert.False(padlock.active);
            Assert.Equal("L248", shownText.text);
            Action();
            Assert.True(interact.cabinetteCam.activeSelf);
            Assert.Equal("openCloset", playerUI.GetComponent<AudioSource>().lastOneShot.name);
            // Forces the opening animation past its end so the next action can continue.
            interact.itemAnim.SetStateInfo("Open", normalizedTime: 1.1f);
            Engine.Run(0.3f);
            Action();
            Assert.True(mainCamera.activeSelf && !interact.cabinetteCam.activeSelf);
            Assert.Equal("L250", shownText.text);
            Action(0.5f);
            // The unlock is saved and slot 4 is shown again.
            Assert.True(ProgressManager.instance.data.cabinetteUnlocked && list[4].activeSelf);
            Assert.False(pauze.pauzed);
            Assert.Equal(238, interact.activateText.startLine);
            Assert.Empty(Debug.exceptions);
        }

        [Fact]
        public void AWrongHatIsTakenBackThenTheRightHatsMoveTheBackstageWall()
        {
            Scene();
            var list = Inventory();
            var root = Make("BackstageWall", active: false);
            root.AddComponent<MeshRenderer>();
            root.AddComponent<MeshCollider>();
            root.AddComponent<AudioSource>();
            var wall = root.AddComponent<BackstageWallPuzzle>();
            var busts = new GameObject[3];
            for (int i = 0; i < 3; i++)
            {
                busts[i] = Make("HeadStatue0" + (i + 1), parent: root);
                // Three busts 3 apart along x at z 5, each with a collider to face.
                busts[i].transform.position = new Vector3(3 * i, 0, 5);
                busts[i].AddComponent<BoxCollider>();
            }
            // Spot i lies at local (i, 2, 0).
            Transform Spot(int i) { var t = Make("Bust0" + i + "Pos", parent: root).transform; t.localPosition = new Vector3(i, 2, 0); return t; }
            wall.bust01Pos = Spot(1); wall.bust02Pos = Spot(2); wall.bust03Pos = Spot(3);
            Transform Hat(string name)
            {
                var hat = Make(name, parent: root, active: false);
                hat.AddComponent<MeshRenderer>();
                Talk(hat, 60, 60);
                hat.AddComponent<ItemIdentity>().myPickUpSound = new AudioClip("pickUpHat", 1f);
                return hat.transform;
            }
            wall.redHat = Hat("RedHat"); wall.yellowHat = Hat("YellowHat"); wall.greenHat = Hat("GreenHat");
            wall.statue01 = Make("Statue01", parent: root); wall.statue02 = Make("Statue02", parent: root); wall.statue03 = Make("Statue03", parent: root);
            wall.wallIngame = Make("WallInGame", parent: root, active: false);
            // Starting place of the wall; its z is expected to rise by 0.02, to 0.3922, once the
            // busts wear the right hats.
            wall.wallIngame.transform.localPosition = new Vector3(-0.00018f, 0.00011f, 0.3722f);
            wall.camera02BG = Make("Cam02Bg").AddComponent<Image>();
            wall.camera03BG = Make("Cam03Bg").AddComponent<Image>();
            wall.BG02 = new Sprite(); wall.BG03 = new Sprite();
            wall.blackBars = Make("BlackBars").AddComponent<Animator>();
            wall.dustParticles01 = Make("Dust01", active: false); wall.dustParticles01.AddComponent<ParticleSystem>();
            wall.dustParticles02 = Make("Dust02", active: false); wall.dustParticles02.AddComponent<ParticleSystem>();
            wall.placeHatSound = new AudioClip("placeHat", 0.5f);
            root.SetActive(true);
            Frames(1);
            var uses = player.GetComponent<UseKeys>();

            Face(busts[0]);
            // A red hat on the first bust saves 1 for that bust and uses up inventory slot 6.
            uses.UseRedHat();
            Engine.Run(1.1f);
            Assert.Equal(1, ProgressManager.instance.data.bust01Hat);
            Assert.False(list[6].activeSelf || pauze.pauzed);
            // What Interaction does at a bust that wears a hat.
            wall.RemoveBustHat01();
            Engine.Run(0.5f);
            Assert.Equal(0, ProgressManager.instance.data.bust01Hat);
            Assert.True(list[6].activeSelf);
            Assert.Equal("L60", shownText.text);
            Action(0.4f);

            // Green on bust 1, red on bust 2 and yellow on bust 3 solve it; the solve is saved
            // within one frame of the last hat.
            uses.UseGreenHat();
            Engine.Run(1.1f);
            Face(busts[1]);
            uses.UseRedHat();
            Engine.Run(1.1f);
            Face(busts[2]);
            uses.UseYellowHat();
            Frames(1);
            Assert.True(ProgressManager.instance.data.backstagePuzzleDone);
            Engine.Run(2.5f);
            // After 2.5 seconds, the first statue and the green hat are hidden, the wall has moved
            // and the wall's collider is off.
            Assert.False(wall.statue01.activeSelf || wall.greenHat.gameObject.activeSelf);
            Assert.True(wall.wallIngame.transform.localPosition == new Vector3(-0.00018f, 0.00011f, 0.3922f));
            Assert.False(root.GetComponent<MeshCollider>().enabled || pauze.pauzed);
            Assert.Same(wall.BG02, wall.camera02BG.sprite);
            // All three hat slots, 6 to 8, end up used.
            Assert.False(list[6].activeSelf || list[7].activeSelf || list[8].activeSelf);
            Assert.Empty(Debug.exceptions);
        }

        [Fact]
        public void ADiscTakenBackFromTheWrongSlotThenWarriorAndPoseidonInPlaceOpenTheSpears()
        {
            Scene();
            var list = Inventory();
            player.AddComponent<CapsuleCollider>();
            var root = Make("StatuePuzzleManager", active: false);
            root.AddComponent<AudioSource>();
            var statues = root.AddComponent<BlockingStatues>();
            Transform Disc(string name)
            {
                // Each disc has a collider, a mesh child, dialogue and a pickup sound.
                var disc = Make(name, active: false);
                Make("Mesh", parent: disc).AddComponent<MeshRenderer>();
                disc.AddComponent<BoxCollider>();
                Talk(disc, 70, 70);
                disc.AddComponent<ItemIdentity>().myPickUpSound = new AudioClip("pickUpDisc", 1f);
                disc.SetActive(true);
                return disc.transform;
            }
            statues.poseidonDiscItem = Disc("PoseidonDisc");
            statues.warriorDiscItem = Disc("WarriorDisc");
            statues.col = Make("Blocker", active: false);
            statues.spearAnim = Make("Spears").AddComponent<Animator>();
            statues.cutsceneCamera = Make("CutsceneCamera", active: false);
            statues.statueBackground = Make("StatueBg").AddComponent<Image>();
            statues.background02 = new Sprite();
            statues.blackbars = Make("BlackBars").AddComponent<Animator>();
            statues.cutsceneCanvas = Make("Cutscene").AddComponent<Canvas>();
            statues.mainCamera = mainCamera;
            statues.sparks = Make("Sparks").AddComponent<ParticleSystem>();
            statues.sparks2 = Make("Sparks2").AddComponent<ParticleSystem>();
            statues.spearsOpenSound = new AudioClip("spears", 1f);
            statues.placeDisc = new AudioClip("placeDisc", 0.2f);
            // Places a collider block at (x, 0, z); both slots share the name StatueBlock.
            GameObject Block(string name, float x, float z) { var b = Make(name); b.transform.position = new Vector3(x, 0, z); b.AddComponent<BoxCollider>(); return b; }
            var slot1 = statues.statueBlock01 = Block("StatueBlock", 0, -7.1f);
            var slot2 = statues.statueBlock02 = Block("StatueBlock", 5, -6f);
            root.SetActive(true);
            Frames(1);
            // The blocker starts active.
            Assert.True(statues.col.activeSelf);
            var uses = player.GetComponent<UseKeys>();

            Face(slot1);
            // A Poseidon disc in slot 1 saves 1 for that slot and uses up slot 10.
            uses.UsePoseidonDisc();
            Engine.Run(1f);
            Assert.Equal(1, ProgressManager.instance.data.discSlot01);
            Assert.False(list[10].activeSelf || pauze.pauzed);
            // What Interaction does at a placed disc: the pickup, then its line.
            statues.poseidonDiscItem.GetComponent<ItemIdentity>().StartPoseidonDiscPickup();
            Engine.Run(0.6f);
            Action(0.4f);
            Assert.Equal(0, ProgressManager.instance.data.discSlot01);
            Assert.True(list[10].activeSelf && statues.poseidonDiscItem.gameObject.activeSelf);

            // Still facing slot 1, the warrior disc goes there; then the Poseidon disc goes in
            // slot 2, and the test expects 3 saved for both slots.
            uses.UseWarriorDisc();
            Engine.Run(1f);
            Face(slot2);
            uses.UsePoseidonDisc();
            Engine.Run(1f);
            Assert.Equal((3, 3), (ProgressManager.instance.data.discSlot01, ProgressManager.instance.data.discSlot02));
            // The right pair unlocks the heaven door, clears the gate lock, removes the blocker
            // and renames slot 1 to Nope.
            Assert.True(ProgressManager.instance.data.heavenDoorFromStairsUnlocked);
            Assert.False(ProgressManager.instance.data.heavensGateLocked || statues.col.activeSelf);
            Assert.Equal("Nope", slot1.name);
            // Nine seconds let the spear cutscene run, leaving the player at x 8.34 to three
            // decimals.
            Engine.Run(9f);
            Assert.True(statues.spearAnim.GetBool("Open"));
            Assert.Equal(new Vector3(8.34f, 0, -6.39f).x, player.transform.position.x, 3);
            Assert.True(mainCamera.activeSelf && !pauze.pauzed && player.GetComponent<CapsuleCollider>().enabled);
            Assert.Same(statues.background02, statues.statueBackground.sprite);
            Assert.Empty(Debug.exceptions);
        }

        [Fact]
        public void ThreePartsAtTheCraftTableMakeTheBombButNotWhenUsedElsewhere()
        {
            Scene();
            var list = Inventory();
            // Gives the player's Interaction object a text range of 0 to 0.
            Talk(player.GetComponentInChildren<Interaction>().gameObject, 0, 0);
            var table = Make("CraftTable", active: false);
            table.transform.position = new Vector3(0, 0, 5);
            table.AddComponent<BoxCollider>();
            var text = Talk(table, 0, 0);
            var craft = table.AddComponent<BombCraft>();
            craft.line01 = Make("Line01", parent: table, active: false);
            craft.line02 = Make("Line02", parent: table, active: false);
            craft.line03 = Make("Line03", parent: table, active: false);
            craft.bombCase = Make("BombCase", parent: table);
            var bomb = Make("Bomb");
            Talk(bomb, 80, 80);
            craft.bombItem = bomb.AddComponent<ItemIdentity>();
            craft.bombItem.myPickUpSound = new AudioClip("pickUpBomb", 1f);
            craft.craftSound = new AudioClip("craft", 1f);
            table.SetActive(true);
            Frames(1);
            var uses = player.GetComponent<UseKeys>();

            uses.UseWindingMechanism();
            Engine.Run(0.3f);
            Assert.Equal("L618", shownText.text);
            Assert.True(list[15].activeSelf);
            Assert.Equal(0, ProgressManager.instance.data.bombCraftState);
            Action();

            Face(table);
            uses.UseWindingMechanism();
            Engine.Run(3.6f);
            Assert.True(craft.line01.activeSelf && !craft.line02.activeSelf);
            Assert.False(list[15].activeSelf || pauze.pauzed || pauze.softPauzed);
            uses.UseChemical_A();
            Engine.Run(3.6f);
            uses.UseChemical_C();
            Engine.Run(4.2f);
            Assert.Equal(7, ProgressManager.instance.data.bombCraftState);
            Assert.True(craft.line02.activeSelf && craft.line03.activeSelf && !craft.bombCase.activeSelf);
            Assert.Equal(238, text.startLine);
            Assert.True(ProgressManager.instance.data.boss05Ready);
            Assert.True(list[18].activeSelf);
            Assert.Equal("L80", shownText.text);
            Assert.Empty(Debug.exceptions);
        }

        /// The player's animation events (the lever pulls call them) and the lever room parts.
        AlisaAnimationEvents LeverRig()
        {
            playerUI.AddComponent<Canvas>();
            player.AddComponent<Rigidbody>().isKinematic = true;
            player.AddComponent<AudioSource>();
            // The events go on the player's animator object, where the lever animations call them.
            var events = player.GetComponentInChildren<Animator>().gameObject.AddComponent<AlisaAnimationEvents>();
            events.magicShine = Make("MagicShine").AddComponent<ParticleSystem>();
            events.glitters = Make("Glitters").AddComponent<ParticleSystem>();
            Make("Body", parent: events.gameObject).AddComponent<SkinnedMeshRenderer>();
            events.moveSwitchSound = new AudioClip("lever", 0.5f);
            ProgressManager.instance.data.PlayerHealth = 10;
            return events;
        }

        /// <summary>
        /// Builds a lever for the given switch, with its own animator, an inactive fence camera and
        /// the main camera as the first camera.
        /// </summary>
        LeverHandle Lever(string name, LeverHandle.switchName which, Animator fence)
        {
            var go = Make(name, active: false);
            go.AddComponent<Animator>();
            var lever = go.AddComponent<LeverHandle>();
            lever.whatSwitch = which;
            lever.fenceAnim = fence;
            lever.firstCamera = mainCamera;
            lever.fenceCamera01 = Make(name + "FenceCam", active: false);
            lever.fenceCamera01.AddComponent<Camera>();
            go.SetActive(true);
            return lever;
        }

        /// <summary>
        /// Builds a lower-corridor spike fence with a collider, passing downFromStart straight
        /// through.
        /// </summary>
        SpikeFence Spikes(bool downFromStart)
        {
            var go = Make("Spikes", active: false);
            go.AddComponent<Animator>();
            go.AddComponent<BoxCollider>();
            var spikes = go.AddComponent<SpikeFence>();
            spikes.whatSpikes = SpikeFence.spikesName.lowerCorridor;
            spikes.downFromStart = downFromStart;
            go.SetActive(true);
            return spikes;
        }

        [Fact]
        public void TheCorridorLeverLowersTheSpikesWhichStayDownOnReloadAndASecondPullRaisesThem()
        {
            Scene();
            var events = LeverRig();
            var fence = Spikes(false);
            var lever = Lever("LeverHandle", LeverHandle.switchName.lowerCorridor, fence.GetComponent<Animator>());
            Frames(1);
            Assert.False(fence.GetComponent<Animator>().GetBool("Down"));

            // What Interaction does at the lever, then the pull's animation event.
            pauze.pauzeOn();
            // UseSwitch moves the player to x -19.663, z -8.417 and sets LeverHandle to 1 for a
            // pull down.
            lever.UseSwitch();
            Assert.Equal((-19.663f, -8.417f), (player.transform.position.x, player.transform.position.z));
            var playerAnim = player.GetComponentInChildren<Animator>();
            Assert.Equal(1, playerAnim.GetInteger("LeverHandle"));
            // LeverDown, as the pull's animation event would, marks the lever activated and clears
            // LeverHandle back to 0.
            events.LeverDown();
            Assert.True(lever.GetComponent<Animator>().GetBool("Activated"));
            Assert.Equal(0, playerAnim.GetInteger("LeverHandle"));
            // After 4.5 seconds the switch is saved on and the fence camera shows the spikes down;
            // 3.5 more seconds return to the main camera.
            Engine.Run(4.5f);
            Assert.True(ProgressManager.instance.data.waterHolesSwitchOn && lever.switchOn);
            Assert.True(fence.GetComponent<Animator>().GetBool("Down") && lever.fenceCamera01.activeSelf);
            Engine.Run(3.5f);
            Assert.True(mainCamera.activeSelf && !lever.fenceCamera01.activeSelf && !pauze.pauzed);

            // Two new fences, as on a reload with the switch on: the one built with false comes up
            // down with its collider off, and the one built with true stays raised with its
            // collider on.
            var lowered = Spikes(false);
            var raised = Spikes(true);
            Frames(1);
            Assert.True(lowered.GetComponent<Animator>().GetBool("Down") && !lowered.GetComponent<BoxCollider>().enabled);
            Assert.False(raised.GetComponent<Animator>().GetBool("Down"));
            Assert.True(raised.GetComponent<BoxCollider>().enabled);
            // The raised fence's animator runs at speed 100 at first and is back to 1 after 0.6
            // seconds.
            Assert.Equal(100f, raised.GetComponent<Animator>().speed);
            Engine.Run(0.6f);
            Assert.Equal(1f, raised.GetComponent<Animator>().speed);

            lever.UseSwitch();
            // A second pull sets LeverHandle to 2; after LeverUp and 8 seconds, the switch is off
            // and the fence is up again.
            Assert.Equal(2, playerAnim.GetInteger("LeverHandle"));
            events.LeverUp();
            Engine.Run(8f);
            Assert.False(ProgressManager.instance.data.waterHolesSwitchOn || lever.GetComponent<Animator>().GetBool("Activated"));
            Assert.False(fence.GetComponent<Animator>().GetBool("Down"));
            Assert.Empty(Debug.exceptions);
        }

        [Fact]
        public void TheSwitchRoomLeversEachSetTheirOwnSwitchAndBecomeDialogue()
        {
            Scene();
            var events = LeverRig();
            var room = Make("Switches").AddComponent<SwitchRoomSwitch>();
            // Two switch animators in the room, indexed 0 and 1.
            room.leverSwitch = new[] { Make("Switch01").AddComponent<Animator>(), Make("Switch02").AddComponent<Animator>() };
            var first = Lever("Heaven01Lever", LeverHandle.switchName.Heaven01, null);
            var second = Lever("Heaven02Lever", LeverHandle.switchName.Heaven02, null);
            Frames(1);

            first.UseSwitch();
            // The Heaven01 lever activates switch animator 1, not 0, and sets sneakPlayState to 2.
            events.LeverDown();
            Assert.True(room.leverSwitch[1].GetBool("Activated") && !room.leverSwitch[0].GetBool("Activated"));
            Assert.Equal(2, ProgressManager.instance.data.sneakPlayState);
            Engine.Run(8f);
            Assert.True(ProgressManager.instance.data.heavenSwitch01On);
            // Once pulled, the lever is renamed DialogueCollider.
            Assert.Equal("DialogueCollider", first.name);

            second.UseSwitch();
            events.LeverDown();
            // The Heaven02 lever activates switch animator 0.
            Assert.True(room.leverSwitch[0].GetBool("Activated"));
            Engine.Run(8f);
            Assert.True(ProgressManager.instance.data.heavenSwitch02On);
            Assert.Equal("DialogueCollider", second.name);
            Assert.False(pauze.pauzed);
            Assert.Empty(Debug.exceptions);
        }
    }
}
