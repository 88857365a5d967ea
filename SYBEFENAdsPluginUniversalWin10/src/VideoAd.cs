/*
 * Declares a video ad built from app and unit ids, with CacheAd, Show, an IsAvailable check and
 * events for show, cancel, completion, availability and error text.
 */
using System;

namespace SYBEFEN.Ads.Plugin.UniversalWin10
{
    public class VideoAd
    {
        public event Action OnAdShow;
        public event Action OnAdCancelled;
        public event Action OnAdCompleted;
        public event Action OnAdAvailable;
        public event Action<string> OnAdError;

        public VideoAd(string appId, string adUnitId)
        {
        }

        public void CacheAd()
        {

        }

        public void Show()
        {
        }

        /// <summary>
        /// Returns false in every case, and CacheAd and Show have empty bodies that raise no event.
        /// </summary>
        public bool IsAvailable()
        {
            return false;
        }
    }
}
