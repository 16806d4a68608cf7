/*
 * Runs a timed match. Restart spawns one player per participant, deals out control indexes at
 * random and starts three timers. The shake timer fires 2 seconds before the blackout timer, and
 * OnBlackTimeElapsed restarts both, so the pair repeats; each blackout reports back through
 * OnBlackout, which reshuffles controls. Kicked players are respawned at a start point, and when
 * the 90-second match timer ends the scores are saved and the score scene loads. Update freezes
 * scaled time whenever the game manager reports the game is not running.
 */
using UnityEngine;
using UnityEngine.UI;
using System.Collections;
using System.Collections.Generic;

public class GameController : MonoBehaviour
{
    public GameObject PlayerPrefab;
    public GameObject PlayersParent;

    public List<GameObject> Players;

    public Transform[] InitialPositions;

    public GameObject GameField;


    public Sprite[] playerHeads;

    public GameObject BlackoutCanvas;
    public GameObject GameTime;

    public GameObject Camera;
    public float BlackOutTimerSeconds = 15f;
    Timer blackoutTimer = new Timer();
    Timer blackoutShakeTimer = new Timer();
    Timer elevatorShakeTimer = new Timer();

    public GameObject scoreController;   
    
    public Timer MatchTimer = new Timer();
    
    // Use this for initialization
    void Start () 
    {
        SoundManager.PlayConnection("game");

        GameField.GetComponent<GameFieldControl>().OnPlayerKicked += OnPlayerKicked;
        BlackoutCanvas.GetComponent<BlackoutFadeControl>().OnBlackoutInProgress += OnBlackout;
        Players = new List<GameObject>();

        // Restart needs Players to be non-null, so the list is created just above.
        Restart();

        GetComponent<ElevatorShake>().DoShake();

    }

    public void Restart()
    {
        if (Players != null && Players.Count != 0)
        {
            // Destroys from the end back to the start; Clear below then empties the list.
            for (int i = (Players.Count) - 1; i >= 0; --i)
            {
                Destroy(Players[i]);
            }
        }
        Players.Clear();
        for (int i = 0; i < Singleton.GameManager.GetPlayerCount(); i++)
        {

            GameObject player = Instantiate(PlayerPrefab);
            player.transform.parent = PlayersParent.transform;
            // Player i takes start point i, so InitialPositions needs at least as many entries as
            // there are players.
            player.transform.localPosition = InitialPositions[i].transform.localPosition;

            // Ids from GetPlayerAtIndex are treated as one-based, so id 1 picks playerHeads[0].
            int headIndex = Singleton.GameManager.GetPlayerAtIndex(i) - 1;

            player.GetComponent<PlayerControl>().ReplaceHead(playerHeads[headIndex]);
            Players.Add(player);

        }


        RandomizeControls();

        blackoutTimer.Start(BlackOutTimerSeconds);
        blackoutTimer.OnTimeElapsed += OnBlackTimeElapsed;

        // Two seconds ahead of the blackout: with the 15-second default the shake fires at 13
        // seconds.
        blackoutShakeTimer.Start(BlackOutTimerSeconds - 2f);
        blackoutShakeTimer.OnTimeElapsed += OnShakeTimeElapsed;

        //90sec for match
        MatchTimer.Start(90f);
        MatchTimer.OnTimeElapsed += OnMatchEnded;
    }

    IEnumerator ResetPlayerCor (GameObject player)
    {
        yield return new WaitForSeconds(1f);
    }

    void ResetPlayer(GameObject player)
    {
        player.transform.localPosition = InitialPositions[ MathUtils.Random.Range(0,3) ].transform.localPosition;

        player.GetComponent<PlayerControl>().blockThisPlayer = false;
        player.GetComponent<Rigidbody2D>().velocity = Vector2.zero;
    }

    void OnPlayerKicked(GameObject playerOut)
    {
        // Stops the body and blocks input before the voice clip plays; ResetPlayer then clears the
        // block and moves the player to a random start point within the same call.
        playerOut.GetComponent<Rigidbody2D>().velocity = Vector2.zero;
        playerOut.GetComponent<PlayerControl>().blockThisPlayer = true;

        SoundManager.PlayCappedSFX(SoundManager.LoadFromGroup("voiceOver"), "voiceOver", float.MaxValue, float.MaxValue, Vector3.zero);

        ResetPlayer(playerOut);
    }
    
    void OnBlackTimeElapsed()
    {
        // Restarting both timers here keeps the shake-then-blackout pair repeating every
        // BlackOutTimerSeconds.
        blackoutTimer.Start(BlackOutTimerSeconds);
        blackoutShakeTimer.Start(BlackOutTimerSeconds - 2f);
        {
            if (BlackoutCanvas != null)
            {
                BlackoutCanvas.GetComponent<BlackoutFadeControl>().MakeBlackout();
            }
        }
    }

    void OnMatchEnded()
    {
        SoundManager.StopMusic();

        scoreController.GetComponent<ScoreController>().SaveMatchResult();
        Singleton.ScenesManager.ChangeToScene(ScenesManager.ESceneType.SCENE_SCORE, true);
    }
    
    void OnShakeTimeElapsed()
    {
        if (Camera != null)
        {
            Camera.GetComponent<CameraShake>().DoShake();
        }
    }
    void OnBlackout()
    {
        RandomizeControls();
    }

    void OnDestroy()
    {
        // Skipped when the singleton is no longer valid.
        if( Singleton.IsValid )
        {
            MatchTimer.Terminate();
            blackoutTimer.Terminate();
            blackoutShakeTimer.Terminate();
            GameField.GetComponent<GameFieldControl>().OnPlayerKicked -= OnPlayerKicked;
            BlackoutCanvas.GetComponent<BlackoutFadeControl>().OnBlackoutInProgress -= OnBlackout;
        }
    }
    // Update is called once per frame
    void Update () 
    {
        if (Singleton.GameManager.IsGameRunning)
        {
            
            // A time scale of 0 freezes physics and scaled time while the game is not running.
            Time.timeScale = 1f;
            if (blackoutTimer != null)
            {
                // Counts down from 90 with no decimals, e.g. 33.6 seconds elapsed gives 56.4,
                // shown as 56.
                GameTime.GetComponent<UnityEngine.UI.Text>().text = "Fajrant za: " + (90 - MatchTimer.TimeFromStart).ToString("0")+ "s";
            }
        }
        else
        {
            
            Time.timeScale = 0f;

        }


    }

    /// <summary>
    /// Draws without replacement: pass i picks one of the max - i entries still left (Random.Range
    /// excludes its upper bound), assigns it to Players[i] and removes it, so each entry is handed
    /// out at most once. With three players the picks come from 3, then 2, then 1 entries.
    /// </summary>
    void RandomizeControls()
    {
      
        List<int> controlsLeft = Singleton.GameManager.ActivePlayers;
        int max = Singleton.GameManager.GetPlayerCount();

        for (int i = 0; i < max; i++)
        {
            int index = Random.Range(0, max - i);
            Players[i].GetComponent<PlayerControl>().SetNewControls(controlsLeft[index]);
            controlsLeft.RemoveAt(index);

        }

    }

}
