using UnityEngine;
using UnityEngine.SceneManagement;

/*
 * This controls main menu scenes
 */
public class ManagingScenes : MonoBehaviour
{
    [Header("Scene Names")]
    [SerializeField] string mainMenuName = "MainMenu";
    [SerializeField] string StartingLevel = "Level_0";
    [SerializeField] string levelSelectName = "LevelSelect";

    // Loading of menu at build index
    public void LoadSceneAtIndex (int i)
    {
        SceneManager.LoadScene(i);
    }

    // Loading of menu at scene name
    public void LoadSceneName (string sceneName)
    {
        SceneManager.LoadScene (sceneName);
    }

    // Loading of next scene
    public void LoadNextScene ()
    {
        // On the last scene in the build this does nothing, whereas NextLevelButton wraps to the
        // first scene.
        if (SceneManager.GetActiveScene().buildIndex + 1 < SceneManager.sceneCountInBuildSettings)
        {
            SceneManager.LoadScene(SceneManager.GetActiveScene().buildIndex + 1);
        }
    }

    // Loading of Main Menu
    public void LoadMainMenu ()
    {
        LoadSceneName(mainMenuName);
    }

    // Loading of game
    public void LoadGame()
    {
        LoadSceneName(StartingLevel);
    }

    // Loading of Level Select
    public void LoadLevelSelect()
    {
        LoadSceneName(levelSelectName);
    }

    // Quits the game
    public void Quit()
    {
        Application.Quit();
    }
}
