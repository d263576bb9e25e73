/*
 * Chooses which waiting guest should receive an item from a given inventory. It keeps guests from
 * PlayerDataManager's guest list that have TopLineActive set, are in GuestPhase 1, and have an
 * unfilled order entry whose type matches either the first underscore segment of the inventory ID
 * or the fixed alternate type. It then narrows that list through up to three passes and falls back
 * to a random guest from the filtered list. It returns null when no guest qualifies.
 */
using System.Collections.Generic;
using UnityEngine;

public class EventUnit_FindGuest : MonoBehaviour
{
    public static GuestAction Cmd_FindCurrectGuest(EventUnit_Inventory CurrectInventory)
    {
        GuestAction CurrectGuest = null;

        List<GuestAction> FilterGuestList = new List<GuestAction>();

        foreach (GameObject i in PlayerDataManager.Instance.GuestList)
        {
            if (i == null) { continue; }

            if(i.GetComponent<GuestAction>()!= null)
            {
                GuestAction CurrectItem = i.GetComponent<GuestAction>();

                if (CurrectItem.TopLineActive && CurrectItem.GuestPhase == 1)
                {
                    foreach (var j in CurrectItem.GuestOrder.Info)
                    {
                        // The match uses the part of the ID before the first underscore, so
                        // "Burger_2" matches order type "Burger". A guest is added once even when
                        // several of its entries match.
                        if (j.OrderType == CurrectInventory.InventoryID.Split("_")[0] || j.OrderType == "随机")
                        {
                            if (!j.Get)
                            {
                                FilterGuestList.Add(CurrectItem);
                                break;
                            }
                        }
                    }
                }
            }
        }

        if(FilterGuestList.Count <= 0) { return null; }

        float MaxTime = 0;
        GuestAction SaveItem = null;

        foreach(var i in FilterGuestList)
        {
            // Timer / KeepTime is compared against 0.5. Ratios of 0.6 and 0.8 give the 0.8 guest.
            // A guest at 0.4 alone gives nothing, and the search moves on.
            float Value = i.Timer / i.KeepTime;

            if(Value > 0.5f && Value > MaxTime)
            {
                MaxTime = Value;
                SaveItem = i;
            }
        }
        if(SaveItem != null) { CurrectGuest = SaveItem; }
        if(CurrectGuest != null) { return CurrectGuest; }

        // This pass applies the same ratio rule, but only to guests whose order has exactly one
        // entry.
        List<GuestAction> ListItem = new List<GuestAction>();

        foreach (var i in FilterGuestList) 
        {
            if(i.GuestOrder.Info.Count == 1) { ListItem.Add(i); }
        }

        if(ListItem.Count > 0)
        {
            MaxTime = 0;
            GuestAction SaveItem2 = null;

            foreach(var i in ListItem)
            {
                float Value = i.Timer / i.KeepTime;

                if (Value > 0.5f && Value > MaxTime)
                {
                    MaxTime = Value;
                    SaveItem2 = i;
                }
            }
            if(SaveItem2 != null) { CurrectGuest = SaveItem2; }
        }
        if (CurrectGuest != null) { return CurrectGuest; }

        MaxTime = 0;
        bool HaveOrderBefore = false;
        GuestAction SaveItem3 = null;

        // This pass returns the first guest in filtered order that has InterfereGuest set, if
        // there is one.
        foreach (var i in FilterGuestList)
        {
            if(i.InterfereGuest && HaveOrderBefore == false)
            {
                MaxTime = i.Timer / i.KeepTime;
                HaveOrderBefore = true;
                SaveItem3 = i;
            }
            float Value = i.Timer / i.KeepTime;

            if (Value > MaxTime && i.InterfereGuest == HaveOrderBefore)
            {
                MaxTime = Value;
                SaveItem = i;
            }
        }
        if (SaveItem3 != null) { CurrectGuest = SaveItem3; }
        if (CurrectGuest != null) { return CurrectGuest; }

        // Random.Range with int arguments excludes the upper bound, so the index is always valid
        // for a non-empty list.
        return FilterGuestList[Random.Range(0,FilterGuestList.Count)];
    }
}
