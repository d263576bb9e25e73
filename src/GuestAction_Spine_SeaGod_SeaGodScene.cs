using UnityEngine;

/// <summary>
/// Spine driver of the Sea God guest in the Sea God scene (twin of GuestAction_Spine_SeaGod). Each
/// change of the guest's phase picks an animation and a facing. The cast phases 804 (wave), 807
/// (burger thrown) and 809 (thunder) play the cast once; its Complete sends the Sea God away
/// (phase 2). Rotating ArtRect by 180 degrees on Y mirrors the art.
/// </summary>
public class GuestAction_Spine_SeaGod_SeaGodScene : MonoBehaviour
{
    [Tooltip("角色的行动逻辑")]
    public GuestAction Action;
    [Tooltip("对应的Spine元件")]
    public Spine.Unity.SkeletonGraphic CurrectSpine;
    [Tooltip("顾客的行动状态_本地记录")]
    public int ActionPhace_LocalSave;

    [Tooltip("美术外壳元件")]
    public Transform ArtRect;

    // Start is called before the first frame update
    void Start()
    {
        // -1 matches no phase, so the first Update always applies an animation.
        ActionPhace_LocalSave = -1;

        CurrectSpine.AnimationState.Complete += delegate (Spine.TrackEntry a)
        {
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
                        // At the front of the line the skill component sets its own waiting
                        // animation ("待机" or "待机2"), so only a Sea God still queuing is set here.
                        if (Action.TopLineActive == false)
                        {
                            CurrectSpine.AnimationState.SetAnimation(0, "待机", true);
                        }
                        ArtRect.localEulerAngles = new Vector3(0, 0, 0);
                        break;
                    }
                case 2:
                    {
                        if (Action.OrderComplete == false)
                        {
                            CurrectSpine.AnimationState.SetAnimation(0, "失望移动", true);
                        }
                        else
                        {
                            CurrectSpine.AnimationState.SetAnimation(0, "移动", true);
                        }
                        ArtRect.localEulerAngles = new Vector3(0, 0, 0);
                        break;
                    }
                case 804:
                    {
                        //一号技能：海浪发动
                        CurrectSpine.AnimationState.SetAnimation(0, "海王预告技能2", false);
                        ArtRect.localEulerAngles = new Vector3(0, 0, 0);
                        break;
                    }
                case 805:
                    {
                        //二号技能：前往拉里蓄力点位
                        CurrectSpine.AnimationState.SetAnimation(0, "移动", true);
                        ArtRect.localEulerAngles = new Vector3(0, 0, 0);
                        break;
                    }
                case 806:
                    {
                        //二号技能：蓄力
                        CurrectSpine.AnimationState.SetAnimation(0, "待机2", true);
                        ArtRect.localEulerAngles = new Vector3(0, 0, 0);
                        break;
                    }
                case 807:
                    {
                        //二号技能：在蓄力点发动
                        CurrectSpine.AnimationState.SetAnimation(0, "海王预告技能", false);
                        ArtRect.localEulerAngles = new Vector3(0, 0, 0);
                        break;
                    }
                case 809:
                    {
                        //三号技能：劈雷发动
                        CurrectSpine.AnimationState.SetAnimation(0, "海王预告技能2", false);
                        ArtRect.localEulerAngles = new Vector3(0, 0, 0);
                        break;
                    }
            }
        }
    }

    public void Cmd_ChangeHoldingAnimation()
    {
        // Only the one-shot cast animations advance the phase; looping animations also fire
        // Complete, but their phases have no case here.
        switch (ActionPhace_LocalSave)
        {
            case 804:
            case 807:
            case 809:
                {
                    Action.GuestPhase = 2;
                    break;
                }
        }
    }
}
