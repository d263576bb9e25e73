/*
 * One order line: the meal type, the required items, a completion flag, the score and extra value,
 * and whether the sea god added it. Cmd_Copy builds a separate line whose item list is new and is
 * filled through Data_Trans.Cmd_Copy_NoInOut.
 */
using System.Collections.Generic;
using UnityEngine;

/// <summary>
/// 一条订单信息：点的餐品类型和它的内容
/// </summary>
[System.Serializable]
public class OrderInfo
{
    [Tooltip("点菜类型，对应仓库ID中“_”前的部分（汉堡、饮料、薯条、洋葱圈、沙拉），“随机”表示任意餐品")]
    public string OrderType;
    [Tooltip("订单内容，ID中带“必要”的物品数量需要和交付的餐品一致")]
    public List<Data_Trans> OrderList = new List<Data_Trans>();
    [Tooltip("这条订单是否已经完成")]
    public bool Get;
    [Tooltip("完成时得到的分数")]
    public float Score;
    [Tooltip("订单的额外价值")]
    public float ExtraValue;
    [Tooltip("海神追加的订单")]
    public bool SeaGod;

    /// <summary>
    /// 复制出新订单信息的方法，订单内容的物品只复制数值部分
    /// </summary>
    /// <param name="Original">原始订单信息</param>
    public static OrderInfo Cmd_Copy(OrderInfo Original)
    {
        OrderInfo NewCopy = new OrderInfo();
        NewCopy.OrderType = Original.OrderType;
        NewCopy.Get = Original.Get;
        NewCopy.Score = Original.Score;
        NewCopy.ExtraValue = Original.ExtraValue;
        NewCopy.SeaGod = Original.SeaGod;
        // A new list is built so that adding or removing items on the copy leaves the original's
        // list unchanged.
        NewCopy.OrderList = new List<Data_Trans>();
        foreach (Data_Trans i in Original.OrderList)
        {
            NewCopy.OrderList.Add(Data_Trans.Cmd_Copy_NoInOut(i));
        }
        return NewCopy;
    }
}
