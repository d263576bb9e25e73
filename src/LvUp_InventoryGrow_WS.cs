/*
 * When WorkShop_Manager exists, Start raises MaxCount on the inventory items named in GrowInfoList
 * by each entry's per-level growth times the upgrade level minus the delay, clamped at zero.
 */
using System.Collections.Generic;
using UnityEngine;

public class LvUp_InventoryGrow_WS : MonoBehaviour
{
    #region 升级项关联部分
    [Tooltip("对应的升级项的ID"), Header("升级项关联部分————————————————")]
    public string CurrectLvUpInfoID;
    [Tooltip("对应的升级项"), HideInInspector]
    public LvUpInfo CurrectLvUpInfo;
    [Tooltip("升级延迟，等级结算时减去这个值")]
    public int LvUpDelay;
    #endregion

    #region 仓库关联部分
    [Tooltip("对应的仓库"), Header("仓库关联部分—————————————————")]
    public EventUnit_Inventory CurrectInventory;
    [Tooltip("仓库扩容物品列表")]
    public List<InventoryGrowInfo> GrowInfoList;
    #endregion

    // Start is called before the first frame update
    void Start()
    {
        //初始化
        if (WorkShop_Manager.Instance != null)
        {
            CurrectLvUpInfo = QuestData_Calculator.Instance.Cmd_ReturnCurrectLvUpInfo(CurrectLvUpInfoID);
            if (CurrectLvUpInfo == null)
            {
                Debug.LogError("未找到升级项" + CurrectLvUpInfoID);
                return;
            }

            //计算出对应等级
            int SureLv = CurrectLvUpInfo.NowLv - LvUpDelay;
            if (SureLv < 0)
            {
                SureLv = 0;
            }

            //仓库扩容
            foreach (InventoryGrowInfo GrowInfo in GrowInfoList)
            {
                // Only the first inventory item with a matching ID grows, and a grow entry with no
                // match is skipped.
                foreach (Data_Trans InvItem in CurrectInventory.ItemList)
                {
                    if (InvItem.ID == GrowInfo.ItemID)
                    {
                        // GrowCountPerLv 5 at level 2 adds 10, and level 0 adds nothing. The value
                        // is added in place, so re-running Start would add again.
                        InvItem.MaxCount += GrowInfo.GrowCountPerLv * SureLv;
                        break;
                    }
                }
            }
        }
    }
}
