/*
 * Maps each change of GuestAction.GuestPhase to a Spine animation and facing for the guest. In
 * phase 2, the guest walks away normally or with the "失望移动" walk, depending on whether the order
 * was completed. Completion of the one-shot 3002 and -3012 animations advances the phase to 3003
 * and -3013.
 */
using Spine;
using Spine.Unity;
using UnityEngine;

public class GuestAction_Spine_Mayor : MonoBehaviour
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
        // -1 makes the first Update apply the starting phase, unless that phase is also -1.
        ActionPhace_LocalSave = -1;

        // A GuestAction_Mayor_WS pointing at this component subscribes to this same
        // AnimationState, so each completion runs both handlers.
        CurrectSpine.AnimationState.Complete += delegate (TrackEntry trackEntry)
        {
            Cmd_ChangeHoldingAnimation();
        };
    }

    // Update is called once per frame
    void Update()
    {
        // Animations are set only when the phase changes, so a looping animation is not restarted
        // every frame.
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
                    // Starting left of followPosition flips the guest 180 degrees so it faces the
                    // way it walks.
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
                    // Read once when the phase turns 2; a later change to OrderComplete does not
                    // swap the walk.
                    if(Action.OrderComplete)
                    {
                        CurrectSpine.AnimationState.SetAnimation(0, "移动", true);
                    }
                    else
                    {
                        CurrectSpine.AnimationState.SetAnimation(0, "失望移动", true);
                    }
                    // Leaving guests are flipped 180 degrees, whichever walk plays.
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
                    // Played once, so its Complete event advances the phase to 3003.
                    CurrectSpine.AnimationState.SetAnimation(0, "吃冰", false);
                    ArtRect.localEulerAngles = new Vector3(0, 0, 0);
                    break;
                case -3012:
                    // One-shot idle alongside the bounce on SpecialAnimator; its end moves the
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
        // Only these two one-shot phases advance here; completions in any other phase do nothing.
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
