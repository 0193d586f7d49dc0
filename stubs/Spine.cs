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
        private readonly Dictionary<int, TrackEntry> current = new Dictionary<int, TrackEntry>();
        /// <summary>Every animation set or queued, in order, as "track:name".</summary>
        public readonly List<string> history = new List<string>();

        public TrackEntry SetAnimation(int trackIndex, string animationName, bool loop)
        {
            TrackEntry entry = new TrackEntry { Animation = animationName };
            current[trackIndex] = entry;
            history.Add(trackIndex + ":" + animationName);
            return entry;
        }

        public TrackEntry AddAnimation(int trackIndex, string animationName, bool loop, float delay)
        {
            TrackEntry entry = new TrackEntry { Animation = animationName };
            if (!current.ContainsKey(trackIndex)) current[trackIndex] = entry;
            history.Add(trackIndex + ":" + animationName);
            return entry;
        }

        public TrackEntry GetCurrent(int trackIndex) { return current.TryGetValue(trackIndex, out TrackEntry e) ? e : null; }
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
