using UnityEngine;
using UnityEngine.UI;

public static partial class Scenes
{
    /// <summary>One RowAchievement per achievement asset of the scene's AchievementsController; "Back" returns to the menu.</summary>
    private static void Achievements()
    {
        SceneKit.MainCamera();
        LevelManager();
        Settings();
        Transform canvas = SceneKit.Add<Canvas>("Canvas").transform;
        MenuText("Title", canvas, "achievements");
        Transform panel = SceneKit.Object("Panel", canvas).transform;
        Button back = SceneKit.Button("Back", panel);
        // global:: is needed because the LevelManager method of Scenes hides the type of that
        // name.
        back.gameObject.AddComponent<LoadLevelButton>().LvlName = global::LevelManager.MainMenu;
        MenuText("Label", back.transform, "back");

        Transform list = SceneKit.Object("List", canvas).transform;
        Sprite locked = SceneKit.Art<Sprite>("AchievementLocked");
        Sprite unlocked = SceneKit.Art<Sprite>("AchievementUnlocked");
        Sprite hidden = SceneKit.Art<Sprite>("AchievementHidden");
        AudioClip sound = SceneKit.Art<AudioClip>("AchievementSound");
        // Finds the controller that Settings added just above, so Settings must run first. Rows
        // follow the order of AchievementAssets.
        foreach (AchievementInformation achievement in Object.FindObjectOfType<AchievementsController>().achievements)
        {
            // Named after the achievement, so its prize button is reached as
            // Canvas/List/<name>/Image.
            GameObject row = SceneKit.Object(achievement.name, list);
            row.AddComponent<AudioSource>().clip = sound;
            SceneKit.Text("Cash", row.transform);
            SceneKit.Text("Description", row.transform);
            SceneKit.Add<Image>("NotificationIcon", row.transform);
            Button prize = SceneKit.Button("Image", row.transform);
            RowAchievement rowAchievement = row.AddComponent<RowAchievement>();
            rowAchievement.Achievement = achievement;
            rowAchievement.Locked = locked;
            rowAchievement.Unlocked = unlocked;
            rowAchievement.Hidden = hidden;
            prize.onClick.AddPersistentListener(rowAchievement, "GetPrize");
        }
    }
}
