using UnityEngine.SceneManagement;

namespace Framework
{
    /// <summary>
    /// A scene by its name.
    /// </summary>
    [System.Serializable]
    public class SceneReference
    {
        public string sceneName;

        public void Load()
        {
            SceneManager.LoadScene(sceneName);
        }
    }
}
