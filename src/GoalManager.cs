using System.Collections.Generic;
using UnityEngine;

/*
 * This manager counts destroyed sushi and tiles toward the level's goals
 */
public class GoalManager : MonoBehaviour
{
    [Header("Goals")]
    [Tooltip("Used when the board's World has no levels")]
    public BlankGoal[] levelGoals;
    [Tooltip("Goal panels on the goal bar during play")]
    public List<GoalPanel> currentGoals = new List<GoalPanel>();

    [Header("Needed")]
    [Tooltip("GoalPanel prefab, one made per goal")]
    [SerializeField] private GameObject goalPrefab;
    [Tooltip("Goal panel shown before the level starts")]
    [SerializeField] private GameObject goalIntroParent;
    [Tooltip("Goal bar shown during play")]
    [SerializeField] private GameObject goalGameParent;
    Board board;
    EndGameManager endGame;
    bool won;

    void Start()
    {
        board = FindObjectOfType<Board>();
        endGame = FindObjectOfType<EndGameManager>();
        GetGoals();
        SetupGoals();
    }

    void GetGoals()
    {
        if (board != null && board.WorldData != null && board.WorldData.Levels != null)
        {
            List<BlankGoal> goals = board.WorldData.Levels[board.currentLevel].levelGoals;
            levelGoals = new BlankGoal[goals.Count];
            // Fresh copies start at zero, so the level asset keeps no count between plays.
            for (int i = 0; i < goals.Count; i++)
            {
                levelGoals[i] = new BlankGoal(goals[i].numberNeeded, goals[i].goalSprite, goals[i].matchValue);
            }
        }
    }

    void SetupGoals()
    {
        foreach (BlankGoal goal in levelGoals)
        {
            MakePanel(goal, goalIntroParent);
            currentGoals.Add(MakePanel(goal, goalGameParent));
        }
    }

    GoalPanel MakePanel(BlankGoal goal, GameObject parent)
    {
        GameObject panel = Instantiate(goalPrefab, parent.transform.position, Quaternion.identity);
        panel.transform.parent = parent.transform;
        GoalPanel goalPanel = panel.GetComponent<GoalPanel>();
        goalPanel.thisSprite = goal.goalSprite;
        goalPanel.thisString = "0/" + goal.numberNeeded;
        return goalPanel;
    }

    public void CompareMatchToGoal(string goalToCompare)
    {
        foreach (BlankGoal goal in levelGoals)
        {
            if (goal.matchValue == goalToCompare)
            {
                goal.numberCollected++;
            }
        }
    }

    public void UpdateGoals()
    {
        int goalsCompleted = 0;
        for (int i = 0; i < levelGoals.Length; i++)
        {
            currentGoals[i].thisText.text = levelGoals[i].numberCollected + "/" + levelGoals[i].numberNeeded;
            if (levelGoals[i].numberCollected >= levelGoals[i].numberNeeded)
            {
                goalsCompleted++;
            }
        }
        // The last move of a lost game can meet the goals, but the game stays lost.
        if (goalsCompleted >= levelGoals.Length && !won && board.currentState != GameState.lose)
        {
            won = true;
            endGame.WinGame();
        }
    }
}
