/*
 * Boosts the per-transfer in and out counts of every item in an inventory once at Start, scaled by
 * an upgrade level.
 */
using System.Collections.Generic;
using UnityEngine;

public class LvUp_inventoryInOut : MonoBehaviour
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

    [Tooltip("物品入库加值列表")]
    public List<ItemInOutInfo> ItemInList;

    [Tooltip("物品出库加值列表")]
    public List<ItemInOutInfo> ItemOutList;

    void Start()
    {
        if (QuestData_Calculator.Instance != null)
        {
            CurrectLvUpInfo = QuestData_Calculator.Instance.Cmd_ReturnCurrectLvUpInfo(CurrectLvUpInfoID);

            if (CurrectLvUpInfo == null)
            {
                Debug.LogWarning("未找到升级项" + CurrectLvUpInfoID);
                return;
            }
            else
            {
                int ActiveLv = CurrectLvUpInfo.NowLv - LvUpDelay;

                if (ActiveLv < 0)
                {
                    ActiveLv = 0;
                }

                // For each inventory item, the first ItemInList and ItemOutList entries with its
                // ID give the bonus, multiplied by the effective level. Items with no entry get 0.
                // Example: Count 2 at effective level 3 adds 6.
                foreach(Data_Trans X in CurrectInventory.ItemList)
                {
                    int inCount = 0;

                    foreach(ItemInOutInfo Y in ItemInList)
                    {
                        if(X.ID == Y.ID)
                        {
                            inCount = Y.Count * ActiveLv;
                            break;
                        }
                    }

                    int outCount = 0;

                    foreach(ItemInOutInfo Y in ItemOutList)
                    {
                        if(X.ID == Y.ID)
                        {
                            outCount = Y.Count * ActiveLv;
                            break;
                        }
                    }

                    // The in bonus is added to every StoreData of the item and the out bonus to
                    // every OutboundData, so an item with several entries gains the bonus on each.
                    foreach(StoreData Y in X.Inventory_In)
                    {
                        Y.GetCount = Y.GetCount + inCount;
                    }

                    foreach (OutboundData Y in X.Inventory_Out)
                    {
                        Y.OutCount = Y.OutCount + outCount;
                    }
                }

            }
        }
    }
    
}

/// <summary>
/// The per-level bonus for one item, matched by ID from either list.
/// </summary>
[System.Serializable]
public class ItemInOutInfo
{
    [Tooltip("对应的物品ID")]
    public string ID;

    [Tooltip("对应的获取/输出数量提升")]
    public int Count;
}
