/*
 * Holds match setup and game state: active player ids, per-player names and teams, the team mode
 * flag and the last match results. A StateMachine carries the IDLE/START/PLAY/PAUSE/END states.
 * Scene changes reported by the ScenesManager move it to START in the game scene and to END
 * anywhere else, and START at once requests PLAY. Initialize needs Singleton.ScenesManager to
 * exist already, and Update passes each frame on to the state machine.
 */
using System.Collections.Generic;
using UnityEngine;
using System.Linq;

public class GameManager
{
	public enum EGameState
	{
		IDLE = 0,
		START = 1,
		PLAY = 2,
	PAUSE = 3,
		END = 4

	}
	public static int MaxPlayersCount { get { return 4; } }

	List<int> activePlayers;
	Dictionary<int, int> playerInTeam;
	Dictionary<int, string> playerName;
	bool teamDeathmatch;
	List<ScoreController.Results> resultFromLastMatch;
	public List<int> ActivePlayers
	{
		get {
			// Returns a copy, so callers cannot change the roster through it.
			return new List<int>(activePlayers);
		}
	}


	public bool TeamDeathmatch
	{
		get { return teamDeathmatch; }
		set { teamDeathmatch = value; }
	}

	public bool IsGameRunning
	{
		get { return gameState.GetCurrentState() == (int)EGameState.PLAY; }
	}

	public GameManager()
	{
		activePlayers = new List<int>();
		// Ids 1 to 4 are preset with team 0, which means no team; names likewise start empty.
		playerInTeam = new Dictionary<int, int>{ {1, 0}, {2, 0}, {3, 0}, {4, 0} };
		playerName = new Dictionary<int, string> { { 1, string.Empty }, { 2, string.Empty }, { 3, string.Empty }, { 4, string.Empty } };
		resultFromLastMatch = new List<ScoreController.Results>();
	}

	StateMachine gameState;
	public void Initialize()
	{
		gameState = new StateMachine(0, StateMachine.StateMachinePhase.PROGRESS);
		gameState.OnProcessStateAndPhase += OnProcessStateAndPhase;
		Singleton.ScenesManager.OnSceneChangeEvent += OnSceneChangeEvent;
		ChangeState(EGameState.PLAY);
	}

	public void Deinitialize()
	{
		gameState.OnProcessStateAndPhase -= OnProcessStateAndPhase;
		gameState = null;
	}

	void OnProcessStateAndPhase(StateMachine.StatePhaseDesc statePhaseDesc)
	{
		// Each state only logs in its INIT phase, except START, which also switches straight on to
		// PLAY.
		switch ((EGameState)statePhaseDesc.state)
		{
			case EGameState.IDLE:
				if (statePhaseDesc.phase == StateMachine.StateMachinePhase.INIT)
				{
					DebugUtils.Log("GameManager state: idle");
				}
				break;

			case EGameState.START:
				if (statePhaseDesc.phase == StateMachine.StateMachinePhase.INIT)
				{
					DebugUtils.Log("GameManager state: start");
					ChangeState(EGameState.PLAY);
				}
				break;

			case EGameState.PLAY:
				if (statePhaseDesc.phase == StateMachine.StateMachinePhase.INIT)
				{
					DebugUtils.Log("GameManager state: play");
				}
				break;

			case EGameState.PAUSE:
				if (statePhaseDesc.phase == StateMachine.StateMachinePhase.INIT)
				{
					DebugUtils.Log("GameManager state: pause");
				}
				break;

			case EGameState.END:
				if (statePhaseDesc.phase == StateMachine.StateMachinePhase.INIT)
				{
					DebugUtils.Log("GameManager state: end");
				}
				break;
		}
	}

	void OnSceneChangeEvent(ScenesManager.ESceneType newScene)
	{
		if (newScene == ScenesManager.ESceneType.SCENE_GAME)
		{
			ChangeState(EGameState.START);
		}
		else
		{
			ChangeState(EGameState.END);
		}
	}

	public void Update()
	{
		gameState.Update();
	}

	void ChangeState(EGameState newState)
	{
		gameState.ChangeState((int)newState);
	}

	public void StartPauseGame(bool start)
	{
		if(!start)
		{
			ChangeState(EGameState.PAUSE);
		}
		else
		{
			ChangeState(EGameState.PLAY);
		}
	}

	public void RestartGame()
	{
		Singleton.ScenesManager.ChangeToScene(ScenesManager.ESceneType.SCENE_GAME, true);
	}

	public void AddPlayerToGame(int player)
	{
		if (activePlayers.Contains(player))
		{
			DebugUtils.Warrning("Player " + player + " is already active");
			return;
		}
		activePlayers.Add(player);
		SoundManager.PlaySFX("player_ready");
	}
	public void DeactivatePlayers()
	{
		activePlayers.Clear();
		// Names are reset by replacing the dictionary with fresh empty entries for ids 1 to 4.
		// Teams are kept and are cleared by DeactivateTeams.
		playerName = new Dictionary<int, string> { { 1, string.Empty }, { 2, string.Empty }, { 3, string.Empty }, { 4, string.Empty } };	
	}
	public int GetPlayerCount()
	{
		return activePlayers.Count;
	}
	public int GetPlayerAtIndex(int index)
	{
		return activePlayers.ElementAt(index);
	}
	
	public void SetPlayerName(int playerId, string name)
	{
		// The indexer adds the id as a new key if it is not one of the preset ones.
		playerName[playerId] = name;
	}
	
	public string GetPlayerName(int playerId)
	{
		string name;
		// An unknown id leaves name null, and null is returned.
		playerName.TryGetValue(playerId, out name);
		return name;
	}
	
	public string GetPlayerPortraitSpritePath(string playerName)
	{
		// The sprite id is appended after "avatar_0", e.g. id 3 gives "Sprites/GUIgame/avatar_03".
		string path = "Sprites/GUIgame/avatar_0" + GetPlayerSpriteIdFromName(playerName);
		Debug.Log(path);
		return path;
	}
	
	public int GetPlayerSpriteIdFromName(string name)
	{
		if (name == "Alojz") return 1;
		if (name == "Bercik") return 2;
		if (name == "Ernest") return 3;
		if (name == "Piter") return 4;
		if (name == "Gustlik") return 5;
		if (name == "Erwin") return 6;
		if (name == "Ecik") return 7;
		if (name == "Ziga") return 8;
		// Any name not matched above falls back to sprite 1.
		return 1;
	}
	
	public bool IsPlayerInGame(int playerId)
	{
		return activePlayers.Contains(playerId);
	}
	public int SetPlayerTeam(int player, int teamOffset)
	{
		// The indexer throws KeyNotFoundException for an id outside the preset keys.
		int team = playerInTeam[player];
		team += teamOffset;
		// Team 0 means unassigned, so a step that lands on 0 is taken again. From -1 with offset
		// +1 the value goes to 0 and then 1, which makes the call flip sides.
		if(team == 0)
			team += teamOffset;
		
		// Keeps the team within -1..1, e.g. 1 with offset +1 gives 2 and is clamped back to 1.
		team=Mathf.Clamp(team,-1, 1);

		playerInTeam[player] = team;
		return team;	
	}
	
	public void DeactivateTeams()
	{
		playerInTeam = new Dictionary<int, int>{ {1, 0}, {2, 0}, {3, 0}, {4, 0} };
	}
	
	public bool IsTeamsActivated()
	{
		// Checks all four preset entries, including players who are not active, so one unassigned
		// slot returns false.
		foreach(int i in playerInTeam.Values)
		{
			if(i==0)
				return false;	
		}
		return true;
	}

	public bool AreTeamsEven()
	{
		int countPlayers1 = 0;
		int countPlayers2 = 0;
		// Only active players count, and those with team 0 are ignored; e.g. two players on -1 and
		// two on 1 are even.
		for (int i = 0; i < activePlayers.Count; i++)
		{
			if (GetPlayersTeam(activePlayers[i]) == -1)
			{
				countPlayers1++;
			}
			else if(GetPlayersTeam(activePlayers[i]) == 1)
			{
				countPlayers2++;
			}
		}
		if (countPlayers1 == countPlayers2)
			return true;
		return false;
	}

	public void SaveMatchResult(List<ScoreController.Results> lista)
	{
		// Keeps the caller's list itself, not a copy, and GetResults hands back that same
		// instance.
		resultFromLastMatch = lista;
	}

	public List<ScoreController.Results> GetResults()
	{
		return resultFromLastMatch;
	}
	
	public int GetPlayersTeam(int playerId)
	{
		int team = 0;
		// Unknown ids yield 0, the unassigned team.
		playerInTeam.TryGetValue(playerId, out team);
		return team;
	}

	public void SortPlayersForTeamplay()
	{
		// Walks from the end toward the front and swaps a player with the one before it when it
		// shares the team of the one after it, so teams alternate. For teams [-1, 1, 1]: index 1
		// matches the last team, so indexes 1 and 0 swap to [1, -1, 1]. nextTeam then becomes -1,
		// and index 0 differs, so the order stays alternating.
		int nextTeam = this.GetPlayersTeam(activePlayers[activePlayers.Count-1]);

		for(int i = activePlayers.Count-2; i>=0; i--)
		{
			if(GetPlayersTeam(activePlayers[i]) == nextTeam)
			{
				Swap(i, i-1);
			}
			nextTeam = GetPlayersTeam(activePlayers[i]);
		}

	}
		
	void Swap(int indexA, int indexB)
	{
		int valueA = activePlayers[indexA];
		activePlayers[indexA] = activePlayers[indexB];
		activePlayers[indexB] = valueA;
	}

}
