/*
 * Toggles an in-game pause window from gamepad buttons 6 and 7 or a UI button, and sends the
 * restart and exit buttons to the game scene or the menu scene.
 */
using UnityEngine;
using UnityEngine.UI;
using UnityEngine.SceneManagement;

public class GameGUIScript : MonoBehaviour {
    public GameObject PauseWindow;
    private bool IsPauseWindowActive;

    void Start ()
    {
        PauseWindow.SetActive(IsPauseWindowActive);
    }
	
	// Update is called once per frame
	void Update ()
    {
        if (Input.GetKeyDown("joystick button 7")) OnButtonPausePressed();
        if (Input.GetKeyDown("joystick button 6")) OnButtonPausePressed();
    }

    public void OnButtonPausePressed()
    {
        IsPauseWindowActive = !IsPauseWindowActive;
        // The flag passed is true when the window is being hidden and false when it is being
        // shown.
        Singleton.GameManager.StartPauseGame(!IsPauseWindowActive);
        PauseWindow.SetActive(IsPauseWindowActive);
    }

    public void OnButtonRestartPressed()
    {
        Singleton.ScenesManager.ChangeToScene(ScenesManager.ESceneType.SCENE_GAME, true);
    }

    public void OnButtonExitPressed()
    {
        Singleton.ScenesManager.ChangeToScene(ScenesManager.ESceneType.SCENE_MENU, true);
    }
}
