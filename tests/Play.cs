// Drives the Play host as a player would, capturing what it prints.
using System;
using System.Globalization;
using System.IO;
using System.Linq;
using UnityEngine;
using Xunit;

[assembly: CollectionBehavior(DisableTestParallelization = true)]

public sealed class Play
{
    /// <summary>
    /// Collects everything the host prints while this Play exists, because the constructor points
    /// Console at it.
    /// </summary>
    readonly StringWriter output = new StringWriter();

    public Play(string game, int seed = 1, int chapter = 0)
    {
        // Console output is shared by the whole process, which is why tests run one at a time.
        // Redirecting it before Load also captures what the game prints while loading.
        Console.SetOut(output);
        Host.Load(game, seed, chapter);
    }

    public string Log => output.ToString();

    /// <summary>What was printed since the mark, and a new mark.</summary>
    int mark;
    public string Since()
    {
        var s = Log.Substring(mark);
        mark = Log.Length;
        return s;
    }

    public Play Do(params string[] commands)
    {
        foreach (var c in commands) Host.Do(c);
        return this;
    }

    /// <summary>
    /// The invariant culture keeps the decimal point a dot, so 0.5 is always sent as "wait 0.5".
    /// </summary>
    public Play Wait(float seconds) => Do("wait " + seconds.ToString(CultureInfo.InvariantCulture));

    /// <summary>
    /// Points at the object's world position, then presses and releases there.
    /// </summary>
    public Play Click(GameObject g) => Point(g).Do("press", "release");

    public Play Point(GameObject g) =>
        Do(string.Format(CultureInfo.InvariantCulture, "point {0} {1}", g.transform.position.x, g.transform.position.y));

    public static T[] All<T>() where T : Component => UnityEngine.Object.FindObjectsOfType<T>();

    public static T One<T>() where T : Component => All<T>().Single();

    /// <summary>
    /// Checks the whole log, not only the text since the mark.
    /// </summary>
    public void Ended() => Assert.Contains("die(1)", Log);
}
