// Stands in for the Supersonic SDK: an ad is available once started; showing one starts it and finishes it as a completed view.
using System;

public enum SupersonicAdType { RewardedVideo, Interstitial, Offerwall }

public static class Supersonic
{
    public static event Action<SupersonicAdType> OnAdOpened;
    /// <summary>The ad type and whether it was watched to the end.</summary>
    public static event Action<SupersonicAdType, bool> OnAdClosed;

    private static bool started;

    public static void Start(string appKey, string userId, bool useClientSideCallbacks)
    {
        started = true;
    }

    public static bool IsAvailable(SupersonicAdType adType)
    {
        return started;
    }

    public static void Show(SupersonicAdType adType)
    {
        OnAdOpened?.Invoke(adType);
        OnAdClosed?.Invoke(adType, true);
    }
}
