using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using SYBEFEN.Ads;
using SYBEFEN.Ads.Tests;
using UnityEngine;
using UnityEngine.UI;
using Xunit;
using Type = SYBEFEN.Ads.AdResponse.AdResponseType;

// Ads as the game joins them: UnityAdSettings and ValranorAdManager in the scene, the editor provider's popup.
public class AdsTests
{
    readonly List<AdResponse> events = new List<AdResponse>();
    readonly List<AdResponse> answers = new List<AdResponse>();

    public AdsTests()
    {
        Host.Reset(Path.Combine(Path.GetTempPath(), "ads_" + Guid.NewGuid().ToString("N")));
    }

    // the editor provider (its popup a prefab with three buttons) and Vungle when given, then ValranorAdManager's Start
    AdManager Scene(bool editorOnUnity = true, bool vungleOnUnity = false)
    {
        var settings = new GameObject("UnityAdSettings").AddComponent<UnityAdSettings>();
        settings.UnityEditorAdProviderSettings = new UnityEditorAdProviderSettings { UnityEditorAd = MainScene.AdPopup() };
        settings.UnityEditorAdProviderSettings.SupportedPlatforms.Unity = editorOnUnity;
        settings.UnityEditorAdProviderSettings.SupportedAdFormats.VideoAdFormat = true;
        settings.VungleAdProviderSettings = new VungleAdProviderSettings { OsSpecifics = new VungleAdProviderSettings.OSSpecifics() };
        settings.VungleAdProviderSettings.SupportedPlatforms.Unity = vungleOnUnity;
        settings.VungleAdProviderSettings.SupportedAdFormats.VideoAdFormat = true;

        new GameObject("ValranorAdManager").AddComponent<ValranorAdManager>();
        Host.Tick(1f / 60);
        ValranorAdManager.AdManager.AddAdEventListener(events.Add);
        return ValranorAdManager.AdManager;
    }

    static void Press(string name)
    {
        Program.Click(name);
        Host.Tick(1f / 60);
    }

    static bool PopupOpen()
    {
        return Host.Objects.Any(go => go.activeInHierarchy && go.GetComponent<UnityEditorAdPopup>() != null);
    }

    // job 19: cached on initialisation, the editor ad shows; a second show finds nothing cached and calls back
    // DidFailToShow; the first ends as watched, and after its hide the format is cached again
    [Fact]
    public void ShowCallsBackTheResponse_OrDidFailToShowWithNothingCached_AndCachesAgainAfterHide()
    {
        var adManager = Scene();
        Assert.True(adManager.IsCached<VideoAdFormat>());
        adManager.Show<VideoAdFormat>(answers.Add);
        Assert.True(PopupOpen());
        adManager.Show<VideoAdFormat>(answers.Add);
        Assert.Equal(Type.DidFailToShow, answers.Single().Type);

        Press("WatchToEndButton");
        Assert.Equal(new[] { false, true }, answers.Select(a => a.DidComplete));
        Assert.True(adManager.IsCached<VideoAdFormat>());
    }

    [Fact]
    public void OnlyProvidersWhoseSettingsTickThePlatformAreInitialised()
    {
        var adManager = Scene(editorOnUnity: false, vungleOnUnity: true);
        Assert.IsType<VungleAdProvider>(adManager.AvailableAdProviders.Single());
        Assert.Same(UnityAdSettings.Instance.GetAdProvider<VungleAdProvider>(), adManager.AvailableAdProviders[0]);

        Scene(editorOnUnity: false);
        Assert.Empty(ValranorAdManager.AdManager.AvailableAdProviders);
        Assert.Throws<InvalidOperationException>(() => ValranorAdManager.AdManager.Show<VideoAdFormat>());
    }

    // Vungle's finish reaches the listeners as clicked, hidden, finished; a second show finishes once more
    // and its one-shot callback runs once
    [Fact]
    public void VungleFinishReachesListenersAndTheOneShotCallbackRunsOnce()
    {
        var adManager = Scene(editorOnUnity: false, vungleOnUnity: true);
        adManager.Show<VideoAdFormat>(answers.Add);
        Host.Tick(1f / 60);
        Assert.Equal(new[] { Type.DidShow, Type.DidClick, Type.DidHide, Type.DidFinish, Type.DidCache }, events.Select(e => e.Type));
        Assert.True(answers.Single().DidComplete);
        Assert.False(answers.Single().DidClick);

        adManager.Show<VideoAdFormat>(answers.Add);
        Host.Tick(1f / 60);
        Assert.Equal(2, events.Count(e => e.Type == Type.DidFinish));
        Assert.Equal(2, answers.Count);
    }

    // an ad check of a format no provider caches: tries at 0, 1, 3 and 7 seconds, then fails
    [Fact]
    public void AdCheckWithNothingCachedFailsAfterItsLastTry()
    {
        var adManager = Scene();
        var check = new Show_Complete_CompleteTheShownAd<UnityEditorAdProvider, ImageAdFormat>(adManager, ValranorAdManager.Instance);
        bool completed = false;
        check.OnTestCompleted += () => completed = true;
        check.Run();

        Host.Run(6.5f);
        Assert.False(completed);
        Host.Run(1f);
        Assert.True(completed);
        Assert.True(check.DidFail);
        Assert.False(PopupOpen());
    }
}
