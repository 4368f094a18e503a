// Stand-in for the Spine animation runtime (Spine.AnimationState and Spine.Unity.SkeletonAnimation):
// records the animation set on each track and raises Complete when a non-looping one ends (after 1 s).
using System.Collections.Generic;
using UnityEngine;

namespace Spine
{
    public sealed class TrackEntry
    {
        internal int TrackIndex;
        internal string AnimationName;
        internal bool Loop;
        internal double end;
        internal bool completed;
    }

    public sealed class AnimationState
    {
        public delegate void CompleteDelegate(AnimationState state, int trackIndex, int loopCount);
        public event CompleteDelegate Complete;
        readonly Dictionary<int, TrackEntry> tracks = new Dictionary<int, TrackEntry>();
        internal Spine.Unity.SkeletonAnimation owner;
        static readonly List<AnimationState> live = new List<AnimationState>();

        public TrackEntry SetAnimation(int trackIndex, string animationName, bool loop)
        {
            var e = new TrackEntry { TrackIndex = trackIndex, AnimationName = animationName, Loop = loop, end = Time.time + LENGTH };
            tracks[trackIndex] = e;
            if (!live.Contains(this)) live.Add(this);
            return e;
        }
        internal TrackEntry GetCurrent(int trackIndex) { return tracks.TryGetValue(trackIndex, out TrackEntry e) ? e : null; }

        // Every animation lasts one second (the clips are assets).
        const float LENGTH = 1f;

        internal static void Tick()
        {
            foreach (AnimationState s in live.ToArray())
            {
                if (!s.owner || !s.owner.isActiveAndEnabled) continue;
                foreach (TrackEntry e in new List<TrackEntry>(s.tracks.Values))
                    if (!e.Loop && !e.completed && Time.time + 1e-4 >= e.end)
                    {
                        e.completed = true;
                        if (s.Complete != null) FrameLoop.Guard(() => s.Complete(s, e.TrackIndex, 1));
                    }
            }
        }
        internal static void Reset() { live.Clear(); }
    }
}

namespace Spine.Unity
{
    public class SkeletonAnimation : MonoBehaviour
    {
        [System.NonSerialized] AnimationState _state;
        public AnimationState state { get { if (_state == null) _state = new AnimationState { owner = this }; return _state; } }
        public string AnimationName
        {
            get { TrackEntry e = state.GetCurrent(0); return e == null ? null : e.AnimationName; }
        }
    }
}
