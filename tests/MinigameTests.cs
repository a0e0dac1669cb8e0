/*
 * Plays the two minigames, the kettle catch game and the memo card game, through the test player.
 * StartMinigame loads the scene, can preset a best score, and clicks start. Drop places a chosen
 * food prefab so that a single catch or miss can be tested apart from the factory's random spawns.
 * The tests then check points, how a round ends, and what is written to UserSettings and the
 * achievement counters.
 */
using System.Linq;
using UnityEngine;
using Xunit;

public class MinigameTests : GameTest
{
    private static KociolekController Kettle => KociolekController.Instance;

    private static void StartMinigame(string scene, string bestScoreKey = null, int bestScore = 0)
    {
        Menu.Start(scene);
        // The best score is set after the scene loads and before StartButton, so the round's end
        // compares against it.
        if (bestScoreKey != null) PlayerPrefs.SetInt(bestScoreKey, bestScore);
        Run("click StartButton");
    }

    /// <summary>Lets one of the factory's prefabs fall from (x, y); the pot's top is at -0.4, the fire's at -0.9.</summary>
    private static void Drop(string prefab, float x, float y = -0.3f)
    {
        // Takes the prefab by name from the factory's foods list; First throws if no prefab has
        // that name.
        GameObject item = Object.Instantiate(Object.FindObjectOfType<FabrykaJedzeniaController>().foods.First(f => f.name == prefab));
        item.transform.position = new Vector3(x, y, 0);
        // 0.2 seconds let the item fall from its start point and land before the test looks.
        Run("wait 0.2");
    }

    [Fact]
    public void AKettleRoundScoresWithThePotAndItsEndKeepsBestScoreMoneyPlayedGamesAndAchievements()
    {
        UnityEngine.Random.generator = new System.Random(5); // the first foods fall where the pot stands
        StartMinigame("KettleGame");
        Assert.False(GameObject.Find("StartButton"));
        Assert.False(Cursor.visible);

        Run("wait 3");
        Assert.True(Kettle.Points > 0);
        // One second of full right input moves the kettle from 0 to 0.15.
        Run("axis Horizontal 1", "wait 1");
        Assert.Equal(0.15f, Kettle.transform.position.x, 2);

        // The round lasts 45 seconds; with best score and money both starting at 0, the final
        // points become both of them.
        Run("axis Horizontal 0", "wait 45");
        Assert.True(GameObject.Find("GameOver"));
        Assert.Empty(Object.FindObjectsOfType<JedzenieController>());
        Assert.True(Cursor.visible);
        int points = Kettle.Points;
        Assert.Equal(points, UserSettings.Instance.KettleGameBestScore);
        Assert.Equal(points, UserSettings.Instance.Money);
        Assert.Equal(1, UserSettings.Instance.KettlePlayedGames);
        Assert.Equal(points, Count("KettleGameXPoints"));
        Assert.Equal(1, Count("PlayKettleXTimes"));
    }

    [Fact]
    public void CatchingTheBombEndsTheRoundAndCountsItWhileALowerScoreLeavesTheBestScore()
    {
        // The Ryba catch scores 1 and the bomb ends the round, so money is 1 while the preset best
        // score of 5 stays.
        StartMinigame("KettleGame", "KettleGameBestScore", 5);
        Drop("Ryba", 0f);
        Drop("Bomba", 0f);

        Assert.True(GameObject.Find("GameOver"));
        Assert.False(Kettle.CreateNewItems);
        Assert.Equal(1, Count("CatchTheBomb"));
        Assert.Equal(5, UserSettings.Instance.KettleGameBestScore);
        Assert.Equal(1, UserSettings.Instance.Money);
        Assert.Equal(1, UserSettings.Instance.KettlePlayedGames);
    }

    [Fact]
    public void OnlyFoodFallingIntoTheFireEndsTheRound()
    {
        StartMinigame("KettleGame");
        // Dropped beside the pot at -0.8, below its top and just above the fire, But and Bomba
        // vanish without ending the round; Marchewka there ends it.
        Drop("But", 0.6f, -0.8f);
        Drop("Bomba", -0.6f, -0.8f);
        Assert.False(GameObject.Find("GameOver"));
        Assert.Empty(Object.FindObjectsOfType<JedzenieController>());

        Drop("Marchewka", 0.6f, -0.8f);
        Assert.True(GameObject.Find("GameOver"));
        Assert.Equal(1, UserSettings.Instance.KettlePlayedGames);
    }

    [Fact]
    public void AnItemInThePotCostsAPointButNeverTakesTheScoreBelowZero()
    {
        StartMinigame("KettleGame");
        Animation minusOne = GameObject.Find("MinusOne").GetComponent<Animation>();
        Drop("But", 0f);
        // At 0 points But takes nothing and MinusOne does not play; after Grzyb gives 1 point, But
        // takes it back to 0 and MinusOne plays.
        Assert.Equal(0, Kettle.Points);
        Assert.False(minusOne.isPlaying);

        Drop("Grzyb", 0f);
        Assert.Equal(1, Kettle.Points);
        Drop("But", 0f);
        Assert.Equal(0, Kettle.Points);
        Assert.True(minusOne.isPlaying);
    }

    [Fact]
    public void EscapePausesAndResumesTheKettleAndAfterTheEndItRestartsOrGoesToAchievements()
    {
        StartMinigame("KettleGame");
        // While paused, neither the input nor two seconds change anything: the clock stays at
        // 00:45, the kettle at x 0, and no food spawns.
        Run("key Escape", "axis Horizontal 1", "wait 2");
        Assert.True(GameObject.Find("PauseWindow"));
        Assert.Equal("00:45", TextOf("TimeLeft"));
        Assert.Equal(0f, Kettle.transform.position.x);
        Assert.Empty(Object.FindObjectsOfType<JedzenieController>());

        Run("key Escape", "wait 0.5");
        Assert.False(GameObject.Find("PauseWindow"));
        Assert.True(Kettle.transform.position.x > 0f);

        Drop("Bomba", Kettle.transform.position.x);
        // Restart after a bomb reopens play with the collider back on and the speed reset to 0.5.
        Run("click RestartButton");
        Assert.False(GameObject.Find("GameOver"));
        Assert.True(Kettle.GetComponent<BoxCollider>().enabled);
        Assert.Equal(0.5f, Kettle.Speed);

        Drop("Bomba", Kettle.transform.position.x);
        Run("click AchievementsButton", "wait 0.1");
        Assert.Equal("Achievements", Engine.ActiveScene);
        Assert.Equal(2, UserSettings.Instance.KettlePlayedGames);
    }

    private static MemoCardController[] Cards => Object.FindObjectsOfType<MemoCardController>();

    [Fact]
    public void FindingEveryPairScoresAndTheClearedBoardEndsTheMemoGame()
    {
        StartMinigame("MemoGame");
        // Grouping by SpriteName puts the two cards of each pair next to each other, so
        // consecutive clicks make pairs: 16 cards in 8 pairs.
        string[] pairs = Cards.GroupBy(c => c.SpriteName).SelectMany(p => p.Select(c => "click " + c.name)).ToArray();
        Assert.Equal(16, pairs.Length);
        Run(pairs[0], pairs[1]);
        Assert.Equal(1, MemoGameController.Instance.Points);
        // One pair shows 5 points and leaves 38 moves after two clicks; the full board gives a
        // score of 8 and 40 gold, 5 per pair.
        Assert.Equal("5", TextOf("Canvas/Points"));
        Assert.Equal("00038", TextOf("MovesLeft"));

        Run(pairs.Skip(2).ToArray());
        Run("wait 0.6");
        Assert.Empty(Cards);
        Assert.True(GameObject.Find("GameOver"));
        Assert.False(GameObject.Find("HomeButton"));
        Assert.Equal("8", TextOf("GameOver/Score"));
        Assert.Equal("8", TextOf("GameOver/BestScore"));
        Assert.Equal("+ 40 gold", TextOf("GameOver/Gold"));
        Assert.Equal(40, UserSettings.Instance.Money);
        Assert.Equal(8, UserSettings.Instance.MemoGameBestScore);
        Assert.Equal(1, Count("PlayMemoXTimes"));
    }

    [Fact]
    public void AMismatchTurnsBackAfterASecondAndRunningOutOfMovesEndsWithoutLoweringTheBestScore()
    {
        StartMinigame("MemoGame", "MemoGameBestScore", 3);
        // Takes one card from each of three sprite groups, so any two of them mismatch.
        string[] three = Cards.GroupBy(c => c.SpriteName).Take(3).Select(p => "click " + p.First().name).ToArray();
        Run(three[0], three[1]);
        Assert.Equal(2, Cards.Count(c => !c.HiddenFront));
        Run("wait 1.1");
        Assert.All(Cards, c => Assert.True(c.HiddenFront));

        // (move + 2) % 3 cycles 2, 0, 1, so every two clicks show cards of different sprites and
        // no pair is ever made. The 2 clicks above and these 38 leave MovesLeft at 0.
        for (int move = 0; move < 38; move++) Run(three[(move + 2) % 3]);
        Run("wait 0.1");
        Assert.True(GameObject.Find("GameOver"));
        Assert.Equal(0, MemoGameController.Instance.MovesLeft);
        Assert.Equal("0", TextOf("GameOver/Score"));
        Assert.Equal("3", TextOf("GameOver/BestScore"));
        Assert.Equal(0, UserSettings.Instance.Money);
    }

    [Fact]
    public void PauseStopsTheMemoClockTimeEndsTheGameAndRestartDealsAgainWithFiftyMoves()
    {
        StartMinigame("MemoGame");
        // The click on Card1 during the pause does not turn it, and 50 paused seconds do not end
        // the game; 46 seconds after Continue do.
        Run("click HomeButton", "click Card1", "wait 50");
        Assert.True(GameObject.Find("PauseWindow"));
        Assert.True(GameObject.Find("Card1").GetComponent<MemoCardController>().HiddenFront);
        Assert.False(GameObject.Find("GameOver"));

        Run("click ContinueButton", "wait 46");
        Assert.True(GameObject.Find("GameOver"));
        Assert.Equal(1, Count("PlayMemoXTimes"));

        Run("click RestartButton");
        Assert.False(GameObject.Find("GameOver"));
        // Restart deals 16 face-down cards and 50 moves.
        Assert.Equal("00050", TextOf("MovesLeft"));
        Assert.Equal(16, Cards.Count(c => c.HiddenFront));

        Run("click HomeButton", "click ExitButton", "wait 0.5");
        Assert.Equal("MainMenu", Engine.ActiveScene);
    }
}
