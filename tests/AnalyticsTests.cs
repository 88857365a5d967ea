using System;
using System.IO;
using System.Linq;
using System.Reflection;
using SYBEFEN.Analytics;
using UnityEngine;
using UnityEngine.UI;
using Xunit;

// The game's events through GameEvents, Analytics and GameAnalyticsService to the GameAnalytics wrapper's lines.
public class AnalyticsTests
{
    static string[] Printed(Action action)
    {
        return PlayerRun.Printed(action).Split('\n').Select(l => l.Trim()).Where(l => l.StartsWith("GameAnalytics: ")).ToArray();
    }

    [Fact]
    public void GameEventsReachTheWrapperAsTheirEvents()
    {
        var lines = Printed(() =>
        {
            GameEvents.LevelStarted(2);
            GameEvents.LevelCompleted(2);
            GameEvents.LevelFailed(3);
            GameEvents.ResourceEnergyIncreased(AnalyticsEvents.REType.RewardBubble, AnalyticsEvents.RECategory.Reward, 2);
            GameEvents.TutorialStarted(4);
            GameEvents.WatchedAd(AnalyticsEvents.RECurrencyType.Groove);
        });

        Assert.Equal(new[]
        {
            "GameAnalytics: progression Start Level:2",
            "GameAnalytics: progression Complete Level:2",
            "GameAnalytics: progression Fail Level:3",
            "GameAnalytics: resource Source Energy 2 Reward RewardBubble",
            "GameAnalytics: progression Start Tutorial:4",
            "GameAnalytics: design WatchedAd:Groove",
        }, lines);
    }

    [Fact]
    public void AFourPartProgressionIdThrowsAndPostsNothing()
    {
        var service = new GameAnalyticsService();
        var lines = Printed(() =>
            Assert.Throws<ArgumentException>(() => service.Post(new ProgressionEvent(ProgressionStatus.Complete, "a:b:c:d"))));

        Assert.Empty(lines);
    }

    [Fact]
    public void SpendsMapToSinkAndUnmappedStatusOrFlowThrowsBeforeSending()
    {
        var service = new GameAnalyticsService();
        var lines = Printed(() =>
        {
            GameEvents.ResourceGrooveDecreased(AnalyticsEvents.REType.ContinueLevel, AnalyticsEvents.RECategory.Play, 3);
            Assert.Throws<ArgumentOutOfRangeException>(() => service.Post(new ProgressionEvent((ProgressionStatus)7, "Level:1")));
            Assert.Throws<IndexOutOfRangeException>(() => service.Post(new ResourceEvent((ResourceFlow)7, "Energy", 1, "Play", "StartLevel")));
        });

        Assert.Equal(new[] { "GameAnalytics: resource Sink Groove 3 Play ContinueLevel" }, lines);
    }

    [Fact]
    public void AButtonEventPostsItsIdOnClickAndNothingWithoutOne()
    {
        Host.Reset(Path.Combine(Path.GetTempPath(), "analytics_" + Guid.NewGuid().ToString("N")));
        var named = new GameObject("Rate").AddComponent<Button>();
        typeof(ButtonEvent).GetField("eventID", BindingFlags.NonPublic | BindingFlags.Instance).SetValue(named.gameObject.AddComponent<ButtonEvent>(), "Rate:Clicked");
        var unnamed = new GameObject("Other").AddComponent<Button>();
        unnamed.gameObject.AddComponent<ButtonEvent>();

        var lines = Printed(() =>
        {
            named.onClick.Invoke();
            unnamed.onClick.Invoke();
        });

        Assert.Equal(new[] { "GameAnalytics: design Rate:Clicked" }, lines);
    }
}
