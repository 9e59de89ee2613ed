// The host's part of the game: what the Unity scenes hold. Scene files are not written; each scene's root
// objects are built here as the scene would hold them, when the scene is loaded.
using UnityEngine;
using UnityEngine.SceneManagement;
using UnityEngine.UI;
using ZendaRa;

public static class Scenes
{
    /// <summary>
    /// The start scene: StartSceneView on the root, and under it the screen that it looks up.
    /// </summary>
    public static GameObject BuildStartScene()
    {
        var root = new GameObject("StartScene");
        var screen = Child(root, "StartSceneView");
        screen.AddComponent<Image>().sprite = new Sprite { name = "start_bg" };
        screen.AddComponent<Button>();
        Child(screen, "Logo_CHN").AddComponent<Image>().sprite = new Sprite { name = "logo_chn" };
        Child(screen, "Logo_US").AddComponent<Image>().sprite = new Sprite { name = "logo_us" };
        var progress = Child(Child(screen, "ProgressBG"), "Progress").AddComponent<Image>();
        progress.sprite = new Sprite { name = "progress" };
        progress.fillAmount = 0;
        // The status text stays hidden until loading ends.
        Child(screen, "Text").AddComponent<Text>().gameObject.SetActive(false);
        root.AddComponent<StartSceneView>();
        return root;
    }

    /// <summary>
    /// The home scene: the object that opens the chapter map.
    /// </summary>
    public static GameObject BuildHomeScene()
    {
        var root = new GameObject("HomeScene");
        root.AddComponent<HomeSceneManager>();
        return root;
    }

    public static void OnSceneLoaded(Scene scene, LoadSceneMode mode)
    {
        if (scene.name == SceneType.STARTSCENE.ToString()) BuildStartScene();
        if (scene.name == SceneType.HOMESCENE.ToString()) BuildHomeScene();
    }

    static GameObject Child(GameObject parent, string name)
    {
        var child = new GameObject(name);
        child.transform.SetParent(parent.transform, false);
        return child;
    }
}
