/*
 * Runs the tutorial prompts tied to the current level. Awake takes the level number from the
 * selected quest data, and Start enables the manager only if some TeachInfo names that level,
 * resolving those entries' events from EventCenter. Update then works as a two-state loop:
 * Cmd_EventConfirm starts the first pending entry whose ConfirmType test passes, and
 * Cmd_TeachEventConfirm finishes it once its CompareType test passes and hides the box. When no
 * pending entry for the level is left, TeachActive turns off and the checks stop. Nothing here
 * reads or writes save data, so BeenActived reflects only inspector values and this session's
 * completions.
 */
using System.Collections.Generic;
using System.Xml.Serialization;
using UnityEngine;
using UnityEngine.UI;
using System;

//新手教程管理器
public class TeachManager : MonoBehaviour
{
    //当前的关卡ID
    public int NowQuestID;
    [Tooltip("触发教程")] public bool TeachActive;
    [Tooltip("正在教学")] public bool NowTeaching;
    [Tooltip("教程列表")] public List<TeachInfo> TeachInfoList;
    [Tooltip("当前执行到的教程步骤")] public TeachInfo CurrectTeachInfo;

    [Tooltip("教程显示组件")]public GameObject TeachUnit;
    [Tooltip("教程显示组件的坐标信息")]public RectTransform TeachUnitTrans;
    [Tooltip("教程文本")]public Text TeachWord;

    public AudioSource TeachAudio;

    private void Awake()
    {
        // Hidden in Awake so the box is off before the first frame; Cmd_EventConfirm shows it when
        // a step starts.
        TeachUnit.SetActive(false);
        NowQuestID = QuestData_Calculator.Instance.SelectQuestData.TrueQuestNum;
    }

    void Start()
    {
        //先探查关卡是否要触发教程模式
        foreach(var a in TeachInfoList)
        {
            // One entry for this level is enough to enable the manager. If TeachActive was left
            // true in the inspector and no entry matches, the first Cmd_EventConfirm turns it off.
            if(a.TriggerQuest == NowQuestID)
            {
                TeachActive = true;
                break;
            }
        }

        //遍历事件
        if (TeachActive)
        {
            foreach (var x in TeachInfoList)
            {
                // Only this level's entries get their events resolved; Cmd_EventConfirm applies
                // the same TriggerQuest filter before reading them.
                if(x.TriggerQuest == NowQuestID)
                {
                    //加载教学事件
                    foreach (var p in x.CurrectEvent)
                    {
                        p.PremiseEvent = EventCenter.Instance.Cmd_ReturnCurrectEvent(p.PremiseEventID);
                    }
                    //加载完成前提事件
                    foreach (var h in x.CompareEvent)
                    {
                        h.PremiseEvent = EventCenter.Instance.Cmd_ReturnCurrectEvent(h.PremiseEventID);
                    }
                }
            }
        }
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
        //判断是否应该继续
        bool Flag = true;
        //遍历教程列表，进行列表中教程事件激活条件的确认，满足后可激活教程
        foreach (var x in TeachInfoList)
        {
            if(x.TriggerQuest == NowQuestID && !x.BeenActived)
            {
                // Any pending entry for this level clears Flag, even if its condition is not yet
                // met, so the manager keeps polling until every such entry is done.
                Flag = false;
                bool Logic = false;
                // ConfirmType picks the start test: 0 means any CurrectEvent matches, 1 means all
                // match, and 2 means every other entry in the list is done. Any other value leaves
                // Logic false, and the entry never starts.
                switch (x.ConfirmType)
                {
                    //任一满足
                    case (0):
                        Logic = false;
                        foreach (var e in x.CurrectEvent)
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
                        // An empty CurrectEvent list passes type 1 immediately but never passes
                        // type 0.
                        Logic = true;
                        foreach (var e in x.CurrectEvent)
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
                    //完成所有教程
                    case (2):
                        Logic = true;
                        // Scans all of TeachInfoList, including entries with a different
                        // TriggerQuest. For example, with three entries for one level where the
                        // third is type 2, the third starts only after the first two are
                        // BeenActived.
                        foreach (var e in TeachInfoList)
                        {
                            if (e != x)
                            {
                                if (e.BeenActived) continue;
                                Logic = false;
                                break;
                            }
                        }
                        break;
                }
                if (Logic)
                {
                    CurrectTeachInfo = x;
                    TeachUnit.SetActive(true);
                    TeachUnitTrans.anchoredPosition = CurrectTeachInfo.ActivePos;
                    TeachUnitTrans.sizeDelta = CurrectTeachInfo.TextSize;
                    TeachWord.text = CurrectTeachInfo.WordInfo;
                    TeachAudio.Stop();
                    if (CurrectTeachInfo.CurrectAudio != null)
                    {
                        TeachAudio.PlayOneShot(CurrectTeachInfo.CurrectAudio);
                    }
                    NowTeaching = true;
                    // Only one step starts per call; Flag is already false, so TeachActive stays
                    // on while the step runs.
                    break;
                }
            }
        }
        if(Flag)
        {
            // Reached only when no entry for this level is pending, which ends all tutorial checks
            // for this manager.
            TeachActive = false;
        }
    }

    //教程中的完成判定
    public void Cmd_TeachEventConfirm()
    {
        bool Logic = false;
        // Applies the same tests as the start check, but to CompareEvent with CompareType; type 2
        // again requires every other entry in the list to be BeenActived.
        switch(CurrectTeachInfo.CompareType)
        {
            //任一满足
            case (0):
                Logic = false;
                foreach(var e in CurrectTeachInfo.CompareEvent)
                {
                    if(e.PremiseEvent.Active == e.PremiseEventStatus)
                    {
                        Logic = true;
                        break;
                    }
                }
                break;
            //全部满足
            case (1):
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
            //完成所有教程
            case (2):
                Logic = true;
                foreach (var x in TeachInfoList)
                {
                    if (x != CurrectTeachInfo)
                    {
                        if (x.BeenActived) continue;
                        Logic = false;
                        break;
                    }
                }
                break;
        }
        if (Logic)
        {
            // Marking BeenActived makes the next Cmd_EventConfirm skip this entry and move on to
            // the next pending one in list order.
            CurrectTeachInfo.BeenActived = true;
            NowTeaching = false;
            TeachUnit.SetActive(false);
        }
    }
}
/// <summary>
/// One level-bound tutorial step: TriggerQuest selects the level, CurrectEvent with ConfirmType
/// decides when it starts, and CompareEvent with CompareType decides when it ends.
/// </summary>
[Serializable]
public class TeachInfo
{
    [Tooltip("触发此事件的关卡")]public int TriggerQuest;
    [Tooltip("对应的事件")]public List<PremiseEventInfo> CurrectEvent;
    [Tooltip("确认方式。0：任意一个满足   1：全部满足  2:完成所有教程")] public int ConfirmType;
    [Tooltip("执行的文本内容")] [TextArea] public string WordInfo;
    [Tooltip("对应的语音")] public AudioClip CurrectAudio;
    [Tooltip("对应的坐标")] public Vector2 ActivePos;
    [Tooltip("对应的尺寸")] public Vector2 TextSize;
    /// <summary>
    /// Read as the completion conditions by Cmd_TeachEventConfirm.
    /// </summary>
    [Tooltip("响应什么事件开始")] public List<PremiseEventInfo> CompareEvent;
    [Tooltip("确认方式。0：任意一个满足   1：全部满足  2:完成所有教程")] public int CompareType;
    [Tooltip("完成触发")] public bool BeenActived;
}
