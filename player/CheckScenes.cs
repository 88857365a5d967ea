using System;
using System.Linq;
using SYBEFEN.Ads;
using SYBEFEN.Ads.Tests;
using UnityEngine;
using UnityEngine.UI;
using static SceneBuilder;

// The first commit's two check scenes, built in code as their Unity scenes would hold them:
// `store-test` (SimpleTest) and `ad-test` (Tests with TestsUI; `ad-test-handler` the older AdTestHandler).
public static class CheckScenes
{
	// the check scene an argument names, to start in place of scene 0 (null for none)
	public static Action For(string[] args)
	{
		if (args.Contains("store-test"))
		{
			return BuildStoreTest;
		}
		if (args.Contains("ad-test"))
		{
			return () => BuildAdTest(false);
		}
		if (args.Contains("ad-test-handler"))
		{
			return () => BuildAdTest(true);
		}
		return null;
	}

	// SimpleTest with its three labels and the five manual action buttons, each named after the method it calls
	public static void BuildStoreTest()
	{
		Transform canvas = Ui<Canvas>("Canvas", null).transform;
		SimpleTest test = Ui<SimpleTest>("SimpleTest", canvas);
		test.currencyText = Label("CurrencyText", canvas, "Currency: 0");
		test.singleUseVGCountText = Label("SingleUseVGCountText", canvas, "SingleUseVG: 0");
		test.lifetimeVGCountText = Label("LifetimeVGCountText", canvas, "LifetimeVG: 0");
		NewButton("GiveCoins", canvas, "Give coins").onClick.AddListener(test.GiveCoins);
		NewButton("BuySingleUseVG", canvas, "Buy single-use").onClick.AddListener(test.BuySingleUseVG);
		NewButton("BuyLifetimeVG", canvas, "Buy lifetime").onClick.AddListener(test.BuyLifetimeVG);
		NewButton("BuyCurrencyPackWithRealMoney", canvas, "Buy the pack").onClick.AddListener(test.BuyCurrencyPackWithRealMoney);
		NewButton("TakeSingleUseVG", canvas, "Take single-use").onClick.AddListener(test.TakeSingleUseVG);
	}

	// a TestCanvas with its List and Popup canvases, the ad settings (the editor provider with the main scene's popup prefab)
	// and Tests with one entry per provider, the editor's ticked; or the older AdTestHandler
	public static void BuildAdTest(bool handler)
	{
		TestCanvas testCanvas = new GameObject("TestCanvas").AddComponent<TestCanvas>();
		testCanvas.List = Ui<Canvas>("List", testCanvas.transform);
		testCanvas.Popup = Ui<Canvas>("Popup", testCanvas.transform);

		UnityAdSettings adSettings = new GameObject("UnityAdSettings").AddComponent<UnityAdSettings>();
		adSettings.UnityEditorAdProviderSettings = new UnityEditorAdProviderSettings { UnityEditorAd = MainScene.AdPopup() };
		adSettings.UnityEditorAdProviderSettings.SupportedPlatforms.Unity = true;
		adSettings.UnityEditorAdProviderSettings.SupportedAdFormats.ImageAdFormat = true;
		adSettings.UnityEditorAdProviderSettings.SupportedAdFormats.VideoAdFormat = true;

		if (handler)
		{
			Set(new GameObject("AdTestHandler").AddComponent<AdTestHandler>(), "testCanvas", testCanvas);
			return;
		}
		Tests tests = new GameObject("Tests").AddComponent<Tests>();
		Set(tests, "testCanvas", testCanvas);
		Set(tests, "adProviderForTesting", Enum.GetValues(typeof(Tests.AdProviderForTesting.AdProviderForTestingEnum))
			.Cast<Tests.AdProviderForTesting.AdProviderForTestingEnum>()
			.Select(e => new Tests.AdProviderForTesting { adProviderForTestingEnum = e, doTest = e == Tests.AdProviderForTesting.AdProviderForTestingEnum.UnityEditor })
			.ToList());
	}

	static Button NewButton(string name, Transform parent, string label)
	{
		return Label(name, parent, label).gameObject.AddComponent<Button>();
	}
}
