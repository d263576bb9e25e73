/*
 * Lights Icon only while each listed premise event's Active flag equals its wanted
 * PremiseEventStatus, checked again every frame. Premise events are looked up by ID once in Start.
 * If teach data is found for a non-empty teachDataID and is marked BeenTeach, the component
 * disables itself, so Icon stays hidden.
 */
using System.Collections.Generic;
using UnityEngine;

public class UI_ChangeSide : MonoBehaviour
{
    public List<PremiseEventInfo> ActiveEvents;
    public GameObject Icon;

    TeachData teachData;
    public string teachDataID;

    // Start is called before the first frame update
    void Start()
    {
        Icon.SetActive(false);
        foreach (var item in ActiveEvents)
        {
            // Update reads the resolved PremiseEvent every frame, so this lookup must run before
            // the first Update.
            item.PremiseEvent = EventCenter.Instance.Cmd_ReturnCurrectEvent(item.PremiseEventID);
        }
        if (teachDataID != "")
        {
            teachData = QuestData_Calculator.Instance.AllTeachStatus.Cmd_FindTeachInfo(teachDataID);
        }
        if (teachDataID != "")
        {
            if (teachData != null)
            {
                if (teachData.BeenTeach == true)
                {
                    // Icon was hidden at the top of Start, and with Update no longer running it
                    // stays hidden.
                    this.enabled = false;
                }
            }
        }
    }

    // Update is called once per frame
    void Update()
    {
        bool Active = true;
        // With an empty ActiveEvents list nothing clears Active, so the Icon shows.
        foreach (var item in ActiveEvents)
        {
            if (item.PremiseEvent.Active != item.PremiseEventStatus)
            {
                Active = false;
                break;
            }
        }
        if (Active == true)
        {
            Icon.SetActive(true);
        }
        else
        {
            Icon.SetActive(false);
        }
    }
}
