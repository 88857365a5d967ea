/*
 * Drives the combo number and the timing word shown beside it through static methods, so gameplay
 * code can call it without a reference. Awake fills the static fields, so the last instance to
 * wake wins, and any call before Awake hits null fields. Each method kills its own tagged tweens
 * before starting new ones, so rapid calls restart the animation rather than stacking it.
 */
#pragma warning disable 649
using UnityEngine;
using UnityEngine.UI;
using DG.Tweening;
using UnityEngine.SceneManagement;

public class comboCounter : MonoBehaviour
{
    static Text textComponent;
    static RectTransform rect;
    static Transform timingLabel;
    static int combo;

    void Awake()
    {
        textComponent = GetComponent<Text>();
        rect = GetComponent<RectTransform>();
        // The timing label is taken as the first child of this text's parent.
        timingLabel = textComponent.transform.parent.GetChild(0).GetComponent<Transform>();
    }

    public static void UpdateComboCounter (int combo)
    {
        textComponent.text = combo.ToString();
        DOTween.Kill("ComboAdd");
        // Starts squashed at 2 × 1.5 and springs back to 1 over half a second.
        rect.localScale = new Vector3(2F, 1.5F, 1F);
        rect.DOScale(Vector3.one, 0.5F).SetEase(Ease.OutElastic).SetId("ComboAdd");
    }

    public static void TextBump (string t)
    {
        // "Boo" is drawn in black; every other word is drawn in white.
        if (t == "Boo")
        {
            timingLabel.GetComponent<Text>().color = new Color(0F, 0F, 0F, 1F);
        }
        else
        {
            timingLabel.GetComponent<Text>().color = new Color(1F, 1F, 1F, 1F);
        }
        DOTween.Kill("textBump");
        timingLabel.GetComponent<Text>().text = t;
        timingLabel.transform.localScale = Vector2.zero;
        DOTween.Kill("textBumpPunch", true);
        timingLabel.transform.DOPunchPosition(new Vector3(10, 0, 0), 0.5F, 20, 1F, false).SetId("textBumpPunch");
		// Pops from zero to full size, then shrinks back to zero in 0.1 s. Both steps carry the
		// textBump id, so the next call cancels them.
		timingLabel.transform.DOScale(Vector2.one, 0.5F).SetEase(Ease.OutElastic).SetId("textBump").OnComplete(delegate {
            timingLabel.transform.DOScale(Vector2.zero, 0.1F).SetId("textBump");
        });
    }
}
