namespace SYBEFEN.IAPS
{
	/// <summary>
	/// Bought with real money through the platform market, by product id.
	/// </summary>
	public class PurchaseWithMarket : PurchaseType
	{
		public string ProductId { get; private set; }

		public PurchaseWithMarket(string productId)
		{
			ProductId = productId;
		}
	}
}
