/*
 * Wraps native iOS functions, linked through the __Internal library, behind a lazily created
 * singleton. The methods that check the platform call the native function on iPhone and otherwise
 * fall back to Application.OpenURL or AnalyAdapter for rating.
 */
using UnityEngine;
using System.Runtime.InteropServices;

using LitJson;

public class OpenWebPage {
    [DllImport("__Internal")]private static extern void _showWebPage(string str);

    [DllImport("__Internal")]private static extern void _ViewINS();

    [DllImport("__Internal")]private static extern void _ViewTwitter();

    [DllImport("__Internal")]private static extern void _ViewYoutube();

    [DllImport("__Internal")]private static extern void _ViewFaceBook();

    [DllImport("__Internal")]private static extern void _ViewWeibo();

    [DllImport("__Internal")]private static extern void _ViewEvaluationAppstore();

    [DllImport("__Internal")]
    private static extern void PopAlert(string message);

    private static OpenWebPage _instance;
    public static OpenWebPage instance {
        get {
            if (_instance == null) {
                _instance = new OpenWebPage();
            }
            return _instance;
        }

    }


    [DllImport("__Internal")]private static extern void _ViewAppstore();

    public void OpenPage(string url) {
        // A null url returns without doing anything, before any platform call is made.
        if (url == null) return;
        if (Application.platform == RuntimePlatform.IPhonePlayer) {
            _showWebPage(url);
        } else {
            Application.OpenURL(url);
        }
    }

    public void OpenINS() {
    }

    public void OpenTwitter() {
    }

    public void OpenYoutube() {
    }

    public void OpenFacebook()
    {
    }

    public void OpenWeibo()
    {
    }

    public void OpenEvaluationAppstore() {
        if (Application.platform == RuntimePlatform.IPhonePlayer) {
            _ViewEvaluationAppstore();
        } else {
            AnalyAdapter.getInstance().rateus();
        }
    }

    /// <summary>
    /// Requires LanguageManager to have a language table holding "restoreMessage". The alert is a
    /// native call and is made whatever the platform.
    /// </summary>
    public void ShowRestoreBox(){
        JsonData uijd= LanguageManager.instance.GetUILanguage();
        PopAlert(uijd["restoreMessage"].ToString());
    }

    public void OpenAppstore() {
        _ViewAppstore();
    }

    public void ShareToAll(string message, byte[] imgBytes)
    {
        if (Application.platform == RuntimePlatform.IPhonePlayer)
        {
            // The length is passed on its own alongside the array, so the native side knows how
            // many image bytes to read. Only the iPhone player shares here, and a null imgBytes
            // throws when its Length is read.
            _ShareImageToAll_Ext(message, imgBytes, imgBytes.Length);
        }

        else if (Application.platform == RuntimePlatform.Android)
        {
          
        }
    }

    [DllImport("__Internal")]
    private static extern void _ShareImageToAll_Ext(string message, byte[] imageBytes, long lenth);

   

}
