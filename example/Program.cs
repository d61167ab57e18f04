// Starts the game as the phone would and reads the player's taps and keys as text commands, one a
// line: click, key, wait, dump, send, add, pause, resume, quit.
using System;
using System.Globalization;
using UnityEngine;

public static class Program
{
    public static int Main(string[] args)
    {
        // The flag may appear anywhere among the arguments.
        Debug.verbose = Array.IndexOf(args, "--verbose") >= 0;
        GameHost.Boot();
        GameHost.BuildScene();
        // Gives the freshly built scene time to run before the first command; "wait" takes the
        // same unit.
        EngineLoop.Run(0.5f);
        string line;
        // The loop ends on a quit request from the game, on end of input, or on "quit".
        while (!Application.quitRequested && (line = Console.ReadLine()) != null)
        {
            // Splits off the command word only, e.g. "send Panel/CloseBtn OnClick" gives "send"
            // and "Panel/CloseBtn OnClick". A blank line trims to "" and is skipped.
            string[] words = line.Trim().Split(' ', 2);
            if (words[0] == "") continue;
            if (words[0] == "quit") break;
            // A failing command prints its message and the loop goes on; the engine still runs 0.2
            // after it.
            try { Execute(words[0], words.Length > 1 ? words[1].Trim() : ""); }
            catch (Exception e) { Console.WriteLine("[Error] " + e.Message); }
            EngineLoop.Run(0.2f);
        }
        GameHost.Server.Stop();
        return 0;
    }

    static void Execute(string command, string rest)
    {
        switch (command)
        {
            case "click": GameHost.Click(Target(rest)); break;
            // Case-insensitive, so "key escape" gives KeyCode.Escape; an unknown name throws and
            // is printed as an error.
            case "key": Input.PressKey((KeyCode)Enum.Parse(typeof(KeyCode), rest, true)); break;
            // The invariant culture makes "1.5" parse the same under any system locale.
            case "wait": EngineLoop.Run(float.Parse(rest, CultureInfo.InvariantCulture)); break;
            case "dump": Console.Write(GameHost.Dump(Target(rest == "" ? "/UI Root" : rest))); break;
            case "send": Send(rest); break;
            case "add": Add(rest); break;
            case "pause": EngineLoop.ApplicationPause(true); break;
            case "resume": EngineLoop.ApplicationPause(false); break;
            default: Console.WriteLine("[Error] unknown command " + command + " (click, key, wait, dump, send, add, pause, resume, quit)"); break;
        }
    }

    static GameObject Target(string path)
    {
        // Counts first so the error says whether nothing or several objects matched; Find then
        // returns the single match.
        int n = GameHost.FindAll(path).Count;
        if (n != 1) throw new ArgumentException(n == 0 ? "no active object at " + path : path + " names " + n + " objects");
        return GameHost.Find(path);
    }

    static void Send(string rest)
    {
        // At most three parts, so the argument after the method name may contain spaces; without a
        // method name w[1] throws, and the loop prints the error.
        string[] w = rest.Split(' ', 3);
        if (w.Length == 2) Target(w[0]).SendMessage(w[1]);
        else Target(w[0]).SendMessage(w[1], w[2]);
    }

    static void Add(string rest)
    {
        string[] w = rest.Split(' ');
        // Type.GetType returns null rather than throwing, so the lookups chain: the name as given
        // in Game, then in namespace ET in Game, then in Stubs.
        Type type = Type.GetType(w[1] + ", Game") ?? Type.GetType("ET." + w[1] + ", Game") ?? Type.GetType(w[1] + ", Stubs");
        if (type == null) throw new ArgumentException("no component " + w[1]);
        Target(w[0]).AddComponent(type);
    }
}
