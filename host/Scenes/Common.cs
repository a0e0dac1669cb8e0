using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;

public static partial class Scenes
{
    /// <summary>Every achievement the code counts, with its threshold and prize (the editor's assets).</summary>
    private static readonly (string name, int minimum, int prize)[] AchievementAssets =
    {
        ("BuyAnyMicropayment", 1, 500), ("CollectXMoney", 10000, 1000), ("CollectXMoneyInTips", 1000, 500),
        ("SpendXMoneyOnFurnitures", 5000, 1000), ("UseBoostXTimes", 10, 500),
        ("CatchTheBomb", 1, 100), ("KettleGameXPoints", 50, 500), ("PlayKettleXTimes", 10, 500),
        ("PlayMemoXTimes", 10, 500), ("TapRat", 1, 100),
        ("EndGameWithPopularity", 1, 500), ("EndTutorial", 1, 500), ("NightModeXTimes", 10, 500),
        ("PlayLevel1XTimes", 10, 500), ("PlayLevel2XTimes", 10, 500), ("PlayLevel3XTimes", 10, 500), ("PlayLevel4XTimes", 10, 500),
        ("ExpelXUnwantedGuests", 10, 500), ("GiveXDiners", 50, 500), ("RentRoomXTimes", 20, 500),
        ("ScaryLunaticsXTimes", 10, 500), ("ScaryVampiresXTimes", 10, 500), ("ServeXGuests", 50, 500),
        ("ServeXHumans", 50, 500), ("ServeXVampires", 50, 500), ("ThrowTrashXTimes", 20, 500),
        ("FirstRoom", 1, 200), ("FirstTable", 1, 200), ("UnlockAllLevels", 1, 5000),
        ("UseSpellXTimes", 10, 500), ("UseSpellsXTimes", 10, 500), ("UseDraculaSpellXTimes", 5, 500),
        ("UseGoodMoodSpellXTimes", 5, 500), ("UseRecyclingSpellXTimes", 5, 500), ("UseShoesSpellXTimes", 5, 500),
        ("AllTablesLevel1", 1, 500), ("AllTablesLevel2", 1, 500), ("AllTablesLevel3", 1, 500), ("AllTablesLevel4", 1, 500),
        ("AllRoomsLevel1", 1, 500), ("AllRoomsLevel2", 1, 500), ("AllRoomsLevel3", 1, 500), ("AllRoomsLevel4", 1, 500),
    };

    /// <summary>The objects every scene with the game's settings holds: UserSettings, AchievementsController, LanguageController.</summary>
    private static void Settings()
    {
        SceneKit.Add<UserSettings>("UserSettings");
        AchievementsController achievements = SceneKit.Add<AchievementsController>("AchievementsController");
        // A fresh list per scene: each scene that calls Settings gets its own
        // AchievementInformation objects.
        achievements.achievements = new List<AchievementInformation>();
        foreach ((string name, int minimum, int prize) in AchievementAssets)
        {
            // minimum is the count to reach and prize is the payout. For example, CollectXMoney
            // needs 10000 and pays 1000.
            achievements.achievements.Add(new AchievementInformation { name = name, MinimumValueToGainAchievement = minimum, AchievementPrize = prize });
        }
        SceneKit.Add<LanguageController>("LanguageController");
    }

    /// <summary>A UI text that TranslatedText fills with the string of the current language.</summary>
    private static Text MenuText(string name, Transform parent, string textID)
    {
        Text text = SceneKit.Text(name, parent);
        // The text is left empty here; TranslatedText fills it from textID.
        text.gameObject.AddComponent<TranslatedText>().textID = textID;
        return text;
    }

    /// <summary>A volume row: child(0) holds ten points, each showing its child(0) while the volume reaches it.</summary>
    private static void MenuTuner(Transform parent, string name, MusicTuner.MusicType type, string textID)
    {
        GameObject row = SceneKit.Object(name, parent);
        // Points must be the row's first child, so it is created before the label and buttons the
        // row also holds.
        Transform points = SceneKit.Object("Points", row.transform).transform;
        // Point1 to Point10, each with an On image as its first child.
        for (int i = 1; i <= 10; i++)
        {
            GameObject point = SceneKit.Object("Point" + i, points);
            SceneKit.Add<Image>("On", point.transform);
        }
        MusicTuner tuner = row.AddComponent<MusicTuner>();
        tuner.musicType = type;
        MenuText("Label", row.transform, textID);
        SceneKit.Button("Down", row.transform, tuner, "VolumeDown");
        SceneKit.Button("Up", row.transform, tuner, "VolumeUp");
    }
}
