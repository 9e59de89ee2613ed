// The example: starts the game as the Unity player would, plays a short session as a player would, and
// prints the text dump of the screen after each step.
using System;
using UnityEngine;
using UnityEngine.SceneManagement;
using UnityEngine.UI;
using ZendaRa;

public static class Program
{
    public static void Main()
    {
        // Subscribing before anything loads means each later scene load, such as the home scene
        // after the start tap, builds that scene's root objects through Scenes.OnSceneLoaded.
        SceneManager.sceneLoaded += Scenes.OnSceneLoaded;
        var startScene = Scenes.BuildStartScene();
        var text = startScene.transform.Find("StartSceneView/Text").GetComponent<Text>();
        // Frames are stepped until the status text is no longer empty, up to 1200 frames, so the
        // first dump comes after the text fills or the limit is reached.
        for (int i = 0; i < 1200 && text.text == ""; i++) Engine.Frame();
        Show("Start screen after loading");

        Engine.Click(startScene.transform.Find("StartSceneView").GetComponent<Button>());
        Show("Tapped the start screen: the home scene opens the chapter map");

        var stage = MapView.Instance.transform.Find("map2/Button_1/map1");
        // A press and then a release at the stage's world position make one tap on it.
        Engine.Press(stage.position);
        Engine.Release(stage.position);
        Show("Tapped the first stage of the chapter: its info opens for stage "
            + ((LevelInfoContext)Singleton<ContextManager>.Instance.PeekOrNull()).stageId);
        // Pop exits the stage info and resumes the map beneath it on the stack.
        Singleton<ContextManager>.Instance.Pop();

        var hero = new GameObject("Hero107");
        // The Text goes on first because CharacterScrollItem.AddPlayerLevel writes the level into
        // it.
        hero.AddComponent<Text>();
        var item = hero.AddComponent<CharacterScrollItem>();
        item.characterId = "107";
        Singleton<ContextManager>.Instance.Push(new UpgradePlayerContext(item));
        for (int i = 0; i < 70; i++) Engine.Frame();
        Show("Opened the upgrade screen of hero 107 from the hero list");

        var ui = Singleton<UIManager>.Instance;
        var upgradeView = ui.GetSingleUI(ui.GetUIType("UpgradePlayerView"));
        // ButtonCoin takes goldNeed only when the profile holds enough gold; otherwise the click
        // changes nothing.
        Engine.Click(upgradeView.transform.Find("bg/ButtonList/gold/ButtonUP_Unlock").GetComponent<Button>());
        Show("Upgraded hero 107 with gold");
    }

    static void Show(string step)
    {
        Console.WriteLine("== " + step);
        Console.WriteLine(Engine.Dump());
    }
}
