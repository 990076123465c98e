/*
 * Shop popup for buying the full version. The buy button shows a parental gate when the
 * "pay_estimate" switch is on, and a parent's approval starts the purchase. A purchase-success
 * event is subscribed in Start and removed in OnDestroy; when it fires, the popup records
 * analytics, refreshes locks and destroys itself.
 */
using UnityEngine;
using UnityEngine.UI;

public class UI_shop : MonoBehaviour
{
    /// <summary>
    /// Gate from the latest buy click; both gate handlers unsubscribe from it and destroy it.
    /// </summary>
    private ParentalGate parentalGate;
    // Use this for initialization
    void Start()
    {
        PluginManager.Instance.OnPurchaseSuccessEvent += OnPurchaseSucceed;
        // The message line is visible only when ADManager.ShowAdTip returns true.
        transform.Find("txt_msg").gameObject.SetActive(ADManager.instance.ShowAdTip());
    }

    public void BuyBtnClick(Button button)
    {
        brameTia.AudioManager.instance.PlayButtonSound();
        if (IapManager.instance.SwitchState("pay_estimate"))
        {
            parentalGate = UIManager.instance.ShowParentalGate(GameObject.Find("Canvas").transform);
            parentalGate.onParentAgree += OnParentAgree;
            parentalGate.onParentNotAgree += OnParentNotAgree;
        }
        else
        {
            // With the switch off, no gate appears and only a hint is shown.
            PluginManager.Instance.ShowHint("该计费暂不可用");
        }
    }

    public void QuitBtnClick(Button button)
    {
        brameTia.AudioManager.instance.PlayButtonSound();
        Destroy(gameObject);
    }
    private void OnParentAgree()
    {
        IapManager.instance.BuyFullversion();
        parentalGate.onParentAgree -= OnParentAgree;
        parentalGate.onParentNotAgree -= OnParentNotAgree;
        Destroy(parentalGate.gameObject);
    }
    private void OnParentNotAgree()
    {
        parentalGate.onParentAgree -= OnParentAgree;
        parentalGate.onParentNotAgree -= OnParentNotAgree;
        Destroy(parentalGate.gameObject);
    }

    private void OnPurchaseSucceed(string iapid)
    {
        AnalyAdapter.getInstance().payProp(3, iapid, 1, 3);
        LockManager.instance.RefreshLock();
        gameObject.SetActive(false);
        // Destroy leads to OnDestroy, which removes this handler from the purchase event.
        Destroy(gameObject);
    }

    void OnDestroy()
    {
        PluginManager.Instance.OnPurchaseSuccessEvent -= OnPurchaseSucceed;
    }
}
