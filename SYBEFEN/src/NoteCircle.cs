/*
 * Drives one timed note. OnGo or OnGoWithTimeBetweenBeatsParameter starts it, and Update fills the
 * inner circle as time passes; when the fill completes, ClickTime plays a grow-and-shrink that
 * ends in a miss unless Clicked cancels those tweens. Clicked grades the hit time against the beat
 * length, reporting a hit to GameManager with an accuracy colour or treating an early tap as a
 * fail. Failed raises OnFail or, in the tutorial state, OnLifeLossTutorial. DestroyThis then
 * destroys the note during tutorial checks or hands it and its line back to GameManager, and
 * ResetObject clears state and resubscribes to game failure before reuse.
 */
using UnityEngine;
using UnityEngine.UI;
using DG.Tweening;
using UnityEngine.Events;

//Behaviour of a note on the screen during gameplay.
//updates gameManager if a note is passed or succesfullly hit
public class NoteCircle : MonoBehaviour
{
    [SerializeField]
    private Transform innerCircleTransform;
    [SerializeField]
    private Transform outlineCircleTransform;
    [SerializeField]
    private Image innerCircleImage;
    [SerializeField]
    private RawImage circleImage;

    /// <summary>
    /// Start value passed to OnGo; Update uses it only as a nonzero flag, so a note started with 0
    /// never fills.
    /// </summary>
    private float timer;
    /// <summary>
    /// Seconds between beats, which is the note's target hit time.
    /// </summary>
    private float beat;    
    /// <summary>
    /// Suffix that makes this note's tween ids unique, so the Kill calls touch only its own tweens.
    /// </summary>
    private int beatIndex;
    /// <summary>
    /// Set by an early tap so that a later tap cannot score.
    /// </summary>
    private bool failed;

    [SerializeField]
    private AudioSource audioSource;
    public AudioClip[] failSounds;

    /// <summary>
    /// Stops Update's timing once the note is hit, failed early or swept away by game failure.
    /// </summary>
    public bool clicked;
    public bool lastBeat;
    /// <summary>
    /// Ensures ClickTime runs only once per use.
    /// </summary>
    private bool isClickTimeReached;
    /// <summary>
    /// Seconds since the note started, the value graded in Clicked.
    /// </summary>
    private float hitTimer;

    /// <summary>
    /// Line drawn to this note; it is null when none was attached, which DestroyThis and OnDestroy
    /// check.
    /// </summary>
    private GameObject lineObject;
    public static event System.Action<int> OnFail;
    public static event System.Action OnLifeLossTutorial;

    //resets the note so it can be reused and re-enables events associated with note behaviour
    public void ResetObject()
    {
        clicked = false;
        lastBeat = false;
        isClickTimeReached = false;
        timer = 0;
        failed = false;
        innerCircleImage.fillAmount = 0;
        outlineCircleTransform.gameObject.SetActive(true);
        transform.eulerAngles = Vector3.zero;
        circleImage.color = Color.white;
        transform.localScale = Vector2.one;
        innerCircleTransform.localScale = Vector2.one;
        innerCircleImage.color = new Color(1,1,1,0.3f);
        hitTimer = 0;
        // The subscription is added on every reset and removed in DestroyThis or OnDestroy, so
        // each reuse cycle has to pass through one of those.
        GameManager.OnGameFailed += GameManager_OnGameFailed;
    }

    //upon failing the game, casuses the note to slide
    //down or to the sides off the screen
    private void GameManager_OnGameFailed()
    {
        // Stops the pending miss and pop-in tweens so the miss path cannot call Failed during the
        // fall.
        DOTween.Kill("beatCirleBack1" + beatIndex);
        DOTween.Kill("beatCirleBack2" + beatIndex);
        DOTween.Kill("beatCirleCircCount" + beatIndex);
        clicked = true;
        // The integer range gives an x target from -2 to 1.
        int xVal = Random.Range(-2, 2);
        circleImage.DOFade(0, 2);
        innerCircleImage.DOFade(0, 2);
        transform.DORotate(new Vector3(0, 0, Random.Range(-90, 90)), 2, RotateMode.Fast);
        transform.DOMove(new Vector3(xVal, -10, 0), 2, false).SetEase(Ease.InCubic).OnComplete(() =>
        {
            // Counts the swept note for the progress bar before it is recycled.
            ProgressbarBehaviour.uncalculatedNotes++;
            DestroyThis();
        });
    }

    private void Update()
    {

        if (timer != 0 && !clicked)
        {
            hitTimer += Time.deltaTime;
            if (!isClickTimeReached)
            {
                // The fill reaches 1 at beat - 0.1 seconds: with beat 0.5 it fills after 0.4s, and
                // then ClickTime starts the miss animation.
                innerCircleImage.fillAmount = Mathf.Abs(hitTimer / (beat - 0.1f));
                if (innerCircleImage.fillAmount >= 1)
                {
                    ClickTime();
                    isClickTimeReached = true;
                }
            }
        }
    }
    
    public void OnGo(float t, int bIndex)
    {
        OnGoWithTimeBetweenBeatsParameter(t, bIndex, GameManager.instance.GetTimeBetweenBeats());        
    }

    //note scale tweener that is customized based on the time between beats
    public void OnGoWithTimeBetweenBeatsParameter(float t, int bIndex, float timeBetweenBeats)
    {
        timer = t;
        beatIndex = bIndex;
        innerCircleTransform.localScale = Vector2.zero;
        outlineCircleTransform.localScale = Vector2.zero;
        // Ids carry beatIndex so that later Kill calls target this note only.
        innerCircleTransform.DOScale(1, 0.4f).SetId("beatCirleCircCount" + beatIndex).SetEase(Ease.OutElastic);
        outlineCircleTransform.DOScale(1, 0.4f).SetId("beatCirleCircCount2" + beatIndex).SetEase(Ease.OutElastic);
        beat = timeBetweenBeats;
    }


    //if the note's timer has run out and the player has not succesfully hit it yet, the player will lose
    //a life and reset their current potential combo
    private void ClickTime()
    {
        DOTween.Kill("beatCirleCircCount2" + beatIndex);
        outlineCircleTransform.gameObject.SetActive(false);
        if (!clicked)
            innerCircleImage.color = Color.white;
        // Grows for 0.35s and then shrinks for 0.1s, a window in which a tap can still be graded;
        // when the shrink ends, the note counts as missed.
        innerCircleTransform.DOScale(1.2f, 0.35f).SetId("beatCirleBack1" + beatIndex).SetEase(Ease.OutElastic).OnComplete(() =>
        {
            innerCircleTransform.DOScale(0, 0.1f).SetId("beatCirleBack2" + beatIndex).SetEase(Ease.InCirc).OnComplete(() =>
            {
                Failed();
                DestroyThis();
            });
        });
    }

    //updates gameManager depending on the beat hit timing
    //destorys the note.
    public void Clicked()
    {
        // The scoring window opens at beat - 0.2: with beat 0.5, taps after 0.3s score.
        if (!failed && hitTimer > beat - 0.2f)
        {
            clicked = true;
            CancelInvoke("CountDown");
            DOTween.Kill("beatCirleCircCount2" + beatIndex);
            outlineCircleTransform.gameObject.SetActive(false);
            GameManager.instance.CheckTimingResult(hitTimer);
            if (UIStateManager.instance.CurrentState != State.Tutorial)
            {
                SpawnManager.instance.SpawnBossfist();
            }
            DOTween.Kill("beatCirleBack1" + beatIndex, true);
            DOTween.Kill("beatCirleBack2" + beatIndex);
            DOTween.Kill("beatCirleCircCount" + beatIndex, true);
            transform.localScale = Vector2.one;
            // Graded by distance from the beat: with beat 0.5, a tap strictly between 0.4 and 0.6
            // is pink, one between 0.3 and 0.7 is yellow, and a tap at 0.7 or later is green.
            if (hitTimer > beat - 0.1f && hitTimer < beat + 0.1f)
                innerCircleImage.color = Constants.pink;
            else if (hitTimer > beat - 0.2f && hitTimer < beat + 0.2f)
                innerCircleImage.color = Constants.yellow;
            else
                innerCircleImage.color = Constants.green;
            DOTween.Kill("circbeatCirleBack1" + beatIndex);
            innerCircleImage.DOColor(Color.white, 0.2f).SetEase(Ease.InCirc).SetDelay(0.1f);
            innerCircleTransform.DOScale(1.5f, 0.15f).SetEase(Ease.OutCirc).OnComplete(() =>
            {
                innerCircleTransform.DOScale(Vector2.zero, 0.15f).SetEase(Ease.InCirc).OnComplete(() =>
                    DestroyThis());
            });
        }
        
        else if (hitTimer >= 0.1f)
        {
            // Reached by a tap before the scoring window but after the first 0.1s; taps in the
            // first 0.1s do nothing.
            clicked = true;
            CancelInvoke("CountDown");
            DOTween.Kill("beatCirleCircCount2" + beatIndex);
            outlineCircleTransform.gameObject.SetActive(false);
            failed = true;
            Failed();
            DOTween.Kill("beatCirleBack1" + beatIndex, true);
            DOTween.Kill("beatCirleBack2" + beatIndex);
            DOTween.Kill("beatCirleCircCount" + beatIndex, true);
            innerCircleImage.color = Constants.darkPurple;
            // Scales the whole note, while the hit path scales only the inner circle.
            transform.DOScale(1.2f, 0.2f).SetEase(Ease.OutCirc).OnComplete(() =>
            {
                transform.DOScale(0, 0.2f).SetEase(Ease.OutCirc).OnComplete(() =>
                 DestroyThis());
            });
        }

    }

    public void FailedSound()
    {        
        MusicManager.instance.SilenceMusicEffect();
        // failSounds must not be empty, because the random index is used directly.
        int index = Random.Range(0, failSounds.Length);
        audioSource.clip = failSounds[index];
        audioSource.Play();
    }

    public void SetAttachedLine(GameObject lineObject)
    {

        this.lineObject = lineObject;
    }

    //Triggers when the player misses the target. It also checks to see if 
    //your in the actual game or the Tutorial Map
    private void Failed()
    {
        // Outside the tutorial the sound plays before OnFail is raised; in the tutorial the event
        // comes first.
        if (UIStateManager.instance.CurrentState != State.Tutorial)
        {
            FailedSound();
            OnFail?.Invoke(1);
        }
        else if(UIStateManager.instance.CurrentState == State.Tutorial)
        {
            OnLifeLossTutorial?.Invoke();
            FailedSound();
        }
    }

    //destroys the note in the tutorial, otherwise recycles it and its attached line
    private void DestroyThis()
    {
        // Skips a note that is already inactive, so repeated calls do nothing more.
        if (!gameObject.activeSelf)
            return;
        // Tutorial notes are destroyed outright; otherwise the note is returned to GameManager and
        // its line shrinks through LineBehaviour before being recycled.
        if (TutorialScreen1.isTutorialChecks)
        {
            GameManager.OnGameFailed -= GameManager_OnGameFailed;
            Destroy(gameObject);
        }
        else
        {
            GameManager.instance.RecycleBossTargets(this);
            GameManager.OnGameFailed -= GameManager_OnGameFailed;
            if (lineObject == null)
            {
                return;
            }
            else
                lineObject.GetComponent<LineBehaviour>().DestroyLine();
        }

    }

    private void InvokedDestroyOnLineObject()
    {
        
    }

    public void OnDestroy()
    {
        // Kills every tween targeting these components so none of them calls back into a destroyed
        // object.
        DOTween.Kill(innerCircleTransform);
        DOTween.Kill(outlineCircleTransform);
        DOTween.Kill(innerCircleImage);
        DOTween.Kill(circleImage);

        // Tutorial notes skip the GameManager bookkeeping and the line cleanup.
        if (TutorialScreen1.isTutorialChecks)
            return;
        GameManager.instance.RemoveBossTargets(this);
        GameManager.OnGameFailed -= GameManager_OnGameFailed;
        if (lineObject == null)
            return;
        RectTransform lineTransform = lineObject.GetComponent<RectTransform>();
        // The line shrinks to zero width over 0.25s, then its tweens are killed and it is
        // destroyed rather than recycled.
        lineTransform.DOSizeDelta(new Vector2(0, lineTransform.sizeDelta.y), 0.25f, false).OnComplete(() =>
        {
            DOTween.Kill(lineTransform);
            Destroy(lineObject);
        });
    }
}
