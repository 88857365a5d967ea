/*
 * Gates progress behind a screen that the player passes either by buying the paywall or by having
 * enough friends connected through the social manager. Reaching the screen once is saved in
 * PlayerPrefs, so later sessions start it unlocked. Passing it is saved under a second key, so
 * later sessions remove the screen from ScreenManager at Start. Progress handles the passing: it
 * unlocks and saves the next boss screen, then moves there after a delay. The show and hide hooks
 * start and stop the looping background tweens and track whether the player is on this screen.
 */
using DG.Tweening;
using UnityEngine;
using UnityEngine.UI;

public class ProgressionLockScreen : BaseScreen, ILockableScreen {
  public GameObject lockOverlay;

  [SerializeField] 
  private RawImage[] rawImages;

  [SerializeField] 
  private GameObject menu;

  [Header("Tweening objects")]
  [SerializeField]
  private RectTransform bgBoss1;
  [SerializeField]
  private RectTransform bgBoss2;
  [SerializeField]
  private Transform ProgressionAlternativeBackgrounds;
  [SerializeField]
  private Transform DangerSign;
  [SerializeField]
  private Transform BullySign; 

  /// <summary>
  /// Saved in Awake so that StartTweens can reset the bosses, whose tweens move by relative
  /// offsets.
  /// </summary>
  private Vector2 bgBoss1_StartingPosition; 
  private Vector2 bgBoss2_StartingPosition;

  [SerializeField]
  [Header("Connected or Not Layouts")]
  private GameObject ConnectedLayout;
  [SerializeField]
  private Text HaveXFriendsText;
  [SerializeField]
  private Text WhoIsConnectedText;
  [SerializeField]
  private GameObject NotConnectedLayout;
  private bool isProgressed = false;
  /// <summary>
  /// Set while the screen is shown or while a purchase is starting; the friend count triggers
  /// Progress only while this is true.
  /// </summary>
  private bool isAtThisScreen = false;
  private bool isLockedTemp = false;

  /// <summary>
  /// Progress needs this many cached friends, and the prompt text shows how many are still missing.
  /// </summary>
  public int numberOfFriendsNeededToContinue = 3;

  private bool isLocked = true;


  private void Awake()
  {
    // These subscriptions are removed in OnDestroy.
    ValranorSocialManager.OnConnected += ValranorSocialManager_OnConnected;
    EconomyManager.Instance.OnInitialized += Instance_OnInitialized;
    EconomyManager.Instance.OnPaywallPurchasedUnlocked += Instance_OnPaywallPurchasedUnlocked;

    bgBoss1_StartingPosition = bgBoss1.anchoredPosition;
    bgBoss2_StartingPosition = bgBoss2.anchoredPosition;

    // A stored 1 means Unlock already ran in an earlier session, so the screen starts unlocked,
    // with white images and the menu shown.
    if (PlayerPrefs.GetInt("isProgressionLockScreenReached", 0) == 1)
    {
      isLocked = false;
      foreach (var image in rawImages)
      {
        image.color = Color.white;
      }
      menu.SetActive(true);
    }

  }

  private void Instance_OnPaywallPurchasedUnlocked()
  {
    // Nothing happens here while this screen is showing; otherwise the screen is removed and
    // marked as passed.
    if (ScreenManager.IsCurrentScreen(this))
    {
      return;
    }


    ScreenManager.RemoveProgressionLockScreen();
    PlayerPrefs.SetInt("isProgressed", 1);
  }

  private void Instance_OnInitialized()
  {
  }

  private void ValranorSocialManager_OnConnected()
  {
    SetCorrectFacebookAlternativeLayout();
  }

  private void Start()
  {
    if (!IsLocked() && lockOverlay != null)
    {
      Destroy(lockOverlay);
    }

    // Once the gate has been passed, the screen removes itself and skips the check below.
    if (PlayerPrefs.GetInt("isProgressed", 0) == 0)
    {
      isProgressed = false;
    }
    else
    {
      isProgressed = true;
      ScreenManager.RemoveProgressionLockScreen();
      return;
    }

    var numberOfScreens = ScreenManager.GetScreenCount();
    var myIndex = ScreenManager.GetScreenIndex(this);

    // Any unlocked lockable screen after this one means the player is already beyond it, so the
    // screen is also marked as passed.
    for (int i = myIndex + 1; i < numberOfScreens; i++)
    {
      BaseScreen screen = ScreenManager.GetScreen(i);
      if (screen is ILockableScreen && !((ILockableScreen)screen).IsLocked())
      {
        //Lock manually removed
        ScreenManager.RemoveProgressionLockScreen();
        PlayerPrefs.SetInt("isProgressed", 1);
        break;
      }
    }
  }

  public void ConnectButtonClick()
  {
    // Scrolling stays off until the connect fails, or until InvokedGoToNextScreen runs after
    // Progress.
    ScreenManager.EnableScrolling(false);
    ValranorSocialManager.Instance.ConnectToFacebook(succeeded =>
    {
      if (succeeded)
      {
        GameEvents.FacebookConnect(AnalyticsEvents.CEType.Paywall);
      }
      else
      {
        ScreenManager.EnableScrolling(true);
      }
    });
  }

  public void InviteButtonClick()
  {
    ValranorSocialManager.Instance.InviteFriends();
  }

  public void SneakPastButtonClick()
  {
    isAtThisScreen = true;
    ScreenManager.EnableScrolling(false);
    // The same scrolling rule applies here: a failed purchase turns scrolling back on, while a
    // success leaves it off until the move to the next screen.
    EconomyManager.Instance.BuyPaywall(didUnlockPaywall =>
    {
      if (didUnlockPaywall)
      {
        Progress(false);
      }
      else
      {
        ScreenManager.EnableScrolling(true);
      }
    });
  }

  public void Progress(bool isProgressedByFriends)
  {
    isProgressed = true;
    PlayerPrefs.SetInt("isProgressed", 1);

    // The direct cast throws if the next screen is not a BossScreen, whereas a null next screen is
    // only logged.
    var nextScreen = (BossScreen)ScreenManager.GetNextScreen();

    if (nextScreen == null)
    {
      Debug.LogError("ReviewScreen>RateApp: 'nextScreen' is null!");
    }

    if (nextScreen != null)
    {
      nextScreen.SetLocked(false);
      PlayerData.SaveData(nextScreen.BossScreenInfo.PlayerLevelData);
    }

    if (isProgressedByFriends)
    {
      ConnectedLayout.SetActive(false);
      NotConnectedLayout.SetActive(false);

      GameEvents.UnlockedProgressionWall(AnalyticsEvents.UnlockedWallType.Social);
    }
    else
    {
      GameEvents.UnlockedProgressionWall(AnalyticsEvents.UnlockedWallType.IAP);
    }

    // Moves on after one second. Invoke finds the method by name, so renaming
    // InvokedGoToNextScreen breaks this call.
    Invoke("InvokedGoToNextScreen", 1f);
  }

  private void InvokedGoToNextScreen()
  {
    ScreenManager.EnableScrolling(true);
    ScreenManager.GoToNextScreen();
  }

  protected override void OnScreenHideFinish()
  {
    KillTweens();

    if (isProgressed)
    {
      menu.SetActive(false);
    }

    isAtThisScreen = false;
  }

  protected override void OnScreenHideStarted()
  {
  }

  protected override void OnScreenShowFinish()
  {
    // Plays the unlock animation when the screen has been unlocked, for example through
    // SetLocked(false), but has not yet been passed.
    if (!isProgressed && !IsLocked())
    {
      Unlock();
      isLocked = false;
    }

    // A logged-in player sees the friend layout straight away, and that layout may call Progress
    // if enough friends are cached.
    if (ValranorSocialManager.SocialManager.IsLoggedIn() && !isProgressed && !isLocked)
    {
      SetCorrectFacebookAlternativeLayout();
    }
  }

  protected override void OnScreenShowStarted()
  {
    StartTweens();
    isAtThisScreen = true;
  }

  private void SetCorrectFacebookAlternativeLayout()
  {
    if (ValranorSocialManager.SocialManager.IsLoggedIn())
    {
      ConnectedLayout.SetActive(true);
      NotConnectedLayout.SetActive(false);

      int cachedFriends = ValranorSocialManager.Instance.CachedFriends.Count;
      // For example, with the default of 3, one cached friend gives "Get 2 more Friends to play"
      // along with that friend's name and "is playing".
      int friendsNeeded = numberOfFriendsNeededToContinue - cachedFriends;

      HaveXFriendsText.text = "Get " + friendsNeeded + " more Friends to play";


      if (cachedFriends == 0)
      {
        WhoIsConnectedText.text = "Tell your friends to play!";
      }
      else if (cachedFriends == 1)
      {
        WhoIsConnectedText.text = ValranorSocialManager.Instance.CachedFriends[0].FirstName + " is playing";
      }
      else if (cachedFriends == 2)
      {
        WhoIsConnectedText.text = ValranorSocialManager.Instance.CachedFriends[0].FirstName + " and " + ValranorSocialManager.Instance.CachedFriends[1].FirstName + " are playing";
        // With two friends only one is missing, so the text switches to the singular.
        HaveXFriendsText.text = "Get " + friendsNeeded + " more Friend to play";
      }
      else
      {
        // Three or more friends pass the gate, but only while the player is on this screen;
        // otherwise OnScreenShowFinish repeats the check on a later visit.
        WhoIsConnectedText.text = "You are ready to continue!";

        if (isAtThisScreen)
        {
          Progress(true);
        }
      }

    }
    else
    {
      NotConnectedLayout.SetActive(true);
      ConnectedLayout.SetActive(false);
    }
  }

  public bool IsLocked()
  {
    return isLocked;
  }

  public void Unlock()
  {
    // Needs the screen to be unlocked already, and the overlay is gone if Start found the screen
    // unlocked.
    if (!IsLocked() && lockOverlay != null)
    {
      foreach (var image in rawImages)
      {
        image.DOColor(Color.white, 0.5f);
      }

      lockOverlay.GetComponent<LockBehaviour>().Unlock();
      // Storing this makes Awake start the screen unlocked in later sessions.
      PlayerPrefs.SetInt("isProgressionLockScreenReached", 1);
    }
  }

  public void SetLocked(bool locked)
  {
    isLocked = locked;
  }

  private void StartTweens()
  {
    bgBoss1.anchoredPosition = bgBoss1_StartingPosition;
    bgBoss2.anchoredPosition = bgBoss2_StartingPosition;

    DangerSign.DOScale(1.05f, 3).SetEase(Ease.InOutCubic).SetLoops(-1, LoopType.Yoyo);
    BullySign.DORotate(new Vector3(0, 0, -13), 5).SetEase(Ease.InOutCubic).SetLoops(-1, LoopType.Yoyo);
    InvokedBackgroundBosses(4);
    // The alternative backgrounds and the menu animate only while the gate is open but not yet
    // passed.
    if (!isLocked && !isProgressed)
    {
      ProgressionAlternativeTweens();
    }
  }

  private void ProgressionAlternativeTweens()
  {
    menu.SetActive(true);
    ProgressionAlternativeBackgrounds.DOScale(1.05f, 3).SetEase(Ease.InOutCubic).SetLoops(-1, LoopType.Yoyo);
    ProgressionAlternativeBackgrounds.DORotate(new Vector3(0, 0, 4), 5).SetEase(Ease.InOutCubic).SetLoops(-1, LoopType.Yoyo);
    ProgressionAlternativeBackgrounds.DORotate(new Vector3(0, 0, 4), 5).SetEase(Ease.InOutCubic).SetLoops(-1, LoopType.Yoyo);
  }

  private void InvokedBackgroundBosses(int randomDelay)
  {
    // Each cycle resets boss 1's squash and tilt and pops it out by (-150, 50) after randomDelay
    // seconds. It then pulls the boss back three seconds later and starts the next cycle with a
    // delay of 3 to 6 whole seconds, since the int overload of Random.Range excludes 7.
    bgBoss1.localScale = new Vector2(0.9f, 1.1f);
    bgBoss1.localEulerAngles = new Vector3(0, 0, -2);
    bgBoss1.DOScale(1, 1).SetEase(Ease.InOutElastic).SetDelay(randomDelay);
    bgBoss1.DORotate(new Vector3(0, 0, 10), 3 + randomDelay + 1.1f).SetEase(Ease.InCirc);
    bgBoss1.DOAnchorPos(bgBoss1.anchoredPosition + new Vector2(-150, 50), 0.7f).SetDelay(randomDelay).SetEase(Ease.OutBack).OnComplete(() =>
    {
      bgBoss1.DOScale(new Vector3(1, 0.8f), 0.7f).SetEase(Ease.InBack).SetDelay(2.9f);
      bgBoss1.DOAnchorPos(bgBoss1.anchoredPosition + new Vector2(150, -50), 0.4f).SetDelay(3).SetEase(Ease.InBack).OnComplete(() =>
        {
          InvokedBackgroundBosses(Random.Range(3, 7));
        });
    });
    //end of bgBoss1

    //start bgBoss2
    bgBoss2.localScale = new Vector2(0.9f, 1.1f);
    // Boss 2 follows the same pattern two seconds earlier, so a delay of 4 pops it out at 2 s. It
    // is restarted only by boss 1's cycle.
    bgBoss2.localEulerAngles = new Vector3(0, 0, 5);
    bgBoss2.DOScale(1, 1).SetEase(Ease.InOutElastic).SetDelay(randomDelay - 2);
    bgBoss2.DORotate(new Vector3(0, 0, -15), 3 + randomDelay + 1.1f - 2).SetEase(Ease.InCirc);
    bgBoss2.DOAnchorPos(bgBoss2.anchoredPosition + new Vector2(170, -70), 0.7f).SetDelay(randomDelay - 2).SetEase(Ease.OutBack).OnComplete(() =>
    {
      bgBoss2.DOScale(new Vector3(1, 0.8f), 0.7f).SetEase(Ease.InBack).SetDelay(2.9f);
      bgBoss2.DOAnchorPos(bgBoss2.anchoredPosition + new Vector2(-170, 70), 0.4f).SetDelay(3).SetEase(Ease.InBack).OnComplete(() =>
      {
      });
    });
  }

  private void KillTweens()
  {
    // Stops the endless yoyo loops, which would otherwise keep running after the screen hides.
    BullySign.DOKill();
    bgBoss1.DOKill();
    bgBoss2.DOKill();
    ProgressionAlternativeBackgrounds.DOKill();
    DangerSign.DOKill();
    CancelInvoke("InvokedBackgroundBosses");
  }

  private void OnDestroy()
  {
    // Unsubscribing stops the event handlers from running for a destroyed screen.
    KillTweens();
    ValranorSocialManager.OnConnected -= ValranorSocialManager_OnConnected;
    EconomyManager.Instance.OnInitialized -= Instance_OnInitialized;
    EconomyManager.Instance.OnPaywallPurchasedUnlocked -= Instance_OnPaywallPurchasedUnlocked;
  }
}
