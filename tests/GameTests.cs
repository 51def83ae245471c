using UnityEngine;
using Xunit;

// Input and Time are static, so the tests stay in this one class and run one at a time; each builds
// a new scene. Frames of .25 s keep the times exact.
public class GameTests
{
    private static void frames(float seconds, int x, int y, bool held)
    {
        for (var t = 0f; t < seconds; t += .25f)
            Engine.Frame(.25f, new Vector3(x, y, 0), held);
    }

    // On the straight piece alone the pointer in the middle survives; x .8 (170) is a wall.
    private static State holdToStart()
    {
        var state = Program.Build();
        state.world.spriteInfos = new[] { Program.Piece(2, 2) };
        frames(.25f, 90, 50, false);
        frames(.25f, 90, 50, true);
        return state;
    }

    private static State crashAfterTwoSeconds()
    {
        var state = holdToStart();
        frames(1.25f, 90, 50, true);
        frames(2, 90, 50, true);
        frames(.25f, 170, 50, true);
        return state;
    }

    [Fact]
    public void MainMenuShowsAtStartAndAClickGoesToHoldToStart()
    {
        var state = Program.Build();
        frames(.25f, 90, 50, false);
        Assert.Equal("Main menu", Program.View(state));
        frames(.25f, 90, 50, true);
        Assert.Equal("Hold to start", Program.View(state));
    }

    [Fact]
    public void HoldingStillInTheCorridorCountsDownToTheRun()
    {
        var state = holdToStart();
        frames(.5f, 90, 50, true);
        Assert.Equal("Hold to start 0.5 sec", Program.View(state));
        frames(.25f, 90, 50, false);
        Assert.Equal("Hold to start", Program.View(state));
        frames(.5f, 90, 50, true);
        Assert.Equal("Hold to start 0.5 sec", Program.View(state));
        frames(2, 170, 50, true);
        Assert.Equal("Hold to start 1.0 sec", Program.View(state));
        frames(1.5f, 90, 50, true);
        Assert.StartsWith("Run", Program.View(state));
    }

    [Fact]
    public void RunScoreGrowsFivePercentASecond()
    {
        var state = holdToStart();
        frames(1.25f, 90, 50, true);
        Assert.Equal("Run", Program.View(state));
        frames(10, 90, 50, true);
        Assert.Equal("Run 62 pts", Program.View(state));
    }

    [Fact]
    public void TouchingAWallEndsTheRunAndTheEndScreenLeaves()
    {
        var state = crashAfterTwoSeconds();
        Assert.Equal("End 10 pts", Program.View(state));
        var crashedAt = state.finger.transform.localPosition;
        frames(.25f, 90, 50, false);
        frames(.25f, 120, 50, true);
        Assert.Equal("End 10 pts", Program.View(state));
        Assert.Equal(crashedAt, state.finger.transform.localPosition);
        frames(.25f, 120, 50, false);
        frames(.25f, 120, 50, true);
        Assert.Equal("Hold to start", Program.View(state));

        state = crashAfterTwoSeconds();
        frames(5, 90, 50, false);
        Assert.Equal("End 10 pts", Program.View(state));
        frames(.25f, 90, 50, false);
        Assert.Equal("Hold to start", Program.View(state));
    }

    [Fact]
    public void TrackStacksPiecesByTheirEdgesAndScrollsOnePieceDown()
    {
        var state = Program.Build();
        var world = state.world;
        // Each fits one bottom, so the track runs 2 to 1, 1 to 2, 2 to 1; at a piece's bottom row,
        // x -.6 is open only in the left lane.
        world.spriteInfos = new[] { Program.Piece(1, 2), Program.Piece(2, 1) };
        frames(.25f, 90, 50, false);
        Assert.True(world.GetHit(new Vector3(-.6f, .05f, 0)));
        Assert.False(world.GetHit(new Vector3(-.6f, 1.05f, 0)));
        Assert.True(world.GetHit(new Vector3(-.6f, 2.05f, 0)));
        world.SetSpeed(1);
        Engine.Frame(1.01f, new Vector3(90, 50, 0), false);
        Assert.False(world.GetHit(new Vector3(-.6f, .05f, 0)));
        Assert.True(world.GetHit(new Vector3(-.6f, 1.05f, 0)));
    }

    [Fact]
    public void PointerHitsAWallNearerThanItsRadius()
    {
        // The straight corridor's right wall starts at x .4.
        var state = holdToStart();
        frames(.25f, 120, 50, true);
        Assert.False(state.finger.Hitting);
        frames(.25f, 125, 50, true);
        Assert.True(state.finger.Hitting);
    }

    [Fact]
    public void FastDragAcrossAThinWallHits()
    {
        var state = Program.Build();
        var piece = Program.Piece(2, 2);
        for (var x = 0; x < 40; x++)
            piece.sprite.texture.SetPixel(x, 11, new Color(0, 0, 0));
        state.world.spriteInfos = new[] { piece };
        // From y .4 to y .8 in one frame: the wall at y .55 lies between the two ends' rings.
        frames(.25f, 90, 30, true);
        frames(.25f, 90, 70, true);
        Assert.True(state.finger.Hitting);
    }
}
