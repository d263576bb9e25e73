/*
 * Raises the storage caps of an inventory once at Start, according to an upgrade level.
 */
using System.Collections.Generic;
using UnityEngine;

public class LvUp_InventoryGrow : MonoBehaviour
{
    [Header("升级项关联部分————————————————")]
    [Tooltip("对应的升级项的ID")]
    public string CurrectLvUpInfoID;

    [Tooltip("对应的升级项")]
    [HideInInspector]
    public LvUpInfo CurrectLvUpInfo;

    [Tooltip("升级延迟，等级结算时减去这个值")]
    public int LvUpDelay;

    [Header("仓库关联部分—————————————————")]
    [Tooltip("对应的仓库")]
    public EventUnit_Inventory CurrectInventory;

    [Tooltip("仓库扩容物品列表")]
    public List<InventoryGrowInfo> GrowInfoList;

    void Start()
    {
        if (QuestData_Calculator.Instance != null)
        {
            CurrectLvUpInfo = QuestData_Calculator.Instance.Cmd_ReturnCurrectLvUpInfo(CurrectLvUpInfoID);

            if (CurrectLvUpInfo == null)
            {
                Debug.LogError("未找到升级项" + CurrectLvUpInfoID);
                return;
            }
            else
            {
                int ActiveLv = CurrectLvUpInfo.NowLv - LvUpDelay;

                if (ActiveLv < 0)
                {
                    ActiveLv = 0;
                }

                // Each grow entry adds GrowCountPerLv times the effective level to the MaxCount of
                // the first inventory item with the same ID; an ID with no match is skipped.
                // Example: GrowCountPerLv 5, NowLv 4 and LvUpDelay 1 give level 3, adding 15 on
                // top of the configured cap.
                foreach(InventoryGrowInfo X in GrowInfoList)
                {
                    foreach(Data_Trans Y in CurrectInventory.ItemList)
                    {
                        if(Y.ID == X.ItemID)
                        {
                            Y.MaxCount += X.GrowCountPerLv * ActiveLv;
                            break;
                        }
                    }
                }
            }
        }
    }

}

/// <summary>
/// One inventory item and how much its cap grows per effective level.
/// </summary>
[System.Serializable]
public class InventoryGrowInfo
{
    [Tooltip("对应的物品ID")]
    public string ItemID;

    [Tooltip("升级项每有1级，使这个物品的储存上限增加多少")]
    public int GrowCountPerLv;
}
