/*
 * Contract for each ad network adapter. The manager drives it through OnInitialize, OnCache,
 * OnShow and OnHide, calls HasCachedAd to pick a provider for showing, and reads its settings for
 * platform support and offered formats.
 */
using System;

namespace SYBEFEN.Ads
{
    public interface IAdProvider
    {
        void Notify(AdResponse.AdResponseBuilder adResponseBuilder);
        void OnInitialize();
        void OnResetStates();
        void OnCache(BaseAdFormat adFormat);
        void OnShow(BaseAdFormat adFormat);
        void OnHide(BaseAdFormat adFormat);
        bool HasCachedAd(BaseAdFormat adFormat);
        void SetOnAdFinishedListener(Action<AdResponse> onAdFinished);
        void AddAdEventListener(Action<AdResponse> onAdEvent);
        void RemoveAdEventListener(Action<AdResponse> callback);
        void ClearAdEventListeners();
        T GetAdProviderSettings<T>() where T: IAdProviderSettings;
    }
}
