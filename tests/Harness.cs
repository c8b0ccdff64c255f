using System;
using System.IO;
using System.Reflection;
using System.Text.RegularExpressions;
using UnityEngine;
using UnityEngine.UI;
using Xunit;

[assembly: CollectionBehavior(DisableTestParallelization = true)]

// Drives the game through the player's session and scenes; reads the screen line, the prints,
// PlayerPrefs and GlobalInfo.
public abstract class GameTest
{
    readonly StringWriter output = new StringWriter();
    protected Session s;
    protected string folder = Directory.CreateTempSubdirectory().FullName;

    protected GameTest() { Console.SetOut(output); }

    protected string Out => output.ToString();

    // Boots with these saved PlayerPrefs (key=value lines); with none it is a first run.
    protected Session Boot(int seed, params string[] prefs)
    {
        File.WriteAllLines(Path.Combine(folder, "prefs.txt"), prefs);
        return s = new Session(folder, seed);
    }

    // A run of Main with the tutorial done.
    protected void Play(int seed, params string[] prefs)
    {
        Boot(seed, [.. prefs, "first=1", "tutorial=1"]);
        s.Click("Play");
        s.Wait(0.5f);
    }

    protected bool Shows(string name) => Regex.IsMatch(s.Screen(), "(^| )" + name + "(:| |$)");

    protected static string Text(string name) => GameObject.Find(name).GetComponent<Text>().text;

    protected static T Field<T>(object o, string name) =>
        (T)o.GetType().GetField(name, BindingFlags.Instance | BindingFlags.NonPublic | BindingFlags.Public).GetValue(o);

    protected static BuildingManager Level => GameObject.Find("GameManager").GetComponent<BuildingManager>();
    protected static GameObject Hero => GameObject.Find("Spiderman");
    protected static int HeroState => Field<int>(Hero.GetComponent<SpidermanController>(), "playerState");

    // Waits (at most 20 s) until the hero has died and the revive panel shows.
    protected void Die()
    {
        for (int i = 0; i < 200 && !Shows("RevivePanel"); i++) s.Wait(0.1f);
        Assert.True(Shows("RevivePanel"));
    }
}
