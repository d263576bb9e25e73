/*
 * Fires an output button and a serialized click on a fixed timer once an upgrade level, less a
 * delay, is above zero. The click fires only while the usable receiving inventories have more free
 * room than the sending inventories hold. Start and Cmd_RefreshLvUpInfo can only switch Action on.
 * The first Update after Action becomes true collects the matching inventories from
 * GlobalInventory. After that, every HoldTime seconds the component sums counts and capacities
 * and, if space remains, refills the button and clicks the serialized action.
 */
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.EventSystems;

/// <summary>
/// 自动输出按钮
/// </summary>
public class LvUp_AutoAdd_WS : LvUpUnit
{
    [Header("升级项关联部分————————————————")]
    [Tooltip("对应的升级项的ID")]
    public string CurrectLvUpInfoID;
    [Tooltip("对应的升级项")]
    [HideInInspector]
    public LvUpInfo CurrectLvUpInfo;
    [Tooltip("升级延迟，等级结算时减去这个值")]
    public int LvUpDelay;

    [Header("输出按钮关联部分—————————————————")]
    [Tooltip("是否触发")]
    public bool Action;
    [Tooltip("触发周期时间")]
    public float HoldTime;
    [Tooltip("触发周期计时器")]
    public float HoldTimer;
    [Tooltip("要比对的仓库的ID——入库方")]
    public List<string> CompareInventory_In_ID;
    [Tooltip("要比对的物品的ID——入库方")]
    public string CompareItemID_In;
    [Tooltip("要比对的物品的数量——入库方")]
    public List<EventUnit_Inventory> CompareInventory_In;
    [Tooltip("要比对的仓库的ID——出库方")]
    public List<string> CompareInventory_Out_ID;
    [Tooltip("要比对的物品的ID——出库方")]
    public string CompareItemID_Out;
    [Tooltip("要比对的物品的数量——出库方")]
    public List<EventUnit_Inventory> CompareInventory_Out;
    public bool Able;
    [Tooltip("对应的按钮")]
    public EventUnit_Transport_Out CurrectOut;
    [Tooltip("对应的序列化按钮")]
    public EventUnit_SerializationAction CurrectSerialization;
    /// <summary>
    /// Makes the scan happen once, and only after Action is true. A component activated later
    /// through Cmd_RefreshLvUpInfo scans on its next Update.
    /// </summary>
    private bool GetCurrectInventory;

    void Start()
    {
        if (WorkShop_Manager.Instance != null)
        {
            CurrectLvUpInfo = QuestData_Calculator.Instance.Cmd_ReturnCurrectLvUpInfo(CurrectLvUpInfoID);
            if (CurrectLvUpInfo == null)
            {
                Debug.LogError("未找到升级项" + CurrectLvUpInfoID);
                // Returning leaves Action at its serialized value.
                return;
            }
            // Example: NowLv 4 with LvUpDelay 3 gives 1 and activates the component. NowLv 3 gives
            // 0 and leaves Action unchanged.
            int Data = (CurrectLvUpInfo.NowLv - LvUpDelay);
            if (Data < 0) { Data = 0; }
            if (Data > 0)
            {
                Action = true;
            }
        }
    }

    void Update()
    {
        if (Action && !GetCurrectInventory)
        {
            foreach (var item in GlobalInventory.Instance.InventoryList)
            {
                // Matches are appended to whatever the lists already hold. An inventory whose ID
                // appears in both ID lists lands on both sides. Inventories added to
                // GlobalInventory after this scan are never seen.
                if (CompareInventory_In_ID.Contains(item.InventoryID))
                {
                    CompareInventory_In.Add(item);
                }
                if (CompareInventory_Out_ID.Contains(item.InventoryID))
                {
                    CompareInventory_Out.Add(item);
                }
            }
            GetCurrectInventory = true;
        }
        if (Action)
        {
            // Advances by real frame time, so HoldTime is a plain period in seconds. The reset to
            // zero drops any overshoot.
            HoldTimer += Time.deltaTime;
            if (HoldTimer >= HoldTime)
            {
                HoldTimer = 0;

                Able = false;
                int count1 = 0; int count1_tra = 0;
                foreach (var item in CompareInventory_In)
                {
                    // Inventories flagged UnableUse add neither count nor capacity, which shrinks
                    // the free room. Example: two receiving inventories of capacity 10 holding 3
                    // and 4, with 5 on the sending side, give 20-7-5=8. If the second inventory is
                    // unusable, the result is 10-3-5=2.
                    if (!item.UnableUse)
                    {
                        Data_Trans data = item.Cmd_SearchCurrectItem(CompareItemID_In, 0);
                        count1 += data.Count;
                        count1_tra += data.MaxCount;
                    }
                }
                int count2 = 0;
                foreach (var item in CompareInventory_Out)
                {
                    // The sending side is summed without the UnableUse filter, so even unusable
                    // sending inventories reduce the free room.
                    Data_Trans data = item.Cmd_SearchCurrectItem(CompareItemID_Out, 0);
                    count2 += data.Count;
                }

                // Fires only when the result is strictly positive. Exactly zero free room, or
                // empty receiving lists, give no trigger.
                if (count1_tra - count1 - count2 > 0)
                {
                    Able = true;
                }

                if (Able)
                {
                    // Refilled only if the button is usable and its previous count has run out.
                    if (CurrectOut != null && CurrectOut.AbleUse && CurrectOut.LeftCount <= 0)
                    {
                        if (CurrectOut.CurrectSoundEffect != null)
                        {
                            GlobalInventory.Instance.SoundEffectPlayer.PlayOneShot(CurrectOut.CurrectSoundEffect);
                        }
                        CurrectOut.LeftCount = CurrectOut.ActiveCount;
                    }
                    // Clicked every period while Able is true, independent of whether the button
                    // was refilled.
                    if(CurrectSerialization != null)
                    {
                        CurrectSerialization.Cmd_ButtonDown_Active();
                    }
                }
            }
        }
    }

    /// <summary>
    /// Same activation check as Start. It cannot turn Action off, and it does not reset the
    /// inventory lists.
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
            int Data = (CurrectLvUpInfo.NowLv - LvUpDelay);
            if (Data < 0) { Data = 0; }
            if (Data > 0)
            {
                Action = true;
            }
        }
    }
}
