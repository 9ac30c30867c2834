/*
 * Tests the firearms held in the player's weapon slots, using the WeaponTestBase rig. Most tests
 * build the player with weapon ids for the two slots, add gun components to the active slot and
 * wait two frames for them to wake. They then aim and fire with simulated keys and trigger reloads
 * by calling the AlisaAnimationEvents methods that the animations would call. The checks read
 * loaded ammo and shared ammo pools from the progress data, enemy health, particle emission counts
 * and animator state. One theory covers six gun ids with a switch that sets each gun's fields plus
 * lambdas reading its loaded count and pool, so the same fire-and-reload steps apply to every gun.
 */
using UnityEngine;
using Xunit;

namespace Game.Tests
{
    public class WeaponFirearmTests : WeaponTestBase
    {
        /// The muzzle flash and shell ejector the pistols find on their weapon object.
        static void FlashAndShells(GameObject gun)
        {
            var flash = gun.AddComponent<MuzzleFlash>();
            // The flash point is a child holding the ParticleSystem. The slot itself has none, so
            // GetComponentInChildren on the slot finds this flash when the tests count emissions.
            flash.flashPoint = Make("Flash", parent: gun).transform;
            flash.flashPoint.gameObject.AddComponent<ParticleSystem>();
            var eject = gun.AddComponent<BulletEject>();
            eject.ejectPoint = gun.transform;
            eject.bulletPrefab = Engine.Prefab("Shell");
        }

        /// <summary>
        /// Puts the PPK on the slot object itself, with the slot as its currentWeapon, the shared
        /// animator and the player transform as its model. The flash and shell ejector go on the
        /// same object.
        /// </summary>
        PPKWeaponBehaviour AddPPK(GameObject slot)
        {
            var ppk = slot.AddComponent<PPKWeaponBehaviour>();
            ppk.currentWeapon = slot;
            ppk.rayPoint = RayPoint(slot);
            ppk.anim = anim;
            ppk.model = player.transform;
            ppk.shotSource = slot.AddComponent<AudioSource>();
            ppk.shootSound = new AudioClip("ppkShot", 1f);
            ppk.emptySound = new AudioClip("empty", 0.2f);
            FlashAndShells(slot);
            return ppk;
        }

        /// <summary>
        /// Unlike the PPK, the revolver lives on a child of the slot. It has a MeshRenderer as its
        /// graphics and an inactive left-hand copy that the reload swaps in.
        /// </summary>
        RevolverWeapon AddRevolver(GameObject slot)
        {
            var gun = Make("Revolver", parent: slot);
            gun.AddComponent<AudioSource>();
            var revolver = gun.AddComponent<RevolverWeapon>();
            revolver.rayPoint = RayPoint(gun);
            revolver.shootSound = new AudioClip("revolverShot", 1f);
            revolver.emptySound = new AudioClip("empty", 0.2f);
            revolver.addAmmoSound = new AudioClip("addAmmo", 0.2f);
            revolver.ejectShellSound = new AudioClip("shell", 0.2f);
            revolver.cockItSound = new AudioClip("cock", 0.2f);
            revolver.muzzleFlash = Make("Flash", parent: gun).AddComponent<ParticleSystem>();
            revolver.shellDrop = Make("Shells", parent: gun).AddComponent<ParticleSystem>();
            revolver.graphics = gun.AddComponent<MeshRenderer>();
            revolver.leftHandRevolver = Make("LeftHandRevolver", parent: gun, active: false);
            return revolver;
        }

        [Fact]
        public void PistolAndRevolverFireFromTheirSlotsAcrossASwapAndReloadOnTheAnimationEvents()
        {
            // The slot ids are the ones paired with the PPK and revolver added below. The revolver
            // is also stored in control.revolver02.
            BuildPlayer(1, 5);
            AddPPK(slot1);
            var revolver = control.revolver02 = AddRevolver(slot2);
            var enemy = Enemy();
            data.martinShots_Total = 20;
            Frames(2);

            // One shot leaves 8 rounds and takes the enemy from 100 to 85. weaponOfChoice[4]
            // records the shot, and the flash emits once.
            AimAndFire();

            Assert.True(control.isAiming);
            Assert.Equal(8, data.PPK_CurrentAmmo);
            Assert.Equal(85f, enemy.enemyHealth);
            Assert.Equal(1, data.weaponOfChoice[4]);
            Assert.Equal(1, slot1.GetComponentInChildren<ParticleSystem>().emittedCount);

            // LoadAmmo, the reload animation event, brings the magazine from 8 back to 9 and takes
            // exactly one round from the pool of 20.
            alisa.GetComponent<AlisaAnimationEvents>().LoadAmmo();
            Assert.Equal(9, data.PPK_CurrentAmmo);
            Assert.Equal(19, data.martinShots_Total);
            Assert.Same(control.normalAnimator, anim.runtimeAnimatorController);
            Assert.True(anim.GetBool("equipPPK"));

            // Aim is released and the animator reports Idle before SwitchWeapon is pressed. Slot 1
            // hides and the controller changes on the press itself, while slot 2 only appears once
            // the animator reports the Swap state.
            Input.SetKey(settings.keys["Aim"], false);
            anim.SetStateInfo("Idle", "Idle");
            Frames(2);
            Input.PressKey(settings.keys["SwitchWeapon"]);
            Frames(1);
            Assert.True(control.weaponSwitched);
            Assert.False(slot1.activeSelf);
            Assert.Same(control.alternativeAnimator01, anim.runtimeAnimatorController);
            anim.SetStateInfo("Swap", "Swap");
            Frames(2);
            Assert.True(slot2.activeSelf);
            Assert.True(control.holsteredPPK.activeSelf);
            Assert.False(control.holsteredRevolver.activeSelf);

            // The revolver goes from 5 to 4 rounds, and the enemy from 85 to 25, which is 60
            // damage. LoadOne then restores 5 and takes one from the pool of 3, after
            // DropRevolverShells has emitted one shell.
            data.hanzRounds_Total = 3;
            AimAndFire();
            Assert.Equal(4, data.revolver_CurrentAmmo);
            Assert.Equal(25f, enemy.enemyHealth);
            Assert.Equal(1, revolver.muzzleFlash.emittedCount);
            alisa.GetComponent<AlisaAnimationEvents>().DropRevolverShells();
            alisa.GetComponent<AlisaAnimationEvents>().LoadOne();
            Frames(1);
            Assert.Equal(5, data.revolver_CurrentAmmo);
            Assert.Equal(2, data.hanzRounds_Total);
            Assert.Equal(1, revolver.shellDrop.emittedCount);
            Assert.Empty(Debug.exceptions);
        }

        [Theory]
        [InlineData(true)]
        [InlineData(false)]
        public void M1FiresAutomaticOrSemiAutomaticMarksTheHitHeightAndReloadsFromTheSharedPool(bool automatic)
        {
            // Slot 1 gets the id used for the M1 added below; slot 2 gets 0.
            BuildPlayer(2, 0);
            var m1 = slot1.AddComponent<M1WeaponBehaviour>();
            m1.isAutomatic = automatic;
            m1.currentWeapon = slot1;
            m1.rayPoint = RayPoint(slot1);
            // Raising the ray point to 1.2 puts the shot inside the enemy's unit box, which spans
            // y 0.5 to 1.5 around its centre at 1, so the hit height is expected to be 1.2.
            m1.rayPoint.localPosition = new Vector3(0, 1.2f, 0.5f);
            m1.anim = anim;
            m1.model = player.transform;
            m1.shotSource = slot1.AddComponent<AudioSource>();
            m1.shootSound = new AudioClip("m1Shot", 0.5f);
            FlashAndShells(slot1);
            // WeaponTestEnemy counts GotHit calls, so the test can check the hit was reported
            // exactly once.
            var enemy = Enemy<WeaponTestEnemy>();
            data.luisBullets_Total = 5;
            Frames(2);

            // In both modes a single Action tap spends one round, 30 to 29, and deals 8 damage.
            AimAndFire();
            Assert.Equal(29, data.M1_CurrentAmmo);
            Assert.Equal(92f, enemy.enemyHealth);
            Assert.Equal(1, enemy.hits);
            Assert.Equal(1.2f, enemy.hitHeight, 3);
            Assert.Equal(1, slot1.GetComponentInChildren<ParticleSystem>().emittedCount);

            // Reload sets the animator flag; LoadAmmo then refills to 30 and takes one from
            // luisBullets_Total, the same pool the machine gun uses.
            Input.PressKey(settings.keys["Reload"]);
            Frames(1);
            Assert.True(anim.GetBool("reload"));
            alisa.GetComponent<AlisaAnimationEvents>().LoadAmmo();
            Assert.Equal(30, data.M1_CurrentAmmo);
            Assert.Equal(4, data.luisBullets_Total);
            Assert.Empty(Debug.exceptions);
        }

        [Fact]
        public void RevolverReloadMovesItToTheLeftHandForTheRoundsThePoolCoversAndAHitPutsItBack()
        {
            // The revolver starts with 2 rounds loaded and exactly 2 in the pool.
            BuildPlayer(5, 0);
            var revolver = control.revolver01 = AddRevolver(slot1);
            data.revolver_CurrentAmmo = 2;
            data.hanzRounds_Total = 2;
            Frames(2);

            // Reload is pressed while aiming. Three rounds are missing from the five seen
            // elsewhere, but the pool holds only 2, and ReloadAmount is expected to be 2. The
            // left-hand copy shows while the main graphics hide.
            Input.SetKey(settings.keys["Aim"], true);
            anim.SetStateInfo("Aim", "Aim");
            Frames(2);
            Input.PressKey(settings.keys["Reload"]);
            Frames(1);
            Assert.True(anim.GetBool("reload"));
            Assert.Equal(2, anim.GetInteger("ReloadAmount"));
            Assert.True(revolver.leftHandRevolver.activeSelf);
            Assert.False(revolver.graphics.enabled);

            // Reporting the GetHit state during the reload puts the revolver back in the right
            // hand: revolverHandSwapped clears, the copy hides and the main graphics return.
            anim.SetStateInfo("GetHit", "Hit");
            Frames(1);
            Assert.False(revolver.revolverHandSwapped);
            Assert.False(revolver.leftHandRevolver.activeSelf);
            Assert.True(revolver.graphics.enabled);
            Assert.Empty(Debug.exceptions);
        }

        [Fact]
        public void AnEnemyDropsTheLuisBulletsTheMachineGunUses()
        {
            // No player is built here; only the persistence root and the slot ids matter, with id
            // 11 in slot 1.
            PersistenceRoot();
            Make("EventSystem").AddComponent<UnityEngine.EventSystems.EventSystem>();
            data.slot01Weapon = 11;
            data.slot02Weapon = 0;
            var drop = Make("DeadEnemy").AddComponent<AmmoDrop>();
            // Five prefabs named Ammo0 to Ammo4. After the drop and 3 seconds, the test expects
            // exactly one clone, Ammo1.
            drop.ammo = new GameObject[5];
            for (int i = 0; i < 5; i++) drop.ammo[i] = Engine.Prefab("Ammo" + i);
            Frames(1);

            drop.DropAmmo();
            Engine.Run(3f);
            Assert.NotNull(GameObject.Find("Ammo1(Clone)"));
            // Assert.Single counts every Transform whose name ends in (Clone), so a second spawned
            // item would fail it.
            Assert.Single(Object.FindObjectsOfType<Transform>(), t => t.name.EndsWith("(Clone)"));
            Assert.Empty(Debug.exceptions);
        }

        /// A gun object in the slot at the height of the aim, facing the enemy.
        static GameObject Gun(GameObject slot, string name)
        {
            var gun = Make(name, parent: slot);
            // One unit up and half a unit forward puts the gun level with an enemy placed by Enemy
            // at height 1.
            gun.transform.localPosition = new Vector3(0, 1, 0.5f);
            gun.AddComponent<AudioSource>();
            return gun;
        }

        /// <summary>
        /// Creates count pellet origins spaced 0.1 apart along x. Two pellets start at x 0 and 0.1,
        /// both inside the enemy's unit-wide box.
        /// </summary>
        static Transform[] Rays(GameObject gun, int count)
        {
            var rays = new Transform[count];
            for (int i = 0; i < count; i++)
            {
                rays[i] = Make("Pellet" + i, parent: gun).transform;
                rays[i].localPosition = new Vector3(0.1f * i, 0, 0);
            }
            return rays;
        }

        [Theory]
        [InlineData(4, 82f)]   // blunderbuss: two pellets of 9
        [InlineData(6, 86f)]   // shotgun: two pellets of 7 at close range
        [InlineData(7, 65f)]   // crossbow: a bolt of 35
        [InlineData(8, 20f)]   // rifle: a piercing round of 80
        [InlineData(10, 87f)]  // dual pistols: 13 from the aim target's ray
        [InlineData(11, 88f)]  // machine gun: 12 a round
        public void EachFirearmSpendsARoundDamagesByItsRayAndReloadsFromItsPoolOnTheAnimationEvent(int id, float health)
        {
            // Each case puts the gun on a child of slot 1 and points loaded and pool at that gun's
            // counters. reload defaults to LoadOne; the dual pistols and machine gun use LoadAmmo
            // instead.
            BuildPlayer(id, 0);
            System.Func<int> loaded = null, pool = null;
            var gun = Gun(slot1, "Gun" + id);
            var events = alisa.GetComponent<AlisaAnimationEvents>();
            System.Action reload = events.LoadOne;
            switch (id)
            {
                case 4:
                    gun.AddComponent<Animator>();
                    // The blunderbuss, shotgun, crossbow and rifle are also stored in
                    // WeaponControl fields; the pistols and machine gun are not.
                    var blunder = control.blunderbuss01 = gun.AddComponent<BlunderbussWeapon>();
                    blunder.rayPoint = gun.transform;
                    blunder.muzzleFlash = Particles(gun, "Flash");
                    blunder.shellDrop = Particles(gun, "Shell");
                    blunder.shotRays = Rays(gun, 2);
                    blunder.shotEnds = new[] { Make("ShotEnd").transform };
                    blunder.enemiesToHit = new System.Collections.Generic.List<EnemyController>();
                    data.bobShells_Total = 3;
                    loaded = () => data.blunderbuss_CurrentAmmo; pool = () => data.bobShells_Total;
                    break;
                case 6:
                    gun.AddComponent<Animator>();
                    var shotgun = control.shotgun01 = gun.AddComponent<ShotgunWeapon>();
                    shotgun.rayPoint = gun.transform;
                    shotgun.muzzleFlash = Particles(gun, "Flash");
                    shotgun.shellDrop = Particles(gun, "Shell");
                    shotgun.shotRays = Rays(gun, 2);
                    // The shotgun starts with shotgun_ShellReady set before the single Action tap.
                    data.shotgun_ShellReady = true;
                    data.bobShells_Total = 3;
                    loaded = () => data.shotgun_CurrentAmmo; pool = () => data.bobShells_Total;
                    break;
                case 7:
                    Crossbow(gun);
                    data.sigwardBolts_Total = 3;
                    loaded = () => data.crossbow_CurrentAmmo; pool = () => data.sigwardBolts_Total;
                    break;
                case 8:
                    gun.AddComponent<Animator>();
                    gun.AddComponent<LineRenderer>();
                    var rifle = control.rifle01 = gun.AddComponent<RifleWeapon>();
                    rifle.rayPoint = gun.transform;
                    rifle.muzzleFlash = Particles(gun, "Flash");
                    rifle.shellDrop1 = Particles(gun, "Shell1");
                    rifle.shellDrop2 = Particles(gun, "Shell2");
                    rifle.tracerPoints = new Vector3[2];
                    rifle.endPoint = Make("EndPoint").transform;
                    rifle.enemiesToHit = new System.Collections.Generic.List<EnemyController>();
                    data.hanzRounds_Total = 3;
                    loaded = () => data.rifle_CurrentAmmo; pool = () => data.hanzRounds_Total;
                    break;
                case 10:
                    FlashAndShells(gun);
                    var pistols = gun.AddComponent<DualPistols>();
                    pistols.shotSource = gun.GetComponent<AudioSource>();
                    pistols.otherGun = gun;
                    pistols.muzzleFlash01 = Particles(gun, "Flash1");
                    pistols.muzzleFlash02 = Particles(gun, "Flash2");
                    data.martinShots_Total = 20;
                    loaded = () => data.dualPistols_CurrentAmmo; pool = () => data.martinShots_Total;
                    reload = events.LoadAmmo;
                    break;
                case 11:
                    FlashAndShells(gun);
                    var lmg = gun.AddComponent<LMGWeapon>();
                    lmg.rayPoint = gun.transform;
                    lmg.shotSource = gun.GetComponent<AudioSource>();
                    lmg.muzzleFlash = Particles(gun, "Flash");
                    lmg.muzzleSparks = Particles(gun, "Sparks");
                    lmg.muzzleSmoke = Particles(gun, "Smoke");
                    // The machine gun starts at 70. One shot is expected to leave 69, and LoadAmmo
                    // to restore 70.
                    data.LMG_CurrentAmmo = 70;
                    data.luisBullets_Total = 20;
                    loaded = () => data.LMG_CurrentAmmo; pool = () => data.luisBullets_Total;
                    reload = events.LoadAmmo;
                    break;
            }
            // With 100 health, each expected value is 100 minus the damage. For example, the
            // blunderbuss gives 100 - 2 × 9 = 82.
            var enemy = Enemy(health: 100f);
            Frames(2);
            // The counts are read after the two startup frames. The test then expects one round
            // spent, shotsFired at 1 and, after reload, the magazine back at before with one less
            // in the pool.
            int before = loaded(), spare = pool();

            AimAndFire();
            // After the shot, Aim is released, Idle is reported and half a second runs before the
            // counts are read.
            Input.SetKey(settings.keys["Aim"], false);
            anim.SetStateInfo("Idle", "Idle");
            Engine.Run(0.5f);
            Assert.Equal(before - 1, loaded());
            Assert.Equal(health, enemy.enemyHealth);
            Assert.Equal(1, data.shotsFired);

            reload();
            Assert.Equal(before, loaded());
            Assert.Equal(spare - 1, pool());
            Assert.Empty(Debug.exceptions);
        }

        [Fact]
        public void AutoAimTurnsThePlayerToTheNearestVisibleEnemyButNeverToArms()
        {
            BuildPlayer(1, 0);
            AddPPK(slot1);
            // The enemy named Arms is nearer, about 2.8 on the ground plane against 5.7. Yet the
            // expected yaw of 45 degrees is atan2(4, 4), which points at the other enemy at (4, 1,
            // 4).
            data.autoAim = 2;
            var arms = Enemy(z: 2f, name: "Arms");
            arms.transform.position = new Vector3(-2, 1, 2);
            // centerPoint is reset after moving each enemy, because Enemy set it from the spawn
            // position.
            arms.centerPoint = arms.transform.position;
            var enemy = Enemy(z: 4f);
            enemy.transform.position = new Vector3(4, 1, 4);
            enemy.centerPoint = enemy.transform.position;
            // SceneContent starts inactive so its enemy and item arrays are filled before it
            // wakes.
            var content = Make("SceneContent", active: false).AddComponent<SceneContent>();
            content.enemies = new[] { arms, enemy };
            content.items = new GameObject[0];
            content.gameObject.SetActive(true);
            Frames(2);

            Input.SetKey(settings.keys["Aim"], true);
            // After four frames of holding Aim, aimTowards is off and the player faces 45 degrees.
            // Two frames after Aim is released, autoAimLock is off.
            Frames(4);
            Assert.False(control.aimTowards);
            Assert.Equal(45f, player.transform.eulerAngles.y, 0);
            Input.SetKey(settings.keys["Aim"], false);
            Frames(2);
            Assert.False(control.autoAimLock);
            Assert.Empty(Debug.exceptions);
        }

        [Fact]
        public void PistolClicksEmptyNeedsSparesToReloadLoadsWhatThePoolHoldsAndTheDress8ShotsComeFromThePool()
        {
            BuildPlayer(1, 0);
            var ppk = AddPPK(slot1);
            var enemy = Enemy();
            // With an empty magazine and no spares set yet, firing does no damage and plays the
            // empty sound as a one-shot on the aim targeter. The Reload press then leaves the
            // reload flag off.
            data.PPK_CurrentAmmo = 0;
            Frames(2);

            AimAndFire();
            Assert.Equal(100f, enemy.enemyHealth);
            Assert.Equal(ppk.emptySound, aimTargeter.GetComponent<AudioSource>().lastOneShot);
            Input.PressKey(settings.keys["Reload"]);
            Frames(1);
            Assert.False(anim.GetBool("reload"));

            // With 3 loaded and 4 spare, the reload stops at 3 + 4 = 7 because the pool runs out
            // at 0.
            data.martinShots_Total = 4;
            data.PPK_CurrentAmmo = 3;
            Input.PressKey(settings.keys["Reload"]);
            Frames(1);
            Assert.True(anim.GetBool("reload"));
            alisa.GetComponent<AlisaAnimationEvents>().LoadAmmo();
            Assert.Equal(7, data.PPK_CurrentAmmo);
            Assert.Equal(0, data.martinShots_Total);

            // With dress 8 in slot 3, an Action press after half a second takes its shot from the
            // pool, 1 to 0. The magazine stays at 7 and the shot deals 15 damage.
            data.slot03Dress = 8;
            data.martinShots_Total = 1;
            Engine.Run(0.5f);
            Input.PressKey(settings.keys["Action"]);
            Frames(1);
            Assert.Equal(0, data.martinShots_Total);
            Assert.Equal(7, data.PPK_CurrentAmmo);
            Assert.Equal(85f, enemy.enemyHealth);
            Assert.Empty(Debug.exceptions);
        }
    }
}
