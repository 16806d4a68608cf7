/*
 * Character select on a 4x2 grid. Each of up to four players moves a cursor with keyboard keys or
 * a gamepad stick, joins with their accept key, and confirms a character that no one else has
 * taken. Cursor cells live in selectorPlayerIndex and confirmed cells in chosenCharacters. Every
 * confirmation calls TryStartGame, which moves on to the game or the team screen once the mode's
 * player count is met and every joined player has chosen.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;

public class MenuSelect : MonoBehaviour {
    
	public ItemSelect[] items;

	public CanvasGroup[] PlayersSelector;
    public CanvasGroup feedbackLabel;

    public Text[] playerLabels;

	public Vector2 selectorOne;
	
	private float selectorOffset = 420f;
	
	private int cols = 4;
	private int rows = 2;

	List<int> chosenCharacters = new List<int>();
	
	/// <summary>
	/// Row and column of each player's cursor; the four cursors start in the grid corners, at cells
	/// 0, 3, 4 and 7.
	/// </summary>
	private int[,] selectorPlayerIndex = new int[4,2] { {0, 0}, {0, 3}, {1, 0}, {1, 3} };
	/// <summary>
	/// Per-player lock that allows one cursor step per 0.2 seconds, shared by both axes.
	/// </summary>
	private bool[] isAxisInUse = new bool[GameManager.MaxPlayersCount];
	private bool[] playerConfirmed = new bool[GameManager.MaxPlayersCount];

	KeyCode[] keycodes = new KeyCode[4]{KeyCode.Alpha1, KeyCode.Alpha2, KeyCode.Alpha3, KeyCode.Alpha4 };

    // Use this for initialization
    void Start()
    {
        Singleton.GameManager.DeactivatePlayers();
        // WaitForSeconds runs on scaled time, so resetting the scale keeps the cursor lock
        // releasing even if an earlier scene left time scaled down or stopped.
        Time.timeScale = 1;
    }
	
	private int GetChosenCharactersCount()
	{
		return chosenCharacters.Count;
	}

	private void TryStartGame()
	{
        if (Singleton.GameManager.TeamDeathmatch == false)
        {
            int currentPlayerCount = Singleton.GameManager.GetPlayerCount();
            // do we have correct player count 2-4
            if (currentPlayerCount > 1 && currentPlayerCount == GetChosenCharactersCount())
            {
                Debug.Log("playersCount " + currentPlayerCount);
                Singleton.ScenesManager.ChangeToScene(ScenesManager.ESceneType.SCENE_GAME, true);                
            }
            else
            {

                Debug.Log("Not every player selected character");
            }
        }
        else
        {
            int currentPlayerCount = Singleton.GameManager.GetPlayerCount();
            // Team mode needs all four players joined and chosen before team assignment.
            if (currentPlayerCount == GameManager.MaxPlayersCount && currentPlayerCount == GetChosenCharactersCount())
            {
                Singleton.ScenesManager.ChangeToScene(ScenesManager.ESceneType.SCENE_SELECT_TEAM, true);
            }
            else
            {
                Debug.Log("Not every player selected character");
            }
        }
    }


	void SetCharacter(int playerIndexMinus, bool skipRealChoose = true)
	{
		
		int charIndex=GetCharacterIndex(playerIndexMinus);
		ItemSelect item = items[charIndex];
		playerLabels[playerIndexMinus].text = item.playerName;
		// Only a confirmation stores the name in GameManager, under the 1-based player id, and
		// dims the avatar; cursor moves just update the label.
		if (skipRealChoose == false)
		{
			Singleton.GameManager.SetPlayerName(playerIndexMinus+1, item.playerName);
			item.Choose();
		}
	}

	int GetCharacterIndex(int playerIndexMinus)
	{
		int minRow=selectorPlayerIndex[playerIndexMinus,0];
		int minCol=selectorPlayerIndex[playerIndexMinus,1];
		// Example: row 1, column 2 gives 4*1+2 = 6.
		return cols*minRow+minCol ;
	}

	IEnumerator RealeaseAxis(int playerIdMinus)
	{
   		yield return new WaitForSeconds(0.2f);
   		isAxisInUse[playerIdMinus]=false;
	}

    void Update()
    {
		if (Input.GetKeyDown("joystick button 6"))
		{
			 Singleton.ScenesManager.ChangeToScene(ScenesManager.ESceneType.SCENE_MENU, true);
		}

		for(int playerIndexMinus=0;playerIndexMinus<GameManager.MaxPlayersCount;playerIndexMinus++)
		{
			if (playerConfirmed[playerIndexMinus])
				continue;
			if (Singleton.GameManager.IsPlayerInGame(playerIndexMinus+1))
			{
            	//------horizontal move keyboard
				int joyHorizontal=ControlHelper.GetHorizontalJoypadRaw(playerIndexMinus+1);
				// Keyboard input wins; the stick's raw value is used only when no key is held.
				int moveHorizontal=ControlHelper.GetHorizontalKeyboardValue(playerIndexMinus+1)!=0 ? ControlHelper.GetHorizontalKeyboardValue(playerIndexMinus+1) : joyHorizontal;
            	// Horizontal and vertical share the lock, so a diagonal moves one axis per step,
            	// horizontal first.
            	if (moveHorizontal!=0 && isAxisInUse[playerIndexMinus]==false)
            	{
					isAxisInUse[playerIndexMinus]=true;
					int minCol=selectorPlayerIndex[playerIndexMinus,1];
					minCol=minCol+moveHorizontal;
					minCol=Mathf.Clamp(minCol,0,(cols-1));
					selectorPlayerIndex[playerIndexMinus,1]=minCol;
					Transform selT=PlayersSelector[playerIndexMinus].transform;
					Vector3 selP=selT.localPosition;
					selP.x=selectorOne.x+selectorOffset*minCol;
					selT.localPosition=selP;
					SetCharacter(playerIndexMinus,true);
					StartCoroutine(RealeaseAxis(playerIndexMinus));
				}
            	//------verical move keyboard
				int joyVertical=ControlHelper.GetVerticalJoypadRaw(playerIndexMinus+1);
				int moveVertical=ControlHelper.GetVerticalKeyboardValue(playerIndexMinus+1)!=0 ? ControlHelper.GetVerticalKeyboardValue(playerIndexMinus+1) : joyVertical;
            	if (moveVertical!=0 && isAxisInUse[playerIndexMinus]==false)
            	{
					isAxisInUse[playerIndexMinus]=true;
					int minRow=selectorPlayerIndex[playerIndexMinus,0];
					// Up reads as +1 and lowers the row, since row 0 is the top line, drawn at
					// selectorOne.y.
					minRow=minRow-moveVertical;
					minRow=Mathf.Clamp(minRow,0,(rows-1));
					selectorPlayerIndex[playerIndexMinus,0]=minRow;
					Transform selT=PlayersSelector[playerIndexMinus].transform;
					Vector3 selP=selT.localPosition;
					selP.y=selectorOne.y-selectorOffset*minRow;
					selT.localPosition=selP;
					SetCharacter(playerIndexMinus,true);
					StartCoroutine(RealeaseAxis(playerIndexMinus));
				}
			}

			//accept------
			KeyCode kc=keycodes[playerIndexMinus];
			if (Input.GetKeyDown(kc) || Input.GetKeyDown("joystick "+(playerIndexMinus+1)+" button 0"))
			{
				if (Singleton.GameManager.IsPlayerInGame(playerIndexMinus+1))
				{
					int charIndex=GetCharacterIndex(playerIndexMinus);
					// A cell already confirmed by another player cannot be taken again; the player
					// hears an error and stays unconfirmed.
					if (!chosenCharacters.Contains(charIndex))
					{
						PlayersSelector[playerIndexMinus].alpha=0;
						chosenCharacters.Add(charIndex);
						SetCharacter(playerIndexMinus,false);
						// TryStartGame runs before this player is marked confirmed and may already
						// request the next scene.
						TryStartGame();
						playerConfirmed[playerIndexMinus]=true;
					}
					else
					{
                        SoundManager.PlaySFX("error");
					}
				}
				else
				{
                    // The first accept press only joins the player, showing the cursor and the
                    // label of the cell it starts on.
                    PlayersSelector[playerIndexMinus].alpha=1;
					Singleton.GameManager.AddPlayerToGame(playerIndexMinus+1);
					SetCharacter(playerIndexMinus,true);
				}
			}
        }

    }
}
