using System.Collections.Generic;
using UnityEngine;
using ZendaRa.StrategyGameKit;

namespace ZendaRa
{
    /// <summary>
    /// Keeps objects that are done with (such as dead characters) in a pool instead of destroying them.
    /// </summary>
    public class ResourceManager
    {
        public static readonly ResourceManager Instance = new ResourceManager();

        private List<GameObject> pool = new List<GameObject>();

        public void ReturnObjectToPool(GameObject go)
        {
            go.SetActive(false);
            var character = go.GetComponent<Character>();
            if (character != null) character.isPooled = true;
            pool.Add(go);
        }
    }
}
