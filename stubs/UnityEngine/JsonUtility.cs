// Stand-in for the Unity engine's JsonUtility (not the engine's code): the engine's rules with System.Text.Json for the text.
// Written: the serialized fields (Serialization.Fields: public or [SerializeField], not [NonSerialized]) whose type is a
// number, bool, string, enum (as its number), [Serializable] class or struct, or a List<T> / T[] of those (no nested lists).
// Engine objects, dictionaries and other types are left out. Null strings, lists and nested objects are written as "",
// [] and a new object, as the engine does. Reading keeps the current (initializer) value of a field missing in the text.
using System;
using System.Collections;
using System.Collections.Generic;
using System.IO;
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

        public static string ToJson(object obj, bool prettyPrint)
        {
            if (obj == null) return "";
            JsonWriterOptions options = new JsonWriterOptions
            {
                Indented = prettyPrint,
                IndentSize = 4,
                Encoder = JavaScriptEncoder.UnsafeRelaxedJsonEscaping
            };
            using MemoryStream stream = new MemoryStream();
            using (Utf8JsonWriter writer = new Utf8JsonWriter(stream, options))
                WriteObject(writer, obj.GetType(), obj, 0);
            return Encoding.UTF8.GetString(stream.ToArray());
        }

        public static T FromJson<T>(string json)
        {
            if (string.IsNullOrEmpty(json)) return default;
            object obj = New(typeof(T));
            // Malformed text makes JsonDocument.Parse throw a JsonException here, where the engine
            // throws an ArgumentException.
            using (JsonDocument document = JsonDocument.Parse(json))
                ReadObject(document.RootElement, typeof(T), obj);
            return (T)obj;
        }

        static bool IsValue(Type t) =>
            t == typeof(string) || t.IsEnum || (t.IsPrimitive && t != typeof(IntPtr) && t != typeof(UIntPtr));

        static bool IsComposite(Type t) =>
            (t.Attributes & TypeAttributes.Serializable) != 0 && !t.IsAbstract && !t.IsInterface && !t.IsPrimitive && !t.IsEnum
            && t.Assembly != typeof(object).Assembly && !Serialization.IsEngineObject(t) && !typeof(Delegate).IsAssignableFrom(t);

        static Type ElementType(Type t)
        {
            if (t.IsArray) return t.GetArrayRank() == 1 ? t.GetElementType() : null;
            return t.IsGenericType && t.GetGenericTypeDefinition() == typeof(List<>) ? t.GetGenericArguments()[0] : null;
        }

        static bool IsItem(Type t) => IsValue(t) || IsComposite(t);

        static bool IsWritten(Type t)
        {
            Type e = ElementType(t);
            return e != null ? IsItem(e) : IsItem(t);
        }

        static object New(Type t) =>
            t.IsValueType || t.GetConstructor(BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic, null, Type.EmptyTypes, null) != null
                ? Activator.CreateInstance(t, true)
                : RuntimeHelpers.GetUninitializedObject(t);

        static void WriteObject(Utf8JsonWriter writer, Type t, object obj, int depth)
        {
            writer.WriteStartObject();
            foreach (FieldInfo f in Serialization.Fields(t))
            {
                if (!IsWritten(f.FieldType) || (depth >= MaxDepth && !IsValue(f.FieldType))) continue;
                writer.WritePropertyName(f.Name);
                WriteValue(writer, f.FieldType, f.GetValue(obj), depth);
            }
            writer.WriteEndObject();
        }

        static void WriteValue(Utf8JsonWriter writer, Type t, object v, int depth)
        {
            Type e = ElementType(t);
            if (e != null)
            {
                writer.WriteStartArray();
                if (v != null)
                    foreach (object item in (IEnumerable)v) WriteValue(writer, e, item, depth + 1);
                writer.WriteEndArray();
            }
            else if (t == typeof(string)) writer.WriteStringValue((string)v ?? "");
            else if (t == typeof(bool)) writer.WriteBooleanValue((bool)v);
            else if (t == typeof(float)) writer.WriteNumberValue((float)v);
            else if (t == typeof(double)) writer.WriteNumberValue((double)v);
            else if (t == typeof(ulong)) writer.WriteNumberValue((ulong)v);
            else if (IsValue(t)) writer.WriteNumberValue(Convert.ToInt64(v));
            else WriteObject(writer, t, v ?? New(t), depth + 1);
        }

        static object ReadObject(JsonElement element, Type t, object obj)
        {
            if (element.ValueKind != JsonValueKind.Object) return obj;
            foreach (FieldInfo f in Serialization.Fields(t))
                if (IsWritten(f.FieldType) && element.TryGetProperty(f.Name, out JsonElement v))
                    f.SetValue(obj, ReadValue(v, f.FieldType, f.GetValue(obj)));
            return obj;
        }

        static object ReadValue(JsonElement v, Type t, object current)
        {
            Type e = ElementType(t);
            if (e != null)
            {
                if (v.ValueKind != JsonValueKind.Array) return current;
                IList list = t.IsArray ? Array.CreateInstance(e, v.GetArrayLength()) : (IList)Activator.CreateInstance(t);
                int i = 0;
                foreach (JsonElement item in v.EnumerateArray())
                {
                    object value = ReadValue(item, e, IsValue(e) ? (e.IsValueType ? Activator.CreateInstance(e) : null) : New(e));
                    if (t.IsArray) list[i++] = value;
                    else list.Add(value);
                }
                return list;
            }
            if (t == typeof(string)) return v.ValueKind == JsonValueKind.String ? v.GetString() : current;
            if (t == typeof(bool)) return v.ValueKind == JsonValueKind.True || v.ValueKind == JsonValueKind.False ? v.GetBoolean() : current;
            if (IsValue(t))
            {
                if (v.ValueKind != JsonValueKind.Number) return current;
                if (t == typeof(float)) return (float)v.GetDouble();
                if (t == typeof(double)) return v.GetDouble();
                if (t.IsEnum) return Enum.ToObject(t, v.TryGetInt64(out long n) ? n : (long)v.GetDouble());
                return v.TryGetInt64(out long l) ? Convert.ChangeType(l, t) : Convert.ChangeType(v.GetDouble(), t);
            }
            return ReadObject(v, t, current ?? New(t));
        }
    }
}
