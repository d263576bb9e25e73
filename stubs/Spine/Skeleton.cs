// Stand-in for the Spine runtime's Spine.Skeleton (not its code): one instance of a skeleton with its current skin; no bones or slots.
namespace Spine
{
    public class Skeleton
    {
        public SkeletonData Data { get; }
        public Skin Skin { get; private set; }

        public Skeleton(SkeletonData data) { Data = data; }

        // A null skin is allowed and means no skin.
        public void SetSkin(Skin newSkin) { Skin = newSkin; }

        // There are no slots to reset.
        public void SetSlotsToSetupPose() { }
    }
}
