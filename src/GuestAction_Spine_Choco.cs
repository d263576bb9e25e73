/*
 * Maps the guest's GuestPhase to a Spine animation and a facing. Update compares the phase with
 * its last seen copy and acts only on a change, setting the track-0 animation and mirroring
 * ArtRect by 180° on Y where needed. When a one-shot animation completes in phase -3012 or 3002,
 * the Complete callback writes the next phase (-3013 or 3003) back to GuestAction.
 */
using Spine.Unity;
using Spine;
using UnityEngine;

public class GuestAction_Spine_Choco : MonoBehaviour
{
    [Tooltip("角色的行动逻辑")]
    public GuestAction Action;

    [Tooltip("对应的Spine元件")]
    public SkeletonGraphic CurrectSpine;

    [Tooltip("顾客的行动状态_本地记录")]
    public int ActionPhace_LocalSave;

    [Tooltip("美术外壳元件")]
    public Transform ArtRect;

    // 初始化
    // 作为蓄力函数的判定回调
    void Start()
    {
        // -1 has no case below, so any other starting phase counts as a change on the first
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
        // Switching on a bool runs the block only when the phase differs. With no false case, an
        // unchanged phase does nothing.
        switch (ActionPhace_LocalSave != Action.GuestPhase)
        {
            case true:
                ActionPhace_LocalSave = Action.GuestPhase;
                // 动画播放

                switch (ActionPhace_LocalSave)
                {
                    // A Y rotation of 180 mirrors the art. Phases -1001, -1002, 3000 and 2 face
                    // that way, while the other listed phases, except 0, reset to 0.
                    case -1001: // 特殊动画播放
                        CurrectSpine.AnimationState.SetAnimation(0, "行走", true);
                        ArtRect.localEulerAngles = new Vector3(0, 180, 0);
                        return;

                    case -1002: // 等待前的动画播放
                        CurrectSpine.AnimationState.SetAnimation(0, "待机", true);
                        ArtRect.localEulerAngles = new Vector3(0, 180, 0);
                        return;

                    // 等待特殊动画
                    case 3000:
                        CurrectSpine.AnimationState.SetAnimation(0, "行走", true);
                        ArtRect.localEulerAngles = new Vector3(0, 180, 0);
                        break;

                    case 3001:
                        CurrectSpine.AnimationState.SetAnimation(0, "待机", true);
                        ArtRect.localEulerAngles = new Vector3(0, 0, 0);
                        break;

                    case 3002:
                        // "吃冰" plays once with loop off, so its Complete event lets
                        // Cmd_ChangeHoldingAnimation move the phase from 3002 to 3003.
                        CurrectSpine.AnimationState.SetAnimation(0, "吃冰", false);
                        ArtRect.localEulerAngles = new Vector3(0, 0, 0);
                        break;

                    // 惊喜单位
                    case -3011:
                        CurrectSpine.AnimationState.SetAnimation(0, "待机", true);
                        ArtRect.localEulerAngles = new Vector3(0, 0, 0);
                        break;

                    case -3012:
                        // Plays "待机" once, together with the SpecialAnimator bounce on
                        // GuestAction. Its completion moves the phase to -3013.
                        CurrectSpine.AnimationState.SetAnimation(0, "待机", false);
                        Action.SpecialAnimator.Play("通用动画_弹跳");
                        ArtRect.localEulerAngles = new Vector3(0, 0, 0);
                        break;

                    // 标准

                    case 0:
                        CurrectSpine.AnimationState.SetAnimation(0, "行走", true);

                        // 是左侧
                        if (Action.StartPoint.x < Action.followPosition.x)
                        {
                            ArtRect.localEulerAngles = new Vector3(0, 180, 0);
                        }
                        else
                        {
                            ArtRect.localEulerAngles = new Vector3(0, 0, 0);
                        }
                        break;

                    case 1:
                        CurrectSpine.AnimationState.SetAnimation(0, "待机", true);
                        ArtRect.localEulerAngles = new Vector3(0, 0, 0);
                        break;

                    case 2:
                        CurrectSpine.AnimationState.SetAnimation(0, "行走", true);
                        ArtRect.localEulerAngles = new Vector3(0, 180, 0);
                        break;
                }

                break;
        }
    }

    // 动画结束时的回调.可以用来变更常规
    public void Cmd_ChangeHoldingAnimation()
    {
        // Complete also fires at every loop end of the looping animations. Only the two one-shot
        // phases lead to a phase change here.
        switch (ActionPhace_LocalSave)
        {
            case -3012: // 惊喜单位
                Action.GuestPhase = -3013;
                break;

            // 转为正常状态
            case 3002:
                Action.GuestPhase = 3003;
                break;
        }
    }
}
