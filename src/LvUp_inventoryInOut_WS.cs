/*
 * Raises per-item inbound and outbound quantities on a linked inventory by amounts scaled with the
 * effective upgrade level, once in Start when a WorkShop_Manager instance exists. Each inventory
 * entry is matched by ID against the two bonus lists.
 */
using System.Collections.Generic;
using UnityEngine;

public class LvUp_inventoryInOut_WS : MonoBehaviour
{
    [Header("升级项关联部分————————————————")]
    [Tooltip("对应的升级项的ID")]
    public string CurrectLvUpInfoID;
    [Tooltip("对应的升级项")][HideInInspector]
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

    // Start is called before the first frame update
    void Start()
    {
        if (WorkShop_Manager.Instance != null)
        {
            CurrectLvUpInfo = QuestData_Calculator.Instance.Cmd_ReturnCurrectLvUpInfo(CurrectLvUpInfoID);
            if (CurrectLvUpInfo == null)
            {
                Debug.LogWarning("未找到升级项" + CurrectLvUpInfoID);
                return;
            }
            int trueLv = CurrectLvUpInfo.NowLv - LvUpDelay;
            if (trueLv < 0)
            {
                trueLv = 0;
            }
            foreach(Data_Trans trans in CurrectInventory.ItemList)
            {
                int _plusOut = 0;
                // Takes the first ItemInList entry with this ID; the result is added to every
                // inbound StoreData below, e.g. Count 2 at level 3 adds 6 to each GetCount.
                foreach (ItemInOutInfo info in ItemInList)
                {
                    if(info.ID == trans.ID)
                    {
                        _plusOut = info.Count * trueLv;
                        break;
                    }
                }

                int _plusIn = 0;
                // Same for ItemOutList, whose bonus goes to every OutboundData; an ID absent from
                // a list adds 0.
                foreach (ItemInOutInfo info in ItemOutList)
                {
                    if (info.ID == trans.ID)
                    {
                        _plusIn = info.Count * trueLv;
                        break;
                    }
                }

                // Applied to all inbound records of the item, not just one.
                foreach (StoreData store in trans.Inventory_In)
                {
                    store.GetCount += _plusOut;
                }

                foreach (OutboundData Out in trans.Inventory_Out)
                {
                    Out.OutCount += _plusIn;
                }
            }
        }
    }
}
