/*
 * Tracks the player's energy, groove, presents and candy on top of a store manager, and keeps
 * local cached counts and UI labels in step with it. It also sells packs and unlocks. The store
 * reports balance changes through OnGoodBalanceChanged and OnCurrencyBalanceChanged, which turn
 * them into (current, previous) events. The private handlers subscribed in Awake then update the
 * caches, labels and item refreshers. Two ItemRefresher objects, polled from Update, grant one
 * energy or one present when their timer fires. Awake must run before Start, because Start's
 * initialization callback and the event handlers use the refreshers and subscriptions set up
 * there. On pause the refresh dates are saved and local notifications scheduled; on resume the
 * dates are loaded and the notifications cleared.
 */
using System;

using UnityEngine;
using UnityEngine.UI;

using SYBEFEN;
using SYBEFEN.Ads;
using SYBEFEN.IAPS;
using SYBEFEN.Social;
using Soomla;
using Soomla.Store;

#pragma warning disable 0067
/// <summary>
/// Meant to exist once per scene; Awake throws if a second copy wakes while Instance is still set.
/// </summary>
public class EconomyManager : MonoBehaviour {

	public static EconomyManager Instance { get; set; }

	public event Action OnInitialized;
	/// <summary>
	/// Each change event passes (current amount, previous amount); Start's callback raises them
	/// with previous 0 to push loaded balances out.
	/// </summary>
	public event Action<int, int> OnEnergyChanged;
	public event Action<int, int> OnGrooveChanged;
	public event Action<int, int> OnPresentsChanged;
	public event Action<int, int> OnCandyChanged;
	public event Action OnUnlimitedEnergyUnlocked; 
	public event Action OnPaywallPurchasedUnlocked;

	/// <summary>
	/// Created with the component; storeManager is only initialized in Start with storeAssets, and
	/// the starter-pack and balance-loading logic waits on that initialization's callback.
	/// </summary>
	private StoreManager storeManager = new StoreManager(new SoomlaStoreProvider());
	private ValranorStoreAssets storeAssets = new ValranorStoreAssets();

    /// <summary>
    /// Inspector settings read once in Awake: energy refills up to maxRefreshableEnergy, one unit
    /// every refreshEnergyEveryXMinutes, while presents refill one at a time up to a cap of one.
    /// </summary>
    [SerializeField] private int maxRefreshableEnergy;
    [SerializeField] private int refreshEnergyEveryXMinutes;
    [SerializeField] private int refreshPresentEveryXMinutes;

    public int energyGainForWatchingAd;
    public int grooveGainForWatchingAd;

    public PopupBehaviour energyPopup;
    public PopupBehaviour groovePopup;

    public Transform spawnParent;
    public Text energyLabel;
    public Text grooveLabel;
    public Text candyLabel;
	
	#region ItemRefreshers
	
	public ItemRefresher energyRefresher;
	private ItemRefresher presentRefresher;
	
	#endregion

    //This class manages if I should take or give the user a specific item.
    private int cachedPresents;
    /// <summary>
    /// Cached balances, written only by the change handlers and by Start, so Energy and Groove can
    /// be read without querying the store.
    /// </summary>
    private int cachedEnergy;
    private int cachedGroove;
    private int cachedCandy;    

	#region Instantiated Popups

	/// <summary>
	/// Kept so a successful purchase callback can close the popup that started it; only
	/// ShowEnergyPopup and ShowGroovePopup set them.
	/// </summary>
	private PopupBehaviour groovePopupInstance;
	private PopupBehaviour energyPopupInstance;

	#endregion

    private void Awake()
    {
        //Check for any previous instance of this EconomyManager
        if (Instance != null)
        {
            // Throwing here stops this second copy's Awake before it replaces Instance or
            // subscribes any handlers.
            throw new InvalidOperationException($"There seems to be two {typeof(EconomyManager).Name} instances in the Scene. Make sure there's only one before continuing!");
        }

        Instance = this;

		// Energy refills one unit per interval up to the configured cap; the present refresher is
		// capped at 1, which matches GivePresent adding nothing while a present is held.
		energyRefresher = new ItemRefresher(EnergyRefresher_OnShouldRefreshItem, refreshEnergyEveryXMinutes, maxRefreshableEnergy);
		presentRefresher = new ItemRefresher(PresentRefresher_OnShouldRefreshItem, refreshPresentEveryXMinutes, 1);

		// Subscribing here, before Start, puts the private handlers in place before Start's
		// callback first raises these events.
		OnEnergyChanged += _OnEnergyChanged;
		OnGrooveChanged += _OnGrooveChanged;
		OnPresentsChanged += _OnPresentsChanged;
		OnCandyChanged += _OnCandyChanged;

        // Removed again in OnDestroy because the social manager's event is static and would
        // otherwise keep calling this destroyed component.
        ValranorSocialManager.OnConnected += ValranorSocialManager_OnConnected;
    }

    private void OnDestroy()
    {
        ValranorSocialManager.OnConnected -= ValranorSocialManager_OnConnected;
    }

    private void ValranorSocialManager_OnConnected()
    {
        // The PlayerPrefs flag makes the connect reward a one-time gift; it is set only after the
        // three rewards have been spawned.
        if(PlayerPrefs.GetInt("ConnectRewardGiven", 0) == 0)
        {
            //Spawn 3 packages transaction
            SpawnRandomReward(0, -1);
            SpawnRandomReward(1, -1);
            SpawnRandomReward(2, -1);


            PlayerPrefs.SetInt("ConnectRewardGiven", 1);
        }
    }

    private void SpawnRandomReward(int position, int forcedType)
    {
        // Unity's integer Random.Range excludes its max, so rewardType is 0 to 3 and extraCandy is
        // 1 or 2; types 2 and 3 both give candy, so an unforced roll gives candy half the time.
        int rewardType = UnityEngine.Random.Range(0, 4);
        int extraCandy = UnityEngine.Random.Range(1, 3);

        // Passing -1 keeps the random type; the connect reward forces types 0, 1 and 2 at
        // positions 0, 1 and 2, so one energy, one groove and one candy reward appear.
        if(forcedType != -1)
        {
            rewardType = forcedType;
        }


        //type 0, give energy by forcing a present to spawn
        if(rewardType == 0)
        {
            SpawnManager.instance.SpawnEnergyReward(position, 1);
        }
        //type 1, give groove by forcing a present to spawn
        else if(rewardType == 1)
        {
            SpawnManager.instance.SpawnGrooveReward(position, 1);
        }
        //type 2 and 3, give candy
        else if(rewardType >= 2)
        {
            // Candy count is Range(0, 4) + extraCandy, so 1 to 5: for example, a roll of 3 plus
            // extraCandy 2 gives 5.
            SpawnManager.instance.SpawnCandyReward(position, UnityEngine.Random.Range(0, 4)  + extraCandy);
        }
    }
	
	void Start()
	{
		storeManager.OnGoodBalanceChanged += OnGoodBalanceChanged;
		storeManager.OnCurrencyBalanceChanged += OnCurrencyBalanceChanged;

		storeManager.Initialize(storeAssets, () => {
			// A zero starter-pack balance marks a first run. The pack item is given as a marker
			// and its currencies granted. The cached counts are not read on this path; they are
			// left to the balance-change handlers.
			if(Instance.storeManager.GetItemBalance("se.sybefen.valranor.starter_pack_1") == 0)
            {
                Instance.storeManager.GiveItem("se.sybefen.valranor.starter_pack_1", 1);

                GiveEnergy(ValranorStoreAssets.STARTER_PACK_1_ENERGY_CURRENCY_AMOUNT);
                GiveGroove(ValranorStoreAssets.STARTER_PACK_1_GROOVE_CURRENCY_AMOUNT);
                GivePresent(ValranorStoreAssets.STARTER_PACK_1_PRESENT_CURRENCY_AMOUNT);
            }
			else
			{
				//Will refresh energy refresher with correct refresh date if exists
				HandleRefreshTimesOnPause(false);
			
		    	// On later runs the balances are read straight from the store and raised with
		    	// previous amount 0, so labels, the candy display and the refreshers start from
		    	// the saved values.
		    	this.cachedEnergy = Instance.storeManager.GetItemBalance("se.sybefen.valranor.currency_energy");
			    this.cachedGroove = Instance.storeManager.GetItemBalance("se.sybefen.valranor.currency_groove");
			    this.cachedPresents = Instance.storeManager.GetItemBalance("se.sybefen.valranor.present");
                this.cachedCandy = Instance.storeManager.GetItemBalance("se.sybefen.valranor.currency_candy");

				if(OnEnergyChanged != null)
				{
					OnEnergyChanged(this.cachedEnergy, 0);
				}

				if(OnGrooveChanged != null)
				{
					OnGrooveChanged(this.cachedGroove, 0);
				}

				if(OnPresentsChanged != null)
				{
					OnPresentsChanged(this.cachedPresents, 0);
				}

                if (OnCandyChanged != null)
                {
                    OnCandyChanged(this.cachedCandy, 0);
                }
			}

			// OnInitialized fires on both paths, after the else branch has pushed its balances
			// out.
			if(OnInitialized != null)
			{
				OnInitialized();
			}
		});
	}

	private void PresentRefresher_OnShouldRefreshItem()
	{
		GivePresent(1);
	}

	private void EnergyRefresher_OnShouldRefreshItem()
	{
		GiveEnergy(1);
        // The energy refill also reports an analytics event, which the present refill does not.
        GameEvents.ResourceEnergyIncreased(AnalyticsEvents.REType.Recharged, AnalyticsEvents.RECategory.Reward, 1);
	}

	void Update()
	{
		// Refreshers are polled every frame; each CheckForChange call decides whether its timer
		// has elapsed and, if so, calls back into GiveEnergy or GivePresent.
		if(energyRefresher != null)
		{
			energyRefresher.CheckForChange();
		}

		if(presentRefresher != null)
		{
			presentRefresher.CheckForChange();
		}
	}

	#region EventHandling
	
    private void _OnGrooveChanged(int currentAmount, int previousAmount)
    {
        cachedGroove = currentAmount;
        grooveLabel.text = currentAmount.ToString();
    }
	
	private void _OnEnergyChanged(int currentAmount, int previousAmount)
	{
        cachedEnergy = currentAmount;
        energyLabel.text = currentAmount.ToString();
		// The cache and label are set first, then the refresher gets both old and new counts so it
		// can react to energy going up or down.
		energyRefresher.OnItemAmountChanged(currentAmount, previousAmount);
	}

	private void _OnPresentsChanged(int currentAmount, int previousAmount)
	{
        cachedPresents = currentAmount;
		presentRefresher.OnItemAmountChanged(currentAmount, previousAmount);
	}
    private void _OnCandyChanged(int currentAmount, int previousAmount)
    {
        cachedCandy = currentAmount;
        // Candy has no label here; the count goes to the CandyUpgrader singleton, which must exist
        // by the time any candy change arrives.
        CandyUpgrader.instance.UpdateCandy(cachedCandy);
    }


    #endregion

    #region CurrencyChange

    /// <summary>
    /// The store reports the new balance and the change, so the previous balance is current minus
    /// change: current 3 after a change of 1 gives previous 2. The paywall raises its unlock event
    /// only when the new balance is positive and someone listens.
    /// </summary>
    private void OnGoodBalanceChanged(string itemId, int currentAmount, int changedAmount)
	{
		if(itemId == "se.sybefen.valranor.present")
		{
			if(OnPresentsChanged != null)
			{
				OnPresentsChanged(currentAmount, currentAmount - changedAmount);
			}
		}  
        else if(itemId == "se.sybefen.valranor.paywall_1"
        && OnPaywallPurchasedUnlocked != null
        && currentAmount > 0)
        {
            OnPaywallPurchasedUnlocked();
        }

	}
	
	/// <summary>
	/// Same previous-amount arithmetic as for goods; ids other than the three currencies are
	/// ignored.
	/// </summary>
	private void OnCurrencyBalanceChanged(string itemId, int currentAmount, int changedAmount)
	{
		if(itemId == "se.sybefen.valranor.currency_energy")
		{
			if(OnEnergyChanged != null)
			{
				OnEnergyChanged(currentAmount, currentAmount - changedAmount);
			}
		}
		else if(itemId == "se.sybefen.valranor.currency_groove")
		{
			if(OnGrooveChanged != null)
			{
				OnGrooveChanged(currentAmount, currentAmount - changedAmount);
			}
		}  
		else if(itemId == "se.sybefen.valranor.currency_candy")
		{
			if(OnCandyChanged != null)
			{
				OnCandyChanged(currentAmount, currentAmount - changedAmount);
			}
		}
	}


    #endregion

    #region Popup

    /// <summary>
    /// Each call instantiates a new popup under spawnParent, keeping world position, and overwrites
    /// the stored instance that the buy callbacks later close.
    /// </summary>
    public void ShowEnergyPopup()
	{
		energyPopupInstance = Instantiate(energyPopup, spawnParent, true);
		energyPopupInstance.EnterPopup();
	}

    public void ShowGroovePopup() {
        groovePopupInstance = Instantiate(groovePopup, spawnParent, true);
		groovePopupInstance.EnterPopup();
	}

	#endregion

	#region Balances & Properties

	/// <summary>
	/// The Has checks query the store on every read, while Energy and Groove return the cached
	/// counts.
	/// </summary>
	public bool HasUnlockedPaywall
	{
		get
		{
			return Instance.storeManager.GetItemBalance("se.sybefen.valranor.paywall_1") > 0;
		}
	}

	public bool HasPresent
	{
		get
		{
			return Instance.storeManager.GetItemBalance("se.sybefen.valranor.present") > 0;
		}
	}

	public bool HasUnlimitedEnergy
	{
		get
		{
			return Instance.storeManager.GetItemBalance("se.sybefen.valranor.energy_unlimited") > 0;
		}
	}

	public int Energy
	{
		get
		{
			return cachedEnergy;
		}
	}

	public int Groove
	{
		get
		{
			return cachedGroove;
		}
	}

	#endregion

	#region Resource Purchases

	public void WatchAdForGroove()
	{
		// Groove is granted only when the video completes; a skipped or failed ad gives nothing.
		ValranorAdManager.AdManager.Show<VideoAdFormat>((response) => {
			if(response.DidComplete)
			{
				GiveGroove(grooveGainForWatchingAd);
				GameEvents.WatchedAd(AnalyticsEvents.RECurrencyType.Groove);
			}
		});
	}

	public void BuyGroovePack1()
	{
		// This callback adds no groove itself; on success it only closes the groove popup, and on
		// failure it logs whether the user cancelled.
		Instance.storeManager.Buy("se.sybefen.valranor.groove_pack_1", (result, itemId) => {
			if(result == PurchaseResult.Success)
			{
				groovePopupInstance.ExitPopup();
			}
			else
			{
				if(result == PurchaseResult.UserCancelled)
				{
					Debug.LogWarning($"Failed to buy '{itemId}'. User cancelled the purchase (exited the purchase-dialog).");
				}
				else
				{
					Debug.LogWarning($"Failed to buy '{itemId}'. PurchaseResult: {result}");
				}
			}
		});
	}

	public void BuyGroovePack2()
	{
		Instance.storeManager.Buy("se.sybefen.valranor.groove_pack_2", (result, itemId) => {
			if(result == PurchaseResult.Success)
			{
				groovePopupInstance.ExitPopup();
			}
			else
			{
				if(result == PurchaseResult.UserCancelled)
				{
					Debug.LogWarning($"Failed to buy '{itemId}'. User cancelled the purchase (exited the purchase-dialog).");
				}
				else
				{
					Debug.LogWarning($"Failed to buy '{itemId}'. PurchaseResult: {result}");
				}
			}
		});
	}

	public void BuyEnergyPack1()
	{
		Instance.storeManager.Buy("se.sybefen.valranor.energy_pack_1", (result, itemId) => {
			if(result == PurchaseResult.Success)
			{
				energyPopupInstance.ExitPopup();
			}
			else
			{
				if(result == PurchaseResult.UserCancelled)
				{
					Debug.LogWarning($"Failed to buy '{itemId}'. User cancelled the purchase (exited the purchase-dialog).");
				}
				else
				{
					Debug.LogWarning($"Failed to buy '{itemId}'. PurchaseResult: {result}");
				}
			}
		});
	}

	public void BuyUnlimitedEnergy()
	{
		// Returns early when already owned, so no store purchase starts.
		if(HasUnlimitedEnergy)
		{
			return;
		}

		Instance.storeManager.Buy("se.sybefen.valranor.energy_unlimited", (result, itemId) => {
			if(result == PurchaseResult.Success)
			{
				energyPopupInstance.ExitPopup();
				OnUnlimitedEnergyUnlocked();
            }
			else
			{
				if(result == PurchaseResult.UserCancelled)
				{
					Debug.LogWarning($"Failed to buy '{itemId}'. User cancelled the purchase (exited the purchase-dialog).");
				}
				else
				{
					Debug.LogWarning($"Failed to buy '{itemId}'. PurchaseResult: {result}");
				}
			}
		});
	}

	/// <summary>
	/// The callback, if given, gets true when the paywall is already owned or the purchase
	/// succeeds, and false for any other result.
	/// </summary>
	public void BuyPaywall(Action<bool> purchaseCallback)
	{
		if(HasUnlockedPaywall)
		{
			if(purchaseCallback != null)
			{
				purchaseCallback(true);
			}
			
			return;
		}

		Instance.storeManager.Buy("se.sybefen.valranor.paywall_1", (result, itemId) => {
			if(result == PurchaseResult.Success)
			{
				if(purchaseCallback != null)
				{
					purchaseCallback(true);
				}
			}
			else
			{
				if(result == PurchaseResult.UserCancelled)
				{
					Debug.LogWarning($"Failed to buy '{itemId}'. User cancelled the purchase (exited the purchase-dialog).");
				}
				else
				{
					Debug.LogWarning($"Failed to buy '{itemId}'. PurchaseResult: {result}");
				}
				
				if(purchaseCallback != null)
				{
					purchaseCallback(false);
				}
			}
		});
	}

	public void WatchAdForEnergy()
	{
		ValranorAdManager.AdManager.Show<VideoAdFormat>((response) => {
			if(response.DidComplete)
			{
				GiveEnergy(energyGainForWatchingAd);
				GameEvents.WatchedAd(AnalyticsEvents.RECurrencyType.Energy);
			}
		});
	}

	public void BuyEnergyAndGroovePack(Action<PurchaseResult, string> callback)
	{
		Instance.storeManager.Buy("se.sybefen.valranor.energy_and_groove_pack", (result, itemId) => {
			if(result == PurchaseResult.Success)
			{
				// On success, 10 energy and 10 groove are added here on top of the purchase; the
				// caller's callback receives the result either way.
				Instance.storeManager.GiveItem("se.sybefen.valranor.currency_energy", 10);
				Instance.storeManager.GiveItem("se.sybefen.valranor.currency_groove", 10);
			}

			if(callback != null)
			{
				callback(result, itemId);
			}
		});
	}

	#endregion

	#region Give

	public void GivePresent(int amount)
	{
		// Presents are held one at a time: nothing is added while any present is owned, so a
		// refill or reward arriving then is dropped.
		if(amount == 0 || HasPresent)
		{
			return;
		}

		Instance.storeManager.GiveItem("se.sybefen.valranor.present", amount);
	}
	
	public void GiveEnergy(int amount)
	{
		if(amount == 0)
		{
			return;
		}

		Instance.storeManager.GiveItem("se.sybefen.valranor.currency_energy", amount);
	}
	
	public void GiveGroove(int amount)
	{
        if (amount == 0)
		{
			return;
		}

		Instance.storeManager.GiveItem("se.sybefen.valranor.currency_groove", amount);
	}

	public void GiveCandy(int amount)
	{
        if (amount == 0)
        {
            return;
        }

        Instance.storeManager.GiveItem("se.sybefen.valranor.currency_candy", amount);
	}
	
	#endregion
	
	#region Purchase

	/// <summary>
	/// These three spend a present or currency through TakeCurrency, which reports
	/// NotEnoughCurrency and takes nothing when the balance is short: DoPlayAtCost(2) with 1 energy
	/// leaves energy at 1.
	/// </summary>
	public void TakePresent(int amount, Action<PurchaseResult> callback)
	{
		TakeCurrency("se.sybefen.valranor.present", amount, callback);
	}

	public void DoContinueAtCost(int cost, Action<PurchaseResult> callback)
	{
		TakeCurrency("se.sybefen.valranor.currency_groove", cost, callback);
	}

	public void DoPlayAtCost(int cost, Action<PurchaseResult> callback)
	{
        TakeCurrency("se.sybefen.valranor.currency_energy", cost, callback);
	}

	/// <summary>
	/// Clears all purchases.
	/// </summary>
	public void Clear()
	{
		KeyValueStorage.Purge();
	}

	private void BuyAtCost(string itemId, string withCurrencyItemId, int cost, Action<PurchaseResult> callback)
	{
		int currentAmount = Instance.storeManager.GetItemBalance(withCurrencyItemId);
		
		if(currentAmount >= cost)
		{
			Instance.storeManager.TakeItem(withCurrencyItemId, cost);
			Instance.storeManager.GiveItem(itemId, 1);

			if(callback != null)
			{
				callback(PurchaseResult.Success);
			}
		}
		else
		{
			if(callback != null)
			{
				callback(PurchaseResult.NotEnoughCurrency);
			}
		}
	}

	private void TakeCurrency(string currencyItemId, int amount, Action<PurchaseResult> callback)
	{
		PurchaseResult purchaseResult = PurchaseResult.NotEnoughCurrency;
		// The balance is checked before TakeItem, so this method never takes more than is held; a
		// null callback is allowed.
		int currentAmount = Instance.storeManager.GetItemBalance(currencyItemId);

		if(currentAmount >= amount)
		{
			Instance.storeManager.TakeItem(currencyItemId, amount);

			purchaseResult = PurchaseResult.Success;
		}

		if(callback != null)
		{
			callback(purchaseResult);
		}
	}
	
	#endregion

	#region Internal & Mobile Stuff

	/// <summary>
	/// Unity calls this with true when the app goes to the background and false when it returns;
	/// the same flag drives both saving or loading refresh dates and scheduling or clearing
	/// notifications.
	/// </summary>
	private void OnApplicationPause(bool didPause)
	{
		HandleRefreshTimesOnPause(didPause);
		HandleEnergyNotificationOnPause(didPause);
		HandlePresentNotificationOnPause(didPause);
	}

	public void ClearData()
	{
		Clear();
	}

	/// <summary>
	/// Saving on pause and loading on resume carry the refresh timers across a suspend. When
	/// loading, a missing date leaves that refresher's current date as it is. Start also calls the
	/// load branch, so timers resume after a restart.
	/// </summary>
	private void HandleRefreshTimesOnPause(bool didPause)
	{
		if(didPause)
		{
			PlayerData.SaveData<PlayerData.PlayerRefreshItemData>(new PlayerData.PlayerRefreshItemData() {
				EnergyRefreshTime = energyRefresher.RefreshDate,
				PresentRefreshTime = presentRefresher.RefreshDate
			});
		}
		else
		{
			PlayerData.PlayerRefreshItemData prid = PlayerData.LoadData<PlayerData.PlayerRefreshItemData>();
			
			if(prid.EnergyRefreshTime != null) { energyRefresher.RefreshDate = prid.EnergyRefreshTime.Value; }
			if(prid.PresentRefreshTime != null) { presentRefresher.RefreshDate = prid.PresentRefreshTime.Value; }
		}
	}

	private void HandleEnergyNotificationOnPause(bool didPause)
	{
		if(didPause)
		{
			// Scheduled for when energy would be full again, at the refresher's MaxItemCountDate.
			ValranorPushManager.PushManager.ScheduleLocalNotification("Your energy has been recharged!", energyRefresher.MaxItemCountDate);
		}
		else
		{
			// Clearing on resume removes every pending local notification, including the present
			// one scheduled at the same pause.
			ValranorPushManager.PushManager.ClearLocalNotifications();
		}
	}

	private void HandlePresentNotificationOnPause(bool didPause)
	{
		if(didPause)
		{
			ValranorPushManager.PushManager.ScheduleLocalNotification("You've received a new present. Click to check it out!", presentRefresher.MaxItemCountDate);
		}
		else
		{
			ValranorPushManager.PushManager.ClearLocalNotifications();
		}
	}

	#endregion
}
