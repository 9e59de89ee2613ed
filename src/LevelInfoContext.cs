using ZendaRa;

/// <summary>
/// Opens the info of one stage, registered as "LevelInfoView".
/// </summary>
public class LevelInfoContext : BaseContext
{
    public string stageId;

    public LevelInfoContext(string stageId) : base(Singleton<UIManager>.Instance.GetUIType("LevelInfoView"))
    {
        this.stageId = stageId;
    }
}
