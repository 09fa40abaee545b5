/*
 * Plays the stacking game through the shared Play helpers and checks what the scene shows after
 * each tap, click and wait. Slot(0) is always the moving box and Slot(1) the box it lands on, so
 * offsets, sizes and positions compare those two. Each test starts from cleared prefs and
 * leaderboards, loads the scenes, and drives frames with "wait 0.016". Checks then cover the start
 * screen, cutting and perfect drops, scoring, colours, the game-over tower and the game-over
 * buttons.
 */
using GooglePlayGames;
using GooglePlayGames.BasicApi;
using UnityEngine;
using Xunit;

public class GameTests : Play
{
    // After the start tap the box slides from x = -2 at 2 a second, a step of 1/30 a frame.
    const float STEP = 1 / 30f;

    /// <summary>
    /// The object shown as the finished tower once the game is over.
    /// </summary>
    static Transform Tower
    {
        get { return Game.towerObject.transform; }
    }

    // How far the moving box slides on X in one frame.
    static float StepOnX()
    {
        // Assumes one "wait 0.016" is exactly one frame, so the difference is a single frame's
        // step.
        float before = Offset(true);
        Run("wait 0.016");
        return Offset(true) - before;
    }

    [Fact]
    public void StartBuildsFourSlotsTintsTheBaseAndHidesTheMovingBoxUntilTheFirstTap()
    {
        PlayerPrefs.SetInt("Best", 3);
        StartGame();

        // Slots 1 to 3 stand 0.25 apart below z = 1: 0.75, 0.5 and 0.25.
        for (int i = 1; i < 4; i++)
        {
            AssertNear(1 - 0.25f * i, Position(Slot(i)).z);
        }
        // Slots 1 and 3 share a material while the moving slot 0 has its own, so it can take a new
        // colour.
        Assert.Same(Mat(Slot(3)), Mat(Slot(1)));
        Assert.NotSame(Mat(Slot(3)), Mat(Slot(0)));
        AssertNear(1, Game.stackSprite.transform.GetChild(1).GetComponent<Renderer>().material.GetColor("_TopColor").r);
        AssertNear(0.875f, Game.stackSprite.transform.GetChild(0).GetComponent<Renderer>().material.GetColor("_TopColor").r);
        Assert.Equal("magenta", Mat(GameObject.Find("Plane")).name);
        Assert.Equal("Best 3", Text("bestText"));
        // Before the first tap the moving box already waits at the start of its range, x = -2.
        AssertNear(-2, Position(Slot(0)).x);
        Assert.False(Slot(0).activeSelf);

        Run("tap");
        Assert.True(Slot(0).activeSelf);
        Assert.Null(GameObject.Find("startText"));
    }

    [Fact]
    public void CutKeepsTheOverlapDropsTheOverhangSinksTheTowerAndScores()
    {
        StartGame();
        Run("tap", "wait 0.75", "tap");
        // The 0.75 s wait comes to 46 frames, so the offset is -2 + 46/30 ≈ -0.467. The kept part
        // is then 0.533 wide and centred at -0.233. The dropped piece is 0.467 wide, centred at
        // -0.733 on the overhanging side.
        float offset = -2 + 46 * STEP;

        GameObject kept = Slot(1);
        GameObject piece = GameObject.Find("Brick(Clone)");
        AssertNear(1 + offset, Size(kept).x);
        AssertNear(offset / 2, Position(kept).x);
        AssertNear(-offset, Size(piece).x);
        AssertNear(offset / 2 - 0.5f, Position(piece).x);
        AssertNear(0, Position(piece).y);

        // After 0.3 s the kept box has sunk to z = 0.75, the height slot 1 had at the start.
        Run("wait 0.3");
        AssertNear(0.75f, Position(kept).z);
        Assert.Equal("1", Text("pointText"));
        // The next box slides on Y: over 6 frames its x holds and its y grows by 6/30.
        Vector3 next = Position(Slot(0));
        Run("wait 0.1");
        AssertNear(next.x, Position(Slot(0)).x);
        AssertNear(next.y - 6 * STEP, Position(Slot(0)).y);
    }

    [Fact]
    public void CutOnEitherSideOfEitherAxisKeepsTheBoxCoordinateOnTheOther()
    {
        StartGame();
        Run("tap");

        // A positive offset puts the overhang on the +x side. At 0.3 the kept box is 0.7 wide,
        // centred at 0.15, and the piece is centred at 0.15 + 0.5.
        float dx = DropAt(true, 0.3f);
        GameObject piece = Newest("Brick(Clone)");
        AssertNear(1 - dx, Size(Slot(1)).x);
        AssertNear(dx / 2, Position(Slot(1)).x);
        AssertNear(dx, Size(piece).x);
        AssertNear(dx / 2 + 0.5f, Position(piece).x);
        AssertNear(0, Position(piece).y);

        // The next cut is on Y, so the kept box narrows on Y only. It keeps the x centre from the
        // first cut, and the piece keeps the 1 - dx width.
        float dy = DropAt(false, -0.4f);
        piece = Newest("Brick(Clone)");
        AssertNear(1 + dy, Size(Slot(1)).y);
        AssertNear(dy / 2, Position(Slot(1)).y);
        AssertNear(dx / 2, Position(Slot(1)).x);
        AssertNear(-dy, Size(piece).y);
        AssertNear(1 - dx, Size(piece).x);
        AssertNear(dy / 2 - 0.5f, Position(piece).y);
        AssertNear(dx / 2, Position(piece).x);
    }

    [Fact]
    public void NarrowerBoxSlidesSlowerButNeverBelowHalfSpeedWithAFixedRange()
    {
        StartGame();
        Run("tap");

        // A -0.2 cut leaves a width near 0.8. The box then starts at -1.6 and steps 1.6/60 ≈ 0.027
        // a frame, so range and speed both scale with the width.
        DropAt(true, -0.2f);
        DropAt(false, 0);
        float width = Size(Slot(0)).x;
        AssertNear(-2 * width, Offset(true));
        AssertNear(2 * width / 60, StepOnX());

        // A further -0.6 cut leaves about 0.2. That would give -0.4 and 0.4/60, but the start
        // stays at -1 and the step at 1/60, which is half the full-width speed.
        DropAt(true, -0.6f);
        DropAt(false, 0);
        Assert.True(Size(Slot(0)).x < 0.5f);
        AssertNear(-1, Offset(true));
        AssertNear(1 / 60f, StepOnX());
    }

    [Fact]
    public void PerfectDropSnapsScoresAddsACoinAndShowsTheEffectForAboutTwentyFrames()
    {
        StartGame();
        // 0.98 s comes to 61 frames, an offset of about 0.033. That is inside a twentieth of the
        // unit-wide box, so the drop counts as perfect.
        Run("tap", "wait 0.98", "tap");

        AssertNear(0, Position(Slot(1)).x);
        Assert.Contains("sound: perfect", output.ToString());
        Assert.Equal("1", Text("coinText"));
        // A perfect drop cuts nothing, so no falling piece is made.
        Assert.Null(GameObject.Find("Brick(Clone)"));
        int frames = 1;
        // Counts frames until the effect object is gone, capped at 100 so a lingering effect fails
        // the range check instead of looping forever.
        for (; GameObject.Find("Effect(Clone)") != null && frames < 100; frames++)
        {
            Run("wait 0.016");
        }
        Assert.InRange(frames, 18, 21);
        Assert.Equal("2", Text("pointText"));
    }

    [Fact]
    public void DropWithinOneTwentiethOfTheBoxIsPerfectAndBeyondIsACut()
    {
        StartGame();
        Run("tap");

        // A perfect drop snaps onto the box below; a cut leaves the kept part half the offset off.
        DropAt(true, STEP);
        AssertNear(0, Position(Slot(1)).x - Position(Slot(2)).x);
        float dy = DropAt(false, 2 * STEP);
        AssertNear(dy / 2, Position(Slot(1)).y - Position(Slot(2)).y);
        float dx = DropAt(true, 2 * STEP);
        AssertNear(dx / 2, Position(Slot(1)).x - Position(Slot(2)).x);
        DropAt(false, STEP);
        AssertNear(0, Position(Slot(1)).y - Position(Slot(2)).y);
    }

    [Fact]
    public void ConsecutivePerfectsScoreAGrowingBonusThatACutResets()
    {
        StartGame();
        Run("tap");

        // Points go 0 → 2 → 5, a perfect worth 2 and then 3 in a row. A cut adds only 1 and resets
        // the run, so the next perfect is worth 2 again; coins count the three perfects.
        DropAt(true, 0);
        Assert.Equal("2", Text("pointText"));
        DropAt(false, 0);
        Assert.Equal("5", Text("pointText"));
        DropAt(true, 0.3f);
        Assert.Equal("6", Text("pointText"));
        DropAt(false, 0);
        Assert.Equal("8", Text("pointText"));
        Assert.Equal("3", Text("coinText"));
    }

    [Fact]
    public void ColourStepBouncesAtBothEnds()
    {
        StartGame();
        Run("tap");
        // Steps from 8: 9 turns back to 6, then down to 0, and -1 turns up to 2.
        float[] steps = { 6, 5, 4, 3, 2, 1, 0, 2, 3 };
        // The red channel is 1 - 0.5 × step / 8; slot 3 took step 6, giving 0.625.
        AssertNear(1 - 0.5f * steps[0] / 8, Mat(Slot(3)).GetColor("_Color").r);
        for (int i = 1; i < steps.Length; i++)
        {
            AssertNear(1 - 0.5f * steps[i] / 8, Mat(Slot(0)).GetColor("_Color").r);
            // Perfect drops alternate the slide axis so each new box takes the next colour step.
            DropAt(i % 2 == 1, 0);
        }
    }

    [Fact]
    public void MissEndsTheGameSavesTheScoreAndShowsTheTowerAfterASecondAndAHalf()
    {
        StartGame();
        Run("tap");
        // One perfect scores 2, then an immediate tap lands far from the box below and misses.
        DropAt(true, 0);
        Run("tap");

        Assert.Contains("sound: dead", output.ToString());
        Assert.Equal(2, PlayerPrefs.GetInt("Best"));
        Assert.Equal(2, PlayerPrefs.GetInt("Last"));
        // The missed box falls as a piece instead of vanishing.
        Assert.NotNull(GameObject.Find("Brick(Clone)"));
        // The replay button appears between 1.4 s and 1.6 s after the miss.
        Run("wait 1.4");
        Assert.Null(GameObject.Find("replayClick"));

        Run("wait 0.2");
        Assert.NotNull(GameObject.Find("replayClick"));
        Assert.True(Game.towerObject.activeInHierarchy);
        Assert.Equal(5, Tower.childCount);
        for (int i = 1; i < 5; i++)
        {
            AssertNear(i * 0.25f, Tower.GetChild(i).position.z);
        }
    }

    [Fact]
    public void BestAndLastAreOnlyRaised()
    {
        // A saved best of 10 beats the 2 just scored and stays; the last score of 1 is raised to
        // 2.
        PlayerPrefs.SetInt("Best", 10);
        PlayerPrefs.SetInt("Last", 1);
        StartGame();
        Run("tap");
        DropAt(true, 0);
        Run("tap");

        Assert.Equal(10, PlayerPrefs.GetInt("Best"));
        Assert.Equal(2, PlayerPrefs.GetInt("Last"));
    }

    [Fact]
    public void TowerOverFifteenPiecesIsScaledDownAndLowered()
    {
        StartGame();
        Run("tap");
        // Twelve perfects plus the final miss leave 16 tower pieces, one past the 15 that fit
        // unscaled.
        for (int i = 0; i < 12; i++)
        {
            DropAt(i % 2 == 0, 0);
        }
        Run("tap", "wait 1.6");

        Assert.Equal(16, Tower.childCount);
        // With 16 pieces the tower scales by 15/16, and each piece's 0.25 height shrinks by the
        // same factor.
        AssertNear(15 / 16f, Tower.localScale.x);
        AssertNear(0.25f * 15 / 16, Size(Tower.GetChild(15).gameObject).z);
        AssertNear(0.125f - 0.5f, Game.stackSprite.transform.position.z);
    }

    [Fact]
    public void GameOverButtonsReplayGoHomeAndRate()
    {
        StartGame();
        // The first tap starts the game and the second misses at once; 1.6 s later the game-over
        // buttons exist.
        Run("tap", "tap", "wait 1.6", "click rateClick");
        Assert.Contains("Application.OpenURL https://play.google.com/store/apps/details?id=com.examplestudio.stack3d", output.ToString());

        // Replay returns to the pre-start state with its start text.
        Run("click replayClick");
        Assert.NotNull(GameObject.Find("startText"));

        Run("tap", "tap", "wait 1.6", "click homeClick");
        Assert.NotNull(GameObject.Find("Menu"));
    }

    [Fact]
    public void BoardPostsTheSavedLastScoreAndTheMenuTakesItAsBest()
    {
        // The game scores 2 here, below the saved 5. Last only rises, so the board posts 5, and
        // the menu then reads the leaderboard's 5 as its best.
        PlayerPrefs.SetInt("Last", 5);
        StartGame();
        Run("tap");
        DropAt(true, 0);
        Run("tap", "wait 1.6", "click boardClick");

        Assert.Equal(5, PlayGamesPlatform.leaderboards[GPGSIds.leaderboard_top_players]);
        Assert.Contains(GPGSIds.leaderboard_top_players + ": 1. local player 5", output.ToString());

        Run("click homeClick");
        Assert.Equal("Best 5", Text("pointText"));
    }

    [Fact]
    public void BoardSignsInFirstWhenNotSignedIn()
    {
        PlayerPrefs.SetInt("Last", 3);
        // Activating the platform and loading the game scene directly skips the menu, so nobody is
        // signed in yet.
        PlayGamesPlatform.InitializeInstance(new PlayGamesClientConfiguration.Builder().Build());
        PlayGamesPlatform.Activate();
        Program.Load("MainGame");
        Run("tap", "tap", "wait 1.6", "click boardClick");

        Assert.True(PlayGamesPlatform.Instance.IsAuthenticated());
        Assert.Equal(3, PlayGamesPlatform.leaderboards[GPGSIds.leaderboard_top_players]);
    }

    [Fact]
    public void TrashDestroysAFallingPiece()
    {
        StartGame();
        // The piece cut off here falls away from the tower.
        Run("tap", "wait 0.75", "tap");
        GameObject piece = GameObject.Find("Brick(Clone)");

        // Within a second the falling piece is destroyed and leaves the engine's object list.
        Run("wait 1");
        Assert.DoesNotContain(piece, Engine.objects);
    }
}
