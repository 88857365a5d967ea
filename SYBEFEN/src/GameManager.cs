/*
 * Runs one play session of a boss level. StartGame charges energy unless energy is unlimited, and
 * InternalStartGame resets state and queues the level's notes. Each Update advances a timer while
 * music is loaded, and HandleGameState dequeues notes once their lead time arrives, spawning
 * Valranor attacks or pooled boss targets. Life losses reported by NoteCircle and
 * ValranorBehaviour events count toward a four-fail game over, which can be continued for a
 * doubling cost or after an ad. After the last note, Finish arms a final tap that kills the boss
 * and starts a timed chain of scoring, rewards and menu return.
 */
using SYBEFEN.IAPS;
using System;
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.SceneManagement;
using UnityEngine.UI;

public class GameManager : MonoBehaviour
{
    public static GameManager instance;
    public static bool hasContinuedWithAd = false;

    public static bool isBumpResultActive = true;

    /// <summary>
    /// Static events let other components react to the session; the int payloads are the note count
    /// (OnGameStart) and a beat grade from 1 to 3 (OnBeatResult).
    /// </summary>
    public static event Action OnReset;
    public static event Action OnLifeLoss;
    public static event Action OnGameFailed;
    public static event Action<int> OnGameStart;
    public static event Action<int> OnBeatResult;
    public static event Action OnBossFinished;
    public static event Action OnNextLevelUnlocked;
    public static event Action<int> OnEnergyGain;

    public BossEffects bossEffects;
    public BossScreen.BossScreenInformation currentBossScreenInformation;
    public NoteCircle noteCircle;
    public GameObject noteHolder;
    public CenterBeatCircleBehaviour centerBeatCircleBehaviour;
    private BossAnimation currentBossAnimation;
    public GraphicRaycaster graphicRaycasterOfCanvas;

    [SerializeField] int CandyValueGainAdjuster = 3;

    /// <summary>
    /// Null between sessions; built from the level's Notes at start and consumed front to back, so
    /// notes must be ordered by display time.
    /// </summary>
    private Queue<Note> notesQueue = null;

    [HideInInspector] public bool isFinishHim = false;
    private bool isEnergized;
    private bool isGameStarted;
    /// <summary>
    /// Seconds since the session started, advanced only while the music is loaded; note spawn times
    /// are compared against it.
    /// </summary>
    private float gameTimer = 0;
    /// <summary>
    /// Captured at game over and restored by a continue, so play and music resume from the moment
    /// of failure.
    /// </summary>
    private float failedAtTime = 0f;
    private int beatsDone = 0;

    private bool isGameOver = false;
    private bool isValranorPartFinished = false;
    private bool startClickDelay = false;
    [HideInInspector] public int specialsInTheAir = 0;
    [HideInInspector] public bool PlayerHandInAir;
    private bool immortality;

    private int combo;
    private int perfects;
    private int greats;
    private int oks;
    private int fails;

    [SerializeField]
    [Header("Fail Popup")]
    private GameObject FailPopupHolder;
    [SerializeField]
    private Text continueCostLabel;
    /// <summary>
    /// Number of continues bought this session; the continue cost is 2 to this power.
    /// </summary>
    private int continues = 0;

    SYBEFEN.Core.ObjectPool<NoteCircle> noteCircles;
    SYBEFEN.Core.ObjectPool<LineBehaviour> lineBehaviours;
    public LineBehaviour lineBehaviour;
    public GameObject lastSpawnedNote;

    int latestResult;

    void Awake()
    {
        instance = this;

        NoteCircle.OnFail += NoteCircle_OnFail;
        ValranorBehaviour.OnHitCheck += ValranorBehaviour_OnHitCheck;
        ValranorBehaviour.OnFail += ValranorBehaviour_OnFail;

        // Pools reuse note circles and lines across sessions; new circles are created under
        // noteHolder so they share its transform space.
        noteCircles = new SYBEFEN.Core.ObjectPool<NoteCircle>(() =>
            {
                return Instantiate(noteCircle, noteHolder.transform, false);
            });

        lineBehaviours = new SYBEFEN.Core.ObjectPool<LineBehaviour>(() => Instantiate(lineBehaviour));

        Application.targetFrameRate = 60;
    }

    void Start()
    {
        
    }

    void OnDestroy()
    {
        NoteCircle.OnFail -= NoteCircle_OnFail;
        ValranorBehaviour.OnHitCheck -= ValranorBehaviour_OnHitCheck;
        ValranorBehaviour.OnFail -= ValranorBehaviour_OnFail;
    }

    public void StartGame()
    {
        BossScreen bossScreen = ScreenManager.GetCurrentScreen() as BossScreen;

        if(bossScreen.IsLocked())
        {
            return;
        }

        currentBossScreenInformation = bossScreen.BossScreenInfo;
        currentBossAnimation = currentBossScreenInformation.Boss.GetComponent<BossAnimation>();

        if (EconomyManager.Instance.HasUnlimitedEnergy)
        {
            InternalStartGame();
        }
        else
        {
            // Costs one energy; the level only starts inside the success callback, so starting is
            // asynchronous and may not happen at all.
            EconomyManager.Instance.DoPlayAtCost(1,
                result =>
                {
                    if (result == PurchaseResult.Success)
                    {
                        InternalStartGame();
                        GameEvents.ResourceEnergyDecreased(AnalyticsEvents.REType.StartLevel, AnalyticsEvents.RECategory.Play, 1);
                    }
                    else
                    {
                        EconomyManager.Instance.ShowEnergyPopup();
                        GameEvents.ResourceNotEnoughEnergy();
                    }
                });
        }
    }

    void InternalStartGame()
    {
        Reset();

        GameEvents.LevelStarted(currentBossScreenInformation.index);

        ScreenManager.EnableScrolling(false);
        graphicRaycasterOfCanvas.enabled = false;
        notesQueue = new Queue<Note>(currentBossScreenInformation.Notes);
        OnGameStart(notesQueue.Count);

        UIStateManager.instance.GameState();

        MusicManager.instance.ChangeMusic(currentBossScreenInformation.MusicGame);
        isGameStarted = true;
    }

    public void Continue()
    {
        // Continue cost doubles each time: with continues at 0, 1 and 2 it is 1, 2 and 4.
        int cost = (int)Mathf.Round(Mathf.Pow(2f, continues));

        EconomyManager.Instance.DoContinueAtCost(cost, 
            result =>
            {
                if (result == PurchaseResult.Success)
                {
                    GameEvents.ResourceGrooveDecreased(AnalyticsEvents.REType.ContinueLevel, AnalyticsEvents.RECategory.Play, cost);
                    InternalContinue();
                    GameEvents.LevelContinuedGroove(currentBossScreenInformation.index);
                }
                else
                {
                    EconomyManager.Instance.ShowGroovePopup();
                    GameEvents.ResourceNotEnoughGroove();
                }

                return;
            });
    }

    public void ContinueAfterWatchingAd()
    {
        InternalContinue();

        GameEvents.LevelContinuedAd(currentBossScreenInformation.index);
    }

    void InternalContinue()
    {
        // Each continue increments continues, so the next cost and the label shown in
        // InvokedFailed grow.
        OnReset();

        continues++;

        graphicRaycasterOfCanvas.enabled = false;

        CancelInvoke("SetLoopingAgain");

        // Rewinds the timer to the failure point so queued notes keep their timing relative to the
        // music resumed on the next step.
        gameTimer = failedAtTime;

        isGameStarted = true;
        // Clearing fails gives the player another four life losses before the next game over.
        fails = 0;
        isGameOver = false;

        PlayerHandInAir = false;
        SpawnManager.EarlyFail = false;

        MusicManager.instance.ContinueMusicAt(failedAtTime);

        // Returns to boss or note-play UI depending on whether the BossBreakpoint note was already
        // reached.
        if (isValranorPartFinished)
        {
            UIStateManager.instance.BossState();
        }
        else if(!isValranorPartFinished)
        {
            UIStateManager.instance.GameState();
        }

        // Finish does nothing while isGameOver is set, so if the last note was spawned before the
        // failure, the finish is scheduled again here.
        if (notesQueue.Count == 0)
        {
            Invoke("Finish", 2f);
        }
    }

    public float GetTimeBetweenBeats()
    {
        // The tutorial uses its own fixed beat interval instead of the level's BPM.
        if (UIStateManager.instance.CurrentState == State.Tutorial)
        {
            return TutorialScreen1.timeBetweenBeat;
        }

        // Converts BPM to seconds per beat: 120 BPM gives 2 beats per second and 0.5 s per beat. A
        // BPM of 0 falls back to 0.5 s.
        float beatsPerSecond = currentBossScreenInformation.MusicBPM / 60f;

        if (beatsPerSecond != 0)
        {
            return 1 / beatsPerSecond;
        }
        else
        {
            return 0.5f;
        }
    }

    /// <summary>
    /// Grades a hit by how close timer is to one beat interval. At 120 BPM (0.5 s), 0.45 is Perfect
    /// (within 0.1), 0.65 is Great (within 0.2) and 0.8 is ok. Every call raises combo and reports
    /// grade 3, 2 or 1 through OnBeatResult.
    /// </summary>
    public string CheckTimingResult(float timer)
    {
        combo++;

        if (timer < GetTimeBetweenBeats() + 0.1f && timer > GetTimeBetweenBeats() - 0.1f)
        {
            perfects++;

            OnBeatResult(3);
            return "Perfect";
        }
        else if (timer < GetTimeBetweenBeats() + 0.2f && timer > GetTimeBetweenBeats() - 0.2f)
        {
            greats++;

            OnBeatResult(2);
            return "Great";
        }
        else
        {
            oks++;
            
            OnBeatResult(1);
            return "ok";
        }
    }

    void Update()
    {
        EnablingDisablingCanvasInteraction();

        if (!isGameStarted || isGameOver)
        {
            return;
        }

        // The timer waits for the music to load so that note timing starts together with the
        // audio.
        if (MusicManager.instance.MusicLoaded())
        {
            gameTimer += Time.deltaTime;
        }

        // HandleGameState is skipped on the first updated frame after Reset, so input from that
        // frame is not processed.
        if (startClickDelay)
        {
            HandleGameState();
        }
        startClickDelay = true;

        WaitingForFinishingBossClick();
    }

    void EnablingDisablingCanvasInteraction()
    {
        if(UIStateManager.instance.CurrentState != State.Game)
        {
            return;
        }

        if (Input.GetMouseButtonDown(0))
        {
        }
        else if (Input.GetMouseButtonUp(0))
        {

        }
    }

    public void ExitLevel()
    {
        ScreenManager.EnableScrolling(true);

        graphicRaycasterOfCanvas.enabled = true;

        MusicManager.instance.ChangeMusic(currentBossScreenInformation.MusicStart, true);

        InvokedSmackButton();
        SetToMainMenu();
    }

    /// <summary>
    /// Clears all per-session counters and flags; it runs at the start of every session, not on
    /// continue, so continues and the ad flag also reset here.
    /// </summary>
    private void Reset()
    {
        OnReset();

        CancelInvoke("SetLoopingAgain");
        perfects = 0;
        greats = 0;
        oks = 0;
        notesQueue = null;
        gameTimer = 0;
        failedAtTime = 0f;
        beatsDone = 0;
        isGameStarted = false;
        fails = 0;
        continues = 0;
        isGameOver = false;
        isValranorPartFinished = false;
        startClickDelay = false;

        immortality = false;
        hasContinuedWithAd = false;
    }

    void HandleGameState()
    {
        // During note play, each new tap spawns the player, but only while no player hand is
        // already in the air.
        if (!isValranorPartFinished && Input.GetMouseButtonDown(0) && 
            UIStateManager.instance.CurrentState == State.Game && !PlayerHandInAir && !isGameOver)
        {
            SpawnManager.instance.SpawnPlayer();
        }

        // In the boss phase the button only needs to be held, so dragging across targets clicks
        // each one. The clicked flag keeps a target from being clicked twice.
        if (UIStateManager.instance.CurrentState == State.Boss &&
            Input.GetMouseButton(0))
        {
            RaycastHit2D hit = Physics2D.Raycast(Camera.main.ScreenToWorldPoint(Input.mousePosition), Vector2.zero);
            if (hit.collider != null)
            {
                // The hit collider must sit on a child of the NoteCircle object, because the
                // component is looked up on the collider's parent.
                NoteCircle hitCircle = hit.collider.transform.parent.GetComponent<NoteCircle>();

                if (hitCircle != null && !hitCircle.clicked)
                {
                    hitCircle.Clicked();
                }
            }
        }

        if (notesQueue == null || notesQueue.Count == 0)
        {
            return;
        }

        // A BossBreakpoint note fires at its exact display time with no lead, and it ends the
        // Valranor part instead of spawning anything.
        if (notesQueue.Peek().NoteLevelMode == "BossBreakpoint" && 
            gameTimer >= notesQueue.Peek().DisplayOnTimeFromStart)
        {
            notesQueue.Dequeue();
            ValranorPartComplete();

            return;
        }

        // Other notes are spawned CountdownTime beats early. At 0.5 s per beat, a note shown at 10
        // s with CountdownTime 4 spawns at 8 s. At most one note is dequeued per frame.
        if (gameTimer >= notesQueue.Peek().DisplayOnTimeFromStart - (GetTimeBetweenBeats() * notesQueue.Peek().CountdownTime) &&
            notesQueue.Peek().NoteLevelMode != "BossBreakpoint") 
        {
            beatsDone++;

            Note current = notesQueue.Dequeue();

            // Modes other than Valranor and Boss are dequeued without spawning anything.
            if (current.NoteLevelMode == "Valranor")
            {
                SpawnManager.instance.SpawnValranor(beatsDone, 0);
            }
            if (current.NoteLevelMode == "Boss")
            {
                SpawnBossTarget(current, notesQueue.Count, beatsDone);
            }
        }
    }

    private void NoteCircle_OnFail(int obj)
    {
        LifeLoss();

        if (currentBossAnimation.currentAnimation == "Default")
        {
            currentBossAnimation.SetAnimation("Fail_0");
        }
    }

    private void ValranorBehaviour_OnFail(int value)
    {
        LifeLoss();
    }

    /// <summary>
    /// A life loss while immortal is ignored. Otherwise it counts both as a fail and as an ok, so
    /// it also enters the grade totals in LevelComplete.
    /// </summary>
    void LifeLoss()
    {
        if (!immortality)
        {
            fails++;
            oks++;
            OnLifeLoss();

            GameOverCheck();
            
        }

        // Runs even while already immortal. The first scheduled reset, 0.7 s after the first loss,
        // clears the flag and cancels any later resets, so the window is not extended.
        SetImmortality();
    }

    void SetImmortality()
    {
        immortality = true;
        Invoke("InvokedMortalityReset", 0.7f);
    }

    void InvokedMortalityReset()
    {
        immortality = false;
        CancelInvoke("InvokedMortalityReset");
    }

    void GameOverCheck()
    {
        // The fourth counted loss outside the tutorial ends the run; the popup appears 1.2 s later
        // through InvokedFailed.
        if (!isGameOver && UIStateManager.instance.CurrentState != State.Tutorial && fails >= 4)
        {
            failedAtTime = gameTimer;
            isGameOver = true;
            Invoke("InvokedFailed", 1.2f);

            OnGameFailed();

            GameEvents.LevelFailed(currentBossScreenInformation.index);
        }
        else
        {
            // Any non-fatal life loss breaks the combo.
            combo = 0;
        }
    }

    void InvokedFailed()
    {
        FailPopupHolder.SetActive(true);
        graphicRaycasterOfCanvas.enabled = true;

        int cost = (int)Mathf.Round(Mathf.Pow(2f, continues));

        continueCostLabel.text = "-" + cost.ToString();

        UIStateManager.instance.BroModeFailState();
    }

    void WaitingForFinishingBossClick()
    {
        // Finish sets isFinishHim; the next tap after that ends the level and starts the boss
        // death sequence.
        if (isFinishHim && Input.GetMouseButtonDown(0))
        {
            FinishLevel();
            isFinishHim = false;
            bossEffects.RemoveFinishHimEffect();
            SpawnManager.instance.SpawnBossfist();
            BossDeath();
        }
    }

    void FinishLevel()
    {
        MusicManager.instance.LevelFinishedMusic(currentBossScreenInformation.MusicFinish, currentBossScreenInformation.MusicStart);
    }
    

    void ValranorPartComplete()
    {
        isValranorPartFinished = true;

        UIStateManager.instance.BossWarning();

        // The boss phase begins two beats after the warning.
        Invoke("SetBoss", GetTimeBetweenBeats() * 2f);

        ProgressbarBehaviour.uncalculatedNotes++;
    }

    void SetBoss()
    {
        UIStateManager.instance.BossState();
        currentBossAnimation.RestoreAnimation();
        currentBossScreenInformation.PlayerLevelData.HasReachedBoss = true;

        ((BossScreen)ScreenManager.GetCurrentScreen()).SetBossColor(Color.white, .5f);
    }

    /// <summary>
    /// Targets come from the pool and get a z of beatsDone × 0.1, so later beats sit further along
    /// z. Each new target is joined by a line to the previously spawned one, and that line is
    /// attached to the previous target.
    /// </summary>
    void SpawnBossTarget(Note note, int noteCount, int beatsDone)
    {
        NoteCircle bossTarget = noteCircles.GetObject();
        bossTarget.gameObject.SetActive(true);

        bossTarget.ResetObject();
        
        bossTarget.transform.SetAsFirstSibling();
        bossTarget.transform.position = new Vector3(note.xPosition, note.yPosition, beatsDone * .1f);

        if (lastSpawnedNote != null)
        {
            var line = lineBehaviours.GetObject();

            line.gameObject.SetActive(true);

            line.DrawLine(noteHolder, bossTarget.transform.localPosition, lastSpawnedNote.transform.localPosition);

            lastSpawnedNote.GetComponent<NoteCircle>().SetAttachedLine(line.gameObject);
        }

        bossTarget.OnGo(note.CountdownTime, beatsDone);

        // noteCount is the queue size after dequeuing, so 0 means this was the last note; Finish
        // follows 2 s later.
        if (noteCount == 0)
        {
            bossTarget.lastBeat = true;
            Invoke("Finish", 2f);
        }

        lastSpawnedNote = bossTarget.gameObject;
    }

    public void RemoveBossTargets(NoteCircle noteCircle)
    {
        noteCircles.RemoveObject(noteCircle);

        ValidateLastNodeCircle(noteCircle);
    }

    /// <summary>
    /// Clears lastSpawnedNote when that circle leaves play, so the next target does not draw a line
    /// to a removed or pooled object.
    /// </summary>
    void ValidateLastNodeCircle(NoteCircle noteCircle)
    {
        if (lastSpawnedNote != null && lastSpawnedNote.GetComponent<NoteCircle>() == noteCircle)
        {
            lastSpawnedNote = null;
        }
    }

    public void RecycleBossTargets(NoteCircle noteCircle)
    {
        noteCircle.gameObject.SetActive(false);
        noteCircles.ReturnObject(noteCircle);

        ValidateLastNodeCircle(noteCircle);
    }

    public void RecycleLine(LineBehaviour lineBehaviour)
    {
        lineBehaviour.gameObject.SetActive(false);
        lineBehaviours.ReturnObject(lineBehaviour);
    }
    
    void ValranorBehaviour_OnHitCheck(int value)
    {
        bossEffects.PlayBossHitEffect(value, currentBossAnimation);
    }

    /// <summary>
    /// Chained delays: scoring and result UI at 0.5 s, rewards at 1.5 s (which read latestResult
    /// set by LevelComplete), main menu at 2.5 s, and scrolling and input back at 3.5 s.
    /// </summary>
    void BossDeath()
    {
        currentBossAnimation.SetAnimation("Death_0");

        BackgroundColorSwitcher.instance.LastBeatCircles();

        if (OnBossFinished != null)
        {
            OnBossFinished();
        }

        Invoke("SetToResultState", 0.5f);
        Invoke("SpawnRewards", 1.5f);
        Invoke("SetToMainMenu", 2.5f);
        Invoke("NextScreen", 3.5f);
    }

    void NextScreen()
    {
        ScreenManager.EnableScrolling(true);
        graphicRaycasterOfCanvas.enabled = true;
    }

    void SpawnRewards()
    {
        graphicRaycasterOfCanvas.enabled = true;
        
        // Result 2 gives four rewards at positions 0 to 3, result 1 gives three, and result 0
        // gives two. Position 0 is always forced to candy.
        if (latestResult > 1)
        {
            SpawnRandomReward(0, 2);
            SpawnRandomReward(1, -1);
            SpawnRandomReward(2, -1);
            SpawnRandomReward(3, -1);
        }
        else if (latestResult > 0)
        {
            SpawnRandomReward(0, 2);
            SpawnRandomReward(2, -1);
            SpawnRandomReward(3, -1);
        }
        else
        {
            SpawnRandomReward(0, 2);
            SpawnRandomReward(2, -1);
        }
    }

    /// <summary>
    /// A forcedType of -1 keeps the random type from 0 to 4: 0 is energy, 1 is groove, and 2 to 4
    /// are candy. Candy equals (random 0 up to the screen index, plus 1 or 2) ×
    /// CandyValueGainAdjuster; for example (1 + 2) × 3 = 9.
    /// </summary>
    void SpawnRandomReward(int position, int forcedType)
    {
        int rewardType = UnityEngine.Random.Range(0, 5);
        int additional = UnityEngine.Random.Range(1, 3);

        if(forcedType != -1)
        {
            rewardType = forcedType;
        }

        if (rewardType == 0)
        {
            SpawnManager.instance.SpawnEnergyReward(position, 1);
        }
        else if (rewardType == 1)
        {
            SpawnManager.instance.SpawnGrooveReward(position, 1);
        }
        else if (rewardType >= 2)
        {
            SpawnManager.instance.SpawnCandyReward(position, (UnityEngine.Random.Range(0, ScreenManager.GetCurrentScreenIndex()) + additional) * CandyValueGainAdjuster);
        }
    }

    void LevelComplete()
    {
        GameEvents.LevelCompleted(currentBossScreenInformation.index);

        // Life losses add to both fails and oks, so they are counted twice in total. With a total
        // of 0 both ratios are NaN and the result falls to 0.
        int total = fails + oks + greats + perfects;

        int result;

        // Result 2 needs at least 70% perfects and fewer than 4 fails; result 1 needs at least 75%
        // greats and perfects. For example, 8 perfects, 1 great and 1 ok out of 10 gives 0.8 and
        // result 2. Stars are only ever raised, never lowered.
        if (((float)perfects / total) >= 0.7f && fails < 4)
        {
            result = 2;

            if(currentBossScreenInformation.PlayerLevelData.Stars < 3)
            {
                currentBossScreenInformation.PlayerLevelData.Stars = 3;
            }
        }
        else if ((float)(greats + perfects) / total >= 0.75f)
        {
            result = 1;

            if (currentBossScreenInformation.PlayerLevelData.Stars < 2)
            {
                currentBossScreenInformation.PlayerLevelData.Stars = 2;
            }
        }
        else
        {
            result = 0;

            if (currentBossScreenInformation.PlayerLevelData.Stars < 1)
            {
                currentBossScreenInformation.PlayerLevelData.Stars = 1;
            }
        }

        LevelResultLabel.instance.SetResultLabel(result);

        currentBossScreenInformation.PlayerLevelData.PreviousScore = ProgressbarBehaviour.instance.FetchScore();

        if (currentBossScreenInformation.PlayerLevelData.Score < ProgressbarBehaviour.instance.FetchScore())
        {
            currentBossScreenInformation.PlayerLevelData.Score = ProgressbarBehaviour.instance.FetchScore();
            LevelResultLabel.instance.NewHighScore();
        }

        int actualScore = ProgressbarBehaviour.instance.FetchScore();
        if (actualScore > currentBossScreenInformation.PlayerLevelData.Score)
        {
            currentBossScreenInformation.PlayerLevelData.Score = actualScore;
        }

        ValranorHighscoreManager.Instance.SetSelfScore(currentBossScreenInformation.Id, actualScore);

        BaseScreen nextScreen = ScreenManager.GetNextScreen();

        if (nextScreen != null)
        {
            // Unlocking the next level raises OnNextLevelUnlocked; if it was already open, the
            // smack button is shown after 2 s instead.
            if (nextScreen is ILockableScreen)
            {
                if ((nextScreen as ILockableScreen).IsLocked())
                {
                    (nextScreen as ILockableScreen).SetLocked(false);

                    OnNextLevelUnlocked();
                }
                else
                {
                    Invoke("InvokedSmackButton", 2f);
                }
            }

            if (nextScreen is BossScreen)
            {
                BossScreen nextBossScreen = (nextScreen as BossScreen);
                // The next BossScreen's level data is saved as well as the current one.
                PlayerData.SaveData(nextBossScreen.BossScreenInfo.PlayerLevelData);
            }
        }

        latestResult = result;

        PlayerData.SaveData(currentBossScreenInformation.PlayerLevelData);
        CommonLevelInfoManager.instance.UpdateCommonLevelInfo(currentBossScreenInformation);
        CommonLevelInfoManager.instance.ShowHighscoreConnectPopup();
    }

    void InvokedGoToNextScreen()
    {
        ScreenManager.GoToNextScreen();
    }

    void InvokedSmackButton()
    {
        SmackButtonBehaviour.instance.EnterSmack();
    }

    void SetToResultState()
    {
        UIStateManager.instance.ResultState();

        LevelComplete();
    }

    void SetToMainMenu()
    {
        UIStateManager.instance.MainState();
    }

    void Finish()
    {
        if (!isGameOver)
        {
            isFinishHim = true;
            bossEffects.PlayFinishHimEffect();
        }
    }
}
