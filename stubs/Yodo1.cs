// Stand-in for the ads and sign-in SDK wrapper (Yodo1SdkManager, Yodo1U3dUtils): no banner, no skippable video,
// a rewarded video that is always ready and watched, a sign-in that succeeds, web pages recorded and not opened.
using System;
using System.Collections.Generic;
using System.Linq;
using UnityEngine;

public class Yodo1SdkManager
{
    public static readonly Yodo1SdkManager instance = new Yodo1SdkManager();

    /// <summary>Marks the build for the one store that shows a more-games button: not this one.</summary>
    public static readonly bool IS_OPPO_CHAOXIUXIAN = false;

    // No banner is ever shown.
    public static void HideAdBanner() { }

    public static bool ShouldShowSkippableVideo() => false;

    public static bool IsAdReady() => true;

    public static void FetchIncentivizeAds() { }

    /// <summary>Plays the rewarded video: on the next frame it reports it watched to the end (onSuccess).</summary>
    public static void ShowRewardedVideoWithCallBack(Action onSuccess, Action onFail) => NextFrame.Run(onSuccess);

    /// <summary>Signs in: on the next frame the SDK hands back to the game's login page (GameContinue), as a successful sign-in does.</summary>
    public void Login()
    {
        NextFrame.Run(() =>
        {
            MonoBehaviour page = UnityEngine.Object.FindObjectsOfType<MonoBehaviour>().FirstOrDefault(m => m.GetType().Name == "UILogin");
            if (page != null) page.SendMessage("GameContinue");
        });
    }

    // The game's own pages: CONSTANTS.BRIDAREN_TOS_URL and BRIDAREN_PRIVACY_URL.
    public static string GetTermsLink() => "https://www.studio.example/tos";

    public static string GetPolicyLink() => "https://www.studio.example/privacy-policy";
}

public static class Yodo1U3dUtils
{
    /// <summary>What the game asked to open, oldest first: "ShowMoreGame" or a web page's URL. Nothing is opened.</summary>
    public static readonly List<string> Opened = new List<string>();

    public static void ShowMoreGame() => Opened.Add("ShowMoreGame");

    public static void openWebPage(string url, Dictionary<string, string> info) => Opened.Add(url);
}
