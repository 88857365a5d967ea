namespace SYBEFEN.IAPS
{
	/// <summary>
	/// How a purchase ended. OK and Success are one result under two names: EconomyManager waits for
	/// Success and SimpleTest for OK from the same successful purchase.
	/// </summary>
	public enum PurchaseResult
	{
		Success,
		OK = Success,
		UserCancelled,
		NotEnoughCurrency,
		InsufficientBalance,
		ItemIdNotFound,
		AnotherPurchaseInProgress,
		AlreadyOwnsLifetimeVirtualGood
	}
}
