/*
 * Runs an interactive rhythm tutorial screen. Once shown, it plays intro music and tweened text,
 * then drives a self-correcting beat loop that paces visual cues, while Update grades each click
 * by how far it lands from the nearest beat. The shared float time counts seconds since the last
 * beat: BeatLoop zeroes it and ClickResult reads it. A streak of five good hits sets the next
 * phase flag in the chain soloCircle, circleFist, soloFist, bossCircle, which switches what the
 * beat loop spawns. The last phase finishes the tutorial and moves to the next screen two seconds
 * later, and hiding the screen cancels pending Invoke calls by name.
 */
using DG.Tweening;
using System;
using UnityEngine;
using UnityEngine.UI;

public class TutorialScreen : BaseScreen
{
    /// <summary>
    /// Raised by ClickResult with a grade of 3, 2 or 1 for clicks within 0.07, 0.15 or 0.2 seconds
    /// of a beat; clicks outside those windows raise nothing.
    /// </summary>
    public static event Action<int> OnTutClick;

    public GameObject circleOutline;
    public Transform centerCircle;
    public Transform CircleHolder;
    public AudioClip tutorialMusic_start, tutorialMusic_main, tutorialMusic_end;
    public Text timingLabel;
    public GameObject noteCircle;
    public Transform stringHolder;
    /// <summary>
    /// 60 divided by 84, about 0.714 seconds; every schedule and every timing window here is
    /// measured against it.
    /// </summary>
    public static float timeBetweenBeat = (float)60 / 84;
    /// <summary>
    /// Seconds after the screen finishes showing; StartTutorial is invoked one beat earlier so that
    /// its one-beat delay puts the first BeatLoop tick on this offset.
    /// </summary>
    private float startTimeOffset = 10;
    private Vector2 startingPosition;
    private RectTransform stringRectTransform;
    private bool isActive;
    /// <summary>
    /// Seconds since the last BeatLoop tick, accumulated in Update and zeroed on each tick; it is
    /// used both to grade clicks and to correct drift in the next tick's delay.
    /// </summary>
    private float time;
    private RawImage circleImageComponent;
    /// <summary>
    /// Streak of grade 2 or 3 clicks; grade 1 leaves it unchanged, misses zero it, and reaching
    /// five advances a phase and zeroes it again.
    /// </summary>
    private int consecutiveHits = 0;
    private bool introComplete;

    private bool startCompleted;
    private bool valranorCompleted;
    private bool tutorialCompleted;

    private bool tutorialStarted;

    /// <summary>
    /// These are set in the order soloCircle, circleFist, soloFist, bossCircle, one per streak of
    /// five hits.
    /// </summary>
    private bool bossCirclePartComplete;
    private bool soloCirclePartComplete;
    private bool circleFistPartComplete;
    private bool soloFistPartComplete;

    private bool valraNorFirstInvokeReady;

    /// <summary>
    /// Beats since the last graded click; once it passes five, Update replays the feel-the-beat
    /// prompt through ShowTap.
    /// </summary>
    private int waited;
    private bool showingTap;
    public RectTransform Yo, Bro, Where, Your, Groove, Note1, Note2, MusicPlayer, MusicPlayerShadow, feelTheBeat, Tap, TapWhenCircle, valranor;
    public CenterBeatCircleBehaviour centerBeatCircleBehaviour;

    void Start()
    {
        stringRectTransform = stringHolder.GetComponent<RectTransform>();
        startingPosition = stringRectTransform.anchoredPosition;
        circleImageComponent = centerCircle.GetComponent<RawImage>();
        // Applies the tutorial UI state 0.2 seconds after Start; OnScreenShowFinish applies it
        // again when the screen appears.
        Invoke("test", 0.2f);
    }

    void test()
    {
        UIStateManager.instance.TutorialState();
    }

    protected override void OnScreenHideFinish()
    {
    }

    protected override void OnScreenHideStarted()
    {
        // Invoke and CancelInvoke look methods up by string, so these names must match the method
        // names exactly.
        CancelInvoke("SpawnCicle");
        CancelInvoke("BeatEffect");
        CancelInvoke("musicPlayerJump");
        CancelInvoke("StartValranors");
        CancelInvoke("BeatLoop");
        CancelInvoke("StartIntro");
        CancelInvoke("StartTutorial");
        HideCenterCircle();
        isActive = false;
    }

    protected override void OnScreenShowFinish()
    {
        UIStateManager.instance.TutorialState();
        MusicManager.instance.LevelFinishedMusic(tutorialMusic_start, tutorialMusic_main);
        // With a 0.714 second beat, the intro starts about 1.61 seconds after the screen shows and
        // StartTutorial runs at about 9.29 seconds.
        Invoke("StartIntro", 0.9f + timeBetweenBeat);
        Invoke("StartTutorial", startTimeOffset - timeBetweenBeat);
        isActive = true;
    }

    protected override void OnScreenShowStarted()
    {
    }

    void HideStrings()
    {
        // Slides the string holder out to (0, 500); ShowStrings returns it to the position cached
        // in Start.
        stringRectTransform.DOAnchorPos(new Vector2(0, 500), 0.3f).SetDelay(0.1f);
    }

    void ShowStrings()
    {
        stringRectTransform.DOAnchorPos(startingPosition, 0.5f);
    }

    /// <summary>
    /// All timing in the intro comes from SetDelay offsets from this call. Each word pops in,
    /// drifts, then shrinks and is destroyed. introComplete turns true when the feelTheBeat shrink
    /// ends, 6 + 0.7 + 0.8 + 0.5 = 8 seconds in, and only then are clicks graded.
    /// </summary>
    void StartIntro()
    {
        Yo.DOAnchorPos(new Vector2(-225, 235), 2.5f).SetEase(Ease.Linear);
        Yo.DOScale(Vector2.one, 0.7f).SetEase(Ease.OutElastic).OnComplete(() => { Yo.DOScale(Vector2.zero, 0.5f).SetDelay(0.8f).SetEase(Ease.InElastic).OnComplete(() => { Destroy(Yo.gameObject); }); });

        Bro.DOAnchorPos(new Vector2(200, 100), 2.7f).SetEase(Ease.Linear);
        Bro.DOScale(Vector2.one, 0.7f).SetDelay(0.2f).SetEase(Ease.OutElastic).OnComplete(() => { Bro.DOScale(Vector2.zero, 0.5f).SetDelay(0.8f).SetEase(Ease.InElastic).OnComplete(() => { Destroy(Bro.gameObject); }); });

        // The music player's bounce loop starts only when this move completes, 2 seconds into the
        // intro.
        MusicPlayer.DOMove(MusicPlayerShadow.transform.position, 0.5f).SetDelay(1.5f).SetEase(Ease.Linear).OnComplete(() => { musicPlayerJump();});
        MusicPlayerShadow.DOScale(Vector2.one, 0.5f).SetEase(Ease.Linear).SetDelay(1.5f);

        Where.DOAnchorPos(new Vector2(-163, 139), 2.5f).SetDelay(3).SetEase(Ease.Linear);
        Where.DOScale(Vector2.one, 0.7f).SetDelay(3).SetEase(Ease.OutElastic).OnComplete(() => { Where.DOScale(Vector2.zero, 0.5f).SetDelay(0.8f).SetEase(Ease.InElastic).OnComplete(() => { Destroy(Where.gameObject); }); });

        Your.DOAnchorPos(new Vector2(190, 93), 2.7f).SetDelay(3.2f).SetEase(Ease.Linear);
        Your.DOScale(Vector2.one, 0.7f).SetDelay(3.2f).SetEase(Ease.OutElastic).OnComplete(() => { Your.DOScale(Vector2.zero, 0.5f).SetDelay(0.8f).SetEase(Ease.InElastic).OnComplete(() => { Destroy(Your.gameObject); }); });

        Groove.DOAnchorPos(new Vector2(3, -101), 2.7f).SetDelay(3.5f).SetEase(Ease.Linear);
        Groove.DOScale(Vector2.one, 0.7f).SetDelay(3.5f).SetEase(Ease.OutElastic).OnComplete(() => { Groove.DOScale(Vector2.zero, 0.5f).SetDelay(0.8f).SetEase(Ease.InElastic).OnComplete(() => { Destroy(Groove.gameObject); }); });

        feelTheBeat.DOAnchorPos(new Vector2(3, -101), 2.7f).SetDelay(6).SetEase(Ease.Linear);
        feelTheBeat.DOScale(Vector2.one, 0.7f).SetDelay(6).SetEase(Ease.OutElastic).OnComplete(() => { feelTheBeat.DOScale(Vector2.zero, 0.5f).SetDelay(0.8f).SetEase(Ease.InElastic).OnComplete(() => { introComplete = true; }); });

        // TapWhenCircle pops in at the same 8 second mark and starts wobbling once its rotation
        // tween completes.
        TapWhenCircle.DOScale(Vector2.one, 0.5f).SetDelay(8).SetEase(Ease.OutElastic);
        TapWhenCircle.DORotate(new Vector3(0, 0, 2.5f), 0.5f).SetDelay(8).SetEase(Ease.OutElastic).OnComplete(() => 
        {
            TapWhenCircle.GetComponent<WobbleBehaviour>().ActivateWobble();
        });

    }

    void musicPlayerJump()
    {
        MusicPlayer.DOPunchAnchorPos(new Vector2(0, 50), 0.2f, 10, 1,false).SetDelay(0.1f);
        MusicPlayer.DOPunchScale(new Vector3(0.5f, -0.5f, 0), 0.2f, 10, 1).OnComplete(() => { });
        MusicPlayerShadow.DOPunchScale(new Vector3(0.5f, -0.5f, 0), 0.2f, 10, 1).OnComplete(() => { });
        // Reschedules itself every beat until CancelInvoke stops it on hide or completion.
        Invoke("musicPlayerJump", timeBetweenBeat);
    }

    void ShowTap()
    {
        // Killing the tween with the tapmove id keeps an earlier move from fighting the new one
        // when the prompt is replayed. showingTap stays true until the shrink ends, so Update
        // cannot restart the prompt while it is still animating.
        DOTween.Kill("tapmove");
        feelTheBeat.anchoredPosition = new Vector2(0, -330);
        feelTheBeat.DOAnchorPos(new Vector2(3, -101), 2.7f,false).SetEase(Ease.Linear).SetId("tapmove");
        feelTheBeat.DOScale(Vector2.one, 0.7f).SetEase(Ease.OutElastic).OnComplete(() => { feelTheBeat.DOScale(Vector2.zero, 0.5f).SetDelay(0.8f).SetEase(Ease.InElastic).OnComplete(() => { showingTap = false; }); });
        waited = 0;
        consecutiveHits = 0;
    }
    void StartTutorial()
    {
        tutorialStarted = true;
        // The center circle and the first tick both come one beat after StartTutorial.
        Invoke("ShowCenterCircle", timeBetweenBeat);
        Invoke("BeatLoop", timeBetweenBeat);
    }

    void SpawnCicle()
    {
        centerBeatCircleBehaviour.SetBeat(timeBetweenBeat);
    }

    void BeatEffect()
    {
    }

    void HideCenterCircle()
    {
        centerBeatCircleBehaviour.HideCenterCircle();
    }

    void ShowCenterCircle()
    {
       centerBeatCircleBehaviour.ShowCenterCircle();
    }

    void StartValranors()
    {
        SpawnManager.instance.SpawnValranor(0,0);
        valraNorFirstInvokeReady = true;
    }

    int totalBeats;
    void BeatLoop()
    {
        totalBeats++;

        // TapWhenCircle is destroyed when the soloCircle phase begins; after that, Unity's
        // overloaded null comparison makes this check false.
        if (TapWhenCircle != null)
        {
            TapWhenCircle.DOPunchScale(new Vector3(0.2f, 0.1f, 0),0.3f,10,1);
        }

            // At most one of these runs per tick. Note circles spawn from the end of soloFist
            // until bossCircle is done. Earlier, from the end of the intro until circleFist, the
            // center circle gets a beat instead.
            if (!bossCirclePartComplete && soloFistPartComplete)
            {
                InvokedInstantiateNoteCircle();
            }
            else if (introComplete && !circleFistPartComplete)
            {
                Invoke("BeatEffect", timeBetweenBeat);
                SpawnCicle();
            }

            // During this phase, a valranor spawn is scheduled 0.05 seconds after the next
            // corrected tick.
            if (soloCirclePartComplete && !soloFistPartComplete)
            {
                Invoke("StartValranors", timeBetweenBeat - (time - timeBetweenBeat) + 0.05f);
            }

            // If this tick ran late, time exceeds the beat and the overshoot is taken off the next
            // delay; for example, time 0.73 gives 0.714 - 0.016 = 0.698. Zeroing time afterwards
            // makes it measure from this tick.
            Invoke("BeatLoop", timeBetweenBeat - (time - timeBetweenBeat));
            time = 0;

        waited++;
    }

    void InvokedInstantiateNoteCircle()
    {

        // Making it the first sibling under this screen draws it behind the screen's other UI
        // children.
        GameObject circle = Instantiate(noteCircle, transform, false);
        circle.transform.SetAsFirstSibling();
        circle.GetComponent<NoteCircle>().OnGo(timeBetweenBeat, totalBeats);
        float start_x = 0;
        // Each beat moves the spawn point a quarter turn around a circle of radius 225 centered on
        // (0, 250). totalBeats mod 4 of 0, 1, 2 and 3 gives about (225, 250), (0, 475), (-225,
        // 250) and (0, 25).
        float x = start_x + 225 * Mathf.Cos(90 * totalBeats * Mathf.PI / 180);
        float y = 250 + 225 * Mathf.Sin(90 * totalBeats * Mathf.PI / 180);
        circle.transform.localPosition = new Vector3(x, y, 0);
    }

    void Update()
    {
        if (!tutorialCompleted && isActive && tutorialStarted)
        {
            time += Time.deltaTime;
            // waited > 5 means six ticks have passed with no graded click.
            if (waited > 5 && !showingTap)
            {
                showingTap = true;
                ShowTap();
            }

            if (Input.GetMouseButtonDown(0) && introComplete)
            {
                // A zero-direction raycast only tests colliders at the click point; the NoteCircle
                // is looked up on the hit collider's parent.
                RaycastHit2D hit = Physics2D.Raycast(Camera.main.ScreenToWorldPoint(Input.mousePosition), Vector2.zero);
                if (hit.collider != null)
                {
                    NoteCircle noteCircle = hit.collider.transform.parent.GetComponent<NoteCircle>();
                    if (noteCircle != null)
                    {
                        if (!noteCircle.clicked)
                        {
                            noteCircle.Clicked();
                            waited = 0;
                            ClickResult(time);
                        }
                    }
                }
                // Before soloFist is done, every click is graded whether or not it hit anything;
                // afterwards, only clicks on unclicked note circles count.
                if (!soloFistPartComplete)
                {
                    waited = 0;
                    ClickResult(time);
                }

                // Once the first valranor has spawned, each click spawns a player, from the
                // soloCircle phase until soloFist is done.
                if (valraNorFirstInvokeReady && soloCirclePartComplete && !tutorialCompleted && !soloFistPartComplete)
                {
                    SpawnManager.instance.SpawnPlayer();
                }

                // Phases are checked from the latest back, so one click advances at most one
                // phase; for example, five hits with circleFist set but soloFist not set take the
                // second branch.
                if (consecutiveHits >= 5 && !bossCirclePartComplete && soloFistPartComplete)
                {
                    consecutiveHits = 0;

                    bossCirclePartComplete = true;
                    TutorialComplete();
                }
                else if (circleFistPartComplete && consecutiveHits >= 5)
                {
                    soloFistPartComplete = true;
                    consecutiveHits = 0;

                    CancelInvoke("StartValranors");
                }
                else if (soloCirclePartComplete && consecutiveHits >= 5)
                {
                    circleFistPartComplete = true;
                    consecutiveHits = 0;

                    CancelInvoke("BeatEffect");
                    HideCenterCircle();
                }
                else if (introComplete && consecutiveHits >= 5)
                {
                    soloCirclePartComplete = true;
                    consecutiveHits = 0;

                    // A click less than 0.15 seconds after a tick starts valranors at once and
                    // again at the next beat; otherwise the first spawn comes from BeatLoop's
                    // schedule.
                    if (time < 0.15f)
                    {
                        Invoke("StartValranors", timeBetweenBeat - time);
                        StartValranors();
                    }
                    TapWhenCircle.DOScale(new Vector3(0, 0.5f, 0), 0.5f).SetEase(Ease.OutElastic).OnComplete(() => { Destroy(TapWhenCircle.gameObject); });
                    valranor.DOScale(Vector2.one, 0.5f).SetEase(Ease.OutElastic);
                    valranor.DOAnchorPos(new Vector2(valranor.anchoredPosition.x, valranor.anchoredPosition.y-100), 1.5f).SetEase(Ease.InOutCirc);
                    valranor.DORotate(Vector2.zero, 2f).OnComplete(() => {
                        valranor.DOScale(Vector2.zero, 0.5f).SetEase(Ease.InElastic).OnComplete(() =>
                        {
                            Destroy(valranor.gameObject);
                        });
                    });
                }
                // DOKill(true) completes the previous flash first, so each click restarts from
                // white and fades to 20% alpha over 0.2 seconds.
                circleImageComponent.color = Color.white;
                circleImageComponent.DOKill(true);
                circleImageComponent.DOFade(0.2f, 0.2f).SetId(circleImageComponent);
            }

        }
    }

    /// <summary>
    /// Setting tutorialCompleted stops Update's grading, and the next screen follows two seconds
    /// later.
    /// </summary>
    void TutorialComplete()
    {
        InfoLabelUpdate("Well done!!");
        MusicManager.instance.ChangeMusic(tutorialMusic_end);
        ScreenManager.EnableScrolling(true);
        Destroy(feelTheBeat.gameObject);
        CancelInvoke("BeatLoop");
        CancelInvoke("musicPlayerJump");
        CancelInvoke("StartValranors");
        tutorialCompleted = true;
        Invoke("InvokedGoToNextScreen", 2);
    }

    void InvokedGoToNextScreen()
    {
        ScreenManager.GoToNextScreen();
    }

    void ClickResult(float t)
    {
        // t is measured from the last tick, so early clicks show up as t just under a beat and
        // late ones as t just over zero. With a 0.714 second beat, t = 0.65 exceeds 0.644 and gets
        // grade 3. t = 0.45 is past the half beat of 0.357, so it shows "Too Early!". t = 0.3
        // falls through to "Too Late!".
        if (t > timeBetweenBeat - 0.07f || t < 0.07f)
        {
            OnTutClick(3);
            InfoLabelUpdate(string.Empty);
            consecutiveHits++;
        }
        else if (t > timeBetweenBeat - 0.15f || t < 0.15f)
        {
            OnTutClick(2);
            InfoLabelUpdate(string.Empty);
            consecutiveHits++;
        }
        else if (t > timeBetweenBeat - 0.2f || t < 0.2f)
        {
            OnTutClick(1);
            InfoLabelUpdate("A little off");
        }
        else if (t > timeBetweenBeat / 2)
        {
            InfoLabelUpdate("Too Early!");
            consecutiveHits = 0;
        }
        else if (t < timeBetweenBeat)
        {
            InfoLabelUpdate("Too Late!");
            consecutiveHits = 0;
        }
    }

    /// <summary>
    /// The punch tween's id is the label itself, so the DOKill(true) in the next call completes it
    /// before the new punch starts.
    /// </summary>
    void InfoLabelUpdate(string text)
    {
        timingLabel.text = text;
        timingLabel.DOKill(true);
        timingLabel.transform.localScale = Vector2.one;
        timingLabel.transform.DOPunchScale(Vector2.one, 0.3f, 10, 1).SetId(timingLabel).OnComplete(()=> { timingLabel.transform.DOScale(Vector2.zero, 0.2f).SetDelay(0.5f); });
    }
}
