/*
 * Tests the reusable components of the components scene, a drag along a line, hover and drop
 * messages, trigger and animation callbacks and picture loading, and then UIManager's lock, page,
 * particle and child-removal calls. Pointer input is built from the host's press, move and
 * release: Hold slides a finger to a world point in steps of at most 20 pixels a frame, so drag
 * code sees a steady drag, and Release lifts it. Positions are checked in world units with a 0.01
 * tolerance. The Messages component records the messages a dragged piece sends by name. Most tests
 * start the scene anew, and the 2D particle test restarts the host on its own data.
 */
using System.Collections.Generic;
using System.IO;
using System.Linq;
using Bones2D;
using UnityEngine;
using UnityEngine.UI;
using Xunit;

// The reusable components in example/scenes/components.scene, and UIManager's calls.
public class ComponentTests
{
    /// <summary>
    /// The main camera turns a world point on z 0 into a screen point; the z of the result is
    /// dropped in the conversion to Vector2.
    /// </summary>
    static Vector2 At(float x, float y) { return Camera.main.WorldToScreenPoint(new Vector3(x, y, 0)); }

    // A finger pressing the piece, holding still a frame, sliding 20 pixels a frame to a world point and resting there.
    static void Hold(string piece, float x, float y)
    {
        Vector2 at = Host.ScreenPoint(Play.Find(piece)), to = At(x, y);
        // The finger goes down on the piece's current screen point and rests for two frame times,
        // so the press counts before any movement.
        Host.Press(at);
        Host.Wait(2 * Host.FrameTime);
        while (Vector2.Distance(at, to) > 0.001f)
        {
            Vector2 step = to - at;
            // Moves at most 20 pixels a frame: a 50 pixel move goes 20, 20, then the last 10, and
            // the loop stops within 0.001 of the target.
            at += step.magnitude > 20 ? step / step.magnitude * 20 : step;
            Host.Move(at);
            Host.Frame();
        }
        // The finger stays down after the rest; callers call Release to lift it.
        Host.Wait(0.5f);
    }

    static void Release()
    {
        Host.Release();
        // One frame after the release lets end-of-drag handling run before the checks.
        Host.Frame();
    }

    static void Near(float x, float y, Vector3 p)
    {
        // Only x and y are compared, because the position is converted to Vector2.
        Assert.True(Vector2.Distance(new Vector2(x, y), p) < 0.01f, "at " + p.x + "," + p.y);
    }

    [Fact]
    public void APieceDraggedOffItsLineStaysOnItFiresItsEventsAndTweensBack()
    {
        Play.Start("components");
        SpriteDragLine piece = Play.Get<SpriteDragLine>("Line/piece");
        List<string> events = new List<string>();
        piece.OnPrevBeginDragAction += p => events.Add("prev");
        piece.OnBeginDragAction += p => events.Add("begin");
        piece.OnDragAction += p => events.Add("drag");
        piece.OnEndDragAction += p => events.Add("end");
        piece.OnTweenBackAction += p => events.Add("back");

        // Pulled to (0, 1), the piece stays on its line at (0, 0); pulled on to (3, 1), it stops
        // at the line's end (2, 0).
        Hold("Line/piece", 0, 1);
        Near(0, 0, piece.transform.position);
        Assert.False(piece.LineEnd());
        Hold("Line/piece", 3, 1);
        Near(2, 0, piece.transform.position);
        Assert.True(piece.LineEnd());
        Release();

        // After release it tweens back to (-2, 0) and is enabled again; the effect test shows it
        // disabled while a tween runs.
        Host.Wait(0.6f);
        Near(-2, 0, piece.transform.position);
        Assert.True(piece.enabled);
        // Drag events fire every frame, so runs of the same event are merged into one before the
        // order is compared.
        List<string> order = events.Where((e, i) => i == 0 || e != events[i - 1]).ToList();
        Assert.Equal(new List<string> { "prev", "begin", "drag", "end", "back" }, order);
    }

    [Fact]
    public void PiecesFollowSlantedAndVerticalLinesAndASingleDirectionOneNeverGoesBack()
    {
        Play.Start("components");
        // Moving the end to (2, 1) slants the line from (-2, 0); halfway along, at x 0, the piece
        // sits at y 0.5.
        Play.Find("Line/end").transform.position = new Vector3(2, 1, 0);
        Hold("Line/piece", 0, 2);
        Near(0, 0.5f, Play.Find("Line/piece").transform.position);
        Hold("Line/piece", 5, 3);
        Near(2, 1, Play.Find("Line/piece").transform.position);
        Release();

        Transform lift = Play.Find("Lift/piece").transform;
        // The lift's piece moves only vertically: dragged left toward (3, 0.5), it stays at x 4.
        Hold("Lift/piece", 3, 0.5f);
        Near(4, 0.5f, lift.position);
        Release();
        // With singleDirection on, the pull down toward (4, -1) leaves the piece at (4, 0.5).
        Hold("Lift/piece", 4, -1);
        Near(4, 0.5f, lift.position);
        Release();

        lift.GetComponent<SpriteDragLine>().singleDirection = false;
        // With singleDirection off, the same pull reaches (4, -1), and a pull farther on stops at
        // the end, (4, -2).
        Hold("Lift/piece", 4, -1);
        Near(4, -1, lift.position);
        Hold("Lift/piece", 4, -3);
        Near(4, -2, lift.position);
    }

    [Fact]
    public void PiecesFollowLinesDrawnRightToLeftAndASingleDirectionOneNeverGoesBackOnAnyLine()
    {
        Play.Start("components");
        SpriteDragLine piece = Play.Get<SpriteDragLine>("Line/piece");
        // The piece now stays where it is released, so a later drag starts from the point the last
        // one reached.
        piece.releaseAutoBack = false;
        Transform end = Play.Find("Line/end").transform;
        // The end now lies left of the piece's start, so the line is followed right to left: (-3,
        // 1) lands at (-3, 0).
        end.position = new Vector3(-4, 0, 0);
        Hold("Line/piece", -3, 1);
        Near(-3, 0, piece.transform.position);
        piece.singleDirection = true;
        // singleDirection keeps the piece from moving back toward the start, so it stays at (-3,
        // 0).
        Hold("Line/piece", -2.5f, 0);
        Near(-3, 0, piece.transform.position);
        Release();

        end.position = new Vector3(-4, -1, 0);
        Hold("Line/piece", -3.5f, 0);
        // A slanted leftward line down to (-4, -1): at x -3.5 the piece sits at y -0.75, and again
        // never moves back.
        Near(-3.5f, -0.75f, piece.transform.position);
        Hold("Line/piece", -2.5f, 0);
        Near(-3.5f, -0.75f, piece.transform.position);
    }

    [Fact]
    public void HoverHoverOutAndDropReachWhatLiesUnderTheTriggerPoint()
    {
        Play.Start("components");
        Messages middle = Play.Find("Line/middle").AddComponent<Messages>();
        Messages finish = Play.Find("Line/finish").AddComponent<Messages>();
        Messages piece = Play.Find("Line/piece").AddComponent<Messages>();

        // The drag to (2, 0) passes over middle and then finish, and the release drops the piece
        // on finish.
        Hold("Line/piece", 2, 0);
        Release();

        // Hovers repeat every frame, so the objects under the piece are checked after Distinct.
        Assert.Equal(new[] { "hover piece" }, middle.got.Distinct());
        Assert.Equal(new[] { "hover piece", "drop piece" }, finish.got.Distinct());
        // The piece itself gets a bare out message before each hover, and a drop naming what lay
        // under it.
        Assert.Equal(new[] { "out", "hover middle", "out", "hover finish", "drop finish" }, piece.got.Where((e, i) => i == 0 || e != piece.got[i - 1]));
    }

    // Each back effect once the piece was dragged to the middle: where it is at once and after the effect's time (NaN: gone).
    [Theory]
    [InlineData(SpriteDragLine.DragBackEffect.None, -2f, 1f, -2f, 1f)]
    [InlineData(SpriteDragLine.DragBackEffect.Immediately, -2f, 1f, -2f, 1f)]
    [InlineData(SpriteDragLine.DragBackEffect.TweenPosition, 0f, 1f, -2f, 1f)]
    [InlineData(SpriteDragLine.DragBackEffect.TweenScale, -2f, 0f, -2f, 1f)]
    [InlineData(SpriteDragLine.DragBackEffect.ScaleDestroy, 0f, 1f, float.NaN, 0f)]
    [InlineData(SpriteDragLine.DragBackEffect.FadeOutDestroy, 0f, 1f, float.NaN, 0f)]
    [InlineData(SpriteDragLine.DragBackEffect.Destroy, 0f, 1f, float.NaN, 0f)]
    public void BackPositionReturnsThePieceByEachEffect(SpriteDragLine.DragBackEffect effect, float xAtOnce, float scaleAtOnce, float xAfter, float scaleAfter)
    {
        Play.Start("components");
        SpriteDragLine piece = Play.Get<SpriteDragLine>("Line/piece");
        int back = 0;
        // Counts OnTweenBackAction calls, which the last check expects exactly when the piece was
        // disabled for a tween.
        piece.OnTweenBackAction += p => back++;
        piece.releaseAutoBack = false;
        // Released at (0, 0) with no automatic return, the piece waits in the middle until
        // BackPosition is called.
        Hold("Line/piece", 0, 0);
        Release();
        Host.Wait(0.3f);

        // Per the data, TweenPosition starts at x 0 and reaches -2, and TweenScale jumps to -2 at
        // scale 0 and grows back to 1.
        piece.BackPosition(effect);
        Check(piece, xAtOnce, scaleAtOnce);
        // The piece disables itself while a tween runs, so this marks the effects that tween.
        bool tween = !piece.enabled;
        Host.Wait(0.6f);
        Check(piece, xAfter, scaleAfter);
        Assert.Equal(tween ? 1 : 0, back);
        // Once finished, the piece is either destroyed or enabled again.
        Assert.True(piece == null || piece.enabled);
    }

    static void Check(SpriteDragLine piece, float x, float scale)
    {
        // NaN stands for a destroyed piece; the scale is not checked then.
        if (float.IsNaN(x))
        {
            Assert.True(piece == null);
            return;
        }
        Assert.True(Mathf.Abs(piece.transform.position.x - x) < 0.01f, "at " + piece.transform.position.x);
        Assert.True(Mathf.Abs(piece.transform.localScale.x - scale) < 0.01f, "scale " + piece.transform.localScale.x);
    }

    [Fact]
    public void UGUIDragerCheckBesideTheDraggedPieceGetsHoverAndHoverOutWithTheColliderUnderIt()
    {
        Play.Start("components");
        UGUIDragerCheck check = Play.Get<UGUIDragerCheck>("Line/piece");
        List<string> got = new List<string>();
        // The callbacks get the collider under the piece, the piece's own object and the name of
        // the object underneath.
        check.onHover = (under, self, name) => got.Add("hover " + under.name + " " + self.name + " " + name);
        check.onHoverOut = (under, self, name) => got.Add("out " + under.name + " " + self.name + " " + name);

        Hold("Line/piece", 1, 0);

        Assert.Equal(new[] { "hover middle piece middle", "out middle piece middle" }, got.Distinct());
        // The component also logs the hover under the name of the object underneath.
        Assert.Contains("Hover: middle", Host.Log);
    }

    [Fact]
    public void StreamingAssetPicturesAreLoadedIntoTheListedImagesOnAwake()
    {
        Play.Start("components");
        // One frame more lets the pictures load into their images.
        Host.Frame();

        Texture2D station = Play.Get<Image>("Canvas/pictures/station").sprite.texture;
        Texture2D tunnel = Play.Get<Image>("Canvas/pictures/tunnel").sprite.texture;
        // The two sizes differ, which shows that each image got its own picture.
        Assert.Equal((64, 32), (station.width, station.height));
        Assert.Equal((32, 64), (tunnel.width, tunnel.height));
    }

    [Fact]
    public void AnAnimationEventReachesOnDragonBoneEventSplitIntoNameParameterAndSound()
    {
        Play.Start("components");
        GameObject dragon = new GameObject("dragon");
        AnimEvent anim = dragon.AddComponent<AnimEvent>();
        // An event sent before any listener is added is dropped and not recorded later.
        Host.AnimationEvent(dragon, "OnAnimEvent", "before any listener");
        List<EventData> got = new List<EventData>();
        anim.onDragonBoneEvent += e => got.Add(e);

        // The text is split at '$' into event name, string parameter and sound; the int and float
        // values pass through as given.
        Host.AnimationEvent(dragon, "OnAnimEvent", "jump$left$whistle", 2, 0.5f);
        Host.AnimationEvent(dragon, "OnAnimEvent", "wave");
        Host.AnimationEvent(dragon, "OnAnimEvent", "land$$thud");
        Host.AnimationEvent(dragon, "OnAnimEvent", "", 7);

        // A missing part is left empty: "wave" has an empty parameter and sound, "land$$thud" an
        // empty parameter, and the empty text gives three empty parts.
        Assert.Equal(new[] { "jump left whistle 2 0.5", "wave   0 0", "land  thud 0 0", "   7 0" },
            got.Select(e => e.eventName + " " + e.stringParam + " " + e.sound + " " + e.intParam + " " + e.floatParam));
    }

    [Fact]
    public void ATriggerMeetingAnotherColliderCallsEnterThenStayWhileTheyOverlapThenExit()
    {
        Play.Start("components");
        TriggerEvent trigger = Play.Get<TriggerEvent>("Line/piece");
        List<string> got = new List<string>();
        trigger.onTriggerEnter2D = (t, c) => got.Add("enter " + c.name);
        trigger.onTriggerStay2D = (t, c) => got.Add("stay " + c.name);
        trigger.onTriggerExit2D = (t, c) => got.Add("exit " + c.name);

        Hold("Line/piece", 1, 0);

        // Stay repeats while the two colliders overlap, so order is checked after Distinct and the
        // count separately.
        Assert.Equal(new[] { "enter middle", "stay middle", "exit middle" }, got.Distinct());
        Assert.True(got.Count(g => g == "stay middle") > 1);
        // The exit comes last because the piece is still held past middle when the checks run.
        Assert.Equal("exit middle", got.Last());
        Assert.Contains("OnTriggerEnter2D: middle", Host.Log);
    }

    [Fact]
    public void LockScreenStopsClicksUntilUnlockedOrUntilItsTimeHasPassed()
    {
        Play.ToStartMenu();
        int clicks = 0;
        GameObject button = Play.Find("Canvas/startscene/morebtn/btn_more");
        button.GetComponent<Button>().onClick.AddListener(() => clicks++);

        // A lock with no time holds until UnlockScreen; a frame after each call lets it take
        // effect before the click.
        UIManager.instance.LockScreen();
        Host.Frame();
        Host.Click(button);
        Assert.Equal(0, clicks);
        UIManager.instance.UnlockScreen();
        Host.Frame();
        Host.Click(button);
        Assert.Equal(1, clicks);

        // A lock of 1 s: the click at 0.5 s is blocked and the one at 1.1 s gets through.
        UIManager.instance.LockScreen(1);
        Host.Wait(0.5f);
        Host.Click(button);
        Assert.Equal(1, clicks);
        Host.Wait(0.6f);
        Host.Click(button);
        Assert.Equal(2, clicks);
    }

    [Fact]
    public void UIManagerShowsItsPagesAndParticlesAndDestroysChildren()
    {
        Play.ToStartMenu();
        Transform canvas = Play.Find("Canvas").transform;

        UIManager.instance.ShowGameSetting(canvas);
        // A second ShowGameSetting still leaves only one active settings page under the canvas.
        UIManager.instance.ShowGameSetting(canvas);
        UIManager.instance.ShowADPage(canvas);
        GameObject releax = UIManager.instance.ShowReleax(canvas);
        // A null parent gives no object.
        Assert.Null(UIManager.instance.ShowReleax(null));
        Host.Frame();
        Assert.Single(canvas.Cast<Transform>(), t => t.GetComponent<GameSettingCon>() != null && t.gameObject.activeSelf);
        Assert.True(canvas.Find("GameSetting(Clone)/number").gameObject.activeInHierarchy);
        Assert.True(Play.Find("Canvas/ADTip").GetComponent<UI_ADtip>() != null);
        Assert.Equal(canvas, releax.transform.parent);
        Assert.True(releax.activeInHierarchy);

        UIManager.instance.ShowParticle3D(canvas, new Vector3(10, 20, 0), "Particle/starPartical/kolaStar/prefab/star_yellow");
        // Single() also checks that the canvas holds exactly one particle system after the call.
        ParticleSystem stars = canvas.GetComponentsInChildren<ParticleSystem>().Single();
        Assert.True(stars.isPlaying);
        Assert.Equal(new Vector3(10, 20, 0), stars.transform.localPosition);

        Transform buttons = canvas.Find("startscene/morebtn/more/Rect/Content/Allbtn");
        UIManager.DestroyChildren(buttons);
        // A null parent is accepted and does nothing.
        UIManager.DestroyChildren(null);
        // Unity destroys objects at the end of the frame, so the children are counted one frame
        // later.
        Host.Frame();
        Assert.Equal(0, buttons.childCount);
    }

    // No game prefab holds a Particle2DSystem: this test runs the host on its own data (tests/data) and scene.
    [Fact]
    public void ShowParticlePlaysA2DParticleThatDoesNotPlayOnAwake()
    {
        Host.Reset();
        // Runs on the test data and test scenes, starting in the touch scene.
        Host.Start(Path.Combine(Play.Root, "tests", "data"), Path.Combine(Play.Root, "tests", "scenes"), "touch");
        Transform board = Play.Find("Board").transform;

        // The effect is placed at the given local position under the parent and is playing even
        // though its prefab doesn't play on awake.
        UIManager.instance.ShowParticle(board, new Vector3(1, 2, 0), "Particle/spark");

        Particle2DSystem spark = board.GetComponentInChildren<Particle2DSystem>();
        Assert.False(spark.playOnAwake);
        Assert.True(spark.isPlaying);
        Assert.Equal(new Vector3(1, 2, 0), spark.transform.localPosition);
    }
}

// Records the messages SpriteDragLine sends: to what lies under it (a GameObject) and to itself (the colliders).
public class Messages : MonoBehaviour
{
    /// <summary>
    /// Every message received, in order, for the tests to compare.
    /// </summary>
    public List<string> got = new List<string>();

    void OnHover(GameObject dragged) { got.Add("hover " + dragged.name); }
    void OnDrop(GameObject dragged) { got.Add("drop " + dragged.name); }
    /// <summary>
    /// A message carrying colliders records only the first collider's name.
    /// </summary>
    void OnHover(Collider2D[] under) { got.Add("hover " + under[0].name); }
    /// <summary>
    /// Carries no name, so the list records a bare "out".
    /// </summary>
    void OnHoverOut() { got.Add("out"); }
    void OnDrop(Collider2D[] under) { got.Add("drop " + under[0].name); }
}
