using UnityEngine;

/// <summary>
/// Sits on a stage's collider and keeps the index of that stage in the stage list.
/// </summary>
public class MapChoose : MonoBehaviour
{
    public int mapIndex;

    public void Initialize(int index)
    {
        mapIndex = index;
    }
}
