using UnityEngine;

/// <summary>
/// Shared UI art, from the prefab Resources/Prefab/UISpriteArray.
/// </summary>
public class WiardGameData
{
    private static WiardGameData instance;

    public static WiardGameData Instance
    {
        get
        {
            if (instance == null) instance = new WiardGameData();
            return instance;
        }
    }

    public UISpriteArray UISpriteArray = Resources.Load<GameObject>("Prefab/UISpriteArray").GetComponent<UISpriteArray>();
}

/// <summary>
/// The chapter buttons use 1 (open), 2 (locked) and 5 (shown).
/// </summary>
public class UISpriteArray : MonoBehaviour
{
    public Sprite[] mySprites;
}
