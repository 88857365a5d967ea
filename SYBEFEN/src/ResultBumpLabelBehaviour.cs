/*
 * Shows a popup label for each beat outcome, but only while GameManager.isBumpResultActive is
 * true. Beat results use their result value as an index into resultLabels. Life losses from
 * gameplay and from the two tutorial sources all show index 0. Each popup shakes sideways and
 * scales in elastically, then shrinks away.
 */
using DG.Tweening;
using UnityEngine;
using UnityEngine.UI;

public class ResultBumpLabelBehaviour : MonoBehaviour
{
    public RawImage resultLabel;
    public Texture[] resultLabels;

    private RectTransform rectTransform;



    private void Awake()
    {
        GameManager.OnBeatResult += GameManager_OnBeatResult;
        GameManager.OnLifeLoss += GameManager_OnLifeLoss;
        NoteCircle.OnLifeLossTutorial += GameManager_OnLifeLoss;
        ValranorBehaviour.OnLifeLossTutorial += GameManager_OnLifeLoss;
        rectTransform = GetComponent<RectTransform>();
    }

    private void OnDestroy()
    {
        GameManager.OnBeatResult -= GameManager_OnBeatResult;
        GameManager.OnLifeLoss -= GameManager_OnLifeLoss;
        NoteCircle.OnLifeLossTutorial -= GameManager_OnLifeLoss;
        ValranorBehaviour.OnLifeLossTutorial -= GameManager_OnLifeLoss;
    }

    private void GameManager_OnLifeLoss()
    {
        if (GameManager.isBumpResultActive)
        {
            ResultBump(0);
        }
        
    }

    private void GameManager_OnBeatResult(int result)
    {
        if (GameManager.isBumpResultActive)
        {
            ResultBump(result);
        }

    }

    void ResultBump(int result)
    {
        // The result must be a valid index into resultLabels. Index 0 is shared by life losses.
        resultLabel.texture = resultLabels[result];
        resultLabel.SetNativeSize();

        // Kills any pop still running so a new result restarts from zero scale. The sideways punch
        // has no id and is not killed here.
        DOTween.Kill("textBump");
        resultLabel.transform.localScale = Vector2.zero;
        resultLabel.rectTransform.anchoredPosition = Vector2.zero;
        resultLabel.transform.DOPunchPosition(new Vector3(10, 0, 0), 0.5f, 20, 1f, false);
        resultLabel.transform.DOScale(Vector2.one * 1.5f, 0.5f).SetEase(Ease.OutElastic).SetId("textBump").OnComplete(() =>
        {
            // The shrink uses the same id so that the next bump can cancel it.
            resultLabel.transform.DOScale(Vector2.zero, 0.1f).SetId("textBump");
        });
    }




}
