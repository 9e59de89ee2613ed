/*
 * Checks the framework parts the screens rest on. These are the context stack that shows, pauses
 * and resumes views, the event manager that calls listeners by event type, texts chosen by system
 * language, and the table of registered views.
 */
using System;
using System.Collections.Generic;
using UnityEngine;
using Xunit;
using ZendaRa;

public class FrameworkTests : GameTest
{
    [Fact]
    public void PushPausesTheTopAndPopResumesTheOneBelow()
    {
        Contexts.Push(new MapContext());
        var map = (MapView)View("MapView");
        Contexts.Push(new PlayerInformationContext());
        // Pushing a second context leaves the map active but stops its raycasts.
        Assert.True(map.isStopRaycast);
        Assert.True(View("PlayerInformationView").gameObject.activeSelf);

        Contexts.Pop();
        Assert.False(View("PlayerInformationView").gameObject.activeSelf);
        Assert.False(map.isStopRaycast);
        Assert.IsType<MapContext>(Contexts.PeekOrNull());

        Contexts.Pop();
        // The second Pop empties the stack; the third finds it empty and must leave it so without
        // throwing.
        Contexts.Pop();
        Assert.False(map.gameObject.activeSelf);
        Assert.Null(Contexts.PeekOrNull());
    }

    [Fact]
    public void EventsReachTheirTypesListenersUntilAnEqualDelegateRemovesThem()
    {
        var heard = new List<EventArgs>();
        var events = Singleton<XJEventManager>.Instance;
        var args = new EventArgs();
        events.AddListener(XJEventType.GAME_WIN, (sender, e) => heard.Add(e));
        events.AddListener(XJEventType.GAME_FAIL, new EventHandler(new Listener(heard).Heard));
        events.DispatchEvent(XJEventType.GAME_WIN, this, args);
        Assert.Equal(new[] { args }, heard);

        var listener = new Listener(heard);
        events.AddListener(XJEventType.GAME_FAIL, new EventHandler(listener.Heard));
        // A new delegate for the same method on the same object counts as equal, so it removes the
        // one just added, while the other Listener added earlier stays.
        events.RemoveListener(XJEventType.GAME_FAIL, new EventHandler(listener.Heard));
        events.DispatchEvent(XJEventType.GAME_FAIL, this, args);
        Assert.Equal(2, heard.Count);
        events.DispatchEvent(XJEventType.GUIDE_EVENT_BLOCK, this, args);
        // An event type with no listeners calls nothing, so the count stays at 2.
        Assert.Equal(2, heard.Count);
    }

    class Listener
    {
        readonly List<EventArgs> heard;
        public Listener(List<EventArgs> heard) { this.heard = heard; }
        public void Heard(object sender, EventArgs e) { heard.Add(e); }
    }

    [Fact]
    public void TextsComeInTheSystemLanguage()
    {
        Assert.Equal("Cancel", LTLocalization.GetText("1019"));
        Application.systemLanguage = SystemLanguage.Chinese;
        // The language is read from Application.systemLanguage when asked, so changing it mid-test
        // switches the texts.
        Assert.Equal(LanguageType.CN, LTLocalization.LanguageType);
        Assert.Equal("取消", LTLocalization.GetText("1019"));
    }

    [Fact]
    public void EveryRegisteredViewHasItsPrefabAndView()
    {
        foreach (var name in new[] { "MapView", "LevelInfoView", "NoDiamondTipView", "BuyCoinView", "AcitivityConfirmView", "PlayerInformationView", "UpgradePlayerView" })
            Assert.NotNull(Resources.Load<GameObject>(Singleton<UIManager>.Instance.GetUIType(name).Path).GetComponent<BaseView>());
    }
}
