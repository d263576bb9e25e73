/*
 * Applies a rule table to event states: when a premise event is in a given state, the listed
 * events are forced to their set states. A single instance resolves the rules' IDs through
 * EventCenter in Start and listens to ChangeEvent. Each notification restarts an EventCount-frame
 * countdown, after which one pass applies the rules. If anything changed, the pass invokes
 * ChangeEvent again, which re-arms the countdown, so chained rules settle over later passes.
 */
using System.Collections.Generic;
using UnityEngine;

[System.Serializable]
public class InEventInfo
{
    [Header("先决条件————————————————")]
    [Tooltip("触发此事件的先决条件事件ID")]
    public string PremiseEventID;
    [Tooltip("对应的具体先决条件事件")]
    public EventInfoData PremiseEvent;
    [Tooltip("先决条件事件处于什么状态时执行影响")]
    public bool PremiseEventStatus;
    [Header("影响条件————————————————")]
    [Tooltip("影响列表。先决条件处于特定状态时，对哪些条件造成影响")]
    public List<ActiveEventInfo> ActiveEventList;
}

public class EventUnit_Transport_In : MonoBehaviour
{
    [Tooltip("所有纳事件的列表")]
    public List<InEventInfo> EventList;

    [Tooltip("所有纳事件的列表")]
    public List<InEventInfo> EventList_BackUp;


    public static EventUnit_Transport_In Instance;
    /// <summary>
    /// Update calls to wait after a change notice; repeated notices restart the wait rather than
    /// queue passes.
    /// </summary>
    public int EventCount = 2;
    public int EventCounter;
    private void Awake()
    {
        if (Instance != null)
        {
            // Destroys only this component, not its GameObject.
            Destroy(this);
        }
        else
        {
            Instance = this;
        }
    }
    void Start()
    {
        Cmd_EventInfoConfirm();
        EventCenter.Instance.ChangeEvent.AddListener(Cmd_EventActiveConfirmActive);
    }

    public void Cmd_EventInfoConfirm()
    {
        foreach (InEventInfo i in EventList)
        {
            i.PremiseEvent = EventCenter.Instance.Cmd_ReturnCurrectEvent(i.PremiseEventID);
            foreach(ActiveEventInfo j in i.ActiveEventList)
            {
                j.ActiveEvent = EventCenter.Instance.Cmd_ReturnCurrectEvent(j.ActiveEventID);
            }
        }
    }

    void Update()
    {
        // With EventCount 2, the pass runs on the second Update after the notice.
        if (EventCounter > 0)
        {
            EventCounter -= 1;
            if (EventCounter <= 0)
            {
                Cmd_EventActiveConfirm();
            }
        }
    }

    public void Cmd_EventActiveConfirmActive()
    {
        EventCounter = EventCount;
    }

    public void Cmd_EventActiveConfirm()
    {
        bool HaveEventChange = false;
        foreach (InEventInfo i in EventList)
        {
            // Works in list order, so a rule that sets a premise used by a later rule in the list
            // takes effect in the same pass; for an earlier rule it waits for the next pass.
            if (i.PremiseEvent.Active == i.PremiseEventStatus)
            {
                foreach(ActiveEventInfo j in i.ActiveEventList)
                {
                    if (j.ActiveEvent.Active != j.ActiveEventStatus)
                    {
                        j.ActiveEvent.Active = j.ActiveEventStatus;
                        HaveEventChange = true;
                    }
                }
            }
        }
        if (HaveEventChange)
        {
            EventCenter.Instance.ChangeEvent.Invoke();
        }
    }
}
