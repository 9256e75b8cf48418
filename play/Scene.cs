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
    const int SlotCount = 6;

    /// <summary>
    /// Parent of every prefab and prefab-named placeholder; it stays inactive, so the objects under
    /// it do not run Awake or Start while they wait there.
    /// </summary>
    static Transform assets;
    static readonly List<GameObject> roots = new List<GameObject>();
    /// <summary>Scene objects that start inactive (pages the game opens).</summary>
    static readonly List<GameObject> inactive = new List<GameObject>();
    /// <summary>
    /// Maps a component's concrete type and each of its base types below MonoBehaviour to that
    /// component, so Slot can give every field of a manager's type the one instance Root made.
    /// </summary>
    static readonly Dictionary<Type, Component> shared = new Dictionary<Type, Component>();
    /// <summary>
    /// Marks components Fill has already visited, so a component reached twice (once from its
    /// hierarchy, once as a placeholder) is filled once and reference cycles end.
    /// </summary>
    static readonly HashSet<Component> filled = new HashSet<Component>();
    /// <summary>
    /// Pairs of a component instance and a field name, so the same field name on another component
    /// is still filled.
    /// </summary>
    static readonly HashSet<(Component, string)> left = new HashSet<(Component, string)>();

    /// <summary>Builds the scene and activates it in the order the game's scripts expect.</summary>
    public static void Build()
    {
        // Every collection is static, so Build clears them first; otherwise a second Build would
        // share or skip components from the first.
        roots.Clear();
        inactive.Clear();
        shared.Clear();
        filled.Clear();
        left.Clear();
        assets = Make("Assets", null).transform;
        assets.gameObject.SetActive(false);
        // Prefabs are assets: what outlives a scene load (the hat and character managers) keeps them.
        Object.DontDestroyOnLoad(assets);
        // All objects exist before any filling, so Slot finds every shared manager whatever order
        // BuildScene makes them in.
        BuildScene();
        // Placeholders created under assets for prefab-named fields during this pass are already
        // in filled, so the asset pass below skips them.
        foreach (GameObject root in roots.Concat(inactive).ToList()) FillAll(root);
        FillAll(assets.gameObject);
        PutTextsUnderPanels();
        HidePages();
        // Roots start inactive and are switched on only now, after every field is set, so each
        // root's Awake and OnEnable see filled references, in the order Root made them.
        foreach (GameObject root in roots) root.SetActive(true);
    }

    static GameObject Make(string name, Transform parent)
    {
        // Every object gets a RectTransform, so UI code that reads one finds it on any object.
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
        // For a component of type B deriving from A, both B and A become keys; the walk stops
        // before MonoBehaviour and Component, so those two are never keys.
        for (Type t = c.GetType(); t != typeof(MonoBehaviour) && t != typeof(Component) && t != null; t = t.BaseType)
            if (!shared.ContainsKey(t)) shared[t] = c;
        return c;
    }

    /// <summary>Reference fields that the scene leaves empty (the game sets them itself).</summary>
    static void Leave(Component c, params string[] fields)
    {
        foreach (string f in fields) left.Add((c, f));
    }

    static T Child<T>(Component parent, string name) where T : Component => Make(name, parent.transform).AddComponent<T>();

    /// <summary>A prefab: kept out of the scene until instantiated.</summary>
    static T Prefab<T>(string name) where T : Component => Make(name, assets).AddComponent<T>();

    static GameObject Prefab(string name) => Make(name, assets);

    static void FillAll(GameObject go)
    {
        // Components found in the hierarchy start at depth 0; placeholders made for their fields
        // start at 1.
        foreach (Component c in go.GetComponents<Component>()) Fill(c, 0);
        foreach (Transform child in go.transform) FillAll(child.gameObject);
    }

    static readonly Assembly game = typeof(GameManager).Assembly;

    /// <summary>The engine components each script reads from its own object (GetComponent in the code).</summary>
    static readonly (Type script, Type[] needs)[] Needs =
    {
        (typeof(ArtWallSpawner), new[] { typeof(MeshRenderer) }), (typeof(ArtWallAngleSpawner), new[] { typeof(MeshRenderer) }),
        (typeof(ArtWallPocketSpawner), new[] { typeof(MeshRenderer) }), (typeof(BallTargetSpawner), new[] { typeof(MeshRenderer) }),
        (typeof(CoinSpawner), new[] { typeof(MeshRenderer) }), (typeof(PowerUpExtraShotSpawner), new[] { typeof(MeshRenderer) }),
        (typeof(TargetBallBomb), new[] { typeof(MeshRenderer) }), (typeof(TargetBallGhost), new[] { typeof(MeshRenderer) }),
        (typeof(ZoneChangeTrigger), new[] { typeof(MeshRenderer) }), (typeof(GrassController), new[] { typeof(MeshRenderer) }),
        (typeof(CFX_AutoDestructShuriken), new[] { typeof(ParticleSystem) }), (typeof(CoinExplosionParticleController), new[] { typeof(ParticleSystem) }),
        (typeof(CameraController), new[] { typeof(Camera) }), (typeof(CanvasManager), new[] { typeof(UnityEngine.UI.CanvasScaler) }),
        (typeof(CanvasMenuManager), new[] { typeof(UnityEngine.UI.CanvasScaler) }), (typeof(CapsuleController), new[] { typeof(Rigidbody) }),
        (typeof(EnemyLaserChildrenController), new[] { typeof(BoxCollider) }), (typeof(InvisibleWallController), new[] { typeof(BoxCollider) }),
        (typeof(EventButtonController), new[] { typeof(UnityEngine.UI.Button), typeof(UnityEngine.UI.Image), typeof(UnityEngine.UI.Shadow) }),
        (typeof(FeedbackController), new[] { typeof(CanvasGroup) }), (typeof(TutorialGameObjectiveController), new[] { typeof(CanvasGroup) }),
        (typeof(TutorialStopTheBallController), new[] { typeof(CanvasGroup) }), (typeof(LightingController), new[] { typeof(Light) }),
        (typeof(MarketplaceButtonController), new[] { typeof(Animator) }),
        (typeof(MyButton), new[] { typeof(Animator), typeof(UnityEngine.UI.Button), typeof(UnityEngine.UI.Image), typeof(UnityEngine.UI.Shadow) }),
        (typeof(PickupController), new[] { typeof(BoxCollider) }), (typeof(PlayerController), new[] { typeof(SphereCollider), typeof(Rigidbody) }),
        (typeof(TargetBallPhysicsController), new[] { typeof(Rigidbody) }), (typeof(TextAnimationController), new[] { typeof(TextFx.TextFxUGUI) }),
        (typeof(TrailController), new[] { typeof(TrailRenderer) }), (typeof(Version), new[] { typeof(UnityEngine.UI.Text) }),
    };

    /// <summary>Fills each empty reference field as the scene would: a shared manager, the
    /// component's own owner, or a blank placeholder object (each menu its own message line).</summary>
    static void Fill(Component c, int depth)
    {
        // Engine and library components fall outside the game assembly and are left as they are.
        if (!filled.Add(c) || c.GetType().Assembly != game) return;
        // Missing engine components are added before any field is filled, so the script's
        // GetComponent calls find them.
        foreach (var (script, needs) in Needs)
            if (script.IsInstanceOfType(c))
                foreach (Type need in needs)
                    if (c.GetComponent(need) == null) c.gameObject.AddComponent(need);
        // DeclaredOnly on each class up the chain reaches private fields of base classes without
        // reading any field twice.
        for (Type t = c.GetType(); t != typeof(MonoBehaviour) && t != null; t = t.BaseType)
            foreach (FieldInfo f in t.GetFields(BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.DeclaredOnly))
            {
                // Only inspector-visible fields are touched: public or SerializeField, not
                // readonly, not HideInInspector.
                if (f.IsInitOnly || !(f.IsPublic || f.IsDefined(typeof(SerializeField))) || f.IsDefined(typeof(HideInInspector))) continue;
                object value = f.GetValue(c);
                Type ft = f.FieldType;
                if (left.Contains((c, f.Name))) continue;
                // An empty colour array becomes SlotCount whites, six entries; a null one is not
                // matched and stays null.
                if (value is Color[] colors && colors.Length == 0) f.SetValue(c, Enumerable.Repeat(Color.white, SlotCount).ToArray());
                if (ft.IsArray && typeof(Object).IsAssignableFrom(ft.GetElementType()))
                {
                    // An array already given entries by BuildScene or the data is kept.
                    if (value != null && ((Array)value).Length > 0) continue;
                    Type et = ft.GetElementType();
                    if (et.IsAbstract) continue;
                    Array arr = Array.CreateInstance(et, SlotCount);
                    // Elements are named field plus index, e.g. "icons0" to "icons5"; SlotNeeds
                    // strips those digits before matching, and array elements are never shared.
                    for (int i = 0; i < SlotCount; i++) arr.SetValue(Slot(c, f.Name + i, et, depth, false), i);
                    f.SetValue(c, arr);
                }
                else if (typeof(Object).IsAssignableFrom(ft) && value == null && !ft.IsAbstract)
                    f.SetValue(c, Slot(c, f.Name, ft, depth, f.Name.EndsWith("Instance") && ft != typeof(FeedbackController)));
            }
    }

    /// <summary>The components the code reads from a slot's object (owner's type, field, components).</summary>
    static readonly (Type owner, string field, Type[] needs)[] SlotNeeds =
    {
        (typeof(ShopMenuController), "speechBubbleRT", new[] { typeof(MyButton) }),
        (typeof(UpgradeMenuInteriorController), "starImageList", new[] { typeof(UnityEngine.UI.Shadow) }),
        (typeof(BenefitsContentController), "starImageList", new[] { typeof(UnityEngine.UI.Shadow) }),
        (typeof(ShopMenuController), "starImageList", new[] { typeof(UnityEngine.UI.Shadow) }),
        (typeof(Component), "newText", new[] { typeof(Animator) }),
        (typeof(Component), "AnimCG", new[] { typeof(Animator) }),
        (typeof(Component), "Object", new[] { typeof(CanvasGroup) }),
        (typeof(Component), "Particle", new[] { typeof(ParticleSystem) }),
        (typeof(Component), "confettiEffects", new[] { typeof(ParticleSystem) }),
        (typeof(Component), "sparkle", new[] { typeof(ParticleSystem) }),
        (typeof(Component), "playerTransform", new[] { typeof(MeshRenderer) }),
        (typeof(Component), "customerTransform", new[] { typeof(MeshRenderer) }),
    };

    static Object Slot(Component owner, string name, Type type, int depth, bool isShared)
    {
        // A shared component of the exact field type wins over any new object.
        if (shared.TryGetValue(type, out Component s)) return type == typeof(GameObject) ? (Object)s.gameObject : s;
        if (type.Assembly == game)
        {
            // Game types are looked up the parent chain first, so a child's reference to its owner
            // gets that owner; a root has no parent and skips the search.
            Component up = owner.transform.parent == null ? null : (Component)owner.GetComponentInParentOfType(type);
            if (up != null) return up;
        }
        if (type == typeof(Material)) return new Material { name = name };
        // Other non-component assets are constructed directly, nonpublic constructors allowed.
        if (!typeof(Component).IsAssignableFrom(type) && type != typeof(GameObject))
            return (Object)Activator.CreateInstance(type, true);
        // A case-insensitive "prefab" in the name, e.g. "coinPrefab2", puts the placeholder under
        // the inactive assets instead of the owner.
        bool isPrefab = name.IndexOf("prefab", StringComparison.OrdinalIgnoreCase) >= 0;
        GameObject go = Make(name, isPrefab ? assets : owner.transform);
        // Trailing digits are stripped and the field is matched as a suffix, e.g. "starImageList3"
        // on a ShopMenuController gets a Shadow; Component entries match any owner.
        foreach (var (ownerType, field, needs) in SlotNeeds)
            if (ownerType.IsInstanceOfType(owner) && name.TrimEnd("0123456789".ToCharArray()).EndsWith(field))
                foreach (Type need in needs) Fill(go.AddComponent(need), depth + 1);
        if (type == typeof(GameObject)) return go;
        if (type == typeof(Transform) || type == typeof(RectTransform)) return go.transform;
        Component c = go.AddComponent(type);
        if (isShared) Share(c);
        // Placeholders are filled from depth 1 to 4; one made by a Slot call at depth 4 keeps its
        // own fields empty, which ends chains of field types that refer onward.
        if (depth < 4) Fill(c, depth + 1);
        return c;
    }

    static Component GetComponentInParentOfType(this Component c, Type type)
    {
        // The search starts at the parent, so a component never returns itself.
        for (Transform t = c.transform.parent; t != null; t = t.parent)
        {
            Component found = t.gameObject.GetComponent(type);
            if (found != null) return found;
        }
        return null;
    }
}
