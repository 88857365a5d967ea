/*
 * Sends design events through GA_Wrapper. Both public overloads lead into one private method,
 * whose nullable value decides between the wrapper's call with a value and its call without one.
 */
using GameAnalyticsSDK.Wrapper;

namespace GameAnalyticsSDK.Events
{
    /// <summary>
    /// Send design event to GameAnalytics
    /// </summary>
    public static class GA_Design
    {
        /// <summary>
        /// Create a design event with eventName and eventValue.
        /// </summary>
        /// <param name='eventName'>
        /// Event name.
        /// </param>
        /// <param name='eventValue'>
        /// Event value.
        /// </param>
        public static void NewEvent(string eventName, float eventValue)
        {
            CreateNewEvent(eventName, eventValue);
        }

        /// <summary>
        /// Create a design event with an id.
        /// </summary>
        /// <param name='eventName'>
        /// Event name.
        /// </param>
        public static void NewEvent(string eventName)
        {
            CreateNewEvent(eventName, null);
        }

        private static void CreateNewEvent(string eventName, float? eventValue)
        {
            // Only a missing value takes the no-value path; an explicit 0f is still sent as a
            // value, so NewEvent("x", 0f) differs from NewEvent("x").
            if (eventValue != null)
            {
                GA_Wrapper.AddDesignEvent(eventName, eventValue.Value);
            }
            else
            {
                GA_Wrapper.AddDesignEvent(eventName);
            }
        }
    }
}
