/*
 * The values GameEvents takes: where a Facebook connect came from, the category and type of a
 * resource gain or spend, the currency of a watched ad and how the paywall was passed.
 */
public static class AnalyticsEvents
{
    public enum CEType
    {
        HighscoreLabel,
        HighscorePopup,
        Paywall
    }

    public enum RECategory
    {
        Reward,
        Play
    }

    public enum RECurrencyType
    {
        Energy,
        Groove
    }

    public enum REType
    {
        Recharged,
        StartLevel,
        ContinueLevel,
        RewardBubble
    }

    public enum UnlockedWallType
    {
        Social,
        IAP
    }
}
