/*
 * Tests the ad library's AdManager against a hand-written provider, and the UWP PostProcess
 * against a minimal project file in a temp folder. Provider counts cache calls and, when shown,
 * raises a hide event and then a finished event marked complete, relaying both to every added
 * listener and the finished one to its finished listener. NewAdManager sets the cache settings,
 * including caching video on initialization, before calling Init, so the settings are in place
 * when the providers are first cached.
 */
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Xml.Linq;
using SYBEFEN.Ads;
using SYBEFEN.Ads.Platform.UWP;
using Xunit;

public class LibraryTests
{
    /// <summary>
    /// Reports a supported platform and video as its only ad format.
    /// </summary>
    class Settings : IAdProviderSettings
    {
        public bool IsSupportedPlatform { get { return true; } }
        public BaseAdFormat[] GetAvailableAdFormats() { return new BaseAdFormat[] { new VideoAdFormat() }; }
    }

    // An ad provider handed in by the caller, as the game hands in its own.
    class Provider : IAdProvider
    {
        /// <summary>
        /// GetAdProviderSettings casts this field through object, so only T of Settings or an
        /// interface it implements works; any other T throws InvalidCastException.
        /// </summary>
        public Settings Settings = new Settings();
        public bool Cached;
        /// <summary>
        /// Counts every OnCache call; Cached goes true on cache and false on show.
        /// </summary>
        public int CacheCalls;
        Action<AdResponse> onFinished;
        readonly List<Action<AdResponse>> listeners = new List<Action<AdResponse>>();

        /// <summary>
        /// Stamps the response with this provider and sends it to a copy of the listener list, so a
        /// listener that removes itself mid-call does not break the loop; only DidFinish also
        /// reaches the finished listener.
        /// </summary>
        public void Notify(AdResponse.AdResponseBuilder builder)
        {
            var response = builder.SetAdProvider(this).Build();
            foreach (var listener in listeners.ToList())
                listener(response);
            if (response.Type == AdResponse.AdResponseType.DidFinish)
                onFinished?.Invoke(response);
        }
        public void OnInitialize() { }
        public void OnResetStates() { }
        public void OnCache(BaseAdFormat adFormat) { CacheCalls++; Cached = true; }
        /// <summary>
        /// Show clears the cached flag, then raises DidHide and DidFinish in that order, the finish
        /// marked complete.
        /// </summary>
        public void OnShow(BaseAdFormat adFormat)
        {
            Cached = false;
            Notify(new AdResponse.AdResponseBuilder(adFormat, AdResponse.AdResponseType.DidHide));
            Notify(new AdResponse.AdResponseBuilder(adFormat, AdResponse.AdResponseType.DidFinish).SetDidComplete(true));
        }
        public void OnHide(BaseAdFormat adFormat) { Notify(new AdResponse.AdResponseBuilder(adFormat, AdResponse.AdResponseType.DidHide)); }
        public bool HasCachedAd(BaseAdFormat adFormat) { return Cached; }
        public void SetOnAdFinishedListener(Action<AdResponse> onAdFinished) { onFinished = onAdFinished; }
        public void AddAdEventListener(Action<AdResponse> onAdEvent) { listeners.Add(onAdEvent); }
        public void RemoveAdEventListener(Action<AdResponse> callback) { listeners.Remove(callback); }
        public void ClearAdEventListeners() { listeners.Clear(); }
        public T GetAdProviderSettings<T>() where T : IAdProviderSettings { return (T)(object)Settings; }
    }

    /// <summary>
    /// A distinct type, so SetPriority&lt;OtherProvider&gt; and the duplicate check can tell it
    /// apart from Provider.
    /// </summary>
    class OtherProvider : Provider { }

    static AdManager NewAdManager(bool cacheAfterHide, params IAdProvider[] providers)
    {
        var adManager = new AdManager();
        // Only cacheAfterHide differs per test; video caching on initialization is always set.
        adManager.SetAdCacheSettings(new AdCacheSettings().SetCacheAfterHide(cacheAfterHide).SetCacheAdFormatsOnInitialization(true).SetCacheAdFormats(new VideoAdFormat()));
        adManager.Init(providers.ToList());
        return adManager;
    }

    // the game always caches again after hide; left unset, a shown format is not cached again. The
    // settings cache the first provider only, Cache<T>(true) every provider.
    [Fact]
    public void AdManagerDoesNotCacheAgainAfterHideUnlessSet_AndCachesForAllProvidersWhenAsked()
    {
        var provider = new Provider();
        NewAdManager(false, provider).Show<VideoAdFormat>();
        // Showing raises a hide, yet the count stays at 1: the only cache was the one on
        // initialization.
        Assert.Equal(1, provider.CacheCalls);

        var second = new OtherProvider();
        NewAdManager(false, new Provider(), second).Cache<VideoAdFormat>(true);
        // The second provider is cached only by Cache<T>(true), exactly once.
        Assert.Equal(1, second.CacheCalls);
    }

    [Fact]
    public void SetPriorityClampsAndReordersAndAProviderCannotBeAddedTwice()
    {
        var first = new Provider();
        var second = new OtherProvider();
        var adManager = NewAdManager(false, first, second);

        // -5 is clamped to the front, index 0; 99 below is clamped to the last index, 1 with two
        // providers.
        adManager.SetPriority<OtherProvider>(-5);
        Assert.Same(second, adManager.AvailableAdProviders[0]);
        adManager.SetPriority<OtherProvider>(99);
        Assert.Same(second, adManager.AvailableAdProviders[1]);

        // Two providers of the same type make Init throw InvalidOperationException.
        Assert.Throws<InvalidOperationException>(() => NewAdManager(false, new Provider(), new Provider()));
    }

    [Fact]
    public void PostProcessAddsTheSdkReferenceAndConfigOnceHoweverOftenItRuns()
    {
        // The test joins paths by plain concatenation, so the folder ends in a separator.
        var folder = Path.Combine(Path.GetTempPath(), "uwp-" + Guid.NewGuid().ToString("N")) + Path.DirectorySeparatorChar;
        Directory.CreateDirectory(folder);
        // A minimal MSBuild project with one empty ItemGroup.
        File.WriteAllText(folder + "App.csproj", "<Project xmlns=\"http://schemas.microsoft.com/developer/msbuild/2003\"><ItemGroup /></Project>");
        var postProcess = new PostProcess(new PostProcess.Settings { CSharpProjectPath = folder, CSharpProjectName = "App.csproj" });

        // Two runs: the asserts check the second adds no duplicate reference, content item or
        // config.
        for (int run = 0; run < 2; run++)
        {
            postProcess.IncludeRequiredAdvertisingSDKInProject();
            postProcess.CreateAdMediatorConfigAndIncludeInProject("the-id", "the-name");
        }

        var project = XDocument.Load(folder + "App.csproj");
        // Matched by local name, since the elements sit in the MSBuild namespace.
        Assert.Single(project.Descendants(), e => e.Name.LocalName == "SDKReference");
        Assert.Single(project.Descendants(), e => e.Name.LocalName == "Content" && (string)e.Attribute("Include") == "AdMediator.config");
        // The config carries the id and name passed in.
        var config = File.ReadAllText(folder + "AdMediator.config");
        Assert.Contains("the-id", config);
        Assert.Contains("the-name", config);
    }
}
