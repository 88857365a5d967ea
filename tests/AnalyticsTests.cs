/*
 * Captures what an action prints and keeps only the analytics wrapper's trimmed lines, so each
 * test can assert exactly which events were posted, or that none were.
 */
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
        // Trim runs before the prefix test, so indented lines or lines ending in a carriage return
        // still match.
        return PlayerRun.Printed(action).Split('\n').Select(l => l.Trim()).Where(l => l.StartsWith("GameAnalytics: ")).ToArray();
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
    public void AButtonEventPostsItsIdOnClickAndNothingWithoutOne()
    {
        Host.Reset(Path.Combine(Path.GetTempPath(), "analytics_" + Guid.NewGuid().ToString("N")));
        var named = new GameObject("Rate").AddComponent<Button>();
        // eventID is non-public, so reflection writes it onto the ButtonEvent just added; the
        // unnamed button's ButtonEvent keeps its default and must post nothing.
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
