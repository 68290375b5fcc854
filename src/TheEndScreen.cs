/*
 * Any key or mouse click returns to scene 0.
 */
using UnityEngine;
using UnityEngine.InputSystem;
using UnityEngine.SceneManagement;

public class TheEndScreen : MonoBehaviour
{
    private void Update()
    {
        if (Keyboard.current.anyKey.wasPressedThisFrame || Mouse.current.leftButton.wasPressedThisFrame || Mouse.current.rightButton.wasPressedThisFrame)
        {
            SceneManager.LoadScene(0);
            // Loading completes later, so this clear still precedes the new scene's Awake check.
            ChapterController.autoLoadChapterSelectFromMenu = false;
        }
    }
}
