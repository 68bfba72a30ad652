/*
 * Button handlers for the menus that pass each scene change to SceneCoordinator.instance. A pause
 * panel controls game speed: Update sets Time.timeScale from whether the panel is showing.
 */
using UnityEngine;
using UnityEngine.SceneManagement;

public class MenuControl : MonoBehaviour
{
    public GameObject pauseMenuPanel;


    private void Update()
    {
        // The panel is optional. Without it, this component never changes timeScale.
        if (pauseMenuPanel)
        {
            if (!pauseMenuPanel.activeSelf)
                Time.timeScale = 1f;
            else
                Time.timeScale = 0f;
        }
    }
    public void StartGame()
    {
        SceneCoordinator.instance.LoadGivenScene("Level0_Tutorial");
    }

    public void LoadGivenScene(string sceneName)
    {
        SceneCoordinator.instance.LoadGivenScene(sceneName);
    }

    public void BackToMenu()
    {
        SceneCoordinator.instance.LoadGivenScene(GameConstants.SCENE_MAIN_MENU);
    }

    public void ExitApp()
    {
        Application.Quit();
    }

    public void ResetLevel()
    {
        // Loading the active scene by its own name restarts the current level from scratch.
        SceneCoordinator.instance.LoadGivenScene(SceneManager.GetActiveScene().name);
    }
    public void PasueMenu()
    {
        pauseMenuPanel.SetActive(!pauseMenuPanel.activeSelf);
    }
    /// <summary>
    /// This toggles the panel just as PasueMenu does, so it resumes only when the panel is open.
    /// </summary>
    public void Resume()
    {
        pauseMenuPanel.SetActive(!pauseMenuPanel.activeSelf);
    }
}
