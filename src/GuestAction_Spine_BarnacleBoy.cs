/*
 * Maps barnacle boy's GuestPhase to track-0 Spine animations and facing, applying them only when
 * the phase differs from the local copy. There is no conch state, and phase 9 loops "好吃极了！！". The
 * Complete callback only advances the shared phase from -3012 to -3013 and from 3002 to 3003 when
 * those non-looping clips end.
 */
using UnityEngine;

public class GuestAction_Spine_BarnacleBoy : MonoBehaviour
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
        // Starting at -1 lets the first Update pick up the initial phase.
        ActionPhace_LocalSave = -1;

        // Complete also fires at each loop end. For looping phases the handler's switch has no
        // matching case, so those calls do nothing.
        CurrectSpine.AnimationState.Complete += delegate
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
                case -1001:
                    CurrectSpine.AnimationState.SetAnimation(0, "移动", true);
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
                    // Plays a non-looping idle together with the shared SpecialAnimator bounce;
                    // its Complete moves the guest on to -3013.
                    CurrectSpine.AnimationState.SetAnimation(0, "待机", false);
                    Action.SpecialAnimator.Play("通用动画_弹跳");
                    ArtRect.localEulerAngles = new Vector3(0, 0, 0);
                    break;
                case 0:
                    CurrectSpine.AnimationState.SetAnimation(0, "移动", true);
                    // Faces 180 when followPosition.x is greater than StartPoint.x, otherwise 0.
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
                case 9:
                    CurrectSpine.AnimationState.SetAnimation(0, "好吃极了！！", true);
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
                    // The single pass of "吃冰" ends in the Complete handler, which sets phase 3003.
                    CurrectSpine.AnimationState.SetAnimation(0, "吃冰", false);
                    ArtRect.localEulerAngles = new Vector3(0, 0, 0);
                    break;
            }
        }
    }
    public void Cmd_ChangeHoldingAnimation()
    {
        switch (ActionPhace_LocalSave)
        {
            case  -3012:
                this.Action.GuestPhase = -3013;
                break;
            // Setting GuestPhase here makes the next Update register a phase change.
            case 3002:
                this.Action.GuestPhase = 3003;
                break;
        }
    }
}
