/*
 * Connects the Vungle SDK to the plugin's provider base class. Initialization passes the three
 * per-OS keys from VungleAdProviderSettings to Vungle.init, and the availability check asks Vungle
 * directly. OnShow starts playback with an empty options dictionary and then subscribes three SDK
 * events. Each handler turns an SDK callback into AdResponse notifications built around the single
 * VideoAdFormat field and hands them to RunOnAppThread as a callback. The finish handler builds
 * them in a fixed order: clicked, hidden, completed.
 */
using System;
using System.Collections.Generic;
using UnityEngine;

namespace SYBEFEN.Ads
{
    public class VungleAdProvider : BaseAdProvider<VungleAdProviderSettings>
    {
        /// <summary>
        /// Every response is built with this instance, never with the format argument of the
        /// overrides, whose parameter of the same name hides this field; listeners therefore always
        /// see a VideoAdFormat.
        /// </summary>
        VideoAdFormat adFormat = new VideoAdFormat();

        public VungleAdProvider() { }
		
        public override bool HasCachedAd(BaseAdFormat adFormat) 
        {
            // The requested format is ignored: the answer comes only from Vungle's own
            // availability check.
            return Vungle.isAdvertAvailable();
        }

        public override void OnCache(BaseAdFormat adFormat) {}

        public override void OnHide(BaseAdFormat adFormat) 
        {
        }

        public override void OnInitialize() 
        {
            VungleAdProviderSettings settings = GetAdProviderSettings<VungleAdProviderSettings>();
            // The keys are passed by position in Android, iOS, Windows order; the settings' Key
            // property is not used here.
            Vungle.init(settings.OsSpecifics.androidKey,settings.OsSpecifics.iOSKey,settings.OsSpecifics.windowsKey);
        }

        public override void OnResetStates() 
        {
        }

        public override void OnShow(BaseAdFormat adFormat) 
        {
            Vungle.playAdWithOptions(new Dictionary<string, object>());
            // Playback is requested before the handlers are attached. Each show drops the
            // subscriptions of the one before, so every event is handled once.
            Vungle.adPlayableEvent -= Vungle_adPlayableEvent;
            Vungle.onAdStartedEvent -= Vungle_onAdStartedEvent;
            Vungle.onAdFinishedEvent -= Vungle_onAdFinishedEvent;
            Vungle.adPlayableEvent += Vungle_adPlayableEvent;
            Vungle.onAdStartedEvent += Vungle_onAdStartedEvent;
            Vungle.onAdFinishedEvent += Vungle_onAdFinishedEvent;
        }

        /// <summary>
        /// The call-to-action flag from the SDK goes onto both the clicked and the completed
        /// response, and only the completed one also carries IsCompletedView.
        /// </summary>
        private void Vungle_onAdFinishedEvent(AdFinishedEventArgs args)
        {
            RunOnAppThread(() =>
            {
                // A DidClick response is built on every finish, even with no click;
                // SetDidClick records whether a click really happened.
                Notify(new AdResponse.AdResponseBuilder(adFormat, AdResponse.AdResponseType.DidClick)
                   .SetDidClick(args.WasCallToActionClicked));

                Notify(new AdResponse.AdResponseBuilder(adFormat, AdResponse.AdResponseType.DidHide));
				
                Notify(new AdResponse.AdResponseBuilder(adFormat, AdResponse.AdResponseType.DidFinish)
                    .SetDidClick(args.WasCallToActionClicked)
                    .SetDidComplete(args.IsCompletedView));
            });
        }

        private void Vungle_onAdStartedEvent()
        {
            RunOnAppThread(() =>
            {
                Notify(new AdResponse.AdResponseBuilder(adFormat, AdResponse.AdResponseType.DidShow));
            });
        }

        /// <summary>
        /// The bool argument is never read, so any playable event, true or false, is reported as a
        /// successful load.
        /// </summary>
        private void Vungle_adPlayableEvent(bool arg) {

            RunOnAppThread(() =>
            {
                Notify(new AdResponse.AdResponseBuilder(adFormat, AdResponse.AdResponseType.DidCache));
            });
        }
        private void RunOnAppThread(Action action)
        {
            // The SDK raises its events on the game's thread, so the action runs at once.
            action();
        }

    }
}
