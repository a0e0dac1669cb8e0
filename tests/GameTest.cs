using System;
using System.IO;
using System.Reflection;
using UnityEngine;
using Xunit;

[assembly: CollectionBehavior(DisableTestParallelization = true)]

/// <summary>Each test starts the player on its own PlayerPrefs file, with the game's static events empty as in a new process.</summary>
public abstract class GameTest : IDisposable
{
    protected readonly string prefsFile = Path.Combine(Path.GetTempPath(), "prefs-" + Guid.NewGuid() + ".xml");

    protected GameTest()
    {
        Environment.SetEnvironmentVariable("PLAYERPREFS_FILE", prefsFile);
        Engine.Reset();
        foreach (Type type in typeof(Gameplay).Assembly.GetTypes())
            foreach (FieldInfo field in type.GetFields(BindingFlags.Static | BindingFlags.Public | BindingFlags.NonPublic))
                if (typeof(Delegate).IsAssignableFrom(field.FieldType)) field.SetValue(null, null);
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
