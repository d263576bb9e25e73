/*
 * Keeps one burger item's ID in step with four cooking events. Start loads the four
 * PremiseEventInfo references and binds CurrectItem to the first inventory item matching
 * CurrectItemID, exactly or, when SearchType is 1, by substring. Every 0.1 seconds
 * Cmd_BurgerStatusConfirm derives BurgerCase from the events and rewrites the item ID to the
 * matching fixed 汉堡胚 name.
 */
using System.Collections.Generic;
using UnityEngine;

public class EventUnit_AutoChange_ResetConfirm_Burger : MonoBehaviour
{
    [Tooltip("对应的仓库")]
    public EventUnit_Inventory inventory;

    [Tooltip("对应的物品ID")]
    public string CurrectItemID;
    [Tooltip("寻找对应物品的方法。0：完全一致  1：包含此内容")]
    public int SearchType;

    /// <summary>
    /// Stays null if Start finds no match, and then every status check does nothing.
    /// </summary>
    [Tooltip("对应的物品")]
    Data_Trans CurrectItem;

    [Tooltip("汉堡的当前状态")]
    public string BurgerCase;

    [Tooltip("汉堡焦了的事件")]
    public PremiseEventInfo StatusEvent_Burn;
    [Tooltip("汉堡全熟了的事件")]
    public PremiseEventInfo StatusEvent_Full;
    [Tooltip("汉堡半熟了的事件")]
    public PremiseEventInfo StatusEvent_Half;
    [Tooltip("汉堡还生的事件")]
    public PremiseEventInfo StatusEvent_Raw;

    [Tooltip("计时器，减少运算压力")]
    float Timer;



    void Start()
    {
        StatusEvent_Burn.Cmd_LoadEvent();
        StatusEvent_Full.Cmd_LoadEvent();
        StatusEvent_Half.Cmd_LoadEvent();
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
            // Timer starts at 0, so the first check runs on the first frame; between checks
            // BurgerCase keeps its last value.
            Timer = 0.1f;
            Cmd_BurgerStatusConfirm();
        }
    }

    //汉堡状态确认函数
    public void Cmd_BurgerStatusConfirm()
    {
        if (CurrectItem != null)
        {
            // Reset on each check. It stays 无 when the stack is empty or no event is in its target
            // state, and both give the raw ID.
            BurgerCase = "无";
            if (CurrectItem.Count > 0)
            {
                // Events are tested in the priority order burn, full, half, raw, each by comparing
                // Active with its PremiseEventStatus; if both the burn and full events match, for
                // example, the case is 焦.
                if (StatusEvent_Burn.PremiseEvent.Active == StatusEvent_Burn.PremiseEventStatus)
                {
                    BurgerCase = "焦";
                }
                else
                {
                    if (StatusEvent_Full.PremiseEvent.Active == StatusEvent_Full.PremiseEventStatus)
                    {
                        BurgerCase = "全熟";
                    }
                    else
                    {
                        if (StatusEvent_Half.PremiseEvent.Active == StatusEvent_Half.PremiseEventStatus)
                        {
                            BurgerCase = "半熟";
                        }
                        else
                        {
                            if (StatusEvent_Raw.PremiseEvent.Active == StatusEvent_Raw.PremiseEventStatus)
                            {
                                BurgerCase = "生";
                            }
                        }
                    }
                }
            }

            switch (BurgerCase)
            {
                case "无":
                    // Each branch writes the ID only when it differs from the current one.
                    if (CurrectItem.ID != "汉堡胚_生")
                    {
                        CurrectItem.ID = "汉堡胚_生";

                    }
                    break;
                case "生":
                    if (CurrectItem.ID != "汉堡胚_生")
                    {
                        CurrectItem.ID = "汉堡胚_生";

                    }
                    break;

                case "半熟":
                    if (CurrectItem.ID != "汉堡胚_半熟")
                    {
                        CurrectItem.ID = "汉堡胚_半熟";

                    }
                    break;


                case "全熟":
                    if (CurrectItem.ID != "汉堡胚_全熟")
                    {
                        CurrectItem.ID = "汉堡胚_全熟";

                    }
                    break;


                case "焦":
                    if (CurrectItem.ID != "汉堡胚_焦")
                    {
                        CurrectItem.ID = "汉堡胚_焦";

                    }
                    break;

            }
        }
    }
}
