/*
 * The base of every ad provider. It keeps the ad event listeners and the one-shot listener that
 * AdManager.Show sets; Notify stamps this provider on a response and hands it to both. The
 * settings are given by UnityAdSettings when it makes the provider.
 */
using System;
using System.Collections.Generic;

namespace SYBEFEN.Ads
{
    public abstract class BaseAdProvider<T> : IAdProvider where T : AdProviderSettings
    {
        internal T Settings;

        private Action<AdResponse> onAdFinished;
        private List<Action<AdResponse>> adEventListeners = new List<Action<AdResponse>>();

        public abstract bool HasCachedAd(BaseAdFormat adFormat);
        public abstract void OnCache(BaseAdFormat adFormat);
        public abstract void OnHide(BaseAdFormat adFormat);
        public abstract void OnInitialize();
        public abstract void OnResetStates();
        public abstract void OnShow(BaseAdFormat adFormat);

        /// <summary>
        /// The listeners hear every response; the one-shot listener hears only the DidFinish of the
        /// shown ad and is then dropped.
        /// </summary>
        public void Notify(AdResponse.AdResponseBuilder adResponseBuilder)
        {
            var adResponse = adResponseBuilder.SetAdProvider(this).Build();

            // A copy, since a listener may remove itself (the ad tests do on their verdict).
            foreach (var adEventListener in adEventListeners.ToArray())
                adEventListener(adResponse);

            if (adResponse.Type == AdResponse.AdResponseType.DidFinish && onAdFinished != null)
            {
                var onFinished = onAdFinished;
                onAdFinished = null;
                onFinished(adResponse);
            }
        }

        public void SetOnAdFinishedListener(Action<AdResponse> onAdFinished)
        {
            this.onAdFinished = onAdFinished;
        }

        public void AddAdEventListener(Action<AdResponse> onAdEvent)
        {
            adEventListeners.Add(onAdEvent);
        }

        public void RemoveAdEventListener(Action<AdResponse> callback)
        {
            adEventListeners.Remove(callback);
        }

        public void ClearAdEventListeners()
        {
            adEventListeners.Clear();
        }

        public TS GetAdProviderSettings<TS>() where TS : IAdProviderSettings
        {
            return (TS)(IAdProviderSettings)Settings;
        }
    }
}
