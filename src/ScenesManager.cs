/*
 * Loads game scenes additively over a lasting base scene and shows a loading screen with percent
 * progress while they load. ChangeToScene starts an async load and Update polls it each frame.
 * When the load completes, Update hides the screen, makes the new scene active and raises
 * OnSceneChangeEvent. The class also tracks whether the application was started fresh, paused, or
 * resumed from background. Initialize must run before any scene change, since it finds the loading
 * screen and fills the name table.
 */
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.SceneManagement;

public class ScenesManager
{
	public enum ESceneType
	{
		SCENE_GLOBAL_ONLY,
		SCENE_MENU,
		SCENE_GAME,
		SCENE_OTHER,
		SCENE_SELECT,
		SCENE_SELECT_TEAM,
		SCENE_SCORE
	};

	private Dictionary<ESceneType, string> _scenesDictionary = new Dictionary<ESceneType, string>();
	private const float _CURTAIN_FADE_TIME_SEC = 0.15f;

	public delegate void SceneChangeEvent(ESceneType currentScene);
	/// <summary>
	/// Starts with an empty handler, so raising the event needs no null check.
	/// </summary>
	public event SceneChangeEvent OnSceneChangeEvent = delegate { };

	public enum EApplicationLaunchType
	{
		IS_FIRST_LAUNCH,
		IS_PAUSED,
		IS_LAUNCH_FROM_BACKGROUND
	}
	
	public EApplicationLaunchType ApplicationLaunchType { get; private set; }
	
	private LoadingScreenScript loadingScreen;
	
	private ESceneType _currentScene;
	private ESceneType _sceneToLoad;
	private AsyncOperation _sceneLoadOperation;

	public ScenesManager()
	{
		_currentScene = ESceneType.SCENE_GLOBAL_ONLY;
		ApplicationLaunchType = EApplicationLaunchType.IS_FIRST_LAUNCH;
	}
	
	private void InitializeLoadingScreen()
	{
		// Requires an object named "LoadingScreen" with a LoadingScreenScript in the scene at
		// startup; without it this line throws.
		loadingScreen = GameObject.Find("LoadingScreen").GetComponent<LoadingScreenScript>();
		loadingScreen.gameObject.SetActive(false);
	}

	private void ShowLoadingScreen()
	{
		loadingScreen.gameObject.SetActive(true);
		SetLoadingProgress(0f);
	}

	private void HideLoadingScreen()
	{
		loadingScreen.gameObject.SetActive(false);
	}

	private void SetLoadingProgress(float progress)
	{
		// Turns a 0..1 fraction into a whole percent, truncating: 0.456 becomes "45%". Values
		// outside the range are clamped.
		loadingScreen.SetProgressText(((int)Mathf.Clamp(progress * 100f, 0f, 100f)).ToString() + "%");
	}

	private void FillDictionary()
	{
		_scenesDictionary.Add(ESceneType.SCENE_GAME, "game");
		_scenesDictionary.Add(ESceneType.SCENE_MENU, "menu");
		_scenesDictionary.Add(ESceneType.SCENE_SELECT, "select");
		_scenesDictionary.Add(ESceneType.SCENE_SELECT_TEAM, "select_team");
		// Types without an entry, such as SCENE_OTHER, are rejected by ChangeToScene with an error
		// log.
		_scenesDictionary.Add(ESceneType.SCENE_GLOBAL_ONLY, "menu");
		_scenesDictionary.Add(ESceneType.SCENE_SCORE, "scores");
	}

	public void Initialize()
	{
		InitializeLoadingScreen();
		ShowLoadingScreen();
		FillDictionary();
		// No scene is requested here; the menu is loaded later, when FirstLodingScreenKeyPress is
		// called.
		loadingScreen.WaitForPressMode();
	}

	public void OnApplicationPause(bool pause)
	{
		// A resume only moves to IS_LAUNCH_FROM_BACKGROUND after a pause was seen; otherwise a
		// first launch stays IS_FIRST_LAUNCH.
		if (pause == false)
		{
			//check if IsPause was really set.
			if (ApplicationLaunchType == EApplicationLaunchType.IS_PAUSED)
			{
				ApplicationLaunchType = EApplicationLaunchType.IS_LAUNCH_FROM_BACKGROUND;
			}
		}
		else
		{
			ApplicationLaunchType = EApplicationLaunchType.IS_PAUSED;
		}
	}

	public void ChangeToScene(ESceneType nextScene, bool unloadPrevious = false)
	{
		// Stored before the lookup; Update makes it the current scene once the load finishes.
		_sceneToLoad = nextScene;
		string sceneName;

		if (_scenesDictionary.TryGetValue(nextScene, out sceneName))
		{
			_sceneLoadOperation = SceneManager.LoadSceneAsync(sceneName, LoadSceneMode.Additive);
			_sceneLoadOperation.allowSceneActivation = true;
			ShowLoadingScreen();
			loadingScreen.ProgressMode();
			// The previous scene is unloaded at once, while the new one is still loading, and the
			// base scene is never unloaded.
			if (unloadPrevious)
			{
				if (_currentScene != ESceneType.SCENE_GLOBAL_ONLY)
				{
							UnloadCurrentScene();
				}
				else
				{
					DebugUtils.LogError("SceneManager: you cannot unload global scene!");
				}
			}
		}
		else
		{
			DebugUtils.LogError("SceneManager: wrong scene load request! Check scene dictionary in file ScenesManager.ScenesDict");
		}
	}

	public void Update()
	{
		if (_sceneLoadOperation != null)
		{
			if (_sceneLoadOperation.isDone == false)
			{
				SetLoadingProgress(_sceneLoadOperation.progress);
			}
			else
			{
				HideLoadingScreen();
				// The current and active scene change only after the load is done, so event
				// handlers already see the new scene active.
				_currentScene = _sceneToLoad;
				SetSceneActive(_currentScene);
				_sceneLoadOperation = null;
				OnSceneChangeEvent(_currentScene);
			}
		}
	}

	private void UnloadCurrentScene()
	{
		string sceneName;
		if (_scenesDictionary.TryGetValue(_currentScene, out sceneName))
		{
			SceneManager.UnloadScene(sceneName);
		}
	}

	private void SetSceneActive(ESceneType sceneToActivate)
	{
		string sceneName;
		if (_scenesDictionary.TryGetValue(sceneToActivate, out sceneName))
		{
			SceneManager.SetActiveScene(SceneManager.GetSceneByName(sceneName));
		}
	}
	
	public void FirstLodingScreenKeyPress()
	{
		ChangeToScene(ESceneType.SCENE_MENU);
	}
}
