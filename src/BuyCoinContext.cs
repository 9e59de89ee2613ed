using ZendaRa;

/// <summary>
/// Opens the shop, registered as "BuyCoinView".
/// </summary>
public class BuyCoinContext : BaseContext
{
    public BuyCoinContext() : base(Singleton<UIManager>.Instance.GetUIType("BuyCoinView"))
    {
    }
}
