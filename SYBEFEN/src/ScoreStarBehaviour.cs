/*
 * Switches a score star between its earned and unearned looks. ActivateStar pops the star from
 * zero to full scale with an elastic ease and fades it to full opacity. DeactivateStar shrinks it
 * to 0.6, sets alpha to 0.4, turns it 90° and springs it back upright.
 */
using DG.Tweening;
using UnityEngine;
using UnityEngine.UI;

public class ScoreStarBehaviour : MonoBehaviour
{
    private RectTransform rectTransform;
    private RawImage rawImage;

    private void Awake()
    {
        rectTransform = GetComponent<RectTransform>();
        rawImage = GetComponent<RawImage>();
    }

    public void ActivateStar()
    {
        rectTransform.localScale = Vector2.zero;
        rectTransform.DOScale(Vector2.one, .5f).SetEase(Ease.OutElastic);
        // Fades alpha from whatever it is now to 1. After DeactivateStar that means starting from
        // 0.4.
        rawImage.DOFade(1, 0.5f);
    }

    public void DeactivateStar()
    {
        // Only Z is set to 90; X and Y keep their current angles.
        rectTransform.eulerAngles = new Vector3(rectTransform.eulerAngles.x, rectTransform.eulerAngles.y, 90);
        rectTransform.localScale = Vector2.one * 0.6f;
        rawImage.color = new Color(rawImage.color.r, rawImage.color.g, rawImage.color.b, .4f);

        rectTransform.DORotate(Vector3.zero, .5f, RotateMode.Fast).SetEase(Ease.OutElastic);
    }

}
