/*
 * Animates the shovel-killer guest from its GuestAction phase and runs the disguise sequence. It
 * starts in the "杀人魔真身" skin. Phase 16 switches to the "杀人魔" skin and faces the walk toward EndPos
 * each frame. Phase 17 loops "换装" until its first pass ends, when Cmd_ChangeHoldingAnimation sets
 * phase 18. Phase 18 restores the "杀人魔真身" skin and, after more than one second of Timer, sets
 * phase 19.
 */
using UnityEngine;
using Spine.Unity;

public class GuestAction_Spine_SplateKiller : MonoBehaviour
{
    [Tooltip("角色的行动逻辑")]
    public GuestAction Action;
    [Tooltip("对应的Spine元件")]
    public SkeletonGraphic CurrectSpine;
    public GuestAction_SplateKiller GuestSPAction;
    [Tooltip("顾客的行动状态_本地记录")]
    public int ActionPhace_LocalSave;
    [Tooltip("美术外壳元件")]
    public Transform ArtRect;

    public bool TimeStart;
    public float Timer;

    void Start()
    {
        // Starting at -1 makes the first Update apply the current phase, unless GuestPhase is
        // already -1.
        ActionPhace_LocalSave = -1;
        
        //绑定动画序列监听
        CurrectSpine.AnimationState.Complete += delegate(Spine.TrackEntry trackEntry) { Cmd_ChangeHoldingAnimation(); };

        Cmd_ChangeSkin("杀人魔真身");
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
                    CurrectSpine.AnimationState.SetAnimation(0, "移动", true);
                    ArtRect.localEulerAngles = Vector3.up * 180;
                    break;
                case -1002:
                    CurrectSpine.AnimationState.SetAnimation(0, "待机", true);
                    ArtRect.localEulerAngles = Vector3.up * 180;
                    break;
                case -3011:
                    CurrectSpine.AnimationState.SetAnimation(0, "待机", true);
                    ArtRect.localEulerAngles = Vector3.zero;
                    break;
                case -3012:
                    // Non-looping, so its completion moves the guest to phase -3013.
                    CurrectSpine.AnimationState.SetAnimation(0, "待机", false);
                    Action.SpecialAnimator.Play("通用动画_弹跳");
                    ArtRect.localEulerAngles = Vector3.zero;
                    break;
                case 0:
                    CurrectSpine.AnimationState.SetAnimation(0, "移动", true);

                    if(Action.StartPoint.x < Action.followPosition.x)
                        ArtRect.localEulerAngles = Vector3.up * 180;
                    else
                        ArtRect.localEulerAngles = Vector3.zero;
                    break;
                case 1:
                    CurrectSpine.AnimationState.SetAnimation(0, "待机", true);
                    ArtRect.localEulerAngles = Vector3.zero;
                    break;
                case 2:
                    // OrderComplete picks the normal walk, otherwise the disappointed walk; both
                    // use the mirrored facing.
                    if (Action.OrderComplete)
                    {
                        CurrectSpine.AnimationState.SetAnimation(0, "移动", true);
                    }
                    else
                    {
                        CurrectSpine.AnimationState.SetAnimation(0, "失望移动", true);
                    }
                    ArtRect.localEulerAngles = Vector3.up * 180;
                    break;
                case 3000:
                    CurrectSpine.AnimationState.SetAnimation(0, "移动", true);
                    ArtRect.localEulerAngles = Vector3.up * 180;
                    break;
                case 3001:
                    CurrectSpine.AnimationState.SetAnimation(0, "待机", true);
                    ArtRect.localEulerAngles = Vector3.zero;
                    break;
                case 3002:
                    CurrectSpine.AnimationState.SetAnimation(0, "吃冰", false);
                    ArtRect.localEulerAngles=Vector3.zero;
                    break;
                case 16:
                    // The skin swap happens once, on entry to phase 16; GuestAction_SplateKiller
                    // sets this phase and fills StartPos and EndPos for the walk.
                    Cmd_ChangeSkin("杀人魔");
                    CurrectSpine.AnimationState.SetAnimation(0, "移动", true);
                    break;
                case 17:
                    CurrectSpine.AnimationState.SetAnimation(0, "换装", true);
                    ArtRect.localEulerAngles = Vector3.zero;
                    break;
                case 18:
                    Cmd_ChangeSkin("杀人魔真身");
                    CurrectSpine.AnimationState.SetAnimation(0, "换装2", true);
                    ArtRect.localEulerAngles = Vector3.zero;
                    // TimeStart is never cleared, but Timer only counts while in phase 18.
                    TimeStart = true;
                    break;
                default:
                    break;
            }
        }


        if (ActionPhace_LocalSave == 16)
        {
            // Checked every frame rather than once, so any change to StartPos or EndPos during
            // phase 16 turns ArtRect. StartPos.x 0 and EndPos.x 300 mirror it; otherwise it takes
            // the default facing.
            if (Action.StartPos.x < Action.EndPos.x)
            {
                ArtRect.localEulerAngles = Vector3.up * 180;
            }
            else
            {
                ArtRect.localEulerAngles = Vector3.zero;
            }
        }

        if (TimeStart)
        {
            if (ActionPhace_LocalSave == 18)
            {
                // Timer adds frame time only in phase 18; at 60 frames per second it passes 1
                // after about 61 frames.
                Timer += Time.deltaTime;
            }
        }

        if (ActionPhace_LocalSave == 18 && Timer > 1f)
        {
            // Runs once, because the next Update sees GuestPhase 19, stores it in
            // ActionPhace_LocalSave, and this check no longer matches.
            Action.GuestPhase = 19;
        }
    }

    /// <summary> 动画播放完后改拿法 </summary>
    public void Cmd_ChangeHoldingAnimation()
    {
        switch (ActionPhace_LocalSave)
        {
            case -3012:
                Action.GuestPhase = -3013;
                break;
            case 17:
                // "换装" loops, but the completion of its first pass already moves the guest on to
                // phase 18.
                Action.GuestPhase = 18;
                break;
            case 3002:
                Action.GuestPhase = 3003;
                break;
            default:
                break;
        }
    }

    /// <summary> 更改皮肤 </summary>
    /// <param name="SkinID"></param>
    public void Cmd_ChangeSkin(string SkinID)
    {
        // FindSkin looks the name up in the skeleton data. SetSlotsToSetupPose then resets the
        // slots so the new skin's attachments show right away instead of the old ones.
        var skeleton = CurrectSpine.Skeleton;
        var skeletonData = skeleton.Data;
        var newSkin = skeletonData.FindSkin(SkinID);
        skeleton.SetSkin(newSkin);
        skeleton.SetSlotsToSetupPose();
    }
}
