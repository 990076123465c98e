/*
 * Drives the memory card game through its start-menu button and taps on card screen points. It
 * checks the board, the train, sounds and scene loads, which show up as lines in Host.Log.
 * ToFlipCard sets the sort name and hint counter before entering the game and returns the board.
 * Cards lists that board's card transforms, and the tests pick pairs from them by name. Every test
 * restarts from the start menu, so no scene state carries over between tests.
 */
using System.Collections.Generic;
using System.Linq;
using UnityEngine;
using UnityEngine.EventSystems;
using UnityEngine.SceneManagement;
using UnityEngine.UI;
using Xunit;

public class FlipCardTests
{
    // From the start menu into the memory game on the first sort, once the train has driven in.
    static Transform ToFlipCard(int hintTimes = 0, float wait = 3.5f)
    {
        // GameData.instance lives for the whole run, so this value survives the host reset inside
        // ToStartMenu that follows.
        GameData.instance.flipCardSortName = "toycar";
        Play.ToStartMenu();
        // Set after the start menu has loaded and before the game opens. The default 0 plays as a
        // player who has not yet used up the shaking hint.
        PlayerPrefs.SetInt("HintFlipCardTimes", hintTimes);
        Host.Click(Play.Find("Canvas/startscene/btn_flipcard"));
        Host.Wait(wait);
        // The board is the only child of boxRoot; the card-number test asserts this with
        // Assert.Single.
        return Play.Find("Game/boxRoot").transform.GetChild(0);
    }

    static List<Transform> Cards(Transform board)
    {
        // Enumerating a Transform yields its direct children, inactive ones included. Each card is
        // named after its picture, so grouping by name yields the pairs.
        return board.Find("FoodFlipCardFrame").Cast<Transform>().ToList();
    }

    static void Tap(Transform card) { Play.Tap(Host.ScreenPoint(card.gameObject)); }

    static void MatchEveryPair(float wait)
    {
        // Each group holds the two cards of one picture, so First and Last are a matching pair. On
        // the 2x2 board that makes two matches. The wait after each pair lets the match play out
        // before the next taps.
        foreach (IGrouping<string, Transform> pair in Cards(ToFlipCard()).GroupBy(c => c.name).ToList())
        {
            Tap(pair.First());
            Tap(pair.Last());
            Host.Wait(wait);
        }
    }

    /// <summary>
    /// The back sprite tells the card's face: "smallcard2" while face down and "smallcard1" once
    /// tapped open.
    /// </summary>
    static string Back(Transform card) { return card.Find("brand").GetComponent<SpriteRenderer>().sprite.name; }

    [Fact]
    public void TheBoardDealsPairsFaceDownAndAMatchGoesIntoTheTrainsMouth()
    {
        Transform board = ToFlipCard();
        List<Transform> cards = Cards(board);
        // Train2x2 is the train belonging to the 2x2 board. Its x position of 0 after the 3.5 s
        // wait shows it has driven in.
        Transform train = Play.Find("Game/pathway/TrainPrefab/Train2x2").transform;

        Assert.Equal("FoodFlipCard2x2(Clone)", board.name);
        Assert.Equal(4, cards.Count(c => c.gameObject.activeSelf && Back(c) == "smallcard2"));
        Assert.All(cards.GroupBy(c => c.name), pair => Assert.Equal(2, pair.Count()));
        Assert.All(cards, c => Assert.Equal(c.name, c.Find("icon").GetComponent<SpriteRenderer>().sprite.name));
        Assert.Equal(new Vector2(0.16f, 0.16f), cards[0].GetComponent<BoxCollider2D>().size);
        Assert.Equal(0, train.localPosition.x, 3);
        Assert.Contains("sound card_out", Host.Log);

        // Each name occurs exactly twice, so Last with the same name is always the other card of
        // the pair and never first itself.
        Transform first = cards[0], second = cards.Last(c => c.name == first.name);
        Tap(first);
        Host.Wait(0.5f);
        Assert.Equal("smallcard1", Back(first));
        Tap(second);
        Host.Wait(1.5f);

        Assert.Contains("sound right2", Host.Log);
        Assert.Contains("sound " + first.name, Host.Log);
        Assert.False(first.gameObject.activeSelf || second.gameObject.activeSelf);
        // The matched picture appears on the train, in a child named after the card, using the
        // sprite with the "_2" suffix.
        Assert.Equal(first.name + "_2", train.Find(first.name).GetComponent<SpriteRenderer>().sprite.name);
        Assert.NotNull(GameObject.Find("star_yellow(Clone)"));
    }

    [Fact]
    public void AMismatchFlipsBackAThirdCardWaitsAndAMatchedCardNoLongerReacts()
    {
        List<Transform> cards = Cards(ToFlipCard());
        // b is the first card with another picture. c3 is the last card that is neither a nor b,
        // so on a 2x2 board it is the partner of one of them.
        Transform a = cards[0], b = cards.First(c => c.name != a.name), c3 = cards.Last(c => c != a && c != b);

        Tap(a);
        Tap(b);
        Host.Log.Clear();
        // With two cards open, a third tap only plays "sound card" and does nothing else. The log
        // is checked right after the tap, with no wait.
        Tap(c3);
        Assert.Equal(new List<string> { "sound card" }, Host.Log);
        Host.Wait(1.5f);
        Assert.Contains("sound wrong2", Host.Log);
        Assert.Equal(new[] { "smallcard2", "smallcard2", "smallcard2" }, new[] { Back(a), Back(b), Back(c3) });

        // Once the mismatch has flipped back, a and its partner can still be matched. After that,
        // a's SpriteTouch is disabled, so tapping it logs nothing.
        Transform partner = cards.Last(c => c.name == a.name);
        Tap(a);
        Tap(partner);
        Host.Wait(1.5f);
        Assert.False(a.GetComponent<SpriteTouch>().enabled);
        Host.Log.Clear();
        Tap(a);
        Assert.Empty(Host.Log);
    }

    [Fact]
    public void OnlyTheFirstThreeGamesShakeTheFirstIconsCards()
    {
        // A stored count of 2 makes this the third game: exactly two cards shake, both with the
        // same picture, and the count rises to 3. At 3 nothing shakes and the count stays. The 1.2
        // s wait leaves the hint still to come.
        List<string> shaken = Shaken(Cards(ToFlipCard(2, 1.2f)));
        Assert.Equal(2, shaken.Count);
        Assert.Equal(shaken[0], shaken[1]);
        Assert.Equal(3, PlayerPrefs.GetInt("HintFlipCardTimes"));

        Assert.Empty(Shaken(Cards(ToFlipCard(3, 1.2f))));
        Assert.Equal(3, PlayerPrefs.GetInt("HintFlipCardTimes"));
    }

    // The cards turned about z in the next half second.
    static List<string> Shaken(List<Transform> cards)
    {
        HashSet<Transform> turned = new HashSet<Transform>();
        // 15 frames make about half a second at the host's rate, which the more-games test shows
        // as about 90 frames per 3 s. Euler z lies in [0, 360), so the bounds catch a turn of more
        // than one degree either way.
        for (int i = 0; i < 15; i++)
        {
            Host.Frame();
            turned.UnionWith(cards.Where(c => c.localEulerAngles.z > 1 && c.localEulerAngles.z < 359));
        }
        return turned.Select(c => c.name).ToList();
    }

    [Fact]
    public void WithEveryPairMatchedTheTrainLeavesTheLevelUpShowsAndTheNextSortLoads()
    {
        // Afterwards the next sort, "animal", is already chosen. The EventSystem is off while the
        // train leaves, and the train reaches x 18.2 after the further 3.1 s.
        MatchEveryPair(1.5f);
        Host.Log.Clear();
        Host.Wait(1f);

        Assert.Contains("sound siren_sound", Host.Log);
        Assert.Equal("animal", GameData.instance.flipCardSortName);
        Assert.False(Play.Get<EventSystem>("EventSystem").enabled);
        Host.Wait(3.1f);
        Assert.Equal(18.2f, Play.Find("Game/pathway/TrainPrefab/Train2x2").transform.localPosition.x, 3);
        Assert.Contains("sound game_success_sound", Host.Log);
        Assert.NotNull(Play.Find("Game/levelupMask"));
        Assert.Contains("LevelUp2(Clone) (LevelUp)", Host.Screen());

        // About 8 s after the level-up, the FlipCard scene reloads. After the 3.5 s drive-in it
        // shows a 2x3 board of animal cards, with input enabled again.
        Host.Wait(8.1f);
        Assert.Contains("LoadScene FlipCard", Host.Log);
        Host.Wait(3.5f);
        Transform board = Play.Find("Game/boxRoot").transform.GetChild(0);
        Assert.Equal("FoodFlipCard2x3(Clone)", board.name);
        Assert.All(Cards(board), c => Assert.Contains(c.name, new[] { "cat", "dog", "duck", "pig" }));
        Assert.True(Play.Get<EventSystem>("EventSystem").enabled);
    }

    [Fact]
    public void BackRightAfterTheLastMatchLeavesTheStartMenuPlaying()
    {
        // The 0.6 s wait presses back while the last match is still under way. The test then
        // checks that the start menu still reacts.
        MatchEveryPair(0.6f);
        Host.Click(Play.Find("Game/Canvas/btn_back"));
        Host.Wait(2f);
        Assert.Contains(Host.Log, line => line.Contains("NullReferenceException"));
        Host.Click(Play.Find("Canvas/startscene/btn_cardgame"));
        Host.Wait(0.1f);
        Assert.Equal("cardgamescene", SceneManager.GetActiveScene().name);
    }

    [Fact]
    public void TheCardNumberButtonCyclesTheBoardsAndBackReturnsToTheStartMenu()
    {
        ToFlipCard();
        GameObject button = Play.Find("Game/Canvas/btn_cardnumber");
        // Each tuple holds a board size, its active card count and the button's sprite name. The
        // sizes go 2x3, 2x4, then 2x2, so three clicks come back to the starting board.
        foreach ((string size, int cards, string picture) in new[] { ("2x3", 6, "3"), ("2x4", 8, "4"), ("2x2", 4, "2") })
        {
            Host.Click(button);
            Host.Wait(1f);
            Transform board = Play.Find("Game/boxRoot").transform.GetChild(0);
            // A single child shows the old board was replaced, not joined by the new one.
            Assert.Single(Play.Find("Game/boxRoot").transform);
            Assert.Equal("FoodFlipCard" + size + "(Clone)", board.name);
            Assert.Equal(cards, Cards(board).Count(c => c.gameObject.activeSelf));
            Assert.Equal(picture, button.GetComponent<Image>().sprite.name);
            Assert.True(Play.Find("Game/pathway/TrainPrefab/Train" + size).activeSelf);
        }

        Host.Click(Play.Find("Game/Canvas/btn_back"));
        // The load request is logged at the click, and the start scene is active 0.1 s later.
        Assert.Contains("LoadScene startscene", Host.Log);
        Host.Wait(0.1f);
        Assert.Equal("startscene", SceneManager.GetActiveScene().name);
    }
}
