// The start: does the engine's part. Builds the scene, steps the player loop and carries out the
// player's commands (one a line), answering with what they show.
using System;
using System.Collections.Generic;
using System.Globalization;
using System.IO;
using System.Linq;
using System.Reflection;
using System.Text;
using UnityEngine;
using UnityEngine.UI;
using Object = UnityEngine.Object;

public static class Host
{
    /// <summary>Starts the game with its save data in the given folder: builds the scene and runs its first frame.</summary>
    public static void Start(string saveFolder)
    {
        // The player loop is reset first, and the save folder is set before Scene.Build, so the
        // path is already in place while the scene's objects are being created.
        PlayerLoop.Reset();
        Application.SetPersistentDataPath(saveFolder);
        // The loop's builder ignores the scene it is handed and rebuilds the whole scene with
        // Scene.Build. The first build, on the next line, is called directly.
        PlayerLoop.SceneBuilder = scene => Scene.Build();
        Scene.Build();
        // One frame runs straight after the build, so the new objects have started before the
        // first command arrives.
        PlayerLoop.Step();
    }

    /// <summary>Carries out one command line and returns what it prints.</summary>
    public static string Run(string line)
    {
        // Everything from '#' onward is dropped, so "frames 5 # wait" runs as "frames 5". A line
        // holding only a comment splits to no words and returns "".
        int hash = line.IndexOf('#');
        if (hash >= 0) line = line.Substring(0, hash);
        // A null separator splits on any whitespace, and RemoveEmptyEntries drops runs of spaces.
        // w[0] is the command and the rest are its arguments.
        string[] w = line.Split((char[])null, StringSplitOptions.RemoveEmptyEntries);
        if (w.Length == 0) return "";
        // This count marks where this command starts. Only the errors the player loop records
        // after it are appended to this command's output.
        int errors = PlayerLoop.Errors.Count;
        string output;
        try
        {
            // A thrown exception becomes an "error:" line instead of ending the session, and a
            // missing argument is reported the same way. Press calls game methods by reflection,
            // so their exceptions arrive wrapped, and the inner message is the one reported.
            output = Command(w);
        }
        catch (TargetInvocationException e) { output = "error: " + e.InnerException.Message; }
        catch (Exception e) { output = "error: " + e.Message; }
        // Each error recorded while this command ran goes on its own line after the command's
        // output, as "exception: TypeName: message".
        foreach (Exception e in PlayerLoop.Errors.Skip(errors))
            output += (output.Length > 0 ? "\n" : "") + "exception: " + e.GetType().Name + ": " + e.Message;
        return output;
    }

    static string Command(string[] w)
    {
        // Arguments are read by position, so "touch down 10" with no Y throws an
        // IndexOutOfRangeException, which Run turns into an error line.
        switch (w[0])
        {
            case "frames":
                // Steps N frames, counting down. Zero or a negative count steps none.
                for (int i = int.Parse(w[1]); i > 0; i--) PlayerLoop.Step();
                return "";
            case "touch":
                // down, move and up map to Began, Moved and Ended. Any other word throws with the
                // usage text as its message.
                var phase = w[1] == "down" ? TouchPhase.Began : w[1] == "move" ? TouchPhase.Moved : w[1] == "up" ? TouchPhase.Ended : throw new ArgumentException("touch down|move|up X Y");
                Input.SetTouch(phase, new Vector2(Num(w[2]), Num(w[3])));
                PlayerLoop.Step();
                return "";
            case "press":
                return Press(w[1], w.Skip(2).ToArray());
            case "enter":
            case "collide":
                // The message goes to a and is about b. A trigger enter needs b to have a
                // Collider. A collision enter gets a Collision built from b and Vector3.zero.
                GameObject a = Named(w[1]), b = Named(w[2]);
                if (w[0] == "enter") PlayerLoop.SendMessageTo(a, "OnTriggerEnter", b.GetComponent<Collider>() ?? throw new ArgumentException(w[2] + " has no collider"));
                else PlayerLoop.SendMessageTo(a, "OnCollisionEnter", new Collision(b, Vector3.zero));
                PlayerLoop.Step();
                return "";
            case "background":
            case "foreground":
                // The engine's messages as the app goes to the background, or comes back.
                if (w[0] == "background")
                {
                    // Going to the background, focus is lost before the pause. Coming back, the
                    // pause ends before focus returns, in the reverse order.
                    PlayerLoop.Broadcast("OnApplicationFocus", false);
                    PlayerLoop.Broadcast("OnApplicationPause", true);
                }
                else
                {
                    PlayerLoop.Broadcast("OnApplicationPause", false);
                    PlayerLoop.Broadcast("OnApplicationFocus", true);
                }
                PlayerLoop.Step();
                return "";
            case "visible":
                // Unlike most commands, this one sends the message without stepping a frame.
                PlayerLoop.SendMessageTo(Named(w[1]), "OnBecameVisible");
                return "";
            case "texts":
                // One "name: text" line for each enabled Text that is non-empty and passes Seen on
                // its whole chain of parents.
                return string.Join("\n", Object.FindObjectsOfType<Text>().Where(t => t.enabled && !string.IsNullOrEmpty(t.text) && Seen(t.transform))
                    .Select(t => t.name + ": " + t.text));
            case "get":
                return Format(Get(w[1]));
            case "show":
                return Show(Named(w[1]));
            default:
                return "unknown command: " + w[0];
        }
    }

    /// <summary>Not faded out or shrunk away: no CanvasGroup above it at alpha 0, no scale of 0.</summary>
    static bool Seen(Transform t)
    {
        for (; t != null; t = t.parent)
        {
            CanvasGroup g = t.GetComponent<CanvasGroup>();
            // && binds tighter than ||, so any level from t up to the root hides the text if it
            // has a CanvasGroup at alpha 0.01 or below, or an x or y scale of 0. A group at alpha
            // 0.02 still counts as seen.
            if (g != null && g.alpha <= 0.01f || t.localScale.x == 0 || t.localScale.y == 0) return false;
        }
        return true;
    }

    /// <summary>
    /// The invariant culture makes "1.5" parse as 1.5 whatever the machine's culture is.
    /// </summary>
    static float Num(string s) => float.Parse(s, CultureInfo.InvariantCulture);

    /// <summary>The active GameObject of that name (or path a/b), first in scene order.</summary>
    public static GameObject Named(string name) => GameObject.Find(name) ?? throw new ArgumentException("no active object named " + name);

    /// <summary>
    /// The name is looked up in the assembly holding GameManager, then in the one holding
    /// UnityEngine.Object. A type inside a namespace needs its full name.
    /// </summary>
    static Type GameType(string name)
        => typeof(GameManager).Assembly.GetType(name) ?? typeof(Object).Assembly.GetType(name) ?? throw new ArgumentException("no type " + name);

    static (Type, string) Split(string member)
    {
        // The split is at the last dot, so "A.B.Member" gives the type "A.B" and the member
        // "Member".
        int dot = member.LastIndexOf('.');
        if (dot < 0) throw new ArgumentException("Type.Member expected");
        return (GameType(member.Substring(0, dot)), member.Substring(dot + 1));
    }

    const BindingFlags Any = BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.Instance | BindingFlags.Static | BindingFlags.FlattenHierarchy;

    /// <summary>Type.Method, or Type.Method@N for the Nth active component of that type (the first by default).</summary>
    static string Press(string member, string[] args)
    {
        // "Type.Method@2" picks the second object found. Places are counted from 1, and 1 is the
        // default.
        string[] at = member.Split('@');
        var (type, name) = Split(at[0]);
        int place = at.Length > 1 ? int.Parse(at[1]) : 1;
        // Only public methods whose parameter count equals the argument count are considered, and
        // the first match among same-count overloads wins. FlattenHierarchy also reaches inherited
        // static methods.
        MethodInfo m = type.GetMethods(Any).FirstOrDefault(x => x.Name == name && x.IsPublic && x.GetParameters().Length == args.Length)
            ?? throw new ArgumentException("no public method " + at[0] + " with " + args.Length + " arguments");
        // Static methods get no target. For an instance method, a place of 0 or one past the
        // number found gives null and throws the "no active" error.
        object target = m.IsStatic ? null : Object.FindObjectsOfType(type).ElementAtOrDefault(place - 1) ?? throw new ArgumentException("no active " + type.Name + " @" + place);
        // Each word is converted to its parameter's type, in order.
        object[] values = m.GetParameters().Select((p, i) => Convert(args[i], p.ParameterType)).ToArray();
        object result = m.Invoke(target, values);
        // One frame runs after the call, so what it started takes effect before the reply. Void
        // methods print nothing.
        PlayerLoop.Step();
        return m.ReturnType == typeof(void) ? "" : Format(result);
    }

    static object Convert(string s, Type t)
    {
        // Enum.Parse takes a member name or a number string. Every other type goes through
        // ChangeType, so a type that cannot be converted from a string throws, and Run reports
        // that throw as an error.
        if (t.IsEnum) return Enum.Parse(t, s);
        return System.Convert.ChangeType(s, t, CultureInfo.InvariantCulture);
    }

    static object Get(string member)
    {
        var (type, name) = Split(member);
        object target = null;
        // If a property and a field share the name, the property is read. GetGetMethod(true) also
        // finds a non-public getter to decide whether it is static. Instance members are read from
        // the first object FindObjectOfType returns.
        PropertyInfo p = type.GetProperty(name, Any);
        FieldInfo f = type.GetField(name, Any);
        if (p == null && f == null) throw new ArgumentException("no member " + member);
        bool isStatic = p != null ? p.GetGetMethod(true).IsStatic : f.IsStatic;
        if (!isStatic) target = Object.FindObjectOfType(type) ?? throw new ArgumentException("no active " + type.Name);
        return p != null ? p.GetValue(target) : f.GetValue(target);
    }

    static string Format(object v)
    {
        switch (v)
        {
            // The order of cases matters. A string is caught before IEnumerable, or it would print
            // as a list of characters. A Unity Object is tested with its bool conversion, so a
            // destroyed one prints "null". Collections format their items recursively, e.g. [1.5,
            // null].
            case null: return "null";
            case string s: return s;
            case Object o: return o ? o.name : "null";
            case System.Collections.IEnumerable e: return "[" + string.Join(", ", e.Cast<object>().Select(Format)) + "]";
            case IFormattable f: return f.ToString(null, CultureInfo.InvariantCulture);
            default: return v.ToString();
        }
    }

    static string Show(GameObject go)
    {
        // Lists the object's name and active state, then each component with its public instance
        // fields. Properties and non-public fields are not shown.
        var sb = new StringBuilder(go.name + (go.activeInHierarchy ? " (active)" : " (inactive)"));
        foreach (Component c in go.GetComponents<Component>())
        {
            sb.Append("\n  " + c.GetType().Name);
            foreach (FieldInfo f in c.GetType().GetFields(BindingFlags.Public | BindingFlags.Instance))
                sb.Append("\n    " + f.Name + " = " + Format(f.GetValue(c)));
        }
        return sb.ToString();
    }
}
