/*
 * xUnit tests that drive a StoreManager built over SoomlaStoreProvider with ValranorStoreAssets,
 * checking balance events, purchase results and balances. The constructor gives each test a fresh
 * directory through Host.Reset and a new store, and Dispose clears SoomlaStore.Paid and deletes
 * that directory. Purchase callbacks fire only once Host.Tick advances a frame, so tests buy first
 * and tick afterwards.
 */
using System;
using System.Collections.Generic;
using System.IO;
using Soomla.Store;
using SYBEFEN.IAPS;
using UnityEngine;
using Xunit;

// The store as EconomyManager sets it up: StoreManager over SoomlaStoreProvider with ValranorStoreAssets.
public class StoreTests : IDisposable
{
    const string Energy = ValranorStoreAssets.CURRENCY_ENERGY_ITEM_ID;
    const string Groove = ValranorStoreAssets.CURRENCY_GROOVE_ITEM_ID;
    const string Present = ValranorStoreAssets.PRESENT_ITEM_ID;
    const string StarterPack = ValranorStoreAssets.STARTER_PACK_1_ITEM_ID;

    /// <summary>
    /// A new name for each test instance, handed to Host.Reset and deleted in Dispose.
    /// </summary>
    readonly string dir = Path.Combine(Path.GetTempPath(), "store_" + Guid.NewGuid().ToString("N"));
    /// <summary>
    /// Every balance event is appended as "kind id balance added" in the order it is raised, which
    /// lets a test compare the whole sequence.
    /// </summary>
    readonly List<string> changes = new List<string>();
    StoreManager store;

    public StoreTests()
    {
        Host.Reset(dir);
        store = NewStore();
    }

    public void Dispose()
    {
        // Paid is static and would otherwise carry a paid market purchase into the next test.
        SoomlaStore.Paid = false;
        if (Directory.Exists(dir))
            Directory.Delete(dir, true);
    }

    StoreManager NewStore()
    {
        var s = new StoreManager(new SoomlaStoreProvider());
        s.OnCurrencyBalanceChanged += (id, balance, added) => changes.Add($"currency {id} {balance} {added}");
        s.OnGoodBalanceChanged += (id, balance, added) => changes.Add($"good {id} {balance} {added}");
        var initialized = false;
        s.Initialize(new ValranorStoreAssets(), () => initialized = true);
        // The Initialize callback has to have run before Initialize returns, or this assertion
        // fails.
        Assert.True(initialized);
        return s;
    }

    // Buys, checks nothing answers before the next frame, runs one frame and returns the answer.
    PurchaseResult Buy(string itemId)
    {
        PurchaseResult? result = null;
        store.Buy(itemId, (r, id) => { Assert.Equal(itemId, id); result = r; });
        Assert.Null(result);
        // A single 1/60 s frame is enough to deliver the answer; if none arrived, result.Value
        // throws.
        Host.Tick(1 / 60f);
        return result.Value;
    }

    [Fact]
    public void GiveAndTake_RaiseTheBalanceEvents()
    {
        store.GiveItem(Energy, 5);
        store.GiveItem(Present, 1);
        store.TakeItem(Energy, 2);

        Assert.Equal(3, store.GetItemBalance(Energy));
        Assert.Equal(1, store.GetItemBalance(Present));
        // Each event carries the new balance and the signed change, so taking 2 from 5 reads "3
        // -2".
        Assert.Equal(new[] { $"currency {Energy} 5 5", $"good {Present} 1 1", $"currency {Energy} 3 -2" }, changes);
    }

    [Fact]
    public void MarketPack_Paid_CreditsItsAmountOfItsCurrency()
    {
        SoomlaStore.Paid = true;

        Assert.Equal(PurchaseResult.Success, Buy(ValranorStoreAssets.GROOVE_PACK_2_ITEM_ID));
        Assert.Equal(ValranorStoreAssets.GROOVE_PACK_2_CURRENCY_AMOUNT, store.GetItemBalance(Groove));
        Assert.Equal(0, store.GetItemBalance(ValranorStoreAssets.GROOVE_PACK_2_ITEM_ID));
    }

    [Fact]
    public void VirtualPrice_InsufficientBalance_ThenDebitsAndCredits()
    {
        // 99998 is one short; after adding 1, buying Present leaves Energy at 0, so its price is
        // 99999.
        store.GiveItem(Energy, 99998);
        Assert.False(store.CanAfford(Present));
        Assert.Equal(PurchaseResult.InsufficientBalance, Buy(Present));
        Assert.Equal(0, store.GetItemBalance(Present));

        store.GiveItem(Energy, 1);
        Assert.True(store.CanAfford(Present));
        Assert.Equal(PurchaseResult.OK, Buy(Present));
        Assert.Equal(0, store.GetItemBalance(Energy));
        Assert.Equal(1, store.GetItemBalance(Present));
    }

    [Fact]
    public void LifetimeGood_BoughtTwice_AlreadyOwned_AndNotCharged()
    {
        // Enough for two purchases, but the refused second one is not charged, leaving 99999.
        store.GiveItem(Energy, 2 * 99999);

        Assert.Equal(PurchaseResult.OK, Buy(StarterPack));
        Assert.Equal(PurchaseResult.AlreadyOwnsLifetimeVirtualGood, Buy(StarterPack));
        Assert.Equal(1, store.GetItemBalance(StarterPack));
        Assert.Equal(99999, store.GetItemBalance(Energy));
    }

    [Fact]
    public void BuyWhileOnePending_AnotherPurchaseInProgress_AndAnUnknownId_ItemIdNotFound()
    {
        store.GiveItem(Energy, 99999);
        var results = new List<(PurchaseResult, string)>();
        store.Buy(Present, (r, id) => results.Add((r, id)));
        // Issued before the tick, while the Present purchase is still pending.
        store.Buy(StarterPack, (r, id) => results.Add((r, id)));
        Host.Tick(1 / 60f);

        Assert.Equal(new[] { (PurchaseResult.OK, Present), (PurchaseResult.AnotherPurchaseInProgress, StarterPack) }, results);
        Assert.Equal(0, store.GetItemBalance(StarterPack));
        Assert.Equal(PurchaseResult.ItemIdNotFound, Buy("no.such.item"));
    }
}
