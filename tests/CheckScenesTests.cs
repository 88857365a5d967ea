using System;
using System.IO;
using System.Linq;
using UnityEngine;
using UnityEngine.UI;
using Xunit;

// The first commit's check scenes (player/CheckScenes.cs) driven through the frame loop.
public class CheckScenesTests
{
	static void Load(Action build)
	{
		MainScene.Start(Path.Combine(Path.GetTempPath(), "checks_" + Guid.NewGuid().ToString("N")), build);
	}

	static Text[] Texts()
	{
		return Host.Objects.Where(go => go.activeInHierarchy).Select(go => go.GetComponent<Text>()).Where(t => t != null).ToArray();
	}

	static string[] Lines(Color color)
	{
		return Texts().Where(t => t.color == color).Select(t => t.text).ToArray();
	}

	// job 17: one line per check; the market pack comes back unpaid, so it and the weapon it would fund are red
	[Fact]
	public void StoreChecksDrawALineEachAndTheManualActionsWork()
	{
		Load(CheckScenes.BuildStoreTest);
		Host.Run(0.5f);
		Assert.Equal(8, Lines(Color.green).Length);
		Assert.Equal(new[] { "UserCancelled:BuyMarketItem_BuyCurrencyPack_ShowIAPDialogRecieveCoins",
			"InsufficientBalance:BuyItem_BuyLifetimeVGWeapon_SuccessfullyPurchaseLifetimeVGWeapon" }, Lines(Color.red));

		Program.Click("GiveCoins");
		Program.Click("BuySingleUseVG");
		Host.Run(0.1f);
		Assert.Equal("Currency: 40", PlayerRun.Text("CurrencyText"));
		Assert.Equal("SingleUseVG: 3", PlayerRun.Text("SingleUseVGCountText"));
	}

	// job 18: the prompt runs each editor test, the editor ad's buttons answer it; closing the video early fails its completion test
	[Fact]
	public void AdChecksRunTestByTestToTheEnd()
	{
		Load(() => CheckScenes.BuildAdTest(false));
		Host.Run(0.1f);
		foreach (string name in new[] { "Prompt", "WatchToEndButton", "Prompt", "CloseButton", "Prompt", "ClickButton", "WatchToEndButton", "Prompt", "CloseButton" })
		{
			Program.Click(name == "Prompt" ? "New Game Object" : name);
			Host.Run(0.1f);
		}
		Assert.Equal(3, Lines(Color.green).Length);
		Assert.Equal(new[] { "UnityEditorAdProvider: VideoAdFormat-Show_Complete_CompleteTheShownAd`2: FAILED" }, Lines(Color.red));
		Assert.Contains("All tests have been completed...", Texts().Select(t => t.text));
	}

	// the older AdTestHandler holds no tests, so it reports all completed at once
	[Fact]
	public void AdTestHandlerWithoutTestsCompletesAtOnce()
	{
		Load(() => CheckScenes.BuildAdTest(true));
		Host.Run(0.1f);
		Assert.Contains("All tests have been completed...", Texts().Select(t => t.text));
	}
}
