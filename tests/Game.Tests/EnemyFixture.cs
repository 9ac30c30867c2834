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

        /// Fills the null public references of a script with plain objects under owner.
        protected static void Fill(object script, GameObject owner)
        {
            foreach (var f in script.GetType().GetFields(BindingFlags.Public | BindingFlags.Instance))
            {
                if (f.IsInitOnly || (f.GetValue(script) is object v && !(v is UnityEngine.Object o && o == null))) continue;
                // Init finds the enemy's own animator and rigidbody.
                if (f.DeclaringType == typeof(EnemyController) && (f.Name == "anim" || f.Name == "rb")) continue;
                var t = f.FieldType;
                object value = null;
                if (t == typeof(GameObject)) value = Make(f.Name, parent: owner);
                else if (t == typeof(Transform)) value = Make(f.Name, parent: owner).transform;
                else if (t == typeof(AudioClip)) value = new AudioClip(f.Name, 1f);
                else if (t == typeof(AudioClip[])) value = Enumerable.Range(0, 4).Select(i => new AudioClip(f.Name + i, 1f)).ToArray();
                else if (t == typeof(Material)) value = new Material();
                else if (t == typeof(Material[])) value = Enumerable.Range(0, 12).Select(i => new Material()).ToArray();
                else if (t.IsArray && t.GetElementType().IsValueType) value = Array.CreateInstance(t.GetElementType(), 4);
                else if (t == typeof(GameObject[])) value = Enumerable.Range(0, 3).Select(i => Make(f.Name + i, parent: owner)).ToArray();
                else if (t == typeof(Transform[])) value = Enumerable.Range(0, 3).Select(i => Make(f.Name + i, parent: owner).transform).ToArray();
                else if (typeof(Component).IsAssignableFrom(t) && t.Namespace != null && t.Namespace.StartsWith("UnityEngine"))
                {
                    var child = t.Namespace == "UnityEngine.UI" ? new GameObject(f.Name, typeof(RectTransform)) : Make(f.Name);
                    child.transform.SetParent(owner.transform, false);
                    var comp = child.AddComponent(t);
                    if (comp is Collider col) { col.enabled = false; }
                    if (comp is Renderer r) { r.material = new Material(); }
                    value = comp;
                }
                if (value != null) f.SetValue(script, value);
            }
        }

        /// Asserts the path ran clean, naming the first exception when it did not.
        protected static void Clean() =>
            Xunit.Assert.True(Debug.exceptions.Count == 0, Debug.exceptions.Count == 0 ? "" : Debug.exceptions[0].ToString());

        protected void PlaceBeside(GameObject enemy, float distance) =>
            player.transform.position = enemy.transform.position + enemy.transform.forward * distance;
    }
}
