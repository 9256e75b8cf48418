// Stand-in for the Unity engine's serializer: Instantiate's copy of a hierarchy, and the empty
// values the serializer leaves in a new component's fields.
using System;
using System.Collections;
using System.Collections.Generic;
using System.Linq;
using System.Reflection;

namespace UnityEngine
{
    internal static class Serializer
    {
        static readonly Assembly engine = typeof(Object).Assembly;

        // The fields the engine copies: every field of its own components but their bookkeeping;
        // of the game's, the public and [SerializeField] ones.
        internal static IEnumerable<FieldInfo> Fields(Type type)
        {
            for (Type t = type; t != null && t != typeof(object); t = t.BaseType)
            {
                if (t == typeof(Object) || t == typeof(Component) || t == typeof(Behaviour) || t == typeof(MonoBehaviour)) break;
                foreach (FieldInfo f in t.GetFields(BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.DeclaredOnly))
                {
                    if (f.IsInitOnly || f.IsNotSerialized) continue;
                    if (t.Assembly == engine ? typeof(Transform).IsAssignableFrom(t) && f.Name == "parentTransform" : !(f.IsPublic || f.IsDefined(typeof(SerializeField))))
                        continue;
                    yield return f;
                }
            }
        }

        static bool IsSerializableClass(Type t) => t.IsClass && t != typeof(string) && !typeof(Object).IsAssignableFrom(t)
            && t.IsDefined(typeof(SerializableAttribute), false) && !t.IsArray && !typeof(Delegate).IsAssignableFrom(t) && t.GetConstructor(Type.EmptyTypes) != null;

        static bool IsList(Type t) => t.IsGenericType && t.GetGenericTypeDefinition() == typeof(List<>);

        internal static void FillDefaults(object target)
        {
            if (target.GetType().Assembly == engine) return;
            foreach (FieldInfo f in Fields(target.GetType()))
            {
                Type t = f.FieldType;
                object value = f.GetValue(target);
                if (value != null)
                {
                    if (IsSerializableClass(t)) FillDefaults(value);
                    continue;
                }
                if (t == typeof(string)) f.SetValue(target, "");
                else if (t.IsArray) f.SetValue(target, Array.CreateInstance(t.GetElementType(), 0));
                else if (IsList(t)) f.SetValue(target, Activator.CreateInstance(t));
                else if (IsSerializableClass(t)) { value = Activator.CreateInstance(t); FillDefaults(value); f.SetValue(target, value); }
            }
        }

        internal static void CopyFields(object from, object to, Dictionary<object, object> map)
        {
            foreach (FieldInfo f in Fields(from.GetType()))
            {
                if (f.DeclaringType.Assembly != engine && !CanCopy(f.FieldType)) continue;
                if (f.DeclaringType.Assembly == engine && f.FieldType.IsClass && !CanCopy(f.FieldType) && !IsPlain(f.FieldType)) continue;
                f.SetValue(to, Copy(f.GetValue(from), map));
            }
        }

        static bool IsPlain(Type t) => t.IsPrimitive || t.IsEnum || t == typeof(string) || t.IsValueType;

        static bool CanCopy(Type t) => IsPlain(t) || typeof(Object).IsAssignableFrom(t) || IsSerializableClass(t)
            || (t.IsArray && CanCopy(t.GetElementType())) || (IsList(t) && CanCopy(t.GetGenericArguments()[0]));

        internal static object Copy(object value, Dictionary<object, object> map)
        {
            switch (value)
            {
                case null: return null;
                case Object o: return map.TryGetValue(o, out object mapped) ? mapped : o;
                case string _: return value;
                case Array a:
                    Array arr = Array.CreateInstance(a.GetType().GetElementType(), a.Length);
                    for (int i = 0; i < a.Length; i++) arr.SetValue(Copy(a.GetValue(i), map), i);
                    return arr;
            }
            Type t = value.GetType();
            // A struct is returned whole, so references to objects of the cloned hierarchy held
            // inside it still point at the originals, while Unity's serializer maps them to the
            // copies.
            if (t.IsValueType) return value;
            if (IsList(t))
            {
                var list = (IList)Activator.CreateInstance(t);
                foreach (object item in (IList)value) list.Add(Copy(item, map));
                return list;
            }
            if (IsSerializableClass(t))
            {
                object copy = Activator.CreateInstance(t);
                CopyFields(value, copy, map);
                return copy;
            }
            return value;
        }
    }

    internal static class Cloner
    {
        internal static Object Clone(Object original, Transform parent, bool setPose, Vector3 position, Quaternion rotation, bool worldSpace = false)
        {
            if (!original) throw new ArgumentException("The Object you want to instantiate is null.");
            GameObject srcRoot = original as GameObject ?? ((Component)original).gameObject;
            var map = new Dictionary<object, object>(ReferenceEqualityComparer.Instance);
            var pairs = new List<(Component src, Component dst)>();
            GameObject root = CloneObject(srcRoot, map, pairs);
            root.name = srcRoot.name + "(Clone)";
            foreach (var (src, dst) in pairs) Serializer.CopyFields(src, dst, map);

            Transform rt = root.transform;
            if (parent != null)
            {
                Vector3 wp = srcRoot.transform.position;
                Quaternion wr = srcRoot.transform.rotation;
                rt.SetParentRaw(parent);
                if (worldSpace) { rt.position = wp; rt.rotation = wr; }
            }
            else if (!setPose) { rt.position = srcRoot.transform.position; rt.rotation = srcRoot.transform.rotation; }
            if (setPose) { rt.position = position; rt.rotation = rotation; }
            foreach (GameObject g in root.Descendants().ToList())
                if (g.activeInHierarchy) g.Activated(true);
            return (Object)map[original];
        }

        static GameObject CloneObject(GameObject src, Dictionary<object, object> map, List<(Component, Component)> pairs)
        {
            var go = new GameObject(src.name, src.transform is RectTransform);
            go.SetActiveRaw(src.activeSelf);
            go.layer = src.layer;
            go.tag = src.tag;
            map[src] = go;
            map[src.transform] = go.transform;
            pairs.Add((src.transform, go.transform));
            foreach (Component c in src.components.Skip(1))
            {
                if (c.destroyed) continue;
                var copy = (Component)Activator.CreateInstance(c.GetType(), true);
                if (copy is Behaviour b) b.enabled = ((Behaviour)c).enabled;
                go.Attach(copy);
                map[c] = copy;
                pairs.Add((c, copy));
            }
            foreach (Transform child in src.transform.children.ToList())
                CloneObject(child.gameObject, map, pairs).transform.SetParentRaw(go.transform);
            return go;
        }
    }
}
