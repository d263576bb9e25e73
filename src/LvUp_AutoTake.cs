/*
 * Keeps AutoTakeActive in step with a premise event that Start loads, and while it is on, calls
 * the burger shelf's Cmd_SandItemToCurrectGuest for the assigned guest every 0.5 seconds. Start
 * disables the component when QuestEventManager has no instance, so Update only runs after the
 * event is loaded and the shelf is found. Each tick sends at most one item: the first order entry
 * that matches either string and has Get false decides which string is passed.
 */
using System;
using UnityEngine;
using UnityEngine.UI;
using Spine.Unity;


public class LvUp_AutoTake : MonoBehaviour
{
    [Header("输出按钮关联部分—————————————————")]
    [Tooltip("对应的角色交互")]
    public GuestAction CurrectAction;
    [Tooltip("进入自助模式")]
    public bool AutoTakeActive;
    [Tooltip("对应的按钮")]
    public ShelvesManager BurgerShelve;
    public bool BeenTake;
    [Tooltip("自助取餐事件")]
    public PremiseEventInfo AutoTakeEvent;


    public float HoldTimer;


    void Start()
    {
        //框架搭建不完整时，取消所有效果。
        if (QuestEventManager.Instance == null)
        {
            this.enabled = false;
            return;
        }

        AutoTakeEvent.PremiseEventID = "自助取餐";
        AutoTakeEvent.Cmd_LoadEvent();

        BurgerShelve = GameObject.Find("汉堡_货架").GetComponent<ShelvesManager>();

        HoldTimer = 0.5f;
    }



    //只判断单元自身的内容。触发关系在管理总表脚本里检测
    void Update()
    {
        //事件开
        if (AutoTakeEvent.PremiseEvent.Active && AutoTakeActive == false)
            AutoTakeActive = true;


        //激活参数下，检测对应客人是否合规
        if (AutoTakeActive && CurrectAction.GuestPhase == 1 && CurrectAction.TopLineActive)
        {
            HoldTimer -= Time.deltaTime;
            if (HoldTimer <= 0)
            {
                //在对应的客人满足的情况下，将当前物品转给顾客
                foreach (OrderInfo Order in CurrectAction.GuestOrder.Info)
                {
                    if (Order.OrderType.Contains("汉堡") && Order.Get == false)
                    {
                        BurgerShelve.Cmd_SandItemToCurrectGuest("汉堡", CurrectAction);
                        break;
                    }
                    if (Order.OrderType.Contains("沙拉") && Order.Get == false)
                    {
                        BurgerShelve.Cmd_SandItemToCurrectGuest("沙拉", CurrectAction);
                        break;
                    }
                }
                // The countdown only runs while the guest qualifies. After it fires, it resets to
                // 0.5 whether or not any item was sent, so sends are spaced at least 0.5 seconds
                // apart.
                HoldTimer = 0.5f;
            }
        }


        //事件关
        if (AutoTakeEvent.PremiseEvent.Active == false && AutoTakeActive)
            AutoTakeActive = false;
    }
}
