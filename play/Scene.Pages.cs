// The pages and panels that the game shows and hides, with the texts that belong to them: each text
// (or a message that the scene labels) is put under its page or panel, so it closes with it.
using System;
using System.Linq;
using System.Reflection;
using UnityEngine;

public static partial class Scene
{
    /// <summary>(the script, its page or panel field, the fields of the texts under it); a field is
    /// "name", or "name[i]" for one slot of an array; an array of texts moves whole.</summary>
    static readonly (Type owner, string panel, string[] parts)[] Panels =
    {
        (typeof(TutorialStopTheBallController), "tutorialHolder[0]", new[] { "welcomeMessageTextTransform", "dragAndReleaseTextTransform" }),
        (typeof(TutorialStopTheBallController), "tutorialHolder[1]", new[] { "tapToStopBallMessageTextTransform" }),
    };

    /// <summary>Puts each panel's texts under it, in every scene object and prefab.</summary>
    static void PutTextsUnderPanels()
    {
        foreach (var (owner, panel, parts) in Panels)
            foreach (Component c in roots.Concat(inactive).Append(assets.gameObject).SelectMany(go => go.GetComponentsInChildren<Component>(true)).Where(owner.IsInstanceOfType))
            {
                Transform under = (Transform)SlotOf(c, panel);
                foreach (string part in parts)
                    foreach (Transform t in SlotOf(c, part) is Array slots ? slots.Cast<Transform>() : new[] { (Transform)SlotOf(c, part) })
                        t.SetParent(under, false);
            }
    }

    /// <summary>The transform in a field ("name" or "name[i]"), or the transforms of an array field.</summary>
    static object SlotOf(Component c, string field)
    {
        int bracket = field.IndexOf('[');
        string name = bracket < 0 ? field : field.Substring(0, bracket);
        FieldInfo f = null;
        for (Type t = c.GetType(); f == null && t != null; t = t.BaseType)
            f = t.GetField(name, BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.DeclaredOnly);
        object value = f.GetValue(c);
        if (bracket >= 0) value = ((Array)value).GetValue(int.Parse(field.Substring(bracket + 1).TrimEnd(']')));
        return value is Array all ? all.Cast<object>().Select(TransformOf).ToArray() : TransformOf(value);
    }

    static Transform TransformOf(object slot) => slot is GameObject go ? go.transform : ((Component)slot).transform;
}
