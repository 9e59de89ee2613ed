using System.Collections.Generic;

namespace ZendaRa
{
    /// <summary>
    /// The stack of open screens: only the top one is active, the ones below are paused.
    /// </summary>
    public class ContextManager
    {
        private Stack<BaseContext> contextStack = new Stack<BaseContext>();

        public void Push(BaseContext nextContext)
        {
            if (contextStack.Count != 0)
            {
                BaseContext current = contextStack.Peek();
                Singleton<UIManager>.Instance.GetSingleUI(current.ViewType).OnPause(current);
            }
            contextStack.Push(nextContext);
            Singleton<UIManager>.Instance.GetSingleUI(nextContext.ViewType).OnEnter(nextContext);
        }

        /// <summary>
        /// The view resumed last may pop itself from its OnResume.
        /// </summary>
        public void Pop()
        {
            if (contextStack.Count != 0)
            {
                BaseContext current = contextStack.Pop();
                Singleton<UIManager>.Instance.GetSingleUI(current.ViewType).OnExit(current);
            }
            if (contextStack.Count != 0)
            {
                BaseContext last = contextStack.Peek();
                Singleton<UIManager>.Instance.GetSingleUI(last.ViewType).OnResume(last);
            }
        }

        public BaseContext PeekOrNull()
        {
            return contextStack.Count != 0 ? contextStack.Peek() : null;
        }
    }
}
