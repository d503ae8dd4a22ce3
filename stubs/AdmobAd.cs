// Stand-in for the AdMob ad service (an ad service is not rebuilt): it only writes a line when an
// interstitial is loaded and when one is shown.
using System;

public class AdmobAd
{
    static AdmobAd instance;

    public static AdmobAd Instance()
    {
        if (instance == null) instance = new AdmobAd();
        return instance;
    }

    public void LoadInterstitialAd(bool show) { Console.WriteLine("ad: interstitial loaded"); }
    public void ShowInterstitialAd() { Console.WriteLine("ad: interstitial shown"); }
}
