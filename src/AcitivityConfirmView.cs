using ZendaRa;

/// <summary>
/// Where the activity confirm screen was reached from.
/// </summary>
public enum ReturnType
{
    NoDiamond,
}

/// <summary>
/// The activity confirm screen (a blank placeholder, see PlaceholderView). Instance makes it through the
/// UI manager on first use, hidden until its context opens it.
/// </summary>
public class AcitivityConfirmView : PlaceholderView
{
    public ReturnType returnType;

    public static AcitivityConfirmView Instance
    {
        get { return (AcitivityConfirmView)Singleton<UIManager>.Instance.GetSingleUI(Singleton<UIManager>.Instance.GetUIType("AcitivityConfirmView")); }
    }
}
