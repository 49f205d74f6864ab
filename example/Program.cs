// The host: plays the Unity player's part. It registers the start, loads scene 0 and takes one
// command a line from standard input; the game's log and what show and tree ask for go to standard
// output. PlayerPrefs are kept in a file (example/prefs.json unless an argument names another).
// On quit or at the end of input the player quits: every object is destroyed, so the saves made in
// OnDestroy run.
using System;
using System.Globalization;
using System.IO;
using System.Linq;
using System.Reflection;
using UnityEngine;
using UnityEngine.SceneManagement;

static class Program
{
    static void Main(string[] args)
    {
        // Invariant culture for this thread and new ones, so numbers are parsed and printed with a
        // dot whatever the machine's settings: "run 0.5" reads as half a second.
        CultureInfo.DefaultThreadCurrentCulture = CultureInfo.InvariantCulture;
        CultureInfo.CurrentCulture = CultureInfo.InvariantCulture;
        // An argument wins; otherwise example/prefs.json when an example folder is in the working
        // directory, else prefs.json there.
        string prefs = args.Length > 0 ? args[0] : Directory.Exists("example") ? "example/prefs.json" : "prefs.json";
        GameStart.Register();
        UnityPlayer.PrefsFile = prefs;
        SceneManager.LoadScene(0);
        LoadFrames();

        string line;
        while ((line = Console.ReadLine()) != null)
        {
            // At most two pieces, the command and all the rest, so "drag Panel/My Button 10 -5"
            // gives "drag" and "Panel/My Button 10 -5"; the rest can keep leading spaces, so it is
            // trimmed again.
            var parts = line.Trim().Split(new[] { ' ' }, 2, StringSplitOptions.RemoveEmptyEntries);
            // Blank lines and lines starting with # are skipped before the echo, so they leave no
            // trace in the output.
            if (parts.Length == 0 || parts[0].StartsWith("#")) continue;
            string arg = parts.Length > 1 ? parts[1].Trim() : string.Empty;
            Console.WriteLine("> " + line.Trim());
            try
            {
                // Execute returns false only for quit, which ends the loop as end of input does;
                // an exception, such as a bad number, unknown key or missing object, is printed
                // and the next line is read.
                if (!Execute(parts[0], arg)) break;
            }
            catch (Exception e)
            {
                Console.WriteLine("error: " + e.Message);
            }
        }
        UnityPlayer.Quit();
    }

    static bool Execute(string command, string arg)
    {
        switch (command)
        {
            case "scene":
                int index;
                // A number loads by build index ("scene 0"), anything else by scene name; the two
                // frames after it start the new scene as at startup.
                if (int.TryParse(arg, out index)) SceneManager.LoadScene(index);
                else SceneManager.LoadScene(arg);
                LoadFrames();
                break;
            case "run":
                UnityPlayer.Run(float.Parse(arg, CultureInfo.InvariantCulture));
                break;
            case "key":
                UnityPlayer.PressKey(Key(arg));
                // A press gets one frame of 1/30 s; hold keeps a key down over later commands
                // until release.
                UnityPlayer.Step(1f / 30f);
                break;
            case "hold":
                UnityPlayer.HoldKey(Key(arg), true);
                break;
            case "release":
                UnityPlayer.HoldKey(Key(arg), false);
                break;
            case "tilt":
                UnityPlayer.Tilt(float.Parse(arg, CultureInfo.InvariantCulture));
                break;
            case "click":
                UnityPlayer.Click(Object(arg));
                break;
            case "down":
                UnityPlayer.PointerDown(Object(arg));
                break;
            case "up":
                UnityPlayer.PointerUp(Object(arg));
                break;
            case "drag":
                {
                    var p = arg.Split(' ');
                    // The last two words are the vector's x and y, and the words before them the
                    // object's path, which may hold spaces: "Canvas/Big Button 0 -40" gives
                    // "Canvas/Big Button" and (0, -40).
                    UnityPlayer.Drag(Object(string.Join(" ", p.Take(p.Length - 2))),
                        new Vector2(float.Parse(p[p.Length - 2], CultureInfo.InvariantCulture), float.Parse(p[p.Length - 1], CultureInfo.InvariantCulture)));
                    break;
                }
            case "type":
                {
                    // Here the path ends at the first space and the rest, spaces included, becomes
                    // the field's text; a path alone empties the field.
                    int space = arg.IndexOf(' ');
                    var field = Object(space < 0 ? arg : arg.Substring(0, space)).GetComponent<UnityEngine.UI.InputField>();
                    field.text = space < 0 ? string.Empty : arg.Substring(space + 1);
                    break;
                }
            case "show":
                Show(Object(arg));
                break;
            case "tree":
                if (arg.Length == 0)
                    foreach (var root in UnityPlayer.Roots()) Tree(root.transform, 0);
                else Tree(Object(arg).transform, 0);
                break;
            case "quit":
                return false;
            default:
                Console.WriteLine("unknown command: " + command);
                break;
        }
        return true;
    }

    // The frame that loads the scene, then its first frame (Start runs), as the player shows it.
    static void LoadFrames()
    {
        UnityPlayer.Step(0);
        UnityPlayer.Step(0);
    }

    static KeyCode Key(string name)
    {
        // Names match KeyCode members with case ignored, so "space" and "Space" both give
        // KeyCode.Space; an unknown name throws and the loop reports it.
        return (KeyCode)Enum.Parse(typeof(KeyCode), name, true);
    }

    static GameObject Object(string path)
    {
        var go = UnityPlayer.Find(path);
        // A missing object becomes an exception, which the main loop prints as "error: no object
        // at ..." before going on.
        if (go == null) throw new ArgumentException("no object at " + path);
        return go;
    }

    static void Tree(Transform t, int depth)
    {
        var go = t.gameObject;
        // Skip(1) leaves out the first component, the Transform every object carries, so a bare
        // object prints as "Name []".
        var comps = go.GetComponents<Component>().Skip(1).Select(c => c.GetType().Name);
        Console.WriteLine(new string(' ', depth * 2) + go.name + (go.activeSelf ? "" : " (inactive)")
            + " [" + string.Join(", ", comps) + "]");
        foreach (Transform child in t) Tree(child, depth + 1);
    }

    static void Show(GameObject go)
    {
        // Unlike tree, which marks by activeSelf, show uses activeInHierarchy: an object counts as
        // inactive here when any parent is.
        Console.WriteLine(go.name + (go.activeInHierarchy ? " (active)" : " (inactive)") + " tag " + go.tag
            + " layer " + LayerMask.LayerToName(go.layer) + " position " + go.transform.position + " scale " + go.transform.localScale);
        foreach (var c in go.GetComponents<Component>())
        {
            var values = Values(c).ToList();
            if (values.Count > 0) Console.WriteLine("  " + c.GetType().Name + ": " + string.Join(", ", values));
        }
        // The true argument includes inactive children, and the object itself is in the list, so
        // its own text shows under the path ".".
        foreach (var t in go.GetComponentsInChildren<Component>(true))
        {
            string text = t is UnityEngine.UI.Text ? ((UnityEngine.UI.Text)t).text
                : t is TMPro.TextMeshProUGUI ? ((TMPro.TextMeshProUGUI)t).text
                : t is UnityEngine.UI.InputField ? ((UnityEngine.UI.InputField)t).text : null;
            if (text != null) Console.WriteLine("  text " + Path(t.transform, go.transform) + (t.gameObject.activeInHierarchy ? "" : " (inactive)") + ": \"" + text + "\"");
        }
    }

    // The public numbers, flags and strings of a component.
    static System.Collections.Generic.IEnumerable<string> Values(Component c)
    {
        const BindingFlags flags = BindingFlags.Instance | BindingFlags.Public;
        var type = c.GetType();
        foreach (var m in type.GetMembers(flags))
        {
            // Only members declared in the component type's own assembly are read, minus those of
            // UnityEngine.Object and Component; for a game script that leaves the fields and
            // properties the game declares.
            if (m.DeclaringType.Assembly != type.Assembly || m.DeclaringType == typeof(UnityEngine.Object)
                || m.DeclaringType == typeof(Component)) continue;
            Type valueType;
            Func<object> get;
            if (m is FieldInfo)
            {
                var f = (FieldInfo)m;
                valueType = f.FieldType;
                get = () => f.GetValue(c);
            }
            else if (m is PropertyInfo && ((PropertyInfo)m).GetIndexParameters().Length == 0 && ((PropertyInfo)m).CanRead)
            {
                var p = (PropertyInfo)m;
                valueType = p.PropertyType;
                get = () => p.GetValue(c);
            }
            else continue;
            if (!(valueType.IsPrimitive || valueType.IsEnum || valueType == typeof(string) || valueType == typeof(Sprite))) continue;
            object value;
            try { value = get(); }
            catch { continue; }
            // A sprite prints by name; a null sprite prints as nothing after "=".
            if (value is Sprite) value = ((Sprite)value).name;
            // Floats keep at most three decimals: 2.5f prints "2.5", 0.33333f "0.333", 4f "4".
            yield return m.Name + "=" + (value is float ? ((float)value).ToString("0.###", CultureInfo.InvariantCulture) : value);
        }
    }

    static string Path(Transform t, Transform root)
    {
        if (t == root) return ".";
        var path = t.name;
        // Names are joined upward until the root or the top is reached: a Label under Canvas/Panel
        // seen from Canvas gives "Panel/Label".
        for (var p = t.parent; p != null && p != root; p = p.parent) path = p.name + "/" + path;
        return path;
    }
}
