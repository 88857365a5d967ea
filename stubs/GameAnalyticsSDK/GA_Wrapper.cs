// Stands in for the GameAnalytics SDK's native wrapper: instead of sending, prints each event on one line.
using System;

namespace GameAnalyticsSDK.Wrapper
{
    public static class GA_Wrapper
    {
        public static void AddDesignEvent(string eventID)
        {
            Print("design " + eventID);
        }

        public static void AddDesignEvent(string eventID, float eventValue)
        {
            Print("design " + eventID + " " + eventValue);
        }

        public static void AddProgressionEvent(GAProgressionStatus progressionStatus, string progression01, string progression02, string progression03)
        {
            Print("progression " + progressionStatus + " " + Tiers(progression01, progression02, progression03));
        }

        public static void AddProgressionEventWithScore(GAProgressionStatus progressionStatus, string progression01, string progression02, string progression03, int score)
        {
            Print("progression " + progressionStatus + " " + Tiers(progression01, progression02, progression03) + " score " + score);
        }

        public static void AddBusinessEvent(string currency, int amount, string itemType, string itemId, string cartType)
        {
            Print("business " + currency + " " + amount + " " + itemType + " " + itemId + " " + cartType);
        }

        public static void AddBusinessEventWithReceipt(string currency, int amount, string itemType, string itemId, string cartType, string receipt, string store, string signature)
        {
            // The receipt and signature are dropped here and only the store name is printed, while
            // the SDK's wrapper passes the receipt on with the event.
            Print("business " + currency + " " + amount + " " + itemType + " " + itemId + " " + cartType + " receipt from " + store);
        }

        public static void AddResourceEvent(GAResourceFlowType flowType, string currency, float amount, string itemType, string itemId)
        {
            Print("resource " + flowType + " " + currency + " " + amount + " " + itemType + " " + itemId);
        }

        public static void AddErrorEvent(GAErrorSeverity severity, string message)
        {
            Print("error " + severity + " " + message);
        }

        private static string Tiers(string progression01, string progression02, string progression03)
        {
            return string.Join(":", progression01, progression02, progression03).TrimEnd(':');
        }

        private static void Print(string line)
        {
            Console.WriteLine("GameAnalytics: " + line);
        }
    }
}
