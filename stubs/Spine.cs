// Stand-in for the Spine runtime: no skeleton data and no drawing. Every clip of a skeleton lasts
// clipDuration seconds (a field a prefab can set); track 0's time advances by deltaTime x timeScale.
using UnityEngine;

namespace Spine
{
    public class Animation
    {
        public float duration;
    }

    public class TrackEntry
    {
        public Animation animation;
        public float trackTime;
    }

    public class AnimationState
    {
        TrackEntry current;

        public TrackEntry GetCurrent(int trackIndex) { return trackIndex == 0 ? current : null; }

        internal void SetAnimation(float duration)
        {
            current = new TrackEntry { animation = new Animation { duration = duration } };
        }

        internal void Update(float delta)
        {
            if (current != null) current.trackTime += delta;
        }
    }
}

namespace Spine.Unity
{
    public class SkeletonAnimation : MonoBehaviour
    {
        public bool loop;
        public float timeScale = 1;
        public string initialSkinName;
        public float clipDuration = 1;
        string animationName;

        public Spine.AnimationState state { get; } = new Spine.AnimationState();

        /// <summary>Setting it starts that clip on track 0.</summary>
        public string AnimationName
        {
            get { return animationName; }
            set
            {
                animationName = value;
                state.SetAnimation(clipDuration);
            }
        }

        void Update() { state.Update(Time.deltaTime * timeScale); }

        internal override string Describe() { return "Skeleton " + animationName + (loop ? " (loop)" : "") + " skin " + initialSkinName; }
    }

    /// <summary>Waits until the entry has played its clip through once.</summary>
    public class WaitForSpineAnimationComplete : CustomYieldInstruction
    {
        readonly TrackEntry trackEntry;

        public WaitForSpineAnimationComplete(TrackEntry trackEntry) { this.trackEntry = trackEntry; }

        public override bool keepWaiting { get { return trackEntry.trackTime < trackEntry.animation.duration; } }
    }
}
