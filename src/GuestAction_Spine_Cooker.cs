/*
 * Maps the guest's GuestPhase to Spine animations and facing, and advances the phase when some
 * one-shot animations finish. Update acts only when GuestPhase differs from the cached
 * ActionPhace_LocalSave, then sets track 0 and ArtRect's Y rotation for that phase. The Complete
 * handler registered in Start calls Cmd_ChangeHoldingAnimation. That method reads the cached phase
 * and either writes a new GuestPhase, which the next Update animates, or drops back to looping 待机
 * after 技能1. Cmd_SkillActive plays 技能1 without touching the phase.
 */
using UnityEngine;

public class GuestAction_Spine_Cooker : MonoBehaviour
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
        // -1 makes the first Update apply the current phase, unless GuestPhase is itself -1.
        ActionPhace_LocalSave = -1;
        // Spine raises Complete each time an animation finishes, including every loop of a looping
        // one, so the handler must check which phase or animation is current.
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
            // Phases with no case only update the cache and leave the current animation playing.
            switch (ActionPhace_LocalSave)
            {
                //休闲常规动作
                case 3000:
                    //前往吃冰激淋的位置
                    CurrectSpine.AnimationState.SetAnimation(0, "移动", true);
                    // A Y angle of 180 mirrors the flat art; 0 restores its default facing.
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
                //常规动作
                case 0:
                    // Facing follows the walk direction: StartPoint.x -3 with followPosition.x 2
                    // gives 180, while equal x values keep 0.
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
                // OrderComplete picks 开心移动 or 失望移动 for leaving; both face 180.
                case 2:
                    //开心走
                    //失落走
                    if (Action.OrderComplete)
                    {
                        CurrectSpine.AnimationState.SetAnimation(0, "开心移动", true);
                    }
                    else
                    {
                        CurrectSpine.AnimationState.SetAnimation(0, "失望移动", true);
                    }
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
                    CurrectSpine.AnimationState.SetAnimation(0, "待机", false);
                    // Also plays 通用动画_弹跳 on the guest's SpecialAnimator. 待机 runs once so that its
                    // Complete advances the phase to -3013.
                    Action.SpecialAnimator.Play("通用动画_弹跳");
                    ArtRect.localEulerAngles = new Vector3(0, 0, 0);
                    break;
                case -3003:
                    CurrectSpine.AnimationState.SetAnimation(0, "瞧不起冰淇淋", false);
                    ArtRect.localEulerAngles = new Vector3(0, 0, 0);
                    break;
                case 20:
                    CurrectSpine.AnimationState.SetAnimation(0, "技能1", false);
                    ArtRect.localEulerAngles = new Vector3(0, 0, 0);
                    break;
            }
        }
    }
    /// <summary>
    /// 触发特殊技能动画
    /// </summary>
    public void Cmd_SkillActive()
    {
        // Track 0 is replaced without changing GuestPhase. In phases 1 and -500, the handler
        // returns to looping 待机 when this finishes.
        CurrectSpine.AnimationState.SetAnimation(0, "技能1",false);
        ArtRect.localEulerAngles = new Vector3(0, 0, 0);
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
            // Advances to -3004 only if 瞧不起冰淇淋 is still the current animation when a completion
            // fires.
            case -3003:
                if (CurrectSpine.AnimationState.GetCurrent(0).Animation.Name == "瞧不起冰淇淋")
                {
                    Action.GuestPhase = -3004;
                }
                break;
            case 1:
                if(CurrectSpine.AnimationState.GetCurrent(0).Animation.Name == "技能1")
                {
                    CurrectSpine.AnimationState.SetAnimation(0, "待机", true);
                }
                break;
            case -500:
                if (CurrectSpine.AnimationState.GetCurrent(0).Animation.Name == "技能1")
                {
                    CurrectSpine.AnimationState.SetAnimation(0, "待机", true);
                }
                break;
            // Phase 20 moves to phase 2 only when the order is complete; otherwise the phase stays
            // at 20.
            case 20:
                if (Action.OrderComplete)
                {
                    Action.GuestPhase = 2;
                }
                break;
            case 3002:
                //休闲动画_吃冰
                Action.GuestPhase = 3003;
                break;
        }
    }
}
