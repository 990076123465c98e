// Plain stand-ins for the SDK's Unity-side receivers (PluginManager, PluginManagerAD). The native
// side reports purchases, ratings and rewarded videos through the on… calls; nothing here calls
// them: only a test's own call does. ShowHint is the native toast, logged as "hint <text>".
using System;
using UnityEngine;

public class PluginManager
{
    static PluginManager instance;

    public static PluginManager Instance
    {
        get
        {
            if (instance == null) instance = new PluginManager();
            return instance;
        }
    }

    public event Action<string> OnPurchaseSuccessEvent;
    public event Action OnRateusSuccedEvent;

    public void ShowHint(string text) { Debug.Log("hint " + text); }
    public void ShowNativeIconAd(bool show = true) { Debug.Log("PluginManager.ShowNativeIconAd " + show); }

    public void onPurchaseSuccess(string iapid) { OnPurchaseSuccessEvent?.Invoke(iapid); }
    public void onRateusSucced() { OnRateusSuccedEvent?.Invoke(); }
}

public class PluginManagerAD
{
    static PluginManagerAD instance;

    public static PluginManagerAD Instance
    {
        get
        {
            if (instance == null) instance = new PluginManagerAD();
            return instance;
        }
    }

    public event Action OnAdVideoRewardEvent;

    public void onAdVideoReward() { OnAdVideoRewardEvent?.Invoke(); }
}
