/*
 * Counts down with a coroutine on Singleton.Instance, measuring timeSinceStartup against a start
 * stamp and raising OnTimeElapsed once the duration passes. Start restarts any running countdown,
 * and Terminate stops it without raising the event.
 */
using System.Collections;
using UnityEngine;

public class Timer
{
  public delegate void OnTimeElapsedHandler();

  public event OnTimeElapsedHandler OnTimeElapsed = () => { };

  private float _startTimeStamp;
  private Coroutine _timerCoroutine;

  public Timer()
  {
    IsTimerRunning = false;
    ResetTimeCounters();
  }

  public float TimeToCount { get; private set; }

  public float TimeFromStart { get; private set; }

  public bool IsTimerRunning { get; private set; }


  private void ResetTimeCounters()
  {
    _startTimeStamp = 0;
    TimeToCount = 0;
    TimeFromStart = 0;
  }

  private IEnumerator UpdateTimerCoroutine()
  {
    IsTimerRunning = true;

    // The sample is taken before each end-of-frame wait, so the event fires on the resume after a
    // sample reaches TimeToCount.
    while (TimeFromStart < TimeToCount)
    {
      TimeFromStart = Singleton.TimeMachine.timeSinceStartup - _startTimeStamp;
      yield return new WaitForEndOfFrame();
    }

    IsTimerRunning = false;
    OnTimeElapsed();
  }

  public void Start(float timeToCount)
  {
    DebugUtils.Assert(timeToCount > 0, null);

    StopTimerCoroutine();

    TimeToCount = timeToCount;
    TimeFromStart = 0;
    _startTimeStamp = Singleton.TimeMachine.timeSinceStartup;
    _timerCoroutine = Singleton.Instance.StartCoroutine(UpdateTimerCoroutine());
  }

  private void StopTimerCoroutine()
  {
    if (IsTimerRunning)
    {
      if (_timerCoroutine != null)
      {
        Singleton.Instance.StopCoroutine(_timerCoroutine);
        _timerCoroutine = null;
      }
      IsTimerRunning = false;
    }
  }

  public void Terminate()
  {
    ResetTimeCounters();
    StopTimerCoroutine();
  }

  public float GetTimeToEnd()
  {
    // Uses the stamp rather than TimeFromStart, so the value is current between coroutine steps;
    // after Terminate both fields are 0, so it clamps to 0.
    float timeToEnd = TimeToCount - (Singleton.TimeMachine.timeSinceStartup - _startTimeStamp);
    if (timeToEnd < 0) timeToEnd = 0;

    return timeToEnd;
  }
}
