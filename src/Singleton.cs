/*
 * A MonoBehaviour that creates the game's service objects in Awake, exposes them through static
 * properties, and passes Unity callbacks on to them. All four are created before any is
 * initialized, because GameManager.Initialize subscribes to the ScenesManager event. On disable
 * every static reference is cleared, so the accessors then return null and IsValid turns false.
 */
using UnityEngine;

public class Singleton : MonoBehaviour
{
	TimeMachine _timeMachine;
	ScenesManager _scenesManager;
	static ScenesManager _scenesManagerS;
	GameManager _gameManager;
	static GameManager _gameManagerS;
	ErrorHandler _errorHandler;
	static ErrorHandler _errorHandlerS;
	static TimeMachine _timeMachineS = null;
	static Singleton _instance;
	static bool _isQuitting = false;
	static bool _isInitialized = false;

	public static TimeMachine TimeMachine
	{
		get { return _timeMachineS; }
	}
	
	public static ScenesManager ScenesManager
	{
		get { return _scenesManagerS; }
	}

	public static GameManager GameManager
	{
		get { return _gameManagerS; }
	}

	public static ErrorHandler ErrorHandler
	{
		get { return _errorHandlerS; }
	}

	public static bool IsValid
	{get
		{
			return ! _isQuitting
					&& _instance != null
					&& _isInitialized
					;
		}
	}

	public static Singleton Instance
	{
		get
		{
			return _instance;
		}
	}

	void Awake()
	{
		_instance = this;
		Create();
		Initialize();
		_isInitialized = true;
	}

	void Create()
	{
		_timeMachine = new TimeMachine();
		_timeMachineS = _timeMachine;
		_scenesManager = new ScenesManager();
		_scenesManagerS = _scenesManager;
		_gameManager = new GameManager();
		_gameManagerS = _gameManager;
		_errorHandler = new ErrorHandler();
		_errorHandlerS = _errorHandler;
	}

	void Initialize()
	{
		_timeMachine.Initialize();
		_gameManager.Initialize();
		_errorHandler.Initialize();
		_scenesManager.Initialize();
	}

	void Update()
	{
		// Time advances first so the others see this frame's deltas. Scene-load completion, which
		// can change the game state, is handled before the game manager updates.
		_timeMachine.Update();
		_scenesManager.Update();
		_gameManager.Update();
	}

	void LateUpdate()
    {
	}

	void OnApplicationPause(bool focus)
	{
		// Skips pause callbacks that come before Awake finishes or after disabling, when the
		// services may be null.
		if (! IsValid)
		{
			return;
		}

		_timeMachine.OnApplicationPause(focus);
		_scenesManager.OnApplicationPause(focus);
	}

	void OnGUI()
	{
		_errorHandler.OnGUI();
	}

	void OnDestroy()
	{
		StopAllCoroutines();
	}

	void OnDisable()
	{
		_isQuitting = true;
		_timeMachineS = null;
		_timeMachine = null;
		_scenesManagerS = null;
		_scenesManager = null;
		// Only the game manager is deinitialized before its reference is dropped.
		_gameManager.Deinitialize();
		_gameManagerS = null;
		_gameManager = null;
		_errorHandlerS = null;
		_errorHandler = null;
		_instance = null;
	}
}
