/*
 * Plays a looping jitter on a UI element while the UI is in the BroModeFail state, with the kind
 * of motion set by tweenStyle. Each instance listens to UIStateManager.OnStateChange from Awake
 * until OnDestroy. Continue and Retry reschedule themselves through Invoke while the state holds,
 * and Bounce starts nothing.
 */
using DG.Tweening;
using System;
using UnityEngine;

public class TweenBehaviour : MonoBehaviour
{
    public enum TweenStyle { Continue, Retry, Bounce }
    public TweenStyle tweenStyle;

    void Awake()
    {
        UIStateManager.OnStateChange += StateChanged;
    }

    void OnDestroy()
    {
        UIStateManager.OnStateChange -= StateChanged;
    }

    private void StateChanged(State state)
    {
        // The current state is read from UIStateManager.instance rather than from the state
        // argument.
        if (tweenStyle == TweenStyle.Continue && UIStateManager.instance.CurrentState == State.BroModeFail)
        {
            Continue();
        }

        if (tweenStyle == TweenStyle.Retry && UIStateManager.instance.CurrentState == State.BroModeFail)
        {
            Invoke("Retry", 1f);
        }
    }

    private void Continue()
    {
        // Cancelling first keeps only one call pending. The 0.4 s reschedule matches the tween
        // length, so each jitter starts as the last one ends.
        CancelInvoke("Continue");

        RectTransform rectTransform = GetComponent<RectTransform>();

        rectTransform.DORotate(new Vector3(UnityEngine.Random.Range(-20f, 20f), UnityEngine.Random.Range(-20f, 20f), UnityEngine.Random.Range(-2f, 2f)), 0.4f).SetEase(Ease.Linear);
        rectTransform.DOScale(new Vector3(UnityEngine.Random.Range(0.9f,1.1f), UnityEngine.Random.Range(0.9f, 1.1f), UnityEngine.Random.Range(0.9f, 1.1f)), 0.4f).SetEase(Ease.Linear);

        if (tweenStyle == TweenStyle.Continue && UIStateManager.instance.CurrentState == State.BroModeFail)
        {
            Invoke("Continue", 0.4f);
        }
    }

    private void Retry()
    {
        CancelInvoke("Retry");

        RectTransform rectTransform = GetComponent<RectTransform>();

        // The Z target is the current angle divided by 11, minus 20. From 0 it goes to -20, and
        // from 340 (how -20 reads back) it goes to about 10.9.
        rectTransform.DORotate(new Vector3(UnityEngine.Random.Range(-2f, 2f), UnityEngine.Random.Range(-2f, 2f), rectTransform.rotation.eulerAngles.z / 11f - 20), 1f).SetEase(Ease.OutElastic);

        if (tweenStyle == TweenStyle.Retry && UIStateManager.instance.CurrentState == State.BroModeFail)
        {
            Invoke("Retry", 1f);
        }
    }
}
