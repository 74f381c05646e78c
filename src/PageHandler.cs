/*
 * Adds to the coin total in PlayerPrefs, where a missing key counts as 0, and logs the result;
 * Awake publishes this object statically.
 */
using UnityEngine;

public class PageHandler : MonoBehaviour {

    public static PageHandler instance;

    void Awake()
    {
        instance = this;
    }

    public void AddCoins(int coins)
    {
        PlayerPrefs.SetInt(GameSavedData.coins, PlayerPrefs.GetInt(GameSavedData.coins) + coins);
        Debug.Log("coins::" + PlayerPrefs.GetInt(GameSavedData.coins));
    }
}
