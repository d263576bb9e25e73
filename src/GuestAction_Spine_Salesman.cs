/*
 * Plays the salesman's Spine animations from GuestAction.GuestPhase and adds the costume change
 * for the fake act. On each phase change, Update sets track 0 and the facing. When
 * GuestAction_Salesman turns FakeMode on, "换装" plays, and the completion handler then swaps the
 * skin to "装病" and plays "换装完毕". Phase 2 starts with a one-shot "给巧克力" before the handler switches
 * to the looping walk. Leave notes a departure, so the next return to phase 0 restores the "正常"
 * skin and clears the fake-act flags.
 */
using Spine;
using Spine.Unity;
using UnityEngine;

/// <summary>
/// 推销员的动画控制
/// </summary>
public class GuestAction_Spine_Salesman : MonoBehaviour
{
    [Tooltip("角色的行动逻辑")]
    public GuestAction Action;
    [Tooltip("角色的额外逻辑")]
    public GuestAction_Salesman SPLogic;
    [Tooltip("对应的Spine元件")]
    public SkeletonGraphic CurrectSpine;
    [Tooltip("顾客的行动状态_本地记录")]
    public int ActionPhace_LocalSave;

    [Tooltip("进入装病模式")]
    public bool FakeMode;
    [Tooltip("换装")]
    public bool ChangeCloth;
    [Tooltip("给巧克力")]
    public bool GiveChoco;

    [Tooltip("美术外壳元件")]
    public Transform ArtRect;
    public bool Leave;
    // Start is called before the first frame update
    void Start()
    {
        // Every salesman starts in the "正常" skin; the "装病" skin is only applied after "换装"
        // completes.
        Cmd_ChangeSkin("正常");

        ActionPhace_LocalSave = -1;

        CurrectSpine.AnimationState.Complete += delegate (TrackEntry trackEntry)
        {
            Cmd_ChangeHoldingAnimation();
        };
    }

    // Update is called once per frame
    void Update()
    {
        //独家逻辑
        if (Action.GuestPhase == 2 &&
            Leave == false)
        {
            Leave = true;
        }
        //结束
        if (Action.GuestPhase == 0 &&
            Leave == true)
        {
            Leave = false;
            Cmd_ChangeSkin("正常");
            FakeMode = false;
            // SkillMode is set true when the act starts and false on the next return to phase 0.
            Action.SkillMode = false;
            ChangeCloth = false;
        }


        //动画逻辑
        if (ActionPhace_LocalSave != Action.GuestPhase)
        {
            ActionPhace_LocalSave = Action.GuestPhase;

            switch (ActionPhace_LocalSave)
            {
                case -1001:
                    CurrectSpine.AnimationState.SetAnimation(0, "移动", true);
                    ArtRect.localEulerAngles = new Vector3(0, 180, 0);
                    break;
                case 0:
                    CurrectSpine.AnimationState.SetAnimation(0, "移动", true);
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
                    // Played once; its completion falls into the handler's phase 2 case, which
                    // loops the walk facing away.
                    CurrectSpine.AnimationState.SetAnimation(0, "给巧克力", false);
                    ArtRect.localEulerAngles = new Vector3(0, 0, 0);
                    break;
                case 3000:
                    CurrectSpine.AnimationState.SetAnimation(0, "移动", true);
                    ArtRect.localEulerAngles = new Vector3(0, 180, 0);
                    break;
                case -1002:
                    CurrectSpine.AnimationState.SetAnimation(0, "待机", true);
                    ArtRect.localEulerAngles = new Vector3(0, 180, 0);
                    break;
                case 3001:
                    CurrectSpine.AnimationState.SetAnimation(0, "待机", true);
                    ArtRect.localEulerAngles = new Vector3(0, 0, 0);
                    break;
                case -3011:
                    CurrectSpine.AnimationState.SetAnimation(0, "待机", true);
                    ArtRect.localEulerAngles = new Vector3(0, 0, 0);
                    break;
                case 3002:
                    CurrectSpine.AnimationState.SetAnimation(0, "吃冰", false);
                    ArtRect.localEulerAngles = new Vector3(0, 0, 0);
                    break;
                case -3012:
                    CurrectSpine.AnimationState.SetAnimation(0, "待机", false);
                    Action.SpecialAnimator.Play("通用动画_弹跳");
                    ArtRect.localEulerAngles = new Vector3(0, 0, 0);
                    break;
                default:
                    break;
            }
        }


        //装病逻辑
        if (SPLogic.FakeMode == true &&
            FakeMode == false)
        {
            FakeMode = true;
            Action.SkillMode = true;
            // Not looped, so its Complete event comes back through Cmd_ChangeHoldingAnimation with
            // ChangeCloth still true.
            CurrectSpine.AnimationState.SetAnimation(0, "换装", false);
            ChangeCloth = true;
            ArtRect.localEulerAngles = new Vector3(0, 0, 0);
        }
    }

    public void Cmd_ChangeSkin(string SkinID)
    {
        var skeleton = CurrectSpine.Skeleton;
        var skin = skeleton.Data.FindSkin(SkinID);
        skeleton.SetSkin(skin);
        // Resetting slots to the setup pose makes the attachments of the new skin show at once.
        skeleton.SetSlotsToSetupPose();
    }

    public void Cmd_ChangeHoldingAnimation()
    {
        // ChangeCloth takes priority over the phase, so the first completion after "换装" always
        // finishes the costume change.
        if(ChangeCloth == true)
        {
            Cmd_ChangeSkin("装病");
            // Also one-shot; its completion lands in the phase switch below, so at the front the
            // guest goes on looping "待机".
            CurrectSpine.AnimationState.SetAnimation(0, "换装完毕", false);
            ArtRect.localEulerAngles = new Vector3(0, 0, 0);
            ChangeCloth = false;
        }
        else
        {
            switch (ActionPhace_LocalSave)
            {
                case 1:
                    CurrectSpine.AnimationState.SetAnimation(0, "待机", true);
                    ArtRect.localEulerAngles = new Vector3(0, 0, 0);
                    break;
                case 2:
                    CurrectSpine.AnimationState.SetAnimation(0, "移动", true);
                    ArtRect.localEulerAngles = new Vector3(0, 180, 0);
                    break;
                // The one-shot 3002 and -3012 animations advance the phase to 3003 and -3013 when
                // they end.
                case 3002:
                    Action.GuestPhase = 3003;
                    break;
                case -3012:
                    Action.GuestPhase = -3013;
                    break;
            }
        }
    }
}
