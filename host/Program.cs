// The start: the host's part of running the game, as Unity's player would: it builds the scene
// (SceneBuilder), runs frames and takes typed commands, one a line, from standard input.
//   show          prints the active screen: each text, each button and toggle numbered
//   tap N         taps number N of the last show
//   key NAME      presses a key for one frame (Escape, S, Q)
//   wait SECONDS  runs that much game time
//   quit          saves and ends (so does the end of the input)
using System;
using System.Collections.Generic;
using System.Globalization;
using System.IO;
using System.Text;
using UnityEngine;
using UnityEngine.UI;

public static class Program
{
    public static void Main(string[] args)
    {
        string save = args.Length > 0 ? args[0] : Path.Combine(Application.persistentDataPath, "PlayerPrefs.txt");
        Start(save);
        string line;
        while (!Engine.quitRequested && (line = Console.ReadLine()) != null)
        {
            string reply = Command(line);
            if (reply == null) break;
            if (reply.Length > 0) Console.WriteLine(reply);
        }
        PlayerPrefs.Save();
    }

    // A fresh world with the save file, the scene built and its first frame run.
    public static void Start(string saveFile)
    {
        Engine.Reset(saveFile);
        SceneBuilder.Register();
        Engine.LoadScene(0);
        Engine.Step();
    }

    // Runs one typed command; gives what to print, or null on quit.
    public static string Command(string line)
    {
        string[] words = line.Trim().Split(new[] { ' ' }, 2, StringSplitOptions.RemoveEmptyEntries);
        if (words.Length == 0) return "";
        string arg = words.Length > 1 ? words[1].Trim() : "";
        switch (words[0].ToLowerInvariant())
        {
            case "show":
                return Display.Show();
            case "tap":
                int number;
                if (!int.TryParse(arg, out number)) return "tap takes a number from the last show";
                string tapped = Display.Tap(number);
                Engine.Step();
                return tapped;
            case "key":
                KeyCode key;
                if (!Enum.TryParse(arg, true, out key)) return "unknown key: " + arg;
                Engine.PressKey(key);
                Engine.Step();
                return "";
            case "wait":
                float seconds;
                if (!float.TryParse(arg, NumberStyles.Float, CultureInfo.InvariantCulture, out seconds)) return "wait takes seconds";
                Engine.Run(seconds);
                return "";
            case "quit":
                return null;
            default:
                return "commands: show, tap N, key NAME, wait SECONDS, quit";
        }
    }
}

// The stand-in for the screen and the finger: what is active is what is seen.
public static class Display
{
    private static readonly List<Selectable> items = new List<Selectable>();

    public static string Show()
    {
        items.Clear();
        StringBuilder screen = new StringBuilder("--- screen ---\n");
        foreach (GameObject root in Engine.Roots)
            Walk(root.transform, screen, 0);
        return screen.ToString().TrimEnd('\n');
    }

    private static void Walk(Transform t, StringBuilder screen, int depth)
    {
        if (!t.gameObject.activeInHierarchy) return;
        Selectable control = t.GetComponent<Selectable>();
        if ((control is Button || control is Toggle) && control.enabled)
        {
            items.Add(control);
            Toggle toggle = control as Toggle;
            screen.Append(' ', depth).Append('[').Append(items.Count).Append("] ")
                .Append(toggle != null ? (toggle.isOn ? "(on) " : "(off) ") : "").Append(control.interactable ? "" : "(greyed) ")
                .Append(Label(t)).Append('\n');
            return;
        }
        Text text = t.GetComponent<Text>();
        if (text != null && text.enabled && text.color.a > 0 && text.text.Trim().Length > 0)
            screen.Append(' ', depth).Append(text.text.Replace("\n", " / ")).Append('\n');
        foreach (Transform child in t)
            Walk(child, screen, depth + (text != null ? 1 : 0));
    }

    private static string Label(Transform control)
    {
        List<string> words = new List<string>();
        foreach (Text text in control.GetComponentsInChildren<Text>(false))
            if (text.enabled && text.text.Trim().Length > 0) words.Add(text.text.Replace("\n", " / "));
        return words.Count > 0 ? string.Join(" | ", words) : control.name;
    }

    // Taps number N of the last show; a control that has gone from the screen can't be tapped.
    public static string Tap(int number)
    {
        if (number < 1 || number > items.Count) return "no control " + number + " on the last show";
        Selectable control = items[number - 1];
        if (control == null || !control.isActiveAndEnabled) return "control " + number + " is no longer on the screen";
        // As Unity's event system does, a handler's exception is logged and the game goes on.
        try
        {
            if (control is Button button) button.Press();
            else ((Toggle)control).Press();
        }
        catch (Exception e)
        {
            Debug.LogException(e);
        }
        return "";
    }
}
