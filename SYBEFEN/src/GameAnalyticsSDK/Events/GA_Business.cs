/*
 * Static entry points for purchase events that forward straight to GA_Wrapper, either with a
 * Google Play receipt and signature or with no receipt data.
 */
using GameAnalyticsSDK.Wrapper;

namespace GameAnalyticsSDK.Events
{
    /// <summary>
    /// Send business events to GameAnalytics
    /// </summary>
    public static class GA_Business
    {
        /// <summary>
        /// Init Android in app purchase event
        /// </summary>
        public static void NewEventGooglePlay(string currency, int amount, string itemType, string itemId, string cartType, string receipt, string signature)
        {
            // The store name is fixed to "google_play" for every receipt sent through this method.
            GA_Wrapper.AddBusinessEventWithReceipt(currency, amount, itemType, itemId, cartType, receipt, "google_play", signature);
        }

        /// <summary>
        /// Init business event
        /// </summary>
        public static void NewEvent(string currency, int amount, string itemType, string itemId, string cartType)
        {
            GA_Wrapper.AddBusinessEvent(currency, amount, itemType, itemId, cartType);
        }
    }
}
