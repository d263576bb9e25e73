/*
 * Once the upgrade level is above zero, fires a serialized action and a transport-out action on a
 * repeating countdown. It fires only when at least one listed premise event matches its required
 * state. Start loads the events and runs the level check shared with Cmd_RefreshLvUpInfo. Update
 * pauses while LeaveAction reports Leaving or AniAction reports FancysonInScene, and calls
 * Cmd_TryButtonDown each time the countdown runs out.
 */
using System.Collections.Generic;
using UnityEngine;

public class LvUp_AutoRecharge_WS : LvUpUnit
{
    [Header("升级项关联部分————————————————")]

    [Tooltip("对应的升级项的ID")]
    public string CurrectLvUpInfoID;
    [Tooltip("对应的升级项")][HideInInspector]
    public LvUpInfo CurrectLvUpInfo;
    [Tooltip("升级延迟，等级结算时减去这个值")]
    public int LvUpDelay;


    [Header("升级项关联部分————————————————")]

    [Tooltip("是否激活")]
    public bool Active;
    [Tooltip("对应的事件的列表")]
    public List<PremiseEventInfo> EventInfoList;
    [Tooltip("间隔周期")]
    public float HoldTime;
    [Tooltip("间隔周期计时器")]
    public float Timer;
    [Tooltip("对应的序列化事件")]
    public EventUnit_SerializationAction SerializationAction;
    [Tooltip("对应的按钮事件")]
    public EventUnit_Transport_Out OutAction;

    public Animation_SquidwardTentacles AniAction;
    public BeachMode_LeaveSquidwardTentacles LeaveAction;


    
    void Start()
    {
        // Loaded ahead of the level lookup, so PremiseEvent is ready for Cmd_TryButtonDown even
        // when the lookup fails.
        foreach (PremiseEventInfo _Info in EventInfoList)
        {
            _Info.Cmd_LoadEvent();
        }


        if (WorkShop_Manager.Instance != null)
        {
            CurrectLvUpInfo = QuestData_Calculator.Instance.Cmd_ReturnCurrectLvUpInfo(CurrectLvUpInfoID);
            if (CurrectLvUpInfo == null)
            {
                Debug.LogError("未找到升级项" + CurrectLvUpInfoID);
                return;
            }
            int NowLv = CurrectLvUpInfo.NowLv - LvUpDelay;
            if (NowLv < 0)
            {
                NowLv = 0;
            }

            if (NowLv > 0)
            {
                Active = true;
            }
        }
    }

    void Update()
    {
        //如果按章鱼哥离开了，则不进行下述的进度计时器等（节约了性能开支）
        if (LeaveAction != null && LeaveAction.Leaving == true)
        {
            return;
        }
        //如果章鱼哥正在播放范特西动画，则不进行计时
        if (AniAction != null && AniAction.FancysonInScene == true)
        {
            return;
        }


        if (Active)
        {
            // Counts down from Timer's starting value, so a starting 0 fires on the first active
            // frame. The reset to HoldTime comes before the attempt, which keeps attempts HoldTime
            // apart whether or not anything fires.
            Timer -= Time.deltaTime;
            if(Timer <= 0)
            {
                Timer = HoldTime;
                Cmd_TryButtonDown();
            }
        }
    }

    /// <summary>
    /// One matching event is enough. Each target is skipped when null, and both fire when both are
    /// set.
    /// </summary>
    public void Cmd_TryButtonDown()
    {
        bool CanUse = false;
        foreach (PremiseEventInfo _Info in EventInfoList)
        {
            if(_Info.PremiseEvent.Active == _Info.PremiseEventStatus)
            {
                CanUse = true;
                break;
            }
        }
        if(CanUse)
        {
            if(SerializationAction != null)
            {
                SerializationAction.Cmd_ButtonDown_Active();
            }
            if(OutAction != null)
            {
                OutAction.Cmd_Active();
            }
        }
    }

	//这是刷新当前的等级加成
	public override void Cmd_RefreshLvUpInfo()
    {
        if(WorkShop_Manager.Instance != null)
        {
            CurrectLvUpInfo = QuestData_Calculator.Instance.Cmd_ReturnCurrectLvUpInfo(CurrectLvUpInfoID);
            if(CurrectLvUpInfo == null)
            {
                Debug.LogError("未找到升级项" + CurrectLvUpInfoID);
                return;
            }
            int NowLv = CurrectLvUpInfo.NowLv - LvUpDelay;
            if(NowLv < 0){
                NowLv = 0;
            }

            if(NowLv > 0)
            {
                Active = true;
            }
        }
    }
}
