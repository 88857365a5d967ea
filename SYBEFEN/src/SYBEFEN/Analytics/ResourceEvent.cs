/*
 * A resource event: whether the currency was gained (Source) or spent (Sink), how much, and the
 * category and ID of what it was gained or spent for.
 */
namespace SYBEFEN.Analytics {
	public class ResourceEvent {
		public ResourceFlow Flow { get; }
		public string Currency { get; }
		public float Amount { get; }
		public string Category { get; }
		public string ID { get; }

		public ResourceEvent(ResourceFlow flow, string currency, float amount, string category, string id) {
			Flow = flow;
			Currency = currency;
			Amount = amount;
			Category = category;
			ID = id;
		}
	}
}
