using System;
using System.IO;
using UnityEngine;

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
    }
}
