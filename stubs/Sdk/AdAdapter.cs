// Plain stand-in for the ad SDK's Unity adapter: it logs each call, and no ad is ever available here.
using UnityEngine;

public class AdAdapter
{
    public enum POSITION { TOP_MIDDLE, BOTTOM_MIDDLE }

    public enum AdType { NONE, VIDEO }

    static AdAdapter instance;

    public static AdAdapter getInstance()
    {
        if (instance == null) instance = new AdAdapter();
        return instance;
    }

    static void Call(string what) { Debug.Log("AdAdapter." + what); }

    public void showNativeIconAd(string eventType, int x, int y, int w, int h) { Call("showNativeIconAd " + eventType + " " + x + "," + y + "," + w + "," + h); }
    public void hideNativeIconAd() { Call("hideNativeIconAd"); }
    public void showBanner(POSITION position, string eventType) { Call("showBanner " + position + " " + eventType); }
    public AdType hasRewardAd(string eventType) { Call("hasRewardAd " + eventType); return AdType.NONE; }
    public void showRewardAd(string eventType) { Call("showRewardAd " + eventType); }
    public void showInterstitial(string eventType) { Call("showInterstitial " + eventType); }
    public bool includeAd() { Call("includeAd"); return false; }
    public bool adRemoved() { Call("adRemoved"); return false; }
    public bool showAdTip() { Call("showAdTip"); return false; }
    public float getNoAdAmount() { Call("getNoAdAmount"); return 0; }
    public float getPayAmount() { Call("getPayAmount"); return 0; }
    public void showNativeAd(string eventType) { Call("showNativeAd " + eventType); }
    public void showNativeAd2(string eventType, int x, int y, int w, int h) { Call("showNativeAd2 " + eventType + " " + x + "," + y + "," + w + "," + h); }
    public void showNativeAd3(string eventType) { Call("showNativeAd3 " + eventType); }
    public void hideNativeAd() { Call("hideNativeAd"); }
    public void showInterstitialVideoAd(string eventType) { Call("showInterstitialVideoAd " + eventType); }
    public void closeAd(string eventType) { Call("closeAd " + eventType); }
    public void setNativeAdSize(int w, int h) { Call("setNativeAdSize " + w + "," + h); }
}
