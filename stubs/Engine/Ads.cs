// Stand-in for the ad services: the AdMob-style AdController and Unity Ads. No network and no real ad:
// each call prints a line, and an interstitial answers that no ad was shown.
using System;
using UnityEngine;

namespace Cross.Android.Ad
{
    public class AdController : MonoBehaviour
    {
        void OnEnable() => Host.Print("ad: " + name + " shown");
        public void Load() => Host.Print("ad: " + name + " loaded");

        public void Show(Action<bool> result)
        {
            Host.Print("ad: " + name + " not shown");
            result(false);
        }
    }
}

public static class UnityAdsManager
{
    public static void Show(Action<bool> result)
    {
        Host.Print("ad: Unity Ads shown");
        result?.Invoke(true);
    }
}
