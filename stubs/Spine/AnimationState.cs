// Stand-in for the Spine runtime (spine-csharp): AnimationState and its tracks, advanced by Update(delta).
using System.Collections.Generic;

namespace Spine
{
    public class TrackEntry
    {
        public Animation animation;
        public bool loop;
        public float time, EndTime, mixDuration;
        public override string ToString() { return animation != null ? animation.name : "<none>"; }
    }

    public class AnimationState
    {
        public delegate void StartEndDelegate(AnimationState state, int trackIndex);
        public delegate void EventDelegate(AnimationState state, int trackIndex, Event e);
        public delegate void CompleteDelegate(AnimationState state, int trackIndex, int loopCount);

        public event StartEndDelegate Start;
        public event StartEndDelegate End;
        public event EventDelegate Event;
        public event CompleteDelegate Complete;

        public float TimeScale = 1;
        readonly SkeletonData data;
        readonly List<TrackEntry> tracks = new List<TrackEntry>();

        public AnimationState(SkeletonData data) { this.data = data; }

        public TrackEntry GetCurrent(int trackIndex)
        {
            return trackIndex >= 0 && trackIndex < tracks.Count ? tracks[trackIndex] : null;
        }

        // Every named animation exists (placeholder length); a null or empty name clears the track.
        public TrackEntry SetAnimation(int trackIndex, string animationName, bool loop)
        {
            Animation animation = data.FindAnimation(animationName);
            if (animation == null) { ClearTrack(trackIndex); return null; }
            TrackEntry entry = new TrackEntry { animation = animation, loop = loop, EndTime = animation.duration };
            while (tracks.Count <= trackIndex) tracks.Add(null);
            if (tracks[trackIndex] != null && End != null) End(this, trackIndex);
            tracks[trackIndex] = entry;
            if (Start != null) Start(this, trackIndex);
            return entry;
        }

        public void ClearTrack(int trackIndex)
        {
            if (GetCurrent(trackIndex) == null) return;
            tracks[trackIndex] = null;
            if (End != null) End(this, trackIndex);
        }

        public void ClearTracks()
        {
            for (int i = 0; i < tracks.Count; i++) ClearTrack(i);
            tracks.Clear();
        }

        // Timeline events of real skeletons: the placeholder has none, a caller may feed one here.
        public void RaiseEvent(int trackIndex, Event e)
        {
            if (Event != null) Event(this, trackIndex, e);
        }

        // Looping entries raise Complete at each loop end; others once, then stay at their end.
        public void Update(float delta)
        {
            delta *= TimeScale;
            for (int i = 0; i < tracks.Count; i++)
            {
                TrackEntry entry = tracks[i];
                if (entry == null || entry.EndTime <= 0) continue;
                float last = entry.time;
                entry.time += delta;
                if (entry.loop)
                {
                    int loops = (int)(entry.time / entry.EndTime);
                    if (loops > (int)(last / entry.EndTime) && Complete != null) Complete(this, i, loops);
                }
                else if (entry.time >= entry.EndTime)
                {
                    entry.time = entry.EndTime;
                    if (last < entry.EndTime && Complete != null) Complete(this, i, 1);
                }
            }
        }
    }
}
