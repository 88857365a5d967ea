/*
 * Serves video, image (interstitial) and banner ads through the Heyzap SDK, started with the
 * settings' publisher id; the banner shows at the settings' position.
 */
using System;
using Heyzap;

namespace SYBEFEN.Ads
{
    public class HeyzapAdProvider : BaseAdProvider<HeyzapAdProviderSettings>
    {
        /// <summary>
        /// The ad format of each HZAdType, by its value.
        /// </summary>
        private static readonly BaseAdFormat[] adFormats = { new VideoAdFormat(), new ImageAdFormat(), new BannerAdFormat() };

        /// <summary>
        /// GetAdType turns the format into its Heyzap type, so the SDK is asked about availability
        /// per type.
        /// </summary>
        public override bool HasCachedAd(BaseAdFormat adFormat)
        {
            return HeyzapAds.IsAvailable(GetAdType(adFormat));
        }

        /// <summary>
        /// Caching is left to the SDK, so this class never sends DidCache.
        /// </summary>
        public override void OnCache(BaseAdFormat adFormat) {}

        /// <summary>
        /// Only a banner is hidden here; for every other format this does nothing.
        /// </summary>
        public override void OnHide(BaseAdFormat adFormat)
        {
            if (adFormat is BannerAdFormat)
                HeyzapAds.HideBanner();
        }

        public override void OnInitialize()
        {
            // The SDK's HZAdType value indexes adFormats, so each response carries the shared
            // format instance for that type.
            HeyzapAds.OnAdShown += adType => Notify(new AdResponse.AdResponseBuilder(adFormats[(int)adType], AdResponse.AdResponseType.DidShow));
            HeyzapAds.OnAdHidden += (adType, didComplete) =>
            {
                // DidHide is sent before DidFinish, and the one-shot finish listener only fires on
                // DidFinish. So every listener has already heard DidHide before the show's
                // callback runs.
                Notify(new AdResponse.AdResponseBuilder(adFormats[(int)adType], AdResponse.AdResponseType.DidHide));
                Notify(new AdResponse.AdResponseBuilder(adFormats[(int)adType], AdResponse.AdResponseType.DidFinish).SetDidComplete(didComplete));
            };
            // The publisher id comes from the Settings that UnityAdSettings set when it made this
            // provider, so Settings must be set before OnInitialize runs.
            HeyzapAds.Start(Settings.PublisherId);
        }

        public override void OnResetStates() {}

        public override void OnShow(BaseAdFormat adFormat)
        {
            // Settings.Position is cast straight to HZBannerPosition, so its numeric value has to
            // match that enum.
            if (adFormat is BannerAdFormat)
                HeyzapAds.ShowBanner((HZBannerPosition)Settings.Position);
            else
                HeyzapAds.Show(GetAdType(adFormat));
        }

        private static HZAdType GetAdType(BaseAdFormat adFormat)
        {
            // FindIndex compares runtime types, so any VideoAdFormat maps to index 0, which is
            // HZAdType value 0. A format type that is not listed gives -1, which is cast
            // unchanged.
            return (HZAdType)Array.FindIndex(adFormats, x => x.GetType() == adFormat.GetType());
        }
    }
}
