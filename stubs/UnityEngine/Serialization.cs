// Stand-in for the Unity engine's serializer rules (not the engine's code): which fields are serialized, the defaults a
// new component's serialized fields get, and the copy that Instantiate makes of a hierarchy.
using System;
using System.Collections;
using System.Collections.Generic;
using System.Linq;
using System.Reflection;

namespace UnityEngine
{
    internal static class Serialization
    {
        const BindingFlags Declared = BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.DeclaredOnly;

        /// <summary>Public or [SerializeField] instance fields, not [NonSerialized], base types first.</summary>
        public static IEnumerable<FieldInfo> Fields(Type t)
        {
            if (t == null || t == typeof(object) || t == typeof(Object) || t == typeof(Component)) return Enumerable.Empty<FieldInfo>();
            return Fields(t.BaseType).Concat(t.GetFields(Declared).Where(f =>
                !f.IsNotSerialized && !f.IsInitOnly && (f.IsPublic || f.IsDefined(typeof(SerializeField), false))));
        }

        public static bool IsEngineObject(Type t) => typeof(Object).IsAssignableFrom(t);

        static bool IsSerializableClass(Type t) =>
            t.IsClass && !t.IsAbstract && !IsEngineObject(t) && t != typeof(string) && !typeof(Delegate).IsAssignableFrom(t)
            && t.IsSerializable && t.GetConstructor(BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic, null, Type.EmptyTypes, null) != null;

        static bool IsList(Type t) => t.IsGenericType && t.GetGenericTypeDefinition() == typeof(List<>);

        static Type ElementType(Type t) => t.IsArray ? t.GetElementType() : t.GetGenericArguments()[0];

        // A list or array is serialized only when its elements are.
        static bool IsSerializedElement(Type t) =>
            t.IsPrimitive || t.IsEnum || t == typeof(string) || IsEngineObject(t) || t.IsValueType && t.IsSerializable || IsSerializableClass(t);

        /// <summary>Gives the serialized fields that are still null what the engine's serializer would: a new instance of a
        /// [Serializable] class (its fields filled too), an empty list or array, an empty string.</summary>
        public static void FillDefaults(object target, int depth = 0)
        {
            if (depth > 7) return;
            foreach (FieldInfo f in Fields(target.GetType()))
            {
                if (f.GetValue(target) != null) continue;
                Type t = f.FieldType;
                if (t == typeof(string)) f.SetValue(target, "");
                else if ((t.IsArray || IsList(t)) && !IsSerializedElement(ElementType(t))) continue;
                else if (t.IsArray) f.SetValue(target, Array.CreateInstance(t.GetElementType(), 0));
                else if (IsList(t)) f.SetValue(target, Activator.CreateInstance(t));
                else if (IsSerializableClass(t))
                {
                    object value = Activator.CreateInstance(t, true);
                    FillDefaults(value, depth + 1);
                    f.SetValue(target, value);
                }
            }
        }

        /// <summary>Copies a hierarchy as Instantiate does: serialized field values are copied, references into the
        /// original hierarchy point to the matching parts of the copy. Awake and OnEnable run once all is copied.</summary>
        public static GameObject CloneHierarchy(GameObject source, Transform parent, out Dictionary<Object, Object> map)
        {
            map = new Dictionary<Object, Object>(ReferenceEqualityComparer.Instance);
            List<(Component from, Component to)> pairs = new List<(Component, Component)>();
            GameObject clone = CloneObjects(source, map, pairs);
            clone.name = source.name + "(Clone)";
            foreach ((Component from, Component to) in pairs)
                CopyFields(from, to, map);
            clone.transform.SetParent(parent, false);
            if (clone.activeInHierarchy)
                foreach (GameObject g in clone.SelfAndDescendants().Where(g => g.activeInHierarchy).ToList())
                    foreach (Component c in g.components.ToList()) Engine.Activate(c);
            return clone;
        }

        static GameObject CloneObjects(GameObject source, Dictionary<Object, Object> map, List<(Component, Component)> pairs)
        {
            GameObject copy = new GameObject(source.name) { tag = source.tag };
            if (!source.activeSelf) copy.SetActive(false);
            map[source] = copy;
            foreach (Component c in source.components)
            {
                Component to;
                if (c is Transform) { to = copy.transform; if (!(c is RectTransform)) copy.ReplaceTransform((Transform)(to = new Transform())); }
                else { to = (Component)Activator.CreateInstance(c.GetType(), true); copy.AttachClone(to); }
                map[c] = to;
                pairs.Add((c, to));
            }
            foreach (Transform child in source.transform.children)
                CloneObjects(child.gameObject, map, pairs).transform.SetParent(copy.transform, false);
            return copy;
        }

        static bool IsStubType(Type t) => t.Assembly == typeof(Object).Assembly || t.Assembly.GetName().Name.StartsWith("spine", StringComparison.OrdinalIgnoreCase);

        static IEnumerable<FieldInfo> CopiedFields(Type t)
        {
            // Stand-in components keep all their state in fields: copy all of theirs, and the serialized ones of game types.
            if (t == null || t == typeof(object) || t == typeof(Object) || t == typeof(Component)) return Enumerable.Empty<FieldInfo>();
            IEnumerable<FieldInfo> own = IsStubType(t)
                ? t.GetFields(Declared).Where(f => !f.IsInitOnly && !f.IsNotSerialized)
                : t.GetFields(Declared).Where(f => !f.IsNotSerialized && !f.IsInitOnly && (f.IsPublic || f.IsDefined(typeof(SerializeField), false)));
            return CopiedFields(t.BaseType).Concat(own);
        }

        static void CopyFields(object from, object to, Dictionary<Object, Object> map, int depth = 0)
        {
            foreach (FieldInfo f in CopiedFields(from.GetType()))
                f.SetValue(to, CopyValue(f.GetValue(from), map, depth));
        }

        static object CopyValue(object v, Dictionary<Object, Object> map, int depth)
        {
            if (v == null) return null;
            if (v is Object o) return map.TryGetValue(o, out Object mapped) ? mapped : o;
            Type t = v.GetType();
            if (v is Delegate) return null; // listeners added at run time are not copied
            if (t.IsValueType || v is string || depth > 10) return v;
            if (v is Array a)
            {
                Array copy = Array.CreateInstance(t.GetElementType(), a.Length);
                for (int i = 0; i < a.Length; i++) copy.SetValue(CopyValue(a.GetValue(i), map, depth + 1), i);
                return copy;
            }
            if (IsList(t))
            {
                IList copy = (IList)Activator.CreateInstance(t);
                foreach (object item in (IList)v) if (!(item is Delegate)) copy.Add(CopyValue(item, map, depth + 1));
                return copy;
            }
            if (IsSerializableClass(t) || IsStubType(t) && t.GetConstructor(BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic, null, Type.EmptyTypes, null) != null)
            {
                object copy = Activator.CreateInstance(t, true);
                CopyFields(v, copy, map, depth + 1);
                return copy;
            }
            return v;
        }

        /// <summary>Instantiate of an object that is not part of a hierarchy (a ScriptableObject-like asset).</summary>
        public static Object CloneLoose(Object original)
        {
            Object copy = (Object)Activator.CreateInstance(original.GetType(), true);
            CopyFields(original, copy, new Dictionary<Object, Object>(ReferenceEqualityComparer.Instance));
            copy.name = original.name + "(Clone)";
            return copy;
        }
    }
}
