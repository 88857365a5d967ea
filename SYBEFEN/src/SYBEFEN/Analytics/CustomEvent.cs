/*
 * A custom (design) event: only its ID.
 */
namespace SYBEFEN.Analytics {
	public class CustomEvent {
		public string ID { get; }

		public CustomEvent(string id) {
			ID = id;
		}
	}
}
