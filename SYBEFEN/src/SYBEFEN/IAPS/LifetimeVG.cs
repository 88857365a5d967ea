namespace SYBEFEN.IAPS
{
	/// <summary>
	/// A good owned once: buying it again gives AlreadyOwnsLifetimeVirtualGood.
	/// </summary>
	public class LifetimeVG : VirtualGood
	{
		public LifetimeVG(string itemId, string name, string description, PurchaseType purchaseType) : base(itemId, purchaseType)
		{
		}
	}
}
