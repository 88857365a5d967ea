/*
 * Holds the current UI state and tells every OnStateChange listener when it changes; the game
 * starts in the menu.
 */
using System;
using UnityEngine;

public class UIStateManager : MonoBehaviour
{
    /// <summary>
    /// Set in Awake to the last instance awoken; ValranorBehaviour reads CurrentState through it.
    /// </summary>
    public static UIStateManager instance;

    /// <summary>
    /// Static, so UIItemStates subscribes in Awake without finding this object.
    /// </summary>
    public static event Action<State> OnStateChange;

    /// <summary>
    /// InMenu, the enum's first value, until a state method runs; no event is raised for it.
    /// </summary>
    public State CurrentState
    {
        get;
        private set;
    }

    void Awake()
    {
        instance = this;
    }

    public void MainState()
    {
        SetState(State.InMenu);
    }

    public void GameState()
    {
        SetState(State.Game);
    }

    public void BossWarning()
    {
        SetState(State.BossWarning);
    }

    public void BossState()
    {
        SetState(State.Boss);
    }

    public void BroModeFailState()
    {
        SetState(State.BroModeFail);
    }

    public void ResultState()
    {
        SetState(State.Result);
    }

    public void TutorialState()
    {
        SetState(State.Tutorial);
    }

    private void SetState(State state)
    {
        // Stored before listeners run; setting the current state again still raises the event.
        CurrentState = state;

        if (OnStateChange != null)
        {
            OnStateChange(state);
        }
    }
}
