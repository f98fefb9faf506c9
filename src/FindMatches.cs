using System.Collections.Generic;
using UnityEngine;

/// <summary>
/// Marks every line of three or more of one kind, across and up, with what the bombs in it take
/// along, and turns a four in a line into a row bomb.
/// </summary>
public class FindMatches : MonoBehaviour
{
    [Tooltip("Pieces matched since the board last destroyed its matches, each once")]
    public List<GameObject> currentMatches = new List<GameObject>();
    Board board;

    void Start()
    {
        board = FindObjectOfType<Board>();
    }

    public void FindAllMatches()
    {
        for (int w = 0; w < board.width; w++)
        {
            for (int h = 0; h < board.height; h++)
            {
                if (board.allSushi[w, h] != null)
                {
                    if (w > 0 && w < board.width - 1)
                    {
                        MatchLine(board.allSushi[w - 1, h], board.allSushi[w, h], board.allSushi[w + 1, h]);
                    }
                    if (h > 0 && h < board.height - 1)
                    {
                        MatchLine(board.allSushi[w, h - 1], board.allSushi[w, h], board.allSushi[w, h + 1]);
                    }
                }
            }
        }
    }

    void MatchLine(params GameObject[] line)
    {
        foreach (GameObject piece in line)
        {
            if (piece == null || !piece.CompareTag(line[1].tag))
            {
                return;
            }
        }
        foreach (GameObject piece in line)
        {
            SushiPieces sushi = piece.GetComponent<SushiPieces>();
            // A matched row bomb takes its whole row, an adjacent bomb the cells around it.
            if (sushi.isRowBomb)
            {
                for (int w = 0; w < board.width; w++)
                {
                    AddMatch(board.allSushi[w, sushi.Row]);
                }
            }
            if (sushi.isAdjacentBomb)
            {
                for (int w = sushi.Column - 1; w <= sushi.Column + 1; w++)
                {
                    for (int h = sushi.Row - 1; h <= sushi.Row + 1; h++)
                    {
                        if (w >= 0 && w < board.width && h >= 0 && h < board.height)
                        {
                            AddMatch(board.allSushi[w, h]);
                        }
                    }
                }
            }
            AddMatch(piece);
        }
    }

    void AddMatch(GameObject piece)
    {
        if (piece != null)
        {
            piece.GetComponent<SushiPieces>().IsMatched = true;
            if (!currentMatches.Contains(piece))
            {
                currentMatches.Add(piece);
            }
        }
    }

    // What a sushi bomb does: every piece of that kind is matched.
    public void MatchPiecesOfColor(string kind)
    {
        foreach (GameObject piece in board.allSushi)
        {
            if (piece != null && piece.CompareTag(kind))
            {
                piece.GetComponent<SushiPieces>().IsMatched = true;
            }
        }
    }

    /// <summary>
    /// The row bomb goes on the piece the player moved if it matched, otherwise on the piece it
    /// swapped with.
    /// </summary>
    public void Checkbomb()
    {
        SushiPieces currentSushi = board.currentSushi;
        if (currentSushi != null)
        {
            if (currentSushi.IsMatched)
            {
                if (!currentSushi.isRowBomb)
                {
                    currentSushi.IsMatched = false;
                    currentSushi.MakeRowBomb();
                }
            }
            else if (currentSushi.otherSushi != null)
            {
                SushiPieces otherSushiPieces = currentSushi.otherSushi.GetComponent<SushiPieces>();
                if (otherSushiPieces.IsMatched && !otherSushiPieces.isRowBomb)
                {
                    otherSushiPieces.IsMatched = false;
                    otherSushiPieces.MakeRowBomb();
                }
            }
        }
    }
}
