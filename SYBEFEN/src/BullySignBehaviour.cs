/*
 * Shakes and enlarges a UI sign whenever the UI state changes to the boss warning. Start
 * subscribes to the static state event and caches the RectTransform, and OnDestroy unsubscribes.
 * Each warning runs four tweens at once, timed to two beats.
 */
using DG.Tweening;
using UnityEngine;

public class BullySignBehaviour : MonoBehaviour
{
    private RectTransform rectTransform;
	
	public BullySignBehaviour ()
	{
	}

    // Use this for initialization
    void Start () {
        UIStateManager.OnStateChange += UIStateManager_OnStateChange;
        rectTransform = GetComponent<RectTransform>();
    }

    void OnDestroy()
    {
        UIStateManager.OnStateChange -= UIStateManager_OnStateChange;
    }

    void UIStateManager_OnStateChange(State state)
    {
        if (state == State.BossWarning)
        {
            VibrationTween();
        }
    }

    private void VibrationTween()
    {
        // Resetting first makes every warning start from the same pose.
        rectTransform.anchoredPosition = Vector2.zero;
        rectTransform.localScale = Vector2.one;
        rectTransform.eulerAngles = Vector2.zero;

        // Ends half a second early: at 0.5 s per beat it lasts 0.5 s.
        rectTransform.DOAnchorPos(new Vector2(0, 10f), GameManager.instance.GetTimeBetweenBeats() * 2 - 0.5f)
            .SetEase(Ease.InElastic);

        rectTransform.DOPunchAnchorPos(new Vector2(100, 0), GameManager.instance.GetTimeBetweenBeats() * 2f, 10, 1f);

        rectTransform.DOScale(Vector2.one * 2f, GameManager.instance.GetTimeBetweenBeats() * 2f)
            .SetEase(Ease.InElastic);

        rectTransform.DORotate(new Vector3(0f, 0f, 10f), GameManager.instance.GetTimeBetweenBeats() * 2f, RotateMode.Fast)
            .SetEase(Ease.InElastic);
    }
}
