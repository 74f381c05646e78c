/*
 * Opens a mail draft with AdScript's game name as subject and link as body, both percent-escaped
 * so spaces or ampersands can't break the mailto address.
 */
using System;
using UnityEngine;

public class ShareApp : MonoBehaviour {

    public static ShareApp _instance;

    void Awake()
    {
        _instance = this;
    }

    public void shareMe()
    {
        string subject = Uri.EscapeDataString(AdScript._instance.gameName);
        string body = Uri.EscapeDataString(AdScript._instance.gameLink);
        Application.OpenURL("mailto:?subject=" + subject + "&body=" + body);
    }
}
