/*
 * Plays a short flash whenever the economy manager reports an energy change during play, after a
 * failed round, or while rewards are still in the air. The lightning and its shade scale and fade
 * over 0.3 seconds and then hide themselves, while the label shows the signed difference. Each run
 * first kills the previous run's tweens by id, so quick repeated changes restart the effect
 * instead of stacking. The label's last callback, at about 0.8 seconds, hides the whole object.
 */
using UnityEngine;
using UnityEngine.UI;
using DG.Tweening;

public class EnergySpendGainEffectBehaviour : MonoBehaviour {

    public GameObject textObject;
    public RectTransform lightning;
    public RectTransform lightningShade;

    [SerializeField] private RawImage lightningShadeRawImage;
    [SerializeField] private RawImage lightningRawImage;
    [SerializeField] private Text textComponent;
    [SerializeField] private RectTransform textRectTransform;

    /// <summary>
    /// Subscribing in Awake lets the handler run even after Start has deactivated the object.
    /// </summary>
    void Awake() { EconomyManager.Instance.OnEnergyChanged += Instance_OnEnergyChanged; }

    /// <summary>
    /// Keeps the effect hidden until the first energy change turns it on.
    /// </summary>
    void Start() {
        gameObject.SetActive(false);
    }

    void Instance_OnEnergyChanged(int value, int oldValue) {
        if(UIStateManager.instance.CurrentState == State.Game || UIStateManager.instance.CurrentState == State.BroModeFail || SpawnManager.rewardsInAir > 0) {
            gameObject.SetActive(true);
            LightningEffect();
            LightningShadeEffect();
            SetText(value, oldValue);
        }
    }

    void LightningShadeEffect() {
        lightningShade.gameObject.SetActive(true);
        DOTween.Kill("lightningShadeRawImage");
        DOTween.Kill("lightningShade");
        lightningShadeRawImage.color = new Vector4(1,1,1,0.4f);
        lightningShade.localScale = Vector2.one * 0.3f;

        lightningShadeRawImage.DOFade(0, 0.3f).SetId("lightningShadeRawImage");
        lightningShade.DOScale(Vector2.one * 1.5f, 0.3f).SetId("lightningShade").OnComplete(() => {
            DOTween.Kill(lightningShade);
            lightningShade.gameObject.SetActive(false);
        });
    }

    void LightningEffect() {
        lightning.gameObject.SetActive(true);
        DOTween.Kill("lightningRawImage");
        DOTween.Kill("lightning");
        lightningRawImage.color = Vector4.one;
        lightning.localScale = Vector2.one;

        lightningRawImage.DOFade(0,0.1f).SetDelay(0.1f).SetId("lightningRawImage");
        lightning.DOScale(Vector2.one * 1.3f, 0.3f).SetEase(Ease.OutElastic).SetId("lightning").OnComplete(() => {
            DOTween.Kill(lightning);
            lightning.gameObject.SetActive(false);
        });
    }

    void SetText(int energy, int oldValue) {
        textRectTransform.gameObject.SetActive(true);
        DOTween.Kill(textRectTransform);

        // A negative or zero difference takes the else branch, so 15 to 12 gives -3 and shows
        // "-3", and no change shows "-0".
        var spendValue = energy - oldValue;
        if (spendValue > 0) {
            textComponent.text = "+" + Mathf.Abs(spendValue).ToString();
        }
        else
        {
            textComponent.text = "-" + Mathf.Abs(spendValue).ToString();
        }

        textRectTransform.localScale = Vector2.one * 0.5f;

        // The transform is used as the id here, so the Kill on it above stops these tweens when a
        // new change arrives.
        textRectTransform.DOPunchRotation(Vector3.one * 5, 0.6f, 10, 1).SetId(textRectTransform);
        textRectTransform.DOScale(Vector2.one * 1.2f, 0.4f).SetEase(Ease.OutBack).SetId(textRectTransform).OnComplete(() => {
            // Shrinks to zero after a 0.2 second hold, then hides the label and the root.
            textRectTransform.DOScale(Vector2.zero, 0.2f).SetEase(Ease.InCirc).SetDelay(0.2f).SetId(textRectTransform).OnComplete(() => {
                DOTween.Kill(textRectTransform);
                textRectTransform.gameObject.SetActive(false);
                gameObject.SetActive(false);
            });
        });
    }
}
