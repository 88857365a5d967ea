/*
 * Forwards resource events unchanged to GA_Wrapper.AddResourceEvent, passing the flow type,
 * currency, fractional amount, item type and item id.
 */
namespace GameAnalyticsSDK.Events
{
    /// <summary>
    /// Send resource event to GameAnalytics
    /// </summary>
    public static class GA_Resource
    {
        /// <summary>
        /// Create a resource event.
        /// </summary>
        public static void NewEvent (GAResourceFlowType flowType, string currency, float amount, string itemType, string itemId)
        {
            Wrapper.GA_Wrapper.AddResourceEvent (flowType, currency, amount, itemType, itemId);
        }
    }
}
