/*
 * Chooses the Spine animation and facing for the grill-master guest from its GuestAction phase,
 * using shovel variants when GoldLogic.Active is set. Update applies a phase's animation once,
 * when GuestPhase differs from ActionPhace_LocalSave. The Complete listener calls
 * Cmd_ChangeHoldingAnimation after each animation pass, which follows up the non-looping clips.
 * The shovel draw in phase 1 turns into the shovel idle, phase 15 either holds the grill view or
 * moves the guest to phase 2, and phases 3002 and -3012 advance.
 */
using UnityEngine;
using Spine.Unity;

public class GuestAction_Spine_Gold : MonoBehaviour
{
    [Tooltip("角色的行动逻辑")]
    public GuestAction Action;
    [Tooltip("对应的Spine元件")]
    public SkeletonGraphic CurrectSpine;
    [Tooltip("金哥的额外逻辑")]
    public GuestAction_Gold GoldLogic;

    [Tooltip("顾客的行动状态_本地记录")]
    public int ActionPhace_LocalSave;
    [Tooltip("美术外壳元件")]
    public Transform ArtRect;
    void Start()
    {
        // Starting at -1 makes the first Update apply the current phase, unless GuestPhase is
        // already -1.
        ActionPhace_LocalSave = -1;
        
        //绑定动画序列监听
        CurrectSpine.AnimationState.Complete += delegate(Spine.TrackEntry trackEntry) { Cmd_ChangeHoldingAnimation(); };
    }

    // Update is called once per frame
    void Update()
    {
        //动画控制队列
        if (ActionPhace_LocalSave != Action.GuestPhase)
        {
            ActionPhace_LocalSave = Action.GuestPhase;

            switch (ActionPhace_LocalSave)
            {
                case -1001:
                    // Vector3.up * 180 mirrors ArtRect; Vector3.zero is the default facing.
                    CurrectSpine.AnimationState.SetAnimation(0, "移动", true);
                    ArtRect.localEulerAngles = Vector3.up * 180;
                    break;
                case -1002:
                    CurrectSpine.AnimationState.SetAnimation(0, "无铲待机2", true);
                    ArtRect.localEulerAngles = Vector3.up * 180;
                    break;
                case -3011:
                    // The idle variant follows GoldLogic.Active, which GuestAction_Gold rolls in
                    // Start.
                    if (GoldLogic.Active)
                    {
                        CurrectSpine.AnimationState.SetAnimation(0, "有铲待机", true);
                        ArtRect.localEulerAngles = Vector3.zero;
                    }
                    else
                    {
                        CurrectSpine.AnimationState.SetAnimation(0, "无铲待机2", true);
                        ArtRect.localEulerAngles = Vector3.zero;
                    }
                    ArtRect.localEulerAngles = Vector3.zero;
                    break;
                case -3012:
                    if (GoldLogic.Active)
                    {
                        // This clip is non-looping, so its completion triggers the move to phase
                        // -3013 in Cmd_ChangeHoldingAnimation.
                        CurrectSpine.AnimationState.SetAnimation(0, "有铲待机", false);
                        ArtRect.localEulerAngles = Vector3.zero;
                    }
                    else
                    {
                        CurrectSpine.AnimationState.SetAnimation(0, "无铲待机2", false);
                        ArtRect.localEulerAngles = Vector3.zero;
                    }

                    Action.SpecialAnimator.Play("通用动画_弹跳");
                    ArtRect.localEulerAngles = Vector3.zero;
                    break;
                case 0:
                    CurrectSpine.AnimationState.SetAnimation(0, "移动", true);

                    // Mirrored when followPosition.x is larger than StartPoint.x, for example 0
                    // and 200; otherwise the default facing is used.
                    if (Action.StartPoint.x < Action.followPosition.x)
                        ArtRect.localEulerAngles = Vector3.up * 180;
                    else
                        ArtRect.localEulerAngles = Vector3.zero;
                    break;
                case 1:
                    if (GoldLogic.Active)
                    {
                        // Plays once, after which Cmd_ChangeHoldingAnimation loops "有铲待机". Without
                        // Active the guest idles with no shovel and nothing follows.
                        CurrectSpine.AnimationState.SetAnimation(0, "出铲", false);
                        ArtRect.localEulerAngles = Vector3.zero;
                    }
                    else
                    {
                        CurrectSpine.AnimationState.SetAnimation(0, "无铲待机2", true);
                        ArtRect.localEulerAngles = Vector3.zero;
                    }
                    break;
                case 2:
                    if (GoldLogic.Active)
                    {
                        CurrectSpine.AnimationState.SetAnimation(0, "有铲移动", true);
                        ArtRect.localEulerAngles = Vector3.up * 180;
                    }
                    else
                    {
                        // OrderComplete picks the plain walk over the disappointed one;
                        // GuestAction_Gold sets it when the grill is handed over.
                        if (Action.OrderComplete)
                        {
                            CurrectSpine.AnimationState.SetAnimation(0, "移动", true);
                            ArtRect.localEulerAngles = Vector3.up * 180;
                        }
                        else
                        {
                            CurrectSpine.AnimationState.SetAnimation(0, "失望移动", true);
                            ArtRect.localEulerAngles = Vector3.up * 180;
                        }
                    }
                    break;
                case 3000:
                    CurrectSpine.AnimationState.SetAnimation(0, "移动", true);
                    ArtRect.localEulerAngles = Vector3.up * 180;
                    break;
                case 3001:
                    CurrectSpine.AnimationState.SetAnimation(0, "无铲待机2", true);
                    ArtRect.localEulerAngles = Vector3.zero;
                    break;
                case 3002:
                    // Non-looping; its completion moves the guest to phase 3003.
                    CurrectSpine.AnimationState.SetAnimation(0, "吃冰", false);
                    ArtRect.localEulerAngles=Vector3.zero;
                    break;
                case 15:
                    // Without Active, phase 15 keeps whatever animation was already playing.
                    if (GoldLogic.Active)
                    {
                        CurrectSpine.AnimationState.SetAnimation(0, "金哥开始管理烤台", false);
                        ArtRect.localEulerAngles = Vector3.zero;
                    }
                    break;
                default:
                    break;
            }
        }
    }

    /// <summary> 动画播放完后改拿法 </summary>
    public void Cmd_ChangeHoldingAnimation()
    {
        switch (ActionPhace_LocalSave)
        {
            case 1:
                if (GoldLogic.Active)
                {
                    // Runs after every pass, so the looping shovel idle is simply restarted each
                    // time; "出铲" is replaced only after it finishes once.
                    CurrectSpine.AnimationState.SetAnimation(0, "有铲待机", true);
                    ArtRect.localEulerAngles = Vector3.zero;  
                }
                break;
            case 3002:
                Action.GuestPhase = 3003;
                break;
            case 15:    //金哥开始管理烤台
                // CoverBBQ is set by GuestAction_Gold.Cmd_ButtonDown_GoldCoverBBQConfirm, which
                // also restarts this same animation. When that pass ends this branch runs, and
                // phase 2 picks "有铲移动" because that button requires Active.
                if (GoldLogic.CoverBBQ)    //烤台已被掌控,切回原来的有铲待机，并进入后续的烤架管理逻辑
                {
                    Action.GuestPhase = 2;
                    Action.SpecialAnimator.Play("通用动画_下移");
                }
                else //烤台没有被掌控，维持烤台掌控界面
                {
                    // Until the button is pressed, each pass ends by looping the shovel idle,
                    // whose own completions land here again and restart it.
                    CurrectSpine.AnimationState.SetAnimation(0, "有铲待机", true);
                    ArtRect.localEulerAngles = Vector3.zero;
                }
                break;
            case -3012:
                Action.GuestPhase = -3013;
                break;
            default:
                break;
        }
        

    }
}
