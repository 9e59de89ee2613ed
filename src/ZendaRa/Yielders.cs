using System.Collections.Generic;
using UnityEngine;

namespace ZendaRa
{
    /// <summary>
    /// Shared yield instructions, so coroutines do not allocate a new wait each time.
    /// </summary>
    public static class Yielders
    {
        private static Dictionary<float, WaitForSeconds> waitForSeconds = new Dictionary<float, WaitForSeconds>();

        public static WaitForSeconds GetWaitForSeconds(float seconds)
        {
            WaitForSeconds wait;
            if (!waitForSeconds.TryGetValue(seconds, out wait))
            {
                wait = new WaitForSeconds(seconds);
                waitForSeconds.Add(seconds, wait);
            }
            return wait;
        }
    }

    public static class TransformExtensions
    {
        /// <summary>
        /// Destroys every child object; as with any Destroy, they go at the end of the frame.
        /// </summary>
        public static void DestroyChildren(this Transform transform)
        {
            for (int i = transform.childCount - 1; i >= 0; i--)
            {
                Object.Destroy(transform.GetChild(i).gameObject);
            }
        }
    }
}
