using UnityEngine;
using DG.Tweening;
using UnityEngine.UI;

public class FailText : MonoBehaviour
{
    // RectTransform of the fail text
    private RectTransform failrecttrans;

    // Reference to the RawImage of failedText
    RawImage failImage;

    //Sound
    AudioSource audioSource;
    public AudioClip failSound;

    void Awake()
    {
        GameManager.OnGameFailed += GameManager_OnGameFailed;
        failrecttrans = GetComponent<RectTransform>();
        failImage = GetComponent<RawImage>();
        audioSource = GetComponent<AudioSource>();
    }

    void OnDestroy()
    {
        GameManager.OnGameFailed -= GameManager_OnGameFailed;
    }

    // Use this for initialization
    void Start ()
    {
        audioSource.clip = failSound;
    }

    // Plays the fail sound and the fail animation
    void GameManager_OnGameFailed()
    {
        audioSource.Play();
        FailTween();
    }
    
    public void FailTween()
    {
        // Anchor changed to middle of screen
        failrecttrans.anchorMax = Vector2.one * 0.5f;
        failrecttrans.anchorMin = Vector2.one * 0.5f;
        failrecttrans.anchoredPosition = Vector2.zero;

        // refresh scale and rotation of the fail text
        failrecttrans.localScale = new Vector3(10, 10, 10);
        failrecttrans.localRotation = Quaternion.Euler(0, 0, 180);

        failImage.color = new Vector4(failImage.color.r, failImage.color.g, failImage.color.b, 1);
        

        //DG TweenSequence assigned variable.
        Sequence failTextTween = DOTween.Sequence();

        //DG Tween assigned variables.
        Tween failScale1 = null, failRotation1 = null, failScale2 = null, failRotation2 = null, animStart = null, failFadeout = null;

        // Scale and rotate FailText in
        failScale1 = DOTween.To(() => failrecttrans.localScale, v => failrecttrans.localScale = v, Vector3.one, 0.6F).SetEase(Ease.OutBack);
        failRotation1 = failrecttrans.DORotate(new Vector3(0, 0, 0), 0.6f).SetEase(Ease.OutBack);

        // From middle of screen, scale and rotate out
        failScale2 = DOTween.To(() => failrecttrans.localScale, v => failrecttrans.localScale = v, new Vector3(10, 10, 10), 0.6f).SetEase(Ease.InBack);
        failRotation2 = failrecttrans.DORotate(new Vector3(0, 0, 180), 0.6f).SetEase(Ease.InBack);

        failFadeout = DOTween.ToAlpha(() => failImage.color, v => failImage.color = v, 0, 0.1f);

        failTextTween.Append(failScale1).Join(failRotation1).AppendInterval(0.5f).Append(failScale2).Join(failRotation2).Insert(1.5f, failFadeout).AppendCallback(() =>
        {
            DOTween.Kill("FailTextYoyo");
            failrecttrans.anchoredPosition = new Vector2(185318560000000, 317591600000);
        });

        //Yoyo effect, causes the text to move in left-right loop while game is stopped
        animStart = failrecttrans.DOAnchorPos(new Vector3(10, 0, 0), 0.05f).SetLoops(-1, LoopType.Yoyo).SetId("FailTextYoyo");
    }
}
