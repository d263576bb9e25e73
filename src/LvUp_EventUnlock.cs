/*
 * Unlocks a premise event from the upgrade level. Start looks the event up in EventCenter by
 * EventInfo.PremiseEventID. When the effective level (NowLv minus LvUpDelay, clamped at zero) is
 * positive, it marks the event active with EventCount equal to that level.
 */
using UnityEngine;
using TMPro;

public class LvUp_EventUnlock : MonoBehaviour
{
    [Header("升级项关联部分————————————————")]
    [Tooltip("对应的升级项的ID")]
    public string CurrectLvUpInfoID;
    [Tooltip("对应的升级项")]
    [HideInInspector]
    public LvUpInfo CurrectLvUpInfo;
    [Tooltip("升级延迟，等级结算时减去这个值")]
    public int LvUpDelay;

    [Header("事件解锁功能—————————————————")]
    [Tooltip("对应的事件")]
    public PremiseEventInfo EventInfo;


    void Start()
    {
        // The lookup runs before the upgrade check, so PremiseEvent is assigned even when
        // QuestData_Calculator is missing or the level is zero. In those cases Active is left
        // unchanged.
        EventInfo.PremiseEvent = EventCenter.Instance.Cmd_ReturnCurrectEvent(EventInfo.PremiseEventID);
        if (QuestData_Calculator.Instance != null)
        {
            //尝试获得对应的升级项
            CurrectLvUpInfo = QuestData_Calculator.Instance.Cmd_ReturnCurrectLvUpInfo(CurrectLvUpInfoID);
            if (CurrectLvUpInfo == null)
            {
                Debug.LogWarning("未找到升级项" + CurrectLvUpInfoID);
                return;
            }

            int FinalLevel = CurrectLvUpInfo.NowLv - LvUpDelay;
            if (FinalLevel < 0)
                FinalLevel = 0;

            if (FinalLevel > 0)
            {
                EventInfo.PremiseEvent.Active = true;
                EventInfo.PremiseEvent.EventCount = FinalLevel;
            }
        }
    }
}
