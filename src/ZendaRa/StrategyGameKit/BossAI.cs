using UnityEngine;

namespace ZendaRa.StrategyGameKit
{
    /// <summary>
    /// The empty Start and Update are Unity messages; all behaviour comes from AI.
    /// </summary>
    public class BossAI : AI
    {
        // Use this for initialization
        void Start()
        {

        }

        // Update is called once per frame
        void Update()
        {

        }
    }
}
