/*
 * Drives the player's action-key interactions from start to finish. Each test builds a player with
 * Rig, puts a collider in front of her with Ahead, presses the action key with PressAction, and
 * runs the engine for frames or seconds before checking movement flags, animator booleans, saved
 * progress and the active scene. The helpers share state through the static engine,
 * ProgressManager.instance and its data, and the scene objects that Make adds. Content and Text
 * switch an object off, fill its fields and switch it back on, so the component wakes with its
 * fields already set. Every test ends by requiring Debug.exceptions to be empty, so an exception
 * thrown by any script fails it.
 */
using UnityEngine;
using UnityEngine.SceneManagement;
using Xunit;

namespace Game.Tests
{
    public class PlayerInteractionTests : EngineTest
    {
        /// <summary>
        /// Makes the persistent root before the rig, so the ProgressManager.instance that the tests
        /// read already exists when PlayerRig is built. beforeWake goes to PlayerRig and lets a
        /// test add children (animation events, bones) before the rig wakes.
        /// </summary>
        static PlayerRig Rig(System.Action<PlayerRig> beforeWake = null)
        {
            PersistenceRoot();
            var rig = new PlayerRig(beforeWake);
            rig.anim.SetStateInfo("Idle", "Idle");
            // Lets 0.3 s of simulated time pass, so the rig's start-up frames are over before a
            // test puts anything in front of her.
            Engine.Run(0.3f);
            return rig;
        }

        /// A collider just ahead of the player, as the scene places what she can use.
        static GameObject Ahead(string name, string tag = null, float distance = 0.3f)
        {
            // The box is 1 wide, 2 high and 0.1 deep, centred on the z axis at distance. Tests
            // that move the player or the object set positions after this call.
            var go = Make(name, tag);
            go.AddComponent<BoxCollider>().size = new Vector3(1, 2, 0.1f);
            go.transform.position = new Vector3(0, 0, distance);
            return go;
        }

        /// The scene's SceneContent with its lists as the scene serialises them.
        internal static SceneContent Content(params GameObject[] items)
        {
            // Created inactive so that enemies and items are set before the component wakes.
            // Enemies gets an empty array, not null, because these tests have no enemies.
            var content = Make("SceneContent", active: false).AddComponent<SceneContent>();
            content.enemies = new EnemyController[0];
            content.items = items;
            content.gameObject.SetActive(true);
            return content;
        }

        /// The player's animation events, on for the jobs whose animation calls back into them.
        static GameObject AnimationEvents(PlayerRig r)
        {
            // Enabled here. Tests that never call this helper leave the component as the rig made
            // it.
            var events = r.alisa.GetComponent<AlisaAnimationEvents>();
            events.enabled = true;
            events.magicShine = Make("MagicShine", parent: r.alisa).AddComponent<ParticleSystem>();
            events.glitters = Make("Glitters", parent: r.alisa).AddComponent<ParticleSystem>();
            // A child named Body with a SkinnedMeshRenderer, set under alisa next to the two
            // particle systems.
            Make("Body", parent: r.alisa).AddComponent<SkinnedMeshRenderer>();
            // Returned so the ladder test can check that this shadow is hidden during the climb
            // and comes back afterwards.
            return Make("Blobshadow", parent: r.root);
        }

        static void PressAction()
        {
            // LeftControl serves as the action key here. The single frame lets the interaction
            // scripts read the press before the test asserts.
            Input.PressKey(KeyCode.LeftControl);
            Frames(1);
        }

        [Fact]
        public void TheActionKeyOnADoorFadesSavesTheRoomAndLoadsTheNextScene()
        {
            var rig = Rig();
            // The saved record keeps one bool per item, in list order, holding whether that item
            // is active. Medkit is active and Ammo is not, so the save below expects { true, false
            // }.
            Content(Make("Medkit", "Item"), Make("Ammo", "Item", active: false));
            var loaded = new System.Collections.Generic.List<string>();
            // Records the name of every scene load, so the test can require exactly one load, to
            // Stockroom01.
            SceneManager.sceneLoaded += (scene, mode) => loaded.Add(scene.name);
            Ahead("DoorToStockroom01");
            // One frame lets the door's collider take part in the scene before the press.
            Frames(1);

            PressAction();
            // These checks come straight after the press: movement is locked, the fade bool is set
            // and the door sound plays.
            Assert.True(rig.movement.cantMove);
            Assert.True(rig.fade.GetComponent<Animator>().GetBool("Fade"));
            Assert.Equal("openSimple", rig.ui.GetComponent<AudioSource>().lastOneShot.name);
            // After 1.1 s the next scene has loaded, under the door's name without its DoorTo
            // prefix.
            Engine.Run(1.1f);
            Assert.Equal(new[] { "Stockroom01" }, loaded);
            // The items list is saved under the starting scene's name, because that is the scene
            // the player leaves.
            Assert.Equal(new[] { true, false }, ProgressManager.instance.data.sceneProgressDictionary[""].items);
            // One more second lets the fade finish. After it, interaction, movement, pause and
            // fade must all be released.
            Engine.Run(1f);
            Assert.False(rig.interact.interactionIsActive);
            Assert.False(rig.movement.cantMove);
            Assert.False(ProgressManager.instance.GetComponent<PauzeGame>().pauzed);
            Assert.False(rig.fade.GetComponent<Animator>().GetBool("Fade"));
            Assert.Empty(Debug.exceptions);
        }
    
        /// <summary>
        /// Lines in the asset are separated by \n. With start and end both 0, only the first line
        /// is shown, as the locked-door test checks. Text always leaves the object active, whatever
        /// state it had before.
        /// </summary>
        static ActivateTextAtLine Text(GameObject go, string lines, int start = 0, int end = 0)
        {
            go.SetActive(false);
            var text = go.AddComponent<ActivateTextAtLine>();
            text.theText = new TextAsset(lines);
            text.startLine = start;
            text.endLine = end;
            go.SetActive(true);
            return text;
        }

        [Fact]
        public void ALockedDoorSaysSoUntilTheTextIsReadAndAnUnlockedKeyDoorLeadsOn()
        {
            var rig = Rig();
            var data = ProgressManager.instance.data;
            Content();
            var lounge = Ahead("DoorToLounge01");
            // Stockroom01Door and ActivateTextAtLine sit on the same object, so one press both
            // records the lock and shows the text.
            lounge.AddComponent<Stockroom01Door>();
            Text(lounge, "The door is locked.\nIt needs a key.");
            Engine.Run(0.3f);

            PressAction();
            // The press saves the locked flag and plays lockedSimple. The text appears one frame
            // later.
            Assert.True(data.stockroomDoorLocked);
            Assert.Equal("lockedSimple", rig.ui.GetComponent<AudioSource>().lastOneShot.name);
            Frames(1);
            Assert.Equal("The door is locked.", rig.text.text);
            Assert.True(rig.interact.interactionIsActive);
            Engine.Run(0.5f);
            // A second press after 0.5 s clears the box to a single space. 0.3 s later the
            // interaction has ended.
            PressAction();
            Assert.Equal(" ", rig.text.text);
            Engine.Run(0.3f);
            Assert.False(rig.interact.interactionIsActive);
            // The locked door loads no scene, so the active scene keeps its starting name.
            Assert.Equal("", SceneManager.GetActiveScene().name);
            // Removed so its collider no longer lies ahead; the gate goes in the same spot.
            Object.Destroy(lounge);

            var gate = Ahead("AppleKeyDoor").AddComponent<AppleKeyDoor>();
            gate.whatDoor = AppleKeyDoor.doorName.GardenBossGate;
            // One frame lets the gate start before UnlockDoor is called on it.
            Frames(1);
            gate.UnlockDoor();
            PressAction();
            // Once unlocked, the GardenBossGate door loads GardenBossRoom 1.1 s after the press.
            Engine.Run(1.1f);
            Assert.Equal("GardenBossRoom", SceneManager.GetActiveScene().name);
            Assert.Empty(Debug.exceptions);
        }
    
        [Fact]
        public void StairsNeedTheStartZoneThenCarryThePlayerUpOrDownUntilTheEnd()
        {
            var rig = Rig();
            // Without a StairsStartZone, pressing on StairsBottom leaves movement enabled.
            Ahead("StairsBottom");
            Frames(1);
            PressAction();
            Frames(1);
            Assert.False(rig.movement.disabled);

            var zone = Make("StairsStartZone");
            // The trigger sits at the origin around the player. Two frames let its overlap set
            // readyForStairs.
            zone.AddComponent<BoxCollider>().isTrigger = true;
            Frames(2);
            Assert.True(rig.interact.readyForStairs);
            PressAction();
            // Starting the climb disables movement and turns her capsule into a trigger.
            Assert.True(rig.movement.disabled);
            Assert.True(rig.root.GetComponent<CapsuleCollider>().isTrigger);
            Engine.Run(1f);
            // After one second she has gone up to about 0.45–0.5 and forward to about 0.65–0.75,
            // with the walking-up bool set.
            Assert.InRange(rig.root.transform.position.y, 0.45f, 0.5f);
            Assert.InRange(rig.root.transform.position.z, 0.65f, 0.75f);
            Assert.True(rig.anim.GetBool("WalkingUpStairs"));

            var end = Make("StairsTopEnd");
            end.AddComponent<BoxCollider>().isTrigger = true;
            // The end trigger is placed 0.2 above and 0.2 ahead of her, so she reaches it within
            // the next frames.
            end.transform.position = rig.root.transform.position + new Vector3(0, 0.2f, 0.2f);
            Frames(2);
            // At the end she is set to the end's height, and movement, vulnerability and a solid
            // capsule come back. The animator bool clears one frame later.
            Assert.Equal(end.transform.position.y, rig.root.transform.position.y);
            Assert.False(rig.movement.disabled);
            Assert.False(rig.attributes.invulnerable);
            Assert.False(rig.root.GetComponent<CapsuleCollider>().isTrigger);
            Frames(1);
            Assert.False(rig.anim.GetBool("WalkingUpStairs"));
            Assert.Empty(Debug.exceptions);
        }
    
        [Fact]
        public void ThePlayerGrabsTheCageFromTheSideSheStandsAtPushesItAndLetsGo()
        {
            var rig = Rig();
            var cage = Make("PushCage", active: false);
            // All four push positions point at the same Pos01 transform, 0.6 beyond the cage
            // centre and turned 180°, so whichever side is found, the grip is the same.
            cage.transform.position = new Vector3(5, 0, 5);
            cage.AddComponent<BoxCollider>();
            cage.AddComponent<Rigidbody>().isKinematic = true;
            cage.AddComponent<AudioSource>().clip = new AudioClip("scrape", 2f);
            var push = cage.AddComponent<PushCage>();
            push.pos01 = Make("Pos01", parent: cage).transform;
            push.pos01.position = new Vector3(5, 0, 5.6f);
            push.pos01.rotation = Quaternion.Euler(0, 180, 0);
            push.pos02 = push.pos03 = push.pos04 = push.pos01;
            push.thinColliderBox = Make("ThinCollider");
            var side = Make("Side01", parent: cage);
            // Layer 2 is Unity's built-in Ignore Raycast layer, so rays pass through this trigger.
            side.layer = 2;
            side.transform.position = new Vector3(5, 0, 6);
            var sideBox = side.AddComponent<BoxCollider>();
            sideBox.isTrigger = true;
            // The trigger spans z 5.7 to 6.3. She stands at 5.85 inside it, which makes currentPos
            // 1.
            sideBox.size = new Vector3(1, 1, 0.6f);
            side.AddComponent<PushCageTrigger>().number = 1;
            cage.SetActive(true);
            rig.root.layer = 2; // the cage's blocking probe starts at her own capsule's edge; it looks for walls, not for her
            rig.root.transform.position = new Vector3(5, 0, 5.85f);
            rig.root.transform.rotation = Quaternion.Euler(0, 180, 0);
            Frames(2);
            Assert.Equal(1, push.currentPos);

            PressAction();
            // Grabbing clamps the cage, switches her to push-pull, parents her to the cage and
            // sets her at z 5.82.
            Assert.True(push.clamp);
            Assert.True(rig.movement.pushPull);
            Assert.Same(cage.transform, rig.root.transform.parent);
            Assert.Equal(5.82f, rig.root.transform.position.z, 3);

            var farWall = Make("FarWall");
            farWall.AddComponent<BoxCollider>();
            // The wall lies beyond where the cage gets in one second, so it does not block the
            // push and nope stays false.
            farWall.transform.position = new Vector3(0, 0, 1.5f);
            // She faces −z, so holding Up for a second moves the cage from 5 to about 4.45. She
            // moves the same amount, from 5.82 to about 5.27, because she is its child.
            Input.SetKey(KeyCode.UpArrow, true);
            Engine.Run(1f);
            Assert.False(push.nope);
            Assert.Equal(1f, cage.GetComponent<AudioSource>().volume);
            Input.SetKey(KeyCode.UpArrow, false);
            Assert.InRange(cage.transform.position.z, 4.4f, 4.5f);
            Assert.InRange(rig.root.transform.position.z, 5.22f, 5.32f);
            Assert.True(cage.GetComponent<AudioSource>().isPlaying);

            // A second press lets go: no clamp, no parent, and the cage stays kinematic. 0.3 s
            // later the interaction and push-pull are over.
            PressAction();
            Assert.False(push.clamp);
            Assert.Null(rig.root.transform.parent);
            Assert.True(cage.GetComponent<Rigidbody>().isKinematic);
            Engine.Run(0.3f);
            Assert.False(rig.interact.interactionIsActive);
            Assert.False(rig.movement.pushPull);

            // Under camera-relative controls the far sides mirror the near ones: the plain axis
            // on side 2 or 4 is flipped once, with a custom axis set but not pressed.
            rig.movement.enabled = false; // her own camera-relative walk needs the camera
            var settings = ProgressManager.instance.GetComponent<Settings>();
            settings.controlType = true;
            settings.horizontalAxis = settings.verticalAxis = 1;
            settings.customHorizontalAxis = "1stAxis";
            settings.customVerticalAxis = "2ndAxis";
            push.clamp = true;
            push.currentPos = 2;
            // Side 2 with the plain Horizontal axis at +1 gives inputV −1.
            Input.SetAxis("Horizontal", 1);
            Frames(2);
            Assert.Equal(-1f, push.inputV);
            // Cleared so that only Vertical feeds the side-4 case, which must also give −1.
            Input.ClearAxis("Horizontal");
            push.currentPos = 4;
            Input.SetAxis("Vertical", 1);
            Frames(2);
            Assert.Equal(-1f, push.inputV);
            Assert.Empty(Debug.exceptions);
        }
    
        [Fact]
        public void TheWaterEdgeLowersThePlayerInAfterTheClipAndLiftsHerOut()
        {
            var rig = Rig();
            var edge = Ahead("WaterCollider");
            // goIntoWater is set, so this edge takes her in. The out edge below leaves it at its
            // default.
            edge.AddComponent<InOutWater>().goIntoWater = true;
            Frames(1);

            PressAction();
            Assert.True(rig.movement.disabled);
            Assert.True(rig.root.GetComponent<CapsuleCollider>().isTrigger);
            Assert.True(rig.anim.GetBool("GoInWater"));
            // The press locks her as a trigger capsule, sets GoInWater and moves her to z 0.1
            // before the clip plays.
            Assert.Equal(0.1f, rig.root.transform.position.z, 3);
            // Reports GoInWater at 1.05, past the clip's end. On the next frame she is lowered to
            // y −1.145 and z 0.5, and movement and a solid capsule come back.
            rig.anim.SetStateInfo("GoInWater", "", 1.05f);
            Frames(1);
            Assert.Equal(-1.145f, rig.root.transform.position.y, 3);
            Assert.Equal(0.5f, rig.root.transform.position.z, 3);
            Assert.False(rig.movement.disabled);
            Assert.False(rig.root.GetComponent<CapsuleCollider>().isTrigger);
            rig.anim.SetStateInfo("Swim", "");
            // In the Swim state, 0.3 s is enough for the interaction to end.
            Engine.Run(0.3f);
            Assert.False(rig.interact.interactionIsActive);
            Object.Destroy(edge);

            var outEdge = Ahead("WaterCollider");
            // The out edge is placed at her water depth, 0.8 ahead.
            outEdge.transform.position = new Vector3(0, -1.145f, 0.8f);
            outEdge.AddComponent<InOutWater>();
            Frames(1);
            PressAction();
            Assert.True(rig.anim.GetBool("GoOutWater"));
            // Partway through the clip, at 0.3, she is already lifted to y 0, z 0.96. Movement
            // comes back only once the clip reports 1.05.
            rig.anim.SetStateInfo("GoOutWater", "", 0.3f);
            Frames(1);
            Assert.Equal(0f, rig.root.transform.position.y, 3);
            Assert.Equal(0.96f, rig.root.transform.position.z, 3);
            rig.anim.SetStateInfo("GoOutWater", "", 1.05f);
            Frames(1);
            Assert.False(rig.movement.disabled);
            Assert.Empty(Debug.exceptions);
        }

        [Fact]
        public void TheLadderCarriesThePlayerUpToTheUpperFloorWithHerWeaponPutAway()
        {
            GameObject shadow = null;
            // The animation events must exist before the rig wakes. The returned shadow is kept
            // for the checks below.
            var rig = Rig(r => shadow = AnimationEvents(r));
            var go = Ahead("Ladder", "Interactable");
            var ladder = go.AddComponent<Ladder>();
            ladder.endHeight = 2f;
            // She climbs to the 2.5 upper-floor height, not to the 2.0 endHeight.
            ladder.upperFloorHeight = 2.5f;
            Frames(1);

            PressAction();
            Assert.True(rig.anim.GetBool("LadderUp"));
            // The press puts the weapon away, hides the shadow, soft-pauses the game and moves her
            // to y 0.17.
            Assert.False(rig.weapon.weaponSlot1.activeSelf);
            Assert.False(shadow.activeSelf);
            Assert.True(ProgressManager.instance.GetComponent<PauzeGame>().softPauzed);
            Assert.Equal(0.17f, rig.root.transform.position.y, 3);
            // After six seconds she stands at 2.5, z 0.343, with LadderUp cleared and the shadow
            // shown again.
            Engine.Run(6f);
            Assert.Equal(2.5f, rig.root.transform.position.y, 3);
            Assert.Equal(0.343f, rig.root.transform.position.z, 3);
            Assert.False(rig.anim.GetBool("LadderUp"));
            Assert.True(shadow.activeSelf);

            // End Climb at 0.95 gives back the weapon, a solid capsule and an unpaused game.
            rig.anim.SetStateInfo("End Climb", "", 0.95f);
            Frames(1);
            Assert.True(rig.weapon.weaponSlot1.activeSelf);
            Assert.False(rig.root.GetComponent<CapsuleCollider>().isTrigger);
            Assert.False(ProgressManager.instance.GetComponent<PauzeGame>().softPauzed);
            Assert.Empty(Debug.exceptions);
        }
    
        [Fact]
        public void TheElevatorCarriesThePlayerUpWhenItWorksAndFlipsItsSideAtTheDestination()
        {
            var rig = Rig(r => AnimationEvents(r));
            var data = ProgressManager.instance.data;
            // The elevator must be working and start from floor 0 for the press to ride it up.
            data.elevatorIsWorking = true;
            data.currentFloor = 0;
            var mid = new Vector3(11.835f, -4.225f, -4.56f);
            var cab = Make("ElevatorCabin");
            cab.transform.position = mid;
            cab.AddComponent<AudioSource>();
            // The button stays inactive until lockPoint is set, and the manager stays inactive
            // while its cabins are set, so each wakes with its fields filled.
            var button = Make("ElevatorInteraction", parent: cab, active: false);
            button.transform.localPosition = new Vector3(0, 0, 0.3f);
            button.AddComponent<BoxCollider>().size = new Vector3(1, 2, 0.1f);
            var ride = button.AddComponent<ElevatorInteraction>();
            ride.lockPoint = Make("LockPoint", parent: cab).transform;
            button.SetActive(true);
            var managerObject = Make("ElevatorManager", active: false);
            var manager = managerObject.AddComponent<ElevatorManager>();
            manager.elevatorRed = cab.transform;
            manager.elevatorGreen = Make("GreenCabin").transform;
            manager.elevatorGreen.gameObject.AddComponent<AudioSource>();
            manager.blockingCol = Make("Blocking", active: false);
            managerObject.SetActive(true);
            // Standing her at the cabin centre puts the button 0.3 ahead of her, the same spot
            // Ahead would use.
            rig.root.transform.position = mid;
            Frames(1);

            PressAction();
            Assert.True(rig.anim.GetBool("ElevatorWorks"));
            // She becomes a child of lockPoint, so she moves with the cabin.
            Assert.Same(ride.lockPoint, rig.root.transform.parent);
            Assert.False(rig.weapon.weaponSlot1.activeSelf);
            // The interaction clip is reported at 0.95. Four seconds later the cabin and she are
            // both at 4.233, and CutsceneNext is set.
            rig.anim.SetStateInfo("ElevatorInteractWorks", "Interact", 0.95f, 0f);
            Engine.Run(4f);
            Assert.Equal(4.233f, cab.transform.position.y, 3);
            Assert.Equal(4.233f, rig.root.transform.position.y, 3);
            Assert.True(rig.anim.GetBool("CutsceneNext"));

            // Called directly, as the animation event would call it. It unparents her and saves
            // elevatorPos.
            rig.alisa.GetComponent<AlisaAnimationEvents>().ElevatorDestination();
            Assert.Null(rig.root.transform.parent);
            Assert.True(data.elevatorPos);
            // One second later the weapon, interaction and pause have all been released.
            Engine.Run(1f);
            Assert.True(rig.weapon.weaponSlot1.activeSelf);
            Assert.False(rig.interact.interactionIsActive);
            Assert.False(ProgressManager.instance.GetComponent<PauzeGame>().pauzed);
            Assert.Empty(Debug.exceptions);
        }
    
        [Theory]
        [InlineData(typeof(CageKeyDoor), "spaceRoomDoor", "spaceRoomDoorLocked", "spaceRoomDoorUnlocked", "DoorToSpaceRoom")]
        [InlineData(typeof(CageKeyDoor), "clockRoomDoor", "clockRoomLocked", "clockRoomDoorUnlocked", "DoorToClockRoom")]
        [InlineData(typeof(CageKeyDoor), "boxesRoomDoor", "boxesRoomDoorLocked", "boxesRoomDoorUnlocked", "DoorToBoxesRoom")]
        [InlineData(typeof(EyeKeyDoor), "libraryDoor", "libraryDoor1Locked", "libraryDoorUnlocked", "DoorToLibrary")]
        [InlineData(typeof(EyeKeyDoor), "midStairsDoor", "upperCorridorDoorLocked", "upperCorridorDoorUnlocked", "DoorToUpperCorridor")]
        [InlineData(typeof(FishKeyDoor), "SanctumGate", "sanctumDoorLocked", "sanctumDoorUnlocked", "GateToSanctum")]
        [InlineData(typeof(FishKeyDoor), "MazeDoor", "mazeDoorLocked", "mazeDoorUnlocked", "DoorToDeepMaze")]
        [InlineData(typeof(RightHandKeyDoor), "archiveDoor", "archiveDoorLocked", "archiveDoorUnlocked", "DoorToArchive")]
        [InlineData(typeof(TreeKeyDoor), null, "shedDoorLocked", "gardenDoorUnlocked", "DoorToGardenEnterance")]
        [InlineData(typeof(AppleKeyDoor), "GardenPart2Gate", "gardenGatePart02Locked", "gardenPart2GateUnlocked", "DoorToGardenPart02")]
        [InlineData(typeof(AppleKeyDoor), "GardenPart5Gate", "gardenGatePart01Locked", "gardenPart5GateUnlocked", "DoorToGardenPart05")]
        [InlineData(typeof(AppleKeyDoor), "GardenBossGate", "gardenBossGateLocked", "gardenBossGateUnlocked", "DoorToGardenBoss")]
        public void AKeyDoorRecordsTheLockedFlagItsUnlockClearsAndOpensUnderItsDestinationName(System.Type script, string which, string locked, string unlocked, string open)
        {
            Rig();
            var data = ProgressManager.instance.data;
            // Reads a named bool field of ProgressData by reflection, so each row can name its own
            // locked and unlocked flags.
            System.Func<string, bool> flag = name => (bool)typeof(ProgressData).GetField(name).GetValue(data);
            // The door object is named after the script, for example CageKeyDoor. whatDoor is
            // parsed from the row's enum name into the field's own enum type. TreeKeyDoor rows
            // pass null and leave it unset.
            MonoBehaviour Door()
            {
                var go = Ahead(script.Name);
                var door = (MonoBehaviour)go.AddComponent(script);
                if (which != null) script.GetField("whatDoor").SetValue(door, System.Enum.Parse(script.GetField("whatDoor").FieldType, which));
                Text(go, "Locked.");
                return door;
            }
            var first = Door();
            Frames(1);
            // The first press saves the row's locked flag. After 0.5 s a second press closes the
            // text.
            PressAction();
            Assert.True(flag(locked));
            Engine.Run(0.5f);
            PressAction();
            Engine.Run(0.3f);

            // For example, CageKeyDoor with clockRoomDoor clears clockRoomLocked, sets
            // clockRoomDoorUnlocked and renames the door DoorToClockRoom.
            script.GetMethod("UnlockDoor").Invoke(first, null);
            Assert.False(flag(locked));
            Assert.True(flag(unlocked));
            Assert.Equal(open, first.name);
            Object.Destroy(first.gameObject);
            // A new door of the same kind, after two frames, takes the saved unlock: it gets the
            // destination name and its unlocked field is true.
            var again = Door();
            Frames(2);
            Assert.Equal(open, again.name);
            Assert.True((bool)script.GetField("unlocked").GetValue(again));
            Assert.Empty(Debug.exceptions);
        }
    
        [Fact]
        public void TheBathHealsWhileSheSoaksInTheWhiteDressAndOnlyTalksInAnyOther()
        {
            // The bath needs Armature/Spine02_Bone under the character before the rig wakes.
            var rig = Rig(r => Make("Spine02_Bone", parent: Make("Armature", parent: r.alisa)));
            var data = ProgressManager.instance.data;
            data.PlayerHealth = 90;
            // Dress 1 is not the white dress, so the first press only shows the text and Bath
            // stays off.
            data.slot03Dress = 1;
            var go = Ahead("BathInteract");
            // Text switches the object back on, so the BathInteraction added after it wakes at
            // once, while its fields are set next.
            go.SetActive(false);
            Text(go, "Not in this dress.");
            var bath = go.AddComponent<BathInteraction>();
            bath.target = Make("BathTarget").transform;
            bath.target.position = new Vector3(-5, 0, 0);
            bath.splashes = Make("Splashes").AddComponent<ParticleSystem>();
            bath.circles = Make("Circles").AddComponent<ParticleSystem>();
            bath.cam01 = Make("Cam01");
            bath.cam02 = Make("Cam02", active: false);
            Frames(1);

            PressAction();
            Frames(1);
            Assert.Equal("Not in this dress.", rig.text.text);
            Assert.False(rig.anim.GetBool("Bath"));
            Engine.Run(0.5f);
            PressAction();
            Engine.Run(0.3f);

            // With dress 0 the bath starts: Bath is set, she turns to yaw 270 and the weapon is
            // put away.
            data.slot03Dress = 0;
            PressAction();
            Assert.True(rig.anim.GetBool("Bath"));
            Assert.Equal(270f, rig.root.transform.eulerAngles.y, 1);
            Assert.False(rig.weapon.weaponSlot1.activeSelf);
            // Bath Enter at 0.8 places her at (−18.338, 0, −3.7), starts the circles and switches
            // to cam02.
            rig.anim.SetStateInfo("Bath Enter", "Bath", 0.8f, 0f);
            Frames(1);
            Assert.Equal(new Vector3(-18.338f, 0, -3.7f), rig.root.transform.position);
            Assert.True(bath.circles.isPlaying);
            Assert.True(bath.cam02.activeSelf);
            rig.anim.SetStateInfo("Bath Idle", "Bath");
            // Over 6.1 s of Bath Idle, health rises from 90 to 92.
            Engine.Run(6.1f);
            Assert.Equal(92f, data.PlayerHealth);

            // Backspace skips: Skip is set, she turns to yaw 90 and cam01 comes back.
            Input.PressKey(KeyCode.Backspace);
            Frames(1);
            Assert.True(rig.anim.GetBool("Skip"));
            Assert.Equal(90f, rig.root.transform.eulerAngles.y, 1);
            Assert.True(bath.cam01.activeSelf);
            rig.anim.SetStateInfo("Bath Exit", "", 0.95f, 0f);
            Engine.Run(1f);
            Assert.True(rig.weapon.weaponSlot1.activeSelf);
            Assert.False(ProgressManager.instance.GetComponent<PauzeGame>().pauzed);
            // After Bath Exit, health stays at 92, so healing happens only while she soaks.
            Assert.Equal(92f, data.PlayerHealth);
            Assert.Empty(Debug.exceptions);
        }
    
        [Fact]
        public void ABackSideDoorIsLockedFromTheFarSideAndOpensForGoodFromItsOwn()
        {
            var rig = Rig();
            var data = ProgressManager.instance.data;
            // The door is built after StudyRoom01 loads, so it lives in that scene.
            SceneManager.LoadScene("StudyRoom01");
            Frames(1);
            var go = Ahead("BackSideLockedDoor");
            var door = go.AddComponent<BackSideLockedDoor>();
            door.whatDoor = BackSideLockedDoor.doorName.libraryDoor;
            door.unlockSound = new AudioClip("unlock", 1f);
            Text(go, "It is locked from the other side.");
            Frames(1);

            PressAction();
            // From the far side the press saves libraryDoor2Locked and plays lockedSimple.
            Assert.True(data.libraryDoor2Locked);
            Assert.Equal("lockedSimple", rig.ui.GetComponent<AudioSource>().lastOneShot.name);
            Engine.Run(0.5f);
            PressAction();
            Engine.Run(0.3f);

            // From the unlockable side, the press clears the lock, saves the unlock, renames the
            // door DoorToLibrary and plays its own unlock clip through the UI source.
            door.UnlockableSide = true;
            PressAction();
            Assert.False(data.libraryDoor2Locked);
            Assert.True(data.libraryDoor2Unlocked);
            Assert.Equal("DoorToLibrary", go.name);
            Assert.Equal("unlock", rig.ui.GetComponent<AudioSource>().lastOneShot.name);
            Engine.Run(0.5f);
            PressAction();
            Engine.Run(0.3f);
            Object.Destroy(go);
            var again = Ahead("BackSideLockedDoor");
            // A new door with the same whatDoor is renamed from the saved flag within two frames.
            again.AddComponent<BackSideLockedDoor>().whatDoor = BackSideLockedDoor.doorName.libraryDoor;
            Frames(2);
            Assert.Equal("DoorToLibrary", again.name);
            Assert.Empty(Debug.exceptions);
        }
    
        [Fact]
        public void ATreasureDoorIsLockedUntilItsTeethArePluggedInThenLeadsToItsRoom()
        {
            var rig = Rig();
            var data = ProgressManager.instance.data;
            // The door is built after DeepMaze loads. whatDoor 1 ties it to the deepTreasure
            // flags.
            SceneManager.LoadScene("DeepMaze");
            Frames(1);
            Content();
            var go = Ahead("TreasureDoor");
            go.AddComponent<AudioSource>();
            var door = go.AddComponent<TreasureDoor>();
            door.whatDoor = 1;
            door.myTeethObj = Make("Teeth", active: false);
            door.unlockSound = new AudioClip("plug", 1f);
            Text(go, "Teeth marks surround the lock.");
            Frames(1);

            PressAction();
            Assert.True(data.deepTreasureLocked);
            Engine.Run(0.5f);
            PressAction();
            Engine.Run(0.3f);

            // Unlocking pauses the game at once. After 0.6 s the door is renamed, the flags flip,
            // the teeth show and the plug clip plays from the door's own source.
            door.UnlockDoor();
            Assert.True(ProgressManager.instance.GetComponent<PauzeGame>().pauzed);
            Engine.Run(0.6f);
            Assert.Equal("DoorToDeepTreasure", go.name);
            Assert.True(data.deepTreasureUnlocked);
            Assert.False(data.deepTreasureLocked);
            Assert.True(door.myTeethObj.activeSelf);
            Assert.Equal("plug", go.GetComponent<AudioSource>().lastOneShot.name);
            // One more second releases the pause and the isInteracting bool.
            Engine.Run(1f);
            Assert.False(ProgressManager.instance.GetComponent<PauzeGame>().pauzed);
            Assert.False(rig.anim.GetBool("isInteracting"));

            // The renamed door now loads WaterTreasureRoom 1.1 s after the press.
            PressAction();
            Engine.Run(1.1f);
            Assert.Equal("WaterTreasureRoom", SceneManager.GetActiveScene().name);
            Assert.Empty(Debug.exceptions);
        }
    }
}
