/*
 * On a countdown, presses a serialization action and activates an output button whenever any
 * listed event matches its expected state. Start resolves each entry's PremiseEvent through
 * EventCenter only when the upgrade level minus LvUpDelay is above zero. Update counts Timer down
 * unless LeaveAction is leaving or AniAction reports FancysonInScene. Each time Timer reaches
 * zero, it calls Cmd_TryButtonDown.
 */
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;

//用于自动切换烤台投饵的脚本
public class LvUp_AutoRecharge : MonoBehaviour
{
    [Header("升级项关联部分————————————————")]
    [Tooltip("对应的升级项的ID")] public string CurrectLvUpInfoID; //对应的升级项的ID
    [Tooltip("对应的升级项")] [HideInInspector] public LvUpInfo CurrectLvUpInfo; //对应的升级项
    [Tooltip("升级延迟，等级结算时减去这个值")] public int LvUpDelay;

    [Header("升级项关联部分————————————————")]
    [Tooltip("是否激活")] public bool Active; //对应的事件是否激活
    [Tooltip("对应的事件的列表")] public List<PremiseEventInfo> EventInfoList;
    [Tooltip("间隔周期")] public float HoldTime;
    [Tooltip("间隔周期计时器")] public float Timer;

    [Tooltip("对应的序列化事件")] public EventUnit_SerializationAction SerializationAction;
    [Tooltip("对应的按钮事件")] public EventUnit_Transport_Out OutAction;

    public Animation_SquidwardTentacles AniAction;
    public BeachMode_LeaveSquidwardTentacles LeaveAction;

    // Start is called before the first frame update
    void Start()
    {
        if (QuestData_Calculator.Instance != null)
        {
            CurrectLvUpInfo = QuestData_Calculator.Instance.Cmd_ReturnCurrectLvUpInfo(CurrectLvUpInfoID);
            if (CurrectLvUpInfo == null)
            {
                Debug.LogError("未找到升级项" + CurrectLvUpInfoID);
                return;
            }

            //带入延迟
            int value = CurrectLvUpInfo.NowLv - LvUpDelay;
            if (value < 0)
            {
                value = 0;
            }

            if (value > 0)
            {
                Active = true;

                // PremiseEvent is resolved only here, and Cmd_TryButtonDown runs only when Active
                // is true, so the lookup always happens before use.
                foreach (var each in EventInfoList)
                {
                    each.PremiseEvent = EventCenter.Instance.Cmd_ReturnCurrectEvent(each.PremiseEventID);
                }
            }
        }
    }

    // Update is called once per frame
    void Update()
    {
        if (LeaveAction != null)
        {
            if (LeaveAction.Leaving)
            {
                return;
            }
        }

        if (AniAction != null)
        {
            if (AniAction.FancysonInScene)
            {
                return;
            }
        }

        if (Active)
        {
            // Counts down from its serialized value, so a starting value of zero or less fires on
            // the first active frame. After that it fires every HoldTime seconds; for example, 5
            // gives one press every 5 seconds.
            Timer = Timer - Time.deltaTime;
            if (Timer <= 0)
            {
                Timer = HoldTime;
                Cmd_TryButtonDown();
            }
        }
    }

    /// <summary>
    /// 尝试按下按钮
    /// </summary>
    public void Cmd_TryButtonDown()
    {
        bool Able = false;
        //看看是否允许执行
        foreach (var each in EventInfoList)
        {
            // One matching entry is enough; with an empty list neither target is triggered.
            if (each.PremiseEvent.Active == each.PremiseEventStatus)
            {
                Able = true;
                break;
            }
        }

        if (Able)
        {
            if (SerializationAction != null)
            {
                // Both targets are optional and fire independently of each other.
                SerializationAction.Cmd_ButtonDown_Active();
            }

            if (OutAction != null)
            {
                OutAction.Cmd_Active();
            }
        }
    }
}
