/*
 * Grays out this unlock button and, when ads are included and the "incentive_ad" switch is on,
 * turns off dragging on the parent UGUIDrag. If a "free" reward ad is ready, it brightens the
 * button and lets a click play that ad. Unlock is subscribed to the shared reward event. Once the
 * ad has been shown it re-enables the parent drag and hides the button. OnDestroy removes both the
 * event subscription and the click listener.
 */
using UnityEngine;
using UnityEngine.Events;
using UnityEngine.UI;
/*
* 解锁按钮
*/
public class Lock : MonoBehaviour
{

    bool canShowAd;
    bool adShowed = false;

    // Use this for initialization
    void Start()
    {
        //先灰起来
        GetComponent<Image>().color = new Color32(92, 92, 92, 255);
        //如果包含广告，检测关闭广告
        if (ADManager.instance.IncludeAd())
        {
            //检测是否被关闭
            if (IapManager.instance.SwitchState("incentive_ad"))
            {
                gameObject.SetActive(true);
                GetComponentInParent<UGUIDrag>().enabled = false;

                // Availability is checked once in Start, so an ad that loads later does not
                // brighten the button or make it clickable.
                if (ADManager.instance.HasRewardAd("free"))
                {
                    GetComponent<Image>().color = new Color32(255, 255, 255, 255);
                    canShowAd = true;
                }
            }
        }
        //如果没有广告,也还要检测开关
        else if (!IapManager.instance.SwitchState("incentive_ad"))
        {
            gameObject.SetActive(false);
            GetComponentInParent<UGUIDrag>().enabled = true;
        }


        // The reward event is shared, so it can fire for rewards not started here; Unlock acts
        // only after this button's own click has set adShowed.
        PluginManagerAD.Instance.OnAdVideoRewardEvent += Unlock;
        GetComponent<Button>().onClick.AddListener(() =>
        {
            if (canShowAd)
            {
                ADManager.instance.showRewardAd("free");
                adShowed = true;
            }
            else
            {
                //如果没有广告就提示
                PluginManager.Instance.ShowHint("暂时没有广告可以显示");
            }
        });
    }

    void OnDestroy()
    {
        PluginManagerAD.Instance.OnAdVideoRewardEvent -= Unlock;
        GetComponent<Button>().onClick.RemoveAllListeners();
    }

    // Update is called once per frame
    void Update()
    {

    }
    /// <summary>
    /// 解锁
    /// </summary>
    public void Unlock()
    {
        // Without this flag, any reward from another source would unlock this item.
        if (adShowed)
        {
            transform.parent.GetComponent<UGUIDrag>().enabled = true;
            gameObject.SetActive(false);
        }
    }
}
