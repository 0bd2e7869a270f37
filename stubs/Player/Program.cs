// Stand-in for the Unity player: creates the GameManager, runs frames and obeys commands read from standard input.
using System;
using System.Collections.Generic;
using System.Globalization;
using UnityEngine;

public static class Program
{
    public static int Main(string[] args)
    {
        Start();
        string line;
        while (!Driver.QuitRequested && (line = Console.ReadLine()) != null)
        {
            line = line.Trim();
            if (line.Length == 0 || line.StartsWith("#")) continue;
            if (line == "quit") break;
            Console.WriteLine(Execute(line));
        }
        Driver.Quit();
        return 0;
    }

    public static void Start()
    {
        Driver.Reset();
        new GameObject("GameManager", typeof(GameManager));
        Driver.Frame();
    }

    public static string Execute(string line)
    {
        int space = line.IndexOf(' ');
        string command = space < 0 ? line : line.Substring(0, space);
        string arg = space < 0 ? "" : line.Substring(space + 1).Trim();
        return Run(command, arg);
    }

    static string Run(string command, string arg)
    {
        switch (command)
        {
            case "click":
                if (arg.Length == 0) return "usage: click PATH";
                return Driver.Click(arg) ?? "clicked " + arg;
            case "hold":
                int gap = arg.LastIndexOf(' ');
                float held;
                if (gap < 0 || !float.TryParse(arg.Substring(gap + 1), NumberStyles.Float, CultureInfo.InvariantCulture, out held) || held < 0f) return "usage: hold PATH SECONDS";
                return Driver.Hold(arg.Substring(0, gap), held) ?? "held " + arg + " s";
            case "tap":
                int n = 1;
                if (arg.Length > 0 && (!int.TryParse(arg, out n) || n < 0)) return "usage: tap [N]";
                Driver.Tap(n);
                return n == 1 ? "tapped 1 time" : "tapped " + n + " times";
            case "wait":
                float seconds;
                if (!float.TryParse(arg, NumberStyles.Float, CultureInfo.InvariantCulture, out seconds) || seconds < 0f) return "usage: wait SECONDS";
                Driver.Wait(seconds);
                return "waited " + arg + " s";
            case "key":
                if (arg.Length == 0) return "usage: key NAME";
                return Driver.Key(arg) ?? "pressed " + arg;
            case "type":
                int cut = arg.IndexOf(' ');
                string path = cut < 0 ? arg : arg.Substring(0, cut);
                GameObject target = Driver.Find(path);
                UnityEngine.UI.InputField field = target != null && target.activeInHierarchy ? target.GetComponent<UnityEngine.UI.InputField>() : null;
                if (field == null) return arg.Length == 0 ? "usage: type PATH [TEXT]" : "no active input field at path: " + path;
                field.text = cut < 0 ? "" : arg.Substring(cut + 1);
                Driver.Frame();
                return "typed into " + path;
            case "screen":
                List<string> lines = Driver.Screen();
                return lines.Count == 0 ? "(no text on screen)" : string.Join(Environment.NewLine, lines);
            default:
                return "unknown command: " + command;
        }
    }
}
