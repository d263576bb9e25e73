/*
 * Keeps the pumpkin guest's Spine animation and facing in step with GuestPhase. Update compares
 * GuestPhase with the cached ActionPhace_LocalSave and, on a change, sets the animation on track 0
 * and ArtRect's Y angle for that phase. Start hooks Spine's Complete event to
 * Cmd_ChangeHoldingAnimation, which advances phase -3012 to -3013 and 3002 to 3003. The following
 * Update then animates the new phase.
 */
using UnityEngine;

public class GuestAction_Spine_Pumpkin : MonoBehaviour
{
    /// <summary>
    /// 角色的行动逻辑
    /// </summary>
    [Tooltip("角色的行动逻辑")]
    public GuestAction Action;
    /// <summary>
    /// 对应的Spine元件
    /// </summary>
    [Tooltip("对应的Spine元件")]
    public Spine.Unity.SkeletonGraphic CurrectSpine;
    /// <summary>
    /// 顾客的行动状态_本地记录
    /// </summary>
    [Tooltip("顾客的行动状态_本地记录")]
    public int ActionPhace_LocalSave;
    /// <summary>
    /// 美术外壳元件
    /// </summary>
    [Tooltip("美术外壳元件")]
    public Transform ArtRect;
    void Start()
    {
        // With -1 cached, the first Update applies the starting phase, except when that phase is
        // -1.
        ActionPhace_LocalSave = -1;
        // Complete also fires at each loop end of a looping animation, so the handler filters by
        // the cached phase.
        CurrectSpine.AnimationState.Complete += delegate (Spine.TrackEntry e)
        {
            Cmd_ChangeHoldingAnimation();
        };
    }

    void Update()
    {
        //检查行动状态
        if (ActionPhace_LocalSave != Action.GuestPhase)
        {
            //初始化
            ActionPhace_LocalSave = Action.GuestPhase;
            // Entered only once per phase change; unlisted phases keep the current animation.
            switch (ActionPhace_LocalSave)
            {
                //休闲常规动作
                case 3000:
                    //前往吃冰激淋的位置
                    CurrectSpine.AnimationState.SetAnimation(0, "移动", true);
                    ArtRect.localEulerAngles = new Vector3(0, 180, 0);
                    break;
                case 3001:
                    CurrectSpine.AnimationState.SetAnimation(0, "待机", true);
                    ArtRect.localEulerAngles = new Vector3(0, 0, 0);
                    break;
                case 3002:
                    CurrectSpine.AnimationState.SetAnimation(0, "吃冰", false);
                    ArtRect.localEulerAngles = new Vector3(0, 0, 0);
                    break;
                //常规动作;
                case 0:
                    // Mirrors to 180 when the guest travels toward larger x, e.g. StartPoint.x 1
                    // to followPosition.x 4.
                    CurrectSpine.AnimationState.SetAnimation(0, "移动", true);
                    //切换动画朝向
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
                    CurrectSpine.AnimationState.SetAnimation(0, "移动", true);
                    ArtRect.localEulerAngles = new Vector3(0, 180, 0);
                    break;
                //特殊动作
                case -1001:
                    CurrectSpine.AnimationState.SetAnimation(0, "移动", true);
                    ArtRect.localEulerAngles = new Vector3(0, 180, 0);
                    break;
                case -1002:
                    CurrectSpine.AnimationState.SetAnimation(0, "待机", true);
                    ArtRect.localEulerAngles = new Vector3(0, 180, 0);
                    break;
                case -3011:
                    CurrectSpine.AnimationState.SetAnimation(0, "待机", true);
                    ArtRect.localEulerAngles = new Vector3(0, 0, 0);
                    break;
                case -3012:
                    // 待机 is non-looping here so its Complete can move the guest to -3013; 通用动画_弹跳
                    // plays on SpecialAnimator too.
                    CurrectSpine.AnimationState.SetAnimation(0, "待机", false);
                    Action.SpecialAnimator.Play("通用动画_弹跳");
                    ArtRect.localEulerAngles = new Vector3(0, 0, 0);
                    break;
                case 12:
                    // Phase 12 loops 要糖 facing 0. No completion step exists for it, so it runs
                    // until GuestPhase changes.
                    CurrectSpine.AnimationState.SetAnimation(0, "要糖", true);
                    ArtRect.localEulerAngles = new Vector3(0, 0, 0);
                    break;
            }
        }
    }
    /// <summary>
    /// 更换角色持有状态
    /// </summary>
    public void Cmd_ChangeHoldingAnimation()
    {
        switch (ActionPhace_LocalSave)
        {
            case -3012:
                Action.GuestPhase = -3013;
                break;
            // 吃冰 is played once in phase 3002, so its single completion moves the guest to 3003.
            case 3002:
                //休闲动画_吃冰
                Action.GuestPhase = 3003;
                break;
        }
    }
}
