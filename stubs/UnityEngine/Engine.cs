// Stand-in for the engine's player loop, the part a host program or a test drives: Engine.Step runs
// one frame (Start, FixedUpdate with physics, Update, coroutines, invokes, LateUpdate, OnGUI, then
// destroys and a pending scene load). Engine.Reset starts a fresh engine.
using System;
using System.Collections;
using System.Collections.Generic;
using System.Linq;
using System.Reflection;
using UnityEngine.SceneManagement;

namespace UnityEngine
{
    public static class Time
    {
        public static float deltaTime { get; internal set; }
        public static float unscaledDeltaTime { get; internal set; }
        public static float time { get; internal set; }
        public static float unscaledTime { get; internal set; }
        public static float timeScale = 1f;
        public static float fixedDeltaTime = 0.02f;
        public static int frameCount { get; internal set; }
    }

    public class YieldInstruction { }
    public class WaitForSeconds : YieldInstruction
    {
        internal readonly float seconds;
        public WaitForSeconds(float seconds) { this.seconds = seconds; }
    }

    public static class Debug
    {
        public static readonly List<string> log = new List<string>();
        /// Exceptions thrown by scripts the engine called: logged, and the frame goes on.
        public static readonly List<Exception> exceptions = new List<Exception>();
        public static void LogException(Exception e) { exceptions.Add(e); log.Add(e.ToString()); }
        /// <summary>
        /// Messages only go into the log list, whatever their level; Unity writes them to the
        /// console.
        /// </summary>
        public static void Log(object message) => log.Add(message?.ToString());
        public static void LogWarning(object message) => log.Add(message?.ToString());
        public static void LogError(object message) => log.Add(message?.ToString());
        /// <summary>
        /// Draws nothing in this stub, while in Unity the line shows in the editor's Scene view.
        /// </summary>
        public static void DrawRay(Vector3 start, Vector3 dir) { }
        public static void DrawRay(Vector3 start, Vector3 dir, Color color) { }
        public static void DrawRay(Vector3 start, Vector3 dir, Color color, float duration) { }
    }

    public static partial class Engine
    {
        internal static readonly List<GameObject> objects = new List<GameObject>();
        internal static readonly List<Coroutine> coroutines = new List<Coroutine>();
        internal static readonly List<Invocation> invokes = new List<Invocation>();
        static readonly List<(Object obj, float time)> pendingDestroys = new List<(Object, float)>();
        static float fixedAccumulator;

        internal class Invocation { public MonoBehaviour target; public string method; public float time; public float repeat; }

        /// A fresh engine: no objects, time zero, empty input, an unnamed active scene.
        public static void Reset()
        {
            foreach (var go in objects) { go.destroyed = true; foreach (var c in go.components) c.destroyed = true; }
            objects.Clear(); coroutines.Clear(); invokes.Clear(); pendingDestroys.Clear();
            Time.deltaTime = Time.unscaledDeltaTime = Time.time = Time.unscaledTime = 0;
            Time.frameCount = 0; Time.timeScale = 1; Time.fixedDeltaTime = 0.02f; fixedAccumulator = 0;
            Input.Reset();
            Debug.log.Clear(); Debug.exceptions.Clear();
            SceneManager.Reset();
            ResetSubsystems?.Invoke();
        }
        /// Stand-in parts with global state (UI selection, physics contacts...) clear themselves here.
        internal static event Action ResetSubsystems;

        /// True while no coroutine, invoke, destroy or scene load is pending.
        public static bool Idle => coroutines.All(c => c.done) && invokes.Count == 0 && pendingDestroys.Count == 0 && !SceneManager.LoadPending;

        /// A prefab for Instantiate, as a scene hands one to its scripts: it is never found or run.
        public static GameObject Prefab(string name) => new GameObject(name) { asset = true };

        /// Runs frames of the given length until the given number of seconds has passed.
        public static void Run(float seconds, float dt = 1f / 30f)
        {
            for (float t = 0; t < seconds - 1e-6f; t += dt) Step(dt);
        }

        /// Runs one frame of dt seconds.
        public static void Step(float dt = 1f / 30f)
        {
            Time.unscaledDeltaTime = dt;
            Time.deltaTime = dt * Time.timeScale;
            // No cap is applied here, so a Step of one second gives a deltaTime of one second;
            // Unity clamps deltaTime to Time.maximumDeltaTime.
            Time.time += Time.deltaTime;
            Time.unscaledTime += dt;
            Time.frameCount++;

            foreach (var c in Live()) if (!c.started && Runs(c)) { c.started = true; Call((MonoBehaviour)c, "Start"); }

            fixedAccumulator += Time.deltaTime;
            // Inside FixedUpdate, deltaTime is the fixed step, as in the engine.
            float frameDelta = Time.deltaTime;
            Time.deltaTime = Time.fixedDeltaTime;
            while (fixedAccumulator >= Time.fixedDeltaTime && Time.fixedDeltaTime > 0)
            {
                fixedAccumulator -= Time.fixedDeltaTime;
                foreach (var c in Live()) if (c.started && Runs(c)) Call((MonoBehaviour)c, "FixedUpdate");
                Physics.Simulate();
            }
            Time.deltaTime = frameDelta;

            // A behaviour enabled during this pass gets its first Update next frame, as in the engine.
            foreach (var c in Live().Where(c => c.started && Runs(c)).ToList()) if (Runs(c)) Call((MonoBehaviour)c, "Update");
            foreach (var c in AllComponents())
                if (c.owner.activeInHierarchy && (!(c is Behaviour b) || b.enabled))
                    try { c.EngineUpdate(); } catch (Exception e) { Debug.LogException(e); }
            RunInvokes();
            RunCoroutines();
            foreach (var c in Live()) if (c.started && Runs(c)) Call((MonoBehaviour)c, "LateUpdate");
            foreach (var c in Live()) if (c.started && Runs(c)) CallGUI((MonoBehaviour)c);

            var due = pendingDestroys.Where(p => p.time <= Time.time).ToList();
            pendingDestroys.RemoveAll(p => p.time <= Time.time);
            foreach (var p in due) DestroyNow(p.obj);
            SceneManager.FinishPendingLoad();
            Input.EndFrame();
        }

        static IEnumerable<Component> AllComponents() =>
            objects.ToArray().SelectMany(g => g.components.ToArray()).Where(c => !c.destroyed);
        static IEnumerable<Component> Live() => AllComponents().Where(c => c is MonoBehaviour);
        static bool Runs(Component c) => !c.destroyed && c.awoken && ((Behaviour)c).enabled && c.owner.activeInHierarchy;

        // ---- messages ----
        static readonly Dictionary<(Type, string), MethodInfo> methodCache = new Dictionary<(Type, string), MethodInfo>();
        internal static MethodInfo FindMethod(Type type, string name)
        {
            if (methodCache.TryGetValue((type, name), out var m)) return m;
            for (var t = type; t != null && m == null; t = t.BaseType)
                m = t.GetMethods(BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.DeclaredOnly)
                    .Where(x => x.Name == name).OrderBy(x => x.GetParameters().Length).FirstOrDefault();
            methodCache[(type, name)] = m;
            return m;
        }
        internal static bool Call(MonoBehaviour target, string name) => CallWith(target, name, null);
        internal static bool CallWith(MonoBehaviour target, string name, object arg)
        {
            var m = FindMethod(target.GetType(), name);
            if (m == null) return false;
            var args = m.GetParameters().Length == 0 ? null : new[] { arg };
            try
            {
                var result = m.Invoke(target, args);
                if (result is IEnumerator routine) StartCoroutine(target, routine);
            }
            catch (TargetInvocationException e) { Debug.LogException(e.InnerException); }
            return true;
        }
        static void CallGUI(MonoBehaviour target)
        {
            if (FindMethod(target.GetType(), "OnGUI") == null) return;
            foreach (var e in Event.Queue()) { Event.current = e; Call(target, "OnGUI"); }
            Event.current = new Event { type = EventType.Repaint };
            Call(target, "OnGUI");
        }

        // ---- activation ----
        internal static Dictionary<GameObject, bool> ActiveStates(GameObject go)
        {
            var d = new Dictionary<GameObject, bool>();
            void Walk(Transform t) { d[t.gameObject] = t.gameObject.activeInHierarchy; foreach (var c in t.children) Walk(c); }
            Walk(go.transform);
            return d;
        }
        internal static void ApplyActivation(GameObject go, Dictionary<GameObject, bool> before)
        {
            foreach (var pair in before)
            {
                bool now = pair.Key.activeInHierarchy;
                if (now == pair.Value) continue;
                foreach (var c in pair.Key.components.ToArray())
                {
                    if (c.destroyed || !(c is MonoBehaviour mb)) continue;
                    if (now)
                    {
                        if (!c.awoken) { c.awoken = true; Call(mb, "Awake"); }
                        if (mb.enabled && pair.Key.activeInHierarchy) Call(mb, "OnEnable");
                    }
                    else if (mb.enabled && c.awoken) { Call(mb, "OnDisable"); StopOnDisable(mb); }
                }
            }
        }
        static void StopOnDisable(MonoBehaviour mb)
        {
            foreach (var c in coroutines) if (c.owner == mb) c.done = true;
        }
        internal static void ComponentAdded(Component c)
        {
            if (!(c is MonoBehaviour mb) || !c.owner.activeInHierarchy) return;
            c.awoken = true;
            Call(mb, "Awake");
            if (mb.enabled && c.owner.activeInHierarchy) Call(mb, "OnEnable");
        }

        // ---- destroy ----
        internal static void ScheduleDestroy(Object obj, float t) => pendingDestroys.Add((obj, Time.time + t));
        internal static void DestroyNow(Object obj)
        {
            if (obj is null || obj.destroyed) return;
            if (obj is GameObject go)
            {
                foreach (var child in go.transform.children.ToArray()) DestroyNow(child.gameObject);
                bool wasActive = go.activeInHierarchy;
                foreach (var c in go.components.ToArray()) DestroyComponent(c, wasActive);
                go.destroyed = true;
                go.transform.parent?.children.Remove(go.transform);
                objects.Remove(go);
            }
            else if (obj is Component c)
            {
                // Destroying a Transform does nothing here and says nothing; Unity refuses it too
                // but logs an error.
                if (c is Transform) return;
                DestroyComponent(c, c.owner.activeInHierarchy);
                c.owner.components.Remove(c);
            }
            else obj.destroyed = true;
        }
        static void DestroyComponent(Component c, bool wasActive)
        {
            if (c.destroyed) return;
            if (c is MonoBehaviour mb && c.awoken)
            {
                if (wasActive && mb.enabled) Call(mb, "OnDisable");
                Call(mb, "OnDestroy");
            }
            c.destroyed = true;
            coroutines.RemoveAll(r => r.owner == c);
            invokes.RemoveAll(i => i.target == c);
        }

        // ---- coroutines ----
        internal static Coroutine StartCoroutine(MonoBehaviour owner, IEnumerator routine)
        {
            var co = new Coroutine(owner, routine);
            coroutines.Add(co);
            Advance(co);
            return co;
        }
        static void Advance(Coroutine co)
        {
            while (!co.done && co.stack.Count > 0)
            {
                var top = co.stack.Peek();
                bool more;
                // An exception ends only this coroutine: it is logged and the frame goes on.
                try { more = top.MoveNext(); } catch (Exception e) { Debug.LogException(e); break; }
                if (!more) { co.stack.Pop(); continue; }
                var y = top.Current;
                co.waiting = y;
                switch (y)
                {
                    case WaitForSeconds w: co.waitUntil = Time.time + w.seconds; return;
                    case IEnumerator nested: co.stack.Push(nested); co.waiting = null; continue;
                    default: return;
                }
            }
            co.done = true;
        }
        static bool Ready(Coroutine co)
        {
            switch (co.waiting)
            {
                case WaitForSeconds _: return Time.time >= co.waitUntil;
                case Coroutine other: return other.done;
                default: return true;
            }
        }
        static void RunCoroutines()
        {
            foreach (var co in coroutines.ToArray())
            {
                if (co.done || co.owner.destroyed || !co.owner.owner.activeInHierarchy) continue;
                if (Ready(co)) Advance(co);
            }
            coroutines.RemoveAll(c => c.done || c.owner.destroyed);
        }

        static void RunInvokes()
        {
            foreach (var inv in invokes.ToArray())
            {
                if (inv.time > Time.time || inv.target.destroyed) continue;
                if (inv.repeat > 0) inv.time += inv.repeat; else invokes.Remove(inv);
                Call(inv.target, inv.method);
            }
        }

        // ---- instantiate ----
        internal static Object Clone(Object original, Transform parent, Vector3? position, Quaternion? rotation, bool worldStays)
        {
            var sourceGo = original as GameObject ?? (original as Component)?.gameObject;
            // Anything that is neither a GameObject nor a Component comes back as the same object
            // here, while Unity's Instantiate returns a new copy of any Object, such as an
            // AudioClip.
            if (sourceGo == null) return original;
            var map = new Dictionary<object, object>();
            var copy = CopyTree(sourceGo, map);
            var t = copy.transform;
            if (parent != null)
            {
                if (position.HasValue || worldStays) { t.SetParent(parent, true); }
                else { t.SetParent(parent, false); t.localPosition = sourceGo.transform.localPosition; t.localRotation = sourceGo.transform.localRotation; }
            }
            else { t.localPosition = sourceGo.transform.position; t.localRotation = sourceGo.transform.rotation; }
            if (position.HasValue) { t.position = position.Value; t.rotation = rotation.Value; }
            foreach (var c in map.Values.OfType<Component>()) RemapFields(c, map);
            foreach (var c in map.Values.OfType<Component>()) c.OnCloned();
            var before = new Dictionary<GameObject, bool>();
            foreach (var go in map.Values.OfType<GameObject>()) before[go] = false;
            ApplyActivation(copy, before);
            return original is GameObject ? copy : (Object)map[original];
        }
        static GameObject CopyTree(GameObject source, Dictionary<object, object> map)
        {
            var go = new GameObject(source.name == null ? null : source.name + (map.Count == 0 ? "(Clone)" : "")) { tag = source.tag, layer = source.layer };
            go.active = source.active;
            map[source] = go;
            map[source.transform] = go.transform;
            go.transform.localPosition = source.transform.localPosition;
            go.transform.localRotation = source.transform.localRotation;
            go.transform.localScale = source.transform.localScale;
            if (source.transform is RectTransform srt && !(go.transform is RectTransform))
            {
                go.components.Clear();
                var rt = (RectTransform)srt.Shallow();
                rt.children.Clear();
                go.Attach(rt);
                map[source.transform] = rt;
                SetTransform(go, rt);
            }
            foreach (var c in source.components)
            {
                if (c is Transform || c.destroyed) continue;
                var clone = c.Shallow();
                clone.awoken = clone.started = false;
                go.Attach(clone);
                map[c] = clone;
            }
            foreach (var child in source.transform.children)
            {
                var cc = CopyTree(child.gameObject, map);
                cc.active = child.gameObject.active;
                var lp = cc.transform.localPosition; var lr = cc.transform.localRotation; var ls = cc.transform.localScale;
                cc.transform.SetParent(go.transform, false);
                cc.transform.localPosition = lp; cc.transform.localRotation = lr; cc.transform.localScale = ls;
            }
            return go;
        }
        static readonly FieldInfo transformField = typeof(GameObject).GetField("ownTransform", BindingFlags.Instance | BindingFlags.NonPublic);
        static void SetTransform(GameObject go, Transform t) => transformField.SetValue(go, t);

        static void RemapFields(Component c, Dictionary<object, object> map)
        {
            for (var type = c.GetType(); type != null && type != typeof(Component); type = type.BaseType)
                foreach (var f in type.GetFields(BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.DeclaredOnly))
                {
                    if (f.IsInitOnly && type.Namespace != null && type.Namespace.StartsWith("UnityEngine")) continue;
                    var v = f.GetValue(c);
                    if (v is Object o) { if (map.TryGetValue(o, out var m)) f.SetValue(c, m); }
                    else if (v is Array arr && !(type.Namespace ?? "").StartsWith("UnityEngine"))
                    {
                        var copy = (Array)arr.Clone();
                        for (int i = 0; i < copy.Length; i++)
                            if (copy.GetValue(i) is Object e && map.TryGetValue(e, out var me)) copy.SetValue(me, i);
                        f.SetValue(c, copy);
                    }
                    else if (v is IList list && v.GetType().IsGenericType && !(type.Namespace ?? "").StartsWith("UnityEngine"))
                    {
                        var copy = (IList)Activator.CreateInstance(v.GetType());
                        foreach (var e in list) copy.Add(e is Object eo && map.TryGetValue(eo, out var me) ? me : e);
                        f.SetValue(c, copy);
                    }
                }
        }
    }

    public partial class Component
    {
        internal Component Shallow() => (Component)MemberwiseClone();
    }
}
