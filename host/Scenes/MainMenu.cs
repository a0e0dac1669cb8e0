using UnityEngine;

public static partial class Scenes
{
    private static void MainMenu()
    {
        SceneKit.MainCamera();
        LevelManager();
    }
}
