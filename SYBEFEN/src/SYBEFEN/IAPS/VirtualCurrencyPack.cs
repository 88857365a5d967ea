namespace SYBEFEN.IAPS
{
	/// <summary>
	/// Buying it credits CurrencyAmount of the currency CurrencyItemId.
	/// </summary>
	public class VirtualCurrencyPack : VirtualItem
	{
		public int CurrencyAmount { get; private set; }
		public string CurrencyItemId { get; private set; }

		public VirtualCurrencyPack(string itemId, string name, string description, int currencyAmount, string currencyItemId, PurchaseType purchaseType) : base(itemId, purchaseType)
		{
			CurrencyAmount = currencyAmount;
			CurrencyItemId = currencyItemId;
		}
	}
}
