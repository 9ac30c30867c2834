/*
 * Builds the player and enemies that the weapon tests shoot with and at. BuildPlayer creates the
 * persistence root, UI and named scene objects the weapon scripts look up. It then builds the
 * player hierarchy inactive, so every WeaponControl field is set before player.SetActive(true)
 * wakes it; the caller adds gun behaviours afterwards and runs frames. Enemy puts a box collider
 * on EnemyLayer straight ahead on +z, at the ray points' height, and AimAndFire presses aim,
 * reports the Aim state and taps fire, in that order.
 */
using UnityEngine;

namespace Game.Tests
{
    /// An enemy whose reactions the tests count.
    public class WeaponTestEnemy : EnemyController
    {
        /// <summary>
        /// Counters that replace the base BlockHit and GotHit reactions, since the overrides do not
        /// call base.
        /// </summary>
        public int blockHits, hits;
        public override void BlockHit() => blockHits++;
        public override void GotHit() => hits++;
    }

    /// The player the weapon scripts find: AlisaController (WeaponControl, AlisaMovement,
    /// AlisaAttributes), its "Alisa" animator with the two weapon slots under it, the ray point with
    /// Interaction, the player UI, the aim targeter; and enemies to shoot at.
    public abstract class WeaponTestBase : EngineTest
    {
        protected GameObject player, alisa, slot1, slot2, aimTargeter;
        protected WeaponControl control;
        protected Animator anim;
        protected Settings settings;
        /// <summary>
        /// Read through ProgressManager.instance on each access, so it follows the instance set up
        /// by the persistence root.
        /// </summary>
        protected ProgressData data => ProgressManager.instance.data;

        /// Builds the rig with the given weapon ids in the slots; the caller adds the weapon
        /// behaviours to slot1/slot2 (active slot) and then calls Frames.
        protected void BuildPlayer(int slot01, int slot02)
        {
            // The persistence root comes first; the slot ids are written after it into
            // ProgressManager.instance.data.
            settings = PersistenceRoot().GetComponent<Settings>();
            ProgressManager.instance.data.slot01Weapon = slot01;
            ProgressManager.instance.data.slot02Weapon = slot02;
            Make("FadeEffect", "FadeEffect").AddComponent<Animator>();
            Make("EventSystem").AddComponent<UnityEngine.EventSystems.EventSystem>();
            var music = Make("MusicPlayer", "MusicPlayer");
            music.AddComponent<AudioSource>();
            // The component is added disabled, so it exists for lookups but its Update does not
            // run; the same holds for the other disabled components here.
            music.AddComponent<MusicPlayer>().enabled = false;
            var holder = Make("PlayerUIHolder");
            var ui = Make("PlayerUI", "PlayerUI", holder);
            ui.AddComponent<AudioSource>();
            ui.AddComponent<EquipmentMenu>().enabled = false;
            ui.AddComponent<EquipmentMenuButtons>().enabled = false;
            Make("EquipmentScreen", parent: ui);
            Make("EquipmentIconHolder", parent: ui);
            Make("WeaponClosetScreen", parent: ui);
            var quickUi = Make("UI_Base", parent: Make("QuickUI", parent: ui), active: false).AddComponent<QuickUIController>();
            quickUi.enabled = false;
            // All three ray origins are the quick UI's own transform.
            quickUi.rayOrigin = quickUi.rayOriginMelee = quickUi.rayOriginFireBall = quickUi.transform;
            aimTargeter = Make("AimTargeter", "AimTargeter");
            aimTargeter.AddComponent<AudioSource>();

            // Starts inactive and is activated at the very end, so the player's components wake
            // only after the whole rig is wired.
            player = Make("AlisaController", "Player", active: false);
            player.AddComponent<AudioSource>();
            // Kinematic, so physics forces do not move the player.
            player.AddComponent<Rigidbody>().isKinematic = true;
            player.AddComponent<CapsuleCollider>().isTrigger = true;
            player.AddComponent<AlisaMovement>().enabled = false;
            player.AddComponent<AlisaAttributes>().enabled = false;
            alisa = Make("Alisa", parent: player);
            anim = alisa.AddComponent<Animator>();
            var events = alisa.AddComponent<AlisaAnimationEvents>();
            events.magicShine = alisa.AddComponent<ParticleSystem>();
            events.glitters = Make("Glitters", parent: alisa).AddComponent<ParticleSystem>();
            Make("Body", parent: alisa).AddComponent<SkinnedMeshRenderer>();
            slot1 = Make("WeaponSlot1", "WeaponSlot1", alisa);
            // Slot 2 starts hidden; a weapon switch in the tests brings it up.
            slot2 = Make("WeaponSlot2", "WeaponSlot2", alisa, active: false);
            var ray = Make("RayPoint", "RayCastPoint", player, active: false);
            var interaction = ray.AddComponent<Interaction>();
            interaction.mapScreen = Make("Map");
            control = player.AddComponent<WeaponControl>();
            control.weaponSlot1 = slot1;
            control.weaponSlot2 = slot2;
            // Each controller has its own name, so tests can check with Assert.Same which one the
            // animator holds after a swap.
            control.normalAnimator = new RuntimeAnimatorController { name = "normal" };
            control.alternativeAnimator01 = new RuntimeAnimatorController { name = "triple" };
            control.alternativeAnimator02 = new RuntimeAnimatorController { name = "none" };
            control.alternativeAnimator03 = new RuntimeAnimatorController { name = "single" };
            control.alternativeAnimator04 = new RuntimeAnimatorController { name = "double" };
            var body = Make("Holsters", parent: player);
            // H makes an inactive child of Holsters, so every holstered model starts hidden.
            GameObject H(string name) => Make(name, parent: body, active: false);
            control.saberHolster = H("SaberHolster"); control.holsteredSaber = H("Saber"); control.holsteredPPK = H("PPK");
            control.holsteredM1 = H("M1"); control.holsteredBlunderbuss = H("Blunderbuss"); control.holsteredRevolver = H("Revolver");
            control.holsteredShotgun = H("Shotgun"); control.holsteredCrossbow = H("Crossbow"); control.holsteredQuiver = H("Quiver");
            control.holsteredRifle = H("Rifle"); control.holsteredSwordShield = H("SwordShield"); control.holsteredHammer = H("Hammer");
            control.holsteredTrap = H("Trap"); control.holsteredJavelin = H("Javelin"); control.holsteredDualPistols = H("DualPistols");
            control.holsteredJavelin.AddComponent<MeshRenderer>();
            control.boltHolstered = H("Bolt"); control.shield = H("Shield"); control.hammer = H("HammerModel");
            // Index order: left pistol, right pistol, holster.
            control.dualPistols = new[] { H("LeftPistol"), H("RightPistol"), H("PistolHolster") };
            control.dualPistolsAimTarget = Make("DualAim", parent: player).transform;
            control.dualPistolsAimTarget.localPosition = new Vector3(0, 1, 0.5f);
            // Weapons not in these tests: present, as the scene has them, but never woken.
            T Idle<T>() where T : MonoBehaviour { var c = H(typeof(T).Name + "Unused").AddComponent<T>(); c.enabled = false; return c; }
            // One disabled instance fills both fields of each pair.
            control.swordShield01 = control.swordShield02 = Idle<SwordAndShieldWeapon>();
            control.hammer01 = control.hammer02 = Idle<HammerWeapon>();
            // Activating the ray point wakes Interaction, and disabling it right after stops its
            // Update.
            ray.SetActive(true);
            interaction.enabled = false;
            // The player is activated first, then the quick UI, once every field above is set.
            player.SetActive(true);
            quickUi.gameObject.SetActive(true);
        }

        /// An enemy with a box collider straight ahead of the player's ray points (they face +z).
        protected static EnemyController Enemy(float z = 5f, float health = 100f, string name = "Enemy", bool trigger = false)
        {
            return Enemy<EnemyController>(z, health, name, trigger);
        }

        protected static T Enemy<T>(float z = 5f, float health = 100f, string name = "Enemy", bool trigger = false) where T : EnemyController
        {
            var go = Make(name, "Enemy");
            // Put on EnemyLayer at (0, 1, z), on the player's forward axis and level with the ray
            // points.
            go.layer = LayerMask.NameToLayer("EnemyLayer");
            go.transform.position = new Vector3(0, 1, z);
            go.AddComponent<BoxCollider>().isTrigger = trigger;
            var enemy = go.AddComponent<T>();
            enemy.enemyHealth = health;
            // centerPoint copies the spawn position; a test that moves the enemy must set it
            // again.
            enemy.centerPoint = go.transform.position;
            enemy.anim = go.AddComponent<Animator>();
            Make("Bone", parent: Make("Armature", parent: go));
            enemy.rb = go.AddComponent<Rigidbody>();
            // Gravity off, so the enemy stays at the height the rays aim at.
            enemy.rb.useGravity = false;
            return enemy;
        }

        /// Holds Aim for a few frames, sets the animator in the Aim state and taps Action.
        protected void AimAndFire(KeyCode? fire = null)
        {
            Input.SetKey(settings.keys["Aim"], true);
            anim.SetStateInfo("Aim", "Aim");
            Frames(2);
            // fire defaults to the Action key; a caller can pass another key.
            Input.PressKey(fire ?? settings.keys["Action"]);
            Frames(1);
        }

        protected static ParticleSystem Particles(GameObject parent, string name) => Make(name, parent: parent).AddComponent<ParticleSystem>();

        /// <summary>
        /// Ray origin one unit up and half a unit forward of its parent, level with an enemy from
        /// Enemy.
        /// </summary>
        protected static Transform RayPoint(GameObject parent)
        {
            var t = Make("ShotRay", parent: parent).transform;
            t.localPosition = new Vector3(0, 1, 0.5f);
            return t;
        }

        /// The crossbow in the gun with its loaded bolt, and the bolt it fires, whose pickup
        /// trigger waits off until the bolt has landed.
        protected CrossbowBolt Crossbow(GameObject gun)
        {
            gun.AddComponent<Animator>();
            // The crossbow is also stored in control.crossbow01.
            var crossbow = control.crossbow01 = gun.AddComponent<CrossbowWeapon>();
            crossbow.bolt = Make("LoadedBolt", parent: gun);
            crossbow.boltSpawn = gun.transform;
            var bolt = crossbow.boltPrefab = Engine.Prefab("Bolt");
            // The fired bolt is scaled to 0.2 and moves without gravity.
            bolt.transform.localScale = Vector3.one * 0.2f;
            bolt.AddComponent<Rigidbody>().useGravity = false;
            bolt.AddComponent<BoxCollider>().isTrigger = true;
            var pickUp = bolt.AddComponent<SphereCollider>();
            pickUp.isTrigger = true;
            pickUp.enabled = false;
            bolt.AddComponent<AudioSource>();
            var flying = bolt.AddComponent<CrossbowBolt>();
            flying.shatter = Particles(bolt, "Shatter");
            flying.checkPoint = Make("CheckPoint", parent: bolt).transform;
            return flying;
        }
    }
}
