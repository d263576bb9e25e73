/***********************************
 * 组件功能：根据顾客的行动状态，播放对应的Spine动画
***********************************/

using System.Collections.Generic;
using Spine;
using Spine.Unity;
using UnityEngine;
using Animation = Spine.Animation;

/// <summary>
/// Picks a random skin for the guest's type when it spawns. After that, each time the guest's phase
/// changes it plays the matching animation and sets the facing of the art. The Complete handler
/// feeds some finished animations back into GuestAction.GuestPhase. Animation names fall back from
/// a skin-specific name to a shared one.
/// </summary>
public class GuestAction_Spine : MonoBehaviour
{
    [Tooltip("角色的行动逻辑")]
    public GuestAction Action;
    [Tooltip("对应的Spine元件")]
    public SkeletonGraphic CurrectSpine;
    /// <summary>
    /// Each entry pairs a guest type with the skin names that can be picked for it.
    /// </summary>
    [Tooltip("顾客（包含流浪汉[胖头鱼]在内）的Spine造型信息")]
    public List<GuestSpineInfo> GuestSpineInfoList;
    [Tooltip("此角色选取的Spine的名字")]
    public string SelectSpineName;
    [Tooltip("此角色Spine包含的动画名称列表")]
    public List<string> AnimationNameList;

    /// <summary>
    /// Holds the last phase this component reacted to. It is set to -1 in Start so that the first
    /// Update, seeing a different phase, plays an animation.
    /// </summary>
    [Tooltip("顾客的行动状态_本地记录")]
    public int ActionPhace_LocalSave;
    [Tooltip("美术外壳元件")]
    public Transform ArtRect;

    // Start is called before the first frame update
    void Start()
    {
        // The loop has no break, so if several entries share the guest's type, the last one wins.
        // If none match, SelectSpineName keeps its inspector value. Random.Range with int
        // arguments excludes the upper bound, so any index from 0 to Count-1 can be chosen.
        foreach (var item in GuestSpineInfoList)
        {
            if (item.GuestType == Action.CurrectGuestInfo.GuestType)
            {
                SelectSpineName = item.GuestSpineID[Random.Range(0, item.GuestSpineID.Count)];
            }
        }

        var MySpineName = "客人/" + SelectSpineName;

        var skeleton = CurrectSpine.Skeleton;
        var skin = skeleton.Data.FindSkin(MySpineName);
        skeleton.SetSkin(skin);
        // Resetting the slots after SetSkin makes the new skin's attachments show in place of the
        // old ones.
        skeleton.SetSlotsToSetupPose();

        // The animation names are cached here so Cmd_GetCurrectAnimationName can test which
        // skin-specific animations exist.
        AnimationNameList = new List<string>();
        foreach (var item in CurrectSpine.SkeletonData.Animations)
        {
            AnimationNameList.Add(item.Name);
        }

        ActionPhace_LocalSave = -1;

        // Complete fires every time an animation on the state finishes, including each cycle of a
        // looping one. Cmd_ChangeHoldingAnimation then decides, from the saved phase, whether to
        // advance GuestPhase.
        CurrectSpine.AnimationState.Complete += delegate (TrackEntry _TrackEntry)
        {
            //动画播放完成（没有调整前）
            Cmd_ChangeHoldingAnimation();
        };
    }

    // Update is called once per frame
    void Update()
    {
        // Acting only when the phase changes keeps a looping animation from being restarted every
        // frame.
        if (ActionPhace_LocalSave != Action.GuestPhase)
        {
            var CurrectAniName = "";
            ActionPhace_LocalSave = Action.GuestPhase;
            switch (ActionPhace_LocalSave)
            {
                case (int)GuestState.Walking:
                    CurrectAniName = Cmd_GetCurrectAnimationName("走动");
                    CurrectSpine.AnimationState.SetAnimation(0, CurrectAniName, true);
                    // A Y rotation of 180 mirrors the art. Phases using 0 keep its default facing.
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
                    // For this phase the bounce plays on a separate Unity Animator, and track 0
                    // keeps whatever Spine animation it already had.
                    Action.SpecialAnimator.Play("通用动画_弹跳");
                    ArtRect.localEulerAngles = new Vector3(0, 0, 0);
                    break; //胖头鱼没抢到

                case (int)GuestState.Walking_Left:
                    CurrectAniName = Cmd_GetCurrectAnimationName("走动");
                    CurrectSpine.AnimationState.SetAnimation(0, CurrectAniName, true);
                    // Example: StartPoint.x 100 with followPosition.x 300 gives 180, the mirrored
                    // facing. Any StartPoint.x at or beyond followPosition.x gives 0.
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
                    // This is the only phase here played without looping, so Complete fires once
                    // at its end. Cmd_ChangeHoldingAnimation has no case for it, so the phase
                    // stays unchanged.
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
        // This is only reached from the Complete handler. Exit_Complete loops in this class, so
        // the move to Reset happens at the end of its first cycle. Hold_fish_error starts no Spine
        // animation, so its move happens when the animation still on track 0 completes.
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
    /// 寻找角色存在的动画
    /// </summary>
    /// <param name="Action">角色的下一步动画状态</param>
    /// <returns>返回的动画名称</returns>
    public string Cmd_GetCurrectAnimationName(string Action)
    {
        // Example: SelectSpineName "A" with "走动" returns "A_走动" if the skeleton has it, and
        // otherwise "通用_走动". The fallback name is returned without checking that it exists.
        var SpecialName = SelectSpineName + "_" + Action;
        var NormalName = "通用_" + Action;
        var AnimationName = NormalName;

        if (AnimationNameList.Contains(SpecialName))
            AnimationName = SpecialName;
        return AnimationName;
    }
}

/// <summary>
/// Inspector data read only by GuestAction_Spine.Start to choose among skin names per guest type.
/// </summary>
[System.Serializable]
public class GuestSpineInfo
{
    [Tooltip("客人的类型。0：普通顾客  2：乞丐（胖头鱼）  3：派大星")]
    public int GuestType;
    [Tooltip("客人的皮肤名称")]
    public List<string> GuestSpineID;
}
