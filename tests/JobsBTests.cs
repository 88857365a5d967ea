using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using Soomla.Store;
using UnityEngine;
using UnityEngine.UI;
using Xunit;
using static PlayerRun;

// JOBS.md 4, 5 and 6 played through the player's main scene on a later run (tutorial done): playing
// level 1 on the beat, smacking without energy, failing and continuing.
public class JobsBTests : IDisposable
{
	const float Frame = 1f / 60f;
	readonly string dir = Path.Combine(Path.GetTempPath(), "jobsB_" + Guid.NewGuid().ToString("N"));
	readonly List<int> results = new List<int>();
	float clock;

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
		SoomlaStore.Paid = false;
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

	void Smack()
	{
		Program.Click("Smack");
		clock = 0;
	}

	// runs frames until the level's clock (seconds since the smack) reaches t
	void RunTo(float t)
	{
		for (; clock < t; clock += Frame)
		{
			Host.Tick(Frame);
		}
	}

	void Tap(float t, Vector2 point)
	{
		RunTo(t);
		Host.Click(point);
	}

	// taps level 1 as its file times it: a bro fist reaches the centre one beat after it shows and the
	// player's fist flies 0.1 s to it; a note circle is full one beat after it shows; the boss is
	// finished 2 s after the last note shows. early[i] taps the i-th bro fist that much before the beat.
	void PlayLevel1(params float[] early)
	{
		float beat = 60f / 120;
		List<Note> notes = LevelNew.CreateFromJson((Resources.Load("Levels/Level1") as TextAsset).text).GetNotesSorted();
		int bro = 0;
		float shown = 0;
		foreach (Note note in notes)
		{
			shown = note.DisplayOnTimeFromStart - beat * note.CountdownTime;
			if (note.NoteLevelMode == "Valranor")
			{
				Tap(shown + beat - 0.1f - (bro < early.Length ? early[bro] : 0), Vector2.zero);
				bro++;
			}
			else if (note.NoteLevelMode == "Boss")
			{
				Tap(shown + beat, new Vector2(note.xPosition, note.yPosition));
				Assert.Equal(State.Boss, CurrentState);
			}
			else
			{
				RunTo(note.DisplayOnTimeFromStart + 0.1f);
				Assert.Equal(State.BossWarning, CurrentState);
			}
		}
		Tap(shown + 2.5f, Vector2.zero);
		RunTo(shown + 3.2f);
		Assert.Equal(State.Result, CurrentState);
		RunTo(shown + 7);
	}

	[Fact]
	public void PlayLevel_OnTheBeat_ThreeStarsHighScoreNextLevelAndRewards()
	{
		BossScreen level1 = (BossScreen)ScreenManager.GetCurrentScreen();
		BossScreen level2 = (BossScreen)ScreenManager.GetNextScreen();
		Assert.True(level2.IsLocked());

		Smack();
		Assert.Equal(4, Economy.Energy);
		Assert.Equal(State.Game, CurrentState);
		PlayLevel1();

		Assert.Equal(Enumerable.Repeat(3, 8), results);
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
		PlayLevel1(0, 0.15f, 0.3f, 0.3f);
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
		PlayLevel1(0.3f, 0.3f, 0.3f, 0.3f);
		PlayerData.PlayerLevelData second = PlayerData.LoadData<PlayerData.PlayerLevelData>("level_1");
		Assert.Equal(2, second.Stars);
		Assert.Equal(first.Score, second.Score);
		Assert.True(second.PreviousScore < first.Score);
	}

	[Fact]
	public void UnlimitedEnergy_SmackCostsNothing()
	{
		SoomlaStore.Paid = true;
		Economy.BuyUnlimitedEnergy();
		Host.Run(0.1f);
		Assert.True(Economy.HasUnlimitedEnergy);

		Smack();
		Host.Run(0.5f);
		Assert.Equal(5, Economy.Energy);
		Assert.Equal(State.Game, CurrentState);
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
