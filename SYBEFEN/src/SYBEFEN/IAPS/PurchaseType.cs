namespace SYBEFEN.IAPS
{
	/// <summary>
	/// The price of a currency pack or a good: real money (PurchaseWithMarket) or an amount of a
	/// virtual currency (PurchaseWithVirtualItem).
	/// </summary>
	public abstract class PurchaseType
	{
	}
}
