/*
 * Passes Facebook sign-in, sign-out, link sharing and invites to the SDK. Awake publishes this
 * object statically and starts the SDK, and sharing and invites take the game's link and name from
 * AdScript's instance, which must be awake first.
 */
using System;
using System.Collections.Generic;
using UnityEngine;
using Facebook.Unity;

public class FacebookScript : MonoBehaviour {

    public static FacebookScript _instance;

    void Awake()
    {
        _instance = this;
        FB.Init();
    }

    public void FacebookShare()
    {
        FB.ShareLink(new Uri(AdScript._instance.gameLink));
    }

    public void FacebookInvite()
    {
        FB.AppRequest("Come and play " + AdScript._instance.gameName + " with me!");
    }

    public void FacebookLogin()
    {
        FB.LogInWithReadPermissions(new List<string>() { "public_profile" });
    }

    public void FacebookLogOut()
    {
        FB.LogOut();
    }
}
