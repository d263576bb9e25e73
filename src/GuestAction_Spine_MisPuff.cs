/*
 * Drives a guest's Spine animation from its GuestAction phase. Start picks a random Spine ID for
 * the guest's type, applies the normal skin, caches the skeleton's animation names and hooks the
 * completion event. Update acts only when the phase differs from its cached copy, and then sets
 * the skin, clip, looping and facing for that phase. Separately, the first time the waiting ratio
 * passes one half, Update switches to the over-half idle and turns on SkillMode. When the eating
 * or leaving clip completes, the phase advances, and the next Update picks up the change.
 */
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;
using Spine.Unity;
using UnityEngine.EventSystems;
using Spine;

/// <summary>
/// 顾客（包含流浪汉[胖头鱼]在内）的Spine元件动作逻辑
/// </summary>
public class GuestAction_Spine_MisPuff : MonoBehaviour
{
    [Tooltip("角色的行动逻辑")]
    public GuestAction Action;
    [Tooltip("对应的Spine元件")]
    public SkeletonGraphic CurrectSpine;
    /// <summary>
    /// 已经定制为复数了，如果新加角色的话，需要进入面板补填信息
    /// </summary>
    [Tooltip("顾客（包含流浪汉[胖头鱼]在内）的Spine造型信息")]
    public List<GuestSpineInfo> GuestSpineInfoList;
    /// <summary>
    /// 实际启用哪个Spine缺省值为通用Spine
    /// </summary>
    [Tooltip("此角色选取的Spine的名字")]
    public string SelectSpineName;
    /// <summary>
    /// 动画命名须严格按照制作规则来，否则读不出来
    /// </summary>
    [Tooltip("此角色Spine包含的动画名称列表")]
    public List<string> AnimationNameList;
    [Tooltip("顾客的行动状态_本地记录")]
    public int ActionPhace_LocalSave;
    [Tooltip("等待时间过半")]
    public bool KeepTime_OverHalf;
    [Tooltip("美术外壳元件")]
    public Transform ArtRect;



    void Start()
    {
        // If several entries share the guest type, the last one's pick wins; with none,
        // SelectSpineName keeps its inspector value. The int overload of Random.Range excludes its
        // upper bound, so any index of GuestSpineID can be drawn.
        foreach (var i in GuestSpineInfoList)
        {
            if (i.GuestType == Action.CurrectGuestInfo.GuestType)
            {
                SelectSpineName = i.GuestSpineID[Random.Range(0, i.GuestSpineID.Count)];
            }
        }

        /// 换皮肤
        Cmd_ChangeSkin("泡芙普通");
        /// 缓存清单
        AnimationNameList = new List<string>();
        foreach (var i in this.CurrectSpine.SkeletonData.Animations)
        {
            AnimationNameList.Add(i.Name);
        }

        this.ActionPhace_LocalSave = -1;


        CurrectSpine.AnimationState.Complete += a =>
        {
            Cmd_ChangeHoldingAnimation();
        };
    }

    void Update()
    {
        //动画转换
        if (ActionPhace_LocalSave != Action.GuestPhase)
        {
            ActionPhace_LocalSave = Action.GuestPhase;
            switch (ActionPhace_LocalSave)
            {
                //自定义对手名字
                case -1001:
                    Cmd_ChangeSkin("泡芙普通");
                    CurrectSpine.AnimationState.SetAnimation(0, "移动", true);
                    this.ArtRect.localEulerAngles = new Vector3(0f, 180f, 0f);
                    break;
                //自定义对手名字
                case -1002:
                    Cmd_ChangeSkin("泡芙普通");
                    CurrectSpine.AnimationState.SetAnimation(0, "待机", true);
                    this.ArtRect.localEulerAngles = new Vector3(0f, 180f, 0f);
                    break;
                //登场(离开桌台的位置)
                case -3011:
                    Cmd_ChangeSkin("泡芙普通");
                    CurrectSpine.AnimationState.SetAnimation(0, "待机", true);
                    this.ArtRect.localEulerAngles = new Vector3(0f, 0f, 0f);
                    break;
                //吃完离开
                case -3012:
                    Cmd_ChangeSkin("泡芙普通");
                    CurrectSpine.AnimationState.SetAnimation(0, "待机", false);
                    Action.SpecialAnimator.Play("通用动画_弹跳");
                    this.ArtRect.localEulerAngles = new Vector3(0f, 0f, 0f);
                    break;
                case -500:
                    Cmd_ChangeSkin("泡芙普通");
                    CurrectSpine.AnimationState.SetAnimation(0, "待机", true);
                    this.ArtRect.localEulerAngles = new Vector3(0f, 0f, 0f);
                    break;
                //登场
                case 3000:
                    Cmd_ChangeSkin("泡芙普通");
                    CurrectSpine.AnimationState.SetAnimation(0, "移动", true);
                    this.ArtRect.localEulerAngles = new Vector3(0f, 180f, 0f);
                    break;
                //登场完毕
                case 3001:
                    Cmd_ChangeSkin("泡芙普通");
                    CurrectSpine.AnimationState.SetAnimation(0, "待机", true);
                    this.ArtRect.localEulerAngles = new Vector3(0f, 0f, 0f);
                    break;
                //获得食物
                case 3002:
                    Cmd_ChangeSkin("泡芙普通");
                    CurrectSpine.AnimationState.SetAnimation(0, "吃冰", false);
                    this.ArtRect.localEulerAngles = new Vector3(0f, 0f, 0f);
                    break;
                //下达后离开
                case 0:
                    Cmd_ChangeSkin("泡芙普通");
                    CurrectSpine.AnimationState.SetAnimation(0, "移动", true);
                    // Facing follows the direction of travel: a start point left of the follow
                    // position turns the art 180° about Y, and otherwise it stays unrotated.
                    if (Action.StartPoint.x < Action.followPosition.x)
                    {
                        this.ArtRect.localEulerAngles = new Vector3(0f, 180f, 0f);
                    }
                    else
                    {
                        this.ArtRect.localEulerAngles = new Vector3(0f, 0f, 0f);
                    }
                    break;
                //等待UI选单
                case 1:
                    Cmd_ChangeSkin("泡芙普通");
                    // Once the half-way check below has set SkillMode, every later return to phase
                    // 1 uses the over-half idle as well.
                    if (Action.SkillMode)
                    {
                        CurrectSpine.AnimationState.SetAnimation(0, "待机过半", true);
                    }
                    else
                    {
                        CurrectSpine.AnimationState.SetAnimation(0, "待机", true);
                    }
                    this.ArtRect.localEulerAngles = new Vector3(0f, 0f, 0f);
                    break;
                //前往柜台付款
                case 2:
                    //订单已经送到
                    if (Action.OrderComplete)
                    {
                        Cmd_ChangeSkin("泡芙普通");
                        CurrectSpine.AnimationState.SetAnimation(0, "移动", true);
                        this.ArtRect.localEulerAngles = new Vector3(0f, 180f, 0f);
                    }
                    else
                    {
                        Cmd_ChangeSkin("泡芙膨胀");
                        // The speed is multiplied on each entry into phase 2 without a delivered
                        // order, so two such entries give 1.5 × 1.5 = 2.25 times the rate.
                        Action.MoveSpeedRate = Action.MoveSpeedRate * 1.5f;
                        CurrectSpine.AnimationState.SetAnimation(0, "吹飞", true);
                        this.ArtRect.localEulerAngles = new Vector3(0f, 0f, 0f);
                    }
                    break;
                //泡芙夫人专属定制
                case 5:
                    Cmd_ChangeSkin("泡芙膨胀");
                    CurrectSpine.AnimationState.SetAnimation(0, "膨胀", false);
                    this.ArtRect.localEulerAngles = new Vector3(0f, 0f, 0f);
                    break;
            }
        }
        //进入加速状态
        if (Action.GuestPhase == 1 && Action.Timer / Action.KeepTime > 0.5f && !KeepTime_OverHalf)
        {
            KeepTime_OverHalf = true;
            Action.SkillMode = true;
            Cmd_ChangeSkin("泡芙普通");
            CurrectSpine.AnimationState.SetAnimation(0, "待机过半", true);
            this.ArtRect.localEulerAngles = new Vector3(0f, 0f, 0f);
        }
    }

    /// <summary>
    /// Runs on every Spine completion, but only the one-shot clips of phases -3012 and 3002 advance
    /// the phase, to -3013 and 3003. Update has no case for those phases, so the finished clip is
    /// left in place.
    /// </summary>
    public void Cmd_ChangeHoldingAnimation()
    {
        switch (ActionPhace_LocalSave)
        {
            case -3012:
                Action.GuestPhase = -3013;
                break;
            case 3002:
                Action.GuestPhase = 3003;
                break;
        }
    }


    /// <summary>
    /// Setting the slots to the setup pose after SetSkin makes them take the new skin's attachments
    /// instead of keeping the ones shown before.
    /// </summary>
    public void Cmd_ChangeSkin(string SkinID)
    {
        var skeleton = CurrectSpine.Skeleton;
        var newSkin = skeleton.Data.FindSkin(SkinID);

        skeleton.SetSkin(newSkin);
        skeleton.SetSlotsToSetupPose();
    }


}
