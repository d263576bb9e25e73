/*
 * Workshop copy of the Fancyson guest logic as a separate component: it finds
 * Animation_SquidwardTentacles by object name, activates once in phase 1 or 3001 unless the beach
 * logic is leaving, and clears the presence flag and CalmButton on destroy.
 */
using UnityEngine;
using UnityEngine.UI;
using Spine.Unity;
using Spine;

public class GuestAction_Fancyson_WS : MonoBehaviour
{
    [Tooltip("引用对应的角色行动")]
    public GuestAction CurrectGuestAction;
    [Tooltip("章鱼哥逻辑")]
    [HideInInspector]
    public Animation_SquidwardTentacles SquidwardLogic;
    [Tooltip("章鱼哥在海滩关的额外逻辑")]
    [HideInInspector]
    public BeachMode_LeaveSquidwardTentacles BeachSquidwardLogic;
    [Tooltip("是否触发")]
    [HideInInspector]
    public bool Active;
    [Header("诱导表演相关变量————————————")]
    [Tooltip("从多少关开始，会诱导章鱼哥吹竖笛")]
    public int LetPlayMusic_QuestNum;
    [Tooltip("诱导章鱼哥吹竖笛的几率")]
    public int LetPlayMusic_Rate;
    [Tooltip("是否触发诱导")]
    [HideInInspector]
    public bool LetPlay;
    void Start()
    {
        if (QuestEventManager.Instance == null)
            return;
        SquidwardLogic = GameObject.Find("章鱼哥Spine动画").GetComponent<Animation_SquidwardTentacles>();
        BeachSquidwardLogic = GameObject.Find("章鱼哥Spine动画").GetComponent<BeachMode_LeaveSquidwardTentacles>();
        // Unlike the quest version, the lure roll has no quest threshold: a roll in 0–100 below
        // LetPlayMusic_Rate sets LetPlay, so a rate of 30 lures about three guests in ten.
        if (Random.Range(0f, 100f) < LetPlayMusic_Rate)
        {
            LetPlay = true;
        }
    }

    void Update()
    {
        if (CurrectGuestAction.GuestPhase == 1 || CurrectGuestAction.GuestPhase == 3001)
        {
            if (!Active)
            {
                bool ActiveCheck = true;
                // A missing beach component counts as not leaving.
                if (BeachSquidwardLogic != null && BeachSquidwardLogic.NowLeave)
                    ActiveCheck = false;
                if (ActiveCheck)
                {
                    // Latched so the setup below runs once per guest.
                    Active = true;
                    SquidwardLogic.FancysonInScene = true;
                    SquidwardLogic.CalmButton.SetActive(true);
                    SquidwardLogic.Cmd_ChangeHoldingAnimation();
                    if (LetPlay)
                    {
                        // NiceMusic at or below 0 puts both spines into the looping ready
                        // animation with one stop needed; otherwise a flute item is added and
                        // performing is locked for Play_UnableTime.
                        if (SquidwardLogic.NiceMusic <= 0)
                        {
                            SquidwardLogic.CurrectSpine.AnimationState.SetAnimation(0, "待机_客人达到可以表演", true);
                            SquidwardLogic.ShadowSpine.AnimationState.SetAnimation(0, "待机_客人达到可以表演", true);
                            SquidwardLogic.PlayPhase = 1;
                            SquidwardLogic.StopNeedCount = 1;
                        }
                        else
                        {
                            //触发诱导！
                            SandyItemManager.Instance.Cmd_AddItem("吹笛", 1, gameObject);
                            SquidwardLogic.Play_UnableTimer = SquidwardLogic.Play_UnableTime;
                            SquidwardLogic.NowStopCount = 0;
                            SquidwardLogic.PlayPhase = -1;
                        }
                    }
                }
            }
        }
    }


    private void OnDestroy()
    {
        // Guarded because Start returns before the lookup when QuestEventManager is absent.
        if (SquidwardLogic != null)
        {
            SquidwardLogic.FancysonInScene = false;
            SquidwardLogic.CalmButton.SetActive(false);
        }
    }
}
