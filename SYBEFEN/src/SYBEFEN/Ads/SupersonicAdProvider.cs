/*
 * Serves video, image (interstitial) and offerwall ads through the Supersonic SDK, started with the
 * settings' key, unique user id and client-side callback flag.
 */
using System;

namespace SYBEFEN.Ads
{
    public class SupersonicAdProvider : BaseAdProvider<SupersonicAdProviderSettings>
    {
        /// <summary>
        /// The ad format of each SupersonicAdType, by its value.
        /// </summary>
        private static readonly BaseAdFormat[] adFormats = { new VideoAdFormat(), new ImageAdFormat(), new OfferwallAdFormat() };

        public override bool HasCachedAd(BaseAdFormat adFormat)
        {
            return Supersonic.IsAvailable(GetAdType(adFormat));
        }

        public override void OnCache(BaseAdFormat adFormat) {}

        public override void OnHide(BaseAdFormat adFormat) {}

        public override void OnInitialize()
        {
            Supersonic.OnAdOpened += adType => Notify(new AdResponse.AdResponseBuilder(adFormats[(int)adType], AdResponse.AdResponseType.DidShow));
            Supersonic.OnAdClosed += (adType, didComplete) =>
            {
                Notify(new AdResponse.AdResponseBuilder(adFormats[(int)adType], AdResponse.AdResponseType.DidHide));
                Notify(new AdResponse.AdResponseBuilder(adFormats[(int)adType], AdResponse.AdResponseType.DidFinish).SetDidComplete(didComplete));
            };
            Supersonic.Start(Settings.OsSpecifics.Key, Settings.UniqueUserId, Settings.UseClientSideCallback);
        }

        public override void OnResetStates() {}

        public override void OnShow(BaseAdFormat adFormat)
        {
            Supersonic.Show(GetAdType(adFormat));
        }

        private static SupersonicAdType GetAdType(BaseAdFormat adFormat)
        {
            return (SupersonicAdType)Array.FindIndex(adFormats, x => x.GetType() == adFormat.GetType());
        }
    }
}
