/*
 * Names the PlayerPrefs keys that hold saved progress, such as the coin count.
 */
using UnityEngine;

public class GameSavedData : MonoBehaviour {

    public static string coins = "coins";
    public static string vehicleBought = "vehicleBought";
    public static string isLevelUnlocked = "isLevelUnlocked";

}
