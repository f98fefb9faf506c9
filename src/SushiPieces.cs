using System.Collections;
using UnityEngine;

/// <summary>
/// One sushi piece: slides to its cell, takes the player's swipe, swaps with its neighbour and
/// swaps back when no line is made.
/// </summary>
public class SushiPieces : MonoBehaviour
{
    [Header("Board Position")]
    [Tooltip("Column of the cell this piece slides to")]
    public int Column;
    [Tooltip("Row of the cell this piece slides to")]
    public int Row;
    [Tooltip("Set by FindMatches when this piece stands in a line of three or more")]
    public bool IsMatched;
    [Tooltip("The piece this one swapped with")]
    public GameObject otherSushi;

    [Header("Swipe")]
    [Tooltip("How far a touch must travel to count as a swipe")]
    [SerializeField] private float swipeResist = .5f;
    [Tooltip("How long the swap plays before the move is checked")]
    [SerializeField] private float checkDelay = .5f;

    [Header("Bombs")]
    public bool isRowBomb;
    public bool isAdjacentBomb;
    public bool isSushiBomb;
    [Tooltip("Sprite of a row bomb")]
    [SerializeField] private Sprite rowBombSprite;
    [Tooltip("Sprite of an adjacent bomb")]
    [SerializeField] private Sprite adjacentBombSprite;
    [Tooltip("Sprite of a sushi bomb")]
    [SerializeField] private Sprite sushiBombSprite;

    Board board;
    FindMatches findMatches;
    HintManager hintManager;
    EndGameManager endGameManager;
    Vector2 firstTouch;
    int previousColumn;
    int previousRow;
    bool sliding;

    void Start()
    {
        board = FindObjectOfType<Board>();
        findMatches = FindObjectOfType<FindMatches>();
        hintManager = FindObjectOfType<HintManager>();
        endGameManager = FindObjectOfType<EndGameManager>();
    }

    void Update()
    {
        Vector2 target = new Vector2(Column, Row);
        if (Vector2.Distance(transform.position, target) > .1f)
        {
            transform.position = Vector2.Lerp(transform.position, target, .4f);
            sliding = true;
        }
        else if (sliding)
        {
            // Once in place the piece stands in its cell and lines through it are looked for.
            transform.position = target;
            sliding = false;
            board.allSushi[Column, Row] = gameObject;
            findMatches.FindAllMatches();
        }
    }

    void OnMouseDown()
    {
        if (board.currentState == GameState.move)
        {
            if (hintManager != null)
            {
                hintManager.DestroyHint();
            }
            firstTouch = Camera.main.ScreenToWorldPoint(Input.mousePosition);
        }
    }

    void OnMouseUp()
    {
        if (board.currentState == GameState.move)
        {
            Vector2 finalTouch = Camera.main.ScreenToWorldPoint(Input.mousePosition);
            if (Vector2.Distance(firstTouch, finalTouch) > swipeResist)
            {
                float angle = Mathf.Atan2(finalTouch.y - firstTouch.y, finalTouch.x - firstTouch.x) * 180 / Mathf.PI;
                MovePieces(angle);
            }
        }
    }

    // The swipe's angle picks the neighbour: right, up, left or down.
    void MovePieces(float angle)
    {
        if (angle > -45 && angle <= 45 && Column < board.width - 1)
        {
            SwapWith(1, 0);
        }
        else if (angle > 45 && angle <= 135 && Row < board.height - 1)
        {
            SwapWith(0, 1);
        }
        else if ((angle > 135 || angle <= -135) && Column > 0)
        {
            SwapWith(-1, 0);
        }
        else if (angle < -45 && angle >= -135 && Row > 0)
        {
            SwapWith(0, -1);
        }
    }

    void SwapWith(int x, int y)
    {
        // A blank cell holds no piece to swap with.
        if (board.allSushi[Column + x, Row + y] == null)
        {
            return;
        }
        otherSushi = board.allSushi[Column + x, Row + y];
        previousColumn = Column;
        previousRow = Row;
        SushiPieces other = otherSushi.GetComponent<SushiPieces>();
        other.Column -= x;
        other.Row -= y;
        Column += x;
        Row += y;
        board.allSushi[Column, Row] = gameObject;
        board.allSushi[other.Column, other.Row] = otherSushi;
        board.currentState = GameState.wait;
        board.currentSushi = this;
        StartCoroutine(CheckMove());
    }

    IEnumerator CheckMove()
    {
        SushiPieces other = otherSushi.GetComponent<SushiPieces>();
        // A sushi bomb takes every piece of the kind it is swapped with, and itself.
        if (isSushiBomb)
        {
            findMatches.MatchPiecesOfColor(otherSushi.tag);
            IsMatched = true;
        }
        else if (other.isSushiBomb)
        {
            findMatches.MatchPiecesOfColor(gameObject.tag);
            other.IsMatched = true;
        }
        yield return new WaitForSeconds(checkDelay);
        if (!IsMatched && !other.IsMatched)
        {
            // No line: both go back and nothing is counted.
            other.Column = Column;
            other.Row = Row;
            Column = previousColumn;
            Row = previousRow;
            board.allSushi[Column, Row] = gameObject;
            board.allSushi[other.Column, other.Row] = otherSushi;
            yield return new WaitForSeconds(checkDelay);
            board.currentSushi = null;
            board.currentState = GameState.move;
        }
        else
        {
            if (endGameManager != null && endGameManager.requirements.gameType == GameType.Moves)
            {
                endGameManager.DecreaseCountDown();
            }
            board.DestroyMatches();
        }
    }

    public void MakeRowBomb()
    {
        isRowBomb = true;
        GetComponent<SpriteRenderer>().sprite = rowBombSprite;
    }

    public void MakeAdjacentBomb()
    {
        isAdjacentBomb = true;
        GetComponent<SpriteRenderer>().sprite = adjacentBombSprite;
    }

    public void MakeSushiBomb()
    {
        isSushiBomb = true;
        GetComponent<SpriteRenderer>().sprite = sushiBombSprite;
    }
}
