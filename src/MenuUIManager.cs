/*
 * Routes menu button clicks to AdScript._instance or to a scene load, chosen by the string the
 * button passes. Names must match exactly, and unmatched strings are ignored.
 */
using UnityEngine;
using UnityEngine.UI;

public class MenuUIManager : MonoBehaviour {

    public Text vungleID;

    public void OnButtonClick(string InputString)
    {
        switch (InputString)
        {
            case "ShowAdMob":
                AdScript._instance.ShowAdMobAd();
                break;
            case "ShowUnityAd":
                AdScript._instance.ShowUnityRewardedAd();
                break;
            case "ShareApp":
                AdScript._instance.Share();
                break;
            case "RateApp":
                AdScript._instance.RateApp();
                break;
            case "VungleAd":
                AdScript._instance.ShowVungleAd();
                break;
            case "VungleAdExample":
                // Loads scenes by name through the legacy LoadLevel; these scenes must be in the
                // build settings.
                Application.LoadLevel("VungleExample");
                break;
             case "VungleAdExample2":
                Application.LoadLevel("MainTitleScreen");
                break;
        }
    }

 }
