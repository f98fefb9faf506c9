using System.Collections;
using System.Collections.Generic;
using UnityEngine.UI;
using UnityEngine.Tilemaps;
using UnityEngine;

/// <summary>
/// What the board takes: wait holds input while a move resolves.
/// </summary>
public enum GameState
{
    wait,
    move,
    pause,
    win,
    lose
}

/// <summary>
/// Owns the grid of pieces and runs the cycle of destroy, drop, refill, cascade and deadlock
/// shuffle.
/// </summary>
public class Board : MonoBehaviour
{
    [Header("Board Data")]
    public World WorldData;//Call the object here
    public int currentLevel; //Chosen when the player selects a level to play
    [Tooltip("Current state of game depends on the game state. Whether player can move pieces or just the UI")]
    public GameState currentState = GameState.move;

    [Space(5)]
    [Header("Board Attributes")]
    [Tooltip("Defines the board's width")]
    public int width;
    [Tooltip("Defines the board's height")]
    public int height;
    [Tooltip("Offset lets the pieces slide into the board, by adding speed you dictate how fast it goes down")]
    [SerializeField] private int offSet;
    [Header("Score Attributes")]
    [Tooltip("Add here the amount of points one gets per sushipiece that is matched")]
    public int scoreValue;
    [Tooltip("Add here the need score to win each level")]
    public int[] scoreGoals;
    [Tooltip("This determines the delay of the boards refill")]
    [SerializeField] [Range(0, 1f)] private float Refilldelay = .5f;
    private int streakValue = 1;
    private ScoringSystem scoringSystem;
  
    [Header("Tile Attributes")]
    bool[,] blankSpaces;
    BGTile[,] breakableTiles;
    
    public GameObject[,] allSushi;//Store all sushi in a grid 
    [Tooltip("Add here BackgroundTiles")]
    [SerializeField] private GameObject tilePrefab;
    [Tooltip("Add here all breakable tile prefabs")]
    [SerializeField] private GameObject breakableTilePrefab;
    [Tooltip("Placement of the special tiles in the board")]
    [SerializeField] private TileInfo[] boardLayout;

    [Header("Fill me with some Sushi")]
    [Tooltip("Add some sushi from the prefabs")]
    public GameObject[] sushis;
    [Tooltip("Recent sushi swapped")]
    public SushiPieces currentSushi;

    FindMatches findMatches;
    [Tooltip("Add the objects DestroyEffect")]
    public GameObject destroyEffect;

    //Goalmanager
    private GoalManager goalManager;

    public int Height
    {
        get
        {
            return height;
        }
        set
        {
            height = value;
        }
    }
    public int Width
    {
        get
        {
            return width;
        }
        set
        {
            width = value;
        }
    }
    /// <summary>
    /// Level data replaces the inspector width, height, layout and pieces before Start sizes the
    /// arrays from them.
    /// </summary>
    private void Awake()
    {
        
        if(WorldData != null)
        {
            if(WorldData.Levels != null)
            {
                InitializeLevel();
            }
        }
    }


    void Start()
    {
        goalManager = FindObjectOfType<GoalManager>();
        scoringSystem = FindObjectOfType<ScoringSystem>();
        findMatches = FindObjectOfType<FindMatches>();
        // All grid arrays are sized here, after Awake may have changed width and height from the
        // level data.
        blankSpaces = new bool[width, height];
        allSushi = new GameObject[Width, Height];
        breakableTiles = new BGTile[width, height];
        Setup();
        // The board starts paused, so input waits until something else changes the state.
        currentState = GameState.pause;
    }

    void GenerateBlankSpaces()
    {
        for (int i = 0; i < boardLayout.Length; i++)
        {
            if (boardLayout[i].tileType == TileType.Blank)
            {
                // Blank cells never get a background tile or a piece and are skipped by refill and
                // shuffle.
                blankSpaces[boardLayout[i].x, boardLayout[i].y] = true;
            }
        }
    }
    void GenerateBreakableTiles()
    {
        for (int i = 0; i < boardLayout.Length; i++)
        {
            if (boardLayout[i].tileType == TileType.Breakable)
            {
                Vector2 tempPosition = new Vector2(boardLayout[i].x, boardLayout[i].y);
                GameObject tile = Instantiate(breakableTilePrefab, tempPosition, Quaternion.identity);
                breakableTiles[boardLayout[i].x, boardLayout[i].y] = tile.GetComponent<BGTile>();
            }
        }
    }
    /// <summary>
    /// Columns are filled left to right and rows bottom to top, so MatchesAt only needs to look
    /// left and down.
    /// </summary>
    void Setup()
    {
        GenerateBlankSpaces();
        GenerateBreakableTiles();

//getting the width x height that we have chosen for the board.
        for (int W = 0; W < Width; W++)
        {
            for (int h = 0; h < Height; h++)
            {
                if (!blankSpaces[W, h])
                {
                    // Pieces spawn offSet rows above their cell so they slide down into place.
                    Vector2 tempPosition = new Vector2(W, h + offSet);
                    Vector2 tilePosition = new Vector2(W, h);

                    GameObject BgTile = Instantiate(tilePrefab, tilePosition, Quaternion.identity);  //This creates the background of the board
                    BgTile.transform.parent = this.transform;                                                                   //The grid will be a child of the board
                    BgTile.name = "(" + W.ToString() + "," + h.ToString() + ")";                                   //This is the name the grid will appear on the hierarchy "BgTile 1(Clone)"

                    int sushiToUse = Random.Range(0, sushis.Length);//Picks n random sushi
                    int iterations = 0;
                    // Rerolls up to 100 times to avoid a starting match; after that the last roll
                    // is kept even if it matches.
                    while (MatchesAt(W, h, sushis[sushiToUse]) && iterations < 100)///This will continue to find another sushi if it gets a match on startup
                    {
                        sushiToUse = Random.Range(0, sushis.Length);
                        iterations++;
                    }
                    GameObject sushi = Instantiate(sushis[sushiToUse], tempPosition, Quaternion.identity);//Makes sushipiece appear on the board
                    sushi.GetComponent<SushiPieces>().Row = h;//this tells the row of the sushiPiece created and sets to each spot of the background
                    sushi.GetComponent<SushiPieces>().Column = W;//this tells the column of the sushiPiece created and sets to each spot of the background
                    //Parent it to the board
                    sushi.transform.parent = this.transform;
                    sushi.name = "(" + W.ToString() + "," + h.ToString() + ")";
                    allSushi[W, h] = sushi;
                }
            }
        }
    }

    /// <summary>
    /// True when placing a piece of this tag here would complete three in a row with the two pieces
    /// to the left or the two below.
    /// </summary>
    bool MatchesAt(int column, int row, GameObject piece)
    {
        // checks the left side of the board and column check
         if (column > 1 && row >1)
        {
            if (allSushi[column - 1, row] != null && allSushi[column - 2, row] != null)
            {
                if(allSushi[column - 1, row].tag == piece.tag && allSushi[column - 2, row].tag == piece.tag)
                {
                    return true;
                }
            }
            if (allSushi[column, row - 1] != null && allSushi[column, row - 2] != null)
            {
                if (allSushi[column, row - 1].tag == piece.tag && allSushi[column, row - 2].tag == piece.tag)
                {
                    return true;
                }
            }
        }//checks the side of the board reaching the second from the end
        else if(column <= 1 || row <= 1)
        {
            if (row > 1)
            {
                if (allSushi[column, row - 1] != null && allSushi[column, row - 2] != null)
                {
                    if (allSushi[column, row - 1].tag == piece.tag && allSushi[column, row - 2].tag == piece.tag)
                    {
                        return true;
                    }
                }
            }
            if (column > 1)
            {
                if (allSushi[column - 1, row] != null && allSushi[column - 2, row] != null)
                {
                    if (allSushi[column - 1, row].tag == piece.tag && allSushi[column - 2, row].tag == piece.tag)
                    {
                        return true;
                    }
                }
            }
        }
        return false;
    }

    /// <summary>
    /// 1: Sushibomb
    /// 2: Adjacent bomb
    /// 3: Row bomb
    /// 0: No bomb
    /// Looks at the current matches to decide which kind of bomb to make.
    /// </summary>
    int ColumnOrRow()
    {
        List<GameObject> matches = findMatches.currentMatches;
        
        for (int i = 0; i < matches.Count; i++)
        {
            GameObject thisSushi = matches[i];
            SushiPieces sushiPieces = thisSushi.GetComponent<SushiPieces>();//gives access to see if it horizontal
            int columnMatches = 0;
            int rowMatches = 0;
            
            for (int ii = 0; ii < matches.Count; ii++)
            {
                SushiPieces nextSushi = matches[ii].GetComponent<SushiPieces>();
                if (nextSushi != sushiPieces)
                {
                    if (nextSushi.Column == sushiPieces.Column && nextSushi.CompareTag(thisSushi.tag))
                    {
                        columnMatches ++;
                    }
                    if (nextSushi.Row == sushiPieces.Row && nextSushi.CompareTag(thisSushi.tag))
                    {
                        rowMatches ++;
                    }
                }
               
            }   
            // Counts exclude the piece itself, so 4 means five in a line, 3 means four, and 2 and
            // 2 means an L or T shape.
            if(columnMatches == 4 || rowMatches == 4)
            {
              
                return 1;
            }
            else if(columnMatches == 2 && rowMatches == 2)
            {
             
                return 2;
            }
            else if(columnMatches == 3 || rowMatches == 3)
            {
                
                return 3;
            }
        }
       
        return 0;
    }

    void CheckToMakeBombs()
    {
        // Fewer than four matched pieces can never form a bomb.
        if(findMatches.currentMatches.Count >= 4)
        {
            int typeofBomb = ColumnOrRow();


            if (typeofBomb == 1)
            {
                // The bomb goes on the piece the player moved if it matched, otherwise on the
                // piece it swapped with.
                if (currentSushi != null)
                {

                    if (currentSushi.IsMatched)
                    {
                        if (!currentSushi.isSushiBomb)
                        {
                            // Clearing IsMatched keeps the new bomb from being destroyed in this
                            // same pass.
                            currentSushi.IsMatched = false;
                            currentSushi.MakeSushiBomb();
                        }
                    }
                    else
                    {
                        if(currentSushi.otherSushi != null)
                        {
                            SushiPieces otherSushiPieces = currentSushi.otherSushi.GetComponent<SushiPieces>();
                            if (otherSushiPieces.IsMatched)
                            {
                                if (!otherSushiPieces.isSushiBomb)
                                {
                                    otherSushiPieces.IsMatched = false;
                                    otherSushiPieces.MakeSushiBomb();

                                }
                            }
                        }
                       
                    }
                }
            }
            else if (typeofBomb == 2)
            {
                if (currentSushi != null)
                {

                    if (currentSushi.IsMatched)
                    {
                        if (!currentSushi.isAdjacentBomb)
                        {
                            currentSushi.IsMatched = false;
                            currentSushi.MakeAdjacentBomb();
                        }
                    }
                    else
                    {
                        if (currentSushi.otherSushi != null)
                        {
                            SushiPieces otherSushiPieces = currentSushi.otherSushi.GetComponent<SushiPieces>();
                            if (otherSushiPieces.IsMatched)
                            {
                                if (!otherSushiPieces.isAdjacentBomb)
                                {
                                    otherSushiPieces.IsMatched = false;
                                    otherSushiPieces.MakeAdjacentBomb();

                                }
                            }
                        }

                    }
                }
            }
            else if (typeofBomb == 3)
            {
                findMatches.Checkbomb();
            }
        }

    }

    private void DestroyMatchesAt(int column, int row)
    {
        if (allSushi[column, row].GetComponent<SushiPieces>().IsMatched)
        {
            // Runs once per matched cell, so bomb creation may be attempted several times in one
            // pass.
            if (findMatches.currentMatches.Count >= 4)
            {
                CheckToMakeBombs();
            }
           // if the tile is breakable, destroys its location
            if(breakableTiles[column, row] != null)
            {
                // A breakable tile under the piece takes one hit; the grid drops its reference
                // once it is broken.
                breakableTiles[column, row].TakeDamage(1);
                if(breakableTiles[column, row].hitPoints <= 0)
                {
                    breakableTiles[column, row] = null;
                }
            }
            if(goalManager != null)
            {
                goalManager.CompareMatchToGoal(allSushi[column, row].tag);
                goalManager.UpdateGoals();
            }

            //plays on match sound effect
            FindObjectOfType<AudioManager>().PlayThis("Pop");
            GameObject particle = Instantiate(destroyEffect, allSushi[column, row].transform.position, Quaternion.identity);
            Destroy(particle, .3f); //after a bit the effect gets removed from the hierarchy when it matches
            Destroy(allSushi[column, row]);//After checks if it matched destroys it.
            // Points grow with the cascade: with scoreValue 10, a piece cleared in the second
            // cascade (streakValue 2) gives 20.
            scoringSystem.AddThistoScore(scoreValue * streakValue);
            // Nulling the cell is what lets the drop and refill steps see the gap.
            allSushi[column, row] = null;//Makes the spot open to put new sushipiece on the board
        }
    }

    public void DestroyMatches()
    {
        for (int W = 0; W < Width; W++)
        {
            for (int h = 0; h < Height; h++)
            {
                if(allSushi[W, h] != null)
                {
                    DestroyMatchesAt(W, h);
                }
            }
        }
        findMatches.currentMatches.Clear();
        StartCoroutine(DecreaseRowOnBlank());
    }
    IEnumerator DecreaseRowOnBlank()
    {
        //reducing row pieces once the there is something on the board
        for(int w = 0; w < width; w++)
        {
            for (int h = 0; h < height; h++)
            {
                // Each empty non-blank cell takes the nearest piece above it; the grid slot is
                // cleared here and the piece is expected to re-register at its new row.
                if(!blankSpaces[w,h] && allSushi[w, h] == null)
                {
                    //Go to the tiles on top of blank tile
                    for (int j = h + 1; j < height; j ++)
                    {
                        if(allSushi[w, j] != null)
                        {
                            //move sushiPiece Down to fill the blank tile
                            allSushi[w, j].GetComponent<SushiPieces>().Row = h;
                            //overwrite so that sushi matches falls into the next available space
                            allSushi[w, j] = null;
                            // Only the first piece above moves per gap; the loop then continues
                            // upward filling later gaps.
                            break;
                        }
                    }
                }
            }
        }
        yield return new WaitForSeconds(.4f);
        StartCoroutine(Fillboard());
    }
    IEnumerator DecreaseRow()
    {
        int nullCounter = 0;

        for (int W = 0; W < Width; W++)
        {
            for (int h = 0; h < Height; h++)
            {
                if (allSushi[W, h] == null)
                {
                    nullCounter++;
                }
                else if (nullCounter > 0)
                {
                    // Moves each piece down by the number of gaps below it in the column, for
                    // example two nulls below shift it from row 5 to row 3.
                    allSushi[W, h].GetComponent<SushiPieces>().Row -= nullCounter;
                    allSushi[W, h] = null;
                }
            }
            nullCounter = 0;
        }
        //waits before they refill
        yield return new WaitForSeconds(Refilldelay * .5f);
        StartCoroutine(Fillboard());
    }
    private void RefillBoard()
    {
        for (int W = 0; W < Width; W++)
        {
            for (int h = 0; h < Height; h++)
            {
                if(allSushi[W, h] == null && !blankSpaces[W,h])
                {
                    Vector2 tempPosition = new Vector2(W, h + offSet);
                    int sushiToUse = Random.Range(0, sushis.Length);//Picks n random sushi
                    int iterations = 0;
                    while (MatchesAt(W, h, sushis[sushiToUse]) && iterations < 100)///This will continue to find another sushi if it gets a match on startup
                    {
                        sushiToUse = Random.Range(0, sushis.Length);
                        iterations++;
                    }
                    GameObject piece = Instantiate(sushis[sushiToUse], tempPosition, Quaternion.identity);
                    allSushi[W, h] = piece;
                    piece.GetComponent<SushiPieces>().Row = h;//this tells the row of the sushiPiece created and sets to each spot of the background
                    piece.GetComponent<SushiPieces>().Column = W;//this tells the column of the sushiPiece created and sets to each spot of the background
                }
            }
        }
    }
    private bool MatchesOnBoard()
    {
        for (int W = 0; W < Width; W++)
        {
            for (int h = 0; h < Height; h++)
            {
                if (allSushi[W, h] != null)
                {
                    if(allSushi[W, h].GetComponent<SushiPieces>().IsMatched)
                    {
                        return true;
                    }
                }
            }
        }
        return false;
    }
    /// <summary>
    /// Refills, then keeps clearing cascades with a rising streak until no matched piece remains,
    /// then shuffles if no move exists.
    /// </summary>
    IEnumerator Fillboard()
    {
        yield return new WaitForSeconds(Refilldelay);
        RefillBoard();
        // The refilled pieces land and have their lines looked for before the board is checked.
        yield return new WaitForSeconds(Refilldelay);
        if (MatchesOnBoard())
        {
            streakValue++;
            
            DestroyMatches();//destroy matches on refill
            // DestroyMatches starts the next drop and refill, which carries the cascade on.
            yield break;
        }
        findMatches.currentMatches.Clear();
        currentSushi = null;
        if(IsDeadLocked())
        {
            ShuffleBoard();
        }
        yield return new WaitForSeconds(Refilldelay);
        // Only a board waiting on its move goes back to move: a pause, win or loss set during the
        // cascade is kept.
        if(currentState == GameState.wait)
        {

            currentState = GameState.move;
        }
        streakValue = 1;
    }
    ///this is used for when doesnt have a match the pieces swap back
    private void SwitchPieces(int column, int row, Vector2 direction)
    {
        // Swaps two grid entries only; the pieces' own Row and Column are unchanged.
        GameObject holderSushi = allSushi[column + (int)direction.x, row + (int)direction.y];
        allSushi[column + (int)direction.x, row + (int)direction.y] = allSushi[column, row];
        allSushi[column, row] = holderSushi;
    }
    private bool CheckForMatches()
    {
        for (int w = 0; w < width; w ++)
        {
            for (int h = 0; h < height; h ++)
            {
                if(allSushi[w, h] != null)
                {
                    if(w < width - 2)
                    {
                        if(allSushi[w + 1, h] != null && allSushi[w + 2, h] != null)
                        {
                            if(allSushi[w + 1 , h].tag == allSushi[w, h].tag && allSushi[w + 2, h].tag == allSushi[w, h].tag)
                            {
                                return true;
                            }
                        }
                    }
                    if(h < height - 2)
                    {
                        if(allSushi[w, h + 1] != null && allSushi[w, h + 2] != null)
                        {
                            if(allSushi[w , h + 1].tag == allSushi[w, h + 2].tag && allSushi[w, h + 2].tag == allSushi[w, h].tag)
                            {
                                return true;
                            }
                        }
                    }
                }
            }
        }
        return false;
    }

    /// <summary>
    /// Tests a swap without keeping it: the swap is always undone before returning.
    /// </summary>
    public bool SwitchChecking(int column, int row, Vector2 direction)
    {
        SwitchPieces(column, row, direction);
        if (CheckForMatches())
        {

            SwitchPieces(column, row, direction);
            return true;
        }
        SwitchPieces(column, row, direction);
        return false;
    }
    /// <summary>
    /// A board is deadlocked when no swap right or up with a neighbour makes a line of three.
    /// </summary>
    private bool IsDeadLocked()
    {
        for (int W = 0; W < width; W++)
        {
            for (int h = 0; h < height; h++)
            {
                if (allSushi[W, h] != null)
                {
                    if (W < width - 1)
                    {
                        if (SwitchChecking(W, h, Vector2.right))
                        {
                            return false;
                        }
                    }
                    if (h < height - 1)
                    {
                        if (SwitchChecking(W, h, Vector2.up))
                        {
                            return false;
                        }

                    }
                }
            }
        }

        return true;
    }
    private void ShuffleBoard()
    {
        List<GameObject> newBoard = new List<GameObject>(); //adds a list of these shiftable sushi

        for (int w = 0; w < width; w++)
        {
            for (int h = 0; h < height; h++)
            {
                if (allSushi[w, h] != null)
                {
                    newBoard.Add(allSushi[w, h]);
                }
            }
        }
        //for every spot on the board we need to find a sushiPiece to put to that spot
        //check if it makes a match

        for (int w = 0; w < width; w++)
        {
            for (int h = 0; h < height; h++)
            {
                //Make sure spot is not a blank space;
                if (!blankSpaces[w, h])
                {
                    //pick random number
                    int sushiToUse = Random.Range(0, newBoard.Count);
                    int iterations = 0;
                    while (MatchesAt(w, h, newBoard[sushiToUse]) && iterations < 100)
                    {
                        //Makes sushi different randomized
                       
                        sushiToUse = Random.Range(0, newBoard.Count);
                        iterations++;
                    }
                    SushiPieces piece = newBoard[sushiToUse].GetComponent<SushiPieces>();
                    piece.Column = w;
                    piece.Row = h;

                    allSushi[w, h] = newBoard[sushiToUse];
                    //remove from the listed sushi
                    newBoard.Remove(newBoard[sushiToUse]);
                }
            }
        }
        //this checks if theres something that didnt match on the shuffle
        if(IsDeadLocked())
        {
            // Reshuffles recursively until a move exists, with no limit on depth.
            ShuffleBoard();
        }
    }
    void InitializeLevel()
    {
        width = WorldData.Levels[currentLevel].width;
        height = WorldData.Levels[currentLevel].height;
        boardLayout = WorldData.Levels[currentLevel].boardLayout;
        sushis = WorldData.Levels[currentLevel].sushis;
        scoreGoals = WorldData.Levels[currentLevel].scoreGoals;
    }
}
