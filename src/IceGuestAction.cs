/*
 * Runs one customer from arrival to exit as a phase machine ticked in Update. The customer walks
 * in, waits at the queue head while Timer counts toward KeepTime, and then walks out and destroys
 * itself. Delivered trays come in through Cmd_CompareOrder, which scores them against the first
 * matching unfilled OrderInfo. Cmd_GetIncome turns that score into coin drops, and medal rolls
 * depend on the tip state. Once no orders remain, the customer type picks the next phase.
 * GuestType.PatrickStar caches its earnings in HideCoin/HideMedal and pays them out through
 * Cmd_LootDrop_PatrickStar. GuestType.Oriel lingers for three seconds before leaving. TipStatus
 * rises as Timer passes thirds of KeepTime and changes both payouts and medal eligibility.
 */
using System.Collections.Generic;
using System;
using TMPro;
using UnityEngine;
using UnityEngine.UI;
using Spine.Unity;

public class IceGuestAction : MonoBehaviour
{
    [Tooltip("引用管理器")]
    public IcePlayerDataManager Manager;
    [Tooltip("客人的类型与难度信息")]
    public GuestInfo CurrectGuestInfo;
    [Tooltip("客人要去的位置")]
    public int StayPoint;
    [Tooltip("客人的状态")]
    public int GuestPhase;//0：移动  1：排队点单  2：离场  3：结账  4：结账完成
    [Tooltip("客人元件的坐标模块")]
    public RectTransform GuestRect;
    [Tooltip("客人元件的美术模块")]
    public Image GuestArt;
    [Tooltip("特殊动画状态机")]
    public Animator SpecialAnimator;

    [Header("移动相关————————————————")]
    [Tooltip("生成的点位")]
    public Vector2 StartPoint;
    [Tooltip("要移动到的点位")]
    public Vector2 followPosition;
    [Tooltip("离开的点位")]
    public Vector2 EndPoint;

    [Tooltip("移动速度")]
    public float MoveSpeed;
    /// <summary>
    /// Multiplies MoveSpeed in both walking phases. Start sets it to 1.
    /// </summary>
    [Tooltip("移动速度加速倍率")]
    public float MoveSpeedRate;
    /// <summary>
    /// Length of the current walking leg. NowMoveDis / MoveDis is the interpolation factor, so a
    /// leg is done when NowMoveDis reaches this value.
    /// </summary>
    [Tooltip("移动距离")]
    public float MoveDis;
    [Tooltip("移动距离")]
    public float NowMoveDis;

    [Header("排队点单相关——————————————")]
    [Tooltip("结束排队，位于队首")]
    public bool TopLineActive;
    [Tooltip("基础持续时间")]
    public float BaseKeepTime;
    [Tooltip("持续时间")]
    public float KeepTime;
    [Tooltip("持续时间计时器")]
    public float Timer;
    /// <summary>
    /// Per-second growth of Timer in phase 1, scaled by ExtraRate. For example, WaitSpeedValue 1
    /// with ExtraRate 0.5 adds 0.5 per second, so a KeepTime of 30 lasts 60 seconds.
    /// </summary>
    [Tooltip("持续时间加算阈值")]
    public float WaitSpeedValue;
    [Tooltip("持续时间额外倍率")]
    public float ExtraRate;

    [Header("离场相关———————————————")]
    [Tooltip("是否完成了所有订单")]
    public bool OrderComplete;
    [Tooltip("离开事件")]
    public bool LeaveAction;

    [Header("冰淇淋订单相关——————————————")]
    [Tooltip("顾客的冰淇淋订单")]
    public IcecreamOrder GuestIceOrder;
    [Tooltip("客人的菜单")]
    public Order GuestOrder;
    [Tooltip("未给齐事件")]
    public EventInfoData UnComplete;

    [Header("小费时间相关变量——————————————")]
    [Tooltip("顾客处于小费的哪个状态\n0：给小费  1：不给小费  2：减交货金额")]
    public int TipStatus;

    [Header("给钱事件相关变量——————————————")]
    [Tooltip("获得餐品事件")]
    [HideInInspector] public PremiseEventInfo TakeOrderEvent;
    [Tooltip("获得徽章的基础概率")]
    public float MedalRate_Base;
    [Tooltip("当前获得徽章的概率")]
    public float NowMedalRate;

    [Header("角色技能相关变量——————————————————————")]
    [Tooltip("角色进入技能模式")]
    public bool SkillMode;
    /// <summary>
    /// PatrickStar earnings held back until the phase 6 payout. That payout reads this value and
    /// then zeroes it.
    /// </summary>
    [Tooltip("角色隐藏还未给出的货币数量")]
    public int HideCoin;
    [Tooltip("角色隐藏还未给出的徽章数量")]
    public int HideMedal;

    [Header("泡芙老师相关变量—————————————")]
    [Tooltip("清理其他客人")]
    [HideInInspector] public bool CleanOtherGuest;

    [Header("派大星相关变量—————————————")]
    [Tooltip("派大星付款选项的切换冷却时间")]
    public float HoldTime;
    [Tooltip("派大星付款选项的计时器")]
    [HideInInspector] public float HoldTimer;
    [Tooltip("派大星的付款选项")]
    [HideInInspector] public int PaySelection;
    [Tooltip("派大星的付款物品列表")]
    public List<GameObject> PayItemPrefabList;
    [Tooltip("派大星触发物品切换")]
    public bool P_ChangeSelection;
    public GameObject JallyfishCreatPos;

    /// <summary>
    /// Makes the quest-started check in Update run only once.
    /// </summary>
    private bool CloseConfirm;
    public PremiseEventInfo TimerEvent; //减速计时器事件
    /// <summary>
    /// KeepTime is copied into BaseKeepTime so that arrival in phase 0 can restore it. Multiplying
    /// by closeValue 1 leaves it unchanged.
    /// </summary>
    private void Start()
    {
        TipStatus = 0;

        float closeValue = 1;        
        KeepTime *= closeValue;
        BaseKeepTime = KeepTime;

        MoveSpeedRate = 1;
        // If StartPoint equals followPosition, the first frame's ratio is positive infinity.
        // Vector2.Lerp clamps that to 1, so the customer arrives at once.
        MoveDis = Vector2.Distance(StartPoint, followPosition);

        TakeOrderEvent.PremiseEventID = "顾客获得餐品";
        TakeOrderEvent.Cmd_LoadEvent();

        TimerEvent.PremiseEventID = "减速事件";
        TimerEvent.Cmd_LoadEvent();
        // Raised when the customer's wait times out in phase 1.
        UnComplete = EventCenter.Instance.Cmd_ReturnCurrectEvent("未给齐");
    }

    private void Update()
    {
        // ExtraRate is recomputed before the phase logic on every frame, so a TimerEvent that ends
        // takes effect on the very next frame.
        Cmd_PationConfirm();
        if (GuestPhase == 1 && CloseConfirm == false)
        {
            //第一次进入时，检查一下任务是否已经开始。如果没有开始，直接离场
            if(IceQuestEventManager.Instance!= null && IceQuestEventManager.Instance.QuestStart == false)
            {
                // If the quest has not started, the customer leaves as soon as it first reaches
                // phase 1.
                CloseConfirm = true;                
                GuestPhase = 2;
            }
        }

        //进入点单状态时，检查小费状态
        if (GuestPhase == 1)
        {
            // The checks use <=, so TipStatus never moves backward, and both can fire in the same
            // frame. With KeepTime 30, Timer above 10 gives status 1 and above 20 gives status 2.
            if (Timer > KeepTime / 3 && TipStatus <= 0)
            {
                TipStatus = 1;
            }
            if (Timer > (KeepTime / 3 * 2) && TipStatus <= 1)
            {
                TipStatus = 2;
            }
        }

        switch (GuestPhase)
        {
            default: break;
            //0：移动
            case 0:
                // Advances along the StartPoint to followPosition leg at MoveSpeed times
                // MoveSpeedRate units per second.
                NowMoveDis += MoveSpeed * MoveSpeedRate * Time.deltaTime;
                GuestRect.anchoredPosition = Vector2.Lerp(StartPoint, followPosition, NowMoveDis / MoveDis);
                if (NowMoveDis >= MoveDis)
                {
                    NowMoveDis = 0;
                    // Restores the wait length from the copy taken in Start. Phases 6 and 7
                    // overwrite KeepTime.
                    KeepTime = BaseKeepTime;    //重置持续时间
                    GuestType type = (GuestType)CurrectGuestInfo.GuestType;
                    switch (type)
                    {
                        default:                            
                            break;
                        //奥莱儿不需要特别处理，与基础顾客相同                      
                    }
                    GuestPhase = 1;
                }
                break;
            //1：排队点单
            case 1:
                // Only the customer at the queue head loses patience, because Timer is frozen
                // while TopLineActive is false.
                if (TopLineActive)
                {                    
                    Timer += (WaitSpeedValue * ExtraRate) * Time.deltaTime;
                    if (Timer >= KeepTime)
                    {
                        //超时后触发未给齐事件，特殊顾客还要清理其他客人
                        if (CurrectGuestInfo.GuestType != (int)GuestType.LawAndOrder)
                        {
                            UnComplete.Active = true;
                            GuestPhase = 2;
                        }
                        else
                        {
                            UnComplete.Active = true;
                            CleanOtherGuest = true;
                            GuestPhase = 5;
                        }
                    }
                }
                break;
            //2：离场
            case 2:
                //一进来就这一次
                if (LeaveAction == false)
                {
                    //关闭交互并移出队列
                    GuestArt.raycastTarget = false;
                    TopLineActive = false;
                    Manager.Cmd_DeleteLineInfo(this);
                    Manager.GuestList.Remove(gameObject);
                    LeaveAction = true;
                    // followPosition is reused as the start of the exit leg, so the Lerp below
                    // runs from wherever the customer stood.
                    followPosition = GuestRect.anchoredPosition;
                    NowMoveDis = 0;
                    MoveDis = Vector2.Distance(EndPoint, followPosition);
                }
                NowMoveDis += MoveSpeed * MoveSpeedRate * Time.deltaTime;
                GuestRect.anchoredPosition = Vector2.Lerp(followPosition, EndPoint, NowMoveDis / MoveDis);
                if (NowMoveDis >= MoveDis)
                {
                    // Destroying the object triggers OnDestroy, which releases the special type
                    // entry.
                    Destroy(gameObject);
                }
                break;
                //5：超时，关闭其他顾客
            case 5:
                // This phase only waits. Some other code must reset CleanOtherGuest before the
                // customer can leave.
                if (CleanOtherGuest == false)
                {
                    GuestPhase = 2;
                }
                break;
                //6：派大星付款
            case 6:
                //更换付款选项
                if (HoldTimer > 0)
                {
                    // Counts down to the next re-roll. Random.Range(0, 4) with int arguments
                    // yields 0 to 3, one value per PayItemPrefabList slot.
                    HoldTimer -= Time.deltaTime;

                    if (HoldTimer <= 0)
                    {
                        PaySelection = UnityEngine.Random.Range(0, 4);
                        HoldTimer = HoldTime;
                        P_ChangeSelection = true;
                    }
                }
                
                // This timer is unscaled by ExtraRate. Cmd_ButtonDown_PatrickStar can set Timer to
                // KeepTime to end the window on the next frame.
                Timer += Time.deltaTime;
                if (Timer >= KeepTime)
                {
                    Cmd_LootDrop_PatrickStar(PaySelection);
                    // Zeroed after the payout because Cmd_LootDrop_PatrickStar reads these values.
                    HideCoin = 0;
                    HideMedal = 0;
                    //如果给了钻石，就不算连续给
                    if(PaySelection == 3)
                    {
                        // The shared static counter is reset by selection 3 and increased by one
                        // for any other selection.
                        ExtraAction_PatrickStar.DiamondCount = 0;
                    }
                    else
                    {
                        ExtraAction_PatrickStar.DiamondCount += 1;
                    }
                    GuestPhase = 2;
                }
                
                break;
                //7：奥莱儿离开
            case 7:
                // Oriel waits KeepTime seconds (3, set when the orders complete), then leaves.
                Timer += Time.deltaTime;
                if (Timer >= KeepTime)
                {
                    GuestPhase = 2;
                }
                break;
        }
    }

    #region 对比订单
    /// <summary>
    /// <para>对比按钮的订单是否一致</para>
    /// </summary>
    /// <param name="ButtonObj">托盘选择的按钮</param>
    /// <returns>一致返回true，不一致返回false</returns>
    public bool Cmd_CompareOrder(GameObject ButtonObj)
    {
        // Stays false when the button has no EventUnit_Inventory, and in that case nothing is
        // scored or paid.
        bool Result = false;
        //第二步：判断是否是库存元件（提交按钮基类上有一个，刷新按钮上也有，但是没有冰淇淋库存）
        if (ButtonObj.GetComponent<EventUnit_Inventory>() != null)
        {
            EventUnit_Inventory Inventory = ButtonObj.GetComponent<EventUnit_Inventory>();
            float favorRate = 1;
            // Scales the order score by how full the ice cream inventory is. Other inventories
            // keep a factor of 1.
            if (ButtonObj.GetComponent<EventUnit_IcecreamInventory>() != null)
            {
                favorRate = ButtonObj.GetComponent<EventUnit_IcecreamInventory>().NowFavorCount / ButtonObj.GetComponent<EventUnit_IcecreamInventory>().TotalFaverCount;
            }

            Result = Cmd_CompareOrderInventory(Inventory, favorRate);
        }

        //结果输出
        Debug.Log("触发给出餐品事件，结果为" + Result);
        return Result;
    }

    /// <summary>
    /// 库存的比较，并获得当前点餐内容的比较结果
    /// </summary>
    /// <param name="Inventory">交货托盘的实例</param>
    /// <returns></returns>
    public virtual bool Cmd_CompareOrderInventory(EventUnit_Inventory Inventory, float favorRate)
    {
        //统计是否符合顾客的餐品要求，用于顾客的心情改变
        bool Result = false;
        // Only the part of InventoryID before the first underscore is compared with OrderType. For
        // example, "Cone_2" would match an order of type "Cone".
        string thisInventoryID = Inventory.InventoryID.Split("_")[0];
        List<Data_Trans> StorageList = Inventory.ItemList;

        //要删除的订单，如果是空的，就说明没找到
        OrderInfo RemoveOrder = null;

        //订单加算阈值
        float Score = 0;

        // Only the first unfilled order whose type matches is scored; the break after it is found
        // stops the search.
        foreach (OrderInfo order in GuestOrder.Info)
        {
            //如果类型对得上，且订单还没有被删除
            if (order.OrderType == thisInventoryID && order.Get == false)
            {
                // Each order line adds min(stored / required, 1), and the total is divided by the
                // line count. For example, an order of 2 A and 1 B with a tray of 1 A and 3 B
                // gives 0.5 + 1 = 1.5, then 1.5 / 2 = 0.75, and with favorRate 0.8 the score is
                // 0.6.
                int ScoreMax = order.OrderList.Count;
                //检查餐品是否符合顾客的要求
                foreach (Data_Trans Container in order.OrderList)
                {
                    foreach (Data_Trans Storage in StorageList)
                    {
                        if (Container.ID == Storage.ID)
                        {
                            // The cast to float keeps a partial fill, such as 1 of 2, from
                            // truncating to 0.
                            float Value = (float)Storage.Count / Container.Count;
                            if (Value > 1)
                            {
                                Value = 1;
                            }
                            Score += Value;
                            break;
                        }
                    }
                }
                Score = (Score / ScoreMax) * favorRate;

                //添加徽章概率
                NowMedalRate = MedalRate_Base + IcePlayerDataManager.Instance.MedalRate_Package;
                Debug.LogError("基础概率+包装概率：" + NowMedalRate.ToString());
                //如果有符合的小料，加算徽章概率，如果没符合的，不处理
                foreach (Data_Trans SModel in StorageList)
                {
                    float MRate = 0;
                    switch (SModel.ID)
                    {
                        case "冰淇淋星星":
                            MRate = IcePlayerDataManager.Instance.MedalRate_Inspendent[0];
                            break;
                        case "冰淇淋华夫饼":
                            MRate = IcePlayerDataManager.Instance.MedalRate_Inspendent[1];
                            break;
                        case "冰淇淋樱桃":
                            MRate = IcePlayerDataManager.Instance.MedalRate_Inspendent[2];
                            break;
                        case "冰淇淋香蕉":
                            MRate = IcePlayerDataManager.Instance.MedalRate_Inspendent[3];
                            break;

                    }
                    bool Hit = false;
                    foreach (Data_Trans OModel in order.OrderList)
                    {
                        if (OModel.ID == SModel.ID)
                        {
                            int Gap = SModel.Count - OModel.Count;
                            if (Gap > 0)
                            {
                                Debug.LogError("加算" + SModel.ID + "概率：" + (MRate * Gap).ToString());
                                NowMedalRate += MRate * Gap;
                            }
                            Hit = true;
                            break;
                        }
                    }
                    if (Hit == false)
                    {
                        Debug.LogError("加算" + SModel.ID + "概率：" + (MRate * SModel.Count).ToString());
                        NowMedalRate += MRate * SModel.Count;
                    }
                }
                Debug.LogError("最终概率：" + NowMedalRate.ToString());
                // Success only needs a type match, so even a zero score counts as delivered and
                // removes the order.
                Result = true;

                //找到后，确定要删除的订单
                RemoveOrder = order;
                break;
            }
        }
        if(RemoveOrder != null)
        {
            // Normal customers are paid and rolled for a medal right away. PatrickStar adds to
            // HideCoin and HideMedal instead.
            if (CurrectGuestInfo.GuestType != (int)GuestType.PatrickStar)
            {
                Cmd_GetIncome(RemoveOrder, 0, Score);
                GuestOrder.Info.Remove(RemoveOrder);
                // A medal is possible only while the customer is still in tip status 0 and the
                // delivery scored above zero.
                if (TipStatus == 0 && Score > 0)
                {
                    if (UnityEngine.Random.Range(0f, 100f) < NowMedalRate)
                    {
                        Cmd_GetMedal();
                    }
                }
            }
            else
            {
                Cmd_GetIncome(RemoveOrder, 1, Score);
                GuestOrder.Info.Remove(RemoveOrder);
                if (TipStatus == 0 && Score > 0)
                {
                    if (UnityEngine.Random.Range(0f, 100f) < NowMedalRate)
                    {
                        HideMedal++;
                    }
                }
            }
        }

        // This runs even when nothing matched, so a customer whose order list is already empty is
        // also finished here.
        bool ZeroOrder = true;
        //如果订单全完成，那么进入结账状态
        if(GuestOrder.Info.Count > 0)
        {
            ZeroOrder = false;
        }
        if (ZeroOrder)
        {
            OrderComplete = true;
            GuestType type = (GuestType)CurrectGuestInfo.GuestType;
            switch (type)
            {
                default:
                    GuestPhase = 2;
                    break;
                //派大星进“我要钱”
                case GuestType.PatrickStar:
                    //刷新结账状态的初始值
                    PaySelection = UnityEngine.Random.Range(0, 4);
                    GuestPhase = 6;
                    Timer = 0;
                    KeepTime = 5;
                    HoldTimer = HoldTime;
                    P_ChangeSelection = true;
                    break;
                //奥莱儿进“离开”
                case GuestType.Oriel:
                    // Oriel lingers for 3 seconds in phase 7 instead of leaving at once.
                    GuestPhase = 7;
                    Timer = 0;
                    KeepTime = 3;
                    break;
            }
        }
        Debug.Log("给出的结果" + Result);
        return Result;
    }


    #endregion

    #region 减少谈判时间的餐品

    /// <summary>
    /// <para>获得冰淇淋巧克力酱</para>
    /// </summary>
    public virtual void Cmd_GetChoco()
    {
        // 没有交过餐品的客人也按基础+包装概率掉落徽章
        NowMedalRate = MedalRate_Base + IcePlayerDataManager.Instance.MedalRate_Package;
        // Every remaining order is paid at its full value (bonus rate 1) without any tray
        // comparison, with one medal roll per order. The medal rate ignores toppings.
        foreach (OrderInfo order in GuestOrder.Info)
        {
            if (CurrectGuestInfo.GuestType != (int)GuestType.PatrickStar)
            {
                Cmd_GetIncome(order, 0, 1);                
                if (TipStatus == 0)
                {
                    if (UnityEngine.Random.Range(0f, 100f) < NowMedalRate)
                    {
                        Cmd_GetMedal();
                    }
                }
            }
            else
            {
                Cmd_GetIncome(order, 1, 1);                
                if (TipStatus == 0)
                {
                    if (UnityEngine.Random.Range(0f, 100f) < NowMedalRate)
                    {
                        HideMedal++;
                    }
                }
            }
        }
        // After payment the order list is cleared, and the customer moves to the same next phase
        // as when Cmd_CompareOrderInventory completes the last order.
        GuestOrder.Info.Clear();
        OrderComplete = true;

        GuestType type = (GuestType)CurrectGuestInfo.GuestType;
        switch (type)
        {
            default:
                GuestPhase = 2;
                break;
            //派大星进“我要钱”
            case GuestType.PatrickStar:
                //刷新结账状态的初始值
                PaySelection = UnityEngine.Random.Range(0, 4);
                GuestPhase = 6;
                Timer = 0;
                KeepTime = 5;
                HoldTimer = HoldTime;
                P_ChangeSelection = true;
                break;
            //奥莱儿进“离开”
            case GuestType.Oriel:
                GuestPhase = 7;
                Timer = 0;
                KeepTime = 3;
                break;
        }
    }

    #endregion

    #region 获得收益

    /// <summary>
    /// 获得兑换金币
    /// </summary>
    /// <param name="IncomeOrder">交易的订单信息</param>
    /// <param name="CountType">0：直接掉落金币，1：缓存金币（派大星）</param>
    /// <param name="BonasRate">额外加成（巧克力酱特殊掉落）</param>
    public virtual void Cmd_GetIncome(OrderInfo IncomeOrder, int CountType, float BonasRate)
    {
        //计算订单价值
        float orderValue = 0;
        // The order's value is the sum of Score times Count over its lines, regardless of what was
        // actually delivered.
        foreach (Data_Trans Model in IncomeOrder.OrderList)
        {
            orderValue += Model.Score * Model.Count;
        }
        //加算，并向上取整
        int result = Mathf.CeilToInt(orderValue * BonasRate);
        // 小费阶段0加算小费（与徽章一样，只给有分数的餐品），阶段2减算交货价值
        if (TipStatus == 0 && BonasRate > 0) result += Manager.TipStatus_PlusValue;
        if (TipStatus == 2) result -= Manager.TipStatus_MiunsValue;
        if (CountType != 1)
        {
            // CountType 1 caches the amount for PatrickStar; any other value drops coins now.
            Cmd_GetCoin(result);
        }
        else
        {
            HideCoin += result;
        }
    }

    /// <summary>
    /// 直接获得金币
    /// </summary>
    /// <param name="CoinCount">金币数量</param>
    public virtual void Cmd_GetCoin(int CoinCount)
    {
        // Splits the amount greedily into drops of 10, 5, 2 and 1. For example, 18 becomes four
        // drops: 10, 5, 2 and 1.
        while (CoinCount>0)
        {
            if(CoinCount >= 10)
            {
                CoinCount -= 10;
                Cmd_LootDrop(10);
                
            }
            else if (CoinCount >= 5)
            {
                CoinCount -= 5;
                Cmd_LootDrop(5);
            }
            else if (CoinCount >= 2)
            {
                CoinCount -= 2;
                Cmd_LootDrop(2);
            }
            else
            {
                CoinCount -= 1;
                Cmd_LootDrop(1);
            }
        }
    }

    /// <summary>
    /// 掉落金币
    /// </summary>
    /// <param name="CoinValue"></param>
    public virtual void Cmd_LootDrop(int CoinValue)
    {
        // Spawns under CoinRangeInfo.Coin_Grid near this customer's CoinPoint entry, so StayPoint
        // must be a valid index into Manager.CoinPoint.
        GameObject Obj = GameObject.Instantiate(Manager.Coin_Prefab, CoinRangeInfo.Coin_Grid.transform);
        Vector2 SpwanPoint = Manager.CoinPoint[StayPoint].GetComponent<RectTransform>().anchoredPosition;
        // x is spread both ways by CoinRandomValue.x, while y is only raised, by up to
        // CoinRandomValue.y.
        SpwanPoint.x = UnityEngine.Random.Range(SpwanPoint.x - Manager.CoinRandomValue.x, SpwanPoint.x + Manager.CoinRandomValue.x);
        SpwanPoint.y = UnityEngine.Random.Range(SpwanPoint.y, SpwanPoint.y + Manager.CoinRandomValue.y);
        Obj.GetComponent<RectTransform>().anchoredPosition = SpwanPoint;
        IceGuestAction_UI_Coin Script = Obj.GetComponent<IceGuestAction_UI_Coin>();
        Script.Type = 0;
        Script.CoinValue = CoinValue;
    }

    /// <summary>
    /// 掉落徽章
    /// </summary>
    /// <param name="CountType">0：直接掉落，1：缓存（派大星）</param>
    public virtual void Cmd_CountMedal(int CountType)
    {
        // Mirrors Cmd_GetIncome's CountType: 1 caches a medal in HideMedal, and any other value
        // drops one immediately.
        if (CountType != 1)
        {
            Cmd_GetMedal();
        }
        else
        {
            HideMedal++;
        }
    }

    /// <summary>
    /// 获得徽章
    /// </summary>
    public virtual void Cmd_GetMedal()
    {
        // Uses the same placement as Cmd_LootDrop, but marks the drop as a special coin of type 0
        // with value 1.
        GameObject Obj = GameObject.Instantiate(Manager.Medal_Prefab, CoinRangeInfo.Coin_Grid.transform);
        Vector2 SpwanPoint = Manager.CoinPoint[StayPoint].GetComponent<RectTransform>().anchoredPosition;
        SpwanPoint.x = UnityEngine.Random.Range(SpwanPoint.x - Manager.CoinRandomValue.x, SpwanPoint.x + Manager.CoinRandomValue.x);
        SpwanPoint.y = UnityEngine.Random.Range(SpwanPoint.y, SpwanPoint.y + Manager.CoinRandomValue.y);
        Obj.GetComponent<RectTransform>().anchoredPosition = SpwanPoint;
        IceGuestAction_UI_Coin Script = Obj.GetComponent<IceGuestAction_UI_Coin>();
        Script.Type = 0;
        Script.SpecialCoin = true;
        Script.SPCoinType = 0;
        Script.CoinValue = 1;
    }

    #endregion

    #region 销毁机制

    private void OnDestroy()
    {        
        // Default customers have no entry to remove. Special types are removed from
        // Manager.SPTypeList when the customer object is destroyed.
        if (Manager != null && CurrectGuestInfo.GuestType != (int)GuestType.Default)
        {
            Manager.SPTypeList.Remove(CurrectGuestInfo.GuestType);
        }
    }
    #endregion

    #region 心情，与谈判时间相关
    /// <summary>
    /// 检测当前持续时间缩减倍率
    /// </summary>
    public void Cmd_PationConfirm()
    {
        // Restores ExtraRate to 1 every frame, and drops it to 0.5 while TimerEvent is active.
        // That halves how fast patience runs out in phase 1.
        ExtraRate = 1;
        //事件增加的延时        
        if (TimerEvent.PremiseEvent.Active == true)
        {
            ExtraRate -= 0.5f;
        }
    }
    #endregion

    public virtual void Cmd_ButtonDown_PatrickStar()
    {
        // Outside phase 6 this does nothing. Inside it, the payout happens on the next Update.
        if(GuestPhase == 6)
        {
            Timer = KeepTime;
        }
    }

    public virtual void Cmd_LootDrop_PatrickStar(int PaySelection)
    {
        // Unlike Cmd_LootDrop, these drops are placed in world space via transform.position, and y
        // is spread both up and down.
        switch (PaySelection)
        {
            default:break;
            case 0:
                GameObject Obj0 = GameObject.Instantiate(PayItemPrefabList[0], CoinRangeInfo.Coin_Grid.transform);
                Vector2 SpwanPoint0 = Manager.CoinPoint[StayPoint].transform.position;
                SpwanPoint0.x = UnityEngine.Random.Range(SpwanPoint0.x - Manager.CoinRandomValue.x, SpwanPoint0.x + Manager.CoinRandomValue.x);
                SpwanPoint0.y = UnityEngine.Random.Range(SpwanPoint0.y - Manager.CoinRandomValue.y, SpwanPoint0.y + Manager.CoinRandomValue.y);
                Obj0.transform.position = SpwanPoint0;
                IceGuestAction_UI_Coin Script0 = Obj0.GetComponent<IceGuestAction_UI_Coin>();
                Script0.SpecialCoin = true;
                Script0.SPCoinType = 1;
                Script0.CoinValue = HideCoin;
                break;
            case 1:
                // Selection 1 always gives at least one medal, even if none were cached.
                if(HideMedal <= 0)
                {
                    HideMedal = 1;
                }    
                GameObject Obj1 = GameObject.Instantiate(PayItemPrefabList[1], CoinRangeInfo.Coin_Grid.transform);
                Vector2 SpwanPoint1 = Manager.CoinPoint[StayPoint].transform.position;
                SpwanPoint1.x = UnityEngine.Random.Range(SpwanPoint1.x - Manager.CoinRandomValue.x, SpwanPoint1.x + Manager.CoinRandomValue.x);
                SpwanPoint1.y = UnityEngine.Random.Range(SpwanPoint1.y - Manager.CoinRandomValue.y, SpwanPoint1.y + Manager.CoinRandomValue.y);
                Obj1.transform.position = SpwanPoint1;
                IceGuestAction_UI_Coin Script1 = Obj1.GetComponent<IceGuestAction_UI_Coin>();
                Script1.SpecialCoin = true;
                Script1.SPCoinType = 0;
                Script1.CoinValue = HideMedal;

                if(Script1.CoinValue < 1)
                {
                    Script1.CoinValue = 1;
                }
                break;
            case 2:
                //水母事件生成
                GameObject Obj2 = GameObject.Instantiate(PayItemPrefabList[2], AnimationRangeInfo.Animation_Grid.transform);
                Obj2.transform.position = JallyfishCreatPos.transform.position;
                break;
            case 3:
                GameObject Obj3 = GameObject.Instantiate(PayItemPrefabList[3], CoinRangeInfo.Coin_Grid.transform);
                Vector2 SpwanPoint3 = Manager.CoinPoint[StayPoint].transform.position;
                SpwanPoint3.x = UnityEngine.Random.Range(SpwanPoint3.x - Manager.CoinRandomValue.x, SpwanPoint3.x + Manager.CoinRandomValue.x);
                SpwanPoint3.y = UnityEngine.Random.Range(SpwanPoint3.y - Manager.CoinRandomValue.y, SpwanPoint3.y + Manager.CoinRandomValue.y);
                Obj3.transform.position = SpwanPoint3;
                IceGuestAction_UI_Coin Script3 = Obj3.GetComponent<IceGuestAction_UI_Coin>();
                Script3.Type = 0;
                Script3.SpecialCoin = true;
                Script3.SPCoinType = 1;
                // Selection 3 pays three times the cached coins.
                Script3.CoinValue = HideCoin * 3;
                break;
        }
    }
}
