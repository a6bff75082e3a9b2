/*
 * Plays the game without a screen through the same scene builder and Program.Step input lines as
 * the console start, then checks component fields found with Program.Find. Engine, Input,
 * PlayerPrefs and the total score are static and outlive a test, so the constructor resets them
 * and parallel test runs are switched off. Passing null as the scene keeps feeding lines to the
 * scene already loaded.
 */
using System.Linq;
using UnityEngine;
using UnityEngine.UI;
using Xunit;

[assembly: CollectionBehavior(DisableTestParallelization = true)]

// Each test loads a scene through the start's own builder and plays it with the start's input words.
public class GameTests
{
    public GameTests()
    {
        PlayerPrefs.DeleteAll();
        TotalScoreS.totalScore = 0;
        // Frames clear the one-frame presses but not held or the axes, which an earlier test may
        // have left set.
        Input.held[0] = false;
        Input.axes.Clear();
        Engine.quit = false;
        Engine.build = Scenes.Build;
    }

    static void Play(string scene, params string[] lines)
    {
        if (scene != null) Engine.Load(scene);
        foreach (var line in lines) Program.Step(line);
    }

    static BallS Ball => Program.Find<BallS>();
    static CatcherS Catcher => Program.Find<CatcherS>();
    static StateHandlerS State => Program.Find<StateHandlerS>();
    /// <summary>
    /// Aims at (-3, 0), presses and releases over three frames, and the throw happens on the
    /// release.
    /// </summary>
    static readonly string[] Throw = { "mouse -3 0", "hold", "release" };

    [Fact]
    public void MainMenuButtonsLoadTheLevelAndCreditsAndQuit()
    {
        Play("MainMenu", "button startGame");
        Assert.Equal("Level1", Engine.scene);
        Play("MainMenu", "button showCredits");
        Assert.Equal("Credits", Engine.scene);
        Play("MainMenu", "button quitGame");
        Assert.True(Engine.quit);
    }

    [Fact]
    public void CreditsGoBackOnAClick()
    {
        Play("Credits", "click");
        Assert.Equal("MainMenu", Engine.scene);
    }

    [Fact]
    public void HoldingAimsAndReleasingThrows()
    {
        Play("Level1", "mouse -3 0", "hold");
        var arrow = Ball.lineRenderer;
        Assert.True(arrow.enabled);
        // The drag runs from the fruit at (-5, -1) to the pointer at (-3, 0), a vector of (2, 1),
        // and the release below gives three times that.
        Assert.Equal(new Vector3(-5, -1, -1), arrow.GetPosition(0));
        Assert.Equal(new Vector3(-3, 0, -1), arrow.GetPosition(1));
        Play(null, "release");
        Assert.Equal(new Vector2(6, 3), Ball.rb2d.velocity);
        Assert.Equal(1, Ball.rb2d.gravityScale);
        Assert.True(Ball.thrown);
        Assert.False(arrow.enabled);
        Assert.Equal("thrower free", Program.Find<ThrowerS>().GetComponent<SpriteRenderer>().sprite.name);
    }

    [Fact]
    public void ALongDragIsCappedAndAPointerBehindThrowsStraightUp()
    {
        Play("Level1", "mouse 5 -1", "hold");
        // A drag of 10 units is cut to maxArrowLen, and the last argument compares to four
        // decimals.
        Assert.Equal(-5 + BallS.maxArrowLen, Ball.lineRenderer.GetPosition(1).x, 4);
        Play(null, "release");
        Assert.Equal(new Vector2(10, 0), Ball.rb2d.velocity);
        // The pointer at x -8 is behind the fruit at x -5.
        Play("Level1", "mouse -8 1", "hold", "release");
        Assert.Equal(new Vector2(0, 6), Ball.rb2d.velocity);
    }

    [Fact]
    public void AFruitHittingTheGroundFromTheSideBreaksTurned()
    {
        Play("Level1", Throw);
        // At x 11 the fruit is past the ground's right edge at 10, so it meets the ground from the
        // side.
        Play(null, "move Fruit 11 -4", "touch Fruit Ground");
        // Instantiate appends to Engine.objects, so the newest object is the broken piece.
        var broken = Engine.objects.Last();
        Assert.Equal("broken watermelon", broken.GetComponent<SpriteRenderer>().sprite.name);
        Assert.Equal(new Vector3(11, -4, 0), broken.transform.position);
        Assert.Equal(90, broken.transform.eulerAngles.z);
        Assert.Equal(new Vector3(-5, -1, 0), Ball.transform.position);
        Assert.Equal(Vector2.zero, Ball.rb2d.velocity);
        Assert.Equal(0, Ball.rb2d.gravityScale);
        Assert.False(Ball.thrown);
        Assert.Equal(1, State.crushCount);
    }

    [Fact]
    public void AFruitFromAboveBreaksUprightAndAHeldOneDoesNotBreak()
    {
        Play("Level1", Throw);
        Play(null, "move Fruit 0 -3", "touch Fruit Ground");
        Assert.Equal(0, Engine.objects.Last().transform.eulerAngles.z);
        Play("Level1", Throw);
        // Each line runs a frame, so the hands hold the fruit before it meets the ground.
        Play(null, "touch Hands Fruit", "touch Fruit Ground");
        Assert.Equal(0, State.crushCount);
        Assert.True(Ball.thrown);
    }

    [Fact]
    public void TheCatcherWalksUpToMaxSpeedTurnsAtOnceAndStops()
    {
        // 0.2 s is 10 frames of walking.
        Play("Level1", "axis 1", "wait 0.2");
        Assert.Equal(3, Catcher.rb2d.velocity.x);
        Assert.True(Catcher.GetComponent<Animator>().GetBool("isWalking"));
        Play(null, "axis -1");
        // One frame after reversing, the velocity is already negative and the catcher is flipped.
        Assert.Equal(-0.6f, Catcher.rb2d.velocity.x, 4);
        Assert.Equal(-1, Catcher.transform.localScale.x);
        Play(null, "axis 0");
        Assert.Equal(0, Catcher.rb2d.velocity.x);
    }

    [Fact]
    public void TheCatcherJumpsOnlyWithItsFeetOnTheGround()
    {
        // The key takes one frame and the wait another. The stub has no gravity, so y keeps its 6
        // between the two attempts.
        Play("Level1", "touch Feet Ground", "key W", "wait 0.02");
        Assert.Equal(6, Catcher.rb2d.velocity.y);
        Play(null, "leave Feet Ground", "key W", "wait 0.02");
        Assert.Equal(6, Catcher.rb2d.velocity.y);
    }

    [Fact]
    public void TheHandsCatchAThrownFruitOnly()
    {
        Play("Level1", "touch Hands Fruit");
        Assert.False(Catcher.catched);
        // Leaving first makes the next touch a fresh Enter rather than a Stay.
        Play(null, "leave Hands Fruit");
        Play(null, Throw);
        Play(null, "touch Hands Fruit");
        Assert.True(Catcher.catched);
        Assert.Equal("RED", Catcher.catchedColor);
        Assert.True(Ball.rb2d.isKinematic);
        Assert.Same(Catcher.transform, Ball.transform.parent);
    }

    [Fact]
    public void AFruitDeliveredToTheBinOfItsColorScores()
    {
        Play("Level1", Throw);
        // The yellow bin does not take the red fruit, so the fruit stays caught.
        Play(null, "touch Hands Fruit", "move Catcher 8 -3", "touch Catcher YellowBin");
        Assert.True(Catcher.catched);
        Play(null, "move Catcher 6 -3", "touch Catcher RedBin");
        Assert.Equal(1, State.scoreCount);
        Assert.False(Catcher.catched);
        Assert.False(Ball.thrown);
        Assert.Null(Ball.transform.parent);
        Assert.Equal(new Vector3(-5, -1, 0), Ball.transform.position);
    }

    [Fact]
    public void ACatcherStandingAtTheBinDeliversAsItCatches()
    {
        // The bin contact stays open, so its Stay message reaches the catcher on the frame after
        // the catch.
        Play("Level1", "touch Catcher RedBin");
        Play(null, Throw);
        Play(null, "touch Hands Fruit", "wait 0.02");
        Assert.Equal(1, State.scoreCount);
    }

    [Fact]
    public void WhenTimeRunsOutThePanelShowsTheScoreAndAClickGoesOn()
    {
        Play("Level1", Throw);
        // 58 s is 2900 frames, short of the 60 s level time, and two more seconds reach it.
        Play(null, "touch Hands Fruit", "touch Catcher RedBin", "axis 1", "wait 58");
        Assert.False(State.midPanel.gameObject.activeSelf);
        Play(null, "wait 2");
        Assert.True(State.midPanel.gameObject.activeSelf);
        Assert.Equal(Vector2.zero, Catcher.rb2d.velocity);
        Assert.True(Ball.rb2d.isKinematic);
        Assert.Equal("Level Complete", State.panelCaption.text);
        Assert.Equal("Collected fruits: \t1\nWasted fruits: \t\t\t0\nLevel score: \t\t\t\t5\n\nTotal score: \t\t\t\t5", State.panelInnerText.text);
        Play(null, "click");
        Assert.Equal("Level2", Engine.scene);
    }

    [Theory]
    [InlineData("Level2", 0, 3, "Level Failed", "Level score: \t\t\t\t0")]
    [InlineData("Level5", 5, 0, "Level Complete", "Level score: \t\t\t\t25")]
    public void AFailedOrLastLevelEndsAtTheLeaderboard(string level, int delivered, int broken, string caption, string score)
    {
        Play(level);
        // The counts are set directly instead of being played.
        State.scoreCount = delivered;
        State.crushCount = broken;
        Play(null, "wait 60");
        Assert.Equal(caption, State.panelCaption.text);
        Assert.Contains(score, State.panelInnerText.text);
        Play(null, "click");
        Assert.Equal("Leaderboard", Engine.scene);
    }

    static string Enter(string name, int score)
    {
        TotalScoreS.totalScore = score;
        // Typing and Return each take a frame, and the board text is read afterwards.
        Play("Leaderboard", "type " + name, "key Return");
        return Program.Find<LeaderboardHandlerS>().leaderboardText.text;
    }

    [Fact]
    public void TheLeaderboardSavesTheRunTotalUnderAName()
    {
        Assert.Equal("1. ann (7)\n", Enter("ann", 7));
        Assert.Equal(0, TotalScoreS.totalScore);
        Assert.False(Program.Find<InputField>().gameObject.activeSelf);
        Play(null, "rclick");
        Assert.Equal("MainMenu", Engine.scene);
    }

    [Fact]
    public void TheLeaderboardRefusesDigitsKeepsBestScoresShowsSixAndClears()
    {
        Assert.Equal("\n\n\nYour name cannot start with a number", Enter("1ann", 7));
        Assert.Equal("", Program.Find<InputField>().text);
        Assert.True(Program.Find<InputField>().gameObject.activeSelf);
        Enter("ann", 7);
        // A lower score under the same name leaves the earlier 7.
        Assert.Equal("1. ann (7)\n", Enter("ann", 3));
        for (int i = 1; i <= 6; i++) Enter("p" + i, i);
        // Seven names are entered by now and only the best six show, so p1 is left out.
        Assert.Equal("1. ann (7)\n2. p6 (6)\n3. p5 (5)\n4. p4 (4)\n5. p3 (3)\n6. p2 (2)\n", Enter("p1", 1));
        // Entering the name "CLEAR ALL" empties the board.
        Enter("CLEAR ALL", 0);
        Assert.Equal("1. bob (2)\n", Enter("bob", 2));
    }
}
