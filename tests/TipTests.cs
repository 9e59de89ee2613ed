/*
 * Opens the no-diamond tip over the map and checks its texts. It also checks that cancel closes
 * the tip, that confirm swaps it for the shop, and that the player information context shows its
 * view.
 */
using UnityEngine;
using UnityEngine.UI;
using Xunit;
using ZendaRa;

public class TipTests : GameTest
{
    static NoDiamondTipView OpenTipOverMap()
    {
        Contexts.Push(new MapContext());
        Contexts.Push(new NoDiamondTipContext());
        return (NoDiamondTipView)View("NoDiamondTipView");
    }

    [Fact]
    public void TheTipShowsItsTextsAndCancelClosesIt()
    {
        var tip = OpenTipOverMap();
        Assert.Equal("Not enough diamonds. Go to the shop?", Find<Text>(tip.transform, "bg/bg/decribe").text);
        Assert.Equal("Cancel", Find<Text>(tip.transform, "bg/Button_left/Text (1)").text);
        Assert.Equal("Go", Find<Text>(tip.transform, "bg/Button_right/Text (1)").text);
        // Opening the tip leaves AcitivityConfirmView.Instance with return type NoDiamond, and
        // leaves the map under it paused.
        Assert.Equal(ReturnType.NoDiamond, AcitivityConfirmView.Instance.returnType);
        Assert.True(MapView.Instance.isStopRaycast);

        Engine.Click(Find<Button>(tip.transform, "bg/Button_left"));
        Assert.False(tip.gameObject.activeSelf);
        Assert.IsType<MapContext>(Contexts.PeekOrNull());
        Assert.False(MapView.Instance.isStopRaycast);
    }

    [Fact]
    public void ConfirmOpensTheShopAndClosingTheShopClosesTheTipToo()
    {
        var tip = OpenTipOverMap();
        Engine.Click(Find<Button>(tip.transform, "bg/Button_right"));
        Assert.IsType<BuyCoinContext>(Contexts.PeekOrNull());
        Assert.True(View("BuyCoinView").gameObject.activeSelf);
        // Confirm hides the tip as the shop opens.
        Assert.False(tip.gameObject.activeSelf);

        Contexts.Pop();
        Assert.False(View("BuyCoinView").gameObject.activeSelf);
        // Popping the shop goes straight back to the map: the tip stays hidden and the map takes
        // raycasts again.
        Assert.False(tip.gameObject.activeSelf);
        Assert.IsType<MapContext>(Contexts.PeekOrNull());
        Assert.False(MapView.Instance.isStopRaycast);
    }

    [Fact]
    public void PlayerInformationOpensItsRegisteredView()
    {
        // View gets the registered view even before its context is pushed, and the view starts
        // hidden.
        Assert.False(View("PlayerInformationView").gameObject.activeSelf);
        Contexts.Push(new PlayerInformationContext());
        Assert.True(View("PlayerInformationView").gameObject.activeSelf);
    }
}
