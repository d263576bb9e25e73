/*
 * Gives this guest a scripted routine. On entering phase 0 it builds a queue of "技能"/"待机" steps
 * sized from BaseKeepTime. Each Spine completion while the guest waits at the front line in phase
 * 1 plays the next step. A "技能" step draws one random order and adds it to this guest and to
 * front-line phase-1 neighbours in adjacent StayPoint slots. Update also shifts ExtraRate by 0.05
 * per order gained or lost and keeps a plus-mark icon on top. The whole script disables itself
 * when no QuestEventManager exists.
 */
using System.Collections.Generic;
using UnityEngine;


public class GuestAction_Mayor : MonoBehaviour
{
    [Tooltip("对应的角色脚本")]
    public GuestAction CurrectAction;

    public GuestAction_Spine_Mayor CurrectSpine;

    [Tooltip("是否触发")]
    public bool Active;

    [Tooltip("确认周期")]
    public float ConfirmTime = 5f;

    public float Timer;

    public bool FiretFrame;

    public GameObject PlusMark_Prefab;

    public List<string> ActionList;

    public int OrderCount;

    public GameObject PlusMark_Unit;

    public float Rate;


    // Start is called before the first frame update
    void Start()
    {
        if (QuestEventManager.Instance == null)
        {
            enabled = false;
            return;
        }
        
        // The order list is cleared so that OrderCount, which starts at 0, matches it before
        // ExtraRate tracking begins.
        CurrectAction.GuestOrder.Info.Clear();
        Active = false;

        CurrectSpine.CurrectSpine.AnimationState.Complete += (a) =>
        {
            // 结束时回调
            Cmd_ChangeHoldingAnimation();
        };

        OrderCount = 0;
    }

    // Update is called once per frame
    void Update()
    {
        // 技能激活
        if (!FiretFrame && CurrectAction.GuestPhase == 0)
        {
            FiretFrame = true;
            // The int cast truncates. For example, BaseKeepTime 10 gives 10 / 2.133 ≈ 4.69,
            // truncated to 4 and doubled to 8 queued steps.
            int ActionCount = (int)(CurrectAction.BaseKeepTime / 2.133f) * 2;
            Cmd_CreatActionList(ActionCount);

            if (PlusMark_Unit == null)
            {
                PlusMark_Unit = Instantiate(PlusMark_Prefab, CurrectAction.GetComponentInChildren<GuestAction_UI_Order>().Icon_Grid.transform);
            }
        }
        else
        {
            // OrderCount moves at most one step per frame toward the real order count, and each
            // step adds or removes 0.05 of ExtraRate. For example, three new orders raise it by
            // 0.15 over three frames. This only runs on frames where the first-entry branch is
            // skipped.
            if(OrderCount > CurrectAction.GuestOrder.Info.Count)
            {
                OrderCount--;
                CurrectAction.ExtraRate -= 0.05f;
            }
            if(OrderCount < CurrectAction.GuestOrder.Info.Count)
            {
                OrderCount++;
                CurrectAction.ExtraRate += 0.05f;
            }
        }

        // 技能相关的取消
        if (FiretFrame && CurrectAction.GuestPhase == 2)
        {
            // Clearing FiretFrame in phase 2 lets a later phase 0 rebuild the queue. The plus mark
            // is reused, because it is only created when missing.
            FiretFrame = false;
        }

        // 需要动态
        if (PlusMark_Unit != null)
        {
            // Every 0.2 seconds the plus mark is moved to the last sibling. This brings it back to
            // the top of draw order even after other icons are added to the grid.
            Timer += Time.deltaTime;
            if(Timer > 0.2f)
            {
                Timer = 0;
                PlusMark_Unit.transform.SetAsLastSibling();
            }
        }
    }

    // 操作队列生成
    public void Cmd_CreatActionList(int ActiveCount)
    {
        // The queue always opens with one "技能" step. It is followed by ActiveCount steps, each
        // "技能" with a 10% chance (Random.Range(0, 100) below 10) and otherwise "待机". A count of 8
        // yields 9 entries.
        ActionList = new List<string>();

        // 首发订单交互
        ActionList.Add("技能");

        // 按总时长分配可能的技能次数
        for(int i = 0; i < ActiveCount; i++)
        {
            // 概率性
            if (Random.Range(0, 100) < 10)
            {
                ActionList.Add("技能");
            }
            else
            {
                ActionList.Add("待机");
            }
        }
    }

    // 获取订单信息.
    public void Cmd_GetOrder()
    {
        // 获取随机订单
        OrderInfo Temp = OrderManager.Instance.Cmd_GetRandomOrderInfo();

        // Every non-null guest in the list is checked. When Temp is null, no one receives an
        // order.
        foreach (GameObject Mayor in PlayerDataManager.Instance.GuestList)
        {
            if (Mayor != null)
            {
                GuestAction Action = Mayor.GetComponent<GuestAction>();

                // 旁边正在交互的不用触发,其次无需监听前台.然后就是只获得自身和左右位点的人
                if (Action == CurrectAction ||
                    (Action.TopLineActive && Action.GuestPhase == 1 && (Action.StayPoint + 1 == CurrectAction.StayPoint || Action.StayPoint - 1 == CurrectAction.StayPoint)))
                {
                    if (Temp != null)
                    {
                        OrderInfo TempInfo = OrderInfo.Cmd_Copy(Temp);
                        Action.GuestOrder.Info.Add(TempInfo);
                        Action.GetComponentInChildren<GuestAction_UI_Order>().Cmd_ShowOrderInfo(); // UI重载
                    }
                }
            }
        }

        // 如果是奖励关,记录订单信息
        if(SeaGod_OrderQuest.Instance!= null)
        {
            // 这个同时记录到任务系统中
            SeaGod_OrderQuest.Instance.Cmd_CreatQuest();
        }
    }

    public void Cmd_ChangeHoldingAnimation()
    {
        // Runs on each Spine Complete, and does nothing outside front-line phase 1, so the queue
        // only advances while the guest waits. Both step animations loop, so every loop end
        // consumes the next head step. Once the queue is empty the guest keeps looping "待机".
        if (CurrectAction.GuestPhase == 1 && CurrectAction.TopLineActive)
        {
            if(ActionList.Count > 0)
            {
                switch (ActionList[0])
                {
                    case "技能":
                        Cmd_GetOrder();
                        CurrectSpine.CurrectSpine.AnimationState.SetAnimation(0, "技能", true);
                        CurrectSpine.transform.localEulerAngles = new Vector3(0, 0, 0);
                        break;

                    case "待机":
                        CurrectSpine.CurrectSpine.AnimationState.SetAnimation(0, "待机", true);
                        CurrectSpine.transform.localEulerAngles = new Vector3(0, 0, 0);
                        break;
                }
                ActionList.RemoveAt(0);
            }
            else
            {
                CurrectSpine.CurrectSpine.AnimationState.SetAnimation(0, "待机", true);
                CurrectSpine.transform.localEulerAngles = new Vector3(0, 0, 0);
            }
        }
    }
}
