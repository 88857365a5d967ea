/*
 * Drives the selection screen for one boss level. Awake parses the level JSON and builds a
 * BossScreenInformation from it, holding the metadata, the Resources/Music clips, the sorted notes
 * and the saved per-level progress; it also subscribes to highscore and social-connect events. The
 * BaseScreen hooks load and unload the level's music, show the shared level info and refresh
 * highscores. Lock state comes from the saved progress unless the inspector forces it open. The
 * boss art is tinted white once the boss is reached and black before.
 */
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;
using DG.Tweening;
using SpriterDotNetUnity;

public class BossScreen : BaseScreen, ILockableScreen
{
    public LevelNew LevelData
    {
        get;
        private set;
    }

    public BossScreenInformation BossScreenInfo
    {
        get;
        private set;
    }

    [SerializeField]
    private string levelName;
    [SerializeField]
    private TextAsset levelDataTextAsset;

    [SerializeField]
    private GameObject boss;

    [SerializeField]
    private GameObject lockOverlay;

    [SerializeField]
    private FinishHim finishHim;

    /// <summary>
    /// When set, IsLocked returns false whatever the saved data says.
    /// </summary>
    [SerializeField]
    private bool isForcedUnlocked;

    public Transform stringHolder;
    private Vector2 startingPosition;
    private RectTransform stringRectTransform;

    [SerializeField]
    private string victoryText = "FINISH HIM!!";

    /// <summary>
    /// Keeps Awake from tinting the boss more than once per instance.
    /// </summary>
    private bool hasColoredBoss = false;

    private void Awake()
    {
        // stringHolder must carry a RectTransform. HideStrings, ShowStrings and the DOTween.Kill
        // in OnDestroy all act on it.
        stringRectTransform = stringHolder.GetComponent<RectTransform>();
        startingPosition = stringRectTransform.anchoredPosition;

        LevelData = LevelNew.CreateFromJson(levelDataTextAsset.text);

        BossScreenInfo = new BossScreenInformation();
        BossScreenInfo.Id = LevelData.Id;
        BossScreenInfo.MadeBy = LevelData.MadeBy;
        BossScreenInfo.MusicName = LevelData.MusicName;
        BossScreenInfo.MusicBPM = LevelData.MusicBPM;
        // Resources.Load returns an Object. The "as" cast gives null when the asset is missing or
        // is not an AudioClip, so any of the three clips can be null.
        BossScreenInfo.MusicStart = Resources.Load("Music/" + LevelData.MusicNameStart) as AudioClip;
        BossScreenInfo.MusicGame = Resources.Load("Music/" + LevelData.MusicNameGame) as AudioClip;
        BossScreenInfo.MusicFinish = Resources.Load("Music/" + LevelData.MusicNameFinish) as AudioClip;
        BossScreenInfo.Boss = boss;
        BossScreenInfo.Notes = LevelData.GetNotesSorted();
        // Saved progress is keyed by the level Id. IsLocked, HasReachedBoss and the score
        // reconciliation all read this one object.
        BossScreenInfo.PlayerLevelData = PlayerData.LoadData<PlayerData.PlayerLevelData>(BossScreenInfo.Id);

        // Both handlers are removed in OnDestroy, so a destroyed screen is not called back.
        ValranorHighscoreManager.Instance.OnHighscoreDownloaded += Instance_OnHighscoreDownloaded;
        ValranorSocialManager.OnConnected += ValranorSocialManager_OnConnected;

        if (!hasColoredBoss)
        {
            // Duration 0 applies the tint without a visible fade. A reached boss shows its art in
            // its own colours; otherwise every RawImage and SpriteRenderer turns black with its
            // alpha kept.
            Color color = HasReachedBoss() ? Color.white : Color.black;
            SetBossColor(color, 0);
            hasColoredBoss = true;
        }
    }

    /// <summary>
    /// Events for other levels are ignored. The higher score wins: local 1200 against online 900
    /// uploads 1200 through SetSelfScore, while local 900 against online 1200 overwrites the saved
    /// score with 1200. The on-screen list is refreshed only when this screen is current.
    /// </summary>
    private void Instance_OnHighscoreDownloaded(string levelId, System.Collections.Generic.List<ValranorHighscoreManager.HighscoreUser> highscores)
    {
        if (levelId != BossScreenInfo.Id)
        {
            return;
        }

        string userId = ValranorSocialManager.SocialManager.GetUserProfile().ProfileId;
        int onlineHighscore = highscores.Find(a => a.Id == userId).Score;
        int localHighscore = BossScreenInfo.PlayerLevelData.Score;

        if (localHighscore > onlineHighscore)
        {
            ValranorHighscoreManager.Instance.SetSelfScore(levelId, localHighscore);
        }
        else
        {
            BossScreenInfo.PlayerLevelData.Score = onlineHighscore;
        }

        if (ScreenManager.IsCurrentScreen(this))
        {
            ValranorHighscoreManager.Instance.RefreshHighscore(levelId);
        }
    }

    /// <summary>
    /// The local score is uploaded only while this screen is shown, but a download is requested
    /// every time. Its completion comes back through Instance_OnHighscoreDownloaded.
    /// </summary>
    private void ValranorSocialManager_OnConnected()
    {
        if (ScreenManager.IsCurrentScreen(this))
        {
            ValranorHighscoreManager.Instance.SetSelfScore(BossScreenInfo.Id, BossScreenInfo.PlayerLevelData.Score);
        }

        ValranorHighscoreManager.Instance.DownloadHighscore(ValranorSocialManager.SocialManager.GetUserProfile(), ValranorSocialManager.Instance.CachedFriends, BossScreenInfo.Id);
    }

    /// <summary>
    /// Start runs after Awake, so the saved data is already loaded. A level that is unlocked from
    /// the start loses its overlay here with no unlock animation.
    /// </summary>
    private void Start()
    {
        if (!IsLocked())
        {
            if (lockOverlay != null)
            {
                Destroy(lockOverlay);
            }
        }
    }

    /// <summary>
    /// Data bundle passed to CommonLevelInfoManager.UpdateCommonLevelInfo. MusicBPM and index start
    /// at -1.
    /// </summary>
    public class BossScreenInformation
    {
        public string Id;
        public string MadeBy;
        public string MusicName;
        public int MusicBPM = -1;
        public AudioClip MusicStart;
        public AudioClip MusicGame;
        public AudioClip MusicFinish;
        public List<Note> Notes;
        public GameObject Boss;
        public int index = -1;

        public PlayerData.PlayerLevelData PlayerLevelData;
    }

    /// <summary>
    /// All three clips are loaded as soon as showing starts, and the boss's Spriter animation is
    /// switched back on.
    /// </summary>
    protected override void OnScreenShowStarted()
    {
        MusicManager.instance.LoadMusic(BossScreenInfo.MusicStart);
        MusicManager.instance.LoadMusic(BossScreenInfo.MusicGame);
        MusicManager.instance.LoadMusic(BossScreenInfo.MusicFinish);
        SpriterDotNetBehaviour bossSpriter = boss.GetComponent<SpriterDotNetBehaviour>();
        bossSpriter.enabled = true;
    }

    protected override void OnScreenShowFinish()
    {
        // Skipped while in the Game state, so showing this screen during play does not restart the
        // menu music or the level info.
        if (UIStateManager.instance.CurrentState == State.Game)
        {
            return;
        }

        MusicManager.instance.ChangeMusic(BossScreenInfo.MusicStart, true);

        CommonLevelInfoManager.instance.ShowLevelInfo();
        CommonLevelInfoManager.instance.UpdateCommonLevelInfo(BossScreenInfo);

        ValranorHighscoreManager.Instance.RefreshHighscore(BossScreenInfo.Id);

        if (SmackButtonBehaviour.instance != null && !IsLocked())
        {
            SmackButtonBehaviour.instance.EnterSmack();
        }
        
        if (finishHim != null)
        {
            finishHim.SetText(victoryText);
        }

        // Runs last: a level unlocked through SetLocked(false) after Start still has its overlay,
        // so it plays the LockBehaviour unlock animation here.
        Unlock();
    }

    /// <summary>
    /// Unlike the two Finish hooks, this has no Game-state check and always exits the level info
    /// and the smack button.
    /// </summary>
    protected override void OnScreenHideStarted()
    {
        CommonLevelInfoManager.instance.ExitLevelInfo();
        SmackButtonBehaviour.instance.ExitSmack();
    }

    protected override void OnScreenHideFinish()
    {
        if (UIStateManager.instance.CurrentState == State.Game)
        {
            return;
        }

        // The Game and Finish clips are unloaded only when ScreenManager reports a BossScreen as
        // current. MusicStart is never unloaded here.
        if(ScreenManager.GetCurrentScreen() is BossScreen)
        {
            MusicManager.instance.UnloadMusic(BossScreenInfo.MusicGame);
            MusicManager.instance.UnloadMusic(BossScreenInfo.MusicFinish);
        }
    }

    public bool HasReachedBoss()
    {
        return BossScreenInfo.PlayerLevelData.HasReachedBoss;
    }

    public bool IsLocked()
    {
        if (isForcedUnlocked)
        {
            return false;
        }

        return BossScreenInfo.PlayerLevelData.Locked;
    }

    /// <summary>
    /// Tweens every RawImage and SpriteRenderer under the boss to the RGB of color while each keeps
    /// its own alpha. Does nothing when no boss is set.
    /// </summary>
    public void SetBossColor(Color color, float duration)
    {
        if (boss != null)
        {
            RawImage[] images = boss.GetComponentsInChildren<RawImage>();

            foreach (RawImage img in images)
            {
                img.DOColor(new Color(color.r, color.g, color.b, img.color.a), duration);
            }


            SpriteRenderer[] spriteRenderers = boss.GetComponentsInChildren<SpriteRenderer>();

            foreach (SpriteRenderer spriteRenderer in spriteRenderers)
            {
                spriteRenderer.DOColor(new Color(color.r, color.g, color.b, spriteRenderer.color.a), duration);
            }
        }
    }

    /// <summary>
    /// Swapping the boss object keeps BossScreenInfo.Boss in step and re-applies the reached or
    /// not-reached tint at once.
    /// </summary>
    public void SetBossReference(GameObject go)
    {
        boss = go;
        BossScreenInfo.Boss = boss;
        Color c = HasReachedBoss() ? Color.white : Color.black;
        SetBossColor(c, 0);
    }

    /// <summary>
    /// Only the in-memory PlayerLevelData changes; nothing in this method saves it.
    /// </summary>
    public void SetLocked(bool locked)
    {
        BossScreenInfo.PlayerLevelData.Locked = locked;
    }

    /// <summary>
    /// Plays the overlay's animation only when the level is not locked and the overlay still
    /// exists.
    /// </summary>
    public void Unlock()
    {
        if (!IsLocked())
        {
            if (lockOverlay != null)
            {
                lockOverlay.GetComponent<LockBehaviour>().Unlock();
            }
        }
    }

    /// <summary>
    /// Fixed anchored targets: hiding moves the strings to y 500 over 0.3 s after a 0.1 s delay,
    /// and showing returns them to y -129.73 over 0.5 s.
    /// </summary>
    private void HideStrings()
    {
        stringRectTransform.DOAnchorPos(new Vector2(0f, 500), 0.3f).SetDelay(0.1f);
    }
    
    private void ShowStrings()
    {
        stringRectTransform.DOAnchorPos(new Vector2(0f, -129.73f), 0.5f);
    }
    
    /// <summary>
    /// Kills any string tween still running, then detaches both event handlers added in Awake.
    /// </summary>
    private void OnDestroy()
    {
        DOTween.Kill(stringRectTransform);
        ValranorHighscoreManager.Instance.OnHighscoreDownloaded -= Instance_OnHighscoreDownloaded;
        ValranorSocialManager.OnConnected -= ValranorSocialManager_OnConnected;
    }
}
