/*
 * Shows a session timer and a button that opens the shared settings panel. Outside code calls
 * SetTime with a time in seconds, and each call rewrites the label.
 */
using UnityEngine;
using UnityEngine.UI;
using LitJson;

public class UI_relaxpage : MonoBehaviour
{
    private JsonData UIjsondata;

    // Use this for initialization
    void Start()
    {
        UIjsondata = LanguageManager.instance.GetUILanguage();
        transform.Find("btn_setting/txt_setting").GetComponent<Text>().font = LanguageManager.instance.GetFont();
        transform.Find("btn_setting/txt_setting").GetComponent<Text>().text = UIjsondata["Close Now"].ToString();

        transform.Find("btn_setting").GetComponent<Button>().onClick.AddListener(delegate ()
        {
            // The settings singleton is moved under this scene's Canvas, its scale is reset to 1
            // and its offsets are zeroed so its edges match its anchors. KeepEyeSetting then runs
            // before the panel is shown.
            GameSettingCon.instance.gameObject.transform.SetParent(GameObject.Find("Canvas").transform);
            GameSettingCon.instance.gameObject.transform.localScale = new Vector3(1f, 1f, 1f);
            GameSettingCon.instance.GetComponent<RectTransform>().offsetMax = Vector2.zero;
            GameSettingCon.instance.GetComponent<RectTransform>().offsetMin = Vector2.zero;
            GameSettingCon.instance.KeepEyeSetting();
            GameSettingCon.instance.gameObject.SetActive(true);
        });
    }

    public void SetTime(float time)
    {
        transform.Find("bg_time/txt_time").GetComponent<Text>().text = TransformTimeStyle(time);
    }

    /// <summary>
    /// 转换时间格式
    /// </summary>
    /// <param name="timef">需要被转换格式的时间</param>
    private string TransformTimeStyle(float timef)
    {
        // The float is cut to whole seconds before dividing: 125.7 becomes 125, so min is 2 and
        // seconde is 5.
        int min = (int)timef / 60, seconde = (int)timef % 60;
        if (seconde < 10)
        {
            // Seconds below 10 get a literal 0 in front, so 125.7 renders "2:05"; minutes are not
            // padded, so 600 renders "10:00".
            return min + ":" + 0 + seconde;
        }
        else
        {
            return min + ":" + seconde;
        }
    }
}
