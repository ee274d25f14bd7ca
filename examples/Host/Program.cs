// The example that does Unity's part: it registers the scene builders, loads the scene named on the
// command line, runs the frame loop and reads the typed commands of shared/JOBS.md from standard input.
using System;
using System.Collections.Generic;
using System.Globalization;
using System.IO;
using System.Linq;
using System.Reflection;
using TMPro;
using UnityEngine;
using UnityEngine.UI;
using Object = UnityEngine.Object;

public static class Host
{
    /// <summary>What the editor wires to a control's onValueChanged, by control.</summary>
    public static readonly Dictionary<Object, Action> ValueChanged = new Dictionary<Object, Action>();
    /// <summary>
    /// Set only by OnQuit when Application.Quitting fires, and cleared by Start; while it is true,
    /// Main stops reading commands and Frames stops stepping.
    /// </summary>
    static bool quit;

    /// <summary>
    /// Any argument other than "--seed" names the scene, so the last one wins; "--seed" consumes
    /// the next argument as the seed. For example, "CombatScene --seed 7" loads CombatScene with
    /// Random seeded to 7, and no arguments load PlanetMap unseeded. Commands are then read until
    /// end of input or quit, and each command's output is written as it returns.
    /// </summary>
    public static int Main(string[] args)
    {
        string scene = "PlanetMap";
        int? seed = null;
        for (int i = 0; i < args.Length; i++)
        {
            if (args[i] == "--seed") seed = int.Parse(args[++i]);
            else scene = args[i];
        }
        Start(scene, seed);
        string line;
        while (!quit && (line = Console.ReadLine()) != null) Console.Write(Execute(line));
        return 0;
    }

    /// <summary>Registers the scenes and loads the first one.</summary>
    public static void Start(string scene, int? seed = null)
    {
        // Reset comes first so that a second Start in the same process begins with no objects,
        // input or pending work left from the last run.
        Engine.Reset();
        ValueChanged.Clear();
        quit = false;
        // Removing the handler before adding it keeps exactly one OnQuit subscription however many
        // times Start runs.
        Application.Quitting -= OnQuit;
        Application.Quitting += OnQuit;
        Scenes.Register();
        // The seed is set before Load, so the builders and the Awake and OnEnable calls of the new
        // scene already draw from the seeded generator.
        if (seed != null) UnityEngine.Random.InitState(seed.Value);
        Engine.Load(scene);
    }

    public static bool Quit => quit;
    static void OnQuit() => quit = true;

    public static void Frames(int count)
    {
        // The check on quit runs before each step, so the frame that raises quit is the last one
        // stepped even if more were asked for.
        for (int i = 0; i < count && !quit; i++) Engine.Step();
    }

    /// <summary>One command; returns what it prints.</summary>
    public static string Execute(string line)
    {
        // Words are split on single spaces with empty entries dropped, so "frames   5" works.
        // Every case returns "" on success or a message that ends in a newline, which Main writes
        // as is.
        string[] w = line.Trim().Split(' ', StringSplitOptions.RemoveEmptyEntries);
        if (w.Length == 0 || w[0].StartsWith("#")) return "";
        switch (w[0])
        {
            case "frames": Frames(int.Parse(w[1])); return "";
            case "down": Input.SetKey(Input.ParseKey(w[1]), true); return "";
            case "up": Input.SetKey(Input.ParseKey(w[1]), false); return "";
            // The key is held for one frame and released for the next, so a tap always costs two
            // frames.
            case "tap":
                Input.SetKey(Input.ParseKey(w[1]), true); Frames(1);
                Input.SetKey(Input.ParseKey(w[1]), false); Frames(1);
                return "";
            case "mouse": Input.mousePosition = new Vector3(Num(w[1]), Num(w[2]), 0); return "";
            case "scroll": Input.mouseScrollDelta = new Vector2(0, Num(w[1])); return "";
            case "click": return Click(w[1]);
            case "slider": return SetControl<Slider>(w[1], s => s.value = Num(w[2]));
            case "dropdown": return SetControl<TMP_Dropdown>(w[1], d => d.value = int.Parse(w[2]));
            // The remaining words are joined with single spaces so names such as "Supply Crate"
            // can be looked up; runs of spaces inside a name collapse to one.
            case "show": return w.Length > 1 ? ShowObject(string.Join(" ", w.Skip(1))) : Show();
            default: return $"unknown command: {w[0]}\n";
        }
    }

    /// <summary>
    /// The invariant culture makes "1.5" parse the same in every locale.
    /// </summary>
    static float Num(string s) => float.Parse(s, CultureInfo.InvariantCulture);

    static IEnumerable<GameObject> Active() => Engine.SceneObjects().Where(o => o.activeInHierarchy);

    static string Click(string target)
    {
        // The split is at the last dot, so "WelnoLia.Reticle.Foo" gives the type
        // "WelnoLia.Reticle", matched by FullName, and the method "Foo".
        int dot = target.LastIndexOf('.');
        string typeName = target.Substring(0, dot), method = target.Substring(dot + 1);
        Type type = typeof(Master).Assembly.GetTypes().FirstOrDefault(t => t.Name == typeName || t.FullName == typeName);
        // The component comes from the first active object, in creation order, that has the type.
        // A type that does not exist gives the same "no active" message as one with no active
        // instance.
        Component c = type == null ? null : Active().Select(o => o.GetComponent(type)).FirstOrDefault(x => x != null);
        if (c == null) return $"click: no active {typeName}\n";
        // Only methods with no parameters are found. A static method is invoked without a target
        // but still needs an active instance to pass the check above.
        MethodInfo m = type.GetMethod(method, BindingFlags.Public | BindingFlags.Instance | BindingFlags.Static, Type.EmptyTypes);
        if (m == null) return $"click: {typeName} has no public {method}()\n";
        try { m.Invoke(m.IsStatic ? null : c, null); }
        catch (TargetInvocationException e) { return $"[Exception] {target}: {e.InnerException}\n"; }
        return "";
    }

    static string SetControl<T>(string name, Action<T> set) where T : Component
    {
        // The first active object with that name is used even if it lacks a T, which then gives
        // the "no active" message.
        T control = Active().FirstOrDefault(o => o.name == name)?.GetComponent<T>();
        if (control == null) return $"no active {typeof(T).Name} named {name}\n";
        set(control);
        // Setting the value does not notify anything by itself; only a handler that a scene
        // builder put into ValueChanged, such as the time slider's SetTime, runs here.
        if (ValueChanged.TryGetValue(control, out Action changed)) changed();
        return "";
    }

    static string Show()
    {
        var text = new StringWriter();
        // Every active object is listed first, with its position to two decimals, such as "Hero
        // (12.96, 2.00, -1.50)". The enabled TMP_Text labels follow, each under its object's name.
        foreach (GameObject o in Active())
        {
            Vector3 p = o.transform.position;
            text.WriteLine($"{o.name} ({p.x:F2}, {p.y:F2}, {p.z:F2})");
        }
        foreach (TMP_Text label in Active().SelectMany(o => o.GetComponents<TMP_Text>()).Where(l => l.enabled))
            text.WriteLine($"label {label.name}: {label.text}");
        return text.ToString();
    }

    static string ShowObject(string name)
    {
        // An active object is preferred when names repeat; the fallback finds inactive ones, such
        // as hidden panels.
        GameObject o = Active().FirstOrDefault(x => x.name == name) ?? Engine.SceneObjects().FirstOrDefault(x => x.name == name);
        if (o == null) return $"no object named {name}\n";
        var text = new StringWriter();
        Vector3 p = o.transform.position;
        text.WriteLine($"{o.name} active={o.activeInHierarchy} ({p.x:F2}, {p.y:F2}, {p.z:F2})");
        foreach (Component c in o.GetComponents<Component>())
        {
            text.WriteLine($"  {c.GetType().Name}");
            // Only public instance fields are listed, so private [SerializeField] fields do not
            // appear.
            foreach (FieldInfo f in c.GetType().GetFields(BindingFlags.Public | BindingFlags.Instance))
                text.WriteLine($"    {f.Name} = {Describe(f.GetValue(c))}");
        }
        return text.ToString();
    }

    /// <summary>
    /// A Unity Object is tested with its bool conversion, so a destroyed one prints "null". A
    /// string is matched before IEnumerable because a string is also enumerable. A collection
    /// prints at most its first 12 items, each described recursively.
    /// </summary>
    static string Describe(object v) => v switch
    {
        null => "null",
        Object u => u ? u.name : "null",
        string s => s,
        TMP_Dropdown.OptionData o => o.text,
        System.Collections.IEnumerable e => "[" + string.Join(", ", e.Cast<object>().Take(12).Select(Describe)) + "]",
        _ => v.ToString(),
    };
}
