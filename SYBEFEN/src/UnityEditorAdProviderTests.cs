/*
 * Builds the editor test suite. Unlike the other suites, it declares no namespace and initializes
 * the manager with the adProvider argument itself, so IsSupportedPlatform and the tests refer to
 * the same provider.
 */
using UnityEngine;
using System.Collections.Generic;
using SYBEFEN.Ads;
using SYBEFEN.Ads.Tests;

public class UnityEditorAdProviderTests : AdProviderTest
{
    public UnityEditorAdProviderTests(IAdProvider adProvider, MonoBehaviour expontentialBackOffCallbackRunner) : base(new AdManager(), adProvider, expontentialBackOffCallbackRunner)
    {
        adManager.SetAdCacheSettings(new AdCacheSettings().SetCacheAdFormatsOnInitialization(true).SetCacheAfterHide(true));
        adManager.Init(new List<IAdProvider> { adProvider });

        // Image and video are both shown and hidden; image is also clicked and video completed.
        Tests = new List<AdTestNew>
        {
            new Show_ShowAdFormat_ShowAndHideShouldBeCalled<UnityEditorAdProvider,ImageAdFormat>(adManager, expontentialBackOffCallbackRunner),
            new Show_ShowAdFormat_ShowAndHideShouldBeCalled<UnityEditorAdProvider,VideoAdFormat>(adManager, expontentialBackOffCallbackRunner),
            new Show_ShowAdFormat_ClickInTheAd<UnityEditorAdProvider, ImageAdFormat>(adManager, expontentialBackOffCallbackRunner),
            new Show_Complete_CompleteTheShownAd<UnityEditorAdProvider, VideoAdFormat>(adManager, expontentialBackOffCallbackRunner)
        };
    }
}
