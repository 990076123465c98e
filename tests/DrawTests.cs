/*
 * Plays the colour game from the start menu: choosing a train in DrawSelect, painting it in
 * DrawLineMask, placing stickers in Stickers, driving it in traingame and showing it in DriveTest,
 * and then checks the road order RoadGenerateM lays. Reach is the shared way in: it starts the
 * player afresh, opens the colour game, taps a train, then in each later scene pulls the risen
 * ring until the named scene is active. GameData.instance carries the train name and the drawn and
 * sticker textures between scenes, and the tests check that the very same texture objects arrive.
 * Some tests start on Android or with the incentive_ad switch, which changes which stickers are
 * locked.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Reflection;
using UnityEngine;
using UnityEngine.SceneManagement;
using UnityEngine.UI;
using Xunit;

// Colouring, stickers, the train drive and DriveTest, from the start menu's colour game.
public class DrawTests
{
    // Plays from the start menu through the chosen train's colouring and stickers up to scene,
    // pulling each scene's ring once it has risen.
    static void Reach(string scene, string train = "ice", RuntimePlatform platform = RuntimePlatform.LinuxPlayer, params string[] switches)
    {
        // A new start of the player: the game's tip counters start again.
        typeof(TipsManager).GetField("_instance", BindingFlags.NonPublic | BindingFlags.Static).SetValue(null, null);
        Play.ToStartMenu(platform, SystemLanguage.English, switches);
        Host.Click(Play.Find("Canvas/startscene/btn_colorgame"));
        Host.Frame();
        // At most three steps: DrawSelect is active at once, the tap reaches DrawLineMask, and
        // each later step reaches the next scene. Reach("Stickers") taps and pulls once.
        for (int i = 0; i < 3 && SceneManager.GetActiveScene().name != scene; i++)
        {
            if (i == 0) Play.Tap(Host.ScreenPoint(Play.Find("DrawSelect/" + train + "_train")));
            else
            {
                // The ring has risen after 6 s, as the painting test shows, and 3 s covers the
                // move to the next scene.
                Host.Wait(6.5f);
                PullRing();
                Host.Wait(3);
            }
            Host.Frame();
        }
    }

    static void PullRing()
    {
        GameObject ring = Play.Find("Canvas/btn_complete");
        // A drag 200 pixels straight down from the ring's screen point.
        Host.Drag(ring, Host.ScreenPoint(ring) - new Vector2(0, 200));
    }

    [Fact]
    public void ChoosingATrainOpensItsColouringAndTheRateLockStaysUntilARating()
    {
        Reach("DrawSelect");
        Assert.Contains("sound decoration_game_sound", Host.Log);
        GameObject rateLock = Play.Find("DrawSelect/Canvas/rateusLock");
        Host.Click(rateLock);
        Assert.NotNull(Play.Find("DrawSelect/Canvas/Evalute").GetComponent<UI_EvaluteCon>());
        // The rating callback is called directly, and it hides the lock.
        PluginManager.Instance.onRateusSucced();
        Assert.False(rateLock.activeSelf);

        Host.Click(Play.Find("DrawSelect/Canvas/btn_back"));
        Assert.Contains("sound button_sound", Host.Log);
        Assert.Equal("startscene", SceneManager.GetActiveScene().name);
        Host.Click(Play.Find("Canvas/startscene/btn_colorgame"));
        Host.Frame();
        // The lock stays hidden after leaving and coming back, so the rating outlasts the scene.
        Assert.False(Play.Find("DrawSelect").transform.Find("Canvas/rateusLock").gameObject.activeSelf);

        GameData.instance.trainName = "ice";
        // Tapping a train records its name in GameData and loads the colouring scene.
        Play.Tap(Host.ScreenPoint(Play.Find("DrawSelect/steamtrain_train")));
        Assert.Equal("steamtrain", GameData.instance.trainName);
        Assert.Equal("DrawLineMask", SceneManager.GetActiveScene().name);
    }

    [Fact]
    public void PensPaintTheTrainInTheChosenColourAndTheRingOpensTheStickers()
    {
        Reach("DrawLineMask");
        Assert.Contains("sound ice1", Host.Log);
        RenderTexturePainter painter = Play.Get<RenderTexturePainter>("train/body/painter");
        Vector2 centre = Host.ScreenPoint(Play.Find("train/body"));
        // Maps a screen point to a pixel of the 320 by 160 canvas texture, with the body's centre
        // at (160, 80); (157, 75) from the centre gives (317, 155).
        Vector2 Pixel(Vector2 screen) { return screen - centre + new Vector2(160, 80); }
        Color At(Vector2 screen) { Vector2 p = Pixel(screen); return painter.canvasTexture.GetPixel((int)p.x, (int)p.y); }
        // The painter starts with the pencil in yellow at brush scale 0.1.
        Assert.Equal((0.1f, "pencil", new Color(1, 1, 0, 1)), (painter.brushScale, painter.penTex.name, painter.penColor));

        GameObject hint = Play.Find("Canvas/hintHand");
        Vector2 onHint = Host.ScreenPoint(hint);
        Play.Tap(onHint);
        // The tap goes to the hint hand, which hides it and leaves the texture unpainted.
        Assert.False(hint.activeSelf);
        Assert.Equal(Color.clear, At(onHint));

        Transform pens = Play.Find("Canvas/pens").transform;
        Host.Click(pens.Find("sprayer").gameObject);
        Assert.Equal((0.3f, 4f, "sprayer"), (painter.brushScale, painter.drawLerpDamp, painter.penTex.name));
        Host.Click(pens.Find("brush").gameObject);
        Assert.Equal((0.3f, 0.02f, "brush"), (painter.brushScale, painter.drawLerpDamp, painter.penTex.name));
        // Only the chosen pen shows its stat marker.
        Assert.Equal(new[] { false, true, false }, new[] { "pencil", "brush", "sprayer" }.Select(p => pens.Find(p + "/stat").gameObject.activeSelf));
        Host.Click(Play.Find("Canvas/colors/red"));
        Color red = new Color(1, 0, 0, 1);
        Assert.Equal(red, painter.penColor);
        // Picking a colour sets the painter's colour and tints the images of all three pens.
        Assert.All(new[] { "pencil", "brush", "sprayer" }, p => Assert.Equal(red, pens.Find(p).GetComponent<Image>().color));

        Vector2 corner = centre + new Vector2(157, 75);
        Host.Drag(Play.Find("train/body"), corner);
        Assert.Contains("sound brush_paint_sound2", Host.Log);
        // The stroke paints along the drag: the centre (160, 80) and the midpoint are red, while
        // pixel (60, 40) away from it stays clear.
        Assert.Equal(red, At(centre));
        Assert.Equal(red, At((centre + corner) / 2));
        // Two pixels short of the end of the stroke is still clear, pixel (315, 155).
        Assert.Equal(Color.clear, At(corner - new Vector2(2, 0)));
        Assert.Equal(Color.clear, At(centre + new Vector2(-100, -40)));

        Host.Click(pens.Find("sprayer").gameObject);
        Play.Tap(centre + new Vector2(-100, -40));
        Assert.Contains("sound spray_paint_sound", Host.Log);
        Assert.Equal(red, At(centre + new Vector2(-100, -40)));
        Host.Click(Play.Find("Canvas/colors/blue"));
        Host.Drag(Play.Find("train/body"), centre - new Vector2(80, 0));
        // Compared as Color32, because a colour read back from the texture may differ slightly as
        // floats.
        Assert.Equal((Color32)painter.penColor, (Color32)At(centre - new Vector2(77, 0)));

        RectTransform ring = (RectTransform)Play.Find("Canvas/btn_complete").transform;
        // The ring starts out of sight at anchored y -420 and rises to 90 within 6 s, when the
        // hint shows.
        Assert.Equal(-420, ring.anchoredPosition.y);
        Host.Wait(6);
        Assert.Equal(90, ring.anchoredPosition.y);
        Assert.Equal(1, Play.Get<Image>("Canvas/tip").color.a);
        PullRing();
        Assert.Contains("sound siren_sound", Host.Log);
        Host.Wait(3);
        // The finished drawing is stored in GameData at the canvas size 320 by 160.
        Assert.Equal((320, 160), (GameData.instance.drawTexture.width, GameData.instance.drawTexture.height));
        Assert.Equal("Stickers", SceneManager.GetActiveScene().name);
    }

    [Fact]
    public void UnlockedStickersLeaveACopyOnTheTrainAndTheRingOpensTheDrive()
    {
        // Started as Android, where the first Food sticker is unlocked.
        Reach("Stickers", "ice", RuntimePlatform.Android);
        Assert.Same(GameData.instance.drawTexture, Play.Get<SpriteRenderer>("train/body/draw").sprite.texture);
        Transform content = Play.Find("Canvas/box/Food/Viewport/Content").transform;
        Assert.False(content.Find("1/lock").gameObject.activeSelf);
        Vector3 home = content.Find("1").position;
        Vector2 onTrain = Host.ScreenPoint(Play.Find("train/body"));
        Host.Drag(content.Find("1").gameObject, onTrain);
        Host.Drag(content.Find("2").gameObject, onTrain + new Vector2(40, 0));
        // The dragged sticker goes back home and leaves a copy where it was dropped.
        Assert.Equal(home, content.Find("1").position);
        Assert.Contains("sound sticker_place_sound", Host.Log);
        // The first two renderers found are skipped, which leaves only the placed copies.
        List<SpriteRenderer> copies = Play.Find("train/body").GetComponentsInChildren<SpriteRenderer>().Skip(2).ToList();
        Assert.Equal(new[] { "Food_1", "Food_2" }, copies.Select(s => s.sprite.name));
        // Each new copy gets the next sorting order, so the later one draws on top.
        Assert.Equal(new[] { 201, 202 }, copies.Select(s => s.sortingOrder));
        Assert.True(Vector2.Distance(Camera.main.ScreenToWorldPoint(onTrain), copies[0].transform.position) < 0.01f);

        Host.Click(Play.Find("Canvas/toggles/Dinosaur"));
        Host.Click(Play.Find("Canvas/toggles/Food"));
        Assert.True(Play.Find("Canvas/box").transform.Find("Dinosaur").gameObject.activeSelf);
        // The toggles switch between sticker boxes, hiding Food once Dinosaur is chosen.
        Assert.False(content.gameObject.activeInHierarchy);

        Host.Wait(6);
        PullRing();
        Host.Wait(3);
        Assert.Equal(320, GameData.instance.stickerTexture.width);
        Assert.Equal("traingame", SceneManager.GetActiveScene().name);
    }

    [Fact]
    public void WithRewardAdsSwitchedOnOnlyStickersUnlockedInTheLastDayDrag()
    {
        Play.ToStartMenu(RuntimePlatform.Android, SystemLanguage.English, "incentive_ad");
        LevelManager.instance.Setcurrentsticker("Food_2");
        // Food_2 is marked unlocked now, and Food_3 is given an unlock time two days in the past.
        LevelManager.instance.SetStickerUnlock();
        PlayerPrefs.SetString("Food_3", DateTime.Now.AddDays(-2).ToString());
        GameData.instance.trainName = "ice";
        SceneManager.LoadScene("Stickers");
        Host.Wait(0.1f);

        Transform content = Play.Find("Canvas/box/Food/Viewport/Content").transform;
        // Only Food_2, unlocked within the last day, stays unlocked; a locked sticker also has its
        // drag component turned off.
        Assert.Equal(new[] { true, false, true }, new[] { "1", "2", "3" }.Select(n => content.Find(n + "/lock").gameObject.activeSelf));
        Assert.Equal(new[] { false, true, false }, new[] { "1", "2", "3" }.Select(n => content.Find(n).GetComponent<UGUIDrag>().enabled));
        Vector3 home = content.Find("1").position;
        Host.Drag(content.Find("1").gameObject, Host.ScreenPoint(Play.Find("train/body")));
        Assert.Equal(home, content.Find("1").position);
        // The locked sticker can't be dragged, so it stays home and plays no selection sound.
        Assert.DoesNotContain("sound sticker_selection_sound", Host.Log);

        Host.Click(content.Find("1/lock").gameObject);
        // Clicking the lock asks for an ad, and with none to show the host logs this hint.
        Assert.Contains("hint 暂时没有广告可以显示", Host.Log);
    }

    [Theory]
    [InlineData("ice", "ice_bottom", "ice_top", 301)]
    [InlineData("steamtrain", "steamtrain_top", "steamtrain_bottom", 101)]
    public void TheSteamTrainsTopAndBottomArtTakeEachOthersPlace(string train, string body, string wheel, int wheelOrder)
    {
        Play.ToStartMenu();
        GameData.instance.trainName = train;
        SceneManager.LoadScene("DrawLineMask");
        Host.Wait(0.1f);
        Assert.Equal(body, Play.Get<RenderTexturePainter>("train/body/painter").maskTexture.name);
        SceneManager.LoadScene("Stickers");
        Host.Wait(0.1f);
        Assert.Equal(body, Play.Get<SpriteRenderer>("train/body").sprite.name);
        SpriteRenderer wheelRenderer = Play.Get<SpriteRenderer>("train/wheel");
        Assert.Equal((wheel, wheelOrder), (wheelRenderer.sprite.name, wheelRenderer.sortingOrder));
    }

    [Fact]
    public void EachPressDrivesOnPastTreesAndCavesUntilTheTrainArrivesAtTheHouses()
    {
        Reach("traingame");
        Transform game = Play.Find("Canvas/traingame").transform;
        Assert.Same(GameData.instance.stickerTexture, game.Find("train/ice(Clone)/stickers").GetComponent<Image>().sprite.texture);
        Assert.Same(GameData.instance.drawTexture, game.Find("train/ice(Clone)/surface").GetComponent<Image>().sprite.texture);
        List<string> list = game.Find("roads").GetComponent<RoadGenerateM>().GetBgAnimation();
        GameObject tree = game.Find("tree").gameObject, cave = game.Find("cave").gameObject;

        RectTransform whistle = (RectTransform)game.Find("btn_complete");
        // Counts the sirens so far, so the check below sees exactly one more from this pull.
        int sirens = Host.Log.Count(l => l == "sound siren_sound");
        Host.Drag(whistle.gameObject, Host.ScreenPoint(whistle.gameObject) - new Vector2(0, 100));
        Assert.Equal(sirens + 1, Host.Log.Count(l => l == "sound siren_sound"));
        Host.Wait(1);
        // The pulled whistle is still below 0 after 1 s and is back at anchored y 120 after 4.5 s.
        Assert.True(whistle.anchoredPosition.y < 0);
        Host.Wait(3.5f);
        Assert.Equal(120, whistle.anchoredPosition.y);

        // Fifteen taps, 2 s apart, numbered 2 to 16.
        for (int press = 2; press <= 16; press++)
        {
            Play.Tap(Host.ScreenPoint(game.Find("train").gameObject));
            if (press >= 3 && press < 16)
            {
                // Scenery shows for two taps: tap 5 shows the tree if entry 2 or entry 1 of the
                // list is "tree".
                Assert.Equal(list[press - 3] == "tree" || (press > 3 && list[press - 4] == "tree"), tree.activeSelf);
                Assert.Equal(list[press - 3] == "cave" || (press > 3 && list[press - 4] == "cave"), cave.activeSelf);
            }
            Host.Wait(2);
        }
        // Each tap moves the roads 555.666, a third of a road's 1667 width, so 15 taps end near
        // -8335.
        Assert.Equal(-15 * 555.666, game.Find("roads").localPosition.x, 0.5);
        Assert.True(game.Find("star").gameObject.activeSelf);
        Assert.True(game.Find("levelanimation/LevelUp2").gameObject.activeInHierarchy);
        Assert.Contains("sound game_success_sound", Host.Log);
        Host.Wait(8);
        // After the level-up and 8 s the game goes back to train choice.
        Assert.Equal("DrawSelect", SceneManager.GetActiveScene().name);
    }

    [Fact]
    public void QuittingTheDriveReturnsToTheChoiceAndDriveTestShowsTheDrawnTrain()
    {
        Reach("traingame", "steamtrain");
        Host.Click(Play.Find("Canvas/traingame/btn_quit"));
        Assert.Equal("DrawSelect", SceneManager.GetActiveScene().name);

        SceneManager.LoadScene("DriveTest");
        Host.Wait(0.1f);
        Assert.Equal("steamtrain_top", Play.Get<SpriteRenderer>("train/body").sprite.name);
        Assert.Equal("steamtrain_bottom", Play.Get<SpriteRenderer>("train/wheel").sprite.name);
        // DriveTest shows the steamtrain art with its mask and the same drawn and sticker
        // textures.
        Assert.Equal(new Rect(-1.5f, -0.9f, 3, 1.8f), Play.Get<SpriteMask>("train/body").maskSize);
        Assert.Same(GameData.instance.drawTexture, Play.Get<SpriteRenderer>("train/body/draw").sprite.texture);
        Assert.Same(GameData.instance.stickerTexture, Play.Get<SpriteRenderer>("train/body/sticker").sprite.texture);
    }

    [Fact]
    public void RoadsFollowOneAnotherByRoadGenerateMsRules()
    {
        // Runs on the test scenes from touch, so RoadGenerateM is tested on a bare object.
        Play.Start("touch", "tests/scenes");
        // Each road gives three scenery entries; a cave starts with "normal", and so does a river
        // laid third.
        string[] tree = { "tree", "tree", "tree" }, river = { "river", "river", "river" }, cave = { "normal", "cave", "cave" };
        string[] thirdRiver = { "normal", "river", "river" };
        Dictionary<string, string[]> firstThree = new Dictionary<string, string[]>
        {
            { "012", tree.Concat(river).Concat(cave).ToArray() },
            { "021", tree.Concat(cave).Concat(thirdRiver).ToArray() },
            { "102", river.Concat(tree).Concat(cave).ToArray() },
            { "120", river.Concat(cave).Concat(tree).ToArray() },
            { "201", cave.Concat(tree).Concat(thirdRiver).ToArray() },
            { "210", cave.Concat(river).Concat(tree).ToArray() },
        };
        string[][] fourth = { tree, river, cave };
        HashSet<string> seen = new HashSet<string>();
        for (int seed = 0; seed < 300; seed++)
        {
            // Seeding Unity's random makes each road order repeatable for a given seed.
            UnityEngine.Random.InitState(seed);
            RoadGenerateM roads = new GameObject("roads").AddComponent<RoadGenerateM>();
            roads.GenerateRoad();
            List<Transform> laid = roads.transform.Cast<Transform>().ToList();
            // The fifth character of each child's name in laying order gives the road index; here
            // the fifth road is always 3.
            string order = string.Concat(laid.Select(t => t.name[4]));
            Assert.Equal('3', order[4]);
            // The first three roads give their entries, then the fourth road's plain entries, then
            // two "house" entries.
            Assert.Equal(firstThree[order.Substring(0, 3)].Concat(fourth[order[3] - '0']).Concat(new[] { "house", "house" }), roads.GetBgAnimation());
            // Roads are laid 1667 apart in x at y -70.
            Assert.All(laid, t => Assert.Equal(new Vector3(laid.IndexOf(t) * 1667, -70, 0), t.localPosition));
            seen.Add(order);
            // Destroyed and followed by a frame, so the next seed starts without the old roads.
            UnityEngine.Object.Destroy(roads.gameObject);
            Host.Frame();
        }
        // Six orders of the first three times three choices for the fourth give 18 orders, and the
        // 300 seeds reach them all.
        Assert.Equal(18, seen.Count);
    }
}
