// A stand-in for the Unity engine: loading scenes by build index or name.
namespace UnityEngine.SceneManagement
{
    public struct Scene
    {
        public string name { get; internal set; }
        public int buildIndex { get; internal set; }
    }

    public static class SceneManager
    {
        public static Scene GetActiveScene() => new Scene { name = Engine.ActiveSceneName, buildIndex = Engine.ActiveSceneIndex };

        /// <summary>
        /// The load happens at the end of the frame.
        /// </summary>
        public static void LoadScene(int sceneBuildIndex) => Engine.RequestLoad(sceneBuildIndex);

        public static void LoadScene(string sceneName) => Engine.RequestLoad(Engine.SceneIndex(sceneName));
    }
}
