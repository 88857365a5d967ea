/*
 * Shows its UI element in the states listed here and hides it in the others, following every
 * state change; TransitionToState moves it to one state by hand (Exit is never listed, so it
 * hides the element).
 */
using System;
using UnityEngine;

public class UIItemStates : MonoBehaviour
{
    public State[] states;

    void Awake()
    {
        UIStateManager.OnStateChange += TransitionToState;
    }

    void OnDestroy()
    {
        UIStateManager.OnStateChange -= TransitionToState;
    }

    public void TransitionToState(State state)
    {
        gameObject.SetActive(Array.IndexOf(states, state) >= 0);
    }
}
