// The example host: it plays Unity's part for the scripts in src/. It registers the scenes, builds in code the
// objects and fields that the scripts look up, loads the first scene, and passes the player's input lines on.
using System;
using System.Globalization;
using System.Linq;
using System.Reflection;
using UnityEngine;
using UnityEngine.UI;

public static class Program
{
    public static void Main()
    {
        Start();
        // Program.Start builds and wakes the first scene before any input. The loop ends when
        // input runs out, where ReadLine gives null, or once a script sets Engine.quit.
        string line;
        while (!Engine.quit && (line = Console.ReadLine()) != null) Run(line);
    }

    public static void Start()
    {
        Engine.Reset();
        Engine.scenes["AdsetupScene"] = AdsetupScene;
        Engine.scenes["Loading"] = Loading;
        // Both names build the same single Menu object with a MenuUIManager, so a switch between
        // them rebuilds that menu.
        Engine.scenes["MainTitleScreen"] = Engine.scenes["VungleExample"] = () => new GameObject("Menu").AddComponent<MenuUIManager>();
        Engine.Load("AdsetupScene");
    }

    // One input line, then its frames of 0.1 s.
    public static void Run(string line)
    {
        // The line splits into at most two parts: the command, then everything after the first
        // space as one argument, so "MenuUIManager.OnButtonClick ShowAdMob" gives the button and
        // "ShowAdMob".
        string[] words = line.Trim().Split(' ', 2);
        int frames = 1;
        switch (words[0])
        {
            // Seconds become 0.1 s frames, parsed with a dot in any culture: "wait 4.5" runs 45
            // frames. Without its argument, wait or key throws.
            case "wait": frames = (int)Math.Round(float.Parse(words[1], CultureInfo.InvariantCulture) * 10); break;
            // The key lasts only this line's frame, since Engine.Frame clears it at the end.
            case "key": Engine.key = Enum.Parse<KeyCode>(words[1]); break;
            case "pause": Engine.Pause(true); break;
            case "resume": Engine.Pause(false); break;
            case "offline": Application.internetReachability = NetworkReachability.NotReachable; break;
            case "online": Application.internetReachability = NetworkReachability.ReachableViaLocalAreaNetwork; break;
            default: Press(words[0], words.Skip(1).ToArray()); break;
        }
        // Lines other than wait advance exactly one frame, and a quit stops the rest early.
        for (int i = 0; i < frames && !Engine.quit; i++) Engine.Frame(0.1f);
    }

    // A button press: a public method of a script on an active object.
    static void Press(string button, string[] argument)
    {
        string[] names = button.Split('.');
        // The script is found by class name alone, on the first active object in creation order.
        Component script = Engine.objects.Where(g => g.activeInHierarchy).SelectMany(g => g.components)
            .FirstOrDefault(c => c.GetType().Name == names[0]);
        // names.Last is the method only when there is exactly one dot; no dot or two dots is
        // refused below, as is a method that isn't public.
        MethodInfo method = script?.GetType().GetMethod(names.Last(), BindingFlags.Instance | BindingFlags.Public);
        // The words are passed as the parameters: none for a method without any, one string
        // otherwise; another shape makes Invoke throw.
        if (script == null) Console.WriteLine(names[0] + " is on no active object");
        else if (names.Length != 2 || method == null) Console.WriteLine("No button " + button);
        else method.Invoke(script, argument);
    }

    static GameObject Child(GameObject parent, string name)
    {
        GameObject child = new GameObject(name);
        // Parenting through Transform ties the child's activeInHierarchy to the parent and lets
        // Engine.Load reach the root.
        child.transform.parent = parent.transform;
        return child;
    }

    static GameObject TickButton(GameObject parent, string name)
    {
        GameObject button = Child(parent, name);
        button.AddComponent<Button>();
        // The tick is the button's first child and starts hidden; tests reach it through
        // GetChild(0).
        Child(button, name + "Tick").SetActive(false);
        return button;
    }

    static void AdsetupScene()
    {
        GameObject root = new GameObject("Ads");
        // Engine.Load drops every object whose topmost parent isn't marked kept, so the whole tree
        // under this root stays or goes together.
        root.AddComponent<DontDestroyOnLoad>();
        AdScript ads = root.AddComponent<AdScript>();
        ads.NextSceneToLoad = "Loading";
        ads.admobDelay = 30;
        ads.gameLink = "https://play.google.com/store/apps/details?id=com.example.bikegame";
        ads.moreGamesLink = "https://play.google.com/store/apps/developer?id=Example+Studio";
        root.AddComponent<IAPManager>();
        root.AddComponent<PageHandler>();
        root.AddComponent<ShareApp>();
        root.AddComponent<FacebookScript>();

        ads.exitPopUp = Child(root, "ExitPopUp");
        ads.exitPopUp.AddComponent<ExitPage>();
        ads.MenuAd = Child(root, "MenuAd");
        ads.MenuAd.AddComponent<MenuAdHandler>().adImages = new[] { "Tracks", "TractorDriving", "Truck", "TaxiRide", "Bus" }
            .Select(game => Child(ads.MenuAd, game + "Image")).ToArray();
        ads.ratePopup = Child(root, "RatePopUp");
        ads.sharePopup = Child(root, "SharePopUp");
        ads.unlockAllFidgetPopup = Child(root, "UnlockAllPopUp");

        ads.freeGiftPopUp = Child(root, "FreeGiftPopUp");
        GiftHandler gifts = ads.freeGiftPopUp.AddComponent<GiftHandler>();
        gifts.popup = Child(ads.freeGiftPopUp, "GiftPanel");
        gifts.popup.transform.localPosition = new Vector3(0, -800, 0);
        gifts.fbLike = TickButton(ads.freeGiftPopUp, "LikeButton");
        gifts.share = TickButton(ads.freeGiftPopUp, "ShareButton");
        gifts.Subscribe = TickButton(ads.freeGiftPopUp, "SubscribeButton");
        gifts.likeText = Child(ads.freeGiftPopUp, "LikeText").AddComponent<Text>();
        gifts.shareText = Child(ads.freeGiftPopUp, "ShareText").AddComponent<Text>();
        gifts.subscribeText = Child(ads.freeGiftPopUp, "SubscribeText").AddComponent<Text>();
        gifts.videoText = Child(ads.freeGiftPopUp, "VideoText").AddComponent<Text>();
    }

    static void Loading()
    {
        // Engine.Load wakes new roots only after this builder returns, so values set here are in
        // place for Awake and Start.
        LoadGameScript.levelName = "MainTitleScreen";
        GameObject loading = new GameObject("Loading");
        LoadGameScript script = loading.AddComponent<LoadGameScript>();
        // The private field is set by its exact name; if it is renamed, GetField gives null and
        // SetValue throws.
        typeof(LoadGameScript).GetField("_loadingText", BindingFlags.Instance | BindingFlags.NonPublic)
            .SetValue(script, Child(loading, "LoadingText").AddComponent<Text>());
    }
}
