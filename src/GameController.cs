using Framework;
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
    }
}
