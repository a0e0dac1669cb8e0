/*
 * Checks what a fresh launch and later relaunches keep. Menu.Start brings up the menu with
 * language, intro flag, level view and volumes reset, and each test calls it again to act as a new
 * launch. Tests then read what survived through the prefs file, PlayerPrefs, Information or the
 * scene. Pref parses the prefs file on disk on every call, so it sees only what has been saved.
 */
using System.Collections.Generic;
using System.Linq;
using System.Xml.Linq;
using UnityEngine;
using Xunit;

/// <summary>Starts the menu as after a tap in the intro, in English, with the game's statics as a fresh process has them.</summary>
internal static class Menu
{
    public static void Start(string scene = "MainMenu")
    {
        LanguageController.SetLanguage(Lang.Language.English);
        LevelManager.ResetShowIntro();
        LevelManager.ShowLevels = false;
        AudioController.ChangeBGMVolume(1f);
        AudioController.ChangeSFXVolume(1f);
        Player.Start(scene);
        // Lets the scene run a tenth of a second before the caller inspects or clicks it.
        Player.Wait(0.1f);
    }

    /// <summary>Level1 with both tables and all five doors bought, saved as its shop saves it.</summary>
    public static void SaveLevel1Complete()
    {
        var level1 = new Level("Level1");
        level1.BuyItem(ItemController.ItemType.Table1);
        level1.BuyItem(ItemController.ItemType.Table2);
        // The five doors take five separate BuyItem calls.
        for (int i = 0; i < 5; i++) level1.BuyItem(ItemController.ItemType.Door);
        Information.Update("Level1", level1);
    }
}

public class StartTests : GameTest
{
    private string Pref(string key)
    {
        // Returns null when no pref element carries the key, which is what the Money check after
        // the first start relies on.
        return XDocument.Load(prefsFile).Root.Elements("pref").Where(e => (string)e.Attribute("key") == key).Select(e => e.Value).FirstOrDefault();
    }

    [Fact]
    public void AClickOnTheLogoLoadsTheIntroThroughTheLoadingScene()
    {
        Player.Start("Logo");
        Run("wait 3.5", "click BakedLogo");
        var scenes = new List<string>();
        // Records the active scene over ten frames; Distinct keeps first-seen order, so the
        // assertion also requires LoadingScene before Intro and nothing else.
        for (int i = 0; i < 10; i++)
        {
            Engine.Step();
            scenes.Add(Engine.ActiveScene);
        }

        Assert.Equal(new[] { "LoadingScene", "Intro" }, scenes.Distinct());
        Assert.False(Object.FindObjectOfType<LevelProvider>());
    }

    [Fact]
    public void TheFirstStartWipesOnceAndLaterStartsKeepTheDefaultsAndTheWallet()
    {
        Menu.Start();
        Player.Quit();
        // After the first start and quit, buildVersion is on disk but Money is not.
        Assert.Equal("2018", Pref("buildVersion"));
        Assert.Null(Pref("Money"));

        Menu.Start();
        // The second start writes the defaults: Money 0 and DailyLogins 1.
        Assert.Equal("0", Pref("Money"));
        Assert.Equal("1", Pref("DailyLogins"));
        Assert.NotNull(Pref("SpellItems"));
        Assert.False(GameObject.Find("AddCashButtonDev"));
        PlayerPrefs.SetInt("Money", 100000);
        // Saved to disk so the next Menu.Start reads 100000 back and shows it on the canvas.
        PlayerPrefs.Save();

        Menu.Start();
        Assert.Contains("Canvas/Money: 100000", Run("show"));
    }

    [Fact]
    public void ABoughtLevelAndAnAchievementAreFoundAgainAfterARestart()
    {
        Menu.Start();
        Menu.SaveLevel1Complete();
        UserSettings.Instance.Money = 15000;
        Menu.Start();
        Run("click Levels/Buttons/Level2", "click Confirmation/Panel/yes", "click Rat");
        // Money falls from 15000 to 5000 across these three clicks.
        Assert.Equal(5000, UserSettings.Instance.Money);
        Assert.Contains("Canvas/Money: 5000", Run("show"));
        Assert.False(GameObject.Find("Levels/Confirmation"));

        Menu.Start();
        // After the restart only Level2 is open; Level3 stays locked.
        Assert.False(GameObject.Find("Level2/Locked"));
        Assert.True(GameObject.Find("Level3/Locked"));
        Assert.True(GameObject.Find("ButtonAchievements/NotificationIcon"));
        Run("click Levels/Buttons/Level2", "wait 0.2");
        Assert.Equal("Level2", Engine.ActiveScene);
    }

    [Fact]
    public void InformationKeepsDataEncryptedUnderTheHashedNameAndFindsNothingForAnUnknownName()
    {
        Engine.Reset();
        Information.Update("Level3", new Level("Level3"));

        // Nothing is stored under the plain level name, yet Load finds the level again by that
        // name.
        Assert.False(PlayerPrefs.HasKey("Level3"));
        Assert.Equal("Level3", Information.Load<Level>("Level3").levelName);
        Assert.False(Information.HasInformation("Level4"));
        Assert.Null(Information.Load<Level>("Level4"));
    }
}
