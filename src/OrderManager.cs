/*
 * A singleton that builds guest orders from random copies of the template lines in OrderInfoList.
 * Every builder that picks templates goes through Cmd_PickOrderInfo, which filters by type and,
 * when asked, by whether some usable inventory in GlobalInventory produces that type. It then
 * copies one template at random and clears the copy's progress fields. A filter that leaves
 * nothing yields null, and the order builders skip that line, so an order can be shorter than
 * requested or even empty.
 */
using System.Collections.Generic;
using UnityEngine;

/// <summary>
/// 订单管理器：从订单模板中抽取场景里有对应操作台的餐品，组合成客人的订单
/// </summary>
public class OrderManager : MonoBehaviour
{
    [Tooltip("单例化订单管理器")]
    public static OrderManager Instance;

    [Header("订单模板——————————————")]
    [Tooltip("可以点的订单模板，每种餐品一条或多条")]
    public List<OrderInfo> OrderInfoList;

    void Awake()
    {
        if (Instance != null)
        {
            // A second instance removes only its own component and leaves the first instance in
            // place.
            Destroy(this);
            return;
        }
        Instance = this;
    }

    /// <summary>
    /// 场景里能做出这种餐品：有仓库ID以该类型开头且可以使用的仓库。“随机”任何餐品都能满足。
    /// </summary>
    bool Cmd_AbleServe(string OrderType)
    {
        if (OrderType == "随机")
        {
            return true;
        }
        foreach (EventUnit_Inventory i in GlobalInventory.Instance.InventoryList)
        {
            // The type is the part of InventoryID before the first underscore, so an ID such as
            // 汉堡_1 serves 汉堡, while an ID without an underscore is compared whole.
            if (!i.UnableUse && i.InventoryID.Split("_")[0] == OrderType)
            {
                return true;
            }
        }
        return false;
    }

    /// <summary>
    /// 从指定类型（为空时不限类型）的模板中随机抽取一份副本；没有可用模板时返回null
    /// </summary>
    OrderInfo Cmd_PickOrderInfo(string OrderType, bool NeedServe)
    {
        List<OrderInfo> AbleList = new List<OrderInfo>();
        foreach (OrderInfo i in OrderInfoList)
        {
            // An empty OrderType means any type, and in that case 随机 templates are candidates as
            // well.
            if (OrderType != "" && i.OrderType != OrderType)
            {
                continue;
            }
            if (NeedServe && !Cmd_AbleServe(i.OrderType))
            {
                continue;
            }
            AbleList.Add(i);
        }
        if (AbleList.Count <= 0)
        {
            return null;
        }
        // Random.Range with int bounds excludes the upper bound, so every index from 0 to Count-1
        // can be picked. The copy is then reset, so a template that is marked done or carries a
        // score never starts a new order in that state.
        OrderInfo NewInfo = OrderInfo.Cmd_Copy(AbleList[Random.Range(0, AbleList.Count)]);
        NewInfo.Get = false;
        NewInfo.Score = 0;
        NewInfo.SeaGod = false;
        return NewInfo;
    }

    /// <summary>
    /// 随机订单：客人的难度就是订单的条数，隐藏客（-1）点一份
    /// </summary>
    /// <param name="GuestHard">客人难度</param>
    public Order Cmd_RandomOrder(int GuestHard)
    {
        int OrderCount = GuestHard;
        // A hidden guest (-1) or a difficulty of 0 still gets one line, while a difficulty of 3
        // asks for three lines.
        if (OrderCount < 1)
        {
            OrderCount = 1;
        }
        Order NewOrder = new Order();
        for (int i = 0; i < OrderCount; i++)
        {
            OrderInfo Info = Cmd_PickOrderInfo("", true);
            if (Info != null)
            {
                NewOrder.Info.Add(Info);
            }
        }
        return NewOrder;
    }

    /// <summary>
    /// 全随机订单：每一条都是“随机”，交付任何餐品都可以
    /// </summary>
    /// <param name="OrderCount">订单条数</param>
    public Order Cmd_TotalRandomOrder(int OrderCount)
    {
        Order NewOrder = new Order();
        for (int i = 0; i < OrderCount; i++)
        {
            // These lines have an empty item list and zero score, and only their type 随机 is set.
            OrderInfo Info = new OrderInfo();
            Info.OrderType = "随机";
            NewOrder.Info.Add(Info);
        }
        return NewOrder;
    }

    /// <summary>
    /// 汉堡订单：全部是汉堡
    /// </summary>
    /// <param name="OrderCount">订单条数</param>
    public Order Cmd_BurgerOrder(int OrderCount)
    {
        Order NewOrder = new Order();
        for (int i = 0; i < OrderCount; i++)
        {
            OrderInfo Info = Cmd_PickOrderInfo("汉堡", false);
            if (Info != null)
            {
                NewOrder.Info.Add(Info);
            }
        }
        return NewOrder;
    }

    /// <summary>
    /// 把订单中未完成的非汉堡部分换成汉堡，已完成的部分保留
    /// </summary>
    /// <param name="Original">原订单</param>
    public Order Cmd_ChangeAllBurgerOrder(Order Original)
    {
        Order NewOrder = new Order();
        foreach (OrderInfo i in Original.Info)
        {
            // Lines that are already delivered, and lines whose type contains 汉堡, are kept as the
            // same objects rather than copied. If no burger template exists, each unfinished
            // non-burger line is dropped.
            if (i.Get || i.OrderType.Contains("汉堡"))
            {
                NewOrder.Info.Add(i);
                continue;
            }
            OrderInfo Burger = Cmd_PickOrderInfo("汉堡", false);
            if (Burger != null)
            {
                NewOrder.Info.Add(Burger);
            }
        }
        return NewOrder;
    }

    /// <summary>
    /// 随机一条场景里能做出的订单信息，没有时返回null
    /// </summary>
    public OrderInfo Cmd_GetRandomOrderInfo()
    {
        return Cmd_PickOrderInfo("", true);
    }

    /// <summary>
    /// 一条沙拉订单
    /// </summary>
    public OrderInfo Cmd_GetSaladOrder()
    {
        return Cmd_PickOrderInfo("沙拉", false);
    }

    /// <summary>
    /// 一条饮料订单
    /// </summary>
    public OrderInfo Cmd_DrinkOrder()
    {
        return Cmd_PickOrderInfo("饮料", false);
    }
}
