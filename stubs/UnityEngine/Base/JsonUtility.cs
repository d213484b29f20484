// Stand-in for the Unity engine (UnityEngine): JsonUtility (fields Unity would serialise; Utf8JsonWriter/JsonDocument).
using System;
using System.Collections;
using System.Collections.Concurrent;
using System.Collections.Generic;
using System.Globalization;
using System.IO;
using System.Linq;
using System.Reflection;
using System.Runtime.CompilerServices;
using System.Text;
using System.Text.Encodings.Web;
using System.Text.Json;

namespace UnityEngine
{
    public static class JsonUtility
    {
        const int MaxDepth = 10;
        static readonly Assembly s_StubAssembly = typeof(JsonUtility).Assembly;
        static readonly ConcurrentDictionary<Type, FieldInfo[]> s_Fields = new ConcurrentDictionary<Type, FieldInfo[]>();

        public static string ToJson(object obj) => ToJson(obj, false);

        public static string ToJson(object obj, bool prettyPrint)
        {
            if (obj == null) return "";
            using var stream = new MemoryStream();
            var options = new JsonWriterOptions { Indented = prettyPrint, IndentSize = 4, Encoder = JavaScriptEncoder.UnsafeRelaxedJsonEscaping };
            using (var w = new Utf8JsonWriter(stream, options)) WriteObject(w, obj, obj.GetType(), 0);
            return Encoding.UTF8.GetString(stream.ToArray());
        }

        public static T FromJson<T>(string json) => (T)FromJson(json, typeof(T));

        public static object FromJson(string json, Type type)
        {
            if (type == null) throw new ArgumentNullException(nameof(type));
            if (typeof(Object).IsAssignableFrom(type))
                throw new ArgumentException("Cannot deserialize JSON to new instances of type '" + type.Name + ".'");
            if (string.IsNullOrWhiteSpace(json)) return type.IsValueType ? Activator.CreateInstance(type) : null;
            object target = Create(type);
            using (JsonDocument doc = Parse(json)) ReadObject(doc.RootElement, target, type, 0);
            return target;
        }

        static JsonDocument Parse(string json)
        {
            try
            {
                return JsonDocument.Parse(json, new JsonDocumentOptions { AllowTrailingCommas = true, CommentHandling = JsonCommentHandling.Skip });
            }
            catch (JsonException e)
            {
                throw new ArgumentException("JSON parse error: " + e.Message, e);
            }
        }

        // ---- which fields and types are serialised

        static FieldInfo[] Fields(Type type) => s_Fields.GetOrAdd(type, t =>
        {
            var chain = new List<Type>();
            for (Type c = t; c != null && c != typeof(object) && c != typeof(ValueType); c = c.BaseType)
            {
                if (c.Assembly == s_StubAssembly && !c.IsValueType) break; // engine base classes hold no script data
                chain.Insert(0, c);
            }
            var fields = new List<FieldInfo>();
            foreach (Type c in chain)
            {
                bool engineStruct = c.Assembly == s_StubAssembly;
                foreach (FieldInfo f in c.GetFields(BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.DeclaredOnly)
                             .OrderBy(f => f.MetadataToken))
                {
                    if (f.IsInitOnly || f.IsLiteral || f.IsDefined(typeof(NonSerializedAttribute), false) || f.IsDefined(typeof(CompilerGeneratedAttribute), false)) continue;
                    if (!engineStruct && !f.IsPublic && !f.IsDefined(typeof(SerializeField), true)) continue;
                    if (IsSerializable(f.FieldType)) fields.Add(f);
                }
            }
            return fields.ToArray();
        });

        static bool IsList(Type t) => t.IsGenericType && t.GetGenericTypeDefinition() == typeof(List<>);
        static Type ElementType(Type t) => t.IsArray ? t.GetElementType() : t.GetGenericArguments()[0];

        static bool IsSerializable(Type t)
        {
            if ((t.IsPrimitive && t != typeof(IntPtr) && t != typeof(UIntPtr)) || t == typeof(string) || t.IsEnum) return true;
            if (typeof(Object).IsAssignableFrom(t)) return true;
            if ((t.IsArray && t.GetArrayRank() == 1) || IsList(t))
            {
                Type e = ElementType(t);
                return !e.IsArray && !IsList(e) && IsSerializable(e);
            }
            if (t.IsValueType && t.Assembly == s_StubAssembly) return true; // Vector3, Color, Quaternion, Bounds …
            if (t.IsAbstract || t.IsInterface || t.IsPointer || t.IsGenericTypeDefinition || typeof(Delegate).IsAssignableFrom(t)) return false;
            if (t.Assembly == typeof(object).Assembly || (t.Namespace != null && t.Namespace.StartsWith("System"))) return false;
            return t.IsDefined(typeof(SerializableAttribute), false);
        }

        static object Create(Type t)
        {
            if (t.IsValueType) return Activator.CreateInstance(t);
            try
            {
                return Activator.CreateInstance(t, true);
            }
            catch (MissingMethodException)
            {
                return RuntimeHelpers.GetUninitializedObject(t);
            }
        }

        // ---- writing

        static void WriteObject(Utf8JsonWriter w, object obj, Type type, int depth)
        {
            w.WriteStartObject();
            if (depth <= MaxDepth)
            {
                foreach (FieldInfo f in Fields(type))
                {
                    w.WritePropertyName(f.Name);
                    WriteValue(w, f.GetValue(obj), f.FieldType, depth + 1);
                }
            }
            w.WriteEndObject();
        }

        static void WriteValue(Utf8JsonWriter w, object value, Type t, int depth)
        {
            if (t == typeof(string)) w.WriteStringValue((string)value ?? "");
            else if (t == typeof(bool)) w.WriteBooleanValue((bool)value);
            else if (t.IsEnum) w.WriteNumberValue(Convert.ToInt64(value, CultureInfo.InvariantCulture));
            else if (t == typeof(float) || t == typeof(double))
            {
                double d = Convert.ToDouble(value, CultureInfo.InvariantCulture);
                if (!double.IsFinite(d)) w.WriteStringValue(d.ToString(CultureInfo.InvariantCulture));
                else if (t == typeof(float)) w.WriteNumberValue((float)value);
                else w.WriteNumberValue(d);
            }
            else if (t == typeof(ulong)) w.WriteNumberValue((ulong)value);
            else if (t == typeof(char)) w.WriteNumberValue((char)value);
            else if (t.IsPrimitive) w.WriteNumberValue(Convert.ToInt64(value, CultureInfo.InvariantCulture));
            else if (typeof(Object).IsAssignableFrom(t))
            {
                w.WriteStartObject();
                w.WriteNumber("instanceID", value is Object o && o != null ? o.GetInstanceID() : 0);
                w.WriteEndObject();
            }
            else if (t.IsArray || IsList(t))
            {
                Type e = ElementType(t);
                w.WriteStartArray();
                if (value != null)
                    foreach (object item in (IList)value) WriteValue(w, item, e, depth);
                w.WriteEndArray();
            }
            else WriteObject(w, value ?? Create(t), t, depth);
        }

        // ---- reading

        static void ReadObject(JsonElement e, object target, Type type, int depth)
        {
            if (e.ValueKind != JsonValueKind.Object || depth > MaxDepth) return;
            foreach (FieldInfo f in Fields(type))
            {
                if (e.TryGetProperty(f.Name, out JsonElement v))
                    f.SetValue(target, ReadValue(v, f.FieldType, f.GetValue(target), depth + 1));
            }
        }

        static object ReadValue(JsonElement v, Type t, object existing, int depth)
        {
            switch (v.ValueKind)
            {
                case JsonValueKind.String when t == typeof(string):
                    return v.GetString();
                case JsonValueKind.Number when t == typeof(string):
                    return v.GetRawText();
                case JsonValueKind.True when t == typeof(bool):
                case JsonValueKind.False when t == typeof(bool):
                    return v.GetBoolean();
                case JsonValueKind.Number when t == typeof(bool):
                    return v.GetDouble() != 0;
            }
            if (t.IsEnum)
            {
                if (v.ValueKind == JsonValueKind.Number && v.TryGetInt64(out long n)) return Enum.ToObject(t, n);
                if (v.ValueKind == JsonValueKind.String && Enum.TryParse(t, v.GetString(), true, out object en)) return en;
                return existing;
            }
            if (t.IsPrimitive && t != typeof(bool))
            {
                if (v.ValueKind == JsonValueKind.Number)
                {
                    if (t == typeof(float)) return v.GetSingle();
                    if (t == typeof(double)) return v.GetDouble();
                    if (t == typeof(ulong) && v.TryGetUInt64(out ulong u)) return u;
                    if (v.TryGetInt64(out long l)) return Convert.ChangeType(l, t, CultureInfo.InvariantCulture);
                    return Convert.ChangeType(Math.Truncate(v.GetDouble()), t, CultureInfo.InvariantCulture);
                }
                if (v.ValueKind == JsonValueKind.String && double.TryParse(v.GetString(), NumberStyles.Float, CultureInfo.InvariantCulture, out double d))
                    return Convert.ChangeType(d, t, CultureInfo.InvariantCulture);
                return existing;
            }
            if (typeof(Object).IsAssignableFrom(t)) return existing; // instance ids cannot be resolved
            if (t.IsArray || IsList(t))
            {
                if (v.ValueKind != JsonValueKind.Array) return existing;
                Type e = ElementType(t);
                var items = new List<object>();
                foreach (JsonElement item in v.EnumerateArray()) items.Add(ReadValue(item, e, null, depth));
                IList result = t.IsArray ? Array.CreateInstance(e, items.Count) : (IList)Activator.CreateInstance(t);
                for (int i = 0; i < items.Count; i++)
                {
                    object item = items[i] ?? (e.IsValueType ? Activator.CreateInstance(e) : null);
                    if (t.IsArray) result[i] = item;
                    else result.Add(item);
                }
                return result;
            }
            if (t == typeof(string)) return existing;
            if (v.ValueKind != JsonValueKind.Object) return existing;
            object target = existing ?? Create(t);
            ReadObject(v, target, t, depth);
            return target;
        }
    }
}
