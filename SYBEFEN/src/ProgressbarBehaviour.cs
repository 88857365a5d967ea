/*
 * Runs the in-game HUD: a progress bar that stretches by one note-width per beat, a combo counter
 * and a score readout. Awake subscribes five handlers to GameManager's static events and caches
 * the score text's layout, and OnDestroy removes the same five. OnGameStart resets the counters
 * and sets the per-note scale step; until it runs that step is zero, so the bar never grows. After
 * that, each beat result moves the bar forward, raises the combo and adds score. A life loss moves
 * the bar forward in dark purple and resets the combo.
 */
using DG.Tweening;
using UnityEngine;
using UnityEngine.UI;

public class ProgressbarBehaviour : MonoBehaviour
{
    /// <summary>
    /// Set in Awake, so when several instances exist the last one to wake is the one kept.
    /// </summary>
    public static ProgressbarBehaviour instance;
    public GameObject progressPiecePrefab;
    public RawImage progressImage;
    private Color[] progressColor;


    private RectTransform rectTransformImage;
    private int widthInPixels;
    private float width;
    private float widthByFuckingScale;

    private int currentProgress;
    private int resultPixelWidth;
    private float resultRealWidth;
    private Texture2D progressTexture;

    /// <summary>
    /// Pending extra note steps. The next SetProgressStretch adds them to the progress and then
    /// zeroes them, and a game start also zeroes them.
    /// </summary>
    public static int uncalculatedNotes;
    public int noteCount = 1;

    public Text comboText;
    public Text comboFadedBig;
    public Text scoreText;

    private int combo;
    private int score;

    public AudioClip crowdGasp;
    public AudioClip crowdAmazed0;
    private AudioSource audioSource;
    [SerializeField]
    private RectTransform finishedScorePositionTarget;
    private RectTransform scoreTextRect;
    private Vector2 scoreTextStartingposition;
    private Vector2 scoreStartingPivot;

    private void Awake()
    {
        instance = this;
        GameManager.OnBeatResult += GameManager_OnBeatResult;
        GameManager.OnLifeLoss += GameManager_OnLifeLoss;
        GameManager.OnGameStart += GameManager_OnGameStart;
        GameManager.OnGameFailed += GameManager_OnGameFailed;
        GameManager.OnBossFinished += GameManager_OnBossFinished;
        rectTransformImage = progressImage.GetComponent<RectTransform>();
        audioSource = GetComponent<AudioSource>();
        scoreTextRect = scoreText.GetComponent<RectTransform>();
        scoreTextStartingposition = scoreTextRect.anchoredPosition;
        scoreStartingPivot = scoreTextRect.pivot;
    }

    private void OnDestroy()
    {
        GameManager.OnBeatResult -= GameManager_OnBeatResult;
        GameManager.OnLifeLoss -= GameManager_OnLifeLoss;
        GameManager.OnGameStart -= GameManager_OnGameStart;
        GameManager.OnGameFailed -= GameManager_OnGameFailed;
        GameManager.OnBossFinished -= GameManager_OnBossFinished;
    }

    private void GameManager_OnBossFinished()
    {
        // Centring the pivot and alignment lets the later scale tweens grow and shrink the score
        // around its middle.
        scoreText.alignment = TextAnchor.UpperCenter;
        scoreTextRect.pivot = Vector2.one * 0.5f;
        comboText.transform.DOScale(Vector2.zero, 0.5f).OnComplete(() =>
        {
            comboText.text = string.Empty;
            comboText.transform.localScale = Vector2.one;
        });

        scoreText.transform.DOMove(finishedScorePositionTarget.position, 0.2f).SetEase(Ease.OutBack).OnComplete(() =>
        {
            // Squashes the score, lets it spring elastically to 1.4x, holds for 0.5 s and then
            // shrinks it to nothing.
            scoreText.transform.localScale = new Vector3(3, 0.5f, 0);
            scoreText.transform.DOScale(Vector2.one * 1.4f, 1f).SetEase(Ease.OutElastic).OnComplete(() =>
            {
                scoreText.transform.DOScale(Vector2.zero, 0.8f).SetEase(Ease.InElastic).SetDelay(0.5f).OnComplete(() =>
                {
                    scoreText.text = string.Empty;
                    scoreText.transform.localScale = Vector2.one;
                    // Restores the cached position, alignment and pivot so the next level's score
                    // starts where the layout put it.
                    scoreText.GetComponent<RectTransform>().anchoredPosition = scoreTextStartingposition;
                    scoreText.alignment = TextAnchor.UpperRight;
                    scoreTextRect.pivot = scoreStartingPivot;
                });
            });
        });
    }

    private void GameManager_OnGameStart(int NoteCount)
    {
        currentProgress = 0;
        uncalculatedNotes = 0;
        noteCount = NoteCount;
        width = rectTransformImage.rect.size.x;
        // Fraction of full width that one note adds. With 40 notes this is 0.025, so after 10
        // steps the X scale target is 0.25.
        widthByFuckingScale = 1f / noteCount;


        // The bar starts each game collapsed to zero width and keeps its Y and Z scale.
        rectTransformImage.localScale = new Vector3(0, rectTransformImage.localScale.y, rectTransformImage.localScale.z);

        widthInPixels = (int)Mathf.Ceil(progressImage.GetPixelAdjustedRect().width);

        // Rounded up, so 301 px over 40 notes gives 8 px per note.
        resultPixelWidth = (int)Mathf.Ceil((float)widthInPixels / noteCount);
        resultRealWidth = width / noteCount;
        combo = 0;
        score = 0;
        scoreText.text = string.Empty;
        comboText.text = string.Empty;
        comboFadedBig.text = string.Empty;
    }

    private void GameManager_OnLifeLoss()
    {
        // A life loss still moves the bar forward; result 0 makes the flash dark purple.
        SetProgressStretch(0);
        LoseCombo();
    }

    private void GameManager_OnBeatResult(int result)
    {
        SetProgressStretch(result);
        // AddCombo must run before AddScore so the combo bonus in the score includes this beat.
        AddCombo();
        AddScore(result);
    }

    void SetProgressStretch(int result)
    {
        // Counted in note steps, not pixels: 1 for this beat plus any pending notes. With
        // uncalculatedNotes = 2 the progress goes up by 3.
        currentProgress += 1 + (1 * uncalculatedNotes);

        // Passing true completes the earlier tweens instantly. Their end values (white colour, Y
        // scale 1, previous width) are applied before the new tweens start, so rapid beats never
        // leave two tweens on the same property.
        DOTween.Kill("ProgressColorTween", true);
        DOTween.Kill("ProgressScaleTween1", true);
        DOTween.Kill("ProgressScaleTween2", true);

        // Y jumps to 3 and tweens back to 1, which gives a vertical bump on every beat.
        rectTransformImage.localScale = new Vector3(rectTransformImage.localScale.x, 3, rectTransformImage.localScale.z);

        // Results 0 to 3 each pick a flash colour. Any other value keeps the white left by the
        // completed colour tween.
        if (result == 0)
        {
            progressImage.color = Constants.darkPurple;
        }
        if (result == 1)
        {
            progressImage.color = Constants.green;
        }
        if (result == 2)
        {
            progressImage.color = Constants.yellow;
        }
        if (result == 3)
        {
            progressImage.color = Constants.pink;
        }

        // Width target is the step times the progress count. OutBack overshoots slightly before it
        // settles.
        rectTransformImage.DOScaleX(widthByFuckingScale * currentProgress, 0.2f).SetEase(Ease.OutBack).SetId("ProgressScaleTween2");
        rectTransformImage.DOScaleY(1, 0.2f).SetId("ProgressScaleTween1");
        progressImage.DOColor(Color.white, .5f).SetEase(Ease.InCubic).SetId("ProgressColorTween");
        uncalculatedNotes = 0;
    }

    void AddCombo()
    {
        combo++;
        comboText.text = "x" + combo;
        DOTween.Kill("combotextpunch", true);
        comboText.transform.DOPunchScale(Vector3.one * -0.2f, 0.2f, 2, 0f).SetId("combotextpunch");

        if (combo == 200)
        {
            return;
        }
        if (combo == 100)
        {
            return;
        }
        if (combo == 50)
        {
            return;
        }
        // At exactly 10 the amazed crowd clip plays at half volume through PlayOneShot.
        if (combo == 10)
        {
            audioSource.clip = crowdAmazed0;
            audioSource.PlayOneShot(audioSource.clip, 0.5f);
            return;
        }
    }

    void AddScore(int result)
    {
        // Each beat adds 100 per result point plus the current combo. Result 2 at combo 5 adds
        // 205.
        score += (result * 100) + combo;

        scoreText.text = score.ToString();
        DOTween.Kill("scoretextpunch", true);
        scoreText.transform.DOPunchScale(Vector3.one * -0.2f, 0.2f, 2, 0f).SetId("scoretextpunch");
    }

    /// <summary>
    /// Running total since the last game start.
    /// </summary>
    public int FetchScore()
    {
        return score;
    }

    private void SaveScore(BossScreen.BossScreenInformation currentBossScreenInformation)
    {
        PlayerData.SaveData(currentBossScreenInformation.PlayerLevelData); // save player progress
        CommonLevelInfoManager.instance.UpdateCommonLevelInfo(currentBossScreenInformation);
    }

    void LoseCombo()
    {
        // The gasp plays only when a combo above 10 is broken.
        if (combo > 10)
        {
            audioSource.clip = crowdGasp;
            audioSource.Play();
        }
        combo = 0;

        DOTween.Kill("combotextpunch", true);
        comboText.color = Constants.darkPurple;
        // An outward punch in dark purple. When it finishes, the colour goes back to white and the
        // text is cleared.
        comboText.transform.DOPunchScale(Vector3.one * 0.5f, 0.2f, 2, 0f).SetId("combotextpunch").OnComplete(() =>
        {
            comboText.color = Color.white;
            comboText.text = string.Empty;
        });
    }

    private void GameManager_OnGameFailed()
    {
        audioSource.clip = crowdGasp;
        audioSource.Play();
    }

    void SetProgressPixels(int result)
    {
        for (int i = currentProgress; i < currentProgress + (resultPixelWidth * (1 + uncalculatedNotes)); i++)
        {
            for (int j = 0; j < 20; j++)
            {
                // Row-major index: row j, column i in a texture widthInPixels wide. The bounds
                // check skips indices past the array's end.
                int pixelNumber = widthInPixels * j + i;

                if (pixelNumber < progressColor.Length)
                {
                    if (result == 0)
                    {
                        progressColor[pixelNumber] = Constants.darkPurple;
                    }
                    if (result == 1)
                    {
                        progressColor[pixelNumber] = Constants.green;
                    }
                    if (result == 2)
                    {
                        progressColor[pixelNumber] = Constants.yellow;
                    }
                    if (result == 3)
                    {
                        progressColor[pixelNumber] = Constants.pink;
                    }
                }

            }

        }

        progressTexture.SetPixels(progressColor);
        progressTexture.Apply(false);
        currentProgress += resultPixelWidth * (1 + uncalculatedNotes);
        uncalculatedNotes = 0;
    }
}
