using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Reflection;
using UnityEngine;
using UnityEngine.SceneManagement;
using Xunit;
using Object = UnityEngine.Object;

// The engine stand-in is static state, so the tests run one at a time.
[assembly: CollectionBehavior(DisableTestParallelization = true)]

/// <summary>
/// Each job of the game played through the example's scenes and commands, then the rules they
/// rest on.
/// </summary>
public class GameTests
{
    /// <summary>
    /// Both the in-memory prefs and the PlayerPrefs.txt file are cleared, so no level, money or
    /// record leaks from one test into the next. The time scale is put back because the pause and
    /// Destroyer tests change it. Seed 7 makes the random parts of a round come out the same on
    /// every run.
    /// </summary>
    public GameTests()
    {
        PlayerPrefs.DeleteAll();
        File.Delete("PlayerPrefs.txt");
        Time.timeScale = 1;
        Random.InitState(7);
        Program.Start();
    }

    static GameController Game
    {
        get { return GameController.Instance; }
    }

    /// <summary>
    /// Commands run strictly in the order given, each one finishing before the next starts.
    /// </summary>
    static void Run(params string[] commands)
    {
        foreach (string command in commands)
        {
            Program.Command(command);
        }
    }

    /// <summary>
    /// From the menu to the hill, for a player of the given level.
    /// </summary>
    static void Open(int level, int mode)
    {
        PlayerPrefs.SetInt("Lvl", level);
        Program.Start();
        Run("mode " + mode, "play");
    }

    /// <summary>
    /// A whole jump, from the countdown to the leaderboard.
    /// </summary>
    static void Round(System.Action atTakeOff = null)
    {
        Run("wait 10.1", "enter FlyStart", "wait 1", "jump");
        atTakeOff?.Invoke();
        Run("enter Fly", "wait 1", "enter FlyEnd", "wait 1", "land", "enter Ground", "enter UnderGround", "wait 4.1");
    }

    /// <summary>
    /// This finds only non-public instance methods. A public or static name gives null here and
    /// fails with NullReferenceException, and overloaded names throw AmbiguousMatchException.
    /// </summary>
    static void Call(object target, string method, params object[] arguments)
    {
        target.GetType().GetMethod(method, BindingFlags.Instance | BindingFlags.NonPublic).Invoke(target, arguments);
    }

    [Fact]
    public void MenuLocksFollowTheLevelAndThePickedModeReachesTheHill()
    {
        Open(2, 1);
        Run("wait 0.1");
        Assert.Equal(1, Game.Mode);
        // Level 2 in mode 1 gives a tournament of three rounds.
        Assert.Equal(3, Game.RoundMax);

        // A new SceneSwaper called from the hill leads back to build index 0. At level 2 the menu
        // there shows Champ and hides Cup, and at level 5 Champ is hidden as well.
        new GameObject("Swaper", typeof(SceneSwaper)).GetComponent<SceneSwaper>().NextScene();
        Assert.Equal(0, SceneManager.GetActiveScene().buildIndex);
        PlayMenuManager menu = Object.FindObjectOfType<PlayMenuManager>();
        Assert.False(menu.Cup.activeSelf);
        Assert.True(menu.Champ.activeSelf);

        PlayerPrefs.SetInt("Lvl", 5);
        Program.Start();
        Assert.False(Object.FindObjectOfType<PlayMenuManager>().Champ.activeSelf);
    }

    [Fact]
    public void PracticeRoundRunsFromCountdownToScore()
    {
        Open(1, 0);
        // The countdown ends between 9.9 and 10.1 seconds. Ride is still false at 9.9 and true
        // after 10.1.
        Run("wait 9.9");
        Assert.False(Game.Ride);
        Run("wait 0.2");
        Assert.True(Game.Ride);

        // Pitched down the slope, as the ground alignment leaves the skier at take-off.
        Round(() => MoveControl.Instance.transform.eulerAngles = new Vector3(20, 0, 0));
        // The x part of the cross product is f.y·d.z − f.z·d.y. It is zero only when forward and
        // Direction point the same way in the y–z plane, for example (0,0,1) against (0,0,1). So
        // the 20° pitch set at take-off must be gone by the end of the round.
        Vector3 facing = Vector3.Cross(MoveControl.Instance.transform.forward, MoveControl.Instance.Direction);
        Assert.InRange(facing.x, -0.001f, 0.001f);
        Assert.True(Game.ClickDoneJump);
        Assert.True(Game.ClickDoneDown);
        Assert.True(Game.ScoresScreen.activeSelf);
        Assert.Equal(3, Game.JudgeMark.Count);
        Assert.True(Game.Score > 0);
    }

    [Fact]
    public void LeaderboardPlacesThePlayerAmongRivals()
    {
        Open(2, 1);
        Round();

        // Rows are sorted by the number they display. Those numbers must run 1, 2, 3… with no
        // gaps, and totals must not rise going down the list. If no row is named "You", FindIndex
        // gives −1, so place becomes 0.
        List<ScoresList> rows = Object.FindObjectsOfType<ScoresList>().OrderBy(r => int.Parse(r.Position.text)).ToList();
        Assert.InRange(rows.Count, 40, 50);
        for (int i = 0; i < rows.Count; i++)
        {
            Assert.Equal(i + 1, int.Parse(rows[i].Position.text));
            Assert.True(i == 0 || rows[i - 1].TotalValue >= rows[i].TotalValue);
        }
        Assert.All(rows.Where(r => r.Name.text != "You"), r => Assert.NotNull(r.Flag.sprite));
        int place = rows.FindIndex(r => r.Name.text == "You") + 1;
        Assert.Equal(place, Game.PlayerPlace);
        Assert.Equal(place > Game.PassNumber, Game.DropOut);
    }

    [Fact]
    public void ResultsPayOnceAndAreReadBack()
    {
        Open(1, 0);
        Round();
        Run("results");
        ResultControl result = Object.FindObjectOfType<ResultControl>();
        // The Exp text shows the score cut down to an integer, for example 87.6 shows as "87".
        Assert.Equal(((int)Game.Score).ToString(), result.Exp.text);
        Assert.Equal(10, PlayerSetup.Instance.Money_value);
        // The saved file stores a key and its value separated by a tab.
        Assert.Contains("Money\t10", File.ReadAllText("PlayerPrefs.txt"));
        string record = Game.Distance.ToString("00.##");
        Assert.Equal(record, PlayerPrefs.GetString("Trace1Distance"));
        // A second SetTrophyGame call for the same trace must leave the stored distance record
        // unchanged.
        TropyManager.Instance.SetTrophyGame("Trace1", "1", "1");
        Assert.Equal(record, PlayerPrefs.GetString("Trace1Distance"));
        Assert.Equal((int)Game.Score, (PlayerSetup.Instance.Lvl_value - 1) * 100 + PlayerSetup.Instance.Exp_value);

        // Level, experience and money must come back the same after Program.Start, which shows
        // they are read from the saved prefs.
        int level = PlayerSetup.Instance.Lvl_value;
        int experience = PlayerSetup.Instance.Exp_value;
        Program.Start();
        Assert.Equal(level, PlayerSetup.Instance.Lvl_value);
        Assert.Equal(experience, PlayerSetup.Instance.Exp_value);
        Assert.Equal(10, PlayerSetup.Instance.Money_value);
    }

    [Fact]
    public void TournamentRoundsPassWinOrDropOut()
    {
        Open(2, 1);
        Round();
        // Place and DropOut are forced here so the pass result does not depend on how the random
        // rivals scored.
        Game.PlayerPlace = 1;
        Game.DropOut = false;
        Run("results");
        ResultControl result = Object.FindObjectOfType<ResultControl>();
        Assert.Equal("You Pass", result.WinorLose.text);
        Assert.True(Game.NextButton.activeSelf);

        Run("next");
        // Moving to round 2 sets PassNumber to 8 and LowScore to 90, puts Distance back to
        // StartDistance, and clears the judge marks and flight time left from round 1.
        Assert.Equal(2, Game.RoundNumber);
        Assert.Equal(8, Game.PassNumber);
        Assert.Equal(90, Game.LowScore);
        Assert.Equal(Game.StartDistance, Game.Distance);
        Assert.Empty(Game.JudgeMark);
        Assert.Equal(0, Game.TimeFly);
        Round();
        Assert.Equal(3, Game.JudgeMark.Count);

        // In the last round, place 3 wins and place 4 drops out. Reset is called again after each
        // change so the text is worked out again from the game state.
        Game.RoundNumber = Game.RoundMax;
        Game.PlayerPlace = 3;
        result.Reset();
        Assert.Equal("You Win!", result.WinorLose.text);
        Assert.False(Game.NextButton.activeSelf);
        Game.PlayerPlace = 4;
        result.Reset();
        Assert.Equal("Drop out", result.WinorLose.text);

        // In an earlier round, DropOut alone gives "Drop out" and hides the next button.
        Game.RoundNumber = 1;
        Game.PlayerPlace = Game.PassNumber + 1;
        Game.DropOut = true;
        result.Reset();
        Assert.Equal("Drop out", result.WinorLose.text);
        Assert.False(Game.NextButton.activeSelf);
    }

    [Fact]
    public void PauseKeepsSlowMotion()
    {
        Open(1, 0);
        // Pausing in mid-flight stops time but leaves the soundtrack playing. Resuming gives back
        // the flight's 0.6 slow motion, not 1.
        Run("wait 10.1", "enter FlyStart", "wait 1", "jump", "enter Fly", "pause");
        Assert.Equal(0, Time.timeScale);
        Assert.True(Game.PauseScreen.activeSelf);
        Assert.True(Game.SndSoundtrack.isPlaying);

        Run("resume");
        Assert.Equal(0.6f, Time.timeScale);
        Assert.False(Game.PauseScreen.activeSelf);
        Assert.True(Game.SndWInd.isPlaying);
    }

    [Fact]
    public void ReplayAndMenuSaveFirst()
    {
        Open(1, 0);
        Run("wait 1");
        PlayerSetup.Instance.Money_value = 5;
        GameController before = Game;
        // Both replay and menu must write money to the prefs before the scene changes. Replay
        // reloads build index 1 with a new GameController.
        Run("pause", "replay");
        Assert.Equal(1, SceneManager.GetActiveScene().buildIndex);
        Assert.NotSame(before, Game);
        Assert.Equal(5, PlayerPrefs.GetInt("Money"));

        PlayerSetup.Instance.Money_value = 7;
        Run("pause", "menu");
        Assert.Equal(0, SceneManager.GetActiveScene().buildIndex);
        Assert.Equal(7, PlayerPrefs.GetInt("Money"));
    }

    [Fact]
    public void DestroyerCountsScaledTimeUnlessToldAndInitPrefabSpawns()
    {
        // The constructor's Program.Start, run after earlier starts, must still leave just one
        // PlayerSetup.
        Assert.Single(Object.FindObjectsOfType<PlayerSetup>());

        var scaled = new GameObject("Scaled", typeof(Destroyer));
        var unscaled = new GameObject("Unscaled", typeof(Destroyer));
        unscaled.GetComponent<Destroyer>().IsUnscaledTimer = true;
        // With time stopped, only the Destroyer that counts unscaled time runs out within 1.1 s.
        // The scaled one goes only once time runs again. The == null checks rely on destroyed
        // objects comparing equal to null.
        Time.timeScale = 0;
        Program.Wait(1.1f);
        Assert.True(unscaled == null);
        Assert.False(scaled == null);
        Time.timeScale = 1;
        Program.Wait(1.1f);
        Assert.True(scaled == null);
    }

    [Fact]
    public void FailedLandingWhileTheCircleIsLarge()
    {
        Open(1, 0);
        // Landing 0.1 s after FlyEnd leaves PercentSuccessDown at 100 and sets the animator State
        // to 6.
        Run("wait 10.1", "enter FlyStart", "wait 1", "jump", "enter Fly", "enter FlyEnd", "wait 0.1", "land");
        Assert.Equal(100, Game.PercentSuccessDown);
        Assert.Equal(6, MoveControl.Instance.anim.GetInteger("State"));
    }

    [Fact]
    public void WindArrowAndBalanceCircleRules()
    {
        Open(1, 0);
        Run("wait 0.1");
        // Program.Set writes the private RotationArrow. At 90° with wind 10, the direction is 1,
        // the arrow is white and WindValue becomes 4. At 120° the direction is −1 and the arrow
        // turns red.
        Program.Set(Game, "RotationArrow", 90f);
        Game.WindValue = 10;
        Game.CheckArrow();
        Assert.Equal(1, Game.windDirection);
        Assert.Equal(Color.white, Game.WindArrowImage.color);
        Assert.Equal(4, Game.WindValue);
        Program.Set(Game, "RotationArrow", 120f);
        Game.CheckArrow();
        Assert.Equal(-1, Game.windDirection);
        Assert.Equal(Color.red, Game.WindArrowImage.color);

        // A circle angle of 20 asks for a left push and 300 asks for a right push. At 15 neither
        // is asked, so small tilts are let through.
        Game.RotationCircle = 20;
        Game.CheckCircle();
        Assert.True(Game.Need2PushLeft);
        Assert.Equal(Color.red, Game.LeftStrip.color);
        Assert.Equal(Color.white, Game.RightStrip.color);
        Game.RotationCircle = 300;
        Game.CheckCircle();
        Assert.False(Game.Need2PushLeft);
        Assert.True(Game.Need2PushRight);
        Game.RotationCircle = 15;
        Game.CheckCircle();
        Assert.False(Game.Need2PushLeft || Game.Need2PushRight);
    }

    [Fact]
    public void JudgesLowestAndHighestMarksAreDropped()
    {
        Open(1, 0);
        // One copy of each extreme goes, the first one found. 3,1,5,1,5 loses a 1 to give 3,5,1,5,
        // then loses a 5 to give 3,1,5.
        var marks = new List<float> { 3, 1, 5, 1, 5 };
        Call(Game, "Cutmin", marks);
        Call(Game, "Cutmax", marks);
        Assert.Equal(new List<float> { 3, 1, 5 }, marks);
    }

    [Fact]
    public void EachLevelTakesItsNeedOffTheExperience()
    {
        // 350 experience climbs two levels using up 300 of it, which leaves level 3 with 50. Level
        // 3's bar fills against 300, so 50/300.
        PlayerSetup.Instance.Exp_value = 350;
        PlayerSetup.Instance.UpdateBar();
        Assert.Equal(3, PlayerSetup.Instance.Lvl_value);
        Assert.Equal(50, PlayerSetup.Instance.Exp_value);
        Assert.Equal(50 / 300f, PlayerSetup.Instance.ExpBar.fillAmount);
    }
}
