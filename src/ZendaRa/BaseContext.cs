namespace ZendaRa
{
    /// <summary>
    /// One entry of the context stack, bound to the view it opens.
    /// </summary>
    public class BaseContext
    {
        public UIType ViewType { get; private set; }

        public BaseContext(UIType viewType)
        {
            ViewType = viewType;
        }
    }
}
