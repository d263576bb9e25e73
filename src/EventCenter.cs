/*
 * Lookup is a linear scan of EventList, so with duplicate IDs in the list the first match wins; an
 * unknown ID, null included, creates and stores a new event.
 */
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.Events;

/// <summary>
/// 关卡事件中心：按事件ID保存唯一的事件信息，所有脚本询问同一个ID时拿到同一个对象。
/// </summary>
public class EventCenter : MonoBehaviour
{
    /// <summary>
    /// Named only in `using EventType = EventCenter.EventType;` aliases, never used.
    /// </summary>
    public enum EventType
    {
    }

    [Tooltip("单例化事件中心")]
    public static EventCenter Instance;

    [Tooltip("关卡内所有事件的列表")]
    public List<EventInfoData> EventList = new List<EventInfoData>();

    [Tooltip("库存或事件发生变化后触发的广播")]
    public UnityEvent ChangeEvent = new UnityEvent();

    private void Awake()
    {
        // Instance points at the last EventCenter to wake.
        Instance = this;
    }

    /// <summary>
    /// 返回对应ID的事件。第一次询问时创建并存入列表，之后都返回同一个对象。
    /// </summary>
    public EventInfoData Cmd_ReturnCurrectEvent(string ID)
    {
        foreach (EventInfoData i in EventList)
        {
            if (i.EventID == ID)
            {
                return i;
            }
        }

        // A new event starts inactive, not closed, with count 0.
        EventInfoData NewEvent = new EventInfoData();
        NewEvent.EventID = ID;
        EventList.Add(NewEvent);
        return NewEvent;
    }
}
