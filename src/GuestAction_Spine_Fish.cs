/***********************************
 * 组件功能：根据顾客的行动状态，播放对应的Spine动画
***********************************/

using System.Collections.Generic;
using Spine;
using Spine.Unity;
using UnityEngine;

/// <summary>
/// Gives the guest one of two anchovy skeletons at random and rebuilds the Spine component. It
/// applies a skin and its skill from LootManager, then plays phase animations using the same
/// skin-specific-or-shared name lookup as GuestAction_Spine.
/// </summary>
public class GuestAction_Spine_Fish : MonoBehaviour
{
    [Tooltip("角色的行动逻辑")]
    public GuestAction Action;
    [Tooltip("对应的Spine元件")]
    public SkeletonGraphic CurrectSpine;
    /// <summary>
    /// Cmd_ChangeSkin reads indices 0 and 1, so this list needs at least two assets.
    /// </summary>
    [Tooltip("凤尾鱼的Spine元件")]
    public List<SkeletonDataAsset> FishSpine;
    [Tooltip("此角色选取的Spine的名字")]
    public string SelectSpineName;
    [Tooltip("此角色Spine包含的动画名称列表")]
    public List<string> AnimationNameList;

    [Tooltip("顾客的行动状态_本地记录")]
    public int ActionPhace_LocalSave;
    [Tooltip("美术外壳元件")]
    public Transform ArtRect;

    // Start is called before the first frame update
    void Start()
    {
        // This must run before the names are cached below. It swaps the skeleton data, and the
        // cached list has to describe the new asset.
        Cmd_ChangeSkin();

        AnimationNameList = new List<string>();
        foreach (var item in CurrectSpine.SkeletonData.Animations)
        {
            AnimationNameList.Add(item.Name);
        }

        ActionPhace_LocalSave = -1;

        // Subscribing after Cmd_ChangeSkin attaches the handler to the AnimationState that exists
        // after Initialize(true) rebuilt the component.
        CurrectSpine.AnimationState.Complete += delegate (TrackEntry _TrackEntry)
        {
            //动画播放完成（没有调整前）
            Cmd_ChangeHoldingAnimation();
        };
    }

    // Update is called once per frame
    void Update()
    {
        // The component reacts only to phase changes, so looping animations keep running
        // undisturbed between them.
        if (ActionPhace_LocalSave != Action.GuestPhase)
        {
            var CurrectAniName = "";
            ActionPhace_LocalSave = Action.GuestPhase;
            switch (ActionPhace_LocalSave)
            {
                case (int)GuestState.Walking:
                    CurrectAniName = Cmd_GetCurrectAnimationName("走动");
                    CurrectSpine.AnimationState.SetAnimation(0, CurrectAniName, true);
                    ArtRect.localEulerAngles = new Vector3(0, 180, 0);
                    break; //移动中

                case (int)GuestState.Wait:
                    CurrectAniName = Cmd_GetCurrectAnimationName("待机");
                    CurrectSpine.AnimationState.SetAnimation(0, CurrectAniName, true);
                    ArtRect.localEulerAngles = new Vector3(0, 180, 0);
                    break; //待机

                case (int)GuestState.Exit_Stand:
                    CurrectAniName = Cmd_GetCurrectAnimationName("走动");
                    CurrectSpine.AnimationState.SetAnimation(0, CurrectAniName, true);
                    ArtRect.localEulerAngles = new Vector3(0, 180, 0);
                    break; //离开的时候-速通

                case (int)GuestState.Exit_Wait:
                    CurrectAniName = Cmd_GetCurrectAnimationName("待机");
                    CurrectSpine.AnimationState.SetAnimation(0, CurrectAniName, true);
                    ArtRect.localEulerAngles = new Vector3(0, 0, 0);
                    break; //离开的时候-等待

                case (int)GuestState.Exit_Complete:
                    CurrectAniName = Cmd_GetCurrectAnimationName("吃冰");
                    // This animation loops, so Complete fires at the end of its first cycle and
                    // Cmd_ChangeHoldingAnimation moves the phase to Reset.
                    CurrectSpine.AnimationState.SetAnimation(0, CurrectAniName, true);
                    ArtRect.localEulerAngles = new Vector3(0, 0, 0);
                    break; //吃完了准备入场

                case (int)GuestState.Hold_fish:
                    CurrectAniName = Cmd_GetCurrectAnimationName("待机");
                    CurrectSpine.AnimationState.SetAnimation(0, CurrectAniName, true);
                    ArtRect.localEulerAngles = new Vector3(0, 0, 0);
                    break; //胖头鱼抢到了

                case (int)GuestState.Hold_fish_error:
                    CurrectAniName = Cmd_GetCurrectAnimationName("待机");
                    // No Spine animation is set for this phase. Its Complete transition depends on
                    // the animation already on track 0 finishing.
                    Action.SpecialAnimator.Play("通用动画_弹跳");
                    ArtRect.localEulerAngles = new Vector3(0, 0, 0);
                    break; //胖头鱼没抢到

                case (int)GuestState.Walking_Left:
                    CurrectAniName = Cmd_GetCurrectAnimationName("走动");
                    CurrectSpine.AnimationState.SetAnimation(0, CurrectAniName, true);
                    if (Action.StartPoint.x < Action.followPosition.x)
                        ArtRect.localEulerAngles = new Vector3(0, 180, 0); //向左
                    else
                        ArtRect.localEulerAngles = new Vector3(0, 0, 0); //向右
                    break; //寻路

                case (int)GuestState.Eating:
                    CurrectAniName = Cmd_GetCurrectAnimationName("待机");
                    CurrectSpine.AnimationState.SetAnimation(0, CurrectAniName, true);
                    ArtRect.localEulerAngles = new Vector3(0, 0, 0);
                    break; //等待

                case (int)GuestState.BackToLine:
                    CurrectAniName = Cmd_GetCurrectAnimationName("走动");
                    CurrectSpine.AnimationState.SetAnimation(0, CurrectAniName, true);
                    ArtRect.localEulerAngles = new Vector3(0, 180, 0);
                    break; //回排队

                case (int)GuestState.Seagod_Get:
                    CurrectAniName = Cmd_GetCurrectAnimationName("生气");
                    CurrectSpine.AnimationState.SetAnimation(0, CurrectAniName, true);
                    ArtRect.localEulerAngles = new Vector3(0, 0, 0);
                    break; //被海神点名

                case (int)GuestState.Seagod_error:
                    CurrectAniName = Cmd_GetCurrectAnimationName("被抓到");
                    // Played once, so the animation holds on its last frame. No handler case
                    // changes the phase afterwards.
                    CurrectSpine.AnimationState.SetAnimation(0, CurrectAniName, false);
                    ArtRect.localEulerAngles = new Vector3(0, 0, 0);
                    break; //被海神点名
            }
        }
    }

    /// <summary>
    /// 指定顾客被拿起后的动画
    /// </summary>
    public void Cmd_ChangeHoldingAnimation()
    {
        // Only Hold_fish_error and Exit_Complete lead to a new phase. Every other finished
        // animation is ignored.
        switch (ActionPhace_LocalSave)
        {
            case (int)GuestState.Hold_fish_error:
                Action.GuestPhase = (int)GuestState.Exit_Hold_fish_error;
                break;
            case (int)GuestState.Exit_Complete:
                Action.GuestPhase = (int)GuestState.Reset;
                break;
            default:
                break;
        }
    }

    /// <summary>
    /// 角色出场的时候，根据皮肤id更换皮肤
    /// </summary>
    public void Cmd_ChangeSkin()
    {
        // Random.Range(0, 2) returns 0 or 1 with even odds. A 0 picks the first asset and 1 picks
        // the second. SelectSpineName is the prefix used later for animation lookups.
        if (Random.Range(0, 2) != 1)
        {
            CurrectSpine.skeletonDataAsset = FishSpine[0];
            SelectSpineName = "凤尾鱼";
        }
        else
        {
            CurrectSpine.skeletonDataAsset = FishSpine[1];
            SelectSpineName = "凤尾鱼2";
        }

        // Initialize(true) rebuilds the skeleton from the newly assigned asset. The Skeleton read
        // further down depends on this having run.
        CurrectSpine.Initialize(true);

        var SelectSkin = "客人/普通";

        // There is no break here, so the last non-empty matching entry wins.
        // GuestAction_Spine_Base keeps the first one instead.
        foreach (var SkinItem in LootManager.Instance.GuestSkinList)
        {
            if (SkinItem.GuestType == Action.CurrectGuestInfo.GuestType)
            {
                if (SkinItem.GuestSkinID != "")
                {
                    SelectSkin = SkinItem.GuestSkinID;
                }
            }
        }

        //计算皮肤技能
        foreach (var SkinInfo in LootManager.Instance.SkinList)
        {
            // The skill is applied before the skin is set. Only the first entry that matches both
            // type and skin ID counts.
            if (SkinInfo.CurrectCharacter == Action.CurrectGuestInfo.GuestType && SkinInfo.SkinID == SelectSkin)
            {
                Cmd_SkinSkill(SkinInfo.SkinSkillID, SkinInfo.Lv);
                break;
            }
        }
        //换皮肤
        var skeleton = CurrectSpine.Skeleton;
        // Unlike GuestAction_Spine_Base, there is no fallback skin when the lookup finds nothing.
        var skin = skeleton.Data.FindSkin(SelectSkin);
        skeleton.SetSkin(skin);
        skeleton.SetSlotsToSetupPose();
    }

    /// <summary>
    /// 皮肤产生的技能
    /// </summary>
    /// <param name="SkillID">技能id</param>
    /// <param name="SkinLv">皮肤等级</param>
    public void Cmd_SkinSkill(int SkillID, int SkinLv)
    {
        switch (SkillID)
        {
            case 5:
                Action.DoubleTip = 10 * SkinLv;
                break;

            case 6:
                Action.Base_ExtraTip = 10 * SkinLv;
                break;

            case -1:
                // Example: level 1 gives 0.05 and level 3 gives 0.07, subtracted from ExtraRate.
                var TargetValue1 = 0.05f + 0.01f * (SkinLv - 1);
                Action.ExtraRate -= TargetValue1;
                break;
        }
    }

    /// <summary>
    /// 寻找角色存在的动画
    /// </summary>
    /// <param name="Action">角色的下一步动画状态</param>
    /// <returns>返回的动画名称</returns>
    public string Cmd_GetCurrectAnimationName(string Action)
    {
        // SelectSpineName is "凤尾鱼" or "凤尾鱼2", so a skin-specific animation must carry one of those
        // prefixes to be chosen over the shared one.
        var SpecialName = SelectSpineName + "_" + Action;
        var NormalName = "通用_" + Action;
        var AnimationName = NormalName;

        if (AnimationNameList.Contains(SpecialName))
            AnimationName = SpecialName;
        return AnimationName;
    }
}
