// The host's part of the engine stand-in: builds one game's scene in code, runs the engine's frames and takes
// the player's typed commands.
using System;
using System.Collections.Generic;
using System.Linq;
using System.Reflection;
using EduUtils.Visual;
using UnityEngine;

/// <summary>
/// Keeps no state of its own apart from the help text. Each command reaches the engine only through
/// Engine, Input and Camera.
/// </summary>
public static class Host
{
    public static readonly string Commands =
        "wait S | list | click NAME | press | release | point NAME | point X Y | send NAME METHOD";

    /// <summary>A new engine seeded with seed, GAME's scene built (or the chapter screen), and the first frame run.</summary>
    public static void Load(string game, int seed, int chapter = 0)
    {
        // The name must match a public static method of Scenes exactly, case included. An unknown
        // name throws and lists the games that exist.
        var build = typeof(Scenes).GetMethod(game, BindingFlags.Public | BindingFlags.Static)
            ?? throw new ArgumentException("no game " + game + "; games: " + string.Join(", ", Games));
        Engine.Reset(seed);
        // The chapter index is set before the builder runs and before the first frame. Anything
        // that reads it then sees the requested chapter.
        EduUtils.Interface.InterfacePlayList.ActionList.currentChapterIndex = chapter;
        build.Invoke(null, null);
        Engine.Step();
    }

    /// <summary>
    /// Lists only Scenes' own public static methods. The private builders such as Obj and Sprite
    /// are left out, and so are Object's statics, since FlattenHierarchy is not asked for.
    /// </summary>
    public static IEnumerable<string> Games => typeof(Scenes).GetMethods(BindingFlags.Public | BindingFlags.Static).Select(m => m.Name);

    public static void Do(string line)
    {
        // Runs of spaces count as one separator, so "  wait   2" works; tabs are not separators.
        var words = line.Split(' ', StringSplitOptions.RemoveEmptyEntries);
        if (words.Length == 0) return;
        string arg = words.Length > 1 ? words[1] : null;
        switch (words[0])
        {
            case "wait":
                // Parses with the invariant culture, so "0.5" is read but "0,5" is not. A missing
                // or unreadable number falls to the help text.
                if (!float.TryParse(arg, System.Globalization.NumberStyles.Float, System.Globalization.CultureInfo.InvariantCulture, out var seconds))
                    goto default;
                Engine.Run(seconds);
                break;
            case "list":
                foreach (var (path, g) in Paths()) Console.WriteLine(Describe(path, g));
                Console.WriteLine("cursor: " + (Cursor.current == null ? "default" : Cursor.current.name));
                break;
            case "click":
                // If there is no target, nothing is pressed. Otherwise the press and the release
                // each run their own frame, so the release frame sees a button-up after a
                // button-down.
                if (!Point(words.Skip(1))) return;
                Press(true);
                Press(false);
                break;
            case "press":
            case "release":
                Press(words[0] == "press");
                break;
            case "point":
                // Point has already printed any failure, so its result is not needed here.
                Point(words.Skip(1));
                break;
            case "send":
                var target = Find(arg);
                var method = words.Length > 2 ? words[2] : "";
                // Takes the first component, in GetComponents order, that has a public
                // parameterless method of that name. An unknown object or method prints one
                // message.
                var receiver = target?.GetComponents<Component>().FirstOrDefault(c => c.GetType().GetMethod(method, Type.EmptyTypes) != null);
                if (receiver == null) Console.WriteLine("nothing named " + arg + " takes " + method);
                else receiver.GetType().GetMethod(method, Type.EmptyTypes).Invoke(receiver, null);
                break;
            default:
                Console.WriteLine("commands: " + Commands);
                break;
        }
    }

    /// <summary>
    /// Sets the button and then steps one frame, so the engine's update sees the change.
    /// </summary>
    static void Press(bool down)
    {
        Input.SetMouseButton(down);
        Engine.Step();
    }

    static bool Point(IEnumerable<string> args)
    {
        var a = args.ToArray();
        Vector3 world;
        var ci = System.Globalization.CultureInfo.InvariantCulture;
        // Exactly two numbers are world coordinates, as in "point 1.5 -2". Anything else is
        // rejoined with spaces and looked up as a path or name, so "point 3" looks for an object
        // named 3.
        if (a.Length == 2 && float.TryParse(a[0], System.Globalization.NumberStyles.Float, ci, out var x)
            && float.TryParse(a[1], System.Globalization.NumberStyles.Float, ci, out var y))
            world = new Vector3(x, y);
        else if (Find(string.Join(" ", a)) is GameObject g)
            world = g.transform.position;
        else
        {
            Console.WriteLine("no active object " + string.Join(" ", a));
            return false;
        }
        // Input.mousePosition is in screen pixels, so the world point goes through the main
        // camera.
        Input.mousePosition = Camera.main.WorldToScreenPoint(world);
        return true;
    }

    /// <summary>The active objects that a player sees, by path; a later sibling of the same name is NAME#2, NAME#3, …</summary>
    public static List<(string path, GameObject g)> Paths()
    {
        var objects = Engine.SceneObjects;
        string Segment(GameObject g)
        {
            // n counts the earlier objects in SceneObjects order that have the same name and
            // parent. In RunningStrutGame the second root "happy" gets n = 1, giving "happy#2".
            int n = objects.TakeWhile(o => o != g).Count(o => o.name == g.name && o.transform.parent == g.transform.parent);
            return n == 0 ? g.name : g.name + "#" + (n + 1);
        }
        string PathOf(GameObject g) => g.transform.parent == null ? Segment(g) : PathOf(g.transform.parent.gameObject) + "/" + Segment(g);
        // Leaves out objects inactive in the hierarchy and trees whose root name starts with "[",
        // such as "[MouseEventProccessor]" and "[FadeScreen]".
        return objects.Where(g => g.activeInHierarchy && !g.transform.root.name.StartsWith("[")).Select(g => (PathOf(g), g)).ToList();
    }

    /// <summary>The active object of that path, or the first of that name.</summary>
    public static GameObject Find(string name)
    {
        var paths = Paths();
        // An exact path wins. Failing that, the first plain name matches, so "happy#2" is found
        // only by path. A default tuple's g is null, which lets ?? fall through.
        return paths.FirstOrDefault(p => p.path == name).g ?? paths.FirstOrDefault(p => p.g.name == name).g;
    }

    static string Describe(string path, GameObject g)
    {
        var p = g.transform.position;
        // Position to two decimals, then only what differs from default: the current child, a tag,
        // alpha below 1, a grayscale effect, or a set animator state.
        var s = $"{path} ({p.x:F2}, {p.y:F2})";
        if (g.GetComponent<ObjectSequence>() is ObjectSequence os && os.children.Length > 0) s += " child " + os.CurrentChildIndex;
        if (g.tag != "Untagged") s += " tag " + g.tag;
        if (g.GetComponent<SpriteRenderer>() is SpriteRenderer r && r.color.a < 1) s += $" alpha {r.color.a:F2}";
        if (g.GetComponent<_2dxFX_GrayScale>() != null || g.GetComponent<_2dxFX_AL_GrayScale>() != null) s += " gray";
        if (g.GetComponent<Animator>() is Animator a && a.state != null) s += " playing " + a.state;
        return s;
    }
}
