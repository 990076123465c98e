/*
 * Wraps the AdAdapter ad SDK behind a lazily created singleton. Each method forwards to AdAdapter
 * only when the player is iOS or Android; on other platforms, such as the editor, it does nothing,
 * and the queries return false or 0. Callers can therefore use the same calls everywhere without
 * platform checks of their own.
 */
using UnityEngine;

public class ADManager
{
    /// <summary>
    /// Created on first access to instance and kept for the rest of the app's run.
    /// </summary>
    private static ADManager _instance;

    public static ADManager instance
    {
        get
        {
            if(_instance == null)
            {
                _instance = new ADManager();
            }
            return _instance;
        }
    }
    /// <summary>
    /// 显示native 广告
    /// </summary>
    public void ShowNativeIconAD(Rect rect)
    {

        // Rect values are cast to int, which drops the fraction, e.g. x = 10.7 becomes 10. The
        // placement name "icon" is fixed.
        if(Application.platform == RuntimePlatform.IPhonePlayer || Application.platform == RuntimePlatform.Android)
        {
            AdAdapter.getInstance().showNativeIconAd("icon",(int)rect.position.x, (int)rect.position.y, (int)rect.width, (int)rect.height);
        }
    }
    /// <summary>
    /// 隐藏native广告
    /// </summary>
    public void HideNativeIconAD()
    {
        if (Application.platform == RuntimePlatform.IPhonePlayer || Application.platform == RuntimePlatform.Android)
        {
            AdAdapter.getInstance().hideNativeIconAd();
        }
    }
    /// <summary>
    /// 显示banner广告
    /// </summary>
    public void Showbanner()
    {
        if (Application.platform == RuntimePlatform.IPhonePlayer || Application.platform == RuntimePlatform.Android)
        {
        // The banner is always placed bottom-middle with the "main" placement name.
        AdAdapter.getInstance().showBanner(AdAdapter.POSITION.BOTTOM_MIDDLE ,"main");

        }
    }
    /// <summary>
    /// 隐藏banner广告
    /// </summary>
    public void Hidebanner()
    {
        if (Application.platform == RuntimePlatform.IPhonePlayer)
        {
        }
        else if (Application.platform == RuntimePlatform.Android)  
        {
           
        }
    }

    /// <summary>
    /// True only on mobile and only when AdAdapter reports an ad type other than NONE for the
    /// event. Callers can use this to show or hide a reward button.
    /// </summary>
    public bool HasRewardAd(string eventType = "free")
    {
        if (Application.platform == RuntimePlatform.IPhonePlayer || Application.platform == RuntimePlatform.Android)
        {
            if (AdAdapter.getInstance().hasRewardAd(eventType) != AdAdapter.AdType.NONE)
            {
                return true;
            }
            return false;
           
        }
        else
        {
            return false;
        }
    }
    /// <summary>
    /// 显示奖励广告
    /// </summary>
    public void showRewardAd( string eventType="free")
    {
        if (Application.platform == RuntimePlatform.IPhonePlayer || Application.platform == RuntimePlatform.Android)
        {
            // Checks availability first, so with no ad loaded the call does nothing and no
            // callback is raised from here.
            if (AdAdapter.getInstance().hasRewardAd(eventType) != AdAdapter.AdType.NONE)
            {
                AdAdapter.getInstance().showRewardAd(eventType);
            }
        }
        else
        {
       
        }
    }
    /// <summary>
    /// 显示插页广告
    /// </summary>
    public void showInterstital(string eventType="main")
    {
        // Defaults to the "main" event; the call is forwarded without an availability check.
        if (Application.platform == RuntimePlatform.IPhonePlayer || Application.platform == RuntimePlatform.Android)
        {
            AdAdapter.getInstance().showInterstitial(eventType);
        }
    }

    /// <summary>
    /// Forwards AdAdapter's answer on mobile. On other platforms it is false, so code that branches
    /// on it acts as if no ads are included.
    /// </summary>
    public bool IncludeAd()
    {
        if (Application.platform == RuntimePlatform.IPhonePlayer || Application.platform == RuntimePlatform.Android)
        {
            return AdAdapter.getInstance().includeAd();
        }
        return false;
    }

    public bool AdRemoved()
    {
        if (Application.platform == RuntimePlatform.IPhonePlayer || Application.platform == RuntimePlatform.Android)
        {
            return AdAdapter.getInstance().adRemoved();
        }
        return false;
    }

    public bool ShowAdTip()
    {
        if (Application.platform == RuntimePlatform.IPhonePlayer || Application.platform == RuntimePlatform.Android)
        {
            return AdAdapter.getInstance().showAdTip();
        }
        return false;
    }

    /// <summary>
    /// Returns 0 off mobile, so a price shown from this value reads as zero in the editor.
    /// </summary>
    public float GetNoAdAmount()
    {
        if (Application.platform == RuntimePlatform.IPhonePlayer || Application.platform == RuntimePlatform.Android)
        {
            return AdAdapter.getInstance().getNoAdAmount();
        }
        return 0;
    }

    public float GetPayAmount()
    {
        if (Application.platform == RuntimePlatform.IPhonePlayer || Application.platform == RuntimePlatform.Android)
        {
            return AdAdapter.getInstance().getPayAmount();
        }
        return 0;
    }
    public void ShowNativeAd(string eventType)
    {
        if (Application.platform == RuntimePlatform.IPhonePlayer || Application.platform == RuntimePlatform.Android)
        {
            AdAdapter.getInstance().showNativeAd(eventType);
        }
    }


    public void ShowNativeAd2(string eventType,Rect rect)
    {
        if (Application.platform == RuntimePlatform.IPhonePlayer || Application.platform == RuntimePlatform.Android)
        {
            // Same int truncation of the Rect as ShowNativeIconAD, with a caller-chosen event
            // name.
            AdAdapter.getInstance().showNativeAd2(eventType,(int)rect.position.x, (int)rect.position.y, (int)rect.width, (int)rect.height);
        }
    }



    public void ShowNativeAd3(string eventType)
    {
        if (Application.platform == RuntimePlatform.IPhonePlayer || Application.platform == RuntimePlatform.Android)
        {
            AdAdapter.getInstance().showNativeAd3(eventType);
        }
    }

    public void HideNativeAd()
    {
        if (Application.platform == RuntimePlatform.IPhonePlayer || Application.platform == RuntimePlatform.Android)
        {
            AdAdapter.getInstance().hideNativeAd();
        }
    }

    public void ShowInterstitialVideoAd(string eventType)
    {
        if (Application.platform == RuntimePlatform.IPhonePlayer || Application.platform == RuntimePlatform.Android)
        {
            AdAdapter.getInstance().showInterstitialVideoAd(eventType);
        }
    }

    public void CloseAd(string eventType)
    {
        if (Application.platform == RuntimePlatform.IPhonePlayer || Application.platform == RuntimePlatform.Android)
        {
            AdAdapter.getInstance().closeAd(eventType);
        }
    }


    /// <summary>
    /// Width and height are handed to AdAdapter as given.
    /// </summary>
    public void SetNativeAdSize(int w, int h)
    {
        if (Application.platform == RuntimePlatform.IPhonePlayer || Application.platform == RuntimePlatform.Android)
        {
            AdAdapter.getInstance().setNativeAdSize(w, h);
        }
    }
}
