/*
 * Maps the adventurer guest's GuestPhase to Spine animations and facing. Update compares the phase
 * with a local copy and, only when it changes, sets the track-0 animation and turns ArtRect to Y 0
 * or 180. The Complete callback enters Cmd_ChangeHoldingAnimation, which chains finished clips
 * into holding loops or advances the shared phase. TakeConch is set by the adventurer skill script
 * and selects the conch loop in phase 1.
 */
using UnityEngine;

public class GuestAction_Spine_Adventurer : MonoBehaviour
{
    [Tooltip("角色的行动逻辑")]
    public GuestAction Action;
    [Tooltip("对应的Spine元件")]
    public Spine.Unity.SkeletonGraphic CurrectSpine;

    [Tooltip("顾客的行动状态_本地记录")]
    public int ActionPhace_LocalSave;

    [Tooltip("拿海螺")]
    public bool TakeConch;

    [Tooltip("美术外壳元件")]
    public Transform ArtRect;

    // Start is called before the first frame update
    void Start()
    {
        // Starting at -1 makes the first Update apply the current phase, unless that phase is
        // itself -1.
        ActionPhace_LocalSave = -1;

        // Spine raises Complete at the end of every clip and at every loop pass, so this handler
        // also runs repeatedly while a looping clip plays.
        CurrectSpine.AnimationState.Complete += delegate
        {
            Cmd_ChangeHoldingAnimation();
        };
    }

    // Update is called once per frame
    void Update()
    {
        // Acting only on a change keeps SetAnimation from restarting the clip every frame.
        if (ActionPhace_LocalSave != Action.GuestPhase)
        {
            ActionPhace_LocalSave = Action.GuestPhase;
            switch (ActionPhace_LocalSave)
            {
                case -1001:
                    CurrectSpine.AnimationState.SetAnimation(0, "移动", true);
                    // A Y rotation of 180 mirrors the art; 0 keeps the default facing.
                    ArtRect.localEulerAngles = new Vector3(0, 180, 0);
                    break;
                case -1002:
                    CurrectSpine.AnimationState.SetAnimation(0, "待机", true);
                    ArtRect.localEulerAngles = new Vector3(0, 180, 0);
                    break;
                case -3011:
                    CurrectSpine.AnimationState.SetAnimation(0, "待机", true);
                    ArtRect.localEulerAngles = new Vector3(0, 0, 0);
                    break;
                case -3012:
                    CurrectSpine.AnimationState.SetAnimation(0, "待机", false);
                    Action.SpecialAnimator.Play("通用动画_弹跳");
                    ArtRect.localEulerAngles = new Vector3(0, 0, 0);
                    break;
                case 0:
                    CurrectSpine.AnimationState.SetAnimation(0, "移动", true);
                    // In phase 0 the facing follows the walk: 180 when followPosition.x is greater
                    // than StartPoint.x, otherwise 0.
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
                    if (TakeConch == true)
                    {
                        CurrectSpine.AnimationState.SetAnimation(0, "使用神奇海螺", true);
                    }
                    else
                    {
                        CurrectSpine.AnimationState.SetAnimation(0, "待机", true);
                    }

                    ArtRect.localEulerAngles = new Vector3(0, 0, 0);
                    break;
                case 2:
                    if (Action.OrderComplete)
                    {
                        CurrectSpine.AnimationState.SetAnimation(0, "移动", true);
                    }
                    else
                    {
                        CurrectSpine.AnimationState.SetAnimation(0, "失望移动", true);
                    }
                    ArtRect.localEulerAngles = new Vector3(0, 180, 0);
                    break;
                case 21:
                    // This clip does not loop; phase 21 is also when the adventurer script adds
                    // the item.
                    CurrectSpine.AnimationState.SetAnimation(0, "神奇海螺交付", false);
                    ArtRect.localEulerAngles = new Vector3(0, 0, 0);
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
            }
        }
    }
    /// <summary>
    /// In phase 1, this handler swaps the skill script's non-looping "神奇海螺开始中" for the looping
    /// "使用神奇海螺" once it ends. In phase 2, the first loop end replaces whichever walk clip was
    /// chosen with plain "移动".
    /// </summary>
    public void Cmd_ChangeHoldingAnimation()
    {
        switch (ActionPhace_LocalSave)
        {
            case -3012:
                // Writing GuestPhase here makes the next Update see a change. The Update switch
                // has no -3013 case, so that change alters no animation.
                this.Action.GuestPhase = -3013;
                break;
            case 1:
                if (TakeConch == true)
                {
                    CurrectSpine.AnimationState.SetAnimation(0, "使用神奇海螺", true);
                }
                else
                {
                    CurrectSpine.AnimationState.SetAnimation(0, "待机", true);
                }
                ArtRect.localEulerAngles = new Vector3(0, 0, 0);
                break;
            case 2:
                CurrectSpine.AnimationState.SetAnimation(0, "移动", true);
                ArtRect.localEulerAngles = new Vector3(0, 180, 0);
                break;
            case 3002:
                this.Action.GuestPhase = 3003;
                break;
        }
    }
}
