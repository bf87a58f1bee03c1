// The host: does Unity's part for the game. It starts the game as Unity's first scene would
// (one GameManager object), runs frames, and reads the player's commands from standard input.
using System;
using System.Globalization;
using System.Text.RegularExpressions;
using UnityEngine;

static class Program
{
    static void Main()
    {
        Engine.Reset();
        new GameObject("GameManager").AddComponent<GameManager>();
        Engine.Run(1f);
        string line;
        while ((line = Console.ReadLine()) != null)
        {
            string[] a = Split(line);
            if (a.Length == 0 || a[0].StartsWith("#")) continue;
            if (a[0] == "quit") break;
            try { Run(a); }
            catch (Exception e) { Console.WriteLine("error: " + e.Message); }
        }
        Engine.Quit();
    }

    // words split at spaces; "a path with spaces" in double quotes is one word
    static string[] Split(string line)
    {
        var words = new System.Collections.Generic.List<string>();
        foreach (Match m in Regex.Matches(line, "\"([^\"]*)\"|(\\S+)"))
            words.Add(m.Groups[1].Success ? m.Groups[1].Value : m.Groups[2].Value);
        return words.ToArray();
    }

    static float F(string s) => float.Parse(s, CultureInfo.InvariantCulture);

    // a single path may also be written unquoted with its spaces
    static string Rest(string[] a) => string.Join(" ", a, 1, a.Length - 1);

    static void Run(string[] a)
    {
        switch (a[0])
        {
            case "wait": Engine.Run(F(a[1])); break;
            case "tap": Engine.Tap(Rest(a)); break;
            case "drag":
                float s = 0.5f;
                if (a.Length >= 4 && float.TryParse(a[2], NumberStyles.Float, CultureInfo.InvariantCulture, out float dx))
                    Engine.Drag(a[1], dx, F(a[3]), a.Length > 4 ? F(a[4]) : s);
                else
                    Engine.Drag(a[1], a[2], a.Length > 3 ? F(a[3]) : s);
                break;
            case "touch": Engine.Touch(a[1], a[2]); break;
            case "key": Engine.Key(a[1]); break;
            case "show": Console.Write(Engine.Show(a.Length > 1 ? Rest(a) : null)); break;
            default: Console.WriteLine("unknown command: " + a[0]); break;
        }
    }
}
