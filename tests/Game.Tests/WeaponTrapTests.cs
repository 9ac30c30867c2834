/*
 * Checks the trap weapon and the key items used through UseKeys, each against an enemy staged by
 * the base class. Traps are placed, opened and reloaded, their counts are carried across a scene
 * load, and an open trap either holds an enemy until it dies or bites and shuts. The cherub and
 * iron-thorn items are built from prefabs made in code, summoned through UseKeys, and judged by
 * the player's weapon visibility, the enemy's health and the lifetime of what they spawn. Each
 * test steps frames or seconds between actions and ends by checking that no exception was logged.
 */
using UnityEngine;
using UnityEngine.SceneManagement;
using Xunit;

namespace Game.Tests
{
    public class WeaponTrapTests : WeaponTestBase
    {
        /// <summary>
        /// Gives the player a UseKeys that can find an inventory tagged RenderTextureSet with 28
        /// items. The player is switched off while the component is added, so its start-up runs on
        /// reactivation, after the inventory exists.
        /// </summary>
        UseKeys AddUseKeys()
        {
            var inventory = Make("Inventory", "RenderTextureSet").AddComponent<InventoryItems>();
            inventory.itemList = new GameObject[28];
            for (int i = 0; i < inventory.itemList.Length; i++) inventory.itemList[i] = Make("Item" + i, parent: inventory.gameObject);
            player.SetActive(false);
            var keys = player.AddComponent<UseKeys>();
            player.SetActive(true);
            return keys;
        }

        /// <summary>
        /// Builds the cherub template with the sounds, points and children CherubMinion uses, plus
        /// the arrow template it shoots: no gravity, a trigger collider, and small enough to fly to
        /// the enemy.
        /// </summary>
        GameObject CherubPrefab()
        {
            var cherub = Engine.Prefab("Cherub");
            cherub.AddComponent<AudioSource>();
            var minion = cherub.AddComponent<CherubMinion>();
            Make("Model", parent: cherub).AddComponent<Animator>();
            Make("Glitters", parent: cherub).AddComponent<ParticleSystem>();
            minion.arrowDummy = Make("ArrowDummy", parent: cherub);
            minion.shootPoint = Make("ShootPoint", parent: cherub).transform;
            minion.appearSound = new AudioClip("appear", 1f);
            minion.shootSound = new AudioClip("shoot", 0.3f);
            var arrow = minion.arrowPrefab = Engine.Prefab("CherubArrow");
            arrow.AddComponent<Rigidbody>().useGravity = false;
            arrow.AddComponent<BoxCollider>().isTrigger = true;
            arrow.transform.localScale = Vector3.one * 0.2f;
            arrow.AddComponent<CherubArrow>();
            Make("Shine", parent: arrow).AddComponent<ParticleSystem>();
            Make("ArrowModel", parent: arrow).AddComponent<MeshRenderer>();
            return cherub;
        }

        [Fact]
        public void TrapIsPlacedCatchesTheEnemyIsReloadedAndSpentTrapsComeBackInTheNextScene()
        {
            BuildPlayer(9, 0);
            var gun = Make("TrapInHand", parent: slot1);
            gun.AddComponent<AudioSource>();
            Make("TrapModel", parent: gun).AddComponent<SkinnedMeshRenderer>();
            var trapWeapon = gun.AddComponent<TrapWeapon>();
            trapWeapon.placeSound = new AudioClip("place", 0.5f);
            var prefab = trapWeapon.trapPrefab = Engine.Prefab("TrapOnGround");
            prefab.AddComponent<Animator>();
            prefab.AddComponent<AudioSource>();
            prefab.AddComponent<BoxCollider>().isTrigger = true;
            prefab.AddComponent<TrapOnGround>().openSound = new AudioClip("open", 0.5f);
            // The holster has two traps and two weapon slots. The first trap is expected to be
            // active again after the scene load.
            control.holsteredTrap.SetActive(true);
            var holster = control.holsteredTrap.AddComponent<TrapHolster>();
            holster.traps = new[] { Make("Trap1", parent: control.holsteredTrap), Make("Trap2", parent: control.holsteredTrap) };
            holster.weaponSlot = new[] { slot1, slot2 };
            // These objects are marked DontDestroyOnLoad so that they survive the load of NextRoom
            // at the end of the test.
            Object.DontDestroyOnLoad(player);
            Object.DontDestroyOnLoad(GameObject.Find("PlayerUIHolder"));
            Object.DontDestroyOnLoad(aimTargeter);
            Object.DontDestroyOnLoad(GameObject.Find("EventSystem"));
            Frames(2);
            Assert.True(gun.GetComponentInChildren<SkinnedMeshRenderer>().enabled);

            Input.SetKey(settings.keys["Aim"], true);
            // Aim is held for 1.2 s before firing.
            Engine.Run(1.2f);
            AimAndFire();
            Assert.True(anim.GetBool("Shoot"));
            anim.SetStateInfo("Trap_Place", "Placing", 0.5f);
            Frames(1);
            // Placing the trap moves it from held to spent (0 held, 1 spent) and drops a clone at
            // y -0.75.
            Assert.Equal(0, data.traps_Holding);
            Assert.Equal(1, data.trapsSpent);
            var trap = GameObject.Find("TrapOnGround(Clone)");
            Assert.Equal(-0.75f, trap.transform.position.y, 3);

            // The trap opens only once the player has moved to z -3.
            player.transform.position = new Vector3(0, 0, -3);
            Frames(1);
            Assert.True(trap.GetComponent<Animator>().GetBool("Open"));
            trap.GetComponent<Animator>().SetStateInfo("OpenIdle");
            var enemy = Enemy(z: 0.3f, trigger: true);
            enemy.transform.position = trap.transform.position;
            Frames(3);
            // An enemy on the open trap is caught: trapActive is set, health is 90, myTrap refers
            // to this trap, and index 12 reads 10.
            Assert.True(enemy.trapActive);
            Assert.Equal(90f, enemy.enemyHealth);
            Assert.Same(trap.GetComponent<TrapOnGround>(), enemy.myTrap);
            Assert.Equal(10, data.weaponOfChoice[12]);

            // Reload takes a trap from the total: with a total of 1, the EquipTrap state leaves 1
            // held and 0 in the total.
            data.traps_total = 1;
            AimAndFire();
            anim.SetStateInfo("EquipTrap", "TrapReload");
            Frames(1);
            Assert.Equal(1, data.traps_Holding);
            Assert.Equal(0, data.traps_total);

            SceneManager.LoadScene("NextRoom");
            Frames(3);
            // After NextRoom loads, the spent trap comes back: the total rises to 1 and the spent
            // count returns to 0.
            Assert.Equal(1, data.traps_total);
            Assert.Equal(0, data.trapsSpent);
            Assert.Empty(Debug.exceptions); Assert.True(holster.traps[0].activeSelf);
            Assert.Empty(Debug.exceptions);
        }

        /// <summary>
        /// Runs twice. A Peasant is held, becoming kinematic with the trap staying open. A Gunner
        /// takes the same bite, but the trap closes at once and the Gunner is not held.
        /// </summary>
        [Theory]
        [InlineData("Peasant", true)]
        [InlineData("Gunner", false)]
        public void AnOpenTrapHoldsAnEnemyUntilItDiesButOnlyBitesTheBossesAndShuts(string name, bool held)
        {
            BuildPlayer(9, 0);
            player.transform.position = new Vector3(0, 0, -3);
            var trap = Make("TrapOnGround", active: false);
            trap.transform.position = new Vector3(0, -0.75f, 0);
            var trapAnim = trap.AddComponent<Animator>();
            trap.AddComponent<AudioSource>();
            trap.AddComponent<BoxCollider>().isTrigger = true;
            trap.AddComponent<TrapOnGround>();
            // The trap is activated only once its Animator, AudioSource and trigger are present.
            trap.SetActive(true);
            Frames(2);
            Assert.True(trapAnim.GetBool("Open"));
            trapAnim.SetStateInfo("OpenIdle");

            var enemy = Enemy(z: 0f, name: name, trigger: true);
            enemy.transform.position = new Vector3(0, 0, 0);
            Frames(3);
            Assert.Equal(90f, enemy.enemyHealth);
            Assert.Equal(held, enemy.trapActive);
            Assert.Equal(held, enemy.rb.isKinematic);
            Assert.Equal(!held, trapAnim.GetBool("Close"));

            // Setting health to 0 frees the enemy and closes the trap. Index 12 reads 10 only in
            // the held case.
            enemy.enemyHealth = 0;
            Frames(1);
            Assert.False(enemy.trapActive);
            Assert.True(trapAnim.GetBool("Close"));
            Assert.Equal(held ? 10 : 0, data.weaponOfChoice[12]);
            Assert.Empty(Debug.exceptions);
        }

        [Fact]
        public void TheCherubHolstersTheWeaponShootsItsArrowAtTheEnemyAndHandsTheWeaponBack()
        {
            BuildPlayer(1, 0);
            // These children give the cherub its position, rest and look targets beside the
            // player.
            Make("CherubPosTarget", parent: player).transform.localPosition = new Vector3(1, 1.5f, 0);
            Make("CherubRestPoint", parent: player).transform.localPosition = new Vector3(1, 1.5f, 1);
            Make("CherubLookPoint", parent: player).transform.localPosition = new Vector3(1, 1.5f, 1);
            var keys = AddUseKeys();
            keys.cherubPrefab = CherubPrefab();
            keys.cherubPosition = Make("CherubPosition", parent: player).transform;
            keys.cherubPosition.localPosition = new Vector3(1, 1.5f, 0);
            var enemy = Enemy(z: 5f, trigger: true);
            var content = Make("SceneContent", active: false).AddComponent<SceneContent>();
            content.enemies = new[] { enemy };
            content.items = new GameObject[0];
            content.gameObject.SetActive(true);
            Frames(2);

            // The summon hides the weapon at once: usedCherub and weaponGone are set and slot1 is
            // inactive. After 1.5 s the weapon is back.
            keys.UseCherub();
            Assert.True(data.usedCherub);
            Assert.True(control.weaponGone);
            Assert.False(slot1.activeSelf);

            Engine.Run(1.5f);
            Assert.False(control.weaponGone);
            Assert.True(slot1.activeSelf);

            Engine.Run(4f);
            // The arrow reaches the enemy at z 5 within 4 s, leaving its health at 94.
            Assert.Equal(94f, enemy.enemyHealth);

            // A later holster (another item's magic) is not undone by the cherub's spent timer.
            control.WeaponHolster();
            Frames(2);
            Assert.True(control.weaponGone);
            Engine.Run(1.3f);
            Assert.False(control.weaponGone);

            // With both slots hidden there is nothing to holster or bring back.
            control.HideWeaponSlots();
            control.WeaponHolster();
            control.WeaponUnholster();
            Assert.False(slot1.activeSelf);

            // At the end of its life the cherub shrinks away, and a later summon is not taken for
            // a second copy of the gone one.
            var first = CherubMinion.myObject;
            // Raising lifeTimer to 600 pushes the cherub to the end of its life, and within 2.5 s
            // it has shrunk away and been deactivated.
            first.GetComponent<CherubMinion>().lifeTimer = 600f;
            Engine.Run(2.5f);
            Assert.False(first.activeSelf);
            keys.UseCherub();
            Frames(2);
            Assert.NotNull(CherubMinion.myObject);
            Assert.NotSame(first, CherubMinion.myObject);
            Assert.True(CherubMinion.myObject.activeSelf);
            Assert.Empty(Debug.exceptions);
        }

        [Fact]
        public void IronThornsRiseAroundThePlayerAndTheFloatingEyeLasersTheNearestEnemy()
        {
            BuildPlayer(1, 0);
            var keys = AddUseKeys();
            var spawner = keys.ironThornsSpawner = Engine.Prefab("IronThornSpawner");
            var thorns = spawner.AddComponent<IronThornSpawner>();
            // The 16 points form a 4 by 4 grid: x is i%4 - 1.5 and z is 2 + i/4 (integer
            // division). For example, i = 1 gives (-0.5, 0, 2), which is where the enemy is
            // placed.
            thorns.spikePoints = new Transform[16];
            for (int i = 0; i < 16; i++)
            {
                thorns.spikePoints[i] = Make("Point" + i, parent: spawner).transform;
                thorns.spikePoints[i].localPosition = new Vector3(i % 4 - 1.5f, 0, 2 + i / 4);
            }
            var spike = thorns.spikePrefab = Engine.Prefab("Spike");
            spike.AddComponent<AudioSource>();
            spike.AddComponent<BoxCollider>().isTrigger = true;
            spike.AddComponent<IronThornsSpike>().spikeSound = new AudioClip("spike", 0.5f);
            Make("SpikeModel", parent: spike).AddComponent<MeshRenderer>();
            Make("Sparks", parent: spike).AddComponent<ParticleSystem>();
            var enemy = Enemy(z: 2f, trigger: true);
            enemy.transform.position = new Vector3(-0.5f, 0f, 2f);

            var eye = Make("FloatingEye", active: false);
            var floating = eye.AddComponent<FloatingEye>();
            eye.AddComponent<LineRenderer>().sharedMaterial = new Material();
            floating.posTarget = Make("EyePos", parent: player).transform;
            floating.lookTarget = Make("EyeLook", parent: eye).transform;
            floating.mesh = eye.AddComponent<MeshRenderer>();
            floating.shine = Make("Shine", parent: eye);
            floating.shine.AddComponent<MeshRenderer>();
            floating.particles = Make("EyeParticles", parent: eye).AddComponent<ParticleSystem>();
            floating.orangeShine = new Material { name = "orange" };
            // The eye's line has two positions; the test expects the second to sit at the enemy's
            // centerPoint.
            floating.positions = new Vector3[2];
            eye.SetActive(true);
            var content = Make("SceneContent", active: false).AddComponent<SceneContent>();
            content.enemies = new[] { enemy };
            content.items = new GameObject[0];
            content.gameObject.SetActive(true);
            // With slot03Dress at 6 the eye shows. Setting it to 0 at the end hides the mesh and
            // the shine.
            data.slot03Dress = 6;
            Frames(2);

            keys.UseIronThorns();
            Assert.True(control.weaponGone);
            // Within 1.5 s of use the thorns have hit the enemy: usedThorns is set, health is 75,
            // hammerHit is set, and the weapon is shown again.
            Engine.Run(1.5f);
            Assert.True(data.usedThorns);
            Assert.Equal(75f, enemy.enemyHealth);
            Assert.True(enemy.hammerHit);
            Assert.False(control.weaponGone);
            Engine.Run(1.2f);
            // After 1.2 s more, all 16 spikes exist. One second after that, the spawner clone is
            // gone.
            Assert.Equal(16, Object.FindObjectsOfType<IronThornsSpike>().Length);
            Engine.Run(1f);
            Assert.False(GameObject.Find("IronThornSpawner(Clone)"));

            Assert.True(floating.mesh.enabled);
            Assert.True(floating.shine.activeSelf);
            Assert.Equal("orange", floating.shine.GetComponent<MeshRenderer>().sharedMaterial.name);
            Assert.Equal(enemy.centerPoint, eye.GetComponent<LineRenderer>().GetPosition(1));
            data.slot03Dress = 0;
            Frames(1);
            Assert.False(floating.mesh.enabled);
            Assert.False(floating.shine.activeSelf);
            Assert.Empty(Debug.exceptions);
        }
    }
}
