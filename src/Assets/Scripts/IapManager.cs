/*
 * Wraps the native purchase adapter behind one lazily created instance. Constructing it subscribes
 * OnPurchaseSuccess to PluginManager.Instance.OnPurchaseSuccessEvent. A success for the
 * full-version product stores 1 in PlayerPrefs under the product id, which isBuyfullversion reads
 * back. Every call into IapAdapter runs only in iOS or Android players; on other platforms those
 * methods do nothing, and SwitchState and GoWechat return false.
 */
using UnityEngine;

public class IapManager
{
    /// <summary>
    /// Doubles as the store product id and as the PlayerPrefs key of the owned flag.
    /// </summary>
    private const string fullversionId = "fullversion";

    private static IapManager _instance;

    public static IapManager instance
    {
        get
        {
            if(_instance == null)
            {
                _instance = new IapManager();
            }
            return _instance;
        }
    }

    public IapManager()
    {
        // Each construction adds another subscription, including one made with new outside the
        // instance property; duplicates only repeat the same PlayerPrefs write.
        PluginManager.Instance.OnPurchaseSuccessEvent += OnPurchaseSuccess;
    }

    private void OnPurchaseSuccess(string productId)
    {
        // Any other product id leaves no record here.
        if (productId == fullversionId)
        {
            PlayerPrefs.SetInt(fullversionId, 1);
        }
    }

    //购买完整版
    public void BuyFullversion()
    {
        // Uses PurchaseById's defaults: price 1 with an empty name and description.
        PurchaseById(fullversionId, SkuType.Managed);
    }

    //是否已购买完整版
    public bool isBuyfullversion()
    {
        // GetInt gives 0 for a missing key, so a purchase that was never recorded reads as not
        // bought.
        return PlayerPrefs.GetInt(fullversionId) == 1;
    }

    public void SetGameObjectNameForIAP(string gameObjectName)
    {
        if (Application.platform == RuntimePlatform.IPhonePlayer || Application.platform == RuntimePlatform.Android) {
            IapAdapter.getInstance().setGameObjectName(gameObjectName);
        } 
    }


    public void GetIAPInfoById(string productId)
    {
        if (Application.platform == RuntimePlatform.IPhonePlayer) {

        } 
        else if (Application.platform == RuntimePlatform.Android) {

        } 
    }

    //检测是否已经购买
    public void CheckIAP()
    {
        if (Application.platform == RuntimePlatform.IPhonePlayer || Application.platform == RuntimePlatform.Android) {
            IapAdapter.getInstance().checkIAP();
        } 
    }

    //使用兑换码
    public void UseRedemptionCode(string code)
    {
        if (Application.platform == RuntimePlatform.IPhonePlayer || Application.platform == RuntimePlatform.Android) {
            IapAdapter.getInstance().UseRedemptionCode(code);
        } 
    }

    //复制文本
    public void CopyToClip(string msg)
    {
        if (Application.platform == RuntimePlatform.IPhonePlayer || Application.platform == RuntimePlatform.Android) {
            IapAdapter.getInstance().CopyToClip(msg);
        } 
    }

    //切换状态
    public bool SwitchState(string switchName)
    {
        if (Application.platform == RuntimePlatform.IPhonePlayer || Application.platform == RuntimePlatform.Android) {
            return IapAdapter.getInstance().SwitchState(switchName);
        } 
        return false;
    }

    //打开微信
    public bool GoWechat()
    {
        if (Application.platform == RuntimePlatform.IPhonePlayer || Application.platform == RuntimePlatform.Android) {
            return IapAdapter.getInstance().GoWechat();
        } 
        return false;
    }
    //购买
    public void PurchaseById(string productId, SkuType skuType,int price = 1, string productName="", string productDesc="")
    {
        if (Application.platform == RuntimePlatform.IPhonePlayer || Application.platform == RuntimePlatform.Android) {
            string sku;
            // The adapter gets the sku type as text; every SkuType other than Managed becomes
            // Unmanaged.
            if (skuType == SkuType.Managed)
            {
                sku = "Managed";
            } 
            else
            {
                sku = "Unmanaged";
            }
            IapAdapter.getInstance().purchase(productId, sku,price,productName, productDesc);
        } 
    }

    public void RestorePurchaseById(string productId) //参数没用
    {
        if (Application.platform == RuntimePlatform.IPhonePlayer || Application.platform == RuntimePlatform.Android) {
            // Does the same adapter restore as RestoreAllPurchases.
            IapAdapter.getInstance().restore();
        } 
    }

    public void RestoreAllPurchases()
    {
        if (Application.platform == RuntimePlatform.IPhonePlayer || Application.platform == RuntimePlatform.Android) {
            IapAdapter.getInstance().restore();
        } 
    }

    public void query()
    {
        if (Application.platform == RuntimePlatform.IPhonePlayer || Application.platform == RuntimePlatform.Android) {
            IapAdapter.getInstance().query();
        } 
    }
}
