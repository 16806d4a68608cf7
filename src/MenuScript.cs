/*
 * Main menu: gamepad button 0 or the team UI button starts team mode, and button 1 or the start UI
 * button starts free-for-all. Both go to character select with a click sound, and button 6 quits.
 */
using UnityEngine;
using UnityEngine.UI;

public class MenuScript : MonoBehaviour {

    private bool IsBannerShown = false;
    
    // Use this for initialization
    void Start () {
        // Entering the menu always clears team mode, so a mode from a previous game does not carry
        // over.
        Singleton.GameManager.TeamDeathmatch = false;
        SoundManager.PlayConnection("menu", false, 0);
    }
	
	// Update is called once per frame
    void Update () {
        if (Input.GetKeyDown("joystick button 0"))
        {
            // The flag is set before the scene change, so character select reads the chosen mode.
            Singleton.GameManager.TeamDeathmatch = true;
            Singleton.ScenesManager.ChangeToScene(ScenesManager.ESceneType.SCENE_SELECT, true);
            SoundManager.PlaySFX("button_press");
        }

        if (Input.GetKeyDown("joystick button 1"))
        {
            Singleton.GameManager.TeamDeathmatch = false;
            Singleton.ScenesManager.ChangeToScene(ScenesManager.ESceneType.SCENE_SELECT, true);
            SoundManager.PlaySFX("button_press");
        }

        if (Input.GetKeyDown("joystick button 6"))
        {
            Application.Quit();
        }
    }

    //When the "start" button is click, do something
    public void OnButtonStartPressed()
    {
        Singleton.GameManager.TeamDeathmatch = false;
        Singleton.ScenesManager.ChangeToScene(ScenesManager.ESceneType.SCENE_SELECT, true);
        SoundManager.PlaySFX("button_press");
    }

    public void OnButtonStartTeamPressed()
    {
        Singleton.GameManager.TeamDeathmatch = true;
        Singleton.ScenesManager.ChangeToScene(ScenesManager.ESceneType.SCENE_SELECT, true);
        SoundManager.PlaySFX("button_press");
    }
}
