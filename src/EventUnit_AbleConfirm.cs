/*
 * Keeps the Able flag up to date each frame by testing whether the item named CurrectItem can be
 * taken on by a target inventory. Update first resolves that inventory by matching
 * CompareInventoryID against GlobalInventory.Instance.InventoryList. It evaluates only on frames
 * after the inventory has been found. In 独占模式 the test checks the extra item requirements of the
 * matching entry inside that inventory. In 分享模式 it scans a range of grouped inventories for one
 * that has room and meets the requirements, and any other change type leaves Able true.
 */
using System.Collections.Generic;
using UnityEngine;


public class EventUnit_AbleConfirm : MonoBehaviour
{
    [Tooltip("对应的仓库的ID")]
    public string CompareInventoryID;

    /// <summary>
    /// Resolved lazily in Update from CompareInventoryID; it stays null, and Able is left
    /// untouched, until an inventory with that ID exists in the global list.
    /// </summary>
    [Tooltip("对应的仓库")]
    EventUnit_Inventory CompareInventory;

    [Tooltip("对应的物品")]
    public string CurrectItem;

    [Tooltip("能否添加")]
    public bool Able;


    void Start()
    {

    }

    void Update()
    {

        // Lookup and evaluation never happen in the same frame, so Able is first refreshed one
        // frame after the inventory is found.
        if (CompareInventory == null)
        {
            // Takes the first inventory whose InventoryID matches; later duplicates are ignored.
            foreach (EventUnit_Inventory List in GlobalInventory.Instance.InventoryList)
            {
                if (List.InventoryID == CompareInventoryID)
                {
                    CompareInventory = List;
                    break;
                }
            }
        }
        else
        {
            // Starts as a pass, so a change type not handled below, or a CurrectItem not present
            // in 独占模式, yields true.
            bool ifPass = true;
            switch (CompareInventory.EventChangeType)
            {
                case (int)GlobalVariables.EventInventoryChangeType.独占模式:
                    // Only the first entry whose ID equals CurrectItem is examined, and this mode
                    // does not compare Count with MaxCount.
                    foreach (Data_Trans List in CompareInventory.ItemList)
                    {
                        if (List.ID == CurrectItem)
                        {
                            bool ExtraOK = true;
                            // Each requirement is checked against the first item in the same
                            // inventory with the required ID; if no such item exists, the
                            // requirement counts as met.
                            foreach (ExtraItemNeed ExtraItemList in List.ExtraItemNeedList)
                            {
                                foreach (Data_Trans NeedItemList in CompareInventory.ItemList)
                                {

                                    if (NeedItemList.ID == ExtraItemList.ItemID)
                                    {
                                        // Both comparisons are strict: with ItemCount 3, 多于 needs
                                        // a count of 4 or more and 少于 needs 2 or less. Any other
                                        // restraint type imposes nothing.
                                        switch (ExtraItemList.Type)
                                        {
                                            case (int)GlobalVariables.InventoryItemRestraintType.多于:
                                                if (NeedItemList.Count > ExtraItemList.ItemCount)
                                                {

                                                }
                                                else
                                                {
                                                    ExtraOK = false;
                                                }
                                                break;

                                            case (int)GlobalVariables.InventoryItemRestraintType.少于:
                                                if (NeedItemList.Count < ExtraItemList.ItemCount)
                                                {

                                                }
                                                else
                                                {
                                                    ExtraOK = false;
                                                }
                                                break;
                                        }
                                        break;
                                    }
                                }
                                // Stops at the first failed requirement, since the rest cannot
                                // change the outcome.
                                if (!ExtraOK)
                                {
                                    break;
                                }
                            }
                            if (!ExtraOK)
                            {
                                ifPass = false;
                            }
                            break;
                        }
                    }
                    break;

                case (int)GlobalVariables.EventInventoryChangeType.分享模式:
                    // Unlike the exclusive case this starts false, so finding no usable inventory
                    // gives false.
                    bool able = false;
                    // GroupRange is inclusive at both ends: x = 2 and y = 4 checks inventories 2,
                    // 3 and 4.
                    for (int i = CompareInventory.GroupRange.x; i < CompareInventory.GroupRange.y + 1; i++)
                    {
                        EventUnit_Inventory ToInv2 = CompareInventory.Cmd_SearchInventory(i);

                        // Inventories that are not found or are marked UnableUse are skipped.
                        if (ToInv2 != null && !ToInv2.UnableUse)
                        {
                            foreach (Data_Trans List in ToInv2.ItemList)
                            {
                                if (List.ID == CurrectItem)
                                {
                                    // The entry must still have room, meaning Count below
                                    // MaxCount, before its requirements are tested; a full entry
                                    // makes this inventory fail.
                                    if (List.Count < List.MaxCount)
                                    {

                                        bool ExtraOK = true;
                                        foreach (ExtraItemNeed ExtraItemList in List.ExtraItemNeedList)
                                        {
                                            // Requirements are checked against the items of this
                                            // grouped inventory, not the compared one.
                                            foreach (Data_Trans NeedItemList in ToInv2.ItemList)
                                            {
                                                if (NeedItemList.ID == ExtraItemList.ItemID)
                                                {
                                                    switch (ExtraItemList.Type)
                                                    {
                                                        case (int)GlobalVariables.InventoryItemRestraintType.多于:
                                                            if (NeedItemList.Count > ExtraItemList.ItemCount)
                                                            {

                                                            }
                                                            else
                                                            {
                                                                ExtraOK = false;
                                                            }
                                                            break;

                                                        case (int)GlobalVariables.InventoryItemRestraintType.少于:
                                                            if (NeedItemList.Count < ExtraItemList.ItemCount)
                                                            {

                                                            }
                                                            else
                                                            {
                                                                ExtraOK = false;
                                                            }
                                                            break;
                                                    }
                                                    break;
                                                }
                                            }
                                            if (!ExtraOK)
                                            {
                                                break;
                                            }
                                        }
                                        if (ExtraOK)
                                        {
                                            able = true;
                                        }
                                    }
                                    // Only the first entry with the matching ID in each inventory
                                    // is considered, whether it passed or not.
                                    break;
                                }
                            }
                        }
                        // The first inventory that passes ends the scan.
                        if (able)
                        {
                            break;
                        }
                    }
                    ifPass = able;
                    break;
            }

            if (ifPass != Able)
            {
                Able = ifPass;
            }
        }
    }
}
