/*
 * Checks the counting and time rules of the tip, level and rating code through their public calls.
 * Counters are tested by calling repeatedly and comparing the whole sequence of results. Time
 * rules are driven by writing earlier timestamps into PlayerPrefs before a new instance or call
 * reads them.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using UnityEngine;
using Xunit;

// The rule classes by their public calls. GameData is one instance for the whole run; TipsManager and
// LevelManager are taken new, so that what earlier tests used up does not count.
public class RuleClassTests
{
    [Fact]
    public void CountedTipsShowThreeTimesOneTimeTipsOnceAndTheSwitchTurnsTipsOff()
    {
        TipsManager tips = new TipsManager();
        List<Func<bool>> counted = new List<Func<bool>> { tips.GetStickergameTip, tips.GetcolorgameTip, tips.GetcardgameTip,
            tips.GetdrivegameTip, tips.GetsnowgameTip, tips.GettransportgameTip, tips.GetcolorPullgameTip, tips.GetstickerPullgameTip,
            tips.GetTraingameTip };
        // Reflection collects the one-time tips by name: every public method starting with
        // Getlevel, plus GetmainTip. Each is bound as a delegate to this same instance.
        List<Func<bool>> once = typeof(TipsManager).GetMethods()
            .Where(m => m.Name.StartsWith("Getlevel") || m.Name == "GetmainTip")
            .Select(m => (Func<bool>)m.CreateDelegate(typeof(Func<bool>), tips)).ToList();

        Assert.Equal(27, once.Count);
        // Each counted tip answers true three times and then false. Each one-time tip answers true
        // once.
        foreach (Func<bool> tip in counted) Assert.Equal(new[] { true, true, true, false, false }, Enumerable.Range(0, 5).Select(i => tip()));
        foreach (Func<bool> tip in once) Assert.Equal(new[] { true, false, false }, Enumerable.Range(0, 3).Select(i => tip()));

        Assert.True(tips.GetisShowTips());
        tips.SetisShowTips(false);
        Assert.False(tips.GetisShowTips());
        tips.SetisShowTips(true);
        Assert.True(tips.GetisShowTips());
    }

    [Fact]
    public void EveryThirdGameOfEachKindShowsAnAd()
    {
        LevelManager levels = new LevelManager();
        List<bool> card = new List<bool>(), puzzle = new List<bool>(), color = new List<bool>();
        for (int i = 0; i < 6; i++)
        {
            card.Add(levels.isShowcardGameAD());
            // Puzzle is asked only when i is even, so three times. Every kind shows its ad on its
            // own third call, so each kind keeps its own counter.
            if (i % 2 == 0) puzzle.Add(levels.isShowpuzzleGameAD());
            color.Add(levels.isShowcolorGameAD());
        }
        Assert.Equal(new[] { false, false, true, false, false, true }, card);
        Assert.Equal(new[] { false, false, true }, puzzle);
        Assert.Equal(new[] { false, false, true, false, false, true }, color);
    }

    [Fact]
    public void AStickerUnlockedStaysUnlockedForADayAndInitializedReadsTheSavedTimes()
    {
        // The touch test scene gives a fresh host and PlayerPrefs before the sticker times are
        // written.
        Play.Start("touch", "tests/scenes");
        LevelManager levels = new LevelManager();
        Assert.False(levels.isStickerLock("Toy_6"));
        Assert.False(levels.GetSticker("Toy_6"));

        levels.Setcurrentsticker("Toy_6");
        levels.SetStickerUnlock();
        Assert.True(levels.isStickerLock("Toy_6"));
        Assert.True(levels.GetSticker("Toy_6"));
        Assert.False(levels.isStickerLock("Food_1"));

        // Food_1 was unlocked 25 hours ago and Dinosaur_8 23 hours ago. A new LevelManager knows
        // nothing of Toy_6 until initialized() reads the saved times; only unlocks under 24 hours
        // old then count.
        PlayerPrefs.SetString("Food_1", DateTime.Now.AddHours(-25).ToString());
        PlayerPrefs.SetString("Dinosaur_8", DateTime.Now.AddHours(-23).ToString());
        LevelManager later = new LevelManager();
        Assert.False(later.GetSticker("Toy_6"));
        later.initialized();
        Assert.True(later.GetSticker("Toy_6"));
        Assert.True(later.GetSticker("Dinosaur_8"));
        Assert.False(later.GetSticker("Food_1"));
        Assert.True(later.isStickerLock("Dinosaur_8"));
        Assert.False(later.isStickerLock("Food_1"));
        Assert.True(later.GetSticker("Planet_1"));
        Assert.False(later.isStickerLock("Planet_1"));
    }

    /// <summary>
    /// Each shown prompt adds one Evalute child under Canvas, so the count tells how many times it
    /// appeared.
    /// </summary>
    static int Shown() { return GameObject.Find("Canvas").transform.Cast<Transform>().Count(t => t.name == "Evalute"); }

    static void Games(int n)
    {
        for (int i = 0; i < n; i++) GameData.instance.SetGameTime();
    }

    [Fact]
    public void TheRatePromptShowsWithTheMarketSwitchAfterMoreThanFourGamesOnceADay()
    {
        // The showMarket switch on Android allows the prompt. Five games is more than four, so it
        // shows and the time is saved within the minute.
        Play.Start("components", platform: RuntimePlatform.Android, switches: "showMarket");
        Games(5);
        GameData.instance.isShowEvalute();
        Assert.Equal(1, Shown());
        Assert.True(Math.Abs((Convert.ToDateTime(PlayerPrefs.GetString("EvaluteTime")) - DateTime.Now).TotalMinutes) < 1);

        // Backdating by two days lifts the daily limit. Four more games are not enough, the fifth
        // shows the prompt, and five further games do not, because the time was just saved again.
        PlayerPrefs.SetString("EvaluteTime", DateTime.Now.AddDays(-2).ToString("yyyy/MM/dd HH:mm:ss"));
        Games(4);
        GameData.instance.isShowEvalute();
        Assert.Equal(1, Shown());
        Games(1);
        GameData.instance.isShowEvalute();
        Assert.Equal(2, Shown());
        Games(5);
        GameData.instance.isShowEvalute();
        Assert.Equal(2, Shown());

        GameData.instance.SetEvaluteEnd();
        Assert.Equal(1, PlayerPrefs.GetInt("isEvalute"));

        // A restart without the switch keeps the prompt hidden even after five games.
        Play.Start("components", platform: RuntimePlatform.Android);
        Games(5);
        GameData.instance.isShowEvalute();
        Assert.Equal(0, Shown());
    }

    [Fact]
    public void TheInterstitialShowsOnEverySecondExit()
    {
        Play.Start("components", platform: RuntimePlatform.Android);
        Func<int> ads = () => Host.Log.Count(l => l == "AdAdapter.showInterstitial main");
        while (ads() == 0) GameData.instance.GetisShowAd();

        List<int> seen = new List<int>();
        for (int i = 0; i < 4; i++)
        {
            GameData.instance.GetisShowAd();
            seen.Add(ads());
        }
        Assert.Equal(new[] { 1, 2, 2, 3 }, seen);
    }
}
