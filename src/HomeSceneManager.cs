using UnityEngine;
using ZendaRa;

/// <summary>
/// How the home scene was entered.
/// </summary>
public enum EnterHomeSceneMode
{
    none,
    fromBattle,
}

/// <summary>
/// Sits in the home scene and opens the chapter map when the scene starts.
/// </summary>
public class HomeSceneManager : MonoBehaviour
{
    /// <summary>
    /// Set by the battle before it loads the home scene; the map reads it and puts it back to none.
    /// </summary>
    public static EnterHomeSceneMode enterHomeSceneMode;

    void Start()
    {
        Singleton<ContextManager>.Instance.Push(new MapContext());
    }
}
