// Stand-in for the Spine runtime's Spine.TrackEntry (not its code): one animation playing on a track.
namespace Spine
{
    public class TrackEntry
    {
        public Animation Animation { get; }
        public bool Loop { get; }
        // Plays the clip backwards on screen; it does not change when Complete is raised.
        public bool Reverse { get; set; }
        public float TrackTime { get; set; }

        // The track time at the previous update; below zero before the first one.
        internal float trackLast = -1;
        // The entry queued by AddAnimation to play when this one completes.
        internal TrackEntry next;

        public TrackEntry(Animation animation, bool loop)
        {
            Animation = animation;
            Loop = loop;
        }
    }
}
