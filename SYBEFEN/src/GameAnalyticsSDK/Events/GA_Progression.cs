/*
 * Sends progression events through GA_Wrapper. Six public overloads cover one, two or three tiers,
 * each with or without a score, and all of them route into CreateEvent, which fills any missing
 * tier with null.
 */
namespace GameAnalyticsSDK.Events
{
    /// <summary>
    /// Send progression event to GameAnalytics
    /// </summary>
    public static class GA_Progression
    {
        /// <summary>
        /// Create a progression event.
        /// </summary>
        /// <param name='progressionStatus'>
        /// Progression status.
        /// </param>
        public static void NewEvent(GAProgressionStatus progressionStatus, string progression01)
        {
            // Tiers two and three and the score are passed as null, so this overload always takes
            // the call without a score.
            CreateEvent(progressionStatus, progression01, null, null, null);
        }

        /// <summary>
        /// Create a progression event.
        /// </summary>
        /// <param name='progressionStatus'>
        /// Progression status.
        /// </param>
        /// <param name='progression01'>
        /// Progression 01.
        /// Required, If progressionStatus is complete or fail,
        /// a score is then created on this tier.
        /// </param>
        /// <param name='progression02'>
        /// Progreession 02.
        /// Optional, If progressionStatus is complete or fail,
        /// a score is then created on this sub tier.
        /// </param>
        public static void NewEvent(GAProgressionStatus progressionStatus, string progression01, string progression02)
        {
            CreateEvent(progressionStatus, progression01, progression02, null, null);
        }

        /// <summary>
        /// Three-tier form with no score; callers may pass null for unused tiers, and CreateEvent
        /// forwards them unchanged.
        /// </summary>
        public static void NewEvent(GAProgressionStatus progressionStatus, string progression01, string progression02, string progression03)
        {
            CreateEvent(progressionStatus, progression01, progression02, progression03, null);
        }

        /// <summary>
        /// The score forms convert the int to int?, which steers CreateEvent to the wrapper's score
        /// call.
        /// </summary>
        public static void NewEvent(GAProgressionStatus progressionStatus, string progression01, int score)
        {
            CreateEvent(progressionStatus, progression01, null, null, score);
        }

        public static void NewEvent(GAProgressionStatus progressionStatus, string progression01, string progression02, int score)
        {
            CreateEvent(progressionStatus, progression01, progression02, null, score);
        }

        /// <summary>
        /// All three tiers plus a score, for example (Complete, "world1", "level2", "stage3", 120),
        /// reach AddProgressionEventWithScore unchanged.
        /// </summary>
        public static void NewEvent(GAProgressionStatus progressionStatus, string progression01, string progression02, string progression03, int score)
        {
            CreateEvent(progressionStatus, progression01, progression02, progression03, score);
        }

        private static void CreateEvent(GAProgressionStatus progressionStatus, string progression01, string progression02, string progression03, int? score)
        {
            // Any supplied score, including 0, selects AddProgressionEventWithScore; only the
            // overloads without a score parameter reach the plain call.
            if (score != null)
            {
                Wrapper.GA_Wrapper.AddProgressionEventWithScore(progressionStatus, progression01, progression02, progression03, score.Value);
            }
            else
            {
                Wrapper.GA_Wrapper.AddProgressionEvent(progressionStatus, progression01, progression02, progression03);
            }
        }
    }
}
