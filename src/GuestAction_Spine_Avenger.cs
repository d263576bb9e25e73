/*
 * Picks the Spine animation and facing of the line-jumping guest from its GuestAction phase.
 * Update switches to the angry transformation once the spent wait passes AngryValue, which
 * GuestAction_Avenger writes. It replays a phase's animation only when GuestPhase differs from the
 * saved copy. Cmd_HitSideGuest starts the punch GuestAction_Avenger requests.
 * Cmd_ChangeHoldingAnimation runs on every Spine completion to pick follow-up animations and
 * advance some phases.
 */
using System;
using UnityEngine;
using UnityEngine.UI;
using Spine;
using Spine.Unity;

public class GuestAction_Spine_Avenger : MonoBehaviour
{
    [Tooltip("角色的行动逻辑")]
    public GuestAction Action;
    [Tooltip("对应的Spine元件")]
    public SkeletonGraphic CurrectSpine;
    [Tooltip("顾客的行动状态_本地记录")]
    public int ActionPhace_LocalSave;

    [Tooltip("等待时间过半")]
    public bool KeepTime_OverHalf;
    [Tooltip("愤怒模式")]
    public bool BeAngry;
    /// <summary>
    /// Speed captured in Start and restored when the angry walk begins after a punch.
    /// </summary>
    [Tooltip("正确的移动速度")]
    public float CurrectMoveSpeed;
    /// <summary>
    /// Fraction of KeepTime after which the guest turns angry; while it is 0 any positive Timer
    /// triggers the change.
    /// </summary>
    public float AngryValue;
    
    public float HitTimer;

    public GameObject HitEffect_Prefab;

    [Tooltip("美术外壳元件")]
    public Transform ArtRect;

    void Start()
    {
        CurrectMoveSpeed = Action.MoveSpeedRate;
        ActionPhace_LocalSave = -1;
        CurrectSpine.AnimationState.Complete += delegate { Cmd_ChangeHoldingAnimation(); };
    }

    void Update()
    {
        // Without a QuestEventManager no animation is ever changed here.
        if (QuestEventManager.Instance == null)
        {
            return;
        }

        if (Action.GuestPhase == 1)
        {
            // KeepTime_OverHalf latches, so the transformation and SkillMode are set once per
            // guest.
            if (Action.Timer / Action.KeepTime > AngryValue && !KeepTime_OverHalf)
            {
                KeepTime_OverHalf = true;
                Action.SkillMode = true;
                BeAngry = true;
                CurrectSpine.AnimationState.SetAnimation(0, "变身", false);

                // ArtRect Y angle 0 or 180 mirrors the art; every case below picks one of them.
                ArtRect.localEulerAngles = new Vector3(0, 0, 0);
            }
        }

        // Animations are set only on a phase change, not every frame, so running animations are
        // not restarted.
        if (ActionPhace_LocalSave != Action.GuestPhase)
        {
            ActionPhace_LocalSave = Action.GuestPhase;
            switch (ActionPhace_LocalSave)
            {
                #region 入场阶段
                case -1001:
                    CurrectSpine.AnimationState.SetAnimation(0, "移动", true);
                    ArtRect.localEulerAngles = new Vector3(0, 180, 0);
                    break;
                case -1002:
                    CurrectSpine.AnimationState.SetAnimation(0, "待机", true);
                    ArtRect.localEulerAngles = new Vector3(0, 180, 0);
                    break;
                #endregion

                #region 等待阶段
                // An angry guest entering phase 0 keeps its punch animation here; its walk starts
                // from Cmd_ChangeHoldingAnimation when the punch completes.
                case 0:
                    if (BeAngry == false)
                    {
                        CurrectSpine.AnimationState.SetAnimation(0, "移动", true);
                        // A target with a larger x than the start turns the art 180 degrees.
                        if (Action.StartPoint.x < Action.followPosition.x)
                        {
                            ArtRect.localEulerAngles = new Vector3(0, 180, 0);
                        }
                        else
                        {
                            ArtRect.localEulerAngles = new Vector3(0, 0, 0);
                        }
                    }
                    break;
                case 1:
                    // A speed left at 0 by a punch is restored to 1, not to CurrectMoveSpeed.
                    if (Action.MoveSpeedRate == 0)
                    {
                        Action.MoveSpeedRate = 1;
                    }
                    if (BeAngry == false)
                    {
                        CurrectSpine.AnimationState.SetAnimation(0, "待机", true);
                        ArtRect.localEulerAngles = new Vector3(0, 0, 0);
                    }
                    else
                    {
                        CurrectSpine.AnimationState.SetAnimation(0, "愤怒阶段", true);
                        ArtRect.localEulerAngles = new Vector3(0, 0, 0);
                    }
                    break;
                #endregion

                #region 客人离场
                case 2:
                    if (Action.MoveSpeedRate == 0)
                    {
                        Action.MoveSpeedRate = 1;
                    }
                    if (!BeAngry)
                    {
                        CurrectSpine.AnimationState.SetAnimation(0, "移动", true);
                        ArtRect.localEulerAngles = new Vector3(0, 180, 0);
                    }
                    else
                    {
                        // Angry guests leave 1.5 times faster, applied once on entering phase 2.
                        Action.MoveSpeedRate = Action.MoveSpeedRate * 1.5f;
                        CurrectSpine.AnimationState.SetAnimation(0, "移动生气", true);
                        ArtRect.localEulerAngles = new Vector3(0, 180, 0);
                    }
                    break;
                #endregion
                #region 拿到食物
                case 3000:
                    CurrectSpine.AnimationState.SetAnimation(0, "移动", true);
                    ArtRect.localEulerAngles = new Vector3(0, 180, 0);
                    break;
                case 3001:
                    CurrectSpine.AnimationState.SetAnimation(0, "待机", true);
                    ArtRect.localEulerAngles = new Vector3(0, 0, 0);
                    break;
                case 3002:
                    // Plays once; its completion moves the phase to 3003 in
                    // Cmd_ChangeHoldingAnimation.
                    CurrectSpine.AnimationState.SetAnimation(0, "吃冰", false);
                    ArtRect.localEulerAngles = new Vector3(0, 0, 0);
                    break;
                #endregion
                #region 客人脱离阶段
                case -3011:
                    CurrectSpine.AnimationState.SetAnimation(0, "待机", true);
                    ArtRect.localEulerAngles = new Vector3(0, 0, 0);
                    break;
                case -3012:
                    // Plays once alongside the bounce, and its completion moves the phase to
                    // -3013.
                    CurrectSpine.AnimationState.SetAnimation(0, "待机", false);
                    Action.SpecialAnimator.Play("通用动画_弹跳");
                    ArtRect.localEulerAngles = new Vector3(0, 0, 0);
                    break;
                #endregion
                default:
                    break;
            }
        }
    }
    /// <summary>
    /// Both hit ways stop movement, play the punch once and shake the scene. Way 4 leaves the art
    /// unrotated and way 6 mirrors it, matching the side GuestAction_Avenger picked; other values
    /// do nothing.
    /// </summary>
    public void Cmd_HitSideGuest(int HitWay)
    {
        switch (HitWay)
        {
            case 4:
                Action.MoveSpeedRate = 0;
                CurrectSpine.AnimationState.SetAnimation(0, "拳击", false);
                ArtRect.localEulerAngles = new Vector3(0, 0, 0);

                UI_SceneAnimater.Instance.Cmd_PlayAni("场景_震动");

                break;
            case 6:
                Action.MoveSpeedRate = 0;
                CurrectSpine.AnimationState.SetAnimation(0, "拳击", false);
                ArtRect.localEulerAngles = new Vector3(0, 180, 0);

                HitTimer = 1;
                UI_SceneAnimater.Instance.Cmd_PlayAni("场景_震动");
                break;
            default:
                break;
        }
    }

    /// <summary>
    /// Looping animations also fire Complete at the end of each loop, so phase 1 rerolls its idle
    /// every cycle.
    /// </summary>
    public void Cmd_ChangeHoldingAnimation()
    {
        switch (ActionPhace_LocalSave)
        {
            case 0:
                if (BeAngry)
                {
                    // Both branches restore the saved speed and angry walk and differ only in
                    // facing: toward smaller x is 0, otherwise 180.
                    if (Action.StartPoint.x > Action.followPosition.x)
                    {
                        Action.MoveSpeedRate = CurrectMoveSpeed;
                        CurrectSpine.AnimationState.SetAnimation(0, "移动生气", true);
                        ArtRect.localEulerAngles = new Vector3(0, 0, 0);
                    }
                    else
                    {
                        Action.MoveSpeedRate = CurrectMoveSpeed;
                        CurrectSpine.AnimationState.SetAnimation(0, "移动生气", true);
                        ArtRect.localEulerAngles = new Vector3(0, 180, 0);
                    }
                }
                break;
            case 1:
                if (BeAngry == false)
                {
                    // Random.Range(0, 100) gives 0 to 99, so 80 in 100 completions loop the idle
                    // and 20 play the alternate idle once, whose completion rolls again.
                    if (UnityEngine.Random.Range(0, 100) < 80)
                    {
                        CurrectSpine.AnimationState.SetAnimation(0, "待机", true);
                        ArtRect.localEulerAngles = new Vector3(0, 0, 0);
                    }
                    else
                    {
                        CurrectSpine.AnimationState.SetAnimation(0, "待机2", false);
                        ArtRect.localEulerAngles = new Vector3(0, 0, 0);
                    }
                }
                else
                {
                    CurrectSpine.AnimationState.SetAnimation(0, "愤怒阶段", true);
                    ArtRect.localEulerAngles = new Vector3(0, 0, 0);
                }
                break;
            case 3001:
                break;
            case 3002:
                // The eating animation's completion advances the phase; 3001 and -3011 stay as
                // they are.
                Action.GuestPhase = 3003;
                break;
            case -3011:
                break;
            case -3012:
                Action.GuestPhase = -3013;
                break;
            default:
                break;
        }
    }
}
