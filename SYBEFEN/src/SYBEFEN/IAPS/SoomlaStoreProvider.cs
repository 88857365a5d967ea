using Soomla;
using Soomla.Store;

namespace SYBEFEN.IAPS
{
	/// <summary>
	/// The store's link to Soomla: balances are kept in Soomla's KeyValueStorage, market purchases go
	/// through Soomla's billing.
	/// </summary>
	public class SoomlaStoreProvider
	{
		private const string BALANCE_KEY_PREFIX = "balance.";

		public int GetBalance(string itemId)
		{
			string value = KeyValueStorage.GetValue(BALANCE_KEY_PREFIX + itemId);
			return value == null ? 0 : int.Parse(value);
		}

		public void SetBalance(string itemId, int balance)
		{
			KeyValueStorage.SetValue(BALANCE_KEY_PREFIX + itemId, balance.ToString());
		}

		/// <summary>
		/// True when the market purchase was paid.
		/// </summary>
		public bool BuyMarketItem(string productId)
		{
			return SoomlaStore.BuyMarketItem(productId);
		}
	}
}
