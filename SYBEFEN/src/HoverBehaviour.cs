/*
 * Bobs a UI element up by hoverDistance and back over hoverTime in an endless yoyo loop, measured
 * from the anchored position captured in Awake.
 */
using UnityEngine;
using DG.Tweening;

public class HoverBehaviour : MonoBehaviour {

    Vector2 startingPosition;
    RectTransform rectTransform;

    public float hoverTime = 1;
    public float hoverDistance = 10;
    public bool isHoverFromStart = true;

    void Awake ()
    {
        rectTransform = GetComponent<RectTransform>();
        startingPosition = rectTransform.anchoredPosition;
    }
	
    void Start ()
    {
        if (isHoverFromStart)
        {
            // A random delay of up to half a second keeps several hovering elements out of step.
            Invoke("ActivateHover", Random.Range(0.0f, 0.5f));
        }
    }

    public void ActivateHover ()
    {
        // Killing tweens tagged with this component and snapping back to the start position keeps
        // repeated calls from stacking loops or drifting.
        DOTween.Kill(this);
        rectTransform.anchoredPosition = startingPosition;
        rectTransform.DOAnchorPos(new Vector2(startingPosition.x, startingPosition.y + hoverDistance), hoverTime).SetEase(Ease.InOutCubic).SetLoops(-1, LoopType.Yoyo).SetId(this)
            .OnComplete(() => { });
    }

    void OnDisable ()
    {
        DOTween.Kill(rectTransform, true);
    }

    void OnDestroy()
    {
        DOTween.Kill(rectTransform, true);
    }

    void OnEnable ()
    {
        if (isHoverFromStart)
            ActivateHover();
    }

    public void StopHover ()
    {
        DOTween.Kill(rectTransform, true);
    }
}
