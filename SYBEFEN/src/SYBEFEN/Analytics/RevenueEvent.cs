/*
 * A revenue (business) event: the currency, the price in that currency, the item's category and ID.
 */
namespace SYBEFEN.Analytics {
	public class RevenueEvent {
		public string Currency { get; }
		public int Price { get; }
		public string Category { get; }
		public string ID { get; }
	}
}
