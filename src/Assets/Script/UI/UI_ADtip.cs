/*
 * A dismissable tip panel. Its quit handler plays the button sound and destroys the panel's whole
 * GameObject.
 */
using UnityEngine;
using UnityEngine.UI;

public class UI_ADtip : MonoBehaviour {
	// Use this for initialization
	void Start () {
		
	}

    public void QuitBtnClick(Button button)
    {
        brameTia.AudioManager.instance.PlaySound("button_sound");

        Destroy(this.gameObject);
    }
}
