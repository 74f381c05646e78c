// A plain stand-in of the Unity Ads SDK: only the members that AdScript calls.
// An ad is ready only while the device is online, and a shown ad plays to its end.
using System;

namespace UnityEngine.Advertisements
{
    public enum ShowResult { Failed, Skipped, Finished }

    public class ShowOptions
    {
        public Action<ShowResult> resultCallback;
    }

    public static class Advertisement
    {
        public static bool IsReady() => IsReady("video");

        public static bool IsReady(string placementId) => Application.internetReachability != NetworkReachability.NotReachable;

        public static void Show() => Show("video", new ShowOptions());

        public static void Show(string placementId, ShowOptions options)
        {
            ShowResult result = IsReady(placementId) ? ShowResult.Finished : ShowResult.Failed;
            Debug.Log("Unity Ads: " + placementId + " " + result);
            options.resultCallback?.Invoke(result);
        }
    }
}
