/*
 * A progression event: its status and an ID of up to three parts separated by ':'.
 */
namespace SYBEFEN.Analytics {
	public class ProgressionEvent {
		public ProgressionStatus Status { get; }
		public string ID { get; }

		public ProgressionEvent(ProgressionStatus status, string id) {
			Status = status;
			ID = id;
		}
	}
}
