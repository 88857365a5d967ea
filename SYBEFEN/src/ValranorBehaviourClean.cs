/*
 * Animates one hand inside a parent RectTransform with DOTween. Spawn places it on the edge of the
 * parent's rect at the given angle, turns it to face the rect centre and starts the tweens.
 * Non-player hands first step inward, then every hand swings to the centre, waits, returns to its
 * start point and destroys its GameObject.
 */
using UnityEngine;
using DG.Tweening;
using UnityEngine.UI;

public class ValranorBehaviourClean : MonoBehaviour
{
    [SerializeField]
    private RectTransform rectTransform;

    [SerializeField]
    private AnimationCurve startFistEase;

    [SerializeField]
    private AnimationCurve earlyFailEase;

    private int angleInDegrees = 90;
    private Vector2 startingPosition = Vector2.zero;
    /// <summary>
    /// With these values a non-player hand lives timeBetweenBeats + 0.4 s: a 0.5 s beat gives 0.4 s
    /// inward, 0.3 s to the centre, 0.1 s wait and 0.1 s back.
    /// </summary>
    private float handPreShowingDistance = 300f;
    private float handPreShowingDuration = 0.1f;
    private float handToCenterDuration = 0.3f;
    private float handToReturnDuration = 0.1f;
    private float handToStayDuration = 0.1f;
    private RectTransform parent;
    private float timeBetweenBeats;
    private bool isPlayerHand;

    public void Spawn(RectTransform parent, float timeBetweenBeats, int angleInDegrees, bool isPlayerHand)
    {
        this.isPlayerHand = isPlayerHand;
        this.timeBetweenBeats = timeBetweenBeats;
        this.parent = parent;
        this.angleInDegrees = angleInDegrees;
        startingPosition = UnityExtensions.GetEdgeCoordinates(parent.rect, angleInDegrees);
        rectTransform.localPosition = startingPosition;

        LookAt(parent.rect.center);

        StartTween();
    }

    /// <summary>
    /// Rotation is the direction angle minus 270, so the hand's local up points away from the
    /// target. A target straight to the right gives angle 0, z rotation 90° and up of (-1, 0).
    /// </summary>
    public void LookAt(Vector2 lookAtPoint)
    {
        Vector2 direction = (lookAtPoint - new Vector2(rectTransform.localPosition.x, rectTransform.localPosition.y));
        direction.Normalize();
        float angle = Mathf.Atan2(direction.y, direction.x) * Mathf.Rad2Deg;
        rectTransform.localRotation = Quaternion.Euler(0f, 0f, angle - 270);
    }

    public void StartTween()
    {
        float delay = 0.0f;
        // Player hands skip this step and start the centre tween at once with zero delay.
        if (!isPlayerHand)
        {
            delay = (timeBetweenBeats - handPreShowingDuration);
            // LookAt leaves up pointing away from the centre, so subtracting it moves the hand 300
            // units toward the centre.
            Vector2 endPosition = rectTransform.localPosition - transform.up * handPreShowingDistance;
            rectTransform.DOAnchorPos(endPosition, delay).SetEase(Ease.OutBack);
        }

        // The centre tween is delayed by exactly the step-in duration, so it begins when that
        // tween ends.
        rectTransform.DOAnchorPos(Vector2.zero, handToCenterDuration).SetEase(Ease.OutElastic).SetDelay(delay)
            .OnStart(() =>
            {
            })
            .OnComplete(() =>
            {
                ReturnTween(handToStayDuration);
            });
    }

    private void ReturnTween(float delay)
    {
        // After reaching its start point the hand destroys itself, so each Spawn covers one full
        // cycle.
        rectTransform.DOAnchorPos(startingPosition, handToReturnDuration).SetDelay(delay).SetEase(Ease.Linear).OnStart(() =>
        {
        }).OnComplete(() => {
            Destroy(gameObject);
        });
    }
}
