using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using UnityEngine;
using UnityEngine.UI;
using Xunit;
using static PlayerRun;

// JOBS.md 4, 5 and 6 played through the player's main scene on a later run (tutorial done): playing
// level 1 on the beat, smacking without energy, failing and continuing.
public class JobsBTests : IDisposable
{
	readonly string dir = Path.Combine(Path.GetTempPath(), "jobsB_" + Guid.NewGuid().ToString("N"));
	readonly List<int> results = new List<int>();

	public JobsBTests()
	{
		// a later run: the tutorial is done, the game opens on the intro screen and a swipe shows level 1
		LaterRun(dir, 2);
		Program.Swipe(-1);
		Host.Run(2);
		GameManager.OnBeatResult += results.Add;
	}

	public void Dispose()
	{
		if (Directory.Exists(dir))
			Directory.Delete(dir, true);
	}

	static EconomyManager Economy { get { return EconomyManager.Instance; } }

	static State CurrentState { get { return UIStateManager.instance.CurrentState; } }

	// the bag label reads count/next level
	static int Candy()
	{
		int.TryParse(Text("Candy").Split('/')[0], out int candy);
		return candy;
	}

	[Fact]
	public void PlayLevel_OnTheBeat_ThreeStarsHighScoreNextLevelAndRewards()
	{
		BossScreen level1 = (BossScreen)ScreenManager.GetCurrentScreen();
		BossScreen level2 = (BossScreen)ScreenManager.GetNextScreen();
		Assert.True(level2.IsLocked());
		// the result ribbon shakes by its punch of (10, 5) at most, wherever it stands
		Transform front = Host.Objects.First(go => go.name == "Front" && go.transform.parent.name == "LevelResult").transform;
		float shake = 0;
		Host.Frame += dt => shake = Math.Max(shake, front.localPosition.magnitude);

		Smack();
		Assert.Equal(4, Economy.Energy);
		Assert.Equal(State.Game, CurrentState);
		PlayLevel("Level1");

		Assert.Equal(Enumerable.Repeat(3, 8), results);
		Assert.InRange(shake, 1, 11.2f);
		Assert.Equal(State.InMenu, CurrentState);
		PlayerData.PlayerLevelData saved = PlayerData.LoadData<PlayerData.PlayerLevelData>(level1.BossScreenInfo.Id);
		Assert.Equal(3, saved.Stars);
		Assert.Equal(2436, saved.Score);
		Assert.Equal("2436", Text("HighScore"));
		Assert.False(level2.IsLocked());
		Assert.False(PlayerData.LoadData<PlayerData.PlayerLevelData>(level2.BossScreenInfo.Id).Locked);

		// the rewards float in; tapping each lands it in its balance
		RewardBehaviour[] rewards = Host.Objects.Where(go => go.activeInHierarchy).Select(go => go.GetComponent<RewardBehaviour>()).Where(r => r != null).ToArray();
		Assert.Equal(4, rewards.Length);
		int energy = Economy.Energy, groove = Economy.Groove, candy = Candy();
		foreach (RewardBehaviour reward in rewards)
		{
			Program.Click("Collect");
			Host.Run(0.5f);
		}
		Assert.False(Active("Collect"));
		Assert.Equal(energy + rewards.Where(r => r.isEnergyReward).Sum(r => r.reward), Economy.Energy);
		Assert.Equal(groove + rewards.Where(r => r.isGrooveReward).Sum(r => r.reward), Economy.Groove);
		Assert.Equal(candy + rewards.Where(r => r.isCandyReward).Sum(r => r.reward), Candy());
	}

	[Fact]
	public void OffBeatBumps_GiveGreatAndOk_FewerStars_AndAWorseScoreKeepsTheHighScore()
	{
		Smack();
		PlayLevel("Level1", 0, 0.15f, 0.3f, 0.3f);
		Assert.Equal(new[] { 3, 2, 1, 1, 3, 3, 3, 3 }, results);
		PlayerData.PlayerLevelData first = PlayerData.LoadData<PlayerData.PlayerLevelData>("level_1");
		Assert.Equal(2, first.Stars);

		// level 2 is open now and the smack button left with the result: replaying means paging there and back
		Program.Swipe(-1);
		Host.Run(2);
		Program.Swipe(1);
		Host.Run(2);
		results.Clear();
		Smack();
		PlayLevel("Level1", 0.3f, 0.3f, 0.3f, 0.3f);
		PlayerData.PlayerLevelData second = PlayerData.LoadData<PlayerData.PlayerLevelData>("level_1");
		Assert.Equal(2, second.Stars);
		Assert.Equal(first.Score, second.Score);
		Assert.True(second.PreviousScore < first.Score);
	}

	[Fact]
	public void NotEnoughEnergy_SmackOpensTheEnergyPopup()
	{
		Economy.DoPlayAtCost(Economy.Energy, null);
		Assert.Equal(0, Economy.Energy);

		Smack();
		Host.Run(0.5f);
		Assert.True(Active("CloseEnergyPopup"));
		Assert.True(Active("Smack"));
		Assert.Equal(State.InMenu, CurrentState);
		Assert.Equal(0, Economy.Energy);
	}

	[Fact]
	public void FourthMissFails_ContinueWithGrooveResumes_TooLittleGrooveOpensItsPopup_ExitGoesToMenu()
	{
		Smack();
		RunTo(6.6f);
		Assert.Equal(State.BroModeFail, CurrentState);
		Assert.Equal("-1", Text("ContinueCost"));

		// the fourth bro fist was missed at 5.3 s; resumed there, the boss warning (at 6 s) is soon due
		Program.Click("Continue");
		Assert.Equal(4, Economy.Groove);
		Host.Run(0.8f);
		Assert.Equal(State.BossWarning, CurrentState);

		// the four note circles go untapped: the second fail costs 2
		Host.Run(6.5f);
		Assert.Equal(State.BroModeFail, CurrentState);
		Assert.Equal("-2", Text("ContinueCost"));
		Economy.DoContinueAtCost(3, null);
		Program.Click("Continue");
		Host.Run(0.5f);
		Assert.Equal(1, Economy.Groove);
		Assert.True(Active("CloseGroovePopup"));
		Assert.Equal(State.BroModeFail, CurrentState);

		Program.Click("Exit");
		Host.Run(1.5f);
		Assert.Equal(State.InMenu, CurrentState);
		Assert.True(Active("Smack"));
	}

	[Fact]
	public void ContinueAfterACompletedAd_Resumes()
	{
		Smack();
		RunTo(6.6f);
		Program.Click("ContinueAd");
		Host.Run(0.2f);
		Program.Click("WatchToEndButton");
		Host.Run(1);
		Assert.False(Active("Continue"));
		Program.Click("PlayForFree");
		Host.Run(0.8f);
		Assert.Equal(State.BossWarning, CurrentState);
		Assert.Equal(5, Economy.Groove);
	}
}
