/*
 * Splash sequence chained through tween callbacks: the background fades in over 1 second, then the
 * star animation starts and the logo fades in over 3 seconds. Only then is the language loaded,
 * the settings object activated, refreshed and hidden again, and "startscene" loaded.
 */
using UnityEngine;
using UnityEngine.UI;
using DG.Tweening;
using UnityEngine.SceneManagement;

public class UI_startAnimation : MonoBehaviour
{
    // Use this for initialization
    void Start ()
    {
        GetComponent<Image>().DOFade(1, 1f).OnComplete(delegate ()
        {
            transform.Find("star").GetComponent<Animator>().CrossFade("Star", 0.1f);
            transform.Find("logo").GetComponent<Image>().DOFade(1, 3f).SetEase(Ease.InExpo).OnComplete(delegate ()
            {
                LanguageManager.instance.LoadLanguage();
                GameManager.instance.transform.Find("GameSetting").gameObject.SetActive(true);
                GameSettingCon.instance.RefreshText();
                GameSettingCon.instance.gameObject.SetActive(false);
                SceneManager.LoadScene("startscene");
            });
        });
    }
}
