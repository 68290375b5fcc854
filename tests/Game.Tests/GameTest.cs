using System;
using System.IO;
using UnityEngine;
using Xunit;

[assembly: CollectionBehavior(DisableTestParallelization = true)]

/// <summary>
/// Each test starts the game afresh from the host's start, with its own saved settings, and reads
/// what the engine shows.
/// </summary>
public abstract class GameTest : IDisposable
{
    private readonly string _prefs = Path.GetTempFileName();
    private readonly StringWriter _output = new StringWriter();

    protected GameTest()
    {
        Engine.Reset();
        Engine.Out = _output;
        File.WriteAllText(_prefs, "");
        PlayerPrefs.FilePath = _prefs;
        ChapterController.lastChapterUnlocked = 0;
        ChapterController.autoLoadChapterSelectFromMenu = false;
        DisableLightForBetterPerformance._requireBetterPerformance = false;
        UnityEngine.Random.InitState(1);
        Host.Start();
    }

    protected string Output => _output.ToString();

    /// <summary>
    /// Runs typed commands, one a line, as the start would.
    /// </summary>
    protected void Type(string commands)
    {
        foreach (var line in commands.Split('\n'))
        {
            Host.Run(line);
        }
    }

    /// <summary>
    /// Forgets what was shown so far.
    /// </summary>
    protected void ClearOutput() => _output.GetStringBuilder().Clear();

    protected static T Find<T>(string name) where T : Component =>
        Array.Find(UnityEngine.Object.FindObjectsOfType<T>(), c => c.name == name);

    public void Dispose()
    {
        Engine.Out = Console.Out;
        File.Delete(_prefs);
    }
}
