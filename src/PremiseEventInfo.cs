/*
 * Pairs an event ID with the Active state it must have; PremiseEvent is filled by Cmd_LoadEvent,
 * which leaves it unchanged while EventCenter has no instance, or by callers assigning it
 * directly.
 */
using UnityEngine;
using UnityEngine.UI;

/// <summary>
/// 先决条件事件信息
/// </summary>
[System.Serializable]
public class PremiseEventInfo
{
    [Tooltip("触发此事件的先决条件事件ID")]
    public string PremiseEventID;
    [Tooltip("对应的具体先决条件事件")]
    [HideInInspector]
    public EventInfoData PremiseEvent;
    [Tooltip("先决条件事件处于什么状态时才能执行")]
    public bool PremiseEventStatus;
    /// <summary>
    /// 获取对应的先决事件
    /// </summary>
    public void Cmd_LoadEvent()
    {
        if (EventCenter.Instance != null)
        {
            PremiseEvent = EventCenter.Instance.Cmd_ReturnCurrectEvent(PremiseEventID);
        }
    }
}
