namespace SYBEFEN.IAPS
{
	/// <summary>
	/// An entry of the catalogue: its id and its price (none for a currency, which is not bought).
	/// </summary>
	public abstract class VirtualItem
	{
		public string ItemId { get; private set; }
		public PurchaseType PurchaseType { get; private set; }

		protected VirtualItem(string itemId, PurchaseType purchaseType)
		{
			ItemId = itemId;
			PurchaseType = purchaseType;
		}
	}
}
