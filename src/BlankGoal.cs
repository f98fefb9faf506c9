/*
 * Holds one level goal: how many pieces are required, how many have been collected so far, the
 * sprite shown for it, and the string that identifies which destroyed pieces count toward it.
 */
using UnityEngine;

/*
 * This script is all about the sushi goal requirement
 */
[System.Serializable]
public class BlankGoal
{
    [Tooltip("Maximum sushi number needed to finish level requirement")]
    public int numberNeeded;
    [Tooltip("Amount of collected sushi requirement")]
    public int numberCollected;
    [Tooltip("Image of sushi requirement")]
    public Sprite goalSprite;
    [Tooltip("To check if the destroyed sushi is equal to the required sushi")]
    public string matchValue;

    public BlankGoal(int _numberNeeded, Sprite _goalSprite, string _matchValue)
    {
        numberNeeded = _numberNeeded;
        goalSprite = _goalSprite;
        matchValue = _matchValue;
        // Every new goal starts with nothing collected.
        numberCollected = 0;
    }
}
