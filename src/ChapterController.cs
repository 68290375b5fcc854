using UnityEngine;
using UnityEngine.SceneManagement;

/// <summary>
/// Keeps chapter progress. In a level, once the spawner passes the level end, it unlocks and saves
/// the next chapter and loads the next scene, resetting time.
/// </summary>
public class ChapterController : MonoBehaviour
{
    public static int lastChapterUnlocked = PlayerPrefs.GetInt("LastChapterUnlocked");
    public static bool autoLoadChapterSelectFromMenu;

    [SerializeField] private int _chapterIndex;
    [SerializeField] private PoopSpawner _poopSpawner;

    private bool _levelEnded;

    private void Update()
    {
        if (_levelEnded || _poopSpawner.transform.position.x <= LevelEndZone.Instance.transform.position.x)
        {
            return;
        }

        _levelEnded = true;
        lastChapterUnlocked = Mathf.Max(lastChapterUnlocked, _chapterIndex + 1);
        PlayerPrefs.SetInt("LastChapterUnlocked", lastChapterUnlocked);
        SceneManager.LoadScene(SceneManager.GetActiveScene().buildIndex + 1);
        Time.timeScale = 1f;
        Time.fixedDeltaTime = 0.01f;
    }
}
