/*
 * Runs a level's end condition, either a move budget or a countdown in whole seconds, as chosen in
 * requirements. Start shows the matching label and copies counterValue into the live counter; in
 * timer mode Update drains one second of frame time and then calls the same decrement that moves
 * use. The decrement is skipped while the board is paused, plays a warning sound at half the
 * budget and at or below a third of it, and calls LoseGame at zero. WinGame and LoseGame stop the
 * theme, show their panel, set the board's state and zero the counter.
 */
using UnityEngine;
using TMPro;

public enum GameType
{
    Moves,
    Timer
}

[System.Serializable]
public class EndGameRequirements
{
    [Tooltip("Choose between limited movements or a timer challenge for this level")]
    public GameType gameType;
    [Tooltip("How many moves or minutes are you allotting for this level?")]
    public int counterValue;
}
public class EndGameManager : MonoBehaviour
{

    [Header("Text Needed")]
    [Tooltip("One of the game types for the requirement. This depends on the player's movement.")]
    [SerializeField] GameObject movesLeftTxt;
    [Tooltip("One of the game types for the requirement. This will make a real time countdown")]
    [SerializeField] GameObject TimerTxt;
    [Tooltip("Countdown text located at the top middle of the screen")]
    [SerializeField] TextMeshProUGUI counterDownTxt;
   
    [Header("Panel Needed")]
    [Tooltip("Will appear after the player has accomplished the goal requirement/s")]
    [SerializeField] GameObject winPanel;
    [Tooltip("Will appear when the player fails to accomplish the goal requirement/s")]
    [SerializeField] GameObject losePanel;
    [Space(5)]
    public EndGameRequirements requirements;
    [Tooltip("Current Time/Moves left")]
    [SerializeField] private int currentCounterValue;
    int startingCounterValue = 0;
    Board board;
    float timerSeconds;
    // Start is called before the first frame update
    void Start()
    {
        board = FindObjectOfType<Board>();
        SetUpGame();
    }

    // Update is called once per frame
    void Update()
    {
        Timer();
    }

    void SetUpGame()
    {
        currentCounterValue = requirements.counterValue;
        if (requirements.gameType == GameType.Moves)
        {
            movesLeftTxt.SetActive(true);
            TimerTxt.SetActive(false);

        }
        else
        {
            // Starts the one-second accumulator full, so the first tick comes one second after
            // setup.
            timerSeconds = 1;
            movesLeftTxt.SetActive(false);
            TimerTxt.SetActive(true);
        }
        counterDownTxt.text = "" + currentCounterValue;
    }
    /// <summary>
    /// This will Decrease both countdown for timer or for number of movements 
    /// </summary>
    public void DecreaseCountDown()
    {
        if(board.currentState != GameState.pause)
        {

            currentCounterValue--;
            startingCounterValue = requirements.counterValue;
          
            counterDownTxt.text = "" + currentCounterValue;
            // Integer division: with 10 moves the sound plays at 5, and with 9 moves it plays at
            // 4.
            if (currentCounterValue == startingCounterValue / 2)
            {
                FindObjectOfType<AudioManager>().PlayThis("Timer");

            }
            // With 9 moves, 9 / 3 is 3, so this sound plays at 3, 2, 1 and 0.
            if(currentCounterValue <= startingCounterValue /3)
            {
                FindObjectOfType<AudioManager>().PlayThis("Timer");

            }
            if (currentCounterValue <= 0)
            {
                LoseGame();
            }
        }
    }
    /// <summary>
    /// Counts the timer down one step every second when the level is timed.
    /// </summary>
    void Timer()
    {
        if(requirements.gameType == GameType.Timer)
        {
            // Ticking stops once the counter reaches zero, so a finished countdown makes no
            // further decrements.
            if(currentCounterValue > 0)
            {
                timerSeconds -= Time.deltaTime;
                if(timerSeconds <= 0)
                {
                    DecreaseCountDown();
                    // Resets to a full second rather than adding one, so frame time left past zero
                    // is dropped.
                    timerSeconds = 1;
                }
            }
            
        }
    }
    public void WinGame()
    {
        FindObjectOfType<AudioManager>().StopSomething("Theme");
            FindObjectOfType<AudioManager>().PlayThis("Win");
        winPanel.SetActive(true);
        // Board's refill only moves a waiting state back to move, so a win set during a cascade is
        // kept.
        board.currentState = GameState.win;
        currentCounterValue = 0;
        counterDownTxt.text = "" + currentCounterValue;

    }
    public void LoseGame()
    {
        FindObjectOfType<AudioManager>().StopSomething("Theme");
        FindObjectOfType<AudioManager>().PlayThis("Lose");
        losePanel.SetActive(true);
        board.currentState = GameState.lose;
        currentCounterValue = 0;
        counterDownTxt.text = "" + currentCounterValue;
    }
}
