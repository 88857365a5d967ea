using System.Linq;
using SYBEFEN.Ads;
using SYBEFEN.Ads.Tests;
using UnityEngine;
using UnityEngine.UI;

// The first commit's two check scenes, built in code as their Unity scenes would hold them:
// `store-test` (SimpleTest) and `ad-test` (Tests with TestsUI; `ad-test-handler` the older AdTestHandler).
public static class CheckScenes
{
	// puts the check scene named by an argument in place of scene 0
	public static void Register(string[] args)
	{
		if (args.Contains("store-test"))
		{
			Host.RegisterScene(0, BuildStoreTest);
		}
		else if (args.Contains("ad-test"))
		{
			Host.RegisterScene(0, () => BuildAdTest(false));
		}
		else if (args.Contains("ad-test-handler"))
		{
			Host.RegisterScene(0, () => BuildAdTest(true));
		}
	}

	// SimpleTest with its three labels and the five manual action buttons, each named after the method it calls
	public static void BuildStoreTest()
	{
		Transform canvas = NewCanvas("Canvas", null);
		SimpleTest test = NewObject("SimpleTest", canvas).AddComponent<SimpleTest>();
		test.currencyText = NewText("CurrencyText", canvas, "Currency: 0");
		test.singleUseVGCountText = NewText("SingleUseVGCountText", canvas, "SingleUseVG: 0");
		test.lifetimeVGCountText = NewText("LifetimeVGCountText", canvas, "LifetimeVG: 0");
		NewButton("GiveCoins", canvas, "Give coins").onClick.AddListener(test.GiveCoins);
		NewButton("BuySingleUseVG", canvas, "Buy single-use").onClick.AddListener(test.BuySingleUseVG);
		NewButton("BuyLifetimeVG", canvas, "Buy lifetime").onClick.AddListener(test.BuyLifetimeVG);
		NewButton("BuyCurrencyPackWithRealMoney", canvas, "Buy the pack").onClick.AddListener(test.BuyCurrencyPackWithRealMoney);
		NewButton("TakeSingleUseVG", canvas, "Take single-use").onClick.AddListener(test.TakeSingleUseVG);
	}

	// a TestCanvas with its List and Popup canvases, the ad settings (the editor provider with its popup prefab)
	// and Tests with one entry per provider, the editor's ticked; or the older AdTestHandler
	public static void BuildAdTest(bool handler)
	{
		TestCanvas testCanvas = NewObject("TestCanvas", null).AddComponent<TestCanvas>();
		testCanvas.List = NewCanvas("List", testCanvas.transform).GetComponent<Canvas>();
		testCanvas.Popup = NewCanvas("Popup", testCanvas.transform).GetComponent<Canvas>();

		UnityAdSettings adSettings = NewObject("UnityAdSettings", null).AddComponent<UnityAdSettings>();
		adSettings.UnityEditorAdProviderSettings = new UnityEditorAdProviderSettings { UnityEditorAd = NewAdPopupPrefab() };
		adSettings.UnityEditorAdProviderSettings.SupportedPlatforms.Unity = true;
		adSettings.UnityEditorAdProviderSettings.SupportedAdFormats.ImageAdFormat = true;
		adSettings.UnityEditorAdProviderSettings.SupportedAdFormats.VideoAdFormat = true;

		if (handler)
		{
			SetField(NewObject("AdTestHandler", null).AddComponent<AdTestHandler>(), "testCanvas", testCanvas);
			return;
		}
		Tests tests = NewObject("Tests", null).AddComponent<Tests>();
		SetField(tests, "testCanvas", testCanvas);
		SetField(tests, "adProviderForTesting", System.Enum.GetValues(typeof(Tests.AdProviderForTesting.AdProviderForTestingEnum))
			.Cast<Tests.AdProviderForTesting.AdProviderForTestingEnum>()
			.Select(e => new Tests.AdProviderForTesting { adProviderForTestingEnum = e, doTest = e == Tests.AdProviderForTesting.AdProviderForTestingEnum.UnityEditor })
			.ToList());
	}

	// the editor ad as a prefab: a canvas with its three buttons
	static UnityEditorAdPopup NewAdPopupPrefab()
	{
		GameObject prefab = Host.Prefab(new GameObject("UnityEditorAdPopup"));
		prefab.AddComponent<Canvas>();
		UnityEditorAdPopup popup = prefab.AddComponent<UnityEditorAdPopup>();
		NewText("AdText", prefab.transform, "Editor ad");
		popup.WatchToEndButton = NewButton("WatchToEndButton", prefab.transform, "Watch to the end");
		popup.ClickButton = NewButton("ClickButton", prefab.transform, "Click the ad");
		popup.CloseButton = NewButton("CloseButton", prefab.transform, "Close");
		return popup;
	}

	static GameObject NewObject(string name, Transform parent)
	{
		GameObject go = new GameObject(name);
		go.transform.SetParent(parent, false);
		return go;
	}

	static Transform NewCanvas(string name, Transform parent)
	{
		return NewObject(name, parent).AddComponent<Canvas>().transform;
	}

	static Text NewText(string name, Transform parent, string text)
	{
		Text label = NewObject(name, parent).AddComponent<Text>();
		label.text = text;
		return label;
	}

	static Button NewButton(string name, Transform parent, string label)
	{
		return NewText(name, parent, label).gameObject.AddComponent<Button>();
	}

	// a private [SerializeField] the scene would hold
	static void SetField(object target, string field, object value)
	{
		target.GetType().GetField(field, System.Reflection.BindingFlags.Instance | System.Reflection.BindingFlags.NonPublic).SetValue(target, value);
	}
}
