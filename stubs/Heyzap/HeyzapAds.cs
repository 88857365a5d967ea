// Stands in for the Heyzap SDK: an ad is available once started; showing one starts it and finishes it as a completed view (a banner stays until hidden).
using System;
using UnityEngine;

namespace Heyzap
{
    public enum HZAdType { Video, Interstitial, Banner }

    public enum HZBannerPosition { Top, Bottom }

    public static class HeyzapAds
    {
        public static event Action<HZAdType> OnAdShown;
        /// <summary>The ad type and whether it was watched to the end.</summary>
        public static event Action<HZAdType, bool> OnAdHidden;

        private static bool started;

        public static void Start(string publisherId)
        {
            started = true;
        }

        public static bool IsAvailable(HZAdType adType)
        {
            return started;
        }

        public static void Show(HZAdType adType)
        {
            OnAdShown?.Invoke(adType);
            OnAdHidden?.Invoke(adType, true);
        }

        public static void ShowBanner(HZBannerPosition position)
        {
            OnAdShown?.Invoke(HZAdType.Banner);
        }

        public static void HideBanner()
        {
            OnAdHidden?.Invoke(HZAdType.Banner, false);
        }

        public static void ShowMediationTestSuite()
        {
            Debug.Log("Heyzap: mediation test suite");
        }
    }
}
