/*
 * Makes the player's fist overshoot after a missed bump: it jumps right, then glides further along
 * a curve set in the inspector. Reset cancels that glide and returns it to its anchor.
 */
#pragma warning disable 649
using UnityEngine;
using DG.Tweening;

public class PlayerFistTarget : MonoBehaviour
{
    public static PlayerFistTarget instance;
    public AnimationCurve customEase;

    RectTransform rect;

    void Awake()
    {
        instance = this;
        rect = GetComponent<RectTransform>();
    }

    public void FailedBump()
    {
        float randomSpread = Random.Range(-25f, 25f);

        // Jumps 100 right at once, then tweens a further 200 over one second. The target is read
        // after the jump, so the total shift is 300.
        rect.anchoredPosition = new Vector2(rect.anchoredPosition.x + 100, rect.anchoredPosition.y);

        rect.DOAnchorPos(new Vector2(rect.anchoredPosition.x + 200, rect.anchoredPosition.y), 1F).SetEase(customEase).SetId(this);
    }

    public void Reset()
    {
        // Kills the glide first, or it would keep dragging the fist off zero.
        DOTween.Kill(this);
        rect.anchoredPosition = Vector2.zero;
    }
}
