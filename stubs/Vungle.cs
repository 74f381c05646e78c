// A plain stand-in of the Vungle ads SDK: only the members that AdScript calls. As from the real SDK,
// init's and loadAd's callbacks arrive on a later frame; a placement is playable only while online.
using System;
using System.Collections.Generic;
using UnityEngine;

public class AdFinishedEventArgs : EventArgs
{
    public bool WasCallToActionClicked;
    public bool IsCompletedView;
}

public static class Vungle
{
    public static event Action onInitializeEvent;
    public static event Action<string, bool> adPlayableEvent;
    public static event Action<string> onAdStartedEvent;
    public static event Action<string, AdFinishedEventArgs> onAdFinishedEvent;
    public static event Action<string> onLogEvent;

    static bool Online => Application.internetReachability != NetworkReachability.NotReachable;

    public static void init(string appId, string[] placementIds)
    {
        Debug.Log("Vungle: init " + appId);
        Engine.Later(() =>
        {
            onInitializeEvent?.Invoke();
            foreach (string placementId in placementIds) adPlayableEvent?.Invoke(placementId, Online);
        });
    }

    public static void loadAd(string placementId)
    {
        Debug.Log("Vungle: loadAd " + placementId);
        Engine.Later(() => adPlayableEvent?.Invoke(placementId, Online));
    }

    public static void playAd(string placementId) => playAd(new Dictionary<string, object>(), placementId);

    public static void playAd(Dictionary<string, object> options, string placementId)
    {
        Debug.Log("Vungle: playAd " + placementId + " with " + options.Count + " options");
        if (!Online)
        {
            onLogEvent?.Invoke("no ad to play for " + placementId + ": no network");
            return;
        }
        // playAd raises its start and finish events at once, inside the call, as a completed view
        // without a click, while the real SDK reports them as the ad plays.
        onAdStartedEvent?.Invoke(placementId);
        onAdFinishedEvent?.Invoke(placementId, new AdFinishedEventArgs { IsCompletedView = true });
    }

    public static void onPause() => Debug.Log("Vungle: onPause");

    public static void onResume() => Debug.Log("Vungle: onResume");
}
