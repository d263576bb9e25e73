/*
 * For the whack-a-mole tutorial key, marks the tutorial as taught and saves once every listed
 * premise event matches its required state.
 */
using System.Collections.Generic;
using System.Xml.Serialization;
using UnityEngine;
using UnityEngine.UI;

//打地鼠关教程事件
public class Teach_EventConfirm_Mole : MonoBehaviour 
{
    public List<PremiseEventInfo> CurrectEvents;

    public TeachData CurrectTeachData;

    void Start ()
    {
        CurrectTeachData = QuestData_Calculator.Instance.AllTeachStatus.Cmd_FindTeachInfo("打地鼠教程");
        foreach(var p in CurrectEvents)
        {
            p.Cmd_LoadEvent();
        }
    }
	

	void Update ()
    {
        //检测存档中是否已经判定了完成这项教学
        if (CurrectTeachData.BeenTeach)
        {
            // The rest of this Update still runs this frame; Update stops being called from the
            // next frame.
            enabled = false;
        }
        // With no events listed, Flag stays true and the tutorial completes on the first frame.
        bool Flag = true;
        foreach(var p in CurrectEvents)
        {
            if (p.PremiseEvent.Active != p.PremiseEventStatus)
            {
                Flag = false;
                break;
            }
        }
        if (Flag)
        {
            CurrectTeachData.BeenTeach = true;
            //保存存档
            QuestData_Calculator.Instance.Cmd_SaveTeachData();
        }
    }
}
