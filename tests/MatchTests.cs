/*
 * Drives whole matches through the Play helper and checks what ends up in the scene. Each test
 * starts a game with Play.ToGame, feeds input as text commands through Play.Type, and steps frames
 * with Play.Frames. It then reads objects by name, UI texts and log lines; ToGame(4) gives four
 * bodies and ToGame(2) gives two. Match events such as OnMatchEnded, OnShakeTimeElapsed and
 * OnBlackTimeElapsed are fired at once with SendMessage on the Arena object, so no test waits for
 * the real timers. Results are read from sprites, light colours, rigidbody velocities, transforms
 * and GameManager state.
 */
using System.Linq;
using UnityEngine;
using Xunit;

/// <summary>The match, falls, blackouts, pause and the arena props.</summary>
public class MatchTests
{
    [Fact]
    public void MatchPlacesBodiesPushesAndEndsWithTheScores()
    {
        Play.ToGame(4);
        Assert.Contains("sound: music game", Play.Logs);
        Assert.True(Singleton.GameManager.IsGameRunning);
        Assert.Equal(new[] { "head_1", "head_2", "head_3", "head_4" }, Play.Bodies().Select(b => b.GetComponent<SpriteRenderer>().sprite.name));
        // The controller numbers are sorted, so the check only needs each of 1 to 4 to be used
        // once, in any order among the bodies.
        Assert.Equal(new[] { 1, 2, 3, 4 }, Play.Bodies().Select(b => b.GetComponent<PlayerControl>().ControlerInCharge).OrderBy(c => c));
        Assert.Equal(new Vector3(1.5f, -0.5f, 0), Play.Bodies()[1].transform.position);
        Assert.NotEqual(Vector3.zero, GameObject.Find("Arena").transform.position);
        Assert.Equal("Fajrant za: 90s", Play.Text("GameTime"));

        GameObject pusher = Play.Bodies()[0];
        GameObject pushed = Play.Bodies()[2];
        // Button 0 on the pusher's joystick is the push. The body at index 2 is expected to gain
        // upward speed, while the body at index 1 must stay at rest.
        Play.Type("press joystick " + pusher.GetComponent<PlayerControl>().ControlerInCharge + " button 0");
        Assert.True(pushed.GetComponent<Rigidbody2D>().velocity.y > 0);
        Assert.Equal(Vector2.zero, Play.Bodies()[1].GetComponent<Rigidbody2D>().velocity);
        Assert.Contains("sound: capped hurt/hurt_1", Play.Logs);
        // Alpha followed by a controller number is the keyboard form of the push, sent here for
        // body 1's controller and seen on body 3.
        Play.Type("press Alpha" + Play.Bodies()[1].GetComponent<PlayerControl>().ControlerInCharge);
        Assert.True(Play.Bodies()[3].GetComponent<Rigidbody2D>().velocity.y > 0);

        // The right-move key of controller n is found at index n - 1 of this table, so controller
        // 3 moves right with RightArrow.
        string key = new[] { "D", "L", "RightArrow", "Keypad6" }[Play.Bodies()[3].GetComponent<PlayerControl>().ControlerInCharge - 1];
        Play.Type("hold " + key, "wait 0.2", "release " + key);
        Assert.True(Play.Bodies()[3].transform.position.x > 1.5f);
        // Moving right is expected to turn the body to a rotation of -90 degrees.
        Assert.Equal(-90, Play.Bodies()[3].GetComponent<Rigidbody2D>().rotation);

        // OnMatchEnded is sent at once instead of waiting out the 90 s match. One frame later the
        // music has stopped, there are four results and a Scores object exists.
        GameObject.Find("Arena").SendMessage("OnMatchEnded");
        Play.Frames(1);
        Assert.Contains("sound: music stopped", Play.Logs);
        Assert.Equal(4, Singleton.GameManager.GetResults().Count);
        Assert.NotNull(GameObject.Find("Scores"));
    }

    [Fact]
    public void BodyLeavingTheRingCountsAFallForItsController()
    {
        Play.ToGame(2);
        GameObject body = Play.Bodies()[0];
        int controller = body.GetComponent<PlayerControl>().ControlerInCharge;
        // The velocity is set before the body is moved, so the test can see it reset to zero after
        // the fall.
        body.GetComponent<Rigidbody2D>().velocity = new Vector2(3, 0);
        // Placing the body at x = 20 is expected to put it outside the ring, so a single frame is
        // enough to register the fall.
        body.transform.position = new Vector3(20, 0, 0);
        Play.Frames(1);

        Assert.Contains("Player(Clone) is out!", Play.Logs);
        Assert.Contains("sound: capped voiceOver/voiceOver_1", Play.Logs);
        Assert.Equal("Gleby: 1", Play.Text("Portrait" + controller + "Score"));
        // With two controllers numbered 1 and 2, 3 - controller gives the other one; for example 3
        // - 1 = 2.
        Assert.Equal("Gleby: 0", Play.Text("Portrait" + (3 - controller) + "Score"));
        Assert.Equal(Vector2.zero, body.GetComponent<Rigidbody2D>().velocity);
        // After a fall the body is expected back on one of the Arena's start positions.
        Assert.Contains(body.transform.position, Play.Find<GameController>("Arena").InitialPositions.Select(p => p.position));
        Assert.Null(GameObject.Find("Team1Score"));
    }

    [Fact]
    public void BlackoutDarkensDealsControlsAndFadesBack()
    {
        Play.ToGame(2);
        GameObject camera = GameObject.Find("Camera");
        GameObject.Find("Arena").SendMessage("OnShakeTimeElapsed");
        Play.Frames(1);
        // The shake moves the camera away from its rest point (0, 0, -10).
        Assert.NotEqual(new Vector3(0, 0, -10), camera.transform.position);

        GameObject.Find("Arena").SendMessage("OnBlackTimeElapsed");
        Assert.Equal(Color.black, Play.Find<Light>("Spotlight1").color);
        Assert.Equal(Color.black, Play.Find<Light>("AmbientLight").color);

        // The waits add up from the blackout. At 1.9 s Spotlight2 is still black and the camera is
        // back at rest. At 2.5 s its red lies between 0.01 and 0.9, and at 3.5 s red is near 1 and
        // blue between 0.65 and 0.7.
        Play.Type("wait 1.9");
        Assert.Equal(Color.black, Play.Find<Light>("Spotlight2").color);
        Assert.Equal(new Vector3(0, 0, -10), camera.transform.position);
        Play.Type("wait 0.6");
        float r = Play.Find<Light>("Spotlight2").color.r;
        Assert.InRange(r, 0.01f, 0.9f);
        Play.Type("wait 1");
        Assert.InRange(Play.Find<Light>("Spotlight2").color.r, 0.95f, 1f);
        Assert.InRange(Play.Find<Light>("Spotlight2").color.b, 0.65f, 0.7f);
    }

    [Fact]
    public void PauseStopsTheMatchAndItsWindowRestartsOrExits()
    {
        Play.ToGame(2);
        // Joystick button 7 opens the pause window and button 6 closes it again.
        Play.Type("press joystick button 7");
        Assert.NotNull(GameObject.Find("PauseWindow"));
        Assert.False(Singleton.GameManager.IsGameRunning);
        Vector3 ring = GameObject.Find("RingBig").transform.position;
        // This wait shows that time is frozen: timeScale stays 0 and RingBig does not move.
        Play.Type("wait 0.1");
        Assert.Equal(0, Time.timeScale);
        Assert.Equal(ring, GameObject.Find("RingBig").transform.position);

        Play.Type("press joystick button 6");
        Assert.Null(GameObject.Find("PauseWindow"));
        Assert.True(Singleton.GameManager.IsGameRunning);

        GameController first = Play.Find<GameController>("Arena");
        // Pausing through the GUI and then pressing joystick button 1 restarts the match, so one
        // frame later Arena holds a different GameController.
        Play.Type("click GameGUI OnButtonPausePressed", "press joystick button 1");
        Play.Frames(1);
        Assert.NotSame(first, Play.Find<GameController>("Arena"));
        Assert.True(Singleton.GameManager.IsGameRunning);

        // Exiting from the GUI is expected to bring back the Menu one frame later, with the Arena
        // gone.
        Play.Type("click GameGUI OnButtonExitPressed");
        Play.Frames(1);
        Assert.NotNull(GameObject.Find("Menu"));
        Assert.Null(GameObject.Find("Arena"));
    }

    [Fact]
    public void PropsMoveWhileTheGameRunsAndStopWhenPaused()
    {
        Play.ToGame(2);
        // Horizontal 1 and Vertical -1 are expected to drive the cube right and down, so x > 0 and
        // y < 0.
        Play.Type("axis Horizontal 1", "axis Vertical -1", "wait 0.5");
        float ring = GameObject.Find("RingBig").transform.position.x;
        Assert.True(ring > -2.5f);
        Assert.True(GameObject.Find("RingSmall").transform.position.x > -2.5f);
        Assert.True(GameObject.Find("RotatingLight1").transform.eulerAngles.x > 0);
        Assert.True(Play.Find<Renderer>("Floor").material.mainTextureOffset.x > 0);
        Vector2 cube = Play.Find<Rigidbody2D>("Cube").velocity;
        Assert.True(cube.x > 0 && cube.y < 0);
        Vector3 cubePosition = GameObject.Find("Cube").transform.position;

        // At 1.4 s in all, RingBig is expected to be heading back, left of where it stood at 0.5
        // s.
        Play.Type("wait 0.9");
        Assert.True(GameObject.Find("RingBig").transform.position.x < ring);

        // After the pause, the light's angle and the floor's texture offset must stay the same
        // over 0.2 s. The cube's resting position is read only after that first 0.2 s and then
        // compared after another 0.2 s.
        Play.Type("press joystick button 7");
        float angle = GameObject.Find("RotatingLight1").transform.eulerAngles.x;
        Vector2 offset = Play.Find<Renderer>("Floor").material.mainTextureOffset;
        Play.Type("wait 0.2");
        Assert.Equal(angle, GameObject.Find("RotatingLight1").transform.eulerAngles.x);
        Assert.Equal(offset, Play.Find<Renderer>("Floor").material.mainTextureOffset);
        Vector3 stopped = GameObject.Find("Cube").transform.position;
        Play.Type("wait 0.2");
        Assert.Equal(stopped, GameObject.Find("Cube").transform.position);
        Assert.NotEqual(cubePosition, stopped);
    }

    [Fact]
    public void FinishedMatchLeavesNothingBehindForTheNextSelect()
    {
        Play.ToGame(2);
        GameObject.Find("Arena").SendMessage("OnMatchEnded");
        // Two frames are given for the ended match to remove GameField and every body.
        Play.Frames(2);
        Assert.Null(GameObject.Find("GameField"));
        Assert.Empty(Play.Bodies());

        // Space and then joystick button 1, a frame apart, lead to a new selection. There, holding
        // D for 0.5 s must move Selector1 to x 210 or more.
        Play.Type("press Space");
        Play.Frames(1);
        Play.Type("press joystick button 1");
        Play.Frames(1);
        Play.Type("press Alpha1", "hold D", "wait 0.5", "release D");
        Assert.True(Play.Find<CanvasGroup>("Selector1").transform.localPosition.x >= 210);
    }

    [Fact]
    public void AbandonedMatchStopsItsTimers()
    {
        Play.ToGame(2);
        GameController game = Play.Find<GameController>("Arena");
        // The old GameController is kept by reference, so its MatchTimer can still be checked
        // after Exit has removed the Arena.
        Assert.True(game.MatchTimer.IsTimerRunning);
        Play.Type("click GameGUI OnButtonExitPressed");
        Play.Frames(1);
        Assert.False(game.MatchTimer.IsTimerRunning);
    }
}
