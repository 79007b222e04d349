using System;
using System.IO;
using System.Reflection;
using UnityEngine;

// Starts the game for a test as the host does, and feeds it typed lines.
public static class TestGame
{
    // A clean engine with the host's scene table, and a fresh data folder (a first run).
    public static void Start()
    {
        Player.DataPath = Path.Combine(Path.GetTempPath(), "game-test-" + Guid.NewGuid().ToString("N"));
        // LocalDataBase keeps the databases it opened; dropping them makes the next access open the new folder's.
        foreach (string field in new[] { "staticdb", "dynamicdb" })
        {
            Type.GetType("LocalDataBase, Game").GetField(field, BindingFlags.NonPublic | BindingFlags.Static).SetValue(null, null);
        }
        Restart();
    }

    // A clean engine in the same data folder (the next start of the game).
    public static void Restart()
    {
        Player.Reset();
        Scenes.Register();
    }

    // Runs the host's input loop on these lines and returns what the game printed.
    public static string Run(params string[] lines)
    {
        StringWriter output = new StringWriter();
        Player.Out = output;
        try
        {
            Program.Play(new StringReader(string.Join("\n", lines)));
        }
        finally
        {
            Player.Out = Console.Out;
        }
        return output.ToString();
    }
}
