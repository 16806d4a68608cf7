/*
 * Team assignment screen. After clearing teams and filling each card, it reads every player's left
 * or right input each frame, asks GameManager to move that player's team, and slides the card to
 * the returned team. Space or gamepad button 7 starts the game only once teams are set and even,
 * after GameManager reorders players for team play. Button 6 goes back to character select.
 */
using UnityEngine;
using UnityEngine.UI;

public class MenuSelectTeam : MonoBehaviour
{
    public ItemSelectTeam[] items;
    public CanvasGroup feedbackLabel;

    // Use this for initialization
    void Start()
    {
        Singleton.GameManager.DeactivateTeams();
        for (int playerIndexMinus = 0; playerIndexMinus < items.Length; playerIndexMinus++)
        {
            // Cards are matched to players by position, so card 0 belongs to player 1.
            items[playerIndexMinus].init(playerIndexMinus + 1);
        }
    }

    // Update is called once per frame
    void Update()
    {
        if (Input.GetKeyDown("joystick button 6"))
        {
            Singleton.ScenesManager.ChangeToScene(ScenesManager.ESceneType.SCENE_SELECT, true);
        }
        for (int playerIndexMinus = 0; playerIndexMinus < GameManager.MaxPlayersCount; playerIndexMinus++)
        {
            // The check runs on every frame the stick or key is held, with no step lock, so the
            // request repeats until the input is released.
            if (ControlHelper.GetHorizontalJoypadValue(playerIndexMinus + 1) > 0 || ControlHelper.GetHorizontalKeyboardValue(playerIndexMinus + 1) > 0)
            {
                int team = Singleton.GameManager.SetPlayerTeam(playerIndexMinus + 1, 1);
                items[playerIndexMinus].SetTeam(team);
            }
            if (ControlHelper.GetHorizontalJoypadValue(playerIndexMinus + 1) < 0 || ControlHelper.GetHorizontalKeyboardValue(playerIndexMinus + 1) < 0)
            {
                int team = Singleton.GameManager.SetPlayerTeam(playerIndexMinus + 1, -1);
                items[playerIndexMinus].SetTeam(team);
            }
        }
        if (Input.GetKeyDown(KeyCode.Space) || Input.GetKeyDown("joystick button 7"))
        {
            if (Singleton.GameManager.IsTeamsActivated())
            {
                if (Singleton.GameManager.AreTeamsEven())
                {
                    Singleton.GameManager.SortPlayersForTeamplay();
                    Singleton.ScenesManager.ChangeToScene(ScenesManager.ESceneType.SCENE_GAME, true);
                }
                else
                {
                    Debug.Log("TEAMS NOT EVEN");
                }
            }
            else
            {
                Debug.Log("NOT SELECTED TEAM");
            }
        }
    }
}
