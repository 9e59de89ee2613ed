using System.Reflection;
using UnityEngine;
using Xunit;
using ZendaRa;
using ZendaRa.StrategyGameKit;

// The engine stand-in and the game keep static state, so tests run one at a time.
[assembly: CollectionBehavior(DisableTestParallelization = true)]

/// <summary>
/// Each test starts from a fresh engine, fresh game singletons and freshly loaded game data.
/// </summary>
public abstract class GameTest
{
    protected GameTest()
    {
        Engine.Reset();
        foreach (var type in new[] { typeof(Singleton<ContextManager>), typeof(Singleton<UIManager>), typeof(Singleton<XJEventManager>) })
            type.GetField("instance", BindingFlags.NonPublic | BindingFlags.Static).SetValue(null, null);
        typeof(MapView).GetField("tempChapter", BindingFlags.NonPublic | BindingFlags.Static).SetValue(null, 0);
        HomeSceneManager.enterHomeSceneMode = EnterHomeSceneMode.none;
        StrategyGameData.Load();
    }

    protected static ContextManager Contexts { get { return Singleton<ContextManager>.Instance; } }
    protected static Profile Profile { get { return StrategyGameData.Instance.profile; } }

    protected static BaseView View(string name)
    {
        return Singleton<UIManager>.Instance.GetSingleUI(Singleton<UIManager>.Instance.GetUIType(name));
    }

    protected static T Find<T>(Transform root, string path)
    {
        return root.Find(path).GetComponent<T>();
    }

    protected static void Frames(int count, float seconds)
    {
        for (int i = 0; i < count; i++) Engine.Frame(seconds);
    }
}
