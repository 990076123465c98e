/*
 * Redemption-code dialog. Confirm reads the child InputField's text and hands it to
 * IapManager.UseRedemptionCode, and quit destroys the dialog.
 */
using UnityEngine;
using UnityEngine.UI;

public class UI_Exchange : MonoBehaviour {
	// Use this for initialization
	void Start () {
		
	}
	
	// Update is called once per frame
	void Update () {
		
	}

	public void QuitBrnClick(Button button)
	{
		brameTia.AudioManager.instance.PlayButtonSound ();
		Destroy (this.gameObject);
	}

    public void ConfirmBtnClick(Button button)
    {
        brameTia.AudioManager.instance.PlayButtonSound();
        // The text is passed exactly as typed, even when empty; the dialog stays open after
        // confirming.
        string code = this.transform.Find("InputField").GetComponent<InputField>().text;

     IapManager.instance.UseRedemptionCode(code);
    }
}
