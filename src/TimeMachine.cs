/*
 * Keeps three clocks, real, game and physics, each advanced from a shared Stopwatch by real
 * elapsed time times its own scale. Setting timeScale rescales game and physics and pushes the
 * physics scale into Unity's Time.timeScale, so physics runs 1.5 times as fast as game at any
 * scale. Update must be called once per frame to advance the clocks.
 */
using System.Diagnostics;

public class TimeMachine
{
	public enum TimeMode
	{
		TIME_GAME,
		TIME_ENGINE
	}

	const float PHYSYCS_WARMUP_SCALE = 0.02f;
	const float EARTH_PHYSICS_SPEED = 1.5f;//1.5
	const float WATER_PHYSICS_SPEED = 1.13f;//1.13

	/// <summary>
	/// One clock, whose effective scale is the value set multiplied by a fixed per-clock factor.
	/// </summary>
	private class TimeTriple
	{
		public float totalTime = 0;
		public float deltaTime = 0;

		public TimeTriple(float constantScale)
		{
			_constantScale = constantScale;
		}

		float _currentScale = 1;
		public float currentScale
		{
			get { return _currentScale; }
			// E.g. physics has factor 1.5, so setting 0.5 stores 0.75.
			set { _currentScale = value * _constantScale; }
		}

		float _constantScale = 1;
		public float constantScale
		{
			get { return _constantScale; }
			set { _constantScale = value; }
		}

		public void Update(float deltaTimeReal)
		{
			deltaTime = deltaTimeReal * _currentScale;
			totalTime += deltaTime;
		}
	}

	TimeTriple _real = new TimeTriple(1f);
	TimeTriple _game = new TimeTriple(1f);
	TimeTriple _physics = new TimeTriple(EARTH_PHYSICS_SPEED);

	public int frameSinceLastUnpause { get; private set; }

	public float deltaTimeReal
	{
		get { return _real.deltaTime; }
	}

	public float deltaTimeGame
	{
		get { return _game.deltaTime; }
	}

	public float deltaTimePhysics
	{
		get { return _physics.deltaTime; }
	}

	public float totalTimeReal
	{
		get { return _real.totalTime; }
	}

	public float totalTimeGame
	{
		get { return _game.totalTime; }
	}

	public float totalTimePhysics
	{
		get { return _physics.totalTime; }
	}

	float _timeScale;
	public float timeScale
	{
		get { return _timeScale; }
		set
		{
			// A change from 0 to a positive scale restarts the unpause frame count. The
			// constructor's first set also hits this case, since the field starts at 0.
			if (_timeScale == 0 && value > 0)
			{
				frameSinceLastUnpause = 0;
			}

			_timeScale = value;
			_game.currentScale = _timeScale;
			_physics.currentScale = _timeScale;
			UnityEngine.Time.timeScale = _physics.currentScale;
		}
	}

	public void EnablePhysicsWarmUpScale(bool enable)
	{

		if (enable)
		{
			UnityEngine.Time.timeScale = PHYSYCS_WARMUP_SCALE;
		}
		else
		{
			UnityEngine.Time.timeScale = 0;
		}
	}

	float _previousTimeReal = 0;

	public float timeSinceStartup
	{
		get
		{
			DebugUtils.Assert(stopwatchStart != null,"Time not initialized");
			// Millisecond resolution, returned in seconds.
			return stopwatchStart.ElapsedMilliseconds/ 1000.0f;
		}
	}

	Stopwatch stopwatchStart;

	public TimeMachine()
	{
		stopwatchStart = System.Diagnostics.Stopwatch.StartNew();
		timeScale = 1f;
	}

	public void Initialize()
	{
	}

	public void OnApplicationPause(bool focus)
	{
		// Resets the reference point on both pause and resume, so time spent paused is not added
		// as one large delta on the next Update.
		_previousTimeReal = timeSinceStartup;
	}

	public void Update()
	{
		// E.g. stopwatch at 2.016 s and previous at 2.000 s gives 0.016 s; at scale 1 game gets
		// 0.016 and physics 0.024.
		float dRealTime = timeSinceStartup - _previousTimeReal;
		_previousTimeReal = timeSinceStartup;

		_real.Update(dRealTime);
		_game.Update(dRealTime);
		_physics.Update(dRealTime);

		frameSinceLastUnpause += 1;
	}
}
