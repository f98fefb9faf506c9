using UnityEngine;

/*
 * This Manager controls pausing the game when the player presses the pause button
 */
public class PauseManager : MonoBehaviour
{
    [Header("Needed")]
    [Tooltip("Accessing PausePanel after clicking pause button")]
    [SerializeField] private GameObject pausePanel;
    Board board;
    bool paused;

    void Start ()
    {
        // Needs an object tagged Board that has a Board component.
        board = GameObject.FindWithTag("Board").GetComponent<Board>();
    }

    void Update ()
    {
        ActivatingPausePanel();
    }

    // Activated in the pause button on the right
    public void PauseGame()
    {
        paused = !paused;
    }

    // Activating the pause panel if clicked if pause button
    public void ActivatingPausePanel()
    {
        // Each branch acts only when the panel disagrees with paused, so the state changes once
        // per toggle, not every frame.
        if (paused == true && pausePanel.activeInHierarchy == false)
        {
            pausePanel.SetActive(true);
            board.currentState = GameState.pause;
        }
        if (paused == false && pausePanel.activeInHierarchy == true)
        {
            pausePanel.SetActive(false);
            // Unpausing always sets move, not the state held before pausing.
            board.currentState = GameState.move;
        }
    }
}
