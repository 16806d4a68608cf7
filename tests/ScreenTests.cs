/*
 * Moves through the screens using Play's scripted presses, holds, clicks, waits and frames. The
 * tests check scene objects by name, label text and position, and read the log lines that record
 * sounds and refused actions. Each test reaches its screen through Play.ToMenu, ToSelect,
 * ToSelectTeam, ToGame or ToTeamGame, and these helpers all begin with Play.Start.
 */
using System.Linq;
using UnityEngine;
using UnityEngine.UI;
using Xunit;

/// <summary>Boot, menu, character select, team select and results, and their error paths.</summary>
public class ScreenTests
{
    [Fact]
    public void BootWaitsForAKeyThenLoadsTheMenuShowingProgress()
    {
        Play.Start();
        Assert.NotNull(GameObject.Find("PressButtonText"));
        // No loading progress shows until a key is pressed. The press starts loading at 0%, and
        // one frame later the menu replaces the loading screen.
        Assert.Null(GameObject.Find("ProgressText"));

        Play.Type("press Space");
        Assert.Equal("0%", Play.Text("ProgressText"));
        Assert.NotNull(GameObject.Find("LoadingText"));

        Play.Frames(1);
        Assert.NotNull(GameObject.Find("Menu"));
        Assert.Null(GameObject.Find("LoadingScreen"));
    }

    [Fact]
    public void MenuStartsTeamOrFreeForAllSelectAndQuits()
    {
        Play.ToMenu();
        Assert.Contains("sound: music menu", Play.Logs);
        // Joystick button 0 opens the select screen in team mode, and the start button's handler
        // opens it in free-for-all. Joystick button 6 asks the engine to quit.
        Play.Type("press joystick button 0");
        Play.Frames(1);
        Assert.True(Singleton.GameManager.TeamDeathmatch);
        Assert.NotNull(GameObject.Find("Select"));
        Assert.Null(GameObject.Find("Menu"));
        Assert.Contains("sound: sfx button_press", Play.Logs);

        Play.ToMenu();
        Play.Type("click Menu OnButtonStartPressed");
        Play.Frames(1);
        Assert.False(Singleton.GameManager.TeamDeathmatch);
        Assert.NotNull(GameObject.Find("Select"));

        Play.ToMenu();
        Play.Type("press joystick button 6");
        Assert.True(Engine.QuitRequested);
    }

    [Fact]
    public void UnknownSceneIsAnErrorAndLoadsNothing()
    {
        Play.ToMenu();
        // The request for SCENE_OTHER is expected to log an error and leave the menu loaded.
        Singleton.ScenesManager.ChangeToScene(ScenesManager.ESceneType.SCENE_OTHER);
        Play.Frames(2);
        Assert.Contains(Play.Logs, l => l.StartsWith("SceneManager: wrong scene load request!"));
        Assert.NotNull(GameObject.Find("Menu"));
    }

    [Fact]
    public void CharacterSelectJoinsMovesConfirmsAndStartsTheGame()
    {
        Play.ToSelect(false);
        Play.Type("press Alpha1");
        Assert.Equal(1f, Play.Find<CanvasGroup>("Selector1").alpha);
        Assert.Equal("Alojz", Play.Text("Player1Label"));

        // A short hold of D moves the cursor one cell right and S moves it one cell down, so it
        // ends at (-210, -210) on another character.
        Play.Type("hold D", "wait 0.05", "release D", "wait 0.3", "press S");
        Assert.Equal("Erwin", Play.Text("Player1Label"));
        Assert.Equal(new Vector3(-210, -210, 0), Play.Find<CanvasGroup>("Selector1").transform.localPosition);

        Play.Type("press Alpha1");
        // Confirming drops that character's avatar to alpha 128 and stores its name for player 1.
        // No arena loads while player 2 has not joined.
        Assert.Equal(128, ((Color32)Play.Find<Image>("ErwinAvatar").color).a);
        Assert.Equal("Erwin", Singleton.GameManager.GetPlayerName(1));
        Assert.Null(GameObject.Find("Arena"));

        // Pressing button 0 on joystick 2 twice joins and then confirms player 2, and the arena
        // loads on the next frame.
        Play.Type("press joystick 2 button 0", "press joystick 2 button 0");
        Play.Frames(1);
        Assert.NotNull(GameObject.Find("Arena"));
    }

    [Fact]
    public void CharacterTakenByAnotherPlaysTheErrorSound()
    {
        Play.ToSelect(false);
        // Player 1 takes the starting cell. Player 2 joins there and steps with J three times, 0.3
        // s apart, and ends on player 1's character again.
        Play.Type("press Alpha1", "press Alpha1", "press Alpha2", "hold J", "wait 0.1", "release J", "wait 0.3", "hold J", "wait 0.1", "release J", "wait 0.3", "hold J", "wait 0.1", "release J");
        Assert.Equal("Alojz", Play.Text("Player2Label"));
        // Confirming a taken character plays the error sound and leaves player 2 unconfirmed, with
        // its selector still fully shown.
        Play.Type("press Alpha2");
        Assert.Contains("sound: sfx error", Play.Logs);
        Assert.Equal(1, Play.Find<CanvasGroup>("Selector2").alpha);

        Play.Type("press joystick button 6");
        Play.Frames(1);
        Assert.NotNull(GameObject.Find("Menu"));
    }

    [Fact]
    public void TeamModeNeedsFourAndTeamSelectStartsOnlyWithEvenTeams()
    {
        // With only two players joined in team mode, the team screen does not open.
        Play.ToSelect(true);
        Play.Type("press Alpha1", "press Alpha1", "press Alpha2", "press Alpha2");
        Play.Frames(2);
        Assert.Null(GameObject.Find("SelectTeam"));

        Play.ToSelectTeam();
        Assert.Equal("Piter", Play.Text("Card2Name"));
        Assert.Equal("avatar_04", Play.Find<Image>("Card2Image").overrideSprite.name);

        // Player 1 moves to the team at x 500. Starting while the others have no team is refused
        // with a log line.
        Play.Type("hold D");
        Play.Frames(1);
        Play.Type("release D", "press Space");
        Assert.Equal(500, Play.Find<ItemSelectTeam>("Card1").transform.localPosition.x);
        Assert.Contains("NOT SELECTED TEAM", Play.Logs);

        // Players 2 and 3 go right and player 4 goes left, which makes three against one, so the
        // start is refused as uneven.
        Play.Type("hold L", "hold RightArrow", "hold Keypad4");
        Play.Frames(1);
        Play.Type("release L", "release RightArrow", "release Keypad4", "press Space");
        Assert.Equal(-500, Play.Find<ItemSelectTeam>("Card4").transform.localPosition.x);
        Assert.Contains("TEAMS NOT EVEN", Play.Logs);

        // Player 3 moves from the right team straight to the left one, making two against two. The
        // game then starts with the teams alternating in ActivePlayers.
        Play.Type("hold LeftArrow");
        Play.Frames(1);
        Play.Type("release LeftArrow", "press Space");
        Play.Frames(1);
        Assert.NotNull(GameObject.Find("Arena"));
        Assert.Equal(new[] { 1, -1, 1, -1 }, Singleton.GameManager.ActivePlayers.Select(Singleton.GameManager.GetPlayersTeam));
    }

    [Fact]
    public void ResultsBadgeTheFewestFallsAndReturnToTheMenu()
    {
        Play.ToGame(2);
        GameObject body = Play.Bodies().First(b => b.GetComponent<PlayerControl>().ControlerInCharge == 1);
        // Moving player 1's body to x 20 counts as one fall after a frame.
        body.transform.position = new Vector3(20, 0, 0);
        Play.Frames(1);
        GameObject.Find("Arena").SendMessage("OnMatchEnded");
        Play.Frames(1);

        // Slots follow player order. The badge and the 1.5 scale go to player 2, who fell least,
        // and with two players there is no Slot3.
        Assert.Equal("Alojz", Play.Text("Slot1Name"));
        Assert.Equal("Gleby: 1", Play.Text("Slot1Score"));
        Assert.Equal("Piter", Play.Text("Slot2Name"));
        Assert.Equal("Gleby: 0", Play.Text("Slot2Score"));
        Assert.Equal("avatar_04", Play.Find<Image>("Slot2Portrait").overrideSprite.name);
        Assert.NotNull(GameObject.Find("Slot2Badge"));
        Assert.Null(GameObject.Find("Slot1Badge"));
        Assert.Equal(1.5f, GameObject.Find("Slot2").transform.localScale.x);
        Assert.Null(GameObject.Find("Slot3"));
        Assert.Contains("sound: sfx victory_cheer", Play.Logs);

        Play.Type("press K");
        Play.Frames(1);
        Assert.NotNull(GameObject.Find("Menu"));
    }

    [Fact]
    public void TeamResultsShowTheTeamTotalsAndBadgeTheLower()
    {
        Play.ToTeamGame();
        // A body from team -1 falls and Team1Score counts it, so team -1 is the team shown first.
        GameObject body = Play.Bodies().First(b => Singleton.GameManager.GetPlayersTeam(b.GetComponent<PlayerControl>().ControlerInCharge) == -1);
        body.transform.position = new Vector3(20, 0, 0);
        Play.Frames(1);
        Assert.Equal("Gleby: 1", Play.Text("Team1Score"));
        Assert.Equal("Gleby: 0", Play.Text("Team2Score"));

        GameObject.Find("Arena").SendMessage("OnMatchEnded");
        Play.Frames(1);
        // Team results use Slot1 for the team shown first and Slot3 for the other team. The badge
        // marks the team with fewer falls.
        Assert.Equal("Hanysy", Play.Text("Slot1Name"));
        Assert.Equal("Gleby: 1", Play.Text("Slot1Score"));
        Assert.Equal("Gorole", Play.Text("Slot3Name"));
        Assert.Equal("Gleby: 0", Play.Text("Slot3Score"));
        Assert.NotNull(GameObject.Find("Slot3Badge"));
        Assert.Null(GameObject.Find("Slot1Badge"));
    }
}
