/*
 * Fills one player's results card with a name, a portrait sprite and a score text, all looked up
 * through GameManager by player id.
 */
using UnityEngine;
using UnityEngine.UI;

public class PlayerPortrait : MonoBehaviour {
    public int PlayerId;

    public GameObject PlayerPortraitSprite;
    public GameObject PlayerScore;
    public GameObject PlayerName;
    public GameObject PlayerBadge;

    // Use this for initialization
    void Start () {
		
	}

    public void DisplayIndividualScore(bool active)
    {
        PlayerScore.SetActive(active);
    }

    public void UpdateScore(int newScore)
    {
        PlayerScore.GetComponent<Text>().text = "Gleby: " + newScore;
    }


    public void Init(int playerId)
    {
        // Init resets the score text to 0, so callers that show a real score call UpdateScore
        // after Init.
        UpdateScore(0);
        PlayerId = playerId;

        PlayerName.GetComponent<Text>().text = Singleton.GameManager.GetPlayerName(PlayerId);
        // The portrait path is chosen from the player's name, not from the id.
        PlayerPortraitSprite.GetComponent<Image>().overrideSprite = (Sprite)Resources.Load(Singleton.GameManager.GetPlayerPortraitSpritePath(Singleton.GameManager.GetPlayerName(PlayerId)), typeof(Sprite));
    }
}
