// The scene, as the engine would load it: the game's components on GameObjects with their fields
// set as the scene and its prefabs set them. Data (hats, characters, missions, tables, floors,
// orders, the event) is set in Scene.Data.cs; every other art or UI slot gets a blank placeholder.
using System;
using System.Collections;
using System.Collections.Generic;
using System.Linq;
using System.Reflection;
using UnityEngine;
using Object = UnityEngine.Object;

public static partial class Scene
{
    /// <summary>Placeholders for an array of art or UI slots.</summary>
    const int SlotCount = 4;

    static Transform assets;
    static readonly List<GameObject> roots = new List<GameObject>();
    static readonly Dictionary<Type, Component> shared = new Dictionary<Type, Component>();
    static readonly HashSet<Component> filled = new HashSet<Component>();

    /// <summary>Builds the scene and activates it in the order the game's scripts expect.</summary>
    public static void Build()
    {
        roots.Clear();
        shared.Clear();
        filled.Clear();
        assets = Make("Assets", null).transform;
        assets.gameObject.SetActive(false);
        BuildScene();
        foreach (GameObject root in roots.ToList()) FillAll(root);
        FillAll(assets.gameObject);
        foreach (GameObject root in roots) root.SetActive(true);
    }

    static GameObject Make(string name, Transform parent)
    {
        var go = new GameObject(name, typeof(RectTransform));
        if (parent != null) go.transform.SetParent(parent, false);
        return go;
    }

    /// <summary>A scene object, activated in the order made; the one object of its type that the others refer to.</summary>
    static T Root<T>(string name) where T : Component
    {
        GameObject go = Make(name, null);
        go.SetActive(false);
        roots.Add(go);
        return Share(go.AddComponent<T>());
    }

    static T Share<T>(T c) where T : Component
    {
        for (Type t = c.GetType(); t != typeof(MonoBehaviour) && t != typeof(Component) && t != null; t = t.BaseType)
            if (!shared.ContainsKey(t)) shared[t] = c;
        return c;
    }

    static T Child<T>(Component parent, string name) where T : Component => Make(name, parent.transform).AddComponent<T>();

    /// <summary>A prefab: kept out of the scene until instantiated.</summary>
    static T Prefab<T>(string name) where T : Component => Make(name, assets).AddComponent<T>();

    static GameObject Prefab(string name) => Make(name, assets);

    static void FillAll(GameObject go)
    {
        foreach (Component c in go.GetComponents<Component>()) Fill(c, 0);
        foreach (Transform child in go.transform) FillAll(child.gameObject);
    }

    static readonly Assembly game = typeof(GameManager).Assembly;

    /// <summary>Fills each empty reference field as the scene would: a shared manager, the
    /// component's own owner, or a blank placeholder object.</summary>
    static void Fill(Component c, int depth)
    {
        if (!filled.Add(c) || c.GetType().Assembly != game) return;
        for (Type t = c.GetType(); t != typeof(MonoBehaviour) && t != null; t = t.BaseType)
            foreach (FieldInfo f in t.GetFields(BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.DeclaredOnly))
            {
                if (f.IsInitOnly || !(f.IsPublic || f.IsDefined(typeof(SerializeField)))) continue;
                object value = f.GetValue(c);
                Type ft = f.FieldType;
                if (ft.IsArray && typeof(Object).IsAssignableFrom(ft.GetElementType()))
                {
                    if (((Array)value).Length > 0) continue;
                    Type et = ft.GetElementType();
                    if (et.IsAbstract) continue;
                    Array arr = Array.CreateInstance(et, SlotCount);
                    for (int i = 0; i < SlotCount; i++) arr.SetValue(Slot(c, f.Name + i, et, depth, false), i);
                    f.SetValue(c, arr);
                }
                else if (typeof(Object).IsAssignableFrom(ft) && value == null && !ft.IsAbstract)
                    f.SetValue(c, Slot(c, f.Name, ft, depth, f.Name.EndsWith("Instance")));
            }
    }

    static Object Slot(Component owner, string name, Type type, int depth, bool isShared)
    {
        if (shared.TryGetValue(type, out Component s)) return type == typeof(GameObject) ? (Object)s.gameObject : s;
        if (type.Assembly == game)
        {
            Component up = owner.transform.parent == null ? null : (Component)owner.GetComponentInParentOfType(type);
            if (up != null) return up;
        }
        if (type == typeof(Material)) return new Material { name = name };
        if (!typeof(Component).IsAssignableFrom(type) && type != typeof(GameObject))
            return (Object)Activator.CreateInstance(type, true);
        bool isPrefab = name.IndexOf("prefab", StringComparison.OrdinalIgnoreCase) >= 0;
        GameObject go = Make(name, isPrefab ? assets : owner.transform);
        if (type == typeof(GameObject)) return go;
        if (type == typeof(Transform) || type == typeof(RectTransform)) return go.transform;
        Component c = go.AddComponent(type);
        if (isShared) Share(c);
        if (depth < 4) Fill(c, depth + 1);
        return c;
    }

    static Component GetComponentInParentOfType(this Component c, Type type)
    {
        for (Transform t = c.transform.parent; t != null; t = t.parent)
        {
            Component found = t.gameObject.GetComponent(type);
            if (found != null) return found;
        }
        return null;
    }
}
