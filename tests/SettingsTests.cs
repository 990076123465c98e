/*
 * Drives the start menu's settings panel by clicking objects found by scene path, then checks
 * which objects are active, what texts show and what the host log holds. Tests that get past the
 * age gate use OpenSettings, which opens the start menu and the panel and then enters a birth year
 * thirty years back, so the gate passes. Host.Log is cleared before a step when an assert must see
 * only that step's sounds, links or errors. Host.Wait takes seconds, so a 15-minute play time in
 * these tests is 900 seconds.
 */
using System;
using System.IO;
using System.Linq;
using System.Text.Json;
using brameTia;
using UnityEngine;
using UnityEngine.UI;
using Xunit;

// The settings panel (GameSettingCon) from the start menu: the age check, pages and sound switches,
// languages, links, about and exchange, and the eyesight-protection break (GameManager, UI_relaxpage).
public class SettingsTests
{
    /// <summary>
    /// Prefix for every panel path; with TrimEnd('/') it names the panel object itself.
    /// </summary>
    const string Panel = "Canvas/GameSetting/";

    static void Click(string path) { Host.Click(Play.Find(path)); }

    static string TextAt(string path) { return Play.Get<Text>(path).text; }


    /// <summary>
    /// Clicks one keypad button per character, so "1980" clicks btn_1, btn_9, btn_8 and btn_0, and
    /// an empty string clicks nothing.
    /// </summary>
    static void EnterYear(string year)
    {
        foreach (char digit in year) Click(Panel + "number/btn_" + digit);
    }

    /// <summary>
    /// An age of 30 lies inside the 16 to 100 range that the age-check test accepts, so this passes
    /// in any current year.
    /// </summary>
    static void PassAgeCheck()
    {
        EnterYear((DateTime.Now.Year - 30).ToString());
        Click(Panel + "number/btn_check");
    }

    /// <summary>
    /// Platform and switches go to ToStartMenu with English as the system language, and the gate is
    /// then passed so the main settings page shows.
    /// </summary>
    static void OpenSettings(RuntimePlatform platform = RuntimePlatform.LinuxPlayer, params string[] switches)
    {
        Play.ToStartMenu(platform, SystemLanguage.English, switches);
        Click("Canvas/startscene/btn_setting");
        PassAgeCheck();
    }

    [Fact]
    public void AgeCheckTakesFourDigitsAndOpensTheSettingsForAGrownUp()
    {
        Play.ToStartMenu();
        Click("Canvas/startscene/btn_setting");
        Assert.True(Play.Active(Panel + "number"));
        Assert.False(Play.Active(Panel + "setting"));

        // Delete on an empty field leaves it empty.
        Click(Panel + "number/btn_delete");
        Assert.Equal("", TextAt(Panel + "number/txt_date"));
        // Five digits are typed but the field holds at most four, so the fifth digit is dropped
        // and "1980" remains.
        EnterYear("19805");
        Assert.Equal("1980", TextAt(Panel + "number/txt_date"));
        // Delete removes only the last digit: "1980" becomes "198".
        Click(Panel + "number/btn_delete");
        Assert.Equal("198", TextAt(Panel + "number/txt_date"));
        // These three deletes empty the field, so PassAgeCheck starts from a blank entry.
        Click(Panel + "number/btn_delete");
        Click(Panel + "number/btn_delete");
        Click(Panel + "number/btn_delete");

        PassAgeCheck();
        Assert.False(Play.Active(Panel + "number"));
        Assert.True(Play.Active(Panel + "setting/setting"));
        // After the gate only the main settings page shows, and the social, keepeye and score
        // pages stay hidden.
        Assert.False(Play.Active(Panel + "setting/social") || Play.Active(Panel + "setting/keepeye") || Play.Active(Panel + "setting/score"));

        // Quit hides the panel but keeps it as a child of GameManager's transform.
        Click(Panel + "setting/btn_quit");
        GameObject panel = GameSettingCon.instance.gameObject;
        Assert.False(panel.activeSelf);
        Assert.Same(GameManager.instance.transform, panel.transform.parent);
    }

    [Fact]
    public void AgeCheckPassesOnlyFrom16To100YearsAndClearsTheFieldOtherwise()
    {
        Play.ToStartMenu();
        int now = DateTime.Now.Year;
        // An empty entry and age 15 fail, ages 16 and 100 pass, so both bounds are inclusive, and
        // age 101 fails.
        foreach ((string year, bool passes) in new[] { ("", false), ((now - 15).ToString(), false), ((now - 16).ToString(), true),
            ((now - 100).ToString(), true), ((now - 101).ToString(), false) })
        {
            Click("Canvas/startscene/btn_setting");
            // Cleared so that the "sound wrong" check sees only this attempt.
            Host.Log.Clear();
            EnterYear(year);
            Click(Panel + "number/btn_check");
            Assert.Equal(passes, Play.Active(Panel + "setting"));
            Assert.Equal(!passes, Play.Active(Panel + "number"));
            Assert.Equal(!passes, Play.Logged("sound wrong"));
            // The year field is blank after a pass and after a failure alike, so the next round
            // starts from an empty field.
            Assert.Equal("", GameSettingCon.instance.transform.Find("number/txt_date").GetComponent<Text>().text);
            // The quit button sits on whichever part is shown: the settings pages on a pass, the
            // keypad on a failure.
            Click(Panel + (passes ? "setting/btn_quit" : "number/btn_quit"));
            Assert.False(Play.Active(Panel.TrimEnd('/')));
        }
    }

    [Fact]
    public void PageButtonsShowTheirPageOnlyAndToggleSwitchTheSources()
    {
        OpenSettings();
        string[] pages = { "setting", "social", "keepeye", "score" };
        // "setting" comes last so the later toggle clicks happen on the main page; each click must
        // leave only its own page active.
        foreach (string page in new[] { "social", "keepeye", "score", "setting" })
        {
            Click(Panel + "setting/btn_" + page);
            foreach (string p in pages) Assert.Equal(p == page, Play.Active(Panel + "setting/" + p));
        }

        // With the sound toggle off, page clicks log nothing; once it is back on, one page click
        // logs exactly one button sound.
        Click(Panel + "setting/setting/toggle_sound");
        Host.Log.Clear();
        Click(Panel + "setting/btn_score");
        Click(Panel + "setting/btn_setting");
        Assert.Empty(Host.Log);
        Click(Panel + "setting/setting/toggle_sound");
        Click(Panel + "setting/btn_score");
        Assert.Equal(new[] { "sound button_sound" }, Host.Log);

        Click(Panel + "setting/btn_setting");
        // With music and voice off, both play calls log nothing and both audio sources are
        // disabled.
        Click(Panel + "setting/setting/toggle_music");
        Click(Panel + "setting/setting/toggle_voice");
        Host.Log.Clear();
        AudioManager.instance.PlayStartBgMusic();
        AudioManager.instance.PlayVoice("bullet");
        Assert.Empty(Host.Log);
        Assert.False(Play.Get<AudioSource>("GameManager/Music").enabled || Play.Get<AudioSource>("GameManager/Voice").enabled);

        // After turning both on again, both calls log their clip, in call order.
        Click(Panel + "setting/setting/toggle_music");
        Click(Panel + "setting/setting/toggle_voice");
        Host.Log.Clear();
        AudioManager.instance.PlayStartBgMusic();
        AudioManager.instance.PlayVoice("bullet");
        Assert.Equal(new[] { "sound main_interface_bgm", "sound bullet" }, Host.Log);
    }

    [Fact]
    public void AShortSoundAfterALoopingTrainSoundIsHeardOnce()
    {
        Play.ToStartMenu();
        AudioSource sound = Play.Get<AudioSource>("GameManager/Sound");
        // A looping train sound followed by a short sound: one second later the sound source is no
        // longer playing, so the loop does not carry over to the short sound.
        AudioManager.instance.PlayTrainSound("siren_sound");
        AudioManager.instance.PlayWrongButton();
        Host.Wait(1);
        Assert.False(sound.isPlaying);

        AudioManager.instance.PlayTrainSound("siren_sound");
        // The same holds when the music is stopped in between and a word sound follows.
        AudioManager.instance.StopMusic();
        AudioManager.instance.PlaywordSound("card");
        Host.Wait(1);
        Assert.False(sound.isPlaying);
    }

    [Fact]
    public void EachLanguageButtonSetsTheLanguageOfThePanelTheMenuAndTheVoice()
    {
        OpenSettings();
        // Reads the first element of "Language" in the UI language file; each language is a
        // property holding an array whose first element maps English keys to translated texts.
        JsonElement words = JsonDocument.Parse(File.ReadAllText(Path.Combine(Play.Root, "src/Assets/Resources/Language/UI_Language.json")))
            .RootElement.GetProperty("Language")[0];
        Transform menu = Play.Find("Canvas/startscene").transform;
        Click(Panel + "setting/setting/btn_chooselanguage");
        Assert.True(Play.Active(Panel + "setting/setting/chooseLanguage"));
        Click(Panel + "setting/setting/btn_chooselanguage");
        Assert.False(Play.Active(Panel + "setting/setting/chooseLanguage"));

        // button, language, its label, China, its font, voice folder
        foreach ((string button, string language, string label, bool china, string font, string voice) in new[]
        {
            ("Portuguese", "Portuguese", "Português", false, "English", "English"),
            ("French", "French", "Français", false, "English", "English"),
            ("Deutsch", "German", "Deutsch", false, "English", "English"),
            ("Spanish", "Spanish", "Español", false, "English", "English"),
            ("Russian", "Russian", "Русский", false, "Russian", "English"),
            ("Italian", "Italian", "Italiano", false, "English", "English"),
            ("Japanese", "Japanese", "日本語", false, "Japanese", "English"),
            ("SimplifiedChiese", "ChineseSimplified", "简体中文", true, "ChineseSimplified", "Chinese"),
            ("TraditionalChinese", "ChineseTraditional", "繁体中文", true, "ChineseTraditional", "Chinese"),
            ("Korean", "Korean", "한국어", false, "Korean", "English"),
            ("English", "English", "English", false, "English", "English"),
        })
        {
            Click(Panel + "setting/setting/btn_chooselanguage");
            Click(Panel + "setting/setting/chooseLanguage/Content/btn_" + button);
            // Traditional Chinese is checked against the Simplified Chinese texts of this file.
            JsonElement texts = words.GetProperty(language == "ChineseTraditional" ? "ChineseSimplified" : language)[0];
            string W(string key) { return texts.GetProperty(key).GetString(); }

            Assert.Equal(language, LanguageManager.instance.GetLanguageName());
            Assert.False(Play.Active(Panel + "setting/setting/chooseLanguage"));
            Assert.Equal(label, TextAt(Panel + "setting/setting/btn_chooselanguage/txt_chooselanguage"));
            Assert.Equal(W("Rate Us"), TextAt(Panel + "setting/setting/btn_evaluation/txt_evaluation"));
            Assert.Equal(W("Privacy Policy"), TextAt(Panel + "setting/setting/btn_privacypolicy/txt_privacypolicy"));
            Transform panel = GameSettingCon.instance.transform;
            Assert.Equal(W("Eyesight Protection"), panel.Find("setting/keepeye/txt_model").GetComponent<Text>().text);
            Assert.Equal(W("Are you a grown-up?"), panel.Find("number/txt_msg1").GetComponent<Text>().text);
            // Only one social group shows, china for the Chinese languages and other for the rest,
            // so the label is read from a button of the group that is active.
            Assert.Equal(W("Follow Us"), panel.Find("setting/social/" + (china ? "china/btn_youku" : "other/btn_twtter") + "/txt_attention").GetComponent<Text>().text);
            Assert.Equal(china, panel.Find("setting/social/china").gameObject.activeSelf);
            Assert.Equal(!china, panel.Find("setting/social/other").gameObject.activeSelf);

            Assert.Equal(font, panel.Find("setting/keepeye/txt_model").GetComponent<Text>().font.name);
            // The menu sign uses the sprite named after the chosen language.
            Assert.Equal(language, menu.Find("sign").GetComponent<Image>().sprite.name);
            Assert.Equal(W("Rate Us"), menu.Find("btn_evalute/txt_evalute").GetComponent<Text>().text);

            AudioManager.instance.PlayVoice("bullet");
            // Assert.Same needs the voice source to hold the very clip loaded from Audio/<voice
            // folder>/bullet.
            Assert.Same(Resources.Load<AudioClip>("Audio/" + voice + "/bullet"), Play.Get<AudioSource>("GameManager/Voice").clip);
        }
    }

    [Fact]
    public void TermsAndPolicyOpenAtOnceTheOtherLinksAfterTheAgeCheck()
    {
        OpenSettings();
        // Terms and privacy open at once, with no age gate in between.
        Click(Panel + "setting/setting/btn_serviceTerms");
        Click(Panel + "setting/setting/btn_privacypolicy");
        Assert.Contains("OpenURL http://www.gamestudio.example/ios/Terms_of_sevrice.html", Host.Log);
        Assert.Contains("OpenURL http://www.gamestudio.example/ios/Privacy_policy.html", Host.Log);

        // Each row holds the page to open, the button under it, and the log line it must produce,
        // or null when only the gate and the absence of other links and errors are checked.
        foreach ((string page, string button, string opened) in new[]
        {
            ("setting", "setting/btn_share", null),
            ("setting", "setting/btn_evaluation", "AnalyAdapter.rateus"),
            ("social", "other/btn_twtter", "OpenURL http://twitter.com/examplestudio"),
            ("social", "other/btn_insta", "OpenURL http://www.instagram.com/examplestudio/"),
            ("social", "other/btn_facebook", "OpenURL http://www.facebook.com/examplestudio"),
            ("social", "other/btn_youtube", "OpenURL https://www.youtube.com/channel/YOUTUBE_CHANNEL_ID"),
            ("china", "china/btn_youku", "OpenURL http://i.youku.com/examplestudio"),
            ("social", "china/btn_microblog", "OpenURL http://weibo.com/examplestudio"),
        })
        {
            // The "china" row first switches to Simplified Chinese so the china group shows; the
            // row after it keeps that language.
            if (page == "china")
            {
                Click(Panel + "setting/btn_setting");
                Click(Panel + "setting/setting/btn_chooselanguage");
                Click(Panel + "setting/setting/chooseLanguage/Content/btn_SimplifiedChiese");
            }
            Click(Panel + "setting/btn_" + (page == "setting" ? "setting" : "social"));
            Host.Log.Clear();
            // Buttons under the main page sit directly under setting/, the others under
            // setting/social/.
            Click(Panel + "setting/" + (page == "setting" ? "" : "social/") + button);
            // A gated button only brings up the keypad and plays the button sound.
            Assert.True(Play.Active(Panel + "number"));
            Assert.Equal(new[] { "sound button_sound" }, Host.Log);

            PassAgeCheck();
            Assert.False(Play.Active(Panel + "number"));
            if (opened != null) Assert.Contains(opened, Host.Log);
            // && binds tighter than ||, so this rejects any OpenURL line other than the expected
            // one, and any Exception or Error line.
            Assert.DoesNotContain(Host.Log, l => l.StartsWith("OpenURL") && l != opened || l.StartsWith("Exception") || l.StartsWith("Error"));
        }
    }

    [Fact]
    public void AFailedOrQuitAgeCheckOpensNothingAndTheLinkIsForgotten()
    {
        OpenSettings();
        Click(Panel + "setting/btn_social");
        Click(Panel + "setting/social/other/btn_twtter");
        // The current year means age 0, so the check fails, and quit then closes the whole panel.
        EnterYear(DateTime.Now.Year.ToString());
        Click(Panel + "number/btn_check");
        Click(Panel + "number/btn_quit");
        Assert.False(Play.Active(Panel.TrimEnd('/')));

        // Passing the gate again only shows the main page, and no OpenURL line appears in the log,
        // so the pending link was dropped.
        Click("Canvas/startscene/btn_setting");
        PassAgeCheck();
        Assert.True(Play.Active(Panel + "setting/setting"));
        Assert.DoesNotContain(Host.Log, l => l.StartsWith("OpenURL"));
    }

    [Fact]
    public void AboutAndExchangePagesOpenOverTheSettings()
    {
        // On Android with the "kefu" switch, the About button creates an AboutUs page as the last
        // child of Canvas, and its wechat button stays hidden.
        OpenSettings(RuntimePlatform.Android, "kefu");
        Click(Panel + "setting/setting/btn_about");
        Transform canvas = Play.Find("Canvas").transform;
        Assert.Equal("AboutUs", canvas.GetChild(canvas.childCount - 1).name);
        Assert.NotNull(Play.Get<UI_AboutUs>("Canvas/AboutUs"));
        Assert.False(Play.Active("Canvas/AboutUs/btn_wechat"));

        // Exchange likewise adds UI_Exchange as the last child of Canvas.
        Click(Panel + "setting/setting/btn_exchange");
        Assert.Equal("UI_Exchange", canvas.GetChild(canvas.childCount - 1).name);
        Assert.NotNull(Play.Get<UI_Exchange>("Canvas/UI_Exchange"));
    }

    /// <summary>
    /// Desktop with "kefu", and Android with only "wechat": About stays hidden in both cases, while
    /// Exchange shows.
    /// </summary>
    [Theory]
    [InlineData(RuntimePlatform.LinuxPlayer, "kefu")]
    [InlineData(RuntimePlatform.Android, "wechat")]
    public void AboutButtonShowsOnlyWithTheServiceSwitchOnAMobilePlatform(RuntimePlatform platform, string switchOn)
    {
        OpenSettings(platform, switchOn);
        Assert.False(Play.Active(Panel + "setting/setting/btn_about"));
        Assert.True(Play.Active(Panel + "setting/setting/btn_exchange"));
    }

    [Fact]
    public void BreakPageComesAfterThePlayingTimeAndGoesAfterTheBreak()
    {
        OpenSettings();
        Click(Panel + "setting/btn_keepeye");
        // Eyesight protection is on by default, and choosing 15 minutes turns off the 60-minute
        // toggle of the same group.
        Assert.True(Play.Get<Toggle>(Panel + "setting/keepeye/Model").isOn);
        Click(Panel + "setting/keepeye/choosetime/GameTime/15minutes");
        Assert.False(Play.Get<Toggle>(Panel + "setting/keepeye/choosetime/GameTime/60minutes").isOn);
        Click(Panel + "setting/btn_quit");

        // 15 minutes of play is 900 seconds, so the break page is absent at 895 s and present at
        // 901 s.
        Host.Wait(895);
        Assert.False(Play.Active("Canvas/RelaxPage"));
        Host.Wait(6);
        GameObject page = Play.Find("Canvas/RelaxPage");
        // The break page takes the size of the canvas.
        Assert.Equal(Play.Get<RectTransform>("Canvas").sizeDelta, page.GetComponent<RectTransform>().sizeDelta);
        Assert.Equal("Close Now", TextAt("Canvas/RelaxPage/btn_setting/txt_setting"));
        // The countdown reads 1:5x, so a break of about two minutes has just begun.
        Assert.Matches("^1:5[0-9]$", TextAt("Canvas/RelaxPage/bg_time/txt_time"));

        // After the 120-second break the page goes away and the play timer starts again, so the
        // next break shows between 895 and 901 seconds later.
        Host.Wait(120);
        Assert.False(Play.Active("Canvas/RelaxPage"));
        Host.Wait(895);
        Assert.False(Play.Active("Canvas/RelaxPage"));
        Host.Wait(6);
        Assert.True(Play.Active("Canvas/RelaxPage"));
    }

    [Fact]
    public void BreakPageShowsOnceAndGoesInASceneWhoseCanvasIsNotARoot()
    {
        OpenSettings();
        Click(Panel + "setting/btn_keepeye");
        Click(Panel + "setting/keepeye/choosetime/GameTime/15minutes");
        Click(Panel + "setting/btn_quit");
        // In the card-flip scene the canvas sits under Game, and exactly one break page must
        // appear under it and disappear after the break.
        Click("Canvas/startscene/btn_flipcard");
        Host.Wait(901);
        Assert.Single(Play.Find("Game/Canvas").GetComponentsInChildren<UI_relaxpage>());
        Assert.Matches("^1:5[0-9]$", TextAt("Game/Canvas/RelaxPage/bg_time/txt_time"));
        Host.Wait(120);
        Assert.False(Play.Active("Game/Canvas/RelaxPage"));
    }

    [Fact]
    public void BreakPageOpensTheKeepEyePageAndTurningTheModeOffRemovesIt()
    {
        OpenSettings();
        Click(Panel + "setting/btn_keepeye");
        Click(Panel + "setting/keepeye/choosetime/GameTime/15minutes");
        Click(Panel + "setting/keepeye/choosetime/RelaxTime/15minutes");
        Click(Panel + "setting/btn_quit");
        // The 15-minute break starts near 900 s; 285 s later about 900 − 285 = 615 s remain, shown
        // as 10:15, so the text matches 10:1x.
        Host.Wait(900 + 285);
        Assert.Matches("^10:1[0-9]$", TextAt("Canvas/RelaxPage/bg_time/txt_time"));

        // The break page's button goes through the age gate straight to the keepeye page.
        Click("Canvas/RelaxPage/btn_setting");
        Assert.True(Play.Active(Panel + "number"));
        PassAgeCheck();
        Assert.True(Play.Active(Panel + "setting/keepeye"));
        Assert.False(Play.Active(Panel + "setting/setting"));

        // Turning the mode off removes the break page within half a second, hides the time choices
        // and reports the mode off; no break follows in the next 1000 s.
        Click(Panel + "setting/keepeye/Model");
        Host.Wait(0.5f);
        Assert.False(Play.Active("Canvas/RelaxPage"));
        Assert.False(Play.Active(Panel + "setting/keepeye/choosetime"));
        Assert.False(GameManager.instance.GetisOpneKeepEyeMode());
        Host.Wait(1000);
        Assert.False(Play.Active("Canvas/RelaxPage"));

        // Turning it on again resets the choices to 60 minutes of play and 2 minutes of break, not
        // the 15 and 15 chosen earlier.
        Click(Panel + "setting/keepeye/Model");
        Host.Wait(0.5f);
        Assert.True(GameManager.instance.GetisOpneKeepEyeMode());
        string[] on = Play.Find(Panel + "setting/keepeye/choosetime").GetComponentsInChildren<Toggle>().Where(t => t.isOn).Select(t => t.transform.parent.name + "/" + t.name).ToArray();
        Assert.Equal(new[] { "GameTime/60minutes", "RelaxTime/2minutes" }, on);
    }
}
