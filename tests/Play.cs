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

    public static void Key(string key) { Program.Command("key " + key); }

    public static void Wait(float seconds) { Engine.Run(seconds); }

    public static void Quit() { PlayerPrefs.Save(); }
}
