// Stand-in for the engine's 2D raycast: a ray in the x/y plane against the x/y bounds of the enabled colliders
// (the scripts use no 2D collider types), where a ray starting inside a collider hits it at distance 0.
namespace UnityEngine
{
    public struct RaycastHit2D
    {
        public Collider collider { get; internal set; }
        public Vector2 point { get; internal set; }
        public Vector2 normal { get; internal set; }
        public float distance { get; internal set; }
        public Transform transform => collider?.transform;
    }

    public static class Physics2D
    {
        public static RaycastHit2D Raycast(Vector2 origin, Vector2 direction) => Raycast(origin, direction, Mathf.Infinity, Physics.DefaultRaycastLayers);
        public static RaycastHit2D Raycast(Vector2 origin, Vector2 direction, float distance, int layerMask)
        {
            var best = default(RaycastHit2D);
            float len = direction.magnitude;
            if (len < 1e-9f || distance < 0) return best;
            var d = direction / len;
            float[] o = { origin.x, origin.y }, dir = { d.x, d.y };
            foreach (var c in Physics.Colliders())
            {
                if ((layerMask & (1 << (c.gameObject.layer & 31))) == 0) continue;
                var b = c.bounds;
                if (!Physics.Slab(o, dir, new[] { b.min.x, b.min.y }, new[] { b.max.x, b.max.y }, out float t, out int axis)) continue;
                bool inside = t < 0;
                if (inside) t = 0;
                if (t > distance || best.collider != null && t >= best.distance) continue;
                var n = inside ? -d : axis == 0 ? new Vector2(d.x > 0 ? -1 : 1, 0) : new Vector2(0, d.y > 0 ? -1 : 1);
                best = new RaycastHit2D { collider = c, distance = t, point = origin + d * t, normal = n };
            }
            return best;
        }
    }
}
