// Stand-in for the spine-unity runtime's Spine.Unity.SkeletonDataAsset (not its code): an asset holding one SkeletonData.
namespace Spine.Unity
{
    public class SkeletonDataAsset : UnityEngine.Object
    {
        // Fill its Animations and Skins to describe the skeleton.
        public SkeletonData skeletonData = new SkeletonData();

        public SkeletonData GetSkeletonData(bool quiet) { return skeletonData; }
    }
}
