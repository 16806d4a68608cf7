/// <summary>
/// An integer state machine that reports its state, phase and time/frame counters to
/// OnProcessStateAndPhase subscribers. The owner calls Update each frame; it adds game or real
/// delta from Singleton.TimeMachine and raises the event with the current phase. ChangeState raises
/// DEINIT for the old state, resets all counters, and raises INIT for the new state. It then moves
/// to PROGRESS unless a handler changed the phase. StateAccomplished switches to DONE and resets
/// only the phase counters.
/// </summary>
public class StateMachine
{
  public enum StateMachinePhase
  {
    INIT,
    PROGRESS,
    DONE,
    DEINIT
  }

  public delegate void ProcessStateAndPhaseHandler(StatePhaseDesc statePhaseDesc);

  /// <summary>
  /// The empty default handler lets the event be raised without a null check.
  /// </summary>
  public event ProcessStateAndPhaseHandler OnProcessStateAndPhase = (StatePhaseDesc a) => { };

  public struct StatePhaseDesc
  {
    public int state;
    public StateMachinePhase phase;
    public int framesInState;
    public float timeInState;
    public int framesInPhase;
    public float timeInPhase;
  }

  private StatePhaseDesc _stateAndPhase;
  private TimeMachine.TimeMode _timeMode;

  public StateMachine(int state = 0, StateMachinePhase phase = StateMachinePhase.PROGRESS)
  {
    _stateAndPhase.state = state;
    _stateAndPhase.phase = phase;
  }

  public void SetTimeMode(TimeMachine.TimeMode timeMode)
  {
    _timeMode = timeMode;
  }

  public void ClearOnProcessStateAndPhase()
  {
    OnProcessStateAndPhase = (StatePhaseDesc a) => { };
  }

  public void Update()
  {
    if (_timeMode == TimeMachine.TimeMode.TIME_GAME)
    {
      _stateAndPhase.timeInState += Singleton.TimeMachine.deltaTimeGame;
      _stateAndPhase.timeInPhase += Singleton.TimeMachine.deltaTimeGame;
      // In game mode, frames are counted only while game time advances; real mode counts every
      // Update.
      if (Singleton.TimeMachine.deltaTimeGame > 0)
      {
        _stateAndPhase.framesInState++;
        _stateAndPhase.framesInPhase++;
      }
    }
    else
    {
      _stateAndPhase.timeInState += Singleton.TimeMachine.deltaTimeReal;
      _stateAndPhase.timeInPhase += Singleton.TimeMachine.deltaTimeReal;
      _stateAndPhase.framesInState++;
      _stateAndPhase.framesInPhase++;
    }
    ProcessStateAndPhase(_stateAndPhase);
  }

  private void ProcessStateAndPhase(StatePhaseDesc statePhaseDesc)
  {
    OnProcessStateAndPhase(statePhaseDesc);
  }

  public void ChangeState(int newState)
  {
    // ignore change to same state
    if (_stateAndPhase.state == newState)
    {
      return;
    }

    // deinit previous state
    _stateAndPhase.phase = StateMachinePhase.DEINIT;
    // DEINIT is raised while the old state's counters are still intact.
    ProcessStateAndPhase(_stateAndPhase);

    // change state
    _stateAndPhase.timeInState = 0;
    _stateAndPhase.framesInState = 0;
    _stateAndPhase.timeInPhase = 0;
    _stateAndPhase.framesInPhase = 0;
    _stateAndPhase.state = newState;

    // init new state
    _stateAndPhase.phase = StateMachinePhase.INIT;
    ProcessStateAndPhase(_stateAndPhase);

    // Handlers get a copy, so only calls back into the machine during INIT, such as
    // StateAccomplished, can change the phase kept here.
    if (_stateAndPhase.phase == StateMachinePhase.INIT)
    {
      _stateAndPhase.phase = StateMachinePhase.PROGRESS;
    }
  }

  public void StateAccomplished()
  {
    // State counters keep running; no event is raised until the next Update reports DONE.
    _stateAndPhase.timeInPhase = 0;
    _stateAndPhase.framesInPhase = 0;
    _stateAndPhase.phase = StateMachinePhase.DONE;
  }

  public int GetCurrentState()
  {
    return _stateAndPhase.state;
  }

  public StateMachinePhase GetCurrentPhase()
  {
    return _stateAndPhase.phase;
  }
}
