/*
 * Runs a list of tutorial prompts. Start links each SPTeachInfo's premise events from EventCenter
 * and marks the entries that the save already records as taught. Update then alternates between
 * two checks. While idle, Cmd_EventConfirm shows the text, position, size and voice of the first
 * pending entry whose start event is in its required state. While teaching, Cmd_TeachEventConfirm
 * waits for the entry's CompareEvent set to pass and then hides the box. Completion only sets
 * BeenActived in memory; the saved TeachData is read here but never written.
 */
using System.Collections.Generic;
using System.Xml.Serialization;
using UnityEngine;
using UnityEngine.UI;
using System;

//沙滩版的教学管理器
public class SPTeachManager : MonoBehaviour
{
    [Tooltip("触发教程")] public bool TeachActive;
    [Tooltip("正在教学")] public bool NowTeaching;
    [Tooltip("教程列表")] public List<SPTeachInfo> SPTeachInfoList;
    [Tooltip("当前执行到的教程步骤")] public SPTeachInfo CurrectTeachInfo;

    [Tooltip("教程显示组件")]public GameObject TeachUnit;
    [Tooltip("教程显示组件的坐标信息")]public RectTransform TeachUnitTrans;
    [Tooltip("教程文本")]public Text TeachWord;

    public AudioSource TeachAudio;

    private void Awake()
    {

    }

    void Start()
    {
        //遍历事件
        foreach (var x in SPTeachInfoList)
        {
            //一次加载正在执行的教程只需加载一次
            if (!x.BeenActived)
            {
                //加载门口前提事件
                x.CurrectEvent.PremiseEvent = EventCenter.Instance.Cmd_ReturnCurrectEvent(x.CurrectEvent.PremiseEventID);
                //加载完成前提事件
                foreach (var p in x.CompareEvent)
                {
                    // Only entries not already marked in the inspector get their events resolved;
                    // the skipped ones are never read, because Cmd_EventConfirm tests BeenActived
                    // before touching PremiseEvent.
                    p.PremiseEvent = EventCenter.Instance.Cmd_ReturnCurrectEvent(p.PremiseEventID);
                }
            }
        }

        TeachActive = false;
        //是否触发教程
            foreach (var e in SPTeachInfoList)
            {
                //加载教程存档
                e.CurrectTeachData = QuestData_Calculator.Instance.AllTeachStatus.Cmd_FindTeachInfo(e.TeachID);
                //如果存档判定已经完成，将本地信息标记
                if (e.CurrectTeachData.BeenTeach)
                {
                    // An entry completed in the save is treated like one finished this session, so
                    // it is skipped when picking the next prompt.
                    e.BeenActived = true;
                }
                if (!e.BeenActived)
                {
                    // TeachActive ends up true if at least one entry is still pending; nothing in
                    // this class sets it back to false.
                    TeachActive = true;
                }
            }

        TeachUnit.SetActive(false);
    }



    void Update()
    {
        //是否触发教程
        if(TeachActive)
        {
            //检测是否进入教程状态
            if(!NowTeaching)
            {
                Cmd_EventConfirm();
            }
            //在教程中的前提事件激活判定循环
            else
            {
                Cmd_TeachEventConfirm();
            }
        }
    }


    //教程事件激活判定
    public void Cmd_EventConfirm()
    {
        //遍历教程列表，进行列表中教程事件激活条件的确认，满足后可激活教程
        foreach (var x in SPTeachInfoList)
        {
            // List order decides priority: of several ready entries only the first starts, and the
            // break leaves the rest for later frames.
            if(!x.BeenActived && x.CurrectEvent.PremiseEvent.Active == x.CurrectEvent.PremiseEventStatus)
            {
                CurrectTeachInfo = x;
                TeachUnit.SetActive(true);
                TeachUnitTrans.anchoredPosition = CurrectTeachInfo.ActivePos;
                TeachUnitTrans.sizeDelta = CurrectTeachInfo.TextSize;
                TeachWord.text = CurrectTeachInfo.WordInfo;
                // Stopping first cuts off a clip still playing from the previous step; a step
                // without a clip stays silent.
                TeachAudio.Stop();
                if (CurrectTeachInfo.CurrectAudio != null)
                {
                    TeachAudio.PlayOneShot(CurrectTeachInfo.CurrectAudio);
                }
                NowTeaching = true;
                break;
            }
        }
    }

    //教程中的完成判定
    public void Cmd_TeachEventConfirm()
    {
        bool Logic = false;
        // CompareType 0 passes when any event matches and 1 when all do. With two events where
        // only one matches, 0 completes the step and 1 keeps it open. Any other value leaves Logic
        // false, so the step never completes here.
        switch (CurrectTeachInfo.CompareType)
        {
            //任一满足
            case (0):
                Logic = false;
                foreach (var e in CurrectTeachInfo.CompareEvent)
                {
                    if (e.PremiseEvent.Active == e.PremiseEventStatus)
                    {
                        Logic = true;
                        break;
                    }
                }
                break;
            //全部满足
            case (1):
                // Starting at true means an empty CompareEvent list completes type 1 at once,
                // while type 0 with an empty list never completes.
                Logic = true;
                foreach (var e in CurrectTeachInfo.CompareEvent)
                {
                    if (e.PremiseEvent.Active == e.PremiseEventStatus)
                    {
                    }
                    else
                    {
                        Logic = false;
                        break;
                    }
                }
                break;
        }
        if (Logic)
        {
            CurrectTeachInfo.BeenActived = true;
            NowTeaching = false;
            TeachUnit.SetActive(false);
        }
    }
}

/// <summary>
/// Inspector data for one SPTeachManager step: the start condition, what to show, and the
/// CompareEvent set that ends it.
/// </summary>
[Serializable]
public class SPTeachInfo
{
    [Tooltip("此教学的ID")]public string TeachID;
    [Tooltip("对应的教学状态数据")] public TeachData CurrectTeachData;
    [Tooltip("对应的前提事件")] public PremiseEventInfo CurrectEvent;
    [Tooltip("执行的文本内容")][TextArea] public string WordInfo;
    [Tooltip("对应的语音")] public AudioClip CurrectAudio;
    [Tooltip("对应的坐标")] public Vector2 ActivePos;
    [Tooltip("对应的尺寸")] public Vector2 TextSize;
    /// <summary>
    /// Read as the completion conditions by Cmd_TeachEventConfirm.
    /// </summary>
    [Tooltip("响应什么事件开始")] public List<PremiseEventInfo> CompareEvent;
    /// <summary>
    /// SPTeachManager evaluates only 0 and 1.
    /// </summary>
    [Tooltip("确认方式。0：任意一个满足   1：全部满足  2:完成所有教程")] public int CompareType;
    [Tooltip("完成触发")] public bool BeenActived;
}
