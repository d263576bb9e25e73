using System.Collections.Generic;
using UnityEngine;

/// <summary>
/// Sea God scene shelves: the ShelvesManager rules plus a cap on the dishes all shelves hold
/// together (TotalShelveCount, raised by the shelf upgrade). A full set of shelves takes nothing
/// more.
/// </summary>
public class ShelvesManager_SeaGod : ShelvesManager
{
    [Header("货架总容量————————————")]
    [Tooltip("所有货架合计可存放的数量")]
    public int TotalShelveCount;

    public override void Cmd_AddToShelvesEvent()
    {
        if (InEvent.Active && Cmd_TotalCount() >= TotalShelveCount)
        {
            // The event is consumed even when nothing was shelved, as in the base rule.
            InEvent.Active = false;
            return;
        }
        base.Cmd_AddToShelvesEvent();
    }

    public override void Cmd_AddToShelvesEvent(EventUnit_Inventory CurrectInventory)
    {
        if (Cmd_TotalCount() >= TotalShelveCount)
        {
            return;
        }
        base.Cmd_AddToShelvesEvent(CurrectInventory);
    }

    /// <summary>
    /// Dishes on all shelves, counted as icon children of every Icon_Grid.
    /// </summary>
    public int Cmd_TotalCount()
    {
        int Count = 0;
        foreach (ShelveData sid in ShelveList)
        {
            Count += sid.Icon_Grid.transform.childCount;
        }
        return Count;
    }
}
