using System;
using System.IO;
using System.Linq;
using UnityEngine;
using Xunit;

[assembly: CollectionBehavior(DisableTestParallelization = true)]

// Plays the example's scenes through its commands, with fresh saved data and a captured log.
public abstract class Play : IDisposable
{
    readonly StringWriter log = new StringWriter();
    readonly TextWriter console = Console.Out;

    protected Play()
    {
        PlayerPrefs.DeleteAll();
        AudioSource.played.Clear();
        AudioListener.volume = 1;
        Time.timeScale = 1;
        Console.SetOut(log);
    }

    public void Dispose() => Console.SetOut(console);

    protected string Log => log.ToString();

    protected static void Do(params string[] commands)
    {
        foreach (string command in commands) Game.Execute(command);
    }

    protected static GameObject Find(string name) => EngineLoop.Objects.FirstOrDefault(g => g.name == name);

    protected static T Get<T>(string name) => Find(name).GetComponent<T>();

    protected static GameControllerScript Controller => Get<GameControllerScript>("GameController");

    // Loads a level on the saved side and drives from the first frame, controls chosen.
    protected static void Drive(int level, bool police = true)
    {
        Do("pref isPoliceMode " + (police ? 1 : 0), "load " + level, "wait 0.02", "click GameController GameplayButtons 0", "click GameController selectControls 0", "wait 0.02");
    }
}
