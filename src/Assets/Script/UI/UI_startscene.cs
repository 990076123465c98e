/*
 * Main menu screen. Awake counts visits in PlayerPrefs to decide whether tips show. Start triggers
 * ads, the IAP check and music, applies localized text and logo through ChangeSign, and wires
 * buttons that load each mini-game scene and report a level start. Update scrolls three background
 * tiles and a tree to the left, moving each tile that leaves on the left back behind another, so
 * the background loops endlessly.
 */
using UnityEngine;
using UnityEngine.UI;
using LitJson;
using UnityEngine.SceneManagement;

public class UI_startscene : MonoBehaviour
{
    private JsonData UIjsondata;
    public float MoveSpeed = 20;
    private string signTexPath = "StartScene/logo/";

    private void Awake()
    {
        // On first run the key is created at 0, so the GetInt below reads a stored value.
        if (!PlayerPrefs.HasKey("GameTime"))
        {
            PlayerPrefs.SetInt("GameTime", 0);
        }
        int gameTime = PlayerPrefs.GetInt("GameTime");
        // Tips stay on for the first three times this object awakes: a fresh install stores 1,
        // then 2, then 3. From the fourth time on gameTime is 3, tips are off and the counter
        // stops growing.
        if( gameTime < 3)
        {
            gameTime++;
            PlayerPrefs.SetInt("GameTime", gameTime);
            TipsManager.instance.SetisShowTips(true);
        }else
        {
            TipsManager.instance.SetisShowTips(false);
        }
    }

    // Use this for initialization
    void Start()
    {
        ADManager.instance.showInterstital("home");
        // The native ad gets half the screen in each dimension by integer division, so a 1080x1920
        // screen gives 540x960.
        ADManager.instance.SetNativeAdSize(Screen.width / 2, Screen.height / 2);
        ADManager.instance.Showbanner();
        PluginManager.Instance.ShowNativeIconAd();
        IapManager.instance.CheckIAP();
        brameTia.AudioManager.instance.PlayStartBgMusic();
        // ChangeSign runs once here; it is public, so it can be called again to reapply the
        // language after a change.
        ChangeSign();

        transform.Find("btn_cardgame").GetComponent<Button>().onClick.AddListener(delegate ()
        {
            brameTia.AudioManager.instance.PlaySound("main_interface_siren_sound");
            // SceneManager.LoadScene completes at the end of the frame, so the analytics call
            // after it still runs inside this callback.
            SceneManager.LoadScene("cardgamescene");
            AnalyManager.instance.StartLevel("level_1");
        });

        transform.Find("btn_puzzlegame").GetComponent<Button>().onClick.AddListener(delegate ()
        {
            brameTia.AudioManager.instance.PlaySound("main_interface_siren_sound");
            SceneManager.LoadScene("PuzzleSelect");
            AnalyManager.instance.StartLevel("level_3");
        });

        transform.Find("btn_colorgame").GetComponent<Button>().onClick.AddListener(delegate ()
        {
            brameTia.AudioManager.instance.PlaySound("main_interface_siren_sound");
            SceneManager.LoadScene("DrawSelect");
            AnalyManager.instance.StartLevel("level_4");
        });

        transform.Find("btn_setting").GetComponent<Button>().onClick.AddListener(delegate ()
        {
            brameTia.AudioManager.instance.PlayButtonSound();
            // Same reparenting as on the relax page, but normalSetting is applied instead of
            // KeepEyeSetting.
            GameSettingCon.instance.gameObject.transform.SetParent(GameObject.Find("Canvas").transform);
            GameSettingCon.instance.gameObject.transform.localScale = new Vector3(1f, 1f, 1f);
            GameSettingCon.instance.GetComponent<RectTransform>().offsetMax = Vector2.zero;
            GameSettingCon.instance.GetComponent<RectTransform>().offsetMin = Vector2.zero;
            GameSettingCon.instance.normalSetting();
            GameSettingCon.instance.gameObject.SetActive(true);
        });

        transform.Find("btn_flipcard").GetComponent<Button>().onClick.AddListener(delegate ()
        {
            brameTia.AudioManager.instance.PlaySound("main_interface_siren_sound");
            SceneManager.LoadScene("FlipCard");
            AnalyManager.instance.StartLevel("level_2");
        });

        // The rate button is visible only when the "showMarket" switch is on, yet its listener is
        // wired either way.
        transform.Find("btn_evalute").gameObject.SetActive(IapManager.instance.SwitchState("showMarket"));
        transform.Find("btn_evalute").GetComponent<Button>().onClick.AddListener(delegate ()
        {
            brameTia.AudioManager.instance.PlayButtonSound();
            UIManager.instance.ShowEvalute(GameObject.Find("Canvas").transform);
        });

    }
    public void ChangeSign()
    {
        UIjsondata = LanguageManager.instance.GetUILanguage();
        transform.Find("btn_evalute/txt_evalute").GetComponent<Text>().text = UIjsondata["Rate Us"].ToString();
        transform.Find("btn_evalute/txt_evalute").GetComponent<Text>().font = LanguageManager.instance.GetFont();
        // The logo sprite is picked from Resources by language name, and SetNativeSize then sizes
        // the Image to that sprite's pixel size.
        transform.Find("sign").GetComponent<Image>().sprite = Resources.Load<Sprite>(signTexPath + LanguageManager.instance.GetLanguageName());
        transform.Find("sign").GetComponent<Image>().SetNativeSize();
    }

    // Update is called once per frame
    void Update ()
    {
        // Each layer moves left at MoveSpeed units per second; at the default of 20 a tile covers
        // 1665 units in about 83 seconds.
        transform.Find("bg1").GetComponent<RectTransform>().Translate(new Vector3(-1, 0, 0) * MoveSpeed * Time.deltaTime, Space.Self);
        transform.Find("bg2").GetComponent<RectTransform>().Translate(new Vector3(-1, 0, 0) * MoveSpeed * Time.deltaTime, Space.Self);
        transform.Find("bg3").GetComponent<RectTransform>().Translate(new Vector3(-1, 0, 0) * MoveSpeed * Time.deltaTime, Space.Self);
        transform.Find("tree").GetComponent<RectTransform>().Translate(new Vector3(-1, 0, 0) * MoveSpeed * Time.deltaTime, Space.Self);
        // A tile that passes x -1665 is placed 1665 units right of another: bg1 after bg3, bg2
        // after bg1 and bg3 after bg2. This cycle keeps the three tiles end to end, and each check
        // uses positions already moved this frame.
        if (transform.Find("bg1").GetComponent<RectTransform>().anchoredPosition.x < -1665)
        {
            transform.Find("bg1").GetComponent<RectTransform>().anchoredPosition = transform.Find("bg3").GetComponent<RectTransform>().anchoredPosition + new Vector2(1665, 0);
        }
        if (transform.Find("bg2").GetComponent<RectTransform>().anchoredPosition.x < -1665)
        {
            transform.Find("bg2").GetComponent<RectTransform>().anchoredPosition = transform.Find("bg1").GetComponent<RectTransform>().anchoredPosition + new Vector2(1665, 0);
        }
        if (transform.Find("bg3").GetComponent<RectTransform>().anchoredPosition.x < -1665)
        {
            transform.Find("bg3").GetComponent<RectTransform>().anchoredPosition = transform.Find("bg2").GetComponent<RectTransform>().anchoredPosition + new Vector2(1665, 0);
        }


        if (transform.Find("tree").GetComponent<RectTransform>().anchoredPosition.x < -1136)
        {
            // Range with int arguments excludes the maximum, so the tree reappears at an x from
            // 1300 to 2099 and a fixed y of 285, which varies the delay before it comes round
            // again.
            int randomX = UnityEngine.Random.Range(1300, 2100);
            transform.Find("tree").GetComponent<RectTransform>().anchoredPosition = new Vector2(randomX, 285);
        }

    }
}
