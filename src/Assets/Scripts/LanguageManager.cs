/*
 * Holds the current UI language for a lazily created singleton: the text table, font and voice
 * path, plus an Arabic flag. LoadLanguage must run first. It parses
 * Resources/Language/UI_Language.json into UIjd and then picks a language from the device's system
 * language. setLangeuage takes the table at UIjd["Language"][0][name][0], loads a font from
 * Resources/Font, and passes a voice folder name to AudioManager. GetTargetStr and GetUILanguage
 * then read from that table, so calling them before a language is set finds no table to read.
 */
using LitJson;
using UnityEngine;
using brameTia;
using UnityEngine.U2D;


public class LanguageManager {
    /// <summary>
    /// Name last passed to setLangeuage, kept even when the switch has no case for it.
    /// </summary>
    private string CurrentLanguageName = string.Empty;
    private Font CurrentFont;
    /// <summary>
    /// Whole parsed language file; it stays null until LoadLanguage runs, and setLangeuage indexes
    /// into it.
    /// </summary>
    private JsonData UIjd;

    /// <summary>
    /// Key-to-string table for the chosen language, taken from the first element of that language's
    /// array.
    /// </summary>
    private JsonData currentUILanguage;

    /// <summary>
    /// Set only when the name passed is "Arabic"; the switch has no Arabic case, so table and font
    /// stay as they were.
    /// </summary>
    private bool isArabic = false;

    private static LanguageManager _instance;
    public static LanguageManager instance {
        get {
            if (_instance == null)
            {
                _instance = new LanguageManager();
            }
            return _instance;
        }

    }


    /// <summary>
    /// Order matters: the JSON must be parsed before SetInitializeLanguage indexes it through
    /// setLangeuage.
    /// </summary>
    public void LoadLanguage(){
        string jsonstr = Resources.Load<TextAsset>("Language/UI_Language").text;
        UIjd = JsonMapper.ToObject(jsonstr);
        SetInitializeLanguage();
    }

    public void setLangeuage(string languageName)
    {
        CurrentLanguageName = languageName;
        // Only English and ChineseSimplified are used as voice paths; every other language listed
        // here uses the English voice folder.
        switch (languageName){
            case "English":
                currentUILanguage=UIjd["Language"][0]["English"][0];
                CurrentFont = Resources.Load("Font/English") as Font;
                AudioManager.instance.SetVoiceLoadPath ("English");
                break;
            case "Portuguese":
                currentUILanguage = UIjd["Language"][0]["Portuguese"][0];
                CurrentFont = Resources.Load("Font/English") as Font;
                AudioManager.instance.SetVoiceLoadPath("English");
                break;
            case "French":
                currentUILanguage = UIjd["Language"][0]["French"][0];
                CurrentFont = Resources.Load("Font/English") as Font;
                AudioManager.instance.SetVoiceLoadPath("English");
                break;
            case "German":
                currentUILanguage = UIjd["Language"][0]["German"][0];
                CurrentFont = Resources.Load("Font/English") as Font;
                AudioManager.instance.SetVoiceLoadPath("English");
                break;
            case "Spanish":
                currentUILanguage = UIjd["Language"][0]["Spanish"][0];
                CurrentFont = Resources.Load("Font/English") as Font;
                AudioManager.instance.SetVoiceLoadPath("English");
                break;
            case "Russian":
                currentUILanguage = UIjd["Language"][0]["Russian"][0];
                CurrentFont = Resources.Load("Font/Russian") as Font;
                AudioManager.instance.SetVoiceLoadPath("English");
                break;
            case "Italian":
                currentUILanguage = UIjd["Language"][0]["Italian"][0];
                CurrentFont = Resources.Load("Font/English") as Font;
                AudioManager.instance.SetVoiceLoadPath("English");
                break;
            case "Japanese":
                currentUILanguage = UIjd["Language"][0]["Japanese"][0];
                CurrentFont = Resources.Load("Font/Japanese") as Font;
                AudioManager.instance.SetVoiceLoadPath("English");
                break;
            case "ChineseSimplified":
                currentUILanguage = UIjd["Language"][0]["ChineseSimplified"][0];
                CurrentFont = Resources.Load("Font/ChineseSimplified") as Font;
                AudioManager.instance.SetVoiceLoadPath("ChineseSimplified");
                break;
            case "ChineseTraditional":
                // ChineseTraditional reads the ChineseSimplified text table and voice path but
                // loads its own ChineseTraditional font.
                currentUILanguage = UIjd["Language"][0]["ChineseSimplified"][0];
                CurrentFont = Resources.Load("Font/ChineseTraditional") as Font;
                AudioManager.instance.SetVoiceLoadPath("ChineseSimplified");
                break;
            case "Korean":
                currentUILanguage = UIjd["Language"][0]["Korean"][0];
                CurrentFont = Resources.Load("Font/Korean") as Font;
                AudioManager.instance.SetVoiceLoadPath("English");
                break;
            // For names without a case, the table, font and voice path from the previous call stay
            // in place.
            default:
                break;
        }

        if (languageName == "Arabic")
        {
            isArabic = true;
        }
        else
        {
            isArabic = false;
        }
    }


    private void SetInitializeLanguage() {
        // The system language enum is switched on by its name, so the case labels must match the
        // enum member names exactly.
        switch (Application.systemLanguage.ToString())
        {
            case "English":
                setLangeuage("English");
                // The voice path is set again here after setLangeuage, with the same value that
                // setLangeuage chose.
                AudioManager.instance.SetVoiceLoadPath("English");
                break;
            case "ChineseSimplified":
                setLangeuage("ChineseSimplified");
                AudioManager.instance.SetVoiceLoadPath("ChineseSimplified");
                break;
            case "ChineseTraditional":
                setLangeuage("ChineseTraditional");
                AudioManager.instance.SetVoiceLoadPath("ChineseSimplified");
                break;
            case "Korean":
                setLangeuage("Korean");
                AudioManager.instance.SetVoiceLoadPath("English");
                break;
		    case "Portuguese":
			    setLangeuage("Portuguese");
                AudioManager.instance.SetVoiceLoadPath("English");
                break;
            case "French":
                setLangeuage("French");
                AudioManager.instance.SetVoiceLoadPath("English");
                break;
            case "German":
                setLangeuage("German");
                AudioManager.instance.SetVoiceLoadPath("English");
                break;
            case "Spanish":
                setLangeuage("Spanish");
                AudioManager.instance.SetVoiceLoadPath("English");
                break;
            case "Russian":
                setLangeuage("Russian");
                AudioManager.instance.SetVoiceLoadPath("English");
                break;
            case "Italian":
                setLangeuage("Italian");
                AudioManager.instance.SetVoiceLoadPath("English");
                break;
            case "Japanese":
                setLangeuage("Japanese");
                AudioManager.instance.SetVoiceLoadPath("English");
                break;
            // Any system language not listed, Arabic included, falls back to English.
            default:
                setLangeuage("English");
                AudioManager.instance.SetVoiceLoadPath("English");
                break;
        }
    }


    /// <summary>
    /// Null if the font asset for the current language isn't found, because Resources.Load with an
    /// as-cast yields null.
    /// </summary>
    public Font GetFont()
    {
        return this.CurrentFont;
    }


    public bool GetisArabic()
    {
        return this.isArabic;
    }



    public JsonData GetUILanguage()
    {
        return currentUILanguage;
    }

    public string GetLanguageName(){
        return this.CurrentLanguageName;
    }


    /// <summary>
    /// Returns an empty string for a missing key rather than throwing. It needs currentUILanguage
    /// to be set, so it must come after LoadLanguage or setLangeuage.
    /// </summary>
    public string GetTargetStr(string key)
    {
        if (currentUILanguage.ContainsKey(key))
        {
            return currentUILanguage[key].ToString() ;
        }
        else
        {
            return string.Empty;
        }
    }

}
