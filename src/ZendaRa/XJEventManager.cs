using System;
using System.Collections.Generic;

namespace ZendaRa
{
    public enum XJEventType
    {
        GUIDE_EVENT_BLOCK,
        GAME_WIN,
        GAME_FAIL,
    }

    /// <summary>
    /// Game-wide events: listeners are kept per event type and called with the sender and the args.
    /// </summary>
    public class XJEventManager
    {
        private Dictionary<XJEventType, EventHandler> listeners = new Dictionary<XJEventType, EventHandler>();

        public void AddListener(XJEventType type, EventHandler handler)
        {
            EventHandler current;
            listeners.TryGetValue(type, out current);
            listeners[type] = current + handler;
        }

        /// <summary>
        /// An equal delegate (same target and method) removes the listener.
        /// </summary>
        public void RemoveListener(XJEventType type, EventHandler handler)
        {
            EventHandler current;
            if (listeners.TryGetValue(type, out current)) listeners[type] = current - handler;
        }

        public void DispatchEvent(XJEventType type, object sender, EventArgs e)
        {
            EventHandler current;
            if (listeners.TryGetValue(type, out current) && current != null) current(sender, e);
        }
    }
}
