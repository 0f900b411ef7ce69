// Stand-in for the Unity engine: what its serializer does for the scripts. A new component gets
// empty values for its serialized classes, lists and arrays, and Instantiate copies an object's
// hierarchy with the serialized fields of its components.
using System;
using System.Collections;
using System.Collections.Generic;
using System.Reflection;

namespace UnityEngine
{
    static class Cloner
    {
        const BindingFlags Fields = BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.DeclaredOnly;

        static IEnumerable<FieldInfo> SerializedFields(Type type)
        {
            for (var t = type; t != null && t != typeof(Component) && t != typeof(Behaviour) && t != typeof(MonoBehaviour) && t != typeof(object); t = t.BaseType)
                foreach (var f in t.GetFields(Fields))
                    if ((f.IsPublic || f.IsDefined(typeof(SerializeField))) && !f.IsInitOnly && !f.IsNotSerialized && Serializable(f.FieldType))
                        yield return f;
        }

        static bool IsList(Type t) { return t.IsGenericType && t.GetGenericTypeDefinition() == typeof(List<>); }

        static bool IsPlainClass(Type t)
        {
            return t.IsClass && (t.Attributes & TypeAttributes.Serializable) != 0 && !t.IsAbstract && !t.IsGenericType
                && !typeof(Object).IsAssignableFrom(t) && t != typeof(string) && !t.IsArray;
        }

        static bool Element(Type t) { return Serializable(t) && !t.IsArray && !IsList(t); }

        static bool Serializable(Type t)
        {
            if (t.IsArray) return t.GetArrayRank() == 1 && Element(t.GetElementType());
            if (IsList(t)) return Element(t.GetGenericArguments()[0]);
            // Only value types in the UnityEngine namespace count here, so a field of a
            // game-defined struct is never copied by Clone and keeps its fresh instance's value;
            // Unity serializes such structs when they are marked Serializable and copies them on
            // Instantiate.
            return t.IsPrimitive || t.IsEnum || t == typeof(string) || typeof(Object).IsAssignableFrom(t)
                || (t.IsValueType && t.Namespace == "UnityEngine") || IsPlainClass(t);
        }

        static object Empty(Type t)
        {
            if (t.IsArray) return Array.CreateInstance(t.GetElementType(), 0);
            if (IsList(t) || IsPlainClass(t))
            {
                var value = Activator.CreateInstance(t, true);
                FillEmpty(value);
                return value;
            }
            return null;
        }

        internal static void FillEmpty(object target)
        {
            foreach (var f in SerializedFields(target.GetType()))
                if (f.GetValue(target) == null) f.SetValue(target, Empty(f.FieldType));
        }

        internal static Object Clone(Object original, Vector3 position, Quaternion rotation)
        {
            GameObject source = original as GameObject ?? ((Component)original).gameObject;
            var map = new Dictionary<object, object>(ReferenceEqualityComparer.Instance);
            GameObject copy = CopyTree(source, map);
            foreach (var pair in map)
                if (pair.Key is Component from && !(from is Transform))
                    foreach (var f in SerializedFields(from.GetType()))
                        f.SetValue(pair.Value, Copy(f.GetValue(from), map));
            copy.transform.position = position;
            copy.transform.rotation = rotation;
            copy.name = source.name + "(Clone)";
            copy.active = source.active;
            if (copy.activeInHierarchy) Engine.HierarchyChanged(copy, true);
            return (Object)map[original];
        }

        // The copies are built inactive, so that no Awake runs before their fields are set.
        static GameObject CopyTree(GameObject source, Dictionary<object, object> map)
        {
            var copy = new GameObject(source.name) { active = false, tag = source.tag, layer = source.layer };
            map[source] = copy;
            map[source.transform] = copy.transform;
            copy.transform.localPosition = source.transform.localPosition;
            copy.transform.rotation = source.transform.rotation;
            copy.transform.localScale = source.transform.localScale;
            foreach (var c in source.components)
            {
                if (c is Transform) continue;
                var clone = (Component)Activator.CreateInstance(c.GetType(), true);
                if (c is Behaviour b) ((Behaviour)clone)._enabled = b._enabled;
                copy.Attach(clone);
                map[c] = clone;
            }
            foreach (Transform child in source.transform.children)
            {
                var childCopy = CopyTree(child.gameObject, map);
                childCopy.active = child.gameObject.active;
                childCopy.transform.parent = copy.transform;
                childCopy.transform.localPosition = child.localPosition;
            }
            return copy;
        }

        // References into the copied hierarchy point to their copies; classes and lists are copied.
        static object Copy(object value, Dictionary<object, object> map)
        {
            if (value == null) return null;
            if (value is Object o) return map.TryGetValue(o, out var mapped) ? mapped : o;
            var type = value.GetType();
            if (type.IsArray)
            {
                var source = (Array)value;
                var array = Array.CreateInstance(type.GetElementType(), source.Length);
                for (int i = 0; i < source.Length; i++) array.SetValue(Copy(source.GetValue(i), map), i);
                return array;
            }
            if (IsList(type))
            {
                var list = (IList)Activator.CreateInstance(type);
                foreach (var item in (IList)value) list.Add(Copy(item, map));
                return list;
            }
            if (IsPlainClass(type))
            {
                var copy = Activator.CreateInstance(type, true);
                foreach (var f in SerializedFields(type)) f.SetValue(copy, Copy(f.GetValue(value), map));
                return copy;
            }
            return value;
        }
    }
}
