/*
 * Drives each boss fight on EnemyFixture's scene. The boss, its cutscene manager and its helpers
 * are built inactive, wired and then activated. Each test then pushes state by hand (health, awake
 * flags, animator state, private fields via reflection) and advances time with Frames, Engine.Run
 * or Engine.Step. Phases are checked against saved progress in data, the soft pause on
 * ProgressManager's PauzeGame, and scenes recorded by sceneLoaded handlers. Clean after a phase
 * fails on the first exception logged so far. The last test breaks an orbiting planet with a
 * saber's block collider.
 */
using System.Linq;
using UnityEngine;
using Xunit;

namespace Game.Tests
{
    public class EnemyBossTests : EnemyFixture
    {
        [Fact]
        public void EdmistonsMachineBreaksBelow130ThenHeJumpsDownFightsAndHisDefeatIsSavedAndRewarded()
        {
            // The player stands on the negative z side. The six arms are put far off at z 40, 3
            // apart in x (40, 43 … 55).
            player.transform.position = new Vector3(0, 0, -6);
            var arms = Enumerable.Range(0, 6).Select(i => Enemy<Arms>(new Vector3(40 + 3 * i, 0, 40))).ToArray();
            var cutsceneObject = Make("BossCutscene", active: false);
            cutsceneObject.AddComponent<Canvas>();
            var cutscene = cutsceneObject.AddComponent<EdmistonBossIntroCutscene>();
            Fill(cutscene, cutsceneObject);
            EdmistonBoss boss = null;
            // before runs while the objects are still inactive, so machine and boss have their
            // cutscene, machine and arms before they wake.
            var machine = Enemy<EdmistonMachine>(new Vector3(0, 0, 5), animatorOnRoot: true, before: m => m.cutsceneManager = cutscene);
            boss = Enemy<EdmistonBoss>(new Vector3(0, 0, 8), animatorOnRoot: true, before: b =>
            {
                b.machine = machine;
                b.arms01 = arms[0]; b.arms02 = arms[1]; b.arms03 = arms[2]; b.arms04 = arms[3]; b.arms05 = arms[4]; b.arms06 = arms[5];
            });
            cutscene.machine = machine; cutscene.boss = boss;
            cutsceneObject.SetActive(true);
            Frames(3);
            // Starting stocks, compared with the rewards after the boss dies.
            int martin = data.martinAmmoStock, heal = data.healItemStock, bob = data.bobAmmoStock;

            machine.activated = true;
            Frames(5);
            // Health 100 is below the 130 in the test name. Within 0.7 s the machine must be
            // deactivated, dying and soft-pausing the game.
            machine.enemyHealth = 100;
            Engine.Run(0.7f);
            Assert.False(machine.activated);
            Assert.True(machine.anim.GetBool("Die"));
            Assert.True(ProgressManager.instance.GetComponent<PauzeGame>().softPauzed);
            Engine.Run(2f);
            Clean();
            Assert.True(boss.anim.GetBool("Next"));
            Assert.Equal(130f, boss.enemyHealth);
            // Sets the state the boss animator reports to Jump. A second later the boss must be
            // awake, and 3 s after that the soft pause is lifted.
            boss.anim.SetStateInfo("Jump", "Jump", 0f, 1f);
            Engine.Run(1f);
            Assert.True(boss.awake);
            Engine.Run(3f);
            Assert.False(ProgressManager.instance.GetComponent<PauzeGame>().softPauzed);

            // The hit is applied by hand before GotHit, and 130 - 30 must stay 100, so GotHit
            // itself takes nothing more off.
            boss.enemyHealth -= 30; boss.GotHit();
            Frames(3);
            Assert.Equal(100f, boss.enemyHealth);
            // At zero the defeat is saved, each stock rises by 3, one shop unlock is granted and
            // every arm is told the boss is finished. Tooth wheels appear within 3 s.
            boss.enemyHealth = 0;
            Frames(3);
            Assert.True(ProgressManager.instance.data.boss01Defeated);
            Assert.Equal((martin + 3, heal + 3, bob + 3, 1), (data.martinAmmoStock, data.healItemStock, data.bobAmmoStock, data.shopUnlocks));
            Assert.All(arms, a => Assert.True(a.bossFinished));
            Engine.Run(3f);
            Assert.True(ToothWheels > 0);
            Clean();
        }

        [Fact]
        public void TheOctoqueenWokenByHerCutsceneFightsThrowsAndOnDeathDissolvesIntoTheSavedDefeatAndTheEnding()
        {
            player.transform.position = new Vector3(0, 0, -6);
            var elise = Make("Elise", active: false);
            elise.AddComponent<Animator>();
            elise.AddComponent<EliseCombat>().enabled = false;
            elise.SetActive(true);
            var cutsceneObject = Make("WaterBossCutscene", active: false);
            var cutscene = cutsceneObject.AddComponent<WaterBossCutscene>();
            Fill(cutscene, cutsceneObject);
            cutscene.elise = elise;
            foreach (var fence in new[] { cutscene.spikeFence01, cutscene.spikeFence02_2 }) fence.gameObject.AddComponent<AudioSource>();
            // The queen gets Elise and the cutscene before waking, and she must still be asleep
            // until the test sets awake.
            var queen = Enemy<Octoqueen>(Vector3.zero, animatorOnRoot: true, before: q => { q.elise = elise.transform; q.cutsceneManager = cutscene; });
            cutscene.boss = queen.gameObject;
            cutsceneObject.SetActive(true);
            Frames(3);
            Assert.False(queen.awake);
            int martin = data.martinAmmoStock;

            // Once awake she must move toward the player at z -6, past z -0.3, within 30 frames.
            queen.awake = true;
            Frames(30);
            Assert.True(queen.transform.position.z < -0.3f);
            Clean();
            // With the player 1 unit in front and the animator on Idle, up to 120 single frames
            // run until an attack coroutine or an attack starts.
            player.transform.position = queen.transform.position + queen.transform.forward * 1f;
            queen.anim.SetStateInfo("Idle", "Idle");
            bool attacked = false;
            for (int i = 0; i < 120 && !attacked; i++) { Frames(1); attacked = queen.CR_Running || queen.attacking; }
            Assert.True(attacked);

            // The template waits 50 units up without gravity. Filtering on the clone name leaves
            // it out, so exactly five spawned spikes are counted.
            var spike = Make("Spike", active: false);
            spike.transform.position = new Vector3(0, 50, 0);
            spike.AddComponent<Rigidbody>().useGravity = false;
            spike.AddComponent<Animator>();
            spike.AddComponent<OctoqueenProjectile>().shadow = Make("SpikeShadow", parent: spike, active: false);
            spike.SetActive(true);
            queen.projectile = spike;
            queen.SpawnSpikes();
            Engine.Run(0.3f);
            var spikes = Object.FindObjectsOfType<OctoqueenProjectile>().Where(p => p.name == "Spike(Clone)").ToArray();
            Assert.Equal(5, spikes.Length);
            // A wide floor 1.5 units below the right hand gives the spikes ground. Within 1 s each
            // shows its shadow, and after 9.5 s more each is deactivated.
            var floor = Make("ReverbTileFloor");
            floor.AddComponent<BoxCollider>().size = new Vector3(100, 0.2f, 100);
            floor.transform.position = queen.rightHand.position + Vector3.down * 1.5f;
            Engine.Run(1f);
            Assert.All(spikes, p => Assert.True(p.shadow.activeSelf));
            Engine.Run(9.5f);
            Assert.All(spikes, p => Assert.False(p.gameObject.activeSelf));

            float health = queen.enemyHealth;
            queen.enemyHealth -= 50; queen.GotHit();
            Frames(2);
            Assert.Equal(health - 50, queen.enemyHealth);
            queen.enemyHealth = 0;
            Frames(2);
            Assert.True(queen.enemyIsDead && queen.anim.GetBool("Die"));
            // The Martin ammo and the shop unlock come with death. The saved defeat waits: it is
            // unset after 6 s and set by 9.2 s, with the game soft-paused and Elise's combat
            // ended.
            Assert.Equal((martin + 3, 1), (data.martinAmmoStock, data.shopUnlocks));
            Engine.Run(6f);
            Assert.False(data.boss02Defeated);
            Engine.Run(3.2f);
            Assert.True(data.boss02Defeated);
            Assert.True(ProgressManager.instance.GetComponent<PauzeGame>().softPauzed);
            Assert.True(elise.GetComponent<EliseCombat>().end);
            Clean();
        }

        [Fact]
        public void TheCriminalBossFliesBetweenAllHisPointsShootsTheGunnerAndFallsToItsShotsIntoUpperHeaven()
        {
            var loaded = new System.Collections.Generic.List<string>();
            // Records each loaded scene and gives it an EventSystem, so the UpperHeaven load can
            // be checked.
            UnityEngine.SceneManagement.SceneManager.sceneLoaded += (scene, mode) => { loaded.Add(scene.name); Make("EventSystem").AddComponent<UnityEngine.EventSystems.EventSystem>(); };
            var bossObject = Make("Criminal_Boss", active: false);
            bossObject.AddComponent<Animator>();
            bossObject.AddComponent<AudioSource>();
            // Root carries a collider under the boss, which the gunner's shot is aimed at later.
            var root = Make("Root", parent: bossObject);
            root.AddComponent<BoxCollider>();
            var boss = bossObject.AddComponent<CriminalBoss>();
            Fill(boss, bossObject);
            // Three fly points at x -4, 0 and 4, each at height 3 and z 6.
            boss.flyPoints = Enumerable.Range(0, 3).Select(i => { var p = Make("FlyPoint" + i).transform; p.position = new Vector3(4 * i - 4, 3, 6); return p; }).ToArray();
            var gunnerObject = Make("Gunner", active: false);
            gunnerObject.transform.position = new Vector3(0, 0, -4);
            gunnerObject.AddComponent<Animator>();
            gunnerObject.AddComponent<AudioSource>();
            gunnerObject.AddComponent<BoxCollider>();
            var gunner = gunnerObject.AddComponent<PlayerGunner>();
            Fill(gunner, gunnerObject);
            gunner.playerGraphics.AddComponent<SkinnedMeshRenderer>();
            gunner.healthBarAnim = new GameObject("HealthBar", typeof(RectTransform)).AddComponent<Animator>();
            gunner.shotTrailStartPoint.gameObject.AddComponent<LineRenderer>();
            Make("Impact", parent: gunner.shotTrailEndPoint.gameObject).AddComponent<ParticleSystem>();
            gunner.boss = boss;
            boss.playerGunner = gunner;
            gunnerObject.SetActive(true);
            bossObject.SetActive(true);
            Frames(2);
            Clean();
            Assert.True(data.boss04Active);

            // pointToMove is private. Clearing it and resetting state to 0 before each 1 ms step
            // makes the boss pick again, and 30 picks must reach all three points.
            var pointToMove = typeof(CriminalBoss).GetField("pointToMove", System.Reflection.BindingFlags.NonPublic | System.Reflection.BindingFlags.Instance);
            var visited = new System.Collections.Generic.HashSet<Transform>();
            for (int i = 0; i < 30; i++) { pointToMove.SetValue(boss, null); boss.state = 0; Engine.Step(0.001f); visited.Add((Transform)pointToMove.GetValue(boss)); }
            Assert.Equal(3, visited.Count);

            var head = gunner.headTargetPoint;
            head.position = new Vector3(0, 1, -4);
            Engine.Step(0.1f);
            // One 0.1 s step moves the head target 80% of the way from (0, 1, -4) to the gunner's
            // endPoint.
            Assert.Equal(Vector3.Lerp(new Vector3(0, 1, -4), gunner.endPoint.position, 0.8f), head.position);

            var flags = System.Reflection.BindingFlags.NonPublic | System.Reflection.BindingFlags.Instance;
            // With attack type 1 and goToShootPos forced, state 1 becomes 2 within a frame, aimed
            // at the middle point flyPoints[1]. After AttackEnd, state 0 returns within 0.5 s.
            typeof(CriminalBoss).GetField("attackType", flags).SetValue(boss, 1);
            typeof(CriminalBoss).GetField("goToShootPos", flags).SetValue(boss, true);
            boss.state = 1;
            Frames(1);
            Assert.Equal(2, boss.state);
            Assert.Same(boss.flyPoints[1], pointToMove.GetValue(boss));
            boss.AttackEnd();
            Engine.Run(0.5f);
            Assert.Equal(0, boss.state);

            // Left alone for 4.5 s, the boss attacks again with one of its three Shoot flags set.
            Engine.Run(4.5f);
            Assert.NotEqual(0, boss.state);
            Assert.True(boss.GetComponent<Animator>().GetBool("Shoot01") || boss.GetComponent<Animator>().GetBool("Shoot02") || boss.GetComponent<Animator>().GetBool("Shoot03"));

            // The arrow starts 2 units in front of the gunner and faces it. Within 0.5 s it must
            // take 10 health and be deactivated.
            var arrow = Make("Arrow", active: false);
            arrow.transform.position = gunnerObject.transform.position + new Vector3(0, 0, 2);
            arrow.transform.rotation = Quaternion.LookRotation(Vector3.back);
            arrow.AddComponent<Rigidbody>().useGravity = false;
            arrow.AddComponent<BlueArrow>();
            arrow.SetActive(true);
            float gunnerHealth = gunner.playerHealth;
            Engine.Run(0.5f);
            Assert.Equal(gunnerHealth - 10, gunner.playerHealth);
            Assert.False(arrow.activeSelf);

            float health = boss.enemyHealth;
            // The trail starts 3 units behind Root and looks at it, so GunShot hits the boss for
            // 4.
            gunner.shotTrailStartPoint.position = root.transform.position + Vector3.back * 3;
            gunner.shotTrailStartPoint.LookAt(root.transform);
            gunner.GunShot();
            Assert.Equal(health - 4, boss.enemyHealth);

            int martin = data.martinAmmoStock;
            // Death sets boss04Defeated to 2, clears boss04Active, adds 2 Martin ammo and loads
            // UpperHeaven.
            boss.enemyHealth = 0;
            Frames(2);
            Assert.Equal(2, data.boss04Defeated);
            Assert.False(data.boss04Active);
            Assert.Equal(martin + 2, data.martinAmmoStock);
            Assert.Contains("UpperHeaven", loaded);
            Clean();
        }

        [Fact]
        public void TheDollMasterCreatesAFlyWhoseDeathHeCountsAndHisOwnDeathEndsInTheSavedDefeatAndTheCredits()
        {
            var loaded = new System.Collections.Generic.List<string>();
            UnityEngine.SceneManagement.SceneManager.sceneLoaded += (scene, mode) => { loaded.Add(scene.name); Make("EventSystem").AddComponent<UnityEngine.EventSystems.EventSystem>(); };
            GameObject.Find("SceneContent").AddComponent<SpawnedEnemyList>();
            player.transform.position = new Vector3(0, 0, -4);
            // Create must spend 5 of these 20, leaving 15.
            data.usedToothwheels = 20;
            // The fly prefab waits far off at (100, 0, 100), marked as an end-boss enemy with an
            // ammo drop, and wakes only on demand.
            var flyPrefab = Enemy<Fly>(new Vector3(100, 0, 100), animatorOnRoot: true, extra: go =>
            {
                go.AddComponent<EnemyDieCheck>().endBoss = true;
                go.AddComponent<AmmoDrop>();
            }, before: f => { f.awakeOnDemand = true; f.rayPoint.AddComponent<AudioSource>(); });
            var managerObject = Make("DollMasterCutsceneManager", active: false);
            managerObject.AddComponent<Canvas>();
            managerObject.AddComponent<AudioSource>();
            var cutscenes = managerObject.AddComponent<DollMasterCutscenes>();
            Fill(cutscenes, managerObject);
            cutscenes.cameras = Enumerable.Range(0, 6).Select(i => Make("Camera" + i, parent: managerObject, active: false)).ToArray();
            cutscenes.bomb.gameObject.AddComponent<AudioSource>();
            var master = Enemy<DollMaster>(new Vector3(0, 0, 6), before: m => { m.name = "DollMaster"; m.flyEnemy = flyPrefab.gameObject; });
            cutscenes.dollMaster = master;
            managerObject.SetActive(true);
            Frames(3);
            Clean();

            master.awake = true;
            Frames(3);
            Assert.True(data.boss05Started);
            master.attackType = 2;
            // Attack type 2 makes Create spawn one fly, counted by enemyCount. WakeCreature wakes
            // the clone Fly(Clone), which stands at height 4.2.
            master.Create();
            Assert.Equal(1, master.enemyCount);
            Assert.Equal(15, data.usedToothwheels);
            master.WakeCreature();
            var fly = Object.FindObjectsOfType<Fly>().Single(f => f.name == "Fly(Clone)");
            Assert.True(fly.awake);
            Assert.Equal(4.2f, fly.transform.position.y);
            Frames(3);
            // The fly's death brings enemyCount back to 0.
            fly.enemyHealth = 0;
            Engine.Run(1f);
            Clean();
            Assert.True(fly.enemyIsDead);
            Assert.Equal(0, master.enemyCount);

            // The master's death soft-pauses the game. After 4.2 s the defeat and ending type 1
            // are saved, and 19 s later EndingCredits loads.
            master.enemyHealth = 0;
            Frames(2);
            Assert.True(master.enemyIsDead && master.anim.GetBool("Die"));
            Assert.True(ProgressManager.instance.GetComponent<PauzeGame>().softPauzed);
            Engine.Run(4.2f);
            Assert.True(data.boss05Defeated);
            Assert.Equal(1, data.endingType);
            Engine.Run(19f);
            Assert.Contains("EndingCredits", loaded);
            Clean();
        }

        [Fact]
        public void KnightFloraFightsRaisesAChainOfSpikesAndHerDefeatIsSavedRewardedAndOpensTheBridge()
        {
            player.transform.position = new Vector3(0, 0, -5);
            var elise = Make("Elise", active: false);
            elise.AddComponent<Animator>();
            elise.AddComponent<EliseCombat>().enabled = false;
            var managerObject = Make("FloraCutscene", active: false);
            managerObject.AddComponent<Canvas>();
            managerObject.AddComponent<AudioSource>();
            managerObject.AddComponent<BoxCollider>().isTrigger = true;
            managerObject.transform.position = new Vector3(50, 0, 50);
            var cutscene = managerObject.AddComponent<KnightFloraCutscene>();
            Fill(cutscene, managerObject);
            cutscene.baba.gameObject.AddComponent<Animator>();
            cutscene.elise = elise;
            cutscene.cameras = Enumerable.Range(0, 6).Select(i => Make("Camera" + i, parent: managerObject, active: false)).ToArray();
            var spikes = Enumerable.Range(0, 3).Select(i => Make("Spike" + i, active: false)).ToArray();
            var flora = Enemy<KnightFlora>(Vector3.zero, animatorOnRoot: true, before: f =>
            {
                // Turned 180 degrees so she faces the player on the negative z side.
                f.transform.rotation = Quaternion.Euler(0, 180, 0);
                f.elise = elise.transform;
                f.cutsceneManager = cutscene;
                f.magicSpikes = spikes;
            });
            for (int i = 0; i < spikes.Length; i++)
            {
                var spike = spikes[i].AddComponent<MagicSpikes>();
                spikes[i].AddComponent<AudioSource>();
                Fill(spike, spikes[i]);
                spike.damageCollider.AddComponent<EnemyWeaponCollider>();
                // The spikes are numbered 0, 1 and 7, and each links to the next with the last
                // back to the first (0→1→2→0).
                spike.flora = flora; spike.number = i == 2 ? 7 : i;
                spike.nextMagicSpike = spikes[(i + 1) % 3];
            }
            cutscene.flora = flora;
            foreach (var spike in spikes) spike.SetActive(true);
            managerObject.SetActive(true);
            Frames(3);
            Clean();

            flora.awake = true;
            Frames(30);
            Clean();
            // After 30 frames awake she must be within 4.6 units of the player's start at z -5,
            // measured at her own height.
            Assert.True(Vector3.Distance(flora.transform.position, new Vector3(0, flora.transform.position.y, -5)) < 4.6f);
            flora.anim.SetStateInfo("Idle", "Idle");
            player.transform.position = flora.transform.position + flora.transform.forward * 1f;
            bool attacked = false;
            for (int i = 0; i < 120 && !attacked; i++) { Frames(1); attacked = flora.CR_Running || flora.attacking; }
            Assert.True(attacked);

            // After 1.5 s every spike in the chain must stand at y -4.184, compared to 3 decimals.
            flora.StartMagic01();
            Engine.Run(1.5f);
            Assert.All(spikes, s => Assert.Equal(-4.184f, s.transform.position.y, 3));

            float health = flora.enemyHealth;
            // The 40 taken by hand must be all GotHit leaves off.
            flora.enemyHealth -= 40; flora.GotHit();
            Frames(2);
            Assert.Equal(health - 40, flora.enemyHealth);
            int heal = data.healItemStock;
            // Death saves the defeat and opens the sunny bridge. It also adds 3 heal items and one
            // unlock, hides every spike and soft-pauses.
            flora.enemyHealth = 0;
            Frames(2);
            Assert.True(flora.enemyIsDead);
            Assert.True(data.boss03Defeated && data.sunnyBridgeActive);
            Assert.Equal((heal + 3, 1), (data.healItemStock, data.shopUnlocks));
            Assert.All(spikes, s => Assert.False(s.activeSelf));
            Assert.True(ProgressManager.instance.GetComponent<PauzeGame>().softPauzed);
            Clean();
        }

        [Fact]
        public void AnOrbitingPlanetBlockedByTheSaberBreaksWithItsSoundAndStopsItsOrbit()
        {
            var orbit = Make("Orbit", active: false);
            // The planet orbits 3 units out at speed 30, with a trigger sphere.
            orbit.AddComponent<RotateObject>().speed = 30;
            var planetObject = Make("Planet", parent: orbit);
            planetObject.transform.localPosition = new Vector3(0, 0, 3);
            planetObject.AddComponent<SphereCollider>().isTrigger = true;
            planetObject.AddComponent<MeshRenderer>();
            planetObject.AddComponent<AudioSource>();
            Make("Sparks", parent: planetObject).AddComponent<ParticleSystem>();
            var planet = planetObject.AddComponent<PlanetHitBox>();
            planet.hitSound = new AudioClip("PlanetBreak", 1f);
            orbit.SetActive(true);

            var saberObject = Make("Saber", active: false);
            // The saber starts 10 units away, clear of the planet.
            saberObject.transform.position = new Vector3(0, 0, 10);
            saberObject.AddComponent<Rigidbody>().isKinematic = true;
            saberObject.AddComponent<BoxCollider>();
            saberObject.AddComponent<AudioSource>();
            var saber = saberObject.AddComponent<SaberWeaponBehaviour>();
            saber.blockImpactSound = new AudioClip("Block", 1f);
            // The saber's own frame loop belongs to the weapon job; only what its Start finds is set.
            saber.enabled = false;
            var flags = System.Reflection.BindingFlags.NonPublic | System.Reflection.BindingFlags.Instance;
            // Sets the private audioSource and sparks fields to the saber's own AudioSource and a
            // ParticleSystem child.
            typeof(SaberWeaponBehaviour).GetField("audioSource", flags).SetValue(saber, saberObject.GetComponent<AudioSource>());
            typeof(SaberWeaponBehaviour).GetField("sparks", flags).SetValue(saber, Make("SaberSparks", parent: saberObject).AddComponent<ParticleSystem>());
            // The child collider tagged Block is the one that meets the planet.
            var block = Make("BlockCollider", "Block", saberObject);
            block.AddComponent<BoxCollider>().isTrigger = true;
            saberObject.SetActive(true);
            Frames(2);

            // On the planet, within 2 frames the saber plays Block and the planet plays
            // PlanetBreak. The planet is then hidden and the orbit's rotation stops.
            saberObject.transform.position = planetObject.transform.position;
            Frames(2);
            Assert.Equal("Block", saberObject.GetComponent<AudioSource>().lastOneShot.name);
            Assert.Equal("PlanetBreak", planetObject.GetComponent<AudioSource>().lastOneShot?.name);
            Assert.False(planetObject.activeSelf);
            Assert.False(orbit.GetComponent<RotateObject>().enabled);
            Clean();
        }
    }
}
