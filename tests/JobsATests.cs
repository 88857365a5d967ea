/*
 * Plays the main scene as a player would, with clicks, swipes and the host clock, in a folder of
 * its own for each test, either as a first run or through LaterRun with the tutorial done. Tests
 * read the current screen, EconomyManager's balances, saved level data, the texts of named objects
 * and analytics lines captured with Printed. Calling Run twice on the same folder restarts the
 * game on the data the first run saved.
 */
using System;
using System.IO;
using System.Linq;
using System.Reflection;
using DG.Tweening;
using UnityEngine;
using UnityEngine.UI;
using Xunit;
using static PlayerRun;
using Object = UnityEngine.Object;

// JOBS.md 1 (start), 2 (intro and tutorial), 3 (browse the levels), 10 (candy) and 16 (clear data), played
// through the player's main scene with the player's input.
public class JobsATests : IDisposable
{
	/// <summary>
	/// Tutorial states that wait for a tap to continue; PlayTutorial taps whenever the tutorial is
	/// in any of them.
	/// </summary>
	static readonly string[] tapToGoOn = { "YoBroPartGame", "NiceValranor", "BeatTimingExplanationTapToContinue", "LifeLineExplanationWaitForTap" };

	readonly string dir = Path.Combine(Path.GetTempPath(), "jobsA_" + Guid.NewGuid().ToString("N"));

	public void Dispose()
	{
		if (Directory.Exists(dir))
			Directory.Delete(dir, true);
	}

	static BaseScreen Current()
	{
		return ScreenManager.GetCurrentScreen();
	}

	// taps as a player does until the tutorial is left: the fist when a bro fist is in the air or the
	// tutorial waits for a tap, a note circle where it shows once it is nearly full
	static void PlayTutorial(float seconds)
	{
		// Each pass advances the clock by one 60th of a second, and the loop stops early once a
		// BossScreen is the current screen.
		for (float t = 0; t < seconds && !(Current() is BossScreen); t += 1f / 60f)
		{
			// Only an unclicked circle whose fill is above 0.9 gets tapped, so each circle gets
			// one tap near its full mark.
			NoteCircle note = Host.Objects.Where(go => go.activeInHierarchy).Select(go => go.GetComponent<NoteCircle>())
				.FirstOrDefault(n => n != null && !n.clicked && n.GetComponentInChildren<Image>().fillAmount > 0.9f);
			if (note != null)
			{
				Host.Click(note.GetComponentInChildren<Collider2D>().transform.position);
			}
			else if ((SpawnManager.SpawnedValraNors.Count > 0 && !GameManager.instance.PlayerHandInAir || tapToGoOn.Contains(TutorialScreen1.tutorialstate))
				&& Time.frameCount % 10 == 0)
			{
				Host.Click(Vector2.zero);
			}
			Host.Tick(1f / 60f);
		}
	}

	[Fact]
	public void Start_FirstRunPaysTheStarterPack_LaterRunRestoresBalancesAndRefreshTime()
	{
		Run(dir);
		Assert.IsType<LittleGirlScreen>(Current());
		Assert.Equal((5, 5, true), (EconomyManager.Instance.Energy, EconomyManager.Instance.Groove, EconomyManager.Instance.HasPresent));
		Assert.Equal(("5", "5"), (Text("Energy"), Text("Groove")));

		// the smack's price, then the player leaves the game
		EconomyManager.Instance.DoPlayAtCost(1, null);
		DateTime refresh = EconomyManager.Instance.energyRefresher.RefreshDate;
		Host.SendApplicationPause(true);
		Host.SendApplicationQuit();

		Run(dir);
		Assert.IsType<LittleGirlScreen>(Current());
		Assert.Equal((4, 5), (EconomyManager.Instance.Energy, EconomyManager.Instance.Groove));
		Assert.Equal(("4", "5"), (Text("Energy"), Text("Groove")));
		// Both sides are compared in UTC, so a saved time that comes back with a different
		// DateTime kind still matches.
		Assert.Equal(refresh.ToUniversalTime(), EconomyManager.Instance.energyRefresher.RefreshDate.ToUniversalTime());
		Assert.StartsWith("2m", Text("EnergyTimer"));

		// the main scene loaded again in the same process: the old scene's objects leave the static events
		Program.Click("JumpNext");
		Host.Run(2);
		Host.LoadScene(1);
		Host.Run(1);
		// Open generic types are skipped because their static fields cannot be read; every static
		// delegate field in the game's assembly is then expanded into its subscribers.
		string[] dead = typeof(GameManager).Assembly.GetTypes().Where(t => !t.ContainsGenericParameters)
			.SelectMany(t => t.GetFields(BindingFlags.Static | BindingFlags.NonPublic | BindingFlags.Public))
			.Where(f => typeof(Delegate).IsAssignableFrom(f.FieldType))
			.SelectMany(f => ((Delegate)f.GetValue(null))?.GetInvocationList() ?? new Delegate[0])
			.Where(d => d.Target is Object o && o == null).Select(d => d.Target.GetType().Name).Distinct().ToArray();
		Assert.Empty(dead);
	}

	[Fact]
	public void Tutorial_FirstRunPlaysItOnTheBeatToTheFirstLevel_LaterRunStartsWithoutIt()
	{
		string printed = Printed(() =>
		{
			Run(dir);
			Assert.Equal(State.Tutorial, UIStateManager.instance.CurrentState);
			Host.Run(10);
			Program.Click("SmackGirl");
			Assert.Equal("Point_Hit_Text", Object.FindObjectOfType<littleGirlAnimation>().currentAnimation);
			Program.Swipe(-1);
			Host.Run(2);
			Assert.IsType<TutorialScreen1>(Current());
			Assert.False(Active("JumpNext"));
			PlayTutorial(150);
			Host.Run(2);
		});

		// Tutorial steps 0 to 5 must each log both a start line and a complete progression line.
		for (int step = 0; step <= 5; step++)
		{
			Assert.Contains("progression Start Tutorial:" + step, printed);
			Assert.Contains("progression Complete Tutorial:" + step, printed);
		}
		Assert.Equal(1, PlayerPrefs.GetInt("has_completed_tutorial"));
		Assert.Equal("Level1", Current().name);

		printed = Printed(() => Run(dir));
		Assert.DoesNotContain("Tutorial", printed);
		Assert.Null(Object.FindObjectOfType<TutorialScreen1>());
		Assert.Equal(State.InMenu, UIStateManager.instance.CurrentState);
		Assert.IsType<LittleGirlScreen>(Current());
		Assert.Equal("Level1", ScreenManager.GetScreen(1).name);
	}

	[Fact]
	public void Browse_JumpersSwipesAndLevelInfo_LockedLevelDoesNotStart()
	{
		// The host points at dir before the level data is saved, so LaterRun(dir) finds 2 stars, a
		// score of 1234 and a previous score of 1000.
		Host.Reset(dir);
		PlayerData.SaveData(new PlayerData.PlayerLevelData { LevelId = "level_1", Stars = 2, Score = 1234, PreviousScore = 1000, Locked = false });
		LaterRun(dir);

		Program.Click("JumpNext");
		Host.Run(2);
		Assert.Equal("Level1", Current().name);
		Assert.Equal(("Bro Beat", "Valranor Crew", "1234", "Last Score: 1000"), (Text("MusicTitle"), Text("MadeBy"), Text("HighScore"), Text("LastScore")));
		// Two saved stars light two of the three star images fully; the third stays at alpha 0.4.
		Assert.Equal(new[] { 1f, 1f, 0.4f }, CommonLevelInfoManager.instance.starsTransform.GetComponentsInChildren<RawImage>().Select(s => s.color.a));

		Program.Swipe(-1);
		Host.Run(2);
		Assert.Equal("Level2", Current().name);
		Assert.Equal(("Candy Thief", "", ""), (Text("MusicTitle"), Text("HighScore"), Text("LastScore")));
		Assert.False(Active("Smack"));
		GameManager.instance.StartGame();
		Assert.Equal((State.InMenu, 5), (UIStateManager.instance.CurrentState, EconomyManager.Instance.Energy));

		// back: first to the furthest open level, from there to the first screen
		Program.Click("JumpBack");
		Host.Run(2);
		Assert.Equal("Level1", Current().name);
		Program.Click("JumpBack");
		Host.Run(2);
		Assert.IsType<LittleGirlScreen>(Current());
		Program.Swipe(-1);
		Host.Run(2);
		Assert.Equal("Level1", Current().name);

		// the smack button there breathes, wobbles and hovers, one loop each
		SmackButtonBehaviour smack = Object.FindObjectOfType<SmackButtonBehaviour>();
		// DOTween.Kill returns how many tweens it killed, so getting 1 for each field means each
		// loop runs exactly once.
		Assert.Equal(new[] { 1, 1, 1 }, new object[] { smack.smackScaler, smack.smackwobble, smack.smackHover }.Select(b => DOTween.Kill(b)));
	}

	[Fact]
	public void MusicCredits_ShowTheLevelsTexts_AndOpenOnlyItsLinks()
	{
		LaterRun(dir);
		Program.Click("JumpNext");
		Host.Run(2);
		Program.Click("Credits");
		Host.Run(1);
		Assert.Equal(("Level 1 of Valranor.", "Bro Beat", "Valranor Crew", "Placeholder music: silence."), (Text("About"), Text("Song"), Text("Author"), Text("License")));
		Assert.False(Active("Listen") || Active("Visit") || Active("LicenseLink"));
		Program.Click("CloseCredits");
		Host.Run(1);
		Assert.False(Active("MusicCredits(Clone)"));

		Program.Swipe(-1);
		Host.Run(2);
		Program.Click("Credits");
		Host.Run(1);
		Assert.Equal("Level 2 of Valranor.", Text("About"));
		Assert.False(Active("Visit") || Active("LicenseLink"));
		// Of the link buttons, only Listen shows for level 2, and clicking it prints an OpenURL
		// line.
		Assert.Contains("OpenURL: https://example.org/listen/candy-thief", Printed(() => Program.Click("Listen")));
	}

	static void CollectCandy(int amount)
	{
		// Half a second lets the spawned reward float in before Collect is clicked; the following
		// second lets it land in the count.
		SpawnManager.instance.SpawnCandyReward(0, amount);
		Host.Run(0.5f);
		Program.Click("Collect");
		Host.Run(1);
	}

	[Fact]
	public void Candy_RewardsRaiseTheCount_LabelShowsTheNextLevel_AndTheBagChanges()
	{
		LaterRun(dir);
		RawImage bag = CandyUpgrader.instance.GetComponent<RawImage>();
		CollectCandy(15);
		Assert.Equal(("15/20", "CandyBagEmpty"), (Text("Candy"), bag.texture.name));

		CollectCandy(90);
		// After 15 candies the label's second number is 20; at 105 the count has passed that, so
		// the label reads 500, the bag texture turns full and the first big bag shows.
		Assert.Equal(("105/500", "CandyBagFull"), (Text("Candy"), bag.texture.name));
		Assert.True(Active("Bigbag1"));
		Assert.False(Active("Bigbag2"));

		Run(dir);
		Assert.Equal("105/500", Text("Candy"));
	}

	[Fact]
	public void ClearData_WipesTheStoreBalances()
	{
		Run(dir);
		// One energy is spent first, so reading 5 on the next run shows the starter pack paid
		// again rather than the old balance kept.
		EconomyManager.Instance.DoPlayAtCost(1, null);
		Program.Click("ClearData");
		Assert.False(EconomyManager.Instance.HasPresent);

		// with the starter pack wiped too, the next run pays it again
		Run(dir);
		Assert.Equal(5, EconomyManager.Instance.Energy);
	}
}
