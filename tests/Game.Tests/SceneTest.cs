using System;
using System.IO;
using System.Reflection;
using UnityEngine;

/// <summary>
/// Starts one of the example's scenes in a fresh save folder and drives it with the example's typed
/// commands; Log holds everything the game printed.
/// </summary>
public abstract class SceneTest : IDisposable
{
    protected readonly string SaveFolder = Path.Combine(Path.GetTempPath(), "game-tests-" + Guid.NewGuid().ToString("N"));
    readonly StringWriter log = new StringWriter();
    readonly TextWriter console = Console.Out;

    protected SceneTest()
    {
        ResetGameStatics();
        Directory.CreateDirectory(SaveFolder);
        Environment.SetEnvironmentVariable("PERSISTENT_DATA_PATH", SaveFolder);
        Console.SetOut(log);
    }

    protected string Log => log.ToString();

    /// <summary>The game's statics that outlive a scene, as a new process starts them.</summary>
    static void ResetGameStatics()
    {
        GUIMasterScript.menuState = GUIMasterScript.ActiveGUIElement.RunGame;
        DebugCampaignTimer.counter = 0;
        SceneControl.playerEncounter = new Encounter();
        TacticalMode.tacticalPause = false;
        typeof(TimeControl).GetField("_sliderSetting", BindingFlags.NonPublic | BindingFlags.Static).SetValue(null, (byte)0);
    }

    protected void Start(string scene, int seed = 1) => Host.Start(scene, seed);

    /// <summary>The command that puts the pointer on a world point.</summary>
    protected static string Point(Vector3 world)
    {
        Vector3 p = Camera.main.WorldToScreenPoint(world);
        return FormattableString.Invariant($"mouse {p.x} {p.y}");
    }

    /// <summary>Runs the commands, one a line; returns what they printed.</summary>
    protected string Play(string commands)
    {
        var printed = new StringWriter();
        foreach (string line in commands.Split('\n')) printed.Write(Host.Execute(line));
        return printed.ToString();
    }

    public void Dispose()
    {
        Engine.Reset();
        Console.SetOut(console);
        Directory.Delete(SaveFolder, true);
    }
}
