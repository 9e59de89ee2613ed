using ZendaRa;

/// <summary>
/// Opens the chapter map, registered as "MapView".
/// </summary>
public class MapContext : BaseContext
{
    public MapContext() : base(Singleton<UIManager>.Instance.GetUIType("MapView"))
    {
    }
}
