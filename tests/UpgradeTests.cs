/*
 * Tests drive the hero upgrade screen end to end. Each test sets hero levels, pushes an
 * UpgradePlayerContext for a scroll item and fetches the view by name. It then reads labels,
 * button states and Spine skins by transform path. Payment tests click the gold, ads or diamond
 * option and check currencies, the zero-based hero level, the scroll item label and how many
 * upgrade events fired.
 */
using System.Linq;
using Spine.Unity;
using UnityEngine;
using UnityEngine.UI;
using Xunit;
using ZendaRa;
using ZendaRa.StrategyGameKit;

public class UpgradeTests : GameTest
{
    /// <summary>
    /// Built by Open; the closing test reuses it to reopen the screen for the same hero.
    /// </summary>
    CharacterScrollItem item;
    /// <summary>
    /// Counts characterUpgradeEvent calls; xUnit makes a new instance per test, so each test starts
    /// at zero.
    /// </summary>
    int upgradeEvents;

    static CharacterData Hero(string id) { return StrategyGameData.Instance.characterDataConfig.characterDataDictionary[id]; }
    /// <summary>
    /// Every label path is relative to the view's "bg" child.
    /// </summary>
    static string Shown(UpgradePlayerView view, string path) { return Find<Text>(view.transform, "bg/" + path).text; }
    /// <summary>
    /// Single throws unless the option group holds exactly one Button.
    /// </summary>
    static Button Pay(UpgradePlayerView view, string way) { return view.transform.Find("bg/ButtonList/" + way).GetComponentsInChildren<Button>().Single(); }
    /// <summary>
    /// activeSelf reads the group's own flag, ignoring whether its parents are active.
    /// </summary>
    static bool Offered(UpgradePlayerView view, string way) { return view.transform.Find("bg/ButtonList/" + way).gameObject.activeSelf; }

    static string[] Stats(UpgradePlayerView view, string side, string suffix)
    {
        // Order is attack, defense, live, cd; the "after" column names carry the " (1)" suffix
        // except cd, which is shared unsuffixed.
        return new[] { "attack" + suffix, "defense" + suffix, "live" + suffix, "cd" }.Select(s => Shown(view, side + "/" + s + "/Text")).ToArray();
    }

    static SkeletonAnimation[] Model(UpgradePlayerView view)
    {
        // Takes the last child of the stage, so after a model swap it reads the newest one.
        return view.transform.Find("Len/Stage").GetChild(view.transform.Find("Len/Stage").childCount - 1).GetComponentsInChildren<SkeletonAnimation>();
    }

    UpgradePlayerView Open(int level)
    {
        // Level is zero-based while the label shows Level+1, so level 0 reads "LV.1".
        Hero("107").Level = level;
        // Hero 999 gets the same level so tests can check that upgrading 107 leaves it alone.
        Hero("999").Level = level;
        var hero = new GameObject("Hero107");
        // The Text lets tests read the item's label after an upgrade.
        hero.AddComponent<Text>();
        item = hero.AddComponent<CharacterScrollItem>();
        item.characterId = "107";
        var context = new UpgradePlayerContext(item);
        // Fails the test if the event reports a different item than the one opened.
        context.characterUpgradeEvent.AddListener(upgraded => { Assert.Same(item, upgraded); upgradeEvents++; });
        Contexts.Push(context);
        Engine.Frame();
        return (UpgradePlayerView)View("UpgradePlayerView");
    }

    [Fact]
    public void AtLevelZeroTheScreenShowsBaseStatsTheNextRowAndTheModel()
    {
        var view = Open(0);
        Assert.Equal("LV.1", Shown(view, "LV"));
        Assert.Equal(new[] { "50", "20", "300", "8" }, Stats(view, "upgrade_before", ""));
        // Each level adds 10 attack, 4 defense and 40 live while cd stays 8: 50/20/300 becomes
        // 60/24/340.
        Assert.Equal(new[] { "60", "24", "340", "8" }, Stats(view, "upgrade_after", " (1)"));
        Assert.Equal("A melee hero whose heavy blows knock enemies into the air.", Shown(view, "Image/Text"));
        Assert.Equal("Berlin Sans FB Demi", Find<Text>(view.transform, "bg/Image/Text").font.name);
        Assert.Equal("Upgrade", Shown(view, "ButtonList/gold/ButtonUP_Unlock/Text (1)"));
        Assert.True(Offered(view, "gold") && Offered(view, "ads") && Offered(view, "diamond"));

        // The display model carries neither Character nor AI_Mx100.
        var model = view.transform.Find("Len/Stage").GetChild(0);
        Assert.Null(model.GetComponent<Character>());
        Assert.Null(model.GetComponent<AI_Mx100>());
        Assert.All(Model(view), s => Assert.Equal("Mx107_01", s.initialSkinName));
        Frames(10, 0.1f);
        Assert.All(Model(view), s => Assert.True(s.AnimationName == "IDLE1" && !s.loop));
    }

    [Fact]
    public void AMiddleLevelShowsItsRowsAndSkinAndHidesOptionsWithNegativeCosts()
    {
        // Set before opening so the font check sees the Chinese font.
        Application.systemLanguage = SystemLanguage.Chinese;
        var view = Open(4);
        Assert.Equal("LV.5", Shown(view, "LV"));
        // Level 4 gives 50+4×10=90 attack, 20+4×4=36 defense and 300+4×40=460 live.
        Assert.Equal(new[] { "90", "36", "460", "8" }, Stats(view, "upgrade_before", ""));
        Assert.Equal(new[] { "100", "40", "500", "8" }, Stats(view, "upgrade_after", " (1)"));
        Assert.Equal("汉仪粗圆简", Find<Text>(view.transform, "bg/Image/Text").font.name);
        Assert.All(Model(view), s => Assert.Equal("Mx107_05", s.initialSkinName));
        Assert.True(Offered(view, "gold") && Offered(view, "diamond"));
        Assert.False(Offered(view, "ads"));
    }

    [Fact]
    public void AtMaxLevelTheLastRowShowsAndNoOptionWorks()
    {
        var view = Open(9);
        Assert.Equal("LV.10", Shown(view, "LV"));
        // Level 9 gives 140/56/660; only the before column remains, moved to x=135.
        Assert.Equal(new[] { "140", "56", "660" }, Stats(view, "upgrade_before", "").Take(3));
        Assert.False(view.transform.Find("bg/upgrade_after").gameObject.activeSelf);
        Assert.Equal(new Vector3(135, 0, 0), view.transform.Find("bg/upgrade_before").GetComponent<RectTransform>().localPosition);
        Assert.All(Model(view), s => Assert.Equal("Mx107_10", s.initialSkinName));
        Assert.False(view.transform.Find("bg/ButtonList/gold/ButtonUP_Unlock").gameObject.activeSelf);
        var diamond = Pay(view, "diamond");
        Assert.False(diamond.interactable);

        // Forcing the disabled button clickable still spends nothing and keeps level 9.
        diamond.interactable = true;
        Engine.Click(diamond);
        Assert.Equal(9, Hero("107").Level);
        Assert.Equal(50, Profile.diamond);
    }

    [Fact]
    public void GoldPaysEachRowOnceAndTellsTheHeroList()
    {
        var view = Open(0);
        Engine.Click(Pay(view, "gold"));
        // Gold costs 200 at level 0 (1000 to 800) and 300 at level 1 (800 to 500).
        Assert.Equal(800, Profile.gold);
        Assert.Equal(1, Hero("107").Level);
        Assert.Equal(1, Hero("999").Level);
        Assert.Equal(60, Hero("107").attack);
        Assert.Equal("LV.2", item.GetComponent<Text>().text);
        Assert.Equal(1, upgradeEvents);
        Assert.Equal("LV.2", Shown(view, "LV"));
        Assert.Equal(new[] { "70", "28", "380", "8" }, Stats(view, "upgrade_after", " (1)"));

        Engine.Click(Pay(view, "gold"));
        Assert.Equal(500, Profile.gold);
        Assert.Equal(2, Hero("107").Level);
        Assert.Equal(2, upgradeEvents);
        Frames(2, 0.1f);
        Assert.All(Model(view), s => Assert.Equal("Mx107_03", s.initialSkinName));
        // A single stage child means the old model was replaced rather than stacked.
        Assert.Equal(1, view.transform.Find("Len/Stage").childCount);
    }

    [Fact]
    public void TooLittleGoldDoesNothing()
    {
        // One below the 200 gold the first upgrade costs.
        Profile.gold = 199;
        var view = Open(0);
        Engine.Click(Pay(view, "gold"));
        Assert.Equal(199, Profile.gold);
        Assert.Equal(0, Hero("107").Level);
        Assert.Equal(0, upgradeEvents);
    }

    [Fact]
    public void AVideoPaysForOneUpgrade()
    {
        var view = Open(0);
        Engine.Click(Pay(view, "ads"));
        Assert.Equal(1, Hero("107").Level);
        // The ad upgrade leaves both currencies at their starting values.
        Assert.Equal(1000, Profile.gold);
        Assert.Equal(50, Profile.diamond);
    }

    [Fact]
    public void DiamondsPayOrTheTipOpensAndHidesTheModel()
    {
        var view = Open(0);
        Engine.Click(Pay(view, "diamond"));
        // The level 0 diamond upgrade costs 20: 50 becomes 30.
        Assert.Equal(30, Profile.diamond);
        Assert.Equal(1, Hero("107").Level);

        // 29 diamonds is too few for this upgrade, so the no-diamond tip is pushed and the stage
        // is hidden until its left button closes it.
        Profile.diamond = 29;
        Engine.Click(Pay(view, "diamond"));
        Assert.Equal(1, Hero("107").Level);
        Assert.IsType<NoDiamondTipContext>(Contexts.PeekOrNull());
        Assert.False(view.transform.Find("Len/Stage").gameObject.activeSelf);

        Engine.Click(Find<Button>(View("NoDiamondTipView").transform, "bg/Button_left"));
        Assert.True(view.transform.Find("Len/Stage").gameObject.activeSelf);
    }

    [Fact]
    public void TheStepToLevelNineSwitchesToTheMaxState()
    {
        Profile.diamond = 1000;
        var view = Open(8);
        Assert.False(Offered(view, "gold"));
        var diamond = Pay(view, "diamond");
        Engine.Click(diamond);
        // The step from level 8 to 9 costs 100 diamonds, then shrinks the after column to zero
        // scale.
        Assert.Equal(900, Profile.diamond);
        Assert.Equal(9, Hero("107").Level);
        Assert.Equal("LV.10", Shown(view, "LV"));
        Assert.Equal(Vector3.zero, view.transform.Find("bg/upgrade_after").localScale);
        Assert.False(diamond.interactable);

        diamond.interactable = true;
        Engine.Click(diamond);
        Assert.Equal(900, Profile.diamond);
    }

    [Fact]
    public void ClosingDestroysTheScreenAndOpeningAgainRebuildsIt()
    {
        var view = Open(0);
        Engine.Click(Pay(view, "gold"));
        Engine.Click(Find<Button>(view.transform, "bg/Button_close"));
        // Unity's == reports a destroyed object as null.
        Assert.True(view == null);
        Assert.Null(Contexts.PeekOrNull());

        Contexts.Push(new UpgradePlayerContext(item));
        var again = (UpgradePlayerView)View("UpgradePlayerView");
        Assert.NotSame(view, again);
        // The level bought before closing survives, so the rebuilt screen shows LV.2.
        Assert.Equal("LV.2", Shown(again, "LV"));
    }
}
