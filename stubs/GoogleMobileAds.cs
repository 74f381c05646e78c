// A plain stand-in of the Google Mobile Ads (AdMob) SDK: only the members that AdScript calls.
// An interstitial loads only while the device is online; Show shows it, and the player closes it.
using System;
using UnityEngine;

namespace GoogleMobileAds.Api
{
    public class AdRequest
    {
        public class Builder
        {
            public AdRequest Build() => new AdRequest();
        }
    }

    public class InterstitialAd
    {
        readonly string adUnitId;
        bool loaded;
        public event EventHandler<EventArgs> OnAdClosed;

        public InterstitialAd(string adUnitId) { this.adUnitId = adUnitId; }

        public void LoadAd(AdRequest request)
        {
            loaded = Application.internetReachability != NetworkReachability.NotReachable;
            Debug.Log("AdMob: interstitial " + adUnitId + (loaded ? " loaded" : " failed to load: no network"));
        }

        public bool IsLoaded() => loaded;

        public void Show()
        {
            if (!loaded) return;
            loaded = false;
            Debug.Log("AdMob: interstitial " + adUnitId + " shown, then closed by the player");
            OnAdClosed?.Invoke(this, EventArgs.Empty);
        }

        public void Destroy()
        {
            loaded = false;
            OnAdClosed = null;
            Debug.Log("AdMob: interstitial " + adUnitId + " destroyed");
        }
    }
}
