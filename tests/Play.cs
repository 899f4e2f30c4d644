using System;
using System.Collections.Generic;
using System.Globalization;
using System.IO;
using System.Linq;
using System.Net;
using System.Net.Sockets;
using System.Runtime.CompilerServices;
using System.Threading;
using TMPro;
using UnityEngine;

/// <summary>
/// Drives the example program as a player would, with its printed lines captured.
/// </summary>
static class Play
{
    /// <summary>
    /// What the ranking server stand-in wrote, one line a request: the game reaches it through the
    /// http_proxy setting, set before the first request.
    /// </summary>
    static readonly List<string> Scores = new List<string>();

    [ModuleInitializer]
    internal static void ListenForScores()
    {
        var listener = new TcpListener(IPAddress.Loopback, 0);
        listener.Start();
        Environment.SetEnvironmentVariable("http_proxy", "http://127.0.0.1:" + ((IPEndPoint)listener.LocalEndpoint).Port);
        new Thread(() => ScoreServer.Serve(listener, line => { lock (Scores) Scores.Add(line); })) { IsBackground = true }.Start();
    }

    /// <summary>
    /// The score lines received for the player's name, once count of them have come (or 5 s have
    /// passed).
    /// </summary>
    public static List<string> ScoresFor(string name, int count)
    {
        List<string> lines;
        for (int i = 0; ; i++)
        {
            lock (Scores) lines = Scores.Where(l => l.StartsWith("score uName=" + name + " ")).ToList();
            if (lines.Count >= count || i == 50) return lines;
            Thread.Sleep(100);
        }
    }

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
    /// A first game on a new device: no player prefs stored, and the clock at 0.
    /// </summary>
    public static string NewGame(string scene = "PlayClassic", int map = 1, int seed = 1)
    {
        PlayerPrefs.values.Clear();
        Engine.now = 0;
        return Run("seed " + seed, "scene " + scene + " " + map);
    }

    public static string Shoot(Vector3 at, float wait = 2)
    {
        string x = at.x.ToString(CultureInfo.InvariantCulture), y = at.y.ToString(CultureInfo.InvariantCulture);
        return Run("down " + x + " " + y, "wait 0.2", "up " + x + " " + y, "wait " + wait.ToString(CultureInfo.InvariantCulture));
    }

    public static string Text(string name)
    {
        return Find(name).GetComponent<TextMeshPro>().text;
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

    public static bool Shown(string name)
    {
        return Find(name).activeInHierarchy;
    }

    /// <summary>
    /// Every egg on display gets the colour (its name), so none joins the eggs that a test colours.
    /// </summary>
    public static void Paint(string colour)
    {
        foreach (var egg in Display) egg.name = colour;
    }

    /// <summary>
    /// The egg on display at a grid cell, in grid units from the egg's cell.
    /// </summary>
    public static GameObject At(GameObject from, int dx, int dy)
    {
        Pos p = from.GetComponent<Ball>().posThis;
        return Display.FirstOrDefault(e => e.GetComponent<Ball>().posThis.Equals(new Pos(p.x + dx * GameData.disX, p.y + dy * GameData.disY)));
    }

    /// <summary>
    /// Puts a copy of the prefab on a grid cell, placed, as CreatAndMoveBall lays out its eggs.
    /// </summary>
    public static GameObject Place(GameObject prefab, int col, int row)
    {
        var egg = UnityEngine.Object.Instantiate(prefab);
        egg.name = prefab.name;
        egg.tag = "Ball";
        egg.transform.SetParent(GameData.obj_ParentEgg.transform);
        egg.transform.localScale = new Vector3(GameData.scaleFix, GameData.scaleFix, 0);
        egg.transform.localPosition = new Vector3(col * GameData.disX, row * GameData.disY, 0);
        egg.GetComponent<Ball>().isSetPos = true;
        egg.GetComponent<BallInterface>().SetPosThis();
        GameData.AddNewBallToDisplay(egg, egg.GetComponent<Ball>().posThis);
        return egg;
    }

    /// <summary>
    /// Takes every egg off the display, leaving an empty grid.
    /// </summary>
    public static void ClearGrid()
    {
        foreach (var egg in Display.ToList())
        {
            egg.SetActive(false);
            GameData.MinusBallDisplay(egg);
        }
    }
}
