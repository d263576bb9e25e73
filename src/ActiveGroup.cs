/*
 * Serializable record of which group member already handled an event ID.
 */
using UnityEngine;

/// <summary>
/// 仓库组内已经处理过某个事件的成员记录，本轮结算中组内其他成员跳过这个事件
/// </summary>
[System.Serializable]
public class ActiveGroup
{
    [Tooltip("已处理的事件ID")]
    public string EventID;

    [Tooltip("处理这个事件的仓库ID")]
    public string GroupID;
}
