/*
 * Keeps this guest's Spine animation and facing in step with its GuestPhase. Update acts only when
 * the phase differs from the stored copy, then plays the phase's animation on track 0 and sets
 * ArtRect's rotation. The Complete handler added at Start moves the one-shot phases on when their
 * animation ends: -3012 becomes -3013 and 3002 becomes 3003.
 */
using UnityEngine;
using UnityEngine.UI;
using Spine.Unity;
using Spine;

public class GuestAction_Spine_MermaidMan : MonoBehaviour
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
        // -1 makes the first Update apply the guest's starting phase.
        ActionPhace_LocalSave = -1;
        // Complete fires per loop for looping animations too, which is harmless since only the two
        // one-shot phases change GuestPhase.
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
                    // The bounce clip on SpecialAnimator runs together with the single idle pass.
                    Action.SpecialAnimator.Play("通用动画_弹跳");
                    ArtRect.localEulerAngles = new Vector3(0, 0, 0);
                    break;
                case -3011:
                    CurrectSpine.AnimationState.SetAnimation(0, "待机", true);
                    ArtRect.localEulerAngles = new Vector3(0, 0, 0);
                    break;
                case -1002:
                    CurrectSpine.AnimationState.SetAnimation(0, "待机", true);
                    // Rotation 180 on Y flips the art horizontally; 0 is the unflipped facing.
                    ArtRect.localEulerAngles = new Vector3(0, 180, 0);
                    break;
                case -1001:
                    CurrectSpine.AnimationState.SetAnimation(0, "移动", true);
                    ArtRect.localEulerAngles = new Vector3(0, 180, 0);
                    break;
                case 0:
                    CurrectSpine.AnimationState.SetAnimation(0, "移动", true);
                    // Start point left of followPosition means moving right, giving 180; otherwise
                    // 0.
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
                // Phases without a case leave animation and rotation as they were, while the
                // stored copy still changes.
                default:
                    break;
            }
        }
    }

    public void Cmd_ChangeHoldingAnimation()
    {
        // Any other stored phase is ignored.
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
