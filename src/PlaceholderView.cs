using ZendaRa;

/// <summary>
/// A view whose screen is not among these scripts (stage info, shop, player information, activity
/// confirm): a blank placeholder that shows while its context is open.
/// </summary>
public class PlaceholderView : BaseView
{
    public override void OnEnter(BaseContext context)
    {
        base.OnEnter(context);
        gameObject.SetActive(true);
    }

    public override void OnExit(BaseContext context)
    {
        base.OnExit(context);
        gameObject.SetActive(false);
    }
}
