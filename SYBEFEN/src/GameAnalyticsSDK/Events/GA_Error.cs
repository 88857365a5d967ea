/*
 * Sends error events by passing the severity and message unchanged through a private helper to
 * GA_Wrapper.AddErrorEvent, without checking the message here.
 */
namespace GameAnalyticsSDK.Events
{
    /// <summary>
    /// Send error event to GameAnalytics
    /// </summary>
    public static class GA_Error
    {
        /// <summary>
        /// Create an error event.
        /// </summary>
        /// <param name='severity'>
        /// Severity of the event to be sent.
        /// </param>
        /// <param name='message'>
        /// A short string representing the error.
        /// </param>
        public static void NewEvent (GAErrorSeverity severity, string message)
        {
            CreateNewEvent (severity, message);
        }

        private static void CreateNewEvent (GAErrorSeverity severity, string message)
        {
            Wrapper.GA_Wrapper.AddErrorEvent (severity, message);
        }
    }
}
