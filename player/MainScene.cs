/*
 * Builds the game's scenes for the host from code. Start resets the host, registers a scene 0
 * builder and Build as scene 1, then loads scene 0. Build creates every object of the main scene
 * and fills component fields either directly or by passing a field name to Set. The small static
 * helpers below make the screens, prefabs, store popups and buttons that Build wires together. The
 * gameServer field outlives each build, so the stub server is started once per process. Describe
 * reads back the current screen for the show command.
 */
using System.Collections.Generic;
using System.IO;
using System.Linq;
using SpriterDotNet;
using SpriterDotNetUnity;
using SYBEFEN.Ads;
using SYBEFEN.Analytics;
using UnityEngine;
using UnityEngine.UI;
using static SceneBuilder;

// Scene 1, the main scene, built in code from the game's own components as the Unity scene holds it:
// managers first (each Awake finds the singletons it uses), then the canvas with the pager of screens
// and the HUD, the prefabs the code instantiates, and the buttons wired to their handlers.
public static class MainScene
{
	/// <summary>
	/// Holds the stub game server's address. The `??` in Build starts the stub only while this is
	/// null, so every later build in the same process, such as a test calling Start again, reuses
	/// the first address.
	/// </summary>
	static string gameServer;

	// resets the host on a data folder and starts the game from scene 0, the loading screen or a check scene
	// in its place, as the player does (tests use it)
	public static void Start(string dataFolder, System.Action checkScene = null)
	{
		Host.Reset(dataFolder);
		// KillAll drops every DOTween tween still running, so no tween from an earlier run carries
		// over into the freshly reset host.
		DG.Tweening.DOTween.KillAll();
		// A check scene builder replaces scene 0 entirely. Scene 1 is still registered, so a check
		// scene could still load the main scene.
		Host.RegisterScene(0, checkScene ?? (() => new GameObject("LoadingScreen").AddComponent<LoadingScreenBehaviour>()));
		Host.RegisterScene(1, Build);
		// Build is registered as a delegate and not called here, so the main scene is only built
		// when something loads scene 1.
		Host.LoadScene(0);
	}

	// what `show` tells of the main scene: the current screen, the UI state, and a level's stars and lock
	public static string Describe()
	{
		BaseScreen screen = ScreenManager.GetCurrentScreen();
		// The screen's name is its type name, except for levels, which Level renames to the level
		// name. A level line therefore starts like "screen Level3 (...)".
		string line = "screen " + screen.name + " (" + ScreenManager.GetCurrentScreenIndex() + "), state " + UIStateManager.instance.CurrentState;
		// Only boss screens add the star count and a lock marker. For example, a locked level with
		// no stars ends in ", stars 0, locked". Every other screen reports just its name, index
		// and UI state.
		if (screen is BossScreen level)
		{
			line += ", stars " + level.BossScreenInfo.PlayerLevelData.Stars + (level.IsLocked() ? ", locked" : "");
		}
		return line;
	}

	public static void Build()
	{
		GameObject camera = new GameObject("Main Camera");
		// Giving it the MainCamera tag lets lookups by that tag, such as Camera.main, find this
		// camera.
		camera.tag = "MainCamera";
		camera.AddComponent<Camera>();

		// managers
		GameManager gameManager = new GameObject("GameManager").AddComponent<GameManager>();
		new GameObject("UIStateManager").AddComponent<UIStateManager>();
		GameObject music = new GameObject("MusicManager");
		music.AddComponent<MusicManager>().audioSource = music.AddComponent<AudioSource>();
		new GameObject("ValranorSocialManager").AddComponent<ValranorSocialManager>();
		ValranorDatabase database = new GameObject("ValranorDatabase").AddComponent<ValranorDatabase>();
		// The database file is kept under persistentDataPath, so each data folder given to Start
		// has its own database.
		database.firebaseDatabasePath = Path.Combine(Application.persistentDataPath, "database.json");
		gameServer = gameServer ?? GameServerStub.Start(0);
		// The file name is appended with no separator, so the stub's address must already end in a
		// slash for the login address to be well formed.
		database.loginAddress = gameServer + "login.php";
		new GameObject("ValranorHighscoreManager").AddComponent<ValranorHighscoreManager>();
		ValranorPushManager push = new GameObject("ValranorPushManager").AddComponent<ValranorPushManager>();
		push.ApplicationCode = "VALRA-N0R00";
		push.GcmProjectNumber = "000000000000";
		GameObject ads = new GameObject("ValranorAdManager");
		ads.AddComponent<ValranorAdManager>();
		UnityAdSettings adSettings = ads.AddComponent<UnityAdSettings>();
		// Each provider gets its own platforms: the editor provider runs on Unity only, Vungle on
		// Android, iOS and Windows 10, Heyzap and Supersonic on Android and iOS, and Microsoft on
		// Windows 10 only. AdSettings gives all of them video as their only ad format.
		adSettings.UnityEditorAdProviderSettings = AdSettings(new UnityEditorAdProviderSettings(), false, false, false, true);
		// The editor ad is assigned after AdSettings, because AdSettings replaces only the
		// platform and format objects and leaves this field alone.
		adSettings.UnityEditorAdProviderSettings.UnityEditorAd = AdPopup();
		adSettings.VungleAdProviderSettings = AdSettings(new VungleAdProviderSettings(), true, true, true, false);
		adSettings.HeyzapAdProviderSettings = AdSettings(new HeyzapAdProviderSettings(), true, true, false, false);
		adSettings.SupersonicAdProviderSettings = AdSettings(new SupersonicAdProviderSettings(), true, true, false, false);
		adSettings.MicrosoftAdProviderSettings = AdSettings(new MicrosoftAdProviderSettings(), false, false, true, false);
		EconomyManager economy = new GameObject("EconomyManager").AddComponent<EconomyManager>();
		// The energy cap and the two refresh periods are filled through Set by field name, while
		// the two ad gains below are assigned as accessible fields directly.
		Set(economy, "maxRefreshableEnergy", 5);
		Set(economy, "refreshEnergyEveryXMinutes", 3);
		Set(economy, "refreshPresentEveryXMinutes", 60);
		economy.energyGainForWatchingAd = 2;
		economy.grooveGainForWatchingAd = 2;

		// The spawner is created now but filled only after the canvas exists, because its spawners
		// and its canvas field need the UI transform.
		SpawnManager spawner = new GameObject("SpawnManager").AddComponent<SpawnManager>();

		GameObject canvas = Ui("Canvas", null);
		canvas.AddComponent<Canvas>();
		canvas.AddComponent<GraphicRaycaster>();
		// The canvas is 1080 by 1920 units, and the 0.01 scale makes it span 10.8 by 19.2 world
		// units.
		Size(canvas.transform, 1080, 1920);
		canvas.transform.localScale = Vector3.one * 0.01f;
		Transform ui = canvas.transform;
		Ui<BackgroundColorSwitcher>("Background", ui).circle = Prefab(ColorCircle());
		GameObject ground = Ui("Ground", ui, 0, -800);
		// The ground's state list covers the playing states and leaves out InMenu, the reverse of
		// MenuHud below, which lists InMenu alone.
		ground.AddComponent<UIItemStates>().states = new[] { State.Game, State.BossWarning, State.Boss, State.BroModeFail, State.Tutorial };
		ground.AddComponent<GroundReferencer>();

		// the pager: its content holds the screens in the order a player meets them
		GameObject pager = Ui("Pager", ui);
		// The pager is the same size as the canvas, so exactly one 1080-wide screen of the content
		// fits in view.
		Size(pager.transform, 1080, 1920);
		ScrollRect scroll = pager.AddComponent<ScrollRect>();
		pager.AddComponent<ScrollToContent>().scrollRect = scroll;
		GameObject content = Ui("Content", Ui("Viewport", pager.transform).transform);
		content.AddComponent<OnContentChange>();
		// This cast needs the object Ui makes to carry a RectTransform, as do the other
		// RectTransform casts in this file.
		scroll.content = (RectTransform)content.transform;
		// The note circle prefab is made before the screens so that the tutorial and GameManager
		// share the same prefab.
		GameObject noteCircle = Prefab(NoteCircle());
		// Each call passes the current value of screens as the page index and then advances it.
		// After the last call, screens equals the number of pages.
		int screens = 0;
		// The little girl's screen is always index 0, at x 0.
		LittleGirl(Screen<LittleGirlScreen>(content, screens++));
		// the tutorial joins the pager until it is completed (its Start begins the tutorial whatever screen shows)
		if (PlayerPrefs.GetInt("has_completed_tutorial") == 0)
		{
			// When present, the tutorial takes index 1 and pushes every later screen one page to
			// the right. Level1 is then index 2 instead of 1.
			Tutorial(Screen<TutorialScreen1>(content, screens++), noteCircle);
		}
		// One boss prefab with six animations is shared by all four levels. Each level's
		// BossInstantiationHandler points at this prefab's BossAnimation.
		GameObject boss = Prefab(Animated("Boss", "Default", "Hit_0", "Hit_1", "Hit_2", "Fail_0", "Death_0"));
		boss.AddComponent<AudioSource>();
		Set(boss.AddComponent<BossAnimation>(), "hitSounds", new[] { new AudioClip("hit", 0.3f) });
		// Only Level1 is forced open. The other three levels get a lock overlay inside Level.
		Level(Screen<BossScreen>(content, screens++), "Level1", boss, true);
		Level(Screen<BossScreen>(content, screens++), "Level2", boss, false);
		Review(Screen<ReviewScreen>(content, screens++));
		Level(Screen<BossScreen>(content, screens++), "Level3", boss, false);
		Paywall(Screen<ProgressionLockScreen>(content, screens++));
		Level(Screen<BossScreen>(content, screens++), "Level4", boss, false);
		Screen<MoreToComeScreen>(content, screens++);
		// The content width grows with the page count: 9 screens with the tutorial give 9720 wide,
		// and 8 without it give 8640.
		Size(content.transform, screens * 1080, 1920);

		// where fists come from and notes show
		spawner.BromodeSpawners = Enumerable.Range(0, 3).Select(i => Spawn("BroSpawner", ui, Spawner.SpawnType.Valranor, -300 + 300 * i, -500)).ToArray();
		// Both rows have three spawners at x -300, 0 and 300 for i = 0, 1 and 2. The bro row sits
		// at y -500 and the boss row lower, at -700.
		spawner.BossmodeSpawners = Enumerable.Range(0, 3).Select(i => Spawn("BossSpawner", ui, Spawner.SpawnType.Bossfist, -300 + 300 * i, -700)).ToArray();
		spawner.canvas = ui;
		// The fist prefab goes into a field reached by name. Each reward prefab sets exactly one
		// of its three reward flags.
		Set(spawner, "Valranor", Prefab(Fist()));
		spawner.EnergyReward = Prefab(Reward("EnergyReward", true, false, false));
		spawner.GrooveReward = Prefab(Reward("GrooveReward", false, true, false));
		spawner.CandyReward = Prefab(Reward("CandyReward", false, false, true));
		gameManager.noteHolder = Ui("NoteHolder", ui);
		gameManager.noteCircle = noteCircle.GetComponent<NoteCircle>();
		// The line and the outer circle are prefabs for the code to instantiate, while the inner
		// circle is a live child of CenterBeatCircle.
		gameManager.lineBehaviour = Prefab(Ui("Line", null)).AddComponent<LineBehaviour>();
		CenterBeatCircleBehaviour center = Ui<CenterBeatCircleBehaviour>("CenterBeatCircle", ui);
		center.circleTransform = Ui<RawImage>("Circle", center.transform).transform;
		center.outerCircleTransform = Prefab(Ui("OuterCircle", null)).AddComponent<RawImage>().transform;

		// the HUD
		economy.energyLabel = Label("Energy", ui, "", -400, 900);
		Label("EnergyTimer", ui, "", -400, 850).gameObject.AddComponent<EnergyTimerBehaviour>();
		economy.grooveLabel = Label("Groove", ui, "", -200, 900);
		CandyUpgrader candy = Ui<CandyUpgrader>("CandyBag", ui, 400, 900);
		Set(candy, "candyCountLabel", Label("Candy", candy.transform));
		Set(candy, "candyBag", candy.gameObject.AddComponent<RawImage>());
		// the two bag textures it switches between, and the bigger bags it shows from 100, 500, 1000 and 5000 candy
		Set(candy, "candyBag_empty", new Texture { name = "CandyBagEmpty" });
		Set(candy, "candyBag_full", new Texture { name = "CandyBagFull" });
		for (int i = 1; i <= 4; i++)
		{
			GameObject bag = Ui("Bigbag" + i, candy.transform);
			bag.SetActive(false);
			Set(candy, "Bigbag" + i, bag);
		}
		// The four Bigbag objects were just deactivated, and GetComponentInChildren passes over
		// inactive objects by default. So they cannot supply this label; the Candy label made
		// above is the active Text under the bag.
		economy.candyLabel = candy.GetComponentInChildren<Text>();
		economy.spawnParent = Ui("Popups", ui).transform;
		// Both store popups are prefabs built by the same helper. The flag picks the energy
		// buttons (true) or the groove buttons (false).
		economy.energyPopup = Prefab(StorePopup("EnergyPopup", economy, true)).GetComponent<PopupBehaviour>();
		economy.groovePopup = Prefab(StorePopup("GroovePopup", economy, false)).GetComponent<PopupBehaviour>();
		HasUnlimitedEnergyCheck unlimited = Ui<HasUnlimitedEnergyCheck>("UnlimitedEnergy", ui, -400, 950);
		unlimited.unlimitedSign = unlimited.gameObject.AddComponent<RawImage>();
		// The unlimited-energy sign sits just above the energy label and starts with its image
		// disabled.
		unlimited.unlimitedSign.enabled = false;

		GameObject play = Ui("GameHud", ui);
		play.AddComponent<AudioSource>();
		ProgressbarBehaviour progress = play.AddComponent<ProgressbarBehaviour>();
		progress.comboText = Label("Combo", play.transform, "", 400, 700);
		progress.scoreText = Label("Score", play.transform, "", 400, 800);
		LifeLineHandler lifelines = Ui<LifeLineHandler>("LifeLines", play.transform, 0, 850);
		// LifeLineHandler gets four LifeLine children under it, at y 850 in the game HUD.
		for (int i = 0; i < 4; i++)
		{
			LifeLine(lifelines.transform);
		}
		Ui<PlayerFistTarget>("PlayerFistTarget", ui, 0, -300);
		Ui<ValraNorTarget>("ValraNorTarget", ui, 0, 300);
		Ui<ResultBumpLabelBehaviour>("ResultBump", ui).resultLabels = new Texture[4];
		LevelResultLabel result = Ui<LevelResultLabel>("LevelResult", ui, 0, 400);
		Ui<RawImage>("Back", result.transform);
		Ui<RawImage>("Front", result.transform);
		// Each of the result label's back and front arrays has three slots, matching the three
		// stars Stars makes below.
		result.resultTextureBack = new Texture[3];
		result.resultTextureFront = new Texture[3];
		result.starParent = Stars(result.transform);
		BossEffects effects = Ui<BossEffects>("BossEffects", ui);
		gameManager.bossEffects = effects;
		// The finish transforms are listed front first, then back.
		effects.frontAndBackFinishTransforms = new List<Transform> { Ui("FinishFront", effects.transform).transform, Ui("FinishBack", effects.transform).transform };
		effects.hitEffect = Prefab(Ui("Hit", null));
		effects.hitEffect.AddComponent<RawImage>();
		effects.smackLabel = Prefab(Ui("SmackLabel", null));
		// RandomStartingFrame's img field is given the RawImage on the same smack label prefab.
		Set(effects.smackLabel.AddComponent<RandomStartingFrame>(), "img", effects.smackLabel.AddComponent<RawImage>());

		// The smack button sits at (0, -300), the same spot as PlayerFistTarget. Its click runs
		// SmackClicked.
		SmackButtonBehaviour smack = Ui<SmackButtonBehaviour>("Smack", ui, 0, -300);
		smack.smackwobble = smack.gameObject.AddComponent<WobbleBehaviour>();
		smack.smackScaler = smack.gameObject.AddComponent<ScaleBreathBehaviour>();
		smack.smackHover = smack.gameObject.AddComponent<HoverBehaviour>();
		smack.startGameButton = smack.gameObject.AddComponent<Button>();
		smack.startGameButton.onClick.AddListener(smack.SmackClicked);
		// The gift button sits 90 units above the smack button. Its click runs GiftButtonClicked.
		GiftButtonBehaviour gift = Ui<GiftButtonBehaviour>("Gift", ui, 0, -210);
		gift.gameObject.AddComponent<ActivateDeactivateTweenBehaviour>().isKeepGameObjectActive = true;
		gift.gameObject.AddComponent<Button>().onClick.AddListener(gift.GiftButtonClicked);
		gift.giftRectTransform = (RectTransform)gift.transform;
		GameObject menu = Ui("MenuHud", ui);
		menu.AddComponent<UIItemStates>().states = new[] { State.InMenu };
		// JumpNext goes at x 450 with direction 1 and JumpBack at x -450 with direction -1, since
		// Jumper places each one at direction times 450.
		Jumper("JumpNext", menu.transform, 1);
		Jumper("JumpBack", menu.transform, -1);
		LevelInfo(ui);
		Press("ClearData", ui, economy.ClearData);

		// the fail popup
		GameObject fail = Ui("FailPopup", ui);
		FailPopupBehavior failPopup = fail.AddComponent<FailPopupBehavior>();
		// The retry button's UIItemStates gets no state list here, unlike the four buttons passed
		// through FailButton, which list only BroModeFail.
		Set(failPopup, "retryButton", Ui("Retry", fail.transform).AddComponent<UIItemStates>());
		// ContinueBG is kept in a local so the PlayForFree handler below can test it.
		UIItemStates continueBG = FailButton(failPopup, "continueBGButton", Ui("ContinueBG", fail.transform));
		// This Continue button calls gameManager.Continue, and the continue cost label is placed
		// under it.
		Button groove = Press("Continue", fail.transform, gameManager.Continue);
		FailButton(failPopup, "continueGrooveButton", groove.gameObject);
		Set(gameManager, "continueCostLabel", Label("ContinueCost", groove.transform));
		failPopup.adButton = Press("ContinueAd", fail.transform, failPopup.ShowAdForContinue);
		failPopup.adButtonImage = failPopup.adButton.gameObject.AddComponent<RawImage>();
		FailButton(failPopup, "continueAdButton", failPopup.adButton.gameObject);
		FailButton(failPopup, "backButton", Press("Exit", fail.transform, gameManager.ExitLevel).gameObject);
		// under the continue buttons: reachable once a watched ad took them away
		FailButton(failPopup, "playForFreeButton", Press("PlayForFree", fail.transform, () =>
		{
			// activeSelf reads only ContinueBG's own flag, so the check does not depend on whether
			// the fail popup around it is active.
			if (!continueBG.gameObject.activeSelf)
			{
				GameManager.instance.ContinueAfterWatchingAd();
			}
		}).gameObject);
		// The popup is deactivated only after all its children and fields are wired, and is then
		// handed to GameManager by field name.
		fail.SetActive(false);
		Set(gameManager, "FailPopupHolder", fail);

		Fill("GameManager.lastSpawnedNote", "BossScreen.boss", "BossScreen.lockOverlay");
	}

	// the editor ad as a prefab with its three buttons (the ad check scene's too)
	public static UnityEditorAdPopup AdPopup()
	{
		UnityEditorAdPopup adPopup = Prefab(Ui("EditorAdPopup", null)).AddComponent<UnityEditorAdPopup>();
		// Press gets no handler here, unlike its other calls in this file.
		adPopup.WatchToEndButton = Press("WatchToEndButton", adPopup.transform);
		adPopup.ClickButton = Press("ClickButton", adPopup.transform);
		adPopup.CloseButton = Press("CloseButton", adPopup.transform);
		return adPopup;
	}

	static T Screen<T>(GameObject content, int index) where T : BaseScreen
	{
		// Page i starts i widths to the right. For example, index 3 gives x 3240, and the name is
		// the screen's type name until Level renames it.
		T screen = Ui<T>(typeof(T).Name, content.transform, index * 1080, 0);
		Size(screen, 1080, 1920);
		return screen;
	}

	static GameObject Animated(string name, params string[] animations)
	{
		GameObject go = Ui(name, null);
		// Every named animation becomes a SpriterAnimation of Length 1, in the order the arguments
		// give.
		go.AddComponent<SpriterDotNetBehaviour>().Animations = animations.Select(a => new SpriterAnimation { Name = a, Length = 1 }).ToList();
		return go;
	}

	static void LittleGirl(LittleGirlScreen girl)
	{
		girl.girlAnimation = Animated("Girl", "Default_lillipop_lick", "Default_lillipop_steal", "Default_text", "Point_Text", "Point_Hit_Text").AddComponent<littleGirlAnimation>();
		// Passing false keeps the animation's local position, rotation and scale as they are,
		// instead of preserving its world placement under the new parent.
		girl.girlAnimation.transform.SetParent(girl.transform, false);
		Set(girl, "CandyBag", Ui<RawImage>("CandyBag", girl.transform).gameObject);
		Set(girl, "IntroSong_2_loop", new AudioClip("IntroSong_2_loop", 8));
		GameObject gather = Ui("GatherAndSmack", girl.transform);
		GatherAndSmackBehaviour gatherAndSmack = gather.AddComponent<GatherAndSmackBehaviour>();
		gatherAndSmack.wobbleBehaviour = gather.AddComponent<WobbleBehaviour>();
		gatherAndSmack.hoverBehaviour = gather.AddComponent<HoverBehaviour>();
		// GatherAndSmack starts inactive, with its wobble and hover behaviours on the same object.
		gather.SetActive(false);
		Set(girl, "gatherAndSmack", gatherAndSmack);
		girl.smackTheLittleGirlButton = Press("SmackGirl", girl.transform, girl.SmackLittleGirl);
	}

	static void Tutorial(TutorialScreen1 tutorial, GameObject noteCircle)
	{
		// This is the same note circle prefab that Build hands to GameManager.
		tutorial.noteCircle = noteCircle;
		tutorial.tutorialMusic_start = new AudioClip("TutorialStart", 8);
		tutorial.tutorialMusic_end = new AudioClip("TutorialEnd", 2);
		tutorial.tutorialTest = new AudioClip("TutorialBeat", 8);
		Transform t = tutorial.transform;
		tutorial.brosApproachArrows = Ui<RawImage>("brosApproachArrows", t).rectTransform;
		// Each tutorial line gets as many Word objects as its count: 7, 5, 7, 3, 4, 6 and 8 for
		// the lines in this order.
		tutorial.butAReal = Words(t, 7);
		tutorial.NiceLets = Words(t, 5);
		tutorial.awesomeNow = Words(t, 7);
		tutorial.groovy = Words(t, 3);
		tutorial.tapthecircle = Words(t, 4);
		tutorial.YouCanHold = Words(t, 6);
		tutorial.beatExplanation = Words(t, 8);
		// One lifeline is used for the explanation. The holder at y -250 gets two more below.
		tutorial.lifelineExplainedScript = LifeLine(t);
		tutorial.lifelineExplainedRect = (RectTransform)tutorial.lifelineExplainedScript.transform;
		tutorial.lifelineHolderScript = Ui<LifeLineHandlerTutorial>("LifeLineHolder", t, 0, -250);
		tutorial.lifelineHolderRect = (RectTransform)tutorial.lifelineHolderScript.transform;
		LifeLine(tutorial.lifelineHolderRect);
		LifeLine(tutorial.lifelineHolderRect);
		tutorial.comboText = Label("TutorialCombo", t);
		tutorial.comboInstructionText = Label("TutorialInstruction", t);
	}

	// the words of a tutorial line, each popping on its own
	static RectTransform[] Words(Transform parent, int count)
	{
		// Every word is named Word, so they differ only by their position in the returned array,
		// which follows creation order.
		return Enumerable.Range(0, count).Select(i => (RectTransform)Ui("Word", parent).transform).ToArray();
	}

	static LifeLine LifeLine(Transform parent)
	{
		GameObject go = Ui("LifeLine", parent);
		go.AddComponent<RawImage>();
		go.AddComponent<AudioSource>();
		return go.AddComponent<LifeLine>();
	}

	static void Level(BossScreen screen, string level, GameObject boss, bool open)
	{
		// Renaming replaces the type name set by Screen, so Describe prints for example Level2
		// instead of BossScreen.
		screen.name = level;
		Set(screen, "levelName", level);
		// `as` yields null when the resource is missing or is not a TextAsset. The field is then
		// left null rather than an exception being thrown here.
		Set(screen, "levelDataTextAsset", Resources.Load("Levels/" + level) as TextAsset);
		Set(screen, "isForcedUnlocked", open);
		// Each level's handler points at the BossAnimation of the one shared boss prefab.
		Ui<BossInstantiationHandler>("Boss", screen.transform).boss = boss.GetComponent<BossAnimation>();
		// Open levels get no lockOverlay from this method.
		if (!open)
		{
			Set(screen, "lockOverlay", Lock(screen.transform));
		}
		FinishHim finish = Ui<FinishHim>("FinishHim", screen.transform);
		Ui<Text>("FinishBack", finish.transform);
		Ui<Text>("FinishFront", finish.transform);
		Set(screen, "finishHim", finish);
	}

	static GameObject Lock(Transform screen)
	{
		// Lock returns the GameObject, not the behaviour, because its callers store it as a lock
		// overlay object. The background image is on the same object.
		LockBehaviour lockBehaviour = Ui<LockBehaviour>("Lock", screen);
		lockBehaviour.bg = lockBehaviour.gameObject.AddComponent<RawImage>();
		return lockBehaviour.gameObject;
	}

	static void Review(ReviewScreen review)
	{
		// The review screen is also locked, and it takes the overlay as a direct field assignment
		// rather than through Set.
		review.lockOverlay = Lock(review.transform);
		review.gift = Ui<RawImage>("ReviewGift", review.transform).transform;
		review.particleHolder = Prefab(Ui("GiftParticles", null));
		Ui<ParticleSystem>("Particles", review.particleHolder.transform);
		// The review girl has five animations and the signs four. Both are prefabs driven by a
		// BasicAnimationHandler.
		review.reviewGirl = Prefab(Animated("ReviewGirl", "enter", "point", "loop", "awesome", "sucks"));
		review.reviewGirl.AddComponent<BasicAnimationHandler>();
		review.signs = Prefab(Animated("Signs", "enter", "loop", "awesome", "sucks"));
		review.signs.AddComponent<BasicAnimationHandler>();
		// The two review lines get 4 words and 2 words.
		review.whatDoYouThink = Words(review.transform, 4);
		review.youRock = Words(review.transform, 2);
		review.chooseOneScaler = Ui<ScaleBreathBehaviour>("ChooseOne", review.transform);
		review.chooseOne = (RectTransform)review.chooseOneScaler.transform;
		// Both buttons go to RateApp; only the true or false argument differs.
		review.awesomeButton = Press("Awesome", review.transform, () => review.RateApp(true));
		review.sucksButton = Press("Sucks", review.transform, () => review.RateApp(false));
	}

	static void Paywall(ProgressionLockScreen paywall)
	{
		paywall.lockOverlay = Lock(paywall.transform);
		GameObject menu = Ui("PaywallMenu", paywall.transform);
		Set(paywall, "menu", menu);
		GameObject notConnected = Ui("NotConnected", menu.transform);
		Press("ConnectFacebook", notConnected.transform, paywall.ConnectButtonClick);
		Set(paywall, "NotConnectedLayout", notConnected);
		GameObject connected = Ui("Connected", menu.transform);
		Set(paywall, "ConnectedLayout", connected);
		Set(paywall, "HaveXFriendsText", Label("FriendsNeeded", connected.transform));
		Set(paywall, "WhoIsConnectedText", Label("FriendsPlaying", connected.transform));
		Press("Invite", connected.transform, paywall.InviteButtonClick);
		// Connected is hidden inside the menu, which is hidden too. NotConnected stays active, so
		// activating the menu shows the not-connected layout first.
		connected.SetActive(false);
		Press("SneakPast", menu.transform, paywall.SneakPastButtonClick);
		menu.SetActive(false);
	}

	static void LevelInfo(Transform ui)
	{
		GameObject holder = Ui("LevelInfo", ui, 0, 500);
		LevelInfoHolderBehaviour info = holder.AddComponent<LevelInfoHolderBehaviour>();
		info.canvas = ui;
		// CommonLevelInfoManager is its own object on the canvas, but the labels and stars it
		// drives live under the LevelInfo holder.
		CommonLevelInfoManager common = Ui<CommonLevelInfoManager>("CommonLevelInfo", ui);
		common.holderObject = info;
		common.musicTitle = Label("MusicTitle", holder.transform);
		common.createdBy = Label("MadeBy", holder.transform);
		common.starsTransform = Stars(holder.transform);
		common.highScoreText = Label("HighScore", holder.transform);
		common.previousScoreText = Label("LastScore", holder.transform);
		common.placementText = Label("Placement", holder.transform);
		Press("Credits", holder.transform, info.ShowCredit);
		FriendHighscoreBehaviour friends = holder.AddComponent<FriendHighscoreBehaviour>();
		// The connect button is stored as a GameObject; its click runs info.ConnectViaLabel.
		friends.connectToFacebookButton = Press("Connect", holder.transform, info.ConnectViaLabel).gameObject;
		for (int i = 0; i < 4; i++)
		{
			// Each of the four friend rows is named Friend1 to Friend4 and starts inactive. They
			// are appended to friendScores, which must already be a list.
			friendHighscoreItem row = Ui<friendHighscoreItem>("Friend" + (i + 1), holder.transform);
			row.profile = Ui<Image>("Picture", row.transform);
			row.firstName = Label("Name", row.transform);
			row.highscore = Label("FriendScore", row.transform);
			row.gameObject.SetActive(false);
			friends.friendScores.Add(row);
		}
		info.connectPopupHolder = Press("ConnectPopup", holder.transform, info.ConnectViaPopup).transform;
		// The music credits popup is a prefab. Its fields are filled by name, and each link button
		// calls the matching handler on the popup.
		MusicInfoPopupBehavior credits = Prefab(Ui("MusicCredits", null)).AddComponent<MusicInfoPopupBehavior>();
		Set(credits, "levelInfoFreeTextLabel", Label("About", credits.transform));
		Set(credits, "songNameLabel", Label("Song", credits.transform));
		Set(credits, "songListenButton", Press("Listen", credits.transform, credits.ListenClicked));
		Set(credits, "madeByLabel", Label("Author", credits.transform));
		Set(credits, "madeByVisitButton", Press("Visit", credits.transform, credits.VisitClicked));
		Set(credits, "licenseFreeTextLabel", Label("License", credits.transform));
		Set(credits, "licenseButton", Press("LicenseLink", credits.transform, credits.LicenseClicked));
		Press("CloseCredits", credits.transform, credits.CloseClicked);
		info.musicCredits = credits;
	}

	static Transform Stars(Transform parent)
	{
		Transform stars = Ui("Stars", parent).transform;
		for (int i = 0; i < 3; i++)
		{
			// Each of the three stars carries a RawImage and a ScoreStarBehaviour. This group is
			// used both under the level result and in the level info.
			GameObject star = Ui("Star", stars);
			star.AddComponent<RawImage>();
			star.AddComponent<ScoreStarBehaviour>();
		}
		return stars;
	}

	static void Jumper(string name, Transform ui, float direction)
	{
		LastFirstScreenJumperBehaviour jumper = Ui<LastFirstScreenJumperBehaviour>(name, ui, direction * 450, 0);
		// The same direction value that placed the button is stored in the jumper's direction
		// field.
		Set(jumper, "direction", direction);
		jumper.gameObject.AddComponent<Button>().onClick.AddListener(jumper.Clicked);
	}

	static UIItemStates FailButton(FailPopupBehavior popup, string field, GameObject button)
	{
		// Each button passed in is shown only in BroModeFail. Its UIItemStates is stored on the
		// popup under the given field name and returned.
		UIItemStates states = button.AddComponent<UIItemStates>();
		states.states = new[] { State.BroModeFail };
		Set(popup, field, states);
		return states;
	}

	static GameObject Spawn(string name, Transform ui, Spawner.SpawnType type, float x, float y)
	{
		GameObject go = Ui(name, ui, x, y);
		// Every spawner is 200 by 200 units.
		Size(go.transform, 200, 200);
		go.AddComponent<Spawner>().spawnType = type;
		return go;
	}

	static GameObject Fist()
	{
		GameObject fist = Ui("Fist", null);
		fist.AddComponent<ValranorBehaviour>();
		Ui<RawImage>("Hand", fist.transform);
		return fist;
	}

	static GameObject NoteCircle()
	{
		GameObject go = Ui("NoteCircle", null);
		NoteCircle note = go.AddComponent<NoteCircle>();
		// The note circle's private fields are filled by name. The collider on its Note child has
		// radius 60.
		Set(note, "audioSource", go.AddComponent<AudioSource>());
		note.failSounds = new[] { new AudioClip("fail", 0.3f) };
		Image inner = Ui<Image>("Inner", go.transform);
		Set(note, "innerCircleTransform", inner.transform);
		Set(note, "innerCircleImage", inner);
		Set(note, "outlineCircleTransform", Ui("Outline", go.transform).transform);
		Set(note, "circleImage", Ui<RawImage>("Circle", go.transform));
		// show lists enabled 2D colliders by object name, so this one appears as "collider Note".
		Ui<CircleCollider2D>("Note", go.transform).radius = 60;
		return go;
	}

	static GameObject ColorCircle()
	{
		GameObject go = Ui("ColorCircle", null);
		go.AddComponent<Canvas>();
		go.AddComponent<RawImage>();
		// The starting color is picked from these four: red, green, yellow and white.
		Set(go.AddComponent<SetRandomStartingColor>(), "colors", new[] { Color.red, Color.green, Color.yellow, Color.white });
		return go;
	}

	static GameObject Reward(string name, bool energy, bool groove, bool candy)
	{
		GameObject go = Ui(name, null);
		RewardBehaviour reward = go.AddComponent<RewardBehaviour>();
		reward.isEnergyReward = energy;
		reward.isGrooveReward = groove;
		reward.isCandyReward = candy;
		reward.rewardCountText = Label(name, go.transform);
		ActivateDeactivateTweenBehaviour tween = go.AddComponent<ActivateDeactivateTweenBehaviour>();
		// The reward object is destroyed once it finishes deactivating, so each spawned reward can
		// be collected once.
		tween.isDestroyAfterDeactivation = true;
		// Collect gets two handlers: GiveReward and the tween's DeactivateObject.
		Press("Collect", go.transform, reward.GiveReward, tween.DeactivateObject);
		return go;
	}

	static GameObject StorePopup(string name, EconomyManager economy, bool energy)
	{
		GameObject go = Ui(name, null);
		PopupBehaviour popup = go.AddComponent<PopupBehaviour>();
		if (energy)
		{
			// The energy popup gets four store buttons and the groove popup three. Each one is
			// tagged with its event id through Shop.
			Shop(Press("BuyEnergyPack", go.transform, economy.BuyEnergyPack1), "buy_energy_pack");
			Button unlimited = Shop(Press("BuyUnlimitedEnergy", go.transform, economy.BuyUnlimitedEnergy), "buy_unlimited_energy");
			UnlimitedEnergyButton unlimitedButton = unlimited.gameObject.AddComponent<UnlimitedEnergyButton>();
			unlimitedButton.button = unlimited;
			unlimitedButton.rawImag = unlimited.gameObject.AddComponent<RawImage>();
			Button ad = Shop(Press("WatchAdForEnergy", go.transform, economy.WatchAdForEnergy), "ad_for_energy");
			Label("EnergyForAd", ad.transform).gameObject.AddComponent<EnergyAdGainLabel>();
			// The purchase result callback here only logs the result and the item as a warning.
			Shop(Press("BuyEnergyAndGroovePack", go.transform, () => economy.BuyEnergyAndGroovePack(
				(result, item) => Debug.LogWarning("Buying '" + item + "': " + result))), "buy_energy_and_groove_pack");
		}
		else
		{
			Shop(Press("BuyGroovePack1", go.transform, economy.BuyGroovePack1), "buy_groove_pack_1");
			Shop(Press("BuyGroovePack2", go.transform, economy.BuyGroovePack2), "buy_groove_pack_2");
			Button ad = Shop(Press("WatchAdForGroove", go.transform, economy.WatchAdForGroove), "ad_for_groove");
			Label("GrooveForAd", ad.transform).gameObject.AddComponent<GrooveAdGainLabel>();
		}
		// The close button is named after the popup, for example CloseEnergyPopup, so click can
		// tell the two popups' close buttons apart.
		Press("Close" + name, go.transform, popup.ExitPopup);
		return go;
	}

	// the store buttons post a ButtonEvent each click
	static Button Shop(Button button, string eventId)
	{
		// Each store button gets its event id through Set by field name.
		Set(button.gameObject.AddComponent<ButtonEvent>(), "eventID", eventId);
		return button;
	}

	static T AdSettings<T>(T settings, bool android, bool ios, bool windows, bool unity) where T : AdProviderSettings
	{
		// Both objects are replaced, not edited. Any platform or format set earlier is lost, and
		// the new format object sets only video.
		settings.SupportedPlatforms = new SupportedPlatforms { Android = android, iOS = ios, Windows10 = windows, Unity = unity };
		settings.SupportedAdFormats = new SupportedAdFormats { VideoAdFormat = true };
		return settings;
	}
}
