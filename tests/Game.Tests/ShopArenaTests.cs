/*
 * Drives the enemy-waves arena through a full run and through its saved quest stages, on a scene
 * built from plain game objects. BuildArena makes the player and then calls BuildArenaAfterPlayer.
 * The second step is separate so a test can write the saved quest stage between the two, before
 * the arena starter is activated. The long test marks every live enemy dead each frame until the
 * saved Elise stage reaches 2, then checks the totals, the dropped leg and an ammo pickup. The
 * theory checks which saved stages remove the starter and that its banner follows the pause menu.
 */
using System.Linq;
using UnityEngine;
using Xunit;

namespace Game.Tests
{
    public class ShopArenaTests : ShopRig
    {
        EnemyWavesGame waves;
        SpawnedEnemyList enemyList;
        GameObject prefabs;
        /// <summary>
        /// Read through ProgressManager.instance on every access, so the tests see whatever the
        /// running game has written.
        /// </summary>
        ProgressData data => ProgressManager.instance.data;

        /// <summary>
        /// Puts each template under the inactive Prefabs holder, so it must not be called before
        /// that holder is assigned in BuildArenaAfterPlayer.
        /// </summary>
        GameObject Prefab(string name)
        {
            var go = Make(name, parent: prefabs);
            go.AddComponent<Rigidbody>().isKinematic = true; // standing; the rig has no floor
            go.AddComponent<Animator>();
            return go;
        }

        /// The arena starter (found by path) with its trigger, four spawners, the enemy, collector,
        /// ammo and leg prefabs, and the scene content's spawned-enemy list.
        void BuildArena()
        {
            BuildPlayer();
            BuildArenaAfterPlayer();
        }

        void BuildArenaAfterPlayer()
        {
            // Gives the player a collider so that moving it onto the starter can trip the
            // starter's trigger.
            player.AddComponent<CapsuleCollider>();
            // The arrays are filled while the object is inactive, so they are already set when its
            // components first run on SetActive(true).
            var sceneContent = Make("SceneContent", active: false);
            var content = sceneContent.AddComponent<SceneContent>();
            content.enemies = new EnemyController[0];
            content.items = new GameObject[0];
            enemyList = sceneContent.AddComponent<SpawnedEnemyList>();
            sceneContent.SetActive(true);
            // The long test expects the dropped leg to end up at exactly this position, (3, 0, 3).
            Make("NavPoint01", "NavPoint01").transform.position = new Vector3(3, 0, 3);

            prefabs = Make("Prefabs", active: false);
            GameObject Enemy(string name, bool collector)
            {
                var go = Prefab(name);
                go.AddComponent<EnemyController>();
                go.AddComponent<EnemyDieCheck>().isCollector = collector;
                return go;
            }
            var ammo = Prefab("Ammo");
            ammo.AddComponent<FallingItem>().mesh = Make("AmmoMesh", parent: ammo).AddComponent<MeshRenderer>();
            var leg = Prefab("DollLeg");
            leg.AddComponent<DollLegFly>().mesh = Make("LegMesh", parent: leg).AddComponent<MeshRenderer>();

            var starter = Make("WavesGameStarter", active: false);
            starter.transform.position = new Vector3(10, 0, 0);
            starter.AddComponent<BoxCollider>().isTrigger = true;
            waves = starter.AddComponent<EnemyWavesGame>();
            // Two plain templates and one flagged as collector; the long test expects 11, 5 and 1
            // clones of them, which adds up to 17.
            waves.enemyPrefab = new[] { Enemy("Bug", false), Enemy("Bug2", false), Enemy("Collector", true) };
            // Five references to the one ammo template.
            waves.ammo = new[] { ammo, ammo, ammo, ammo, ammo };
            waves.dollLegItem = leg;
            waves.questText = Make("QuestCollider").AddComponent<ActivateTextAtLine>();
            Inspector.Wire(waves, arrayLength: 4);
            // The starter is activated only after every field above is set.
            starter.SetActive(true);
            Frames(1);
        }

        /// <summary>
        /// Matches the "(Clone)" suffix that Unity appends to instantiated copies, so templates and
        /// other objects are excluded.
        /// </summary>
        static GameObject[] Clones(string name) =>
            Object.FindObjectsOfType<Transform>().Select(t => t.gameObject).Where(g => g.name == name + "(Clone)").ToArray();

        [Fact]
        public void ThreeWavesOfSeventeenEnemiesEndWithTheCollectorDroppingTheDollLeg()
        {
            BuildArena();
            data.slot01Weapon = 1;
            // Puts the player on the starter's own position, (10, 0, 0), inside its trigger.
            player.transform.position = new Vector3(10, 0, 0);
            Frames(2);
            // On entry the test expects the intro text to fade in, the ladder to be renamed
            // DialogueCollider, and the trigger to be switched off.
            Assert.True(waves.fadeInText);
            Assert.Equal("DialogueCollider", waves.ladder.name);
            Assert.False(waves.GetComponent<BoxCollider>().enabled);

            bool sawTwoAmmo = false, sawWave3Banner = false;
            // 30 * 300 = 9000 iterations is only a cap; the loop ends as soon as the saved stage
            // becomes 2.
            for (int i = 0; i < 30 * 300 && data.eliseQuestCurrent != 2; i++)
            {
                Frames(1);
                // Destroyed enemies test false and are skipped, and enemies already flagged are
                // left as they are.
                foreach (var enemy in enemyList.enemies) if (enemy && !enemy.enemyIsDead) enemy.enemyIsDead = true;
                // These states can last only a few frames, so |= keeps any frame in which they
                // were seen.
                sawTwoAmmo |= waves.ammoOnGround == 2 && Clones("Ammo").Length == 2;
                // The third-wave banner is expected while waveNumber is 2, and waveNumber ends at
                // 3.
                sawWave3Banner |= waves.waveNumber == 2 && waves.waveImage.sprite == waves.wave3;
            }

            Assert.Equal(2, data.eliseQuestCurrent);
            Assert.Equal(3, waves.waveNumber);
            Assert.Equal(17, waves.spawnedEnemies);
            Assert.Equal(17, waves.enemiesKilled);
            // Clones are counted per template by name: 11 + 5 + 1 = 17, which matches the spawned
            // and killed totals above.
            Assert.Equal(new[] { 11, 5, 1 }, new[] { "Bug(Clone)", "Bug2(Clone)", "Collector(Clone)" }
                .Select(n => enemyList.enemies.Count(e => e.name == n)).ToArray());
            Assert.True(sawTwoAmmo);
            Assert.True(sawWave3Banner);
            Assert.Equal("Ladder", waves.ladder.name);
            Assert.Equal(194, waves.questText.startLine);

            var leg = Clones("DollLeg").Single();
            Engine.Run(10f);
            Assert.Equal(new Vector3(3, 0, 3), leg.transform.position);
            // Hiding the leg's mesh object is expected to deactivate the whole leg on the next
            // frame.
            leg.GetComponent<DollLegFly>().mesh.gameObject.SetActive(false);
            Frames(1);
            Assert.False(leg.activeSelf);

            var ammo = Clones("Ammo").First(a => a.activeSelf);
            int onGround = waves.ammoOnGround;
            // Turning off one active ammo's renderer is expected to lower ammoOnGround by exactly
            // one.
            ammo.GetComponent<FallingItem>().mesh.enabled = false;
            Frames(1);
            Assert.Equal(onGround - 1, waves.ammoOnGround);
            Assert.Empty(Debug.exceptions);
        }

        [Theory]
        [InlineData(0, true)]
        [InlineData(2, false)]
        [InlineData(5, false)]
        public void TheArenaIsGoneOnceTheLegIsFoundAndItsBannerHidesUnderThePauseMenu(int stage, bool stays)
        {
            BuildPlayer();
            // The stage is written after the player exists but before the starter wakes. With
            // stage 0 the starter stays, and with 2 or 5 it is expected to be inactive.
            data.eliseQuestCurrent = stage;
            BuildArenaAfterPlayer();
            Assert.Equal(stays, waves.gameObject.activeSelf);
            if (!stays) return;
            // The banner canvas is expected to hide within one frame of the pause flag and to come
            // back once the flag clears.
            equipmentMenu.pauseMenuIsActive = true;
            Frames(1);
            Assert.False(waves.textCanvas.activeSelf);
            equipmentMenu.pauseMenuIsActive = false;
            Frames(1);
            Assert.True(waves.textCanvas.activeSelf);
            Assert.Empty(Debug.exceptions);
        }
    }
}
