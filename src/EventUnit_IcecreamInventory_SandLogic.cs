/*
 * Converts ice cream scoop data into the Data_Trans item lists, as a singleton reached through
 * Instance. Cmd_ChangeIcecremToOrder builds an OrderInfo from an IcecreamOrder and includes each
 * flavour's score. Cmd_ChangeIcecreamInventoryToBaseInventory rewrites an EventUnit_Inventory's ID
 * and items from an EventUnit_IcecreamInventory whenever that inventory changes. Both map flavour
 * codes 1 to 4 to item names and merge repeated flavours into one counted entry.
 */
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;
using UnityEngine.EventSystems;

// 砂糖獭订单逻辑
public class EventUnit_IcecreamInventory_SandLogic : MonoBehaviour
{
    public static EventUnit_IcecreamInventory_SandLogic Instance;

    private void Awake()
    {
        // A second instance removes only this component, not its GameObject, and Instance keeps
        // pointing to the first.
        if (Instance != null)
        {
            Destroy(this);
        }
        else
        {
            Instance = this;
        }
    }
    // 将冰淇淋转化为订单结构体
    public OrderInfo Cmd_ChangeIcecremToOrder(IcecreamOrder order)
    {
        OrderInfo newOrder = new OrderInfo();
        newOrder.OrderList = new List<Data_Trans>();
        // 创建空结构体
        switch (order.PackageType)
        {
            case 1:
                newOrder.OrderType = "甜筒";
                break;
            case 2:
                newOrder.OrderType = "冰淇淋盒";
                break;
        }

        // 冰淇淋的数据整理
        foreach (var Fa in order.FavorCount)
        {
            // A flavour code outside 1 to 4 keeps this first name.
            string IceName = "原味冰淇淋";

            switch (Fa)
            {
                case 1:
                    IceName = "原味冰淇淋";
                    break;
                case 2:
                    IceName = "海草冰淇淋";
                    break;
                case 3:
                    IceName = "草莓冰淇淋";
                    break;
                case 4:
                    IceName = "巧克力冰淇淋";
                    break;
            }

            // 检测订单列表是否已经存在该冰淇淋
            bool exitd = false;
            // A flavour seen again raises the existing entry's Count, so two strawberry scoops
            // give one entry with Count 2.
            foreach (var OrderIce in newOrder.OrderList)
            {
                if (OrderIce.ID == IceName)
                {
                    exitd = true;
                    OrderIce.Count++;
                    break;
                }
            }


            if (!exitd)
            {
                Data_Trans newData = new Data_Trans();

                newData.ID = IceName;
                newData.Count = 1;
                // The score is the base value plus the per-flavour extra at index flavour minus
                // one; flavour 3 reads IcecreamExtraValue[2].
                newData.Score = IceOrderCombiner.Instance.Icecream_BaseValue + IceOrderCombiner.Instance.IcecreamExtraValue[Fa - 1];
                newData.Inventory_In = new List<StoreData>();
                newData.Inventory_Out = new List<OutboundData>();
                newData.ExtraItemNeedList = new List<ExtraItemNeed>();

                newOrder.OrderList.Add(newData);
            }

        }

        // 冰淇淋附属品的数据整理
        foreach (var Item in order.IngredientsInfo)
        {
            // Ingredients with a count of 0 are left out. The rest are copied and appended without
            // merging, so the same ID can appear more than once.
            if (Item.Count>0)
            {
                Data_Trans copy = Data_Trans.Cmd_Copy(Item);
                newOrder.OrderList.Add(copy);
            }
        }

        return newOrder;
    }

    // 当冰淇淋仓库发生改变时 改变基础仓库
    public void Cmd_ChangeIcecreamInventoryToBaseInventory(EventUnit_Inventory Base, EventUnit_IcecreamInventory ice)
    {
        // An empty scoop list gives the empty ID and no items, whatever the package state.
        if (ice.IcecreamList.Count < 1)
        {
            Base.InventoryID = "空冰淇淋仓库";
            Base.ItemList = new List<Data_Trans>();

            
            return;
        }

        // 包装信息整理
        switch (ice.PackageStatus)
        {
            case 0:
                Base.InventoryID = "空冰淇淋仓库";
                break;
            case 1:
                Base.InventoryID = "甜筒";
                break;
            case 2:
                Base.InventoryID = "冰淇淋盒";
                break;

        }

        // 冰淇淋的数据整理
        Base.ItemList = new List<Data_Trans>();
        foreach (var I in ice.IcecreamList)
        {
            string IceName = "";
            switch (I.Icecreamfavor)
            {
                case 1:
                    IceName = "原味冰淇淋";
                    break;
                case 2:
                    IceName = "海草冰淇淋";
                    break;
                case 3:
                    IceName = "草莓冰淇淋";
                    break;
                case 4:
                    IceName = "巧克力冰淇淋";
                    break;
            }

            // 检测订单列表是否已经存在该冰淇淋
            if (IceName != "")
            {
                bool exitd = false;
                foreach (var OrderIce in Base.ItemList)
                {
                    if (OrderIce.ID == IceName)
                    {
                        exitd = true;
                        OrderIce.Count++;
                        break;
                    }
                }


                if (!exitd)
                {
                    Data_Trans newData = new Data_Trans();

                    newData.ID = IceName;
                    newData.Count = 1;
                    // Unlike order entries, inventory entries score only the base value, with no
                    // per-flavour extra.
                    newData.Score = IceOrderCombiner.Instance.Icecream_BaseValue;
                    newData.Inventory_In = new List<StoreData>();
                    newData.Inventory_Out = new List<OutboundData>();
                    newData.ExtraItemNeedList = new List<ExtraItemNeed>();

                    Base.ItemList.Add(newData);
                }
            }

            // 冰淇淋附属品的数据整理
            foreach (var Item in I.Ingredients)
            {
                if (Item.Count > 0)
                {
                    bool exitd = false;
                    // Ingredients are merged by ID across all scoops and their counts summed.
                    // Example: two scoops each holding 2 of one topping give one entry with Count
                    // 4.
                    foreach (var OrderIce in Base.ItemList)
                    {
                        if (OrderIce.ID == Item.ID)
                        {
                            exitd = true;
                            OrderIce.Count += Item.Count;
                            break;
                        }
                    }
                    if (!exitd)
                    {
                        Data_Trans copy = Data_Trans.Cmd_Copy_NoInOut(Item);
                        Base.ItemList.Add(copy);
                    }
                }
            }
        }
    }
}
