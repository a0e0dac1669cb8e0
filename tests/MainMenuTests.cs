/*
 * Checks the main menu: the language arrows and language files, the daily prize and login streak,
 * the option volumes, the shop with paid and coin purchases, and level loading and unlocking.
 * Menu.Start opens the scene again with earlier PlayerPrefs kept, which the language and login
 * tests rely on. Tests that change a setting kept across starts, such as the language or the
 * volumes, set it back at their end.
 */
using System;
using System.Collections.Generic;
using System.Globalization;
using System.IO;
using System.Linq;
using UnityEngine;
using UnityEngine.Purchasing;
using UnityEngine.UI;
using Xunit;

public class MainMenuTests : GameTest
{
    [Fact]
    public void TheLanguageArrowsRelabelTheMenuAndTheChoiceComesBackAtTheNextStart()
    {
        Menu.Start();
        // One step right from English gives Polski and relabels the buttons at once.
        Run("click Language/Right");
        Assert.Contains("Canvas/Language/Name: Polski", Run("show"));
        Assert.Contains("Canvas/OptionsButton/Label: Opcje", Run("show"));

        // A second Menu.Start reads the choice back, so the level labels come up in Polish;
        // English is then restored for the later tests.
        Menu.Start();
        Assert.Contains("Canvas/Levels/Buttons/Level1/Label: Poziom 1", Run("show"));
        LanguageController.SetLanguage(Lang.Language.English);
    }

    [Fact]
    public void TheLanguageStopsAtBothEndsOfTheList()
    {
        Menu.Start();
        // Left from English, the first language, does nothing. Seven steps right pass the last
        // language, Italiano, and stop there at index 6.
        Run("click Language/Left");
        Assert.Contains("Canvas/Language/Name: English", Run("show"));
        for (int i = 0; i < 7; i++) Run("click Language/Right");
        Assert.Contains("Canvas/Language/Name: Italiano", Run("show"));
        Assert.Equal(6, PlayerPrefs.GetInt("Language"));
        LanguageController.SetLanguage(Lang.Language.English);
    }

    [Fact]
    public void EveryLanguageFileHoldsEveryTextTheGameAndTheScenesName()
    {
        // The fixed ids, and the tutorial steps with their tutorial- prefix, are added by hand;
        // the loop below adds whatever the scenes hold.
        var ids = new HashSet<string> { "youHaveIt", "gold", "upgradeTable", "TableDescription" };
        foreach (string step in new[] { "normalGust", "makeNormalFood", "getMoney", "normalGuestToRoom", "takeBaggageGuest", "takeTrash",
            "vampireGuest", "vampireGuestDescription", "vampireGuestFood", "vampireGuestScaryDish", "lunaticGust", "nightMode",
            "lunaticGustScaryDish", "spellsWindow", "buyItem", "playGame" })
            ids.Add("tutorial-" + step);
        foreach (string scene in new[] { "MainMenu", "Achievements", "Intro", "Level1", "Level2", "Level3", "Level4", "KettleGame", "MemoGame" })
        {
            // Each scene starts as in a new process, without the tutorial flag that Level1 sets.
            TutorialPlayController.IsActive = false;
            Menu.Start(scene);
            List<Component> components = Engine.Objects().SelectMany(o => o.GetComponents<Component>()).ToList();
            ids.UnionWith(components.OfType<TranslatedText>().Select(t => t.textID));
            ids.UnionWith(components.OfType<AchievementsController>().SelectMany(c => c.achievements).Select(a => a.name));
            // Items whose id contains Table are skipped because the fixed upgradeTable and
            // TableDescription cover them; every other item needs an upgrade text and a
            // description.
            foreach (Item item in components.OfType<Item>().Where(i => !i.ItemId.ToString().Contains("Table")))
                ids.UnionWith(new[] { "upgrade" + item.ItemId, item.ItemId + "Description" });
        }

        foreach (string code in new[] { "en", "pl", "es", "ru", "fr", "de", "it" })
        {
            // Each language file is read from the Resources folder next to the test output. An id
            // counts as missing when getString returns "", and the assert message lists every
            // missing id for that file.
            var lang = new Lang(Lang.Language.English, File.ReadAllText(Path.Combine(AppContext.BaseDirectory, "Resources", "lang-" + code + ".xml")));
            string missing = string.Join(" ", ids.Where(id => lang.getString(id) == ""));
            Assert.True(missing == "", "lang-" + code + " lacks: " + missing);
        }
    }

    [Fact]
    public void TheDailyPrizeShowsTheDayAfterTheLastStartAndAddsItsCoinsAlsoPastTheTutorial()
    {
        Menu.Start();
        // The saved state says the first start is past, one login is counted and the menu was last
        // opened yesterday, written in the invariant culture.
        PlayerPrefs.SetInt("FirstTimePlayer", 1);
        PlayerPrefs.SetInt("DailyLogins", 1);
        PlayerPrefs.SetString("LastOpened", DateTime.Now.AddDays(-1).ToString(CultureInfo.InvariantCulture));
        PlayerPrefs.Save();

        Menu.Start();
        // A start one day later shows the prize for day 2; collecting it takes Money from 0 to 200
        // and closes the window.
        Assert.Contains("Canvas/DailyPrize/Day: Day 2", Run("show"));
        Run("click DailyPrize/Collect");
        Assert.Equal(200, UserSettings.Instance.Money);
        Assert.Contains("Canvas/Money: 200", Run("show"));
        Assert.False(GameObject.Find("DailyPrize"));
    }

    [Fact]
    public void TheLoginStreakHoldsOnTheSameDayAndBreaksAfterAMissedDay()
    {
        // The first start that counts keeps its day, which a start under another region's culture reads back.
        CultureInfo culture = CultureInfo.CurrentCulture;
        // Three starts on one day under different cultures must keep DailyLogins at 1, so a date
        // written under one culture has to be read back under the next.
        Menu.Start();
        CultureInfo.CurrentCulture = new CultureInfo("de-DE");
        Menu.Start();
        Assert.NotEqual("", PlayerPrefs.GetString("LastOpened"));
        CultureInfo.CurrentCulture = new CultureInfo("en-US");
        Menu.Start();
        CultureInfo.CurrentCulture = culture;
        Assert.Equal(1, UserSettings.Instance.DailyLogins);

        PlayerPrefs.SetInt("DailyLogins", 3);
        PlayerPrefs.SetString("LastOpened", DateTime.Now.ToString(CultureInfo.InvariantCulture));
        PlayerPrefs.Save();
        // With LastOpened set to today there is no prize, and the streak of 3 stays as it was.
        Menu.Start();
        Assert.False(UserSettings.Instance.ShowPrize);
        Assert.Equal(3, UserSettings.Instance.DailyLogins);
        Assert.False(GameObject.Find("DailyPrize"));

        PlayerPrefs.SetString("LastOpened", DateTime.Now.AddDays(-2).ToString(CultureInfo.InvariantCulture));
        PlayerPrefs.Save();
        // Two days back breaks the streak: DailyLogins drops to 0 and no prize shows.
        Menu.Start();
        Assert.False(UserSettings.Instance.ShowPrize);
        Assert.Equal(0, UserSettings.Instance.DailyLogins);
    }

    [Fact]
    public void TheOptionsWindowTurnsTheMusicAndTheEffectsDown()
    {
        Menu.Start();
        Assert.False(GameObject.Find("OptionWindow"));
        // One Music step down and two Sounds steps down; the effects go from 1 to 0.8, with Point8
        // lit and Point9 off.
        Run("click OptionsButton", "click Music/Down", "click Sounds/Down", "click Sounds/Down");

        Assert.Equal(0.09f, GameObject.Find("MusicBackgroundMainMenu").GetComponent<AudioSource>().volume, 3);
        Assert.Equal(0.8f, GameObject.Find("SoundEffect").GetComponent<AudioSource>().volume, 3);
        Assert.True(GameObject.Find("Sounds/Points/Point8/On"));
        Assert.False(GameObject.Find("Sounds/Points/Point9/On"));
        Run("click OptionWindow/Close");
        Assert.False(GameObject.Find("OptionWindow"));
        AudioController.ChangeBGMVolume(1f);
        AudioController.ChangeSFXVolume(1f);
    }

    [Fact]
    public void APaidCoinPackFillsTheWalletAndCoinsBuyNoAds()
    {
        Menu.Start();
        Run("click ShopButton", "wait 0.1");
        Assert.Contains("Window/Tier10k/Price: N/A", Run("show"));
        StandInStore.PayNextPurchase = true;
        // PayNextPurchase lets the next store purchase go through, so the 10k tier adds 45000
        // coins and sets the BuyAnyMicropayment achievement.
        Run("click Window/Tier10k", "click MicropaymentsConfirmation/Yes");
        Assert.Equal(45000, UserSettings.Instance.Money);
        Assert.Contains("Canvas/Money: 45000", Run("show"));
        Assert.True(AchievementsController.Instance.GetAchievementInformation("BuyAnyMicropayment").Achieved);

        // NoAds is bought with coins: the 45000 just added are spent, leaving 0, and the button
        // turns inactive and reads You have it.
        Run("click Window/NoAds", "click MicropaymentsConfirmation/Yes");
        Assert.True(UserSettings.Instance.NoAds);
        Assert.Equal(0, UserSettings.Instance.Money);
        Assert.False(GameObject.Find("Window/NoAds").GetComponent<Button>().interactable);
        Assert.Contains("Window/NoAds/Description: You have it", Run("show"));
    }

    [Fact]
    public void AnUnpaidStorePurchaseAndACoinItemWithoutTheCoinsGrantNothing()
    {
        Menu.Start();
        // Without PayNextPurchase the NoCooldown store purchase grants nothing and sets no
        // achievement; the Prize item can't be bought with 0 coins either.
        Run("click ShopButton", "click Window/NoCooldown", "click MicropaymentsConfirmation/Yes");
        Assert.False(UserSettings.Instance.NoCooldown);
        Assert.True(GameObject.Find("Window/NoCooldown").GetComponent<Button>().interactable);
        Assert.False(AchievementsController.Instance.GetAchievementInformation("BuyAnyMicropayment").Achieved);

        Run("click Window/Prize", "click MicropaymentsConfirmation/Yes");
        Assert.False(UserSettings.Instance.AllPrizes);
        Assert.Equal(0, UserSettings.Instance.Money);
    }

    [Fact]
    public void Level1AndAMinigameLoadAtOnce()
    {
        foreach (string scene in new[] { "Level1", "KettleGame" })
        {
            // Each pass restarts the menu so that each button is clicked from a fresh MainMenu;
            // 0.2 seconds are enough for the level or minigame to load.
            Menu.Start();
            Run("click Levels/Buttons/" + scene, "wait 0.2");
            Assert.Equal(scene, Engine.ActiveScene);
        }
    }

    [Fact]
    public void ALevelAsksToFinishThePreviousOneFirstAndCannotBeBoughtWithoutTheCoins()
    {
        Menu.Start();
        // Before Level1 is complete, Level2 shows the unlock window instead of the purchase
        // confirmation.
        Run("click Levels/Buttons/Level2");
        Assert.True(GameObject.Find("Levels/UnlockWindow"));
        Assert.False(GameObject.Find("Levels/Confirmation"));

        Menu.SaveLevel1Complete();
        Menu.Start();
        // With Level1 saved as complete the purchase is offered, but with no coins it opens
        // NotEnoughCash and Level2 stays locked and unbought. The ?? covers a level that was never
        // saved.
        Run("click Levels/Buttons/Level2", "click Confirmation/Panel/yes");
        Assert.True(GameObject.Find("Canvas/NotEnoughCash"));
        Assert.True(GameObject.Find("Level2/Locked"));
        Assert.False(Information.Load<Level>("Level2")?.LevelWasBought() ?? false);

        // MoreMoney swaps the small notice for the full CanvasNotEnoughCash window.
        Run("click NotEnoughCash/MoreMoney");
        Assert.False(GameObject.Find("Canvas/NotEnoughCash"));
        Assert.True(GameObject.Find("CanvasNotEnoughCash/Window"));
    }
}
