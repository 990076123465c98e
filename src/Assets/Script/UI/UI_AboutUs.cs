/*
 * About-us panel. Each public handler, meant to be bound to a button, plays the click sound first.
 * Start shows the WeChat button only when IapManager's "wechat" switch is on. That button copies
 * an account name to the clipboard and reveals the bg1 overlay; the overlay's confirm opens WeChat
 * and its close hides it again. Phone dials through a tel: URL, and quit destroys the panel.
 */
using UnityEngine;
using UnityEngine.UI;

public class UI_AboutUs : MonoBehaviour {
	// Use this for initialization
	void Start () {
        this.transform.Find("btn_wechat").gameObject.SetActive(IapManager.instance.SwitchState("wechat"));
	}

    public void WeChatBrnClick(Button button)
    {
        brameTia.AudioManager.instance.PlayButtonSound();
        //复制到剪贴板
        IapManager.instance.CopyToClip("LorroFen-Game");
        // bg1 must be a direct child of this panel, because CloseBgClick hides it by the same
        // path.
        this.transform.Find("bg1").gameObject.SetActive(true);
    }

    public void PhoneBrnClick(Button button)
    {
        brameTia.AudioManager.instance.PlayButtonSound();
        string number = "0000-00000000";
        Application.OpenURL("tel://"+ number);
    }
    public void MailBrnClick(Button button)
    {
        brameTia.AudioManager.instance.PlayButtonSound();
    }
	public void QuitBrnClick(Button button)
	{
		brameTia.AudioManager.instance.PlayButtonSound ();
		Destroy (this.gameObject);
	}

    public void ConfirmBtnClick(Button button)
    {
        brameTia.AudioManager.instance.PlayButtonSound();
        IapManager.instance.GoWechat();
    }


    public void CloseBgClick(Button button)
    {
        brameTia.AudioManager.instance.PlayButtonSound();
        this.transform.Find("bg1").gameObject.SetActive(false);
    }
}
