/*
 * Watches a set of inventory items and restores events when an item runs out. Start loads each
 * entry's events and binds Item to the first inventory item whose ID matches ChackItemID, exactly
 * or as a substring depending on ItemIDType. Every 0.2 seconds Update checks whether any matching
 * item has a positive count. When one disappears, the bound item is renamed to ResetName and each
 * listed event is set to its stored status; when it reappears, the entry is re-armed.
 * EventCenter's ChangeEvent fires once per check if any entry changed.
 */
using System.Collections.Generic;
using UnityEngine;

public class EventUnit_AutoChange_Chacker : MonoBehaviour
{
    [Tooltip("对应的仓库")]
    public EventUnit_Inventory inventory;

    [System.Serializable]
    public class ChackInfo
    {
        [Tooltip("要检测的物品的ID")]
        public string ChackItemID;
        /// <summary>
        /// Only the value 1 selects substring matching; every other value means exact equality.
        /// </summary>
        [Tooltip("要检测的物品的ID的搜索方式。0：完全一致 1：包含id内容")]
        public int ItemIDType;
        [Tooltip("对应的物品")]
        public Data_Trans Item;

        [Tooltip("对应的事件及其要复位的状态")]
        public List<PremiseEventInfo> CurrectEventStatus;

        [Tooltip("要复位物品时的名字")]
        public string ResetName;
        /// <summary>
        /// Starts false, so an item absent at the first check is reset immediately.
        /// </summary>
        [Tooltip("已经执行了复位")]
        public bool BeenReset;
    }

    [Tooltip("检测条目列表")]
    public List<ChackInfo> ChackInfoList;

    [Tooltip("计时器，减少运算压力")]
    float Timer;



    void Start()
    {
        foreach (ChackInfo ItemList in ChackInfoList)
        {
            foreach (PremiseEventInfo EventList in ItemList.CurrectEventStatus)
            {
                EventList.Cmd_LoadEvent();
            }


            if (ItemList.ItemIDType != 1)
            {
                foreach (Data_Trans InvList in inventory.ItemList)
                {
                    if (InvList.ID == ItemList.ChackItemID)
                    {
                        // Bound once in Start. If nothing matches, Item stays null and the reset
                        // below skips renaming it.
                        ItemList.Item = InvList;
                        break;
                    }
                }
            }
            else
            {
                foreach (Data_Trans InvList in inventory.ItemList)
                {
                    if (InvList.ID.Contains(ItemList.ChackItemID))
                    {
                        ItemList.Item = InvList;
                        break;
                    }
                }
            }
        }
    }

    void Update()
    {
        Timer -= Time.deltaTime;

        // Timer starts at 0, so the first check happens on the first frame.
        if (Timer <= 0)
        {
            Timer = 0.2f;
            bool ifEventBeenChanged = false;

            foreach (ChackInfo List in ChackInfoList)
            {
                bool isThisItemExist = false;

                if (List.ItemIDType != 1)
                {
                    // Existence considers every matching item, not only the bound one: a match
                    // with count 0 does not count, and the first match with a positive count is
                    // enough.
                    foreach (Data_Trans InvList in inventory.ItemList)
                    {
                        if (InvList.ID == List.ChackItemID)
                        {
                            if (InvList.Count > 0)
                            {
                                isThisItemExist = true;
                                break;
                            }
                        }
                    }
                }
                else
                {
                    foreach (Data_Trans InvList in inventory.ItemList)
                    {
                        if (InvList.ID.Contains(List.ChackItemID))
                        {
                            if (InvList.Count > 0)
                            {
                                isThisItemExist = true;
                                break;
                            }
                        }
                    }
                }
                //物品已存在的情况：二段改变
                if (isThisItemExist && List.BeenReset)
                {
                    // Only re-arms the entry; events are not touched until the item disappears
                    // again.
                    List.BeenReset = false;
                    ifEventBeenChanged = true;
                }
                //物品不存在的情况：复位
                if (!isThisItemExist && !List.BeenReset)
                {
                    // Set before the rename so the reset runs once per disappearance.
                    List.BeenReset = true;
                    if (List.Item != null)
                    {
                        List.Item.ID = List.ResetName;
                    }

                    foreach (PremiseEventInfo EventList in List.CurrectEventStatus)
                    {
                        EventList.PremiseEvent.Active = EventList.PremiseEventStatus;
                    }
                    ifEventBeenChanged = true;
                }
            }
            //物品至少改变了一个的情况，统一更新
            if (ifEventBeenChanged)
            {
                // Listeners are notified at most once per check, after all entries have been
                // processed.
                EventCenter.Instance.ChangeEvent.Invoke();
            }
        }
    }
}
