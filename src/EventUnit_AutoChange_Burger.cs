/*
 * Combines the timed item change and punish logic of EventUnit_AutoChange with a dedicated state
 * machine for a single burger item. Start binds the inventory on this GameObject, looks up
 * CurrectItem by CurrectItem_ID, resolves event references and collects the transport components.
 * Update runs Cmd_AutoChangeLogic whenever no transport is Active, and there is no hold flag.
 * Cmd_BurgerEventLogic steps BurgerStatus through string states using ChangeTimer, ChangeTime,
 * ChangeTimeList and two TriggerEvent entries. PunishMode is shared: Cmd_AutoChangeLogic clears it
 * on every call, and Cmd_BurgerEventLogic sets it.
 */
using System.Collections.Generic;
using UnityEngine;

//自动变化的绑定脚本
public class EventUnit_AutoChange_Burger : MonoBehaviour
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


    void Start()
    {
        CurrectInventory = GetComponent<EventUnit_Inventory>();
        // Resolved once here; Cmd_BurgerEventLogic reads CurrectItem.Count directly, so it relies
        // on this lookup having found the item.
        CurrectItem = CurrectInventory.Cmd_SearchCurrectItem(CurrectItem_ID, 0);

        Cmd_AutoChangeLogic_EventConfirm();

        AllButtonOutLogic = GetComponents<EventUnit_Transport_Out>();
    }

    void Update()
    {
        bool AllTransFinish = true;
        foreach (EventUnit_Transport_Out List in AllButtonOutLogic)
        {
            if (List.Active == true)
            {
                AllTransFinish = false;
                break;
            }
        }

        // Update drives only Cmd_AutoChangeLogic; the burger state machine runs through its own
        // public method.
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

    //报废的特殊汉堡的专属的逻辑
    public void Cmd_BurgerEventLogic()
    {
        // An empty stack resets the burger to raw once; the ID and status guard keeps this from
        // repeating every frame.
        if (CurrectItem.Count == 0)
        {
            if (CurrectItem.ID != "汉堡胚_生" || BurgerStatus != "空")
            {
                CurrectItem.ID = "汉堡胚_生";
                BurgerStatus = "空";

                ChangeTimer = 0;
                PunishMode = false;
            }
        }
        else
        {
            // States advance 空, 生, 半熟, 翻面, 熟, 焦, and 半熟 can also go straight to 焦. 焦 has no case
            // here, so it stays until the stack empties. TriggerEvent needs at least two entries
            // and ChangeTimeList at least one.
            switch (BurgerStatus)
            {
                case "空":
                    // ChangeTime is assigned only here, so every later timed state reuses
                    // ChangeTimeList[0].
                    ChangeTime = ChangeTimeList[0];
                    BurgerStatus = "生";
                    TriggerEvent[0].PremiseEvent.Active = true;
                    break;

                case "生":
                    if (ChangeTimer < ChangeTime)
                    {
                        ChangeTimer += ChangeSpeed * ChangeSpeed_Meal * Time.deltaTime;
                    }
                    if (ChangeTimer >= ChangeTime)
                    {
                        // Half-cooked is reached after one full ChangeTime, and TriggerEvent[1] is
                        // switched on so the flip can be signalled.
                        PunishMode = true;
                        ChangeTimer = 0;
                        TriggerEvent[1].PremiseEvent.Active = true;
                        BurgerStatus = "半熟";
                    }
                    break;

                case "半熟":
                    if (ChangeTimer < ChangeTime)
                    {
                        ChangeTimer += ChangeSpeed * ChangeSpeed_Meal * Time.deltaTime;
                    }
                    if (ChangeTimer >= ChangeTime)
                    {
                        ChangeTimer = 0;
                        BurgerStatus = "焦";
                    }


                    // Checked after the timer, so if the flip condition holds in the same call
                    // that the timer fills, 翻面 overrides 焦. If TriggerEvent[1].PremiseEventStatus
                    // is true, the Active = true written on leaving 生 already satisfies this on
                    // the first 半熟 call.
                    if (TriggerEvent[1].PremiseEvent.Active == TriggerEvent[1].PremiseEventStatus)
                    {
                        TriggerEvent[0].PremiseEvent.Active = false;
                        // Writing the opposite of PremiseEventStatus re-arms the trigger so it
                        // does not match again immediately.
                        TriggerEvent[1].PremiseEvent.Active = !TriggerEvent[1].PremiseEventStatus;
                        // The timer is preloaded to ChangeTimeList[0], not 0. While ChangeTime
                        // still equals that value, 翻面 moves to 熟 with the timer at 0 on the next
                        // call, and 熟 then counts a full ChangeTime before 焦.
                        ChangeTimer = ChangeTimeList[0];
                        BurgerStatus = "翻面";
                    }

                    break;


                case "翻面":
                    if (ChangeTimer < ChangeTime)
                    {
                        ChangeTimer += ChangeSpeed * ChangeSpeed_Meal * Time.deltaTime;
                    }
                    if (ChangeTimer >= ChangeTime)
                    {
                        ChangeTimer = 0;
                        BurgerStatus = "熟";
                    }
                    break;


                case "熟":
                    if (ChangeTimer < ChangeTime)
                    {
                        ChangeTimer += ChangeSpeed * ChangeSpeed_Meal * Time.deltaTime;
                    }
                    if (ChangeTimer >= ChangeTime)
                    {
                        ChangeTimer = 0;
                        BurgerStatus = "焦";
                    }
                    break;
            }
        }
    }
    //事件确定函数
    public void Cmd_EventConfirm()
    {
        // Every case body is empty, so the call has no effect for any status.
        switch (BurgerStatus)
        {
            case "空":

                break;

            case "生":

                break;

            case "半熟":

                break;

            case "翻面":

                break;


            case "熟":

                break;


            case "焦":

                break;

        }
    }

    [Tooltip("处于处罚状态")]
    public bool PunishMode;
    [Tooltip("处罚时间")]
    public float PunishTime;
    [Tooltip("处罚计时器")]
    public float PunishTimer;


    public bool TestMode;
    [Tooltip("对应物品的ID")]
    public string CurrectItem_ID;
    [Tooltip("用于判断的对应的物品")]
    public Data_Trans CurrectItem;

    /// <summary>
    /// While the stack is non-empty, holds one of the states written by Cmd_BurgerEventLogic; an
    /// empty stack always forces it back to 空.
    /// </summary>
    [Tooltip("当前汉堡胚的状态")]
    public string BurgerStatus;
    [Tooltip("变化时间的列表")]
    public List<float> ChangeTimeList;
    [Tooltip("变化的计时器")]
    public float ChangeTimer;
    [Tooltip("变化的时间")]
    public float ChangeTime;
    /// <summary>
    /// Index 0 is switched on when cooking starts and off at the flip; index 1 is switched on at
    /// half-cooked and serves as the flip trigger.
    /// </summary>
    [Tooltip("触发变化的事件")]
    public List<PremiseEventInfo> TriggerEvent;

    //自动变化的逻辑
    public void Cmd_AutoChangeLogic()
    {
        // Same per-entry change and punish timers as EventUnit_AutoChange.Cmd_AutoChangeLogic,
        // using this component's speed multipliers.
        PunishMode = false;
        foreach (AutoChangeLogic List in AutoChangeList)
        {
            Data_Trans ChangeableItem = CurrectInventory.Cmd_SearchCurrectItem(List.TargetItemName, 0);
            Data_Trans PunishableItem = CurrectInventory.Cmd_SearchCurrectItem(List.PunishItemName, 0);



            if (List.ChangeEvent.Active)
            {
                if (ChangeableItem != null)
                {
                    //变化计时器生效
                    if (List.ChangeTimer < List.ChangeTime)
                    {
                        List.ChangeTimer += ChangeSpeed * ChangeSpeed_Meal * Time.deltaTime;

                        //计时器结束
                        if (List.ChangeTimer >= List.ChangeTime)
                        {
                            //变更物品
                            ChangeableItem.ID = List.ChangeItemName;
                            //变更事件状态
                            List.AfterChangeEvent.Active = List.AfterChangeEventStatus;
                            EventCenter.Instance.ChangeEvent.Invoke();
                        }

                    }


                }
                //惩罚计时器生效
                if (List.HavePunish)
                {
                    if (PunishableItem != null)
                    {
                        if (List.ChangeTimer >= List.ChangeTime)
                        {
                            if (List.PunishChangeTimer < List.PunishChangeTime)
                            {
                                List.PunishChangeTimer += PunishSpeed * PunishSpeed_Meal * Time.deltaTime;

                                //计时器结束
                                if (List.PunishChangeTimer >= List.PunishChangeTime)
                                {
                                    //变更物品
                                    PunishableItem.ID = List.ChangePunishItemName;
                                    //变更事件
                                    foreach (PunishEventInfo InfoList in List.PunishEventList)
                                    {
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
