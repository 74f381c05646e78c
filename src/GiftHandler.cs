/*
 * Free-gift popup that pays coins for like, share and subscribe actions and for a rewarded video.
 * Start labels each button with its coin amount and disables gifts already claimed according to
 * PlayerPrefs flags. Gifts dispatches on the button name, sets a claim flag, grants coins through
 * PageHandler and refreshes the buttons.
 */
using UnityEngine;
using UnityEngine.UI;

public class GiftHandler : MonoBehaviour {

    /// <summary>
    /// Set in Start, so it is null until this object's Start has run.
    /// </summary>
    public static GiftHandler _instance;
    public GameObject popup;
    public GameObject fbLike;
    public GameObject share;
    public GameObject Subscribe;

    public Text likeText;
    public Text shareText;
    public Text subscribeText;
    public Text videoText;
    
    public int fbLikeCoins = 1000;
    public int fbShareCoins = 1000;
    public int subscribeCoins = 1000;

    void Start()
    {
        _instance = this;

        CheckClicks();

        likeText.text = "Like and Earn "+ fbLikeCoins + " Coins.";
        shareText.text = "Share and Earn " + fbShareCoins + " Coins.";
        subscribeText.text = "Subscribe and Earn " + subscribeCoins + " Coins.";
        // Reads AdScript._instance, so AdScript must have awoken before this Start runs.
        videoText.text = "Watch and Earn " + AdScript._instance.videoRewardCoins + " Coins.";
    }


    public void Gifts(string name)
    {
        // Names are matched exactly and case-sensitively; an unknown name does nothing.
        switch (name)
         {
            case "Like":
                    Debug.Log("like");
                    Application.OpenURL("https://www.facebook.com/examplestudio/");
                    // The flag is set and coins are paid as soon as the page is opened; nothing
                    // checks that the like happened, and CheckClicks then blocks a second claim.
                    PlayerPrefs.SetString(GameEnumsData.isFbLike, "true");
                    AddCoins(fbLikeCoins);
                    CheckClicks();
                break;
            case "Share":
                    Debug.Log("share");
                    PlayerPrefs.SetString(GameEnumsData.isShare, "true");
                    // Coins are granted and the button disabled before the share dialog opens, so
                    // the reward does not depend on the share finishing.
                    AddCoins(fbShareCoins);
                    CheckClicks();
                    AdScript._instance.FacebookShareSDK();
                break;
            case "Subscribe":
                    Debug.Log("Subscribe");
                    Application.OpenURL("https://www.youtube.com/channel/EXAMPLE_CHANNEL_ID");
                    PlayerPrefs.SetString(GameEnumsData.isSubscribe, "true");
                    CheckClicks();
                    AddCoins(subscribeCoins);
                break;
            case "WatchVideo":
                   Debug.Log("video implement");
                   AdScript._instance.ShowUnityRewardedAd();
                break;
            case "FreeGiftBtn":
                    Debug.Log("open popup");
                    OpenGiftPopUp();
                break;
            case "CloseBtn":
                    Debug.Log("close popup");
                    gameObject.SetActive(false);
                break;
            case "ShareMenu":
                    Debug.Log("share");
                    AdScript._instance.Share();
                break;
        }
    }

    public void OpenGiftPopUp()
    {
        // Slides the popup to local y 0 over 0.3 s with linear easing; iTween animates it rather
        // than toggling it active.
        iTween.MoveTo(popup, iTween.Hash("y", 0, "time", 0.3, "islocal", true, "easetype", iTween.EaseType.linear));
    }

    void AddCoins(int coins)
    {
        Debug.LogError("Ad Coins Here According to game");
        PageHandler.instance.AddCoins(coins);
    }

    void CheckClicks()
    {
        // A claimed gift gets a non-interactable button and its first child is shown; nothing here
        // re-enables it, so a claim lasts as long as its PlayerPrefs flag.
        if (PlayerPrefs.GetString(GameEnumsData.isFbLike) == "true")
        {
            fbLike.GetComponent<Button>().interactable = false;
            fbLike.transform.GetChild(0).gameObject.SetActive(true);
        }
        if (PlayerPrefs.GetString(GameEnumsData.isShare) == "true")
        {
            share.GetComponent<Button>().interactable = false;
            share.transform.GetChild(0).gameObject.SetActive(true);
        }
        if (PlayerPrefs.GetString(GameEnumsData.isSubscribe) == "true")
        {
            Subscribe.GetComponent<Button>().interactable = false;
            Subscribe.transform.GetChild(0).gameObject.SetActive(true);
        }
    }

}
