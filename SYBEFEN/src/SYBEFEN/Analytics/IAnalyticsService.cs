/*
 * A backend that analytics events are posted to, one Post overload per event type.
 */
namespace SYBEFEN.Analytics {
	public interface IAnalyticsService {
		void Post(CustomEvent evnt);
		void Post(ProgressionEvent evnt);
		void Post(ResourceEvent evnt);
	}
}
