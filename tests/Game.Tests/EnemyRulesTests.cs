/*
 * Drives the enemy scripts through short simulated runs and checks the rules they keep: wake
 * zones, kill counting and saved deaths across a scene reload, arena deaths and the sinking body,
 * safe zones, dropped tooth wheels, kill milestone rewards, pause, trap and hammer timing,
 * pathfinding round a wall, hit direction and progress spawners. Objects are mostly built inactive
 * with Make, given their fields, then activated so their Awake sees the values. Time advances with
 * Frames, in steps of one thirtieth of a second, or with Engine.Run, and the tests assert on the
 * fields and saved data that result.
 */
using System.Linq;
using UnityEngine;
using UnityEngine.SceneManagement;
using Xunit;

namespace Game.Tests
{
    public class EnemyRulesTests : EnemyFixture
    {
        /// <summary>
        /// Every doll built here also gets a DollVoice component on its object, added through the
        /// setup callback of Enemy.
        /// </summary>
        LadyDollBehaviour Doll(Vector3 pos) => Enemy<LadyDollBehaviour>(pos, go => go.AddComponent<DollVoice>());

        [Fact]
        public void AWakeZoneWakesItsEnemiesAKillIsCountedAndTheDeadStayDeadOnReturn()
        {
            // Unity reports trigger contacts only when one side has a Rigidbody, so the player
            // gets one, with gravity off so it does not fall out of the zone.
            player.AddComponent<Rigidbody>().useGravity = false;
            var first = Doll(new Vector3(0, 0, 30));
            var second = Doll(new Vector3(3, 0, 30));
            // The zone stays inactive until its collider and enemy list are in place, so nothing
            // wakes before the list exists.
            var zone = Make("WakeZone", active: false);
            zone.transform.position = new Vector3(0, 0, 0.5f);
            zone.AddComponent<BoxCollider>().isTrigger = true;
            // Only the enemies in this array are woken, and their order is the order reused by the
            // scene content later on.
            zone.AddComponent<WakeUpCollision>().enemies = new EnemyController[] { first, second };
            zone.SetActive(true);
            // Three frames let the trigger fire: both listed dolls must be awake, and the zone
            // must have switched itself off, so it fires only once.
            Frames(3);
            Assert.True(first.awake && second.awake);
            Assert.False(zone.activeSelf);

            // Dropping health to zero is all that kills the doll; within three frames it must be
            // marked dead and counted exactly once in data.killCount.
            first.enemyHealth = 0;
            Frames(3);
            Assert.True(first.enemyIsDead);
            Assert.Equal(1, data.killCount);

            var content = GameObject.Find("SceneContent").GetComponent<SceneContent>();
            content.enemies = new EnemyController[] { first, second };
            // OnSceneUnload stores one flag per entry of content.enemies, in the same order, under
            // the active scene's name: the dead first doll gives false and the living second gives
            // true.
            content.OnSceneUnload();
            Assert.Equal(new[] { false, true }, data.sceneProgressDictionary[SceneManager.GetActiveScene().name].enemies);

            SceneContent again = null;
            LadyDollBehaviour[] dolls = null;
            // The handler runs once the reloaded scene has loaded and builds new dolls in the same
            // order and positions, then fresh scene content with a SpawnedEnemyList, so the saved
            // flags can be matched by index.
            SceneManager.sceneLoaded += (scene, mode) =>
            {
                dolls = new[] { Doll(new Vector3(0, 0, 30)), Doll(new Vector3(3, 0, 30)) };
                again = BuildScene();
                again.gameObject.AddComponent<SpawnedEnemyList>();
            };
            SceneManager.LoadScene(SceneManager.GetActiveScene().name);
            Frames(3);
            // After the reload the content must list the new dolls in order, the first restored as
            // dead and deactivated from its saved false, the second left active and alive.
            Assert.Equal(dolls, again.enemies);
            Assert.True(dolls[0].enemyIsDead);
            Assert.False(dolls[0].gameObject.activeSelf);
            Assert.True(dolls[1].gameObject.activeSelf && !dolls[1].enemyIsDead);
            Assert.Equal(dolls, again.GetComponent<SpawnedEnemyList>().enemies);
            Clean();
        }

        [Fact]
        public void AnArenaDeathCountsOnceThenTheBodySinksAwayButAnEarlyCollectorIsNotCounted()
        {
            // The starter is activated with its EnemyWavesGame disabled, so the waves script's
            // Update never runs while the dolls report to it.
            var waves = Make("WavesGameStarter", active: false).AddComponent<EnemyWavesGame>();
            waves.enabled = false;
            waves.gameObject.SetActive(true);
            var doll = Doll(new Vector3(0, 0, 30));
            doll.gameObject.AddComponent<EnemyDieCheck>();
            var collector = Doll(new Vector3(5, 0, 30));
            // The second doll is flagged as the collector, which the waves script must pick up as
            // its collector transform within two frames.
            collector.gameObject.AddComponent<EnemyDieCheck>().isCollector = true;
            Frames(2);
            Assert.Same(collector.transform, waves.collector);

            // Both dolls die on the same step, yet only the normal one may count, so enemiesKilled
            // ends at 1, not 2.
            doll.enemyHealth = 0; collector.enemyHealth = 0;
            Frames(5);
            Assert.Equal(1, waves.enemiesKilled);
            // After 3.5 seconds the body still sits at height 0 to three decimals; it has not
            // started to sink.
            Engine.Run(3.5f);
            Assert.Equal(0f, doll.transform.position.y, 3);
            Engine.Run(60f);
            // Comparing with null uses Unity's overloaded equality, which is true once the object
            // has been destroyed; the kill count stays 1 afterwards and the collector never moves
            // down.
            Assert.True(doll == null);
            Assert.Equal(1, waves.enemiesKilled);
            Assert.Equal(0f, collector.transform.position.y);
            Clean();
        }

        [Fact]
        public void ASafeZoneTakesTheHeadWalkersFocusOffThePlayerAndBlocksItForAWhile()
        {
            // A kinematic Rigidbody lets the player's collider raise trigger contacts while the
            // test moves it by hand.
            player.AddComponent<Rigidbody>().isKinematic = true;
            player.transform.position = new Vector3(0, 0, 20);
            var walker = Enemy<HeadWalker>(Vector3.zero, animatorOnRoot: true);
            var zone = Make("SafeZone", active: false);
            zone.transform.position = new Vector3(0, 0, 20);
            zone.AddComponent<BoxCollider>().isTrigger = true;
            var safe = zone.AddComponent<WakeUpCollision>();
            safe.isSafeZoneCol = true;
            safe.enemies = new EnemyController[] { walker };
            // The player is moved out to z 40 before the zone is active, so the walker's focus can
            // be set first and the player then enters the zone afresh.
            player.transform.position = new Vector3(0, 0, 40);
            Frames(2);
            walker.playerFocus = true;
            player.transform.position = new Vector3(0, 0, 20);
            zone.SetActive(true);
            Frames(2);
            // Entering the safe zone must clear playerFocus and set cantFocus.
            Assert.False(walker.playerFocus);
            Assert.True(walker.cantFocus);
            // cantFocus still holds after 2 seconds with the player inside; once the player
            // leaves, 3 more seconds clear it, and the zone stays active, unlike the wake zone of
            // the first test.
            Engine.Run(2f);
            Assert.True(walker.cantFocus);
            player.transform.position = new Vector3(0, 0, 40);
            Engine.Run(3f);
            Assert.False(walker.cantFocus);
            Assert.True(zone.activeSelf);
            Clean();
        }

        [Fact]
        public void DroppedToothWheelsScatterSettleAndAreCountedWhenThePlayerTouchesThem()
        {
            // The quick UI sits under the object tagged PlayerUI, with its ToothwheelsQuickUI
            // disabled.
            var quick = Make("QuickUI", parent: GameObject.FindWithTag("PlayerUI"), active: false);
            quick.AddComponent<ToothwheelsQuickUI>().enabled = false;
            quick.SetActive(true);
            var prefab = Make("ToothWheelItem", active: false);
            // The template wheel waits far below the scene, at y -100, as a kinematic trigger, so
            // it cannot be touched by accident.
            prefab.transform.position = new Vector3(0, -100, 0);
            prefab.AddComponent<SphereCollider>().isTrigger = true;
            prefab.AddComponent<Rigidbody>().isKinematic = true;
            var item = prefab.AddComponent<ToothWheelItem>();
            item.graphics = Make("Graphics", parent: prefab).transform;
            item.center = Make("Center", parent: prefab);
            item.take = new AudioClip("take", 0.2f);
            prefab.SetActive(true);
            player.transform.position = new Vector3(0, 0, 30);
            // The template is handed to the doll as its toothWheel before the doll is activated.
            var doll = Enemy<LadyDollBehaviour>(Vector3.zero, go => go.AddComponent<DollVoice>(), before: d => d.toothWheel = prefab);
            Frames(2);
            doll.enemyHealth = 0;
            Engine.Run(2f);
            // Filtering on the name Unity gives to instantiated copies leaves out the template
            // itself; exactly five copies must exist two seconds after the death.
            var wheels = Object.FindObjectsOfType<ToothWheelItem>().Where(w => w.name == "ToothWheelItem(Clone)").ToArray();
            Assert.Equal(5, wheels.Length);
            // At least one wheel must have left the origin where the doll died, showing the drop
            // scatters them.
            Assert.Contains(wheels, w => w.transform.position != Vector3.zero);
            // Three calls to Weakning must bring every wheel's speedState down to 0.
            foreach (var w in wheels) { w.Weakning(); w.Weakning(); w.Weakning(); }
            Assert.All(wheels, w => Assert.Equal(0, w.speedState));

            player.AddComponent<Rigidbody>().isKinematic = true;
            int before = data.currentToothWheels;
            // The player is placed on each wheel in turn for two frames; the total must rise by
            // exactly 5 and every wheel must be deactivated.
            foreach (var w in wheels) { player.transform.position = w.transform.position; Frames(2); }
            Assert.Equal(before + 5, data.currentToothWheels);
            Assert.All(wheels, w => Assert.False(w.gameObject.activeSelf));
            Clean();
        }

        /// <summary>
        /// Each row gives the shop unlock level and the expected rise in martin ammo, heal items,
        /// bob ammo and hanz ammo after 52 kills; level 1 gives 11 martin ammo instead of 6, and
        /// level 2 adds 5 hanz ammo.
        /// </summary>
        [Theory]
        [InlineData(0, 6, 9, 5, 0)]
        [InlineData(1, 11, 9, 5, 0)]
        [InlineData(2, 6, 9, 5, 5)]
        public void KillMilestonesGrantOneRewardEach(int shopUnlocks, int martin, int heal, int bob, int hanz)
        {
            data.shopUnlocks = shopUnlocks;
            // Starting stocks are read first and the assertion compares differences, so whatever
            // the stocks held before does not matter.
            int m = data.martinAmmoStock, h = data.healItemStock, b = data.bobAmmoStock, z = data.hanzAmmoStock;
            var counter = ProgressManager.instance.GetComponent<KillCounter>();
            for (int i = 0; i < 52; i++) counter.Count();
            Assert.Equal(52, data.killCount);
            Assert.Equal((martin, heal, bob, hanz), (data.martinAmmoStock - m, data.healItemStock - h, data.bobAmmoStock - b, data.hanzAmmoStock - z));
        }

        [Fact]
        public void PauseFreezesTheAnimatorATrapHoldsFiveSecondsAndAHammerHitSlidesBackOnceInThreeSeconds()
        {
            var doll = Doll(new Vector3(0, 0, 30));
            Frames(2);
            // Pausing must stop the animator at speed 0, and unpausing must bring it back to 1.
            doll.pauzed = true;
            Frames(2);
            Assert.Equal(0f, doll.anim.speed);
            doll.pauzed = false;
            Frames(2);
            Assert.Equal(1f, doll.anim.speed);

            // A trap must slow the animator to 0.01, make the Rigidbody kinematic and set entry 12
            // of data.weaponOfChoice to 10; 5.2 seconds later it must be released.
            doll.ActivateTrap();
            Frames(2);
            Assert.Equal(0.01f, doll.anim.speed);
            Assert.True(doll.rb.isKinematic);
            Assert.Equal(10, data.weaponOfChoice[12]);
            Engine.Run(5.2f);
            Assert.False(doll.trapActive);
            Assert.Equal(1f, doll.anim.speed);
            Assert.False(doll.rb.isKinematic);

            float z = doll.transform.position.z;
            // The first hammer hit must push the doll back along z by more than 0.1 within ten
            // frames.
            doll.GotHammerHit();
            Frames(10);
            Assert.True(doll.transform.position.z < z - 0.1f);
            z = doll.transform.position.z;
            // A second hit right after must not move it at all, while one 3.2 seconds later is
            // accepted again and sets hammerHit at once.
            doll.GotHammerHit();
            Frames(10);
            Assert.Equal(z, doll.transform.position.z, 3);
            Engine.Run(3.2f);
            doll.GotHammerHit();
            Assert.True(doll.hammerHit);
            Clean();
        }

        [Fact]
        public void BehindAWallTheEnemyHeadsForTheWaypointThatSeesThePlayerThenBackToThePlayer()
        {
            var doll = Doll(new Vector3(0, 0, 0));
            player.transform.position = new Vector3(0, 0, 4);
            var wall = Make("Wall");
            wall.transform.position = new Vector3(0, 0, 2);
            // The wall is 3 wide at z 2, so it spans x from -1.5 to 1.5 and cuts the straight line
            // from the doll at the origin to the player at z 4.
            wall.AddComponent<BoxCollider>().size = new Vector3(3, 3, 0.2f);
            var point = Make("NavPoint", active: false);
            // From (3,0,1) the line to the player crosses z 2 at x 2, outside the wall, and the
            // line from the doll stays below z 1, so the point sees both.
            point.transform.position = new Vector3(3, 0, 1);
            point.AddComponent<BoxCollider>().size = Vector3.one * 0.2f;
            point.AddComponent<NavPoint>().NavPoints = new GameObject[0];
            point.SetActive(true);
            var path = doll.GetComponent<PathFinding>();
            Frames(2);
            // On activation the point must take the tag NavPoint01 and become the path target.
            Assert.Equal("NavPoint01", point.tag);
            Assert.Same(point.transform, path.target);

            // From (2.5,0,1) the line to the player crosses z 2 at about x 1.67, clear of the
            // wall, so the target must switch back to the player; checkStop is set and clears
            // within half a second.
            doll.transform.position = new Vector3(2.5f, 0, 1);
            Frames(2);
            Assert.Same(player.transform, path.target);
            Assert.True(path.checkStop);
            Engine.Run(0.5f);
            Assert.False(path.checkStop);
            Clean();
        }

        [Fact]
        public void TheHitDirectionIsThePlayersHeadingAroundTheEnemy()
        {
            var doll = Doll(new Vector3(0, 0, 0));
            var direction = doll.playerDetector.GetComponent<GetPlayerDirection>();
            player.transform.position = new Vector3(0, 0, 8);
            Frames(2);
            // With the doll facing +z, a player ahead gives 0 degrees and one behind gives 180.
            Assert.Equal(0f, direction.theDirection, 1);
            player.transform.position = new Vector3(0, 0, -8);
            Frames(2);
            Assert.Equal(180f, direction.theDirection, 1);
            // After the doll turns 90 degrees, a player on +x is straight ahead again, so the
            // angle is relative to the enemy's facing; DeltaAngle treats 360 and 0 as equal.
            doll.transform.rotation = Quaternion.Euler(0, 90, 0);
            player.transform.position = new Vector3(8, 0, 0);
            Frames(2);
            Assert.Equal(0f, Mathf.DeltaAngle(0f, direction.theDirection), 1);
        }

        [Fact]
        public void ProgressSpawnersMoveTheirEnemiesOnlyOnceTheirConditionHolds()
        {
            data.boss04Defeated = 3;
            data.clockPuzzleIsDone = true;
            // Each call makes an active empty object at the origin and returns its transform.
            Transform T(string n) => Make(n).transform;
            var late = Make("Late", active: false).AddComponent<ProgressSpawnEnemy>();
            late.afterBoss = 4; late.enemies = new[] { T("a"), T("b") };
            late.enemyPos = new[] { Vector3.one, Vector3.up };
            // The late spawner also has an old enemy to clear away, which it must move to x 500.
            late.removeOldEnemies = true; late.oldEnemies = new[] { T("old") };
            var shortcut = Make("Shortcut", active: false).AddComponent<ProgressSpawnEnemy>();
            shortcut.afterBoss = 4; shortcut.afterShortcut = true; shortcut.enemies = new[] { T("c") };
            shortcut.enemyPos = new[] { Vector3.one };
            var boss1 = Make("Boss1", active: false).AddComponent<ProgressSpawnEnemy>();
            boss1.afterBoss = 1; boss1.enemies = new[] { T("d") }; boss1.enemyPos = new[] { Vector3.one };
            var rifles = Make("Rifles", active: false).AddComponent<RiflemanSpawn>();
            rifles.enemies = new[] { T("r1"), T("r2"), T("r3"), T("r4") };
            var corridor = Make("Corridor", active: false).AddComponent<LowerCorridorEnemiesSpawned>();
            corridor.enemy01 = T("w1"); corridor.enemy02 = T("w2"); corridor.enemy03 = T("w3"); corridor.enemy04 = T("w4");
            // All five spawners are activated together, and one frame is enough for each to act.
            foreach (var s in new MonoBehaviour[] { late, shortcut, boss1, rifles, corridor }) s.gameObject.SetActive(true);
            Frames(1);

            // With boss04Defeated at 3 and the clock puzzle done, only the late spawner moves its
            // enemies to enemyPos; the shortcut and boss 1 spawners, the fourth rifleman and the
            // fourth corridor enemy all stay at the origin, and the third rifleman must reach the
            // exact point given.
            Assert.Equal(new[] { Vector3.one, Vector3.up }, late.enemies.Select(e => e.position));
            Assert.Equal(500f, late.oldEnemies[0].position.x);
            Assert.Equal(Vector3.zero, shortcut.enemies[0].position);
            Assert.Equal(Vector3.zero, boss1.enemies[0].position);
            Assert.Equal(new Vector3(-4.026f, -4.177f, -10.782f), rifles.enemies[2].position);
            Assert.Equal(Vector3.zero, rifles.enemies[3].position);
            Assert.Equal(Vector3.zero, corridor.enemy04.position);
            Clean();
        }
    }
}
