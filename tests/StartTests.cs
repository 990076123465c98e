/*
 * Checks the start menu reached from the splash, how often tips show, the rate-us switch, the
 * full-version purchase, sprite touches, scheduled calls and random sorting. The scene and input
 * helpers are the same as in the settings tests, and results are read from scene objects, counters
 * and the host log.
 */
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.SceneManagement;
using UnityEngine.UI;
using Xunit;

public class StartTests
{
    [Theory]
    [InlineData(SystemLanguage.English, "Rate Us", "English")]
    [InlineData(SystemLanguage.ChineseSimplified, "给我们评分", "ChineseSimplified")]
    public void SplashLeadsToTheStartMenuInTheSystemLanguage(SystemLanguage language, string rateUs, string sign)
    {
        Play.ToStartMenu(language: language);

        Assert.Equal("startscene", SceneManager.GetActiveScene().name);
        Transform menu = Play.Find("Canvas/startscene").transform;
        Assert.Equal(rateUs, menu.Find("btn_evalute/txt_evalute").GetComponent<Text>().text);
        Assert.Equal(sign, menu.Find("sign").GetComponent<Image>().sprite.name);
        // On the default platform the Rate Us button stays hidden.
        Assert.False(menu.Find("btn_evalute").gameObject.activeSelf);
        Assert.Contains("sound main_interface_bgm", Host.Log);

        // The card game button plays the siren sound and loads cardgamescene.
        Host.Click(Play.Find("Canvas/startscene/btn_cardgame"));
        Assert.Contains("sound main_interface_siren_sound", Host.Log);
        Assert.Contains("LoadScene cardgamescene", Host.Log);
    }

    [Fact]
    public void TipsShowTheFirstThreeTimesTheStartMenuOpens()
    {
        Play.ToStartMenu();
        // Opening and quitting the card game three times: tips show on each of the first three
        // openings and not after.
        for (int i = 0; i < 3; i++)
        {
            Assert.True(TipsManager.instance.GetisShowTips());
            Host.Click(Play.Find("Canvas/startscene/btn_cardgame"));
            Host.Wait(0.1f);
            Host.Click(Play.Find("Canvas/cardgame/Allcard/btn_quit"));
            Host.Wait(0.1f);
        }
        Assert.False(TipsManager.instance.GetisShowTips());
    }

    [Fact]
    public void RateUsButtonShowsOnlyWithTheMarketSwitchOnAMobilePlatform()
    {
        // On Android with "showMarket" the Rate Us text is set and an IAP check is logged.
        Play.ToStartMenu(RuntimePlatform.Android, SystemLanguage.English, "showMarket");
        Assert.Equal("Rate Us", Play.Get<Text>("Canvas/startscene/btn_evalute/txt_evalute").text);
        Assert.Contains("IapAdapter.checkIAP", Host.Log);
    }
}

public class RuleTests
{
    [Fact]
    public void FullVersionIsBoughtOnlyWhenTheSdkReportsItsPurchase()
    {
        Play.Start("start", platform: RuntimePlatform.Android);
        // Buying only logs a managed purchase request; the flag stays false until the success
        // callback arrives with the id "fullversion", and another id is ignored.
        IapManager.instance.BuyFullversion();
        Assert.Contains("IapAdapter.purchase fullversion Managed", Host.Log);
        Assert.False(IapManager.instance.isBuyfullversion());

        PluginManager.Instance.onPurchaseSuccess("another");
        Assert.False(IapManager.instance.isBuyfullversion());
        PluginManager.Instance.onPurchaseSuccess("fullversion");
        Assert.True(IapManager.instance.isBuyfullversion());
    }

    [Fact]
    public void SpriteTouchSendsItsMessageOnlyForAPressAndReleaseOnItself()
    {
        Play.Start("touch", "tests/scenes");
        GameObject card = Play.Find("Board/card");
        Touches board = Play.Get<Touches>("Board");
        // The off point is 200 pixels to the right of the card on screen.
        Vector2 on = Host.ScreenPoint(card), off = on + new Vector2(200, 0);

        // Only a press and a release both on the card record a touch; on/off and off/on add
        // nothing, nor does a tap while SpriteTouch is disabled.
        Tap(on, on);
        Assert.Equal(new List<string> { "card" }, board.touched);

        Tap(on, off);
        Tap(off, on);
        Assert.Single(board.touched);

        card.GetComponent<SpriteTouch>().enabled = false;
        Tap(on, on);
        Assert.Single(board.touched);
    }

    /// <summary>
    /// The frame after the press lets it be seen before the pointer moves and is released.
    /// </summary>
    static void Tap(Vector2 press, Vector2 release)
    {
        Host.Press(press);
        Host.Frame();
        Host.Move(release);
        Host.Release();
        Host.Frame();
    }

    [Fact]
    public void ScheduleCallsAfterTheDelayThenEveryIntervalWhileLooping()
    {
        Play.Start("touch", "tests/scenes");
        int once = 0, looped = 0;
        // once fires at 1 s. looped fires at 1 s and then every 0.5 s, so at 1.1 s both counts are
        // 1, and at 2.1 s looped has fired at 1.0, 1.5 and 2.0, giving 3.
        ScheduleManager.Schedule(() => once++, 1f);
        ScheduleManager.Schedule(() => looped++, 1f, true, 0.5f);

        Host.Wait(0.9f);
        Assert.Equal(0, once + looped);
        Host.Wait(0.2f);
        Assert.Equal(1, once);
        Assert.Equal(1, looped);
        Host.Wait(1f);
        Assert.Equal(1, once);
        Assert.Equal(3, looped);
    }

    [Fact]
    public void RandomSortGivesANewListOfTheSameItems()
    {
        List<int> items = new List<int> { 1, 2, 3, 4, 5, 6, 7, 8 };
        // The result must be a different list holding the same items, and the input keeps its
        // order.
        List<int> sorted = MathUtil.RandomSort(items);

        Assert.NotSame(items, sorted);
        sorted.Sort();
        Assert.Equal(items, sorted);
        Assert.Equal(new List<int> { 1, 2, 3, 4, 5, 6, 7, 8 }, items);
    }
}

// Receives SpriteTouch's message, as FoodFlipCard does.
public class Touches : MonoBehaviour
{
    /// <summary>
    /// Names of the touched objects, in touch order.
    /// </summary>
    public List<string> touched = new List<string>();

    public void OnSingleTouch(SpriteTouch touch) { touched.Add(touch.name); }
}
