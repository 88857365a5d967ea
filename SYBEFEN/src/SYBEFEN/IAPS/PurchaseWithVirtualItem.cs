namespace SYBEFEN.IAPS
{
	/// <summary>
	/// Priced at an amount of a virtual currency, which the purchase debits.
	/// </summary>
	public class PurchaseWithVirtualItem : PurchaseType
	{
		public string TargetItemId { get; private set; }
		public int Amount { get; private set; }

		public PurchaseWithVirtualItem(string targetItemId, int amount)
		{
			TargetItemId = targetItemId;
			Amount = amount;
		}
	}
}
