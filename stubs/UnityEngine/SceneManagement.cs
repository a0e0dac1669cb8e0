// Stand-in for UnityEngine.SceneManagement: scenes are built by the builders the host registers with Engine.
namespace UnityEngine.SceneManagement
{
    public enum LoadSceneMode
    {
        Single
    }

    public struct Scene
    {
        public string name { get; internal set; }
    }

    public static class SceneManager
    {
        public static Scene GetActiveScene()
        {
            return new Scene { name = Engine.ActiveScene };
        }

        public static void LoadScene(string sceneName)
        {
            Engine.RequestScene(sceneName, false);
        }

        public static AsyncOperation LoadSceneAsync(string sceneName)
        {
            return Engine.RequestScene(sceneName, true);
        }

        /// <summary>
        /// The mode is ignored here, and Single is its only value.
        /// </summary>
        public static AsyncOperation LoadSceneAsync(string sceneName, LoadSceneMode mode)
        {
            return Engine.RequestScene(sceneName, true);
        }
    }
}
