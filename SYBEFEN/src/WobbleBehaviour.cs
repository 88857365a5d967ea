/*
 * Rocks a UI element back and forth around its starting Z rotation forever with an eased DOTween
 * yoyo loop. Awake records the starting angle, and ActivateWobble (also on enable when wobbling from
 * start) kills the running wobble and resets to it before starting the tween. Disabling, destroying
 * or StopWobble kills the tween and completes it first.
 */
#pragma warning disable 649
using UnityEngine;
using DG.Tweening;

public class WobbleBehaviour : MonoBehaviour {

    public bool counterClockwise;
    public float wobbleTime = 1;
    public float wobbleSpan = 20f;
    public bool isWobbleFromStart = true;

    RectTransform rectTransform;
    float startingRotation;
    float directionalMultiplyer = -1;

    void Awake() {
        rectTransform = GetComponent<RectTransform>();
        startingRotation = rectTransform.localEulerAngles.z;
    }

    // Use this for initialization
    void Start() {
        if (isWobbleFromStart) {
            ActivateWobble();
            // Moves half a span against the wobble direction. For example, a span of 20 clockwise
            // (multiplier -1) gives z + 10.
            rectTransform.localEulerAngles = new Vector3(0, 0, rectTransform.localEulerAngles.z - wobbleSpan * directionalMultiplyer * 0.5F);
        }
    }
    
    public void ActivateWobble() {
        DOTween.Kill(this);
        rectTransform.localEulerAngles = new Vector3(0, 0, startingRotation);

        if (counterClockwise) {
            directionalMultiplyer = 1;
        }
        else {
            directionalMultiplyer = -1;
        }

        // Swings to start + span × direction and back, with infinite yoyo loops. The id is this
        // component, but the kills below target the RectTransform.
        rectTransform.DORotate(new Vector3(0, 0, startingRotation + wobbleSpan * directionalMultiplyer), wobbleTime).SetEase(Ease.InOutCubic).SetLoops(-1, LoopType.Yoyo).SetId(this).OnComplete(delegate {

        });
    }
    void OnDisable() {
        DOTween.Kill(rectTransform, true);
    }
    void OnDestroy() {
        DOTween.Kill(rectTransform, true);
    }

    void OnEnable() {
        if (isWobbleFromStart)
            ActivateWobble();
    }

    public void StopWobble() {
        DOTween.Kill(rectTransform, true);
    }
}
