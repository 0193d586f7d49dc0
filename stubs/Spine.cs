// Stand-in for the Spine runtime (Spine, Spine.Unity): a SkeletonGraphic draws nothing here; its
// AnimationState records the animation set on each track and the ones queued after it.
using System.Collections.Generic;

namespace Spine
{
    public class TrackEntry
    {
        public string Animation { get; internal set; }
    }

    public class AnimationState
    {
        /// <summary>Every animation set or queued, in order, as "track:name"; the last set is the current one.</summary>
        public readonly List<string> history = new List<string>();

        public TrackEntry SetAnimation(int trackIndex, string animationName, bool loop) { return Record(trackIndex, animationName); }

        public TrackEntry AddAnimation(int trackIndex, string animationName, bool loop, float delay) { return Record(trackIndex, animationName); }

        private TrackEntry Record(int trackIndex, string animationName)
        {
            history.Add(trackIndex + ":" + animationName);
            return new TrackEntry { Animation = animationName };
        }
    }
}

namespace Spine.Unity
{
    public class SkeletonGraphic : UnityEngine.UI.MaskableGraphic
    {
        public float timeScale = 1;
        [System.NonSerialized] private Spine.AnimationState state;

        public Spine.AnimationState AnimationState { get { return state ?? (state = new Spine.AnimationState()); } }
    }
}
