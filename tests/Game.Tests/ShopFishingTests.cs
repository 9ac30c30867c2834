/*
 * Drives the fishing minigame through whole rounds. BuildFishing places a player at a fishing spot
 * facing a water collider, and the rod is used through useKeys. Cast and Strike step a round by
 * seeding Random, setting the player animator's reported state and stepping frames. The round's
 * stage is read from minigameActive: 1 while the bait hangs, 2 while waiting and striking, 3 after
 * a landed fish, 4 while it is grabbed, 5 after a lost round and 0 when idle. The tests check the
 * wheel stake, enemies that block the rod and the creatures a big catch brings up.
 */
using UnityEngine;
using UnityEngine.EventSystems;
using Xunit;

namespace Game.Tests
{
    public class ShopFishingTests : ShopRig
    {
        FishingGame fish;
        Canvas canvas;
        SceneContent content;
        ProgressData data => ProgressManager.instance.data;

        /// The fishing canvas (found by name), the player's hand bones, a weapon in slot 1, the
        /// scene content counting enemies and the water collider in front of the player.
        void BuildFishing()
        {
            BuildPlayer();
            const string arm = "Armature/Spine02_Bone/Spine01_Bone/";
            MakePath(alisa, arm + "RightShoulder_Bone/RightUpperArm_Bone/RightLowerArm_Bone/RightHand_Bone/RightWeapon_Bone");
            MakePath(alisa, arm + "LeftShoulder_Bone/LeftUpperArm_Bone/LeftLowerArm_Bone/LeftHand_Bone/WhipLockLeft");
            Make("Weapon", "WeaponSlot1");
            Make("AchievementManager").AddComponent<AchievementManager>();
            // Built inactive so its enemy and item arrays are set before the component wakes; the
            // ambient light is switched off before the object turns on.
            var sceneContent = Make("SceneContent", active: false);
            content = sceneContent.AddComponent<SceneContent>();
            content.enemies = new EnemyController[0];
            content.items = new GameObject[0];
            sceneContent.AddComponent<AmbientLight>().enabled = false;
            sceneContent.SetActive(true);

            // The object stays inactive while FishingGame is wired, and the Canvas starts
            // disabled, so it is the rod use that shows it.
            var go = Make("FishingCanvas", active: false);
            canvas = go.AddComponent<Canvas>();
            canvas.enabled = false;
            go.AddComponent<AudioSource>();
            // Array fields get three entries; index 1 is the one the later tests use for
            // enemySpawnPoints and waterPoints, matching posNumber 1 asserted after the rod use.
            fish = Inspector.Wire(go.AddComponent<FishingGame>(), arrayLength: 3);
            // A bar 160 high: Strike counts an icon within 40 of its centre as a hit and one
            // beyond 160 as a miss.
            fish.shotBar.sizeDelta = new Vector2(16, 160);
            fish.ui02.SetActive(false);
            // The rod is left active, as Start reads its audio sources from it.
            go.SetActive(true);
            player.transform.position = new Vector3(-16.054f, 0, -12.545f); // the second fishing spot
            player.transform.eulerAngles = new Vector3(0, -88, 0);
            var water = Make("DialogueColliderWater02");
            // A small box 0.4 ahead along the player's facing, so the water lies directly in front
            // of the spot.
            water.transform.position = player.transform.position + player.transform.forward * 0.4f;
            water.AddComponent<BoxCollider>().size = Vector3.one * 0.2f;
            Frames(1);
        }

        /// Starts a round (the seed picks the catch level), plays the bait-hanging animation to its
        /// end and waits for the bite.
        void Cast(int seed)
        {
            // The seed and the stake together pick fishLevel: seed 3 with two lures gives 1, seed
            // 0 with one lure gives 2, and seed 0 with three gives 3.
            Random.InitState(seed);
            fish.StartButton();
            // Reporting the hang-bait state as nearly finished lets the game leave casting, so the
            // round must read stage 1 one frame later.
            alisaAnim.SetStateInfo("Fishing_HangBait", "Fishing", 0.96f);
            Frames(1);
            Assert.Equal(1, fish.minigameActive);
            alisaAnim.SetStateInfo("Fishing_Wait", "Fishing");
            // Waits up to 1000 frames for the bite, which moves the round to stage 2.
            for (int i = 0; i < 1000 && fish.minigameActive == 1; i++) Frames(1);
            Assert.Equal(2, fish.minigameActive);
        }

        /// Presses Action once the fish icon is inside (or far outside) the bar, then plays the
        /// hit or miss animation to its end.
        void Strike(bool hit)
        {
            var bar = fish.shotBar;
            // Steps 5 ms frames, at most 5000, until the icon's distance from the bar centre suits
            // the wanted outcome.
            for (int i = 0; i < 5000; i++)
            {
                float off = Mathf.Abs(fish.fishIconPosX - bar.localPosition.x);
                if (hit ? off < bar.rect.height / 4 : off > bar.rect.height) break;
                Frames(1, 0.005f);
            }
            Input.PressKey(settings.keys["Action"]);
            Frames(1, 0.005f);
            Assert.True(fish.fishingActionBusy);
            // A strike that ends the round moves the stage off 2, so no strike animation is left
            // to finish.
            if (fish.minigameActive != 2) return;
            // Ending the strike animation at 95% clears the busy flag so that the next strike is
            // taken.
            alisaAnim.SetStateInfo("Fishing_Strike", "FishingAction", 0.95f);
            Frames(1, 0.005f);
            Assert.False(fish.fishingActionBusy);
            alisaAnim.SetStateInfo("Fishing_Wait", "Fishing");
        }

        /// The weapon control comes back on when the rod is put away; the rig's player has no
        /// weapons wired for it to run, so it is switched off again once seen on.
        void WeaponBackOn()
        {
            var weapon = player.GetComponent<WeaponControl>();
            // Waits up to 60 frames for the weapon control to come back.
            for (int i = 0; i < 60 && !weapon.enabled; i++) Frames(1);
            Assert.True(weapon.enabled);
            weapon.enabled = false;
        }

        [Fact]
        public void TheRodStakesWheelsAndThreeHitsOnTheBarLandAFish()
        {
            BuildFishing();
            // Five wheels; using the rod stakes the first one at once.
            data.currentToothWheels = 5;
            useKeys.UseFishingRod();
            Assert.Equal(4, data.currentToothWheels);
            Engine.Run(1f);
            Assert.Equal(1, fish.posNumber);
            Assert.True(canvas.enabled);
            Assert.True(fish.fishingRod.activeSelf);
            Assert.False(GameObject.FindWithTag("WeaponSlot1"));
            Assert.True(alisaAnim.GetBool("StartFishing"));
            Assert.Same(fish.exitButton, EventSystem.current.currentSelectedGameObject);

            // The net result is one more lure staked: wheels go from 4 to 3 and the lure counter
            // reads 02, so one of the three pluses did not take. The counters are zero-padded to
            // four and two digits.
            fish.PlusButton();
            fish.PlusButton();
            fish.PlusButton();
            fish.MinusButton();
            Frames(1);
            Assert.Equal(3, data.currentToothWheels);
            Assert.Equal("0003", fish.toothwheelCounter.text);
            Assert.Equal("02", fish.lureCounter.text);

            Cast(3);
            Assert.Equal(1, fish.fishLevel);
            // Three hits on the bar land the fish, and the round moves to stage 3.
            for (int i = 0; i < 3; i++) Strike(true);
            Assert.Equal(3, fish.minigameActive);
            Assert.True(alisaAnim.GetBool("Catch"));
            Assert.True(data.caughtFish);

            fish.GrabFish();
            Assert.Equal(4, fish.minigameActive);
            // Grabbing moves to stage 4; once Catch_Start is reported finished, Action returns the
            // round to 0.
            alisaAnim.SetStateInfo("Catch_Start", "Fishing", 1f);
            Press(settings.keys["Action"]);
            Assert.Equal(0, fish.minigameActive);
            fish.DropFish();
            fish.StompFish();
            Engine.Run(1f);
            // Stomping the dropped fish scatters two wheel pickups.
            Assert.Equal(2, System.Array.FindAll(Object.FindObjectsOfType<Transform>(), t => t.name == "toothwheelPrefab(Clone)").Length);
            alisaAnim.SetStateInfo("Catch_End", "Fishing", 0.96f);
            Frames(1);
            Assert.False(fish.ui02.activeSelf);
            // The finished round leaves one wheel fewer than before the cast, 3 down to 2.
            Assert.Equal(2, data.currentToothWheels);

            fish.ExitFishingMenu();
            WeaponBackOn();
            // Leaving gives one wheel back, 2 up to 3, brings the weapon back and unpauses.
            Engine.Run(0.7f);
            Assert.False(canvas.enabled);
            Assert.Equal(3, data.currentToothWheels);
            Assert.True(GameObject.FindWithTag("WeaponSlot1"));
            Assert.False(pauze.pauzed);
            Assert.Empty(Debug.exceptions);
        }

        [Fact]
        public void AnAwakeEnemyBlocksFishingAndFourMissesLoseTheRoundAndItsStake()
        {
            BuildFishing();
            // An awake enemy with health left blocks the rod.
            var bug = Make("Bug", active: false).AddComponent<EnemyController>();
            bug.awake = true;
            bug.enemyHealth = 5;
            content.enemies = new[] { bug };
            data.currentToothWheels = 3;
            useKeys.UseFishingRod();
            Frames(2);
            // The rod is refused with a text line, the canvas stays hidden and no wheel is staked.
            Assert.Equal("Line 698", textBox.theText.text);
            Assert.False(canvas.enabled);
            Assert.Equal(3, data.currentToothWheels);
            Engine.Run(0.5f);
            // Two Action presses close the text box.
            Press(settings.keys["Action"], 2);
            Assert.False(textBox.isActive);

            // At zero health the same awake enemy no longer blocks.
            bug.enemyHealth = 0;
            useKeys.UseFishingRod();
            Engine.Run(1f);
            Assert.True(canvas.enabled);
            Cast(3);
            // Four misses lose the round: stage 5 and the Fail flag, then stage 0 once Catch_Fail
            // ends.
            for (int i = 0; i < 4; i++) Strike(false);
            Assert.Equal(5, fish.minigameActive);
            Assert.True(alisaAnim.GetBool("Fail"));
            alisaAnim.SetStateInfo("Catch_Fail", "Fishing", 0.96f);
            Frames(1);
            Assert.Equal(0, fish.minigameActive);
            Assert.False(fish.ui02.activeSelf);
            // Staking one wheel (3 to 2) and losing the round (2 to 1) leaves 1; leaving the menu
            // later gives one back, making 2.
            Assert.Equal(1, data.currentToothWheels);
            // After a lost round the music player switches to the calm fishing song.
            Assert.Equal(GameObject.FindWithTag("MusicPlayer").GetComponent<MusicPlayer>().fishingCalmSong,
                GameObject.FindWithTag("MusicPlayer").GetComponent<AudioSource>().clip);

            Engine.Run(0.6f);
            Assert.Same(fish.exitButton, EventSystem.current.currentSelectedGameObject);
            // Cancel leaves the menu just as the exit button does.
            Press(settings.keys["Cancel"]);
            WeaponBackOn();
            Engine.Run(0.7f);
            Assert.False(canvas.enabled);
            Assert.Equal(2, data.currentToothWheels);
            Assert.False(pauze.pauzed);
            Assert.Empty(Debug.exceptions);
        }

        [Fact]
        public void ABigCatchPullsAGlassmaidOutThatJumpsBackOrDiesWhenHit()
        {
            BuildFishing();
            // Three point holders at y -11 for the glassmaid to move towards.
            for (int i = 1; i <= 3; i++) Make("PointHolder0" + i).transform.position = new Vector3(i, -11f, 5);
            // The prefab sits under an inactive parent so it never runs itself; the spawned copy
            // is told apart from it by reference.
            var prefabs = Make("Prefabs", active: false);
            var maidPrefab = Make("Glassmaid", parent: prefabs);
            maidPrefab.AddComponent<Rigidbody>();
            maidPrefab.AddComponent<AudioSource>();
            maidPrefab.AddComponent<BoxCollider>();
            maidPrefab.AddComponent<CapsuleCollider>();
            var maidScript = maidPrefab.AddComponent<GlassmaidFishing>();
            maidScript.anim = maidPrefab.AddComponent<Animator>();
            maidScript.pointHolders = new Transform[3];
            Inspector.Wire(maidScript, arrayLength: 8);
            // Cleared after wiring so that the assert below sees the target chosen at spawn.
            maidScript.moveTarget = null;
            maidScript.graphics.material = new Material();
            fish.glassmaidPrefab = maidPrefab;
            fish.enemySpawnPoints[1].position = new Vector3(2, -11, 4);

            // One wheel, staked at once, so the account reaches 0 and the round is still played.
            data.currentToothWheels = 1;
            useKeys.UseFishingRod();
            Engine.Run(1f);
            // Seed 0 with one lure rolls level 2, which brings up the glassmaid instead of a fish.
            Cast(0);
            Assert.Equal(2, fish.fishLevel);
            for (int i = 0; i < 3; i++) Strike(true);
            Assert.True(alisaAnim.GetBool("Catch2"));
            var maid = System.Array.Find(Object.FindObjectsOfType<GlassmaidFishing>(), m => m != maidScript);
            Assert.NotNull(maid);
            WeaponBackOn();
            // The maid starts below the point holders' height and heads for one of them, while the
            // round closes itself and hides the canvas and rod.
            Assert.True(maid.transform.position.y < -11f);
            Assert.StartsWith("PointHolder0", maid.moveTarget.name);
            Assert.Equal(0, fish.minigameActive);
            Assert.False(canvas.enabled);
            Assert.False(fish.fishingRod.activeSelf);
            Engine.Run(0.7f);
            Assert.False(pauze.pauzed);
            Assert.Equal(0, data.currentToothWheels);

            // The splash plays the jump-out sound and emits at least five particles.
            maid.SplashEffect();
            Assert.Equal(maid.jumpOutWater, maid.GetComponent<AudioSource>().lastOneShot);
            Assert.True(maid.splash01.emittedCount >= 5);
            // Left alone for 9 s the maid jumps back; at zero health it dies and drops four wheel
            // pickups.
            Engine.Run(9f);
            Assert.True(maid.anim.GetBool("JumpBack"));
            maid.enemyHealth = 0;
            Engine.Run(3f);
            Assert.True(maid.enemyIsDead);
            Assert.True(maid.anim.GetBool("Die"));
            Assert.Equal(4, System.Array.FindAll(Object.FindObjectsOfType<Transform>(), t => t.name == "toothWheel(Clone)").Length);
            // With Die reported and the rod active again, the dead maid has switched itself off
            // after one frame.
            maid.anim.SetStateInfo("Die", "Die");
            fish.fishingRod.SetActive(true);
            Frames(1);
            Assert.False(maid.gameObject.activeSelf);
            Assert.Empty(Debug.exceptions);
        }

        [Fact]
        public void TheBiggestStakeCanHookAGlassHagThatBlocksTheRodUntilItDies()
        {
            BuildFishing();
            var prefabs = Make("Prefabs", active: false);
            var hagPrefab = Make("GlassHag", parent: prefabs);
            hagPrefab.AddComponent<Animator>();
            hagPrefab.AddComponent<CapsuleCollider>();
            hagPrefab.AddComponent<GlassHag>().enabled = false; // its own fight is not this job's
            fish.glasshagPrefab = hagPrefab;
            // Spawn point 1 is at ground height; the hag ends up at -11.19.
            fish.enemySpawnPoints[1].position = new Vector3(2, 0, 4);

            data.currentToothWheels = 3;
            useKeys.UseFishingRod();
            Engine.Run(1f);
            // Two pluses raise the stake to three lures, which uses all three wheels, and seed 0
            // then rolls level 3.
            fish.PlusButton();
            fish.PlusButton();
            Cast(0);
            Assert.Equal(3, fish.fishLevel);
            for (int i = 0; i < 3; i++) Strike(true);
            // The hag is tracked in fish.enemies, can't be hit, has a trigger collider, and jumps
            // in with a splash on water point 1.
            var hag = Assert.Single(fish.enemies);
            Assert.True(hag.cantHit);
            Assert.True(hag.GetComponent<CapsuleCollider>().isTrigger);
            Assert.True(hag.GetComponent<Animator>().GetBool("Jump"));
            Assert.Equal(-11.19f, hag.transform.position.y, 0.001);
            Assert.Equal(fish.creatureWaterSplash, fish.waterPoints[1].GetComponent<AudioSource>().lastOneShot);
            WeaponBackOn();
            Engine.Run(0.7f);
            Assert.False(pauze.pauzed);
            Assert.Equal(0, data.currentToothWheels);

            // While the hag lives, the rod is refused with the same line as for an awake enemy;
            // once it is really dead, the rod opens again.
            useKeys.UseFishingRod();
            Frames(2);
            Assert.Equal("Line 698", textBox.theText.text);
            Engine.Run(0.5f);
            Press(settings.keys["Action"], 2);
            hag.enemyIsDeadReally = true;
            Engine.Run(0.3f);
            useKeys.UseFishingRod();
            Engine.Run(1f);
            Assert.True(canvas.enabled);
            Assert.Empty(Debug.exceptions);
        }
    }
}
