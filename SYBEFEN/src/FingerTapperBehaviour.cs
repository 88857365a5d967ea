/*
 * Animates a tutorial finger and its shadow over a tap circle. EnterFinger slides both in and sets
 * isEntered when they arrive. TapFinger schedules InvokedTap, which presses the finger, squashes
 * finger and shadow, pops the tap text, and expands and fades the circle. ExitFinger kills running
 * tweens and returns both home.
 */
using UnityEngine;
using DG.Tweening;
using UnityEngine.UI;

public class FingerTapperBehaviour : MonoBehaviour
{
    public RectTransform tapCircle;
    public RawImage tapCircleImage;
    public RectTransform finger;
    public RectTransform fingerShadow;
    public RectTransform tapText;

    /// <summary>
    /// This is captured in Start. ExitFinger sends the shadow back here and the finger to an offset
    /// of (10, -100) from it.
    /// </summary>
    Vector2 startingPosition;

    [HideInInspector]
    public bool isEntered = false;

    /// <summary>
    /// Once the count passes four, the tap text is hidden at the end of its pop animation.
    /// </summary>
    int taps;

	// Use this for initialization
	void Start ()
    {
        startingPosition = finger.anchoredPosition;
    }

    // Update is called once per frame
    void Update ()
    {
		
	}

    public void EnterFinger()
    {
        finger.DOAnchorPos(tapCircle.anchoredPosition + new Vector2(-10, 150), 1).OnComplete(() =>
         {
             isEntered = true;
         });
        fingerShadow.DOAnchorPos(tapCircle.anchoredPosition, 1);
    }
    public void ExitFinger()
    {
        isEntered = false;

        // Stops any move tweens still running on finger and shadow, so they don't compete with the
        // exit moves below.
        DOTween.Kill(finger);
        DOTween.Kill(fingerShadow);

        fingerShadow.DOScale(1, 0.2f).SetEase(Ease.InOutCubic);
        finger.DOScale(1, 0.2f).SetEase(Ease.InOutCubic).OnComplete(() =>
        {
            finger.DOAnchorPosY(fingerShadow.anchoredPosition.y + 150, 0.3f).SetEase(Ease.InOutCubic).OnComplete(() =>
            {
                finger.DOAnchorPos(startingPosition + new Vector2(10, -100), 1).SetEase(Ease.OutQuint);
                fingerShadow.DOAnchorPos(startingPosition, 1).SetEase(Ease.OutQuint);
            });
            finger.DORotate(new Vector3(0, 0, -34.3f), 0.2f).SetEase(Ease.InOutCubic);
        });
    }

    public void TapFinger()
    {
        // Fires 0.15 s before one beat interval, e.g. after 0.35 s when timeBetweenBeat is 0.5.
        Invoke("InvokedTap", TutorialScreen1.timeBetweenBeat - 0.15f);
    }

    void InvokedTap()
    {
        DOTween.Kill(finger);
        taps += 1;
        // Tilts the finger 4 degrees during the press. The tween that runs after the squash turns
        // it back by 4.
        finger.DORotate(new Vector3(0, 0, finger.localEulerAngles.z - 4), 0.1f);
        finger.DOAnchorPos(tapCircle.anchoredPosition, 0.1f).SetEase(Ease.Linear).OnComplete(() =>
        {
            if (tapText.gameObject.activeSelf)
            {
                tapText.anchoredPosition = tapCircle.anchoredPosition + new Vector2(0, 250);

                tapText.DOAnchorPos(tapCircle.anchoredPosition + new Vector2(0, 325), 0.2f);
                tapText.DOScale(1, 0.3f).SetEase(Ease.InOutCubic).OnComplete(() =>
                {
                    tapText.DOScale(0, 0.1f).OnComplete(() =>
                    {
                        if (taps > 4)
                        {
                            DOTween.Kill(tapText);
                            tapText.gameObject.SetActive(false);
                        }
                    });
                });
            }

            // Starting at 1.5 wide and tweening back to 1 gives a squash on impact.
            fingerShadow.localScale = new Vector3(1.5f, 1, 1);
            fingerShadow.DOScale(1, 0.2f).SetEase(Ease.InOutCubic);
            finger.localScale = new Vector3(1.5f, 1, 1);
            finger.DOScale(1, 0.2f).SetEase(Ease.InOutCubic).OnComplete(() =>
            {
                finger.DOAnchorPos(tapCircle.anchoredPosition + new Vector2(-10, 150), 0.3f).SetEase(Ease.InOutCubic);
                finger.DORotate(new Vector3(0, 0, finger.localEulerAngles.z + 4), 0.2f).SetEase(Ease.InOutCubic);
            });
        });

        tapCircleImage.DOFade(0, 0.35f).SetEase(Ease.OutQuint);
        tapCircle.DOScale(1.7f, 0.35f).OnComplete(() =>
         {
             // Resets the circle to zero scale and opaque white, so the next tap's expand and fade
             // start from the same state.
             tapCircle.localScale = Vector2.zero;
             tapCircleImage.color = Color.white;
         });

        
    }
}
