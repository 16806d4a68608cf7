/*
 * Keeps a score for each joined player during a match, counting how many times that player is
 * kicked off the field, and shows it on per-player portraits or as two team totals. Awake builds
 * the result list and decides which portraits and team labels are visible. Each OnPlayerKicked
 * event then raises one entry and refreshes the display, and SaveMatchResult hands the list to the
 * game manager when the match ends.
 */
using UnityEngine;
using System.Collections.Generic;

public class ScoreController : MonoBehaviour 
{
    public class Results
    {
        public int id;
        public string name;
        public int score;

    }

    public GameObject GameField;

    public PlayerPortrait[] PlayerPortraitControls;

    public GameObject Team1Name;
    public GameObject Team2Name;

    public UnityEngine.UI.Text Team1Score;
    public UnityEngine.UI.Text Team2Score;
    
    List<Results> resultsList;

    void Awake () 
    {
        GameField.GetComponent<GameFieldControl>().OnPlayerKicked += OnPlayerKicked;

        resultsList = new List<Results>();

        // Player ids are one-based: slot i of PlayerPortraitControls belongs to player i + 1, and
        // the slots of absent players are hidden.
        for (int i = 0; i < GameManager.MaxPlayersCount; ++i)
        {
            if (Singleton.GameManager.IsPlayerInGame(i + 1))
            {
                Results result = new Results();
                result.id = i + 1;
                result.score = 0;
                result.name = Singleton.GameManager.GetPlayerName(result.id);
                resultsList.Add(result);

                PlayerPortraitControls[i].Init(result.id);
                
                
                // Individual scores are shown only outside team deathmatch.
                if (!Singleton.GameManager.TeamDeathmatch)
                {
                    PlayerPortraitControls[i].DisplayIndividualScore(true);
                }
                else
                {
                    PlayerPortraitControls[i].DisplayIndividualScore(false);
                }

            }
            else
            {
                PlayerPortraitControls[i].gameObject.SetActive(false);
            }
        }
        
        if (Singleton.GameManager.TeamDeathmatch)
        {
           
            Team1Name.SetActive(true);
            Team2Name.SetActive(true);
            
            Team1Score.gameObject.SetActive(true);
            Team2Score.gameObject.SetActive(true);
        }
        else
        {
            Team1Name.SetActive(false);
            Team2Name.SetActive(false);

            Team1Score.gameObject.SetActive(false);
            Team2Score.gameObject.SetActive(false);
        }
    }

    void OnDestroy()
    {
        if (GameField != null)
        {
            GameField.GetComponent<GameFieldControl>().OnPlayerKicked -= OnPlayerKicked;
        }
    }

    public void SaveMatchResult()
    {
        Singleton.GameManager.SaveMatchResult(resultsList);
    }

    void OnPlayerKicked(GameObject playerKicked)
    {
        // The kicked player's control index serves as its id and is matched against the ids
        // assigned in Awake.
        int playerId = playerKicked.GetComponent<PlayerControl>().ControlerInCharge;

        Results r = resultsList.Find(x => x.id == playerId);
        // The kicked player's own entry goes up, so the score counts times kicked out.
        r.score++;

        for (int i = 0; i < PlayerPortraitControls.Length; ++i)
        {
            if (PlayerPortraitControls[i].PlayerId == playerId)
            {
                PlayerPortraitControls[i].UpdateScore(r.score);
            }
        }


        // Both totals are recomputed from all results on every kick: players whose team is -1 add
        // to Team1Score and all others to Team2Score.
        if( Singleton.GameManager.TeamDeathmatch)
        {
            int team1Score = 0;
            int team2Score = 0;

            for (int i = 0; i < resultsList.Count; ++i)
            {
                if (Singleton.GameManager.GetPlayersTeam (resultsList[i].id) == -1)
                {
                    team1Score += resultsList[i].score;
                }
                else
                {
                    team2Score += resultsList[i].score;
                }
            }
            
            Team1Score.text = "Gleby: " + team1Score;
            Team2Score.text = "Gleby: " + team2Score;
        }
    }

   
}
