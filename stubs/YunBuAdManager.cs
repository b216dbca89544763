// Stand-in for the YunBu ad service: not rebuilt. Each call writes what it would show or hide.
using System;

public class YunBuAdManager
{
    public static readonly YunBuAdManager Instance = new YunBuAdManager();

    public void ShowBanner(int position, string place)
    {
        Console.WriteLine("ad: banner " + position + " " + place);
    }

    public void HideBanner()
    {
        Console.WriteLine("ad: banner hidden");
    }

    public void ShowInterstitial(string place)
    {
        Console.WriteLine("ad: interstitial " + place);
    }
}
