/*
 * Opens the world map through the context stack and checks what it shows for the player's
 * progress. It also checks that press and release on stage polygons open a stage's info; that
 * chapter buttons, returning from battle and guide steps pick the chapter and stage; and that
 * closing silences the map. Stage ids run on from chapter to chapter, seven per chapter, so stage
 * s of chapter c is 1000 + 7 × (c − 1) + s; for example, chapter 2 stage 6 gives 1013.
 */
using System.Linq;
using Spine.Unity;
using UnityEngine;
using UnityEngine.SceneManagement;
using UnityEngine.UI;
using Xunit;
using ZendaRa;
using ZendaRa.StrategyGameKit;

public class MapTests : GameTest
{
    /// <summary>
    /// The gray that stages past the current one carry.
    /// </summary>
    static readonly Color Dim = new Color(0.3529412f, 0.3529412f, 0.3529412f);

    static MapView OpenMap()
    {
        Contexts.Push(new MapContext());
        return MapView.Instance;
    }

    static Transform Map(MapView view, int chapter) { return view.transform.Find("map" + chapter); }
    static Button Chapter(MapView view, int chapter) { return Find<Button>(view.transform, "scrollrect/mask/content/chapter" + chapter); }
    static bool Flag(Transform map, int stage) { return map.Find("flag/flag" + stage).gameObject.activeSelf; }
    static Vector3 Stage(Transform map, int stage) { return map.Find("Button_" + stage + "/map" + stage).position; }

    static string OpenedStage()
    {
        var context = Contexts.PeekOrNull() as LevelInfoContext;
        // Gives null when the top context is not a stage's info, so checks can tell that nothing
        // opened.
        return context == null ? null : context.stageId;
    }

    static void Tap(Vector3 point)
    {
        Engine.Press(point);
        Engine.Release(point);
    }

    [Fact]
    public void OpensOnTheCurrentChapterWithFlagsMarkerAndLockedStages()
    {
        var view = OpenMap();
        var map = Map(view, 2);
        // With the default progress, chapter 2 is current and its map is the view's second child.
        Assert.Same(map, view.transform.GetChild(1));
        Assert.Equal(new[] { "chapter_open", "chapter_current", "chapter_locked", "chapter_locked" },
            Enumerable.Range(1, 4).Select(i => Chapter(view, i).image.sprite.name));
        // Locked chapters have their buttons disabled.
        Assert.Equal(new[] { true, true, false, false }, Enumerable.Range(1, 4).Select(i => Chapter(view, i).enabled));
        Assert.Equal("Chapter 3", Find<Text>(view.transform, "scrollrect/mask/content/chapter3/Text").text);

        Assert.Equal(new[] { true, true, false, false, false, false, false }, Enumerable.Range(1, 7).Select(i => Flag(map, i)));
        Assert.Equal("animation", map.Find("flag/fight3").GetComponentsInChildren<SkeletonAnimation>().Single().AnimationName);
        for (int i = 1; i <= 7; i++)
        {
            Assert.Equal(i > 3 ? Dim : Color.white, Find<Image>(map, "Button_" + i).color);
            // Stages beyond the current stage 3 are dimmed and their colliders disabled, so they
            // cannot be tapped.
            Assert.Equal(i <= 3, Find<PolygonCollider2D>(map, "Button_" + i + "/map" + i).enabled);
        }
    }

    [Fact]
    public void AClearedCurrentStageShowsAFlagInsteadOfTheMarker()
    {
        // A ClearanceStage of 1 is what marks the current stage as cleared here.
        PlayerPrefs.SetInt("ClearanceStage", 1);
        var map = Map(OpenMap(), 2);
        Assert.True(Flag(map, 3));
        Assert.Empty(map.Find("flag/fight3").GetComponentsInChildren<SkeletonAnimation>());
    }

    [Fact]
    public void ReturningFromABattleShowsTheChapterFoughtOrTheNewOneFirstPassed()
    {
        // The home scene's objects are built only through this listener.
        SceneManager.sceneLoaded += Scenes.OnSceneLoaded;
        Profile.MainMissionProgress = "1007";
        OpenMap();

        // Progress moves from 1007, the last stage of chapter 1, to 1008, and the stage fought is
        // 1007, so chapter 1 is passed for the first time.
        Profile.MainMissionProgress = "1008";
        StrategyGameData.Instance.currentStageId = "1007";
        HomeSceneManager.enterHomeSceneMode = EnterHomeSceneMode.fromBattle;
        SMSceneManager.Instance.LoadScreen(SceneType.HOMESCENE);
        // The scene load takes effect at the next frame, so the new map exists only after it.
        Engine.Frame();
        Assert.NotNull(Map(MapView.Instance, 2));
        Assert.Equal("chapter_current", Chapter(MapView.Instance, 2).image.sprite.name);
        Assert.Equal(new[] { 1, 0, 0, 0 }, PlayerPrefsX.GetIntArray("ChapterFirstPass", 0, 4));
        // The mode is used up on arrival.
        Assert.Equal(EnterHomeSceneMode.none, HomeSceneManager.enterHomeSceneMode);

        StrategyGameData.Instance.currentStageId = "1003";
        HomeSceneManager.enterHomeSceneMode = EnterHomeSceneMode.fromBattle;
        SMSceneManager.Instance.LoadScreen(SceneType.HOMESCENE);
        Engine.Frame();
        // Chapter 1 has already been passed once, so this return shows the chapter fought, 1003
        // being in chapter 1, with every stage flagged.
        var map = Map(MapView.Instance, 1);
        Assert.Equal("chapter_current", Chapter(MapView.Instance, 1).image.sprite.name);
        Assert.All(Enumerable.Range(1, 7), i => Assert.True(Flag(map, i)));
        Tap(Stage(map, 5));
        Assert.Equal("1005", OpenedStage());
    }

    [Fact]
    public void AChapterButtonSwitchesTheMapAndItsStages()
    {
        Profile.MainMissionProgress = "1025";
        var view = OpenMap();
        Assert.Equal("map1_bg", Find<Image>(view.transform, "map4").sprite.name);

        // Progress 1025 is chapter 4 stage 4, so chapter 4 opens first and every chapter can be
        // chosen.
        Engine.Click(Chapter(view, 2));
        // Switching replaces the chapter 4 map rather than adding a second one.
        Assert.Null(Map(view, 4));
        var map = Map(view, 2);
        Assert.Equal("map2_bg", map.GetComponent<Image>().sprite.name);
        Assert.Equal(new[] { "chapter_open", "chapter_current", "chapter_open", "chapter_open" },
            Enumerable.Range(1, 4).Select(i => Chapter(view, i).image.sprite.name));
        Assert.All(Enumerable.Range(1, 7), i => Assert.True(Flag(map, i)));
        Tap(Stage(map, 6));
        Assert.Equal("1013", OpenedStage());
    }

    [Fact]
    public void PressAndReleaseOnOneStageOpensItsInfo()
    {
        var view = OpenMap();
        var map = Map(view, 2);
        Tap(Stage(map, 2));
        Assert.Equal("1009", OpenedStage());
        Assert.True(View("LevelInfoView").gameObject.activeSelf);
        Assert.Equal(Color.white, Find<Image>(map, "Button_2").color);
        // Opening the info pauses the map beneath it, and the pressed stage is back to white.
        Assert.True(view.isStopRaycast);
    }

    [Fact]
    public void APressTintsDraggingOffRestoresAndReleasingElsewhereOpensNothing()
    {
        var map = Map(OpenMap(), 2);
        var stage = Find<Image>(map, "Button_1");
        Engine.Press(Stage(map, 1));
        Engine.Hold(Stage(map, 1));
        // Holding on a stage tints it to 180/255 gray.
        Assert.Equal(new Color(180f / 255, 180f / 255, 180f / 255), stage.color);
        Engine.Hold(Stage(map, 2));
        Assert.Equal(Color.white, stage.color);
        Engine.Release(Stage(map, 2));
        // A release on a stage other than the one pressed opens nothing.
        Assert.IsType<MapContext>(Contexts.PeekOrNull());

        // Stage 5 is past the current stage, so its disabled collider takes no tap.
        Tap(Stage(map, 5));
        Assert.IsType<MapContext>(Contexts.PeekOrNull());
    }

    [Fact]
    public void TapsAreIgnoredWhileAGuideShowsOrTheMapIsPaused()
    {
        var map = Map(OpenMap(), 2);
        var guide = new GameObject("Guide").AddComponent<GuideView_>();
        // While a GuideView_ object is active, a tap opens nothing.
        Tap(Stage(map, 1));
        Assert.IsType<MapContext>(Contexts.PeekOrNull());

        guide.gameObject.SetActive(false);
        Contexts.Push(new PlayerInformationContext());
        Tap(Stage(map, 1));
        // With the guide gone, the pushed context pauses the map, so the tap still opens nothing.
        Assert.IsType<PlayerInformationContext>(Contexts.PeekOrNull());
    }

    [Theory]
    [InlineData("11003", "map1", "1008")]
    [InlineData("14003", "map4", "1011")]
    [InlineData("16003", "map7", "1014")]
    [InlineData("17003", "map3", "1010")]
    public void AGuideStepOpensTheStageItNames(string guideId, string stage, string stageId)
    {
        var view = OpenMap();
        new GameObject("Guide").AddComponent<GuideView_>();
        var events = Singleton<XJEventManager>.Instance;
        events.DispatchEvent(XJEventType.GUIDE_EVENT_BLOCK, this, new GuideEvent("12003", stage));
        // Guide id 12003 opens nothing, even though it names a stage.
        Assert.IsType<MapContext>(Contexts.PeekOrNull());
        events.DispatchEvent(XJEventType.GUIDE_EVENT_BLOCK, this, new GuideEvent(guideId, stage));
        Assert.Equal(stageId, OpenedStage());
        // The guide's stage opens on the chapter 2 map; for example, map1 gives 1008 and map7
        // gives 1014. The stage button is left white.
        Assert.Equal(Color.white, Find<Image>(Map(view, 2), "Button_" + stage.Substring(3)).color);
    }

    [Fact]
    public void TheCloseButtonPopsTheMapAndItStopsHearingTheGuide()
    {
        var view = OpenMap();
        Engine.Click(Find<Button>(view.transform, "Button_close"));
        Assert.False(view.gameObject.activeSelf);
        Assert.Null(MapView.Instance);
        Assert.Null(Contexts.PeekOrNull());

        Singleton<XJEventManager>.Instance.DispatchEvent(XJEventType.GUIDE_EVENT_BLOCK, this, new GuideEvent("11003", "map1"));
        // A guide step that would open stage 1008 on an open map now pushes nothing.
        Assert.Null(Contexts.PeekOrNull());
    }
}
