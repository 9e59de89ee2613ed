/*
 * Base AI component for a character. Subclasses override Decide, Sense, Damaged, Killed and Reset,
 * while this class supplies a countdown that paces decisions. Init stores the owning Character for
 * subclasses to read. While enabled, it listens for game win and fail events on the shared event
 * manager and routes them to overridable handlers. Disabling removes the same listeners, so
 * handlers don't stack up across enable cycles.
 */
using UnityEngine;
using System;
namespace ZendaRa.StrategyGameKit
{
    public class AI : MonoBehaviour
    {
        //是否开启计时器
        public bool OpenUpdateTimer;
        [Tooltip("How long between decisions, increasing this improves performance but makes the enemey less responsive.")]
        public float decisionInterval;

        /// <summary>
        /// Counts down by frame time. It starts at zero, so the first UpdateTimer call with the
        /// timer open fires at once.
        /// </summary>
        protected float decisionTimer;
        protected Character character;

        public virtual CharacterPart DamagePart { get; set; }

        void OnEnable()
        {
            Singleton<XJEventManager>.Instance.AddListener(XJEventType.GAME_WIN, OnGameWin);
            Singleton<XJEventManager>.Instance.AddListener(XJEventType.GAME_FAIL, OnGameFail);
        }

        void OnDisable()
        {
            Singleton<XJEventManager>.Instance.RemoveListener(XJEventType.GAME_WIN, OnGameWin);
            Singleton<XJEventManager>.Instance.RemoveListener(XJEventType.GAME_FAIL, OnGameFail);
        }

        public virtual void OnGameWin(object sender, EventArgs e)
        {

        }
        public virtual void OnGameFail(object sender , EventArgs e)
        {

        }

        //更新计时器，返回是否计时结束
        /// <summary>
        /// 更新计时器，返回是否计时结束
        /// </summary>
        public virtual bool UpdateTimer()
        {
            if (OpenUpdateTimer)
            {
                decisionTimer -= TimeManager.FrameTime;
                if (decisionTimer <= 0)
                {
                    // Reset to the full interval rather than adding to it, so any overshoot is
                    // dropped: with an interval of 0.5, a timer at -0.03 becomes 0.5, not 0.47.
                    decisionTimer = decisionInterval;
                    return true;
                }
            }
            // When OpenUpdateTimer is false, the timer is frozen and this reports false.
            return false;
        }

        public virtual CharacterState Decide()
        {
            return CharacterState.Default;
        }

        public virtual bool Sense()
        {
            return false;
        }

        public virtual void Init(Character character)
        {
            this.character = character;
        }
		public virtual Character CurrentTarget { get; set; }

        public virtual void Damaged(DamageInfo info)
        {
        }

        public virtual void Killed(DamageInfo info)
        {
        }
		public virtual void Reset()
		{
		}
	}
}
