/*
 * A reusable age-gate dialog that guards links to App Store pages. A caller sets the target with
 * SetCurrentType, usually through the static instance assigned in Awake, and then activates the
 * object. OnEnable calls RefreshText to clear the entry and load localized text from the UI
 * language JSON. Start wires a keypad that builds a four-digit birth year. When check finds an age
 * of 16 to 100, it hides the box and opens the page chosen by currentType; otherwise it clears the
 * entry. Quit only hides the box, so the same object serves later requests.
 */
using System.Collections.Generic;
using System.Text;
using UnityEngine;
using UnityEngine.UI;
using UnityEngine.SceneManagement;
using UnityEngine.Events;
using brameTia;
using LitJson;

public class UI_confirmBox : MonoBehaviour
{
    /// <summary>
    /// Language table read from LanguageManager on each RefreshText and indexed by English prompt
    /// strings.
    /// </summary>
    JsonData UIjsondata;
    /// <summary>
    /// Chooses what a successful check opens. "more" and each bg value map to one fixed store page,
    /// and "evalution" goes to the rating page. "none" opens nothing.
    /// </summary>
    public enum confirmType
    {
        more,
        none,
        evalution,
        bg1,
        bg2,
        bg3,
        bg4,
        bg5,
        bg6,
        bg7,
        bg8,
        bg9,
        bg10,
        bg11,
        bg12,
        bg13,
        bg14,
        bg15,
        bg16,
        bg17
    }

    /// <summary>
    /// Assigned in Awake, so it stays null until this object has been active at least once. If
    /// several boxes exist, the one that woke last wins.
    /// </summary>
    public  static UI_confirmBox instance;
    /// <summary>
    /// Birth-year digits. It never holds more than four characters, because each digit handler
    /// refuses to append past that.
    /// </summary>
    private StringBuilder date = new StringBuilder();

    /// <summary>
    /// Defaults to none, so a successful check with no earlier SetCurrentType just hides the box.
    /// Neither RefreshText nor quit resets it, so it carries over between openings.
    /// </summary>
    private confirmType currentType = confirmType.none;

    /// <summary>
    /// Call this before activating the box. The value stays in effect until the next call.
    /// </summary>
    public void SetCurrentType(confirmType ctype)
    {
        currentType = ctype;
    }

    /// <summary>
    /// Every activation clears leftover digits and rereads the language. Reopening after a failed
    /// or abandoned attempt therefore starts empty.
    /// </summary>
    private void OnEnable()
    {
        RefreshText();
    }
    /// <summary>
    /// Awake runs before OnEnable and Start, so instance is already set by the time the first
    /// RefreshText runs.
    /// </summary>
    void Awake()
    {
        instance = this;
    }

    /// <summary>
    /// Start runs only once, on first activation. The listeners are therefore added once, even
    /// though the box is toggled with SetActive many times.
    /// </summary>
    void Start()
    {
        //number/btn0
        transform.Find("number/btn_1").GetComponent<Button>().onClick.AddListener(
           () => {
               AudioManager.instance.PlayButtonSound();
               // Four-digit cap: with "199" shown, pressing 1 gives "1991". Later presses only
               // play the click sound.
               if (date.Length < 4)
               {
                   date.Append("1");
                   transform.Find("number/txt_date").GetComponent<Text>().text = date.ToString();

               }


           }
           );

        transform.Find("number/btn_2").GetComponent<Button>().onClick.AddListener(
           () => {
               AudioManager.instance.PlayButtonSound();
               if (date.Length < 4)
               {
                   date.Append("2");
                   transform.Find("number/txt_date").GetComponent<Text>().text = date.ToString();

               }

           }
           );

        transform.Find("number/btn_3").GetComponent<Button>().onClick.AddListener(
          () => {
              AudioManager.instance.PlayButtonSound();
              if (date.Length < 4)
              {
                  date.Append("3");
                  transform.Find("number/txt_date").GetComponent<Text>().text = date.ToString();

              }

          }
          );

        transform.Find("number/btn_4").GetComponent<Button>().onClick.AddListener(
          () => {
              AudioManager.instance.PlayButtonSound();
              if (date.Length < 4)
              {
                  date.Append("4");
                  transform.Find("number/txt_date").GetComponent<Text>().text = date.ToString();

              }

          }
          );

        transform.Find("number/btn_5").GetComponent<Button>().onClick.AddListener(
          () => {
              AudioManager.instance.PlayButtonSound();
              if (date.Length < 4)
              {
                  date.Append("5");
                  transform.Find("number/txt_date").GetComponent<Text>().text = date.ToString();

              }

          }
          );

        transform.Find("number/btn_6").GetComponent<Button>().onClick.AddListener(
          () => {
              AudioManager.instance.PlayButtonSound();
              if (date.Length < 4)
              {
                  date.Append("6");
                  transform.Find("number/txt_date").GetComponent<Text>().text = date.ToString();

              }

          }
          );

        transform.Find("number/btn_7").GetComponent<Button>().onClick.AddListener(
          () => {
              AudioManager.instance.PlayButtonSound();
              if (date.Length < 4)
              {
                  date.Append("7");
                  transform.Find("number/txt_date").GetComponent<Text>().text = date.ToString();

              }

          }
          );

        transform.Find("number/btn_8").GetComponent<Button>().onClick.AddListener(
          () => {
              AudioManager.instance.PlayButtonSound();
              if (date.Length < 4)
              {
                  date.Append("8");
                  transform.Find("number/txt_date").GetComponent<Text>().text = date.ToString();

              }

          }
          );

        transform.Find("number/btn_9").GetComponent<Button>().onClick.AddListener(
          () => {
              AudioManager.instance.PlayButtonSound();
              if (date.Length < 4)
              {
                  date.Append("9");
                  transform.Find("number/txt_date").GetComponent<Text>().text = date.ToString();

              }

          }
          );

        transform.Find("number/btn_0").GetComponent<Button>().onClick.AddListener(
          () => {
              AudioManager.instance.PlayButtonSound();
              if (date.Length < 4)
              {
                  date.Append("0");
                  transform.Find("number/txt_date").GetComponent<Text>().text = date.ToString();

              }

          }
          );

        transform.Find("number/btn_check").GetComponent<Button>().onClick.AddListener(
          () => {
              AudioManager.instance.PlayButtonSound();
              int birthYear;
              // The parse result is ignored. An empty entry leaves birthYear at 0, which gives an
              // age equal to the current year and fails the upper bound.
              int.TryParse(date.ToString(), out birthYear);

              int currentYear = System.DateTime.Now.Year;

              // The entered year must be 16 to 100 years before the current year. Exactly 16 years
              // back passes and 15 fails; 100 passes and 101 fails. Future years and partial
              // entries such as "19" both fall outside the range.
              if (currentYear - birthYear >= 16 && currentYear - birthYear <= 100)
              {
                  // The box is hidden before the page opens. The digits stay in the buffer until
                  // the next OnEnable clears them.
                  this.gameObject.SetActive(false);
                  // Each bg value opens its own store page, and "more" opens a fixed one.
                  switch (this.currentType)
                  {
                      case confirmType.more:
                          OpenWebPage.instance.OpenPage("https://itunes.apple.com/cn/app/dinosaur-games-car-drive/idAPP_ID_13?l=zh&ls=1&mt=8");
                          break;
                      case confirmType.evalution:
                          // The rating page is opened by OpenWebPage itself rather than by a URL
                          // given here.
                          OpenWebPage.instance.OpenEvaluationAppstore();
                          break;
                      case confirmType.bg1:
                          OpenWebPage.instance.OpenPage("https://itunes.apple.com/cn/app/idAPP_ID_1?mt=8");
                          break;
                      case confirmType.bg2:
                          OpenWebPage.instance.OpenPage("https://itunes.apple.com/cn/app/idAPP_ID_2?mt=8");
                          break;
                      case confirmType.bg3:
                          OpenWebPage.instance.OpenPage("https://itunes.apple.com/cn/app/idAPP_ID_3?mt=8");
                          break;
                      case confirmType.bg4:
                          OpenWebPage.instance.OpenPage("https://itunes.apple.com/cn/app/idAPP_ID_4?mt=8");
                          break;
                      case confirmType.bg5:
                          OpenWebPage.instance.OpenPage("https://itunes.apple.com/cn/app/idAPP_ID_5?mt=8");
                          break;
                      case confirmType.bg6:
                          OpenWebPage.instance.OpenPage("https://itunes.apple.com/cn/app/idAPP_ID_6?mt=8");
                          break;
                      case confirmType.bg7:
                          OpenWebPage.instance.OpenPage("https://itunes.apple.com/cn/app/idAPP_ID_7?mt=8");
                          break;
                      case confirmType.bg8:
                          OpenWebPage.instance.OpenPage("https://itunes.apple.com/cn/app/idAPP_ID_8?mt=8");
                          break;
                      case confirmType.bg9:
                          OpenWebPage.instance.OpenPage("https://itunes.apple.com/cn/app/idAPP_ID_9?mt=8");
                          break;
                      case confirmType.bg10:
                          OpenWebPage.instance.OpenPage("https://itunes.apple.com/cn/app/idAPP_ID_10?mt=8");
                          break;
                      case confirmType.bg11:
                          OpenWebPage.instance.OpenPage("https://itunes.apple.com/cn/app/idAPP_ID_11?mt=8");
                          break;
                      case confirmType.bg12:
                          OpenWebPage.instance.OpenPage("https://itunes.apple.com/cn/app/idAPP_ID_12");               
                          break;
                      case confirmType.bg13:
                          OpenWebPage.instance.OpenPage("https://itunes.apple.com/cn/app/idAPP_ID_13");
                          break;
                      case confirmType.bg14:
                          OpenWebPage.instance.OpenPage("https://itunes.apple.com/cn/app/idAPP_ID_14?mt=8");               
                          break;
                      case confirmType.bg15:
                          OpenWebPage.instance.OpenPage("https://itunes.apple.com/cn/app/idAPP_ID_15?mt=8");
                          break;
                      case confirmType.bg16:
                          OpenWebPage.instance.OpenPage("https://itunes.apple.com/cn/app/idAPP_ID_16?mt=8");
                          break;
                      case confirmType.bg17:
                          OpenWebPage.instance.OpenPage("https://itunes.apple.com/cn/app/idAPP_ID_17?mt=8");
                          break;
                      // none, and any value without a case, closes the box without opening
                      // anything.
                      default:
                          break;
                  }

                  
              }
              else
              {
                  // A wrong year clears the whole entry, plays the error sound and empties the
                  // label; the box stays open.
                  date.Remove(0, date.Length);
                  AudioManager.instance.PlayWrongButton();
                  this.transform.Find("number/txt_date").GetComponent<Text>().text = date.ToString();
              }



          }
          );

        transform.Find("number/btn_delete").GetComponent<Button>().onClick.AddListener(
          () => {
              AudioManager.instance.PlayButtonSound();
              // Without this check, Remove would be called with start index -1 on an empty buffer,
              // which StringBuilder rejects with an exception.
              if (date.Length > 0)
              {
                  date.Remove(date.Length - 1, 1);
                  transform.Find("number/txt_date").GetComponent<Text>().text = date.ToString();
              }
          }
          );

        transform.Find("number/btn_quit").GetComponent<Button>().onClick.AddListener(
          () => {
              AudioManager.instance.PlayButtonSound();
              // Quit only hides the box. The instance and currentType stay as they are, and the
              // next OnEnable clears the digits.
              this.gameObject.SetActive(false);
          }
          );
    }

    /// <summary>
    /// Empties the buffer and label, then fills the three prompts from the JSON returned by
    /// GetUILanguage, indexed by the English strings.
    /// </summary>
    public void RefreshText()
    {
        date.Remove(0, date.Length);
        this.transform.Find("number/txt_date").GetComponent<Text>().text = date.ToString();
        UIjsondata = LanguageManager.instance.GetUILanguage();
        this.transform.Find("number/txt_msg1").GetComponent<Text>().text = UIjsondata["Are you a grown-up?"].ToString();
        this.transform.Find("number/txt_msg2").GetComponent<Text>().text = UIjsondata["Please enter your year of birth."].ToString();
        this.transform.Find("number/txt_msg3").GetComponent<Text>().text = UIjsondata["Message"].ToString();


        // The font is set after the text, so the localized strings are drawn with the font
        // LanguageManager supplies.
        this.transform.Find("number/txt_msg1").GetComponent<Text>().font = LanguageManager.instance.GetFont();
        this.transform.Find("number/txt_msg2").GetComponent<Text>().font = LanguageManager.instance.GetFont();
        this.transform.Find("number/txt_msg3").GetComponent<Text>().font = LanguageManager.instance.GetFont();
    }

}
