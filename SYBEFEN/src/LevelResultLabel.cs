/*
 * Shows the end-of-trial result ribbon. SetResultLabel picks front and back textures by result
 * index, pops both ribbon halves in with elastic tweens and lights the stars, then shrinks
 * everything away and deactivates the stars again. Start hides the ribbon and stars at zero scale,
 * and NewHighScore runs its own pop-in and pop-out on the high-score image.
 */
using UnityEngine;
using UnityEngine.UI;
using DG.Tweening;

//Result label displayed at the end of the trial.
//It populated with the three stars depending on the score at the end of the map.
public class LevelResultLabel : MonoBehaviour
{
    /// <summary>
    /// Set in Awake to the instance that woke last; other scripts reach the label through it.
    /// </summary>
    public static LevelResultLabel instance;
    public Texture[] resultTextureFront;
    public Texture[] resultTextureBack;
    public Transform starParent;
    [SerializeField]
    private Transform newHighScore; //image depicting a new high score

    private RawImage backRawImage;
    private RawImage frontRawImage;
    private Transform back; //back of the ribbon
    private Transform front; //front of the ribbon

    private void Awake()
    {
        instance = this;
        // Child order matters: child 0 must be the back ribbon and child 1 the front, each
        // carrying a RawImage.
        back = transform.GetChild(0).transform;
        front = transform.GetChild(1).transform;
        backRawImage = back.GetComponent<RawImage>();
        frontRawImage = front.GetComponent<RawImage>();
    }

    private void Start()
    {
        starParent.localScale = Vector2.zero;
        back.transform.localScale = Vector2.zero;
        front.transform.localScale = Vector2.zero;
        DeactivateStars();
    }

    /// <summary>
    /// result indexes both texture arrays, so it must be below the length of each; it also sets how
    /// many stars light up.
    /// </summary>
    public void SetResultLabel(int result)
    {
        backRawImage.texture = resultTextureBack[result];
        frontRawImage.texture = resultTextureFront[result];
        backRawImage.SetNativeSize();
        frontRawImage.SetNativeSize();
        front.transform.DOPunchPosition(new Vector3(10, 5, 0), 2, 20, 1, false);
        back.transform.DOPunchPosition(new Vector3(20, 10, 0), 2, 30, 1, false);
        // Timeline: the front grows over 0.5s, holds 1.2s and shrinks over 0.5s. The back starts
        // 0.2s later, grows over 0.4s and begins shrinking 1s after that, while the stars begin
        // shrinking 1.2s after the back finishes growing and are deactivated when done.
        front.transform.DOScale(Vector2.one, 0.5f).SetEase(Ease.OutElastic).OnComplete(() =>
        {
            front.transform.DOScale(Vector2.zero, 0.5f).SetDelay(1.2f).SetEase(Ease.InElastic);
        });
        back.transform.DOScale(Vector2.one, 0.4f).SetEase(Ease.OutElastic).SetDelay(0.2f).OnComplete(() =>
        {
            back.transform.DOScale(Vector2.zero, 0.5f).SetDelay(1f).SetEase(Ease.InElastic);
			starParent.transform.DOScale(Vector2.zero, 0.5f).SetDelay(1.2f).SetEase(Ease.InElastic).OnComplete(() =>
			{
				DeactivateStars();
            });
        });
        SetStars(result);
    }

    private void SetStars(int result)
    {
		// Restores the star parent's scale, which the end of the previous SetResultLabel left at
		// zero.
		starParent.localScale = Vector2.one;
		// The loop is inclusive: result 2 touches children 0, 1 and 2, so starParent needs at
		// least result + 1 children. Each star is deactivated before being activated again.
		for (int i = 0; i <= result; i++)
        {
            starParent.GetChild(i).GetComponent<ScoreStarBehaviour>().DeactivateStar();
            starParent.GetChild(i).GetComponent<ScoreStarBehaviour>().ActivateStar();
        }
    }

    private void DeactivateStars()
    {
        foreach(ScoreStarBehaviour scorestar in starParent.GetComponentsInChildren<ScoreStarBehaviour>())
        {
            scorestar.DeactivateStar();
        }
    }

    public void NewHighScore()
    {
        // Starts from zero scale so the elastic grow begins with the image hidden.
        newHighScore.localScale = Vector3.zero;
        newHighScore.transform.DOPunchPosition(new Vector3(10, 5, 0), 2, 20, 1, false);
        newHighScore.transform.DOScale(Vector2.one, 0.5f).SetEase(Ease.OutElastic).OnComplete(() =>
        {
            newHighScore.transform.DOScale(Vector2.zero, 0.5f).SetDelay(1.2f).SetEase(Ease.InElastic);
        });
    }
}
