using System;
using System.Collections;
using UnityEngine;
using ZendaRa.StrategyGameKit;

namespace ZendaRa
{
    public enum LoadEvenetType
    {
        NETWORK_SUCCESS,
        NETWORK_TIMEOUT,
    }

    /// <summary>
    /// Made once from its prefab and kept across scenes: loads the game data and the texts step by
    /// step, then waits for the network and reports the result through loadEvent.
    /// </summary>
    public class ZendaRaFramework : MonoBehaviour
    {
        public static ZendaRaFramework Instance;

        /// <summary>
        /// How long to wait for the network, in seconds.
        /// </summary>
        public float timeout = 10;

        /// <summary>
        /// Loading progress from 0 to 1.
        /// </summary>
        public float progress;

        public event Action<LoadEvenetType> loadEvent;

        public static ZendaRaFramework Create(string prefabPath)
        {
            var go = Instantiate(Resources.Load<GameObject>(prefabPath));
            DontDestroyOnLoad(go);
            Instance = go.GetComponent<ZendaRaFramework>();
            return Instance;
        }

        void Start()
        {
            StartCoroutine(Load());
        }

        IEnumerator Load()
        {
            Action[] steps = { StrategyGameData.Load, LTLocalization.Load };
            for (int i = 0; i < steps.Length; i++)
            {
                steps[i]();
                progress = (i + 1f) / steps.Length;
                yield return null;
            }
            float deadline = Time.time + timeout;
            while (Application.internetReachability == NetworkReachability.NotReachable)
            {
                if (Time.time >= deadline)
                {
                    loadEvent?.Invoke(LoadEvenetType.NETWORK_TIMEOUT);
                    yield break;
                }
                yield return null;
            }
            loadEvent?.Invoke(LoadEvenetType.NETWORK_SUCCESS);
        }
    }
}
