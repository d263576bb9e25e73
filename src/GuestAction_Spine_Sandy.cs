/*
 * Plays the Sandy guest's Spine animations from GuestAction's phase and applies its skin. Start
 * first picks and sets the Spine skin and applies that skin's skill to the guest, then hooks
 * Complete. Only when GuestPhase differs from the stored copy does Update set the track 0
 * animation and face ArtRect with a Y rotation of 0 or 180. The Complete handler moves the phase
 * on after the one-shot animations of phases -3012 and 3002.
 */
using Spine;
using Spine.Unity;
using UnityEngine;

public class GuestAction_Spine_Sandy : MonoBehaviour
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
        // Starting at -1, an unhandled phase, makes the first differing GuestPhase apply its
        // animation.
        ActionPhace_LocalSave = -1;
        Cmd_ChangeSkinAction();
        CurrectSpine.AnimationState.Complete += delegate (TrackEntry trackEntry) {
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
                case -1001:
                    {
                        CurrectSpine.AnimationState.SetAnimation(0, "移动", true);
                        ArtRect.transform.localEulerAngles = new Vector3(0, 180, 0);
                    }
                    break;
                //空穴来风
                case -1002:
                    {
                        CurrectSpine.AnimationState.SetAnimation(0, "待机", true);
                        ArtRect.transform.localEulerAngles = new Vector3(0, 180, 0);
                    } break;
                case -3011:
                    {
                        CurrectSpine.AnimationState.SetAnimation(0, "待机", true);
                        ArtRect.transform.localEulerAngles = new Vector3(0, 0, 0);
                    }
                    break;
                case -3012:
                    {
                        CurrectSpine.AnimationState.SetAnimation(0, "待机", false);
                        // Alongside the Spine pose, the guest's SpecialAnimator plays a bounce.
                        Action.SpecialAnimator.Play("通用动画_弹跳");
                        ArtRect.transform.localEulerAngles = new Vector3(0, 0, 0);
                    }
                    break;
                case 0:
                    {
                        CurrectSpine.AnimationState.SetAnimation(0, "移动", true);
                        if (Action.StartPoint.x < Action.followPosition.x)
                        {
                            ArtRect.transform.localEulerAngles = new Vector3(0, 180, 0);
                        }
                        else
                        {
                            ArtRect.transform.localEulerAngles = new Vector3(0, 0, 0);
                        }
                    }
                    break;
                case 1:
                    {
                        CurrectSpine.AnimationState.SetAnimation(0, "待机", true);
                        ArtRect.transform.localEulerAngles = new Vector3(0, 0, 0);
                    }
                    break;
                case 2:
                    {
                        CurrectSpine.AnimationState.SetAnimation(0, "移动", true);
                        ArtRect.transform.localEulerAngles = new Vector3(0, 180, 0);
                    }
                    break;
                case 3000:
                    {
                        CurrectSpine.AnimationState.SetAnimation(0, "移动", true);
                        ArtRect.transform.localEulerAngles = new Vector3(0, 180, 0);
                    }
                    break;
                case 3001:
                    {
                        CurrectSpine.AnimationState.SetAnimation(0, "待机", true);
                        ArtRect.transform.localEulerAngles = new Vector3(0, 0, 0);
                    }
                    break;
                case 3002:
                    {
                        CurrectSpine.AnimationState.SetAnimation(0, "吃冰", false);
                        ArtRect.transform.localEulerAngles = new Vector3(0, 0, 0);
                    }
                    break;
                case 7:
                    {
                        // Phase 7 plays a one-shot give animation, and Cmd_ChangeHoldingAnimation
                        // has no case that advances it.
                        CurrectSpine.AnimationState.SetAnimation(0, "送东西", false);
                        ArtRect.transform.localEulerAngles = new Vector3(0, 0, 0);
                    }
                    break;
            }
        }
    }
    public void Cmd_ChangeHoldingAnimation()
    {
        switch (ActionPhace_LocalSave)
        {
            case -3012:
                {
                    Action.GuestPhase = -3013;
                }
                break;
            case 3002:
                {
                    Action.GuestPhase = 3003;
                }
                break;
        }
    }
    public void Cmd_ChangeSkinAction()
    {
        string DefaultSkinID = "普通";
        // Takes the first non-empty skin ID listed for this guest type, falling back to "普通".
        foreach (var item in LootManager.Instance.GuestSkinList)
        {
            if (item.GuestType == Action.CurrectGuestInfo.GuestType)
            {
                if (item.GuestSkinID != "")
                {
                    DefaultSkinID = item.GuestSkinID;
                    break;
                }
            }
        }
        var skeleton = CurrectSpine.Skeleton;
        var skeletonData = skeleton.Data;
        skeleton.SetSkin(skeletonData.FindSkin(DefaultSkinID));
        // Resetting the slots after SetSkin makes them show the new skin's attachments straight
        // away.
        skeleton.SetSlotsToSetupPose();
        // The skill comes from the SkinList entry that matches both the character and the chosen
        // skin, at that entry's level; with no match, no skill is applied.
        foreach (var item in LootManager.Instance.SkinList)
        {
            if (item.CurrectCharacter == Action.CurrectGuestInfo.GuestType)
            {
                if (item.SkinID == DefaultSkinID)
                {
                    Cmd_SkinSkill(item.SkinSkillID, item.Lv);
                    break;
                }
            }
        }
    }
    public void Cmd_SkinSkill(int SkillID, int SkinLv)
    {
        switch (SkillID)
        {
            case -1:
                {
                    // Skill -1 lowers ExtraRate by 0.05 at level 1 plus 0.01 per extra level; for
                    // example, level 3 subtracts 0.07.
                    float ReduceFloat = 0.05f + (SkinLv - 1) * 0.01f;
                    Action.ExtraRate -= ReduceFloat;
                }
                break;
            // Skills 5 and 6 set DoubleTip and Base_ExtraTip to ten times the level, for example
            // 30 at level 3.
            case 5:
                {
                    Action.DoubleTip = 10 * SkinLv;
                }
                break;
            case 6:
                {
                    Action.Base_ExtraTip = 10 * SkinLv;
                }
                break;
            case 7:
                {
                    // Skill 7 passes its level to GuestAction_Sandy on this object or a parent.
                    // GuestAction_Sandy_WS reads it for a +1 item count and a 10% per level chance
                    // of a second item. Any other skill ID does nothing.
                    GetComponentInParent<GuestAction_Sandy>().SkinSkill01_Lv = SkinLv;
                }
                break;
        }
    }
}
