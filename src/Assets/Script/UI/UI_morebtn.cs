/*
 * Drives a "more" panel of seventeen numbered buttons and an animated launcher button. Start wires
 * every listener. The launcher opens the panel and picks the Chinese or English content block by
 * the current language name. Each numbered button either just closes the panel, when its number
 * equals currentGameNum, or hands a matching confirmType to the UI_confirm box two levels up and
 * shows it; the quit button closes the panel. Separately, Update swaps the launcher's sprite every
 * three seconds with a short flip tween, and backMore is the single place the panel is hidden.
 */
using UnityEngine;
using UnityEngine.UI;
using DG.Tweening;

public class UI_morebtn : MonoBehaviour
{
    /// <summary>
    /// Seconds gathered since the last sprite swap; Update resets it to 0 once it has reached 3.
    /// </summary>
    private float timer;
    /// <summary>
    /// Index of the sprite currently on btn_more, kept in 1..15; it starts at 1 and is advanced
    /// before loading, so the first swap loads sprite 2.
    /// </summary>
    private int currentBgNum = 1;
    /// <summary>
    /// Resources folder prefix that Update joins with currentBgNum, so index 7 loads
    /// "Texture/11_more/7".
    /// </summary>
    private string btnbgPath = "Texture/11_more/";
    /// <summary>
    /// Number of the button that stands for the current game; being public, an Inspector value
    /// replaces 13. Clicking the button whose number matches it closes the panel instead of asking
    /// for confirmation.
    /// </summary>
    public int currentGameNum = 13;

    // Use this for initialization
    void Start()
    {
        // The language is checked on every open rather than once in Start, so a language change
        // made while this object lives shows up the next time the panel opens.
        transform.Find("btn_more").GetComponent<Button>().onClick.AddListener(delegate ()
        {
            brameTia.AudioManager.instance.PlayButtonSound();
            transform.Find("more").gameObject.SetActive(true);
            // Only these two language names show the Chinese block, and every other name falls
            // back to English. Both blocks are set on each open, so the choice from an earlier
            // open never leaves both visible.
            if (LanguageManager.instance.GetLanguageName() == "ChineseSimplified" || LanguageManager.instance.GetLanguageName() == "ChineseTraditional")
            {
                transform.Find("more/Rect/Content/Chinese").gameObject.SetActive(true);
                transform.Find("more/Rect/Content/English").gameObject.SetActive(false);
            }
            else
            {
                transform.Find("more/Rect/Content/Chinese").gameObject.SetActive(false);
                transform.Find("more/Rect/Content/English").gameObject.SetActive(true);
            }
        });

        // Each of the seventeen numbered listeners follows this pattern with its own number N and
        // confirmType.bgN. The comparison with currentGameNum happens on click, not at
        // registration, so later changes to that field take effect.
        transform.Find("more/Rect/Content/Allbtn/btn_1").GetComponent<Button>().onClick.AddListener(delegate ()
        {
            if (currentGameNum == 1)
            {
                backMore();
            }
            else
            {
                // UI_confirm is looked up under this object's grandparent, so this component must
                // sit exactly two levels below the object holding UI_confirm. The type is set
                // before the box is activated, and the more panel stays open behind it.
                transform.parent.parent.Find("UI_confirm").GetComponent<UI_confirmBox>().SetCurrentType(UI_confirmBox.confirmType.bg1);
                transform.parent.parent.Find("UI_confirm").gameObject.SetActive(true);
            }
        });

        transform.Find("more/Rect/Content/Allbtn/btn_2").GetComponent<Button>().onClick.AddListener(delegate ()
        {
            if (currentGameNum == 2)
            {
                backMore();
            }
            else
            {
                transform.parent.parent.Find("UI_confirm").GetComponent<UI_confirmBox>().SetCurrentType(UI_confirmBox.confirmType.bg2);
                transform.parent.parent.Find("UI_confirm").gameObject.SetActive(true);
            }
        });

        transform.Find("more/Rect/Content/Allbtn/btn_3").GetComponent<Button>().onClick.AddListener(delegate ()
        {
            if (currentGameNum == 3)
            {
                backMore();
            }
            else
            {
                transform.parent.parent.Find("UI_confirm").GetComponent<UI_confirmBox>().SetCurrentType(UI_confirmBox.confirmType.bg3);
                transform.parent.parent.Find("UI_confirm").gameObject.SetActive(true);
            }
        });

        transform.Find("more/Rect/Content/Allbtn/btn_4").GetComponent<Button>().onClick.AddListener(delegate ()
        {
            if (currentGameNum == 4)
            {
                backMore();
            }
            else
            {
                transform.parent.parent.Find("UI_confirm").GetComponent<UI_confirmBox>().SetCurrentType(UI_confirmBox.confirmType.bg4);
                transform.parent.parent.Find("UI_confirm").gameObject.SetActive(true);
            }
        });

        transform.Find("more/Rect/Content/Allbtn/btn_5").GetComponent<Button>().onClick.AddListener(delegate ()
        {
            if (currentGameNum == 5)
            {
                backMore();
            }
            else
            {
                transform.parent.parent.Find("UI_confirm").GetComponent<UI_confirmBox>().SetCurrentType(UI_confirmBox.confirmType.bg5);
                transform.parent.parent.Find("UI_confirm").gameObject.SetActive(true);
            }
        });

        transform.Find("more/Rect/Content/Allbtn/btn_6").GetComponent<Button>().onClick.AddListener(delegate ()
        {
            if (currentGameNum == 6)
            {
                backMore();
            }
            else
            {
                transform.parent.parent.Find("UI_confirm").GetComponent<UI_confirmBox>().SetCurrentType(UI_confirmBox.confirmType.bg6);
                transform.parent.parent.Find("UI_confirm").gameObject.SetActive(true);
            }
        });

        transform.Find("more/Rect/Content/Allbtn/btn_7").GetComponent<Button>().onClick.AddListener(delegate ()
        {
            if (currentGameNum == 7)
            {
                backMore();
            }
            else
            {
                transform.parent.parent.Find("UI_confirm").GetComponent<UI_confirmBox>().SetCurrentType(UI_confirmBox.confirmType.bg7);
                transform.parent.parent.Find("UI_confirm").gameObject.SetActive(true);
            }
        });

        transform.Find("more/Rect/Content/Allbtn/btn_8").GetComponent<Button>().onClick.AddListener(delegate ()
        {
            if (currentGameNum == 8)
            {
                backMore();
            }
            else
            {
                transform.parent.parent.Find("UI_confirm").GetComponent<UI_confirmBox>().SetCurrentType(UI_confirmBox.confirmType.bg8);
                transform.parent.parent.Find("UI_confirm").gameObject.SetActive(true);
            }
        });

        transform.Find("more/Rect/Content/Allbtn/btn_9").GetComponent<Button>().onClick.AddListener(delegate ()
        {
            if (currentGameNum == 9)
            {
                backMore();
            }
            else
            {
                transform.parent.parent.Find("UI_confirm").GetComponent<UI_confirmBox>().SetCurrentType(UI_confirmBox.confirmType.bg9);
                transform.parent.parent.Find("UI_confirm").gameObject.SetActive(true);
            }
        });

        transform.Find("more/Rect/Content/Allbtn/btn_10").GetComponent<Button>().onClick.AddListener(delegate ()
        {
            if (currentGameNum == 10)
            {
                backMore();
            }
            else
            {
                transform.parent.parent.Find("UI_confirm").GetComponent<UI_confirmBox>().SetCurrentType(UI_confirmBox.confirmType.bg10);
                transform.parent.parent.Find("UI_confirm").gameObject.SetActive(true);
            }
        });

        transform.Find("more/Rect/Content/Allbtn/btn_11").GetComponent<Button>().onClick.AddListener(delegate ()
        {
            if (currentGameNum == 11)
            {
                backMore();
            }
            else
            {
                transform.parent.parent.Find("UI_confirm").GetComponent<UI_confirmBox>().SetCurrentType(UI_confirmBox.confirmType.bg11);
                transform.parent.parent.Find("UI_confirm").gameObject.SetActive(true);
            }
        });

        transform.Find("more/Rect/Content/Allbtn/btn_12").GetComponent<Button>().onClick.AddListener(delegate ()
        {
            if (currentGameNum == 12)
            {
                backMore();
            }
            else
            {
                transform.parent.parent.Find("UI_confirm").GetComponent<UI_confirmBox>().SetCurrentType(UI_confirmBox.confirmType.bg12);
                transform.parent.parent.Find("UI_confirm").gameObject.SetActive(true);
            }
        });

        transform.Find("more/Rect/Content/Allbtn/btn_13").GetComponent<Button>().onClick.AddListener(delegate ()
        {
            if (currentGameNum == 13)
            {
                backMore();
            }
            else
            {
                transform.parent.parent.Find("UI_confirm").GetComponent<UI_confirmBox>().SetCurrentType(UI_confirmBox.confirmType.bg13);
                transform.parent.parent.Find("UI_confirm").gameObject.SetActive(true);
            }
        });

        transform.Find("more/Rect/Content/Allbtn/btn_14").GetComponent<Button>().onClick.AddListener(delegate ()
        {
            if (currentGameNum == 14)
            {
                backMore();
            }
            else
            {
                transform.parent.parent.Find("UI_confirm").GetComponent<UI_confirmBox>().SetCurrentType(UI_confirmBox.confirmType.bg14);
                transform.parent.parent.Find("UI_confirm").gameObject.SetActive(true);
            }
        });

        transform.Find("more/Rect/Content/Allbtn/btn_15").GetComponent<Button>().onClick.AddListener(delegate ()
        {
            if (currentGameNum == 15)
            {
                backMore();
            }
            else
            {
                transform.parent.parent.Find("UI_confirm").GetComponent<UI_confirmBox>().SetCurrentType(UI_confirmBox.confirmType.bg15);
                transform.parent.parent.Find("UI_confirm").gameObject.SetActive(true);
            }
        });

        transform.Find("more/Rect/Content/Allbtn/btn_16").GetComponent<Button>().onClick.AddListener(delegate ()
        {
            if (currentGameNum == 16)
            {
                backMore();
            }
            else
            {
                transform.parent.parent.Find("UI_confirm").GetComponent<UI_confirmBox>().SetCurrentType(UI_confirmBox.confirmType.bg16);
                transform.parent.parent.Find("UI_confirm").gameObject.SetActive(true);
            }
        });

        transform.Find("more/Rect/Content/Allbtn/btn_17").GetComponent<Button>().onClick.AddListener(delegate ()
        {
            if (currentGameNum == 17)
            {
                backMore();
            }
            else
            {
                transform.parent.parent.Find("UI_confirm").GetComponent<UI_confirmBox>().SetCurrentType(UI_confirmBox.confirmType.bg17);
                transform.parent.parent.Find("UI_confirm").gameObject.SetActive(true);
            }
        });

        // Closing through the quit button plays the click sound first, because backMore itself
        // plays none.
        transform.Find("more/btn_quit").GetComponent<Button>().onClick.AddListener(delegate ()
        {
            brameTia.AudioManager.instance.PlayButtonSound();
            backMore();
        });

    }

    // Update is called once per frame
    void Update()
    {
        // The timer only grows until it reaches 3. The frame that crosses 3 just adds time, and
        // the following frame swaps and resets to 0, so each period runs slightly over three
        // seconds.
        if (timer < 3)
        {
            timer += Time.deltaTime;
        }
        else
        {
            timer = 0;
            // Wraps 15 back to 1, so the cycle runs 2, 3, ..., 15, 1, 2 and no sprite numbered
            // above 15 is ever loaded.
            if (currentBgNum == 15)
            {
                currentBgNum = 1;
            }
            else
            {
                currentBgNum++;
            }
                

            transform.Find("btn_more").GetComponent<Image>().sprite = Resources.Load<Sprite>(btnbgPath + currentBgNum.ToString());

            // Snapping to 90 degrees around Y turns the button edge-on, so the new sprite appears
            // as the tween below turns it back to face front, which gives a card-flip look.
            transform.Find("btn_more").GetComponent<RectTransform>().rotation = Quaternion.Euler(0f, 90f, 0f);

            // A new 0.5 second tween starts on each swap, and swaps come about every 3 seconds, so
            // consecutive tweens do not overlap.
            transform.Find("btn_more").GetComponent<RectTransform>().DORotateQuaternion(Quaternion.Euler(0f, 0f, 0f), 0.5f);

        }
    }

    /// <summary>
    /// Hides the whole panel, the only way it is closed here; the Chinese or English choice is made
    /// again on the next open.
    /// </summary>
    private void backMore() {
        transform.Find("more").gameObject.SetActive(false);
    }
}
