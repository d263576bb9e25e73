/*
 * Removes from a linked inventory's ItemList every item whose ID is listed for the current
 * effective upgrade level (level minus LvUpDelay, floored at 0). The level is computed in Awake.
 * ChangeType 0 removes at once in Awake, and ChangeType 1 removes on the second Update call. Any
 * other ChangeType value removes nothing.
 */
using System;
using System.Collections.Generic;
using UnityEngine;

// 升级项：清除仓库内指定物品
public class LvUp_RemoveItemInInventory : MonoBehaviour
{
    [Header("升级项关联部分————————————————")]
    [Tooltip("对应的升级项的ID")]
    public string CurrectLvUpInfoID;
    [Tooltip("对应的升级项"), HideInInspector]
    public LvUpInfo CurrectLvUpInfo;
    [Tooltip("升级延迟，等级结算时减去这个值")]
    public int LvUpDelay;
    [Header("输出按钮关联部分—————————————————")]
    [Tooltip("对应的仓库")]
    public EventUnit_Inventory CurrectInventory;
    [Tooltip("对应的要清除的道具的列表")]
    public List<RemoveItem> CurrectItemIDList;
    /// <summary>
    /// Frames to wait for ChangeType 1. It counts down once per Update, and removal fires when it
    /// reaches 0. It then stays at 0, so the removal never repeats.
    /// </summary>
    private int Count = 2;
    public int TrueLv;
    [Tooltip("变化时间点：在仓库序列化前/仓库序列化后")]
    public int ChangeType;

    private void Awake()
    {
        if (QuestData_Calculator.Instance != null)
        {
            CurrectLvUpInfo = QuestData_Calculator.Instance.Cmd_ReturnCurrectLvUpInfo(CurrectLvUpInfoID);
            // Reset first so a missing upgrade acts as level 0: entries with CurrectLv 0 are still
            // applied.
            TrueLv = 0;
            if (CurrectLvUpInfo == null)
            {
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
            // Update does not check for the calculator. Without one, ChangeType 1 matches entries
            // against the serialized TrueLv value.
            if (ChangeType == 0)
            {
                foreach (RemoveItem currectInfo in CurrectItemIDList)
                {
                    if (currectInfo.CurrectLv == TrueLv)
                    {
                        // Walking backwards keeps indices valid while RemoveAt shifts later items
                        // down, so every copy of the ID is removed.
                        for (int i = CurrectInventory.ItemList.Count - 1; i >= 0; i--)
                        {
                            if (currectInfo.ItemID == CurrectInventory.ItemList[i].ID)
                            {
                                CurrectInventory.ItemList.RemoveAt(i);
                            }
                        }
                    }
                }
            }
        }
    }

    // Start is called before the first frame update
    void Start()
    {
    }

    // Update is called once per frame
    void Update()
    {
        if (ChangeType == 1 && Count > 0)
        {
            Count--;
            if (Count <= 0)
            {
                foreach (RemoveItem currectInfo in CurrectItemIDList)
                {
                    if (currectInfo.CurrectLv == TrueLv)
                    {
                        for (int i = CurrectInventory.ItemList.Count - 1; i >= 0; i--)
                        {
                            if (currectInfo.ItemID == CurrectInventory.ItemList[i].ID)
                            {
                                CurrectInventory.ItemList.RemoveAt(i);
                            }
                        }
                    }
                }
            }
        }
    }

    /// <summary>
    /// One level-to-item rule. Several entries at the same level remove several item IDs.
    /// </summary>
    [Serializable]
    public class RemoveItem
    {
        [Tooltip("对应的等级")]
        public int CurrectLv;
        [Tooltip("对应的物品")]
        public string ItemID;
    }
}
