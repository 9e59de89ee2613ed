/*
 * Builds the start scene through the host and checks its loading bar and its tap-to-start button.
 * It also checks the network timeout, and the logo and texts chosen by system language.
 */
using UnityEngine;
using UnityEngine.SceneManagement;
using UnityEngine.UI;
using Xunit;
using ZendaRa;

public class StartSceneTests : GameTest
{
    GameObject startScene;

    T Part<T>(string path) { return Find<T>(startScene.transform, "StartSceneView/" + path); }

    void Start()
    {
        SceneManager.sceneLoaded += Scenes.OnSceneLoaded;
        // The listener is added before building, so the scene that the start button loads is built
        // by the host.
        startScene = Scenes.BuildStartScene();
    }

    [Fact]
    public void TheBarFollowsLoadingThenTheArmedButtonOpensTheHomeMap()
    {
        Start();
        Engine.Frame();
        Engine.Frame();
        Assert.Equal(0.5f, Part<Image>("ProgressBG/Progress").fillAmount);
        Engine.Click(Find<Button>(startScene.transform, "StartSceneView"));
        // The button is not yet armed, so the click leaves the start scene in place; == is used
        // because a destroyed object is still a reference and only compares equal to null.
        Assert.False(startScene == null);

        Frames(3, 0.1f);
        // Three 0.1 s frames finish loading.
        Assert.Equal(1f, Part<Image>("ProgressBG/Progress").fillAmount);
        Assert.Equal("Tap to start", Part<Text>("Text").text);
        Assert.True(startScene.transform.Find("StartSceneView/Logo_US").gameObject.activeSelf);
        Assert.False(startScene.transform.Find("StartSceneView/Logo_CHN").gameObject.activeSelf);

        Engine.Click(Find<Button>(startScene.transform, "StartSceneView"));
        Engine.Frame();
        Assert.True(startScene == null);
        Assert.IsType<MapContext>(Contexts.PeekOrNull());
        Assert.True(MapView.Instance.gameObject.activeInHierarchy);
        Assert.False(ZendaRaFramework.Instance == null);
    }

    [Fact]
    public void WithoutNetworkTheScreenTimesOutAndTheButtonStaysDead()
    {
        Application.internetReachability = NetworkReachability.NotReachable;
        Start();
        Frames(99, 0.1f);
        // After 9.9 s of frames the message is still empty and hidden; by 10.4 s it shows the
        // timeout, so the limit falls between.
        Assert.Equal("", Part<Text>("Text").text);
        Assert.False(Part<Text>("Text").gameObject.activeSelf);
        Frames(5, 0.1f);
        Assert.Equal("Request timeout", Part<Text>("Text").text);
        Assert.True(Part<Text>("Text").gameObject.activeSelf);

        Engine.Click(Find<Button>(startScene.transform, "StartSceneView"));
        Engine.Frame();
        // The button stays dead after the timeout, and no map opens.
        Assert.False(startScene == null);
        Assert.Null(Contexts.PeekOrNull());
    }

    [Fact]
    public void AChineseSystemGetsTheChineseLogoAndTexts()
    {
        Application.systemLanguage = SystemLanguage.Chinese;
        Start();
        Frames(4, 0.1f);
        Assert.True(startScene.transform.Find("StartSceneView/Logo_CHN").gameObject.activeSelf);
        Assert.False(startScene.transform.Find("StartSceneView/Logo_US").gameObject.activeSelf);
        Assert.Equal("点击屏幕开始游戏", Part<Text>("Text").text);
    }
}
