/*
 * Exercises the spell shop and the four spells in Level1 and Level2: buying levels in
 * SpellsWindow, casting by button or number key, and cooldowns saved per level. Each test writes a
 * wallet, a NoCooldown flag and optional SpellItem records to PlayerPrefs before the scene loads.
 * It then drives the game with scripted clicks, keys and waits. Helpers read a spell's component,
 * its button state, its cooldown label and Quasimodo's current speed. Cooldowns are checked both
 * on screen and in the records UserSettings keeps under "Spells" plus the scene name.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using Assets.Scripts.Spells;
using UnityEngine;
using UnityEngine.UI;
using Xunit;

public class SpellTests : GameTest
{
    /// <summary>Starts a level as a player who has done the tutorials, with the spell levels
    /// and last uses saved for that level as SpellController saves them.</summary>
    private static void StartLevel(string scene, int money = 1000, bool noCooldown = false, params SpellItem[] spells)
    {
        // Hides GameTest.StartLevel and passes a prefs callback. Records are saved only when some
        // are given, so a test with none starts with no spell levels.
        GameTest.StartLevel(scene, money, prefs: () =>
        {
            PlayerPrefs.SetInt("NoCooldown", noCooldown ? 1 : 0);
            if (spells.Length > 0) UserSettings.SaveSpellInformation("Spells" + scene, spells.ToList());
        });
    }

    /// <summary>
    /// A zero minutesAgo leaves lastUsedDate at default(DateTime), the earliest possible date, so
    /// the spell starts ready. A positive value dates the last use that many minutes back.
    /// </summary>
    private static SpellItem Owned(SpellController.SpellType type, int level, double minutesAgo = 0) =>
        new SpellItem { TypeOfSpell = type, levelOfSpell = level, lastUsedDate = minutesAgo > 0 ? DateTime.Now.AddMinutes(-minutesAgo) : default };

    /// <summary>
    /// Single throws unless SpellController holds exactly one spell of type T.
    /// </summary>
    private static T Spell<T>() where T : Spell => SpellController.Instance.spells.OfType<T>().Single();
    private static bool Usable<T>() where T : Spell => Spell<T>().GetComponent<Button>().interactable;
    private static string CooldownText<T>() where T : Spell => Spell<T>().transform.Find("Cooldown/Time").GetComponent<Text>().text;
    private static int Level(SpellController.SpellType type) => SpellController.Instance.GetSpellLevel(type);
    /// <summary>
    /// Read anew on each use, so two reads show a change in Quasimodo's speed.
    /// </summary>
    private static float Speed => QuasimodoController.Instance.GetComponent<QuasimodoMovement>().speed;

    [Fact]
    public void ASpellBoughtInTheShopRisesALevelForItsPriceAndKeepsItAfterARestart()
    {
        // The default wallet is 1000, and shoes level 1 costs 500.
        StartLevel("Level1");
        Run("click SpellsButton", "click SpellsWindow/ShoesDetail");
        Assert.Equal("Lekkie Buty", TextOf("SpellsWindow/SpellTitle"));
        Assert.Equal("ShoesSpellIcon", GameObject.Find("SpellsWindow/SpellImage").GetComponent<Image>().sprite.name);
        Assert.Equal("0", TextOf("SpellsWindow/ShoesDetail/Level"));

        Run("click SpellsWindow/Buy");
        Assert.Equal(500, UserSettings.Instance.Money);
        Assert.Equal("1", TextOf("SpellsWindow/ShoesDetail/Level"));
        Assert.Equal("0", TextOf("SpellsWindow/GoodMoodDetail/Level"));
        // Level 1 gives the spell button the SpellBackground1 sprite.
        Assert.Equal("SpellBackground1", Spell<ShoesSpell>().GetComponent<Image>().sprite.name);
        Assert.True(Usable<ShoesSpell>());
        Run("click SpellsWindow/Close");
        Assert.False(GameObject.Find("SpellsWindow"));

        Player.Quit();
        Restart("Level1");
        Assert.Equal(1, Level(SpellController.SpellType.Shoes));
        Assert.Equal(500, UserSettings.Instance.Money);
        Assert.True(Usable<ShoesSpell>());
    }

    [Fact]
    public void ShoesOnKeyOneSpeedsQuasimodoForAWhileAndStartsASavedCooldown()
    {
        StartLevel("Level1", spells: Owned(SpellController.SpellType.Shoes, 1));
        Run("click HUD/PlayButton");
        float speed = Speed;
        // Key Alpha1 casts Shoes: speed ×1.5, button locked, and a one-hour cooldown shown as
        // hh:mm:ss with a second already gone.
        Run("key Alpha1");
        Assert.Equal(speed * 1.5f, Speed);
        Assert.False(Usable<ShoesSpell>());
        Assert.Equal("00:59:59", CooldownText<ShoesSpell>());
        Assert.Equal(1, Count("UseSpellXTimes"));
        Assert.Equal(1, Count("UseShoesSpellXTimes"));
        // The cast is saved at once: the record keeps level 1 and a last-use time within 5 seconds
        // of now.
        SpellItem saved = UserSettings.GetSpellItems("SpellsLevel1").Single();
        Assert.Equal(1, saved.levelOfSpell);
        Assert.InRange((DateTime.Now - saved.lastUsedDate).TotalSeconds, 0, 5);

        // Neither a second key press nor a click casts again during the cooldown. After 20 s the
        // speed is back, the counter stays at 1 and the label has run down 20 seconds.
        Run("key Alpha1", "click Spells/ShoesSpell", "wait 20");
        Assert.Equal(speed, Speed);
        Assert.Equal(1, Count("UseSpellXTimes"));
        Assert.Equal("00:59:39", CooldownText<ShoesSpell>());
    }

    [Fact]
    public void GoodMoodOnItsButtonMakesEveryGuestHappy()
    {
        StartLevel("Level1", spells: Owned(SpellController.SpellType.GoodMood, 1));
        Run("click HUD/PlayButton");
        // Waits up to 30 s for two guests, then a tenth of a second so their dish wishes are
        // active, and makes every active one Angry.
        Assert.True(WaitUntil(() => GuestQueue.Instance.GuestsOnScene.Count >= 2, 30));
        Run("wait 0.1");
        List<DishWishController> wishes = GuestQueue.Instance.GuestsOnScene.Select(g => g.GetComponent<GuestController>().dishWish).Where(w => w.isActiveAndEnabled).ToList();
        Assert.NotEmpty(wishes);
        foreach (DishWishController wish in wishes) wish.CurrentMood = DishWishController.MoodState.Angry;

        Run("click Spells/GoodMoodSpell");
        Assert.All(wishes, w => Assert.Equal(DishWishController.MoodState.Happy, w.CurrentMood));
        Assert.False(Usable<GoodMoodSpell>());
        Assert.Equal(1, Count("UseGoodMoodSpellXTimes"));
    }

    [Fact]
    public void RecyclingOnKeyThreeClearsRoomJunkAndCleansTables()
    {
        StartLevel("Level1", spells: Owned(SpellController.SpellType.Recycling, 1));
        Run("click HUD/PlayButton");
        RoomController room = GameObject.Find("Room101").GetComponent<RoomController>();
        // The room gets junk, and Table0's first stool gets a dirty dish and a taken seat, so the
        // spell has both kinds of mess to clear.
        room.NeedToCleanUp();
        Stool stool = GameObject.Find("Table0").GetComponent<TableController>().Stools[0];
        stool.DirtyDish.SetActive(true);
        stool.Free = false;

        Run("key Alpha3");
        Assert.False(room.HasJunk);
        Assert.True(room.IsFree);
        Assert.False(stool.DirtyDish.activeSelf);
        Assert.True(stool.Free);
        Assert.Equal("00:59:59", CooldownText<RecyclingSpell>());
        Assert.Equal(1, Count("UseRecyclingSpellXTimes"));
    }

    [Fact]
    public void DraculaSendsTheBatAlongItsPointsAndThenScaresTheUnwantedGuestsAway()
    {
        StartLevel("Level2", spells: Owned(SpellController.SpellType.Dracula, 1));
        Run("click HUD/PlayButton");
        // Spawns the tutorial guest with argument 3, checks it is Unwanted, and gives it a second
        // before the cast.
        GuestQueue.Instance.SpawnTutorialGuest(3);
        GuestController lunatic = GuestQueue.Instance.GuestsOnScene.Last().GetComponent<GuestController>();
        Assert.Equal(GuestController.GuestTypes.Unwanted, lunatic.GuestType);
        Run("wait 1");

        Run("key Alpha4");
        GameObject bat = ReferenceController.Instance.nietoperzDracula;
        List<GameObject> points = bat.GetComponent<NietoperMovement>().MidMarkerPoints;
        var visited = new HashSet<int>();
        GameObject dracula = null;
        // Polls for up to 10 s, recording each marker point the active bat comes within 0.3 units
        // of. The wait ends once a Dracula object exists, because the assigned GameObject converts
        // to true.
        Assert.True(WaitUntil(() =>
        {
            for (int i = 0; i < points.Count; i++)
                if (bat.activeSelf && Vector3.Distance(bat.transform.position, points[i].transform.position) < 0.3f) visited.Add(i);
            return dracula = GameObject.Find("Dracula");
        }, 10));
        Assert.False(bat.activeSelf);
        // The bat passed all nine points, indices 0 to 8, and is gone when Dracula appears; the
        // unwanted guest is still there.
        Assert.Equal(Enumerable.Range(0, 9), visited.OrderBy(i => i));
        Assert.True(lunatic.dishWish.gameObject.activeSelf);

        // Within 2 more seconds the guest's dish wish goes, counted as one expulsion, and a second
        // later Dracula is hidden too.
        Assert.True(WaitUntil(() => !lunatic.dishWish.gameObject.activeSelf, 2));
        Assert.Equal(1, Count("ExpelXUnwantedGuests"));
        Assert.Equal(1, Count("UseDraculaSpellXTimes"));
        Run("wait 1");
        Assert.False(dracula.activeSelf);
        Assert.False(Usable<DraculaSpell>());
    }

    [Fact]
    public void ASpellAtLevelZeroIsLockedOnItsButtonAndItsKey()
    {
        StartLevel("Level1");
        Run("click HUD/PlayButton");
        float speed = Speed;
        // With no saved levels, keys Alpha1 to Alpha4 and both clicks do nothing: speed unchanged,
        // bat inactive, no uses counted and no record saved.
        Run("key Alpha1", "key Alpha2", "key Alpha3", "key Alpha4", "click Spells/ShoesSpell", "click Spells/DraculaSpell");
        Assert.Equal(speed, Speed);
        Assert.False(ReferenceController.Instance.nietoperzDracula.activeSelf);
        Assert.Equal(0, Count("UseSpellXTimes"));
        Assert.Empty(UserSettings.GetSpellItems("SpellsLevel1"));
    }

    [Fact]
    public void EachLevelCostsTheXmlPriceAndBuyingStopsOnAShortWalletAndAtLevelThree()
    {
        // Level 1 costs 500 and level 2 costs 1000, leaving 1999 of 3499. The third click fails
        // because level 3 costs more than 1999.
        StartLevel("Level1", money: 3499);
        Run("click SpellsButton", "click SpellsWindow/Buy", "click SpellsWindow/Buy", "click SpellsWindow/Buy");
        Assert.Equal(1999, UserSettings.Instance.Money);
        Assert.Equal(2, Level(SpellController.SpellType.Shoes));

        // With 7000, level 3 costs 2000 and leaves 5000, and the next click changes nothing at the
        // level-three cap.
        UserSettings.Instance.AddMoney(5001);
        Run("click SpellsWindow/Buy", "click SpellsWindow/Buy");
        Assert.Equal(5000, UserSettings.Instance.Money);
        Assert.Equal(3, Level(SpellController.SpellType.Shoes));
        Assert.Equal(3, UserSettings.GetSpellItems("SpellsLevel1").Single().levelOfSpell);

        // Dracula level 1 costs 1000.
        Run("click SpellsWindow/DraculaDetail", "click SpellsWindow/Buy");
        Assert.Equal(4000, UserSettings.Instance.Money);
        Assert.Equal(1, Level(SpellController.SpellType.Dracula));
    }

    [Fact]
    public void ACooldownHoldsAcrossARestartAndEndsOnceItsTimeHasPassed()
    {
        // Recycling is cast now, while GoodMood's last use is 121 minutes back.
        StartLevel("Level1", spells: new[] { Owned(SpellController.SpellType.Recycling, 1), Owned(SpellController.SpellType.GoodMood, 1, minutesAgo: 121) });
        Run("click HUD/PlayButton", "key Alpha3");
        Player.Quit();
        // After the reload the Recycling cooldown resumes from the saved time with under an hour
        // left, while GoodMood's old use no longer locks it.
        Player.Start("Level1");
        Run("click HUD/PlayButton", "wait 1");
        Assert.False(Usable<RecyclingSpell>());
        Assert.StartsWith("00:59:", CooldownText<RecyclingSpell>());
        Assert.True(Usable<GoodMoodSpell>());
    }

    [Fact]
    public void NoCooldownShortensTheCooldownToSecondsAndDoesNotResumeItAfterARestart()
    {
        // GoodMood was last used 0.6 s ago, yet with NoCooldown on it is usable at the start, so
        // the saved use is not resumed.
        StartLevel("Level1", noCooldown: true, spells: new[] { Owned(SpellController.SpellType.GoodMood, 1, minutesAgo: 0.01), Owned(SpellController.SpellType.Shoes, 1) });
        Run("click HUD/PlayButton", "wait 0.1");
        Assert.True(Usable<GoodMoodSpell>());
        Assert.Equal("SpellBackgroundNoCooldown", Spell<GoodMoodSpell>().GetComponent<Image>().sprite.name);

        // After both casts GoodMood stays locked past 2 s and frees up by 3.1 s. Shoes still
        // waits, its label now showing minutes and seconds.
        Run("key Alpha2", "key Alpha1", "wait 2");
        Assert.False(Usable<GoodMoodSpell>());
        Run("wait 1.1");
        Assert.True(Usable<GoodMoodSpell>());
        Assert.False(Usable<ShoesSpell>());
        Assert.Equal("00:17", CooldownText<ShoesSpell>());
    }

    [Fact]
    public void EachLevelKeepsItsOwnSpellsAndTheShopWorksAfterAnotherLevelIsLoaded()
    {
        // Level1 has Shoes at level 2 saved, and Level2 is loaded with no records of its own.
        StartLevel("Level1", money: 5000, spells: Owned(SpellController.SpellType.Shoes, 2));
        LevelManager.LoadLevel("Level2");
        Run("wait 1");
        Assert.Equal("Level2", Engine.ActiveScene);
        Run("click SpellsButton", "click SpellsWindow/GoodMoodDetail", "click SpellsWindow/Buy");
        Assert.Equal("0", TextOf("SpellsWindow/ShoesDetail/Level"));
        Assert.Equal("1", TextOf("SpellsWindow/GoodMoodDetail/Level"));
        // GoodMood level 1 costs 700: 5000 − 700 = 4300.
        Assert.Equal(4300, UserSettings.Instance.Money);
        Assert.Equal("Humor", TextOf("SpellsWindow/SpellTitle"));
        Assert.True(Usable<GoodMoodSpell>());

        // Back in Level1, its own Shoes level 2 returns and GoodMood stays 0, while Level2's
        // purchase is stored under SpellsLevel2.
        LevelManager.LoadLevel("Level1");
        Run("wait 1");
        Assert.Equal(2, Level(SpellController.SpellType.Shoes));
        Assert.Equal(0, Level(SpellController.SpellType.GoodMood));
        Assert.Equal(1, UserSettings.GetSpellItems("SpellsLevel2").Single().levelOfSpell);
    }
}
