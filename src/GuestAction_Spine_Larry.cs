/*
 * Drives the guest's Spine animation and facing from GuestAction.GuestPhase. Update compares the
 * phase with the copy saved last frame. Only on a change does it set track 0 and turn ArtRect
 * either unflipped or flipped by 180 degrees. The completion handler then moves the two one-shot
 * phases, 3002 and -3012, on to 3003 and -3013 once their animation ends.
 */
using Spine;
using Spine.Unity;
using UnityEngine;

public class GuestAction_Spine_Larry : MonoBehaviour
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
        // -1 forces the first Update to apply whatever phase the guest starts in, unless that
        // phase is itself -1, which then plays nothing until the phase changes.
        ActionPhace_LocalSave = -1;

        CurrectSpine.AnimationState.Complete += delegate (TrackEntry trackEntry)
        {
            Cmd_ChangeHoldingAnimation();
        };
    }

    // Update is called once per frame
    void Update()
    {
        // Animations are set only on a change, so a looping animation is not restarted every
        // frame.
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
                    // On entry, the sprite faces its walking direction: starting left of
                    // followPosition flips it 180 degrees.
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
                    CurrectSpine.AnimationState.SetAnimation(0, "移动", true);
                    ArtRect.localEulerAngles = new Vector3(0, 180, 0);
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
                    // Played once, so Complete fires and Cmd_ChangeHoldingAnimation can advance
                    // the phase to 3003.
                    CurrectSpine.AnimationState.SetAnimation(0, "吃冰", false);
                    ArtRect.localEulerAngles = new Vector3(0, 0, 0);
                    break;
                case 10:
                    CurrectSpine.AnimationState.SetAnimation(0, "移动", true);
                    ArtRect.localEulerAngles = new Vector3(0, 0, 0);
                    break;
                case 11:
                    // Phase 11 loops "超嗨模式" until the phase changes.
                    CurrectSpine.AnimationState.SetAnimation(0, "超嗨模式", true);
                    ArtRect.localEulerAngles = new Vector3(0, 0, 0);
                    break;
                case -3012:
                    // A one-shot idle paired with the bounce on SpecialAnimator; its end moves the
                    // guest to -3013.
                    CurrectSpine.AnimationState.SetAnimation(0, "待机", false);
                    Action.SpecialAnimator.Play("通用动画_弹跳");
                    ArtRect.localEulerAngles = new Vector3(0, 0, 0);
                    break;
                default:
                    break;
            }
        }
    }

    public void Cmd_ChangeHoldingAnimation()
    {
        // Spine also raises Complete at the end of each loop of a looping animation, but only
        // these two saved phases react.
        switch (ActionPhace_LocalSave)
        {
            case 3002:
                Action.GuestPhase = 3003;
                break;
            case -3012:
                Action.GuestPhase = -3013;
                break;
        }
    }
}
