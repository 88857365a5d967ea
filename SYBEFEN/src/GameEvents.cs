/*
 * What the player does, posted as analytics events: levels and tutorial steps as progression
 * events ("Level:3", "Tutorial:2"), energy, groove and candy gains and spends as resource events,
 * and the rest as custom events.
 */
using SYBEFEN.Analytics;

public static class GameEvents
{
    #region Progression
    /// <summary>
    /// levelIndex is appended as given, with no offset, so levelIndex 12 gives the ID "Level:12";
    /// whether the count starts at 0 or 1 is up to the caller.
    /// </summary>
    public static void LevelStarted(int levelIndex)
    {
        Analytics.Post(new ProgressionEvent(ProgressionStatus.Start, "Level:" + levelIndex));
    }

    public static void LevelCompleted(int levelIndex)
    {
        Analytics.Post(new ProgressionEvent(ProgressionStatus.Complete, "Level:" + levelIndex));
    }

    public static void LevelFailed(int levelIndex)
    {
        Analytics.Post(new ProgressionEvent(ProgressionStatus.Fail, "Level:" + levelIndex));
    }

    /// <summary>
    /// Tutorial steps only get Start and Complete events here; no Fail is posted for them.
    /// </summary>
    public static void TutorialStarted(int step)
    {
        Analytics.Post(new ProgressionEvent(ProgressionStatus.Start, "Tutorial:" + step));
    }

    public static void TutorialCompleted(int step)
    {
        Analytics.Post(new ProgressionEvent(ProgressionStatus.Complete, "Tutorial:" + step));
    }
    #endregion

    #region Resources
    /// <summary>
    /// Each Increased method posts a Source flow and each Decreased method posts a Sink flow. The
    /// currency is a fixed string, and the two enums are turned into text by PostResource.
    /// </summary>
    public static void ResourceEnergyIncreased(AnalyticsEvents.REType type, AnalyticsEvents.RECategory category, int amount)
    {
        PostResource(ResourceFlow.Source, "Energy", type, category, amount);
    }

    public static void ResourceEnergyDecreased(AnalyticsEvents.REType type, AnalyticsEvents.RECategory category, int amount)
    {
        PostResource(ResourceFlow.Sink, "Energy", type, category, amount);
    }

    public static void ResourceGrooveIncreased(AnalyticsEvents.REType type, AnalyticsEvents.RECategory category, int amount)
    {
        PostResource(ResourceFlow.Source, "Groove", type, category, amount);
    }

    public static void ResourceGrooveDecreased(AnalyticsEvents.REType type, AnalyticsEvents.RECategory category, int amount)
    {
        PostResource(ResourceFlow.Sink, "Groove", type, category, amount);
    }

    /// <summary>
    /// Candy only has an Increased method, so candy is never reported as spent from here.
    /// </summary>
    public static void ResourceCandyIncreased(AnalyticsEvents.REType type, AnalyticsEvents.RECategory category, int amount)
    {
        PostResource(ResourceFlow.Source, "Candy", type, category, amount);
    }

    /// <summary>
    /// ResourceEvent takes the category before the ID, so category.ToString() becomes its Category
    /// and type.ToString() becomes its ID. For example, energy with (Recharged, Reward, 5) posts
    /// Source, "Energy", 5, "Reward", "Recharged". The int amount widens to float.
    /// </summary>
    private static void PostResource(ResourceFlow flow, string currency, AnalyticsEvents.REType type, AnalyticsEvents.RECategory category, int amount)
    {
        Analytics.Post(new ResourceEvent(flow, currency, amount, category.ToString(), type.ToString()));
    }
    #endregion

    #region Custom
    public static void ResourceNotEnoughEnergy()
    {
        Analytics.PostCustomEvent("NotEnough:Energy");
    }

    public static void ResourceNotEnoughGroove()
    {
        Analytics.PostCustomEvent("NotEnough:Groove");
    }

    /// <summary>
    /// Adding an enum to a string uses its name, so RECurrencyType.Groove gives "WatchedAd:Groove".
    /// </summary>
    public static void WatchedAd(AnalyticsEvents.RECurrencyType currency)
    {
        Analytics.PostCustomEvent("WatchedAd:" + currency);
    }

    /// <summary>
    /// This ID has three parts, so level 7 gives "LevelContinued:Groove:7".
    /// </summary>
    public static void LevelContinuedGroove(int levelIndex)
    {
        Analytics.PostCustomEvent("LevelContinued:Groove:" + levelIndex);
    }

    public static void LevelContinuedAd(int levelIndex)
    {
        Analytics.PostCustomEvent("LevelContinued:Ad:" + levelIndex);
    }

    /// <summary>
    /// A one-part ID with no ':' in it.
    /// </summary>
    public static void GiftOpen()
    {
        Analytics.PostCustomEvent("GiftOpened");
    }

    /// <summary>
    /// CEType.Paywall gives "FacebookConnect:Paywall", and UnlockedWallType.IAP below gives
    /// "UnlockedWall:IAP".
    /// </summary>
    public static void FacebookConnect(AnalyticsEvents.CEType type)
    {
        Analytics.PostCustomEvent("FacebookConnect:" + type);
    }

    public static void UnlockedProgressionWall(AnalyticsEvents.UnlockedWallType type)
    {
        Analytics.PostCustomEvent("UnlockedWall:" + type);
    }

    public static void ReviewYes()
    {
        Analytics.PostCustomEvent("Review:Yes");
    }

    public static void ReviewNo()
    {
        Analytics.PostCustomEvent("Review:No");
    }
    #endregion
}
