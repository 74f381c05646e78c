/*
 * Runs the example host from xUnit, typing input lines and reading back what the scripts print.
 * The constructor points Console at a StringWriter and calls Program.Start, so each test begins at
 * AdsetupScene with an empty engine and empty PlayerPrefs. Run clears that buffer, passes each
 * line to Program.Run and returns only their output, and the assertions check printed lines,
 * PlayerPrefs values and objects reached through static instances. Console, the engine and the
 * store flag are static and shared, so parallel runs are turned off, and a test that needs another
 * fresh start calls Program.Start itself.
 */
using System;
using System.IO;
using System.Linq;
using UnityEngine;
using UnityEngine.Purchasing;
using UnityEngine.UI;
using Xunit;

[assembly: CollectionBehavior(DisableTestParallelization = true)]

// Each test starts the program as the example host does (a fresh engine, AdsetupScene loaded) and types its input lines.
public class GameTests
{
    /// <summary>
    /// Sixty frames, which the loading test shows are enough to reach MainTitleScreen from a fresh
    /// start; ShowAdMob presses MenuUIManager.OnButtonClick with that word.
    /// </summary>
    const string ToTitle = "wait 6", ShowAdMob = "MenuUIManager.OnButtonClick ShowAdMob";
    const string Store = "https://play.google.com/store/apps/details?id=com.example.";
    readonly StringWriter screen = new StringWriter();

    public GameTests()
    {
        // Console.SetOut is process-wide, so the stubs' Debug.Log and OpenURL lines land here too,
        // and another test running at once would mix into this buffer.
        Console.SetOut(screen);
        Program.Start();
    }

    // What the lines put on the screen.
    string Run(params string[] lines)
    {
        screen.GetStringBuilder().Clear();
        foreach (string line in lines) Program.Run(line);
        return screen.ToString();
    }

    /// <summary>
    /// Strips the eight-character "OpenURL " prefix; Trim also drops a carriage return left by
    /// splitting on the newline character alone.
    /// </summary>
    static string[] Opened(string shown) => shown.Split('\n').Where(l => l.StartsWith("OpenURL ")).Select(l => l.Substring(8).Trim()).ToArray();

    static AdScript Ads => AdScript._instance;
    static int Coins => PlayerPrefs.GetInt(GameSavedData.coins);
    /// <summary>
    /// The order is NoAds flag, vehicleBought, isLevelUnlocked, coins; keys never set read as ""
    /// and 0.
    /// </summary>
    static (string, string, int, int) Granted() => (PlayerPrefs.GetString(GameEnumsData.NoAds),
        PlayerPrefs.GetString(GameSavedData.vehicleBought), PlayerPrefs.GetInt(GameSavedData.isLevelUnlocked), Coins);

    [Fact]
    public void SplashHidesPopupsShowsMenuAdThenLoadsTheGame()
    {
        Assert.DoesNotContain(new[] { Ads.exitPopUp, Ads.MenuAd, Ads.ratePopup, Ads.sharePopup, Ads.unlockAllFidgetPopup, Ads.freeGiftPopUp }, p => p.activeSelf);
        Run("wait 1");
        Assert.True(Ads.MenuAd.activeSelf);
        Assert.Equal("AdsetupScene", Engine.scene);
        Run("wait 1.2");
        Assert.Equal("Loading", Engine.scene);
        Run("wait 4");
        Assert.Equal("MainTitleScreen", Engine.scene);
        Assert.Contains(Ads.gameObject, Engine.objects);

        Program.Start();
        // Program.Start wipes the engine, so this second start runs offline from its first frame,
        // and the menu ad then stays hidden.
        Run("offline", "wait 1.5");
        Assert.False(Ads.MenuAd.activeSelf);
    }

    [Fact]
    public void LoadingScreenShowsItsProgressThenOpensTheTitle()
    {
        string shown = Run(ToTitle);
        Assert.Contains("LoadingText: 0 %", shown);
        Assert.Contains("LoadingText: 50 %", shown);
        Assert.Equal("MainTitleScreen", Engine.scene);
    }

    [Fact]
    public void InterstitialIsAdMobThenUnityAdsWhileTheTimerHoldsAndNoneWithNoAds()
    {
        Assert.Contains("AdMob: interstitial YOUR_ADMOB_AD_UNIT_ID shown", Run(ToTitle, ShowAdMob));
        // 4.5 s after the AdMob ad, a second press gets a Unity Ads video instead, the AdMob one
        // being held back.
        string shown = Run("wait 4.5", ShowAdMob);
        Assert.Contains("Unity Ads: video Finished", shown);
        Assert.DoesNotContain("AdMob: interstitial YOUR_ADMOB_AD_UNIT_ID shown", shown);

        Program.Start();
        // This is set after Program.Start, which empties PlayerPrefs; with NoAds "true", neither
        // press reaches any ad network.
        PlayerPrefs.SetString(GameEnumsData.NoAds, "true");
        shown = Run(ToTitle, ShowAdMob, "wait 4.5", ShowAdMob);
        Assert.DoesNotContain("AdMob: interstitial YOUR_ADMOB_AD_UNIT_ID shown", shown);
        Assert.DoesNotContain("Unity Ads", shown);
        Assert.DoesNotContain("playAd", shown);
    }

    [Fact]
    public void AdMobReturnsOnceTheAdmobDelayHasRunOut()
    {
        Run(ToTitle, ShowAdMob, "wait 4.5");
        // With the 30 that the host set as admobDelay, 30 more seconds bring the AdMob
        // interstitial back.
        Assert.Contains("AdMob: interstitial YOUR_ADMOB_AD_UNIT_ID shown", Run("wait 30", ShowAdMob));
    }

    [Fact]
    public void RewardedVideoAddsTheVideoRewardCoins()
    {
        Run(ToTitle, "MenuUIManager.OnButtonClick ShowUnityAd", "AdScript.ShowFreeGiftPopUp", "GiftHandler.Gifts WatchVideo");
        // Together the two rewarded plays add twice videoRewardCoins.
        Assert.Equal(2 * Ads.videoRewardCoins, Coins);
    }

    [Fact]
    public void OfflineTheInterstitialFallsBackToVungleAndTheVideoGrantsNothing()
    {
        // Offline, the second interstitial press ends at Vungle's first placement and the rewarded
        // video adds no coins.
        string shown = Run(ToTitle, ShowAdMob, "wait 4.5", "offline", ShowAdMob, "MenuUIManager.OnButtonClick ShowUnityAd");
        Assert.Contains("Vungle: playAd YOUR_PLACEMENT_ID_1", shown);
        Assert.Equal(0, Coins);
    }

    [Fact]
    public void RateAndSharePopupsFollowTheCountOfAds()
    {
        Run(ToTitle);
        for (int ad = 1; ad <= 20; ad++)
        {
            // Each round is one interstitial press and 3 s; the asserts pin the rate popup to the
            // third ad and the share popup to the fifth.
            Run(ShowAdMob, "wait 3");
            if (ad == 2) Assert.False(Ads.ratePopup.activeSelf);
            if (ad == 3) Assert.True(Ads.ratePopup.activeSelf && !Ads.sharePopup.activeSelf);
            if (ad == 4) Assert.False(Ads.sharePopup.activeSelf);
            if (ad == 5) Assert.True(Ads.sharePopup.activeSelf);
        }
        Assert.Equal(16, PlayerPrefs.GetInt(GameEnumsData.RateSharePopupIndex));
    }

    [Fact]
    public void UnlockAllPopupShowsAtTheFourthCheck()
    {
        Run("AdScript.CheckUpgradePopUp", "AdScript.CheckUpgradePopUp", "AdScript.CheckUpgradePopUp");
        Assert.False(Ads.unlockAllFidgetPopup.activeSelf);
        Run("AdScript.CheckUpgradePopUp");
        Assert.True(Ads.unlockAllFidgetPopup.activeSelf);
    }

    [Fact]
    public void LinksOpenTheirPages()
    {
        Assert.Equal(new[] { Ads.gameLink, Ads.moreGamesLink, Store + "bikegame", Store + "cargame" },
            Opened(Run("wait 1", "AdScript.RateApp", "AdScript.MoreGames", "AdScript.ImpossibleBikeLink", "AdScript.ImpossibleTracksLink")));
        foreach (var (button, game) in new[] { ("Tracks", "cargame"), ("TractorDriving", "tractorgame"), ("Truck", "truckgame"), ("TaxiRide", "taxigame"), ("Bus", "busgame") })
        {
            // Each image's button opens only its own store page and closes the menu ad; ShowMenuAd
            // reopens it for the next round.
            Assert.Equal(new[] { Store + game }, Opened(Run("AdScript.ShowMenuAd", "MenuAdHandler." + button)));
            Assert.False(Ads.MenuAd.activeSelf);
        }
        Assert.Equal(new[] { Ads.gameLink, Store + "bikegame" }, Opened(Run("key Escape", "ExitPage.GameLink", "ExitPage.ExitGameLink")));
    }

    [Fact]
    public void ShareAndFacebookReachTheirServices()
    {
        string shown = Run(ToTitle, "MenuUIManager.OnButtonClick ShareApp", "AdScript.FacebookShareSDK", "AdScript.FacebookInvite", "AdScript.FBLogin", "AdScript.FacebookLogOut");
        // EscapeDataString turns the space in the name into %20; the host never sets gameName, so
        // the expected "Impossible Bike" comes from AdScript itself.
        Assert.Equal(new[] { "mailto:?subject=Impossible%20Bike&body=" + Uri.EscapeDataString(Ads.gameLink) }, Opened(shown));
        Assert.Contains("Facebook: share link " + Ads.gameLink, shown);
        Assert.Contains("Facebook: app request \"Come and play Impossible Bike with me!\"", shown);
        Assert.Contains("Facebook: log in with public_profile", shown);
        Assert.Contains("Facebook: log out", shown);
    }

    [Fact]
    public void VungleInitialisesPlaysLoadsAndPauses()
    {
        // One frame is enough: the Vungle stub's init callbacks, queued with Engine.Later while
        // the scene was loaded, run at the end of that frame.
        string shown = Run("wait 0.1");
        Assert.Contains("SDK initialized", shown);
        Assert.Contains("placementID YOUR_PLACEMENT_ID_3. Now: True", shown);
        shown = Run(ToTitle, "MenuUIManager.OnButtonClick VungleAd", "AdScript.ShowAd_2", "AdScript.ShowAd_3", "AdScript.LoadAd_2", "AdScript.LoadAd_3", "pause", "resume");
        foreach (string id in new[] { "1", "2", "3" })
            Assert.Contains("Ad finished - placementID YOUR_PLACEMENT_ID_" + id + ", was call to action clicked:False, is completed view:True", shown);
        Assert.Contains("Vungle: loadAd YOUR_PLACEMENT_ID_2", shown);
        Assert.Contains("Vungle: loadAd YOUR_PLACEMENT_ID_3", shown);
        Assert.Contains("Vungle: onPause", shown);
        Assert.Contains("Vungle: onResume", shown);
    }

    [Fact]
    public void FreeGiftPopupGrantsEachGiftAndSlidesInAndCloses()
    {
        Run("AdScript.ShowFreeGiftPopUp");
        GiftHandler gifts = GiftHandler._instance;
        Assert.Equal(new[] { "Like and Earn 1000 Coins.", "Share and Earn 1000 Coins.", "Subscribe and Earn 1000 Coins.", "Watch and Earn 500 Coins." },
            new[] { gifts.likeText.text, gifts.shareText.text, gifts.subscribeText.text, gifts.videoText.text });
        string shown = Run("GiftHandler.Gifts Like", "GiftHandler.Gifts Share", "GiftHandler.Gifts Subscribe");
        Assert.Equal(3000, Coins);
        Assert.Equal(new[] { "https://www.facebook.com/examplestudio/", "https://www.youtube.com/channel/EXAMPLE_CHANNEL_ID" }, Opened(shown));
        Assert.Contains("Facebook: share link", shown);
        // Every finished gift disables its button and shows the tick child that Program.TickButton
        // built first.
        foreach (GameObject button in new[] { gifts.fbLike, gifts.share, gifts.Subscribe })
            Assert.True(!button.GetComponent<Button>().interactable && button.transform.GetChild(0).gameObject.activeSelf);
        Assert.StartsWith("mailto:", Opened(Run("GiftHandler.Gifts ShareMenu")).Single());
        Run("GiftHandler.Gifts FreeGiftBtn");
        // The iTween stub moves at once, so the panel is at y 0 right after the press, up from
        // -800.
        Assert.Equal(0, gifts.popup.transform.localPosition.y);
        Run("GiftHandler.Gifts CloseBtn");
        Assert.False(Ads.freeGiftPopUp.activeSelf);
    }

    [Fact]
    public void GiftsDoneBeforeStayDoneWhenThePopupOpens()
    {
        PlayerPrefs.SetString(GameEnumsData.isFbLike, "true");
        Run("AdScript.ShowFreeGiftPopUp", "wait 0.1");
        Assert.False(GiftHandler._instance.fbLike.GetComponent<Button>().interactable);
        Assert.True(GiftHandler._instance.share.GetComponent<Button>().interactable);
    }

    [Fact]
    public void MenuAdShowsAnImageOtherThanLastTimesAndCloses()
    {
        for (int run = 0; run < 20; run++)
        {
            Program.Start();
            // Previous image index 2 is saved; since the pick is random, twenty fresh starts check
            // that it is never picked again and that the saved index points at the image shown.
            PlayerPrefs.SetInt(GameEnumsData.randomNum, 2);
            Run("wait 1.1");
            GameObject[] images = MenuAdHandler._instance.adImages;
            Assert.Single(images, image => image.activeSelf);
            Assert.False(images[2].activeSelf);
            Assert.True(images[PlayerPrefs.GetInt(GameEnumsData.randomNum)].activeSelf);
        }
        Run("MenuAdHandler.CloseMenuAd");
        Assert.False(Ads.MenuAd.activeSelf);
    }

    [Fact]
    public void ExitHoldsTimeUntilNoAndQuitsOnYes()
    {
        // Escape raises the exit popup and timeScale drops to 0; with scaled time stopped, timed
        // steps stall, and 5 s later the splash still hasn't moved on.
        Run("key Escape", "wait 5");
        Assert.True(Ads.exitPopUp.activeSelf);
        Assert.Equal(0, Time.timeScale);
        Assert.Equal("AdsetupScene", Engine.scene);
        // No lets time run again, and the held move to Loading follows within 2.5 s.
        Run("ExitPage.No", "wait 2.5");
        Assert.False(Ads.exitPopUp.activeSelf);
        Assert.Equal("Loading", Engine.scene);
        Run("key Escape", "ExitPage.Yes");
        Assert.True(Engine.quit);
    }

    [Fact]
    public void PurchasesAreDeclinedUnlessPaidThenGrantTheirProducts()
    {
        string[] products = { "NoAds", "UnlockAllCars", "UnlockAllLevels", "UnlockAllCarsAndLevels", "Coins" };
        foreach (string product in products)
        {
            Program.Start();
            // Each product is tried from a fresh start: the store stub declines it and nothing at
            // all is granted.
            Assert.Contains("PaymentDeclined", Run("wait 0.1", "IAPManager.Buy" + product));
            Assert.Equal(("false", "", 0, 0), Granted());
        }
        // These are in products order; all but Coins grant NoAds, and Coins adds 2000 coins alone.
        var grants = new[] { ("true", "", 0, 0), ("true", "11111111111", 0, 0), ("true", "", 10, 0), ("true", "11111111111", 10, 0), ("false", "", 0, 2000) };
        UnityPurchasing.paymentsAccepted = true;
        // paymentsAccepted is static, so finally clears it even when an assert fails; otherwise
        // later tests would be paid.
        try
        {
            for (int i = 0; i < products.Length; i++)
            {
                Program.Start();
                Run("wait 0.1", "IAPManager.Buy" + products[i]);
                Assert.Equal(grants[i], Granted());
            }
        }
        finally
        {
            UnityPurchasing.paymentsAccepted = false;
        }
    }

    [Fact]
    public void SceneButtonsSwitchScenes()
    {
        Run(ToTitle, "MenuUIManager.OnButtonClick VungleAdExample");
        Assert.Equal("VungleExample", Engine.scene);
        Run("MenuUIManager.OnButtonClick VungleAdExample2");
        Assert.Equal("MainTitleScreen", Engine.scene);
    }
}
