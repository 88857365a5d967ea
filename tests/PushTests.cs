using System;
using System.Collections.Generic;
using System.IO;
using SYBEFEN.Notifications;
using UnityEngine;
using Xunit;

// PushManager over PushwooshPushProvider as ValranorPushManager builds it, down to the Pushwoosh stand-in.
public class PushTests
{
    readonly PushwooshPushProviderSettings settings;

    public PushTests()
    {
        Host.Reset(Path.Combine(Path.GetTempPath(), "push_" + Guid.NewGuid().ToString("N")));
        settings = new GameObject("Settings").AddComponent<PushwooshPushProviderSettings>();
        settings.ApplicationCode = "APP-1";
    }

    [Fact]
    public void ValranorPushManagerRelaysTheTokenAndReceivedPayloads()
    {
        Host.RegisterScene(1, () => new GameObject("Push").AddComponent<ValranorPushManager>().ApplicationCode = "APP-2");
        Host.LoadScene(1);
        IPushManager pushManager = ValranorPushManager.PushManager;
        string token = null;
        var payloads = new List<string>();
        pushManager.OnRegisteredForPushNotifications += t => token = t;
        pushManager.OnPushNotificationsReceived += payloads.Add;

        Host.Tick(1 / 60f);
        Pushwoosh.ReceivePush("{\"title\":\"hi\"}");

        Assert.Equal("token-APP-2", token);
        Assert.Equal(new[] { "{\"title\":\"hi\"}" }, payloads);
    }

    [Fact]
    public void ScheduledLocalNotificationsReachTheDeviceAndClearingRemovesThem()
    {
        var pushManager = new PushManager(new PushwooshPushProvider(settings));
        var time = new DateTime(2030, 1, 2, 3, 4, 5);

        pushManager.ScheduleLocalNotification("Your energy has been recharged!", time);

        var scheduled = Assert.Single(Pushwoosh.Instance.LocalNotifications);
        Assert.Equal("Your energy has been recharged!", scheduled.Text);
        Assert.Equal(time, scheduled.Time);
        pushManager.ClearLocalNotifications();
        Assert.Empty(Pushwoosh.Instance.LocalNotifications);
    }

    [Fact]
    public void InitializeTwiceOrANullProviderOrSettingsThrows()
    {
        var provider = new PushwooshPushProvider(settings);
        new PushManager(provider);

        Assert.Throws<InvalidOperationException>(() => provider.Initialize());
        Assert.Throws<ArgumentNullException>(() => new PushManager(null));
        Assert.Throws<ArgumentNullException>(() => new PushwooshPushProvider(null));
    }
}
