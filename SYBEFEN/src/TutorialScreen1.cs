/*
 * Runs the rhythm-game tutorial as a chain of stages keyed by the static string tutorialstate.
 * Update polls one handler per stage every frame, and each handler acts only when the string
 * matches its stage; timed steps move forward through Invoke calls and DOTween completion
 * callbacks. Stage names ending in "Initiate" are promoted only by Beat, which MusicManager.onBeat
 * calls, so every fist or note-circle round starts on a beat. Hits arrive through
 * GameManager.OnBeatResult and raise consecutiveHits, and life-loss events go to Combofail, which
 * counts misses and resets the combo. The stage handlers compare these counters with their goals
 * to move on.
 */
using DG.Tweening;
using UnityEngine;
using UnityEngine.UI;

/// <summary>
/// Derives from BaseScreen; the show and hide hooks below start the opening music and tear the
/// tutorial down.
/// </summary>
public class TutorialScreen1 : BaseScreen {
    /// <summary>
    /// Current stage name. It is static, so it outlives this instance and other classes can read
    /// it. While it is empty, most stage handlers polled by Update stay idle and progress waits on
    /// an Invoke or tween callback.
    /// </summary>
    public static string tutorialstate = "";

    /// <summary>
    /// While true, Beat spawns no Valranors in the fisting stages and FistingPart ignores taps.
    /// WhenBrosAppear, FirstForcedFailure and FailLetsTryAgain switch it around their on-screen
    /// messages.
    /// </summary>
    [HideInInspector]
    public static bool isPausedFisting = true;

    public AudioClip tutorialMusic_start;
    public AudioClip tutorialMusic_end;
    public AudioClip tutorialTest;
    public Text timingLabel;
    public GameObject noteCircle;
    private Vector2 startingPosition;
    private RectTransform stringRectTransform;
    /// <summary>
    /// Overwritten in Start with the raycaster found four parents up, so an Inspector value is not
    /// kept.
    /// </summary>
    public GraphicRaycaster graphicRaycasterOfCanvas;
    public Transform tempMetronome;
    public bool skipTutorial;
    private float StartTiming = 2f;
    /// <summary>
    /// Counted down in Update only while isWaitForBeat is false; several stages set it to 1 when
    /// they begin.
    /// </summary>
    private float spawnTime;
    private float gameTime;
    /// <summary>
    /// Combo counter. Each hit result in GameManager_OnBeatResult raises it, and Combofail and the
    /// stage set-ups zero it. The stage handlers end their rounds by comparing it with a threshold
    /// (3, comboGoal, or more than 3).
    /// </summary>
    private int consecutiveHits;
    /// <summary>
    /// Incremented at the top of each Beat. Every fourth beat drives the FistingPart spawn, and the
    /// count is passed to each spawned Valranor and note circle. It also sets the angle of circles
    /// placed on the arc. The first note-circle round resets it to 0.
    /// </summary>
    private int totalBeats;
    private bool introComplete = true;
    /// <summary>
    /// Static; true from the intro until GroovyFinish.
    /// </summary>
    public static bool isTutorialChecks;
    /// <summary>
    /// Static flag that is true only around the first Valranor spawn in YoBroPartIntro; it is also
    /// cleared on hide.
    /// </summary>
    public static bool isFirstEverValranor;
    private bool tutorialComplete;
    /// <summary>
    /// Seconds per beat, about 105 beats a minute (60 / 0.5714286), and the unit for most delays in
    /// this file. It is static and shared, and FistingPart writes the same value back when it ends.
    /// </summary>
    public static float timeBetweenBeat = 0.5714286f;
    private bool earlyMiss;
    private bool handInAir;
    private bool isFirstBump = true;
    /// <summary>
    /// Cooldown in seconds after a tap spawns a fist; a tap spawns a new one only when this is at
    /// or below 0. Each spawn sets it to 0.3 and Update drains it. Every beat result and every
    /// mixup-round beat set it to 0, so the next beat can be answered at once.
    /// </summary>
    private float spamfistprotection;
    /// <summary>
    /// The fist pair from the opening exchange. NiceValranorTapToContinue sends both back with
    /// ReturnTween, and StopValranorsFromRetracting makes them hover.
    /// </summary>
    private ValranorBehaviour firstPlayerFist;
    private ValranorBehaviour firstValraNor;
    /// <summary>
    /// While true, hits and misses still change the counters but leave the combo label alone. It is
    /// set during the fail message and the swipe instructions.
    /// </summary>
    private bool isComboTextPause;
    /// <summary>
    /// Gates one-off help. In FistingPart the first life loss shows the too-slow or too-fast lesson
    /// and clears this flag. FailLetsTryAgain does nothing unless it is set, and
    /// FistingPartTwoInitiate sets it again.
    /// </summary>
    private bool failHelpActive = true;
    /// <summary>
    /// Keeps HandleBeatCalculation idle until the first tap in YoBroPartGame.
    /// </summary>
    private bool isPause = true;
    /// <summary>
    /// Starts above 3, so SwipePart returns at once until InvokedSwipeAgain resets it to 0.
    /// </summary>
    private int loopIndex = 10;
    /// <summary>
    /// Scales the arc used for note circles in Beat; the speed-up steps set it to 0.5.
    /// </summary>
    private float speedup = 1f;

    public RectTransform Yo;
    public RectTransform Bro;
    public RectTransform DontLeave;
    public RectTransform MeHangin;
    public RectTransform taptovalranor;
    public RectTransform GetReady;
    public RectTransform tap_getready;
    public RectTransform speedupLabel;

    public RectTransform brosApproachArrows;
    public RectTransform keepAnEye;
    public RectTransform illShowYou;
    public RectTransform noticeTheTiming;
    public RectTransform likeThis;
    public RectTransform whenBrosAppear;
    public RectTransform tooSlow;
    public RectTransform tooFast;
    public RectTransform niceValranor;
    public RectTransform thatsHowYou;
    public RectTransform fail;
    public RectTransform letsTryAgain;
    public RectTransform tapToContinue;
    /// <summary>
    /// Taken from GroundReferencer in Start, which replaces any Inspector value; AwesomeNow moves
    /// it to State.InMenu.
    /// </summary>
    public UIItemStates groundUIstate;

    /// <summary>
    /// Hand that demonstrates the timing. It enters after the first forced failure or the third
    /// mixup failure, and while it is entered Beat taps it on each Valranor spawn.
    /// </summary>
    [Header("FingerTapper stuff")]
    public FingerTapperBehaviour fingerTapper;
    /// <summary>
    /// Times the mixup round has restarted after two misses. FailLetsTryAgain replays the approach
    /// arrows on the second restart and brings in the finger tapper on the third.
    /// </summary>
    private int numberOfFails;

    [Header("Comboholder stuff")]
    public RectTransform comboHolder;
    public RectTransform comboRect;
    public RectTransform instructionRect;
    public Text comboText;
    public Text comboInstructionText;
    /// <summary>
    /// Target shown as consecutiveHits/comboGoal: 8 for the mixup round, 5 for the first
    /// note-circle rounds and 4 for the swipe round; InvokedStartingSingleNoteCircle uses 6.
    /// </summary>
    private int comboGoal;

    public RectTransform[] butAReal;
    public RectTransform[] NiceLets;
    public RectTransform[] awesomeNow;
    public RectTransform[] groovy;
    public RectTransform[] tapthecircle;
    public RectTransform[] YouCanHold;
    public RectTransform[] beatExplanation;
    /// <summary>
    /// Counted down by HandleBeatCalculation and refilled with timeBetweenBeat when it runs out.
    /// </summary>
    private float timeToBeat;
    /// <summary>
    /// Set when a stage is queued as an "...Initiate" state. Until Beat clears it, spawnTime is
    /// frozen and both fisting handlers are skipped.
    /// </summary>
    private bool isWaitForBeat;
    /// <summary>
    /// Update clears it once MusicManager reports the music loaded.
    /// </summary>
    private bool isDelayAdjusting;
    /// <summary>
    /// Picks tooFast (true) or tooSlow (false) in FirstForcedFailure. Around each FistingPart spawn
    /// it is true until one beat plus 0.2 s later, then false for a beat, then true again. Any beat
    /// result cancels a pending switch to false.
    /// </summary>
    private bool isEarlyFail = true;
    /// <summary>
    /// Stops taps from spawning fists in FistingMixupPart during the fail sequence and after the
    /// round is won.
    /// </summary>
    private bool isBlockPlayerHand;
    /// <summary>
    /// Misses counted by Combofail, leaving out those in the 0.6 s window after a loss.
    /// FistingMixupPart restarts the round at 2 and zeroes it.
    /// </summary>
    private int numberOfMisses;

    [Header("Lifeline Stuff")]
    public RectTransform lifelineExplainedRect;
    /// <summary>
    /// Lifeline used only for the demonstration in InvokedLifelineBreak; the holder below is the
    /// one that loses lives on real misses.
    /// </summary>
    public LifeLine lifelineExplainedScript;
    public RectTransform lifelineHolderRect;
    public LifeLineHandlerTutorial lifelineHolderScript;
    public RectTransform ifAllBreak;
    public RectTransform thisIsLifestring;
    public RectTransform whenYouMiss;
    /// <summary>
    /// Combofail takes a life from lifelineHolderScript only while this is true.
    /// EnterLifelineHolder sets it and ExitLifelineHolder clears it.
    /// </summary>
    private bool lifelineActive;
    /// <summary>
    /// Each Combofail sets it and clears it 0.6 s later. Meanwhile further losses neither count as
    /// misses nor cost a life, so losses within 0.6 s of each other count once.
    /// </summary>
    private bool isImmortal;

    public CenterBeatCircleBehaviour centerBeatCircleBehaviour;
    private bool valranorLoaded;
    /// <summary>
    /// Set by TapNoteCircleGamePart1Spawn; the next Beat spawns one circle at the prefab's own
    /// position and clears it.
    /// </summary>
    private bool spawncircleLoaded;
    /// <summary>
    /// Set by TapNoteCircleGamePart2Spawn; the next Beat spawns one circle placed on the arc and
    /// clears it.
    /// </summary>
    private bool spawncircleLoaded2;
    /// <summary>
    /// Position in the 8-beat mixup pattern. Valranors spawn on counts 1, 3, 5, 6 and 7 and none on
    /// 2 and 4, and 8 resets to 0, giving five spawns per eight beats.
    /// </summary>
    private int brosInARow;
    /// <summary>
    /// While true, each Beat pulses the tapToContinue prompt.
    /// </summary>
    private bool isTapToContinueBeatOn;
    /// <summary>
    /// Multiplies both the arc radius and its 425 vertical offset in Beat. At 0 the arc circles
    /// collapse to the origin; it becomes 1 in the second note-circle round.
    /// </summary>
    private float style;
    /// <summary>
    /// Set once NoteCircleSingle sees 3 hits; it stops the get-ready prompts in Beat and in
    /// InvokedNoteCircleSpawnSingle.
    /// </summary>
    private bool circleSpawn = false;
    /// <summary>
    /// Turns on NoteCircleCheckingForSwiping; SwipeInstructions and NoteCircleSingle set it.
    /// </summary>
    private bool instructSwipe = false;
    /// <summary>
    /// Makes InvokedNoteCircleSpawnSingle schedule InvokedSpeedupPart only once.
    /// </summary>
    private bool Swipe = false;

    // Use this for initialization
    void Start() {
        // Beat is driven by the music manager's static beat event; OnDestroy removes every handler
        // added in this method.
        MusicManager.onBeat += MusicManager_onBeat;

        // Preloads the clip that YoBroPartGame switches to on the first tap.
        tutorialTest.LoadAudioData();
        // The canvas raycaster is disabled for the whole tutorial, so graphics on that canvas get
        // no pointer events. It is re-enabled only in OnScreenHideFinish.
        graphicRaycasterOfCanvas = transform.parent.parent.parent.parent.GetComponent<GraphicRaycaster>();
        graphicRaycasterOfCanvas.enabled = false;
        GameManager.isBumpResultActive = false;

        GameEvents.TutorialStarted(0);

        // The UI state is set after 0.2 s and the intro starts after 2 s; OnDestroy cancels both
        // if the object goes away first.
        Invoke("test", 0.2f);
        Invoke("YoBroPartIntro", 2f);
        GameManager.OnBeatResult += GameManager_OnBeatResult;
        // Both life-loss events go to Combofail, so a missed note circle and a missed Valranor are
        // handled the same way.
        NoteCircle.OnLifeLossTutorial += Combofail;
        ValranorBehaviour.OnLifeLossTutorial += Combofail;

        //Store reference
        groundUIstate = GroundReferencer.groundUIState;
    }


    private void MusicManager_onBeat() {
        Beat();
    }

    /// <summary>
    /// A result of 1 or more counts as a hit. It completes any running combo tween, restores the
    /// label's scale and colour, and raises the counter. Every result, hit or not, clears the tap
    /// cooldown and cancels the pending late-fail switch.
    /// </summary>
    private void GameManager_OnBeatResult(int result) {
        spamfistprotection = 0;
        CancelInvoke("InvokedSetLateFail");

        if (result >= 1) {
            DOTween.Kill("TutorialComboSuccess", true);
            DOTween.Kill("TutorialComboFail", true);
            comboRect.localScale = Vector2.one;
            comboText.color = Color.white;

            consecutiveHits = consecutiveHits + 1;
            // When the label is paused the hit still counts; only the text update and the punch
            // are skipped.
            if (!isComboTextPause) {
                comboText.text = consecutiveHits + "/" + comboGoal;
                comboRect.DOPunchScale(Vector2.one * 0.3f, 0.2f, 2, 1).SetId("TutorialComboSuccess");
            }
        } else {
        }
    }

    /// <summary>
    /// Runs on every life loss. Both combo tweens are killed with completion, so the label never
    /// stays half-scaled.
    /// </summary>
    private void Combofail() {
        DOTween.Kill("TutorialComboFail", true);
        DOTween.Kill("TutorialComboSuccess", true);

        if (!isImmortal) {
            numberOfMisses++;
        }

        // Only the first loss in FistingPart triggers the timing lesson.
        if (failHelpActive && tutorialstate == "FistingPart") {
            failHelpActive = false;
            FirstForcedFailure();
        }

        if (lifelineActive) {

            if (!isImmortal) {
                lifelineHolderScript.OnLifeLoss();
            }
        }

        // Opens a 0.6 s window in which later losses neither count nor cost a life.
        isImmortal = true;
        Invoke("InvokedResetMortality", 0.6f);

        // In the mixup round the first miss keeps the combo, because numberOfMisses is 1 and the
        // method returns here. The second miss falls through and zeroes the combo, and
        // FistingMixupPart then restarts the round.
        if (tutorialstate == "FistingMixupPart" && numberOfMisses < 2) {
            return;
        }
        consecutiveHits = 0;
        if (!isComboTextPause) {
            // Miss feedback: the label turns dark purple and shrinks to half size, and its text is
            // cleared when the tween finishes.
            comboText.color = Constants.darkPurple;
            comboRect.DOScale(Vector2.one * 0.5f, 0.3f).SetEase(Ease.OutElastic).SetId("TutorialComboFail").OnComplete(delegate {
                comboText.text = "";
            });
        }
    }

    private void InvokedResetMortality() {
        isImmortal = false;
    }

    /// <summary>
    /// Shows the lives bar for a round: it resets the bar, makes losses cost lives, and slides it
    /// from y -250 to 175.
    /// </summary>
    private void EnterLifelineHolder() {
        lifelineActive = true;
        lifelineHolderScript.OnReset();
        lifelineHolderRect.anchoredPosition = new Vector2(0, -250);
        lifelineHolderRect.DOAnchorPos(new Vector2(0, 175), 0.5f).SetEase(Ease.OutBack);
    }

    /// <summary>
    /// Resets the bar and slides it back down to y -250; after this, losses no longer cost lives.
    /// </summary>
    private void ExitLifelineHolder() {
        lifelineActive = false;
        lifelineHolderScript.OnReset();
        lifelineHolderRect.anchoredPosition = new Vector2(0, 175);
        lifelineHolderRect.DOAnchorPos(new Vector2(0, -250), 0.5f).SetEase(Ease.OutBack);
    }

    void test() {
        UIStateManager.instance.TutorialState();
    }

    /// <summary>
    /// Runs after the screen has finished hiding: it marks the tutorial as completed and gives the
    /// canvas its pointer input back.
    /// </summary>
    protected override void OnScreenHideFinish() {
        ScreenManager.SetTutorialAsCompleted();
        graphicRaycasterOfCanvas.enabled = true;
    }

    /// <summary>
    /// Setting tutorialComplete stops Update from driving any stage, and CancelInvoke drops every
    /// pending step. Tweens tagged "tutorialAbortable" are killed without running their callbacks.
    /// </summary>
    protected override void OnScreenHideStarted() {
        tutorialstate = "";
        DOTween.Kill("tutorialAbortable");
        CancelInvoke();
        introComplete = true;
        tutorialComplete = true;
        isFirstEverValranor = false;
    }

    /// <summary>
    /// Starts the opening music and passes skipTutorial to ScreenManager.EnableScrolling.
    /// </summary>
    protected override void OnScreenShowFinish() {
        UIStateManager.instance.TutorialState();
        MusicManager.instance.ChangeMusic(tutorialMusic_start, true);
        ScreenManager.EnableScrolling(skipTutorial);
    }

    protected override void OnScreenShowStarted() {
    }

    // Update is called once per frame
    void Update() {
        // Nothing below runs once OnScreenHideStarted has set tutorialComplete.
        if (!tutorialComplete) {
            if (isDelayAdjusting) {
                if (MusicManager.instance.MusicLoaded()) {
                    isDelayAdjusting = false;
                }
            }
            // Each handler below checks its own stage string or flag and returns at once
            // otherwise, so all of them are called every frame and only the matching ones act.
            HandleBeatCalculation();

            if (!isWaitForBeat) {
                spawnTime -= Time.deltaTime;
            }
            gameTime += Time.deltaTime;
            if (spamfistprotection > 0) {
                spamfistprotection -= Time.deltaTime;
            }

            InBetweeValranorInteractionFix();
            InBetweenNoteCircleInteractionFix();

            BeatTimingExplanationTapToContinue();

            YoBroPartGame();
            NiceValranorTapToContinue();
            LifeLineExplanationWaitForTap();
            NoteCircleCheckingForSwiping();

            TapNoteCircleGamePart1CriteriaCheck();
            TapNoteCircleGamePart2CriteriaCheck();
            NoteCircleSingle();

            // The fisting handlers wait until Beat has promoted their queued stage.
            if (!isWaitForBeat) {
                FistingPart();
            }

            if (!isWaitForBeat) {
                FistingMixupPart();
            }
        }
    }

    /// <summary>
    /// Beat countdown. At 60 fps it loses about 0.0167 s per frame, so from 0.5714 s it reaches 0
    /// after about 35 frames and is refilled.
    /// </summary>
    private void HandleBeatCalculation() {
        if (isPause) {
            return;
        }
        if (timeToBeat > 0) {
            timeToBeat = timeToBeat - Time.deltaTime;
        } else {
            timeToBeat = timeBetweenBeat;
            if (timeToBeat < 0) {
                timeToBeat = timeBetweenBeat;
            }
        }
    }

    void StartBeatLoop() {
    }

    void BeatLoop() {
        Beat();
    }

    /// <summary>
    /// Called once per music beat. Circles queued by the loaded flags spawn before the "Initiate"
    /// checks at the bottom run. A circle queued by a stage promoted on this beat therefore appears
    /// on the next beat at the earliest.
    /// </summary>
    private void Beat() {
        totalBeats++;
        // Every fourth beat in FistingPart opens the early window now. It switches to late one
        // beat plus 0.2 s later (0.7714 s) and back to early after two beats plus 0.2 s (1.3429
        // s), then spawns a Valranor.
        if (totalBeats % 4 == 0) {
            if (!isPausedFisting && tutorialstate == "FistingPart") {
                InvokedSetEarlyFail();
                Invoke("InvokedSetLateFail", timeBetweenBeat + 0.2f);
                Invoke("InvokedSetEarlyFail", timeBetweenBeat * 2 + 0.2f);
                SpawnValranorFromBeat();
                valranorLoaded = false;

                // If the demonstration hand is on screen, it taps along with the spawn.
                if (fingerTapper.isEntered) {
                    fingerTapper.TapFinger();
                }
            }
        }

        TapToContinueBeat();

        // Each beat of the mixup round clears the tap cooldown and advances the 8-count pattern
        // described at brosInARow.
        if (tutorialstate == "FistingMixupPart") {
            spamfistprotection = 0;
            brosInARow++;
            if (brosInARow == 2 ||
                brosInARow == 4) {

            } else if (brosInARow == 8) {
                brosInARow = 0;
            } else {

                if (!isPausedFisting) {
                    SpawnValranorFromBeat();

                    if (fingerTapper.isEntered) {
                        fingerTapper.TapFinger();
                    }
                }
            }
        }

        // Part-one circle. While the player has fewer than 2 hits, bump results are off and,
        // unless circleSpawn is set, the GetReady and tap prompts are timed to land one beat later
        // (timeBetweenBeat - 0.1 s). From 2 hits on, bump results are on.
        if (spawncircleLoaded) {
            if (totalBeats > 0) {
                if (consecutiveHits < 2) {
                    GameManager.isBumpResultActive = false;

                    if (!circleSpawn) {
                        if (spawncircleLoaded) {
                            GetReady.DOScale(Vector2.one, timeBetweenBeat - 0.1f).SetEase(Ease.OutCirc).OnComplete(delegate
                            {
                                GetReady.localScale = Vector2.zero;
                            });

                            tap_getready.DOPunchAnchorPos(new Vector2(50, 0), 0.3f, 10, 1).SetEase(Ease.OutElastic).SetDelay(timeBetweenBeat - 0.1f);
                            tap_getready.DOScale(Vector2.one, 0.3f).SetEase(Ease.OutElastic).SetDelay(timeBetweenBeat - 0.1f).OnComplete(delegate
                            {
                                tap_getready.DOScale(Vector2.zero, 0.3f).SetEase(Ease.InBack);
                            });
                        }
                    }
                } else {
                    GameManager.isBumpResultActive = true;
                }

                // The clone becomes a child of this screen and its first sibling, so it draws
                // behind the other UI children.
                GameObject noteCircleClone = Instantiate(noteCircle, transform, false);
                noteCircleClone.transform.SetAsFirstSibling();
                noteCircleClone.GetComponent<NoteCircle>().OnGo(timeBetweenBeat, totalBeats);
                spawncircleLoaded = false;
            }
        }

        // Part-two circle on an arc centred at (0, 425 * style), with radius style * (100 / (0.85
        // * speedup) + 125) and angle 90 * speedup * totalBeats degrees. With style 1 and speedup
        // 0.5 the radius is 100 / 0.425 + 125 ≈ 360.3 and each beat turns 45 degrees. Beat 4
        // therefore lands at 180 degrees, about (-360.3, 425).
        if (spawncircleLoaded2) {
            spawncircleLoaded2 = false;
            GameObject noteCircleClone = Instantiate(noteCircle, transform, false);
            noteCircleClone.transform.SetAsFirstSibling();
            noteCircleClone.GetComponent<NoteCircle>().OnGo(timeBetweenBeat, totalBeats);
            float noteCircleClonePosX = 0 + (style * ((100 / (speedup * 0.85f)) + 125) * Mathf.Cos((90 * speedup) * totalBeats * Mathf.PI / 180));
            float noteCircleClonePosY = 0 + (425 * style) + (style * ((100 / (speedup * 0.85f)) + 125) * Mathf.Sin((90 * speedup) * totalBeats * Mathf.PI / 180));
            noteCircleClone.transform.localPosition = new Vector3(noteCircleClonePosX, noteCircleClonePosY, 0);
        }

        // Any beat releases a stage that was waiting for one.
        isWaitForBeat = false;

        // Queued stages become live here, on the beat; most promotions also report the finished
        // and the started tutorial step to GameEvents.
        if (tutorialstate == "FistingPartInitiate") {
            numberOfMisses = 0;
            tutorialstate = "FistingPart";
            InvokedFistingSpawningPartOne();

            GameEvents.TutorialCompleted(0);
            GameEvents.TutorialStarted(1);
        }

        if (tutorialstate == "FistingPartTwoInitiate") {
            tutorialstate = "FistingMixupPart";

            numberOfMisses = 0;
            failHelpActive = true;
            GameEvents.TutorialCompleted(1);
            GameEvents.TutorialStarted(2);
            GameManager.isBumpResultActive = true;
        }

        if (tutorialstate == "NoteCircleSingleInitiate") {
            tutorialstate = "NoteCircleSingle";
            InvokedNoteCircleSpawnSingle();
        }

        // The state is cleared at once, and four beats later InvokedSwipeAgain spawns the next row
        // and sets "SwipePart" again. Rows therefore repeat four to five beats apart until
        // GroovyFinish cancels the invoke.
        if (tutorialstate == "SwipePart") {
            tutorialstate = "";
            Invoke("InvokedSwipeAgain", timeBetweenBeat * 4);

        }

        // Part one restarts the beat count at 0; TapNoteCircleGamePart1Spawn then reloads a circle
        // every two beats plus 0.1 s.
        if (tutorialstate == "TapNoteCircleGamePart1SpawnInitiate") {
            tutorialstate = "TapNoteCircleGamePart1CriteriaCheck";
            totalBeats = 0;
            TapNoteCircleGamePart1Spawn();
            GameEvents.TutorialCompleted(2);
            GameEvents.TutorialStarted(3);
        }

        // TapNoteCircleGamePart2Spawn sets the state straight back to the Initiate value, so this
        // branch runs on every beat. An arc circle then spawns on each following beat until the
        // state changes.
        if (tutorialstate == "TapNoteCircleGamePart2SpawnInitiate") {
            tutorialstate = "TapNoteCircleGamePart2CriteriaCheck";
            TapNoteCircleGamePart2Spawn();
        }

        if (tutorialstate == "BeatTimingExplanationInitiate") {
            tutorialstate = "BeatTimingExplanation";
            BeatTimingExplanation();
        }
    }

    /// <summary>
    /// Scheduled around FistingPart spawns; see isEarlyFail.
    /// </summary>
    private void InvokedSetEarlyFail() {
        isEarlyFail = true;
    }

    private void InvokedSetLateFail() {
        isEarlyFail = false;
    }

    private void SpawnValranorFromBeat() {
        SpawnManager.instance.SpawnValranor(totalBeats, 0);
    }

    /// <summary>
    /// Opening exchange, 2 s after Start. Four labels pop in and are destroyed after they shrink.
    /// Once DontLeave, which starts 3 s later, is destroyed, the state becomes "YoBroPartGame" and
    /// taps are accepted. ValranorBehaviour.isShouldReturn is cleared here and set again in
    /// NiceValranorTapToContinue.
    /// </summary>
    void YoBroPartIntro() {
        isTutorialChecks = true;
        ValranorBehaviour.isShouldReturn = false;
        Yo.DOAnchorPos(new Vector2(-225, -135), 2.5f).SetEase(Ease.Linear);
        Yo.DOScale(Vector2.one, 0.7f).SetEase(Ease.OutElastic).OnComplete(delegate
        {
            Yo.DOScale(Vector2.zero, 0.5f).SetDelay(0.8f).SetEase(Ease.InElastic).OnComplete(delegate
            {
                DOTween.Kill(Yo);
                Destroy(Yo.gameObject);
            });
        });
        Bro.DOAnchorPos(new Vector2(200, -200), 2.7f).SetEase(Ease.Linear);
        Bro.DOScale(Vector2.one, 0.7f).SetDelay(0.2f).SetEase(Ease.OutElastic).OnComplete(delegate
        {
            Bro.DOScale(Vector2.zero, 0.5f).SetDelay(0.8f).SetEase(Ease.InElastic).OnComplete(delegate
            {
                DOTween.Kill(Bro);
                Destroy(Bro.gameObject);
            });
        });

        float delayShort = 3f;

        DontLeave.DOAnchorPos(new Vector2(-225, -235), 2.5f).SetEase(Ease.Linear).SetDelay(delayShort);
        DontLeave.DOScale(Vector2.one, 0.7f).SetEase(Ease.OutElastic).SetDelay(delayShort).OnComplete(delegate
        {
            // Only this shrink is tagged "tutorialAbortable". If the screen hides before it ends,
            // its callback never runs and the state never becomes "YoBroPartGame".
            DontLeave.DOScale(Vector2.zero, 0.5f).SetId("tutorialAbortable").SetDelay(0.8f).SetEase(Ease.InElastic).OnComplete(delegate
            {
                DOTween.Kill(DontLeave);
                Destroy(DontLeave.gameObject);
                tutorialstate = "YoBroPartGame";
            });
        });


        MeHangin.DOAnchorPos(new Vector2(200, -335), 2.7f).SetEase(Ease.Linear).SetDelay(delayShort + 0.3f);
        MeHangin.DOScale(Vector2.one, 0.7f).SetEase(Ease.OutElastic).SetDelay(delayShort + 0.3f).OnComplete(delegate {
            MeHangin.DOScale(Vector2.zero, 0.5f).SetDelay(0.8f).SetEase(Ease.InElastic).OnComplete(delegate {
                DOTween.Kill(MeHangin);
                Destroy(MeHangin.gameObject);
            });
        });

        // delay3 is 4.6 s, so the tap hint appears at 4.9 s. It then bobs and rocks on endless
        // loops until YoBroPartGame kills it.
        float delay3 = 1.6f + delayShort;

        taptovalranor.localEulerAngles = new Vector3(0, 0, -2);
        taptovalranor.DOAnchorPosY(taptovalranor.anchoredPosition.y + 50, 2.7f).SetEase(Ease.InOutCubic).SetLoops(-1, LoopType.Yoyo).SetDelay(delay3 + 0.3f);
        taptovalranor.DOScale(Vector2.one, 0.7f).SetEase(Ease.OutElastic).SetDelay(delay3 + 0.3f).OnComplete(delegate {
            taptovalranor.DORotate(new Vector3(0, 0, 2), 2.0f, RotateMode.Fast).SetEase(Ease.InOutCubic).SetLoops(-1, LoopType.Yoyo);
        });

        // The flag is true only for the duration of this SpawnValranor call.
        isFirstEverValranor = true;
        firstValraNor = SpawnManager.instance.SpawnValranor(totalBeats, 0);
        isFirstEverValranor = false;
    }

    private void YoBroPartGame() {

        // The first tap starts the beat music and the beat countdown and answers the waiting
        // Valranor with a player fist. NiceValranor follows 0.1 s later. Clearing the state makes
        // this run once.
        if (Input.GetMouseButtonDown(0) && tutorialstate == "YoBroPartGame") {
            MusicManager.instance.ChangeMusicDelayed(tutorialTest, true, 0.2f, timeBetweenBeat);
            isPause = false;
            firstPlayerFist = SpawnManager.instance.SpawnPlayer();
            tutorialstate = "";
            taptovalranor.DOScale(Vector2.zero, 0.3f).SetEase(Ease.InBack).OnComplete(delegate
            {
                DOTween.Kill(taptovalranor);
                Destroy(taptovalranor.gameObject);
            });
            Invoke("NiceValranor", 0.1f);
        }
    }

    /// <summary>
    /// Kills the return tweens of the two opening fists, found by the id "Return" + rndID, and sets
    /// both hovering instead.
    /// </summary>
    private void StopValranorsFromRetracting() {
        DOTween.Kill("Return" + firstValraNor.rndID.ToString());
        DOTween.Kill("Return" + firstPlayerFist.rndID.ToString());

        firstValraNor.HoverUpAndDown();
        firstPlayerFist.HoverUpAndDown();
    }

    /// <summary>
    /// Praise text. thatsHowYou appears two beats later, and its completion arms the tap handler
    /// and the prompt pulse. Both labels drift on endless yoyo loops until the tap hides them.
    /// </summary>
    void NiceValranor() {
        niceValranor.DOScale(Vector3.one, 0.5f).SetEase(Ease.OutElastic);
        thatsHowYou.DOScale(Vector3.one, 0.5f).SetEase(Ease.OutElastic).SetDelay(timeBetweenBeat * 2).OnComplete(delegate
        {
            tutorialstate = "NiceValranor";
            isTapToContinueBeatOn = true;
        });

        niceValranor.DOAnchorPosX(niceValranor.anchoredPosition.x - 15, 4).SetLoops(-1, LoopType.Yoyo).SetEase(Ease.InOutCubic);
        niceValranor.DOAnchorPosY(niceValranor.anchoredPosition.y - 35, 3).SetLoops(-1, LoopType.Yoyo).SetEase(Ease.InOutCubic);

        thatsHowYou.DOAnchorPosX(thatsHowYou.anchoredPosition.x - 15, 4).SetLoops(-1, LoopType.Yoyo).SetEase(Ease.InOutCubic).SetDelay(timeBetweenBeat);
        thatsHowYou.DOAnchorPosY(thatsHowYou.anchoredPosition.y - 35, 3).SetLoops(-1, LoopType.Yoyo).SetEase(Ease.InOutCubic).SetDelay(timeBetweenBeat);
    }

    /// <summary>
    /// The tap hides both labels and stops the prompt. It then allows Valranor returns again and
    /// sends both opening fists back, and starts ButARealPart one beat later.
    /// </summary>
    private void NiceValranorTapToContinue() {
        if (tutorialstate == "NiceValranor") {
            if (Input.GetMouseButtonDown(0)) {

                niceValranor.DOScale(Vector3.zero, 0.3f).SetEase(Ease.InBack).OnComplete(delegate
                {
                    DOTween.Kill(niceValranor);
                });
                thatsHowYou.DOScale(Vector3.zero, 0.3f).SetEase(Ease.InBack).SetDelay(0.2f).OnComplete(delegate
                {
                    DOTween.Kill(thatsHowYou);
                });
                isTapToContinueBeatOn = false;
                DOTween.Kill(tapToContinue);
                tapToContinue.DOScale(0, 0.1f);

                Invoke("ButARealPart", timeBetweenBeat);
                tutorialstate = "";

                DOTween.Kill("hoveringValranorX");
                DOTween.Kill("hoveringValranorY");

                ValranorBehaviour.isShouldReturn = true;
                firstValraNor.ReturnTween(0.1f);
                firstPlayerFist.ReturnTween(0.1f);
            }
        }
    }

    /// <summary>
    /// Beat-synced pulse: scale to 1.2 and move down 25 px in 0.1 s, then come back. The return
    /// tween reads the position at that moment, so the net offset is zero unless something else
    /// moves the prompt meanwhile.
    /// </summary>
    private void TapToContinueBeat()
    {
        if (isTapToContinueBeatOn) {
            tapToContinue.DOScale(1.2f, 0.1f).OnComplete(delegate {
                tapToContinue.DOScale(1.0f, 0.2f).SetEase(Ease.OutBack);
            });
            tapToContinue.DOAnchorPos(tapToContinue.anchoredPosition + new Vector2(0, -25), 0.1f).OnComplete(delegate {
                tapToContinue.DOAnchorPos(tapToContinue.anchoredPosition + new Vector2(0, 25), 0.2f).SetEase(Ease.OutBack);
            });
        }
    }

    private void InvokedSetisTapToContinueBeatOn() {
        isTapToContinueBeatOn = true;
    }

    /// <summary>
    /// Word-by-word popup. Each entry starts 0.1 s after the previous one, rises 150 along its own
    /// up axis, and shrinks from 3 s on; each shrink unloads the opening clip's audio data.
    /// IllShowYou follows after 8 beats, about 4.57 s.
    /// </summary>
    void ButARealPart() {
        float buttonDelay = 0;

        for (int i = 0; i < butAReal.Length; i++) {
            butAReal[i].DOScale(Vector2.one, 0.5f).SetEase(Ease.OutElastic).SetDelay(buttonDelay + (0.10f * i));
            butAReal[i].DOAnchorPos(butAReal[i].anchoredPosition + ((Vector2)butAReal[i].up) * 150, 0.5f).SetEase(Ease.OutCirc).SetDelay(buttonDelay + (0.10f * i));
            butAReal[i].DOScale(Vector2.zero, 0.3f).SetEase(Ease.InBack).SetDelay(3 + (0.10f * i)).SetId("Hmm..." + i).OnComplete(delegate {
                tutorialMusic_start.UnloadAudioData();
            });
        }
        Invoke("IllShowYou", 8 * timeBetweenBeat);
        tutorialstate = "";
        consecutiveHits = 0;
        lifelineHolderRect.gameObject.SetActive(true);
    }

    /// <summary>
    /// IllShowYou, KeepAnEye and NoticeTheTiming chain through tween callbacks, so each step starts
    /// only after the previous label has shrunk away.
    /// </summary>
    void IllShowYou() {

        illShowYou.DOScale(Vector3.one, 0.5f).SetEase(Ease.OutElastic);
        illShowYou.DOAnchorPos(illShowYou.anchoredPosition + ((Vector2)illShowYou.up) * 150, 0.5f).SetEase(Ease.OutCirc).OnComplete(delegate {
            illShowYou.DOAnchorPos(illShowYou.anchoredPosition + ((Vector2)illShowYou.up) * 150, 0.5f).SetEase(Ease.OutCirc).SetDelay(2);
            illShowYou.DOScale(Vector2.zero, 0.2f).SetDelay(2).OnComplete(delegate {
                KeepAnEye();
            });
        });
    }

    /// <summary>
    /// After rising, the label moves to (0, -200). The approach arrows slide up 50 px, scale in,
    /// then grow to 1.5 while fading out. The label's shrink then starts the fisting stage.
    /// </summary>
    void KeepAnEye() {
        keepAnEye.DOScale(Vector3.one, 0.5f).SetEase(Ease.OutElastic);
        keepAnEye.DOAnchorPos(keepAnEye.anchoredPosition + ((Vector2)keepAnEye.up) * 150, 0.5f).SetEase(Ease.OutCirc).OnComplete(delegate {
            keepAnEye.DOAnchorPos(new Vector2(0, -200), 1).SetEase(Ease.InOutCirc).SetDelay(0.5f).OnComplete(delegate {

                brosApproachArrows.anchoredPosition = new Vector2(brosApproachArrows.anchoredPosition.x, brosApproachArrows.anchoredPosition.y - 50);
                brosApproachArrows.DOAnchorPos(new Vector2(brosApproachArrows.anchoredPosition.x, brosApproachArrows.anchoredPosition.y + 50), 0.7f);

                brosApproachArrows.DOScale(Vector3.one, 0.5f).SetEase(Ease.OutBack).SetDelay(0.3f).OnComplete(delegate {
                    brosApproachArrows.DOScale((Vector3.one * 1.5f), 0.7f).SetEase(Ease.InElastic).SetDelay(0.5f);
                    brosApproachArrows.GetComponent<RawImage>().DOFade(0, 0.6f).SetDelay(0.6f);
                    keepAnEye.DOScale(Vector3.zero, 0.2f).SetDelay(1).OnComplete(delegate {
                    NoticeTheTiming();
                });
                });
            });
        });
    }

    /// <summary>
    /// Queues FistingPart for the next beat.
    /// </summary>
    void NoticeTheTiming() {
        tutorialstate = "FistingPartInitiate";
        isWaitForBeat = true;
        WhenBrosAppear();
    }

    /// <summary>
    /// The second scale tween to the same size only serves as a 1 s timer: fisting pauses when the
    /// label is fully in and resumes a second later. The label hides after 3 s.
    /// </summary>
    void WhenBrosAppear() {
        whenBrosAppear.DOScale(Vector2.one, 0.5f).SetEase(Ease.OutElastic).OnComplete(delegate {
            isPausedFisting = true;
            whenBrosAppear.DOScale(Vector2.one, 0.5f).SetDelay(1).OnComplete(delegate {
                isPausedFisting = false;
            });
            whenBrosAppear.DOScale(Vector2.zero, 0.2f).SetDelay(3).OnComplete(delegate {
            });
        });
    }

    /// <summary>
    /// First miss in FistingPart: spawns pause and tooSlow shows when isEarlyFail is false,
    /// otherwise tooFast. After likeThis appears, the demonstration hand enters and spawns resume
    /// 1.1 s later. The two branches differ only in the label used.
    /// </summary>
    private void FirstForcedFailure() {
        isPausedFisting = true;

        if (!isEarlyFail) {
            tooSlow.localEulerAngles = new Vector3(0, 0, 5);
            tooSlow.DORotate(Vector3.zero, 0.5f).SetEase(Ease.OutElastic);
            tooSlow.DOScale(Vector2.one, 0.5f).SetEase(Ease.OutElastic).OnComplete(delegate {
                likeThis.DOScale(Vector2.one, 0.5f).SetEase(Ease.OutElastic).SetDelay(1.3f).OnComplete(delegate {
                    likeThis.DOScale(Vector2.zero, 0.2f).SetDelay(2);
                    fingerTapper.EnterFinger();
                    Invoke("InvokedSetPausedFistingFalse", 1.1f);
                });
                tooSlow.DOScale(Vector2.zero, 0.2f).SetDelay(1.3f).OnComplete(delegate {
                });
            });
        } else {
            tooFast.localEulerAngles = new Vector3(0, 0, 5);
            tooFast.DORotate(Vector3.zero, 0.5f).SetEase(Ease.OutElastic);
            tooFast.DOScale(Vector2.one, 0.5f).SetEase(Ease.OutElastic).OnComplete(delegate {
                likeThis.DOScale(Vector2.one, 0.5f).SetEase(Ease.OutElastic).SetDelay(1.3f).OnComplete(delegate {
                    likeThis.DOScale(Vector2.zero, 0.2f).SetDelay(2);
                    fingerTapper.EnterFinger();
                    Invoke("InvokedSetPausedFistingFalse", 1.1f);
                });

                tooFast.DOScale(Vector2.zero, 0.2f).SetDelay(1.3f).OnComplete(delegate {
                });
            });
        }
    }

    private void InvokedSetPausedFistingFalse() {
        isPausedFisting = false;
    }

    void BeatTimingExplanationInitiate() {
        tutorialstate = "BeatTimingExplanationInitiate";
    }

    /// <summary>
    /// Entries appear in pairs because buttonDelay grows by 0.4714 s (timeBetweenBeat - 0.1) after
    /// indices 1, 3, 5 and 7. Entries 0 and 1 start at 0 and 0.1 s, 2 and 3 at 0.6714 and 0.7714 s,
    /// 4 and 5 at 1.3429 and 1.4429 s. Taps are armed only from the last index, five beats (2.857
    /// s) later, so an empty array schedules nothing.
    /// </summary>
    void BeatTimingExplanation() {
        tapToContinue.anchoredPosition = tapToContinue.anchoredPosition + new Vector2(0, 200);
        float buttonDelay = 0;

        for (int i = 0; i < beatExplanation.Length; i++) {
            beatExplanation[i].DOScale(Vector2.one, 0.5f).SetEase(Ease.OutElastic).SetDelay(buttonDelay + (0.10f * i));
            beatExplanation[i].DOAnchorPos(beatExplanation[i].anchoredPosition + ((Vector2)beatExplanation[i].up) * 150, 0.5f).SetEase(Ease.OutCirc).SetDelay(buttonDelay + (0.10f * i));

            if (i == beatExplanation.Length - 1) {
                Invoke("InvokedSetTutorialStateToBeatTimingExplanationTapToContinue", timeBetweenBeat * 5 + 0.1f);
                Invoke("InvokedSetisTapToContinueBeatOn", timeBetweenBeat * 5);
            }

            if (i == 1) {
                buttonDelay = buttonDelay + (timeBetweenBeat - 0.1f);
            }

            if (i == 3) {
                buttonDelay = buttonDelay + (timeBetweenBeat - 0.1f);
            }

            if (i == 5) {
                buttonDelay = buttonDelay + (timeBetweenBeat - 0.1f);
            }

            if (i == 7) {
                buttonDelay = buttonDelay + (timeBetweenBeat - 0.1f);
            }
        }
    }

    private void InvokedSetTutorialStateToBeatTimingExplanationTapToContinue() {
        tutorialstate = "BeatTimingExplanationTapToContinue";
    }

    /// <summary>
    /// The tap hides the prompt and the words 0.05 s apart. When the loop reaches index 3, it shows
    /// the demonstration lifeline and schedules LifeLineExplanation 0.7 s later, so at least four
    /// entries are needed.
    /// </summary>
    private void BeatTimingExplanationTapToContinue() {
        if (tutorialstate == "BeatTimingExplanationTapToContinue") {
            if (Input.GetMouseButtonDown(0)) {

                isTapToContinueBeatOn = false;
                DOTween.Kill(tapToContinue);
                tapToContinue.DOScale(0, 0.3f).SetEase(Ease.InBack);

                for (int i = 0; i < beatExplanation.Length; i++) {
                    beatExplanation[i].DOScale(Vector2.zero, 0.3f).SetEase(Ease.InBack).SetDelay(0.05f * i);
                    if (i == 3) {
                        lifelineExplainedRect.gameObject.SetActive(true);
                        Invoke("LifeLineExplanation", 0.7f);
                        tutorialstate = "";
                    }
                }
            }
        }
    }

    /// <summary>
    /// Moves the demonstration lifeline to the world origin and pops in two labels one beat apart.
    /// Six beats after the second one appears, a Valranor is spawned for the demonstration.
    /// </summary>
    void LifeLineExplanation() {
        lifelineExplainedRect.DOMove(Vector3.zero, 0.5f).OnComplete(delegate {
            thisIsLifestring.anchoredPosition = thisIsLifestring.anchoredPosition + new Vector2(0, -100);
            thisIsLifestring.DOAnchorPos(thisIsLifestring.anchoredPosition + new Vector2(0, 100), 0.3f).SetEase(Ease.OutBack);
            thisIsLifestring.DOScale(1, 0.3f).SetEase(Ease.OutBack).OnComplete(delegate {
                thisIsLifestring.DOScale(0, 0.2f).SetDelay(timeBetweenBeat * 6).SetEase(Ease.InBack);
            });
            whenYouMiss.anchoredPosition = whenYouMiss.anchoredPosition + new Vector2(0, -100);
            whenYouMiss.DOAnchorPos(whenYouMiss.anchoredPosition + new Vector2(0, 100), 0.3f).SetDelay(timeBetweenBeat).SetEase(Ease.OutBack);
            whenYouMiss.DOScale(1, 0.3f).SetDelay(timeBetweenBeat).SetEase(Ease.OutBack).OnComplete(delegate {
                whenYouMiss.DOScale(0, 0.2f).SetDelay(timeBetweenBeat * 5).SetEase(Ease.InBack);
                Invoke("InvokedLoseInstructionLifeline", timeBetweenBeat * 6);
            });
        });
    }

    /// <summary>
    /// With the state empty no tap spawns a fist, so this Valranor goes unanswered. One beat later
    /// InvokedLifelineBreak breaks a life.
    /// </summary>
    void InvokedLoseInstructionLifeline() {

        SpawnManager.instance.SpawnValranor(totalBeats, 0);
        Invoke("InvokedLifelineBreak", timeBetweenBeat);
    }

    /// <summary>
    /// Breaks one life on the demonstration lifeline and shows ifAllBreak a beat later; its
    /// completion arms the tap.
    /// </summary>
    void InvokedLifelineBreak() {

        lifelineExplainedScript.LifeLoss();
        ifAllBreak.anchoredPosition = ifAllBreak.anchoredPosition + new Vector2(0, -100);
        ifAllBreak.DOAnchorPos(ifAllBreak.anchoredPosition + new Vector2(0, 100), 0.3f).SetDelay(timeBetweenBeat * 1).SetEase(Ease.OutBack);
        ifAllBreak.DOScale(1, 0.3f).SetDelay(timeBetweenBeat * 1).SetEase(Ease.OutBack).OnComplete(delegate {
            tutorialstate = "LifeLineExplanationWaitForTap";
            isTapToContinueBeatOn = true;
        });
    }

    /// <summary>
    /// The tap hides the prompt and the label and starts the mixup round 0.7 s later.
    /// </summary>
    void LifeLineExplanationWaitForTap() {
        if (tutorialstate == "LifeLineExplanationWaitForTap") {
            if (Input.GetMouseButtonDown(0)) {
                isTapToContinueBeatOn = false;
                DOTween.Kill(tapToContinue);
                tapToContinue.DOScale(0, 0.3f).SetEase(Ease.InBack);
                Invoke("InvokedStartMixupFisting", 0.7f);
                tutorialstate = "";
                ifAllBreak.DOScale(0, 0.2f).SetEase(Ease.InBack);
            }
        }
    }

    /// <summary>
    /// Sets up the mixup round: lives bar in, combo label cleared, goal 8. The instruction pops in
    /// and rises from y 300 to 600. After seven beats (4 s) it shrinks to 0.7, drops to y 0 and its
    /// text fades to 0.3, and only then is the round queued for the next beat.
    /// </summary>
    void InvokedStartMixupFisting() {
        EnterLifelineHolder();

        comboHolder.gameObject.SetActive(true);
        spawnTime = 1;
        comboHolder.DOScale(Vector2.one, 0.3f).SetEase(Ease.OutElastic);
        comboText.text = "";
        consecutiveHits = 0;
        comboGoal = 8;
        comboInstructionText.text = "Hit 8 Valranors without failing!";
        comboInstructionText.DOFade(0.3f, 0.3f).SetDelay(timeBetweenBeat * 7);

        instructionRect.localScale = Vector2.zero;
        instructionRect.DOScale(Vector2.one, 0.3f).SetDelay(0.1f).SetEase(Ease.OutElastic);
        instructionRect.anchoredPosition = new Vector2(0, 300);
        instructionRect.DOAnchorPosY(600, 0.3f);
        instructionRect.DOScale(Vector2.one * 0.7f, 0.3f).SetDelay(timeBetweenBeat * 7);
        instructionRect.DOAnchorPosY(0, 0.3f).SetDelay(timeBetweenBeat * 7).OnComplete(delegate {
            tutorialstate = "FistingPartTwoInitiate";
            isWaitForBeat = true;
        });
    }

    /// <summary>
    /// Round one ends at 3 hits: the beat interval is written back, the help and the hand are
    /// removed, the combo holder hides, and a between-rounds state keeps taps spawning fists until
    /// MixItUp runs. Until then each tap spawns a fist unless fisting is paused or the 0.3 s
    /// cooldown is running.
    /// </summary>
    void FistingPart() {

        if (tutorialstate == "FistingPart") {
            if (consecutiveHits >= 3) {
                timeBetweenBeat = 0.5714286f;
                failHelpActive = false;
                fingerTapper.ExitFinger();
                comboHolder.DOScale(Vector2.zero, 0.5f).SetEase(Ease.InBack);
                tutorialstate = "InBetweeValranorInteractionFix";
                Invoke("MixItUp", 0.6f);
            } else {
                if (Input.GetMouseButtonDown(0)) {
                    if (spamfistprotection <= 0) {
                        if (isPausedFisting == false) {
                            SpawnManager.instance.SpawnPlayer();
                            spamfistprotection = 0.3f;
                        }
                    }
                }
            }
        }
    }

    /// <summary>
    /// Reschedules itself every four beats plus 0.05 s while the state is "FistingPart" and stops
    /// once the state changes; each run also clears the tap cooldown.
    /// </summary>
    void InvokedFistingSpawningPartOne() {
        if (tutorialstate == "FistingPart") {
            spamfistprotection = 0;
            valranorLoaded = true;
            Invoke("InvokedFistingSpawningPartOne", timeBetweenBeat * 4 + 0.05f);
        }
    }

    /// <summary>
    /// Word popup as in ButARealPart, hiding from 2 s on. Index 4's hide queues
    /// BeatTimingExplanation 0.6 s later, so at least five entries are needed.
    /// </summary>
    void MixItUp() {
        for (int i = 0; i < NiceLets.Length; i++) {
            NiceLets[i].DOScale(Vector2.one, 0.5f).SetEase(Ease.OutElastic).SetDelay(0.1f * i);
            NiceLets[i].DOAnchorPos(NiceLets[i].anchoredPosition + ((Vector2)NiceLets[i].up) * 150, 0.5f).SetEase(Ease.OutCirc).SetDelay(0.1f * i);
            if (i != 4) {
                NiceLets[i].DOScale(Vector2.zero, 0.2f).SetEase(Ease.InBack).SetDelay(2 + (0.1f * i));
            } else {
                NiceLets[i].DOScale(Vector2.zero, 0.2f).SetEase(Ease.InBack).SetDelay(2 + (0.1f * i)).OnComplete(delegate {
                    Invoke("BeatTimingExplanationInitiate", 0.6f);
                });
            }
        }
    }

    /// <summary>
    /// Runs 0.5 s after two mixup misses and only while failHelpActive is set. The fail sign starts
    /// at scale 7, turned 180 degrees, and settles to normal, then letsTryAgain shows. When that
    /// hides the round resumes: pauses are lifted and EnterLifelineHolder resets the lives, and on
    /// the second failure the approach arrows are replayed first.
    /// </summary>
    void FailLetsTryAgain() {
        if (failHelpActive) {
            fail.localEulerAngles = new Vector3(0, 0, 180);
            fail.localScale = Vector2.one * 7;
            fail.DOScale(Vector2.one, 0.8f).SetEase(Ease.OutElastic).OnComplete(delegate {
                fail.DOScale(Vector2.zero, 0.5f).SetDelay(1f).SetEase(Ease.InBack);
                fail.DORotate(new Vector3(0, 0, 180), 0.2f).SetDelay(1.4f).OnComplete(delegate {
                });
            });
            fail.DORotate(Vector3.zero, 0.8f).SetEase(Ease.OutElastic).OnComplete(delegate {
                letsTryAgain.anchoredPosition = letsTryAgain.anchoredPosition + new Vector2(0, -50);
                letsTryAgain.DOAnchorPos(letsTryAgain.anchoredPosition + new Vector2(0, 50), 0.3f);
                letsTryAgain.DOScale(Vector2.one, 0.5f).SetEase(Ease.OutElastic).OnComplete(delegate {
                    letsTryAgain.DOScale(Vector2.zero, 0.3f).SetEase(Ease.InBack).SetDelay(1).OnComplete(delegate {
                        if (numberOfFails == 2) {
                            keepAnEye.DOScale(Vector2.one, 0.5f).SetEase(Ease.OutBack).OnComplete(delegate {
                                keepAnEye.DOScale(0, 0.3f).SetDelay(1).SetEase(Ease.InBack);
                                brosApproachArrows.localScale = Vector2.zero;
                                brosApproachArrows.GetComponent<RawImage>().color = Color.white;
                                brosApproachArrows.GetComponent<RawImage>().DOFade(0, 0.6f).SetDelay(0.6f);
                                brosApproachArrows.DOScale(Vector2.one, 0.5f).SetEase(Ease.OutBack).OnComplete(delegate
                                {
                                    isPausedFisting = false;
                                    isComboTextPause = false;
                                    isBlockPlayerHand = false;
                                    EnterLifelineHolder();
                                });
                            });
                        } else {
                            isPausedFisting = false;
                            isComboTextPause = false;
                            isBlockPlayerHand = false;
                            EnterLifelineHolder();
                        }
                    });
                });
            });

            // On the third failure the demonstration hand comes back if it is not already on
            // screen.
            if (!fingerTapper.isEntered) {
                if (numberOfFails == 3) {
                    fingerTapper.EnterFinger();
                }
            }
        }
    }

    /// <summary>
    /// Two counted misses stop the round: the combo label and taps freeze, fisting pauses, and
    /// FailLetsTryAgain restarts it. Zeroing the miss counter here makes this run once per failure.
    /// Reaching comboGoal ends the round; until then taps spawn fists as in FistingPart, but gated
    /// by isBlockPlayerHand.
    /// </summary>
    void FistingMixupPart() {
        if (tutorialstate == "FistingMixupPart") {
            if (numberOfMisses >= 2) {
                isComboTextPause = true;
                isBlockPlayerHand = true;
                Invoke("FailLetsTryAgain", 0.5f);
                numberOfMisses = 0;
                numberOfFails++;
                isPausedFisting = true;
            }

            if (consecutiveHits >= comboGoal) {
                ExitLifelineHolder();
                isBlockPlayerHand = true;
                tutorialstate = "InBetweeValranorInteractionFix";
                CancelInvoke("InvokedTap");
                comboHolder.DOScale(Vector2.zero, 0.5f).SetEase(Ease.InBack);
                Invoke("AwesomeNow", 0.6f);
            } else {

                if (Input.GetMouseButtonDown(0)) {
                    if (spamfistprotection <= 0) {
                        if (isBlockPlayerHand == false) {
                            SpawnManager.instance.SpawnPlayer();
                            spamfistprotection = 0.3f;
                        }
                    }
                }
            }
        }
    }

    /// <summary>
    /// The first entry starts at 0 s and each later one at 0.5 + 0.1 * i s (0.6, 0.7, ...). Index
    /// 6's hide switches the ground UI to InMenu and starts the note-circle explanation 1 s later,
    /// so at least seven entries are needed.
    /// </summary>
    void AwesomeNow() {
        fingerTapper.ExitFinger();

        float buttonDelay = 0;

        for (int i = 0; i < awesomeNow.Length; i++) {
            if (i > 0) {
                buttonDelay = 0.5f;
            }

            awesomeNow[i].DOScale(Vector2.one, 0.5f).SetEase(Ease.OutElastic).SetDelay(buttonDelay + (0.10f * i));
            awesomeNow[i].DOAnchorPos(awesomeNow[i].anchoredPosition + ((Vector2)awesomeNow[i].up) * 150, 0.5f).SetEase(Ease.OutCirc).SetDelay(buttonDelay + (0.10f * i));
            if (i != 6) {
                awesomeNow[i].DOScale(Vector2.zero, 0.3f).SetEase(Ease.InOutBack).SetDelay(2 + (0.10f * i));
            } else {
                awesomeNow[i].DOScale(Vector2.zero, 0.3f).SetEase(Ease.InOutBack).SetDelay(2 + (0.10f * i)).OnComplete(delegate {
                    Invoke("NoteCircleExplanation", 1);
                    groundUIstate.TransitionToState(State.InMenu);
                    tutorialstate = "";
                    spawnTime = 1;
                });
            }
        }
    }

    /// <summary>
    /// Shows the tap-the-circle words, sets the goal to 5 and queues part one four beats later.
    /// </summary>
    void NoteCircleExplanation() {
        float buttonDelay = 0f;
        for (int i = 0; i < tapthecircle.Length; i++) {
            tapthecircle[i].DOScale(Vector2.one, 0.5f).SetEase(Ease.OutElastic).SetDelay(buttonDelay + (0.10f * i));
            tapthecircle[i].DOAnchorPos(tapthecircle[i].anchoredPosition + ((Vector2)tapthecircle[i].up) * 150, 0.5f).SetEase(Ease.OutCirc).SetDelay(buttonDelay + (0.10f * i));
        }

        comboText.text = "";
        consecutiveHits = 0;
        isWaitForBeat = true;
        comboGoal = 5;
        comboInstructionText.text = "Hit 5 circles in a row!";
        comboHolder.DOScale(Vector2.one, 0.4f).SetEase(Ease.OutElastic);
        Invoke("DelayedTapNoteCircleGamePart1SpawnInitiate", timeBetweenBeat * 4);
    }

    void DelayedTapNoteCircleGamePart1SpawnInitiate() {
        tutorialstate = "TapNoteCircleGamePart1SpawnInitiate";
    }

    /// <summary>
    /// At exactly 3 hits the periodic spawn is cancelled, the words hide and part two is queued.
    /// The combo is not reset, so part two's goal of 5 needs two more hits. While the button is
    /// held, each frame clicks any unclicked NoteCircle on the parent of the collider under the
    /// pointer, so sliding a held finger over circles also clicks them.
    /// </summary>
    void TapNoteCircleGamePart1CriteriaCheck() {

        if (tutorialstate == "TapNoteCircleGamePart1CriteriaCheck") {
            if (consecutiveHits == 3) {
                CancelInvoke("TapNoteCircleGamePart1Spawn");
                tutorialstate = "TapNoteCircleGamePart2SpawnInitiate";
                GameEvents.TutorialCompleted(3);
                GameEvents.TutorialStarted(4);
                for (int i = 0; i < tapthecircle.Length; i++) {
                    tapthecircle[i].DOScale(Vector2.zero, 0.3f).SetEase(Ease.InOutBack).SetDelay(0.1f * i);
                }
            }

            if (Input.GetMouseButton(0)) {
                // A zero direction makes the 2D raycast a point test at the pointer's world
                // position.
                RaycastHit2D ray = Physics2D.Raycast(Camera.main.ScreenToWorldPoint(Input.mousePosition), Vector2.zero);
                if (ray.collider != null) {
                    NoteCircle noteCircleTapHit = ray.collider.transform.parent.GetComponent<NoteCircle>();
                    if (noteCircleTapHit != null) {
                        if (!noteCircleTapHit.clicked) {
                            noteCircleTapHit.Clicked();
                        }
                    }
                }
            }
        }
    }

    /// <summary>
    /// Reschedules itself to load one circle every two beats plus 0.1 s (about 1.243 s); each
    /// circle spawns on the beat after the flag is set.
    /// </summary>
    void TapNoteCircleGamePart1Spawn() {
        spawncircleLoaded = true;
        Invoke("TapNoteCircleGamePart1Spawn", timeBetweenBeat * 2 + 0.1f);
    }

    /// <summary>
    /// Accepts both part-two states because TapNoteCircleGamePart2Spawn keeps switching between
    /// them. Reaching comboGoal starts the swipe instructions, which change the state and reset the
    /// counter, so this runs once.
    /// </summary>
    void TapNoteCircleGamePart2CriteriaCheck() {

        if (tutorialstate == "TapNoteCircleGamePart2CriteriaCheck" || tutorialstate == "TapNoteCircleGamePart2SpawnInitiate") {
            if (consecutiveHits == comboGoal) {
                SwipeInstructions();
            }

            if (Input.GetMouseButton(0)) {
                RaycastHit2D ray = Physics2D.Raycast(Camera.main.ScreenToWorldPoint(Input.mousePosition), Vector2.zero);
                if (ray.collider != null) {
                    NoteCircle noteCircleTapHit = ray.collider.transform.parent.GetComponent<NoteCircle>();
                    if (noteCircleTapHit != null) {
                        if (!noteCircleTapHit.clicked) {
                            noteCircleTapHit.Clicked();

                        }
                    }
                }
            }
        }
    }

    /// <summary>
    /// Sets the arc values used in Beat and queues itself again through the Initiate state.
    /// </summary>
    void TapNoteCircleGamePart2Spawn() {
        style = 1;
        speedup = 0.5f;
        spawncircleLoaded2 = true;
        tutorialstate = "TapNoteCircleGamePart2SpawnInitiate";
    }

    /// <summary>
    /// Starts the swipe round: it shows the hold hint and sets the goal to 4. The label shows 0/4
    /// and then stays paused until the first row spawns. The "SwipePart" state is picked up on the
    /// next beat.
    /// </summary>
    void SwipeInstructions() {
        NoteCirclePartInstruction2();
        consecutiveHits = 0;
        isWaitForBeat = true;
        comboGoal = 4;
        comboInstructionText.text = "Hit 4 circles without failing!";
        tutorialstate = "SwipePart";
        instructSwipe = true;
        GameEvents.TutorialCompleted(4);
        GameEvents.TutorialStarted(5);
        isComboTextPause = true;
        comboText.text = consecutiveHits + "/" + comboGoal;
        comboRect.DOPunchScale(Vector2.one * 0.3f, 0.2f, 2, 1).SetId("TutorialComboSuccess");
    }

    /// <summary>
    /// In the swipe round, more than 3 hits (the goal of 4) finishes the tutorial and stops further
    /// rows; otherwise held-pointer clicks work as in the other circle stages.
    /// </summary>
    void NoteCircleCheckingForSwiping() {
        if (instructSwipe) {
            if (consecutiveHits > 3) {
                GroovyFinish();
                CancelInvoke("InvokedSwipeAgain");
                consecutiveHits = 0;
            } else {
                if (Input.GetMouseButton(0)) {
                    RaycastHit2D ray = Physics2D.Raycast(Camera.main.ScreenToWorldPoint(Input.mousePosition), Vector2.zero);
                    if (ray.collider != null) {
                        NoteCircle noteCircleTapHit = ray.collider.transform.parent.GetComponent<NoteCircle>();
                        if (noteCircleTapHit != null) {
                            if (!noteCircleTapHit.clicked) {
                                noteCircleTapHit.Clicked();

                            }
                        }
                    }
                }
            }
        }
    }

    /// <summary>
    /// Spawns one row of four circles, one every 0.1 s. loopIndex 1 to 4 gives x offsets -360,
    /// -130, 100 and 330 from the prefab position, all 140 lower, and at 4 the next call returns.
    /// Each circle gets its own beat number.
    /// </summary>
    void SwipePart() {
        if (loopIndex > 3) {
            return;
        }

        loopIndex = loopIndex + 1;
        totalBeats = totalBeats + 1;
        GameObject noteCircleClone = Instantiate(noteCircle, transform, false);
        noteCircleClone.transform.SetAsFirstSibling();
        noteCircleClone.GetComponent<NoteCircle>().OnGo(timeBetweenBeat, totalBeats);
        noteCircleClone.transform.localPosition = new Vector3(noteCircleClone.transform.localPosition.x - 590 + (230 * loopIndex), noteCircleClone.transform.localPosition.y - 140, 0);
        Invoke("SwipePart", 0.1f);
    }

    /// <summary>
    /// Resets the combo and the row index, unpauses the label, and sets "SwipePart" so the next
    /// beat schedules the row after this one.
    /// </summary>
    private void InvokedSwipeAgain() {
        isComboTextPause = false;
        loopIndex = 0;
        consecutiveHits = 0;
        tutorialstate = "SwipePart";
        SwipePart();
    }

    /// <summary>
    /// Shows the tap-the-circle words; two beats later InvokedStartingSingleNoteCircle sets up a
    /// single-circle round with goal 6.
    /// </summary>
    void NoteCirclePartInstruction() {
        tutorialstate = "NoteCirclePartInstruction";

        if (tutorialstate == "NoteCirclePartInstruction") {
            float buttonDelay = 0;
            for (int i = 0; i < tapthecircle.Length; i++) {
                tapthecircle[i].DOScale(Vector2.one, 0.5f).SetEase(Ease.OutElastic).SetDelay(buttonDelay + (0.10f * i));
                tapthecircle[i].DOAnchorPos(tapthecircle[i].anchoredPosition + ((Vector2)tapthecircle[i].up) * 150, 0.5f).SetEase(Ease.OutCirc).SetDelay(buttonDelay + (0.10f * i));
            }
        }

        tutorialstate = "";
        Invoke("InvokedStartingSingleNoteCircle", timeBetweenBeat * 2);
    }

    void InvokedStartingSingleNoteCircle() {
        comboText.text = "";
        consecutiveHits = 0;
        isWaitForBeat = true;
        comboGoal = 6;
        comboInstructionText.text = "Hit 6 circles without failing!";
        comboHolder.DOScale(Vector2.one, 0.4f).SetEase(Ease.OutElastic);
        tutorialstate = "NoteCircleSingleInitiate";
    }

    /// <summary>
    /// At 3 hits the words hide unless style is already 1, and circleSpawn stops the get-ready
    /// prompts. At 10 hits the swipe round starts. Held-pointer clicking works as elsewhere.
    /// </summary>
    void NoteCircleSingle() {
        if (tutorialstate == "NoteCircleSingle" || tutorialstate == "NoteCircleSingleInitiate") {
            if (consecutiveHits == 3) {
                if (style < 1) {
                    for (int i = 0; i < tapthecircle.Length; i++) {
                        tapthecircle[i].DOScale(Vector2.zero, 0.3f).SetEase(Ease.InOutBack).SetDelay(0.1f * i);
                    }
                }
                circleSpawn = true;
            }
            if (consecutiveHits == 10) {
                instructSwipe = true;
                SwipeInstructions();
            }
            if (Input.GetMouseButton(0)) {
                RaycastHit2D ray = Physics2D.Raycast(Camera.main.ScreenToWorldPoint(Input.mousePosition), Vector2.zero);
                if (ray.collider != null) {
                    NoteCircle noteCircleTapHit = ray.collider.transform.parent.GetComponent<NoteCircle>();
                    if (noteCircleTapHit != null) {
                        if (!noteCircleTapHit.clicked) {
                            noteCircleTapHit.Clicked();

                        }
                    }
                }
            }
        }
    }

    /// <summary>
    /// Repeats every two beats while circleSpawn is false, showing the get-ready prompt each time.
    /// Once circleSpawn is true and the swipe round has not begun, it schedules InvokedSpeedupPart
    /// one beat later, only once.
    /// </summary>
    void InvokedNoteCircleSpawnSingle() {
        if (!circleSpawn) {
            GetReady.DOScale(Vector2.one, timeBetweenBeat - 0.1f).SetEase(Ease.OutCirc).OnComplete(delegate
            {
                GetReady.localScale = Vector2.zero;
            });
            tap_getready.DOPunchAnchorPos(new Vector2(50, 0), 0.3f, 10, 1).SetEase(Ease.OutElastic).SetDelay(timeBetweenBeat - 0.1f);
            tap_getready.DOScale(Vector2.one, 0.3f).SetEase(Ease.OutElastic).SetDelay(timeBetweenBeat - 0.1f).OnComplete(delegate
            {
                tap_getready.DOScale(Vector2.zero, 0.3f).SetEase(Ease.InBack);
            });
        }

        if (!circleSpawn) {
            Invoke("InvokedNoteCircleSpawnSingle", timeBetweenBeat * 2);
        } else {
            if (instructSwipe == false) {
                if (Swipe == false) {
                    Invoke("InvokedSpeedupPart", timeBetweenBeat);
                    Swipe = true;
                }
            }
        }
    }

    /// <summary>
    /// Queues the single-circle stage again with the arc values of part two.
    /// </summary>
    void InvokedSpeedupPart() {
        isWaitForBeat = true;
        tutorialstate = "NoteCircleSingleInitiate";
        style = 1;
        speedup = 0.5f;
    }

    void NoteCirclePartInstruction2() {
        float buttonDelay = 0;
        for (int i = 0; i < YouCanHold.Length; i++) {
            YouCanHold[i].DOScale(Vector2.one, 0.5f).SetEase(Ease.OutElastic).SetDelay(buttonDelay + (0.10f * i));
            YouCanHold[i].DOAnchorPos(YouCanHold[i].anchoredPosition + ((Vector2)YouCanHold[i].up) * 150, 0.5f).SetEase(Ease.OutCirc).SetDelay(buttonDelay + (0.10f * i));
        }
    }

    /// <summary>
    /// Ends the tutorial: beat events stop, the end music plays, tutorial checks are cleared and
    /// step 5 is reported. Entries start at 0, 0.1, then 1 + 0.1 * i s (1.2 for index 2), because
    /// buttonDelay is raised after index 1 has been tweened. Index 0's hide at 1.8 s leads to the
    /// next screen 1 s later.
    /// </summary>
    void GroovyFinish() {
        float buttonDelay = 0;

        MusicManager.isSendBeats = false;
        MusicManager.instance.LevelFinishedMusic(tutorialMusic_end, tutorialMusic_start);
        isTutorialChecks = false;

        GameEvents.TutorialCompleted(5);
        for (int i = 0; i < groovy.Length; i++) {
            groovy[i].DOScale(Vector2.one, 0.5f).SetEase(Ease.OutElastic).SetDelay(buttonDelay + (0.10f * i));
            groovy[i].DOAnchorPosY(groovy[i].anchoredPosition.y + 150, 0.5f).SetDelay(buttonDelay + (0.10f * i)).SetEase(Ease.OutCirc);
            groovy[i].DOPunchAnchorPos(new Vector2(50, 0), 0.5f, 10, 1);
            if (i > 0) {
                buttonDelay = 1;
            }
            if (i != 0) {
                groovy[i].DOScale(Vector2.zero, 0.3f).SetEase(Ease.InOutBack).SetDelay(1.8f + (0.10f * i));
            } else {
                groovy[i].DOScale(Vector2.zero, 0.3f).SetEase(Ease.InOutBack).SetDelay(1.8f + (0.10f * i)).OnComplete(delegate {
                    tutorialstate = "";
                    spawnTime = 1;
                    Invoke("InvokedGoToNextScreen", 1);
                });
            }
        }
    }

    /// <summary>
    /// Between-rounds stage: taps still spawn fists, with the 0.3 s cooldown, while the messages
    /// play.
    /// </summary>
    private void InBetweeValranorInteractionFix() {
        if (tutorialstate == "InBetweeValranorInteractionFix") {
            if (Input.GetMouseButtonDown(0)) {
                if (spamfistprotection <= 0) {
                    SpawnManager.instance.SpawnPlayer();
                    spamfistprotection = 0.3f;
                }
            }
        }
    }


    /// <summary>
    /// Same held-pointer circle clicking for the matching between-rounds stage.
    /// </summary>
    private void InBetweenNoteCircleInteractionFix() {
        if (tutorialstate == "InBetweenNoteCircleInteractionFix") {
            if (Input.GetMouseButton(0)) {
                RaycastHit2D ray = Physics2D.Raycast(Camera.main.ScreenToWorldPoint(Input.mousePosition), Vector2.zero);
                if (ray.collider != null) {
                    NoteCircle noteCircleTapHit = ray.collider.transform.parent.GetComponent<NoteCircle>();
                    if (noteCircleTapHit != null) {
                        if (!noteCircleTapHit.clicked) {
                            noteCircleTapHit.Clicked();

                        }
                    }
                }
            }
        }
    }

    private void InvokedGoToNextScreen() {
        ScreenManager.GoToNextScreen();
    }

    private float GetTimeFromBeat() {
        float inputDelay = 0.1f;
        float gameTimeCopy = gameTime - inputDelay;

        float timePercentage = (gameTimeCopy / timeBetweenBeat) % 1;
        float timeFromBeat = timeBetweenBeat * timePercentage;

        return 0;
    }

    private void HideStrings() {
        stringRectTransform.DOAnchorPos(new Vector2(0, 500), 0.3f).SetDelay(0.1f);
    }

    private void ShowStrings() {
        stringRectTransform.DOAnchorPos(startingPosition, 0.5f);
    }

    /// <summary>
    /// The events are static, so handlers left attached would keep calling into this destroyed
    /// component. The two start-up invokes are also cancelled.
    /// </summary>
    void OnDestroy()
    {
        GameManager.OnBeatResult -= GameManager_OnBeatResult;
        MusicManager.onBeat -= MusicManager_onBeat;
        NoteCircle.OnLifeLossTutorial -= Combofail;
        ValranorBehaviour.OnLifeLossTutorial -= Combofail;
        CancelInvoke("test");
        CancelInvoke("YoBroPartIntro");
    }
}
