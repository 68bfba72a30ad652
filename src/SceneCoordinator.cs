using UnityEngine;
using UnityEngine.SceneManagement;

/// <summary>
/// Loads every scene for the menus and levels. Lives in the main menu and is kept across scene loads.
/// </summary>
public class SceneCoordinator : MonoBehaviour
{
    public static SceneCoordinator instance;

    private void Awake()
    {
        // The first instance is kept; a copy from loading the main menu again destroys itself.
        if (instance == null)
        {
            instance = this;
            DontDestroyOnLoad(gameObject);
        }
        else
        {
            Destroy(gameObject);
        }
    }

    public void LoadGivenScene(string sceneName)
    {
        SceneManager.LoadScene(sceneName);
    }
}
