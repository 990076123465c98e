/*
 * Plays the card game through the scene-playing host and checks the scene hierarchy, the host's
 * sound log and its screen listing. Each test starts at the start menu: ToCards reaches the card
 * grid, OpenCard opens one train's card, OpenDriveGame pulls that card's handle and waits for the
 * drive game, and Leave pulls the drive game's raised handle and follows the level-up until the
 * game is destroyed. Each wait is a little longer than the fade or move it waits for, so every
 * check sees the finished state. Theories repeat the same steps for every card whose drive game
 * works the same way.
 */
using System.Reflection;
using UnityEngine;
using UnityEngine.UI;
using Xunit;

public class CardGameTests
{
    /// <summary>
    /// Prefix of every path looked up under the card game; card and prefab names are appended to
    /// it.
    /// </summary>
    const string Cards = "Canvas/cardgame/";

    // The screen point of anchored (0,110), where the koalas board.
    static readonly Vector2 Door = new Vector2(568, 430);

    /// <summary>
    /// Clicks the start menu's card game button, then runs one frame so the card grid exists before
    /// callers look it up.
    /// </summary>
    static void ToCards()
    {
        Play.ToStartMenu();
        Host.Click(Play.Find("Canvas/startscene/btn_cardgame"));
        Host.Frame();
    }

    // A train's card with its loading page faded.
    static Transform OpenCard(string card)
    {
        ToCards();
        Host.Click(Play.Find(Cards + "Allcard/" + card));
        // 3.1 s outlasts the card's loading page: the voice test shows the page still up at 2.8 s
        // and gone by 3.1 s.
        Host.Wait(3.1f);
        Transform info = Play.Find(Cards + "traininfo(Clone)").transform;
        // The train image's sprite is the card name plus "_info", which shows that the clicked
        // card is the one that opened.
        Assert.Equal(card + "_info", info.Find("img_train").GetComponent<Image>().sprite.name);
        return info;
    }

    static void PullDown(Transform handle)
    {
        // A drag from the handle's current screen point to 100 pixels below it, which the game
        // takes as a pull on the handle.
        Host.Drag(handle.gameObject, Host.ScreenPoint(handle.gameObject) + new Vector2(0, -100));
    }

    // Pulls the card's whistle handle and waits for the drive game under the loading page.
    static Transform OpenDriveGame(string card, string game)
    {
        PullDown(OpenCard(card).Find("btn_complete"));
        // Covers the load page shown between card and drive game: the whistle test finds it at 2.1
        // s and gone 3 s later.
        Host.Wait(5.1f);
        return Play.Find(Cards + game + "(Clone)").transform;
    }

    // Pulls the raised handle, then the train leaves with the level-up and the game closes after 8 s.
    static void Leave(Transform drive)
    {
        Transform handle = drive.Find("btn_complete");
        // The handle can only be pulled once it has risen: its collider is on and its anchored y
        // has reached 90.
        Assert.True(handle.GetComponent<BoxCollider2D>().enabled);
        Assert.Equal(90, ((RectTransform)handle).anchoredPosition.y);
        PullDown(handle);
        // The siren is logged at the pull itself, before any wait.
        Assert.Contains("sound siren_sound", Host.Log);
        Host.Wait(4.1f);
        Assert.Contains("LevelUp2 (LevelUp)", Host.Screen());
        Assert.Contains("sound game_success_sound", Host.Log);
        Host.Wait(8);
        // Unity's == reports a destroyed object as null, so this checks that the drive game was
        // destroyed after the 8 s.
        Assert.True(drive == null);
    }

    static void BoardKoalasAndLeave(string card, string game)
    {
        Transform drive = OpenDriveGame(card, game);
        Host.Wait(2.1f);
        Transform boy = drive.Find("koala_boy"), girl = drive.Find("koala_girl");

        // 232 pixels right of the door is too far away: the boy is sent back to anchored (130,
        // -210) and waves.
        Host.Drag(boy.gameObject, Door + new Vector2(232, 0));
        Assert.Equal(new Vector2(130, -210), ((RectTransform)boy).anchoredPosition);
        Assert.Contains("koala_boy (wave)", Host.Screen());

        // Dropped on the door, the boy boards and the star shows, but the handle stays locked
        // while the girl is still outside.
        Host.Drag(boy.gameObject, Door);
        Assert.False(boy.gameObject.activeSelf);
        Assert.True(drive.Find("star").gameObject.activeSelf);
        Assert.Contains("sound puzzle_correct_game", Host.Log);
        Assert.False(drive.Find("btn_complete").GetComponent<BoxCollider2D>().enabled);

        // 150 pixels right of the door still counts as near, so the accepted distance lies
        // somewhere between 150 and 232 pixels.
        Host.Drag(girl.gameObject, Door + new Vector2(150, 0));
        Assert.False(girl.gameObject.activeSelf);
        // Gives the handle time to rise, which Leave checks before pulling.
        Host.Wait(1.1f);
        Leave(drive);
    }

    /// <summary>
    /// Card name and drive prefab name differ only in the tramcar row, whose game is tramDrive.
    /// </summary>
    [Theory]
    [InlineData("bullet", "bulletDrive")]
    [InlineData("cable", "cableDrive")]
    [InlineData("highspeedrail", "highspeedrailDrive")]
    [InlineData("maglevtrain", "maglevtrainDrive")]
    [InlineData("monorailtrain", "monorailtrainDrive")]
    [InlineData("subway", "subwayDrive")]
    [InlineData("tramcar", "tramDrive")]
    [InlineData("twotrain", "twotrainDrive")]
    [InlineData("underseatrain", "underseatrainDrive")]
    public void KoalasDroppedNearTheDoorBoardAndTheHandleSendsTheTrainOff(string card, string game)
    {
        BoardKoalasAndLeave(card, game);
    }

    [Theory]
    [InlineData("ice", "icetrainDrive")]
    [InlineData("steamtrain", "steamtrainDrive")]
    public void ACarDroppedOnTheBoxIsLoadedAndTheHandleSendsBoxAndTrainOff(string card, string game)
    {
        Transform drive = OpenDriveGame(card, game);
        Host.Wait(3.1f);
        Transform choose = drive.Find("chooseBox"), box = drive.Find("box");
        Vector2 boxPoint = Host.ScreenPoint(box.gameObject);

        // A car dropped 250 pixels above the box is refused: the chooser stays open and no correct
        // sound plays.
        Host.Drag(choose.Find("car1").gameObject, boxPoint + new Vector2(0, 250));
        Assert.True(choose.gameObject.activeSelf);
        Assert.DoesNotContain("sound puzzle_correct_game", Host.Log);

        // On the box the choice is taken: the chooser closes, the target is resized to 150 by 90
        // and the star shows.
        Host.Drag(choose.Find("car2").gameObject, boxPoint);
        Assert.False(choose.gameObject.activeSelf);
        Assert.Equal(new Vector2(150, 90), ((RectTransform)drive.Find("target")).sizeDelta);
        Assert.True(drive.Find("star").gameObject.activeSelf);
        Host.Wait(2.1f);
        // After the fade only the chosen car shows in the box (alpha 1) and the other is hidden
        // (alpha 0).
        Assert.Equal(1, box.Find("car2").GetComponent<Image>().color.a);
        Assert.Equal(0, box.Find("car1").GetComponent<Image>().color.a);
        Leave(drive);
        // The box ends at anchored x 1185 after the train leaves, so it leaves with the train.
        Assert.Equal(1185, ((RectTransform)box).anchoredPosition.x);
    }

    [Fact]
    public void TheHandleBringsTheSnowTrainInAndATapOnTheSnowClearsIt()
    {
        // Unlike the other drive games, here the handle is pulled first and the snow is tapped
        // after the train has arrived.
        Transform drive = OpenDriveGame("snowtrain", "snowtrainDrive");
        Transform snow = drive.Find("snow");
        Host.Wait(1.1f);
        PullDown(drive.Find("btn_complete"));
        Assert.Contains("sound siren_sound", Host.Log);
        // The snow can't be tapped while the train is moving in; its collider turns on once the
        // train stops at anchored x -175.
        Assert.False(snow.GetComponent<BoxCollider2D>().enabled);
        Host.Wait(4.1f);
        Assert.Equal(-175, ((RectTransform)drive.Find("train")).anchoredPosition.x);
        Assert.True(snow.GetComponent<BoxCollider2D>().enabled);

        Play.Tap(Host.ScreenPoint(snow.gameObject));
        Assert.True(drive.Find("star").gameObject.activeSelf);
        Host.Wait(3.1f);
        // The snow fades to alpha 0 and the level-up follows with no second pull of the handle.
        Assert.Equal(0, snow.GetComponent<Image>().color.a);
        Assert.Contains("LevelUp2 (LevelUp)", Host.Screen());
        Host.Wait(8);
        Assert.True(drive == null);
    }

    [Fact]
    public void ACardShowsItsTrainThenItsVoiceAndTheQuitButtonsGoBack()
    {
        ToCards();
        Host.Click(Play.Find(Cards + "Allcard/tramcar"));
        // Read with no wait, so the texts are already set while the loading page still covers the
        // card.
        Transform info = Play.Find(Cards + "traininfo(Clone)").transform;
        Assert.Equal("Tram", info.Find("Alltext/txt_trainname").GetComponent<Text>().text);
        Assert.Equal("Speed", info.Find("Alltext/txt_speed").GetComponent<Text>().text);
        Assert.Equal("70 km/h", info.Find("Alltext/txt_speedM").GetComponent<Text>().text);
        Assert.Equal("Germany", info.Find("Alltext/txt_countryM").GetComponent<Text>().text);
        Image function = info.Find("img_function").GetComponent<Image>();
        Assert.Equal("function_passenger", function.sprite.name);
        Assert.Equal(new Vector2(48, 48), ((RectTransform)function.transform).sizeDelta);
        Host.Wait(2.8f);
        // The train's voice plays between 2.8 s and 3.1 s, together with the loading page turning
        // off.
        Assert.DoesNotContain("sound tram", Host.Log);
        Host.Wait(0.3f);
        Assert.False(info.Find("loadPage").gameObject.activeSelf);
        Assert.Contains("sound tram", Host.Log);

        // Clears the log so that the sound found next can only come from the voice button.
        Host.Log.Clear();
        Host.Click(info.Find("btn_voice").gameObject);
        Assert.Contains("sound tram", Host.Log);
        Host.Click(info.Find("btn_quit").gameObject);
        Assert.True(info == null);
        Host.Click(Play.Find(Cards + "Allcard/btn_quit"));
        // The grid's quit button loads the start scene, which the host records in its log.
        Assert.Contains("LoadScene startscene", Host.Log);
    }

    [Fact]
    public void TheWhistleHintShowsAfterSixSecondsAndThePulledHandleLoadsTheDriveGame()
    {
        // The tip counters are the game's static state, new at each start of the player.
        typeof(TipsManager).GetField("_instance", BindingFlags.NonPublic | BindingFlags.Static).SetValue(null, null);
        // OpenCard has already waited 3.1 s, so the hint turns visible between 5.8 s and 6.2 s
        // after the card opened.
        Transform info = OpenCard("maglevtrain");
        Image tip = info.Find("tip").GetComponent<Image>();
        Host.Wait(2.7f);
        Assert.Equal(0, tip.color.a);
        Host.Wait(0.4f);
        Assert.Equal(1, tip.color.a);

        PullDown(info.Find("btn_complete"));
        Assert.Contains("sound siren_sound", Host.Log);
        // Pulling the handle hides the hint.
        Assert.False(tip.gameObject.activeSelf);
        Host.Wait(2.1f);
        Assert.True(Play.Find("Canvas/loadPage").activeSelf);
        Host.Wait(3);
        // GameObject.Find returns null when no active object has this path, so the load page is
        // gone or off by now.
        Assert.True(GameObject.Find("Canvas/loadPage") == null);
        Assert.True(info == null);
        // The drive game is placed under the card game canvas, and the card itself has been
        // destroyed.
        Assert.Equal(Play.Find(Cards + "maglevtrainDrive(Clone)").transform.parent, Play.Find("Canvas/cardgame").transform);
    }

    [Fact]
    public void GetMoveDirectionSortsADragByItsAngle()
    {
        // traininfoM's copy; the twelve drive games' copies have the same branches.
        traininfoM info = new traininfoM();
        // The direction depends on end minus start: (10, 1) and (10, -1) lean just off horizontal
        // and both give right, (-10, 10) gives up.
        Assert.Equal(traininfoM.moveDirection.right, info.GetMoveDirection(Vector2.zero, new Vector2(10, 1)));
        Assert.Equal(traininfoM.moveDirection.right, info.GetMoveDirection(Vector2.zero, new Vector2(10, -1)));
        Assert.Equal(traininfoM.moveDirection.up, info.GetMoveDirection(Vector2.zero, new Vector2(-10, 10)));
        // (-10, -3) gives left; from (5, 5) to (7, -5) the offset is (2, -10), which gives down.
        Assert.Equal(traininfoM.moveDirection.left, info.GetMoveDirection(Vector2.zero, new Vector2(-10, -3)));
        Assert.Equal(traininfoM.moveDirection.down, info.GetMoveDirection(new Vector2(5, 5), new Vector2(7, -5)));
        // An exactly horizontal offset (10, 0) gives none, as does no movement at all.
        Assert.Equal(traininfoM.moveDirection.none, info.GetMoveDirection(Vector2.zero, new Vector2(10, 0)));
        Assert.Equal(traininfoM.moveDirection.none, info.GetMoveDirection(Vector2.zero, Vector2.zero));
    }
}
