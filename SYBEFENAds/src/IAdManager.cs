using System;
using System.Collections.Generic;
using System.Linq;

namespace SYBEFEN.Ads
{
    /// <summary>
    /// Interface for AdManager.
    /// </summary>
    public interface IAdManager
    {
        /// <summary>
        /// Initializes all ad formats that the ad providers is settings supports.
        /// </summary>
        /// <param name="adProviders">The ad providers to initialize.</param>
        void Init(List<IAdProvider> adProviders);

        /// <summary>
        /// Shows an ad.
        /// </summary>
        /// <typeparam name="T">The ad format you want to use.</typeparam>
        void Show<T>() where T : BaseAdFormat, new();

        /// <summary>
        /// Shows an ad.
        /// </summary>
        /// <typeparam name="T">The ad format you want to use.</typeparam>
        /// <param name="onAdDidFinish">A callback for when the ad was finished loading.</param>
        void Show<T>(Action<AdResponse> onAdDidFinish) where T : BaseAdFormat, new();

        /// <summary>
        /// Caches an ad.
        /// </summary>
        /// <param name="cacheForAllProviders">Set to true cache for all added ad providers.</param>
        /// <typeparam name="T">The ad format you want to use.</typeparam>
        void Cache<T>(bool cacheForAllProviders) where T : BaseAdFormat;

        /// <summary>
        /// Returns true if there's a cached ad.
        /// </summary>
        bool IsCached<T>() where T : BaseAdFormat, new();

        /// <summary>
        /// Hides an ad format from an ad provider.
        /// </summary>
        /// <typeparam name="T">The ad provider you want to use.</typeparam>
        /// <typeparam name="K">The ad format you want to use.</typeparam>
        void Hide<T, K>() where T : IAdProvider where K : BaseAdFormat;

        /// <summary>
        /// Sets the priority for an ad provider. We can use this to make sure an ad provider has the highest priority for being displayed.
        /// </summary>
        /// <typeparam name="T">The ad provider you want to use.</typeparam>
        /// <param name="priorityIndex">The new index of the ad provider; it is clamped to the range of added ad providers.</param>
        void SetPriority<T>(int priorityIndex) where T : IAdProvider;

        /// <summary>
        /// Adds an ad event listener.
        /// </summary>
        /// <param name="callback">The callback you want to listen to.</param>
        void AddAdEventListener(Action<AdResponse> callback);

        /// <summary>
        /// Removes an ad event listener.
        /// </summary>
        /// <param name="callback">The callback you want to remove.</param>
        void RemoveAdEventListener(Action<AdResponse> callback);

        /// <summary>
        /// Clears all ad event listeners.
        /// </summary>
        void ClearAdEventListeners();

        /// <summary>
        /// Sets the ad cache settings.
        /// </summary>
        /// <param name="adCacheSettings">The ad cache settings.</param>
        void SetAdCacheSettings(AdCacheSettings adCacheSettings);

        /// <summary>
        /// Available Ad Providers.
        /// </summary>
        IList<IAdProvider> AvailableAdProviders { get; }

        /// <summary>
        /// Available Ad Formats.
        /// </summary>
        IList<BaseAdFormat> AvailableAdFormats { get; }
    }
}
