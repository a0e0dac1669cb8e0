using UnityEngine;

public static partial class Scenes
{
    private static void Level(int number)
    {
        SceneKit.MainCamera();
        LevelManager();
    }
}
