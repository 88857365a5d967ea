/*
 * The provider that serves ads in the editor. An ad of a format is cached at once; showing it
 * uses up the cached ad and opens the UnityEditorAdPopup, whose buttons report the ad as watched
 * to the end, clicked or closed early.
 */
using System;
using System.Collections.Generic;

namespace SYBEFEN.Ads
{
    public class UnityEditorAdProvider : BaseAdProvider<UnityEditorAdProviderSettings>
    {
        private HashSet<Type> cachedAdFormats = new HashSet<Type>();

        public override bool HasCachedAd(BaseAdFormat adFormat)
        {
            return cachedAdFormats.Contains(adFormat.GetType());
        }

        public override void OnCache(BaseAdFormat adFormat)
        {
            cachedAdFormats.Add(adFormat.GetType());
            Notify(new AdResponse.AdResponseBuilder(adFormat, AdResponse.AdResponseType.DidCache));
        }

        public override void OnHide(BaseAdFormat adFormat)
        {
        }

        public override void OnInitialize()
        {
        }

        public override void OnResetStates()
        {
            cachedAdFormats.Clear();
        }

        /// <summary>
        /// Watched to the end: DidHide, then DidFinish with DidComplete. Closed early: DidHide, then
        /// DidFinish without it. Clicked: DidClick.
        /// </summary>
        public override void OnShow(BaseAdFormat adFormat)
        {
            cachedAdFormats.Remove(adFormat.GetType());
            var popup = UnityEngine.Object.Instantiate(Settings.UnityEditorAd);
            Notify(new AdResponse.AdResponseBuilder(adFormat, AdResponse.AdResponseType.DidShow));

            popup.Show(didComplete =>
            {
                Notify(new AdResponse.AdResponseBuilder(adFormat, AdResponse.AdResponseType.DidHide));
                Notify(new AdResponse.AdResponseBuilder(adFormat, AdResponse.AdResponseType.DidFinish).SetDidComplete(didComplete));
            },
            () => Notify(new AdResponse.AdResponseBuilder(adFormat, AdResponse.AdResponseType.DidClick).SetDidClick(true)));
        }
    }
}
