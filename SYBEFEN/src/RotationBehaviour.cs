/*
 * Spins a UI element endlessly around Z. Each activateRotation call adds one relative full turn at
 * linear speed, and on completion it calls itself again. Spinning starts in Start, and again on
 * re-enable, when RototateFromStart is set; disabling or destroying the object stops it.
 */
using DG.Tweening;
using UnityEngine;
using UnityEngine.UI;

public class RotationBehaviour : MonoBehaviour
{
    public float rotationTime = 1f;
    public bool RototateFromStart = true;
    public bool counterClockwise;

    RectTransform rectTransform;

    Vector3 startingRotation;
    float directionalMultiplyer;

    private void Start()
    {
        rectTransform = GetComponent<RectTransform>();
        startingRotation = rectTransform.localEulerAngles;

        if (RototateFromStart)
        {
            activateRotation();
        }
    }

    public void activateRotation()
    {
        // Positive Z is counter-clockwise in Unity, so counterClockwise uses +360 and the default
        // uses -360.
        if (counterClockwise) directionalMultiplyer = 1; else directionalMultiplyer = -1;

        rectTransform.DORotate(new Vector3(0, 0, 360 * directionalMultiplyer), rotationTime, RotateMode.LocalAxisAdd).SetEase(Ease.Linear).SetId(this).OnComplete(() =>
        {
            activateRotation(); //LOOP
            return;
        });
    }

    public void StopRotation()
    {
        // DOTween shortcut tweens target the transform they animate, so killing by rectTransform
        // stops the looping turn.
        DOTween.Kill(rectTransform);
    }

    private void OnEnable()
    {
        // OnEnable runs before Start on the first enable, when rectTransform is still null. That
        // first start is left to Start, which prevents two loops on the same object.
        if (rectTransform != null && RototateFromStart)
        {
            activateRotation();
        }
    }

    private void OnDisable()
    {
        StopRotation();
    }

    private void OnDestroy()
    {
        StopRotation();
    }
}
