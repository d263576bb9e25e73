/*
 * Serializable state of one event: its ID, whether it is active or consumed, its count and who
 * triggered it.
 */
using UnityEngine;

/// <summary>
/// 事件信息
/// </summary>
[System.Serializable]
public class EventInfoData
{
    [Tooltip("事件ID")]
    public string EventID;

    [Tooltip("事件是否激活")]
    public bool Active;

    [Tooltip("事件已被消耗。下一次库存结算时事件会被关闭")]
    public bool Close;

    [Tooltip("事件的计数（等级）")]
    public int EventCount;

    [Tooltip("触发这个事件的对象ID")]
    public string EventActiver;
}
