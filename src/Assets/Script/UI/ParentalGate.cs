/*
 * A birth-year keypad gate that lets a caller learn whether the user says they are an adult. Start
 * wires the buttons. Digit buttons add up to four characters to the shared date buffer and mirror
 * it in txt_date. Check turns the entry into an age against the current year and raises
 * onParentAgree when the age is 16 to 100; otherwise it clears the entry. Delete drops the last
 * digit, and quit raises onParentNotAgree. RefreshText resets the entry and loads the localized
 * prompts and font.
 */
using System.Collections.Generic;
using System.Text;
using UnityEngine;
using UnityEngine.UI;
using UnityEngine.SceneManagement;
using UnityEngine.Events;
using brameTia;

public class ParentalGate : MonoBehaviour
{
    /// <summary>
    /// Raised only when the check passes, and only if something has subscribed. The gate neither
    /// hides nor destroys itself, so the subscriber has to do that.
    /// </summary>
    public UnityAction onParentAgree;
    /// <summary>
    /// Raised only by the quit button. A failed check never raises it; a failed check only clears
    /// the entry.
    /// </summary>
    public UnityAction onParentNotAgree;

    /// <summary>
    /// Digits typed so far. It never holds more than four characters, because every digit handler
    /// stops appending once Length reaches 4.
    /// </summary>
    private StringBuilder date = new StringBuilder();

    /// <summary>
    /// Every listener is registered here. Each one looks up txt_date again with transform.Find on
    /// every click, so that path must exist under this object.
    /// </summary>
    void Start()
    {
        //number/btn0
        transform.Find("number/btn_1").GetComponent<Button>().onClick.AddListener(
           () => {
               AudioManager.instance.PlayButtonSound();
               // Caps the entry at four digits. With "198" shown, pressing 1 gives "1981". A fifth
               // press is ignored but still plays the click sound.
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

          // The zero key follows the same rule, so a leading zero is allowed: "0123" later parses
          // to 123.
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
              int a;
              // The TryParse result is ignored. An empty buffer leaves a at 0, so the age equals
              // the current year, which is over 100 and is rejected.
              int.TryParse(date.ToString(), out a);
              
              int b = int.Parse(System.DateTime.Now.Year.ToString());

              // Age is the current year minus the entered year. A year 16 or 100 years back
              // passes, while 15 or 101 years back fails. A future year gives a negative age and
              // fails. A partial entry such as "19" gives a very large age and fails.
              if (b - a >= 16 && b - a <= 100)
              {

                 // The buffer is not cleared on success; RefreshText clears it later.
                 if (this.onParentAgree != null) this.onParentAgree();
              }
              else
              {
                  // A wrong year wipes the whole entry rather than just the last digit, plays the
                  // error sound and empties the label.
                  date.Remove(0, date.Length);
                  AudioManager.instance.PlayWrongButton();
                  this.transform.Find("number/txt_date").GetComponent<Text>().text = date.ToString();
              }

            

          }
          );

        transform.Find("number/btn_delete").GetComponent<Button>().onClick.AddListener(
          () => {
              AudioManager.instance.PlayButtonSound();
              if(date.Length>0)
              {
              // The Length check above keeps Remove from being called with start index -1, which
              // StringBuilder rejects with an exception.
              date.Remove(date.Length-1,1);
              transform.Find("number/txt_date").GetComponent<Text>().text = date.ToString();
              }
          }
          );

        transform.Find("number/btn_quit").GetComponent<Button>().onClick.AddListener(
          () => {
              AudioManager.instance.PlayButtonSound();

              // Quitting leaves the typed digits in the buffer until RefreshText runs.
              if (this.onParentNotAgree != null) this.onParentNotAgree();
          }
          );
    }

    void Update()
    {
     
    }

    /// <summary>
    /// Call this before showing the gate again. It empties the buffer and label, then reloads the
    /// three prompts and their font from LanguageManager, so stale digits and a stale language both
    /// go away.
    /// </summary>
    public void RefreshText()
    {
        date.Remove(0, date.Length);
        this.transform.Find("number/txt_date").GetComponent<Text>().text = date.ToString();
        // The lookup keys are the English prompt strings themselves.
        this.transform.Find("number/txt_msg1").GetComponent<Text>().text = LanguageManager.instance.GetTargetStr("Are you a grown-up?");
        this.transform.Find("number/txt_msg2").GetComponent<Text>().text = LanguageManager.instance.GetTargetStr("Please enter your year of birth.");
        this.transform.Find("number/txt_msg3").GetComponent<Text>().text = LanguageManager.instance.GetTargetStr("Message");


        this.transform.Find("number/txt_msg1").GetComponent<Text>().font = LanguageManager.instance.GetFont();
        this.transform.Find("number/txt_msg2").GetComponent<Text>().font = LanguageManager.instance.GetFont();
        this.transform.Find("number/txt_msg3").GetComponent<Text>().font = LanguageManager.instance.GetFont();
    }
}
