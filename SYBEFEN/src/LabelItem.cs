/*
 * Shows one stat's value in a Text and, when bumpingUpdate is set, plays a short scale bounce on
 * each change. OnStatChange ignores stats other than LabelType.
 */
using UnityEngine;
using DG.Tweening;
using UnityEngine.UI;

public class LabelItem : MonoBehaviour
{
    Text textComponent;
    public Stat LabelType;
    public bool bumpingUpdate;

    private RectTransform rect;

    void Awake()
    {
    }

    void OnDestroyed()
    {
    }

    void OnStatChange(Stat stat, int value)
    {
     
        if (stat == LabelType)
        {
            textComponent.text = value.ToString();
            if (bumpingUpdate)
            {
                // The tween id is unique per stat, so a new change kills the running bounce
                // without completing it.
                DOTween.Kill("LabelTween" + stat, false);
                // Halves the current scale and eases back to 1 over 0.5 s; from scale 1 it drops
                // to 0.5 and springs back.
                rect.localScale = rect.localScale * 0.5f;
                rect.DOScale(Vector3.one, 0.5f).SetEase(Ease.OutElastic).SetId("LabelTween" + stat);
            }
        }
    }
}
