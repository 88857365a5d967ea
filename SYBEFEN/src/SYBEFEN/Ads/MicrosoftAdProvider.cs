/*
 * Serves Windows 10 video and banner ads through the UWP plugin's VideoAd and BannerAd, made with
 * the ids, banner size and alignment of MicrosoftAdProviderSettings. A banner needs no caching;
 * showing or hiding it ends with DidFinish, as the Microsoft tests wait for.
 */
using SYBEFEN.Ads.Plugin.UniversalWin10;

namespace SYBEFEN.Ads
{
    public class MicrosoftAdProvider : BaseAdProvider<MicrosoftAdProviderSettings>
    {
        /// <summary>
        /// These two instances are stamped on every response, so listeners always see the same
        /// format objects.
        /// </summary>
        private VideoAdFormat videoAdFormat = new VideoAdFormat();
        private BannerAdFormat bannerAdFormat = new BannerAdFormat();
        /// <summary>
        /// Both ads stay null until OnInitialize runs. HasCachedAd for video, OnCache, OnShow and
        /// OnHide all use them, so OnInitialize has to run first.
        /// </summary>
        private VideoAd videoAd;
        private BannerAd bannerAd;

        public override bool HasCachedAd(BaseAdFormat adFormat)
        {
            // A banner always counts as cached; only the video asks the plugin.
            return adFormat is BannerAdFormat || videoAd.IsAvailable();
        }

        public override void OnCache(BaseAdFormat adFormat)
        {
            // Only video is cached. A request for a banner does nothing.
            if (adFormat is VideoAdFormat)
                videoAd.CacheAd();
        }

        public override void OnHide(BaseAdFormat adFormat)
        {
            if (adFormat is BannerAdFormat)
                bannerAd.Hide();
        }

        public override void OnInitialize()
        {
            videoAd = new VideoAd(Settings.VideoAppId, Settings.VideoAdUnitId);
            videoAd.OnAdAvailable += () => Notify(new AdResponse.AdResponseBuilder(videoAdFormat, AdResponse.AdResponseType.DidCache));
            // A cache error is reported as DidFailToCache, with the plugin's message and DidFail
            // set.
            videoAd.OnAdError += message => Notify(new AdResponse.AdResponseBuilder(videoAdFormat, AdResponse.AdResponseType.DidFailToCache).SetMessage(message).SetDidFail(true));
            videoAd.OnAdShow += () => Notify(new AdResponse.AdResponseBuilder(videoAdFormat, AdResponse.AdResponseType.DidShow));
            // Completed and cancelled differ only in the didComplete value that NotifyEnded puts
            // on DidFinish.
            videoAd.OnAdCompleted += () => NotifyEnded(videoAdFormat, AdResponse.AdResponseType.DidHide, true);
            videoAd.OnAdCancelled += () => NotifyEnded(videoAdFormat, AdResponse.AdResponseType.DidHide, false);

            var size = Settings.Size;
            // The banner is made once, with the settings' size and alignments passed as they are.
            bannerAd = new BannerAd(Settings.BannerAppId, Settings.BannerAdUnitId, size.Width, size.Height, Settings.HorizontalAlignment, Settings.VerticalAlignment);
            // The DidFinish sent when the banner is shown clears the one-shot listener. So the
            // later DidFinish from hiding it reaches only the ongoing listeners.
            bannerAd.OnAdShow += () => NotifyEnded(bannerAdFormat, AdResponse.AdResponseType.DidShow, false);
            bannerAd.OnAdHide += () => NotifyEnded(bannerAdFormat, AdResponse.AdResponseType.DidHide, false);
        }

        public override void OnResetStates() {}

        public override void OnShow(BaseAdFormat adFormat)
        {
            // Every format that is not a banner goes to videoAd, including an image format.
            if (adFormat is BannerAdFormat)
                bannerAd.Show();
            else
                videoAd.Show();
        }

        /// <summary>
        /// The given type is always posted first and DidFinish second. For example, a cancelled
        /// video gives DidHide, then DidFinish with didComplete false.
        /// </summary>
        private void NotifyEnded(BaseAdFormat adFormat, AdResponse.AdResponseType type, bool didComplete)
        {
            Notify(new AdResponse.AdResponseBuilder(adFormat, type));
            Notify(new AdResponse.AdResponseBuilder(adFormat, AdResponse.AdResponseType.DidFinish).SetDidComplete(didComplete));
        }
    }
}
