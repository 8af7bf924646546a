// Stand-in for the game engine's JsonUtility: public and [SerializeField] fields, enums as
// numbers, nested serializable types, arrays and lists; null ones are written empty. The JSON text
// is handed on to System.Text.Json.
using System;
using System.Collections;
using System.Collections.Generic;
using System.Linq;
using System.Reflection;
using System.Runtime.CompilerServices;
using System.Text.Json;
using System.Text.Json.Nodes;

namespace UnityEngine
{
    /// <summary>
    /// Converts objects to JSON and back by walking their public and [SerializeField] fields, base
    /// classes first, with the serialization callbacks run before writing and after reading each
    /// object; the text itself goes through System.Text.Json nodes.
    /// </summary>
    public static class JsonUtility
    {
        static IEnumerable<FieldInfo> Fields(Type type)
        {
            List<FieldInfo> fields = new List<FieldInfo>();
            for (Type t = type; t != null && t != typeof(object); t = t.BaseType)
                fields.InsertRange(0, t.GetFields(BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.DeclaredOnly)
                    .Where(f => (f.IsPublic || f.IsDefined(typeof(SerializeField))) && !f.IsNotSerialized));
            return fields;
        }

        static bool IsList(Type t) { return t.IsArray || (t.IsGenericType && t.GetGenericTypeDefinition() == typeof(List<>)); }
        static Type ElementOf(Type t) { return t.IsArray ? t.GetElementType() : t.GetGenericArguments()[0]; }

        public static string ToJson(object obj, bool prettyPrint = false)
        {
            return Write(obj, obj.GetType()).ToJsonString(new JsonSerializerOptions { WriteIndented = prettyPrint });
        }

        static JsonNode Write(object value, Type type)
        {
            if (type == typeof(string)) return JsonValue.Create((string)value ?? "");
            if (type.IsEnum) return JsonValue.Create(Convert.ToInt64(value));
            if (type == typeof(bool)) return JsonValue.Create((bool)value);
            if (value is float single && !float.IsFinite(single)) value = 0f;
            if (value is double number && !double.IsFinite(number)) value = 0d;
            if (type.IsPrimitive) return JsonSerializer.SerializeToNode(value, type);
            if (IsList(type))
            {
                JsonArray array = new JsonArray();
                if (value != null) foreach (object e in (IEnumerable)value) array.Add(Write(e, ElementOf(type)));
                return array;
            }
            if (value == null) value = RuntimeHelpers.GetUninitializedObject(type);
            if (value is ISerializationCallbackReceiver r) r.OnBeforeSerialize();
            JsonObject node = new JsonObject();
            foreach (FieldInfo f in Fields(type)) node[f.Name] = Write(f.GetValue(value), f.FieldType);
            return node;
        }

        public static T FromJson<T>(string json) { return (T)Read(JsonNode.Parse(json), typeof(T), null); }

        static object Read(JsonNode node, Type type, object existing)
        {
            if (type == typeof(string)) return node.GetValue<string>();
            if (type.IsEnum) return Enum.ToObject(type, node.GetValue<long>());
            if (type.IsPrimitive) return ((JsonElement)node.GetValue<JsonElement>()).Deserialize(type);
            if (IsList(type))
            {
                Type e = ElementOf(type);
                List<object> items = node.AsArray().Select(n => Read(n, e, null)).ToList();
                if (type.IsArray)
                {
                    Array a = Array.CreateInstance(e, items.Count);
                    for (int i = 0; i < items.Count; i++) a.SetValue(items[i], i);
                    return a;
                }
                IList list = (IList)Activator.CreateInstance(type);
                foreach (object i in items) list.Add(i);
                return list;
            }
            object obj = existing ?? (type.IsValueType || type.GetConstructor(Type.EmptyTypes) == null
                ? RuntimeHelpers.GetUninitializedObject(type) : Activator.CreateInstance(type));
            JsonObject o = node.AsObject();
            foreach (FieldInfo f in Fields(type))
                if (o.TryGetPropertyValue(f.Name, out JsonNode child) && child != null) f.SetValue(obj, Read(child, f.FieldType, null));
            if (obj is ISerializationCallbackReceiver r) r.OnAfterDeserialize();
            return obj;
        }
    }
}
