/*
 * Sets up a fresh manager that holds only the Heyzap provider from UnityAdSettings, with caching
 * on initialization and after hide, then opens Heyzap's mediation test suite.
 */
using System.Collections.Generic;
using UnityEngine;

namespace SYBEFEN.Ads.Tests
{
    public class HeyZapTests : AdProviderTest
    {
        public HeyZapTests(IAdProvider adProvider, MonoBehaviour expontentialBackOffCallbackRunner) : base(new AdManager(), adProvider, expontentialBackOffCallbackRunner)
        {
            adManager.Init(new List<IAdProvider> { UnityAdSettings.Instance.GetAdProvider<HeyzapAdProvider>() });
            adManager.SetAdCacheSettings(new AdCacheSettings().SetCacheAdFormatsOnInitialization(true).SetCacheAfterHide(true));
            Heyzap.HeyzapAds.ShowMediationTestSuite();
        }
    }
}
