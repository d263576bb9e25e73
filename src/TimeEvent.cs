using UnityEngine;

/// <summary>
/// 时间事件：关卡计时到达TimeValue时触发一次
/// </summary>
[System.Serializable]
public class TimeEvent
{
    [Tooltip("事件类型，写入全局时间事件的触发者")]
    public string EventType;

    [Tooltip("触发的时间点")]
    public float TimeValue;

    [Tooltip("是否已经触发")]
    public bool Active;

    [Tooltip("同时修改的事件ID，为空时不修改")]
    public string CurrectEventID;

    [Tooltip("同时修改的具体事件")]
    [HideInInspector]
    public EventInfoData CurrectEvent;

    [Tooltip("同时修改的事件被设为什么状态")]
    public bool CurrectEventStatus;
}
