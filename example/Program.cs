using System;

/// <summary>
/// Plays the host's part: registers the scenes, loads the menu and runs frames from typed
/// commands until the input ends or the game quits.
/// </summary>
public static class Program
{
    public static void Main()
    {
        Host.Start();
        string line;
        while (!UnityEngine.Engine.HasQuit && (line = Console.ReadLine()) != null)
        {
            Host.Run(line);
        }
    }
}
