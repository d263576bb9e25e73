// Stand-in for the spine-unity runtime's Spine.Unity.SkeletonGraphic (not its code): a UI component that plays a skeleton's animations; nothing is drawn.
using UnityEngine;
using UnityEngine.UI;

namespace Spine.Unity
{
    public class SkeletonGraphic : Graphic
    {
        public SkeletonDataAsset skeletonDataAsset;
        public string initialSkinName;
        public Vector2 PhysicsPositionInheritanceFactor = new Vector2(1, 1);
        public float PhysicsRotationInheritanceFactor = 1;

        // Not copied by Instantiate: a copy builds its own on first use.
        [System.NonSerialized] Skeleton skeleton;
        [System.NonSerialized] AnimationState state;

        // These build the skeleton on first use, like the runtime's getters do.
        public Skeleton Skeleton { get { Initialize(false); return skeleton; } }
        public AnimationState AnimationState { get { Initialize(false); return state; } }
        public SkeletonData SkeletonData { get { Initialize(false); return skeleton.Data; } }

        // Builds a new Skeleton and AnimationState from skeletonDataAsset (empty data when there is none),
        // so handlers added to the old AnimationState are dropped. Without overwrite it only builds once.
        public void Initialize(bool overwrite)
        {
            if (state != null && !overwrite) return;
            SkeletonData data = skeletonDataAsset != null ? skeletonDataAsset.GetSkeletonData(false) : new SkeletonData();
            skeleton = new Skeleton(data);
            state = new AnimationState(data);
            if (!string.IsNullOrEmpty(initialSkinName))
                skeleton.SetSkin(data.FindSkin(initialSkinName));
        }

        void Update()
        {
            AnimationState.Update(Time.deltaTime);
        }
    }
}
