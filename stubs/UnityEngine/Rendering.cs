// Stand-in for the engine's rendering side (renderers, materials, meshes, textures, cameras, lights,
// line renderers, Graphics/GL, render and quality settings, Screen, Cursor). Nothing is drawn; every
// object keeps the state the scripts set so they (and tests) can read it back.
using System;
using System.Collections.Generic;
using System.Linq;

namespace UnityEngine
{
    public enum FilterMode { Point, Bilinear, Trilinear }
    public enum TextureWrapMode { Repeat, Clamp }
    public enum CursorLockMode { None, Locked, Confined }

    public class Material : Object
    {
        readonly Dictionary<string, Color> colors = new Dictionary<string, Color>();
        readonly Dictionary<string, float> floats = new Dictionary<string, float>();
        readonly Dictionary<string, Texture> textures = new Dictionary<string, Texture>();
        readonly Dictionary<string, Vector2> offsets = new Dictionary<string, Vector2>();

        public Material() { }
        public Material(Material source)
        {
            name = source.name;
            foreach (var p in source.colors) colors[p.Key] = p.Value;
            foreach (var p in source.floats) floats[p.Key] = p.Value;
            foreach (var p in source.textures) textures[p.Key] = p.Value;
            foreach (var p in source.offsets) offsets[p.Key] = p.Value;
        }

        public Color color { get => GetColor("_Color"); set => SetColor("_Color", value); }
        public Color GetColor(string property) => colors.TryGetValue(property, out var c) ? c : default(Color);
        public void SetColor(string property, Color value) => colors[property] = value;
        public float GetFloat(string property) => floats.TryGetValue(property, out var f) ? f : 0f;
        public void SetFloat(string property, float value) => floats[property] = value;
        public Texture GetTexture(string property) => textures.TryGetValue(property, out var t) ? t : null;
        public void SetTexture(string property, Texture value) => textures[property] = value;
        public Vector2 GetTextureOffset(string property) => offsets.TryGetValue(property, out var o) ? o : Vector2.zero;
        public void SetTextureOffset(string property, Vector2 offset) => offsets[property] = offset;
    }

    public class Mesh : Object
    {
        public Bounds bounds;
    }

    // Renderers: slot materials are shared assets until `material`/`materials` is read, which gives
    // this renderer its own copy (named "... (Instance)") once and returns that copy afterwards.
    public class Renderer : Component
    {
        Material[] slots = new Material[0];
        HashSet<Material> instances = new HashSet<Material>();

        public bool enabled { get; set; } = true;

        public Material sharedMaterial
        {
            get => slots.Length > 0 ? slots[0] : null;
            set { if (slots.Length == 0) slots = new Material[1]; slots[0] = value; }
        }
        public Material[] sharedMaterials { get => (Material[])slots.Clone(); set => slots = value == null ? new Material[0] : (Material[])value.Clone(); }
        public Material material
        {
            get => slots.Length > 0 ? Own(0) : null;
            set => sharedMaterial = value;
        }
        public Material[] materials
        {
            get { for (int i = 0; i < slots.Length; i++) Own(i); return (Material[])slots.Clone(); }
            set => sharedMaterials = value;
        }
        Material Own(int i)
        {
            var m = slots[i];
            if (m == null || instances.Contains(m)) return m;
            var copy = new Material(m) { name = m.name + " (Instance)" };
            instances.Add(copy);
            return slots[i] = copy;
        }

        // World box of the mesh bounds (a point at the transform when there is no mesh).
        public Bounds bounds
        {
            get
            {
                // A MeshRenderer never has a mesh here, so its bounds are always a zero-size box
                // at the transform's position, while Unity sizes it from the MeshFilter's mesh;
                // only a SkinnedMeshRenderer with a sharedMesh gets a real box.
                var local = (this as SkinnedMeshRenderer)?.sharedMesh?.bounds ?? new Bounds(Vector3.zero, Vector3.zero);
                Vector3 lo = new Vector3(float.MaxValue, float.MaxValue, float.MaxValue), hi = -lo;
                for (int i = 0; i < 8; i++)
                {
                    var corner = local.center + new Vector3((i & 1) == 0 ? -local.extents.x : local.extents.x,
                        (i & 2) == 0 ? -local.extents.y : local.extents.y, (i & 4) == 0 ? -local.extents.z : local.extents.z);
                    var p = transform.TransformPoint(corner);
                    lo = new Vector3(Math.Min(lo.x, p.x), Math.Min(lo.y, p.y), Math.Min(lo.z, p.z));
                    hi = new Vector3(Math.Max(hi.x, p.x), Math.Max(hi.y, p.y), Math.Max(hi.z, p.z));
                }
                return new Bounds((lo + hi) * 0.5f, hi - lo);
            }
        }

        protected internal override void OnCloned()
        {
            slots = (Material[])slots.Clone();
            instances = new HashSet<Material>();
        }
    }

    public class MeshRenderer : Renderer { }

    public class SkinnedMeshRenderer : Renderer
    {
        Dictionary<int, float> weights = new Dictionary<int, float>();
        public Mesh sharedMesh;
        public void SetBlendShapeWeight(int index, float value) => weights[index] = value;
        public float GetBlendShapeWeight(int index) => weights.TryGetValue(index, out var w) ? w : 0f;
        protected internal override void OnCloned() { base.OnCloned(); weights = new Dictionary<int, float>(weights); }
    }

    public class LineRenderer : Renderer
    {
        Vector3[] points = new Vector3[2];
        public Color startColor = Color.white;
        public int positionCount { get => points.Length; set => Array.Resize(ref points, Math.Max(0, value)); }
        public void SetPosition(int index, Vector3 position) => points[index] = position;
        public Vector3 GetPosition(int index) => points[index];
        // Like the engine, fills the first positionCount points; positionCount itself is not changed.
        public void SetPositions(Vector3[] positions) => Array.Copy(positions, points, Math.Min(positions.Length, points.Length));
        protected internal override void OnCloned() { base.OnCloned(); points = (Vector3[])points.Clone(); }
    }

    // Textures: a Texture2D keeps real pixels (row 0 at the bottom); a render texture is never drawn
    // into, so it reads back as clear.
    public class Texture : Object
    {
        public virtual int width { get; protected set; }
        public virtual int height { get; protected set; }
        public FilterMode filterMode = FilterMode.Bilinear;
        public TextureWrapMode wrapMode = TextureWrapMode.Repeat;
        internal virtual Color PixelAt(int x, int y) => default(Color);
    }

    public class Texture2D : Texture
    {
        Color[] pixels;
        public Texture2D(int width, int height) { this.width = width; this.height = height; pixels = new Color[width * height]; }
        public Color[] GetPixels() => (Color[])pixels.Clone();
        public void SetPixels(Color[] colors)
        {
            if (colors == null || colors.Length != pixels.Length) throw new ArgumentException("SetPixels needs width*height colors");
            Array.Copy(colors, pixels, pixels.Length);
        }
        /// <summary>
        /// This does nothing because the pixels are stored and read directly. In Unity, SetPixels
        /// changes are not uploaded for rendering until Apply is called.
        /// </summary>
        public void Apply() { }
        internal override Color PixelAt(int x, int y) => x >= 0 && y >= 0 && x < width && y < height ? pixels[y * width + x] : default(Color);
        // Copies a rectangle of the active render texture (or the screen) into this texture at (destX, destY).
        public void ReadPixels(Rect source, int destX, int destY)
        {
            var from = RenderTexture.active;
            for (int y = 0; y < (int)source.height; y++)
                for (int x = 0; x < (int)source.width; x++)
                {
                    int tx = destX + x, ty = destY + y;
                    if (tx < 0 || ty < 0 || tx >= width || ty >= height) continue;
                    // When no render texture is active, this writes clear pixels. Unity would read
                    // the screen instead.
                    pixels[ty * width + tx] = from == null ? default(Color) : from.PixelAt((int)source.x + x, (int)source.y + y);
                }
        }
    }

    public class RenderTexture : Texture
    {
        public int depth;
        public RenderTexture(int width, int height, int depth) { this.width = width; this.height = height; this.depth = depth; }
        static RenderTexture current;
        static RenderTexture() => Engine.ResetSubsystems += () => current = null;
        public static RenderTexture active { get => current; set => current = value; }
    }

    public class Camera : Behaviour
    {
        public int cullingMask = -1;
        public bool orthographic;
        public float fieldOfView = 60f;
        public RenderTexture targetTexture;
        public Color backgroundColor = Color.black;

        // The first enabled camera on an active object tagged "MainCamera".
        public static Camera main =>
            Engine.objects.Where(g => !g.destroyed && g.tag == "MainCamera" && g.activeInHierarchy)
                .SelectMany(g => g.GetComponents<Camera>()).FirstOrDefault(c => c.enabled);
    }

    public class Light : Behaviour
    {
        public float intensity = 1f;
    }

    // Nothing is drawn: Graphics records what it was given during the current frame.
    public static class Graphics
    {
        static int frame = -1;
        static readonly List<(Rect screenRect, Texture texture)> drawn = new List<(Rect, Texture)>();
        static readonly List<(Texture source, RenderTexture dest)> blitted = new List<(Texture, RenderTexture)>();
        static Graphics() => Engine.ResetSubsystems += () => { drawn.Clear(); blitted.Clear(); frame = -1; };
        static void NewFrame() { if (frame != Time.frameCount) { frame = Time.frameCount; drawn.Clear(); blitted.Clear(); } }

        public static IReadOnlyList<(Rect screenRect, Texture texture)> drawnThisFrame { get { NewFrame(); return drawn; } }
        public static IReadOnlyList<(Texture source, RenderTexture dest)> blitsThisFrame { get { NewFrame(); return blitted; } }
        public static void DrawTexture(Rect screenRect, Texture texture) { NewFrame(); drawn.Add((screenRect, texture)); }
        public static void Blit(Texture source, RenderTexture dest) { NewFrame(); blitted.Add((source, dest)); }
    }

    public static class GL
    {
        /// <summary>
        /// All three GL calls do nothing here. In Unity they push, pop and load the GL matrix
        /// stack.
        /// </summary>
        public static void PushMatrix() { }
        public static void PopMatrix() { }
        public static void LoadPixelMatrix(float left, float right, float bottom, float top) { }
    }

    public static class RenderSettings
    {
        static RenderSettings() => Engine.ResetSubsystems += () => { ambientSkyColor = Color.black; fog = false; };
        public static Color ambientSkyColor = Color.black;
        // The flat ambient colour is the same setting as the sky colour.
        public static Color ambientLight { get => ambientSkyColor; set => ambientSkyColor = value; }
        public static bool fog;
    }

    public static class QualitySettings
    {
        static QualitySettings() => Engine.ResetSubsystems += () => vSyncCount = 1;
        public static int vSyncCount = 1;
    }

    public static class Screen
    {
        static Screen() => Engine.ResetSubsystems += () => { width = 1920; height = 1080; fullScreen = true; };
        public static int width { get; private set; } = 1920;
        public static int height { get; private set; } = 1080;
        public static bool fullScreen { get; set; } = true;
        /// <summary>
        /// The new size takes effect at once and can be read back immediately. In Unity, the switch
        /// happens only once the current frame has finished.
        /// </summary>
        public static void SetResolution(int width, int height, bool fullscreen) { Screen.width = width; Screen.height = height; fullScreen = fullscreen; }
    }

    public static class Cursor
    {
        static Cursor() => Engine.ResetSubsystems += () => { visible = true; lockState = CursorLockMode.None; };
        public static bool visible = true;
        public static CursorLockMode lockState = CursorLockMode.None;
    }
}

namespace UnityEngine.Rendering
{
    // Holder so `using UnityEngine.Rendering;` (Barbara.cs) resolves; src uses nothing from it.
    internal static class RenderingNamespace { }
}

namespace UnityStandardAssets.ImageEffects
{
    // Placeholder so the unused `using UnityStandardAssets.ImageEffects;` in EquipmentMenu.cs resolves.
    internal static class ImageEffectsNamespace { }
}
