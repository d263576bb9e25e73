/*
 * Mirrors the guest's GuestPhase onto its Spine animation and facing. Update compares the phase to
 * a local copy and only on change sets a new animation on track 0 and rotates ArtRect. The
 * Complete handler registered at Start advances two one-shot phases, -3012 to -3013 and 3002 to
 * 3003, so GuestAction waits on the animation end.
 */
using UnityEngine;
using UnityEngine.UI;
using Spine.Unity;
using Spine;

public class GuestAction_Spine_Fancyson : MonoBehaviour
{
    [Tooltip("角色的行动逻辑")]
    public GuestAction Action;
    [Tooltip("对应的Spine元件")]
    public SkeletonGraphic CurrectSpine;
    [Tooltip("顾客的行动状态_本地记录")]
    public int ActionPhace_LocalSave;
    [Tooltip("美术外壳元件")]
    public Transform ArtRect;
    void Start()
    {
        // Starts at -1 so the first Update applies any other current phase.
        ActionPhace_LocalSave = -1;
        // Complete also fires at the end of each loop of looping animations;
        // Cmd_ChangeHoldingAnimation ignores every phase but the two one-shots.
        CurrectSpine.AnimationState.Complete += delegate (TrackEntry a) { Cmd_ChangeHoldingAnimation(); };
    }

    void Update()
    {
        if (ActionPhace_LocalSave != Action.GuestPhase)
        {
            ActionPhace_LocalSave = Action.GuestPhase;
            switch (ActionPhace_LocalSave)
            {
                case -3012:
                    CurrectSpine.AnimationState.SetAnimation(0, "待机", false);
                    // Plays the bounce clip on SpecialAnimator alongside the single idle pass.
                    Action.SpecialAnimator.Play("通用动画_弹跳");
                    ArtRect.localEulerAngles = new Vector3(0, 0, 0);
                    break;
                case -3011:
                    CurrectSpine.AnimationState.SetAnimation(0, "待机", true);
                    ArtRect.localEulerAngles = new Vector3(0, 0, 0);
                    break;
                case -1002:
                    CurrectSpine.AnimationState.SetAnimation(0, "待机", true);
                    // A Y rotation of 180 mirrors the art; 0 restores the default facing.
                    ArtRect.localEulerAngles = new Vector3(0, 180, 0);
                    break;
                case -1001:
                    CurrectSpine.AnimationState.SetAnimation(0, "移动", true);
                    ArtRect.localEulerAngles = new Vector3(0, 180, 0);
                    break;
                case 0:
                    CurrectSpine.AnimationState.SetAnimation(0, "移动", true);
                    // Faces by travel direction: a start point left of the follow target gives
                    // 180, otherwise 0.
                    if (Action.StartPoint.x < Action.followPosition.x)
                        ArtRect.localEulerAngles = new Vector3(0, 180, 0);
                    else
                        ArtRect.localEulerAngles = new Vector3(0, 0, 0);
                    break;
                case 1:
                    CurrectSpine.AnimationState.SetAnimation(0, "待机", true);
                    ArtRect.localEulerAngles = new Vector3(0, 0, 0);
                    break;
                case 2:
                    CurrectSpine.AnimationState.SetAnimation(0, "移动", true);
                    ArtRect.localEulerAngles = new Vector3(0, 180, 0);
                    break;
                case 3000:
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
                // Unlisted phases keep the current animation and rotation, but the copy is still
                // updated, so they are not rechecked.
                default:
                    break;
            }
        }
    }

    public void Cmd_ChangeHoldingAnimation()
    {
        // Other phases leave GuestPhase unchanged.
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
}
