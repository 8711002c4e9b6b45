// The start: the host's part that Unity plays. It registers the scenes that Scenes builds in code (Unity scene
// files are not written), runs the frames, takes the player's keys from standard input and prints what the
// screen would show.
using System;
using System.Collections.Generic;
using System.Globalization;
using System.Linq;
using TMPro;
using UnityEngine;
using UnityEngine.SceneManagement;

public static class Game
{
    /// <summary>The buttons of the open scene, by name, as their OnClick would call them.</summary>
    public static readonly Dictionary<string, Action> Buttons = new Dictionary<string, Action>();

    public static void Main(string[] args)
    {
        Start(args.Length > 0 ? args[0] : "Tutorial");
        Console.WriteLine(Status());
        for (string line; (line = Console.ReadLine()) != null;)
            if (line.Trim().Length > 0) Console.WriteLine(Do(line));
    }

    /// <summary>A new run from this scene.</summary>
    public static void Start(string scene)
    {
        Host.Scenes["SampleScene"] = Scenes.SampleScene;
        Host.Scenes["Tutorial"] = Scenes.Tutorial;
        Host.Scenes["Chapter 1.1"] = Scenes.Chapter1_1;
        Host.Start(scene);
    }

    /// <summary>One command: `KEY KEY ... [xN]`, `wait [xN]`, `click NAME` or `select NAME VALUE`. Returns the status line.</summary>
    public static string Do(string line)
    {
        var words = line.Split(' ', StringSplitOptions.RemoveEmptyEntries).ToList();
        int frames = 1;
        if (words[^1].StartsWith("x") && int.TryParse(words[^1].Substring(1), out var n))
        {
            frames = n;
            words.RemoveAt(words.Count - 1);
        }
        if (words[0] == "click")
        {
            if (Buttons.TryGetValue(words[1], out var click)) click();
            words.Clear();
        }
        else if (words[0] == "select")
        {
            GameObject.Find(string.Join(" ", words.Skip(1).SkipLast(1))).GetComponent<TMP_Dropdown>().value = int.Parse(words[^1]);
            words.Clear();
        }
        else if (words[0] == "wait") words.Clear();
        var keys = words.Select(Enum.Parse<KeyCode>).ToArray();
        for (int i = 0; i < frames; i++) Host.Frame(keys, i == 0);
        return Status();
    }

    public static string Status()
    {
        var player = GameObject.Find("Player");
        var manager = GameManager.instance;
        var texts = UnityEngine.Object.FindObjectsOfType<TextMeshProUGUI>().Where(t => t.text != "")
            .Select(t => $"{t.name}: \"{t.text.Replace("\n", "\\n")}\"");
        var enemies = UnityEngine.Object.FindObjectsOfType<EnemySet>().Select(e => $"{e.name} {(Vector2)e.transform.position} HP {e.HP:0.##}");
        return string.Join(" | ", new[]
        {
            $"#{Host.FrameCount} {SceneManager.GetActiveScene().name}",
            player ? $"Player {(Vector2)player.transform.position} {manager?.playerState} time {player.GetComponent<PlayerTimer>().time:F2}" : "no Player",
            manager ? $"fade {manager.Fade_A:F2}" : "no GameManager",
        }.Concat(texts).Concat(enemies));
    }

    /// <summary>Sets the fields of a component or a data class by name, public or private, as Unity's scene loading does.</summary>
    public static T Set<T>(this T target, object values)
    {
        foreach (var p in values.GetType().GetProperties())
            target.GetType().GetField(p.Name, System.Reflection.BindingFlags.Instance | System.Reflection.BindingFlags.Public | System.Reflection.BindingFlags.NonPublic)
                .SetValue(target, p.GetValue(values));
        return target;
    }
}
