/*
 * The status of a ProgressionEvent: a level or tutorial step started, completed or failed.
 */
namespace SYBEFEN.Analytics {
	public enum ProgressionStatus {
		Start,
		Complete,
		Fail
	}
}
