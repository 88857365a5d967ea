// Stands in for the Vungle SDK (its Unity plugin): an ad is available after init; playing one starts it and finishes it as a completed view on the next frame.
using System;
using System.Collections.Generic;
using UnityEngine;

public class AdFinishedEventArgs
{
    public bool WasCallToActionClicked { get; }
    public bool IsCompletedView { get; set; }
}

public static class Vungle
{
    public static event Action<bool> adPlayableEvent;
    public static event Action onAdStartedEvent;
    public static event Action<AdFinishedEventArgs> onAdFinishedEvent;

    private static bool initialized;

    public static void init(string androidAppId, string iosAppId, string winAppId)
    {
        initialized = true;
    }

    public static bool isAdvertAvailable()
    {
        return initialized;
    }

    public static void playAdWithOptions(Dictionary<string, object> options)
    {
        Host.NextFrame(() =>
        {
            onAdStartedEvent?.Invoke();
            onAdFinishedEvent?.Invoke(new AdFinishedEventArgs { IsCompletedView = true });
            adPlayableEvent?.Invoke(true);
        });
    }
}
