/*
 * Plays a short animation whenever the groove value changes, but only in the game or BroModeFail
 * states or while SpawnManager.rewardsInAir is above zero. Awake subscribes to the change event
 * and caches the UI components. Start then hides the object. Each change shows the object and runs
 * three tween groups together: a record pulse, an expanding shade ring, and a popup with the
 * signed difference. The popup's tweens take the longest, about 0.8 s, so its final callback is
 * what hides the whole effect.
 */
using DG.Tweening;
using UnityEngine;
using UnityEngine.UI;

public class GrooveSpendGainEffectBehaviour : MonoBehaviour
{
    private RawImage recordShadeRawImage;
    private RawImage recordRawImage;
    private Text textComponent;
    private RectTransform textRectTransform;
    public GameObject textObject;
    public RectTransform record;
    public RectTransform recordShade;

    private void Awake()
    {
        // The subscription is made in Awake, before Start hides the object, so changes still
        // arrive while the effect is hidden.
        EconomyManager.Instance.OnGrooveChanged += Instance_OnGrooveChanged;

        recordShadeRawImage = recordShade.GetComponent<RawImage>();
        recordRawImage = record.GetComponent<RawImage>();
        textRectTransform = textObject.GetComponent<RectTransform>();
        // The text component must sit on the first child of textObject.
        textComponent = textObject.transform.GetChild(0).GetComponent<Text>();
    }

    // Use this for initialization
    void Start()
    {
        gameObject.SetActive(false);
    }

    private void Instance_OnGrooveChanged(int value, int oldValue)
    {
        if (UIStateManager.instance.CurrentState == State.Game ||
            UIStateManager.instance.CurrentState == State.BroModeFail ||
            SpawnManager.rewardsInAir > 0)
        {
            gameObject.SetActive(true);

            recordEffect();
            recordShadeEffect();
            SetText(value, oldValue);
        }
    }

    private void recordShadeEffect()
    {
        recordShade.gameObject.SetActive(true);

        // Killing by string id cuts short a ring that is still playing, so a quick second change
        // restarts it from scale zero.
        DOTween.Kill("recordShadeRawImage");
        DOTween.Kill("recordShade");

        recordShadeRawImage.color = new Vector4(1, 1, 1, 0.4f);
        recordShade.localScale = Vector2.zero;

        // The ring fades over 0.4 s but keeps growing for 0.5 s, so it is invisible for its last
        // 0.1 s.
        recordShadeRawImage.DOFade(0, 0.4f).SetId("recordShadeRawImage");

        recordShade.DOScale(Vector2.one * 2, 0.5f).SetId("recordShade").OnComplete(delegate
        {
            DOTween.Kill(recordShadeRawImage);
            DOTween.Kill(recordShade);
            recordShade.gameObject.SetActive(false);
        });
    }

    private void recordEffect()
    {
        record.gameObject.SetActive(true);

        DOTween.Kill("recordRawImage");
        DOTween.Kill("record");

        recordRawImage.color = Vector4.one;
        record.localScale = Vector2.one;

        // Fading out from 0.1 s to 0.2 s hides the record before its 0.3 s elastic scale finishes.
        recordRawImage.DOFade(0, 0.1f).SetDelay(0.1f).SetId("recordRawImage");

        record.DOScale(Vector2.one * 1.3f, 0.3f).SetEase(Ease.OutElastic).SetId("record").OnComplete(delegate
        {
            DOTween.Kill(record);
            DOTween.Kill(recordRawImage);
            record.gameObject.SetActive(false);
        });
    }

    private void SetText(int groove, int oldValue)
    {
        DOTween.Kill(textRectTransform);
        textRectTransform.gameObject.SetActive(true);

        // For example, 100 to 150 shows "+50" and 100 to 80 shows "-20". A zero difference falls
        // into the else branch and shows "-0".
        var groovediff = groove - oldValue;
        if (groovediff > 0)
        {
            textComponent.text = "+" + Mathf.Abs(groovediff);
        } else
        {
            textComponent.text = "-" + Mathf.Abs(groovediff);
        }

        textRectTransform.localScale = Vector2.one * 0.5f;

        textRectTransform.DOPunchRotation(Vector3.one * 5, 0.6f, 10, 1f);

        // The popup grows to 1.2 in 0.4 s, waits 0.2 s, then shrinks to zero in 0.2 s.
        textRectTransform.DOScale(Vector2.one * 1.2f, 0.4f).SetEase(Ease.OutBack).OnComplete(delegate
        {
            textRectTransform.DOScale(Vector2.zero, 0.2f).SetEase(Ease.InCirc).SetDelay(0.2f).OnComplete(delegate
            {
                DOTween.Kill(textRectTransform);
                textRectTransform.gameObject.SetActive(false);

                gameObject.SetActive(false);
            });
        });
    }

    private void OnDestroy()
    {
        DOTween.Kill(textObject);
        DOTween.Kill(record);
        DOTween.Kill(recordShade);
        DOTween.Kill(recordShadeRawImage);
        DOTween.Kill(recordRawImage);
        DOTween.Kill(textComponent);
        DOTween.Kill(textRectTransform);
    }

    private void OnDisable()
    {
        // Runs when the root is hidden and stops any tweens still aimed at these objects.
        DOTween.Kill(textObject);
        DOTween.Kill(record);
        DOTween.Kill(recordShade);
        DOTween.Kill(recordShadeRawImage);
        DOTween.Kill(recordRawImage);
        DOTween.Kill(textComponent);
        DOTween.Kill(textRectTransform);
    }
}
