using System;
using System.Collections.Generic;
using System.Diagnostics;
using System.Linq;

namespace SYBEFEN.Ads
{
    public class AdManager : IAdManager
    {
        /// <summary>
        /// Available Ad Providers.
        /// </summary>
        public IList<IAdProvider> AvailableAdProviders { get { return availableAdProviders.AsReadOnly(); } }

        /// <summary>
        /// Available Ad Formats.
        /// </summary>
        public IList<BaseAdFormat> AvailableAdFormats { get { return availableAdFormats.AsReadOnly(); } }

        private List<IAdProvider> availableAdProviders = new List<IAdProvider>();
        private List<BaseAdFormat> availableAdFormats = new List<BaseAdFormat>();
        private AdCacheSettings adCacheSettings = new AdCacheSettings();

        /// <summary>
        /// Initializes all ad formats that the ad providers is settings supports.
        /// </summary>
        /// <param name="adProviders">The ad providers to initialize.</param>
        public void Init(List<IAdProvider> adProviders)
        {
            for (int i = 0; i < adProviders.Count; i++)
            {
                var adProvider = adProviders[i];
                var adSettings = adProvider.GetAdProviderSettings<IAdProviderSettings>();

                if (adSettings != null)
                {
                    if (adSettings.IsSupportedPlatform) // If current platform is supported by settings.
                    {
                        InternalInitialize(adProvider);
                        adProvider.OnInitialize(); // Triggers OnInitialized if ad provider supports that event.
                    }
                    else
                        Debug.WriteLine("AdProvider '" + adProvider.GetType() + "' is not supported on this platform.");
                }
                else
                    throw new InvalidOperationException("AdProvider '" + adProvider.GetType() + "' is missing AdSettings (settings is null)! Make sure AdSettings is correctly configured.");
            }

            adCacheSettings.Initialize(this);
        }

        /// <summary>
        /// Shows an ad.
        /// </summary>
        /// <typeparam name="T">The ad format you want to use.</typeparam>
        public void Show<T>() where T : BaseAdFormat, new()
        {
            Show<T>(null);
        }

        /// <summary>
        /// Shows an ad.
        /// </summary>
        /// <typeparam name="T">The ad format you want to use.</typeparam>
        /// <param name="onAdDidFinish">A callback for when the ad was finished loading.</param>
        public void Show<T>(Action<AdResponse> onAdDidFinish) where T : BaseAdFormat, new()
        {
            ValidateAdFormatExists<T>();

            var adProvider = GetAdProviderWithCachedAdFormat<T>();

            if (adProvider != null)
            {
                adProvider.SetOnAdFinishedListener(onAdDidFinish);
                adProvider.OnShow(GetAdFormat<T>());
            }
            else
            {
                var adResponse = new AdResponse.AdResponseBuilder(AdResponse.AdResponseType.DidFailToShow)
                    .SetAdFormat(GetAdFormat<T>())
                    .SetMessage("There's is no ad cached. Make sure to cache before showing an ad!")
                    .Build();

                onAdDidFinish?.Invoke(adResponse);
            }
        }

        /// <summary>
        /// Caches an ad.
        /// </summary>
        /// <param name="cacheForAllProviders">Set to true cache for all added ad providers.</param>
        /// <typeparam name="T">The ad format you want to use.</typeparam>
        public void Cache<T>(bool cacheForAllProviders) where T : BaseAdFormat
        {
            ValidateAdFormatExists<T>();
            adCacheSettings.CacheAds(availableAdProviders, GetAdFormat<T>(), cacheForAllProviders);
        }

        /// <summary>
        /// Returns true if there's a cached ad.
        /// </summary>
        public bool IsCached<T>() where T : BaseAdFormat, new()
        {
            return GetAdProviderWithCachedAdFormat<T>() != null;
        }

        /// <summary>
        /// Hides an ad format from an ad provider.
        /// </summary>
        /// <typeparam name="T">The ad provider you want to use.</typeparam>
        /// <typeparam name="K">The ad format you want to use.</typeparam>
        public void Hide<T, K>() where T : IAdProvider where K : BaseAdFormat
        {
            ValidateAdProviderExists<T>();

            GetAdProvider<T>().OnHide(GetAdFormat<K>());
        }

        /// <summary>
        /// Sets the priority for an ad provider. We can use this to make sure an ad provider has the highest priority for being displayed.
        /// </summary>
        /// <typeparam name="T">The ad provider you want to use.</typeparam>
        /// <param name="priorityIndex">The new index of the ad provider; it is clamped to the range of added ad providers.</param>
        public void SetPriority<T>(int priorityIndex) where T : IAdProvider
        {
            int clampedIndex = Math.Min(Math.Max(priorityIndex, 0), availableAdProviders.Count - 1);
            availableAdProviders.Move<T>(clampedIndex);
        }

        /// <summary>
        /// Adds an ad event listener.
        /// </summary>
        /// <param name="callback">The callback you want to listen to.</param>
        public void AddAdEventListener(Action<AdResponse> callback)
        {
            foreach (var adProvider in availableAdProviders)
                adProvider.AddAdEventListener(callback);
        }

        /// <summary>
        /// Removes an ad event listener.
        /// </summary>
        /// <param name="callback">The callback you want to remove.</param>
        public void RemoveAdEventListener(Action<AdResponse> callback)
        {
            foreach (var adProvider in availableAdProviders)
                adProvider.RemoveAdEventListener(callback);
        }

        /// <summary>
        /// Clears all ad event listeners.
        /// </summary>
        public void ClearAdEventListeners()
        {
            foreach (var adProvider in availableAdProviders)
                adProvider.ClearAdEventListeners();
        }

        /// <summary>
        /// Sets the ad cache settings.
        /// </summary>
        /// <param name="adCacheSettings">The ad cache settings.</param>
        public void SetAdCacheSettings(AdCacheSettings adCacheSettings)
        {
            this.adCacheSettings = adCacheSettings;
        }

        private void InternalInitialize(IAdProvider adProvider)
        {
            AddAvailableAdFormats(adProvider);
            AddAvailableAdProvider(adProvider);
        }

        private bool HasAdProvider<T>() where T : IAdProvider
        {
            return GetAdProvider<T>() != null;
        }

        private IAdProvider GetAdProvider<T>() where T : IAdProvider
        {
            return availableAdProviders.OfType<T>().FirstOrDefault();
        }

        private bool HasAdFormat<T>() where T : BaseAdFormat
        {
            return GetAdFormat<T>() != null;
        }

        private BaseAdFormat GetAdFormat<T>() where T : BaseAdFormat
        {
            return availableAdFormats.OfType<T>().FirstOrDefault();
        }

        private void AddAvailableAdFormats(IAdProvider adProvider)
        {
            var adFormats = adProvider.GetAdProviderSettings<IAdProviderSettings>().GetAvailableAdFormats();

            foreach (var adFormat in adFormats)
            {
                bool anyEqual = availableAdFormats.Any(x => x.GetType().Equals(adFormat.GetType()));

                if (!anyEqual)
                    availableAdFormats.Add(adFormat);
            }
        }

        private void AddAvailableAdProvider(IAdProvider adProvider)
        {
            if (availableAdProviders.Contains(adProvider) || availableAdProviders.Any(x => x.GetType().Equals(adProvider.GetType())))
                throw new InvalidOperationException(adProvider.GetType().Name + " has already been initialized. Make sure to only initialize an ad provider once.");

            availableAdProviders.Add(adProvider);
        }

        private List<IAdProvider> GetAdProvidersWithAdFormat<T>() where T : BaseAdFormat
        {
            List<IAdProvider> response = new List<IAdProvider>();
            IAdProviderSettings settings;
            bool anyEquals;

            foreach (var adProvider in availableAdProviders)
            {
                settings = adProvider.GetAdProviderSettings<IAdProviderSettings>();

                foreach (var adFormat in settings.GetAvailableAdFormats())
                {
                    anyEquals = response.Any(x => x.GetType().Equals(adProvider.GetType()));

                    if (adFormat is T && !anyEquals)
                        response.Add(adProvider);
                }
            }

            return response;
        }

        private IAdProvider GetAdProviderWithCachedAdFormat<T>() where T : BaseAdFormat, new()
        {
            var adProviders = GetAdProvidersWithAdFormat<T>();

            foreach (var adProvider in adProviders)
            {
                // Return the first 'ad provider' that has the cached ad format.
                if (adProvider.HasCachedAd(new T()))
                    return adProvider;
            }

            return null;
        }

        private void ValidateAdFormatExists<T>() where T : BaseAdFormat
        {
            if (!HasAdFormat<T>())
                throw new InvalidOperationException("Can't make use of '" + typeof(T).Name + "' because that ad format hasn't been added.");
        }

        private void ValidateAdProviderExists<T>() where T : IAdProvider
        {
            if (!HasAdProvider<T>())
                throw new InvalidOperationException("Can't make use of '" + typeof(T).Name + "' because that ad provider hasn't been added.");
        }
    }
}
