namespace SYBEFEN.IAPS
{
	/// <summary>
	/// A good that counts up with every purchase.
	/// </summary>
	public class SingleUseVG : VirtualGood
	{
		public SingleUseVG(string itemId, string name, string description, PurchaseType purchaseType) : base(itemId, purchaseType)
		{
		}
	}
}
