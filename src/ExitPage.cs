/*
 * Exit-confirmation popup that freezes game time while it is shown: enabling sets Time.timeScale
 * to 0, and disabling, including through No, restores it to 1. Yes quits the application, and the
 * two link methods open store pages.
 */
using UnityEngine;

public class ExitPage : MonoBehaviour {

    public static ExitPage _instance;
   
    void Start()
    {
        _instance = this;
    }

    void OnEnable()
    {
        Time.timeScale = 0;
        Debug.Log("time scale::" + Time.timeScale);
    }

    void OnDisable()
    {
        Time.timeScale = 1;
        Debug.Log("time scale::" + Time.timeScale);
    }

    public void Yes()
    {
        Application.Quit();
    }

    public void No()
    {
        gameObject.SetActive(false);
    }

    public void GameLink()
    {
        Application.OpenURL(AdScript._instance.gameLink);
    }
    public void ExitGameLink()
    {
        Application.OpenURL("https://play.google.com/store/apps/details?id=com.example.bikegame");
    }
}
