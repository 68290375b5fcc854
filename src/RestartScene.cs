/*
 * Reloads the active scene on Backspace or via the static Restart.
 */
using Framework;
using UnityEngine;
using UnityEngine.InputSystem;
using UnityEngine.SceneManagement;

public class RestartScene : SingletonBehaviour<RestartScene>
{
    private void Update()
    {
        if (Keyboard.current.backspaceKey.wasPressedThisFrame)
        {
            Restart();
        }
    }

    public static void Restart()
    {
        SceneManager.LoadScene(SceneManager.GetActiveScene().name);
        // Time values outlive scene loads, so speed returns to 1 and physics to 100 steps per
        // second.
        Time.timeScale = 1f;
        Time.fixedDeltaTime = 0.01f;
    }
}
