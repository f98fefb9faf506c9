// Plays the example's scenes the way the start does, for the tests.
using System;
using System.Linq;
using UnityEngine;
using UnityEngine.SceneManagement;
using Xunit;

[assembly: CollectionBehavior(DisableTestParallelization = true)]

public abstract class Game : IDisposable
{
    protected readonly Scenes scenes;
    protected readonly Player player;

    protected Game()
    {
        Engine.Reset();
        UnityEngine.Random.InitState(7);
        scenes = new Scenes();
        player = new Player();
    }

    public void Dispose() => Engine.Reset();

    protected static T Find<T>() where T : UnityEngine.Object => UnityEngine.Object.FindObjectOfType<T>();
    protected static Board Board => Find<Board>();

    // Loads a scene; change runs before its first frame, as the scene file's values would.
    protected void Load(string scene, Action change = null)
    {
        SceneManager.LoadScene(scene);
        change?.Invoke();
        player.Settle();
    }

    // Loads a level and presses Start.
    protected Board Play(string scene = "Level_0", Action change = null)
    {
        Load(scene, change);
        player.Do("click Start");
        AudioListener.heard.Clear();
        return Board;
    }

    // Lays out the kinds: a pattern with no line and no move, then the given cells ("x,y kind").
    protected static void Layout(params string[] cells)
    {
        Board board = Board;
        for (int x = 0; x < board.width; x++)
            for (int y = 0; y < board.height; y++)
                if (board.allSushi[x, y] != null) board.allSushi[x, y].tag = Scenes.Kinds[(x + 2 * y) % 5];
        foreach (string cell in cells)
        {
            string[] parts = cell.Split(',', ' ');
            board.allSushi[int.Parse(parts[0]), int.Parse(parts[1])].tag = Scenes.Kinds.First(k => k[0] == char.ToUpper(parts[2][0]));
        }
    }

    protected static string Sounds() => string.Join(" ", AudioListener.heard);
}
