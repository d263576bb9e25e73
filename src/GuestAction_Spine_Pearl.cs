/*
 * Plays the Pearl guest's Spine animations from GuestAction's phase and runs the visual side of
 * its skill. Update compares GuestPhase to a local copy, and only on a change does it set the
 * track 0 animation and face ArtRect with a Y rotation of 0 or 180. It then checks whether elapsed
 * patience has passed ActiveRate, which switches on the skill animation and SkillMode.
 * GuestAction_Pearl writes ActiveRate and AnimationSpeedRate in its Start, and the Complete
 * handler advances the phase after the one-shot animations.
 */
using Spine;
using Spine.Unity;
using UnityEngine;

public class GuestAction_Spine_Pearl : MonoBehaviour
{
    [Tooltip("角色的行动逻辑")]
    public GuestAction Action;
    [Tooltip("对应的Spine元件")]
    public SkeletonGraphic CurrectSpine;
    [Tooltip("顾客的行动状态_本地记录")]
    public int ActionPhace_LocalSave;
    [Tooltip("等待时间过半")]
    public bool KeepTime_OverHalf;
    [Tooltip("触发技能的耐心百分比")]
    public float ActiveRate;
    [Tooltip("美术外壳元件")]
    public Transform ArtRect;
    [Tooltip("最终的动画播放速度区间")]
    public Vector2 AnimationSpeedRate;
    // Start is called before the first frame update
    void Start()
    {
        // -1 is not a handled phase, so the first Update whose GuestPhase differs from it applies
        // an animation.
        ActionPhace_LocalSave = -1;
        CurrectSpine.AnimationState.Complete += delegate (TrackEntry trackEntry) {
            Cmd_ChangeHoldingAnimation();
        };
    }

    // Update is called once per frame
    void Update()
    {
        // This runs every frame, so TimeScale follows patience continuously rather than only on
        // phase changes.
        Cmd_AniSpeedEffect_Update();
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
                    }
                    break;
                case -3011:
                    {
                        CurrectSpine.AnimationState.SetAnimation(0, "待机", true);
                        ArtRect.transform.localEulerAngles = new Vector3(0, 0, 0);
                    }
                    break;
                case -3012:
                    {
                        CurrectSpine.AnimationState.SetAnimation(0, "待机", false);
                        Action.SpecialAnimator.Play("通用动画_弹跳");
                        ArtRect.transform.localEulerAngles = new Vector3(0, 0, 0);
                    }
                    break;
                case -500:
                    {
                        CurrectSpine.AnimationState.SetAnimation(0, "待机", true);
                        ArtRect.transform.localEulerAngles = new Vector3(0, 0, 0);
                    }
                    break;
                case 0:
                    {
                        CurrectSpine.AnimationState.SetAnimation(0, "移动", true);
                        // Faces the walking direction: the Y rotation is 180 when the start point
                        // lies left of the follow position.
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
                        // Re-entering phase 1 with SkillMode still on resumes the skill animation
                        // instead of the idle one.
                        if (Action.SkillMode)
                        {
                            CurrectSpine.AnimationState.SetAnimation(0, "大地震动", true);
                        }
                        else
                        {
                            CurrectSpine.AnimationState.SetAnimation(0, "待机", true);
                        }
                        ArtRect.transform.localEulerAngles = new Vector3(0, 0, 0);
                    }
                    break;
                case 2:
                    {
                        // A guest leaving without a completed order walks away with the
                        // disappointed move.
                        if (!Action.OrderComplete)
                        {
                            CurrectSpine.AnimationState.SetAnimation(0, "失望移动", true);
                            ArtRect.transform.localEulerAngles = new Vector3(0, 180, 0);
                        }
                        else
                        {
                            CurrectSpine.AnimationState.SetAnimation(0, "移动", true);
                            ArtRect.transform.localEulerAngles = new Vector3(0, 180, 0);
                        }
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
            }
        }
        // This trigger fires once per wait. The latch is set when Timer / KeepTime passes
        // ActiveRate (not necessarily half), and it is cleared only when the phase becomes 2,
        // which also turns SkillMode off.
        if (Action.GuestPhase == 1 && Action.Timer / Action.KeepTime > ActiveRate && !KeepTime_OverHalf)
        {
            KeepTime_OverHalf = true;
            Action.SkillMode = true;
            CurrectSpine.AnimationState.SetAnimation(0, "大地震动", true);
            ArtRect.transform.localEulerAngles = new Vector3(0, 0, 0);
        }
        if (Action.GuestPhase == 2 && KeepTime_OverHalf)
        {
            KeepTime_OverHalf = false;
            Action.SkillMode = false;
        }
    }

    public void Cmd_ChangeHoldingAnimation()
    {
        // Only the non-looping animations of phases -3012 and 3002 advance the phase. Spine also
        // raises Complete at the end of each loop, and other phases ignore it.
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
    public void Cmd_AniSpeedEffect_Update()
    {
        if (Action.GuestPhase == 1)
        {
            if (Action.SkillMode)
            {
                // Maps the patience remaining after the threshold to 0..1. Example: ActiveRate 0.5
                // and Timer / KeepTime 0.75 give (0.75 - 0.5) / 0.5 = 0.5, so with
                // AnimationSpeedRate (1, 2) TimeScale is 1.5. Mathf.Lerp keeps the result within
                // the range.
                float Rate = ((Action.Timer / Action.KeepTime) - ActiveRate) / (1 - ActiveRate);
                CurrectSpine.AnimationState.TimeScale = Mathf.Lerp(AnimationSpeedRate.x, AnimationSpeedRate.y, Rate);
            }
            else
            {
                CurrectSpine.AnimationState.TimeScale = 1;
            }
        }
        else
        {
            CurrectSpine.AnimationState.TimeScale = 1;
        }
    }
}
