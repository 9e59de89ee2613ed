using System;
using UnityEngine;
using UnityEngine.UI;

/// <summary>
/// A chapter button of the map: a click calls back with its chapter number.
/// </summary>
public class MapChapterBtn : MonoBehaviour
{
    public void Initialize(int chapter, Action<int> callback)
    {
        GetComponent<Button>().onClick.AddListener(() => callback(chapter));
    }
}
