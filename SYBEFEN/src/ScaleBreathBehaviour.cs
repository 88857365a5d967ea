/*
 * Makes a UI element breathe: its scale loops back and forth between scaleMin and scaleMax
 * forever. The loop can act on X only, on Y only, or on all axes; uniform breathing starts at the
 * minimum, or at the maximum when mirrorBreath is set. Awake caches the starting scale so every
 * restart resets to it first. Breathing starts in Start and on each enable when
 * isBreathingFromStart is set, and disable, destroy or StopScaleBreathing kill the tweens on the
 * transform.
 */
using DG.Tweening;
using UnityEngine;
using UnityEngine.UI;

public class ScaleBreathBehaviour : MonoBehaviour
{
    public float breathTime = 1f;
    public float scaleMax = 1f;
    public float scaleMin = .5f;
    public bool mirrorBreath;
    public bool isBreathingFromStart = true;
    public bool isOnlyX;
    public bool isOnlyY;
    private Vector3 startingScale;
    private RectTransform rectTransform;

    private void Awake()
    {
        rectTransform = GetComponent<RectTransform>();
        startingScale = rectTransform.localScale;
    }

    private void Start()
    {
        if (isBreathingFromStart)
        {
            ActivateScaleBreathing();
        }
    }

    public void ActivateScaleBreathing()
    {
        // Start and OnEnable both call this on the first activation. Killing the tweens tagged
        // with this component first keeps two loops from stacking.
        DOTween.Kill(this);
        rectTransform.localScale = startingScale;

        if (isOnlyX)
        {
            // X starts at the cached X times scaleMin and loops to scaleMax. Y stays at its cached
            // value.
            rectTransform.localScale = new Vector3(rectTransform.localScale.x * scaleMin, rectTransform.localScale.y);
            rectTransform.DOScale(new Vector3(scaleMax, rectTransform.localScale.y), breathTime).
                SetLoops(-1, LoopType.Yoyo).SetEase(Ease.InOutCubic).SetId(this);
        }
        else if (isOnlyY)
        {
            // Y starts at scaleMin and loops to scaleMax. X stays at its cached value.
            rectTransform.localScale = new Vector3(rectTransform.localScale.x, scaleMin);
            rectTransform.DOScale(new Vector3(rectTransform.localScale.x, scaleMax), breathTime).
                SetLoops(-1, LoopType.Yoyo).SetEase(Ease.InOutCubic).SetId(this);
        }
        else if (mirrorBreath)
        {
            // Mirrored breathing is reversed: it starts at scaleMax and shrinks toward scaleMin.
            rectTransform.localScale = Vector3.one * scaleMax;
            rectTransform.DOScale(Vector3.one * scaleMin, breathTime).
                SetLoops(-1, LoopType.Yoyo).SetEase(Ease.InOutCubic).SetId(this).OnComplete(() =>
                {
                    return;
                });
        }
        else
        {
            rectTransform.localScale = Vector3.one * scaleMin;
            rectTransform.DOScale(Vector3.one * scaleMax, breathTime).
                SetLoops(-1, LoopType.Yoyo).SetEase(Ease.InOutCubic).SetId(this).OnComplete(() =>
                {
                    return;
                });
        }

    }

    private void OnDisable()
    {
        // The shortcut tweens target the transform, so this kill also stops the loop tagged with
        // this component.
        DOTween.Kill(rectTransform);
    }

    private void OnDestroy()
    {
        DOTween.Kill(rectTransform);

    }

    private void OnEnable()
    {
        if (isBreathingFromStart)
            ActivateScaleBreathing();
    }

    public void StopScaleBreathing()
    {
        DOTween.Kill(rectTransform);
    }
}
