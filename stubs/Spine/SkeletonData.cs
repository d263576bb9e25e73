// Stand-in for the Spine runtime's Spine.SkeletonData (not its code): the animations and skins of a skeleton; fill the lists to describe one.
namespace Spine
{
    public class SkeletonData
    {
        public ExposedList<Animation> Animations { get; } = new ExposedList<Animation>();
        public ExposedList<Skin> Skins { get; } = new ExposedList<Skin>();

        // Both return null when no entry has the name.
        public Skin FindSkin(string skinName)
        {
            foreach (Skin skin in Skins)
                if (skin.Name == skinName) return skin;
            return null;
        }

        public Animation FindAnimation(string animationName)
        {
            foreach (Animation animation in Animations)
                if (animation.Name == animationName) return animation;
            return null;
        }
    }
}
