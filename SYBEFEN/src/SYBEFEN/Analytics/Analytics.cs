/*
 * The static front of the analytics events: posts each event to the game's service,
 * GameAnalyticsService.
 */
namespace SYBEFEN.Analytics {
	public static class Analytics {
		private static readonly IAnalyticsService service = new GameAnalyticsService();

		public static void PostCustomEvent(string eventId) => service.Post(new CustomEvent(eventId));

		public static void Post(ProgressionEvent evnt) => service.Post(evnt);

		public static void Post(ResourceEvent evnt) => service.Post(evnt);
	}
}
