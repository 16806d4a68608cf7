/*
 * Checks the game rules on their own and in the running game: team setup and balancing on a bare
 * GameManager, nested state changes in StateMachine, key and stick readings per player, and the
 * MathUtils helpers. The last test starts a two-player game with Play.ToGame, so interpolation
 * runs on a real frame time and the camera helpers use the main camera.
 */
using System.Collections.Generic;
using System.Linq;
using UnityEngine;
using Xunit;

/// <summary>The rules the jobs rest on: teams, the state machine, the keys per player and the
/// math helpers.</summary>
public class RuleTests
{
    [Fact]
    public void TeamsSkipZeroClampAndSortToAlternate()
    {
        GameManager game = new GameManager();
        for (int player = 1; player <= 4; player++)
        {
            game.AddPlayerToGame(player);
        }
        // The expected returns treat the second argument as a step that is clamped at one and
        // jumps over zero. Player 1 goes from 0 to 1 and stays there, and player 2 goes to -1 and
        // then straight to 1.
        Assert.Equal(1, game.SetPlayerTeam(1, 1));
        Assert.Equal(1, game.SetPlayerTeam(1, 1));
        Assert.Equal(-1, game.SetPlayerTeam(2, -1));
        Assert.Equal(1, game.SetPlayerTeam(2, 1));
        // Teams count as off because players 3 and 4 have no team yet.
        Assert.False(game.IsTeamsActivated());

        game.SetPlayerTeam(3, -1);
        game.SetPlayerTeam(4, 1);
        Assert.True(game.IsTeamsActivated());
        Assert.False(game.AreTeamsEven());

        // Player 4 steps from 1 over zero to -1, which leaves two players per team; sorting then
        // interleaves the teams.
        game.SetPlayerTeam(4, -1);
        Assert.True(game.AreTeamsEven());
        game.SortPlayersForTeamplay();
        Assert.Equal(new[] { 1, -1, 1, -1 }, game.ActivePlayers.Select(game.GetPlayersTeam));
    }

    [Fact]
    public void StateEnteredCanChangeStateAgain()
    {
        StateMachine machine = new StateMachine();
        List<string> seen = new List<string>();
        machine.OnProcessStateAndPhase += desc =>
        {
            seen.Add(desc.state + " " + desc.phase);
            // Changing state inside the INIT callback runs the DEINIT and INIT steps right away.
            // State 1 therefore never reaches PROGRESS, and the machine settles on state 2.
            if (desc.state == 1 && desc.phase == StateMachine.StateMachinePhase.INIT)
            {
                machine.ChangeState(2);
            }
        };
        machine.ChangeState(1);
        Assert.Equal(new[] { "0 DEINIT", "1 INIT", "1 DEINIT", "2 INIT" }, seen);
        Assert.Equal(2, machine.GetCurrentState());
        Assert.Equal(StateMachine.StateMachinePhase.PROGRESS, machine.GetCurrentPhase());
    }

    [Fact]
    public void EachPlayerHasItsKeysAndFullStickDeflection()
    {
        Play.Start();
        Engine.Hold("A", true);
        Engine.Hold("D", true);
        Engine.Hold("UpArrow", true);
        Engine.Hold("Keypad6", true);
        Engine.Hold("I", true);
        Engine.Hold("K", true);
        Engine.SetAxis("joistic2LeftAnalogHorizontal", 0.9f);
        Engine.SetAxis("joistic2LeftAnalogVertical", -1f);
        Assert.Equal(-1, ControlHelper.GetHorizontalKeyboardValue(1));
        Assert.Equal(0, ControlHelper.GetHorizontalKeyboardValue(2));
        Assert.Equal(1, ControlHelper.GetVerticalKeyboardValue(3));
        Assert.Equal(1, ControlHelper.GetHorizontalKeyboardValue(4));
        Assert.Equal(-1, ControlHelper.GetVerticalKeyboardValue(2));
        Assert.Equal(0, ControlHelper.GetHorizontalKeyboardValue(5));
        // Raw stick readings count only full deflection, so 0.9 gives 0 and -1 gives -1. The plain
        // value passes 0.9 through unchanged.
        Assert.Equal(0, ControlHelper.GetHorizontalJoypadRaw(2));
        Assert.Equal(-1, ControlHelper.GetVerticalJoypadRaw(2));
        Assert.Equal(0.9f, ControlHelper.GetHorizontalJoypadValue(2));
    }

    [Fact]
    public void MathHelpersComputeRight()
    {
        HashSet<int> drawn = new HashSet<int>();
        for (int i = 0; i < 1000; i++)
        {
            drawn.Add(MathUtils.Random.Range(0, 3));
        }
        // A thousand draws from Range(0, 3) are expected to include 3, so both ends of the range
        // are inclusive.
        Assert.Equal(new[] { 0, 1, 2, 3 }, drawn.OrderBy(d => d));

        int[] values = { 4, -2, 9, 3 };
        Assert.Equal(-2, MathUtils.Algorithms.Min(values.ToList(), (a, b) => a.CompareTo(b)));
        Assert.Equal(9, MathUtils.Algorithms.Max(values.ToList(), (a, b) => a.CompareTo(b)));
        Assert.Equal(9, MathUtils.Algorithms.Max(values, (a, b) => a.CompareTo(b)));

        Vector3 v1 = new Vector3(1, 2, 3);
        Vector3 v2 = new Vector3(4, -2, 3.5f);
        // The differences per axis are 3, 4 and 0.5. Their maximum is 4, their sum is 7.5, and x
        // plus y alone gives 7.
        Assert.Equal(4, MathUtils.Metrics.distanceMaximumMetric(v1, v2));
        Assert.Equal(7.5f, MathUtils.Metrics.distanceCityMetric(v1, v2));
        Assert.Equal(7, MathUtils.Metrics.distanceXYCityMetric(v1, v2));
        Assert.Equal(0.125f, MathUtils.Progress.AcceleratedSlowdown(0.25f));
        Assert.Equal(0.875f, MathUtils.Progress.AcceleratedSlowdown(0.75f));
        Assert.Equal(0.9375f, MathUtils.Progress.DoubleSlowdown(0.5f));
        Assert.Equal(1.23f, MathUtils.RoundToNumberOfDecimalPlaces(1.2345f, 2));

        Play.ToGame(2);
        Play.Type("wait 0.05");
        float delta = Singleton.TimeMachine.deltaTimeReal;
        // One real frame out of a four-frame span covers a quarter of the way from 0 to 10, giving
        // 2.5 with three frames left. A span shorter than one frame jumps straight to 10.
        MathUtils.Interpolation.ValueChange change = MathUtils.Interpolation.InterpolateInRealTime(0, 10, delta * 4);
        Assert.Equal(2.5f, change._value, 3);
        Assert.Equal(delta * 3, change._timeLeft, 5);
        Assert.Equal(10, MathUtils.Interpolation.InterpolateInRealTime(0, 10, delta / 2)._value);

        Camera camera = Camera.main;
        // The corners fit an orthographic half-height of 5 at 16:9 with the camera at z -10, which
        // gives a half-width of about 8.89. A length of 960 by 540 pixels maps to that half-size,
        // and x 8 lies inside the view while x 9 lies outside.
        Assert.Equal(new Vector3(-5 * 16f / 9, 5, -10), MathUtils.CameraUtils.TopLeft);
        Assert.Equal(new Vector3(5 * 16f / 9, -5, -10), MathUtils.CameraUtils.BottomRight);
        Assert.Equal(new Vector3(5 * 16f / 9, 5, 0), MathUtils.CameraUtils.ScreenToWorldLength(new Vector3(960, 540, 0), camera));
        Assert.Equal(new Vector3(960, 540, 0), MathUtils.CameraUtils.WorldToScreenLength(new Vector3(5 * 16f / 9, 5, 0), camera));
        Assert.True(MathUtils.CameraUtils.IsPointVisible(new Vector3(8, -4, 0), camera));
        Assert.False(MathUtils.CameraUtils.IsPointVisible(new Vector3(9, 0, 0), camera));
    }
}
