// Stand-in for the Unity engine (UnityEngine): Resources and TextAsset, PlayerPrefs (a file in persistentDataPath), JsonUtility (via Newtonsoft.Json).
using System;
using System.Collections.Generic;
using System.IO;
using System.Reflection;
using System.Text;
using Newtonsoft.Json;
using Newtonsoft.Json.Serialization;
using StubHost;

namespace UnityEngine
{
    public class TextAsset : Object
    {
        readonly byte[] data;
        public TextAsset() : this("") { }
        public TextAsset(string text) { data = Encoding.UTF8.GetBytes(text ?? ""); }
        internal TextAsset(byte[] bytes) { data = bytes; }
        public string text { get { return Encoding.UTF8.GetString(data); } }
        public override string ToString() { return text; }
    }

    // Resources.Load: a registered asset (StubHost.Prefabs), else a TextAsset from the shipped Resources folder,
    // else for art and sound a blank placeholder of the asked type (a blank object for a prefab asked for as a GameObject).
    public static class Resources
    {
        internal static readonly Dictionary<string, Object> cache = new Dictionary<string, Object>();

        public static Object Load(string path) { return Load(path, typeof(Object)); }
        public static T Load<T>(string path) where T : Object { return Load(path, typeof(T)) as T; }
        public static Object Load(string path, Type systemTypeInstance)
        {
            string p = Prefabs.Normalize(path);
            if (Prefabs.assets.TryGetValue(p, out Object a) && Object.Alive(a))
            {
                if (systemTypeInstance.IsInstanceOfType(a)) return a;
                if (a is GameObject go && typeof(Component).IsAssignableFrom(systemTypeInstance)) return go.GetComponent(systemTypeInstance);
            }
            if (systemTypeInstance.IsAssignableFrom(typeof(TextAsset)))
            {
                // Any file with that name is read as a TextAsset here, whatever its extension.
                // Unity gives a TextAsset only for files imported as text, such as .txt, .json or
                // .bytes.
                string file = FindFile(p);
                if (file != null) return Cached(p + "|text", () => new TextAsset(File.ReadAllBytes(file)) { name = Path.GetFileNameWithoutExtension(file) });
            }
            return Placeholder(p, systemTypeInstance);
        }

        public static T[] LoadAll<T>(string path) where T : Object
        {
            Object[] all = LoadAll(path, typeof(T));
            T[] r = new T[all.Length];
            for (int i = 0; i < r.Length; i++) r[i] = (T)all[i];
            return r;
        }
        const int BlankFolderSize = 16;
        public static Object[] LoadAll(string path, Type systemTypeInstance)
        {
            string p = Prefabs.Normalize(path);
            List<string> keys = new List<string>();
            foreach (string k in Prefabs.assets.Keys) if (k == p || k.StartsWith(p + "/")) keys.Add(k);
            string dir = Path.Combine(Paths.ResourcesFolder, p);
            if (systemTypeInstance.IsAssignableFrom(typeof(TextAsset)) && Directory.Exists(dir))
                foreach (string f in Directory.GetFiles(dir, "*", SearchOption.AllDirectories))
                {
                    string k = Prefabs.Normalize(Path.GetRelativePath(Paths.ResourcesFolder, f));
                    k = k.Substring(0, k.Length - Path.GetExtension(k).Length);
                    if (!keys.Contains(k)) keys.Add(k);
                }
            keys.Sort(StringComparer.Ordinal);
            List<Object> found = new List<Object>();
            foreach (string k in keys)
            {
                Object o = Load(k, systemTypeInstance);
                if (o != null && !(o is Object x && IsPlaceholder(x))) found.Add(o);
            }
            // A folder of art or sound that isn't here answers a few blank placeholders (the game indexes into such folders).
            for (int i = 0; found.Count < BlankFolderSize && keys.Count == 0; i++)
            {
                Object blank = Placeholder(p + "/" + i, systemTypeInstance);
                if (blank == null) break;
                found.Add(blank);
            }
            return found.ToArray();
        }

        /// <summary>
        /// Completes at once and frees nothing, unlike Unity, which unloads unreferenced assets in
        /// the background.
        /// </summary>
        public static AsyncOperation UnloadUnusedAssets() { AsyncOperation op = new AsyncOperation(); op.Complete(); return op; }

        static readonly HashSet<Object> placeholders = new HashSet<Object>();
        static bool IsPlaceholder(Object o) { return placeholders.Contains(o); }

        static Object Placeholder(string p, Type type)
        {
            // Missing art: a model or effect prefab is a blank object (see StubHost.Blanks).
            if (type == typeof(GameObject))
                return Cached(p + "|prefab", () =>
                {
                    GameObject go = Prefabs.NewAsset(p.Substring(p.LastIndexOf('/') + 1));
                    Blanks.Mark(go);
                    placeholders.Add(go);
                    return go;
                });
            if (type == typeof(Object) || type.IsAbstract || !typeof(Object).IsAssignableFrom(type) || typeof(GameObject).IsAssignableFrom(type)
                || typeof(Component).IsAssignableFrom(type) || typeof(ScriptableObject).IsAssignableFrom(type) || type == typeof(TextAsset)) return null;
            return Cached(p + "|" + type.FullName, () =>
            {
                Object o = (Object)Activator.CreateInstance(type, true);
                o.name = p.Substring(p.LastIndexOf('/') + 1);
                placeholders.Add(o);
                return o;
            });
        }

        static Object Cached(string key, Func<Object> make)
        {
            if (!cache.TryGetValue(key, out Object o) || !Object.Alive(o)) cache[key] = o = make();
            return o;
        }

        static string FindFile(string p)
        {
            string dir = Path.GetDirectoryName(Path.Combine(Paths.ResourcesFolder, p));
            if (!Directory.Exists(dir)) return null;
            string name = Path.GetFileName(p);
            foreach (string f in Directory.GetFiles(dir, name + ".*")) if (Path.GetFileNameWithoutExtension(f) == name) return f;
            return null;
        }
    }

    // Kept in PlayerPrefs.json in Application.persistentDataPath; every change is written at once.
    public static class PlayerPrefs
    {
        static Dictionary<string, object> values;
        static string loadedFrom;

        static Dictionary<string, object> Values
        {
            get
            {
                string file = Path.Combine(Application.persistentDataPath, "PlayerPrefs.json");
                if (values == null || loadedFrom != file)
                {
                    loadedFrom = file;
                    values = File.Exists(file) ? JsonConvert.DeserializeObject<Dictionary<string, object>>(File.ReadAllText(file)) : null;
                    values = values ?? new Dictionary<string, object>();
                }
                return values;
            }
        }

        internal static void Forget() { values = null; }

        public static void SetInt(string key, int value) { Values[key] = (long)value; Save(); }
        public static void SetString(string key, string value) { Values[key] = value ?? ""; Save(); }
        public static int GetInt(string key) { return GetInt(key, 0); }
        public static int GetInt(string key, int defaultValue) { return Values.TryGetValue(key, out object v) && v is long l ? (int)l : defaultValue; }
        public static string GetString(string key) { return GetString(key, ""); }
        public static string GetString(string key, string defaultValue) { return Values.TryGetValue(key, out object v) && v is string s ? s : defaultValue; }
        public static bool HasKey(string key) { return Values.ContainsKey(key); }
        public static void DeleteKey(string key) { if (Values.Remove(key)) Save(); }
        public static void Save() { File.WriteAllText(loadedFrom ?? Path.Combine(Application.persistentDataPath, "PlayerPrefs.json"), JsonConvert.SerializeObject(Values)); }
    }

    // Public and [SerializeField] fields of the types Unity serializes (not properties, not engine objects), as Unity's
    // JsonUtility; the work is Newtonsoft.Json's.
    public static class JsonUtility
    {
        class FieldsOnly : DefaultContractResolver
        {
            protected override List<MemberInfo> GetSerializableMembers(Type objectType)
            {
                List<MemberInfo> l = new List<MemberInfo>();
                for (Type t = objectType; t != null && t != typeof(object); t = t.BaseType)
                {
                    List<MemberInfo> own = new List<MemberInfo>();
                    foreach (FieldInfo f in t.GetFields(BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.DeclaredOnly))
                        if (!f.IsDefined(typeof(NonSerializedAttribute), false) && !f.IsInitOnly && (f.IsPublic || f.IsDefined(typeof(SerializeField), false))
                            && Cloner.CanSerialize(f.FieldType) && !typeof(Object).IsAssignableFrom(f.FieldType)) own.Add(f);
                    l.InsertRange(0, own);
                }
                return l;
            }
            protected override JsonProperty CreateProperty(MemberInfo member, MemberSerialization memberSerialization)
            {
                JsonProperty p = base.CreateProperty(member, memberSerialization);
                p.Readable = p.Writable = true;
                return p;
            }
        }

        static readonly JsonSerializerSettings settings = new JsonSerializerSettings
        {
            ContractResolver = new FieldsOnly(),
            ObjectCreationHandling = ObjectCreationHandling.Replace,
            ReferenceLoopHandling = ReferenceLoopHandling.Ignore,
        };

        public static string ToJson(object obj) { return ToJson(obj, false); }
        public static string ToJson(object obj, bool prettyPrint)
        {
            if (obj == null) return "";
            return JsonConvert.SerializeObject(obj, prettyPrint ? Formatting.Indented : Formatting.None, settings);
        }
        public static T FromJson<T>(string json) { return (T)FromJson(json, typeof(T)); }
        public static object FromJson(string json, Type type)
        {
            if (string.IsNullOrEmpty(json)) return null;
            return JsonConvert.DeserializeObject(json, type, settings);
        }
        public static void FromJsonOverwrite(string json, object objectToOverwrite)
        {
            if (!string.IsNullOrEmpty(json)) JsonConvert.PopulateObject(json, objectToOverwrite, settings);
        }
    }
}
