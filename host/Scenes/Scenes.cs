using UnityEngine;

/// <summary>One builder for each scene the scripts load.</summary>
public static partial class Scenes
{
    public static void Register()
    {
        Engine.RegisterScene("Logo", Logo);
        Engine.RegisterScene("LoadingScene", LoadingScene);
        Engine.RegisterScene("Intro", Intro);
        Engine.RegisterScene("MainMenu", MainMenu);
        Engine.RegisterScene("Achievements", Achievements);
        for (int level = 1; level <= 4; level++)
        {
            int number = level;
            Engine.RegisterScene("Level" + number, () => Level(number));
        }
        Engine.RegisterScene("KettleGame", KettleGame);
        Engine.RegisterScene("MemoGame", MemoGame);
    }

    /// <summary>Every scene that loads another holds a LevelManager whose prefab carries a LevelProvider.</summary>
    private static LevelManager LevelManager()
    {
        LevelManager manager = SceneKit.Add<LevelManager>("LevelManager");
        manager.levelProvider = Engine.MakePrefab(SceneKit.Object("LevelProvider"));
        manager.levelProvider.AddComponent<LevelProvider>();
        return manager;
    }
}
