/*
 * Builds the Microsoft test suite. A fresh AdManager is initialized with the Microsoft provider
 * taken from UnityAdSettings, not with the constructor's adProvider, and caching is turned on at
 * initialization and after hide. All four tests share that manager and the same runner.
 */
using UnityEngine;
using System.Collections.Generic;

namespace SYBEFEN.Ads.Tests
{
    public class MicrosoftTests : AdProviderTest
    {
        public MicrosoftTests(IAdProvider adProvider, MonoBehaviour expontentialBackOffCallbackRunner) : base(new AdManager(), adProvider, expontentialBackOffCallbackRunner)
        {
            adManager.Init(new List<IAdProvider> { UnityAdSettings.Instance.GetAdProvider<MicrosoftAdProvider>() });
            adManager.SetAdCacheSettings(new AdCacheSettings().SetCacheAdFormatsOnInitialization(true).SetCacheAfterHide(true));

            // Covers banner show and hide, then video completion and a full video show-and-hide
            // cycle.
            Tests = new List<AdTestNew>
            {
                new Show_ShowBannerAd_BannerAdShouldBeShownAndTriggerEvent<MicrosoftAdProvider, BannerAdFormat>(adManager, expontentialBackOffCallbackRunner),
                new Hide_HideBannerAd_BannerAdShouldBeHiddenAndTriggerEvent<MicrosoftAdProvider, BannerAdFormat>(adManager, expontentialBackOffCallbackRunner),
                new Show_Complete_CompleteTheShownAd<MicrosoftAdProvider, VideoAdFormat>(adManager, expontentialBackOffCallbackRunner),
                new Show_ShowAdFormat_ShowAndHideShouldBeCalled<MicrosoftAdProvider, VideoAdFormat>(adManager, expontentialBackOffCallbackRunner)
            };
        }
    }
}
