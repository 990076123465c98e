/*
 * Drives a settings panel with four sections (general, score, eye protection, social) and an age
 * gate, the number panel, in front of it. Start wires every button and toggle once. Tab buttons
 * swap the visible section, toggles pass audio and play-time choices to the audio manager and
 * GameManager, and language buttons change the language and rerun RefreshText. Outbound buttons
 * set currentType and open the number panel; digit buttons build a birth year in date, and a
 * passed check calls JumpToOther, which acts on currentType. normalSetting and KeepEyeSetting
 * reopen the panel behind the gate with one section preselected.
 */
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;
using LitJson;
using DG.Tweening;
using System.Text;
using UnityEngine.SceneManagement;
/// <summary>
/// Every child is reached by a path through transform.Find, looked up again on each call. If a
/// child under setting or number is renamed or moved, its Find returns null and the GetComponent or
/// gameObject access that follows throws.
/// </summary>
public class GameSettingCon : MonoBehaviour {

    /// <summary>
    /// Assigned in Awake to whichever instance woke last; other scripts reach the panel through it
    /// without holding a reference.
    /// </summary>
    public static GameSettingCon instance;
    /// <summary>
    /// The action the age gate unlocks. The share, rate and social buttons set it, JumpToOther
    /// reads it, and it is reset to none after a passed check or when the gate is quit. With none
    /// pending, passing the gate only reveals the settings.
    /// </summary>
    private confirmType currentType = confirmType.none;
    /// <summary>
    /// Digits typed on the number pad, capped at four by the digit handlers. It is emptied by every
    /// check, by normalSetting, KeepEyeSetting and RefreshText, and by the delete key one character
    /// at a time.
    /// </summary>
    private StringBuilder date = new StringBuilder();
    /// <summary>
    /// Resources prefix for the share image; the current language name is appended, so French loads
    /// Texture/Share/French.
    /// </summary>
    private string shareTexPath = "Texture/Share/";
    /// <summary>
    /// Localized string table from LanguageManager, reloaded on each RefreshText call and indexed
    /// there by English key strings.
    /// </summary>
    private JsonData UIjsondata;
    /// <summary>
    /// Fixed pages. The terms and privacy buttons open these directly, while the social URLs below
    /// are opened only through JumpToOther after the age check.
    /// </summary>
    private const string serviceUrl = "http://www.gamestudio.example/ios/Terms_of_sevrice.html";
    private const string privacyUrl = "http://www.gamestudio.example/ios/Privacy_policy.html";
    private const string wechatUrl = "https://mp.weixin.qq.com/mp/profile_ext?action=home&__biz=WECHAT_BIZ_ID&scene=124#wechat_redirect";
    private const string twtterUrl = "http://twitter.com/examplestudio";
    private const string youkuUrl = "http://i.youku.com/examplestudio";
    private const string instaUrl = "http://www.instagram.com/examplestudio/";
    private const string facebookUrl = "http://www.facebook.com/examplestudio";
    private const string microblogUrl = "http://weibo.com/examplestudio";
    private const string youtubeUrl = "https://www.youtube.com/channel/YOUTUBE_CHANNEL_ID";
    /// <summary>
    /// True while the language is either Chinese variant. RefreshText reads it to show either the
    /// china or the other group of social buttons.
    /// </summary>
    private bool isChina;
    void Awake() 
    {
        // Set in Awake so the static reference exists before the Start methods of scripts loaded
        // at the same time.
        instance = this;
    }

    void Start() 
    {
        // Only the two Chinese language names set isChina here; any other language leaves it at
        // its default of false.
        if(LanguageManager.instance.GetLanguageName() == "ChineseSimplified" || LanguageManager.instance.GetLanguageName() == "ChineseTraditional")
        {
            isChina = true;
        }
        // The eye-protection toggle is synced to the stored mode before its listener is attached a
        // few lines below, so this assignment does not call ModelToggleValueChanged or start the
        // knob animation.
        if (GameManager.instance.GetisOpneKeepEyeMode())
        {
            transform.Find("setting/keepeye/Model").GetComponent<Toggle>().isOn = true;
        }
        else
        {
            transform.Find("setting/keepeye/Model").GetComponent<Toggle>().isOn = false;
        }
        // Loads texts and fonts for the current language and clears date before any handler can
        // run.
        RefreshText();
        transform.Find("setting/keepeye/Model").GetComponent<Toggle>().onValueChanged.AddListener(ModelToggleValueChanged);
        // Tab buttons: each one shows exactly one of the four sections under setting and hides the
        // other three. Adding a section means updating all four handlers plus normalSetting and
        // KeepEyeSetting.
        transform.Find("setting/btn_setting").GetComponent<Button>().onClick.AddListener(()=> 
        {
            brameTia.AudioManager.instance.PlayButtonSound();
            transform.Find("setting/setting").gameObject.SetActive(true);
            transform.Find("setting/score").gameObject.SetActive(false);
            transform.Find("setting/keepeye").gameObject.SetActive(false);
            transform.Find("setting/social").gameObject.SetActive(false);
        });
        transform.Find("setting/btn_social").GetComponent<Button>().onClick.AddListener(() =>
        {
            brameTia.AudioManager.instance.PlayButtonSound();
            transform.Find("setting/setting").gameObject.SetActive(false);
            transform.Find("setting/score").gameObject.SetActive(false);
            transform.Find("setting/keepeye").gameObject.SetActive(false);
            transform.Find("setting/social").gameObject.SetActive(true);
        });
        transform.Find("setting/btn_keepeye").GetComponent<Button>().onClick.AddListener(() =>
        {
            brameTia.AudioManager.instance.PlayButtonSound();
            transform.Find("setting/setting").gameObject.SetActive(false);
            transform.Find("setting/score").gameObject.SetActive(false);
            transform.Find("setting/keepeye").gameObject.SetActive(true);
            transform.Find("setting/social").gameObject.SetActive(false);
        });
        transform.Find("setting/btn_score").GetComponent<Button>().onClick.AddListener(() =>
        {
            brameTia.AudioManager.instance.PlayButtonSound();
            transform.Find("setting/setting").gameObject.SetActive(false);
            transform.Find("setting/score").gameObject.SetActive(true);
            transform.Find("setting/keepeye").gameObject.SetActive(false);
            transform.Find("setting/social").gameObject.SetActive(false);
        });
        // Play-time choices pass seconds to GameManager, so 15 minutes is 15 × 60 = 900. Unity
        // also raises onValueChanged when a toggle turns off, so the time is set only for the
        // toggle turning on, while the click sound plays both times.
        transform.Find("setting/keepeye/choosetime/GameTime/15minutes").GetComponent<Toggle>().onValueChanged.AddListener((bool ison) => 
        {
            brameTia.AudioManager.instance.PlayButtonSound();
            if (ison)
            {
                GameManager.instance.SetGameTime(900);
            }
        });
        transform.Find("setting/keepeye/choosetime/GameTime/30minutes").GetComponent<Toggle>().onValueChanged.AddListener((bool ison) =>
        {
            brameTia.AudioManager.instance.PlayButtonSound();
            if (ison)
            {
                GameManager.instance.SetGameTime(1800);
            }
        });
        transform.Find("setting/keepeye/choosetime/GameTime/45minutes").GetComponent<Toggle>().onValueChanged.AddListener((bool ison) =>
        {
            brameTia.AudioManager.instance.PlayButtonSound();
            if (ison)
            {
                GameManager.instance.SetGameTime(2700);
            }
        });
        transform.Find("setting/keepeye/choosetime/GameTime/60minutes").GetComponent<Toggle>().onValueChanged.AddListener((bool ison) =>
        {
            brameTia.AudioManager.instance.PlayButtonSound();
            if (ison)
            {
                GameManager.instance.SetGameTime(3600);
            }
        });
        // Break-time choices follow the same pattern, also in seconds: 2 minutes is 2 × 60 = 120.
        transform.Find("setting/keepeye/choosetime/RelaxTime/2minutes").GetComponent<Toggle>().onValueChanged.AddListener((bool ison) =>
        {
            brameTia.AudioManager.instance.PlayButtonSound();
            if (ison)
            {
                GameManager.instance.SetRelaxTime(120);
            }
        });
        transform.Find("setting/keepeye/choosetime/RelaxTime/5minutes").GetComponent<Toggle>().onValueChanged.AddListener((bool ison) =>
        {
            brameTia.AudioManager.instance.PlayButtonSound();
            if (ison)
            {
                GameManager.instance.SetRelaxTime(300);
            }
        });
        transform.Find("setting/keepeye/choosetime/RelaxTime/10minutes").GetComponent<Toggle>().onValueChanged.AddListener((bool ison) =>
        {
            brameTia.AudioManager.instance.PlayButtonSound();
            if (ison)
            {
                GameManager.instance.SetRelaxTime(600);
            }
        });
        transform.Find("setting/keepeye/choosetime/RelaxTime/15minutes").GetComponent<Toggle>().onValueChanged.AddListener((bool ison) =>
        {
            brameTia.AudioManager.instance.PlayButtonSound();
            if (ison)
            {
                GameManager.instance.SetRelaxTime(900);
            }
        });
        // Sharing is gated: the button only records the action and opens the number panel, and
        // JumpToOther does the share after a valid birth year.
        transform.Find("setting/setting/btn_share").GetComponent<Button>().onClick.AddListener(()=> 
        {
            brameTia.AudioManager.instance.PlayButtonSound();
            currentType = confirmType.share;
            transform.Find("number").gameObject.SetActive(true);
        });
        transform.Find("setting/setting/btn_removeadvertising").GetComponent<Button>().onClick.AddListener(()=> 
        {
            brameTia.AudioManager.instance.PlayButtonSound();
        });
        // Rating is gated the same way and ends in OpenEvaluationAppstore.
        transform.Find("setting/setting/btn_evaluation").GetComponent<Button>().onClick.AddListener(()=> 
        {
            brameTia.AudioManager.instance.PlayButtonSound();
            currentType = confirmType.evalute;
            transform.Find("number").gameObject.SetActive(true);
        });
        // Opens or closes the language list by flipping its current active state.
        transform.Find("setting/setting/btn_chooselanguage").GetComponent<Button>().onClick.AddListener(()=> 
        {
            brameTia.AudioManager.instance.PlayButtonSound();
            bool isOpen = transform.Find("setting/setting/chooseLanguage").gameObject.activeSelf;
            transform.Find("setting/setting/chooseLanguage").gameObject.SetActive(!isOpen);
        });
        transform.Find("setting/setting/btn_restore").GetComponent<Button>().onClick.AddListener(()=> 
        {
            brameTia.AudioManager.instance.PlayButtonSound();
        });
        // The terms and privacy pages open straight away with no age check, unlike the social
        // links.
        transform.Find("setting/setting/btn_serviceTerms").GetComponent<Button>().onClick.AddListener(()=> 
        {
            brameTia.AudioManager.instance.PlayButtonSound();
            Application.OpenURL(serviceUrl);
        });
        transform.Find("setting/setting/btn_privacypolicy").GetComponent<Button>().onClick.AddListener(()=> 
        {
            brameTia.AudioManager.instance.PlayButtonSound();
            Application.OpenURL(privacyUrl);
        });
        // Whether the about button is visible is decided once, at Start, by the IapManager switch
        // queried with this key.
        transform.Find("setting/setting/btn_about").gameObject.SetActive(IapManager.instance.SwitchState("kefu"));
        transform.Find("setting/setting/btn_about").GetComponent<Button>().onClick.AddListener(()=> 
        {
            brameTia.AudioManager.instance.PlayButtonSound();
            // The about and exchange pages are built under the scene object named Canvas, which
            // has to exist when the button is clicked.
            UIManager.instance.ShowAboutPage(GameObject.Find("Canvas").transform);
        });
        transform.Find("setting/setting/btn_exchange").GetComponent<Button>().onClick.AddListener(() => 
        {
            brameTia.AudioManager.instance.PlayButtonSound();
            UIManager.instance.ShowExchangePage(GameObject.Find("Canvas").transform);
        });
        // Audio toggles pass their new state straight to the audio manager, for music, voice and
        // sound effects respectively.
        transform.Find("setting/setting/toggle_music").GetComponent<Toggle>().onValueChanged.AddListener((bool isOn) => 
        {
            brameTia.AudioManager.instance.PlayButtonSound();
            brameTia.AudioManager.instance.SetMusicIsOn(isOn);
        });
        transform.Find("setting/setting/toggle_voice").GetComponent<Toggle>().onValueChanged.AddListener((bool isOn) => 
        {
            brameTia.AudioManager.instance.PlayButtonSound();
            brameTia.AudioManager.instance.SetVoiceIsOn(isOn);
        });
        transform.Find("setting/setting/toggle_sound").GetComponent<Toggle>().onValueChanged.AddListener((bool isOn) => 
        {
            brameTia.AudioManager.instance.PlayButtonSound();
            brameTia.AudioManager.instance.SetSoundIsOn(isOn);
        });
        // Each language button follows this order: set the text language, set the voice folder
        // (English for every non-Chinese language), close the list, set isChina, then call
        // RefreshText. isChina has to be set before RefreshText, because RefreshText picks the
        // social group from it. On the start scene, the startscene panel is then told to update
        // through ChangeSign.
        transform.Find("setting/setting/chooseLanguage/Content/btn_English").GetComponent<Button>().onClick.AddListener(() => 
        {
            brameTia.AudioManager.instance.PlayButtonSound();
            LanguageManager.instance.setLangeuage("English");
            brameTia.AudioManager.instance.SetVoiceLoadPath("English");
            transform.Find("setting/setting/chooseLanguage").gameObject.SetActive(false);
            SetChooseButton();
            isChina = false;
            RefreshText();
            if (SceneManager.GetActiveScene().name == "startscene")
            {
                // Finds a sibling named startscene under this panel's parent; that sibling must
                // carry UI_startscene.
                transform.parent.transform.Find("startscene").GetComponent<UI_startscene>().ChangeSign();
            }
        });
        transform.Find("setting/setting/chooseLanguage/Content/btn_Portuguese").GetComponent<Button>().onClick.AddListener(()=> 
        {
            brameTia.AudioManager.instance.PlayButtonSound();
            LanguageManager.instance.setLangeuage("Portuguese");
            brameTia.AudioManager.instance.SetVoiceLoadPath("English");
            transform.Find("setting/setting/chooseLanguage").gameObject.SetActive(false);
            SetChooseButton();
            isChina = false;
            RefreshText();
            if (SceneManager.GetActiveScene().name == "startscene")
            {
                transform.parent.transform.Find("startscene").GetComponent<UI_startscene>().ChangeSign();
            }
        });
        transform.Find("setting/setting/chooseLanguage/Content/btn_French").GetComponent<Button>().onClick.AddListener(()=> 
        {
            brameTia.AudioManager.instance.PlayButtonSound();
            LanguageManager.instance.setLangeuage("French");
            brameTia.AudioManager.instance.SetVoiceLoadPath("English");
            transform.Find("setting/setting/chooseLanguage").gameObject.SetActive(false);
            SetChooseButton();
            isChina = false;
            RefreshText();
            if (SceneManager.GetActiveScene().name == "startscene")
            {
                transform.parent.transform.Find("startscene").GetComponent<UI_startscene>().ChangeSign();
            }
        });
        transform.Find("setting/setting/chooseLanguage/Content/btn_Deutsch").GetComponent<Button>().onClick.AddListener(()=> 
        {
            brameTia.AudioManager.instance.PlayButtonSound();
            LanguageManager.instance.setLangeuage("German");
            brameTia.AudioManager.instance.SetVoiceLoadPath("English");
            transform.Find("setting/setting/chooseLanguage").gameObject.SetActive(false);
            SetChooseButton();
            isChina = false;
            RefreshText();
            if (SceneManager.GetActiveScene().name == "startscene")
            {
                transform.parent.transform.Find("startscene").GetComponent<UI_startscene>().ChangeSign();
            }
        });
        transform.Find("setting/setting/chooseLanguage/Content/btn_Spanish").GetComponent<Button>().onClick.AddListener(()=> 
        {
            brameTia.AudioManager.instance.PlayButtonSound();
            LanguageManager.instance.setLangeuage("Spanish");
            brameTia.AudioManager.instance.SetVoiceLoadPath("English");
            transform.Find("setting/setting/chooseLanguage").gameObject.SetActive(false);
            SetChooseButton();
            isChina = false;
            RefreshText();
            if (SceneManager.GetActiveScene().name == "startscene")
            {
                transform.parent.transform.Find("startscene").GetComponent<UI_startscene>().ChangeSign();
            }
        });
        transform.Find("setting/setting/chooseLanguage/Content/btn_Russian").GetComponent<Button>().onClick.AddListener(()=> 
        {
            brameTia.AudioManager.instance.PlayButtonSound();
            LanguageManager.instance.setLangeuage("Russian");
            brameTia.AudioManager.instance.SetVoiceLoadPath("English");
            transform.Find("setting/setting/chooseLanguage").gameObject.SetActive(false);
            SetChooseButton();
            isChina = false;
            RefreshText();
            if (SceneManager.GetActiveScene().name == "startscene")
            {
                transform.parent.transform.Find("startscene").GetComponent<UI_startscene>().ChangeSign();
            }
        });
        transform.Find("setting/setting/chooseLanguage/Content/btn_Italian").GetComponent<Button>().onClick.AddListener(()=> 
        {
            brameTia.AudioManager.instance.PlayButtonSound();
            LanguageManager.instance.setLangeuage("Italian");
            brameTia.AudioManager.instance.SetVoiceLoadPath("English");
            transform.Find("setting/setting/chooseLanguage").gameObject.SetActive(false);
            SetChooseButton();
            isChina = false;
            RefreshText();
            if (SceneManager.GetActiveScene().name == "startscene")
            {
                transform.parent.transform.Find("startscene").GetComponent<UI_startscene>().ChangeSign();
            }
        });
        transform.Find("setting/setting/chooseLanguage/Content/btn_Japanese").GetComponent<Button>().onClick.AddListener(()=> 
        {
            brameTia.AudioManager.instance.PlayButtonSound();
            LanguageManager.instance.setLangeuage("Japanese");
            brameTia.AudioManager.instance.SetVoiceLoadPath("English");
            transform.Find("setting/setting/chooseLanguage").gameObject.SetActive(false);
            SetChooseButton();
            isChina = false;
            RefreshText();
            if (SceneManager.GetActiveScene().name == "startscene")
            {
                transform.parent.transform.Find("startscene").GetComponent<UI_startscene>().ChangeSign();
            }
        });
        transform.Find("setting/setting/chooseLanguage/Content/btn_SimplifiedChiese").GetComponent<Button>().onClick.AddListener(()=> 
        {
            brameTia.AudioManager.instance.PlayButtonSound();
            LanguageManager.instance.setLangeuage("ChineseSimplified");
            // Simplified Chinese uses its own voice folder and sets isChina, which switches the
            // social buttons to the china group.
            brameTia.AudioManager.instance.SetVoiceLoadPath("ChineseSimplified");
            transform.Find("setting/setting/chooseLanguage").gameObject.SetActive(false);
            SetChooseButton();
            isChina = true;
            RefreshText();
            if (SceneManager.GetActiveScene().name == "startscene")
            {
                transform.parent.transform.Find("startscene").GetComponent<UI_startscene>().ChangeSign();
            }
        });
        transform.Find("setting/setting/chooseLanguage/Content/btn_TraditionalChinese").GetComponent<Button>().onClick.AddListener(()=> 
        {
            brameTia.AudioManager.instance.PlayButtonSound();
            LanguageManager.instance.setLangeuage("ChineseTraditional");
            // Traditional Chinese also loads voices from the ChineseSimplified folder.
            brameTia.AudioManager.instance.SetVoiceLoadPath("ChineseSimplified");
            transform.Find("setting/setting/chooseLanguage").gameObject.SetActive(false);
            SetChooseButton();
            isChina = true;
            RefreshText();
            // Set after RefreshText, which rewrites this label through SetChooseButton; if it were
            // done earlier, the fixed text would be overwritten.
            transform.Find("setting/setting/btn_chooselanguage/txt_chooselanguage").GetComponent<Text>().text = "繁体中文";
            if (SceneManager.GetActiveScene().name == "startscene")
            {
                transform.parent.transform.Find("startscene").GetComponent<UI_startscene>().ChangeSign();
            }
        });
        transform.Find("setting/setting/chooseLanguage/Content/btn_Korean").GetComponent<Button>().onClick.AddListener(()=> 
        {
            brameTia.AudioManager.instance.PlayButtonSound();
            LanguageManager.instance.setLangeuage("Korean");
            brameTia.AudioManager.instance.SetVoiceLoadPath("English");
            transform.Find("setting/setting/chooseLanguage").gameObject.SetActive(false);
            SetChooseButton();
            isChina = false;
            RefreshText();
            if (SceneManager.GetActiveScene().name == "startscene")
            {
                transform.parent.transform.Find("startscene").GetComponent<UI_startscene>().ChangeSign();
            }
        });
        // Social buttons are gated: each records its target and opens the number panel, and after
        // a valid birth year JumpToOther maps the target to its URL. Buttons under social/other
        // and social/china are only reachable while RefreshText shows their group.
        transform.Find("setting/social/other/btn_twtter").GetComponent<Button>().onClick.AddListener(()=> 
        {
            brameTia.AudioManager.instance.PlayButtonSound();
            currentType = confirmType.twitter;
            transform.Find("number").gameObject.SetActive(true);
        });
        transform.Find("setting/social/china/btn_youku").GetComponent<Button>().onClick.AddListener(()=> 
        {
            brameTia.AudioManager.instance.PlayButtonSound();
            currentType = confirmType.youku;
            transform.Find("number").gameObject.SetActive(true);
        });
        transform.Find("setting/social/other/btn_insta").GetComponent<Button>().onClick.AddListener(()=> 
        {
            brameTia.AudioManager.instance.PlayButtonSound();
            // Records install, the value JumpToOther pairs with instaUrl.
            currentType = confirmType.install;
            transform.Find("number").gameObject.SetActive(true);
        });
        transform.Find("setting/social/other/btn_facebook").GetComponent<Button>().onClick.AddListener(()=> 
        {
            brameTia.AudioManager.instance.PlayButtonSound();
            currentType = confirmType.facebook;
            transform.Find("number").gameObject.SetActive(true);
        });
        transform.Find("setting/social/china/btn_microblog").GetComponent<Button>().onClick.AddListener(()=> 
        {
            brameTia.AudioManager.instance.PlayButtonSound();
            currentType = confirmType.microblog;
            transform.Find("number").gameObject.SetActive(true);
        });
        transform.Find("setting/social/other/btn_youtube").GetComponent<Button>().onClick.AddListener(()=> 
        {
            brameTia.AudioManager.instance.PlayButtonSound();
            currentType = confirmType.youtube;
            transform.Find("number").gameObject.SetActive(true);
        });
        // Closing moves the panel under GameManager's object before hiding it, so it is detached
        // from the canvas it was shown on; the gate's quit button does the same.
        transform.Find("setting/btn_quit").GetComponent<Button>().onClick.AddListener(() => 
        {
            brameTia.AudioManager.instance.PlayButtonSound();
            transform.SetParent(GameManager.instance.gameObject.transform);
            gameObject.SetActive(false);
        });
        //年龄确认部分
        transform.Find("number/btn_1").GetComponent<Button>().onClick.AddListener(() => 
        {
            brameTia.AudioManager.instance.PlayButtonSound();
            // A digit is appended only while date holds fewer than four characters, so a fifth
            // press changes nothing, and the display is refreshed from date after each append.
            if (date.Length < 4)
            {
                date.Append("1");
                transform.Find("number/txt_date").GetComponent<Text>().text = date.ToString();
            }
        });
        transform.Find("number/btn_2").GetComponent<Button>().onClick.AddListener(() =>
        {
            brameTia.AudioManager.instance.PlayButtonSound();
            if (date.Length < 4)
            {
                date.Append("2");
                transform.Find("number/txt_date").GetComponent<Text>().text = date.ToString();
            }
        });
        transform.Find("number/btn_3").GetComponent<Button>().onClick.AddListener(() =>
        {
            brameTia.AudioManager.instance.PlayButtonSound();
            if (date.Length < 4)
            {
                date.Append("3");
                transform.Find("number/txt_date").GetComponent<Text>().text = date.ToString();
            }
        });
        transform.Find("number/btn_4").GetComponent<Button>().onClick.AddListener(() =>
        {
            brameTia.AudioManager.instance.PlayButtonSound();
            if (date.Length < 4)
            {
                date.Append("4");
                transform.Find("number/txt_date").GetComponent<Text>().text = date.ToString();
            }
        });
        transform.Find("number/btn_5").GetComponent<Button>().onClick.AddListener(() =>
        {
            brameTia.AudioManager.instance.PlayButtonSound();
            if (date.Length < 4)
            {
                date.Append("5");
                transform.Find("number/txt_date").GetComponent<Text>().text = date.ToString();
            }
        });
        transform.Find("number/btn_6").GetComponent<Button>().onClick.AddListener(() =>
        {
            brameTia.AudioManager.instance.PlayButtonSound();
            if (date.Length < 4)
            {
                date.Append("6");
                transform.Find("number/txt_date").GetComponent<Text>().text = date.ToString();
            }
        });
        transform.Find("number/btn_7").GetComponent<Button>().onClick.AddListener(() =>
        {
            brameTia.AudioManager.instance.PlayButtonSound();
            if (date.Length < 4)
            {
                date.Append("7");
                transform.Find("number/txt_date").GetComponent<Text>().text = date.ToString();
            }
        });
        transform.Find("number/btn_8").GetComponent<Button>().onClick.AddListener(() =>
        {
            brameTia.AudioManager.instance.PlayButtonSound();
            if (date.Length < 4)
            {
                date.Append("8");
                transform.Find("number/txt_date").GetComponent<Text>().text = date.ToString();
            }
        });
        transform.Find("number/btn_9").GetComponent<Button>().onClick.AddListener(() =>
        {
            brameTia.AudioManager.instance.PlayButtonSound();
            if (date.Length < 4)
            {
                date.Append("9");
                transform.Find("number/txt_date").GetComponent<Text>().text = date.ToString();
            }
        });
        // A leading zero is kept in date and shown, but it disappears when the check parses the
        // number.
        transform.Find("number/btn_0").GetComponent<Button>().onClick.AddListener(() =>
        {
            brameTia.AudioManager.instance.PlayButtonSound();
            if (date.Length < 4)
            {
                date.Append("0");
                transform.Find("number/txt_date").GetComponent<Text>().text = date.ToString();
            }
        });
        transform.Find("number/btn_check").GetComponent<Button>().onClick.AddListener(() =>
        {
            brameTia.AudioManager.instance.PlayButtonSound();
            int dateInt;
            // If date is empty or cannot be parsed, TryParse leaves dateInt at 0. The computed age
            // then equals the current year and fails the upper bound.
            int.TryParse(date.ToString(), out dateInt);
            int currentYear = System.DateTime.Now.Year;
            // Inclusive range of 16 to 100 years, using only the year. A year 16 before the
            // current one passes, 15 before gives 15 and fails, and 101 before also fails.
            if (currentYear - dateInt >=16&& currentYear - dateInt <= 100)
            {
                // On success the gate closes, the settings appear and the entry is wiped.
                // JumpToOther runs before currentType is reset, because it reads currentType to
                // pick the action.
                transform.Find("number").gameObject.SetActive(false);
                transform.Find("setting").gameObject.SetActive(true);
                // Remove(0, Length) empties the builder in place; this class clears date the same
                // way everywhere.
                date.Remove(0, date.Length);
                transform.Find("number/txt_date").GetComponent<Text>().text = date.ToString();
                JumpToOther();
                currentType = confirmType.none;
            }
            else
            {
                // On failure the entry is wiped and the wrong sound plays. The gate stays open for
                // another try and currentType is kept.
                date.Remove(0, date.Length);
                brameTia.AudioManager.instance.PlayWrongButton();
                transform.Find("number/txt_date").GetComponent<Text>().text = date.ToString();
            }
        });
        transform.Find("number/btn_delete").GetComponent<Button>().onClick.AddListener(() => 
        {
            brameTia.AudioManager.instance.PlayButtonSound();
            // Backspace removes the last digit and does nothing on an empty entry.
            if (date.Length > 0)
            {
                date.Remove(date.Length - 1, 1);
                transform.Find("number/txt_date").GetComponent<Text>().text = date.ToString();
            }
        });
        transform.Find("number/btn_quit").GetComponent<Button>().onClick.AddListener(()=> 
        {
            brameTia.AudioManager.instance.PlayButtonSound();
            // Quitting the gate drops the pending action so that a later passed check does not run
            // it, then parks and hides the panel like the main quit button.
            currentType = confirmType.none;
            transform.SetParent(GameManager.instance.gameObject.transform);
            gameObject.SetActive(false);
        });

    }
    /// <summary>
    /// Opens the panel on the general section behind the age gate. The settings root is hidden and
    /// the number panel shown, while the sections are preset under the hidden root so the right one
    /// appears once a passed check activates setting again. currentType is not changed here.
    /// </summary>
    public void normalSetting()
    {
        date.Remove(0, date.Length);
        transform.Find("number/txt_date").GetComponent<Text>().text = date.ToString();
        transform.Find("setting").gameObject.SetActive(false);
        transform.Find("number").gameObject.SetActive(true);
        transform.Find("setting/setting").gameObject.SetActive(true);
        transform.Find("setting/score").gameObject.SetActive(false);
        transform.Find("setting/keepeye").gameObject.SetActive(false);
        transform.Find("setting/social").gameObject.SetActive(false);
    }
    /// <summary>
    /// Same gate-first opening as normalSetting, but with the eye-protection section preselected.
    /// </summary>
    public void KeepEyeSetting()
    {
        date.Remove(0, date.Length);
        transform.Find("number/txt_date").GetComponent<Text>().text = date.ToString();
        transform.Find("setting").gameObject.SetActive(false);
        transform.Find("number").gameObject.SetActive(true);
        transform.Find("setting/setting").gameObject.SetActive(false);
        transform.Find("setting/score").gameObject.SetActive(false);
        transform.Find("setting/keepeye").gameObject.SetActive(true);
        transform.Find("setting/social").gameObject.SetActive(false);
    }
    /// <summary>
    /// Clears any partial birth year, reloads the string table, and reapplies texts and fonts for
    /// the current language. It also shows the china or other social group according to isChina, so
    /// callers update isChina first. Called from Start, from each language button and when eye
    /// protection is switched on.
    /// </summary>
    public void RefreshText()
    {
        date.Remove(0, date.Length);
        transform.Find("number/txt_date").GetComponent<Text>().text = date.ToString();
        // GetUILanguage returns the table for the language set now, which is why the language
        // handlers call RefreshText after setLangeuage.
        UIjsondata = LanguageManager.instance.GetUILanguage();
        SetChooseButton();
        if (isChina)
        {
            transform.Find("setting/social/china").gameObject.SetActive(true);
            transform.Find("setting/social/other").gameObject.SetActive(false);
        }
        else
        {
            transform.Find("setting/social/china").gameObject.SetActive(false);
            transform.Find("setting/social/other").gameObject.SetActive(true);
        }
        //选项列表
        transform.Find("setting/setting/btn_removeadvertising/txt_removeadvertising").GetComponent<Text>().text = UIjsondata["Remove Ads"].ToString();
        transform.Find("setting/setting/btn_evaluation/txt_evaluation").GetComponent<Text>().text = UIjsondata["Rate Us"].ToString();
        transform.Find("setting/setting/btn_restore/txt_restore").GetComponent<Text>().text = UIjsondata["Restore"].ToString();
        transform.Find("setting/setting/btn_serviceTerms/txt_serviceTerms").GetComponent<Text>().text = UIjsondata["Service Terms"].ToString();
        transform.Find("setting/setting/btn_privacypolicy/txt_privacypolicy").GetComponent<Text>().text = UIjsondata["Privacy Policy"].ToString();
        transform.Find("setting/keepeye/txt_model").GetComponent<Text>().text = UIjsondata["Eyesight Protection"].ToString();
        transform.Find("setting/keepeye/choosetime/txt_gametime").GetComponent<Text>().text = UIjsondata["Playing Time"].ToString();
        transform.Find("setting/keepeye/choosetime/txt_relaxtime").GetComponent<Text>().text = UIjsondata["Break Time"].ToString();
        transform.Find("setting/social/china/btn_wechat/txt_attention").GetComponent<Text>().text = UIjsondata["Follow Us"].ToString();
        transform.Find("setting/social/other/btn_twtter/txt_attention").GetComponent<Text>().text = UIjsondata["Follow Us"].ToString();
        transform.Find("setting/social/china/btn_youku/txt_attention").GetComponent<Text>().text = UIjsondata["Follow Us"].ToString();
        transform.Find("setting/social/other/btn_insta/txt_attention").GetComponent<Text>().text = UIjsondata["Follow Us"].ToString();
        transform.Find("setting/social/other/btn_facebook/txt_attention").GetComponent<Text>().text = UIjsondata["Follow Us"].ToString();
        transform.Find("setting/social/china/btn_microblog/txt_attention").GetComponent<Text>().text = UIjsondata["Follow Us"].ToString();
        transform.Find("setting/social/other/btn_youtube/txt_attention").GetComponent<Text>().text = UIjsondata["Follow Us"].ToString();
        //年龄限制
        transform.Find("number/txt_msg1").GetComponent<Text>().text = UIjsondata["Are you a grown-up?"].ToString();
        transform.Find("number/txt_msg2").GetComponent<Text>().text = UIjsondata["Please enter your year of birth."].ToString();
        transform.Find("number/txt_msg3").GetComponent<Text>().text = UIjsondata["Message"].ToString();
        // GetFont is asked again for every label, so all of them take the font that the current
        // language returns.
        transform.Find("setting/setting/btn_removeadvertising/txt_removeadvertising").GetComponent<Text>().font = LanguageManager.instance.GetFont();
        transform.Find("setting/setting/btn_evaluation/txt_evaluation").GetComponent<Text>().font = LanguageManager.instance.GetFont();
        transform.Find("setting/setting/btn_restore/txt_restore").GetComponent<Text>().font = LanguageManager.instance.GetFont();
        transform.Find("setting/setting/btn_serviceTerms/txt_serviceTerms").GetComponent<Text>().font = LanguageManager.instance.GetFont();
        transform.Find("setting/setting/btn_privacypolicy/txt_privacypolicy").GetComponent<Text>().font = LanguageManager.instance.GetFont();
        transform.Find("setting/keepeye/txt_model").GetComponent<Text>().font = LanguageManager.instance.GetFont();
        transform.Find("setting/keepeye/choosetime/txt_gametime").GetComponent<Text>().font = LanguageManager.instance.GetFont();
        transform.Find("setting/keepeye/choosetime/txt_relaxtime").GetComponent<Text>().font = LanguageManager.instance.GetFont();
        transform.Find("setting/social/china/btn_wechat/txt_attention").GetComponent<Text>().font = LanguageManager.instance.GetFont();
        transform.Find("setting/social/other/btn_twtter/txt_attention").GetComponent<Text>().font = LanguageManager.instance.GetFont();
        transform.Find("setting/social/china/btn_youku/txt_attention").GetComponent<Text>().font = LanguageManager.instance.GetFont();
        transform.Find("setting/social/other/btn_insta/txt_attention").GetComponent<Text>().font = LanguageManager.instance.GetFont();
        transform.Find("setting/social/other/btn_facebook/txt_attention").GetComponent<Text>().font = LanguageManager.instance.GetFont();
        transform.Find("setting/social/china/btn_microblog/txt_attention").GetComponent<Text>().font = LanguageManager.instance.GetFont();
        transform.Find("setting/social/other/btn_youtube/txt_attention").GetComponent<Text>().font = LanguageManager.instance.GetFont();
        transform.Find("number/txt_msg1").GetComponent<Text>().font = LanguageManager.instance.GetFont();
        transform.Find("number/txt_msg2").GetComponent<Text>().font = LanguageManager.instance.GetFont();
        transform.Find("number/txt_msg3").GetComponent<Text>().font = LanguageManager.instance.GetFont();


    }
    /// <summary>
    /// Runs when the eye-protection toggle changes after Start. It tells GameManager first, then
    /// slides the knob with DOTween over 0.1 seconds and makes the visible switch in the completion
    /// callback.
    /// </summary>
    private void ModelToggleValueChanged(bool isOn) 
    {
        GameManager.instance.OpenKeepEyeModel(isOn);
        if (isOn)
        {
            // Switching on: ball_close slides to x = 48, then it is hidden and put back at (-50,
            // -5) so its next slide starts from the off position, and ball_open is shown.
            transform.Find("setting/keepeye/Model/ball_close").GetComponent<RectTransform>().DOAnchorPosX(48, 0.1f).OnComplete(() =>
            {
                RefreshText();
                transform.Find("setting/keepeye/Model/ball_close").gameObject.SetActive(false);
                transform.Find("setting/keepeye/Model/ball_open").gameObject.SetActive(true);
                transform.Find("setting/keepeye/Model/ball_close").GetComponent<RectTransform>().anchoredPosition = new Vector2(-50, -5);
                transform.Find("setting/keepeye/choosetime").gameObject.SetActive(true);
                // Resets the choices to 60 minutes of play and 2 minutes of break. If a toggle was
                // not already on, setting isOn fires its listener, which calls SetGameTime(3600)
                // or SetRelaxTime(120) and plays the click sound.
                transform.Find("setting/keepeye/choosetime/GameTime/60minutes").GetComponent<Toggle>().isOn = true;
                transform.Find("setting/keepeye/choosetime/RelaxTime/2minutes").GetComponent<Toggle>().isOn = true;
            });
        }
        else {
            // Switching off mirrors this: ball_open slides to x = -50 and is put back at (48, -5),
            // the time choices are hidden, and any RelaxPage under Canvas is destroyed.
            transform.Find("setting/keepeye/Model/ball_open").GetComponent<RectTransform>().DOAnchorPosX(-50, 0.1f).OnComplete(() =>
            {
                transform.Find("setting/keepeye/Model/ball_open").gameObject.SetActive(false);
                transform.Find("setting/keepeye/Model/ball_close").gameObject.SetActive(true);
                transform.Find("setting/keepeye/Model/ball_open").GetComponent<RectTransform>().anchoredPosition = new Vector2(48, -5);
                transform.Find("setting/keepeye/choosetime").gameObject.SetActive(false);
                // GameObject.Find returns null when nothing matches, so the destroy happens only
                // while a RelaxPage exists.
                if (GameObject.Find("Canvas/RelaxPage"))
                {
                    Destroy(GameObject.Find("Canvas/RelaxPage").gameObject);
                }


            });
        }
    }
    /// <summary>
    /// Sets the language button's label and font from the Language entry of the current language;
    /// RefreshText calls it as well.
    /// </summary>
    private void SetChooseButton()
    {
        transform.Find("setting/setting/btn_chooselanguage/txt_chooselanguage").GetComponent<Text>().text = LanguageManager.instance.GetUILanguage()["Language"].ToString();
        transform.Find("setting/setting/btn_chooselanguage/txt_chooselanguage").GetComponent<Text>().font = LanguageManager.instance.GetFont();
    }
    /// <summary>
    /// Acts on the pending choice after a passed age check. Social targets open their fixed URL,
    /// evalute opens the store rating, share sends a language-specific image, and more or none do
    /// nothing.
    /// </summary>
    private void JumpToOther() 
    {
        switch (currentType)
        {
            case confirmType.evalute:
                // Rating goes through OpenWebPage and uses no URL from this class.
                OpenWebPage.instance.OpenEvaluationAppstore();
                break;
            case confirmType.facebook:
                OpenWebPage.instance.OpenPage(facebookUrl);
                break;
            case confirmType.install:
                OpenWebPage.instance.OpenPage(instaUrl);
                break;
            case confirmType.microblog:
                OpenWebPage.instance.OpenPage(microblogUrl);
                break;
            // more, like none (which has no case), leaves the panel as it is.
            case confirmType.more:
                break;
            case confirmType.privacyPolicy:
                OpenWebPage.instance.OpenPage(privacyUrl);
                break;
            case confirmType.serviceTerms:
                OpenWebPage.instance.OpenPage(serviceUrl);
                break;
            case confirmType.share:
                // The share image is a Resources texture named after the current language, sent as
                // PNG bytes together with a single-space text.
                Texture2D shareTex = Resources.Load<Texture2D>(shareTexPath + LanguageManager.instance.GetLanguageName());
                OpenWebPage.instance.ShareToAll(" ", shareTex.EncodeToPNG());
                break;
            case confirmType.twitter:
                OpenWebPage.instance.OpenPage(twtterUrl);
                break;
            case confirmType.youku:
                OpenWebPage.instance.OpenPage(youkuUrl);
                break;
            case confirmType.youtube:
                OpenWebPage.instance.OpenPage(youtubeUrl);
                break;
        }
    }

    /// <summary>
    /// Actions the age gate can unlock. JumpToOther gives each one its target, and none means
    /// nothing is pending.
    /// </summary>
    private enum confirmType
    {
        evalute,
        more,
        privacyPolicy,
        serviceTerms,
        share,
        twitter,
        youku,
        youtube,
        install,
        facebook,
        microblog,
        none
    }
}
