/*
 * Runs a chain of store checks at startup and draws each result as a green or red text label, and
 * also offers single store actions that only log their outcome. Start purges stored data, hooks
 * balance-change events to three text fields, initializes the StoreManager with the
 * TestStoreAssets catalogue, then starts the chain. Each test takes a callback and calls it once
 * its own label is drawn, so the next test starts only after the previous purchase reports. The
 * checks depend on each other: the prices of 70, 50 and 110 and the balances left by earlier steps
 * decide which result each later step expects.
 */
using System;
using UnityEngine;
using SYBEFEN.IAPS;
using UnityEngine.UI;
using Soomla;

public class SimpleTest : MonoBehaviour
{

    /// <summary>
    /// Rewritten with the currency balance whenever the store reports a currency change.
    /// </summary>
    public Text currencyText;
    /// <summary>
    /// Rewritten by the good-balance handler and by the manual buy actions below.
    /// </summary>
    public Text singleUseVGCountText;
    public Text lifetimeVGCountText;

    /// <summary>
    /// Built in a field initializer with the Soomla provider, so every store call in this class
    /// goes through this one manager. Start calls Initialize on it before the tests run.
    /// </summary>
    private StoreManager storeManager = new StoreManager(new SoomlaStoreProvider());


    /// <summary>
    /// The purge runs first so balances and owned lifetime goods from earlier runs do not carry
    /// over. The lifetime checks compare against an absolute count of 1, so an already-owned good
    /// would fail them. Handlers are attached before Initialize so that balance changes made during
    /// the tests reach the labels. RunAllTests is called as soon as Initialize returns, not from
    /// its completion callback.
    /// </summary>
    void Start()
    {
        //Purging
        KeyValueStorage.Purge();

        //Subscribe to OnCurrencyBalanceChanged
        storeManager.OnCurrencyBalanceChanged += (string itemId, int balance, int amountAdded) =>
        {
            // Shows the balance passed in by the event rather than a fresh lookup.
            currencyText.text = ("Currency: " + balance);
        };

        //Subscribe to OnGoodBalanceChanged
        storeManager.OnGoodBalanceChanged += (string itemId, int balance, int amountAdded) =>
        {
            // Only the two labelled goods are shown, so the weapon or any other good changes
            // nothing here. The count is read back from the manager instead of being taken from
            // the event's balance argument.
            if (itemId == TestStoreAssets.SINGLE_USE_VG_ITEM_ID)
            {
                singleUseVGCountText.text = "SingleUseVG: " + storeManager.GetItemBalance(itemId);
            }
            else if (itemId == TestStoreAssets.LIFETIME_VG_ITEM_ID)
            {
                lifetimeVGCountText.text = "LifetimeVG: " + storeManager.GetItemBalance(itemId);
            }
        };

        //init store
        storeManager.Initialize(new TestStoreAssets(), () =>
        {
            // Only logs; the test chain does not wait for this callback.
            Debug.Log("StoreManager is now initialized");
        });

        RunAllTests();
    }

    /// <summary>
    /// Nests each test in the previous one's callback so that purchases run strictly one after
    /// another. Traced from a balance of 200 after the grant: two single-use buys at 70 each leave
    /// 60, so the third must fail for lack of funds. The lifetime good at 50 leaves 10, and a
    /// second buy of it must report it already owned. The currency pack then adds 100, giving 110,
    /// and the weapon at 110 spends exactly that.
    /// </summary>
    private void RunAllTests()
    {
        GiveItem_GiveCoins_CoinsShouldBeRecieved(200, () =>
        {
            BuyItem_BuySomeItem_ItemShouldNotBeFound(() =>
            {
                BuyItem_BuySingleUseVG_ItemCountShouldBe1More(() =>
                {
                    BuyItem_BuySingleUseVG_ItemCountShouldBe2More(() =>
                   {
                       BuyItem_BuySingleUseVG_InsufficientFundsErrorExptected(() =>
                       {
                           BuyItem_BuyLifetimeVG_ItemCountShouldBe1(() =>
                           {
                               BuyItem_BuyLifetimeVG_PurchaseResultShouldSayAlreadyOwnedItem(()=> 
                               {
                                   BuyMarketItem_BuyCurrencyPack_ShowIAPDialogRecieveCoins(() =>
                                   {
                                       BuyItem_BuyLifetimeVGWeapon_SuccessfullyPurchaseLifetimeVGWeapon(() =>
                                       {

                                       });
                                   });
                               });
                           });
                       });
                   });
                });
                // Started next to the single-use chain rather than after it, so its purchase is
                // issued while the first single-use purchase above may still be pending.
                BuyItem_BuySomeItem_ErrorExpectedAnotherPurchaseInProgress(() =>
                {

                });
            });
        });

    }
    /// <summary>
    /// Reads the balance, calls GiveItem, and checks the balance right after the call returns. It
    /// passes only when the balance rose by exactly amount. With 200, the label name ends in 200.
    /// The callback runs at once because nothing here waits on the store.
    /// </summary>
    private void GiveItem_GiveCoins_CoinsShouldBeRecieved(int amount, Action callback)
    {
        var currentAm = storeManager.GetItemBalance(TestStoreAssets.CURRENCY_ITEM_ID);
        storeManager.GiveItem(TestStoreAssets.CURRENCY_ITEM_ID, amount);
        CreateTestText("GiveItem_GiveCoins_CoinsShouldBeRecieved" + amount, storeManager.GetItemBalance(TestStoreAssets.CURRENCY_ITEM_ID) == (currentAm + amount));
        callback();
    }
    /// <summary>
    /// Captures the count before buying. In the purchase callback it passes only on an OK result
    /// with the count one higher. From 200 coins this buy costs 70 and leaves 130.
    /// </summary>
    private void BuyItem_BuySingleUseVG_ItemCountShouldBe1More(Action callback)
    {
        var current = storeManager.GetItemBalance(TestStoreAssets.SINGLE_USE_VG_ITEM_ID);
        var count = 1;
        storeManager.Buy(TestStoreAssets.SINGLE_USE_VG_ITEM_ID, (pResult, itemId) =>
       {
           var check = (pResult == PurchaseResult.OK) && (storeManager.GetItemBalance(itemId) == current + count);
           CreateTestText(pResult + ":BuyItem_BuySingleUseVG_ItemCountShouldBe1More", check);
           callback();
       });
    }
    /// <summary>
    /// Runs second in the chain and applies the same OK-and-one-more check. It spends another 70
    /// coins, leaving 60.
    /// </summary>
    private void BuyItem_BuySingleUseVG_ItemCountShouldBe2More(Action callback)
    {
        var current = storeManager.GetItemBalance(TestStoreAssets.SINGLE_USE_VG_ITEM_ID);
        var count = 1;
        storeManager.Buy(TestStoreAssets.SINGLE_USE_VG_ITEM_ID, (pResult, itemId) =>
        {
            var check = (pResult == PurchaseResult.OK) && (storeManager.GetItemBalance(itemId) == current + count);
            CreateTestText(pResult + ":BuyItem_BuySingleUseVG_ItemCountShouldBe2More", check);
            callback();
        });
    }
    /// <summary>
    /// Runs with 60 coins left against a price of 70. It passes only when the store reports
    /// InsufficientBalance and the good's count is unchanged.
    /// </summary>
    private void BuyItem_BuySingleUseVG_InsufficientFundsErrorExptected(Action callback)
    {
        var current = storeManager.GetItemBalance(TestStoreAssets.SINGLE_USE_VG_ITEM_ID);
        storeManager.Buy(TestStoreAssets.SINGLE_USE_VG_ITEM_ID, (pResult, itemId) =>
        {
            var check = (pResult == PurchaseResult.InsufficientBalance) && (storeManager.GetItemBalance(itemId) == current);
            CreateTestText(pResult + ":BuyItem_BuySingleUseVG_InsufficientFundsErrorExptected", check);
            callback();
        });
    }
    /// <summary>
    /// Buys an id that TestStoreAssets does not define and passes only on ItemIdNotFound; the item
    /// id in the callback is ignored.
    /// </summary>
    private void BuyItem_BuySomeItem_ItemShouldNotBeFound(Action callback)
    {
        var itemId = "testing.some.item";
        storeManager.Buy(itemId, (pResult, iId) =>
        {
            var check = (pResult == PurchaseResult.ItemIdNotFound);
            CreateTestText(pResult + ":BuyItem_BuySomeItem_ItemShouldNotBeFound", check);
            callback();
        });
    }
    /// <summary>
    /// Buy the 'TestStoreAssets.SINGLE_USE_VG_ITEM_ID' item; whilst its being bought buy it agian;  the second attepmt should return an error
    /// </summary>
    /// <param name="callback"></param>
    private void BuyItem_BuySomeItem_ErrorExpectedAnotherPurchaseInProgress(Action callback)
    {
        //Attempt buy twice, so it freezes, the second attempt should return a result 'PurchaseResult.AnotherPurchaseInProgress'
        storeManager.Buy(TestStoreAssets.SINGLE_USE_VG_ITEM_ID, (pResult, itemId) =>
        {
            var check = (pResult == PurchaseResult.AnotherPurchaseInProgress);
            CreateTestText(pResult + ":BuyItem_BuySomeItem_ErrorExpectedAnotherPurchaseInProgress", check);
            callback();
        });
    }
    /// <summary>
    /// Passes on OK with a count of exactly 1, whatever the count was before. The price of 50
    /// leaves 10 coins.
    /// </summary>
    private void BuyItem_BuyLifetimeVG_ItemCountShouldBe1(Action callback)
    {
        var c = storeManager.GetItemBalance(TestStoreAssets.LIFETIME_VG_ITEM_ID);
        var count = 1;
        storeManager.Buy(TestStoreAssets.LIFETIME_VG_ITEM_ID, (pResult, itemId) =>
        {
            var check = (pResult == PurchaseResult.OK) && (storeManager.GetItemBalance(itemId) == count);
            CreateTestText(pResult + ":BuyItem_BuyLifetimeVG_ItemCountShouldBe1", check);
            callback();
        });
    }
    /// <summary>
    /// Buys the lifetime good a second time and expects AlreadyOwnsLifetimeVirtualGood with the
    /// count still at 1.
    /// </summary>
    private void BuyItem_BuyLifetimeVG_PurchaseResultShouldSayAlreadyOwnedItem(Action callback)
    {
        var c = storeManager.GetItemBalance(TestStoreAssets.LIFETIME_VG_ITEM_ID);
        var count = 1;
        storeManager.Buy(TestStoreAssets.LIFETIME_VG_ITEM_ID, (pResult, itemId) =>
        {
            var check = (pResult == PurchaseResult.AlreadyOwnsLifetimeVirtualGood) && (storeManager.GetItemBalance(itemId) == count);
            CreateTestText(pResult + ":BuyItem_BuyLifetimeVG_PurchaseResultShouldSayAlreadyOwnedItem", check);
            callback();
        });
    }

    /// <summary>
    /// Costs 110, which matches the balance left after the currency pack. It passes on OK with a
    /// count of 1.
    /// </summary>
    private void BuyItem_BuyLifetimeVGWeapon_SuccessfullyPurchaseLifetimeVGWeapon(Action callback)
    {
        var c = storeManager.GetItemBalance(TestStoreAssets.LIFETIME_VG_WEAPON_ITEM_ID);
        var count = 1;
        storeManager.Buy(TestStoreAssets.LIFETIME_VG_WEAPON_ITEM_ID, (pResult, itemId) =>
        {
            var check = (pResult == PurchaseResult.OK) && (storeManager.GetItemBalance(itemId) == count);
            CreateTestText(pResult + ":BuyItem_BuyLifetimeVGWeapon_SuccessfullyPurchaseLifetimeVGWeapon", check);
            callback();
        });
    }

    /// <summary>
    /// Buys the market-priced pack but checks the currency rather than the pack, because the pack's
    /// effect is to add 100 to CURRENCY_ITEM_ID. From 10 coins this gives 110.
    /// </summary>
    private void BuyMarketItem_BuyCurrencyPack_ShowIAPDialogRecieveCoins(Action callback)
    {
        var current = storeManager.GetItemBalance(TestStoreAssets.CURRENCY_ITEM_ID);
        var count = 100;

        storeManager.Buy(TestStoreAssets.CURRENCY_PACK_ITEM_ID, (pResult, itemId) =>
        {
            var check = (pResult == PurchaseResult.OK) && (storeManager.GetItemBalance(TestStoreAssets.CURRENCY_ITEM_ID) == current + count);
            CreateTestText(pResult + ":BuyMarketItem_BuyCurrencyPack_ShowIAPDialogRecieveCoins", check);
            callback();
        });
    }

    #region Test Utilities
    /// <summary>
    /// Adds one label per check as a new child GameObject of this object. The label shows the test
    /// name, in green for a pass and red for a fail, using the built-in Arial font because no font
    /// is assigned.
    /// </summary>
    private void CreateTestText(string testName, bool didPass)
    {
        var go = new GameObject();
        go.transform.parent = this.transform;

        var text = go.AddComponent<Text>();
        text.text = testName;
        text.color = didPass ? Color.green : Color.red;
        text.font = (Font)Resources.GetBuiltinResource(typeof(Font), "Arial.ttf");
    }
    #endregion

    #region Test Functions
    /// <summary>
    /// These manual actions log their outcome instead of drawing labels. This one grants a fixed
    /// 100 coins.
    /// </summary>
    public void GiveCoins()
    {
        storeManager.GiveItem(TestStoreAssets.CURRENCY_ITEM_ID, 100);
        Debug.Log("Gave CURRENCY_ITEM_ID balance is now: " + storeManager.GetItemBalance(TestStoreAssets.CURRENCY_ITEM_ID));
    }

    public void BuySingleUseVG()
    {
        // Checks affordability first, so an unaffordable buy is only logged and never sent to the
        // store.
        if (storeManager.CanAfford(TestStoreAssets.SINGLE_USE_VG_ITEM_ID))
        {
            storeManager.Buy(TestStoreAssets.SINGLE_USE_VG_ITEM_ID, (purchaseResult, itemId) =>
            {
                Debug.Log("SINGLE_USE_VG_ITEM_ID just got bought! Balance is now: " + storeManager.GetItemBalance(itemId));
                // Updates the label from the callback whatever purchase result came back.
                singleUseVGCountText.text = "SingleUseVG: " + storeManager.GetItemBalance(itemId);
            });
        }
        else
        {
            Debug.Log("SINGLE_USE_VG_ITEM_ID can NOT be bought, too low currency (" + TestStoreAssets.CURRENCY_ITEM_ID + ")");
        }
    }

    public void BuyLifetimeVG()
    {
        // Same pattern as BuySingleUseVG, applied to the lifetime good priced at 50.
        if (storeManager.CanAfford(TestStoreAssets.LIFETIME_VG_ITEM_ID))
        {
            storeManager.Buy(TestStoreAssets.LIFETIME_VG_ITEM_ID, (purchaseResult, itemId) =>
            {
                Debug.Log("LIFETIME_VG_ITEM_ID just got bought! Balance is now: " + storeManager.GetItemBalance(itemId));
                lifetimeVGCountText.text = "LifetimeVG: " + storeManager.GetItemBalance(itemId);
            });
        }
        else
        {
            Debug.Log("LIFETIME_VG_ITEM_ID can NOT be bought, too low currency (" + TestStoreAssets.CURRENCY_ITEM_ID + ")");
        }
    }

    public void BuyCurrencyPackWithRealMoney()
    {
        // There is no affordability check here because the catalogue prices this pack with a
        // market product, not with coins. The log reads the balance of the currency it grants.
        storeManager.Buy(TestStoreAssets.CURRENCY_PACK_ITEM_ID, (purchaseResult, itemId) =>
        {
            Debug.Log("CURRENCY_PACK_ITEM_ID just got bought! Balance is now: " + storeManager.GetItemBalance(TestStoreAssets.CURRENCY_ITEM_ID));
        });
    }

    public void TakeSingleUseVG()
    {
        // Takes one good without checking the count first.
        storeManager.TakeItem(TestStoreAssets.SINGLE_USE_VG_ITEM_ID, 1);
        Debug.Log("SINGLE_USE_VG_ITEM_ID just got taken away! Balance is now: " + storeManager.GetItemBalance(TestStoreAssets.SINGLE_USE_VG_ITEM_ID));
    }


    #endregion

    /// <summary>
    /// The catalogue handed to Initialize: one currency, one pack bought through the market that
    /// yields 100 of that currency, and three goods priced in it. The tests use these id constants
    /// to look up balances.
    /// </summary>
    private class TestStoreAssets : BaseStoreAssetsConvertable
    {
        public const string CURRENCY_ITEM_ID = "test.currency";
        public const string CURRENCY_PACK_ITEM_ID = "test.currencypack";
        /// <summary>
        /// The market product id the pack is bought with, kept separate from the pack's store item
        /// id.
        /// </summary>
        public const string CURRENCY_PACK_PRODUCT_ID = "android.test.purchased";
        public const string SINGLE_USE_VG_ITEM_ID = "test.singleusevg";
        public const string LIFETIME_VG_ITEM_ID = "test.lifetimevg";
        public const string LIFETIME_VG_WEAPON_ITEM_ID = "test.lifetimevg.weapon";

        public override VirtualCurrency[] GetCurrencies()
        {
            return new VirtualCurrency[]
            {
                new VirtualCurrency(CURRENCY_ITEM_ID, "test currency", "a currency to test with")
            };
        }

        public override VirtualCurrencyPack[] GetCurrencyPacks()
        {
            // The 100 is the amount of CURRENCY_ITEM_ID the pack grants, and it is the amount
            // BuyMarketItem_BuyCurrencyPack_ShowIAPDialogRecieveCoins checks for.
            return new VirtualCurrencyPack[]
            {
                new VirtualCurrencyPack(CURRENCY_PACK_ITEM_ID, "test currency pack", "a currency pack to test with", 100, CURRENCY_ITEM_ID, new PurchaseWithMarket(CURRENCY_PACK_PRODUCT_ID))
            };
        }

        public override VirtualGood[] GetGoods()
        {
            // The test chain's expected results rest on the prices 70, 50 and 110; changing them
            // changes which steps pass.
            return new VirtualGood[]
            {
                new SingleUseVG(SINGLE_USE_VG_ITEM_ID, "test SingleUseVG", "a SingleUseVG to test with", new PurchaseWithVirtualItem(CURRENCY_ITEM_ID, 70)),
                new LifetimeVG(LIFETIME_VG_ITEM_ID, "test LifetimeVG", "a LifetimeVG to test with", new PurchaseWithVirtualItem(CURRENCY_ITEM_ID, 50)),
                new LifetimeVGWeapon(LIFETIME_VG_WEAPON_ITEM_ID, "test LifetimeVGWeapon", "a LifetimeVGWeapon to test with", new PurchaseWithVirtualItem(CURRENCY_ITEM_ID, 110), "cool_weapon.png")
            };
        }

        public override int GetVersion()
        {
            return 2;
        }

        /// <summary>
        /// A lifetime good that also stores an icon name, kept only in a private field set by the
        /// constructor.
        /// </summary>
        private class LifetimeVGWeapon : LifetimeVG
        {
            private string weaponIcon;

            public LifetimeVGWeapon(string itemId, string name, string description, PurchaseType purchaseType, string weaponIcon) : base(itemId, name, description, purchaseType)
            {
                this.weaponIcon = weaponIcon;
            }
        }
    }
}
