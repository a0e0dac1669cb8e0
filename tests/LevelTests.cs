/*
 * Plays whole rounds of the level scenes through the test player. The cases are the path from the
 * shop phase to the GameOverCanvas and the saved earnings, the guard boost with an empty floor, a
 * guest joining as the line moves up, how Play clicks start the round, the pause window and the
 * day/night view. Each test opens a level with StartLevel and drives it with Run commands and
 * waits. It reads results from the GuestQueue, Gameplay, UserSettings and GameMode singletons and
 * from HUD text.
 */
using System.Linq;
using UnityEngine;
using UnityEngine.UI;
using Xunit;

public class LevelTests : GameTest
{
    /// <summary>
    /// Picks the first guest in line that waits in the queue for a meal; Sen guests are left out,
    /// so a table click never seats them. It returns null while no such guest exists, which is what
    /// the WaitUntil calls poll for.
    /// </summary>
    private static GuestController WaitingRestaurantGuest() => GuestQueue.Instance.GuestsInLine.Select(g => g.GetComponent<GuestController>())
        .FirstOrDefault(g => g.CurrentState == GuestController.GuestState.WaitingInQueue && g.TypeOfDish != DishWishController.DishType.Sen);

    [Fact]
    public void ARoundRunsFromPlayToTheGameOverWindowWhichAddsItsEarningsOnce()
    {
        StartLevel("Level1");
        Assert.Contains("HUD/LblMoney: 1000", Run("show"));
        // The shop phase holds the clock, and the first guest at the door, until Play.
        Run("wait 10");
        Assert.Equal("02:30", TextOf("HUD/TimeLeftText"));
        Assert.Equal(ReferenceController.Instance.SpawnPoint.transform.position, GuestQueue.Instance.GuestsOnScene.Single().transform.position);

        Run("click HUD/PlayButton", "wait 12");
        // After Play the HUD money switches from the 1000 saved coins to the round's own money, 0,
        // and twelve seconds take the clock from 02:30 to 02:18.
        Assert.Equal("02:18", TextOf("HUD/TimeLeftText"));
        Assert.Equal("0", TextOf("HUD/LblMoney"));
        // The first guest of the day stage has come in and waits at the head of the queue.
        Assert.Equal("Human(Clone)", GuestQueue.Instance.GuestsOnScene[0].name);
        Vector3 head = GuestQueue.Instance.guestWaitingPositions[0].transform.position;
        // The guest only has to be within 0.3 units of the first waiting spot, not exactly on it.
        Assert.True(Vector3.Distance(head, GuestQueue.Instance.GuestsInLine[0].transform.position) < 0.3f);

        // Two guests are seated at Table0: one pays, the other is left unserved.
        TableController table = GameObject.Find("Table0").GetComponent<TableController>();
        Assert.True(WaitUntil(() => WaitingRestaurantGuest() != null, 30));
        Run("click Table0");
        GuestController paying = table.Stools[0].Guest.GetComponent<GuestController>();
        Assert.True(WaitUntil(() => WaitingRestaurantGuest() != null, 30));
        Run("click Table0");
        GuestController unserved = table.Stools[1].Guest.GetComponent<GuestController>();
        Assert.True(WaitUntil(() => paying.CurrentState == GuestController.GuestState.Seating, 10));
        // Paid at the table, as when Quasimodo collects from a guest who wants to pay.
        paying.PayForOrder(false);
        int earned = Gameplay.Instance.Money;
        // The range is 50 for the dish plus a tip of 5 to 24, which gives 55 to 74; the game-over
        // Tip of earned minus 50 confirms the split.
        Assert.InRange(earned, 55, 74);
        Assert.Equal(earned.ToString(), TextOf("HUD/LblMoney"));

        Animator mood = unserved.GetComponentInChildren<Animator>();
        // The unserved guest's patience runs out within 70 seconds; on leaving it frees stool 1
        // and drops out of GuestsOnScene.
        Assert.True(WaitUntil(() => mood.CurrentStateName == "Irritation", 70));
        Assert.Equal(DishWishController.MoodState.Angry, unserved.dishWish.CurrentMood);
        Assert.True(WaitUntil(() => !unserved, 20));
        Assert.True(table.Stools[1].Free);
        Assert.DoesNotContain(unserved.gameObject, GuestQueue.Instance.GuestsOnScene);

        // The rest of the round plays out unattended for up to 200 seconds until the
        // GameOverCanvas appears.
        Assert.True(WaitUntil(() => GameObject.Find("GameOverCanvas"), 200));
        Assert.Empty(GuestQueue.Instance.GuestsOnScene);
        Assert.Equal("00:00", TextOf("HUD/TimeLeftText"));
        Assert.Equal(earned.ToString(), TextOf("GameOverCanvas/Money"));
        Assert.Equal((earned - 50).ToString(), TextOf("GameOverCanvas/Tip"));
        Assert.Equal("50", TextOf("GameOverCanvas/Dishes"));
        Assert.Equal("0", TextOf("GameOverCanvas/Hotel"));
        Assert.Equal(1000 + earned, UserSettings.Instance.Money);
        Assert.Equal(1, UserSettings.Instance.Level1PlayedGames);
        // Five more seconds on the game-over screen must not add the earnings a second time, and
        // time stays stopped at scale 0.
        Run("wait 5");
        Assert.Equal(1000 + earned, UserSettings.Instance.Money);
        Assert.Equal(0, Time.timeScale);

        Run("click GameOverCanvas/MainMenuButton", "wait 1");
        Assert.Equal("MainMenu", Engine.ActiveScene);
        Assert.True(LevelManager.ShowLevels);
    }

    [Fact]
    public void AGuestTurnedAwayByTheGuardOnAnEmptyFloorDoesNotEndTheRound()
    {
        StartLevel("Level2");
        // The guard boost leaves 700 coins, and Play is clicked after it, so the round starts with
        // the boost enabled.
        Run("click HUD/BoostWindow/GuardBoost", "click HUD/BoostConfirmation/Yes", "click HUD/PlayButton", "wait 1");
        Assert.True(Gameplay.Instance.IsBoostAlreadyEnabled(BoostButton.BoostType.Guard));
        Assert.Equal(700, UserSettings.Instance.Money);

        // Every guest reaches the door: the floor is empty, which sets GameOver as the last guest leaves.
        foreach (GameObject guest in GuestQueue.Instance.GuestsOnScene.ToArray())
        {
            guest.GetComponent<GuestController>().LeaveFromLine();
            guest.GetComponent<GuestController>().Action();
        }
        Assert.True(Gameplay.Instance.GameOver);
        // The day stage's lunatic comes and the guard sends it away.
        GuestQueue.Instance.SpawnTutorialGuest(3);
        Run("wait 1");

        // With GameOver already set, the turned-away guest must not raise the game-over window,
        // stop time, pay out or count a played game.
        Assert.Empty(GuestQueue.Instance.GuestsOnScene);
        Assert.False(GameObject.Find("GameOverCanvas"));
        Assert.Equal(1f, Time.timeScale);
        Assert.Equal(700, UserSettings.Instance.Money);
        Assert.Equal(0, UserSettings.Instance.Level2PlayedGames);
    }

    [Fact]
    public void AGuestSpawnedInTheFrameTheLineMovesUpWalksForward()
    {
        StartLevel("Level1");
        Run("click HUD/PlayButton");
        GameObject first = GuestQueue.Instance.GuestsInLine.Single();
        // The second guest spawns and the first leaves the line in the same frame, with no Run
        // between; the new guest must then be Incoming.
        GuestQueue.Instance.SpawnTutorialGuest(2);
        GuestQueue.Instance.RemoveGuestFromLine(first);
        Assert.Equal(GuestController.GuestState.Incoming, GuestQueue.Instance.GuestsInLine.Single().GetComponent<GuestController>().CurrentState);
    }

    [Theory]
    [InlineData(1, false)]
    [InlineData(3, true)]
    public void EachPlayClickStartsTheRoundOnce(int gameNumber, bool boostWindowStays)
    {
        // With gameNumber 1 the boost window goes away on Play and a second Play click starts
        // nothing; with 3 it stays, and each click starts the round again.
        StartLevel("Level2", gameNumber: gameNumber);
        Assert.False(GameObject.Find("HUD/Spells"));

        Run("click HUD/PlayButton");
        // Logged counts the log lines with this text, one for each start of the round.
        Assert.Equal(1, Logged("START GAME MODE"));
        Assert.Equal(boostWindowStays, (bool)GameObject.Find("HUD/BoostWindow"));
        Assert.True(GameObject.Find("HUD/Spells"));
        Assert.False(GameObject.Find("HUD/SpellsButton"));

        // In the first two games only the boost window, now gone, starts the round.
        Run("click HUD/PlayButton");
        Assert.Equal(boostWindowStays ? 2 : 1, Logged("START GAME MODE"));
    }

    [Fact]
    public void PauseStopsTimeAndGuestsAndItsWindowLeadsOnOrHome()
    {
        StartLevel("Level2");
        // Escape pauses after three seconds of play; the timer text and the first guest's position
        // are kept to compare after five paused seconds.
        Run("click HUD/PlayButton", "wait 3", "key Escape");
        Assert.Equal(0f, Time.timeScale);
        Assert.True(GuestQueue.Instance.GamePaused);
        Assert.True(GameObject.Find("PauseGameWindowCanvas"));
        string timer = TextOf("HUD/TimeLeftText");
        Transform guest = GuestQueue.Instance.GuestsOnScene[0].transform;
        Vector3 place = guest.position;
        Run("wait 5");
        Assert.Equal(timer, TextOf("HUD/TimeLeftText"));
        Assert.Equal(place, guest.position);

        Run("click PauseGameWindowCanvas/Options");
        Assert.True(GameObject.Find("OptionsCanvas"));
        Run("click PauseGameWindowCanvas/MoreMoney");
        Assert.True(GameObject.Find("NotEnoughCashCanvas/Window"));
        Run("click PauseGameWindowCanvas/Continue", "wait 2");
        Assert.Equal(1f, Time.timeScale);
        Assert.False(GuestQueue.Instance.GamePaused);
        Assert.False(GameObject.Find("PauseGameWindowCanvas"));
        Assert.False(GameObject.Find("OptionsCanvas"));
        Assert.False(GameObject.Find("NotEnoughCashCanvas/Window"));
        Assert.NotEqual(timer, TextOf("HUD/TimeLeftText"));
        Assert.NotEqual(place, guest.position);

        // The home button opens the same pause window and stops time, and Exit goes to MainMenu
        // with timeScale back at 1.
        Run("click HUD/HomeButton");
        Assert.Equal(0f, Time.timeScale);
        Assert.True(GameObject.Find("PauseGameWindowCanvas"));
        Run("click PauseGameWindowCanvas/Exit", "wait 1");
        Assert.Equal("MainMenu", Engine.ActiveScene);
        Assert.Equal(1f, Time.timeScale);
    }

    [Fact]
    public void TheDayNightButtonSwapsTheViewAndNightModeComesWithTheNextLevelLoad()
    {
        StartLevel("Level2");
        Run("wait 0.1");
        Material window = GameObject.Find("WindowView").GetComponent<Renderer>().material;
        Image button = GameObject.Find("HUD/DayNightButton").GetComponent<Image>();
        Assert.Equal("WindowDay", window.mainTexture.name);
        Assert.False(button.enabled);
        Assert.Equal("LightmapDay", LightmapSettings.lightmaps[0].lightmapFar.name);
        Assert.Equal("MusicDay", GameObject.Find("MusicBackground").GetComponent<AudioSource>().clip.name);
        Assert.False(GameObject.Find("Particles_night"));

        // In day view the button image is hidden. One click shows the Night sprite and the night
        // window, and a second click returns to day. Neither click changes GameMode.NightMode.
        Run("click HUD/DayNightButton");
        Assert.Equal("WindowNight", window.mainTexture.name);
        Assert.True(button.enabled);
        Assert.Equal("Night", button.sprite.name);
        Run("click HUD/DayNightButton");
        Assert.Equal("WindowDay", window.mainTexture.name);
        Assert.False(GameMode.Instance.NightMode);

        // The third tutorial sets night mode; the level is built at night on its next load.
        GameMode.Instance.NightMode = true;
        LevelManager.LoadLevel("Level2");
        Run("wait 1");
        Assert.Equal("Level2", Engine.ActiveScene);
        Assert.Equal("WindowNight", GameObject.Find("WindowView").GetComponent<Renderer>().material.mainTexture.name);
        Assert.True(GameObject.Find("HUD/DayNightButton").GetComponent<Image>().enabled);
        Assert.Equal("LightmapNight", LightmapSettings.lightmaps[0].lightmapFar.name);
        Assert.Equal("MusicNight", GameObject.Find("MusicBackground").GetComponent<AudioSource>().clip.name);
        Assert.True(GameObject.Find("Particles_night"));
        // Night mode also changes what the round brings: stage 1, a Vampire as the first guest and
        // the bat as the scary dish.
        Assert.Equal(1, GuestQueue.Instance.GetCurrentStage());
        Assert.Equal("Vampire(Clone)", GuestQueue.Instance.GuestsOnScene[0].name);
        Assert.Equal("bat", GameObject.Find("HUD/ScaryOrder/scaryDish").GetComponent<Image>().sprite.name);
    }
}
