using System;
using UnityEngine;

namespace ZendaRa.StrategyGameKit
{
    /// <summary>
    /// Animation names of the character skeletons; the skeleton clips carry these exact names.
    /// </summary>
    public enum AnimationState
    {
        IDLE0,
        IDLE1,
        IDLE2,
        MOBILE0,
        MOBILE1,
        ATTACK0,
        ATTACK1,
        HIT,
        FLY0,
        FLY1,
        FLY2,
        FLY3,
        DIE,
        BACK,
    }

    /// <summary>
    /// What an AI decides the character does next.
    /// </summary>
    public enum CharacterState
    {
        Default,
    }

    /// <summary>
    /// A part of a character's body that can be hit.
    /// </summary>
    public class CharacterPart : MonoBehaviour
    {
    }

    /// <summary>
    /// What one hit did to a character.
    /// </summary>
    public class DamageInfo
    {
    }

    public static class TimeManager
    {
        /// <summary>
        /// The length of the current frame, in seconds.
        /// </summary>
        public static float FrameTime
        {
            get { return Time.deltaTime; }
        }
    }

    /// <summary>
    /// A unit on the battlefield. Its AI decides on a timer, and every change of animation is announced
    /// through ChangeAnimationState to the animation bridge.
    /// </summary>
    public class Character : MonoBehaviour
    {
        public event EventHandler<AnimationEventArgs> ChangeAnimationState;

        public bool IsLeaderPlayer;
        /// <summary>
        /// Set when the character was returned to the object pool.
        /// </summary>
        public bool isPooled;

        public AnimationBridge AnimationBridge { get; set; }
        public BlastUpMovement_Common BlastUpMovement { get; private set; }
        public Attacks_Mx100 Attacks { get; private set; }

        private AI ai;
        private AnimationEventArgs animationEventArgs = new AnimationEventArgs(AnimationState.IDLE0, AnimationState.IDLE0);

        void Awake()
        {
            BlastUpMovement = GetComponent<BlastUpMovement_Common>();
            Attacks = GetComponent<Attacks_Mx100>();
            ai = GetComponent<AI>();
        }

        void Start()
        {
            if (ai != null) ai.Init(this);
        }

        void Update()
        {
            if (ai != null && ai.UpdateTimer()) ai.Decide();
        }

        /// <summary>
        /// Plays an animation: the one kept AnimationEventArgs is updated and raised.
        /// </summary>
        public void SetAnimationState(AnimationState state)
        {
            animationEventArgs.UpdateAnimationEventArgs(state, animationEventArgs.State);
            if (ChangeAnimationState != null) ChangeAnimationState(this, animationEventArgs);
        }

        /// <summary>
        /// The knock-up is over: back to idle.
        /// </summary>
        public void FinishBlastUp()
        {
            SetAnimationState(AnimationState.IDLE0);
        }
    }
}
