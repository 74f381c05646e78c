// A plain stand-in of the Facebook SDK, a sign-in and sharing service: only the calls that FacebookScript makes,
// each printing what it does.
using System;
using System.Collections.Generic;
using UnityEngine;

namespace Facebook.Unity
{
    public static class FB
    {
        public static void Init() => Debug.Log("Facebook: init");
        public static void ShareLink(Uri contentURL) => Debug.Log("Facebook: share link " + contentURL);
        public static void AppRequest(string message) => Debug.Log("Facebook: app request \"" + message + "\"");
        public static void LogInWithReadPermissions(IEnumerable<string> permissions) => Debug.Log("Facebook: log in with " + string.Join(", ", permissions));
        public static void LogOut() => Debug.Log("Facebook: log out");
    }
}
