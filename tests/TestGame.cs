using System;
using System.Collections.Generic;
using System.IO;
using System.Reflection;
using UnityEngine;

// Starts the game for a test as the host does, and feeds it typed lines.
public static class TestGame
{
    // A clean engine with the host's scene table, and a fresh data folder (a first run).
    public static void Start()
    {
        // The last test's objects save on destroy (UIManager): let them do it in their own folder.
        Player.Reset();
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

    // Points the game at the server stand-in named by GAME_SERVER_URL, as the host does; fails when unset.
    public static void UseServer()
    {
        string url = Environment.GetEnvironmentVariable("GAME_SERVER_URL");
        if (string.IsNullOrEmpty(url))
        {
            throw new InvalidOperationException("GAME_SERVER_URL is not set: start stubs/GameServer (see README) and set it.");
        }
        Program.PointServer(url);
    }

    // Runs the host's input loop on these steps, typed lines (alone or in arrays) and checks
    // (Action) run between them, and returns what the game printed.
    public static string Run(params object[] steps)
    {
        var queue = new Queue<object>();
        foreach (object step in steps)
        {
            foreach (object s in step as string[] ?? new[] { step }) queue.Enqueue(s);
        }
        StringWriter output = new StringWriter();
        Player.Out = output;
        try
        {
            Program.Play(new Steps(queue));
        }
        finally
        {
            Player.Out = Console.Out;
        }
        return output.ToString();
    }

    sealed class Steps : TextReader
    {
        readonly Queue<object> queue;

        public Steps(Queue<object> queue) { this.queue = queue; }

        public override string ReadLine()
        {
            while (queue.Count > 0 && queue.Peek() is Action check) ((Action)queue.Dequeue())();
            return queue.Count > 0 ? (string)queue.Dequeue() : null;
        }
    }
}
