/*
 * Drives the doctor guest's Spine animation from GuestPhase. Update changes track 0 and ArtRect's
 * Y rotation only when GuestPhase differs from the cached ActionPhace_LocalSave. The Complete
 * handler hooked in Start advances GuestPhase from phases -3012, -3003 and 3002, and the next
 * Update animates the new phase. Cmd_SkillActive plays looping 不健康2 outside the phase switch.
 */
using UnityEngine;

public class GuestAction_Spine_Doctor : MonoBehaviour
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
        // Starting at -1 lets the first Update apply whatever phase the guest is in.
        ActionPhace_LocalSave = -1;
        // Complete fires at the end of each play and each loop, so Cmd_ChangeHoldingAnimation keys
        // on the cached phase.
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
                    // Facing depends on travel direction: a followPosition.x to the right of
                    // StartPoint.x mirrors the art to 180.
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
                // Leaving always plays 移动 facing 180.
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
                    // 待机 plays once here so its Complete moves the guest on to -3013; the bounce
                    // runs on SpecialAnimator alongside it.
                    CurrectSpine.AnimationState.SetAnimation(0, "待机", false);
                    Action.SpecialAnimator.Play("通用动画_弹跳");
                    ArtRect.localEulerAngles = new Vector3(0, 0, 0);
                    break;
                case -3003:
                    // 不健康 loops, yet the first loop's Complete already moves the phase to -3004.
                    CurrectSpine.AnimationState.SetAnimation(0, "不健康", true);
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
        // The phase is not changed, so 不健康2 keeps looping until Update picks a new animation on
        // the next GuestPhase change.
        CurrectSpine.AnimationState.SetAnimation(0, "不健康2", true);
        ArtRect.localEulerAngles = new Vector3(0, 0, 0);
    }
    /// <summary>
    /// 更换角色持有状态
    /// </summary>
    public void Cmd_ChangeHoldingAnimation()
    {
        // Phases other than -3012, -3003 and 3002 ignore completion, which leaves looping
        // animations running.
        switch (ActionPhace_LocalSave)
        {
            case -3012:
                Action.GuestPhase = -3013;
                break;
            case -3003:
                Action.GuestPhase = -3004;
                break;
            // After a single 吃冰 play, the guest moves to phase 3003.
            case 3002:
                //休闲动画_吃冰
                Action.GuestPhase = 3003;
                break;
        }
    }
}
