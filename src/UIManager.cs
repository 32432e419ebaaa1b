/*
 * Once GameStateController.GameOver is set, shows the game-over menu and pauses the game by
 * setting timeScale to 0. RestartLevel resumes time, resets the shared state and reloads scene
 * index 1.
 */
using UnityEngine;
using UnityEngine.SceneManagement;

public class UIManager : MonoBehaviour
{
    public GameObject gameOverMenu;
    public GameObject defeat;
    public GameObject complete;
    public static bool gamePaused;

    void Update()
    {
        if (GameStateController.GameOver)
        {
            Pause();
            gameOverMenu.SetActive(true);
            // With both players dead, the complete panel is hidden and defeat remains; otherwise
            // defeat is hidden and complete remains.
            if (GameStateController.GameOver && !PlayerOneController.p1_isAlive && !PlayerTwoController.p2_isAlive)
            {
                complete.SetActive(false);
            }
            else
            {
                defeat.SetActive(false);
            }
           
        }
    }

    void Pause()
    {
        Time.timeScale = 0f;
        gamePaused = true;
    }

    void Resume()
    {
        Time.timeScale = 1f;
        gamePaused = false;
        gameOverMenu.SetActive(false);
    }

    public void RestartLevel()
    {
        // Time must resume before reloading, because timeScale is a global setting that carries
        // over to the next scene.
        Resume();
        GameStateController.instance.RestartGame();
        SceneManager.LoadScene(1);
    }

    public void QuitGame()
    {
        Debug.Log("Game quit...");
        Application.Quit();
    }
}
