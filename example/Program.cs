// The start: Unity's part and no more. It loads the first scene, runs frames, turns typed lines
// into the player's touches and clicks, and prints what the screen would show.
using System;
using System.Collections.Generic;
using System.Globalization;
using System.Linq;
using System.Text;
using TMPro;
using UnityEngine;
using UnityEngine.SceneManagement;
using UnityEngine.UI;

public class Player
{
    public bool quit;

    public Player()
    {
        Application.quitting += () => quit = true;
    }

    public static void Main(string[] args)
    {
        if (args.Length == 2 && args[0] == "--seed") UnityEngine.Random.InitState(int.Parse(args[1]));
        new Scenes();
        var player = new Player();
        SceneManager.LoadScene(0);
        player.Settle();
        Console.Write(player.Screen());
        string line;
        while (!player.quit && (line = Console.ReadLine()) != null)
        {
            if (line.Trim() == "" || line.StartsWith("#")) continue;
            Console.WriteLine("> " + line);
            string said = player.Do(line);
            if (said != "") Console.WriteLine(said);
            if (!player.quit) Console.Write(player.Screen());
        }
        Console.WriteLine("bye");
    }

    // Carries out one typed line, then runs frames until the board settles; says what went wrong.
    public string Do(string line)
    {
        string[] words = line.Trim().Split(' ', StringSplitOptions.RemoveEmptyEntries);
        string said = words[0] switch
        {
            "swipe" when words.Length == 4 && int.TryParse(words[1], out int x) && int.TryParse(words[2], out int y) => Swipe(x, y, words[3]),
            "click" when words.Length == 2 => Click(words[1]),
            "wait" when words.Length == 2 && float.TryParse(words[1], NumberStyles.Float, CultureInfo.InvariantCulture, out float seconds) => Wait(seconds),
            _ => "say: swipe X Y left|right|up|down, click NAME or wait SECONDS",
        };
        if (words[0] != "wait" && !quit) Settle();
        return said;
    }

    string Wait(float seconds)
    {
        Engine.Run(seconds);
        return "";
    }

    string Click(string name)
    {
        GameObject go = GameObject.Find(name);
        Button button = go == null ? null : go.GetComponent<Button>();
        if (button == null || !button.enabled) return name + " can't be clicked here";
        button.onClick.Invoke();
        return "";
    }

    string Swipe(int x, int y, string direction)
    {
        var (dx, dy) = direction switch { "left" => (-1, 0), "right" => (1, 0), "up" => (0, 1), "down" => (0, -1), _ => (0, 0) };
        if (dx == 0 && dy == 0) return "a swipe goes left, right, up or down";
        // What a touch at this point hits: the piece whose square holds it.
        Camera camera = Camera.main;
        SushiPieces piece = UnityEngine.Object.FindObjectsOfType<SushiPieces>().FirstOrDefault(p =>
            Math.Abs(p.transform.position.x - x) < .5f && Math.Abs(p.transform.position.y - y) < .5f);
        if (piece == null) return "no piece at " + x + "," + y;
        Input.mousePosition = camera.WorldToScreenPoint(new Vector3(x, y, 0));
        piece.gameObject.SendMessage("OnMouseDown");
        Engine.Frame();
        Input.mousePosition = camera.WorldToScreenPoint(new Vector3(x + dx, y + dy, 0));
        piece.gameObject.SendMessage("OnMouseUp");
        return "";
    }

    // Runs frames until the board is back in move or the game has ended (then a little more, so
    // the last cascade lands); a board that waits for its Start button or the pause is given two
    // seconds.
    public void Settle()
    {
        for (float t = 0; t < 30; t += Engine.FrameTime)
        {
            Engine.Frame();
            Board board = UnityEngine.Object.FindObjectOfType<Board>();
            if (quit || board == null) return;
            if (board.currentState == GameState.win || board.currentState == GameState.lose)
            {
                Engine.Run(5);
                return;
            }
            if (board.currentState == GameState.pause ? t >= 2 : board.currentState != GameState.wait) return;
        }
    }

    static T Find<T>(string name) where T : Component
    {
        GameObject go = GameObject.Find(name);
        return go == null ? null : go.GetComponent<T>();
    }

    public string Screen()
    {
        var screen = new StringBuilder("== " + SceneManager.GetActiveScene().name + " ==\n");
        Board board = UnityEngine.Object.FindObjectOfType<Board>();
        if (board == null || board.allSushi == null)
        {
            screen.Append("buttons:");
            foreach (Button button in UnityEngine.Object.FindObjectsOfType<Button>())
            {
                TextMeshProUGUI number = button.GetComponent<LevelSelect>() == null ? null : button.transform.GetChild(0).GetComponent<TextMeshProUGUI>();
                string shown = number == null ? "" : number.enabled ? " (" + number.text + ")" : " (locked)";
                screen.Append(" " + button.name + shown);
            }
            screen.Append("\n");
        }
        else
        {
            screen.Append(Board(board));
            Image bar = Find<Image>("ScoreBar");
            string counter = (Find<TextMeshProUGUI>("MovesLabel") != null ? "moves " : "time ") + Find<TextMeshProUGUI>("Counter").text;
            screen.Append($"score {Find<TextMeshProUGUI>("Score").text}, bar {Math.Round(bar.fillAmount * 100)}% | {counter}\n");
            GoalManager goals = UnityEngine.Object.FindObjectOfType<GoalManager>();
            screen.Append("goals:" + string.Concat(goals.currentGoals.Select(g => $" {g.thisSprite.name} {g.thisText.text}")) + "\n");
            string[] panels = { "GoalPanel", "PausePanel", "WinPanel", "LosePanel" };
            GameObject hint = GameObject.Find("Hint(Clone)");
            screen.Append($"board {board.currentState} | panels: {string.Join(" ", panels.Where(p => GameObject.Find(p) != null))}"
                + (hint == null ? "" : $" | hint at {Math.Round(hint.transform.position.x)},{Math.Round(hint.transform.position.y)}") + "\n");
        }
        screen.Append("sounds: " + string.Join(" ", AudioListener.heard) + (AudioListener.pause ? " (muted)" : "") + "\n");
        AudioListener.heard.Clear();
        return screen.ToString();
    }

    // One character a cell, top row first: a letter per kind (capital on a breakable tile),
    // = row bomb, + adjacent bomb, * sushi bomb, . an empty cell, a space a blank cell.
    static string Board(Board board)
    {
        var tiles = new HashSet<(int, int)>(Enumerable.Range(0, board.transform.childCount).Select(board.transform.GetChild).Where(t => t.GetComponent<SushiPieces>() == null).Select(Cell));
        var breakable = new HashSet<(int, int)>(UnityEngine.Object.FindObjectsOfType<BGTile>().Select(t => Cell(t.transform)));
        var text = new StringBuilder("   " + string.Concat(Enumerable.Range(0, board.width).Select(x => x % 10)) + "\n");
        var bombs = new List<string>();
        for (int y = board.height - 1; y >= 0; y--)
        {
            text.Append($"{y,2} ");
            for (int x = 0; x < board.width; x++)
            {
                GameObject piece = board.allSushi[x, y];
                SushiPieces sushi = piece == null ? null : piece.GetComponent<SushiPieces>();
                char kind = sushi == null ? ' ' : char.ToLower(piece.tag[0]);
                if (sushi != null && (sushi.isRowBomb || sushi.isAdjacentBomb || sushi.isSushiBomb))
                    bombs.Add($"{x},{y} {(sushi.isSushiBomb ? "sushi" : sushi.isRowBomb ? "row" : "adjacent")} {piece.tag}");
                text.Append(sushi == null ? (tiles.Contains((x, y)) ? '.' : ' ')
                    : sushi.isSushiBomb ? '*' : sushi.isRowBomb ? '=' : sushi.isAdjacentBomb ? '+'
                    : breakable.Contains((x, y)) ? char.ToUpper(kind) : kind);
            }
            text.Append("\n");
        }
        if (bombs.Count > 0) text.Append("bombs: " + string.Join(", ", bombs) + "\n");
        return text.ToString();
    }

    static (int, int) Cell(Transform t) => ((int)Math.Round(t.position.x), (int)Math.Round(t.position.y));
}
