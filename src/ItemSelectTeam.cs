/*
 * Shows one player's name and portrait on the team screen and slides the card sideways to show
 * that player's team.
 */
using UnityEngine;
using UnityEngine.UI;

public class ItemSelectTeam : MonoBehaviour
{
    public Text playerName;
    public Image playerImage;
    private float horizontalOffset = 500.0f;

    public void SetTeam(int team)
    {        
        Vector3 target_pos = this.transform.localPosition;
        // Position is the team times 500, so team -1 sits at x -500, team 0 at x 0 and team 1 at x
        // 500.
        target_pos.x = team * horizontalOffset;
        this.transform.localPosition = target_pos;
    }

    public void init(int playerId)
    {
        Debug.Log("init wiht playerId " + playerId);
        string name = Singleton.GameManager.GetPlayerName(playerId);
        playerName.text = name;
        playerImage.overrideSprite = (Sprite)Resources.Load(Singleton.GameManager.GetPlayerPortraitSpritePath(name), typeof(Sprite));
    }
}
