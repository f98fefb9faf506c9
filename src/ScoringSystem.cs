/*
 * Keeps the running score, shows it as text every frame, and fills the score bar toward the
 * board's last threshold when points are added.
 */
using UnityEngine;
using UnityEngine.UI;
using TMPro;

/*
 * This controls the scores of matching 3 sushi
 */
public class ScoringSystem : MonoBehaviour
{
    [Header("Needed")]
    [Tooltip("Drag scorebar slider")]
    [SerializeField] Image scoreBar;
    [Tooltip("Drag score text")]
    [SerializeField] TMP_Text ScoreText;
    Board board;
    public int ScoreThis { get { return score; } }
    int score;

    void Start()
    {
        board = FindObjectOfType<Board>();
    }

    
    void Update()
    {
        ScoreText.text = score.ToString();
    }

    // Add to the score for scoring system
    public void AddThistoScore (int amountToIncrease)
    {
        score += amountToIncrease;
        if (board != null && scoreBar != null)
        {
            int length = board.scoreGoals.Length;
            // The last threshold marks a full bar: with thresholds {100, 200, 300} and a score of
            // 150, the fill is 150 / 300 = 0.5.
            scoreBar.fillAmount = (float)score / board.scoreGoals[length - 1];
            // The sound plays only when the score lands exactly on that mark, so a jump past it
            // stays silent.
            if (score == board.scoreGoals[length - 1])
            {
                FindObjectOfType<AudioManager>().PlayThis("ScoreBar");
            }
        }
    }
}
