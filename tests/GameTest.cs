using System;
using System.IO;
using System.Reflection;
using System.Text.RegularExpressions;
using UnityEngine;
using UnityEngine.Purchasing;
using UnityEngine.UI;
using Xunit;

[assembly: CollectionBehavior(DisableTestParallelization = true)]

/// <summary>Each test starts the player on its own PlayerPrefs file, with the game's static events empty as in a new
/// process, and logs into its own <see cref="log"/>.</summary>
public abstract class GameTest : IDisposable
{
    protected readonly string prefsFile = Path.Combine(Path.GetTempPath(), "prefs-" + Guid.NewGuid() + ".xml");
    protected readonly StringWriter log = new StringWriter();
    private readonly TextWriter console = Console.Out;

    protected GameTest()
    {
        Environment.SetEnvironmentVariable("PLAYERPREFS_FILE", prefsFile);
        Engine.Reset();
        foreach (Type type in typeof(Gameplay).Assembly.GetTypes())
            foreach (FieldInfo field in type.GetFields(BindingFlags.Static | BindingFlags.Public | BindingFlags.NonPublic))
                if (typeof(Delegate).IsAssignableFrom(field.FieldType)) field.SetValue(null, null);
        StandInStore.PayNextPurchase = false;
        TutorialPlayController.IsActive = false;
        LevelManager.ShowLevels = false;
        Console.SetOut(log);
    }

    /// <summary>Starts a level as a player who has done every tutorial and the shop tutorial. <paramref name="prefs"/>
    /// adds to the saved data before it is saved; <paramref name="random"/> replaces the fixed generator.</summary>
    protected static void StartLevel(string scene, int money = 1000, int gameNumber = 3, Action prefs = null, System.Random random = null)
    {
        PlayerPrefs.Reload();
        PlayerPrefs.SetInt("buildVersion", 2018);
        PlayerPrefs.SetInt("gameNumber", gameNumber);
        PlayerPrefs.SetInt("basicTutorial", 1);
        PlayerPrefs.SetInt("vampireTutorial", 1);
        PlayerPrefs.SetInt("lunaticTutorial", 1);
        PlayerPrefs.SetInt("FirstTimePlayer", 1);
        PlayerPrefs.SetInt("tutorialUINumber", 1);
        PlayerPrefs.SetInt("Money", money);
        prefs?.Invoke();
        PlayerPrefs.Save();
        UnityEngine.Random.generator = random ?? new System.Random(5);
        LevelManager.ShowLevels = false;
        Restart(scene);
    }

    /// <summary>Starts the player again on the saved data, as after quitting the game.</summary>
    protected static void Restart(string scene)
    {
        Player.Start(scene);
        Engine.Step();
    }

    protected static string Run(params string[] commands)
    {
        var output = new StringWriter();
        foreach (string command in commands) Player.Execute(command, output);
        return output.ToString();
    }

    protected static bool WaitUntil(Func<bool> condition, float seconds)
    {
        for (int frame = 0; frame < seconds / Engine.FrameLength; frame++)
        {
            if (condition()) return true;
            Engine.Step();
        }
        return condition();
    }

    protected static void Until(Func<bool> condition, float seconds = 40) => Assert.True(WaitUntil(condition, seconds));

    protected static string TextOf(string path) => GameObject.Find(path).GetComponent<Text>().text;

    protected static int Count(string achievement) => AchievementsController.Instance.GetCurrentValueOfAchievement(achievement);

    protected int Logged(string line) => Regex.Matches(log.ToString(), Regex.Escape(line)).Count;

    public void Dispose()
    {
        Console.SetOut(console);
        File.Delete(prefsFile);
        Assert.DoesNotContain("Error:", log.ToString());
    }
}
