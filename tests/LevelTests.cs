/*
 * Each test plays Level_0 or Level_1 through the Game base class. It loads a level and presses
 * Start with Play, rewrites piece tags with Layout to build an exact position, then drives the
 * Player with swipes, clicks and waits and checks the board, score, sounds and UI text. The static
 * helpers read state straight from the scene: HasLine scans the grid for three equal tags, HasMove
 * asks the board's SwitchChecking about each rightward and upward swap, and Standing counts pieces
 * no match has marked. Level data is changed either before Play or in the change action that runs
 * before the first frame. The Game constructor resets the engine and seeds the random generator
 * with 7, so refills repeat from run to run.
 */
using System.Linq;
using TMPro;
using UnityEngine;
using Xunit;

// Level_0: 7x8, blank (0,7) and (6,7), breakable (2,3) (3,3) (4,3) (3,4), 20 moves.
// Layout() leaves no line and no move; each test then sets the cells it needs.
public class LevelTests : Game
{
    /// <summary>
    /// GameObject.Find skips inactive objects, so a hidden text object makes this throw rather than
    /// return a value.
    /// </summary>
    static string Text(string name) => GameObject.Find(name).GetComponent<TextMeshProUGUI>().text;
    static int Score => Find<ScoringSystem>().ScoreThis;
    static string[] Goals => Find<GoalManager>().currentGoals.Select(g => g.thisText.text).ToArray();

    /// <summary>
    /// Each cell is compared with the two cells to its left and the two below it; the x &gt; 1 and
    /// y &gt; 1 guards keep the indices in range, and a null (blank) cell breaks any line through
    /// it.
    /// </summary>
    static bool HasLine(Board b) => Enumerable.Range(0, b.width).Any(x => Enumerable.Range(0, b.height).Any(y =>
        b.allSushi[x, y] != null && ((x > 1 && b.allSushi[x - 1, y] != null && b.allSushi[x - 2, y] != null
            && b.allSushi[x - 1, y].tag == b.allSushi[x, y].tag && b.allSushi[x - 2, y].tag == b.allSushi[x, y].tag)
        || (y > 1 && b.allSushi[x, y - 1] != null && b.allSushi[x, y - 2] != null
            && b.allSushi[x, y - 1].tag == b.allSushi[x, y].tag && b.allSushi[x, y - 2].tag == b.allSushi[x, y].tag))));

    /// <summary>
    /// Only the right and upper neighbours are tried, so each adjacent pair is checked once; pairs
    /// with a blank cell are skipped before SwitchChecking is called.
    /// </summary>
    static bool HasMove(Board b) => Enumerable.Range(0, b.width).Any(x => Enumerable.Range(0, b.height).Any(y =>
        b.allSushi[x, y] != null && ((x < b.width - 1 && b.allSushi[x + 1, y] != null && b.SwitchChecking(x, y, Vector2.right))
        || (y < b.height - 1 && b.allSushi[x, y + 1] != null && b.SwitchChecking(x, y, Vector2.up)))));

    // Pieces in the grid that no match has marked.
    static int Standing(Board b) => b.allSushi.Cast<GameObject>().Count(p => p != null && !p.GetComponent<SushiPieces>().IsMatched);

    static SushiPieces Piece(int x, int y) => Board.allSushi[x, y].GetComponent<SushiPieces>();

    [Fact]
    public void BoardIsSetUpFromTheLevel()
    {
        // The level is loaded without pressing Start, so the board is checked as first built.
        Load("Level_0");
        Board board = Board;
        Assert.Equal((7, 8), (board.width, board.height));
        Assert.Equal(new[] { (0, 7), (6, 7) }, Enumerable.Range(0, 7).SelectMany(x => Enumerable.Range(0, 8)
            .Where(y => board.allSushi[x, y] == null).Select(y => (x, y))));
        // 7 × 8 = 56 cells less the two blanks gives 54, each piece's own Column and Row pointing
        // back at the cell that holds it.
        Assert.Equal(54, UnityEngine.Object.FindObjectsOfType<SushiPieces>().Count(p => board.allSushi[p.Column, p.Row] == p.gameObject));
        // The inspector holds three kinds; the level five.
        Assert.Contains(UnityEngine.Object.FindObjectsOfType<SushiPieces>(), p => p.tag == "Cucumber" || p.tag == "Roe");
        // OrderBy on the (x, y) tuples sorts by x, then y, so (3,4) comes before (4,3).
        Assert.Equal(new[] { (2, 3), (3, 3), (3, 4), (4, 3) },
            UnityEngine.Object.FindObjectsOfType<BGTile>().Select(t => ((int)t.transform.position.x, (int)t.transform.position.y)).OrderBy(c => c));
        Assert.False(HasLine(board));
        // The camera sits at the grid's centre, (7 − 1) / 2 = 3 and (8 − 1) / 2 = 3.5.
        Assert.Equal((3f, 3.5f, 6f), (Camera.main.transform.position.x, Camera.main.transform.position.y, Camera.main.orthographicSize));
    }

    [Fact]
    public void GoalPanelHoldsTheBoardUntilStart()
    {
        Load("Level_0");
        Transform goals = GameObject.Find("Goals").transform;
        Assert.Equal(new[] { "Salmon 0/15", "Breakable 0/4" }, Enumerable.Range(0, goals.childCount)
            .Select(i => goals.GetChild(i).GetComponent<GoalPanel>()).Select(g => g.thisImage.sprite.name + " " + g.thisText.text));
        Assert.Equal(GameState.pause, Board.currentState);
        player.Do("click Start");
        Assert.True(GameObject.Find("GoalPanel").GetComponent<Animator>().GetBool("GoalPanelExit"));
        Assert.Equal(GameState.move, Board.currentState);
        // One second is 30 frames at the engine's fixed frame time, enough for the panel's exit to
        // remove it.
        Engine.Run(1);
        Assert.Null(GameObject.Find("GoalPanel"));
    }

    [Fact]
    public void SwipeMakingALineScoresAndRefills()
    {
        Play();
        // Salmon at (2,1) swiped down lands on (2,0) and completes a row-0 line with (1,0); the
        // piece above, at (1,1), falls into (1,0).
        Layout("1,0 s", "2,1 s");
        GameObject above = Board.allSushi[1, 1];
        player.Do("swipe 2 1 down");
        // The expected results are 30 points and three Pops for the three-piece line.
        Assert.Equal(30, Score);
        Assert.Equal(3, Sounds().Split(' ').Count(s => s == "Pop"));
        Assert.Equal(GameState.move, Board.currentState);
        Assert.Same(above, Board.allSushi[1, 0]);
        // After the refill, all 54 non-blank cells hold a piece again.
        Assert.Equal(54, Enumerable.Range(0, 7).Sum(x => Enumerable.Range(0, 8).Count(y => Board.allSushi[x, y] != null)));
    }

    [Fact]
    public void SwipeWithoutALineSwapsBackAndCostsNothing()
    {
        Play();
        Layout();
        GameObject moved = Board.allSushi[2, 2];
        player.Do("swipe 2 2 right");
        Assert.Same(moved, Board.allSushi[2, 2]);
        Assert.Equal((2, 2), (Piece(2, 2).Column, Piece(2, 2).Row));
        // The counter still reads Level_0's 20 moves, so a swap that is taken back spends no move.
        Assert.Equal((0, "20"), (Score, Text("Counter")));
        // Into a blank cell and off the board, nothing moves.
        player.Do("swipe 0 6 up");
        player.Do("swipe 6 0 right");
        Assert.Equal(GameState.move, Board.currentState);
        Assert.Equal("", Sounds());
    }

    [Fact]
    public void CascadeScoresWithARisingStreak()
    {
        Play();
        // Row 0 goes; columns 0-2 drop a row and make c c c on row 1 with (3,1).
        Layout("1,0 s", "2,1 s", "1,2 c", "2,2 c", "3,1 c");
        player.Do("swipe 2 1 down");
        // The expected score is the first line's 30 plus 3 × 20 for the three-piece line the drop
        // makes.
        Assert.Equal(30 + 3 * 20, Score);
        Assert.Equal(GameState.move, Board.currentState);
        Assert.Equal(54, Standing(Board));
    }

    [Fact]
    public void BoardTakesNoMoveBeforeItsCascadeEnds()
    {
        // With this seed the move sets off a cascade several refills deep.
        UnityEngine.Random.InitState(19);
        // Level_1 counts down time, as the pause test shows with its 60, so its type is set to
        // Moves before the first frame.
        Play("Level_1", () => Find<EndGameManager>().requirements.gameType = GameType.Moves);
        player.Do("swipe 0 0 up");
        Assert.Equal(GameState.move, Board.currentState);
        Assert.Equal(46, Standing(Board));
        Assert.False(HasLine(Board));
    }

    [Fact]
    public void LineTheRefillMakesIsCleared()
    {
        Play();
        // Column 1 loses rows 5-7; with two kinds the refill at (1,5) can't be t over t t, so it is
        // s, beside s s.
        Layout("0,5 c", "1,7 c", "1,5 r", "1,3 t", "1,4 t", "2,5 s", "3,5 s");
        // Take(2) keeps only the first two entries of the board's kinds for every refill that
        // follows.
        Board.sushis = Board.sushis.Take(2).ToArray();
        player.Do("swipe 0 5 right");
        Assert.Equal(GameState.move, Board.currentState);
        Assert.Equal(54, Standing(Board));
        Assert.False(HasLine(Board));
    }

    [Theory]
    [InlineData("swipe 2 1 down", "2,0", "row", "1,0 s", "2,1 s", "3,0 s")]
    [InlineData("swipe 3 2 left", "2,0", "adjacent", "0,2 s", "2,0 s", "2,1 s", "3,2 s")]
    [InlineData("swipe 4 1 down", "4,0", "sushi", "2,0 e", "3,0 e", "5,0 e", "6,0 e", "4,1 e")]
    public void LongLinesLeaveBombs(string swipe, string at, string bomb, params string[] cells)
    {
        // The three cases build a row of four with (3,0), an L of five around (2,2), and five in
        // row 0 once (4,1) drops to (4,0).
        Play();
        Layout(cells);
        player.Do(swipe);
        int[] cell = at.Split(',').Select(int.Parse).ToArray();
        SushiPieces piece = Piece(cell[0], cell[1]);
        // The flags are read in this order, so a piece with more than one reports the first that
        // is set.
        Assert.Equal(bomb, piece.isRowBomb ? "row" : piece.isAdjacentBomb ? "adjacent" : piece.isSushiBomb ? "sushi" : "none");
    }

    // Cells as they are before the swipe, which moves (2,1) down into the line and (2,0) up.
    [Theory]
    [InlineData(0, "row", "0,0 1,0 2,1 3,0 4,0 5,0 6,0", "2,0 3,1")]
    [InlineData(1, "adjacent", "0,0 1,0 2,0 2,1 0,1 1,1", "3,0 3,1")]
    public void MatchedBombsTakeTheirCells(int x, string bomb, string taken, string kept)
    {
        Play();
        Layout("1,0 s", "2,1 s", "5,0 e");
        if (bomb == "row") Piece(x, 0).MakeRowBomb();
        else Piece(x, 0).MakeAdjacentBomb();
        // The cells are resolved to objects now, before the swipe moves (2,1) and (2,0) past each
        // other, so the lists follow pieces, not cells.
        GameObject[] Pieces(string cells) => cells.Split(' ').Select(c => c.Split(',').Select(int.Parse).ToArray()).Select(c => Board.allSushi[c[0], c[1]]).ToArray();
        GameObject[] gone = Pieces(taken), stay = Pieces(kept);
        player.Do("swipe 2 1 down");
        // A destroyed GameObject compares equal to null, so the held references show which pieces
        // went.
        Assert.All(gone, p => Assert.True(p == null));
        Assert.All(stay, p => Assert.True(p != null));
    }

    [Fact]
    public void SushiBombTakesEveryPieceOfTheKindItIsSwappedWith()
    {
        Play();
        Layout();
        // No line is laid out; the bomb's swap alone must clear the board's Salmon.
        Piece(3, 3).MakeSushiBomb();
        GameObject[] salmon = Board.allSushi.Cast<GameObject>().Where(p => p != null && p.tag == "Salmon").ToArray();
        GameObject bomb = Board.allSushi[3, 3];
        player.Do("swipe 3 3 right");
        Assert.All(salmon.Append(bomb), p => Assert.True(p == null));
        // The counter drops from 20 to 19, so the bomb's swap costs a move even without a line.
        Assert.Equal("19", Text("Counter"));
    }

    [Fact]
    public void MatchOverABreakableTileBreaksIt()
    {
        Play();
        Layout("0,3 c", "1,4 c");
        BGTile tile = UnityEngine.Object.FindObjectsOfType<BGTile>().First(t => t.transform.position.x == 2 && t.transform.position.y == 3);
        // Cucumber moves from (1,4) to (1,3), lining up with (0,3) and the pattern's piece at
        // (2,3), over the breakable tile.
        player.Do("swipe 1 4 down");
        Assert.True(tile == null);
        // The destroyed tile still answers through its reference, with its sprite's alpha at half.
        Assert.Equal(.5f, tile.GetComponent<SpriteRenderer>().color.a);
        Assert.Equal(new[] { "0/15", "1/4" }, Goals);
    }

    [Fact]
    public void MeetingEveryGoalWinsTheGame()
    {
        // Lowered needs: three Salmon and one breakable tile.
        scenes.world.Levels[0].levelGoals[0].numberNeeded = 3;
        scenes.world.Levels[0].levelGoals[1].numberNeeded = 1;
        Play();
        Layout("1,0 s", "2,1 s");
        player.Do("swipe 2 1 down");
        // The first swipe meets the Salmon goal alone, so there is no win yet.
        Assert.Null(GameObject.Find("WinPanel"));
        Layout("0,3 c", "1,4 c");
        player.Do("swipe 1 4 down");
        Assert.NotNull(GameObject.Find("WinPanel"));
        Assert.Equal(GameState.win, Board.currentState);
        Assert.Contains("Win", Sounds());
        Assert.False(Find<AudioManager>().sounds.First(s => s.name == "Theme").source.isPlaying);
        // Five more seconds must not move the board out of win.
        Engine.Run(5);
        Assert.Equal(GameState.win, Board.currentState);
    }

    [Fact]
    public void LastMoveLosesTheGame()
    {
        scenes.world.Levels[0].levelGoals[0].numberNeeded = 3;
        scenes.world.Levels[0].levelGoals[1].numberNeeded = 0;
        // The counter is set to one before the first frame, so the first swipe is also the last
        // move.
        Play(change: () => Find<EndGameManager>().requirements.counterValue = 1);
        Layout("1,0 s", "2,1 s");
        player.Do("swipe 2 1 down");
        Engine.Run(5);
        Assert.Equal(("0", GameState.lose), (Text("Counter"), Board.currentState));
        Assert.NotNull(GameObject.Find("LosePanel"));
        // The last move met the goals, but a lost game is not won.
        Assert.Null(GameObject.Find("WinPanel"));
        Assert.Contains("Lose", Sounds());
    }

    [Fact]
    public void ScoreBarFillsTowardTheLastScoreGoal()
    {
        // With score goals of 15 and 30, the 30-point line fills the bar to 30 / 30 = 1.
        scenes.world.Levels[0].scoreGoals = new[] { 15, 30 };
        Play();
        Layout("1,0 s", "2,1 s");
        player.Do("swipe 2 1 down");
        Assert.Equal(("30", 1f), (Text("Score"), GameObject.Find("ScoreBar").GetComponent<UnityEngine.UI.Image>().fillAmount));
        // The three Pops are heard before the ScoreBar sound.
        Assert.StartsWith("Pop Pop Pop ScoreBar", Sounds());
    }

    [Fact]
    public void HintShowsAMoveUntilAPieceIsTouched()
    {
        Play();
        // Three seconds pass with no touch, so a hint piece is spawned.
        player.Do("wait 3");
        GameObject hint = GameObject.Find("Hint(Clone)");
        Vector3 at = hint.transform.position;
        // The hint's cell must start a valid swap to the right or upwards.
        Assert.True(Board.SwitchChecking((int)at.x, (int)at.y, Vector2.right) || Board.SwitchChecking((int)at.x, (int)at.y, Vector2.up));
        Assert.Equal("Hint", Sounds());
        player.Do("swipe 0 0 up");
        Assert.True(hint == null);
    }

    [Fact]
    public void PauseStopsMovesAndTheTimer()
    {
        Play("Level_1");
        player.Do("click Pause");
        Assert.NotNull(GameObject.Find("PausePanel"));
        GameObject piece = Board.allSushi[0, 0];
        // While paused, the swipe moves nothing and three seconds leave the timer at 60.
        player.Do("swipe 0 0 right");
        player.Do("wait 3");
        Assert.Equal(("60", GameState.pause), (Text("Counter"), Board.currentState));
        Assert.Same(piece, Board.allSushi[0, 0]);
        player.Do("click Resume");
        player.Do("wait 3");
        Assert.Null(GameObject.Find("PausePanel"));
        Assert.Equal(GameState.move, Board.currentState);
        // After Resume, three more seconds bring the timer below 60.
        Assert.True(int.Parse(Text("Counter")) < 60);
    }

    [Fact]
    public void DeadlockedBoardIsShuffled()
    {
        Play();
        Layout();
        Assert.False(HasMove(Board));
        // The board has no move; DestroyMatches is called with nothing matched and two seconds are
        // given. Afterwards the board must hold a move, no line, and all 54 pieces at their own
        // cells.
        Board.DestroyMatches();
        player.Do("wait 2");
        Assert.True(HasMove(Board));
        Assert.False(HasLine(Board));
        Assert.Equal(54, UnityEngine.Object.FindObjectsOfType<SushiPieces>().Count(p => Board.allSushi[p.Column, p.Row] == p.gameObject));
    }
}
