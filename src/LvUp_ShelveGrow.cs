/*
 * At Start, raises the MaxCount of the shelf slot for ItemID in the linked ShelvesManager by
 * CurrectCount per effective upgrade level (level minus LvUpDelay, floored at 0). Only the first
 * ShelveData with a matching ItemID changes; with no match nothing happens.
 */
using UnityEngine;

//升级项：货架槽位增加（货架）
public class LvUp_ShelveGrow : MonoBehaviour
{
    [Header("升级项关联部分————————————————")]
    [Tooltip("对应的升级项的ID")]
    public string CurrectLvUpInfoID;
    [Tooltip("对应的升级项"), HideInInspector]
    public LvUpInfo CurrectLvUpInfo;
    [Tooltip("升级延迟，等级结算时减去这个值")]
    public int LvUpDelay;
    [Header("货架关联部分—————————————————")]
    [Tooltip("对应的货架")]
    public ShelvesManager CurrectShelve;
    [Tooltip("对应的物品名称")]
    public string ItemID;
    [Tooltip("每级获得的货架槽位")]
    public int CurrectCount;

    void Start()
    {
        if (QuestData_Calculator.Instance != null)
        {
            CurrectLvUpInfo = QuestData_Calculator.Instance.Cmd_ReturnCurrectLvUpInfo(CurrectLvUpInfoID);
            if (CurrectLvUpInfo == null)
            {
                Debug.LogWarning("未找到升级项" + CurrectLvUpInfoID);
            }
            else
            {
                int TrueLv = CurrectLvUpInfo.NowLv - LvUpDelay;
                if (TrueLv < 0)
                {
                    TrueLv = 0;
                }
                foreach (ShelveData item in CurrectShelve.ShelveList)
                {
                    if (item.ItemID == ItemID)
                    {
                        // Added onto the existing MaxCount. For example, CurrectCount 2 at
                        // effective level 3 adds 6, and level 0 adds nothing.
                        item.MaxCount += CurrectCount * TrueLv;
                        return;
                    }
                }
            }
        }
    }
}
