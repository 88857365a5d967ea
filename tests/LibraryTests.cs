using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Xml.Linq;
using SYBEFEN.Ads;
using SYBEFEN.Ads.Platform.UWP;
using SYBEFEN.Notifications;
using Xunit;

public class LibraryTests
{
    class Settings : IAdProviderSettings
    {
        public bool Supported = true;
        public bool IsSupportedPlatform { get { return Supported; } }
        public BaseAdFormat[] GetAvailableAdFormats() { return new BaseAdFormat[] { new VideoAdFormat() }; }
    }

    // An ad provider handed in by the caller, as the game hands in its own.
    class Provider : IAdProvider
    {
        public Settings Settings = new Settings();
        public bool Cached;
        public int CacheCalls;
        Action<AdResponse> onFinished;
        readonly List<Action<AdResponse>> listeners = new List<Action<AdResponse>>();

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

    class OtherProvider : Provider { }

    static AdManager NewAdManager(bool cacheAfterHide, params IAdProvider[] providers)
    {
        var adManager = new AdManager();
        adManager.SetAdCacheSettings(new AdCacheSettings().SetCacheAfterHide(cacheAfterHide).SetCacheAdFormatsOnInitialization(true).SetCacheAdFormats(new VideoAdFormat()));
        adManager.Init(providers.ToList());
        return adManager;
    }

    [Fact]
    public void AdManagerCachesOnInitAndShowsWithTheProvidersResponse()
    {
        var provider = new Provider();
        var unsupported = new OtherProvider();
        unsupported.Settings.Supported = false;
        var adManager = NewAdManager(false, provider, unsupported);

        Assert.Single(adManager.AvailableAdProviders);
        Assert.True(adManager.IsCached<VideoAdFormat>());
        AdResponse response = null;
        adManager.Show<VideoAdFormat>(r => response = r);
        Assert.Equal(AdResponse.AdResponseType.DidFinish, response.Type);
        Assert.True(response.DidComplete);
        Assert.Same(provider, response.AdProvider);

        adManager.Show<VideoAdFormat>(r => response = r);
        Assert.Equal(AdResponse.AdResponseType.DidFailToShow, response.Type);
        Assert.Throws<InvalidOperationException>(() => adManager.Show<BannerAdFormat>());
    }

    [Fact]
    public void AdManagerCachesAgainAfterHideOnlyWhenSet()
    {
        var provider = new Provider();
        NewAdManager(true, provider).Show<VideoAdFormat>();
        Assert.Equal(2, provider.CacheCalls);

        var other = new Provider();
        NewAdManager(false, other).Show<VideoAdFormat>();
        Assert.Equal(1, other.CacheCalls);
    }

    [Fact]
    public void SetPriorityClampsAndReordersAndAProviderCannotBeAddedTwice()
    {
        var first = new Provider();
        var second = new OtherProvider();
        var adManager = NewAdManager(false, first, second);

        adManager.SetPriority<OtherProvider>(-5);
        Assert.Same(second, adManager.AvailableAdProviders[0]);
        adManager.SetPriority<OtherProvider>(99);
        Assert.Same(second, adManager.AvailableAdProviders[1]);

        Assert.Throws<InvalidOperationException>(() => NewAdManager(false, new Provider(), new Provider()));
    }

    class PushSettings : IPushProviderSettings { }

    class PushProvider : BasePushProvider<PushSettings>, ILocalNotificationCapable
    {
        public int Initialized;
        public Action<string> Received;
        public List<string> Scheduled = new List<string>();

        public PushProvider() : base(new PushSettings()) { }
        protected override ILocalNotificationCapable GetLocalNotificationImplementation() { return this; }
        protected override void OnInitialize() { Initialized++; InternalOnRegisteredForPushNotifications("token-1"); }
        void ILocalNotificationCapable.HandleReceivedNotifications(Action<string> payloadCallback) { Received = payloadCallback; }
        void ILocalNotificationCapable.ScheduleLocalNotification(string message, DateTime date) { Scheduled.Add(message); }
        void ILocalNotificationCapable.ScheduleLocalNotification(string message, DateTime date, string payload) { Scheduled.Add(message); }
        void ILocalNotificationCapable.ClearLocalNotifications() { Scheduled.Clear(); }
    }

    [Fact]
    public void PushManagerInitialisesOnceAndRelaysRegistrationPayloadsAndLocalNotifications()
    {
        var provider = new PushProvider();
        string token = null;
        provider.OnRegisteredForPushNotifications += t => token = t;
        var pushManager = new PushManager(provider);
        var payloads = new List<string>();
        pushManager.OnPushNotificationsReceived += payloads.Add;

        Assert.Equal(1, provider.Initialized);
        Assert.Equal("token-1", token);
        provider.Received("{\"Energy\":1}");
        Assert.Equal(new[] { "{\"Energy\":1}" }, payloads);

        pushManager.ScheduleLocalNotification("hello", DateTime.Now.AddMinutes(5));
        Assert.Equal(new[] { "hello" }, provider.Scheduled);
        pushManager.ClearLocalNotifications();
        Assert.Empty(provider.Scheduled);
    }

    [Fact]
    public void PostProcessAddsTheSdkReferenceAndConfigOnceHoweverOftenItRuns()
    {
        var folder = Path.Combine(Path.GetTempPath(), "uwp-" + Guid.NewGuid().ToString("N")) + Path.DirectorySeparatorChar;
        Directory.CreateDirectory(folder);
        File.WriteAllText(folder + "App.csproj", "<Project xmlns=\"http://schemas.microsoft.com/developer/msbuild/2003\"><ItemGroup /></Project>");
        var postProcess = new PostProcess(new PostProcess.Settings { CSharpProjectPath = folder, CSharpProjectName = "App.csproj" });

        for (int run = 0; run < 2; run++)
        {
            postProcess.IncludeRequiredAdvertisingSDKInProject();
            postProcess.CreateAdMediatorConfigAndIncludeInProject("the-id", "the-name");
        }

        var project = XDocument.Load(folder + "App.csproj");
        Assert.Single(project.Descendants(), e => e.Name.LocalName == "SDKReference");
        Assert.Single(project.Descendants(), e => e.Name.LocalName == "Content" && (string)e.Attribute("Include") == "AdMediator.config");
        var config = File.ReadAllText(folder + "AdMediator.config");
        Assert.Contains("the-id", config);
        Assert.Contains("the-name", config);
    }
}
