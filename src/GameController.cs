using Framework;
using UnityEngine;
using UnityEngine.SceneManagement;

public class GameController : SingletonBehaviour<GameController>
{
    /// <summary>
    /// Loads the menu, opened on chapter select.
    /// </summary>
    public void GoBackToMenu()
    {
        ChapterController.autoLoadChapterSelectFromMenu = true;
        SceneManager.LoadScene(0);
        Time.timeScale = 1f;
        Time.fixedDeltaTime = 0.01f;
    }
}
