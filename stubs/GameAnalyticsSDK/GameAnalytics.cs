// Stands in for the GameAnalytics SDK's GameAnalytics class: each New*Event goes through the SDK's GA_* event classes.
using GameAnalyticsSDK.Events;

namespace GameAnalyticsSDK
{
    public static class GameAnalytics
    {
        public static void NewDesignEvent(string eventName)
        {
            GA_Design.NewEvent(eventName);
        }

        public static void NewProgressionEvent(GAProgressionStatus progressionStatus, string progression01, string progression02, string progression03)
        {
            GA_Progression.NewEvent(progressionStatus, progression01, progression02, progression03);
        }

        public static void NewBusinessEvent(string currency, int amount, string itemType, string itemId, string cartType)
        {
            GA_Business.NewEvent(currency, amount, itemType, itemId, cartType);
        }

        public static void NewResourceEvent(GAResourceFlowType flowType, string currency, float amount, string itemType, string itemId)
        {
            GA_Resource.NewEvent(flowType, currency, amount, itemType, itemId);
        }
    }
}
