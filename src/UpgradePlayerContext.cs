using UnityEngine;
using UnityEngine.Events;
using UnityEngine.UI;
using ZendaRa;

/// <summary>
/// Opens the upgrade screen for the hero of one hero list item.
/// </summary>
public class UpgradePlayerContext : BaseContext
{
    /// <summary>
    /// The id of the hero being upgraded.
    /// </summary>
    public static string ID;
    public static UpgradePlayerContext Instance;

    public CharacterScrollItem csi;
    public CharacterUpgradeEvent characterUpgradeEvent = new CharacterUpgradeEvent();

    public UpgradePlayerContext(CharacterScrollItem csi) : base(Singleton<UIManager>.Instance.GetUIType("UpgradePlayerView"))
    {
        this.csi = csi;
        ID = csi.characterId;
        Instance = this;
    }
}

/// <summary>
/// Raised with the hero's list item after each upgrade.
/// </summary>
public class CharacterUpgradeEvent : UnityEvent<CharacterScrollItem>
{
}

/// <summary>
/// One hero in the hero list: its id, and its level shown on its Text.
/// </summary>
public class CharacterScrollItem : MonoBehaviour
{
    public string characterId;

    public void AddPlayerLevel(int level)
    {
        GetComponent<Text>().text = "LV." + (level + 1);
    }
}

/// <summary>
/// Scrolls the hero list; the list itself is not among these scripts.
/// </summary>
public class PlayerScrollHelper : MonoBehaviour
{
}
