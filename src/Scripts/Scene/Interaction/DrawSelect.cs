/*
 * Train picker for drawing. A rate-us overlay covers it until "Rated" is stored, and the plugin's
 * rate-success event removes the overlay and saves the flag. Tapping a train records its name and
 * loads DrawLineMask.
 */
using UnityEngine;
using UnityEngine.UI;
using UnityEngine.SceneManagement;
using brameTia;
using DG.Tweening;

public class DrawSelect:MonoBehaviour
{
    public Transform rateusLock;

    void Start()
    {
        ADManager.instance.showInterstital("main");

        AudioManager.instance.PlaybgMusic("decoration_game_sound");
        if( PlayerPrefs.GetInt("Rated") <= 0 )
        {
            PluginManager.Instance.OnRateusSuccedEvent += OnRateusSucced;
            rateusLock.gameObject.SetActive(true);
        }else{
            rateusLock.gameObject.SetActive(false);
        }
    }

    void Update()
    {
        
    }

    /// <summary>
    /// Unsubscribes so the plugin event no longer calls into this destroyed object; removing a
    /// handler that was never added has no effect.
    /// </summary>
    void OnDestroy(){
        PluginManager.Instance.OnRateusSuccedEvent -= OnRateusSucced;
    }

    public void OnTrainClick(SpriteTouch spriteTouch)
	{
		// The part before the first underscore is the train name, so "steamtrain_1" becomes
		// "steamtrain". The drawing scene uses it to build "Image/Train/" paths.
		string trainName = spriteTouch.name.Split('_')[0];
		GameData.instance.trainName = trainName;
		SceneManager.LoadScene("DrawLineMask");
	}
	
	public void OnBtnBackAction (Button button) {
        AudioManager.instance.PlaySound("button_sound");
		SceneManager.LoadScene("startscene");
    }
	public void OnBtnRateLock(Button button)
	{
		UIManager.instance.ShowEvalute(GameObject.Find("Canvas").transform);
		
	}
	public void OnRateusSucced()
	{
		rateusLock.gameObject.SetActive(false);
		PlayerPrefs.SetInt("Rated",1);
	}
}
