/*
 * Decides which ad formats get preloaded and on which providers, and caches again after an ad
 * hides. The manager calls Initialize once its providers are registered. Initialize subscribes
 * OnAdEvent to provider events and, if the flag is set, requests caching for each available
 * format. CacheAds and OnAdEvent both lead into CacheAd, which filters by the allowed format list
 * and skips a provider that already holds a cached ad. The setters return the same instance, so
 * settings can be chained before Initialize runs.
 */
using System;
using System.Collections.Generic;
using System.Linq;

namespace SYBEFEN.Ads
{
    public class AdCacheSettings
    {
        private IAdManager adManager = null;

        /// <summary>
        /// Formats allowed to be cached, matched by exact runtime type. The list starts with four
        /// formats and SetCacheAdFormats replaces it wholesale.
        /// </summary>
        private List<BaseAdFormat> adFormatsToCache = new List<BaseAdFormat>()
        {
            new VideoAdFormat(),
            new ImageAdFormat(),
            new BannerAdFormat(),
            new OfferwallAdFormat(),
        };

        public void Initialize(IAdManager adManager)
        {
            this.adManager = adManager;
            // The manager passes the listener only to providers it already holds, so a provider
            // added later will not cache again after a hide.
            this.adManager.AddAdEventListener(OnAdEvent);

            // This flag is read only here, so it must be set before Initialize is called.
            if (CacheAdFormatsOnInitialization)
            {
                var adFormats = adManager.AvailableAdFormats;

                foreach (var adFormat in adFormats)
                    CacheAds(adManager.AvailableAdProviders, adFormat);
            }
        }

        public void CacheAds(IList<IAdProvider> adProviders, BaseAdFormat adFormat, bool cacheForAllProviders = false)
        {
            if (!ShouldCacheAdFormat(adFormat))
                return;

            // Without either flag, only the first provider is cached. For example, with providers
            // [A, B] and both flags false, only A caches, and SetPriority decides which provider
            // comes first.
            if (CacheAllAdProviders || cacheForAllProviders)
            {
                foreach (var adProvider in adProviders)
                    CacheAd(adProvider, adFormat);
            }
            else if (adProviders.Count > 0)
                CacheAd(adProviders[0], adFormat);
        }

        public bool CacheAllAdProviders { get; private set; }
        public bool CacheAfterHide { get; private set; }
        public bool CacheAdFormatsOnInitialization { get; private set; }

        public AdCacheSettings SetCacheAfterHide(bool cacheAfterHide)
        {
            CacheAfterHide = cacheAfterHide;
            return this;
        }

        public AdCacheSettings SetCacheAdFormatsOnInitialization(bool cacheAdFormatOnInitialization)
        {
            CacheAdFormatsOnInitialization = cacheAdFormatOnInitialization;
            return this;
        }

        public AdCacheSettings SetCacheAdFormats(params BaseAdFormat[] adFormats)
        {
            // This replaces the list rather than appending to it; calling it with no formats
            // leaves the list empty, so nothing gets cached.
            adFormatsToCache.Clear();
            adFormatsToCache.AddRange(adFormats);
            return this;
        }

        public AdCacheSettings SetCacheAllAdProviders(bool cacheAllAdProviders)
        {
            CacheAllAdProviders = cacheAllAdProviders;
            return this;
        }

        private void OnAdEvent(AdResponse adResponse)
        {
            bool didHide = adResponse.Type == AdResponse.AdResponseType.DidHide;

            // If we should cache after hide and did hide - cache again for the ad provider that hid the ad.
            if (CacheAfterHide && didHide)
            {
                var adProvider = adResponse.AdProvider;
                var adFormat = adResponse.AdFormat;

                CacheAd(adProvider, adFormat);
            }
        }

        private void CacheAd(IAdProvider adProvider, BaseAdFormat adFormat)
        {
            // The check is repeated here because OnAdEvent calls CacheAd directly and never passes
            // through CacheAds.
            if (!ShouldCacheAdFormat(adFormat))
                return;

            if (adProvider.HasCachedAd(adFormat)) // If the ad provider already has a cached ad. Then return.
                return;

            adProvider.OnCache(adFormat);
        }

        private bool ShouldCacheAdFormat(BaseAdFormat adFormat)
        {
            // Types are compared exactly, so a subclass of an allowed format does not match it.
            return adFormatsToCache.Any(x => x.GetType() == adFormat.GetType());
        }
    }
}
