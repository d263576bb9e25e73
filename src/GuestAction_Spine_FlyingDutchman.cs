/*
 * Animates one guest's Spine skeleton by polling two phase values each frame: the guest's
 * GuestPhase from its GuestAction, and the shared skill phase on FlyingDutchman_Manager. Each
 * value is compared with a locally cached copy, and on a change the matching animation starts and
 * ArtRect's rotation is reset. When a Spine animation finishes, the Complete handler moves
 * GuestPhase on (-3012 to -3013, 1000 to 1001) or restarts the looping idle during checkout. The
 * guest's phase therefore advances at the pace of the animations.
 */
using UnityEngine;
using Spine.Unity;
using Spine;
using UnityEngine.Events;

public class GuestAction_Spine_FlyingDutchman : MonoBehaviour
{
    [Tooltip("角色的行动逻辑")]
    public GuestAction Action;
    [Tooltip("对应的Spine元件")]
    public SkeletonGraphic CurrectSpine;
    [Tooltip("顾客的行动状态_本地记录")]
    public int ActionPhace_LocalSave;
    [Tooltip("飞天魔鬼的技能阶段状态_本地记录")]
    public int Skill03Phace_LocalSave;
    
    public TrackEntry Entry;
    [Tooltip("美术外壳元件")]
    public Transform ArtRect;

    // Use this for initialization
    void Start()
    {
        // Starting at -1 makes the first Update treat the current GuestPhase as a change, unless
        // GuestPhase is itself -1.
        ActionPhace_LocalSave = -1;
        // Spine raises Complete at the end of every play-through, including each loop of a looping
        // animation, so this handler also runs repeatedly while an idle animation loops.
        CurrectSpine.AnimationState.Complete += delegate
        {
            Cmd_ChangeHoldingAnimation();
        };
        CurrectSpine.AnimationState.SetAnimation(0, "技能3_出现", false);
        Action.SkillMode = true;

        if (QuestEventManager.Instance == null)
        {
            // Disabling stops Update, so later phase changes are not animated, but the Complete
            // handler subscribed above keeps firing.
            enabled = false;
            return;
        }
    }

    // Update is called once per frame
    void Update()
    {
        if (ActionPhace_LocalSave != Action.GuestPhase)
        {
            ActionPhace_LocalSave = Action.GuestPhase;
            switch (ActionPhace_LocalSave)
            {
                case -3012://开始待机
                    // Idle plays once here, not looped, so its Complete event advances the guest
                    // to -3013 through Cmd_ChangeHoldingAnimation.
                    CurrectSpine.AnimationState.SetAnimation(0, "技能3_待机", false);
                    Action.SpecialAnimator.Play("通用动画_弹跳");
                    ArtRect.transform.localEulerAngles = new Vector3(0, 0, 0);
                    break;
                case -3011://等待触发
                    CurrectSpine.AnimationState.SetAnimation(0, "技能3_待机", true);
                    ArtRect.transform.localEulerAngles = new Vector3(0, 0, 0);
                    break;
                case 1://结账
                    CurrectSpine.AnimationState.SetAnimation(0, "技能3_待机", true);
                    ArtRect.transform.localEulerAngles = new Vector3(0, 0, 0);
                    break;
                case 999://离开
                    CurrectSpine.AnimationState.ClearTracks();
                    // The appearance animation played in reverse serves as the exit. GuestPhase
                    // jumps to 1000, which is cached on the next frame, so the Complete handler
                    // sets 1001 when this reversed animation ends.
                    Entry = CurrectSpine.AnimationState.SetAnimation(0, "技能3_出现", false);
                    Entry.Reverse = true;
                    ArtRect.transform.localEulerAngles = new Vector3(0, 0, 0);
                    Action.GuestPhase = 1000;
                    break;
            }
        }  
        if(Skill03Phace_LocalSave != FlyingDutchman_Manager.Instance.Skill03_Phase)
        {
            Skill03Phace_LocalSave = FlyingDutchman_Manager.Instance.Skill03_Phase;
            // Only skill phases 2 and 3 start one-shot release animations; any other value just
            // updates the cache.
            switch (Skill03Phace_LocalSave)
            {
                case 2://释放使一个客人需求最多的离开
                    CurrectSpine.AnimationState.SetAnimation(0, "技能3_释放使一个客人需求最多的离开", false);
                    ArtRect.transform.localEulerAngles = new Vector3(0, 0, 0);
                    break;
                case 3://释放让一个工作台的内容物全部消失
                    CurrectSpine.AnimationState.SetAnimation(0, "技能3_释放使一个工作台的内容物全部消失", false);
                    ArtRect.transform.localEulerAngles = new Vector3(0, 0, 0);
                    break;
            }
        }
    }

    /// <summary>
    /// Runs from the Complete handler, so it branches on the cached phase rather than on
    /// GuestPhase; phases without a case do nothing.
    /// </summary>
    public void Cmd_ChangeHoldingAnimation()
    {
        switch (ActionPhace_LocalSave)
        {
            case -3012:
                Action.GuestPhase = -3013;
                break;
            case 1://结账
                CurrectSpine.AnimationState.SetAnimation(0, "技能3_待机", true);
                ArtRect.transform.localEulerAngles = new Vector3(0, 0, 0);
                break;
            case 1000:
                Action.GuestPhase = 1001;
                break;
        }
    }
}
