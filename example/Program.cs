// The host's part that Unity would play: loads the game's scenes on the engine stand-in, runs
// frames, and feeds the pointer and the on-screen keyboard from typed lines, one command a line.
using System;
using System.Globalization;
using TMPro;
using UnityEngine;
using UnityEngine.SceneManagement;

public static class Program
{
    public static void Main()
    {
        Start();
        string line;
        while ((line = Console.ReadLine()) != null) Run(line);
        Engine.Quit();
    }

    public static void Start()
    {
        Engine.sceneLoader = name =>
        {
            Console.WriteLine("scene " + name);
            Scenes.Build(name);
        };
    }

    public static void Run(string line)
    {
        string[] w = line.Trim().Split(' ');
        switch (w[0])
        {
            case "scene":
                // A new game: statics outlive scenes. The time scale is the Home scene's to reset,
                // and that scene's scripts are not in this project.
                GameData.ResetStatic();
                GameData.mapToPlayAdventure = w.Length > 2 ? int.Parse(w[2]) : 1;
                Time.timeScale = 1;
                Engine.LoadScene(w[1]);
                Engine.Frame();
                break;
            case "seed":
                UnityEngine.Random.InitState(int.Parse(w[1]));
                break;
            case "down":
            case "up":
                Engine.SetPointer(Number(w[1]), Number(w[2]), w[0] == "down");
                Engine.Frame();
                break;
            case "wait":
                Engine.Run(Number(w[1]));
                break;
            case "type":
                Engine.Type(string.Join(" ", w, 1, w.Length - 1));
                Engine.Frame();
                break;
            case "show":
                Show();
                break;
            case "":
                break;
            default:
                Console.WriteLine("commands: scene NAME [MAP], seed N, down X Y, up X Y, wait S, type TEXT, show");
                break;
        }
    }

    static float Number(string s)
    {
        return float.Parse(s, CultureInfo.InvariantCulture);
    }

    /// <summary>
    /// What a player would see, one item a line.
    /// </summary>
    static void Show()
    {
        Console.WriteLine(SceneManager.GetActiveScene().name);
        foreach (var o in Engine.Objects)
        {
            var text = o.GetComponent<TextMeshPro>();
            if (text != null && o.activeInHierarchy) Console.WriteLine("text " + o.name + ": " + text.text);
        }
        Console.WriteLine("cannon: " + (GameData.obj_EggToGun == null ? "none" : GameData.obj_EggToGun.name));
        Console.WriteLine("eggTypes: " + GameData.typeEggMax + " scoreX: " + GameData.scoreX + " arrow: " + Word(GameData.isArrowing) + " endGame: " + Word(GameData.isEndGame));
        foreach (var p in Engine.Prefs) Console.WriteLine("pref " + p.Key + "=" + p.Value);
        foreach (var egg in GameData.GetLisObjBallDisplay())
        {
            if (egg == null) continue;
            Vector3 v = egg.transform.position;
            if (v.y < GameData.posYToBallOnScreen) Console.WriteLine(string.Format(CultureInfo.InvariantCulture, "egg {0} {1:F2} {2:F2}", egg.name, v.x, v.y));
        }
    }

    static string Word(bool b)
    {
        return b ? "true" : "false";
    }
}
