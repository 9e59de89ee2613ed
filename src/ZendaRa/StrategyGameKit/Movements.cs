using UnityEngine;

namespace ZendaRa.StrategyGameKit
{
    /// <summary>
    /// The knock-up movement; while forceControl is set it moves the character instead of its AI.
    /// </summary>
    public class BlastUpMovement_Common : MonoBehaviour
    {
        public bool forceControl;
    }

    /// <summary>
    /// The attacks of the Mx100 kind.
    /// </summary>
    public class Attacks_Mx100 : MonoBehaviour
    {
        /// <summary>
        /// The attack clip has ended: back to idle.
        /// </summary>
        public void FinishAttack()
        {
            GetComponent<Character>().SetAnimationState(AnimationState.IDLE0);
        }
    }

    /// <summary>
    /// The AI of the Mx100 kind.
    /// </summary>
    public class AI_Mx100 : AI
    {
    }

    public class GroundMovement_Mx100 : MonoBehaviour
    {
    }

    public class DamageMovement_Common : MonoBehaviour
    {
    }

    public class IdleMovement_Common : MonoBehaviour
    {
    }

    public class DodgeMovement_Common : MonoBehaviour
    {
    }

    public class DeathMovement_Common : MonoBehaviour
    {
    }
}
