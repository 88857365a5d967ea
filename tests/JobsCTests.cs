using System;
using System.IO;
using System.Linq;
using Facebook;
using Soomla;
using Soomla.Store;
using UnityEngine;
using UnityEngine.UI;
using Xunit;
using static PlayerRun;

// JOBS.md 7, 8, 9, 11 and 12 through the player's main scene: refills and the present, the store, ads for
// energy or groove, the review screen and the paywall. Progress is set up as saved data, not played.
public class JobsCTests : IDisposable
{
	const string Energy = ValranorStoreAssets.CURRENCY_ENERGY_ITEM_ID;
	const string Groove = ValranorStoreAssets.CURRENCY_GROOVE_ITEM_ID;

	readonly string dir = Path.Combine(Path.GetTempPath(), "jobsC_" + Guid.NewGuid().ToString("N"));
	readonly StringWriter lines = new StringWriter();
	readonly TextWriter console = Console.Out;
	readonly string accountFile = FB.AccountFile;

	// a player past the tutorial; each test saves its progress, then plays
	public JobsCTests()
	{
		TutorialDone(dir);
		Console.SetOut(lines);
	}

	public void Dispose()
	{
		Console.SetOut(console);
		SoomlaStore.Paid = false;
		FB.AccountFile = accountFile;
		if (Directory.Exists(dir))
			Directory.Delete(dir, true);
	}

	// the saved balances of a player past the starter pack
	static void Balances(int energy, int groove)
	{
		KeyValueStorage.SetValue("balance." + ValranorStoreAssets.STARTER_PACK_1_ITEM_ID, "1");
		KeyValueStorage.SetValue("balance." + Energy, energy.ToString());
		KeyValueStorage.SetValue("balance." + Groove, groove.ToString());
	}

	// the saved data of a player who finished the given levels (so the one after each is unlocked)
	static void Finished(params int[] levels)
	{
		foreach (int level in levels)
		{
			PlayerData.SaveData(new PlayerData.PlayerLevelData { LevelId = "level_" + level, Stars = 2, Score = 100, HasReachedBoss = true, Locked = false });
		}
	}

	void Play()
	{
		Run(dir, 2);
	}

	static void Click(string name, float seconds = 0.5f)
	{
		Program.Click(name);
		Host.Run(seconds);
	}

	static T Find<T>() where T : Component
	{
		return Host.Objects.Select(go => go.GetComponent<T>()).FirstOrDefault(c => c != null);
	}

	static bool Locked(string levelId)
	{
		return PlayerData.LoadData<PlayerData.PlayerLevelData>(levelId).Locked;
	}

	// collects every reward in the air, one tap each
	static void CollectAll()
	{
		while (Rewards() > 0)
		{
			Click("Collect", 1);
		}
	}

	[Fact]
	public void Refills_EnergyAndPresentComeBackWithTime_AndTheGiftOpensIntoThreeRewards()
	{
		Balances(0, 0);
		PlayerData.SaveData(new PlayerData.PlayerRefreshItemData { EnergyRefreshTime = DateTime.Now.AddMinutes(-4), PresentRefreshTime = DateTime.Now.AddMinutes(-1) });
		Play();

		// due 4 minutes ago, every 3 minutes: two refills, the next one counting down
		Assert.Equal("2", Text("Energy"));
		Assert.Matches(@"^2m \d+s$", Text("EnergyTimer"));
		Assert.True(EconomyManager.Instance.HasPresent);

		Click("Gift");
		Assert.False(EconomyManager.Instance.HasPresent);
		Assert.Equal(3, Rewards());
		Assert.Contains("GiftOpened", lines.ToString());
	}

	[Fact]
	public void Refills_StopAtTheMaximum_AndTheCountdownGoesBlank()
	{
		Balances(4, 0);
		PlayerData.SaveData(new PlayerData.PlayerRefreshItemData { EnergyRefreshTime = DateTime.Now.AddMinutes(-60) });
		Play();

		Assert.Equal("5", Text("Energy"));
		Assert.Equal("", Text("EnergyTimer"));
	}

	// level 1 played without a tap fails; continuing with too little groove opens the groove popup
	static void GroovePopup()
	{
		Click("JumpNext", 2);
		Click("Smack", 9);
		Click("Continue", 1);
	}

	// back in the menu, smacking with no energy left opens the energy popup
	static void EnergyPopup()
	{
		Click("Exit", 2);
		Click("Smack", 1);
	}

	[Fact]
	public void Store_EveryPurchaseComesBackUnpaid_AndCreditsNothing()
	{
		Balances(1, 0);
		Play();
		GroovePopup();
		Click("BuyGroovePack1");
		Click("BuyGroovePack2");
		EnergyPopup();
		Click("BuyEnergyPack");
		Click("BuyUnlimitedEnergy");
		Click("BuyEnergyAndGroovePack");

		string output = lines.ToString();
		foreach (string item in new[] { "energy_pack_1", "energy_unlimited", "groove_pack_1", "groove_pack_2" })
		{
			Assert.Contains("Failed to buy 'se.sybefen.valranor." + item + "'. User cancelled the purchase", output);
		}
		Assert.Contains("Buying 'se.sybefen.valranor.energy_and_groove_pack': UserCancelled", output);
		Assert.Equal(0, EconomyManager.Instance.Energy);
		Assert.Equal(0, EconomyManager.Instance.Groove);
		Assert.False(EconomyManager.Instance.HasUnlimitedEnergy);
	}

	[Fact]
	public void Store_PaidUnlimitedEnergy_ClosesThePopup_AndLevelsStartWithoutEnergy()
	{
		Balances(0, 0);
		Play();
		Click("JumpNext", 2);
		Click("Smack", 1);
		SoomlaStore.Paid = true;
		Click("BuyUnlimitedEnergy", 1);

		Assert.True(EconomyManager.Instance.HasUnlimitedEnergy);
		Assert.False(Active("CloseEnergyPopup"));
		Click("Smack");
		Assert.Equal(State.Game, UIStateManager.instance.CurrentState);
		Assert.Equal(0, EconomyManager.Instance.Energy);
	}

	[Fact]
	public void WatchAd_CompletedCreditsTheSetAmount_ClosedEarlyCreditsNothing()
	{
		Balances(1, 0);
		Play();
		GroovePopup();
		Click("WatchAdForGroove");
		Assert.True(Active("CloseButton"));
		Click("CloseButton");
		Assert.Equal(0, EconomyManager.Instance.Groove);
		Assert.False(Active("CloseButton"));

		EnergyPopup();
		Click("WatchAdForEnergy");
		Click("WatchToEndButton");
		Assert.Equal(2, EconomyManager.Instance.Energy);
	}

	// the review screen as the game unlocks it: level 2 played again to its end (GameManager.LevelComplete),
	// its rewards collected; the screen's intro then pays its gift
	void AtReview()
	{
		Finished(1, 2);
		Play();
		Click("JumpNext", 2);
		Smack();
		PlayLevel("Level2");
		CollectAll();
		int energy = EconomyManager.Instance.Energy, groove = EconomyManager.Instance.Groove;
		Click("JumpNext", 7);
		Assert.IsType<ReviewScreen>(ScreenManager.GetCurrentScreen());
		Assert.Equal(3, Rewards());
		CollectAll();
		Assert.Equal((energy + 2, groove + 2), (EconomyManager.Instance.Energy, EconomyManager.Instance.Groove));
	}

	[Fact]
	public void Review_IntroPaysItsGift_AwesomeRatesAndMovesOn_AndLaterRunsSkipIt()
	{
		AtReview();
		Click("Awesome", 2);
		Assert.Contains("rating page", lines.ToString());
		Assert.Equal(3, Rewards());
		Assert.Equal("level_3", ((BossScreen)ScreenManager.GetCurrentScreen()).BossScreenInfo.Id);
		Assert.False(Locked("level_3"));

		Play();
		Assert.Null(Find<ReviewScreen>());
	}

	[Fact]
	public void Review_SucksRatesWithoutRewardsOrRatingPage_AndStillUnlocksTheNextLevel()
	{
		AtReview();
		Click("Sucks", 2);
		Assert.DoesNotContain("rating page", lines.ToString());
		Assert.Equal(0, Rewards());
		Assert.False(Locked("level_3"));
		Assert.Equal(1, PlayerPrefs.GetInt("isReviewed"));
	}

	// the paywall as a player who finished level 3 and reviewed the game meets it
	void AtPaywall(params string[] friends)
	{
		// the Facebook account the stand-in signs in as, with the friends who play
		FB.AccountFile = Path.Combine(dir, "facebook_user.json");
		File.WriteAllText(FB.AccountFile, "{\"access_token\":\"t\",\"me\":{\"id\":\"1001\",\"first_name\":\"Robin\"},\"friends\":["
			+ string.Join(",", friends.Select((f, i) => "{\"id\":\"" + (1002 + i) + "\",\"first_name\":\"" + f + "\"}")) + "]}");
		Finished(1, 2, 3);
		PlayerPrefs.SetInt("isReviewed", 1);
		PlayerPrefs.SetInt("isProgressionLockScreenReached", 1);
		Play();
		Click("JumpNext", 3);
		Assert.IsType<ProgressionLockScreen>(ScreenManager.GetCurrentScreen());
	}

	// the login goes to the game server on loopback: frames run in real time until it answers
	static void Connect()
	{
		Program.Click("ConnectFacebook");
		Until(() => PlayerPrefs.GetInt("ConnectRewardGiven") != 0, 1000);
		Host.Run(2);
	}

	[Fact]
	public void Paywall_SneakPastUnpaidStaysLocked_ThreeFriendsUnlock_AndLaterRunsSkipIt()
	{
		AtPaywall("Kim", "Sasha", "Noor");
		Click("SneakPast");
		Assert.Contains("Failed to buy 'se.sybefen.valranor.paywall_1'. User cancelled the purchase", lines.ToString());
		Assert.True(Locked("level_4"));
		Assert.IsType<ProgressionLockScreen>(ScreenManager.GetCurrentScreen());

		Connect();
		Assert.False(Locked("level_4"));
		Assert.Equal("level_4", ((BossScreen)ScreenManager.GetCurrentScreen()).BossScreenInfo.Id);

		Play();
		Assert.Null(Find<ProgressionLockScreen>());
	}

	[Fact]
	public void Paywall_SneakPastPaid_UnlocksTheNextLevelAndMovesOn()
	{
		AtPaywall();
		SoomlaStore.Paid = true;
		Click("SneakPast", 2);

		Assert.True(EconomyManager.Instance.HasUnlockedPaywall);
		Assert.False(Locked("level_4"));
		Assert.Equal("level_4", ((BossScreen)ScreenManager.GetCurrentScreen()).BossScreenInfo.Id);
		Assert.Contains("UnlockedWall:IAP", lines.ToString());
	}

	[Fact]
	public void Paywall_TwoFriendsTellHowManyMoreAreNeeded_AndInviteOpens()
	{
		AtPaywall("Kim", "Sasha");
		Connect();
		Assert.Equal("Get 1 more Friend to play", Text("FriendsNeeded"));
		Assert.Equal("Kim and Sasha are playing", Text("FriendsPlaying"));
		Assert.True(Locked("level_4"));

		Click("Invite");
		Assert.Contains("invite dialog", lines.ToString());
	}
}
