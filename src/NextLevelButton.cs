using UnityEngine;
using UnityEngine.SceneManagement;

/*
 * This controls the next level state after finishing the level
 */
public class NextLevelButton : MonoBehaviour
{
    // Loads next scene
    public void LoadNext ()
    {
        int currentScene = SceneManager.GetActiveScene().buildIndex;
        currentScene++;
        // Wraps to the first scene. For example, with 5 scenes and active index 4, 5 becomes 0.
        if (currentScene >= SceneManager.sceneCountInBuildSettings)
        {
            currentScene = 0;
        }
        SceneManager.LoadScene(currentScene);
    }
}
