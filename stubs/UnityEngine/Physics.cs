// Stand-in for the engine's physics: colliders as world axis-aligned bounds, rigidbodies moved by velocity and
// gravity (and pushed out of solid colliders), raycasts with layer masks, trigger and collision messages.
using System;
using System.Collections.Generic;
using System.Linq;

namespace UnityEngine
{
    public class Collider : Component
    {
        public bool enabled { get; set; } = true;
        public bool isTrigger;
        internal virtual Bounds LocalBox => new Bounds(Vector3.zero, Vector3.one);
        public virtual Bounds bounds => Physics.WorldBox(transform, LocalBox);
        public Rigidbody attachedRigidbody
        {
            get
            {
                for (var t = transform; t != null; t = t.parent)
                    foreach (var c in t.gameObject.components) if (c is Rigidbody rb && !rb.destroyed) return rb;
                return null;
            }
        }
    }

    public class BoxCollider : Collider
    {
        public Vector3 center = Vector3.zero, size = Vector3.one;
        internal override Bounds LocalBox => new Bounds(center, size);
    }

    public class SphereCollider : Collider
    {
        public Vector3 center = Vector3.zero;
        public float radius = 0.5f;
        /// <summary>
        /// Returns the box around the sphere, and raycasts and contacts use that box, so the box's
        /// corners count as hits; in Unity a sphere collider is tested against its true round
        /// shape.
        /// </summary>
        public override Bounds bounds
        {
            get
            {
                var s = transform.lossyScale;
                float r = radius * Mathf.Max(Mathf.Abs(s.x), Mathf.Max(Mathf.Abs(s.y), Mathf.Abs(s.z)));
                return new Bounds(transform.TransformPoint(center), Vector3.one * (2f * r));
            }
        }
    }

    public class CapsuleCollider : Collider
    {
        public Vector3 center = Vector3.zero;
        public float radius = 0.5f, height = 2f;
        public int direction = 1;
        /// <summary>
        /// The capsule is reduced to its bounding box along the chosen axis, whereas Unity tests
        /// the rounded capsule shape.
        /// </summary>
        internal override Bounds LocalBox
        {
            get
            {
                float d = 2f * radius, h = Mathf.Max(height, d);
                return new Bounds(center, new Vector3(direction == 0 ? h : d, direction == 1 ? h : d, direction == 2 ? h : d));
            }
        }
    }

    /// Treated as a box of the given center and size.
    public class MeshCollider : Collider
    {
        /// <summary>
        /// Unity's MeshCollider has no center or size fields; its shape comes from the mesh
        /// assigned to it.
        /// </summary>
        public Vector3 center = Vector3.zero, size = Vector3.one;
        internal override Bounds LocalBox => new Bounds(center, size);
    }

    public class Rigidbody : Component
    {
        public Vector3 velocity;
        public bool isKinematic, useGravity = true;
        /// <summary>
        /// Nothing in this physics code reads mass, while in Unity it changes how a body responds
        /// to forces and collisions.
        /// </summary>
        public float mass = 1f;
    }

    public class Collision
    {
        internal Collision(Collider other) { collider = other; }
        public Collider collider { get; }
        public Rigidbody rigidbody => collider.attachedRigidbody;
        public Transform transform => rigidbody != null ? rigidbody.transform : collider.transform;
        public GameObject gameObject => transform.gameObject;
    }

    public struct RaycastHit
    {
        internal Collider hitCollider;
        public Collider collider => hitCollider;
        public Vector3 point { get; set; }
        public Vector3 normal { get; set; }
        public float distance { get; set; }
        public Rigidbody rigidbody => hitCollider?.attachedRigidbody;
        public Transform transform => hitCollider == null ? null : rigidbody != null ? rigidbody.transform : hitCollider.transform;
    }

    public struct LayerMask
    {
        /// The project's layer names by index (engine settings); a host or test may change them.
        public static string[] layerNames = DefaultNames();
        static string[] DefaultNames()
        {
            var n = Enumerable.Repeat("", 32).ToArray();
            n[0] = "Default"; n[1] = "TransparentFX"; n[2] = "Ignore Raycast"; n[4] = "Water"; n[5] = "UI";
            n[8] = "Block"; n[9] = "Dialogue"; n[10] = "EnemyLayer";
            return n;
        }
        int mask;
        public int value { get => mask; set => mask = value; }
        public static implicit operator int(LayerMask m) => m.mask;
        public static implicit operator LayerMask(int v) => new LayerMask { mask = v };
        public static int NameToLayer(string name) => string.IsNullOrEmpty(name) ? -1 : Array.IndexOf(layerNames, name);
        public static int GetMask(params string[] names)
        {
            int m = 0;
            foreach (var n in names) { int l = NameToLayer(n); if (l >= 0 && l < 32) m |= 1 << l; }
            return m;
        }
    }

    public static partial class Physics
    {
        public const int DefaultRaycastLayers = ~(1 << 2);
        /// <summary>
        /// Fixed and private here, unlike Unity, where Physics.gravity is a settable property.
        /// </summary>
        static readonly Vector3 gravity = new Vector3(0f, -9.81f, 0f);
        // Pairs (ordered by instance id) overlapping after the last step; the value says whether it is a trigger pair.
        static Dictionary<(Collider, Collider), bool> contacts = new Dictionary<(Collider, Collider), bool>();

        static Physics() { Engine.ResetSubsystems += () => contacts.Clear(); }

        internal static Bounds WorldBox(Transform t, Bounds local)
        {
            Vector3 lo = local.min, hi = local.max, min = Vector3.zero, max = Vector3.zero;
            for (int i = 0; i < 8; i++)
            {
                var p = t.TransformPoint(new Vector3((i & 1) == 0 ? lo.x : hi.x, (i & 2) == 0 ? lo.y : hi.y, (i & 4) == 0 ? lo.z : hi.z));
                if (i == 0) { min = max = p; continue; }
                min = new Vector3(Math.Min(min.x, p.x), Math.Min(min.y, p.y), Math.Min(min.z, p.z));
                max = new Vector3(Math.Max(max.x, p.x), Math.Max(max.y, p.y), Math.Max(max.z, p.z));
            }
            return new Bounds((min + max) * 0.5f, max - min);
        }

        static bool Live(Collider c) => !c.destroyed && c.enabled && c.gameObject != null && c.gameObject.activeInHierarchy;
        internal static List<Collider> Colliders() =>
            Engine.objects.ToArray().Where(g => !g.destroyed && g.activeInHierarchy)
                .SelectMany(g => g.components.OfType<Collider>()).Where(Live).ToList();

        // ---- raycasts ----
        public static bool Raycast(Vector3 origin, Vector3 direction) => Raycast(origin, direction, out _, Mathf.Infinity, DefaultRaycastLayers);
        public static bool Raycast(Vector3 origin, Vector3 direction, float maxDistance) => Raycast(origin, direction, out _, maxDistance, DefaultRaycastLayers);
        public static bool Raycast(Vector3 origin, Vector3 direction, float maxDistance, int layerMask) => Raycast(origin, direction, out _, maxDistance, layerMask);
        public static bool Raycast(Vector3 origin, Vector3 direction, out RaycastHit hitInfo) => Raycast(origin, direction, out hitInfo, Mathf.Infinity, DefaultRaycastLayers);
        public static bool Raycast(Vector3 origin, Vector3 direction, out RaycastHit hitInfo, float maxDistance) => Raycast(origin, direction, out hitInfo, maxDistance, DefaultRaycastLayers);
        public static bool Raycast(Vector3 origin, Vector3 direction, out RaycastHit hitInfo, float maxDistance, int layerMask)
        {
            var hits = RaycastAll(origin, direction, maxDistance, layerMask);
            hitInfo = hits.Length > 0 ? hits[0] : default(RaycastHit);
            return hits.Length > 0;
        }
        public static bool Raycast(Ray ray, out RaycastHit hitInfo) => Raycast(ray.origin, ray.direction, out hitInfo, Mathf.Infinity, DefaultRaycastLayers);
        public static bool Raycast(Ray ray, out RaycastHit hitInfo, float maxDistance) => Raycast(ray.origin, ray.direction, out hitInfo, maxDistance, DefaultRaycastLayers);
        public static bool Raycast(Ray ray, out RaycastHit hitInfo, float maxDistance, int layerMask) => Raycast(ray.origin, ray.direction, out hitInfo, maxDistance, layerMask);

        public static RaycastHit[] RaycastAll(Vector3 origin, Vector3 direction) => RaycastAll(origin, direction, Mathf.Infinity, DefaultRaycastLayers);
        public static RaycastHit[] RaycastAll(Vector3 origin, Vector3 direction, float maxDistance) => RaycastAll(origin, direction, maxDistance, DefaultRaycastLayers);
        /// Hits, nearest first, of every enabled collider on an active object in the mask; a ray starting inside a box does not hit it.
        public static RaycastHit[] RaycastAll(Vector3 origin, Vector3 direction, float maxDistance, int layerMask)
        {
            var hits = new List<RaycastHit>();
            var d = direction.normalized;
            if (d == Vector3.zero || maxDistance < 0 || float.IsNaN(maxDistance)) return hits.ToArray();
            float[] o = { origin.x, origin.y, origin.z }, dir = { d.x, d.y, d.z };
            foreach (var c in Colliders())
            {
                if ((layerMask & (1 << (c.gameObject.layer & 31))) == 0) continue;
                var b = c.bounds;
                if (!Slab(o, dir, new[] { b.min.x, b.min.y, b.min.z }, new[] { b.max.x, b.max.y, b.max.z }, out float t, out int axis)) continue;
                if (t < 0 || t > maxDistance) continue;
                var n = new float[3]; n[axis] = dir[axis] > 0 ? -1f : 1f;
                hits.Add(new RaycastHit { hitCollider = c, distance = t, point = origin + d * t, normal = new Vector3(n[0], n[1], n[2]) });
            }
            return hits.OrderBy(h => h.distance).ToArray();
        }

        /// Ray against an axis-aligned box over the given axes: the entry distance (negative when starting inside) and its face axis.
        internal static bool Slab(float[] o, float[] d, float[] min, float[] max, out float tNear, out int axis)
        {
            tNear = float.NegativeInfinity; axis = 0;
            float tFar = float.PositiveInfinity;
            for (int i = 0; i < o.Length; i++)
            {
                if (Math.Abs(d[i]) < 1e-9f) { if (o[i] < min[i] || o[i] > max[i]) return false; continue; }
                float t1 = (min[i] - o[i]) / d[i], t2 = (max[i] - o[i]) / d[i];
                if (t1 > t2) { var s = t1; t1 = t2; t2 = s; }
                if (t1 > tNear) { tNear = t1; axis = i; }
                if (t2 < tFar) tFar = t2;
                if (tNear > tFar || tFar < 0) return false;
            }
            return true;
        }

        // ---- simulation ----
        internal static void Simulate()
        {
            float dt = Time.fixedDeltaTime;
            var all = Colliders();
            foreach (var rb in Engine.objects.ToArray().Where(g => !g.destroyed && g.activeInHierarchy).SelectMany(g => g.components.OfType<Rigidbody>()).ToList())
            {
                if (rb.destroyed || rb.isKinematic) continue;
                if (rb.useGravity) rb.velocity += gravity * dt;
                rb.transform.position += rb.velocity * dt;
                PushOut(rb, all);
            }
            Contacts(all);
        }

        /// Moves a body's solid colliders out of other solid non-mesh colliders along the shortest axis, stopping its velocity there.
        static void PushOut(Rigidbody rb, List<Collider> all)
        {
            foreach (var c in all.Where(c => !c.isTrigger && c.attachedRigidbody == rb))
                foreach (var o in all)
                {
                    // Mesh colliders never push bodies out here, while in Unity a static mesh
                    // collider blocks rigidbodies like other solid colliders.
                    if (o.isTrigger || o is MeshCollider || o.attachedRigidbody == rb) continue;
                    Bounds a = c.bounds, b = o.bounds;
                    float[] push = { b.max.x - a.min.x, -(a.max.x - b.min.x), b.max.y - a.min.y, -(a.max.y - b.min.y), b.max.z - a.min.z, -(a.max.z - b.min.z) };
                    bool overlaps = true;
                    for (int i = 0; i < 6; i++) if (i % 2 == 0 ? push[i] <= 0 : push[i] >= 0) overlaps = false;
                    if (!overlaps) continue;
                    int best = 0;
                    for (int i = 1; i < 6; i++) if (Math.Abs(push[i]) < Math.Abs(push[best])) best = i;
                    var v = rb.velocity;
                    if (best / 2 == 0) { rb.transform.position += new Vector3(push[best], 0, 0); if (v.x * push[best] < 0) v.x = 0; }
                    else if (best / 2 == 1) { rb.transform.position += new Vector3(0, push[best], 0); if (v.y * push[best] < 0) v.y = 0; }
                    else { rb.transform.position += new Vector3(0, 0, push[best]); if (v.z * push[best] < 0) v.z = 0; }
                    rb.velocity = v;
                }
        }

        static bool Overlap(Bounds a, Bounds b, float slack) =>
            a.min.x <= b.max.x + slack && a.max.x >= b.min.x - slack && a.min.y <= b.max.y + slack && a.max.y >= b.min.y - slack
            && a.min.z <= b.max.z + slack && a.max.z >= b.min.z - slack;

        static void Contacts(List<Collider> all)
        {
            var boxes = all.Select(c => c.bounds).ToArray();
            var bodies = all.Select(c => c.attachedRigidbody).ToArray();
            var now = new Dictionary<(Collider, Collider), bool>();
            for (int i = 0; i < all.Count; i++)
                for (int j = i + 1; j < all.Count; j++)
                {
                    Rigidbody ra = bodies[i], rb = bodies[j];
                    if (ra == null && rb == null || ra == rb) continue;
                    bool trigger = all[i].isTrigger || all[j].isTrigger;
                    // solid contacts need a body that physics moves
                    if (!trigger && (ra == null || ra.isKinematic) && (rb == null || rb.isKinematic)) continue;
                    if (!Overlap(boxes[i], boxes[j], trigger ? 0f : 0.005f)) continue;
                    var key = all[i].GetInstanceID() < all[j].GetInstanceID() ? (all[i], all[j]) : (all[j], all[i]);
                    now[key] = trigger;
                }
            var before = contacts;
            contacts = now;
            foreach (var p in now.ToArray())
                Send(p.Key.Item1, p.Key.Item2, p.Value, before.TryGetValue(p.Key, out var was) && was == p.Value ? "Stay" : "Enter");
            foreach (var p in before.ToArray())
                if (!now.TryGetValue(p.Key, out var t) || t != p.Value) Send(p.Key.Item1, p.Key.Item2, p.Value, "Exit");
        }

        static void Send(Collider a, Collider b, bool trigger, string phase)
        {
            Deliver(a, trigger ? "OnTrigger" + phase : "OnCollision" + phase, trigger ? (object)b : new Collision(b));
            Deliver(b, trigger ? "OnTrigger" + phase : "OnCollision" + phase, trigger ? (object)a : new Collision(a));
        }

        /// Calls the message on the enabled MonoBehaviours of the collider's object and of its rigidbody's object.
        static void Deliver(Collider self, string message, object arg)
        {
            if (self.destroyed || self.gameObject == null) return;
            var targets = new List<GameObject> { self.gameObject };
            var body = self.attachedRigidbody;
            if (body != null && body.gameObject != self.gameObject) targets.Add(body.gameObject);
            // Disabled MonoBehaviours are skipped, unlike Unity, which sends collision and trigger
            // messages to disabled behaviours as well.
            foreach (var go in targets)
                foreach (var mb in go.components.OfType<MonoBehaviour>().ToArray())
                    if (!mb.destroyed && mb.enabled && go.activeInHierarchy) Engine.CallWith(mb, message, arg);
        }
    }
}
