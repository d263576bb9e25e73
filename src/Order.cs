/*
 * A guest's order as a list of order lines, and that list starts out empty.
 */
using System.Collections.Generic;
using UnityEngine;

/// <summary>
/// 客人的订单：由若干条订单信息组成
/// </summary>
[System.Serializable]
public class Order
{
    [Tooltip("订单信息列表")]
    public List<OrderInfo> Info = new List<OrderInfo>();
}
