// Stand-in for the AdMob plugin: prints the ad it would load or show; nothing is shown.
using System;

public class AdmobManager
{
    public static readonly AdmobManager Instance = new AdmobManager();

    public bool isAdvertsDisabled;

    public void Init(bool banner, bool testing)
    {
        Console.WriteLine("ads: init");
    }

    public void LoadBanner(bool banner)
    {
        Console.WriteLine(banner ? "ads: load banner" : "ads: load interstitial");
    }

    public void ShowInterstitial()
    {
        Console.WriteLine("ads: show interstitial");
    }

    public void ShowBanner()
    {
        Console.WriteLine("ads: show banner");
    }

    public void HideBanner()
    {
        Console.WriteLine("ads: hide banner");
    }

    public void DisableAllAds()
    {
        isAdvertsDisabled = true;
        Console.WriteLine("ads: disabled");
    }
}
