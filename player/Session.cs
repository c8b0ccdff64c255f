// Plays the engine's part for one run: boots (clears the world, loads Empty), runs frames of 1/60 s,
// turns commands into touches and button presses, and gives the screen line after each.
using System;
using System.Globalization;
using System.Linq;
using UnityEngine;
using UnityEngine.UI;

public class Session
{
    public Session(string dataFolder = null, int? seed = null)
    {
        Host.Reset(dataFolder, seed);
        Scenes.Register();
        Host.Load("Empty");
        Host.Frame();
    }

    public void Wait(float seconds)
    {
        for (int i = 0; i < Math.Round(seconds * 60); i++) Host.Frame();
    }

    // Presses a button of the current scene only while it is showing.
    public bool Click(string name)
    {
        if (!Scenes.Buttons.TryGetValue(name, out var b) || !b.button.activeInHierarchy) return false;
        try { b.onClick(); }
        catch (Exception e) { Debug.Log(e.GetType().Name + ": " + e.Message); }
        Host.Frame();
        return true;
    }

    void Touch(float x, float y, bool down, bool up)
    {
        Host.Touch(x, y, down, up);
        Host.Frame();
    }

    public void Tap(float x, float y)
    {
        Touch(x, y, true, false);
        Touch(x, y, false, true);
    }

    public void Hold(float x, float y, float seconds)
    {
        Touch(x, y, true, false);
        for (int i = 0; i < Math.Round(seconds * 60); i++) Touch(x, y, false, false);
        Touch(x, y, false, true);
    }

    public void Swipe(float x1, float y1, float x2, float y2)
    {
        Touch(x1, y1, true, false);
        for (int i = 1; i < 5; i++) Touch(x1 + (x2 - x1) * i / 5, y1 + (y2 - y1) * i / 5, false, false);
        Touch(x2, y2, false, true);
    }

    public string Screen() => "[" + Host.SceneName + "] " + string.Join(" ", Scenes.Ui.Where(o => o.activeInHierarchy)
        .Select(o => o.GetComponent<Text>() is Text t ? o.name + ": " + t.text : o.name));

    // One command line; null for a blank or comment line.
    public string Run(string line)
    {
        var w = line.Split('#')[0].Split(' ', StringSplitOptions.RemoveEmptyEntries);
        if (w.Length == 0) return null;
        float F(int i) => float.Parse(w[i], CultureInfo.InvariantCulture);
        switch (w[0])
        {
            case "click": if (!Click(w[1])) return "no button " + w[1] + " showing"; break;
            case "tap": Tap(F(1), F(2)); break;
            case "hold": Hold(F(1), F(2), F(3)); break;
            case "swipe": Swipe(F(1), F(2), F(3), F(4)); break;
            case "wait": Wait(F(1)); break;
            default: return "unknown command " + w[0];
        }
        return Screen();
    }
}
