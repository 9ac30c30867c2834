using System;
using System.IO;
using System.Reflection;
using UnityEngine;
using UnityEngine.UI;

[assembly: Xunit.CollectionBehavior(DisableTestParallelization = true)]

namespace Game.Tests
{
    /// Each test starts from a fresh engine, an empty save folder and an empty store record.
    public abstract class EngineTest : IDisposable
    {
        protected readonly string saveFolder = Path.Combine(Path.GetTempPath(), "game-tests-" + Guid.NewGuid().ToString("N"));

        protected EngineTest()
        {
            Engine.Reset();
            Application.persistentDataPath = saveFolder;
            Steamworks.SteamUserStats.Clear();
            SteamManager.Initialized = false;
            UnityEngine.Random.InitState(1);
        }

        public void Dispose()
        {
            Engine.Reset();
            if (Directory.Exists(saveFolder)) Directory.Delete(saveFolder, true);
        }

        /// An object, inactive until Activate, so fields can be set before Awake as a scene would.
        protected static GameObject Make(string name, string tag = null, GameObject parent = null, bool active = true)
        {
            var go = new GameObject(name);
            if (tag != null) go.tag = tag;
            if (parent != null) go.transform.SetParent(parent.transform, false);
            go.SetActive(active);
            return go;
        }

        /// The persistent root the scripts find by name and tag.
        protected static GameObject PersistenceRoot()
        {
            var root = Make("ScenePersistenceManager", "PersistenceManager", active: false);
            root.AddComponent<ProgressManager>();
            root.AddComponent<Settings>();
            root.AddComponent<PauzeGame>();
            root.AddComponent<KillCounter>();
            root.SetActive(true);
            return root;
        }

        protected static void Frames(int count, float dt = 1f / 30f)
        {
            for (int i = 0; i < count; i++) Engine.Step(dt);
        }

        protected static void Press(KeyCode key, int frames = 1)
        {
            Input.PressKey(key);
            Frames(frames);
        }

        /// The action key (the default key for Action), then wait seconds of play.
        protected static void Press(float wait = 1f)
        {
            Press(KeyCode.LeftControl);
            Engine.Run(wait);
        }
    }

    /// What a scene's inspector hands a script: every unset public field (null, a destroyed object
    /// or an empty array) that holds an object, a component, a clip, a sprite, a material, a mesh or
    /// an array of them gets one of its own, named after the field. Made objects carry the renderers
    /// (with a material), image and audio source the scripts read, and sit under parent when one is
    /// given; arrays get arrayLength elements.
    public static class Inspector
    {
        public static T Wire<T>(T script, GameObject parent = null, int arrayLength = 10) where T : Component
        {
            foreach (var f in script.GetType().GetFields(BindingFlags.Public | BindingFlags.Instance))
            {
                var v = f.GetValue(script);
                var unset = v == null || (v is UnityEngine.Object o && o == null) || (v is Array a && a.Length == 0);
                if (f.IsInitOnly || !unset) continue;
                var t = f.FieldType;
                object made = null;
                if (t.IsArray)
                {
                    var arr = Array.CreateInstance(t.GetElementType(), arrayLength);
                    if (!t.GetElementType().IsValueType)
                        for (int i = 0; i < arrayLength; i++) arr.SetValue(Make(t.GetElementType(), f.Name + i, parent), i);
                    if (arrayLength > 0 && arr.GetValue(0) != null) made = arr;
                }
                else made = Make(t, f.Name, parent);
                if (made != null) f.SetValue(script, made);
            }
            return script;
        }

        static object Make(Type t, string name, GameObject parent)
        {
            if (t == typeof(AudioClip)) return new AudioClip(name, 1f);
            if (t == typeof(Sprite)) return new Sprite { name = name };
            if (t == typeof(Material)) return new Material { name = name };
            if (t == typeof(Mesh)) return new Mesh { name = name };
            if (t == typeof(GameObject)) return Object(name, parent, typeof(Image), typeof(MeshRenderer), typeof(SkinnedMeshRenderer), typeof(AudioSource));
            if (t == typeof(Transform)) return Object(name, parent, typeof(AudioSource), typeof(Animator)).transform;
            if (t == typeof(RectTransform)) return Object(name, parent, typeof(Image), typeof(Animator)).transform;
            if (typeof(Component).IsAssignableFrom(t) && !t.IsAbstract && t.Namespace != null && t.Namespace.StartsWith("UnityEngine"))
                return Object(name, parent, t).GetComponent(t);
            return null;
        }

        /// An object with the given components; UI ones give it a RectTransform, renderers a material.
        static GameObject Object(string name, GameObject parent, params Type[] components)
        {
            var ui = Array.Exists(components, c => c.Namespace == "UnityEngine.UI");
            var go = ui ? new GameObject(name, typeof(RectTransform)) : new GameObject(name);
            if (parent != null) go.transform.SetParent(parent.transform, false);
            foreach (var c in components)
                if (go.AddComponent(c) is Renderer r) r.material = new Material();
            return go;
        }
    }
}
