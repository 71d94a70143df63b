// Stand-ins for the Vungle and AppLovin ad SDKs, not the SDKs: they show no ad and print each call.
// An interstitial counts as preloaded from PreloadInterstitial until ShowInterstitial.
using System.Collections.Generic;
using UnityEngine;

public static class Vungle {
    public static void init(string androidAppId, string iosAppId, string windowsAppId) => Debug.Log("Vungle.init");
    public static void playAdWithOptions(Dictionary<string, object> options) => Debug.Log("Vungle.playAdWithOptions");
}

public static class AppLovin {
    static bool preloaded;
    public static void InitializeSdk() => Debug.Log("AppLovin.InitializeSdk");
    public static void PreloadInterstitial() {
        Debug.Log("AppLovin.PreloadInterstitial");
        preloaded = true;
    }
    public static bool HasPreloadedInterstitial() {
        Debug.Log("AppLovin.HasPreloadedInterstitial " + preloaded);
        return preloaded;
    }
    public static void ShowInterstitial() {
        Debug.Log("AppLovin.ShowInterstitial");
        preloaded = false;
    }
}
