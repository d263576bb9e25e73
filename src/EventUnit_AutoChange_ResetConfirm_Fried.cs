/*
 * Applies the pattern of EventUnit_AutoChange_ResetConfirm_Burger to a fried item with three
 * cooking events. Start loads the burn, full and raw events and binds CurrectItem by exact match
 * on CurrectItemID, or by substring when SearchType is 1. Every 0.1 seconds
 * Cmd_BurgerStatusConfirm picks FriedCase and rewrites the item ID to the matching 薯条 name.
 */
using System.Collections.Generic;
using UnityEngine;

public class EventUnit_AutoChange_ResetConfirm_Fried : MonoBehaviour
{
    [Tooltip("对应的仓库")]
    public EventUnit_Inventory inventory;

    [Tooltip("对应的物品ID")]
    public string CurrectItemID;
    [Tooltip("寻找对应物品的方法。0：完全一致  1：包含此内容")]
    public int SearchType;

    /// <summary>
    /// Null when no item matched in Start; the status check then does nothing.
    /// </summary>
    [Tooltip("对应的物品")]
    Data_Trans CurrectItem;

    [Tooltip("汉堡的当前状态")]
    public string FriedCase;

    [Tooltip("汉堡焦了的事件")]
    public PremiseEventInfo StatusEvent_Burn;
    [Tooltip("汉堡全熟了的事件")]
    public PremiseEventInfo StatusEvent_Full;
    [Tooltip("汉堡还生的事件")]
    public PremiseEventInfo StatusEvent_Raw;

    [Tooltip("计时器，减少运算压力")]
    float Timer;



    void Start()
    {
        StatusEvent_Burn.Cmd_LoadEvent();
        StatusEvent_Full.Cmd_LoadEvent();
        StatusEvent_Raw.Cmd_LoadEvent();

        if (SearchType != 1)
        {
            foreach (Data_Trans List in inventory.ItemList)
            {
                if (List.ID == CurrectItemID)
                {
                    CurrectItem = List;
                    break;
                }
            }
        }
        else
        {
            foreach (Data_Trans List in inventory.ItemList)
            {
                if (List.ID.Contains(CurrectItemID))
                {
                    CurrectItem = List;
                    break;
                }
            }
        }
    }

    void Update()
    {
        Timer -= Time.deltaTime;
        if (Timer <= 0)
        {
            // Timer starts at 0, so the first check runs on the first frame and then every 0.1
            // seconds.
            Timer = 0.1f;
            Cmd_BurgerStatusConfirm();
        }
    }

    //汉堡状态确认函数
    public void Cmd_BurgerStatusConfirm()
    {
        if (CurrectItem != null)
        {
            // Stays 无 for an empty stack or when none of the events is in its target state, and
            // both map to the raw ID.
            FriedCase = "无";
            if (CurrectItem.Count > 0)
            {
                // Priority is burn, then full, then raw; there is no half-cooked state, so a full
                // match gives 熟.
                if (StatusEvent_Burn.PremiseEvent.Active == StatusEvent_Burn.PremiseEventStatus)
                {
                    FriedCase = "焦";
                }
                else
                {
                    if (StatusEvent_Full.PremiseEvent.Active == StatusEvent_Full.PremiseEventStatus)
                    {
                        FriedCase = "熟";
                    }
                    else
                    {
                        if (StatusEvent_Raw.PremiseEvent.Active == StatusEvent_Raw.PremiseEventStatus)
                        {
                            FriedCase = "生";
                        }
                    }
                }
            }

            switch (FriedCase)
            {
                case "无":
                    // Each branch writes the ID only when it differs from the current one.
                    if (CurrectItem.ID != "薯条_生")
                    {
                        CurrectItem.ID = "薯条_生";

                    }
                    break;

                case "生":
                    if (CurrectItem.ID != "薯条_生")
                    {
                        CurrectItem.ID = "薯条_生";

                    }
                    break;

                case "熟":
                    if (CurrectItem.ID != "薯条_熟")
                    {
                        CurrectItem.ID = "薯条_熟";

                    }
                    break;


                case "焦":
                    if (CurrectItem.ID != "薯条_焦")
                    {
                        CurrectItem.ID = "薯条_焦";

                    }
                    break;

            }
        }
    }
}
