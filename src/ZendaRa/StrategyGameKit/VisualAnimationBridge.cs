/*
 * Drives a character's Spine skeletons from its animation-state changes and handles the timing
 * that follows. On Start, the bridge finds its Character on itself or a parent, subscribes to
 * ChangeAnimationState, collects child SkeletonAnimation components and registers itself on the
 * character. Each state change sets name, loop and speed on every skeleton. Attack, last knock-up
 * and death states then start coroutines, timed by the first skeleton's current track-0 animation,
 * that tell the character when the clip ends. Pause is kept in isPause so hit-stop and state
 * changes respect it. AnimationEventArgs chooses looping per state, and the extension class maps
 * states to cached names.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using Spine.Unity;

namespace ZendaRa.StrategyGameKit
{
    public class AnimationBridge : MonoBehaviour
    {
        /// <summary>
        /// Set in Start unless already assigned. Methods here index it, so they expect Start to
        /// have run.
        /// </summary>
        protected SkeletonAnimation[] skeletonAnimation;
        protected Character character;
        /// <summary>
        /// While true, every speed change made here resolves to 0 instead of normal speed, until
        /// UnPause.
        /// </summary>
        protected bool isPause;
        public SkeletonAnimation[] SkeletonAnimation { get { return skeletonAnimation; } }

        /// <summary>
        /// Each call starts its own coroutine, so overlapping calls both write speeds to the same
        /// skeletons.
        /// </summary>
        public void AnimationStuck(int stuckCount)
        {
            StartCoroutine(Stuck(stuckCount));
        }

        /// <summary>
        /// Hit-stop. On each pass, each skeleton in turn runs at 0.1 speed for 0.06 s, then at full
        /// speed for 0.02 s; a paused character stays at 0. Count 2 with 3 skeletons takes
        /// 2 * 3 * 0.08 = 0.48 s.
        /// </summary>
        IEnumerator Stuck(int count)
        {
            for (int i = 0; i < count; i++)
            {
                for (int j = 0; j < skeletonAnimation.Length; j++)
                {
                    skeletonAnimation[j].timeScale = isPause ? 0 : 0.1f;
                    yield return Yielders.GetWaitForSeconds(0.06f);
                    skeletonAnimation[j].timeScale = isPause ? 0 : 1;
                    yield return Yielders.GetWaitForSeconds(0.02f);
                }
            }
        }

        public void Pause()
        {
            isPause = true;
            for (int i = 0; i < skeletonAnimation.Length; i++)
            {
                skeletonAnimation[i].timeScale = 0;
            }
        }

        /// <summary>
        /// Cancels pending hit-stop, attack-end, knock-up and death-wait coroutines, and takes a
        /// slowed skeleton back to its speed. A RecycleCadaver already scheduled through Invoke
        /// still runs.
        /// </summary>
        public void StopAllCoroutine()
        {
            StopAllCoroutines();
            for (int i = 0; i < skeletonAnimation.Length; i++)
            {
                skeletonAnimation[i].timeScale = isPause ? 0 : 1;
            }
        }
        
        public void UnPause()
        {
            isPause = false;
            for (int i = 0; i < skeletonAnimation.Length; i++)
            {
                // A running hit-stop keeps going and applies its own speed at its next step.
                skeletonAnimation[i].timeScale = 1;
            }
        }

        void Start()
        {
            character = GetComponent<Character>();
            // Lets the bridge sit on a child visual object of the character.
            if (character == null) character = GetComponentInParent<Character>();
            character.ChangeAnimationState += AnimationStateChanged;
            if (skeletonAnimation == null) skeletonAnimation = GetComponentsInChildren<SkeletonAnimation>();
            character.AnimationBridge = this;
            isPause = false;
        }

        void OnDestroy()
        {
            // Start may not have run, so character can still be null here.
            if (character != null) character.ChangeAnimationState -= AnimationStateChanged;
        }

        protected void AnimationStateChanged(object sender, AnimationEventArgs args)
        {
            string state = args.State.ToString();
            for (int i = 0; i < skeletonAnimation.Length; i++)
            {
                // A new state clears any hit-stop slow-down unless paused.
                if (isPause) skeletonAnimation[i].timeScale = 0.0f;
                else skeletonAnimation[i].timeScale = 1.0f;
                skeletonAnimation[i].loop = args.Loop;
                // The enum name is used directly as the Spine animation name, so state names are
                // expected to match animation names in the skeleton data.
                skeletonAnimation[i].AnimationName = state;
            }
            switch (args.State)
            {
                case AnimationState.ATTACK0:
                    // Read after AnimationName was set above, so this is the new attack clip's
                    // length on track 0; only the first skeleton's length is used.
                    StartCoroutine(CountAnimationStop(skeletonAnimation[0].state.GetCurrent(0).animation.duration));
                    break;
                case AnimationState.ATTACK1:
                    StartCoroutine(CountAnimationStop(skeletonAnimation[0].state.GetCurrent(0).animation.duration));

                    break;
                case AnimationState.MOBILE0:
                    break;
                case AnimationState.HIT:
                    break;
                case AnimationState.FLY0:
                    break;
                case AnimationState.FLY1:
                    break;
                case AnimationState.FLY2:
                    break;
                case AnimationState.FLY3:
                    // Only the last knock-up stage schedules the end of the knock-up; the earlier
                    // fly stages loop and do nothing here.
                    StartCoroutine(WaitBlastUpOver(skeletonAnimation[0].state.GetCurrent(0).animation.duration));
                    break;
                case AnimationState.DIE:
                    StartCoroutine(RecycleAfterDeathAnimationComplete());
                    break;
            }
        }
        IEnumerator WaitBlastUpOver(float time)
        {
            yield return Yielders.GetWaitForSeconds(time);
            // Releases forced movement control, then tells the character the knock-up is over.
            character.BlastUpMovement.forceControl = false;
            character.FinishBlastUp();
        }
        IEnumerator CountAnimationStop(float time)
        {
            // The wait length is fixed when the coroutine starts, so a later hit-stop or pause
            // that slows the skeleton does not delay FinishAttack.
            yield return Yielders.GetWaitForSeconds(time);
            if (character.IsLeaderPlayer)
            {
                Debug.Log("player普攻动作结束");
            }
            character.Attacks.FinishAttack();
        }

        public IEnumerator RecycleAfterDeathAnimationComplete()
        {
            // Waits for the death clip's track entry to complete, then leaves the body for 4 s
            // before recycling.
            yield return new WaitForSpineAnimationComplete(skeletonAnimation[0].state.GetCurrent(0));
            Invoke("RecycleCadaver", 4f);
        }

        public void RecycleCadaver()
        {
            if (character.isPooled == false)
                ResourceManager.Instance.ReturnObjectToPool(character.gameObject);
        }
    }

    /// <summary>
    /// Carries the new and previous state, plus whether the new animation loops; the loop flag is
    /// derived from the state each time the args are filled.
    /// </summary>
    public class AnimationEventArgs : System.EventArgs
    {
        public AnimationEventArgs(AnimationState state, AnimationState previousState)
        {
            UpdateAnimationEventArgs(state, previousState);
        }

        public AnimationState State { get; protected set; }
        public AnimationState PreviousState { get; protected set; }
        public bool Loop { get; protected set; }

        /// <summary>
        /// Can be called again to refill the same instance. Back, idle, move and the first three
        /// fly stages loop; everything else, such as ATTACK0, FLY3 or DIE, plays once.
        /// </summary>
        public virtual void UpdateAnimationEventArgs(AnimationState state, AnimationState previousState)
        {
            State = state;
            PreviousState = previousState;
            string stateName = state.AsString();
            switch (state)
            {
                case AnimationState.BACK:
                case AnimationState.IDLE0:
                case AnimationState.IDLE1:
                case AnimationState.IDLE2:
                case AnimationState.MOBILE0:
                case AnimationState.MOBILE1:
                case AnimationState.FLY0:
                case AnimationState.FLY1:
                case AnimationState.FLY2:
                    Loop = true;
                    break;
                default:
                    Loop = false;
                    break;
            }
        }
    }

    public static class AnimationStateExtensions
    {
        /// <summary>
        /// Filled once in the static constructor with each enum value's name keyed by its int
        /// value, so AsString is a plain dictionary lookup.
        /// </summary>
        static Dictionary<int, string> animationStatesAsStrings = new Dictionary<int, string>();
        
        static AnimationStateExtensions()
        {
            foreach (AnimationState state in System.Enum.GetValues(typeof(AnimationState)))
            {
                // Add throws on a duplicate key, so two enum names sharing one value would make
                // the type initializer fail.
                animationStatesAsStrings.Add((int)state, System.Enum.GetName(typeof(AnimationState), state));
            }
        }

        public static string AsString(this AnimationState state)
        {
            // A value cast from an int that the enum doesn't define has no entry and throws
            // KeyNotFoundException.
            return animationStatesAsStrings[(int)state];
        }
    }
}
