/*
 * Finishes a timed tutorial step. It waits until SPTeachManager is showing the step chosen by
 * CurrectTeachInfoID, counts Timer down, then marks the TeachData named by TeachDataID as taught,
 * saves and activates ActiveEvent.
 */
using System.Xml.Serialization;
using UnityEngine;
using UnityEngine.UI;

//教程中顾客扣除HP的表现
public class Teach_HPDown : MonoBehaviour
{
    //触发事件
    public PremiseEventInfo EventInfo;
    //当前状态
    private bool active;
    //计时器
    public float Timer;
    //当前激活事件
    public PremiseEventInfo ActiveEvent;

    //教程管理器
    public SPTeachManager TeachManager;
    //教程状态提供id
    public int CurrectTeachInfoID;

    public SPTeachInfo CurrectTeachInfo;
    //教程数据
    public string TeachDataID;
    public TeachData CurrectTeachData;


    void Start()
    {
        this.EventInfo.Cmd_LoadEvent();
        ActiveEvent.Cmd_LoadEvent();
        // Indexes the manager's list directly, so CurrectTeachInfoID must be a valid index into
        // SPTeachInfoList, or the List indexer throws.
        CurrectTeachInfo = TeachManager.SPTeachInfoList[CurrectTeachInfoID];
        CurrectTeachData = QuestData_Calculator.Instance.AllTeachStatus.Cmd_FindTeachInfo(TeachDataID);
    }



    void Update()
    {
        //不做遍历处理，默认时序恒定
        if (!active)
        {
            // Compares references, so this matches only while the manager holds this exact list
            // entry as its current step.
            if(TeachManager.CurrectTeachInfo == CurrectTeachInfo)
            {
                active = true;
            }
        }

        if (active && Timer > 0)
        {
            Timer -= Time.deltaTime;
            // Timer is never refilled, so this completion runs once; a Timer of 0 or below from
            // the inspector skips it.
            if (Timer <= 0)
            {
                CurrectTeachData.BeenTeach = true;
                //保存存档
                QuestData_Calculator.Instance.Cmd_SaveTeachData();
                //激活结束事件
                ActiveEvent.PremiseEvent.Active = true;
            }
        }
    }
}
