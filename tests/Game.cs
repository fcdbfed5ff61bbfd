using System;
using System.IO;
using UnityEngine;
using Xunit;

[assembly: CollectionBehavior(DisableTestParallelization = true)]

// Starts the game once as the example does, with player data in a file of the tests' own;
// each test then begins in an empty level with fresh player data.
static class Game
{
    public const float FrameTime = 0.02f;
    static bool started;

    public static void Start()
    {
        // Scenes start once per process; later calls only return to the empty level and reset the
        // player data.
        if (!started)
        {
            started = true;
            Global.PlayerDataFilename = Path.Combine(Path.GetTempPath(), "BlockyRacerTests" + Environment.ProcessId + ".xml");
            // Clears a file left by an earlier run with the same process ID, so the first test
            // starts from fresh data.
            File.Delete(Global.PlayerDataFilename);
            Scenes.Start();
        }
        Load(0);
        Global.PlayerData = new PersistentPlayerData();
    }

    public static void Frames(int count)
    {
        for (int i = 0; i < count; i++)
        {
            Host.Frame(FrameTime);
        }
    }

    // Loads a level and runs the frame in which its objects start.
    public static void Load(int level)
    {
        Application.LoadLevel(level);
        Frames(2);
    }

    public static string Output(Action action)
    {
        TextWriter console = Console.Out;
        StringWriter output = new StringWriter();
        Console.SetOut(output);
        try
        {
            action();
        }
        finally
        {
            // Restored even if the action throws, so later output still reaches the console.
            Console.SetOut(console);
        }
        return output.ToString();
    }
}
