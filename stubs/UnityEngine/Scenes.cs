// Stand-in for the engine's scene manager: scenes are engine assets and are not written; a load
// takes effect at the end of the frame, destroys what DontDestroyOnLoad did not keep, renames the
// active scene and fires sceneLoaded, where the host or a test builds what the scene holds.
using System;
using System.Linq;

namespace UnityEngine.SceneManagement
{
    public enum LoadSceneMode { Single, Additive }

    public struct Scene
    {
        internal int handle;
        public string name { get; internal set; }
        public static bool operator ==(Scene a, Scene b) => a.handle == b.handle;
        public static bool operator !=(Scene a, Scene b) => a.handle != b.handle;
        public override bool Equals(object o) => o is Scene s && s == this;
        public override int GetHashCode() => handle;
    }

    public static class SceneManager
    {
        static Scene active;
        static int nextHandle;
        static string pending;
        internal static Scene dontDestroyScene;

        public static event Action<Scene, LoadSceneMode> sceneLoaded;

        internal static void Reset()
        {
            nextHandle = 0; pending = null; sceneLoaded = null;
            dontDestroyScene = new Scene { handle = -1, name = "DontDestroyOnLoad" };
            active = new Scene { handle = ++nextHandle, name = "" };
        }
        static SceneManager() => Reset();

        internal static bool LoadPending => pending != null;
        public static Scene GetActiveScene() => active;
        public static void LoadScene(string sceneName) => pending = sceneName;
        public static void MoveGameObjectToScene(GameObject go, Scene scene) => go.transform.root.gameObject.scene = scene;

        internal static void FinishPendingLoad()
        {
            if (pending == null) return;
            var name = pending;
            pending = null;
            foreach (var go in Engine.objects.ToArray())
                if (go.transform.parent == null && go.scene != dontDestroyScene) Engine.DestroyNow(go);
            active = new Scene { handle = ++nextHandle, name = name };
            sceneLoaded?.Invoke(active, LoadSceneMode.Single);
        }
    }
}
