/*
 * Declares a banner ad's public surface: construction from app and unit ids, size limits and
 * alignment, Show and Hide calls, and events for initialization, ad events, show and hide.
 * AdEventArgs carries an event's type, name and message to OnAdEvent handlers. Show, Hide and both
 * constructors have empty bodies, so nothing here raises any event.
 */
using System;

namespace SYBEFEN.Ads.Plugin.UniversalWin10
{
    public class BannerAd
    {
        public event Action<BannerAd> OnAdInitialized;
        public event Action<BannerAd.AdEventArgs> OnAdEvent;
        public event Action OnAdShow;
        public event Action OnAdHide;

        public BannerAd() { }
        public BannerAd(string appId, string adUnitId, int maxWidth, int maxHeight, HorizontalAlignment hAlign, VerticalAlignment vAlign)
        {
        }

        public void Show()
        {

        }

        public void Hide()
        {

        }

        public class AdEventArgs
        {
            /// <summary>
            /// Stores the three arguments unchanged, so a null name or message stays null.
            /// </summary>
            public AdEventArgs(AdEventType type, string eventName, string eventMessage)
            {
                Type = type;
                EventName = eventName;
                Message = eventMessage;
            }
            public AdEventType Type { get; set; }
            public string EventName { get; set; }
            public string Message { get; set; }

            public enum AdEventType
            {
                AdControlRefreshed,
                AdControlError,
            }
        }
    }

    public enum VerticalAlignment
    {
        Top,
        Center,
        Bottom,
        Stretch
    }

    public enum HorizontalAlignment
    {
        Left,
        Center,
        Right,
        Stretch
    }
}
