/*
 * Plays press feedback on the listed images and transforms. Depending on the two flags, Pressed
 * flashes each image from black back to its colour, pops each transform from zero back to its
 * scale, or both. The tweens carry ids so that a repeat press can finish the old ones first.
 * Disabling or destroying the object kills any tweens still running on the listed targets.
 */
using DG.Tweening;
using UnityEngine;
using UnityEngine.UI;

public class ButtonPressBehaviour : MonoBehaviour {

    public RawImage[] rawImageObjects;
    public RectTransform[] rectTransformObjects;

    public bool isShine = true;
    public bool isScale = true;

	public ButtonPressBehaviour ()
	{
	}

    public void Pressed()
    {
        if (isShine)
            ShineEffect ();
        if (isScale)
            ScaleEffect ();

    }

    private void ShineEffect()
    {
		// Completing the old flash first restores the true colour, so the next capture does not
		// save a mid-flash shade.
		DOTween.Kill ("ButtonPressColor", true);
        foreach (RawImage rawImage in rawImageObjects)
        {
            Color tmpColour = rawImage.color;     
            rawImage.color = Color.black;
			rawImage.DOColor(tmpColour, 0.2f ).SetId("ButtonPressColor");
        }       
    }

    private void ScaleEffect()
    {
		DOTween.Kill ("ButtonPressScale", true);
        foreach (RectTransform rTransform in rectTransformObjects)
        {
            Vector3 tmpScale = rTransform.localScale;
            rTransform.localScale = Vector3.zero;
			rTransform.DOScale(tmpScale, 0.5f ).SetEase(Ease.OutElastic).SetId("ButtonPressScale");
        }       
    }

    void OnDestroy()
    {
        foreach (RectTransform rTransform in rectTransformObjects)
        {
            DOTween.Kill (rTransform);
        }
        foreach (RawImage rawImage in rawImageObjects)
        {
            DOTween.Kill (rawImage);
        }
    }


    void OnDisable()
    {
        foreach (RectTransform rTransform in rectTransformObjects)
        {
            DOTween.Kill (rTransform);
        }
        foreach (RawImage rawImage in rawImageObjects)
        {
            DOTween.Kill (rawImage);
        }
    }

}
