/*
 * Drives the social, push and analytics jobs through the player's main scene, on a later run that
 * starts at the menu with the tutorial done. Each test gets its own temporary data folder and a
 * Facebook account file that FB reads at login; Dispose puts the previous account path back and
 * deletes the folder. Tests move to the first level with ToFirstLevel, then read active scene
 * objects, console output captured by Printed, or the database.json file in the data folder.
 */
using System;
using System.IO;
using System.Linq;
using System.Text.RegularExpressions;
using Facebook;
using Newtonsoft.Json.Linq;
using UnityEngine;
using Xunit;
using static PlayerRun;

// JOBS.md 13 (social and high scores), 14 (push notifications) and 15 (analytics), played through the
// player's main scene with the player's input, on a later run (tutorial done) at the first level.
public class JobsDTests : IDisposable
{
	/// <summary>
	/// A per-test folder named with a fresh GUID, so no two test instances share saved data or
	/// account files.
	/// </summary>
	readonly string dir = Path.Combine(Path.GetTempPath(), "jobsD_" + Guid.NewGuid().ToString("N"));
	/// <summary>
	/// FB.AccountFile is static, so its earlier value is kept here and restored in Dispose;
	/// otherwise later tests would point at a file in a deleted folder.
	/// </summary>
	readonly string previousAccountFile = FB.AccountFile;

	public JobsDTests()
	{
		Directory.CreateDirectory(dir);
		FB.AccountFile = Path.Combine(dir, "facebook_user.json");
		// The account has the player and three friends; the social test's database.json keys its
		// scores by these same ids.
		File.WriteAllText(FB.AccountFile, "{\"access_token\":\"t-1001\",\"me\":{\"id\":\"1001\",\"first_name\":\"Robin\"},\"friends\":"
			+ "[{\"id\":\"1002\",\"first_name\":\"Kim\"},{\"id\":\"1003\",\"first_name\":\"Sasha\"},{\"id\":\"1004\",\"first_name\":\"Noor\"}]}");
	}

	public void Dispose()
	{
		FB.AccountFile = previousAccountFile;
		Directory.Delete(dir, true);
	}

	/// <summary>
	/// A swipe of -1 and 1.5 s of frames bring the menu to the first level's boss screen; the
	/// assert stops the test at once if it lands anywhere else.
	/// </summary>
	static void ToFirstLevel()
	{
		Program.Swipe(-1);
		Host.Run(1.5f);
		Assert.IsType<BossScreen>(ScreenManager.GetCurrentScreen());
	}

	/// <summary>
	/// Pairs each active score row's name and score text, in Host.Objects order, joined with ", ";
	/// an empty string means no row shows yet, which the social test waits on.
	/// </summary>
	static string Rows()
	{
		return string.Join(", ", Host.Objects.Where(go => go.activeInHierarchy).Select(go => go.GetComponent<friendHighscoreItem>())
			.Where(r => r != null).Select(r => r.firstName.text + " " + r.highscore.text));
	}

	[Fact]
	public void Social_ConnectPaysOnce_ListsFriendsBestFirst_SavesABetterOwnScore_KeepsTheList()
	{
		// Online scores before the run: the first friend 500, the player 300, the second friend
		// 100, the third friend none, so that friend's row shows 0.
		File.WriteAllText(Path.Combine(dir, "database.json"),
			"{\"users\":{\"1002\":{\"scores\":{\"level_1\":500}},\"1001\":{\"scores\":{\"level_1\":300}},\"1003\":{\"scores\":{\"level_1\":100}}}}");
		Host.Reset(dir);
		// The saved local score of 400 beats the online 300, which is the case that should upload.
		PlayerData.SaveData(new PlayerData.PlayerLevelData { LevelId = "level_1", Score = 400, PreviousScore = 400, Stars = 2, HasReachedBoss = true, Locked = false });
		LaterRun(dir);
		ToFirstLevel();

		Program.Click("Connect");
		Until(() => Rows() != "");

		// Rows come best first, 500, 400, 100, 0, and the player's row shows the local 400 rather
		// than the online 300.
		Assert.Equal("Kim 500, Robin 400, Sasha 100, Noor 0", Rows());
		Assert.True(ValranorSocialManager.SocialManager.IsLoggedIn());
		// The first connect pays out as three rewards in the air.
		Assert.Equal(3, Rewards());
		// Five seconds of frames give the score upload time to reach the file before it is read.
		Host.Run(5);
		// the local 400 beat the online 300: saved to the database
		Assert.Equal(400, (int)JObject.Parse(File.ReadAllText(Path.Combine(dir, "database.json")))["users"]["1001"]["scores"]["level_1"]);
		Host.SendApplicationQuit();

		// a later run lists the kept scores before any login; connecting again pays nothing
		LaterRun(dir);
		ToFirstLevel();
		// The new run is not logged in, yet the rows already show the same scores, so the list
		// outlives the run.
		Assert.False(ValranorSocialManager.SocialManager.IsLoggedIn());
		Assert.Equal("Kim 500, Robin 400, Sasha 100, Noor 0", Rows());
		Program.Click("ConnectPopup");
		Until(() => ValranorSocialManager.SocialManager.IsLoggedIn());
		Host.Run(0.5f);
		// A second connect, here through the popup button, spawns no rewards: the payout happens
		// once.
		Assert.Equal(0, Rewards());
	}

	[Fact]
	public void Push_TokenOnStart_NotificationsAtRefillTimesOnPause_ClearedOnResume_PushCreditsEnergyAndGroove()
	{
		// Registration with its token is printed during start-up, so only the start is captured.
		string started = Printed(() => LaterRun(dir));
		Assert.Contains("Pushwoosh: registered, token token-VALRA-N0R00", started);
		// Opening the gift and smacking into the first level start the present and energy timers;
		// one frame lets the smack take effect.
		Program.Click("Gift");
		ToFirstLevel();
		Program.Click("Smack");
		Host.Tick(1f / 60f);

		// Pausing schedules one notification per refill: energy in about 3 minutes, the present in
		// about 60; the ranges allow for the little time already spent since the timers began.
		Host.SendApplicationPause(true);
		var scheduled = Pushwoosh.Instance.LocalNotifications;
		Assert.Equal(new[] { "Your energy has been recharged!", "You've received a new present. Click to check it out!" }, scheduled.Select(n => n.Text));
		Assert.InRange((scheduled[0].Time - DateTime.Now).TotalMinutes, 2.9, 3);
		Assert.InRange((scheduled[1].Time - DateTime.Now).TotalMinutes, 59.8, 60);
		Host.SendApplicationPause(false);
		Assert.Empty(Pushwoosh.Instance.LocalNotifications);

		int energy = EconomyManager.Instance.Energy, groove = EconomyManager.Instance.Groove;
		// The payload's "u" field is itself a JSON string holding Energy 2 and Groove 3; balances
		// rise by exactly those.
		Pushwoosh.ReceivePush("{\"u\":\"{\\\"Energy\\\":2,\\\"Groove\\\":3}\"}");
		Assert.Equal((energy + 2, groove + 3), (EconomyManager.Instance.Energy, EconomyManager.Instance.Groove));

		// Text that is not JSON is logged as a parse failure and leaves both balances where they
		// were.
		string log = Printed(() => Pushwoosh.ReceivePush("not json"));
		Assert.Contains("Failed to parse notification payload", log);
		Assert.Equal((energy + 2, groove + 3), (EconomyManager.Instance.Energy, EconomyManager.Instance.Groove));
	}

	[Fact]
	public void Analytics_GiftLevelStartFailAndContinue_PrintTheirEvents()
	{
		LaterRun(dir);
		string printed = Printed(() =>
		{
			Program.Click("Gift");
			ToFirstLevel();
			Program.Click("Smack");
			// Waits up to 40 × 60 = 2400 frames, with no sleep, for the untapped level to fail.
			Until(() => UIStateManager.instance.CurrentState == State.BroModeFail, 40 * 60, 0);
			Program.Click("Continue");
			Host.Tick(1f / 60f);
		});

		// Keeps trimmed lines that start with "GameAnalytics: "; trimming drops any carriage
		// return left by the split, and the final check also strips each event's trailing integer,
		// with or without a minus sign.
		string[] events = printed.Split('\n').Select(l => l.Trim()).Where(l => l.StartsWith("GameAnalytics: ")).ToArray();
		Assert.Equal("GameAnalytics: design GiftOpened", events[0]);
		// Reward bubble events vary in currency and amount, so only their start and end are
		// checked.
		Assert.Contains(events, e => e.StartsWith("GameAnalytics: resource Source ") && e.EndsWith(" Reward RewardBubble"));
		// the level's index aside (BossScreenInformation.index, which nothing sets)
		Assert.Equal(new[]
		{
			"GameAnalytics: progression Start Level:",
			"GameAnalytics: resource Sink Energy 1 Play StartLevel",
			"GameAnalytics: progression Fail Level:",
			"GameAnalytics: resource Sink Groove 1 Play ContinueLevel",
			"GameAnalytics: design LevelContinued:Groove:",
		}, events.Where(e => !e.Contains("RewardBubble") && !e.Contains("GiftOpened")).Select(e => Regex.Replace(e, "-?\\d+$", "")));
	}
}
