/*
 * Defines the store catalogue: three virtual currencies, three currency packs bought through the
 * platform market, and five goods. Every entry is keyed by one of the id constants below. Each
 * override builds a new array on every call. A market purchase uses the same id as its item, so
 * that id must match the product set up in the store.
 */
#pragma warning disable 649
using SYBEFEN.IAPS;
using UnityEngine;

public class ValranorStoreAssets : BaseStoreAssetsConvertable
{
	/// <summary>
	/// Currency ids are what packs and in-game prices refer to when crediting or charging a
	/// balance.
	/// </summary>
	public const string CURRENCY_ENERGY_ITEM_ID = "se.sybefen.valranor.currency_energy";
	public const string CURRENCY_GROOVE_ITEM_ID = "se.sybefen.valranor.currency_groove";
	public const string CURRENCY_CANDY_ITEM_ID = "se.sybefen.valranor.currency_candy";
	public const string PAYWALL_1_ITEM_ID = "se.sybefen.valranor.paywall_1";
	public const string ENERGY_UNLIMITED_ITEM_ID = "se.sybefen.valranor.energy_unlimited";
	public const string ENERGY_PACK_1_ITEM_ID = "se.sybefen.valranor.energy_pack_1";
	public const string GROOVE_PACK_1_ITEM_ID = "se.sybefen.valranor.groove_pack_1";
	public const string GROOVE_PACK_2_ITEM_ID = "se.sybefen.valranor.groove_pack_2";
	public const string SPECIAL_OFFER_1_ITEM_ID = "se.sybefen.valranor.energy_and_groove_pack";
	public const string PRESENT_ITEM_ID = "se.sybefen.valranor.present";
	public const string STARTER_PACK_1_ITEM_ID = "se.sybefen.valranor.starter_pack_1";

	/// <summary>
	/// The starter pack and special offer amounts sit beside the pack sizes, but no entry in this
	/// class reads them: EconomyManager credits them itself.
	/// </summary>
	public const int STARTER_PACK_1_ENERGY_CURRENCY_AMOUNT = 5;
	public const int STARTER_PACK_1_GROOVE_CURRENCY_AMOUNT = 5;
	public const int STARTER_PACK_1_PRESENT_CURRENCY_AMOUNT = 1;

	public const int ENERGY_PACK_1_CURRENCY_AMOUNT = 10;

	public const int GROOVE_PACK_1_CURRENCY_AMOUNT = 10;
	public const int GROOVE_PACK_2_CURRENCY_AMOUNT = 45;

	public const int SPECIAL_OFFER_1_ENERGY_AMOUNT = 10;
	public const int SPECIAL_OFFER_1_GROOVE_AMOUNT = 10;

	public override VirtualCurrency[] GetCurrencies()
	{
		return new VirtualCurrency[] {
			new VirtualCurrency(CURRENCY_ENERGY_ITEM_ID, "Energy currency", "A currency which is based on Energy."),
			new VirtualCurrency(CURRENCY_GROOVE_ITEM_ID, "Groove currency", "A currency which is based on Groove."),
			new VirtualCurrency(CURRENCY_CANDY_ITEM_ID, "Candy currency", "A currency which is based on Candy."),
		};
	}

	public override VirtualCurrencyPack[] GetCurrencyPacks()
	{
		// Each pack credits its amount constant to the named currency. For example, Groove Pack 2
		// adds 45 groove where Groove Pack 1 adds 10.
		return new VirtualCurrencyPack[] {
			new VirtualCurrencyPack(ENERGY_PACK_1_ITEM_ID, "Energy Pack 1", "A pack with (X) amount of Energy.", ENERGY_PACK_1_CURRENCY_AMOUNT, CURRENCY_ENERGY_ITEM_ID, new PurchaseWithMarket(ENERGY_PACK_1_ITEM_ID)),
			new VirtualCurrencyPack(GROOVE_PACK_1_ITEM_ID, "Groove Pack 1", "A pack with (X) amount of Groove.", GROOVE_PACK_1_CURRENCY_AMOUNT, CURRENCY_GROOVE_ITEM_ID, new PurchaseWithMarket(GROOVE_PACK_1_ITEM_ID)),
			new VirtualCurrencyPack(GROOVE_PACK_2_ITEM_ID, "Groove Pack 2", "A pack with (X+Y) amount of Groove.", GROOVE_PACK_2_CURRENCY_AMOUNT, CURRENCY_GROOVE_ITEM_ID, new PurchaseWithMarket(GROOVE_PACK_2_ITEM_ID)),

		};
	}

	public override VirtualGood[] GetGoods()
	{
		// The present and the starter pack are priced at 99999 energy currency. Unlimited energy
		// and the paywall unlock, like the energy and groove offer, are bought through the market under
		// their own ids.
		return new VirtualGood[] {
			new SingleUseVG(PRESENT_ITEM_ID, "An awesome Present!", "A present filled with fun!", new PurchaseWithVirtualItem(CURRENCY_ENERGY_ITEM_ID, 99999)),
			new LifetimeVG(ENERGY_UNLIMITED_ITEM_ID, "Unlimited Energy", "An IAP which grants the buyer unlimited energy.", new PurchaseWithMarket(ENERGY_UNLIMITED_ITEM_ID)),
			new LifetimeVG(STARTER_PACK_1_ITEM_ID, "Starter pack", "Starter pack with goodies", new PurchaseWithVirtualItem(CURRENCY_ENERGY_ITEM_ID, 99999)),
			new LifetimeVG(PAYWALL_1_ITEM_ID, "Unlock the Rest", "Sneak past the wall to continue Beating the Bullies!", new PurchaseWithMarket(PAYWALL_1_ITEM_ID)),
			new SingleUseVG(SPECIAL_OFFER_1_ITEM_ID, "Energy and Groove", "A pack with Energy and Groove.", new PurchaseWithMarket(SPECIAL_OFFER_1_ITEM_ID)),
		};
	}

	public override int GetVersion()
	{
		return 1;
	}
}
