/*
 * An AI subclass that adds no members and keeps every default behavior of AI.
 */
using UnityEngine;

namespace ZendaRa.StrategyGameKit
{
    public class NormalAI : AI
    {

    }
}
