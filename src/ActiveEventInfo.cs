/*
 * Serializable record of an event ID and the Active state a trigger gives that event.
 */
using UnityEngine;

/// <summary>
/// 触发事件信息：把对应事件设为指定状态
/// </summary>
[System.Serializable]
public class ActiveEventInfo
{
    [Tooltip("触发的事件ID")]
    public string ActiveEventID;

    [Tooltip("对应的具体触发事件")]
    [HideInInspector]
    public EventInfoData ActiveEvent;

    [Tooltip("触发后事件被设为什么状态")]
    public bool ActiveEventStatus;
}
