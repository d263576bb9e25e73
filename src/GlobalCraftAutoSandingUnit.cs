/*
 * When the single AutoSandingEvent is in its required state, Cmd_AutoSandEvent calls
 * Cmd_AutoSanding on each unit in AutoSandingUnitList and then sets that event's Close flag; Start
 * must first resolve the event from EventCenter.
 */
using UnityEngine;
using System.Collections.Generic;

public class GlobalCraftAutoSandingUnit : MonoBehaviour
{
    [Tooltip("自动发货模块列表")]
    public List<Eventunit_CraftAutoSanding> AutoSandingUnitList;
    [Tooltip("自动发货事件")]
    public PremiseEventInfo AutoSandingEvent;
    void Start()
    {
        AutoSandingEvent.PremiseEvent = EventCenter.Instance.Cmd_ReturnCurrectEvent(AutoSandingEvent.PremiseEventID);
    }

    void Update()
    {

    }

    /// <summary>
    /// 进行自动提交
    /// </summary>
    public void Cmd_AutoSandEvent()
    {
        if (AutoSandingEvent.PremiseEvent.Active == AutoSandingEvent.PremiseEventStatus)
        {
            foreach (var i in AutoSandingUnitList)
            {
                i.Cmd_AutoSanding();
            }
            AutoSandingEvent.PremiseEvent.Close = true;
        }
    }
}
