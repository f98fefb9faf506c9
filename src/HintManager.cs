using UnityEngine;
using System.Collections.Generic;

/*
 * This manager instructs the users to match at least 3 sushis
 */
public class HintManager : MonoBehaviour
{
    [Header("Needed")]
    [Tooltip("Hint delay on screen")]
    [SerializeField] private float hintDelay;
    [Tooltip("Hint effect displayed on screen")]
    [SerializeField] private GameObject hintParticle;
    [Tooltip("Current hint on screen")]
    [SerializeField] private GameObject currentHint;
    Board board;
    float hintDelaySeconds;

    void Start()
    {
        board = FindObjectOfType<Board>();
        hintDelaySeconds = hintDelay;
    }

    /// <summary>
    /// The countdown runs every frame, but a hint is only placed while none is on screen.
    /// </summary>
    void Update()
    {
        GeneratingHints();
    }

    void GeneratingHints()
    {
        hintDelaySeconds -= Time.deltaTime;
        if (hintDelaySeconds <= 0 && currentHint == null)
        {
            MarkHint();
            // The delay resets even when no move was found, so the search repeats once per delay
            // rather than every frame.
            hintDelaySeconds = hintDelay;
        }
    }

    // Finds all sushi that can move for a match
    List<GameObject> FindAllMatches()
    {
        // List that has bunch of sushi that can move to create a match
        List<GameObject> possibleMoves = new List<GameObject>();

        // walks through all tiles
        for (int i = 0; i < board.width; i++)
        {
            // Only right and up swaps are tested; a left or down swap is the neighbour's right or
            // up swap, so it is already covered.
            for (int j = 0; j < board.height; j++)
            {
                if (board.allSushi[i, j] != null)
                {
                    // Add to List if switched right is a match
                    if (i < board.width - 1 && board.SwitchChecking(i, j, Vector2.right))
                    {
                        possibleMoves.Add(board.allSushi[i, j]);
                    }
                    // Add to list if switched up is a match
                    if (j < board.height - 1 && board.SwitchChecking(i, j, Vector2.up))
                    {
                        // A piece with both a right and an up match is listed twice, which doubles
                        // its chance of being picked.
                        possibleMoves.Add(board.allSushi[i, j]);
                    }
                }
            }
        }
        return possibleMoves;
    }

    // Using a random number from the List earlier to pick one that can switch
    GameObject PickOneRandomMatch()
    {
        List<GameObject> possibleMoves = FindAllMatches();

        // If there are sushi that can switch, pick one randomly
        if (possibleMoves.Count > 0)
        {
            // The integer Random.Range excludes its maximum, so the index is always 0 to Count -
            // 1.
            int pieceToUse = Random.Range(0, possibleMoves.Count);
            return possibleMoves[pieceToUse];
        }
        // Null means no move exists, and MarkHint then shows nothing.
        return null;
    }

    void MarkHint()
    {
        GameObject move = PickOneRandomMatch();

        if (move != null)
        {
            FindObjectOfType<AudioManager>().PlayThis("Hint");
            // Instantiate the hint in the building ground of sushi randomly picked
            currentHint = Instantiate(hintParticle, move.transform.position, Quaternion.identity);
        }
    }

    public void DestroyHint()
    {
        if (currentHint != null)
        {
            Destroy(currentHint);
            currentHint = null;
            // Resetting here makes the next hint wait a full delay after the player acts.
            hintDelaySeconds = hintDelay;
        }
    }
}
