// Test helper: one run of the host, with its own saved-data folder, driven by commands as a user does.
using System;
using System.IO;
using UnityEngine;

[assembly: Xunit.CollectionBehavior(DisableTestParallelization = true)]

public sealed class Session
{
    readonly StringWriter output = new StringWriter();
    readonly Commands host;
    public readonly string DataDir;

    public Session(string firstScene = null, string dataDir = null)
    {
        DataDir = dataDir ?? Path.Combine(Path.GetTempPath(), "game-tests-" + Guid.NewGuid().ToString("N"));
        Directory.CreateDirectory(DataDir);
        Environment.SetEnvironmentVariable("GAME_DATA_DIR", DataDir);
        host = new Commands(output);
        UnityEngine.Random.InitState(7); // the same draws on every run of the tests
        host.Start(firstScene);
    }

    /// <summary>Runs the commands (one a line) and returns what the host printed for them.</summary>
    public string Run(string commands)
    {
        int start = output.GetStringBuilder().Length;
        foreach (string line in commands.Split('\n')) host.Run(line);
        return output.ToString().Substring(start);
    }

    public bool Quit
    {
        get { return host.Quit; }
    }
}
