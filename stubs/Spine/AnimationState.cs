// Stand-in for the Spine runtime's Spine.AnimationState (not its code): plays one entry per track, with queued ones
// following it, and raises Start and Complete.
using System;
using System.Collections.Generic;

namespace Spine
{
    public class AnimationState
    {
        public delegate void TrackEntryDelegate(TrackEntry trackEntry);

        // Start is raised when SetAnimation or SetEmptyAnimation makes an entry current. Complete is raised
        // when an entry's time passes its animation's duration: once if it does not loop, on every loop
        // if it does (every update when the duration is 0).
        public event TrackEntryDelegate Start;
        public event TrackEntryDelegate Complete;

        public float TimeScale { get; set; } = 1;

        readonly SkeletonData data;
        readonly List<TrackEntry> tracks = new List<TrackEntry>();

        public AnimationState(SkeletonData data) { this.data = data; }

        // A name the data does not hold plays as an animation of length 0, so it completes on the next update.
        public TrackEntry SetAnimation(int trackIndex, string animationName, bool loop)
        {
            return SetCurrent(trackIndex, Entry(animationName, loop));
        }

        // Queues an entry to follow the track's last one when that completes (a delay of 0 or less), or plays it at once on
        // an empty track.
        public TrackEntry AddAnimation(int trackIndex, string animationName, bool loop, float delay)
        {
            TrackEntry last = GetCurrent(trackIndex);
            TrackEntry entry = Entry(animationName, loop);
            if (last == null) return SetCurrent(trackIndex, entry);
            while (last.next != null) last = last.next;
            last.next = entry;
            return entry;
        }

        public TrackEntry SetEmptyAnimation(int trackIndex, float mixDuration)
        {
            return SetCurrent(trackIndex, new TrackEntry(new Animation("<empty>", 0), false));
        }

        public TrackEntry GetCurrent(int trackIndex)
        {
            return trackIndex < tracks.Count ? tracks[trackIndex] : null;
        }

        public void ClearTracks() { tracks.Clear(); }

        TrackEntry Entry(string animationName, bool loop) =>
            new TrackEntry(data.FindAnimation(animationName) ?? new Animation(animationName, 0), loop);

        TrackEntry SetCurrent(int trackIndex, TrackEntry entry)
        {
            while (tracks.Count <= trackIndex) tracks.Add(null);
            tracks[trackIndex] = entry;
            Start?.Invoke(entry);
            return entry;
        }

        // Advances every track, then raises Complete for the entries that finished (handlers may set new animations).
        public void Update(float delta)
        {
            delta *= TimeScale;
            List<TrackEntry> completed = new List<TrackEntry>();
            foreach (TrackEntry entry in tracks)
            {
                if (entry == null) continue;
                entry.TrackTime += delta;
                float duration = entry.Animation.Duration;
                bool complete;
                if (entry.Loop)
                    complete = duration == 0 || Math.Floor(entry.TrackTime / duration) > Math.Floor(Math.Max(entry.trackLast, 0) / duration);
                else
                    complete = entry.TrackTime >= duration && entry.trackLast < duration;
                entry.trackLast = entry.TrackTime;
                if (complete) completed.Add(entry);
            }
            foreach (TrackEntry entry in completed)
            {
                Complete?.Invoke(entry);
                int i = tracks.IndexOf(entry);
                if (i >= 0 && entry.next != null) SetCurrent(i, entry.next);
            }
        }
    }
}
