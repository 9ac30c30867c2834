// Stand-in for the engine's persistence API: Application (data folder, platform, quit flag), PlayerPrefs (kept in
// playerprefs.json in Application.persistentDataPath), JsonUtility (reflection serialiser with the engine's field
// rules) and the inspector attributes the scripts use.
using System;
using System.Collections;
using System.Collections.Concurrent;
using System.Collections.Generic;
using System.Globalization;
using System.IO;
using System.Reflection;
using System.Runtime.CompilerServices;
using System.Text;
using System.Text.Json;
using System.Text.Json.Nodes;

namespace UnityEngine
{
    [AttributeUsage(AttributeTargets.Field)]
    public sealed class SerializeField : Attribute { }

    [AttributeUsage(AttributeTargets.Field)]
    public sealed class HideInInspector : Attribute { }

    [AttributeUsage(AttributeTargets.Field, AllowMultiple = true)]
    public class HeaderAttribute : Attribute
    {
        public readonly string header;
        public HeaderAttribute(string header) { this.header = header; }
    }

    public enum RuntimePlatform
    {
        OSXEditor = 0, OSXPlayer = 1, WindowsPlayer = 2, WindowsEditor = 7, LinuxPlayer = 13, LinuxEditor = 16
    }

    public static class Application
    {
        static string dataPath;

        // Tests point this at a fresh folder; PlayerPrefs reloads from the new folder on its next use.
        // null or "" goes back to the default, <temp>/game-persistent.
        public static string persistentDataPath
        {
            get
            {
                string p = dataPath ?? Path.Combine(Path.GetTempPath(), "game-persistent");
                Directory.CreateDirectory(p);
                return p;
            }
            set { dataPath = string.IsNullOrEmpty(value) ? null : Path.TrimEndingDirectorySeparator(Path.GetFullPath(value)); }
        }

        /// <summary>
        /// Settable here and fixed at WindowsPlayer unless a caller changes it, unlike Unity, where
        /// Application.platform is read-only and reports the platform the code runs on.
        /// </summary>
        public static RuntimePlatform platform { get; set; } = RuntimePlatform.WindowsPlayer;
        public static int targetFrameRate { get; set; } = -1;

        // Set by Quit(); the process keeps running, a host or test reads (and may reset) it.
        public static bool quitRequested;
        public static void Quit() { quitRequested = true; }
    }

    /// <summary>
    /// Keeps only int and string values in a JSON file and has no float, HasKey or DeleteKey calls,
    /// unlike Unity's PlayerPrefs, which also stores floats and keeps its data in a
    /// platform-specific store such as the registry or a plist.
    /// </summary>
    public static class PlayerPrefs
    {
        public const string FileName = "playerprefs.json";
        static readonly object gate = new object();
        static Dictionary<string, object> values;
        static string loadedDir;

        static Dictionary<string, object> Prefs()
        {
            string dir = Application.persistentDataPath;
            if (values != null && dir == loadedDir) return values;
            values = new Dictionary<string, object>();
            loadedDir = dir;
            string path = Path.Combine(dir, FileName);
            if (File.Exists(path))
            {
                try
                {
                    if (JsonNode.Parse(File.ReadAllText(path)) is JsonObject root)
                        foreach (var kv in root)
                        {
                            if (kv.Value is JsonValue v && v.GetValueKind() == JsonValueKind.String) values[kv.Key] = v.GetValue<string>();
                            else if (kv.Value is JsonValue n && n.GetValueKind() == JsonValueKind.Number && n.TryGetValue(out int i)) values[kv.Key] = i;
                        }
                }
                catch (JsonException) { }
            }
            return values;
        }

        static void Write()
        {
            var root = new JsonObject();
            foreach (var kv in values)
                root[kv.Key] = kv.Value is int i ? JsonValue.Create(i) : JsonValue.Create((string)kv.Value);
            File.WriteAllText(Path.Combine(loadedDir, FileName), root.ToJsonString(new JsonSerializerOptions { WriteIndented = true }));
        }

        /// <summary>
        /// Each set rewrites the whole file at once, whereas Unity keeps changes in memory and
        /// writes them on Save or when the application quits.
        /// </summary>
        static void Set(string key, object value)
        {
            if (key == null) throw new ArgumentNullException(nameof(key));
            lock (gate) { Prefs()[key] = value; Write(); }
        }

        static object Get(string key)
        {
            if (key == null) return null;
            lock (gate) return Prefs().TryGetValue(key, out var v) ? v : null;
        }

        public static int GetInt(string key) => GetInt(key, 0);
        public static int GetInt(string key, int defaultValue) => Get(key) is int i ? i : defaultValue;
        public static void SetInt(string key, int value) => Set(key, value);
        public static string GetString(string key) => GetString(key, "");
        public static string GetString(string key, string defaultValue) => Get(key) is string s ? s : defaultValue;
        public static void SetString(string key, string value) => Set(key, value ?? "");

        public static void DeleteAll()
        {
            lock (gate) { Prefs().Clear(); Write(); }
        }

        public static void Save()
        {
            lock (gate) { Prefs(); Write(); }
        }
    }

    public static class JsonUtility
    {
        const int MaxDepth = 10;
        static readonly CultureInfo CI = CultureInfo.InvariantCulture;
        static readonly ConcurrentDictionary<Type, FieldInfo[]> fieldCache = new ConcurrentDictionary<Type, FieldInfo[]>();

        public static string ToJson(object obj) => ToJson(obj, false);

        public static string ToJson(object obj, bool prettyPrint)
        {
            if (obj == null) return "";
            Type t = obj.GetType();
            if (IsLeaf(t) || ElementType(t) != null) return "{}";
            var sb = new StringBuilder();
            WriteObject(sb, obj, t, prettyPrint, 0);
            return sb.ToString();
        }

        public static T FromJson<T>(string json) => (T)FromJson(json, typeof(T));

        public static object FromJson(string json, Type type)
        {
            if (type == null) throw new ArgumentNullException(nameof(type));
            if (string.IsNullOrWhiteSpace(json)) return type.IsValueType ? Activator.CreateInstance(type) : null;
            object target = Create(type);
            ReadInto(Parse(json), target, type, 0);
            return target;
        }


        static JsonElement Parse(string json)
        {
            try
            {
                using var doc = JsonDocument.Parse(json, new JsonDocumentOptions { AllowTrailingCommas = true, CommentHandling = JsonCommentHandling.Skip });
                if (doc.RootElement.ValueKind != JsonValueKind.Object) throw new ArgumentException("JSON parse error: the root is not an object.");
                return doc.RootElement.Clone();
            }
            catch (JsonException e) { throw new ArgumentException("JSON parse error: " + e.Message, e); }
        }

        // ---- type rules ----

        static bool IsLeaf(Type t) => t.IsPrimitive || t.IsEnum || t == typeof(string) || t == typeof(decimal);

        static Type ElementType(Type t)
        {
            if (t.IsArray) return t.GetArrayRank() == 1 ? t.GetElementType() : null;
            return t.IsGenericType && t.GetGenericTypeDefinition() == typeof(List<>) ? t.GetGenericArguments()[0] : null;
        }

        static bool IsEngineObject(Type t)
        {
            for (; t != null; t = t.BaseType) if (t.FullName == "UnityEngine.Object") return true;
            return false;
        }

        static bool IsComposite(Type t)
        {
            if (IsLeaf(t) || t.IsAbstract || t.IsInterface || t.IsPointer || t.IsByRef || t.ContainsGenericParameters) return false;
            if (t.Namespace != null && t.Namespace.StartsWith("System", StringComparison.Ordinal)) return false;
            if (t.IsValueType) return t.Namespace == "UnityEngine" || t.IsDefined(typeof(SerializableAttribute), false);
            return t.IsDefined(typeof(SerializableAttribute), false) && !IsEngineObject(t);
        }

        static bool IsSerializable(Type t)
        {
            if (t == typeof(char) || t == typeof(IntPtr) || t == typeof(UIntPtr)) return false;
            if (IsLeaf(t) && t != typeof(decimal)) return true;
            Type e = ElementType(t);
            if (e != null) return ElementType(e) == null && IsSerializable(e);
            return IsComposite(t);
        }

        static FieldInfo[] Fields(Type type) => fieldCache.GetOrAdd(type, t =>
        {
            var chain = new List<Type>();
            for (Type c = t; c != null && c != typeof(object) && c != typeof(ValueType); c = c.BaseType)
                if (c == t || !(c.Namespace ?? "").StartsWith("UnityEngine", StringComparison.Ordinal)) chain.Insert(0, c);
            var list = new List<FieldInfo>();
            foreach (Type c in chain)
                foreach (FieldInfo f in c.GetFields(BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.DeclaredOnly))
                    if (!f.IsInitOnly && !f.IsDefined(typeof(NonSerializedAttribute), false) && (f.IsPublic || f.IsDefined(typeof(SerializeField), false)) && IsSerializable(f.FieldType))
                        list.Add(f);
            return list.ToArray();
        });

        static object Create(Type t)
        {
            if (t.IsValueType) return Activator.CreateInstance(t);
            try { return Activator.CreateInstance(t, true); }
            catch (MissingMethodException) { return RuntimeHelpers.GetUninitializedObject(t); }
        }

        // ---- writing ----

        static void NewLine(StringBuilder sb, bool pretty, int level)
        {
            if (pretty) sb.Append('\n').Append(' ', 4 * level);
        }

        static void WriteObject(StringBuilder sb, object obj, Type t, bool pretty, int depth)
        {
            sb.Append('{');
            bool first = true;
            foreach (FieldInfo f in Fields(t))
            {
                if (depth >= MaxDepth && !IsLeaf(f.FieldType)) continue;
                if (!first) sb.Append(',');
                first = false;
                NewLine(sb, pretty, depth + 1);
                WriteString(sb, f.Name);
                sb.Append(pretty ? ": " : ":");
                WriteValue(sb, f.GetValue(obj), f.FieldType, pretty, depth + 1);
            }
            if (!first) NewLine(sb, pretty, depth);
            sb.Append('}');
        }

        static void WriteValue(StringBuilder sb, object v, Type t, bool pretty, int depth)
        {
            if (t == typeof(string)) WriteString(sb, (string)v ?? "");
            else if (t == typeof(bool)) sb.Append((bool)v ? "true" : "false");
            else if (t == typeof(float)) WriteReal(sb, ((float)v).ToString("R", CI));
            else if (t == typeof(double)) WriteReal(sb, ((double)v).ToString("R", CI));
            else if (t.IsEnum) sb.Append(((IFormattable)Convert.ChangeType(v, Enum.GetUnderlyingType(t), CI)).ToString(null, CI));
            else if (t.IsPrimitive) sb.Append(((IFormattable)v).ToString(null, CI));
            else if (ElementType(t) is Type e)
            {
                sb.Append('[');
                int n = 0;
                if (v != null)
                    foreach (object item in (IList)v)
                    {
                        if (n++ > 0) sb.Append(',');
                        NewLine(sb, pretty, depth + 1);
                        WriteValue(sb, item, e, pretty, depth + 1);
                    }
                if (n > 0) NewLine(sb, pretty, depth);
                sb.Append(']');
            }
            else WriteObject(sb, v ?? Create(t), t, pretty, depth);
        }

        static void WriteReal(StringBuilder sb, string s)
        {
            if (s == "NaN" || s.EndsWith("Infinity", StringComparison.Ordinal)) { sb.Append('"').Append(s).Append('"'); return; }
            sb.Append(s);
            if (s.IndexOfAny(new[] { '.', 'E', 'e' }) < 0) sb.Append(".0");
        }

        static void WriteString(StringBuilder sb, string s)
        {
            sb.Append('"');
            foreach (char c in s)
            {
                switch (c)
                {
                    case '"': sb.Append("\\\""); break;
                    case '\\': sb.Append("\\\\"); break;
                    case '\n': sb.Append("\\n"); break;
                    case '\r': sb.Append("\\r"); break;
                    case '\t': sb.Append("\\t"); break;
                    case '\b': sb.Append("\\b"); break;
                    case '\f': sb.Append("\\f"); break;
                    default:
                        if (c < 0x20) sb.Append("\\u").Append(((int)c).ToString("x4", CI));
                        else sb.Append(c);
                        break;
                }
            }
            sb.Append('"');
        }

        // ---- reading: only fields present in the JSON are overwritten; unreadable values are left alone ----

        static void ReadInto(JsonElement el, object target, Type t, int depth)
        {
            foreach (FieldInfo f in Fields(t))
                if (el.TryGetProperty(f.Name, out JsonElement v) && TryRead(v, f.FieldType, f.GetValue(target), depth + 1, out object value))
                    f.SetValue(target, value);
        }

        static bool TryRead(JsonElement el, Type t, object existing, int depth, out object value)
        {
            value = null;
            JsonValueKind k = el.ValueKind;
            if (k == JsonValueKind.Null || k == JsonValueKind.Undefined) return false;
            string text = k == JsonValueKind.String ? el.GetString() : k == JsonValueKind.Number ? el.GetRawText() : null;
            if (t == typeof(string))
            {
                value = k == JsonValueKind.True ? "true" : k == JsonValueKind.False ? "false" : text;
                return value != null;
            }
            if (t == typeof(bool))
            {
                if (k == JsonValueKind.True || k == JsonValueKind.False) value = k == JsonValueKind.True;
                else if (k == JsonValueKind.Number && double.TryParse(text, NumberStyles.Float, CI, out double d)) value = d != 0;
                else if (k == JsonValueKind.String && bool.TryParse(text, out bool b)) value = b;
                return value != null;
            }
            if (t == typeof(float) || t == typeof(double))
            {
                if (text == null) return false;
                if (t == typeof(float) && float.TryParse(text, NumberStyles.Float, CI, out float fv)) value = fv;
                else if (t == typeof(double) && double.TryParse(text, NumberStyles.Float, CI, out double dv)) value = dv;
                return value != null;
            }
            if (t.IsEnum)
            {
                if (k == JsonValueKind.String && Enum.TryParse(t, text, true, out object ev)) { value = ev; return true; }
                if (!TryReadInteger(text, Enum.GetUnderlyingType(t), out object raw)) return false;
                value = Enum.ToObject(t, raw);
                return true;
            }
            if (t.IsPrimitive) return TryReadInteger(text, t, out value);
            if (ElementType(t) is Type e)
            {
                if (k != JsonValueKind.Array) return false;
                IList items = t.IsArray ? Array.CreateInstance(e, el.GetArrayLength()) : (IList)Activator.CreateInstance(t);
                int i = 0;
                foreach (JsonElement item in el.EnumerateArray())
                {
                    object v = TryRead(item, e, null, depth + 1, out object read) ? read : IsComposite(e) || e.IsValueType ? Create(e) : null;
                    if (t.IsArray) items[i++] = v; else items.Add(v);
                }
                value = items;
                return true;
            }
            if (k != JsonValueKind.Object || depth > MaxDepth) return false;
            value = existing ?? Create(t);
            ReadInto(el, value, t, depth);
            return true;
        }

        static bool TryReadInteger(string text, Type t, out object value)
        {
            value = null;
            if (text == null || !decimal.TryParse(text, NumberStyles.Float, CI, out decimal d)) return false;
            try { value = Convert.ChangeType(decimal.Truncate(d), t, CI); return true; }
            catch (OverflowException) { return false; }
        }
    }
}
