/*
 * Builds a one-test Vungle suite: a fresh AdManager that holds only the Vungle provider from
 * UnityAdSettings, with caching at initialization and after hide, and a single check that a shown
 * video ad can be completed.
 */
using UnityEngine;
using System.Collections.Generic;

namespace SYBEFEN.Ads.Tests
{
    public class VungleTests : AdProviderTest
    {
        public VungleTests(IAdProvider adProvider, MonoBehaviour expontentialBackOffCallbackRunner) : base(new AdManager(), adProvider, expontentialBackOffCallbackRunner)
        {
            adManager.Init(new List<IAdProvider> { UnityAdSettings.Instance.GetAdProvider<VungleAdProvider>() });
            adManager.SetAdCacheSettings(new AdCacheSettings().SetCacheAdFormatsOnInitialization(true).SetCacheAfterHide(true));

            Tests = new List<AdTestNew>
            {
                new Show_Complete_CompleteTheShownAd<VungleAdProvider, VideoAdFormat>(adManager, expontentialBackOffCallbackRunner),
            };
        }
    }
}
