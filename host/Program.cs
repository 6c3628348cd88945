// The start: a console program that does the engine's part. It registers the scenes and prefabs that
// the game's scripts look up, boots the first scene, runs the frame loop and takes the player's input as
// typed commands, one a line, from standard input (see README.md). The program ends at end of input or
// when the game quits.
using System;
using System.IO;
using System.Linq;
using Rewired;
using TMPro;
using UnityEngine;
using UnityEngine.SceneManagement;
using UnityEngine.UI;

public static class Program
{
    public static int Main(string[] args)
    {
        Scenes.RegisterAll();
        Engine.Boot(typeof(SplashScreen).Assembly, Scenes.First);
        string line;
        while (!Engine.QuitRequested && (line = Console.In.ReadLine()) != null)
        {
            if (!Run(line.Trim())) HostLog.Print("Host", "unknown command: " + line);
        }
        return 0;
    }

    /// <summary>Carries out one typed command; false when it is not one.</summary>
    public static bool Run(string line)
    {
        if (line.Length == 0 || line.StartsWith("#")) return true;
        string[] parts = line.Split(new[] { ' ' }, 2);
        string arg = parts.Length > 1 ? parts[1].Trim() : "";
        switch (parts[0])
        {
            case "wait": Engine.Run(float.Parse(arg, System.Globalization.CultureInfo.InvariantCulture)); return true;
            case "press": ReInput.HostPress(arg); Engine.Run(2 * Engine.FrameTime); return true;
            case "hold": ReInput.HostHold(arg); Engine.Step(); return true;
            case "release": ReInput.HostRelease(arg); Engine.Step(); return true;
            case "key":
                if (!Enum.TryParse(arg, true, out KeyCode key)) return false;
                UnityEngine.Input.HostKey(key);
                Engine.Run(2 * Engine.FrameTime);
                return true;
            case "click": Click(arg); return true;
            case "show": Show(arg); return true;
            case "connect": ReInput.HostConnect(arg); Engine.Step(); return true;
            case "disconnect": ReInput.HostDisconnect(); Engine.Step(); return true;
            case "scene": HostLog.Print("Scene", SceneManager.GetActiveScene().name); return true;
        }
        return false;
    }

    static void Click(string path)
    {
        var go = GameObject.Find(path);
        var button = go != null ? go.GetComponent<Button>() : null;
        if (button == null) { HostLog.Print("Host", "no active button at " + path); return; }
        button.Press();
        Engine.Run(2 * Engine.FrameTime);
    }

    /// <summary>Prints the path and text of each active Text and TextMeshProUGUI under the path, and
    /// under a given path also the font asset of each such text that has one, the sprite of each
    /// active SpriteRenderer and the value of each active Slider.</summary>
    static void Show(string path)
    {
        var roots = path.Length == 0
            ? Engine.ActiveRoots()
            : new[] { GameObject.Find(path) }.Where(g => g != null).ToArray();
        foreach (var root in roots)
        {
            foreach (var t in root.GetComponentsInChildren<Text>()) HostLog.Print("Text", PathOf(t.transform) + " = " + t.text);
            foreach (var t in root.GetComponentsInChildren<TextMeshProUGUI>()) HostLog.Print("Text", PathOf(t.transform) + " = " + t.text);
            if (path.Length == 0) continue;
            // under a path, also the font asset a text is set in (a language's font, say)
            foreach (var t in root.GetComponentsInChildren<TextMeshProUGUI>())
                if (t.font != null) HostLog.Print("Font", PathOf(t.transform) + " = " + t.font.name);
            // what each shown sprite renderer draws (a worn hat, say)
            foreach (var r in root.GetComponentsInChildren<SpriteRenderer>())
                if (r.enabled && r.sprite != null) HostLog.Print("Sprite", PathOf(r.transform) + " = " + r.sprite.name);
            // and where each shown slider stands (a progress bar's markers, say)
            foreach (var s in root.GetComponentsInChildren<Slider>())
                HostLog.Print("Slider", PathOf(s.transform) + " = " + s.value.ToString("0.##", System.Globalization.CultureInfo.InvariantCulture));
        }
    }

    public static string PathOf(Transform t) => t.parent == null ? t.name : PathOf(t.parent) + "/" + t.name;
}
