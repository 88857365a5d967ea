/*
 * Builds the Supersonic test suite on a fresh AdManager that holds only the Supersonic provider
 * from UnityAdSettings. Caching is turned on at initialization and after hide, and all six tests
 * share that manager and the same runner.
 */
using System.Collections.Generic;
using UnityEngine;

namespace SYBEFEN.Ads.Tests
{
    public class SupersonicTests : AdProviderTest
    {
        public SupersonicTests(IAdProvider adProvider, MonoBehaviour expontentialBackOffCallbackRunner) : base(new AdManager(), adProvider, expontentialBackOffCallbackRunner)
        {
            adManager.Init(new List<IAdProvider> { UnityAdSettings.Instance.GetAdProvider<SupersonicAdProvider>() });
            adManager.SetAdCacheSettings(new AdCacheSettings().SetCacheAdFormatsOnInitialization(true).SetCacheAfterHide(true));

            // Show-and-hide is checked for image, offerwall and video, clicking only for image,
            // and completion for video and offerwall.
            Tests = new List<AdTestNew>
            {
                new Show_ShowAdFormat_ShowAndHideShouldBeCalled<SupersonicAdProvider, ImageAdFormat>(adManager, expontentialBackOffCallbackRunner),
                new Show_ShowAdFormat_ShowAndHideShouldBeCalled<SupersonicAdProvider, OfferwallAdFormat>(adManager, expontentialBackOffCallbackRunner),
                new Show_ShowAdFormat_ShowAndHideShouldBeCalled<SupersonicAdProvider, VideoAdFormat>(adManager, expontentialBackOffCallbackRunner),
                new Show_ShowAdFormat_ClickInTheAd<SupersonicAdProvider, ImageAdFormat>(adManager, expontentialBackOffCallbackRunner),
                new Show_Complete_CompleteTheShownAd<SupersonicAdProvider, VideoAdFormat>(adManager, expontentialBackOffCallbackRunner),
                new Show_Complete_CompleteTheShownAd<SupersonicAdProvider, OfferwallAdFormat>(adManager, expontentialBackOffCallbackRunner),
            };
        }
    }
}
