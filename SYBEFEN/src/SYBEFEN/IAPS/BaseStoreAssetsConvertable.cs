namespace SYBEFEN.IAPS
{
	/// <summary>
	/// A store catalogue, handed to StoreManager.Initialize.
	/// </summary>
	public abstract class BaseStoreAssetsConvertable
	{
		public abstract VirtualCurrency[] GetCurrencies();
		public abstract VirtualCurrencyPack[] GetCurrencyPacks();
		public abstract VirtualGood[] GetGoods();
		public abstract int GetVersion();
	}
}
