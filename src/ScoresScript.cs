/*
 * Builds the results screen once on Awake from GameManager's results. All four slots start hidden.
 * Team mode then fills two team slots with summed scores, and free-for-all fills one slot per
 * joined player. The lowest score wins, and its slot gets the badge and a 1.5 scale; any key or
 * the menu button returns to the main menu.
 */
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;

public class ScoresScript : MonoBehaviour {

    public GameObject player1ScoreSlot;
    public GameObject player2ScoreSlot;
    public GameObject player3ScoreSlot;
    public GameObject player4ScoreSlot;

    void Awake()
    {
        List<GameObject> scoreSlots = new List<GameObject>();
        List<ScoreController.Results> results;

        int min = 100;
        int minIndex = 0;

        scoreSlots.Add(player1ScoreSlot);
        scoreSlots.Add(player2ScoreSlot);
        scoreSlots.Add(player3ScoreSlot);
        scoreSlots.Add(player4ScoreSlot);
        scoreSlots[0].SetActive(false);
        scoreSlots[1].SetActive(false);
        scoreSlots[2].SetActive(false);
        scoreSlots[3].SetActive(false);

        results = Singleton.GameManager.GetResults();
        if (Singleton.GameManager.TeamDeathmatch)
        {
            int team1 = 0;
            int team2 = 0;
            for (int i = 0; i < results.Count; i++)
            {
                // Players on team -1 go to the first total, and every other team value goes to the
                // second.
                if (Singleton.GameManager.GetPlayersTeam(results[i].id) == -1)
                {
                    team1 += results[i].score;
                }
                else
                {
                    team2 += results[i].score;
                }
            }

            scoreSlots[0].SetActive(true);
            scoreSlots[0].GetComponent<PlayerPortrait>().PlayerName.GetComponent<Text>().text = "Hanysy";
            scoreSlots[0].GetComponent<PlayerPortrait>().UpdateScore(team1);
            // Team portraits are fixed character sprites looked up by name, not any team member's
            // own portrait.
            scoreSlots[0].GetComponent<PlayerPortrait>().PlayerPortraitSprite.GetComponent<Image>().overrideSprite = (Sprite)Resources.Load(Singleton.GameManager.GetPlayerPortraitSpritePath("Alojz"), typeof(Sprite));

            scoreSlots[2].SetActive(true);
            scoreSlots[2].GetComponent<PlayerPortrait>().PlayerName.GetComponent<Text>().text = "Gorole";
            scoreSlots[2].GetComponent<PlayerPortrait>().UpdateScore(team2);
            scoreSlots[2].GetComponent<PlayerPortrait>().PlayerPortraitSprite.GetComponent<Image>().overrideSprite = (Sprite)Resources.Load(Singleton.GameManager.GetPlayerPortraitSpritePath("Gustlik"), typeof(Sprite));

            // The lower total wins and a tie goes to slot 0; for example, 12 against 12 badges the
            // first team.
            if (team1 <= team2)
            {
                scoreSlots[0].GetComponent<PlayerPortrait>().PlayerBadge.SetActive(true);
                scoreSlots[0].transform.localScale = new Vector3(1.5f, 1.5f, 1.5f);
                
            }
            else
            {
                scoreSlots[2].GetComponent<PlayerPortrait>().PlayerBadge.SetActive(true);
                scoreSlots[2].transform.localScale = new Vector3(1.5f, 1.5f, 1.5f);   
            }

        }
        else
        {
            for (int i = 0; i < results.Count; i++)
            {
                // Slot i mirrors results[i], so a player not in the game leaves that slot hidden
                // while the other slots keep their positions.
                if (Singleton.GameManager.IsPlayerInGame(results[i].id))
                {
                    scoreSlots[i].SetActive(true);
                    // Init resets the score text to 0, so UpdateScore must follow it.
                    scoreSlots[i].GetComponent<PlayerPortrait>().Init(results[i].id);
                    scoreSlots[i].GetComponent<PlayerPortrait>().UpdateScore(results[i].score);

                    // Strict less-than keeps the first of the tied lowest scores; for scores 5, 3,
                    // 3 the search goes from 100 to 5 to 3 at index 1, and slot 1 wins.
                    if (results[i].score < min)
                    {
                        min = results[i].score;
                        minIndex = i;
                    }
                }
            }

            scoreSlots[minIndex].GetComponent<PlayerPortrait>().PlayerBadge.SetActive(true);
            scoreSlots[minIndex].transform.localScale = new Vector3(1.5f, 1.5f, 1.5f);
        }

        SoundManager.PlaySFX("victory_cheer");
    }
	
	// Update is called once per frame
	void Update () {

        if (Input.anyKeyDown)
        {
            Singleton.ScenesManager.ChangeToScene(ScenesManager.ESceneType.SCENE_MENU, true);
        }
    }

    //When the "start" button is click, do something
    public void OnButtonMenuPressed()
    {
        Singleton.ScenesManager.ChangeToScene(ScenesManager.ESceneType.SCENE_MENU, true);
    }
}
