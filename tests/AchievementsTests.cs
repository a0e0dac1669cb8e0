/*
 * Drives the menu through the player's text commands to check achievements. Tapping the rat grants
 * TapRat and sends it on a walk during which it can't be tapped. A granted prize is collected for
 * 100 money in the Achievements scene and stays collected after the scene is started again.
 * PlayKettleXTimes is still not achieved after nine occurrences, and its count stays at 10 after
 * eleven.
 */
using UnityEngine;
using UnityEngine.UI;
using Xunit;

public class AchievementsTests : GameTest
{
    [Fact]
    public void ATapOnTheRatCountsTapRatAndWalksItOutAndBackAndATapOnTheWayDoesNothing()
    {
        Menu.Start();
        Transform rat = GameObject.Find("Rat").transform;
        Vector3 start = rat.position;
        Run("click Rat");
        Assert.True(AchievementsController.Instance.GetAchievementInformation("TapRat").Achieved);
        // The collider goes off at the tap itself, so the second click a second later finds
        // nothing to hit.
        Assert.False(rat.GetComponent<BoxCollider2D>().enabled);

        // After 6.1 seconds the rat is left of where it began, and two seconds later it is back
        // exactly at the start.
        Run("wait 1", "click Rat", "wait 5.1");
        Assert.True(rat.position.x < start.x);
        Run("wait 2");
        Assert.Equal(start, rat.position);
        Assert.True(rat.GetComponent<BoxCollider2D>().enabled);
        Assert.Equal("Idle", rat.GetComponent<Animator>().CurrentStateName);
    }

    [Fact]
    public void AnAchievedPrizeIsCollectedInTheAchievementsSceneAndStaysCollected()
    {
        Menu.Start();
        Run("click Rat", "click ButtonAchievements", "wait 0.2");
        Assert.Equal("Achievements", Engine.ActiveScene);
        string shown = Run("show");
        Assert.Contains("Canvas/List/TapRat/Description: Tap the rat.", shown);
        Assert.Contains("Canvas/List/ServeXGuests/Description: Serve 50 guests.", shown);
        // No Cash line exists before the prize is collected.
        Assert.DoesNotContain("Canvas/List/TapRat/Cash", shown);

        Run("click List/TapRat/Image");
        Assert.Equal(100, UserSettings.Instance.Money);
        Assert.Contains("Canvas/List/TapRat/Cash: 100", Run("show"));

        Menu.Start("Achievements");
        // Once collected, the image has no Button, so the prize can't be taken twice.
        Assert.Null(GameObject.Find("List/TapRat/Image").GetComponent<Button>());
        Assert.Contains("Canvas/List/TapRat/Cash: 100", Run("show"));
        Run("click Panel/Back", "wait 0.2");
        Assert.Equal("MainMenu", Engine.ActiveScene);
        // A missing or destroyed icon converts to false.
        Assert.False(GameObject.Find("ButtonAchievements/NotificationIcon"));
    }

    [Fact]
    public void AnAchievementIsGainedAtItsThresholdAndThenStopsCounting()
    {
        Menu.Start();
        AchievementsController achievements = AchievementsController.Instance;
        for (int i = 0; i < 9; i++) achievements.AddAchievementOccurence("PlayKettleXTimes");
        Assert.False(achievements.GetAchievementInformation("PlayKettleXTimes").Achieved);
        Assert.False(achievements.HasNewAchievements());

        achievements.AddAchievementOccurence("PlayKettleXTimes");
        achievements.AddAchievementOccurence("PlayKettleXTimes");
        Assert.True(achievements.GetAchievementInformation("PlayKettleXTimes").Achieved);
        // Two calls past nine still leave the count at 10, so counting stops once the achievement
        // is gained.
        Assert.Equal(10, achievements.GetCurrentValueOfAchievement("PlayKettleXTimes"));
        Assert.True(achievements.HasNewAchievements());
    }
}
