/*
 * Builds a PushwooshPushProvider over settings on a GameObject, after Host.Reset on a fresh temp
 * folder, and wraps it in PushManager. The test then checks token and push relay through
 * PushManager's events, and scheduling and clearing of local notifications.
 */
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
        // The token expected below is "token-" followed by this code.
        settings.ApplicationCode = "APP-1";
    }

    // job 20: PushManager initialises the provider once, relays its token and the pushes received, and
    // schedules and clears the device's local notifications
    [Fact]
    public void PushManagerInitialisesOnce_RelaysTokenAndPushes_SchedulesAndClearsLocalNotifications()
    {
        var provider = new PushwooshPushProvider(settings);
        var pushManager = new PushManager(provider);
        string token = null;
        var payloads = new List<string>();
        pushManager.OnRegisteredForPushNotifications += t => token = t;
        pushManager.OnPushNotificationsReceived += payloads.Add;
        // A second Initialize throws InvalidOperationException, which shows the PushManager
        // constructor already initialised the provider.
        Assert.Throws<InvalidOperationException>(() => provider.Initialize());

        // One frame lets the registration token be delivered.
        Host.Tick(1 / 60f);
        Pushwoosh.ReceivePush("{\"title\":\"hi\"}");
        Assert.Equal("token-APP-1", token);
        Assert.Equal(new[] { "{\"title\":\"hi\"}" }, payloads);

        // A fixed time compared by equality, so the scheduled time must be kept exactly as given.
        var time = new DateTime(2030, 1, 2, 3, 4, 5);
        pushManager.ScheduleLocalNotification("Your energy has been recharged!", time);
        var scheduled = Assert.Single(Pushwoosh.Instance.LocalNotifications);
        Assert.Equal(("Your energy has been recharged!", time), (scheduled.Text, scheduled.Time));
        pushManager.ClearLocalNotifications();
        Assert.Empty(Pushwoosh.Instance.LocalNotifications);
    }
}
