/*
 * Each test restarts the game through Play.ToStartMenu with a chosen platform, language and set of
 * SDK switches. It clicks buttons by scene path and checks which objects are active and which
 * adapter, sound, hint and scene-load lines reached Host.Log. Age checks are passed by typing a
 * birth year taken from the current year, so the tested ages hold on any date. Purchases are
 * completed by calling PluginManager.Instance.onPurchaseSuccess directly, as the billing result
 * would.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using UnityEngine;
using UnityEngine.SceneManagement;
using UnityEngine.UI;
using Xunit;

// The shop and the full version, rate us, about, exchange, ad tip, more games, the puzzle
// selection and the SDK calls, played from the start menu as a person would.
public class PagesTests
{
    /// <summary>
    /// Menu ends in a slash so child names can be appended directly. MoreList builds on it.
    /// </summary>
    const string Menu = "Canvas/startscene/";
    const string Shop = "Canvas/UI_shop(Clone)/";
    const string Gate = "Canvas/ParentalGate(Clone)/number/";
    const string MoreList = Menu + "morebtn/more/Rect/Content/";


    /// <summary>
    /// Counts exact matches, so tests can check a call happened once, or did not happen again,
    /// rather than only that it happened.
    /// </summary>
    static int Count(string line) { return Host.Log.Count(l => l == line); }

    // Types a year on an age-check keypad (number/btn_0..9) and checks it.
    static void EnterYear(string keypad, int year)
    {
        // year.ToString() gives the plain digits, each one pressing the keypad button named btn_
        // plus that digit.
        foreach (char digit in year.ToString()) Host.Click(Play.Find(keypad + "btn_" + digit));
        Host.Click(Play.Find(keypad + "btn_check"));
    }

    /// <summary>
    /// For an age of 30 this gives the current year minus 30. Only the year is involved, never
    /// month or day.
    /// </summary>
    static int BornAt(int age) { return DateTime.Now.Year - age; }

    static void OpenShopAndBuy()
    {
        Host.Click(Play.Find(Menu + "lock"));
        Host.Click(Play.Find(Shop + "btn_buy"));
    }

    // Settings from the start menu, past their age check.
    static Transform OpenSettings()
    {
        Host.Click(Play.Find(Menu + "btn_setting"));
        EnterYear("Canvas/GameSetting/number/", BornAt(40));
        return Play.Find("Canvas/GameSetting/setting/setting").transform;
    }

    [Fact]
    public void TheLockOpensTheShopWhoseAgeCheckedBuyAsksBillingAndOnlyAReportedPurchaseRemovesTheLock()
    {
        // Android together with the pay_estimate switch makes billing available. The Linux test
        // below shows the switch alone is not enough.
        Play.ToStartMenu(RuntimePlatform.Android, SystemLanguage.English, "pay_estimate");
        Host.Click(Play.Find(Menu + "lock"));
        // Quitting and reopening shows the shop can be closed and opened again before buying.
        Host.Click(Play.Find(Shop + "btn_quit"));
        Host.Frame();
        OpenShopAndBuy();
        // Buy shows the ad tip and opens the age gate, with the shop's message line hidden.
        Assert.Contains("AdAdapter.showAdTip", Host.Log);
        Assert.False(Play.Find("Canvas/UI_shop(Clone)").transform.Find("txt_msg").gameObject.activeSelf);
        Assert.Equal("Are you a grown-up?", Play.Get<Text>(Gate + "txt_msg1").text);

        // Passing the gate sends the purchase request and closes the gate. The shop and lock stay
        // until the purchase is reported back.
        EnterYear(Gate, BornAt(30));
        Host.Frame();
        Assert.Contains("IapAdapter.purchase fullversion Managed", Host.Log);
        Assert.False(Play.Active("Canvas/ParentalGate(Clone)"));
        Assert.True(Play.Active("Canvas/UI_shop(Clone)"));
        Assert.True(Play.Active(Menu + "lock"));

        // One reported success logs payProp exactly once and removes both the shop and the lock.
        PluginManager.Instance.onPurchaseSuccess("fullversion");
        Host.Frame();
        Assert.Equal(1, Count("AnalyAdapter.payProp fullversion"));
        Assert.False(Play.Active("Canvas/UI_shop(Clone)"));
        Assert.False(Play.Active(Menu + "lock"));

        // The lock is inactive, and GameObject.Find only sees active objects, so it is reached
        // through its parent with Transform.Find. Staying hidden after the reload shows the
        // purchase was kept.
        SceneManager.LoadScene("startscene");
        Host.Frame();
        Assert.False(Play.Find(Menu.TrimEnd('/')).transform.Find("lock").gameObject.activeSelf);
    }

    [Fact]
    public void WithoutBillingBuyOnlyHintsAndTheMenuCallsNoSdk()
    {
        // On LinuxPlayer, buy only logs a hint, even with the switch on. No gate opens, and the
        // menu logs no adapter call at all.
        Play.ToStartMenu(RuntimePlatform.LinuxPlayer, SystemLanguage.English, "pay_estimate");
        OpenShopAndBuy();
        Assert.Contains("hint 该计费暂不可用", Host.Log);
        Assert.False(Play.Active("Canvas/ParentalGate(Clone)"));

        Host.Click(Play.Find(Shop + "btn_quit"));
        Assert.False(Play.Active("Canvas/UI_shop(Clone)"));
        Assert.True(Play.Active(Menu + "lock"));
        Assert.DoesNotContain(Host.Log, l => l.StartsWith("AdAdapter.") || l.StartsWith("IapAdapter.") || l.StartsWith("AnalyAdapter."));
    }

    [Fact]
    public void TheAgeCheckTakesFourDigitsPassesAges16To100AndItsQuitClosesIt()
    {
        Play.ToStartMenu(RuntimePlatform.Android, SystemLanguage.English, "pay_estimate");
        const string purchase = "IapAdapter.purchase fullversion Managed";
        OpenShopAndBuy();
        // Five digits are typed, but the field keeps only the first four. Each delete removes the
        // last digit, so the four deletes empty it.
        foreach (char digit in "20101") Host.Click(Play.Find(Gate + "btn_" + digit));
        Assert.Equal("2010", Play.Get<Text>(Gate + "txt_date").text);
        Host.Click(Play.Find(Gate + "btn_delete"));
        Assert.Equal("201", Play.Get<Text>(Gate + "txt_date").text);
        Host.Click(Play.Find(Gate + "btn_delete"));
        Host.Click(Play.Find(Gate + "btn_delete"));
        Host.Click(Play.Find(Gate + "btn_delete"));

        // Ages 15 and 101 are rejected with the wrong sound and a cleared field. 16 and 100 each
        // send one request, so both ends of 16 to 100 are accepted.
        foreach (int age in new[] { 15, 101 })
        {
            Host.Log.Clear();
            EnterYear(Gate, BornAt(age));
            Assert.Contains("sound wrong", Host.Log);
            Assert.Equal("", Play.Get<Text>(Gate + "txt_date").text);
        }
        Assert.Equal(0, Count(purchase));

        EnterYear(Gate, BornAt(16));
        Assert.Equal(1, Count(purchase));
        Host.Click(Play.Find(Shop + "btn_buy"));
        EnterYear(Gate, BornAt(100));
        Assert.Equal(2, Count(purchase));

        // The gate's quit returns to the shop without a request. Requests alone never mark the
        // full version as bought.
        Host.Click(Play.Find(Shop + "btn_buy"));
        Host.Click(Play.Find(Gate + "btn_quit"));
        Assert.False(Play.Active("Canvas/ParentalGate(Clone)"));
        Assert.True(Play.Active("Canvas/UI_shop(Clone)"));
        Assert.Equal(2, Count(purchase));
        Assert.False(IapManager.instance.isBuyfullversion());
    }

    [Fact]
    public void RateUsYesAsksTheSdkToRateAndQuitOnlyCloses()
    {
        // The showMarket switch enables the rate page.
        Play.ToStartMenu(RuntimePlatform.Android, SystemLanguage.English, "showMarket");
        Host.Click(Play.Find(Menu + "btn_evalute"));
        Host.Click(Play.Find("Canvas/Evalute/btn_yes"));
        // Only yes reaches the SDK; quit closes the page without a second rateus call.
        Assert.Equal(1, Count("AnalyAdapter.rateus"));
        Assert.False(Play.Active("Canvas/Evalute"));

        Host.Click(Play.Find(Menu + "btn_evalute"));
        Host.Click(Play.Find("Canvas/Evalute/btn_quit"));
        Assert.Equal(1, Count("AnalyAdapter.rateus"));
        Assert.False(Play.Active("Canvas/Evalute"));
    }

    [Fact]
    public void AboutCopiesTheStudiosIdShowsWeChatAndCallsThePhone()
    {
        // The kefu and wechat switches make the About page's contact buttons work. OpenSettings
        // passes the settings age check first.
        Play.ToStartMenu(RuntimePlatform.Android, SystemLanguage.English, "kefu", "wechat");
        Host.Click(OpenSettings().Find("btn_about").gameObject);
        // The wechat button copies the id to the clipboard and opens the bg1 panel. That panel's
        // confirm opens the app and its close hides only the panel.
        Host.Click(Play.Find("Canvas/AboutUs/btn_wechat"));
        Assert.Contains("IapAdapter.CopyToClip LorroFen-Game", Host.Log);
        Assert.True(Play.Active("Canvas/AboutUs/bg1"));
        Host.Click(Play.Find("Canvas/AboutUs/bg1/btn_confirm"));
        Assert.Contains("IapAdapter.GoWechat", Host.Log);
        Host.Click(Play.Find("Canvas/AboutUs/bg1/btn_close"));
        Assert.False(Play.Active("Canvas/AboutUs/bg1"));

        Host.Click(Play.Find("Canvas/AboutUs/btn_phone"));
        Assert.Contains("OpenURL tel://0000-00000000", Host.Log);
        Host.Click(Play.Find("Canvas/AboutUs/btn_quit"));
        Assert.False(Play.Active("Canvas/AboutUs"));
    }

    [Fact]
    public void ExchangeHandsTheTypedCodeToTheSdk()
    {
        Play.ToStartMenu(RuntimePlatform.Android);
        Host.Click(OpenSettings().Find("btn_exchange").gameObject);
        // The code is written straight into the InputField. Confirm hands that exact text to
        // UseRedemptionCode.
        Play.Get<InputField>("Canvas/UI_Exchange/InputField").text = "KOALA42";
        Host.Click(Play.Find("Canvas/UI_Exchange/btn_confirm"));
        Assert.Contains("IapAdapter.UseRedemptionCode KOALA42", Host.Log);
        Host.Click(Play.Find("Canvas/UI_Exchange/btn_quit"));
        Assert.False(Play.Active("Canvas/UI_Exchange"));
    }

    [Fact]
    public void AdTipShowsAndQuitClosesIt()
    {
        Play.ToStartMenu();
        // Opened directly through UIManager under Canvas, not from a menu button. Quit plays the
        // button sound and removes the page.
        UIManager.instance.ShowADPage(Play.Find("Canvas").transform);
        Host.Click(Play.Find("Canvas/ADTip/btn_quit"));
        Assert.Contains("sound button_sound", Host.Log);
        Assert.False(Play.Active("Canvas/ADTip"));
    }

    [Fact]
    public void MoreGamesTurnsItsPictureEvery3sAndOpensAGamesStorePageAfterTheAgeCheck()
    {
        Play.ToStartMenu();
        Image more = Play.Get<Image>(Menu + "morebtn/btn_more");
        List<string> pictures = new List<string>();
        List<int> frames = new List<int>();
        // The sprite may still be null, hence the null-conditional. The loop records only frames
        // where the picture changes, until it has 16 changes.
        string last = more.sprite?.name;
        while (pictures.Count < 16)
        {
            Host.Frame();
            if (more.sprite?.name == last) continue;
            last = more.sprite.name;
            pictures.Add(last);
            frames.Add(Time.frameCount);
        }
        // Range(2, 14) gives 2 to 15, then 1 and 2 follow. The pictures cycle through 15 sprites
        // and wrap from 15 back to 1.
        Assert.Equal(Enumerable.Range(2, 14).Concat(new[] { 1, 2 }).Select(n => n.ToString()), pictures);
        // Zipping the frames with themselves shifted by one gives the gaps between changes. 90 to
        // 92 frames is about 3 s at the host's frame rate.
        Assert.All(frames.Skip(1).Zip(frames, (b, a) => b - a), n => Assert.InRange(n, 90, 92));

        Host.Click(more.gameObject);
        Assert.True(Play.Active(MoreList + "English"));
        Assert.False(Play.Active(MoreList + "Chinese"));
        // Game 5 opens only after the confirm age check: age 8 is rejected, and age 40 opens its
        // store link and closes the confirm.
        Host.Click(Play.Find(MoreList + "Allbtn/btn_5"));
        EnterYear("Canvas/UI_confirm/number/", BornAt(8));
        Assert.Contains("sound wrong", Host.Log);
        EnterYear("Canvas/UI_confirm/number/", BornAt(40));
        Assert.Contains("OpenURL https://itunes.apple.com/cn/app/idAPP_ID_5?mt=8", Host.Log);
        Assert.False(Play.Active("Canvas/UI_confirm"));

        // Button 13 closes the more list without showing the confirm page.
        Host.Click(Play.Find(MoreList + "Allbtn/btn_13"));
        Assert.False(Play.Active(Menu + "morebtn/more"));
        Assert.False(Play.Active("Canvas/UI_confirm"));
        Host.Click(more.gameObject);
        Host.Click(Play.Find(Menu + "morebtn/more/btn_quit"));
        Assert.False(Play.Active(Menu + "morebtn/more"));
    }

    [Fact]
    public void MoreGamesListsTheChineseGamesInChinese()
    {
        // With ChineseSimplified, the more list shows its Chinese group and hides the English one.
        Play.ToStartMenu(language: SystemLanguage.ChineseSimplified);
        Host.Click(Play.Find(Menu + "morebtn/btn_more"));
        Assert.True(Play.Active(MoreList + "Chinese"));
        Assert.False(Play.Active(MoreList + "English"));
    }

    [Fact]
    public void APuzzleButtonStoresItsPuzzleAndAsksForThePuzzleSceneAndBackReturns()
    {
        Play.ToStartMenu();
        Host.Click(Play.Find(Menu + "btn_puzzlegame"));
        Host.Frame();
        Assert.Equal("PuzzleSelect", SceneManager.GetActiveScene().name);
        Assert.Contains("sound puzzle_game_bgm", Host.Log);

        // The click stores the puzzle name and logs the load request. The active scene is still
        // PuzzleSelect right after, so the check covers only the request.
        Host.Click(Play.Find("Canvas/PuzzleSelect/steamtrain"));
        Assert.Equal("steamtrain", GameData.instance.puzzleName);
        Assert.Contains("LoadScene PuzzleTrain", Host.Log);
        Assert.Equal("PuzzleSelect", SceneManager.GetActiveScene().name);

        Host.Click(Play.Find("Canvas/PuzzleSelect/btn_back"));
        Assert.Equal("startscene", SceneManager.GetActiveScene().name);
    }

    [Fact]
    public void OnAMobilePlatformTheStartMenuShowsItsAdsAndChecksPurchases()
    {
        Play.ToStartMenu(RuntimePlatform.IPhonePlayer);
        // On IPhonePlayer, reaching the start menu alone logs each of these ad and purchase-check
        // calls.
        foreach (string call in new[] { "AdAdapter.showInterstitial home", "AdAdapter.setNativeAdSize 568,320",
            "AdAdapter.showBanner BOTTOM_MIDDLE main", "PluginManager.ShowNativeIconAd True", "IapAdapter.checkIAP" })
        {
            Assert.Contains(call, Host.Log);
        }
    }

    [Theory]
    [InlineData("btn_cardgame", "level_1", "cardgamescene")]
    [InlineData("btn_flipcard", "level_2", "FlipCard")]
    [InlineData("btn_puzzlegame", "level_3", "PuzzleSelect")]
    [InlineData("btn_colorgame", "level_4", "DrawSelect")]
    public void OnAMobilePlatformAMenuButtonStartsItsLevel(string button, string level, string scene)
    {
        Play.ToStartMenu(RuntimePlatform.Android);
        Host.Click(Play.Find(Menu + button));
        Assert.Contains("LoadScene " + scene, Host.Log);
        Assert.Contains("AnalyAdapter.startLevel " + level, Host.Log);
    }

    [Fact]
    public void OnAMobilePlatformTheCardGameShowsItsInterstitialAndTheNativeLoadingAd()
    {
        Play.ToStartMenu(RuntimePlatform.Android);
        Host.Click(Play.Find(Menu + "btn_cardgame"));
        Host.Frame();
        Assert.Contains("AdAdapter.showInterstitial main", Host.Log);

        // The subway card shows the native loading ad with these numbers, and it is hidden again
        // after 3.1 s.
        Host.Click(Play.Find("Canvas/cardgame/Allcard/subway"));
        Assert.Contains("AdAdapter.showNativeAd2 loading 284,160,568,320", Host.Log);
        Host.Wait(3.1f);
        Assert.Contains("AdAdapter.hideNativeAd", Host.Log);
    }
}
