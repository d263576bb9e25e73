/*
 * Delivers an item when SendEvent reaches its required state. Start resolves both event IDs
 * through EventCenter. Update, when SendEvent matches and is not closed, runs Cmd_SandItemToGuest
 * once, closes the event and invokes EventCenter's ChangeEvent. Delivery tries the shelf first and
 * otherwise chooses a guest with EventUnit_FindGuest and compares its order with the inventory. A
 * success can raise ActiveEvent and report to SeaGod_OrderQuest.
 */
using System.Collections.Generic;
using UnityEngine;

public class EventUnit_SandToGuest : MonoBehaviour
{
    public EventUnit_Inventory CurrectInventory;
    public PremiseEventInfo SendEvent;

    [Tooltip("会触发的事件")] public PremiseEventInfo ActiveEvent;
    [Tooltip("对应的仓库")]public ShelvesManager CurrectShelve;

    /// <summary>
    /// Name passed to the shelf and reported to SeaGod_OrderQuest after a shelf delivery.
    /// </summary>
    public string ItemName;

    private void Start()
    {
        // An empty ID leaves the event reference unresolved; Update and Cmd_SandItemToGuest test
        // the ID before using the event.
        if(SendEvent.PremiseEventID != "")
        {
            SendEvent.PremiseEvent = EventCenter.Instance.Cmd_ReturnCurrectEvent(SendEvent.PremiseEventID);
        }

        if(ActiveEvent.PremiseEventID != "")
        {
            ActiveEvent.PremiseEvent = EventCenter.Instance.Cmd_ReturnCurrectEvent(ActiveEvent.PremiseEventID);
        }
    }

    private void Update()
    {
        if(SendEvent.PremiseEventID != "" && SendEvent.PremiseEvent.Active == SendEvent.PremiseEventStatus)
        {
            // Closing the event straight after sending keeps an Active flag that still matches
            // from sending again on the next frame.
            if (!SendEvent.PremiseEvent.Close)
            {
                Cmd_SandItemToGuest();
                SendEvent.PremiseEvent.Close = true;

                EventCenter.Instance.ChangeEvent.Invoke();
            }
        }
    }

    public void Cmd_SandItemToGuest()
    {
        // Inventories whose ID contains this substring use the shelf's own send method and return,
        // skipping the guest fallback.
        if (CurrectInventory.InventoryID.Contains("_货架"))
        {
            CurrectShelve.Cmd_SandItemToGuest_Self(ItemName);
            return;
        }

        bool Result = false;

        if(CurrectShelve != null)
        {
            // Without a shelf, Result stays false and the guest path runs.
            Result = CurrectShelve.Cmd_SandItemToGuest(ItemName);
        }

        if(Result && SeaGod_OrderQuest.Instance != null)
        {
            SeaGod_OrderQuest.Instance.Cmd_OrderGiveInfo(ItemName);
        }

        if (!Result)
        {
            // An inventory with UnableUse set gives nothing to guests.
            if(CurrectInventory.UnableUse) { return; }
            GuestAction Point = EventUnit_FindGuest.Cmd_FindCurrectGuest(CurrectInventory);

            if (Point != null)
            {
                // Cmd_CompareOrderInventory decides the hand-over. Only a true result raises
                // ActiveEvent and reports the inventory's ID, not ItemName, to the order quest.
                Result = Point.Cmd_CompareOrderInventory(CurrectInventory);

                if (Result)
                {
                    if(ActiveEvent.PremiseEventID != "") { ActiveEvent.PremiseEvent.Active = ActiveEvent.PremiseEventStatus; }

                    if (SeaGod_OrderQuest.Instance != null)
                    {
                        SeaGod_OrderQuest.Instance.Cmd_OrderGiveInfo(CurrectInventory.InventoryID);
                    }
                }
            }
        }
    }

    /// <summary>
    /// Uses the same filter and three-pass choice as EventUnit_FindGuest.Cmd_FindCurrectGuest, with
    /// CurrectInventory as the inventory, except that guest list entries are not null-checked
    /// before GetComponent.
    /// </summary>
    public GuestAction Cmd_FindCurrectGuest()
    {
        GuestAction CurrectGuest = null;

        List<GuestAction> FilterGuestList = new List<GuestAction>();

        foreach (GameObject i in PlayerDataManager.Instance.GuestList)
        {
            if (i.GetComponent<GuestAction>() != null)
            {
                GuestAction CurrectItem = i.GetComponent<GuestAction>();

                if (CurrectItem.TopLineActive && CurrectItem.GuestPhase == 1)
                {
                    foreach (var j in CurrectItem.GuestOrder.Info)
                    {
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

        if (FilterGuestList.Count <= 0) { return null; }

        float MaxTime = 0;
        GuestAction SaveItem = null;

        foreach (var i in FilterGuestList)
        {
            float Value = i.Timer / i.KeepTime;

            if (Value > 0.5f && Value > MaxTime)
            {
                MaxTime = Value;
                SaveItem = i;
            }
        }
        if (SaveItem != null) { CurrectGuest = SaveItem; }
        if (CurrectGuest != null) { return CurrectGuest; }

        List<GuestAction> ListItem = new List<GuestAction>();

        foreach (var i in FilterGuestList)
        {
            if (i.GuestOrder.Info.Count == 1) { ListItem.Add(i); }
        }

        if (ListItem.Count > 0)
        {
            MaxTime = 0;
            GuestAction SaveItem2 = null;

            foreach (var i in ListItem)
            {
                float Value = i.Timer / i.KeepTime;

                if (Value > 0.5f && Value > MaxTime)
                {
                    MaxTime = Value;
                    SaveItem2 = i;
                }
            }
            if (SaveItem2 != null) { CurrectGuest = SaveItem2; }
        }
        if (CurrectGuest != null) { return CurrectGuest; }

        MaxTime = 0;
        bool HaveOrderBefore = false;
        GuestAction SaveItem3 = null;

        foreach (var i in FilterGuestList)
        {
            if (i.InterfereGuest && HaveOrderBefore == false)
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

        return FilterGuestList[Random.Range(0, FilterGuestList.Count)];
    }
}
