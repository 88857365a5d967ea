namespace SYBEFEN.IAPS
{
	/// <summary>
	/// A good: its balance changes raise StoreManager.OnGoodBalanceChanged.
	/// </summary>
	public abstract class VirtualGood : VirtualItem
	{
		protected VirtualGood(string itemId, PurchaseType purchaseType) : base(itemId, purchaseType)
		{
		}
	}
}
