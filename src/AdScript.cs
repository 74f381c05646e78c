/*
 * Runs the ad, popup and outbound-link flow of a startup scene. Awake hides all six popup objects,
 * schedules the menu ad one second before the scene change and starts the Vungle SDK with the keys
 * of the placements dictionary. Start seeds default PlayerPrefs flags, requests a Google Mobile
 * Ads interstitial and schedules LoadNextScene. ShowAdMobAd chooses between that interstitial, a
 * Unity Ads ad and a Vungle ad from the stored NoAds flag and istimerShowAd, which the Timer
 * coroutine re-arms admobDelay seconds after a shown interstitial is replaced. Other scripts reach
 * it through the static _instance.
 */
using UnityEngine;
using System.Collections.Generic;
using UnityEngine.SceneManagement;
using UnityEngine.Advertisements;
using GoogleMobileAds.Api;
using System.Collections;
using System;

public class AdScript : MonoBehaviour {

	/// <summary>
	/// Assigned in Awake, so it points at the most recently awoken instance; GiftHandler, ExitPage
	/// and MenuUIManager call through it without a null check.
	/// </summary>
	public static AdScript _instance;
	private bool hasShownAdOneTime = false;

    public string NextSceneToLoad = string.Empty;
    /// <summary>
    /// Seconds Start waits before loading NextSceneToLoad; Awake shows the menu ad one second
    /// earlier, so with the default 2 the menu ad appears at 1 s and the scene changes at 2 s.
    /// </summary>
    public int LoadNextSceneInDelay = 2;

    public string admobID = "YOUR_ADMOB_AD_UNIT_ID";
    /// <summary>
    /// Number of one-second Timer ticks that must pass before another interstitial may be shown;
    /// copied into admobTimer in Start and again each time the countdown finishes.
    /// </summary>
    public int admobDelay;
    public string vungleID = "YOUR_VUNGLE_APP_ID";

    private int admobTimer;
    private bool istimerShowAd;
    /// <summary>
    /// Stays true until the first interstitial is shown, which lets the first
    /// RequestInterstitialAds set istimerShowAd at once instead of starting a countdown.
    /// </summary>
    private bool showAdFirstTime;

    public string gameLink = string.Empty;
    public string moreGamesLink = string.Empty;

    public GameObject exitPopUp;
    public GameObject MenuAd;
    public GameObject ratePopup;
    public GameObject sharePopup;
    public GameObject unlockAllFidgetPopup;
    public GameObject freeGiftPopUp;

    public string gameName = "Impossible Bike";

    /// <summary>
    /// Coins granted only when a Unity rewarded video finishes; GiftHandler also prints this value
    /// on its video button.
    /// </summary>
    public int videoRewardCoins = 500;

    private InterstitialAd interstitial;

    /// <summary>
    /// Vungle placement IDs mapped to the playable state the SDK last reported; SetupButtonsAndText
    /// copies the keys into placementIdList, and the ShowAd/LoadAd methods index that list at 0, 1
    /// and 2, so at least three keys are needed.
    /// </summary>
    Dictionary<string, bool> placements = new Dictionary<string, bool>()
    {
        { "YOUR_PLACEMENT_ID_1", false},
        { "YOUR_PLACEMENT_ID_2", false},
        { "YOUR_PLACEMENT_ID_3", false },
    };

    List<string> placementIdList;
    bool adInited = false;

    void Awake()
    {
        Debug.LogWarning("AdscriptAwake");
        // _instance is set first so other scripts can reach this object even if a later step
        // throws, for example on an unassigned popup field.
        _instance = this;

        exitPopUp.SetActive(false);
        MenuAd.SetActive(false);
        // Invoke takes a float, so the int delay is converted; with LoadNextSceneInDelay 2 this
        // fires after 1 s, ahead of the scene load in Start.
        Invoke("ShowMenuAd", LoadNextSceneInDelay-1);
        ratePopup.SetActive(false);
        sharePopup.SetActive(false);
        unlockAllFidgetPopup.SetActive(false);
        freeGiftPopUp.gameObject.SetActive(false);

        // Builds placementIdList before onInitButton starts the SDK, so any Vungle show or load
        // call afterwards can index it.
        SetupButtonsAndText();
        onInitButton();
    }

    void OnEnable()
    {
        Debug.Log("OnEnableAdscript");
    }

    public void ShowMenuAd()
    {
        // Any reachability other than NotReachable (carrier or local network) counts as connected;
        // with no connection the menu ad simply stays hidden.
        if (Application.internetReachability == NetworkReachability.NotReachable)
        {
            Debug.Log("no internet connection");
            return;
        }
        else
        {
            MenuAd.SetActive(true);
            Debug.Log("internet connected");
        }
    }

    // Use this for initialization
    void Start ()
    {
        // Must be true before RequestInterstitialAds runs, so the first ad is allowed immediately
        // rather than after an admobDelay countdown.
        showAdFirstTime = true;
        Debug.Log("start adscript");
        
        if (!PlayerPrefs.HasKey(GameEnumsData.NoAds))
        {
            // Only the string "true" disables ads in ShowAdMobAd, so a missing key and "false"
            // behave the same; this just makes the stored default explicit.
            PlayerPrefs.SetString(GameEnumsData.NoAds, "false");
        }

        RequestInterstitialAds();

        Invoke("LoadNextScene", LoadNextSceneInDelay);

        Debug.Log("Admob Id is ::" + admobID);

        // Gives Timer its starting count; Timer resets it to admobDelay after each finished
        // countdown.
        admobTimer = admobDelay;

        PlayerPrefsSet();
    }

    void Update()
    {
        // On Android the back button is reported as Escape, so back opens the exit popup, and
        // ExitPage freezes time while it is active.
        if (Input.GetKeyDown(KeyCode.Escape))
        {
            Debug.Log("escape");
            exitPopUp.SetActive(true);
        }
    }

   
    public void ShowAdMobAd()
    {
        // Three outcomes: with NoAds "true" no ad is shown; otherwise, if the timer allows and the
        // interstitial has loaded, it is shown; if the timer blocks, Unity Ads is tried and then
        // Vungle placement 0. If the timer allows but the interstitial has not loaded, nothing is
        // shown and no fallback is tried.
        if (PlayerPrefs.GetString(GameEnumsData.NoAds) != "true" && istimerShowAd)
        {
            if (interstitial.IsLoaded())
            {
                interstitial.Show();
                Debug.Log("No ads Not Purchased .. show ad__");
                // The shown interstitial is replaced after 3 s; because showAdFirstTime is now
                // false, that request starts Timer. With admobDelay 5 the request runs at 3 s,
                // ticks at 4 to 7 s hold istimerShowAd false, and the tick at 8 s sets it true
                // again.
                Invoke("RequestInterstitialAds", 3);
                Debug.LogError("SHOW AD");
                showAdFirstTime = false;

                Debug.Log("firsttime:" + showAdFirstTime);
            }
            
        }
        else if (PlayerPrefs.GetString(GameEnumsData.NoAds) != "true")
        {
            Debug.Log("no ad shown because timer is::" + istimerShowAd + " or no ads is::" + PlayerPrefs.GetString(GameEnumsData.NoAds));
            if (Advertisement.IsReady())
            {
                Advertisement.Show();
                Debug.LogWarning("Check For Unity Ad");

            }
            else
            {
                ShowVungleAd();
                Debug.LogWarning("Check For Vungle Ad");
            }
        }

        // Scheduled on every call, whichever branch ran and even when NoAds is "true", so each
        // call advances the rate/share counter once.
        Invoke("CheckRateSharePopUP", 3);
    }

    private void RequestInterstitialAds()
    {
        // The previous interstitial is destroyed before a new one is built for admobID; each
        // request attaches the closed handler to its own new instance.
        if (interstitial != null)
        {
            interstitial.Destroy();
        }
        interstitial = new InterstitialAd(admobID);
        AdRequest request = new AdRequest.Builder().Build();
        interstitial.OnAdClosed += Interstitial_OnAdClosed;
        interstitial.LoadAd(request);

        Debug.LogError("ad requested");

        if (showAdFirstTime != true)
        {
            Debug.Log("firsttime:" + showAdFirstTime);
            // Started by name so Timer can restart itself and StopCoroutine can find it by the
            // same string.
            StartCoroutine("Timer");
        }
        else
        {
            Debug.Log("firsttime:" + showAdFirstTime);
            istimerShowAd = true;
        }
    }

    void Interstitial_OnAdClosed(object sender, System.EventArgs e)
    {
    }


    void LoadNextScene()
    {
        Debug.Log("Load Menu");

        // Loads by name through the legacy Application.LoadLevel; the scene must be in the build
        // settings under exactly this name.
        Application.LoadLevel(NextSceneToLoad);
      
    }


    public void RateApp()
    {
        Application.OpenURL(gameLink);
        Debug.Log("Rate::" + gameLink);
    }

    public void Share()
    {
        // Needs ShareApp._instance to be assigned already; it is used without a null check.
        ShareApp._instance.shareMe();
        Debug.Log("Rate::" + gameLink);
    }

    public void FacebookShareSDK()
    {

        // The four Facebook methods only forward to FacebookScript._instance, which must exist
        // when a button calls them.
        FacebookScript._instance.FacebookShare();
    }

    public void FacebookInvite()
    {

        FacebookScript._instance.FacebookInvite();
    }

    public void FBLogin()
    {
        FacebookScript._instance.FacebookLogin();
    }

    public void FacebookLogOut()
    {
        FacebookScript._instance.FacebookLogOut();
    }

    public void MoreGames()
    {
        Application.OpenURL(moreGamesLink);
    }

    public void ShowVungleAd()
    {
        // Always plays the first placement in placementIdList, whatever the playable state stored
        // in placements.
        ShowAd_1();
        Debug.Log("ShowVungleID");
    }



    IEnumerator Timer()
    {
        // Each run waits one second and decrements admobTimer. Below zero or at zero it sets
        // istimerShowAd true and resets the count; otherwise it starts a fresh run and holds the
        // flag false. With admobDelay 3, ticks 1 and 2 set false and tick 3 sets true, 3 s after
        // the request.
        yield return new WaitForSeconds(1);

        admobTimer--;
        if (admobTimer<=0)
        {
            istimerShowAd = true;
            admobTimer = admobDelay;

            StopCoroutine("Timer");
            Debug.Log("timer stop::");
        }
        else
        {
            StartCoroutine("Timer");
            istimerShowAd = false;
        }

    }

    public void ShowUnityRewardedAd()
    {
        // If the "rewardedVideo" placement is not ready, nothing is shown and HandleAdResult is
        // never called, so no coins are granted.
        if (Advertisement.IsReady("rewardedVideo"))
        {
            Advertisement.Show("rewardedVideo", new ShowOptions()
            {
                resultCallback = HandleAdResult
            });
        }
    }

    private void HandleAdResult(ShowResult result)
    {
        switch (result)
        {
            // Only a finished video pays out; skipped and failed results just log.
            case ShowResult.Finished:
                PageHandler.instance.AddCoins(videoRewardCoins);
                break;
            case ShowResult.Skipped:
                Debug.Log("skipped ");
                break;
            case ShowResult.Failed:
                Debug.Log("failed to launch ad");
                break;
        }
    }

    void CheckRateSharePopUP()
    {
        // The count is stored in PlayerPrefs, so it persists between sessions, starts at 0 when
        // the key is missing, and stops growing at 16.
        if (PlayerPrefs.GetInt(GameEnumsData.RateSharePopupIndex) >= 16)
        {
            return;
        }

        PlayerPrefs.SetInt(GameEnumsData.RateSharePopupIndex, PlayerPrefs.GetInt(GameEnumsData.RateSharePopupIndex) + 1);

        Debug.LogError("index::" + PlayerPrefs.GetInt(GameEnumsData.RateSharePopupIndex));

        // Each call adds one first, so the rate popup appears on calls 3, 8 and 12 and the share
        // popup on 5, 10 and 15; other counts show nothing.
        if (PlayerPrefs.GetInt(GameEnumsData.RateSharePopupIndex) == 3 || PlayerPrefs.GetInt(GameEnumsData.RateSharePopupIndex) == 8 || PlayerPrefs.GetInt(GameEnumsData.RateSharePopupIndex) == 12)
        {
            ShowRatePopup();
        }
        else if (PlayerPrefs.GetInt(GameEnumsData.RateSharePopupIndex) == 5 || PlayerPrefs.GetInt(GameEnumsData.RateSharePopupIndex) == 10 || PlayerPrefs.GetInt(GameEnumsData.RateSharePopupIndex) == 15)
        {
            ShowSharePopup();
        }
    }

    public void CheckUpgradePopUp()
    {
        // This counter has no cap; the unlock popup appears only when it reaches 4, 7 or 10, and
        // later values never match again.
        PlayerPrefs.SetInt(GameEnumsData.unlockPopUpIndex, PlayerPrefs.GetInt(GameEnumsData.unlockPopUpIndex) + 1);

        Debug.LogError("index::" + PlayerPrefs.GetInt(GameEnumsData.unlockPopUpIndex));

        if (PlayerPrefs.GetInt(GameEnumsData.unlockPopUpIndex) == 4 || PlayerPrefs.GetInt(GameEnumsData.unlockPopUpIndex) == 7 || PlayerPrefs.GetInt(GameEnumsData.unlockPopUpIndex) == 10)
        {
            ShowUnlockFidgetPopUp();
        }
    }

    public void ShowRatePopup()
    {
        ratePopup.SetActive(true);
    }

    public void ShowSharePopup()
    {
        sharePopup.SetActive(true);
    }

    public void ShowUnlockFidgetPopUp()
    {
        unlockAllFidgetPopup.SetActive(true);
    }

    public void ShowFreeGiftPopUp()
    {
        freeGiftPopUp.gameObject.SetActive(true);
    }

    void LoadAdsetupScene()
    {
        Application.LoadLevel("AdsetupScene");
    }


    void OnApplicationPause(bool pauseStatus)
    {
        // Just call the method for every Vungle SDK lifecycle
        if (pauseStatus)
        {
            Vungle.onPause();
        }
        else
        {
            Vungle.onResume();
        }
    }

    private void SetupButtonsAndText()
    {
        // The list order is the dictionary's key order, which the index-based show and load
        // methods rely on.
        placementIdList = new List<string>(placements.Keys);
    }

    public void onInitButton()
    {
        DebugLog("Initializing the Vungle SDK");

        // Passes every placement key, together with vungleID, to the SDK before the event handlers
        // are subscribed.
        String[] placementIds = new string[placements.Keys.Count];
        placements.Keys.CopyTo(placementIds, 0);
        Vungle.init(vungleID, placementIds);

        initializeEventHandlers();
    }

    // --- Show methods

    public void ShowAd_1()
    {
        Vungle.playAd(placementIdList[0]);
    }

    public void LoadAd_2()
    {
        Vungle.loadAd(placementIdList[1]);
    }

    public void ShowAd_2()
    {
        Dictionary<string, object> options = new Dictionary<string, object>();
        // The "orientation" option is handed to the SDK as given; this method plays placement
        // index 1.
        options["orientation"] = true;
        Vungle.playAd(options, placementIdList[1]);
    }

    public void LoadAd_3()
    {
        Vungle.loadAd(placementIdList[2]);
    }

    public void ShowAd_3()
    {
        // These options are passed with placement index 2; the texts are shown as they stand.
        Dictionary<string, object> options = new Dictionary<string, object>()
        {
            {"userTag", "test_user_id"},
            {"alertTitle", "Careful!"},
            {"alertText", "If the video isn't completed you won't get your reward! Are you sure you want to close early?"},
            {"closeText", "Close"},
            {"continueText", "Keep Watching"}
        };
        Vungle.playAd(options, placementIdList[2]);
    }

    void initializeEventHandlers()
    {
        // adStartedHandler notifies you when vungle will play an ad for a given placement
        // Use this callback to pause animations, music, etc. within your game
        Vungle.onAdStartedEvent += (placementID) =>
        {
            DebugLog("Ad " + placementID + " is starting!  Pause your game  animation or sound here.");
        };

        // adFinishedHandler notifies you when vungle has finished playing an ad
        Vungle.onAdFinishedEvent += (placementID, args) =>
        {
            DebugLog("Ad finished - placementID " + placementID + ", was call to action clicked:" + args.WasCallToActionClicked + ", is completed view:" + args.IsCompletedView);
        };

        // adPlayableHandler notifies you of the playable state of a given placement
        Vungle.adPlayableEvent += (placementID, adPlayable) =>
        {
            DebugLog("Ad's playable state has been changed! placementID " + placementID + ". Now: " + adPlayable);
            // The indexer keeps placements in step with the SDK; an ID the SDK reports that is not
            // already a key is added as a new entry rather than throwing.
            placements[placementID] = adPlayable;
        };

        // logHandler sends debug log messages from the SDK
        Vungle.onLogEvent += (log) =>
        {
            DebugLog("Log: " + log);
        };

        // initHandler is called when the SDK has initialized and is ready to serve advertisements.
        Vungle.onInitializeEvent += () =>
        {
            adInited = true;
            DebugLog("SDK initialized");
        };
    }

    void DebugLog(String message)
    {
        // DateTime.Today carries only the date, with the time at midnight, so every message from
        // one day shows the same stamp.
        Debug.Log("VungleUnitySample " + DateTime.Today + ": " + message);
    }


    public void ImpossibleBikeLink()
    {
        Application.OpenURL("https://play.google.com/store/apps/details?id=com.example.bikegame");
    }

    public void ImpossibleTracksLink()
    {
        Application.OpenURL("https://play.google.com/store/apps/details?id=com.example.cargame");
    }

    private void PlayerPrefsSet()
    {
        // Seeds the three gift flags as "false" on first run; GiftHandler only checks for "true",
        // so an unseeded key behaves the same way.
        if (!PlayerPrefs.HasKey(GameEnumsData.isFbLike))
        {
            PlayerPrefs.SetString(GameEnumsData.isFbLike, "false");
        }

        if (!PlayerPrefs.HasKey(GameEnumsData.isShare))
        {
            PlayerPrefs.SetString(GameEnumsData.isShare, "false");
        }

        if (!PlayerPrefs.HasKey(GameEnumsData.isSubscribe))
        {
            PlayerPrefs.SetString(GameEnumsData.isSubscribe, "false");
        }
    }

}
