public static partial class Scenes
{
    /// <summary>Between two scenes: LoadLevel hands the level kept by the LevelProvider to the LevelManager.</summary>
    private static void LoadingScene()
    {
        SceneKit.MainCamera();
        LevelManager();
        SceneKit.Add<LoadLevel>("LoadLevel");
    }
}
