/*
 * Tests for menus, level select, end-of-level panels, timer and sound. They run through the `Game`
 * base class: `Load` or `Play` opens a scene, `player.Do` sends text commands (clicks, waits,
 * swipes), and `Layout` places tiles before a swipe. Assertions read live scene state through the
 * helper properties below and through the shared `AudioListener.heard` list. Several tests depend
 * on the scene build order given in the comment above the class.
 */
using System.Linq;
using TMPro;
using UnityEngine;
using UnityEngine.SceneManagement;
using UnityEngine.UI;
using Xunit;

// Build order: MainMenu, LevelSelect, Level_0, Level_1 (timed, 60 seconds).
public class MenuTests : Game
{
    /// <summary>
    /// Re-read on every access, so an assertion made right after a click sees the scene that click
    /// loaded.
    /// </summary>
    static string Scene => SceneManager.GetActiveScene().name;
    /// <summary>
    /// Looks up the object by name each time and returns its current text, so it fails if the
    /// active scene has no `Counter`.
    /// </summary>
    static string Counter => GameObject.Find("Counter").GetComponent<TextMeshProUGUI>().text;
    /// <summary>
    /// Treats the button's first child as the label that shows its level number.
    /// </summary>
    static TextMeshProUGUI Number(Button button) => button.transform.GetChild(0).GetComponent<TextMeshProUGUI>();

    [Fact]
    public void AudioManagerPlaysThemeAndOutlivesSceneLoads()
    {
        Load("MainMenu");
        AudioManager first = Find<AudioManager>();
        Assert.Equal("Theme", Sounds());
        player.Do("click Play");
        // `Single` throws if the new scene brought a second `AudioManager`, and `Same` checks that
        // the one left is the original.
        Assert.Same(first, UnityEngine.Object.FindObjectsOfType<AudioManager>().Single());
        Assert.True(first.sounds.First(s => s.name == "Theme").source.isPlaying);
    }

    [Fact]
    public void MenuButtonsLoadTheirScenes()
    {
        Load("MainMenu");
        player.Do("click Levels");
        Assert.Equal("LevelSelect", Scene);
        player.Do("click Menu");
        Assert.Equal("MainMenu", Scene);
        player.Do("click Play");
        Assert.Equal("Level_0", Scene);
        player.Do("click Pause");
        player.Do("click Menu");
        Assert.Equal("MainMenu", Scene);
        player.Do("click Quit");
        // Quit is recorded on `player.quit`, so the run keeps going and the flag can be checked.
        Assert.True(player.quit);
    }

    [Fact]
    public void LosePanelRetriesOrGoesOnButNotPastTheLastScene()
    {
        // A one-second timer with a two-second wait loses `Level_0`, so `Next` on the lose panel
        // is tested from a non-final level.
        Play("Level_0", () => Find<EndGameManager>().requirements = new EndGameRequirements { gameType = GameType.Timer, counterValue = 1 });
        player.Do("wait 2");
        player.Do("click Next");
        Assert.Equal("Level_1", Scene);
        player.Do("click Start");
        Layout("0,0 t", "1,0 t", "2,1 t");
        player.Do("swipe 2 1 down");
        player.Do("wait 61");
        Assert.NotNull(GameObject.Find("LosePanel"));
        // `Level_1` is the last level, so `Next` has nowhere to go and the lose panel stays open.
        player.Do("click Next");
        Assert.NotNull(GameObject.Find("LosePanel"));
        player.Do("click Retry");
        // Retry reloads the same level with the full 60-second timer.
        Assert.Equal(("Level_1", "60"), (Scene, Counter));
        Assert.NotNull(GameObject.Find("GoalPanel"));
        // The level's goals start again from zero.
        Assert.Equal(0, Find<GoalManager>().levelGoals[0].numberCollected);
    }

    [Fact]
    public void LockedLevelHidesItsNumberAndTakesNoClick()
    {
        Load("LevelSelect");
        Button open = GameObject.Find("Level1").GetComponent<Button>(), locked = GameObject.Find("Level2").GetComponent<Button>();
        Assert.Equal(("LevelOpen", "1", true), (open.GetComponent<Image>().sprite.name, Number(open).text, Number(open).enabled));
        Assert.Equal(("LevelLocked", false), (locked.GetComponent<Image>().sprite.name, Number(locked).enabled));
        // `player.Do` returns a message instead of clicking when the target is not clickable.
        Assert.Equal("Level2 can't be clicked here", player.Do("click Level2"));
        player.Do("click Level1");
        Assert.Equal("Level_0", Scene);
    }

    [Fact]
    public void TimerCountsDownWarnsAndLoses()
    {
        Play("Level_1", () => Find<EndGameManager>().requirements.counterValue = 6);
        player.Do("wait 2.5");
        // Starting from 6, 2.5 seconds leaves 3 or 4 depending on how the display rounds within
        // the frame.
        Assert.InRange(int.Parse(Counter), 3, 4);
        player.Do("wait 5");
        // 7.5 seconds in total is past 6, so the timer has reached zero and the board is in the
        // lose state.
        Assert.Equal(("0", GameState.lose), (Counter, Board.currentState));
        // Timer at half (3), then at every second from a third (2) down.
        Assert.Equal("Timer Timer Timer Timer Lose", string.Join(" ", AudioListener.heard.Where(s => s != "Hint")));
    }

    [Fact]
    public void MuteTogglesAllSound()
    {
        Load("MainMenu");
        player.Do("click Mute");
        player.Do("click Play");
        player.Do("click Start");
        Layout("1,0 s", "2,1 s");
        AudioListener.heard.Clear();
        player.Do("swipe 2 1 down");
        // Scoring still works while muted; only the sound is suppressed.
        Assert.Equal(30, Find<ScoringSystem>().ScoreThis);
        Assert.Equal("", Sounds());
        player.Do("click Pause");
        player.Do("click Menu");
        player.Do("click Mute");
        // A second Mute click turns sound back on.
        Assert.False(AudioListener.pause);
    }

    [Fact]
    public void WinPanelNextGoesOnAndWrapsToTheFirstScene()
    {
        // With nothing needed, the first match wins each level.
        foreach (Level level in scenes.world.Levels) level.levelGoals.ForEach(g => g.numberNeeded = 0);
        Play();
        // `Next` goes from `Level_0` to `Level_1`, then wraps from the last level to `MainMenu`.
        foreach (string scene in new[] { "Level_1", "MainMenu" })
        {
            Layout("1,0 s", "2,1 s");
            player.Do("swipe 2 1 down");
            player.Do("click Next");
            Assert.Equal(scene, Scene);
            player.Do("click Start");
        }
    }
}
