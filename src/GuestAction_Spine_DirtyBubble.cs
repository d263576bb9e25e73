/*
 * Drives the Spine animation and facing of a bubble-type guest from its GuestAction phase, and
 * turns on a skill partway through the wait. Update replays animations only when GuestPhase
 * differs from ActionPhace_LocalSave. The Complete listener bound in Start calls Cmd_FinishConfirm
 * at the end of every animation pass. That call re-applies the phase's animation, starts the skill
 * animation once KeepTime_OverHalf is set, or advances phases 3002 and -3012. KeepTime_OverHalf
 * and Action.SkillMode are set together in phase 1 and cleared together in phase 2.
 */
using System.Collections.Generic;
using Spine;
using Spine.Unity;
using UnityEngine;

public class GuestAction_Spine_DirtyBubble : MonoBehaviour
{
    [Tooltip("角色的行动逻辑")]
    public GuestAction Action;
    [Tooltip("对应的Spine元件")]
    public SkeletonGraphic CurrectSpine;
    
    [Tooltip("顾客（包含流浪汉[胖头鱼]在内）的Spine造型信息")]
    public List<GuestSpineInfo> GuestSpineInfoList;
    [Tooltip("此角色选取的Spine的名字")]
    public string SelectSpineName;
    [Tooltip("此角色Spine包含的动画名称列表")]
    public List<string> AnimationNameList;

    [Tooltip("顾客的行动状态_本地记录")]
    public int ActionPhace_LocalSave;
    [Tooltip("等待时间过半")]
    public bool KeepTime_OverHalf;

    [Tooltip("邪恶泡泡额外逻辑")]
    public GuestAction_DirtyBubble DirtyBubbleExtraLogic;
    public float ActiveRate;    //出现技能效果的比率
    
    [Tooltip("美术外壳元件")]
    public Transform ArtRect;
    void Start()
    {
        // Each entry whose GuestType matches picks a random spine ID, and a later matching entry
        // overwrites an earlier one. Random.Range with ints excludes the upper bound.
        foreach (var Info in GuestSpineInfoList)
        {
            if (Info.GuestType == Action.CurrectGuestInfo.GuestType)
            {
                SelectSpineName = Info.GuestSpineID[Random.Range(0,Info.GuestSpineID.Count)];
            }
        }
        
        //判断此角色的动画是如何命名的
        AnimationNameList = new List<string>();
        
        foreach (var item in CurrectSpine.SkeletonData.Animations)
        {
            AnimationNameList.Add(item.Name);
        }
        
        //绑定动画序列监听
        CurrectSpine.AnimationState.Complete += delegate(TrackEntry
            trackEntry) { Cmd_FinishConfirm(); };

        // Starting at -1 makes the first Update apply the current phase's animation, unless
        // GuestPhase is itself -1.
        ActionPhace_LocalSave = -1;
    }
    
    void Update()
    {
        //动画控制队列
        if (ActionPhace_LocalSave != Action.GuestPhase)
        {
            ActionPhace_LocalSave = Action.GuestPhase;

            switch (ActionPhace_LocalSave)
            {
                case -1001:
                    CurrectSpine.AnimationState.SetAnimation(0, "泡泡出现", true);
                    // Vector3.up * 180 mirrors ArtRect about the Y axis; Vector3.zero restores the
                    // default facing.
                    ArtRect.localEulerAngles = Vector3.up * 180;
                    break;
                case -1002:
                    CurrectSpine.AnimationState.SetAnimation(0, "泡泡出现", true);
                    ArtRect.localEulerAngles = Vector3.up * 180;
                    break;
                case -3011:
                    CurrectSpine.AnimationState.SetAnimation(0, "泡泡出现", true);
                    ArtRect.localEulerAngles = Vector3.zero;
                    break;
                case -3012:
                    CurrectSpine.AnimationState.SetAnimation(0, "泡泡出现", true);
                    Action.SpecialAnimator.Play("通用动画_弹跳");
                    break;
                case -500:
                    CurrectSpine.AnimationState.SetAnimation(0, "泡泡出现", true);
                    ArtRect.localEulerAngles = Vector3.zero;
                    break;
                case 0:
                    CurrectSpine.AnimationState.SetAnimation(0, "泡泡出现", true);

                    // Mirrors ArtRect when followPosition lies to the right of StartPoint, for
                    // example StartPoint.x 0 and followPosition.x 200.
                    if (Action.StartPoint.x < Action.followPosition.x)
                        ArtRect.localEulerAngles = Vector3.up * 180;
                    else
                        ArtRect.localEulerAngles = Vector3.zero;
                    break;
                case 1:
                    // This branch sees KeepTime_OverHalf as true only if it was set before phase 1
                    // began. The usual switch to the skill animation comes from Cmd_FinishConfirm
                    // at the next loop end.
                    if (!KeepTime_OverHalf)
                    {
                        CurrectSpine.AnimationState.SetAnimation(0, "泡泡出现", true);
                    }
                    else
                    {
                        DirtyBubbleExtraLogic.SkillActive = true;
                        CurrectSpine.AnimationState.SetAnimation(0, "泡泡技能", true);
                    }

                    ArtRect.localEulerAngles = Vector3.zero;
                    break;
                case 2:
                    CurrectSpine.AnimationState.SetAnimation(0, "泡泡出现", true);
                    ArtRect.localEulerAngles = Vector3.up * 180;
                    break;
                case 3000:
                    CurrectSpine.AnimationState.SetAnimation(0, "泡泡出现", true);
                    ArtRect.localEulerAngles = Vector3.up * 180;
                    break;
                case 3001:
                    CurrectSpine.AnimationState.SetAnimation(0, "泡泡出现", true);
                    ArtRect.localEulerAngles = Vector3.zero;
                    break;
                case 3002:
                    CurrectSpine.AnimationState.SetAnimation(0, "泡泡出现", true);
                    break;
                case 8:
                    CurrectSpine.AnimationState.SetAnimation(0, "泡泡被驱赶", true);
                    ArtRect.localEulerAngles = Vector3.up * 180;
                    break;
                default:
                    break;
            }
        }

        //若等待时间过了一半，则启动技能效果
        if (Action.GuestPhase == 1 && Action.Timer / Action.KeepTime > ActiveRate && !KeepTime_OverHalf)
        {
            Action.SkillMode = true;
            KeepTime_OverHalf = true;
        }

        //等待时间过半，取消技能模式
        if (Action.GuestPhase == 2 && KeepTime_OverHalf)
        {
            Action.SkillMode = false;
            KeepTime_OverHalf = false;
        }
    }

    /// <summary> 泡泡被驱赶状态 </summary>
    public void Cmd_PunctureBubble()
    {
        // Leaves ActionPhace_LocalSave unchanged, so the next phase change, or a loop completion
        // in phases 0, 1, 2 or 8, replaces this animation and facing.
        CurrectSpine.AnimationState.SetAnimation(0, "泡泡被驱赶", true);
        ArtRect.localEulerAngles = Vector3.zero;
    }

    /// <summary> 驱赶状态动画播放完之后转到下一个阶段 </summary>
    public void Cmd_FinishConfirm()
    {
        // Runs after every animation completion, including each pass of a looping one, so loops
        // restart with the same choice. Phases 3002 and -3012 advance the guest after the first
        // pass.
        switch (ActionPhace_LocalSave)
        {
            case 0:
                CurrectSpine.AnimationState.SetAnimation(0, "泡泡出现", true);
                if (Action.StartPoint.x < Action.followPosition.x)
                    ArtRect.localEulerAngles = Vector3.up * 180;
                else
                    ArtRect.localEulerAngles = Vector3.zero;
                break;
            case 1:
                if (!KeepTime_OverHalf)
                {
                    CurrectSpine.AnimationState.SetAnimation(0, "泡泡出现", true);
                    ArtRect.localEulerAngles = Vector3.zero;
                }
                else
                {
                    // Reached at the first loop end after Update sets KeepTime_OverHalf in phase
                    // 1; SkillActive is set here together with the skill animation.
                    DirtyBubbleExtraLogic.SkillActive = true;
                    CurrectSpine.AnimationState.SetAnimation(0, "泡泡技能", true);
                    ArtRect.localEulerAngles = Vector3.zero;
                }
                break;
            case 2:
                CurrectSpine.AnimationState.SetAnimation(0, "泡泡出现", true);
                ArtRect.localEulerAngles = Vector3.up * 180;
                break;
            case 8:
                CurrectSpine.AnimationState.SetAnimation(0, "泡泡被驱赶", true);
                ArtRect.localEulerAngles = Vector3.up * 180;
                break;
            case 3002:
                Action.GuestPhase = 3003;
                break;
            case -3012:
                Action.GuestPhase = -3013;
                break;
            default:
                break;
        }
    }

    
}
