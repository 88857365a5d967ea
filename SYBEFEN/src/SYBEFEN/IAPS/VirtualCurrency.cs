namespace SYBEFEN.IAPS
{
	/// <summary>
	/// A currency: its balance changes raise StoreManager.OnCurrencyBalanceChanged.
	/// </summary>
	public class VirtualCurrency : VirtualItem
	{
		public VirtualCurrency(string itemId, string name, string description) : base(itemId, null)
		{
		}
	}
}
