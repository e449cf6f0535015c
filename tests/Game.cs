// Test helper: a fresh player on an empty home folder, and Unity's part for the scenes the tests build.
using System;
using System.IO;
using UnityEngine;
using Xunit;

[assembly: CollectionBehavior(DisableTestParallelization = true)]

static class Game
{
    public static readonly string home = Environment.GetEnvironmentVariable("HOME");
    public static readonly string folder = home + "/TortaRio/TimeinTime";

    /// <summary>Empties the home folder and starts a fresh player with the game's build list.</summary>
    public static void Fresh()
    {
        if (Directory.Exists(home)) Directory.Delete(home, true);
        Directory.CreateDirectory(home);
        Host.Reset();
        Host.scenes = Program.buildlist;
        Host.sceneBuilder = Program.Build;
        Application.quit = false;
        Level.extra = null;
    }

    /// <summary>The achievements that the Steam stand-in keeps.</summary>
    public static string[] Achievements()
    {
        string file = Steamworks.SteamClient.folder + "/achievements.txt";
        return File.Exists(file) ? File.ReadAllLines(file) : new string[0];
    }

    /// <summary>What the game writes to the console while the action runs.</summary>
    public static string Log(Action action)
    {
        var log = new StringWriter();
        TextWriter console = Console.Out;
        Console.SetOut(log);
        try { action(); }
        finally { Console.SetOut(console); }
        return log.ToString();
    }

    /// <summary>A settings control built into the running scene: a script with its dropdown.</summary>
    public static T WithDropdown<T>(string dropdown, Action<T, UnityEngine.UI.Dropdown> wire) where T : MonoBehaviour
    {
        T control = null;
        Host.Build(() =>
        {
            control = Program.Object(typeof(T).Name).AddComponent<T>();
            wire(control, Program.Ui<UnityEngine.UI.Dropdown>(dropdown, control.transform));
        });
        Host.Frame();
        return control;
    }

    /// <summary>Presses a key for one frame, then lets it go.</summary>
    public static void Tap(KeyCode key)
    {
        Host.Press(key);
        Host.Frame();
        Host.Release(key);
    }

    /// <summary>Quits and starts the player again: the files stay, the objects go.</summary>
    public static void Restart()
    {
        Host.Reset();
        Host.scenes = Program.buildlist;
        Host.sceneBuilder = Program.Build;
    }
}
