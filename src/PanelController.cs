using System.Collections;
using System.Collections.Generic;
using UnityEngine;

/*
 * This is controlling the goal panel state before the game starts
 */
public class PanelController : MonoBehaviour
{
    [Header("Needed")]
    [Tooltip("Attach GoalPanel Animator")]
    [SerializeField] Animator goalPanelAnim;
    [Tooltip("Attach GoalPanel")]
    [SerializeField] GameObject goalPanel;
    Board board;

    void Start()
    {
        board = FindObjectOfType<Board>();
    }

    // Prepares the level before the game starts
    public void StartLevel()
    {
        // The Animator needs a bool parameter named GoalPanelExit.
        goalPanelAnim.SetBool("GoalPanelExit", true);
        StartCoroutine(GameStart());
        // The panel lives two seconds so the exit animation can finish, and play resumes at one
        // second.
        Destroy(goalPanel, 2f);
    }

    IEnumerator GameStart()
    {
        yield return new WaitForSeconds(1f);
        board.currentState = GameState.move;
    }
}
