/*
 * Holds the PlayerPrefs key names shared by the ad, gift, purchase and menu-ad scripts; renaming
 * one would leave data already saved under the old key unread.
 */
using UnityEngine;

public class GameEnumsData : MonoBehaviour {

    public static string NoAds = "noads";

    public static string RateSharePopupIndex = "RateSharePopupIndex";
    public static string unlockPopUpIndex = "unlockPopUpIndex";

    public static string randomNum = "randomNum";
    public static string isFbLike = "isFbLike";
    public static string isShare = "isShare";
    public static string isSubscribe = "isSubscribe";


}
