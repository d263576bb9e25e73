/*
 * Drives a guest's Spine animation from its GuestAction phase, resolving each clip through a
 * per-character name with a shared fallback. Start caches the skeleton's animation names, applies
 * the skin configured for the guest's type along with any skill bound to that skin, and hooks the
 * completion event. Update plays a phase's clip and sets its facing once, when the phase changes.
 * Whenever P_ChangeSelection is raised, Update plays a one-off search clip followed by a looping
 * idle, then lowers the flag. When the eating or leaving clip completes, the phase advances.
 */
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;
using Spine.Unity;
using UnityEngine.EventSystems;
using Spine;

/// <summary>
/// 派大星的Spine动作逻辑
/// </summary>
public class GuestAction_Spine_PatrickStar : MonoBehaviour
{
    [Tooltip("角色的行动逻辑")]
    public GuestAction Action;
    [Tooltip("对应的Spine元件")]
    public SkeletonGraphic CurrectSpine;
    [Tooltip("顾客（包含流浪汉[胖头鱼]在内）的Spine造型信息")]
    public List<GuestSpineInfo> GuestSpineInfoList;
    [Tooltip("此角色选取的Spine的名字")]
    public string SelectSpineName;
    /// <summary>
    /// 请注意：
    /// 动画命名须严格按照制作规则来，否则读不出来
    /// </summary>
    [Tooltip("此角色Spine包含的动画名称列表")]
    public List<string> AnimationNameList;
    [Tooltip("顾客的行动状态_本地记录")]
    public int ActionPhace_LocalSave;
    [Tooltip("美术外壳元件")]
    public Transform ArtRect;



    void Start()
    {
        AnimationNameList = new List<string>();
        foreach (var i in this.CurrectSpine.SkeletonData.Animations)
        {
            AnimationNameList.Add(i.Name);
        }
        // Setting -1 makes the first Update apply the guest's current phase, unless that phase is
        // -1 itself.
        this.ActionPhace_LocalSave = -1;

        // Runs after the name list is filled; any skin skill it applies changes GuestAction fields
        // at start.
        Cmd_ChangeSkinAction();

        CurrectSpine.AnimationState.Complete += a =>
        {
            Cmd_ChangeHoldingAnimation();
        };
    }

    void Update()
    {
        // Holds a clip name, not a Unity Animator, and stays empty on frames with neither a phase
        // change nor a selection change.
        string Animator = "";
        if (ActionPhace_LocalSave != Action.GuestPhase)
        {
            ActionPhace_LocalSave = Action.GuestPhase;
            switch (ActionPhace_LocalSave)
            {
                //自定义对手名字
                case -1001:
                    Animator = Cmd_GetCurrectAnimationName("走动");
                    CurrectSpine.AnimationState.SetAnimation(0, Animator, true);
                    this.ArtRect.localEulerAngles = new Vector3(0f, 180f, 0f);
                    break;
                //自定义对手名字
                case -1002:
                    Animator = Cmd_GetCurrectAnimationName("待机");
                    CurrectSpine.AnimationState.SetAnimation(0, Animator, true);
                    this.ArtRect.localEulerAngles = new Vector3(0f, 180f, 0f);
                    break;
                //登场
                case 3000:
                    Animator = Cmd_GetCurrectAnimationName("走动");
                    CurrectSpine.AnimationState.SetAnimation(0, Animator, true);
                    this.ArtRect.localEulerAngles = new Vector3(0f, 180f, 0f);
                    break;
                //登场完毕
                case 3001:
                    Animator = Cmd_GetCurrectAnimationName("待机");
                    CurrectSpine.AnimationState.SetAnimation(0, Animator, true);
                    this.ArtRect.localEulerAngles = new Vector3(0f, 0f, 0f);
                    break;
                //获得食物
                case 3002:
                    Animator = Cmd_GetCurrectAnimationName("吃冰");
                    CurrectSpine.AnimationState.SetAnimation(0, Animator, false);
                    this.ArtRect.localEulerAngles = new Vector3(0f, 0f, 0f);
                    break;
                //登场(离开桌台的位置)
                case -3011:
                    Animator = Cmd_GetCurrectAnimationName("待机");
                    CurrectSpine.AnimationState.SetAnimation(0, Animator, true);
                    this.ArtRect.localEulerAngles = new Vector3(0f, 0f, 0f);
                    break;
                //吃完离开
                case -3012:
                    Animator = Cmd_GetCurrectAnimationName("待机");
                    // Plays the per-character "待机" clip worked out just above, once; the bounce
                    // comes from SpecialAnimator.
                    CurrectSpine.AnimationState.SetAnimation(0, Animator, false);
                    Action.SpecialAnimator.Play("通用动画_弹跳");
                    this.ArtRect.localEulerAngles = new Vector3(0f, 0f, 0f);
                    break;
                //下达后离开
                case 0:
                    Animator = Cmd_GetCurrectAnimationName("走动");
                    CurrectSpine.AnimationState.SetAnimation(0, Animator, true);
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
                    Animator = Cmd_GetCurrectAnimationName("待机");
                    CurrectSpine.AnimationState.SetAnimation(0, Animator, true);
                    this.ArtRect.localEulerAngles = new Vector3(0f, 0f, 0f);
                    break;
                //前往柜台付款
                case 2:
                    Animator = Cmd_GetCurrectAnimationName("走动");
                    CurrectSpine.AnimationState.SetAnimation(0, Animator, true);
                    this.ArtRect.localEulerAngles = new Vector3(0f, 180f, 0f);
                    break;
            }
        }

        /// 换付款项
        if (Action.P_ChangeSelection == true)
        {
            Animator = Cmd_GetCurrectAnimationName("找东西");
            CurrectSpine.AnimationState.SetAnimation(0, Animator, false);
            CurrectSpine.AnimationState.AddAnimation(0, Cmd_GetCurrectAnimationName("待机"), true, 0);
            this.ArtRect.localEulerAngles = new Vector3(0f, 0f, 0f);
            Action.P_ChangeSelection = false;
        }
    }



    /// <summary>
    /// Every Spine completion lands here, but only the one-shot clips of phases -3012 and 3002 move
    /// the phase on, to -3013 and 3003, which Update leaves unanimated.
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
    /// 获取显示的动画名称
    /// </summary>
    public string Cmd_GetCurrectAnimationName(string Action)
    {
        // Example: with SelectSpineName "A" and Action "待机", the name "A_待机" is used if the
        // skeleton has it, and "通用_待机" otherwise. SelectSpineName is not assigned in this class
        // and keeps its inspector value; AnimationNameList must be filled before any call, which
        // Start does.
        string RawName = SelectSpineName + "_" + Action;
        string animationName = "通用_" + Action;
        if (AnimationNameList.Contains(RawName))
        {
            animationName = RawName;
        }
        return animationName;
    }

    /// <summary>
    /// 换肤
    /// 初始动作级。
    /// </summary>
    public void Cmd_ChangeSkinAction()
    {
        // Starts from the default skin name; the first GuestSkinList entry for this guest type
        // with a non-empty skin ID overrides it.
        string skinName = "客人/普通";
        foreach (var i in LootManager.Instance.GuestSkinList)
        {
            if (i.GuestType == Action.CurrectGuestInfo.GuestType && i.GuestSkinID != "")
            {
                skinName = i.GuestSkinID; break;
            }
        }

        var skeleton = CurrectSpine.Skeleton;
        var newSkin = skeleton.Data.FindSkin(skinName);
        skeleton.SetSkin(newSkin);
        skeleton.SetSlotsToSetupPose();

        // The first SkinList entry that matches both the character and the chosen skin supplies
        // the skill ID and level; with no match, no skill is applied.
        foreach (var i in LootManager.Instance.SkinList)
        {
            if (i.CurrectCharacter == Action.CurrectGuestInfo.GuestType && i.SkinID == skinName)
            {
                Cmd_SkinSkill(i.SkinSkillID, i.Lv);
                break;
            }
        }
    }

    /// <summary>
    /// 服装附加技能，详情见表格
    /// </summary>
    public void Cmd_SkinSkill(int SkillID, int SkinLv)
    {
        // Worked values: ID -1 at level 3 takes 0.05 + 0.01 × 2 = 0.07 off ExtraRate, and ID 5 at
        // level 2 sets DoubleTip to 20. ID 6 sets Base_ExtraTip the same way, and ID 7 passes the
        // level to a GuestAction_Sandy on this object or a parent. Other IDs do nothing.
        switch (SkillID)
        {
            case -1:
                float E = 0.05f + 0.01f * (SkinLv - 1);
                Action.ExtraRate = Action.ExtraRate - E;
                break;
            case 5:
                Action.DoubleTip = 10 * SkinLv;
                break;
            case 6:
                Action.Base_ExtraTip = 10 * SkinLv;
                break;
            case 7:
                this.GetComponentInParent<GuestAction_Sandy>().SkinSkill01_Lv = SkinLv;
                break;
        }
    }



}
