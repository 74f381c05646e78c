/*
 * Loading screen: two seconds after Start it loads the static levelName asynchronously with
 * activation held back. Update shows the progress as a percentage and lets the scene activate once
 * progress reaches 0.85. Other code must set levelName before this scene starts; if it is empty,
 * nothing loads.
 */
using UnityEngine;
using System.Collections;
using UnityEngine.UI;
using UnityEngine.SceneManagement;

public class LoadGameScript : MonoBehaviour {

    /// <summary>
    /// Static, so a value set before this scene loads is still there when Start runs.
    /// </summary>
    public static string  levelName = string.Empty;

    int PercentageValue = 0;
    AsyncOperation _async;
    bool ChangeScene = false;
    float timerVal = 0f;
    [SerializeField]
    Text _loadingText;
    [SerializeField]
    bool IsRestMenuAnimation;

    float targetTimer = 1f;

	// Use this for initialization
    void Start () {
        ChangeScene = false;
        timerVal = 0f;
        _loadingText.text = "0 %";
        Invoke("LoadNextScene", 2);
	}

    void LoadNextScene()
    {
        StartCoroutine(LoadLevelAsync());
    }

    IEnumerator LoadLevelAsync()
    {
        if (levelName == string.Empty)
            yield break;

        _async = SceneManager.LoadSceneAsync(levelName);
        // While activation is held, Unity reports progress up to 0.9 and no further, so the 0.85
        // check in Update is what lets the load finish.
        _async.allowSceneActivation = false;
        yield return _async;
    }

	// Update is called once per frame
	void Update () {

        if (!ChangeScene && _async != null)
        {
            // Example: progress 0.9 passes the check, activation is allowed and the text reads "90
            // %"; ChangeScene then stops further updates.
            if (_async.progress >= 0.85f)
            {
                _async.allowSceneActivation = true;
                ChangeScene = true;
            }
            _loadingText.text = ((int)(_async.progress * 100)).ToString() + " %";
            return;
        }
	}
}
