/*
 * Runs the level clock. It starts the day once loading is done and advances QuestTimer at a rate
 * that is halved while the slow-down event is active. Every frame it fires each TimeEvent whose
 * time has passed by raising GlobalTimeEvent, which IcePlayerDataManager consumes to spawn guests.
 * It also adds up coin income.
 */
using System.Collections.Generic;
using UnityEngine;

public class IceQuestEventManager : MonoBehaviour
{
    public static IceQuestEventManager Instance;
    [Tooltip("关卡开始")]
    [HideInInspector]
    public bool QuestStart;
    [Tooltip("关卡结束")]
    [HideInInspector]
    public bool QuestFinish;
    [Tooltip("关卡暂停")]
    public bool QuestPause;


    [Header("关卡的总时长——————————————")]
    [Tooltip("关卡时间")]
    public float QuestTime;
    [Tooltip("关卡时间计时器")]
    public float QuestTimer;
    public float SpeedRate;
    public PremiseEventInfo TimerEvent;

    [Header("客人信息列表——————————————")]
    [Tooltip("正常营业的客人的数量")]
    public int GuestCount;
    [Tooltip("同屏最多的客人数量")]
    public int MaxGuestCount;
    [Tooltip("每排最多的客人数量")]
    public int MaxLineGuestCount;
    [Tooltip("客人的等待时长")]
    public List<int> GuestWaitTime;

    [Header("关卡的事件触发频率———————————")]
    [Tooltip("时间事件的ID")]
    public string TimeEventID;
    [Tooltip("对应的公共时间事件")]
    [HideInInspector]
    public EventInfoData GlobalTimeEvent;
    [Tooltip("时间事件列表")]
    public List<TimeEvent> TimeEventList;

    [Tooltip("当前的收入")]
    public int QuestIncome_Now;
    [Tooltip("当前的勋章收入")]
    public int QuestIncome_Medal;


    void Awake()
    {
        if (Instance != null)
        {
            Destroy(this);
            return;
        }
        Instance = this;
        // The slow-down event is loaded in Awake so that PremiseEvent is ready before the first
        // Update reads it.
        TimerEvent.PremiseEventID = "减速事件";
        TimerEvent.Cmd_LoadEvent();
    }
    void Start()
    {
        QuestTimer = 0;
        // Update writes to GlobalTimeEvent every frame, so TimeEventID must resolve to an event in
        // EventCenter.
        GlobalTimeEvent = EventCenter.Instance.Cmd_ReturnCurrectEvent(TimeEventID);
    }

    void Update()
    {
        // Recomputed each frame. While the slow-down event is active the rate is 0.5, so 2 seconds
        // of real time advance QuestTimer by 1.
        SpeedRate = 1f;
        if (TimerEvent.PremiseEvent.Active)
        {
            SpeedRate -= 0.5f;
        }
        // Without a load bar manager, the level starts at once. Otherwise it waits until loading
        // finishes; QuestStart is set only while it is false, and never again once the day has ended.
        if (LoadBar_Manager.Instance != null)
        {
            if (!LoadBar_Manager.Instance.NowLoading && !QuestStart && !QuestFinish)
            {
                QuestStart = true;
            }
        }
        else
        {
            QuestStart = !QuestFinish;
        }

        if(QuestStart)
        {
            float TimeRate = 1;
            QuestTimer += TimeRate * SpeedRate * Time.deltaTime;
            if(QuestTimer >= QuestTime)
            {
                // Stops the timer once it reaches QuestTime; QuestFinish latches the end of the day.
                QuestStart = false;
                QuestFinish = true;
            }
        }
        Cmd_TimeEventConfirm();
    }

    public void Cmd_TimeEventConfirm()
    {
        // This runs even before the day starts, but with QuestTimer at 0 only events at time 0 or
        // earlier can fire. Each event fires once, because it keeps its own Active flag. When
        // several fire in one frame, EventActiver holds the type of the last one.
        foreach(TimeEvent Event in TimeEventList)
        {
            if(!Event.Active && Event.TimeValue <= QuestTimer)
            {
                //触发事件
                Event.Active = true;
                GlobalTimeEvent.Active = true;
                GlobalTimeEvent.EventActiver = Event.EventType;
                // An event may also carry a linked event, whose Active state is set to the stored
                // status.
                if (Event.CurrectEventID != null && Event.CurrectEventID != "")
                {
                    Event.CurrectEvent.Active = Event.CurrectEventStatus;
                }
                
            }

        }
    }
    /// <summary>
    /// Adds the coin value to the running income without any bounds check.
    /// </summary>
    public void Cmd_GetIncome(int CoinValue)
    {
        QuestIncome_Now += CoinValue;
    }
}
