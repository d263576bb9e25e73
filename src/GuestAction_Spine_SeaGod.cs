/*
 * Keeps the sea-god guest's Spine clip and facing in step with its GuestAction. Each frame it
 * compares GuestPhase with the last value it handled and, only when that value changes, sets a
 * clip and a Y rotation on the art root. Two one-shot clips report back through the Complete
 * handler by advancing GuestPhase, from 3002 to 3003 and from -3012 to -3013.
 * Cmd_SkillAnimationActive lets the skill component switch clips directly without touching the
 * saved phase.
 */
using UnityEngine;

public class GuestAction_Spine_SeaGod : MonoBehaviour
{
    [Tooltip("角色的行动逻辑")]
    public GuestAction Action;
    [Tooltip("对应的Spine元件")]
    public Spine.Unity.SkeletonGraphic CurrectSpine;
    [Tooltip("顾客的行动状态_本地记录")]
    public int ActionPhace_LocalSave;

    [Tooltip("等待时间过半")]
    public bool KeepTime_OverHalf;
    [Tooltip("触发技能的耐心百分比")]
    public float ActiveRate;

    [Tooltip("美术外壳元件")]
    public Transform ArtRect;

    // Start is called before the first frame update
    void Start()
    {
        ActionPhace_LocalSave = -1;

        // The handler runs on every Complete event, including each loop of a looping clip.
        CurrectSpine.AnimationState.Complete += delegate (Spine.TrackEntry a)
        {
            Cmd_ChangeHoldingAnimation();
        };
    }

    // Update is called once per frame
    void Update()
    {
        // 如果这些数值不同的话
        if (ActionPhace_LocalSave != Action.GuestPhase)
        {
            ActionPhace_LocalSave = Action.GuestPhase;
            // Phases that have no case below leave the current clip playing.
            switch (ActionPhace_LocalSave)
            {
                case -1002:
                    {
                        CurrectSpine.AnimationState.SetAnimation(0, "待机", true);
                        ArtRect.localEulerAngles = new Vector3(0, 0, 0);
                        break;
                    }
                case -1001:
                    {
                        CurrectSpine.AnimationState.SetAnimation(0, "移动", true);
                        ArtRect.localEulerAngles = new Vector3(0, 0, 0);
                        break;
                    }
                case 0:
                    {
                        CurrectSpine.AnimationState.SetAnimation(0, "移动", true);
                        // 如果跟随目标在左边就镜像
                        if (Action.StartPoint.x < Action.followPosition.x)
                        {
                            ArtRect.localEulerAngles = new Vector3(0, 0, 0);
                        }
                        else
                        {
                            ArtRect.localEulerAngles = new Vector3(0, 180, 0);
                        }
                        break;
                    }
                case 1:
                    {
                        CurrectSpine.AnimationState.SetAnimation(0, "待机", true);
                        ArtRect.localEulerAngles = new Vector3(0, 0, 0);
                        break;
                    }
                case 2:
                    {
                        // Phase 2 plays a different walk clip depending on whether the order was
                        // completed.
                        if (Action.OrderComplete == false)
                        {
                            CurrectSpine.AnimationState.SetAnimation(0, "失望移动", true);
                            ArtRect.localEulerAngles = new Vector3(0, 0, 0);
                        }
                        else
                        {
                            CurrectSpine.AnimationState.SetAnimation(0, "移动", true);
                            ArtRect.localEulerAngles = new Vector3(0, 0, 0);
                        }
                        break;
                    }
                case 3000:
                    {
                        CurrectSpine.AnimationState.SetAnimation(0, "移动", true);
                        ArtRect.localEulerAngles = new Vector3(0, 0, 0);
                        break;
                    }
                case 3001:
                    {
                        CurrectSpine.AnimationState.SetAnimation(0, "待机", true);
                        ArtRect.localEulerAngles = new Vector3(0, 0, 0);
                        break;
                    }
                case 3002:
                    {
                        // This clip does not loop, so its end reaches Cmd_ChangeHoldingAnimation,
                        // which moves the guest to 3003.
                        CurrectSpine.AnimationState.SetAnimation(0, "吃冰", false);
                        ArtRect.localEulerAngles = new Vector3(0, 180 , 0);
                        break;
                    }
                case -3011:
                    {
                        CurrectSpine.AnimationState.SetAnimation(0, "待机", true);
                        ArtRect.localEulerAngles = new Vector3(0, 0, 0);
                        break;
                    }
                case -3012:
                    {
                        // Plays the idle clip once with a bounce on the special animator,
                        // mirrored. Its end moves the guest to -3013.
                        CurrectSpine.AnimationState.SetAnimation(0, "待机", false);
                        Action.SpecialAnimator.Play("通用动画_弹跳");
                        ArtRect.localEulerAngles = new Vector3(0, 180, 0);
                        break;
                    }



            }
        }
    }

    /// <summary>
    /// Only the two one-shot phases react. Other phases ignore the many Complete events from
    /// looping clips.
    /// </summary>
    public void Cmd_ChangeHoldingAnimation()
    {
        switch (ActionPhace_LocalSave)
        {
            case 3002:
                {
                    Action.GuestPhase = 3003;
                    break;
                }
            case -3012:
                {
                    Action.GuestPhase = -3013;
                    break;
                }

        }
    }

    /// <summary>
    /// Clips set here do not update ActionPhace_LocalSave, so each one lasts until GuestPhase next
    /// changes and Update replaces it.
    /// </summary>
    public void Cmd_SkillAnimationActive(int AnimationType)
    {
        // 0是预告，1是发动，2是取消，3是发动蓄力点
        switch(AnimationType)
        {
            case 0:
                {
                    CurrectSpine.AnimationState.SetAnimation(0, "待机2", true);
                    ArtRect.localEulerAngles = new Vector3(0, 0, 0);
                    break;
                }
            case 1:
                {
                    CurrectSpine.AnimationState.SetAnimation(0, "海王预告技能2", true);
                    ArtRect.localEulerAngles = new Vector3(0, 0, 0);
                    break;
                }
            case 2:
                {
                    CurrectSpine.AnimationState.SetAnimation(0, "待机", true);
                    ArtRect.localEulerAngles = new Vector3(0, 0, 0);
                    break;
                }
            case 3:
                {
                    CurrectSpine.AnimationState.SetAnimation(0, "海王预告技能", true);
                    ArtRect.localEulerAngles = new Vector3(0, 0, 0);
                    break;
                }
        }
    }
}
