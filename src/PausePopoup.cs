/*
 * While the pause popup is active, button 0 on any joystick returns to the menu and button 1
 * restarts the game scene, each with a button sound.
 */
using UnityEngine;
using UnityEngine.SceneManagement;

public class PausePopoup : MonoBehaviour {

	// Use this for initialization
	void Start () {
		
	}
	
	// Update is called once per frame
	void Update () {
		if (Input.GetKeyDown("joystick button 0"))
		{
			Singleton.ScenesManager.ChangeToScene(ScenesManager.ESceneType.SCENE_MENU, true);
            SoundManager.PlaySFX("button_press");
		}

		if (Input.GetKeyDown("joystick button 1"))
		{
			Singleton.ScenesManager.ChangeToScene(ScenesManager.ESceneType.SCENE_GAME, true);
            SoundManager.PlaySFX("button_press");
		}
	}
}
