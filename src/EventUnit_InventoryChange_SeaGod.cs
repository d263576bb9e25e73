/*
 * Switches a counter between two inventory/shelf pairs or neither. NowStatus 0 means idle, 1
 * selects EditInventory[0] and EditShelves[0], and 2 selects index 1, so both lists need at least
 * two entries. Update compares NowStatus with NowStatus_Save and calls Cmd_InventoryConfirm only
 * when it changes; that call sets UnableUse on both inventories, toggles the two type icons and,
 * through Cmd_ConnetConfirm, points sibling components at the chosen pair. A selection returns to
 * idle once its inventory has held items and then runs empty.
 */
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;

public class EventUnit_InventoryChange_SeaGod : MonoBehaviour
{
    public List<EventUnit_Inventory> EditInventory;
    public List<ShelvesManager> EditShelves;
    public EventUnit_Inventory SelectInventory;

    /// <summary>
    /// 0 is idle; 1 or 2 is the index of the selected inventory plus one.
    /// </summary>
    [Tooltip("当前的仓库状态")] public int NowStatus;
    [Tooltip("当前仓库的存储状态")] public int NowStatus_Save;
    [Tooltip("类型显示")] public Image InfoShow_Type0;
    [Tooltip("类型显示")] public Image InfoShow_Type1;

    public PremiseEventInfo OutEvent;
    public UI_IconCountChangeShow IconCountChange;
    /// <summary>
    /// Set once the selected inventory holds any item. While it is set, emptying the inventory
    /// returns the counter to idle: store 3, take 3, and the status goes back to 0.
    /// </summary>
    public bool Reset;

    private void Start()
    {
        // The count display always follows the second inventory, whatever the status.
        IconCountChange.Inventory = EditInventory[1];
        OutEvent.Cmd_LoadEvent();
        // Both values start at 0, so Update sees no change at first; this explicit call applies
        // the idle state.
        NowStatus_Save = NowStatus = 0;
        Cmd_InventoryConfirm();
    }

    private void Update()
    {
        if(SelectInventory != null)
        {
            if (!Reset && Cmd_InventoryHaveItem()) { Reset = true; }

            if (Reset && !Cmd_InventoryHaveItem()) 
            { 
                Reset= false;
                NowStatus = 0;
            }
        }

        // An idle counter takes the kind the out event names: the inventory whose ID holds the event's activer
        // (as ShelvesManager matches them); the event is consumed.
        if (NowStatus == 0 && OutEvent.PremiseEvent.Active == OutEvent.PremiseEventStatus)
        {
            OutEvent.PremiseEvent.Active = !OutEvent.PremiseEventStatus;
            for (int i = 0; i < EditInventory.Count; i++)
            {
                // Every matching index overwrites NowStatus, so the later of two matches wins.
                // With no match the status stays 0, although the event has already been flipped.
                if (EditInventory[i].InventoryID.Contains(OutEvent.PremiseEvent.EventActiver)) { NowStatus = i + 1; }
            }
        }

        if (NowStatus_Save != NowStatus)
        {
            NowStatus_Save = NowStatus;
            Cmd_InventoryConfirm();
        }
    }

    public void Cmd_InventoryConfirm()
    {
        switch (NowStatus)
        {
            case 0:
                EditInventory[0].UnableUse = true;
                EditInventory[1].UnableUse = true;
                SelectInventory = null;
                InfoShow_Type0.enabled = false;
                InfoShow_Type1.enabled = false;
                break;
            case 1:
                EditInventory[0].UnableUse = false;
                EditInventory[1].UnableUse = true;
                SelectInventory = EditInventory[0];
                Cmd_ConnetConfirm(0);
                InfoShow_Type0.enabled=true;
                InfoShow_Type1.enabled = false;
                break;
            case 2:
                EditInventory[0].UnableUse = true;
                EditInventory[1].UnableUse = false;
                SelectInventory = EditInventory[1];
                Cmd_ConnetConfirm(1);
                InfoShow_Type0.enabled=false;
                InfoShow_Type1.enabled=true;
                break;
        }
    }

    /// <summary>
    /// True when any item in SelectInventory has a Count above 0; SelectInventory must be set.
    /// </summary>
    public bool Cmd_InventoryHaveItem()
    {
        bool CanWork = false;

        foreach(var i in SelectInventory.ItemList)
        {
            if(i.Count > 0)
            {
                CanWork = true;break;
            }
        }

        return CanWork;
    }

    /// <summary>
    /// Type is 0 or 1 and indexes both lists. This object needs UI_ItemMoveAnimation,
    /// EventUnit_SandToGuest, ButtonAction_Sp_OrderConfirm, InventoryFullConfirm_SeaGod and
    /// UI_PerfectBurger, and every EventUnit_Transport_Out on it is retargeted.
    /// </summary>
    public void Cmd_ConnetConfirm(int Type)
    {
        GetComponent<UI_ItemMoveAnimation>().CurrectInventory = EditInventory[Type];
        GetComponent<EventUnit_SandToGuest>().CurrectInventory = EditInventory[Type];
        GetComponent<EventUnit_SandToGuest>().CurrectShelve = EditShelves[Type];

        GetComponent<ButtonAction_Sp_OrderConfirm>().CurrectShelve = EditShelves[Type];

        foreach(EventUnit_Transport_Out i in GetComponents<EventUnit_Transport_Out>()) 
        { 
            i.CurrectInventory = EditInventory[Type];
        }

        GetComponent<InventoryFullConfirm_SeaGod>().CurrectInventory = EditInventory[Type];

        GetComponent<UI_PerfectBurger>().Inventory = EditInventory[Type];
    }
}
