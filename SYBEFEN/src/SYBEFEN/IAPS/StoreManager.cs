using System;
using System.Collections;
using System.Collections.Generic;

namespace SYBEFEN.IAPS
{
	/// <summary>
	/// The store: balances of the catalogue's currencies and goods (read and changed at once) and
	/// purchases, which answer on a later frame, one at a time.
	/// </summary>
	public class StoreManager
	{
		/// <summary>
		/// (itemId, balance, amountAdded) after a currency's balance changed.
		/// </summary>
		public event Action<string, int, int> OnCurrencyBalanceChanged;
		/// <summary>
		/// (itemId, balance, amountAdded) after a good's balance changed.
		/// </summary>
		public event Action<string, int, int> OnGoodBalanceChanged;

		private readonly SoomlaStoreProvider storeProvider;
		private readonly Dictionary<string, VirtualItem> items = new Dictionary<string, VirtualItem>();
		private bool purchaseInProgress;

		public StoreManager(SoomlaStoreProvider storeProvider)
		{
			this.storeProvider = storeProvider;
		}

		public void Initialize(BaseStoreAssetsConvertable storeAssets, Action onInitialized)
		{
			foreach (VirtualItem item in storeAssets.GetCurrencies())
			{
				items[item.ItemId] = item;
			}
			foreach (VirtualItem item in storeAssets.GetCurrencyPacks())
			{
				items[item.ItemId] = item;
			}
			foreach (VirtualItem item in storeAssets.GetGoods())
			{
				items[item.ItemId] = item;
			}

			onInitialized();
		}

		public int GetItemBalance(string itemId)
		{
			return storeProvider.GetBalance(itemId);
		}

		public void GiveItem(string itemId, int amount)
		{
			ChangeBalance(itemId, amount);
		}

		public void TakeItem(string itemId, int amount)
		{
			ChangeBalance(itemId, -amount);
		}

		public bool CanAfford(string itemId)
		{
			PurchaseWithVirtualItem price = (PurchaseWithVirtualItem)items[itemId].PurchaseType;
			return GetItemBalance(price.TargetItemId) >= price.Amount;
		}

		/// <summary>
		/// Answers onPurchased(result, itemId) on a later frame; a Buy while another is pending answers
		/// AnotherPurchaseInProgress and leaves the pending one alone.
		/// </summary>
		public void Buy(string itemId, Action<PurchaseResult, string> onPurchased)
		{
			if (purchaseInProgress)
			{
				OnNextFrame(() => onPurchased(PurchaseResult.AnotherPurchaseInProgress, itemId));
				return;
			}

			purchaseInProgress = true;
			OnNextFrame(() =>
			{
				PurchaseResult result = Purchase(itemId);
				purchaseInProgress = false;
				onPurchased(result, itemId);
			});
		}

		private PurchaseResult Purchase(string itemId)
		{
			VirtualItem item;
			if (!items.TryGetValue(itemId, out item) || item.PurchaseType == null)
			{
				return PurchaseResult.ItemIdNotFound;
			}

			if (item is LifetimeVG && GetItemBalance(itemId) > 0)
			{
				return PurchaseResult.AlreadyOwnsLifetimeVirtualGood;
			}

			PurchaseWithVirtualItem price = item.PurchaseType as PurchaseWithVirtualItem;
			if (price != null)
			{
				if (GetItemBalance(price.TargetItemId) < price.Amount)
				{
					return PurchaseResult.InsufficientBalance;
				}

				TakeItem(price.TargetItemId, price.Amount);
			}
			else if (!storeProvider.BuyMarketItem(((PurchaseWithMarket)item.PurchaseType).ProductId))
			{
				return PurchaseResult.UserCancelled;
			}

			VirtualCurrencyPack pack = item as VirtualCurrencyPack;
			if (pack != null)
			{
				GiveItem(pack.CurrencyItemId, pack.CurrencyAmount);
			}
			else
			{
				GiveItem(itemId, 1);
			}

			return PurchaseResult.OK;
		}

		private void ChangeBalance(string itemId, int amount)
		{
			int previous = GetItemBalance(itemId);
			int balance = Math.Max(0, previous + amount);
			storeProvider.SetBalance(itemId, balance);

			VirtualItem item;
			items.TryGetValue(itemId, out item);
			Action<string, int, int> balanceChanged = item is VirtualCurrency ? OnCurrencyBalanceChanged : OnGoodBalanceChanged;
			if (balanceChanged != null)
			{
				balanceChanged(itemId, balance, balance - previous);
			}
		}

		/// <summary>
		/// Runs action once, on the next frame.
		/// </summary>
		private static void OnNextFrame(Action action)
		{
			CoroutineRunner.StartCoroutine(RunNextFrame(action));
		}

		private static IEnumerator RunNextFrame(Action action)
		{
			yield return null;
			action();
		}
	}
}
