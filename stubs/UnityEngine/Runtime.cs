// Stand-in for Unity's runtime services (the engine is not on this machine): Time, Debug, Application,
// PlayerPrefs (kept in a JSON file under persistentDataPath), Screen, Cursor, Input (keys from the host),
// Resources (files under Application.dataPath/Resources and prefabs that the host registers),
// TextAsset, JsonUtility (handed on to Newtonsoft.Json), LayerMask and the inspector attributes.
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using Newtonsoft.Json;
using Newtonsoft.Json.Serialization;

namespace UnityEngine
{
    public static class Time
    {
        public static float deltaTime { get; internal set; }
        public static float unscaledDeltaTime { get; internal set; }
        public static float time { get; internal set; }
        public static float unscaledTime { get; internal set; }
        public static float fixedDeltaTime { get; set; } = Engine.FrameTime;
        public static float timeScale { get; set; } = 1;
        public static int frameCount { get; internal set; }
        internal static void Reset() { deltaTime = unscaledDeltaTime = time = unscaledTime = 0; timeScale = 1; frameCount = 0; }
    }

    public enum LogType { Error, Assert, Warning, Log, Exception }

    public static class Debug
    {
        public static void Log(object m) { HostLog.Print("Log", m?.ToString() ?? "Null"); }
        public static void LogFormat(string f, params object[] a) { Log(string.Format(f, a)); }
        public static void LogWarning(object m) { HostLog.Print("Warning", m?.ToString() ?? "Null"); }
        public static void LogWarningFormat(string f, params object[] a) { LogWarning(string.Format(f, a)); }
        public static void LogError(object m) { HostLog.Print("Error", m?.ToString() ?? "Null"); }
        public static void LogErrorFormat(string f, params object[] a) { LogError(string.Format(f, a)); }
        public static void DrawRay(Vector3 start, Vector3 dir, Color c) { }
    }

    public static class Gizmos
    {
        public static Color color { get; set; }
        public static void DrawLine(Vector3 a, Vector3 b) { }
        public static void DrawSphere(Vector3 c, float r) { }
    }


    public static class Application
    {
        /// <summary>The folder that holds Resources/ (Unity's Assets folder): beside the program.</summary>
        public static string dataPath { get; set; } = AppContext.BaseDirectory.TrimEnd('/', '\\');
        /// <summary>The folder that the environment variable PERSISTENT_DATA_PATH names.</summary>
        public static string persistentDataPath
        {
            get
            {
                // Unlike Unity, whose path comes from the company and product names, an unset or
                // empty variable falls back to .local/share/game under the user profile, and each
                // read creates the folder.
                string p = Environment.GetEnvironmentVariable("PERSISTENT_DATA_PATH");
                if (string.IsNullOrEmpty(p)) p = Path.Combine(Environment.GetFolderPath(Environment.SpecialFolder.UserProfile), ".local", "share", "game");
                Directory.CreateDirectory(p);
                return p;
            }
        }
        /// <summary>
        /// A fixed "1.0" here; Unity returns the project's version setting.
        /// </summary>
        public static string version => "1.0";
        /// <summary>
        /// Unity closes the player; here the call is logged and a flag is set.
        /// </summary>
        public static void Quit() { HostLog.Print("Quit", "Application.Quit"); Engine.QuitRequested = true; }
    }

    public enum DeviceType { Unknown, Handheld, Console, Desktop }
    public static class SystemInfo
    {
        public static string deviceModel => "PC";
        public static string deviceName => Environment.MachineName;
        public static DeviceType deviceType => DeviceType.Desktop;
    }

    public class UnityException : Exception { public UnityException(string m) : base(m) { } }


    public static class PlayerPrefs
    {
        static Dictionary<string, object> values;
        static string FilePath => Path.Combine(Application.persistentDataPath, "PlayerPrefs.json");
        static Dictionary<string, object> Values
        {
            get
            {
                if (values == null)
                    values = File.Exists(FilePath) ? JsonConvert.DeserializeObject<Dictionary<string, object>>(File.ReadAllText(FilePath)) : new Dictionary<string, object>();
                return values;
            }
        }
        public static bool HasKey(string k) => Values.ContainsKey(k);
        /// <summary>
        /// Every setter and DeleteKey writes the whole file at once, while Unity keeps changes in
        /// memory until Save or quit; the file is read on first use and never read again.
        /// </summary>
        public static void DeleteKey(string k) { Values.Remove(k); Save(); }
        public static void SetString(string k, string v) { Values[k] = v; Save(); }
        public static string GetString(string k, string d = "") => Values.TryGetValue(k, out var v) ? v?.ToString() : d;
        public static void SetInt(string k, int v) { Values[k] = v; Save(); }
        public static int GetInt(string k, int d = 0) => Values.TryGetValue(k, out var v) ? Convert.ToInt32(v) : d;
        public static void Save() { File.WriteAllText(FilePath, JsonConvert.SerializeObject(Values)); }
    }

    public static class Screen
    {
        /// <summary>
        /// Fixed at 1920 by 1080 here, whatever the window; Unity reports the current screen size.
        /// Camera's pixel size and aspect (16:9, about 1.78) follow these.
        /// </summary>
        public static int width => 1920;
        public static int height => 1080;
        public static bool autorotateToPortrait { get; set; }
        public static bool autorotateToPortraitUpsideDown { get; set; }
        public static bool autorotateToLandscapeLeft { get; set; }
        public static bool autorotateToLandscapeRight { get; set; }
    }

    public static class Cursor
    {
        public static bool visible { get; set; } = true;
    }

    public class TextAsset : Object
    {
        public string text { get; }
        public TextAsset(string text) { this.text = text; }
        public override string ToString() => text;
    }

    public static class Resources
    {
        public static string Root => Path.Combine(Application.dataPath, "Resources");
        static readonly string[] TextExtensions = { ".txt", ".json", ".bytes", ".csv", ".xml", ".html" };
        static readonly Dictionary<string, Object> cache = new Dictionary<string, Object>();

        static string FileFor(string path, bool text)
        {
            string dir = Path.GetDirectoryName(Path.Combine(Root, path)), stem = Path.GetFileName(path);
            if (!Directory.Exists(dir)) return null;
            return Directory.GetFiles(dir).Where(f => Path.GetFileNameWithoutExtension(f) == stem)
                .FirstOrDefault(f => TextExtensions.Contains(Path.GetExtension(f).ToLowerInvariant()) == text);
        }

        public static T Load<T>(string path) where T : Object => Load(path, typeof(T)) as T;
        public static Object Load(string path) => Load(path, typeof(Object));
        /// <summary>
        /// Unlike Unity, which hands back the same object for the same asset, a ScriptableObject is
        /// rebuilt from its JSON on each call and a TextAsset is made anew; only sprites, textures,
        /// materials and audio clips are cached, keyed by type name and file, and those are empty
        /// placeholders.
        /// </summary>
        public static Object Load(string path, Type type)
        {
            if (type == typeof(GameObject) || type.IsSubclassOf(typeof(Component)) || type == typeof(Object))
            {
                var prefab = Engine.GetPrefab(path);
                if (prefab != null) return type == typeof(GameObject) || type == typeof(Object) ? prefab : prefab.GetComponent(type);
            }
            if (type == typeof(TextAsset) || type == typeof(Object))
            {
                string f = FileFor(path, true);
                if (f != null) return new TextAsset(File.ReadAllText(f)) { name = Path.GetFileNameWithoutExtension(f) };
            }
            if (typeof(ScriptableObject).IsAssignableFrom(type))
            {
                string f = FileFor(path, true);
                if (f == null) return null;
                var so = (ScriptableObject)JsonUtility.FromJson(File.ReadAllText(f), type);
                so.name = Path.GetFileNameWithoutExtension(f);
                return so;
            }
            if (type == typeof(Sprite) || type == typeof(Texture2D) || type == typeof(Texture) || type == typeof(Object) || type == typeof(Material) || type == typeof(AudioClip))
            {
                string f = FileFor(path, false);
                if (f == null) return null;
                string key = type.Name + ":" + f;
                if (!cache.TryGetValue(key, out var asset))
                {
                    asset = type == typeof(Texture2D) || type == typeof(Texture) ? new Texture2D(1, 1) : type == typeof(Material) ? new Material((Shader)null)
                        : type == typeof(AudioClip) ? (Object)new AudioClip() : new Sprite();
                    asset.name = Path.GetFileNameWithoutExtension(f);
                    cache[key] = asset;
                }
                return asset;
            }
            return null;
        }

        public static T[] LoadAll<T>(string path) where T : Object => LoadAll(path, typeof(T)).Cast<T>().ToArray();
        public static Object[] LoadAll(string path, Type type)
        {
            var found = new List<Object>();
            string dir = Path.Combine(Root, path);
            if (Directory.Exists(dir))
                foreach (var f in Directory.GetFiles(dir, "*", SearchOption.AllDirectories).OrderBy(f => f, StringComparer.Ordinal))
                {
                    string rel = Path.GetRelativePath(Root, f).Replace('\\', '/');
                    var o = Load(rel.Substring(0, rel.Length - Path.GetExtension(rel).Length), type);
                    if (o != null && !found.Contains(o)) found.Add(o);
                }
            string prefix = path.TrimEnd('/') + "/";
            foreach (var p in Engine.PrefabPaths.Where(p => p.StartsWith(prefix, StringComparison.OrdinalIgnoreCase)).ToList())
            {
                var o = Load(p, type);
                if (o != null && !found.Contains(o)) found.Add(o);
            }
            return found.ToArray();
        }

        public static T[] FindObjectsOfTypeAll<T>() where T : Object => Engine.FindAllIncludingPrefabs<T>().ToArray();
        /// <summary>
        /// Finishes at once and returns an operation already done at progress 1; Unity's unload
        /// runs asynchronously.
        /// </summary>
        public static AsyncOperation UnloadUnusedAssets()
        {
            Engine.UnloadUnusedPrefabs();
            return new AsyncOperation { isDone = true, progress = 1 };
        }
    }

    public static class JsonUtility
    {
        /// <summary>Unity's rules: public fields and [SerializeField] private fields, no properties.</summary>
        class UnityFields : DefaultContractResolver
        {
            protected override IList<JsonProperty> CreateProperties(Type type, MemberSerialization ms)
            {
                var props = new List<JsonProperty>();
                for (Type t = type; t != null && t != typeof(object) && t != typeof(Object); t = t.BaseType)
                    foreach (var f in t.GetFields(System.Reflection.BindingFlags.Instance | System.Reflection.BindingFlags.Public | System.Reflection.BindingFlags.NonPublic | System.Reflection.BindingFlags.DeclaredOnly))
                        if (!f.IsNotSerialized && (f.IsPublic || f.IsDefined(typeof(SerializeField), true)))
                        {
                            var p = CreateProperty(f, ms);
                            p.Readable = p.Writable = true;
                            props.Add(p);
                        }
                return props;
            }
        }
        /// <summary>An asset field of a data file under Resources: where Unity keeps the asset's file id, the
        /// stand-in names the asset by its Resources path, and loads it.</summary>
        class AssetReference : JsonConverter
        {
            public override bool CanWrite => false;
            public override bool CanConvert(Type t) => typeof(Object).IsAssignableFrom(t);
            public override object ReadJson(JsonReader r, Type t, object existing, JsonSerializer s)
            {
                if (r.Value is string path) return Resources.Load(path, t);
                r.Skip();
                return null;
            }
            public override void WriteJson(JsonWriter w, object v, JsonSerializer s) { throw new NotSupportedException(); }
        }
        static readonly JsonSerializerSettings settings = new JsonSerializerSettings { ContractResolver = new UnityFields(), ObjectCreationHandling = ObjectCreationHandling.Replace, Converters = { new AssetReference() } };
        public static string ToJson(object o) => JsonConvert.SerializeObject(o, settings);
        public static T FromJson<T>(string json) => (T)FromJson(json, typeof(T));
        public static object FromJson(string json, Type t)
        {
            // As Unity's: empty text gives null, and a type without a parameterless constructor is made without one.
            if (string.IsNullOrEmpty(json)) return null;
            object o = t.IsValueType || t.GetConstructor(System.Reflection.BindingFlags.Instance | System.Reflection.BindingFlags.Public | System.Reflection.BindingFlags.NonPublic, null, Type.EmptyTypes, null) != null
                ? Activator.CreateInstance(t, true) : System.Runtime.CompilerServices.RuntimeHelpers.GetUninitializedObject(t);
            JsonConvert.PopulateObject(json, o, settings);
            return o;
        }
    }

    public struct LayerMask
    {
        /// <summary>
        /// Layer names come from this fixed table rather than the project's settings; a name not in
        /// it gives -1, as in Unity.
        /// </summary>
        internal static readonly string[] names = { "Default", "TransparentFX", "Ignore Raycast", "", "Water", "UI", "", "", "Floor", "Obstacle", "Player" };
        public int value;
        public static implicit operator int(LayerMask m) => m.value;
        public static implicit operator LayerMask(int v) => new LayerMask { value = v };
        public static int NameToLayer(string n) => Array.IndexOf(names, n);
        public static int GetMask(params string[] layers)
        {
            int m = 0;
            foreach (var n in layers) { int i = NameToLayer(n); if (i >= 0) m |= 1 << i; }
            return m;
        }
    }

    [AttributeUsage(AttributeTargets.Field)] public sealed class SerializeField : Attribute { }
    [AttributeUsage(AttributeTargets.Field)] public sealed class HideInInspector : Attribute { }
    /// <summary>
    /// Header, Tooltip, Range and ContextMenu drop their arguments here, where Unity keeps them as
    /// fields that the inspector reads.
    /// </summary>
    [AttributeUsage(AttributeTargets.Field)] public sealed class HeaderAttribute : Attribute { public HeaderAttribute(string h) { } }
    [AttributeUsage(AttributeTargets.Field)] public sealed class TooltipAttribute : Attribute { public TooltipAttribute(string t) { } }
    [AttributeUsage(AttributeTargets.Field)] public sealed class RangeAttribute : Attribute { public RangeAttribute(float min, float max) { } }
    [AttributeUsage(AttributeTargets.Method)] public sealed class ContextMenu : Attribute { public ContextMenu(string n) { } }
    [AttributeUsage(AttributeTargets.Class)] public sealed class CreateAssetMenuAttribute : Attribute { }
    [AttributeUsage(AttributeTargets.Class, AllowMultiple = true)]
    public sealed class RequireComponent : Attribute
    {
        public Type m_Type0;
        public RequireComponent(Type t) { m_Type0 = t; }
    }
    public enum RuntimeInitializeLoadType { AfterSceneLoad, BeforeSceneLoad }
    [AttributeUsage(AttributeTargets.Method)]
    public sealed class RuntimeInitializeOnLoadMethodAttribute : Attribute
    {
        public RuntimeInitializeLoadType loadType { get; }
        public RuntimeInitializeOnLoadMethodAttribute(RuntimeInitializeLoadType t) { loadType = t; }
    }
}
