/*
 * Drives timed item transformations in the inventory on the same GameObject. Start resolves that
 * inventory, turns every event ID in AutoChangeList into EventInfoData from EventCenter, and
 * collects the object's EventUnit_Transport_Out components. Each frame, unless a transport is
 * Active or HoldMode is set, Cmd_AutoChangeLogic advances per-entry timers. Once an entry's change
 * timer fills, its target item is renamed and an event is switched. An optional punish timer then
 * runs and renames a second item, and PunishMode, PunishTime and PunishTimer expose that
 * countdown.
 */
using System.Collections.Generic;
using UnityEngine;

//自动变化的绑定脚本
public class EventUnit_AutoChange : MonoBehaviour
{


    [Header("自动变化的列表")]
    public List<AutoChangeLogic> AutoChangeList;

    [Tooltip("对应的仓库")]
    [HideInInspector]
    public EventUnit_Inventory CurrectInventory;

    [Tooltip("变化的速度倍率，默认为1")]
    public float ChangeSpeed = 1;

    [Tooltip("触发惩罚的速度倍率，默认为1")]
    public float PunishSpeed = 1;

    [Tooltip("菜品变化的速度倍率，默认为1")]
    public float ChangeSpeed_Meal = 1;

    [Tooltip("菜品触发惩罚化的速度倍率，默认为1")]
    public float PunishSpeed_Meal = 1;

    [Tooltip("所有按钮拥有的交互逻辑")]
    public EventUnit_Transport_Out[] AllButtonOutLogic;

    [Tooltip("处于挂起状态，暂不执行结算")]
    public bool HoldMode;


    void Start()
    {
        CurrectInventory = GetComponent<EventUnit_Inventory>();

        // Must run before the first Update, because Cmd_AutoChangeLogic reads the resolved
        // ChangeEvent, AfterChangeEvent and punish event references, not the ID strings.
        Cmd_AutoChangeLogic_EventConfirm();

        AllButtonOutLogic = GetComponents<EventUnit_Transport_Out>();

    }

    void Update()
    {
        bool AllTransFinish = true;
        // Timers pause without resetting while any transport on this object is Active or HoldMode
        // is set.
        foreach (EventUnit_Transport_Out List in AllButtonOutLogic)
        {
            if (List.Active == true)
            {
                AllTransFinish = false;
                break;
            }
        }

        if (HoldMode == true)
        {
            AllTransFinish = false;
        }

        if (AllTransFinish)
        {
            Cmd_AutoChangeLogic();
        }
    }

    //把字符串转化为事件参数
    public void Cmd_AutoChangeLogic_EventConfirm()
    {
        foreach (AutoChangeLogic List in AutoChangeList)
        {
            List.ChangeEvent = EventCenter.Instance.Cmd_ReturnCurrectEvent(List.ChangeEventID);
            List.AfterChangeEvent = EventCenter.Instance.Cmd_ReturnCurrectEvent(List.AfterChangeEventID);

            foreach (PunishEventInfo InfoList in List.PunishEventList)
            {
                InfoList.PunishEvent = EventCenter.Instance.Cmd_ReturnCurrectEvent(InfoList.PunishEventID);
                InfoList.CompareEvent = EventCenter.Instance.Cmd_ReturnCurrectEvent(InfoList.CompareEventID);
            }

        }
    }

    [Tooltip("处于处罚状态")]
    public bool PunishMode;
    [Tooltip("处罚时间")]
    public float PunishTime;
    [Tooltip("处罚计时器")]
    public float PunishTimer;

    //自动变化的逻辑
    public void Cmd_AutoChangeLogic()
    {
        // Cleared on every pass and set again by any entry currently in its punish window; with
        // several such entries, PunishTime and PunishTimer come from the last one in list order.
        PunishMode = false;
        foreach (AutoChangeLogic List in AutoChangeList)
        {
            Data_Trans ChangeableItem = CurrectInventory.Cmd_SearchCurrectItem(List.TargetItemName, 0);
            Data_Trans PunishableItem = CurrectInventory.Cmd_SearchCurrectItem(List.PunishItemName, 0);



            // While the premise event is inactive, both timers go back to zero in the else branch,
            // so the entry starts over once the event turns on again.
            if (List.ChangeEvent.Active)
            {
                if (ChangeableItem != null)
                {
                    //变化计时器生效
                    if (List.ChangeTimer < List.ChangeTime)
                    {
                        // The timer advances only while below ChangeTime, so the rename and event
                        // switch below happen once per cycle. For example, ChangeTime 5 with
                        // ChangeSpeed 2 and ChangeSpeed_Meal 1 fills in 2.5 seconds. With
                        // ChangeTime 0 this branch never runs, yet the punish window opens at
                        // once.
                        List.ChangeTimer += ChangeSpeed * ChangeSpeed_Meal * Time.deltaTime;

                        //计时器结束
                        if (List.ChangeTimer >= List.ChangeTime)
                        {
                            //变更物品
                            ChangeableItem.ID = List.ChangeItemName;
                            //变更事件状态
                            List.AfterChangeEvent.Active = List.AfterChangeEventStatus;
                            // Listeners are notified after both the item ID and the follow-up
                            // event have been updated.
                            EventCenter.Instance.ChangeEvent.Invoke();
                        }

                    }


                }
                //惩罚计时器生效
                if (List.HavePunish)
                {
                    if (PunishableItem != null)
                    {
                        // The punish countdown starts only after the change timer has filled, that
                        // is, after the target item has been transformed.
                        if (List.ChangeTimer >= List.ChangeTime)
                        {
                            if (List.PunishChangeTimer < List.PunishChangeTime)
                            {
                                // Like the change timer, it stops at PunishChangeTime, so the
                                // punish rename and event writes happen once per cycle.
                                List.PunishChangeTimer += PunishSpeed * PunishSpeed_Meal * Time.deltaTime;

                                //计时器结束
                                if (List.PunishChangeTimer >= List.PunishChangeTime)
                                {
                                    //变更物品
                                    PunishableItem.ID = List.ChangePunishItemName;
                                    //变更事件
                                    foreach (PunishEventInfo InfoList in List.PunishEventList)
                                    {
                                        // Each punish event is set to one of two fixed values,
                                        // chosen by the compare event's state at the moment the
                                        // punish timer fills.
                                        if (InfoList.CompareEvent.Active)
                                        {
                                            InfoList.PunishEvent.Active = InfoList.ifCompareEventIsTrue;
                                        }
                                        else
                                        {
                                            InfoList.PunishEvent.Active = InfoList.ifCompareEventIsFalse;
                                        }
                                    }

                                }
                            }


                            // Remains set on later passes even after the punish timer has filled,
                            // as long as the punish item is still present.
                            PunishMode = true;
                            PunishTime = List.PunishChangeTime;
                            PunishTimer = List.PunishChangeTimer;

                        }


                    }
                }


            }
            else
            {
                List.ChangeTimer = 0;
                List.PunishChangeTimer = 0;
            }
        }
    }
}

//自动变化逻辑内容
[System.Serializable]
public class AutoChangeLogic
{
    [Tooltip("自动执行事件的ID")]
    public string ID;


    [Header("变更物品的执行前提——————————————")]
    [Tooltip("变更物品的执行前提，事件管理器中的事件ID")]
    public string ChangeEventID;

    /// <summary>
    /// Filled from ChangeEventID by Cmd_AutoChangeLogic_EventConfirm and read every frame by
    /// Cmd_AutoChangeLogic.
    /// </summary>
    [Tooltip("对应的变更物品的执行前提事件")]
    [HideInInspector]
    public EventInfoData ChangeEvent;


    [Header("仓库内的（）物品在读条后变更为（）——————")]
    [Tooltip("要变化的物品的名称")]
    public string TargetItemName;
    [Tooltip("变化成的物品的名称，格式为XX_YY。\n XX为要变化的物品的名称，YY为变化成的状态")]
    public string ChangeItemName;


    [Header("触发事件的状态变更——————————————")]
    [Tooltip("变更后改变事件管理器中此事件的开关状态")]
    public string AfterChangeEventID;
    [Tooltip("变更后改变事件管理器中此事件的开关状态为True/false\n勾选为true，不勾选为false")]
    public bool AfterChangeEventStatus;
    [Tooltip("对应的变更后改变事件")]
    [HideInInspector]
    public EventInfoData AfterChangeEvent;


    [Header("变更为此物品的读条时间————————————")]
    [Tooltip("变更为此物品的读条时间")]
    public float ChangeTime;
    /// <summary>
    /// Serialized running value that counts up to ChangeTime and is reset to 0 only while
    /// ChangeEvent is inactive.
    /// </summary>
    [Tooltip("读条时间计时器")]
    public float ChangeTimer;


    [Header("惩罚系统，限制时间结束后物品被动变化—————")]
    [Tooltip("有惩罚系统")]
    public bool HavePunish;
    [Tooltip("惩罚前的物品名称")]
    public string PunishItemName;
    [Tooltip("变化成的惩罚物品的名称，格式为XX_YY。\n XX为惩罚前的物品的名称，YY为变化成的状态")]
    public string ChangePunishItemName;
    [Tooltip("变更为惩罚物品的读条时间")]
    public float PunishChangeTime;
    /// <summary>
    /// Counts up to PunishChangeTime once ChangeTimer has filled, and is reset together with
    /// ChangeTimer.
    /// </summary>
    [Tooltip("惩罚时间计时器")]
    public float PunishChangeTimer;

    [Header("触发惩罚事件的状态变更——————————————")]
    [Tooltip("触发惩罚变更后，改变事件管理器中下述事件的开关状态")]
    public List<PunishEventInfo> PunishEventList;

}

/// <summary>
/// One event write performed when an entry's punish timer fills: PunishEvent is set to
/// ifCompareEventIsTrue or ifCompareEventIsFalse, depending on CompareEvent.Active.
/// </summary>
[System.Serializable]
public class PunishEventInfo
{
    [Tooltip("触发惩罚变更后，改变事件管理器中此事件的开关状态")]
    public string PunishEventID;
    [Tooltip("对应的变更后改变事件")]
    [HideInInspector]
    public EventInfoData PunishEvent;


    [Tooltip("触发惩罚变更后，用于比对的事件的ID")]
    public string CompareEventID;
    [Tooltip("对应的变更后改变事件")]
    [HideInInspector]
    public EventInfoData CompareEvent;


    [Tooltip("如果比对的事件为true，将要改变的事件的开关状态变为True/false\n勾选为true，不勾选为false")]
    public bool ifCompareEventIsTrue;
    [Tooltip("如果比对的事件为true，将要改变的事件的开关状态变为True/false\n勾选为true，不勾选为false")]
    public bool ifCompareEventIsFalse;
}
