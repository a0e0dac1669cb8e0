using System;
using System.Globalization;
using System.IO;
using System.Linq;
using UnityEngine;
using UnityEngine.UI;

/// <summary>Runs the frame loop on typed commands: wait, click, key, axis, show, quit.</summary>
public static class Player
{
    /// <summary>
    /// Reset comes before Register and the scene load, so the first scene is built on a fresh
    /// engine.
    /// </summary>
    public static void Start(string firstScene = "Logo")
    {
        Engine.Reset();
        Scenes.Register();
        Engine.LoadSceneNow(firstScene);
    }

    public static void Quit()
    {
        PlayerPrefs.Save();
    }

    /// <summary>Runs one command; false once it is quit.</summary>
    public static bool Execute(string line, TextWriter output)
    {
        // At most two words, so the argument keeps its inner spaces; axis needs that for its name
        // and value.
        string[] words = line.Trim().Split(' ', 2, StringSplitOptions.RemoveEmptyEntries);
        if (words.Length == 0) return true;
        string argument = words.Length > 1 ? words[1].Trim() : "";
        switch (words[0])
        {
            case "wait":
                // Invariant culture, so 2.5 parses the same on a machine whose locale uses a
                // decimal comma.
                if (!float.TryParse(argument, NumberStyles.Float, CultureInfo.InvariantCulture, out float seconds))
                {
                    output.WriteLine("error: wait takes seconds, such as wait 2.5");
                    break;
                }
                Wait(seconds);
                break;
            case "click":
                if (!Click(argument)) output.WriteLine("error: no active object named '" + argument + "'");
                break;
            case "key":
                // This overload is case-sensitive, and it also accepts a numeric string, even one
                // that matches no KeyCode.
                if (!Enum.TryParse(argument, out KeyCode key))
                {
                    output.WriteLine("error: no key named '" + argument + "'");
                    break;
                }
                Input.PressKey(key);
                Engine.Step();
                break;
            case "axis":
                string[] parts = argument.Split(' ', StringSplitOptions.RemoveEmptyEntries);
                if (parts.Length != 2 || !float.TryParse(parts[1], NumberStyles.Float, CultureInfo.InvariantCulture, out float value))
                {
                    output.WriteLine("error: axis takes a name and a value, such as axis Horizontal 1");
                    break;
                }
                // No frame runs here; the axis value shows only in frames that a later command
                // steps.
                Input.SetAxis(parts[0], value);
                break;
            case "show":
                Show(output);
                break;
            case "quit":
                Quit();
                return false;
            default:
                output.WriteLine("error: unknown command '" + words[0] + "' (wait, click, key, axis, show, quit)");
                break;
        }
        return true;
    }

    /// <summary>Runs the frames that make the given seconds at normal speed, whatever the time scale.</summary>
    public static void Wait(float seconds)
    {
        // The 0.001 keeps float error from adding a frame. With 1/60 s frames, 0.5 s may divide to
        // 30.00001, which would round up to 31. Zero or negative seconds run no frame.
        int frames = Mathf.CeilToInt(seconds / Engine.FrameLength - 0.001f);
        for (int i = 0; i < frames; i++) Engine.Step();
    }

    public static bool Click(string path)
    {
        // GameObject.Find sees only active objects and takes a slash path, which is the form
        // PathOf prints.
        GameObject target = GameObject.Find(path);
        if (target == null) return false;
        Button button = target.GetComponent<Button>();
        if (button != null && button.interactable && button.isActiveAndEnabled)
        {
            Engine.Step(() => button.onClick.Invoke());
            return true;
        }
        // A switched-off collider gets no mouse event; the tap goes on to what is behind it.
        Collider collider = target.GetComponent<Collider>();
        Collider2D collider2D = target.GetComponent<Collider2D>();
        bool off = collider != null && !collider.enabled || collider2D != null && !collider2D.enabled;
        // A single | so OnMouseUp is sent even when OnMouseDown returned true. The screen tap is
        // the fallback only when the collider is off or neither call returned true.
        if (off || !(Engine.SendMessage(target, "OnMouseDown") | Engine.SendMessage(target, "OnMouseUp")))
        {
            Vector3 point = collider != null ? collider.transform.position + collider.center : target.transform.position;
            // Without a main camera the tap lands at the screen origin.
            Input.Click(Camera.main != null ? Camera.main.WorldToScreenPoint(point) : Vector3.zero, 0);
        }
        // Returns true once the object exists, whether or not anything took the click.
        Engine.Step();
        return true;
    }

    public static void Show(TextWriter output)
    {
        output.WriteLine("scene: " + Engine.ActiveScene);
        foreach (Text text in UnityEngine.Object.FindObjectsOfType<Text>().Where(t => t.enabled))
            output.WriteLine(PathOf(text.transform) + ": " + text.text);
    }

    public static string PathOf(Transform t)
    {
        // Same slash form GameObject.Find takes, so a path printed by show can be passed back to
        // click.
        return t.parent == null ? t.name : PathOf(t.parent) + "/" + t.name;
    }
}
