using UnityEngine;

namespace ZendaRa
{
    /// <summary>
    /// A screen opened through a context. The context manager calls these in stack order.
    /// </summary>
    public class BaseView : MonoBehaviour
    {
        public virtual void InitOnce()
        {
        }

        public virtual void OnEnter(BaseContext context)
        {
        }

        public virtual void OnExit(BaseContext context)
        {
        }

        public virtual void OnPause(BaseContext context)
        {
        }

        public virtual void OnResume(BaseContext context)
        {
        }
    }
}
