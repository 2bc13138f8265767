using System;
using System.IO;
using System.Text.RegularExpressions;
using UnityEngine;
using Xunit;

// The engine stand-in is one world per process: tests run one at a time.
[assembly: CollectionBehavior(DisableTestParallelization = true)]

// Drives the game as a user does through the start command: show, tap by label, key, wait.
public static class Play
{
    public static string NewSave()
    {
        return Path.Combine(Path.GetTempPath(), "idle-rpg-test-" + Guid.NewGuid().ToString("N") + ".txt");
    }

    // Starts the program on a save file (a new one by default) and lets the opening finish.
    public static string Start(string save = null, float seconds = 40f)
    {
        save = save ?? NewSave();
        Program.Start(save);
        Engine.Run(seconds);
        return save;
    }

    public static string Show() { return Display.Show(); }

    // Taps the first control on the screen whose label holds the text.
    public static void Tap(string label)
    {
        Match match = Regex.Match(Display.Show(), @"^\s*\[(\d+)\] (\(o[nf]+\) )?.*" + Regex.Escape(label), RegexOptions.Multiline);
        Assert.True(match.Success, "no control labelled '" + label + "' on the screen:\n" + Display.Show());
        Assert.Equal("", Program.Command("tap " + match.Groups[1].Value));
    }

    // Taps the control whose whole label is the text: the first, the nth (from 0), or the last (-1).
    public static void TapExact(string label, int nth = 0)
    {
        MatchCollection found = Regex.Matches(Display.Show(), @"^\s*\[(\d+)\] (\(o[nf]+\) )?" + Regex.Escape(label) + "$", RegexOptions.Multiline);
        Assert.True(found.Count > Math.Max(nth, 0), "no control '" + label + "' #" + nth + " on the screen:\n" + Display.Show());
        Assert.Equal("", Program.Command("tap " + found[nth < 0 ? found.Count - 1 : nth].Groups[1].Value));
    }

    // Runs game time, a step (one frame by default) at a time, until the condition holds; fails after the seconds.
    public static void Until(Func<bool> done, float seconds, float step = Engine.FrameTime)
    {
        for (float t = 0; t < seconds && !done(); t += step) Engine.Run(step);
        Assert.True(done(), "not within " + seconds + " s:\n" + Display.Show());
    }

    // Whether the lobby shows that menu.
    public static bool MenuOn(string menu)
    {
        return LobbyManager.Instance.lobbyMenuObjs[Array.IndexOf(LobbyManager.Instance.lobbyMenu, menu)].activeSelf;
    }

    // What the program writes (ads, logged errors) while it runs the action.
    public static string Output(Action action)
    {
        TextWriter outWas = Console.Out, errorWas = Console.Error;
        var written = new StringWriter();
        Console.SetOut(written);
        Console.SetError(written);
        try { action(); }
        finally { Console.SetOut(outWas); Console.SetError(errorWas); }
        return written.ToString();
    }

    // Seeds UnityEngine.Random so that the draws the wish makes come out as wished, for the code to make them.
    public static void Seed(Func<bool> wish)
    {
        int seed = 0;
        for (UnityEngine.Random.InitState(seed); !wish(); UnityEngine.Random.InitState(++seed)) { }
        UnityEngine.Random.InitState(seed);
    }

    public static void Key(string key) { Program.Command("key " + key); }

    // Ten thousand gold, crystal and magicite: what the editor's cheat key S gives.
    public static void Money()
    {
        DataController data = SingletonComponent<DataController>.Instance;
        data.gold += 10000; data.crystal += 10000; data.magicite += 10000;
    }

    public static void Wait(float seconds) { Engine.Run(seconds); }

    public static void Quit() { PlayerPrefs.Save(); }
}
