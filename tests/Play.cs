using System;
using System.Collections.Generic;
using System.Globalization;
using System.IO;
using System.Linq;
using UnityEngine;

/// <summary>
/// Drives the example program as a player would, with its printed lines captured.
/// </summary>
static class Play
{
    public static string Run(params string[] lines)
    {
        var before = Console.Out;
        var output = new StringWriter();
        Console.SetOut(output);
        try
        {
            Program.Start();
            foreach (var line in lines) Program.Run(line);
        }
        finally { Console.SetOut(before); }
        return output.ToString();
    }

    /// <summary>
    /// A first game on a new device: no player prefs stored.
    /// </summary>
    public static string NewGame(string scene = "PlayClassic", int map = 1, int seed = 1)
    {
        PlayerPrefs.values.Clear();
        return Run("seed " + seed, "scene " + scene + " " + map);
    }

    public static string Shoot(Vector3 at, float wait = 2)
    {
        string x = at.x.ToString(CultureInfo.InvariantCulture), y = at.y.ToString(CultureInfo.InvariantCulture);
        return Run("down " + x + " " + y, "wait 0.2", "up " + x + " " + y, "wait " + wait.ToString(CultureInfo.InvariantCulture));
    }

    public static List<GameObject> Display { get { return GameData.GetLisObjBallDisplay(); } }

    /// <summary>
    /// The lowest egg on display nearest x 0: a straight shot from the cannon hits it first.
    /// </summary>
    public static GameObject Target()
    {
        float yMin = Display.Min(e => e.transform.position.y);
        return Display.Where(e => e.transform.position.y < yMin + 0.1f).OrderBy(e => Math.Abs(e.transform.position.x)).First();
    }

    public static GameObject Find(string name)
    {
        return Engine.Objects.First(o => o.name == name);
    }

    public static T Field<T>(object target, string name)
    {
        for (var t = target.GetType(); ; t = t.BaseType)
        {
            var f = t.GetField(name, System.Reflection.BindingFlags.Instance | System.Reflection.BindingFlags.NonPublic | System.Reflection.BindingFlags.Public | System.Reflection.BindingFlags.DeclaredOnly);
            if (f != null) return (T)f.GetValue(target);
        }
    }
}
