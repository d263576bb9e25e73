// Stand-in for the Spine runtime's Spine.Animation (not its code): a named clip with a length in seconds; it has no keys.
namespace Spine
{
    public class Animation
    {
        public string Name { get; }
        public float Duration { get; }

        public Animation(string name, float duration)
        {
            Name = name;
            Duration = duration;
        }
    }
}
