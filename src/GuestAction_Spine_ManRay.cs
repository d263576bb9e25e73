/*
 * Drives this guest's Spine look from GuestPhase. On each phase change, Update picks skin "射线1" or
 * "射线2", the track-0 animation, the ArtRect facing and the root scale: WalkSize for moving states,
 * HoldSize for waiting ones. GuestAction_ManRay_WS calls Cmd_SpecialActionAnimation to play skill
 * animations over the current state. The Complete callback restores the phase-1 or phase-2 pose
 * after such animations, and advances phases -3012 and 3002.
 */
using UnityEngine;
using Spine.Unity; // 确保导入了 Spine Unity 的命名空间
using Spine;

public class GuestAction_Spine_ManRay : MonoBehaviour
{
    [Tooltip("角色的行动逻辑")]
    public GuestAction Action;

    [Tooltip("对应的Spine元件")]
    public SkeletonGraphic CurrectSpine;

    [Tooltip("顾客的行动状态_本地记录")]
    public int ActionPhace_LocalSave;

    [Tooltip("移动时的尺寸")]
    public Vector3 WalkSize;

    [Tooltip("等待时的尺寸")]
    public Vector3 HoldSize;

    [Tooltip("美术外壳元件")]
    public Transform ArtRect;

    // 初始化
    // 作为蓄力函数的判定回调
    void Start()
    {
        // -1 has no case below, so any other initial GuestPhase counts as a change on the first
        // Update.
        ActionPhace_LocalSave = -1;

        CurrectSpine.AnimationState.Complete += (a) =>
        {
            // 结束时回调
            Cmd_ChangeHoldingAnimation();
        };
    }

    // 蓄力脚本
    void Update()
    {
        // Only a phase change rebuilds the pose. A skill animation started through
        // Cmd_SpecialActionAnimation stays until the phase changes or an animation completes.
        switch (ActionPhace_LocalSave != Action.GuestPhase)
        {
            case true:
                ActionPhace_LocalSave = Action.GuestPhase;
                // 动画播放


                switch (ActionPhace_LocalSave)
                {
                    // Moving states pair skin "射线2" with "移动" and WalkSize. Waiting states pair
                    // "射线1" with HoldSize. The skin, animation and scale are always set together,
                    // so they stay consistent.
                    case -1001: // 特殊动画播放
                        Cmd_ChangeSkin("射线2");
                        CurrectSpine.AnimationState.SetAnimation(0, "移动", true);
                        ArtRect.localEulerAngles = new Vector3(0, 180, 0);
                        transform.localScale = WalkSize;
                        return;

                    case -1002: // 等待前的动画播放
                        Cmd_ChangeSkin("射线1");
                        CurrectSpine.AnimationState.SetAnimation(0, "待机", true);
                        ArtRect.localEulerAngles = new Vector3(0, 180, 0);
                        transform.localScale = HoldSize;
                        return;

                    // 等待特殊动画
                    case 3000:
                        Cmd_ChangeSkin("射线2");
                        CurrectSpine.AnimationState.SetAnimation(0, "移动", true);
                        ArtRect.localEulerAngles = new Vector3(0, 180, 0);
                        transform.localScale = WalkSize;
                        break;

                    case 3001:
                        Cmd_ChangeSkin("射线1");
                        CurrectSpine.AnimationState.SetAnimation(0, "待机", true);
                        ArtRect.localEulerAngles = new Vector3(0, 0, 0);
                        transform.localScale = HoldSize;
                        break;

                    case 3002:
                        Cmd_ChangeSkin("射线1");
                        // "吃冰" does not loop, so its Complete event sets GuestPhase to 3003
                        // through Cmd_ChangeHoldingAnimation.
                        CurrectSpine.AnimationState.SetAnimation(0, "吃冰", false);
                        ArtRect.localEulerAngles = new Vector3(0, 0, 0);
                        transform.localScale = HoldSize;
                        break;

                    // 惊喜单位
                    case -3011:
                        Cmd_ChangeSkin("射线1");
                        CurrectSpine.AnimationState.SetAnimation(0, "待机", true);
                        ArtRect.localEulerAngles = new Vector3(0, 0, 0);
                        transform.localScale = HoldSize;
                        break;

                    case -3012:
                        Cmd_ChangeSkin("射线1");
                        CurrectSpine.AnimationState.SetAnimation(0, "待机", false);
                        // Plays "待机" once, alongside the shared bounce animation on GuestAction.
                        // Its completion moves GuestPhase to -3013.
                        Action.SpecialAnimator.Play("通用动画_弹跳");
                        ArtRect.localEulerAngles = new Vector3(0, 0, 0);
                        transform.localScale = HoldSize;
                        break;




                    // 标准
                    case 0:
                        Cmd_ChangeSkin("射线2");
                        CurrectSpine.AnimationState.SetAnimation(0, "移动", true);

                        // 是左侧
                        if (Action.StartPoint.x < Action.followPosition.x)
                        {
                            ArtRect.localEulerAngles = new Vector3(0, 180, 0);
                        }
                        else
                        {
                            ArtRect.localEulerAngles = new Vector3(0, 0, 0);
                        }

                        transform.localScale = WalkSize;
                        break;

                    case 1:
                        Cmd_ChangeSkin("射线1");
                        CurrectSpine.AnimationState.SetAnimation(0, "待机", true);
                        ArtRect.localEulerAngles = new Vector3(0, 0, 0);
                        transform.localScale = HoldSize;
                        break;

                    case 2:
                        Cmd_ChangeSkin("射线2");
                        CurrectSpine.AnimationState.SetAnimation(0, "移动", true);
                        ArtRect.localEulerAngles = new Vector3(0, 180, 0);
                        transform.localScale = WalkSize;
                        break;
                }

                break;
        }
    }

    // 皮肤切换
    public void Cmd_ChangeSkin(string SkinID)
    {
        // The skin is looked up by name in the skeleton data. Resetting the slots to setup pose
        // after SetSkin makes the slot attachments come from the new skin right away.
        var skeleton = CurrectSpine.Skeleton;
        var skin = skeleton.Data.FindSkin(SkinID);
        skeleton.SetSkin(skin); // 刷新骨骼的当前皮肤
        skeleton.SetSlotsToSetupPose(); // 刷新插槽（要修改就要刷新）
    }

    // 特殊动画切换
    public void Cmd_SpecialActionAnimation(string ActionName)
    {
        // Both skill animations loop on track 0 with the art unflipped, and the skin and scale are
        // left as they are. The end of their first loop raises Complete. For phases 1 and 2, the
        // callback below then restores the normal pose, while GuestAction_ManRay_WS's own listener
        // clears SkillActive.
        switch (ActionName)
        {
            case "洗衣篮投掷":
                CurrectSpine.AnimationState.SetAnimation(0, "投掷", true);
                ArtRect.localEulerAngles = new Vector3(0, 0, 0);
                break;

            case "射线":
                CurrectSpine.AnimationState.SetAnimation(0, "镭射", true);
                ArtRect.localEulerAngles = new Vector3(0, 0, 0);
                break;
        }
    }

    // 动画结束时的回调.可以用来变更常规
    public void Cmd_ChangeHoldingAnimation()
    {
        // Cases 1 and 2 repeat the pose Update would set, replacing a finished skill animation.
        // Because the standard animations loop, the same pose is also re-applied at each loop end.
        switch (ActionPhace_LocalSave)
        {
            case -3012: // 惊喜单位
                Action.GuestPhase = -3013;
                break;


            // 标准待机回调
            case 1: // 等待时
                Cmd_ChangeSkin("射线1");
                CurrectSpine.AnimationState.SetAnimation(0, "待机", true);
                ArtRect.localEulerAngles = new Vector3(0, 0, 0);
                transform.localScale = HoldSize;
                break;

            case 2: // 前进时
                Cmd_ChangeSkin("射线2");
                CurrectSpine.AnimationState.SetAnimation(0, "移动", true);
                ArtRect.localEulerAngles = new Vector3(0, 180, 0);
                transform.localScale = WalkSize;
                break;



            // 转为正常状态
            case 3002:
                // Hands the guest on from the one-shot "吃冰" state. The new phase reaches this
                // script's Update as a normal change.
                Action.GuestPhase = 3003;
                break;
        }
    }
}
