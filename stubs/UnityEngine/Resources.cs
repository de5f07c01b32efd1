// Stand-in for UnityEngine.Resources, TextAsset and JsonUtility. Resources reads the
// Resources folder copied beside the program: a .json or .txt file is a TextAsset, and a .json
// file naming its "class" is a ScriptableObject asset whose references to other assets are
// their Resources paths. JsonUtility hands on to System.Text.Json, fields only.
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Reflection;
using System.Text.Json;
using System.Text.Json.Serialization;
using System.Text.Json.Serialization.Metadata;

namespace UnityEngine
{
    public class TextAsset : Object
    {
        readonly string content;
        public TextAsset(string text) { content = text; }
        public string text => content;
    }

    public static class Resources
    {
        static readonly Dictionary<string, Object> registered = new Dictionary<string, Object>(StringComparer.OrdinalIgnoreCase);
        static readonly Dictionary<string, Object> cache = new Dictionary<string, Object>(StringComparer.OrdinalIgnoreCase);
        public static string root = Path.Combine(AppContext.BaseDirectory, "Resources");

        /// <summary>Puts an object (a prefab built by the host) at a Resources path, as the
        /// project's asset folders would hold it.</summary>
        public static void Register(string path, Object obj) => registered[path] = obj;
        internal static IEnumerable<Object> Loaded() => cache.Values.ToArray();
        internal static void Reset() => cache.Clear();
        public static T Load<T>(string path) where T : Object => Load(path, typeof(T)) as T;
        public static Object Load(string path, Type type)
        {
            Object o = Find(path);
            if (o is GameObject g && typeof(Component).IsAssignableFrom(type)) return g.GetComponent(type);
            return type.IsInstanceOfType(o) ? o : null;
        }

        static Object Find(string path)
        {
            path = path.Replace('\\', '/').Trim('/');
            if (registered.TryGetValue(path, out var r)) return r;
            if (cache.TryGetValue(path, out var c)) return c;
            // Unity's Resources.Load finds any asset type stored under a Resources folder. This
            // stub looks only for a .json or .txt file of that name under root, so a texture,
            // prefab or other asset gives null unless it was registered.
            foreach (var ext in new[] { ".json", ".txt" })
            {
                string file = Path.Combine(root, path + ext);
                if (File.Exists(file)) return Read(path, file);
            }
            return null;
        }
        public static T[] LoadAll<T>(string path) where T : Object => LoadAll(path, typeof(T)).Cast<T>().ToArray();
        public static Object[] LoadAll(string path, Type type)
        {
            path = path.Replace('\\', '/').Trim('/');
            var found = new List<Object>();
            string dir = Path.Combine(root, path);
            if (Directory.Exists(dir))
                foreach (var file in Directory.GetFiles(dir, "*", SearchOption.AllDirectories).OrderBy(f => f, StringComparer.Ordinal))
                {
                    string ext = Path.GetExtension(file);
                    // Files of any other type are passed over, so unlike Unity's LoadAll this
                    // never returns textures, prefabs or other assets stored on disk.
                    if (ext != ".json" && ext != ".txt") continue;
                    string rel = Path.GetRelativePath(root, file).Replace('\\', '/');
                    found.Add(Find(rel.Substring(0, rel.Length - ext.Length)));
                }
            else if (Find(path) is Object single) found.Add(single);
            foreach (var kv in registered) if (path == "" || kv.Key.StartsWith(path + "/", StringComparison.OrdinalIgnoreCase)) found.Add(kv.Value);
            return found.Where(type.IsInstanceOfType).Distinct().ToArray();
        }

        static Object Read(string path, string file)
        {
            string text = File.ReadAllText(file);
            Object result;
            if (Path.GetExtension(file) == ".json" && text.TrimStart().StartsWith("{"))
            {
                using var doc = JsonDocument.Parse(text);
                if (doc.RootElement.TryGetProperty("class", out var cls))
                {
                    Type t = FindType(cls.GetString()) ?? throw new TypeLoadException($"{file}: no class {cls.GetString()}");
                    var so = (ScriptableObject)Activator.CreateInstance(t, true);
                    so.name = Path.GetFileNameWithoutExtension(file);
                    cache[path] = so;
                    Fill(so, doc.RootElement);
                    Engine.Message(so, "Awake");
                    Engine.Message(so, "OnEnable");
                    return so;
                }
            }
            result = new TextAsset(text) { name = Path.GetFileNameWithoutExtension(file) };
            cache[path] = result;
            return result;
        }

        internal static Type FindType(string name)
        {
            foreach (var asm in AppDomain.CurrentDomain.GetAssemblies())
            {
                var t = asm.GetType(name, false);
                if (t != null) return t;
            }
            return null;
        }

        static void Fill(object target, JsonElement obj)
        {
            foreach (var f in Cloner.SerializedFields(target.GetType()))
                if (obj.TryGetProperty(f.Name, out var e)) f.SetValue(target, Convert(e, f.FieldType));
        }

        static object Convert(JsonElement e, Type type)
        {
            if (e.ValueKind == JsonValueKind.Null) return type.IsValueType ? Activator.CreateInstance(type) : null;
            if (typeof(Object).IsAssignableFrom(type)) return Reference(e.GetString(), type);
            if (type.IsArray)
            {
                var items = e.EnumerateArray().Select(x => Convert(x, type.GetElementType())).ToArray();
                var a = Array.CreateInstance(type.GetElementType(), items.Length);
                for (int i = 0; i < items.Length; i++) a.SetValue(items[i], i);
                return a;
            }
            if (type.IsGenericType && type.GetGenericTypeDefinition() == typeof(List<>))
            {
                var list = (System.Collections.IList)Activator.CreateInstance(type);
                foreach (var x in e.EnumerateArray()) list.Add(Convert(x, type.GetGenericArguments()[0]));
                return list;
            }
            if (type.IsClass && type != typeof(string) && type != typeof(AnimationCurve))
            {
                var o = Activator.CreateInstance(type, true);
                Fill(o, e);
                return o;
            }
            return JsonSerializer.Deserialize(e.GetRawText(), type, JsonUtility.options);
        }

        static Object Reference(string path, Type type)
        {
            if (string.IsNullOrEmpty(path)) return null;
            Object o = Load(path, type);
            if (o != null || typeof(GameObject).IsAssignableFrom(type) || typeof(Component).IsAssignableFrom(type) || typeof(ScriptableObject).IsAssignableFrom(type)) return o;
            // Missing art: a blank placeholder of the field's type, shared by every user of the path.
            Type make = type == typeof(Texture) || type == typeof(Object) ? typeof(Texture2D) : type;
            o = (Object)Activator.CreateInstance(make, true);
            o.name = path.Substring(path.LastIndexOf('/') + 1);
            cache[path] = o;
            return o;
        }
    }

    public static class JsonUtility
    {
        internal static readonly JsonSerializerOptions options = new JsonSerializerOptions
        {
            IncludeFields = true,
            NumberHandling = JsonNumberHandling.AllowNamedFloatingPointLiterals,
            TypeInfoResolver = new DefaultJsonTypeInfoResolver { Modifiers = { FieldsOnly } },
            Converters = { new ObjectReferenceConverter() },
        };
        static readonly JsonSerializerOptions pretty = new JsonSerializerOptions(options) { WriteIndented = true };

        static void FieldsOnly(JsonTypeInfo info)
        {
            if (info.Kind != JsonTypeInfoKind.Object || typeof(Object).IsAssignableFrom(info.Type)) return;
            info.Properties.Clear();
            // Like Unity, a class without a parameterless constructor is made without running one.
            bool plain = Cloner.Plain(info.Type);
            info.CreateObject = () => Cloner.New(info.Type, plain);
            foreach (var f in Cloner.SerializedFields(info.Type))
            {
                var p = info.CreateJsonPropertyInfo(f.FieldType, f.Name);
                p.Get = f.GetValue;
                p.Set = f.SetValue;
                info.Properties.Add(p);
            }
        }

        class ObjectReferenceConverter : JsonConverter<Object>
        {
            public override bool CanConvert(Type t) => typeof(Object).IsAssignableFrom(t);
            public override Object Read(ref Utf8JsonReader r, Type t, JsonSerializerOptions o) { r.Skip(); return null; }
            public override void Write(Utf8JsonWriter w, Object v, JsonSerializerOptions o)
            {
                w.WriteStartObject(); w.WriteNumber("instanceID", v == null ? 0 : v.GetInstanceID()); w.WriteEndObject();
            }
        }

        public static string ToJson(object obj) => ToJson(obj, false);
        public static string ToJson(object obj, bool prettyPrint) => obj == null ? "" : JsonSerializer.Serialize(obj, obj.GetType(), prettyPrint ? pretty : options);
        /// <summary>
        /// A blank or whitespace string gives the type's default here, while Unity's
        /// JsonUtility.FromJson throws an ArgumentException for an empty document. Unity also
        /// refuses a top-level array or primitive, which System.Text.Json accepts here.
        /// </summary>
        public static T FromJson<T>(string json) => string.IsNullOrWhiteSpace(json) ? default : JsonSerializer.Deserialize<T>(json, options);
    }
}
