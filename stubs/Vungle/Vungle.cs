// Stand-in for the Vungle SDK: loads and plays at once, answering through its static events.
using System;
using System.Collections.Generic;
using UnityEngine;

public class AdFinishedEventArgs : EventArgs
{
    public bool IsCompletedView { get; set; }
    public bool WasCallToActionClicked { get; set; }
}

public static class Vungle
{
    static HashSet<string> loaded = new HashSet<string>();

    public static event Action<string, bool> adPlayableEvent;
    public static event Action<string> onAdStartedEvent;
    public static event Action<string, AdFinishedEventArgs> onAdFinishedEvent;

    public static void init(string appId) { }

    /// <summary>
    /// Reports the placement playable at once, whereas Vungle's SDK loads the ad in the background
    /// and reports later.
    /// </summary>
    public static void loadAd(string placementId)
    {
        loaded.Add(placementId);
        adPlayableEvent?.Invoke(placementId, true);
    }

    public static bool isAdvertAvailable(string placementId) { return loaded.Contains(placementId); }

    public static void playAd(string placementId)
    {
        if (!loaded.Remove(placementId)) return;
        Debug.Log("ad shown: vungle " + placementId);
        onAdStartedEvent?.Invoke(placementId);
        onAdFinishedEvent?.Invoke(placementId, new AdFinishedEventArgs { IsCompletedView = true });
    }
}
