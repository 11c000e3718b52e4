// Stand-in for the AdmobAd ad service (not its code): it shows no ad. Each call is logged and
// kept in calls, so a run or a test can see what was asked.
using System.Collections.Generic;
using UnityEngine;

public sealed class AdmobAd
{
    static readonly AdmobAd instance = new AdmobAd();
    public static readonly List<string> calls = new List<string>();

    public static AdmobAd Instance() { return instance; }

    static void Ask(string call) { calls.Add(call); Debug.Log("Ad: " + call); }
    public void HideBannerAd() { Ask("HideBannerAd"); }
    public void LoadInterstitialAd(bool isHidden) { Ask("LoadInterstitialAd"); }
    public void ShowInterstitialAd() { Ask("ShowInterstitialAd"); }
}
