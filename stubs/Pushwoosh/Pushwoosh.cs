// Stands in for the Pushwoosh SDK: the push service (registration, remote pushes) and the device's notification centre (local notifications).
using System;
using System.Collections.Generic;

public class Pushwoosh
{
    // the last one started: the app on the device that pushes are delivered to
    public static Pushwoosh Instance { get; private set; }

    public event Action<string> OnRegisteredForPushNotifications;
    public event Action<string> OnFailedToRegisteredForPushNotifications;
    public event Action<string> OnPushNotificationsReceived;

    public readonly List<(string Text, DateTime Time, string Payload)> LocalNotifications = new List<(string Text, DateTime Time, string Payload)>();

    private readonly string applicationCode;

    public Pushwoosh(string applicationCode, string gcmProjectNumber)
    {
        this.applicationCode = applicationCode;
        Instance = this;
    }

    // the service answers with the device's token on the next frame
    public void RegisterForPushNotifications()
    {
        UnityEngine.Host.NextFrame(() =>
        {
            string token = "token-" + applicationCode;
            Console.WriteLine("Pushwoosh: registered, token " + token);
            OnRegisteredForPushNotifications?.Invoke(token);
        });
    }

    // a remote push (the player's `push JSON` command)
    public static void ReceivePush(string payload)
    {
        Console.WriteLine("Pushwoosh: push received " + payload);
        Instance?.OnPushNotificationsReceived?.Invoke(payload);
    }

    public void ScheduleLocalNotification(string text, DateTime time, string payload)
    {
        LocalNotifications.Add((text, time, payload));
        Console.WriteLine("Pushwoosh: local notification at " + time.ToString("yyyy-MM-dd HH:mm:ss") + ": " + text);
    }

    public void ClearLocalNotifications()
    {
        Console.WriteLine("Pushwoosh: local notifications cleared (" + LocalNotifications.Count + ")");
        LocalNotifications.Clear();
    }
}
