/***********************************
 * 组件功能：根据顾客的行动状态，播放对应的Spine动画
***********************************/

using Spine.Unity;
using UnityEngine;
using Spine;

/// <summary>
/// Uses a single skeleton with fixed animation names. At spawn it picks a skin from LootManager's
/// guest skin list and applies that skin's skill to the GuestAction. It then drives animations and
/// facing from phase changes in the same way as the other Spine components.
/// </summary>
public class GuestAction_Spine_Base : MonoBehaviour
{
    [Tooltip("角色的行动逻辑")]
    public GuestAction Action;
    [Tooltip("对应的Spine元件")]
    public SkeletonGraphic CurrectSpine;
    [Tooltip("顾客的行动状态_本地记录")]
    public int ActionPhace_LocalSave;
    [Tooltip("美术外壳元件")]
    public Transform ArtRect;

    // Start is called before the first frame update
    void Start()
    {
        // -1 forces the first Update to play the animation for the current phase.
        ActionPhace_LocalSave = -1;
        // The skin, and its skill changes to Action's tip fields, are applied once per spawn,
        // before any animation plays.
        Cmd_ChangeSkinAction();

        CurrectSpine.AnimationState.Complete += delegate (TrackEntry _TrackEntry)
        {
            //动画播放完成（没有调整前）
            Cmd_ChangeHoldingAnimation();
        };
    }

    // Update is called once per frame
    void Update()
    {
        if (ActionPhace_LocalSave != Action.GuestPhase)
        {
            ActionPhace_LocalSave = Action.GuestPhase;
            switch (ActionPhace_LocalSave)
            {
                case (int)GuestState.Walking:
                    CurrectSpine.AnimationState.SetAnimation(0, "移动", true);
                    ArtRect.localEulerAngles = new Vector3(0, 180, 0);
                    break; //移动中

                case (int)GuestState.Wait:
                    CurrectSpine.AnimationState.SetAnimation(0, "待机", true);
                    ArtRect.localEulerAngles = new Vector3(0, 180, 0);
                    break; //待机

                case (int)GuestState.Exit_Stand:
                    CurrectSpine.AnimationState.SetAnimation(0, "移动", true);
                    ArtRect.localEulerAngles = new Vector3(0, 180, 0);
                    break; //离开的时候-速通

                case (int)GuestState.Exit_Wait:
                    CurrectSpine.AnimationState.SetAnimation(0, "待机", true);
                    ArtRect.localEulerAngles = new Vector3(0, 0, 0);
                    break; //离开的时候-等待

                // Unlike the other Spine components, this plays once. Its Complete event therefore
                // moves GuestPhase to Reset as soon as the eating animation ends.
                case (int)GuestState.Exit_Complete:
                    CurrectSpine.AnimationState.SetAnimation(0, "吃冰", false);
                    ArtRect.localEulerAngles = new Vector3(0, 0, 0);
                    break; //吃完了准备入场

                case (int)GuestState.Hold_fish:
                    CurrectSpine.AnimationState.SetAnimation(0, "待机", true);
                    ArtRect.localEulerAngles = new Vector3(0, 0, 0);
                    break; //胖头鱼抢到了

                case (int)GuestState.Hold_fish_error:
                    // Playing idle once makes Complete fire, which moves the phase to
                    // Exit_Hold_fish_error while the Animator bounce runs.
                    CurrectSpine.AnimationState.SetAnimation(0, "待机", false);
                    Action.SpecialAnimator.Play("通用动画_弹跳");
                    ArtRect.localEulerAngles = new Vector3(0, 0, 0);
                    break; //胖头鱼没抢到

                case (int)GuestState.Walking_Left:
                    CurrectSpine.AnimationState.SetAnimation(0, "移动", true);
                    if (Action.StartPoint.x < Action.followPosition.x)
                        ArtRect.localEulerAngles = new Vector3(0, 180, 0); //向左
                    else
                        ArtRect.localEulerAngles = new Vector3(0, 0, 0); //向右
                    break; //寻路

                case (int)GuestState.Eating:
                    CurrectSpine.AnimationState.SetAnimation(0, "待机", true);
                    ArtRect.localEulerAngles = new Vector3(0, 0, 0);
                    break; //等待

                case (int)GuestState.BackToLine:
                    // Action.OrderComplete selects the normal walk. Otherwise the guest walks back
                    // with the disappointed animation.
                    if (Action.OrderComplete)
                        CurrectSpine.AnimationState.SetAnimation(0, "移动", true);
                    else
                        CurrectSpine.AnimationState.SetAnimation(0, "失望移动", true);
                    ArtRect.localEulerAngles = new Vector3(0, 180, 0);
                    break; //回排队
            }
        }
    }

    /// <summary>
    /// 指定顾客被拿起后的动画
    /// </summary>
    public void Cmd_ChangeHoldingAnimation()
    {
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
    public void Cmd_ChangeSkinAction()
    {
        var SelectSkin = "普通";

        // The first entry for this guest type with a non-empty ID wins. If there is none, the
        // guest keeps "普通".
        foreach (var SkinItem in LootManager.Instance.GuestSkinList)
        {
            if (SkinItem.GuestType == Action.CurrectGuestInfo.GuestType)
            {
                if (SkinItem.GuestSkinID != "")
                {
                    SelectSkin = SkinItem.GuestSkinID;
                    break;
                }
            }
        }

        var skeleton = CurrectSpine.Skeleton;
        var skin = skeleton.Data.FindSkin(SelectSkin);
        // The code falls back to "普通" when the chosen skin does not exist. If that is missing too,
        // the current skin is left alone.
        if (skin == null)
        {
            skin = skeleton.Data.FindSkin("普通");
        }
        if (skin != null)
        {
            skeleton.SetSkin(skin);
            skeleton.SetSlotsToSetupPose();
        }
        //计算皮肤技能
        foreach (var SkinInfo in LootManager.Instance.SkinList)
        {
            // The match uses SelectSkin as requested, even if the fallback skin was the one
            // applied. Only the first matching entry's skill runs.
            if (SkinInfo.CurrectCharacter == Action.CurrectGuestInfo.GuestType && SkinInfo.SkinID == SelectSkin)
            {
                Cmd_SkinSkill(SkinInfo.SkinSkillID, SkinInfo.Lv);
                break;
            }
        }
    }

    /// <summary>
    /// 皮肤产生的技能
    /// </summary>
    /// <param name="SkillID">技能id</param>
    /// <param name="SkinLv">皮肤等级</param>
    public void Cmd_SkinSkill(int SkillID, int SkinLv)
    {
        // Example: skill 5 at level 3 sets DoubleTip to 30. Skill -1 at level 1 takes 0.05 off
        // ExtraRate, and at level 4 takes 0.08. Skills 5 and 6 overwrite their value, while -1
        // subtracts from whatever ExtraRate holds. Other IDs do nothing.
        switch (SkillID)
        {
            case 5:
                Action.DoubleTip = 10 * SkinLv;
                break;

            case 6:
                Action.Base_ExtraTip = 10 * SkinLv;
                break;

            case -1:
                var TargetValue1 = 0.05f + 0.01f * (SkinLv - 1);
                Action.ExtraRate -= TargetValue1;
                break;
        }
    }
}
