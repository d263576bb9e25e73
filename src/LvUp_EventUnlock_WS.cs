/*
 * Ties a premise event to an upgrade level. Start resolves the event from EventCenter by its ID,
 * then switches it on with EventCount equal to the level minus the delay when that is above zero.
 * Cmd_RefreshLvUpInfo repeats the check after switching the event off first.
 */
using UnityEngine;

public class LvUp_EventUnlock_WS : LvUpUnit
{
    #region 升级项关联部分
    [Tooltip("对应的升级项的ID"), Header("升级项关联部分————————————————")]
    public string CurrectLvUpInfoID;
    [Tooltip("对应的升级项"), HideInInspector]
    public LvUpInfo CurrectLvUpInfo;
    [Tooltip("升级延迟，等级结算时减去这个值")]
    public int LvUpDelay;
    #endregion

    #region 事件解锁功能
    [Tooltip("对应的事件"), Header("事件解锁功能—————————————————")]
    public PremiseEventInfo EventInfo;

    #endregion

    // Start is called before the first frame update
    void Start()
    {
        // This lookup happens before the WorkShop_Manager check, so PremiseEvent is assigned
        // outside the workshop too. Cmd_RefreshLvUpInfo relies on that reference.
        EventInfo.PremiseEvent = EventCenter.Instance.Cmd_ReturnCurrectEvent(EventInfo.PremiseEventID);

        //初始化
        if (WorkShop_Manager.Instance != null)
        {
            CurrectLvUpInfo = QuestData_Calculator.Instance.Cmd_ReturnCurrectLvUpInfo(CurrectLvUpInfoID);
            if (CurrectLvUpInfo == null)
            {
                Debug.LogWarning("未找到升级项" + CurrectLvUpInfoID);
                return;
            }

            //计算出对应等级
            int SureLv = CurrectLvUpInfo.NowLv - LvUpDelay;
            if (SureLv < 0)
            {
                SureLv = 0;
            }

            if (SureLv > 0)
            {
                EventInfo.PremiseEvent.Active = true;
                // The event count equals the effective level: NowLv 3 with LvUpDelay 1 gives
                // EventCount 2.
                EventInfo.PremiseEvent.EventCount = SureLv;
            }
        }
    }

    public override void Cmd_RefreshLvUpInfo()
    {
        // Because the event is cleared first, a level that falls to zero or a failed lookup leaves
        // it inactive.
        EventInfo.PremiseEvent.Active = false;
        //初始化
        if (WorkShop_Manager.Instance != null)
        {
            CurrectLvUpInfo = QuestData_Calculator.Instance.Cmd_ReturnCurrectLvUpInfo(CurrectLvUpInfoID);
            if (CurrectLvUpInfo == null)
            {
                Debug.LogWarning("未找到升级项" + CurrectLvUpInfoID);
                return;
            }

            //计算出对应等级
            int SureLv = CurrectLvUpInfo.NowLv - LvUpDelay;
            if (SureLv < 0)
            {
                SureLv = 0;
            }

            if (SureLv > 0)
            {
                EventInfo.PremiseEvent.Active = true;
                EventInfo.PremiseEvent.EventCount = SureLv;
            }
        }
    }
}
