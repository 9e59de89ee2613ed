using System;
using UnityEngine;

/// <summary>
/// The tutorial overlay. Instance is set only while it is enabled; while it is, the map ignores taps and
/// the guide drives it through GUIDE_EVENT_BLOCK events instead.
/// </summary>
public class GuideView_ : MonoBehaviour
{
    public static GuideView_ Instance;

    void OnEnable()
    {
        Instance = this;
    }

    void OnDisable()
    {
        Instance = null;
    }
}

/// <summary>
/// A guide step: its id and the name of the object it points at.
/// </summary>
public class GuideEvent : EventArgs
{
    public string GuideId;
    public string GuideGameObj;

    public GuideEvent(string guideId, string guideGameObj)
    {
        GuideId = guideId;
        GuideGameObj = guideGameObj;
    }
}
