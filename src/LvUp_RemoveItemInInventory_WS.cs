/*
 * Deletes configured item types from a linked inventory according to the effective level of one
 * upgrade entry. The level is computed in Awake. ChangeType 0 removes items right there,
 * ChangeType 1 waits and removes them in the second Update, and any other value removes nothing.
 * Only entries whose CurrectLv equals the level are applied.
 */
using System.Collections.Generic;
using UnityEngine;

public class LvUp_RemoveItemInInventory_WS : MonoBehaviour
{
    [Header("升级项关联部分————————————————")]
    [Tooltip("对应的升级项的ID")]
    public string CurrectLvUpInfoID;
    [Tooltip("对应的升级项")][HideInInspector]
    public LvUpInfo CurrectLvUpInfo;
    [Tooltip("升级延迟，等级结算时减去这个值")]
    public int LvUpDelay;

    [Header("输出按钮关联部分—————————————————")]
    [Tooltip("对应的仓库")]
    public EventUnit_Inventory CurrectInventory;
    [Tooltip("对应的要清除的道具的列表")]
    public List<RemoveItem> CurrectItemIDList;

    /// <summary>
    /// Effective level, kept as a field so the deferred removal in Update can use it.
    /// </summary>
    public int TrueLv;

    [Tooltip("变化时间点：在仓库序列化前/仓库序列化后")]
    public int ChangeType;
    private void Awake()
    {
        if (WorkShop_Manager.Instance != null)
        {
            CurrectLvUpInfo = QuestData_Calculator.Instance.Cmd_ReturnCurrectLvUpInfo(CurrectLvUpInfoID);
            TrueLv = 0;
            if (CurrectLvUpInfo == null)
            {
                // Unlike the other steps, a failed lookup does not return: TrueLv stays 0 and
                // level-0 entries are still removed.
                Debug.LogError("未找到升级项" + CurrectLvUpInfoID);
            }
            else
            {
                TrueLv = CurrectLvUpInfo.NowLv - LvUpDelay;
                if (TrueLv < 0)
                {
                    TrueLv = 0;
                }
            }

            if (ChangeType == 0)
            {
                foreach (RemoveItem item in CurrectItemIDList)
                {
                    if (item.CurrectLv == TrueLv)
                    {
                        // Iterating backwards keeps indices valid after RemoveAt, so every
                        // matching entry with that ID is removed, not just the first.
                        for (int i = CurrectInventory.ItemList.Count - 1; i >= 0; i--)
                        {
                            if (item.ItemID == CurrectInventory.ItemList[i].ID)
                            {
                                CurrectInventory.ItemList.RemoveAt(i);
                            }
                        }
                    }
                }
            }
        }
    }

    private void Start()
    {
    }

    /// <summary>
    /// Frames to wait before the deferred removal; it counts down once per Update and reaches zero
    /// on the second frame, after which the check never fires again.
    /// </summary>
    int Count = 2;
    private void Update()
    {
        if (ChangeType == 1)
        {
            if (Count > 0)
            {
                Count--;
                if (Count <= 0)
                {
                    foreach (RemoveItem item in CurrectItemIDList)
                    {
                        if (item.CurrectLv == TrueLv)
                        {
                            for (int i = CurrectInventory.ItemList.Count - 1; i >= 0; i--)
                            {
                                if (item.ItemID == CurrectInventory.ItemList[i].ID)
                                {
                                    CurrectInventory.ItemList.RemoveAt(i);
                                }
                            }
                        }
                    }
                }
            }
        }
    }

    [System.Serializable]
    public class RemoveItem
    {
        [Tooltip("对应的等级")]
        public int CurrectLv;
        [Tooltip("对应的物品")]
        public string ItemID;
    }
}
