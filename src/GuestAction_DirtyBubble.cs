/*
 * Runs a guest whose skill drains the patience of guests in the two neighbouring lines and who is
 * driven off by repeated clicks. Start computes the trigger threshold through
 * Cmd_ActiveValueConfirm, passes it to SpineAction, then picks click count and drain by player
 * mode. Update applies the drain once whenever SkillActive has been set, and Cmd_ForceLeave counts
 * clicks during phase 1.
 */
using UnityEngine;
using Spine;

public class GuestAction_DirtyBubble : MonoBehaviour
{
    [Tooltip("引用主脚本")]
    public GuestAction CurrectAction;
    [Tooltip("邪恶泡泡的Spine控制脚本")]
    public GuestAction_Spine_DirtyBubble SpineAction;
    [Tooltip("点击音效")]
    public AudioClip PopVoice;
    [Tooltip("破坏音效")]
    public AudioClip BreakVoice;
    [Tooltip("从多少关开始，邪恶泡泡有几率上来就开跳")]
    public int InstanceActive_QuestNum;
    [Tooltip("邪恶有几率上来就开跳的几率")]
    public float InstanceActive_Rate;
    [Header("海绵宝宝模式：技能触发相关————————————————————")]
    [Tooltip("初始触发技能的耐心百分比")]
    public float ActiveRate_Type00;
    [Tooltip("最低触发技能的耐心百分比")]
    public float MinRate_Type00;
    [Tooltip("每几关降低一次触发技能的耐心百分比")]
    public int RateDown_QuestCount_Type00;
    [Tooltip("每次降低多少百分比")]
    public float RateDown_Value_Type00;
    [Tooltip("触发技能时，每跳使客人的耐心下降百分之多少")]
    public float GuestPatienceDown_Type00;
    [Tooltip("点击多少次才能赶走邪恶泡泡")]
    public int ClickCount_Type00;
    [Header("金哥模式：技能触发相关————————————————————")]
    [Tooltip("初始触发技能的耐心百分比")]
    public float ActiveRate_Type01;
    [Tooltip("最低触发技能的耐心百分比")]
    public float MinRate_Type01;
    [Tooltip("每几关降低一次触发技能的耐心百分比")]
    public int RateDown_QuestCount_Type01;
    [Tooltip("每次降低多少百分比")]
    public float RateDown_Value_Type01;
    [Tooltip("触发技能时，每跳使客人的耐心下降百分之多少")]
    public float GuestPatienceDown_Type01;
    [Tooltip("点击多少次才能赶走邪恶泡泡")]
    public int ClickCount_Type01;
    /// <summary>
    /// Threshold from Cmd_ActiveValueConfirm, copied into SpineAction.ActiveRate at Start; 0 when
    /// the instant-start roll succeeds.
    /// </summary>
    [Tooltip("最终的触发阈值")]
    [HideInInspector]
    public float ActiveRate;
    [Tooltip("最终使其他客人耐心下降的百分比")]
    [HideInInspector]
    public float GuestPatienceDown;
    [Tooltip("最终所需的点击次数")]
    [HideInInspector]
    public int ClickCount;
    [Tooltip("当前的点击次数")]
    [HideInInspector]
    public int NowClickCount;
    [Tooltip("技能触发")]
    [HideInInspector]
    public bool SkillActive;
    // Start is called before the first frame update
    void Start()
    {
        if (QuestEventManager.Instance == null)
            return;
        // Runs first so SpineAction receives the computed threshold.
        Cmd_ActiveValueConfirm();
        SpineAction.ActiveRate = ActiveRate;
        if (QuestData_Calculator.Instance.PlayerMode != 1)
        {
            ClickCount = ClickCount_Type00;
            GuestPatienceDown = GuestPatienceDown_Type00;
        }
        else
        {

            ClickCount = ClickCount_Type01;
            GuestPatienceDown = GuestPatienceDown_Type01;
        }
    }

    public virtual void Cmd_ActiveValueConfirm()
    {
        int UnlockQuest = 0;
        // Takes the unlock quest of the matching guest type; the loop does not stop early, so the
        // last match wins, and with no match it stays 0.
        foreach (GuestTypeInfo G in QuestData_Calculator.Instance.AllGuestInfo)
        {
            if (G.GuestID == CurrectAction.CurrectGuestInfo.GuestType)
            {
                UnlockQuest = G.UnlockQuest;
            }
        }
        if (QuestData_Calculator.Instance.PlayerMode != 1)
        {
            ActiveRate = ActiveRate_Type00;
            // Integer division counts whole steps: base 50, step 5 every 3 quests, quest 10 and
            // unlock 2 give (10-2)/3 = 2 steps, so 50 - 10 = 40, then raised to MinRate if below
            // it. RateDown_QuestCount must be nonzero.
            ActiveRate -= RateDown_Value_Type00 * ((QuestData_Calculator.Instance.SelectQuestData.TrueQuestNum - UnlockQuest) / RateDown_QuestCount_Type00);
            if (ActiveRate < MinRate_Type00)
                ActiveRate = MinRate_Type00;
        }
        else
        {
            ActiveRate = ActiveRate_Type01;
            ActiveRate -= RateDown_Value_Type01 * ((QuestData_Calculator.Instance.SelectQuestData.TrueQuestNum - UnlockQuest) / RateDown_QuestCount_Type01);
            if (ActiveRate < MinRate_Type01)
                ActiveRate = MinRate_Type01;
        }

        // From InstanceActive_QuestNum onward, a roll in 0–100 below InstanceActive_Rate zeroes
        // the threshold; a rate of 25 gives about one chance in four.
        if (QuestData_Calculator.Instance.SelectQuestData.TrueQuestNum >= InstanceActive_QuestNum && Random.Range(0f, 100f) < InstanceActive_Rate)
        {
            ActiveRate = 0;
        }

    }


    void Update()
    {
        if (SkillActive)
        {
            foreach (GuestLine L in PlayerDataManager.Instance.GuestLineList)
            {
                // Only lines whose LineCount is one above or one below this guest's StayPoint are
                // affected.
                if (L.LineCount == CurrectAction.StayPoint + 1 || L.LineCount == CurrectAction.StayPoint - 1)
                {
                    foreach (GuestAction G in L.GuestList)
                    {
                        if (G != CurrectAction && G.GuestPhase == 1 && G.TopLineActive)
                        {
                            // Adds a share of the neighbour's KeepTime to its Timer: KeepTime 30
                            // with GuestPatienceDown 0.1 adds 3; guests with paused patience are
                            // skipped.
                            if (!G.PatienceWaiting)
                                G.Timer += G.KeepTime * GuestPatienceDown;
                        }
                    }
                }
            }
            SkillActive = false;
        }
    }

    public virtual void Cmd_ForceLeave()
    {
        if (CurrectAction.GuestPhase == 1)
        {
            NowClickCount++;
            // With ClickCount 3, clicks one and two play the puncture animation and pop sound, and
            // the third sends the guest to phase 8 with the break sound.
            if (NowClickCount >= ClickCount)
            {
                CurrectAction.KeepTime = 1;
                CurrectAction.Timer = 0;
                CurrectAction.GuestPhase = 8;
                GlobalInventory.Instance.SoundEffectPlayer.PlayOneShot(BreakVoice);
            }
            else
            {
                SpineAction.Cmd_PunctureBubble();
                GlobalInventory.Instance.SoundEffectPlayer.PlayOneShot(PopVoice);
            }
        }
    }
}
