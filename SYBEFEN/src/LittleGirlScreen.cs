/*
 * Runs the little girl screen, which plays a scripted intro the first time and a shorter idle
 * setup once the saved "has_completed_tutorial" flag is nonzero. Awake reads that flag into
 * isIntroDone, and Start then either shrinks every intro object to zero scale or destroys it and
 * schedules StartWithoutIntro. On the intro path, OnScreenShowFinish calls SetStartingposition
 * before StartIntro, because StartIntro tweens each bully back to the positions that call saved.
 * StartIntro chains tween callbacks to play the whole sequence: bullies arrive, a hand empties the
 * candy bag, the bullies fly off, and the help and smack labels appear. The hide callbacks stop
 * those looping tweens and re-read the flag for the next show.
 */
using DG.Tweening;
using System;
using UnityEngine;
using UnityEngine.UI;

public class LittleGirlScreen : BaseScreen
{
    public Transform stringHolder;
    /// <summary>
    /// Anchored position of the string holder, read once in Start.
    /// </summary>
    private Vector2 startingPosition;
    private RectTransform stringRectTransform;
    /// <summary>
    /// World positions saved by SetStartingposition and used as the end points of StartIntro's move
    /// tweens.
    /// </summary>
    private Vector3 frontBully1StartingPosition;
    private Vector3 frontBully2StartingPosition;
    private Vector3 centerBullyStartingPosition;
    private Vector3 backBullyStartingPosition;
    private Vector3 bullyHandStartingPosition;
    private Vector3 bullyHand2StartingPosition;
    public littleGirlAnimation girlAnimation;

    //States
    private bool isIntroDone;

    public TutorialScreen tutorialScreen;

    [SerializeField]
    [Header("Bosses")]
    private GameObject frontBully1;

    [SerializeField]
    private GameObject frontBully2;

    [SerializeField]
    private GameObject centerBully;

    [SerializeField]
    private GameObject backBully;

    [SerializeField]
    private GameObject bullyHolder;

    [SerializeField]
    private GameObject bullyHand;

    [SerializeField]
    private GameObject bullyHand2;

    [SerializeField]
    [Header("Candy")]
    private GameObject candyOnFloor;

    [SerializeField]
    private GameObject CandyBag;

    [SerializeField]
    private Texture CandyBagEmpty;

    [SerializeField]
    private Texture CandyBagFull;

    [SerializeField]
    [Header("IntroSounds")]
    private AudioClip laughter;

    [SerializeField]
    private AudioClip IntroSong_1_start;

    [SerializeField]
    private AudioClip IntroSong_2_loop;

    [SerializeField]
    private AudioSource audioSource;

    [SerializeField]
    [Header("LabelObject")]
    private RectTransform helpHer;

    [SerializeField]
    private RectTransform smack;

    [SerializeField]
    private RectTransform slide;

    [SerializeField]
    private GatherAndSmackBehaviour gatherAndSmack;

    [Header("Misc")]
    public Button smackTheLittleGirlButton;

    private void Awake()
    {
        // A missing key reads as 0, so a fresh install plays the intro.
        this.isIntroDone = PlayerPrefs.GetInt("has_completed_tutorial") != 0;
        if (this.isIntroDone)
        {
            // On the intro path OnScreenShowStarted activates the girl instead; here nothing else
            // does before StartWithoutIntro sets her animation.
            this.girlAnimation.gameObject.SetActive(true);
        }
    }

    private void Start()
    {
        this.stringRectTransform = this.stringHolder.GetComponent<RectTransform>();
        this.startingPosition = this.stringRectTransform.anchoredPosition;
        if (!this.isIntroDone)
        {
            this.frontBully1.transform.localScale = Vector3.zero;
            this.frontBully2.transform.localScale = Vector3.zero;
            // A zero x scale hides these objects, and StartIntro's scale tweens grow them back to
            // full size.
            this.centerBully.transform.localScale = new Vector3(0f, 2f, 0f);
            this.backBully.transform.localScale = Vector3.zero;
            this.bullyHand.transform.localScale = new Vector3(0f, 2f, 0f);
            this.bullyHand2.transform.localScale = new Vector3(0f, 2f, 0f);
            this.helpHer.localScale = new Vector3(0f, 2f, 0f);
            this.smack.localScale = new Vector3(0f, 2f, 0f);
            this.slide.localScale = Vector2.zero;
            this.gatherAndSmack.gameObject.SetActive(true);
            this.gatherAndSmack.StartAnimating();
        }
        else
        {
            // The intro objects are destroyed and their fields cleared, so later null checks such
            // as the one on slide in OnScreenHideFinish skip them.
            UnityEngine.Object.Destroy(this.frontBully1);
            UnityEngine.Object.Destroy(this.frontBully2);
            UnityEngine.Object.Destroy(this.backBully);
            UnityEngine.Object.Destroy(this.centerBully);
            UnityEngine.Object.Destroy(this.bullyHand);
            UnityEngine.Object.Destroy(this.bullyHand2);
            UnityEngine.Object.Destroy(this.slide.gameObject);
            this.frontBully1 = null;
            this.frontBully2 = null;
            this.backBully = null;
            this.centerBully = null;
            this.bullyHand = null;
            this.bullyHand2 = null;
            this.slide = null;
            this.gatherAndSmack.StopAndDestroy();
            this.gatherAndSmack = null;
            UIStateManager.instance.MainState();
            MusicManager.instance.ChangeMusic(IntroSong_2_loop, true);
            // StartWithoutIntro sets up the girl animation and the label tweens 0.2 s later.
            base.Invoke("StartWithoutIntro", 0.2f);
        }
        // Unloads assets with no remaining references, such as those of the destroyed intro
        // objects, and then forces a garbage collection.
        Resources.UnloadUnusedAssets();
        GC.Collect();
    }

    protected override void OnScreenHideFinish()
    {
        // The slide hint is killed and destroyed on the first hide, so it is shown at most once.
        if (this.helpHer != null)
        {
            // The slide's x tween loops forever and carries the id "slide_yoyo" set in StartIntro,
            // so it is stopped by that id before its target is destroyed.
            DOTween.Kill("slide_yoyo");
            if (this.slide != null)
            {
                DOTween.Kill(this.slide);
                UnityEngine.Object.Destroy(this.slide.gameObject);
            }
        }
    }

    protected override void OnScreenHideStarted()
    {
        // Passing true completes the tweens before killing them, so both labels snap to their end
        // scale and rotation.
        DOTween.Kill(this.smack, true);
        DOTween.Kill(this.helpHer, true);
        // Re-read here so a tutorial finished during this visit makes the next show take the
        // no-intro branch.
        this.isIntroDone = PlayerPrefs.GetInt("has_completed_tutorial") != 0;
        GiftButtonBehaviour.instance.HidePresent();
    }

    protected override void OnScreenShowFinish()
    {
        CommonLevelInfoManager.instance.HideLevelInfo();
        if (GiftButtonBehaviour.instance != null && UIStateManager.instance.CurrentState == State.InMenu)
        {
            GiftButtonBehaviour.instance.ActivatePresent();
        }
        if (SmackButtonBehaviour.instance != null)
        {
            SmackButtonBehaviour.instance.ExitSmack();
        }
        if (!this.isIntroDone)
        {
            // Must run before StartIntro: it saves the bullies' rest positions and then moves them
            // off screen.
            this.SetStartingposition();
            base.Invoke("StartIntro", 3.5f);
            // Plays the laughter 0.1 s after the intro animation starts.
            base.Invoke("Laughter", 3.6f);
        }
        Resources.UnloadUnusedAssets();
        GC.Collect();
    }

    protected override void OnScreenShowStarted()
    {
        // For the intro the girl only licks her lollipop and the bag shows full; StartIntro later
        // empties it.
        if (!this.isIntroDone)
        {
            this.girlAnimation.gameObject.SetActive(true);
            this.girlAnimation.SetUpAnimation();
            this.girlAnimation.SetAnimation("Default_lillipop_lick");
            this.CandyBag.GetComponent<RawImage>().texture = this.CandyBagFull;
            return;
        }
        // Same setup as StartWithoutIntro, plus re-enabling the smack button.
        this.girlAnimation.SetAnimation("Default_text");
        this.smackTheLittleGirlButton.enabled = true;
        this.candyOnFloor.SetActive(false);
        this.helpHer.localEulerAngles = new Vector3(0f, 0f, -1f);
        // The label starts at -1 degrees and the rotate tween below swings it to 2 degrees and
        // back every 3 s, for as long as the screen is shown.
        this.helpHer.DOScale(Vector2.one * 1.15f, 1f).SetEase(Ease.OutElastic).SetDelay(0.3f).OnComplete(delegate
        {
            this.girlAnimation.SetAnimation("Point_Text");
        });
        this.smack.DOScale(new Vector2(0.9f, 1f), 1f).SetEase(Ease.OutElastic).SetDelay(0.1f).OnComplete(delegate
        {
            // After the pop-in to (0.9, 1) the label pulses between that scale and (1.2, 1.1)
            // every 2.5 s, looping without end (-1 loops).
            this.smack.DOScale(new Vector2(1.2f, 1.1f), 2.5f).SetEase(Ease.InOutCubic).SetLoops(-1, LoopType.Yoyo);
        });
        this.helpHer.DORotate(new Vector3(0f, 0f, 2f), 3f).SetEase(Ease.InOutCubic).SetLoops(-1, LoopType.Yoyo);
    }

    private void HideStrings()
    {
        // Slides the strings up to y = 500 over 0.3 s after a 0.1 s delay.
        this.stringRectTransform.DOAnchorPos(new Vector2(0f, 500f), 0.3f).SetDelay(0.1f);
    }

    private void ShowStrings()
    {
        // Brings the strings back down to y = -129.73 over 0.5 s.
        this.stringRectTransform.DOAnchorPos(new Vector2(0f, -129.73f), 0.5f);
    }

    private void StartWithoutIntro()
    {
        this.girlAnimation.SetAnimation("Default_text");
        this.candyOnFloor.SetActive(false);
        this.helpHer.localEulerAngles = new Vector3(0f, 0f, -1f);
        this.helpHer.DOScale(Vector2.one * 1.15f, 1f).SetEase(Ease.OutElastic).SetDelay(0.3f).OnComplete(delegate
        {
            this.girlAnimation.SetAnimation("Point_Text");
        });
        this.smack.DOScale(new Vector2(0.9f, 1f), 1f).SetEase(Ease.OutElastic).SetDelay(0.1f).OnComplete(delegate
        {
            this.smack.DOScale(new Vector2(1.2f, 1.1f), 2.5f).SetEase(Ease.InOutCubic).SetLoops(-1, LoopType.Yoyo);
        });
        this.helpHer.DORotate(new Vector3(0f, 0f, 2f), 3f).SetEase(Ease.InOutCubic).SetLoops(-1, LoopType.Yoyo);
    }

    /// <summary>
    /// Plays as a timeline of delays: the bullies arrive within about 1.6 s, the second hand
    /// reaches its mark at 1.8 s and the first at 2.0 s. The first hand's return then sends the
    /// bullies off, and the labels appear about 3 s after that.
    /// </summary>
    private void StartIntro()
    {
        this.girlAnimation.SetAnimation("Default_lillipop_steal");
        this.bullyHolder.SetActive(true);
        this.frontBully1.transform.DOMove(this.frontBully1StartingPosition, 1.2f).SetDelay(0.3f);
        this.frontBully2.transform.DOMove(this.frontBully2StartingPosition, 1.3f).SetDelay(0.4f);
        this.centerBully.transform.DOMove(this.centerBullyStartingPosition, 1.2f);
        this.backBully.transform.DOMove(this.backBullyStartingPosition, 1.4f);
        // The hand darts in, then pulls back by (-1, 1.2) and hides itself.
        this.bullyHand2.transform.DOMove(this.bullyHand2StartingPosition, 1f).SetDelay(0.8f).SetEase(Ease.OutBack).OnComplete(delegate
        {
            this.bullyHand2.transform.DOMove(this.bullyHand2StartingPosition + new Vector3(-1f, 1.2f, 0f), 0.3f).SetEase(Ease.InBack).OnComplete(delegate
            {
                this.bullyHand2.SetActive(false);
            });
            // Stops the hand's elastic scale-in, so it does not compete with the punch scale that
            // follows.
            DOTween.Kill("BossHandintro2");
            this.bullyHand2.transform.DOPunchScale(new Vector3(-1.5f, 0.5f, 0f), 0.2f, 10, 1f);
        });
        // Reaching its mark at 2.0 s, this hand makes the steal: the bag switches to the empty
        // texture and gets a punch, and the floor candy is hidden.
        this.bullyHand.transform.DOMove(this.bullyHandStartingPosition, 1f).SetDelay(1f).SetEase(Ease.OutBack).OnComplete(delegate
        {
            this.CandyBag.GetComponent<RawImage>().texture = this.CandyBagEmpty;
            this.CandyBag.transform.DOPunchScale(Vector2.one, 0.5f, 10);
            this.candyOnFloor.SetActive(false);
            // The pull-back offset (0.9, 2.6) matches the offset SetStartingposition moved it by,
            // so the hand leaves the way it came.
            this.bullyHand.transform.DOMove(this.bullyHandStartingPosition + new Vector3(0.9f, 2.6f, 0f), 0.3f).SetEase(Ease.InBack).OnComplete(delegate
            {
                this.bullyHand.SetActive(false);
                // Stops each bully's arrival and idle tweens before the exit tweens take over the
                // same transforms.
                DOTween.Kill(this.frontBully1.transform);
                DOTween.Kill(this.frontBully2.transform);
                DOTween.Kill(this.centerBully.transform);
                DOTween.Kill(this.backBully.transform);
                // The negative y scale flips each bully vertically as it shrinks away, while it
                // rotates 50 degrees and moves 10 units right.
                this.frontBully1.transform.DOScale(new Vector3(3f, -2f, 0f), 0.6f).SetDelay(0f).SetEase(Ease.InBack);
                this.frontBully2.transform.DOScale(new Vector3(3f, -2f, 0f), 0.6f).SetDelay(0f).SetEase(Ease.InBack);
                this.centerBully.transform.DOScale(new Vector3(3f, -2f, 0f), 0.6f).SetDelay(0f).SetEase(Ease.InBack);
                this.backBully.transform.DOScale(new Vector3(3f, -2f, 0f), 0.6f).SetDelay(0f).SetEase(Ease.InBack);
                this.frontBully1.transform.DORotate(new Vector3(0f, 0f, 50f), 0.6f).SetDelay(0f).SetEase(Ease.InCubic);
                this.frontBully2.transform.DORotate(new Vector3(0f, 0f, 50f), 0.6f).SetDelay(0f).SetEase(Ease.InCubic);
                this.centerBully.transform.DORotate(new Vector3(0f, 0f, 50f), 0.6f).SetDelay(0f).SetEase(Ease.InCubic);
                this.backBully.transform.DORotate(new Vector3(0f, 0f, 50f), 0.6f).SetDelay(0f).SetEase(Ease.InCubic);
                this.frontBully1.transform.DOMove(this.frontBully1.transform.position + new Vector3(10f, 0f, 0f), 0.4f).SetDelay(0.1f).SetEase(Ease.InBack);
                this.frontBully2.transform.DOMove(this.frontBully2.transform.position + new Vector3(10f, 0f, 0f), 0.4f).SetDelay(0.1f).SetEase(Ease.InBack);
                this.centerBully.transform.DOMove(this.centerBully.transform.position + new Vector3(10f, 0f, 0f), 0.4f).SetDelay(0.1f).SetEase(Ease.InBack);
                // The back bully's move is the only exit tween with a callback; it finishes 0.5 s
                // after the others start, when all four have left.
                this.backBully.transform.DOMove(this.backBully.transform.position + new Vector3(10f, 0f, 0f), 0.4f).SetDelay(0.1f).SetEase(Ease.InBack).OnComplete(delegate
                {
                    this.girlAnimation.SetAnimation("Default_text");
                    DOTween.Kill(this.frontBully1.transform);
                    DOTween.Kill(this.frontBully2.transform);
                    DOTween.Kill(this.centerBully.transform);
                    DOTween.Kill(this.backBully.transform);
                    this.frontBully1.SetActive(false);
                    this.frontBully2.SetActive(false);
                    this.centerBully.SetActive(false);
                    this.backBully.SetActive(false);
                    this.helpHer.localEulerAngles = new Vector3(0f, 0f, -1f);
                    // With the delays below, the girl points at 1.5 s, smack pops in at 3 s,
                    // helpHer at 2.6 s and slide at 3.2 s.
                    base.Invoke("InvokedPointTextAnimation", 1.5f);
                    this.helpHer.DOScale(Vector2.one * 1.15f, 1.2f).SetEase(Ease.OutElastic).SetDelay(2.6f).OnComplete(delegate
                    {
                        // Screen scrolling is re-enabled only after the help label has fully
                        // appeared.
                        ScreenManager.EnableScrolling(true);
                    });
                    this.slide.DOScale(Vector2.one, 0.5f).SetEase(Ease.OutElastic).SetDelay(3.2f);
                    this.smack.DOScale(new Vector2(0.9f, 1f), 1f).SetEase(Ease.OutElastic).SetDelay(3f).OnComplete(delegate
                    {
                        this.smack.DOScale(new Vector2(1.2f, 1.1f), 2.5f).SetEase(Ease.InOutCubic).SetLoops(-1, LoopType.Yoyo);
                    });
                    // The "slide_yoyo" id lets OnScreenHideFinish kill this endless loop by name.
                    this.slide.DOAnchorPosX(-200f, 2f).SetEase(Ease.InOutCubic).SetLoops(-1, LoopType.Yoyo).SetId("slide_yoyo");
                    this.helpHer.DORotate(new Vector3(0f, 0f, 2f), 3f).SetEase(Ease.InOutCubic).SetLoops(-1, LoopType.Yoyo);
                });
            });
            // Same as for the second hand: the "BossHandintro" scale tween is stopped before the
            // punch scale.
            DOTween.Kill("BossHandintro");
            this.bullyHand.transform.DOPunchScale(new Vector3(1.5f, 0.5f, 0f), 0.2f, 10, 1f);
        });
        this.frontBully1.transform.DOScale(Vector3.one, 1.2f).SetDelay(0.3f).SetEase(Ease.OutBack).OnComplete(delegate
        {
            this.frontBully1.transform.DOScale(Vector3.one * 1.1f, 1f).SetEase(Ease.InCirc);
        });
        // An x scale of -1 mirrors this bully and the second hand.
        this.frontBully2.transform.DOScale(new Vector3(-1f, 1f, 0f), 1.3f).SetDelay(0.4f).SetEase(Ease.OutBack).OnComplete(delegate
        {
            this.frontBully2.transform.DOScale(new Vector3(-1.1f, 1f, 0f), 1.2f).SetEase(Ease.InCirc);
        });
        this.centerBully.transform.DOScale(Vector3.one, 1.2f).SetDelay(0f).SetEase(Ease.OutElastic).OnComplete(delegate
        {
            this.centerBully.transform.DOScale(Vector3.one * 1.1f, 1f).SetEase(Ease.InCirc);
        });
        this.backBully.transform.DOScale(Vector3.one, 1.4f).SetDelay(0.2f).SetEase(Ease.OutElastic).OnComplete(delegate
        {
            this.backBully.transform.DOScale(Vector3.one * 1.1f, 1f).SetEase(Ease.InCirc);
        });
        // The ids set here are the ones the hand callbacks kill.
        this.bullyHand.transform.DOScale(Vector3.one, 1.5f).SetDelay(1f).SetEase(Ease.OutElastic).SetId("BossHandintro");
        this.bullyHand2.transform.DOScale(new Vector3(-1f, 1f, 0f), 1.3f).SetDelay(0.8f).SetEase(Ease.OutElastic).SetId("BossHandintro2");
    }

    private void InvokedPointTextAnimation()
    {
        this.girlAnimation.SetAnimation("Point_Text");
    }

    private void Laughter()
    {
        // Replaces whatever clip the source had, so any sound it was playing stops.
        this.audioSource.clip = this.laughter;
        this.audioSource.Play();
    }

    private void SetStartingposition()
    {
        // World positions in the layout are the rest spots; they are saved first, and the objects
        // are then moved away from them.
        this.frontBully1StartingPosition = this.frontBully1.transform.position;
        this.frontBully2StartingPosition = this.frontBully2.transform.position;
        this.centerBullyStartingPosition = this.centerBully.transform.position;
        this.backBullyStartingPosition = this.backBully.transform.position;
        this.bullyHandStartingPosition = this.bullyHand.transform.position;
        this.bullyHand2StartingPosition = this.bullyHand2.transform.position;
        // Front bullies start 4 units to the outside and hands start above their marks; center and
        // back bullies only scale in, with no move.
        this.frontBully1.transform.position = this.frontBully1.transform.position + Vector3.left * 4f;
        this.frontBully2.transform.position = this.frontBully2.transform.position + Vector3.right * 4f;
        this.bullyHand.transform.position = this.bullyHand.transform.position + new Vector3(0.9f, 2.6f, 0f);
        this.bullyHand2.transform.position = this.bullyHand2.transform.position + new Vector3(-1.3f, 1.5f, 0f);
        // Kept inactive until StartIntro turns the holder on 3.5 s later.
        this.bullyHolder.SetActive(false);
    }

    /// <summary>
    /// Public so it can be called from outside this class; it spawns the boss fist and switches the
    /// girl to her hit animation.
    /// </summary>
    public void SmackLittleGirl()
    {
        SpawnManager.instance.SpawnBossfist();
        this.girlAnimation.SetAnimation("Point_Hit_Text");
    }

    /// <summary>
    /// Leaves this screen for the next one through ScreenManager.
    /// </summary>
    private void IntroComplete()
    {
        ScreenManager.GoToNextScreen();
    }
}
