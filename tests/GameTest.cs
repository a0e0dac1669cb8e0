using System;
using System.IO;
using UnityEngine;
using Xunit;

[assembly: CollectionBehavior(DisableTestParallelization = true)]

/// <summary>Each test starts the player on its own PlayerPrefs file.</summary>
public abstract class GameTest : IDisposable
{
    protected readonly string prefsFile = Path.Combine(Path.GetTempPath(), "prefs-" + Guid.NewGuid() + ".xml");

    protected GameTest()
    {
        Environment.SetEnvironmentVariable("PLAYERPREFS_FILE", prefsFile);
    }

    protected static string Run(params string[] commands)
    {
        var output = new StringWriter();
        foreach (string command in commands) Player.Execute(command, output);
        return output.ToString();
    }

    public void Dispose()
    {
        File.Delete(prefsFile);
    }
}
