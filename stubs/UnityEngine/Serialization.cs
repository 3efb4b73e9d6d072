// Stand-in for UnityEngine.JsonUtility and PlayerPrefs: Unity's field rules (public or
// [SerializeField], not static, not [NonSerialized]) over System.Text.Json nodes; preferences kept
// in one JSON file. Asset references written as a name become blank named placeholders.
using System;
using System.Collections;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Reflection;
using System.Text.Json.Nodes;

namespace UnityEngine
{
    public static class JsonUtility
    {
        public static string ToJson(object obj) => obj == null ? "" : Serial.ToNode(obj).ToJsonString();
        public static T FromJson<T>(string json) => string.IsNullOrEmpty(json) ? default : (T)Serial.FromNode(JsonNode.Parse(json), typeof(T));
    }

    internal static class Serial
    {
        /// <summary>
        /// Unity's JsonUtility takes a plain class or struct field only when its type is marked
        /// [Serializable]; this stub has no such check.
        /// </summary>
        internal static IEnumerable<FieldInfo> Fields(Type type)
        {
            var seen = new HashSet<string>();
            for (var t = type; t != null && t != typeof(object); t = t.BaseType)
                foreach (var f in t.GetFields(BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.DeclaredOnly))
                    if ((f.IsPublic || f.IsDefined(typeof(SerializeField))) && !f.IsNotSerialized && !f.IsInitOnly && seen.Add(f.Name))
                        yield return f;
        }

        internal static bool IsList(Type t) => t.IsGenericType && t.GetGenericTypeDefinition() == typeof(List<>);
        internal static Type ElementType(Type t) => t.IsArray ? t.GetElementType() : IsList(t) ? t.GetGenericArguments()[0] : null;

        internal static object Blank(Type type, string name)
        {
            var asset = (Object)Activator.CreateInstance(type, true);
            asset.name = name;
            return asset;
        }

        internal static object MakeCollection(Type type, IList items)
        {
            Type element = ElementType(type);
            if (type.IsArray)
            {
                var array = Array.CreateInstance(element, items.Count);
                items.CopyTo(array, 0);
                return array;
            }
            var list = (IList)Activator.CreateInstance(type);
            foreach (var item in items) list.Add(item);
            return list;
        }

        internal static object FromNode(JsonNode node, Type type, Func<JsonNode, Type, string, object> reference = null, string name = null)
        {
            if (node == null) return type.IsValueType ? Activator.CreateInstance(type) : null;
            if (typeof(Object).IsAssignableFrom(type))
            {
                if (reference != null) return reference(node, type, name);
                return node is JsonValue ? Blank(type, node.ToString()) : null;
            }
            if (type == typeof(string)) return node.ToString();
            if (type == typeof(int)) return (int)node.GetValue<double>();
            if (type == typeof(float)) return (float)node.GetValue<double>();
            if (type == typeof(double)) return node.GetValue<double>();
            if (type == typeof(long)) return (long)node.GetValue<double>();
            if (type == typeof(bool)) return node.GetValue<bool>();
            if (type.IsEnum)
                return node.GetValueKind() == System.Text.Json.JsonValueKind.String ? Enum.Parse(type, node.GetValue<string>()) : Enum.ToObject(type, (int)node.GetValue<double>());
            // Read only as arrays like [1,2], the form ToNode writes; Unity writes vectors and
            // colors as objects like {"x":1,"y":2}, which AsArray rejects.
            if (type == typeof(Vector2)) { var a = node.AsArray(); return new Vector2(F(a[0]), F(a[1])); }
            if (type == typeof(Vector3)) { var a = node.AsArray(); return new Vector3(F(a[0]), F(a[1]), a.Count > 2 ? F(a[2]) : 0); }
            if (type == typeof(Color)) { var a = node.AsArray(); return new Color(F(a[0]), F(a[1]), F(a[2]), a.Count > 3 ? F(a[3]) : 1); }
            Type element = ElementType(type);
            if (element != null)
            {
                var items = new List<object>();
                if (node is JsonArray array)
                    for (int i = 0; i < array.Count; i++) items.Add(FromNode(array[i], element, reference, name + i));
                else
                    for (int i = 0; i < (int)node.GetValue<double>(); i++) items.Add(Blank(element, name + i));
                return MakeCollection(type, items);
            }
            object obj = Activator.CreateInstance(type, true);
            Apply(obj, node as JsonObject, reference);
            return obj;
        }

        static float F(JsonNode n) => (float)n.GetValue<double>();

        internal static void Apply(object target, JsonObject json, Func<JsonNode, Type, string, object> reference = null)
        {
            if (json == null) return;
            var fields = Fields(target.GetType()).ToDictionary(f => f.Name);
            foreach (var pair in json)
                if (fields.TryGetValue(pair.Key, out var f)) f.SetValue(target, FromNode(pair.Value, f.FieldType, reference, pair.Key));
        }

        internal static JsonNode ToNode(object value)
        {
            switch (value)
            {
                case null: return null;
                case string s: return JsonValue.Create(s);
                case bool b: return JsonValue.Create(b);
                case int i: return JsonValue.Create(i);
                case long l: return JsonValue.Create(l);
                case float f: return JsonValue.Create(f);
                case double d: return JsonValue.Create(d);
                case Enum e: return JsonValue.Create(Convert.ToInt32(e));
                case Vector2 v: return new JsonArray(v.x, v.y);
                case Vector3 v: return new JsonArray(v.x, v.y, v.z);
                case Color c: return new JsonArray(c.r, c.g, c.b, c.a);
                // Written as the asset's name, where Unity writes an instance id; FromNode reads a
                // name back as a blank placeholder.
                case Object o: return JsonValue.Create(o.name);
                case IList list: return new JsonArray(list.Cast<object>().Select(ToNode).ToArray());
            }
            var json = new JsonObject();
            foreach (var f in Fields(value.GetType())) json[f.Name] = ToNode(f.GetValue(value));
            return json;
        }
    }

    public static class PlayerPrefs
    {
        /// <summary>The file that holds the preferences; the host and tests may point it elsewhere.</summary>
        public static string path = Path.Combine(AppContext.BaseDirectory, "PlayerPrefs.json");

        static JsonObject Read() => File.Exists(path) ? JsonNode.Parse(File.ReadAllText(path)) as JsonObject : new JsonObject();
        public static string GetString(string key, string defaultValue = "") => Read()[key]?.GetValue<string>() ?? defaultValue;
        /// <summary>
        /// Rewrites the file at once, and each get rereads it; Unity keeps preferences in memory
        /// until quit or PlayerPrefs.Save.
        /// </summary>
        public static void SetString(string key, string value)
        {
            var prefs = Read();
            prefs[key] = value;
            File.WriteAllText(path, prefs.ToJsonString());
        }
    }
}
