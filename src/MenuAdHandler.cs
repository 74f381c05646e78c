/*
 * Cross-promotion menu ad that shows one randomly chosen image from adImages. It tries to avoid
 * the index shown last time, which is kept in PlayerPrefs under randomNum. Each link button opens
 * a store page and then hides the ad.
 */
using UnityEngine;

public class MenuAdHandler : MonoBehaviour {

    public static MenuAdHandler _instance;
    public GameObject[] adImages;
    
    int randomNum;

    void Start()
    {
        _instance = this;
        ShuffleImages();

        // Saves the chosen index so the next Start can avoid showing it again.
        PlayerPrefs.SetInt(GameEnumsData.randomNum,randomNum);

        Debug.Log("savedInGameenum__" + PlayerPrefs.GetInt(GameEnumsData.randomNum));
    }


    void ShuffleImages()
    {
        // Every image is hidden first, so exactly one ends up active.
        for (int i = 0; i < adImages.Length; i++)
        {
            adImages[i].SetActive(false);
        }
        // The integer Random.Range excludes its upper bound, so the index runs from 0 to Length -
        // 1; adImages must not be empty.
        randomNum = Random.Range(0, adImages.Length);
        adImages[randomNum].SetActive(true);

        // With more than one image, a repeat of the stored index draws again. Example: with 3
        // images and 1 stored, draws repeat until 0 or 2 comes up. A single image is simply kept.
        if (adImages.Length > 1 && randomNum == PlayerPrefs.GetInt(GameEnumsData.randomNum))
        {
            ShuffleImages();
        }
        else
        {
            return;
        }
    }

    void Awake()
    {
        Debug.Log("menuhandler awake");
        CheckPreviousRandomNum();
    }

    void CheckPreviousRandomNum()
    {
        PlayerPrefs.GetInt(GameEnumsData.randomNum,randomNum);
        Debug.Log("CheckInStart___" + PlayerPrefs.GetInt(GameEnumsData.randomNum));
    }

    public void Tracks()
    {
        Application.OpenURL("https://play.google.com/store/apps/details?id=com.example.cargame");
        CloseMenuAd();
    }

    public void TractorDriving()
    {
        Application.OpenURL("https://play.google.com/store/apps/details?id=com.example.tractorgame");
        CloseMenuAd();
    }

    public  void Truck()
    {
        Application.OpenURL("https://play.google.com/store/apps/details?id=com.example.truckgame");
        CloseMenuAd();
    }

    public void TaxiRide()
    {
        Application.OpenURL("https://play.google.com/store/apps/details?id=com.example.taxigame");
        CloseMenuAd();
    }

    public void Bus()
    {
        Application.OpenURL("https://play.google.com/store/apps/details?id=com.example.busgame");
        CloseMenuAd();

    }

    public void CloseMenuAd()
    {
        // Hides the whole menu ad object; each link method calls this after opening its page.
        gameObject.SetActive(false);
    }



}
