/*
 * Two values, Source and Sink, naming which way a resource flows.
 */
namespace SYBEFEN.Analytics {
	public enum ResourceFlow {
		Source,
		Sink
	}
}
