/*
 * Runs a one-shot lights-out effect as a small state machine. READY waits, and MakeBlackout starts
 * the effect. START turns both spotlights and the ambient light black. WAIT raises
 * OnBlackoutInProgress and holds the dark. END fades the lights back to BasicColor along the
 * lightsFadeIn curve and then returns to READY. The machine is ticked only while the game is
 * running.
 */
using UnityEngine;

public class BlackoutFadeControl : MonoBehaviour
{
    public delegate void BlackOutInProgress();
    private enum BlackoutState
    {
        READY,
        START,
        WAIT,
        END
    }

    /// <summary>
    /// Starts with an empty handler, so the event can be raised in WAIT even when nothing has
    /// subscribed.
    /// </summary>
    public event BlackOutInProgress OnBlackoutInProgress = () => { };

    private StateMachine stateMachine;

    public Light spotlight1;
    public Light spotlight2;
    public Light ambientLight;
    public Color BasicColor;
    public AnimationCurve lightsFadeIn;

    void Start()
    {
        stateMachine = new StateMachine((int)BlackoutState.READY, StateMachine.StateMachinePhase.PROGRESS);
        stateMachine.OnProcessStateAndPhase += OnProcessStateAndPhase;
    }

    // Update is called once per frame
    void Update()
    {
        if (Singleton.GameManager.IsGameRunning)
        {
            stateMachine.Update();
        }
        
    }

    public void MakeBlackout()
    {
        // A request during a blackout already in progress is ignored; only READY can start a new
        // one.
        if (stateMachine.GetCurrentState() == (int)BlackoutState.READY)
        {
            SetState(BlackoutState.START);
        }
    }

    private void OnProcessStateAndPhase(StateMachine.StatePhaseDesc statePhaseDesc)
    {
        switch ((BlackoutState)statePhaseDesc.state)
        {
            case BlackoutState.READY:
                break;
            case BlackoutState.START:
                if (statePhaseDesc.phase == StateMachine.StateMachinePhase.INIT)
                {
                    spotlight1.color = Color.black;
                    spotlight2.color = Color.black;
                    ambientLight.color = Color.black;
                    // Moving straight on from START means the lights go dark once, on entry, and
                    // WAIT takes over.
                    SetState(BlackoutState.WAIT);
                }
                break;
            case BlackoutState.WAIT:
                if (statePhaseDesc.phase == StateMachine.StateMachinePhase.INIT)
                {
                    OnBlackoutInProgress();
                }
                else
                {
                    if (statePhaseDesc.phase == StateMachine.StateMachinePhase.PROGRESS)
                    {
                        // After more than 2.0 of timeInPhase in the dark, the fade-back begins.
                        if (statePhaseDesc.timeInPhase > 2.0f)
                        {
                            SetState(BlackoutState.END);
                        }
                    }
                }
                break;
            case BlackoutState.END:
                if (statePhaseDesc.phase == StateMachine.StateMachinePhase.PROGRESS)
                {
                    Color color = new Color();
                    // Each channel runs from black to BasicColor by the curve's value at the
                    // current phase time; for example a curve value of 0.5 on a BasicColor of
                    // (0.8, 0.6, 0.4) gives (0.4, 0.3, 0.2).
                    color.r = Mathf.Lerp(0, BasicColor.r, lightsFadeIn.Evaluate(statePhaseDesc.timeInPhase));
                    color.g = Mathf.Lerp(0, BasicColor.g, lightsFadeIn.Evaluate(statePhaseDesc.timeInPhase));
                    color.b = Mathf.Lerp(0, BasicColor.b, lightsFadeIn.Evaluate(statePhaseDesc.timeInPhase));
                    color.a = 1.0f;
                    spotlight1.color = color;
                    spotlight2.color = color;
                    ambientLight.color = color;
                    // The fade ends on the first frame past 1.0 and leaves the lights at that
                    // frame's colour rather than snapping to BasicColor.
                    if (statePhaseDesc.timeInPhase > 1.0f)
                    {
                        SetState(BlackoutState.READY);
                    }
                }
                break;
        }
    }

    private void SetState(BlackoutState newState)
    {
        stateMachine.ChangeState((int)newState);
    }
}
