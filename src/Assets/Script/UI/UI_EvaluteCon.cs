/*
 * Rating prompt. Yes calls AnalyAdapter's rateus and closes the prompt, and quit only closes it.
 * OnParentAgree and OnParentNotAgree are handlers for a ParentalGate's two actions. Both
 * unsubscribe and destroy the gate, but only the agree path also rates and closes the prompt.
 */
using UnityEngine;
using UnityEngine.UI;
using UnityEngine.Events;


public class UI_EvaluteCon : MonoBehaviour {

    private ParentalGate parentalGate;
    // Use this for initialization
    void Start () {
		
	}

    public void YesBtnClcik(Button button)
    {
        brameTia.AudioManager.instance.PlayButtonSound();
        AnalyAdapter.getInstance().rateus();
        Destroy(this.gameObject);
    }


    public void QuitBtnClcik(Button button)
    {
        brameTia.AudioManager.instance.PlayButtonSound();
        Destroy(this.gameObject);
    }

    
    private void OnParentAgree()
    {
        AnalyAdapter.getInstance().rateus();
        // Unsubscribing before the gate is destroyed keeps its actions from holding references to
        // this prompt.
        parentalGate.onParentAgree -= OnParentAgree;
        parentalGate.onParentNotAgree -= OnParentNotAgree;
        Destroy(parentalGate.gameObject);
        Destroy(this.gameObject);

    }

    private void OnParentNotAgree()
    {
        parentalGate.onParentAgree -= OnParentAgree;
        parentalGate.onParentNotAgree -= OnParentNotAgree;
        Destroy(parentalGate.gameObject);
    }
}
