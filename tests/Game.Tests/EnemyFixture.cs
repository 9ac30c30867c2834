using System;
using System.Linq;
using System.Reflection;
using UnityEngine;

namespace Game.Tests
{
    /// The scene parts the enemy scripts find: the persistent root, the player with its ground
    /// point and ray point, the player UI, SceneContent with AmbientLight; and an enemy built as a
    /// scene would hand it over (its public references filled with plain objects).
    public abstract class EnemyFixture : EngineTest
    {
        protected GameObject player;
        protected ProgressData data => ProgressManager.instance.data;
        protected GameObject toothWheel;

        protected EnemyFixture()
        {
            PersistenceRoot();
            BuildScene();
        }

        /// The scene's own objects; SceneContent finds the Enemy-tagged objects made before it.
        protected SceneContent BuildScene()
        {
            Make("EventSystem").AddComponent<UnityEngine.EventSystems.EventSystem>();
            var holder = Make("PlayerUIHolder");
            var ui = Make("PlayerUI", "PlayerUI", holder, active: false);
            ui.AddComponent<AudioSource>();
            ui.AddComponent<EquipmentMenu>().enabled = false;
            foreach (var n in new[] { "EquipmentScreen", "EquipmentIconHolder", "WeaponClosetScreen" }) Make(n, parent: ui);
            ui.SetActive(true);
            Make("FadeEffect", "FadeEffect").AddComponent<Animator>();
            var music = Make("MusicPlayer", "MusicPlayer", active: false);
            music.AddComponent<AudioSource>();
            music.AddComponent<MusicPlayer>();
            music.SetActive(true);

            player = Make("AlisaController", "Player", active: false);
            player.AddComponent<BoxCollider>();
            var attributes = player.AddComponent<AlisaAttributes>();
            attributes.enabled = false;
            attributes.playerDetection = 4f;
            var alisa = Make("Alisa", parent: player);
            alisa.AddComponent<Animator>();
            alisa.AddComponent<FootSteps>().enabled = false;
            var events = alisa.AddComponent<AlisaAnimationEvents>();
            events.enabled = false;
            // What its Start would find at /AlisaController/Blobshadow.
            typeof(AlisaAnimationEvents).GetField("shadow", BindingFlags.NonPublic | BindingFlags.Instance).SetValue(events, Make("Blobshadow", parent: player));
            var interaction = Make("RayCastPoint", "RayCastPoint", player).AddComponent<Interaction>();
            interaction.enabled = false;
            interaction.mapScreen = Make("MapScreen", parent: ui);
            attributes.interact = interaction;
            player.AddComponent<CapsuleCollider>();
            player.AddComponent<AlisaMovement>().enabled = false;
            var weapon = player.AddComponent<WeaponControl>();
            weapon.enabled = false;
            weapon.holsteredJavelin = Make("HolsteredJavelin", parent: player);
            weapon.weaponSlot1 = Make("WeaponSlot1", "WeaponSlot1", player);
            player.SetActive(true);

            var content = Make("SceneContent", active: false);
            var sc = content.AddComponent<SceneContent>();
            sc.enemies = new EnemyController[0];
            sc.items = new GameObject[0];
            content.AddComponent<AmbientLight>();
            content.SetActive(true);

            Make("MainCamera", "MainCamera").AddComponent<Camera>();
            toothWheel = Make("ToothWheel");
            return sc;
        }

        protected int ToothWheels => UnityEngine.Object.FindObjectsOfType<Transform>().Count(t => t.name == "ToothWheel(Clone)");

        /// An enemy of type T at pos, facing the player, with the parts its code gets from itself
        /// (colliders, rigidbody, audio, animator, direction detector, knock effect) and its public
        /// references filled. extra adds components before the enemy wakes.
        protected T Enemy<T>(Vector3 pos, Action<GameObject> extra = null, bool animatorOnRoot = false, Action<T> before = null) where T : EnemyController
        {
            var go = Make(typeof(T).Name, "Enemy", active: false);
            go.transform.position = pos;
            go.AddComponent<Rigidbody>().useGravity = false;
            go.AddComponent<BoxCollider>();
            go.AddComponent<CapsuleCollider>().isTrigger = true;
            go.AddComponent<AudioSource>();
            var model = animatorOnRoot ? go : Make("Model", parent: go);
            model.AddComponent<Animator>();
            Make("Mesh", parent: model).AddComponent<SkinnedMeshRenderer>().material = new Material();
            var detector = Make("PlayerDetector", parent: go);
            var direction = detector.AddComponent<GetPlayerDirection>();
            var knock = go.AddComponent<KnockEffect>();
            knock.rotation = new float[4]; knock.modify = new float[4];
            knock.spine = Make("Spine", parent: go).transform;
            knock.playerDetector = direction;
            go.AddComponent<PathFinding>();
            extra?.Invoke(go);
            var enemy = go.AddComponent<T>();
            enemy.playerDetector = detector;
            enemy.toothWheel = toothWheel;
            foreach (var c in go.GetComponents<MonoBehaviour>()) Fill(c, go);
            before?.Invoke(enemy);
            go.SetActive(true);
            return enemy;
        }

        /// Fills the null public references of a script with plain objects under owner, as
        /// Inspector.Wire does; an enemy's animator and rigidbody stay as they were (Init finds its
        /// own), and the colliders made for it are off.
        protected static void Fill(Component script, GameObject owner)
        {
            var enemy = script as EnemyController;
            var own = (enemy?.anim, enemy?.rb);
            var colliders = owner.GetComponentsInChildren<Collider>(true);
            Inspector.Wire(script, owner, 12);
            if (enemy != null)
            {
                if (enemy.anim != own.anim) UnityEngine.Object.DestroyImmediate(enemy.anim.gameObject);
                if (enemy.rb != own.rb) UnityEngine.Object.DestroyImmediate(enemy.rb.gameObject);
                (enemy.anim, enemy.rb) = own;
            }
            foreach (var made in owner.GetComponentsInChildren<Collider>(true))
                if (Array.IndexOf(colliders, made) < 0) made.enabled = false;
        }

        /// Asserts the path ran clean, naming the first exception when it did not.
        protected static void Clean() =>
            Xunit.Assert.True(Debug.exceptions.Count == 0, Debug.exceptions.Count == 0 ? "" : Debug.exceptions[0].ToString());

        protected void PlaceBeside(GameObject enemy, float distance) =>
            player.transform.position = enemy.transform.position + enemy.transform.forward * distance;
    }
}
