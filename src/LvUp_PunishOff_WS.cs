/*
 * Removes the punishment from one automatic change entry once its upgrade reaches an effective
 * level above zero. Start and Cmd_RefreshLvUpInfo run the same check, so an upgrade bought after
 * the scene starts takes effect on refresh. Both require a WorkShop_Manager instance.
 */
using UnityEngine;

public class LvUp_PunishOff_WS : LvUpUnit
{
    [Header("升级项关联部分————————————————")]
    [Tooltip("对应的升级项的ID")]
    public string CurrectLvUpInfoID;
    [Tooltip("对应的升级项")][HideInInspector]
    public LvUpInfo CurrectLvUpInfo;
    [Tooltip("升级延迟，等级结算时减去这个值")]
    public int LvUpDelay;

    [Header("自动执行关联部分————————————————")]
    [Tooltip("影响的自动处理事件")]
    public EventUnit_AutoChange CurrectAutoChangeLogic;
    [Tooltip("对应的自动处理事件的ID")]
    public string CurrectAutoChangeID;


    // Start is called before the first frame update
    void Start()
    {
        if (WorkShop_Manager.Instance != null)
        {
            CurrectLvUpInfo = QuestData_Calculator.Instance.Cmd_ReturnCurrectLvUpInfo(CurrectLvUpInfoID);
            if (CurrectLvUpInfo == null)
            {
                Debug.LogError("未找到升级项" + CurrectLvUpInfoID);
                return;
            }
            int trueLv = CurrectLvUpInfo.NowLv - LvUpDelay;
            if (trueLv < 0)
            {
                trueLv = 0;
            }
            // Level 0 leaves HavePunish as it is; nothing here ever sets it back to true.
            if (trueLv > 0)
            {
                //查找指定的自动化处理事件
                foreach (AutoChangeLogic logic in CurrectAutoChangeLogic.AutoChangeList)
                {
                    if (logic.ID == CurrectAutoChangeID)
                    {
                        logic.HavePunish = false;
                        // Stops at the first entry with a matching ID, so any later entries
                        // sharing that ID keep their punishment.
                        break;
                    }
                }
            }
        }
    }

    // Update is called once per frame
    void Update()
    {

    }

    /// <summary>
    /// Repeats the Start logic so a level gained after Start clears the flag; calling it repeatedly
    /// gives the same result because the flag is only ever cleared.
    /// </summary>
    public override void Cmd_RefreshLvUpInfo()
    {
        if (WorkShop_Manager.Instance != null)
        {
            CurrectLvUpInfo = QuestData_Calculator.Instance.Cmd_ReturnCurrectLvUpInfo(CurrectLvUpInfoID);
            if (CurrectLvUpInfo == null)
            {
                Debug.LogError("未找到升级项" + CurrectLvUpInfoID);
                return;
            }
            int trueLv = CurrectLvUpInfo.NowLv - LvUpDelay;
            if (trueLv < 0)
            {
                trueLv = 0;
            }
            if (trueLv > 0)
            {
                //查找指定的自动化处理事件
                foreach (AutoChangeLogic logic in CurrectAutoChangeLogic.AutoChangeList)
                {
                    if (logic.ID == CurrectAutoChangeID)
                    {
                        logic.HavePunish = false;
                        break;
                    }
                }
            }
        }
    }
}
