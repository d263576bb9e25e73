/*
 * Runs one customer in a queued serving screen. Start derives the patience window from difficulty,
 * active events and mode, then Update runs a per-frame state machine keyed on the integer
 * GuestPhase and moves the RectTransform by lerping travelled distance over total distance.
 * Serving goes from Cmd_CompareOrder to Cmd_CompareOrderInventory, which matches one inventory
 * against one unfinished order, pays through Cmd_CoinDrop_Confirm and Cmd_LootDrop, and picks a
 * per-type follow-up phase once the order list is empty. Cmd_GetChoco settles every remaining
 * order at once by similar payout rules. Patience drains at WaitSpeedValue times ExtraRate, which
 * Cmd_PatienceConfirm adjusts each frame from scene-wide singletons, and Manager's line and
 * ice-cream lists are shared state that leaving, returning and ice-cream phases add to and remove
 * from.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using UnityEngine;
using UnityEngine.SceneManagement;
using UnityEngine.UI;

/// <summary>
/// Per-guest component; other components can drive it by writing the public GuestPhase, and several
/// phases handled in Update (such as 吃冰淇淋开始, 抓娃娃机离开, 汇合 or 被扇走) are never assigned within this
/// class, so they start only when outside code sets them.
/// </summary>
public class GuestAction : MonoBehaviour
{
    [Tooltip("引用管理器")]
    public PlayerDataManager Manager;
    [Tooltip("客人的类型与难度信息")]
    public GuestInfo CurrectGuestInfo;
    [Tooltip("客人的菜单")]
    public Order GuestOrder;
    /// <summary>
    /// Set in Start to the number of orders the guest begins with, before any order is removed or
    /// trimmed.
    /// </summary>
    [Tooltip("此客人的订单数量上限")]
    public int MaxOrderCount;
    /// <summary>
    /// Index shared by Manager.CoinPoint, Manager.GuestLineList and PlayerDataManager.PointCounts,
    /// so it must be a valid index into all three.
    /// </summary>
    [Tooltip("客人要去的位置")]
    public int StayPoint;
    /// <summary>
    /// Holds a GuestPhaseEnum value cast to int; Update switches on it every frame, and a phase
    /// with no case in that switch leaves only the shared per-frame checks running.
    /// </summary>
    [Tooltip("客人的状态")]
    public int GuestPhase;
    [Tooltip("客人元件的坐标模块")]
    public RectTransform GuestRect;
    [Tooltip("客人元件的美术模块")]
    public Image GuestArt;
    [Tooltip("生成的点位")]
    public Vector2 StartPoint;
    [Tooltip("要移动到的点位")]
    public Vector2 followPosition;
    [Tooltip("离开的点位")]
    public Vector2 EndPoint;
    [Tooltip("移动速度")]
    public float MoveSpeed;
    [Tooltip("移动速度加速倍率")]
    public float MoveSpeedRate;
    /// <summary>
    /// Total length of the current walk; each moving phase divides NowMoveDis by it to get the lerp
    /// fraction, so it is recomputed whenever a new walk starts.
    /// </summary>
    [Tooltip("移动距离")]
    public float MoveDis;
    /// <summary>
    /// Distance covered so far on the current walk, reset to 0 at the start of each walk and
    /// advanced by MoveSpeed times MoveSpeedRate per second.
    /// </summary>
    [Tooltip("移动距离")]
    public float NowMoveDis;
    /// <summary>
    /// Only while this is set does the 等待食物 phase raise its events and run the patience timer, and
    /// only then does the 女巫南瓜头 phase check for candy.
    /// </summary>
    [Tooltip("结束排队，位于队首")]
    public bool TopLineActive;
    [Tooltip("开始点单事件")]
    public EventInfoData StartOrder;
    /// <summary>
    /// Patience window saved at the end of Start; ice-cream and claw-machine phases and a return
    /// visit reset KeepTime from it.
    /// </summary>
    [Tooltip("基础持续时间")]
    public float BaseKeepTime;
    [Tooltip("持续时间")]
    public float KeepTime;
    /// <summary>
    /// Counts up toward KeepTime in most phases; the 等巧克力娃 phase instead counts it down to zero.
    /// </summary>
    [Tooltip("计时器")]
    public float Timer;
    [Tooltip("是否触发特殊技能")]
    public bool SPSkill;
    [Tooltip("是否处于技能状态。")]
    public bool SkillMode;

    [Header("耐心等候相关变量——————————————")]
    [Tooltip("是否触发耐心等候")]
    public bool PatienceWaiting;
    [Tooltip("耐心等候的时间")]
    public float WaitingTime;
    [Tooltip("耐心等候的计时器")]
    public float WaitingTimer;
    /// <summary> 耐心确认时间 </summary>
    public int WaitingTimeConfirm;
    [Header("给钱相关变量——————————————")]
    [Tooltip("获得餐品事件")]
    public PremiseEventInfo TakeOrderEvent;
    [Tooltip("货币预制体")]
    public GameObject Coin_Prefab;
    [Tooltip("顾客付钱的倍率")]
    public float PayRateValue = 1;
    [Tooltip("普通模式，每次完成订单额外提供1小费的概率")]
    public float Base_ExtraTip;
    [Tooltip("离场行动")]
    public bool LeaveAction;
    [Tooltip("有没有给齐")]
    public bool OrderComplete;
    [Tooltip("隐藏订单")]
    public bool HideOrder;
    [Tooltip("未给齐事件")]
    public EventInfoData UnComplete;
    [Header("干扰客人相关变量——————————————")]
    [Tooltip("带有干扰能力的客人")]
    public bool InterfereGuest;
    [Header("海霸王相关变量——————————————")]
    [Tooltip("汉堡里是不是真有腌菜")]
    [HideInInspector]public bool HavePickle;
    [Tooltip("海霸王隐藏的货币")]
    [HideInInspector]public int HideCoin;
    [Header("泡芙老师相关变量—————————————")]
    [Tooltip("清理其他客人")]
    [HideInInspector]public bool CleanOtherGuest;
    [Header("派大星相关变量—————————————")]
    [Tooltip("派大星付款选项的切换冷却时间")]
    public float HoldTime;
    [Tooltip("派大星付款选项的计时器")]
    [HideInInspector]public float HoldTimer;
    [Tooltip("派大星的付款选项")]
    [HideInInspector]public int PaySelection;
    [Tooltip("派大星的付款物品列表")]
    public List<GameObject> PayItemPrefabList;
    [Tooltip("派大星触发物品切换")]
    public bool P_ChangeSelection;
    public GameObject JallyfishCreatPos;
    [Header("拉里相关变量—————————————")]
    [Tooltip("执行蓄力操作")]
    public bool NowChargeAction;
    public Vector2 LarryPoint;

    [Header("女巫&南瓜头相关变量———————————")]
    [Tooltip("要糖果事件")]
    public PremiseEventInfo NeedCandyEvent;
    [Tooltip("有糖果事件")]
    public PremiseEventInfo HaveCandyEvent;
    [Tooltip("得到糖果事件")]
    public PremiseEventInfo GetCandyEvent;

    [Header("铲子杀人魔相关变量——————————————")]
    public Vector2 StartPos;
    public Vector2 EndPos;

    [Header("海神相关变量——————————————")]
    [Tooltip("海神关模式")]
    public bool SeaGodQuest;

    [Header("餐盘相关变量—————————————")]
    /// <summary> 获得了餐盘 </summary>
    public bool Getplate;

    [Header("巧克力相关变量—————————————")]
    /// <summary> 获得了金巧克力 </summary>
    public bool GetChoco;

    [Header("小费模式相关变量—————————————")]
    [Tooltip("是否可以给予小费")]
    public bool GiveTip;
    /// <summary>
    /// Percent chance, checked once when the guest finishes, that the accumulated TotalTipCount is
    /// doubled before it drops.
    /// </summary>
    [Tooltip("小费模式下，双倍小费的几率")]
    public int DoubleTip;

    [Header("不一样的蟹皇堡相关变量——————————————")]
    [Tooltip("不一样的蟹皇堡 对应事件")]
    [HideInInspector]public int SpecialBugerEvent_Lv;

    [Header("多连小费相关变量——————————————")]
    [Tooltip("多连小费 对应事件等级")]
    public int ComboChipEvent_Lv;
    [Tooltip("获得物品计数器")]
    public List<string> ComboList;

    [Header("受飞天魔鬼影响相关变量——————————————")]
    [Tooltip("特殊动画状态机")]
    public Animator SpecialAnimator;

    [Header("无尽模式相关变量——————————————")]
    [Tooltip("是否是无尽模式")]
    public bool InfinityMode;
    [Header("教程模式相关变量——————————————")]
    [Tooltip("是否是教程模式")]
    public bool Teach;
    [Tooltip("就绪事件")]
    public EventInfoData ReadyEvent;
    [Header("金哥模式：扇客人相关变量——————————————")]
    [Tooltip("最多挨扇几次后走人")]
    public int MaxHitChance;
    [Tooltip("当前挨扇次数")]
    public int NowHitChance;
    [Tooltip("总货币数量")]
    public int TotalCoinCount;
    [Tooltip("总小费数量")]
    public int TotalTipCount;
    [Header("冰淇淋相关变量——————————————")]
    [Tooltip("有冰淇淋相关变量")]
    public PremiseEventInfo HaveIceCreamEvent;
    public PremiseEventInfo TakeIceCreamEvent;
    [Tooltip("吃冰淇淋的时间")]
    public float TakeIceCreamTime;
    [Tooltip("冰淇淋点位")]
    public Vector2 IceCreamPoint;
    [Tooltip("当前的耐心上限")]
    public float NowKeepTime_Ice;
    [Tooltip("当前的耐心积累值")]
    public float NowTimer_Ice;

    [Header("抓娃娃机相关变量——————————————")]
    [Tooltip("抓娃娃机点位")]
    public Vector2 CatcherPoint;

    [Header("餐品效果相关变量——————————————")]
    [Header("汉堡————————")]
    [Tooltip("获得了肮脏汉堡")]
    public bool GetDirtyBurger;
    [Tooltip("获得了丛林汉堡")]
    public bool GetJungleBurger;

    [Header("炸物————————")]
    [Tooltip("获得了炸珊瑚")]
    public bool GetCoral;
    [Tooltip("咀嚼珊瑚的时间")]
    public float GetCoral_Time = 5f;
    [Tooltip("咀嚼珊瑚的计时器")]
    public float GetCoral_Timer = 0;

    [Header("饮料————————")]
    [Tooltip("把一个饮料替换成夏日特饮")]
    public bool Drink_Change;
    [Tooltip("加算海草汁价格")]
    public bool DrinkValuePlus;
    [Tooltip("海草汁增加的价格")]
    public int DrinkValue;
    [Tooltip("会回来点单")]
    public int BackForOrder;
    [Tooltip("血腥玛丽-晕眩")]
    public bool DrinkStun;
    [Tooltip("血腥玛丽-晕眩时间")]
    public float DrinkStun_Time = 5f;
    [Tooltip("血腥玛丽-晕眩计时器")]
    public float DrinkStun_Timer = 0;

    /// <summary>
    /// Makes the end-of-quest completion check in Update fire once only.
    /// </summary>
    private bool CloseConfirm;
    [Tooltip("客人过多时耐心损耗")]
    private bool NoPation;
    [Tooltip("章鱼哥和威廉对骂时增加的耐心损耗")]
    private float AngryTakoValue;
    [Tooltip("章鱼哥和威廉对骂时增加的耐心损耗的计时器")]
    private float AngryTakoTimer;
    [Tooltip("章鱼哥吹竖笛时耐心损耗")]
    private bool ClarinetNoise;
    [Tooltip("章鱼哥和威廉对骂时增加的耐心损耗")]
    private float KillerValue;
    [Tooltip("章鱼哥和威廉对骂时增加的耐心损耗的计时器")]
    private float KillerTimer;
    [Tooltip("是否结算了丛林汉堡")]
    private bool JungleBurger;

    void Start()
    {
        //赋值
        MaxOrderCount = GuestOrder.Info.Count;
        if (Teach)
        {
            ReadyEvent = EventCenter.Instance.Cmd_ReturnCurrectEvent("客人就位");
        }
        // Event lookups are cached here and later switched on by setting Active, so these named
        // events must already be registered in EventCenter.
        StartOrder = EventCenter.Instance.Cmd_ReturnCurrectEvent("教学节点_开始点单");
        UnComplete = EventCenter.Instance.Cmd_ReturnCurrectEvent("未给齐");
        Timer = 0;
        //计时器的设置

        switch (CurrectGuestInfo.GuestHard)
        {
            // Difficulty picks a slot of QuestEventManager.GuestWaitTime; difficulty 0 halves slot
            // 0, so if slot 0 held 60 an easy guest gets 30 seconds and a difficulty-1 guest 60,
            // while -1, 3, 4 and unknown values all use slot 2.
            case -1://隐藏客
                KeepTime = QuestEventManager.Instance.GuestWaitTime[2];//短耐心
                break;
            case 0://简单
                KeepTime = QuestEventManager.Instance.GuestWaitTime[0] / 2;//长耐心
                break;
            case 1://中等
                KeepTime = QuestEventManager.Instance.GuestWaitTime[0];//长耐心
                break;
            case 2://困难
                KeepTime = QuestEventManager.Instance.GuestWaitTime[1];//中耐心
                break;
            case 3://专家
                KeepTime = QuestEventManager.Instance.GuestWaitTime[2];
                break;
            case 4://无耐心
                KeepTime = QuestEventManager.Instance.GuestWaitTime[2];
                break;
            default:
                KeepTime = QuestEventManager.Instance.GuestWaitTime[2];//短耐心
                break;
        }
        //更好的服务态度，延长等候时间
        float PatienceType = 1;
        EventInfoData HF = EventCenter.Instance.Cmd_ReturnCurrectEvent("更好的服务态度");
        // Each stack of the event adds half the base window: EventCount 2 gives a factor of 2, so
        // a 30-second window becomes 60.
        if (HF.Active)
        {
            PatienceType += 0.5f * HF.EventCount;
        }
        KeepTime *= PatienceType;
        // BaseKeepTime is copied after this call, so whatever KeepTime holds once it returns
        // becomes the value later phases reset to.
        QuestData_GuestInfo.Instance.Cmd_GuestGrowStatusConfirm(this);
        BaseKeepTime = KeepTime;
        WaitingTimeConfirm = 2;

        //移动速度相关参数
        MoveSpeedRate = 1;
        MoveDis = Vector2.Distance(StartPoint, followPosition);
        // Patience drains 0.1 faster for every ten of TrueQuestNum, e.g. 20 adds 0.2 to the
        // default speed of 1.
        WaitSpeedValue += 0.1f * (QuestData_Calculator.Instance.SelectQuestData.TrueQuestNum / 10);

        //事件加成参数
        if (QuestData_Calculator.Instance.SelectQuestData.DiningCarMode)
        {
            // In dining-car mode each quest past the range start adds 0.1 more speed, e.g.
            // TrueQuestNum 13 with DiningCarRange.x 10 adds 0.3.
            int UnlockTrueQuestNum = QuestData_Calculator.Instance.QuestDataList[QuestData_Calculator.Instance.NowPlayMode].DiningCarRange.x;
            float DiningCarBonus = 0.1f*(QuestData_Calculator.Instance.SelectQuestData.TrueQuestNum - UnlockTrueQuestNum);
            WaitSpeedValue += DiningCarBonus;
        }
        
        //不一样的蟹皇堡
        EventInfoData specialBugerEvent = EventCenter.Instance.Cmd_ReturnCurrectEvent("不一样的蟹皇堡");
        if (specialBugerEvent.Active)
        {
            // Accumulated with += so stacks from the event add to any value already on the
            // component.
            SpecialBugerEvent_Lv += specialBugerEvent.EventCount;
        }
        //多连小费
        EventInfoData comboChipEvent = EventCenter.Instance.Cmd_ReturnCurrectEvent("多连小费");
        if (comboChipEvent.Active)
        {
            ComboChipEvent_Lv += comboChipEvent.EventCount;
        }

        // A fresh list per guest, so combo counting covers only this visit; Cmd_BackForOrder
        // replaces it again on a return visit.
        ComboList = new List<string>();

        // Tips start allowed; Update withdraws them once half the patience window has passed while
        // waiting for food.
        GiveTip = true;

        switch (CurrectGuestInfo.GuestType)
        {
            // Type 15 counts as complete from the start and, with zero drain speed, never loses
            // patience while waiting; Cmd_PatienceConfirm can still add to the speed later.
            case 15:
                OrderComplete = true;
                WaitSpeedValue = 0;
                break;
            case 17://女巫
                // Witch and pumpkin guests need their three candy events loaded before the 女巫南瓜头
                // phase reads their PremiseEvent flags.
                NeedCandyEvent.Cmd_LoadEvent();
                HaveCandyEvent.Cmd_LoadEvent();
                GetCandyEvent.Cmd_LoadEvent();
                break;
            case 18://南瓜头
                NeedCandyEvent.Cmd_LoadEvent();
                HaveCandyEvent.Cmd_LoadEvent();
                GetCandyEvent.Cmd_LoadEvent();
                break;
            case 24://海神
                // The sea-god guest only runs its skill phases in a scene whose name contains the
                // given text; elsewhere it is treated as already served.
                if(SceneManager.GetActiveScene().name.Contains("SeaGodScene"))
                {
                    SeaGodQuest = true;
                }
                else
                {
                    OrderComplete = true;
                }
                break;
            case 16:
                break;
        }

        // Must run before the ice-cream check below, since it loads HaveIceCreamEvent and sets
        // TakeIceCreamTime.
        Cmd_IceCreamInfoConfirm();

        bool MeetActive = true;
        // Type 999 and an unrevealed 铲子杀人魔 do not join the ice-cream queue.
        if (CurrectGuestInfo.GuestType== 999)
        {
            MeetActive = false;
        }

        if(CurrectGuestInfo.GuestType == (int)GuestInfo.GuestTypeEnum.铲子杀人魔 && !GuestAction_SplateKiller_Globle.BeenFindAnswer)
        {
            MeetActive = false;
        }

        if (MeetActive && HaveIceCreamEvent.PremiseEvent.Active && Manager.Manager.QuestStart==true)
        {
            // Joining the queue replaces KeepTime with the eating time and aims the first walk at
            // IceCreamPoint; BaseKeepTime still holds the normal window for later.
            Manager.WaitingIceCreamGuest.Add(this);
            KeepTime = TakeIceCreamTime;

            MoveDis = Vector2.Distance(StartPoint, IceCreamPoint);
            GuestPhase = (int)GuestPhaseEnum.冰淇淋等候;
        }

        // Needs a scene object with this exact name carrying a RectTransform, otherwise Start
        // stops with a null reference here.
        CatcherPoint = GameObject.Find("抓娃娃机移动点位").GetComponent<RectTransform>().anchoredPosition;

        TakeOrderEvent.PremiseEventID = "顾客获得餐品";
        TakeOrderEvent.Cmd_LoadEvent();
    }

    void Update()
    {
        //点够东西了处理
        if (GuestPhase == (int)GuestPhaseEnum.等待食物 && !CloseConfirm &&  GuestOrder.Info.Count <= 0 && QuestEventManager.Instance!=null && QuestEventManager.Instance.QuestStart==false)
        {
            CloseConfirm = true;
            OrderComplete = true;
            GuestPhase = (int)GuestPhaseEnum.离开;
        }

        //耐心确认
        if (WaitingTimeConfirm > 0)
        {
            // Decrements once per frame, so the patience buffer is computed on the second Update
            // after the counter was set.
            WaitingTimeConfirm -= 1;

            if (WaitingTimeConfirm <= 0)
            {
                WaitingTime = WaitingTimer = BaseKeepTime * 0.2f;
            }
            
        }
        // Both checks run every frame in every phase, ahead of the phase switch.
        Cmd_MaxOrderConfirm();
        Cmd_PatienceConfirm();

        //隐藏点单可视化
        if (NowHitChance >= MaxHitChance)
        {
            HideOrder = true;
            GuestPhase = (int)GuestPhaseEnum.离开;
        }

        //取消给小费
        if (GiveTip && GuestPhase == (int)GuestPhaseEnum.等待食物 && Timer/KeepTime>0.5f)
        {
            GiveTip = false;
        }

        switch (GuestPhase)
        {
            // Walk from StartPoint to followPosition; at MoveSpeed 100 and a MoveDis of 300 the
            // guest arrives in three seconds with MoveSpeedRate 1.
            case (int)GuestPhaseEnum.等候:
                #region
                //移动相关
                NowMoveDis += MoveSpeed * MoveSpeedRate * Time.deltaTime;
                GuestRect.anchoredPosition = Vector2.Lerp(StartPoint, followPosition, NowMoveDis / MoveDis);
                if (NowMoveDis >= MoveDis)
                {
                    NowMoveDis = 0;
                    // KeepTime is restored here because the ice-cream path may have replaced it
                    // with the eating time.
                    KeepTime = BaseKeepTime;

                    switch (CurrectGuestInfo.GuestType)
                    {
                        case (int)GuestInfo.GuestTypeEnum.女巫:
                        case (int)GuestInfo.GuestTypeEnum.南瓜头:
                            GuestPhase = (int)GuestPhaseEnum.女巫南瓜头;
                            break;
                        default:
                            if (PatienceWaiting)
                            {
                                // The buffer is re-checked on arrival and stays on only if
                                // Cmd_AbleGiveConfirm returns true.
                                PatienceWaiting = QuestData_GuestInfo.Instance.Cmd_AbleGiveConfirm();

                            }
                            GuestPhase = (int)GuestPhaseEnum.等待食物;
                            break;
                    }
                }
                #endregion
                break;
            case (int)GuestPhaseEnum.等待食物:
                #region
                // Only the guest at the head of the line raises the order events and runs its
                // timers.
                if (TopLineActive)
                {
                    if (!StartOrder.Active)
                    {
                        StartOrder.Active = true;
                    }
                    if (Teach && !ReadyEvent.Active)
                    {
                        ReadyEvent.Active = true;
                    }

                    //计时器的计时
                    if (DrinkStun_Timer > 0)
                    {
                        DrinkStun_Timer -= Time.deltaTime;
                        if (DrinkStun_Timer <= 0)
                        {
                            SpecialAnimator.Play("通用动画_默认");
                        }
                    }
                    else if (PatienceWaiting && WaitingTimer > 0)
                    {
                        WaitingTimer -= WaitSpeedValue * ExtraRate * Time.deltaTime;
                    }
                    else if (InfinityMode)
                    {
                        if (!QuestEventManager.Instance.QuestStart)
                        {
                            Timer += WaitSpeedValue * ExtraRate * Time.deltaTime;
                        }
                    }
                    else if (!Teach)
                    {
                        Timer += WaitSpeedValue * ExtraRate * Time.deltaTime;
                    }

                    // Timeout outcome depends on type; the default marks the order uncompleted and
                    // leaves.
                    if (Timer >= KeepTime)
                    {
                        switch (CurrectGuestInfo.GuestType)
                        {
                            case (int)GuestInfo.GuestTypeEnum.泡芙爵士:
                                UnComplete.Active = true;
                                CleanOtherGuest = true;
                                GuestPhase = (int)GuestPhaseEnum.清理;
                                break;
                            case (int)GuestInfo.GuestTypeEnum.海超人:
                                // In 等待食物 this type resets its Timer instead of timing out.
                                Timer = 0f;
                                break;
                            case (int)GuestInfo.GuestTypeEnum.海神:
                                if (SeaGodQuest)
                                {
                                    // SkillType 0 and 2 start a skill phase; any other value
                                    // leaves the guest in 等待食物 with Timer past KeepTime, so this
                                    // check repeats each frame.
                                    switch (this.GetComponent<GuestAction_SeaGod_SeaGodScene>().SkillType)
                                    {
                                        case 0:
                                            GuestPhase = (int)GuestPhaseEnum.海神_大招_攻击;
                                            break;
                                        case 2://海草汁奖励
                                            GuestPhase = (int)GuestPhaseEnum.海神_汲水;
                                            break;
                                    }
                                }
                                else
                                {
                                    GuestPhase = (int)GuestPhaseEnum.离开;
                                }
                                break;
                            case (int)GuestInfo.GuestTypeEnum.飞天魔鬼:
                                // Skill03_Phase 1 and 2 restart the timer and restore tips, 3
                                // sends the guest to 再度升士; any other phase changes nothing and the
                                // check repeats next frame.
                                switch (FlyingDutchman_Manager.Instance.Skill03_Phase)
                                {
                                    case 1:
                                        FlyingDutchman_Manager.Instance.Cmd_Skill03_LetGuestLeave();
                                        Timer = 0;
                                        GiveTip = true;
                                        break;
                                    case 2:
                                        FlyingDutchman_Manager.Instance.Cmd_Skill03_AllCleanEvent();
                                        Timer = 0;
                                        GiveTip = true;
                                        break;
                                    case 3:
                                        UnComplete.Active = true;
                                        FlyingDutchman_Manager.Instance.Cmd_Skill03_CreatAgain();
                                        GuestPhase = (int)GuestPhaseEnum.再度升士;
                                        break;
                                }
                                break;

                            default:
                                UnComplete.Active = true;
                                GuestPhase = (int)GuestPhaseEnum.离开;
                                break;
                        }
                    }

                }
                #endregion
                break;
            case (int)GuestPhaseEnum.离开:
                #region
                // One-time setup for leaving, guarded by LeaveAction: the guest stops taking
                // clicks, leaves the line and guest lists, and starts a walk from where it stands
                // to EndPoint.
                if (!LeaveAction)
                {
                    if (OrderComplete)
                    {
                        QuestData_GuestInfo.Instance.Cmd_GuestExpConfirm(CurrectGuestInfo.GuestType, 1);
                    }
                    GuestArt.raycastTarget = false;
                    TopLineActive = false;
                    Manager.Cmd_DeleteLineInfo(this);
                    Manager.GuestList.Remove(gameObject);

                    // If this guest was first in the ice-cream queue, the machine phase is set to
                    // 3 before the guest is removed from that queue.
                    if (Manager.WaitingIceCreamGuest.IndexOf(this) == 0)
                    {
                        LvUp_IceCream.Instance.IcecreamMechinePhase = 3;
                    }
                    Manager.WaitingIceCreamGuest.Remove(this);
                    LeaveAction = true;
                    followPosition = GuestRect.anchoredPosition;
                    NowMoveDis = 0;
                    MoveDis = Vector2.Distance(EndPoint, followPosition);

                    if (Teach)
                    {
                        ReadyEvent.Active = false;
                    }

                    // A NaN position cannot be lerped, so the object is destroyed at once.
                    if(float.IsNaN(GuestRect.anchoredPosition.x))
                    {
                        Destroy(gameObject);
                    }
                }

                NowMoveDis += MoveSpeed * MoveSpeedRate * Time.deltaTime;
                GuestRect.anchoredPosition = Vector2.Lerp(followPosition, EndPoint, NowMoveDis / MoveDis);

                if (NowMoveDis >= MoveDis)
                {
                    //客人回来
                    if(QuestEventManager.Instance.QuestTimer/ QuestEventManager.Instance.QuestTime > 0.95f || HideOrder || CurrectGuestInfo.GuestType== (int)GuestInfo.GuestTypeEnum.反社会海盗 || CurrectGuestInfo.GuestType == (int)GuestInfo.GuestTypeEnum.带砖的吃播 || CurrectGuestInfo.GuestType == (int)GuestInfo.GuestTypeEnum.副官 || CurrectGuestInfo.GuestType == (int)GuestInfo.GuestTypeEnum.海超人)
                    {
                        BackForOrder = 0;
                    }

                    // BackForOrder 30 means Random.Range(0, 100) must land on 0 to 29, a 30%
                    // chance, and only a completed visit qualifies.
                    if (BackForOrder > 0 && UnityEngine.Random.Range(0, 100) < BackForOrder && OrderComplete)
                    {
                        BackForOrder = 0;
                        Cmd_BackForOrder();
                        
                    }
                    else
                    {
                        Destroy(gameObject);
                    }
                }
                #endregion
                break;
            case (int)GuestPhaseEnum.立即离开:
                #region
                // Leaves within the same frame without walking and without touching the ice-cream
                // queue.
                if (OrderComplete)
                {
                    QuestData_GuestInfo.Instance.Cmd_GuestExpConfirm(CurrectGuestInfo.GuestType, 1);
                }
                GuestArt.raycastTarget = false;
                TopLineActive = false;
                Manager.Cmd_DeleteLineInfo(this);
                Manager.GuestList.Remove(gameObject);
                Destroy(gameObject);
                #endregion
                break;
            // Set up by Cmd_CompareOrderInventory with a 5-second window;
            // Cmd_ButtonDown_BubbleBass can resolve it earlier, otherwise the timeout costs 2
            // income.
            case (int)GuestPhaseEnum.挨揍:
                #region
                //倒计时，手动结束
                Timer += Time.deltaTime;
                if (Timer >= KeepTime)
                {
                    //投诉行动游戏结束
                    QuestEventManager.Instance.Cmd_GetIncome(-2);
                    GuestPhase = (int)GuestPhaseEnum.离开;
                }
                #endregion
                break;
            case (int)GuestPhaseEnum.快嚼快嚼:
                #region
                //倒计时，手动结束
                Timer += Time.deltaTime;
                if (Timer >= KeepTime)
                {
                    GuestPhase = (int)GuestPhaseEnum.离开;
                }
                #endregion
                break;
            case (int)GuestPhaseEnum.清理:
                #region
                // Waits until outside code clears CleanOtherGuest, then leaves.
                if (CleanOtherGuest)
                {
                    //等候
                }
                else
                {
                    GuestPhase = (int)GuestPhaseEnum.离开;
                }
                #endregion
                break;
            case (int)GuestPhaseEnum.支付:
                #region
                //计时器，更换支付选项
                if (HoldTimer > 0)
                {
                    HoldTimer -= Time.deltaTime;
                    if (HoldTimer <= 0)
                    {
                        PaySelection = UnityEngine.Random.Range(0, 4);

                        //如果存在特殊行动并且钻石够了，钻石生成
                        if (SPSkill && ExtraAction_PatrickStar.DiamondCount >= 5)
                        {
                            PaySelection = 3;
                        }

                        HoldTimer = HoldTime;
                        P_ChangeSelection = true;
                    }
                }
                Timer += Time.deltaTime;

                if (Timer >= KeepTime)
                {
                    //如果不给钻石，清空隐藏的货币
                    if (PaySelection != 3)
                    {
                        HideCoin = 0;
                    }
                    else
                    {
                        HideCoin *= 3;
                    }

                    Cmd_LootDrop_PatrickStar(PaySelection, HideCoin);
                    // DiamondCount is static and so shared by all guests: a diamond resets it, any
                    // other payment adds one.
                    if (PaySelection == 3)
                    {
                        ExtraAction_PatrickStar.DiamondCount = 0;
                    }
                    else
                    {
                        ExtraAction_PatrickStar.DiamondCount += 1;
                    }
                    GuestPhase = (int)GuestPhaseEnum.离开;
                }
                #endregion
                break;
            case (int)GuestPhaseEnum.等巧克力之家:
                #region
                //倒计时，手动结束
                Timer += Time.deltaTime;
                if (Timer >= KeepTime)
                {
                    GuestPhase = (int)GuestPhaseEnum.离开;
                }
                #endregion
                break;
            case (int)GuestPhaseEnum.等004:
                #region
                //倒计时，手动结束
                Timer += Time.deltaTime;
                if (Timer >= KeepTime)
                {
                    GuestPhase = (int)GuestPhaseEnum.离开;
                }
                #endregion
                break;
            case (int)GuestPhaseEnum.等巧克力娃:
                #region
                //倒计时，手动结束
                Timer -= Time.deltaTime;

                if (Timer <= 0)
                {
                    GuestPhase = (int)GuestPhaseEnum.离开;
                }
                #endregion
                break;
            case (int)GuestPhaseEnum.拉里蓄力:
                #region

                // One-time setup like leaving, but the walk goes to a named scene point; arrival
                // gives a fixed 5-second 拉里大招 phase before the guest leaves.
                if (!NowChargeAction)
                {
                    GuestArt.raycastTarget = false;
                    TopLineActive = false;
                    Manager.Cmd_DeleteLineInfo(this);
                    Manager.GuestList.Remove(gameObject);

                    NowChargeAction = true;
                    followPosition = GuestRect.anchoredPosition;
                    NowMoveDis = 0;
                    LarryPoint = GameObject.Find("拉里蓄力点位").GetComponent<RectTransform>().anchoredPosition;
                    MoveDis = Vector2.Distance(LarryPoint, followPosition);
                }

                NowMoveDis += MoveSpeed * MoveSpeedRate * Time.deltaTime;
                GuestRect.anchoredPosition = Vector2.Lerp(followPosition, LarryPoint, NowMoveDis / MoveDis);

                if (NowMoveDis >= MoveDis)
                {
                    Timer = 0;
                    KeepTime = 5;
                    GuestPhase = (int)GuestPhaseEnum.拉里大招;
                }
                #endregion
                break;
            case (int)GuestPhaseEnum.拉里大招:
                #region
                //倒计时，手动结束
                Timer += Time.deltaTime;

                if (Timer >= KeepTime)
                {
                    GuestPhase = (int)GuestPhaseEnum.离开;
                }
                #endregion
                break;
            case (int)GuestPhaseEnum.女巫南瓜头:
                #region

                //看有没有糖果了
                if (TopLineActive)
                {
                    // Raised every frame while at the head, so the need for candy stays flagged
                    // until one of the branches clears it.
                    NeedCandyEvent.PremiseEvent.Active = true;

                    //有糖果的时候
                    if (GetCandyEvent.PremiseEvent.Active)
                    {
                        Manager.CandyCount += 1;

                        //完结条件
                        NeedCandyEvent.PremiseEvent.Active = false;
                        GetCandyEvent.PremiseEvent.Active = false;

                        // A served candy doubles the payout multiplier; Timer is not reset, so
                        // time spent here still counts in the following 等待食物 phase.
                        PayRateValue *= 2;

                        if (PatienceWaiting)
                        {
                            PatienceWaiting = QuestData_GuestInfo.Instance.Cmd_AbleGiveConfirm();
                        }
                        GuestPhase = (int)GuestPhaseEnum.等待食物;
                    }
                    //没有有糖果的事件
                    else if (!HaveCandyEvent.PremiseEvent.Active)
                    {
                        NeedCandyEvent.PremiseEvent.Active = false;
                        GuestPhase = (int)GuestPhaseEnum.离开;
                    }

                    //倒计时的兜底
                    Timer += Time.deltaTime;

                    if (Timer >= KeepTime)
                    {
                        GuestPhase = (int)GuestPhaseEnum.离开;
                    }
                }
                #endregion
                break;
            case (int)GuestPhaseEnum.老管家:
                #region
                //计时器，倒计时
                Timer += Time.deltaTime;

                if (Timer >= KeepTime)
                {
                    GuestPhase = (int)GuestPhaseEnum.离开;
                }
                #endregion
                break;
            case (int)GuestPhaseEnum.巧克力金币倒计时:
                #region
                //计时器，倒计时
                Timer += Time.deltaTime;
                if(Timer >= KeepTime )
                {
                    GuestPhase = (int)GuestPhaseEnum.离开;
                }
                #endregion
                break;
            case (int)GuestPhaseEnum.铲子杀人魔:
                #region
                // The killer walks from StartPos to EndPos at half the normal rate plus the shared
                // SpeedRate; once there, its component is asked to confirm the move every frame.
                if (NowMoveDis / MoveDis < 1)
                {
                    NowMoveDis += MoveSpeed * (MoveSpeedRate * 0.5f + GuestAction_SplateKiller_Globle.SpeedRate) * Time.deltaTime;
                    GuestRect.anchoredPosition = Vector2.Lerp(StartPos, EndPos, NowMoveDis / MoveDis);
                }
                else
                {
                    this.GetComponent<GuestAction_SplateKiller>().Cmd_MoveInfoConfirm();
                }
                
                // The killer leaves as soon as the quest stops, whatever point it has reached.
                if (!QuestEventManager.Instance.QuestStart)
                {
                    GuestPhase = (int)GuestPhaseEnum.离开;
                }
                #endregion
                break;
            case (int)GuestPhaseEnum.汇合:
                #region
                // Single-frame step: the guest rejoins its line, marks the killer answer found,
                // and starts a normal queue walk from where it stands.
                PlayerDataManager.Instance.GuestLineList[StayPoint].GuestList.Add(this);
                GuestAction_SplateKiller_Globle.BeenFindAnswer = true;
                gameObject.transform.SetAsFirstSibling();
                NowMoveDis = 0;

                StartPoint = GuestRect.anchoredPosition;
                MoveDis = Vector2.Distance(StartPoint, followPosition);
                GuestPhase = (int)GuestPhaseEnum.等候;
                Manager.Cmd_TopLineConfirm();
                #endregion
                break;
            case (int)GuestPhaseEnum.巧克力冒险地图处理:
                #region
                //计时器，倒计时
                Timer += Time.deltaTime;

                if (Timer >= KeepTime)
                {
                    GuestPhase = (int)GuestPhaseEnum.离开;
                }
                #endregion
                break;
            case (int)GuestPhaseEnum.冰淇淋等候:
                #region
                //插入点位计算
                Vector2 IceCreamPos = IceCreamPoint;

                //对应的点位索引X偏移
                IceCreamPos.x -= Manager.WaitingIceCreamGuest.IndexOf(this)*100;

                MoveDis = Vector2.Distance(StartPoint, IceCreamPos);


                //前往冰淇淋点位的移动
                if (MoveDis > NowMoveDis)
                {
                    NowMoveDis += MoveSpeed * MoveSpeedRate * Time.deltaTime;
                }
                GuestRect.anchoredPosition = Vector2.Lerp(StartPoint, IceCreamPos, NowMoveDis / MoveDis);

                // Only the first guest in the queue acts on arrival, and the break then skips the
                // remaining checks for this frame.
                if (NowMoveDis >= MoveDis && Manager.WaitingIceCreamGuest.IndexOf(this)==0)
                {
                    switch (CurrectGuestInfo.GuestType)
                    {
                        case (int)GuestInfo.GuestTypeEnum.清风洋芋:
                        case (int)GuestInfo.GuestTypeEnum.蟹老板:
                            GuestPhase = (int)GuestPhaseEnum.按摩客人等候;
                            break;
                        default:
                            TakeIceCreamEvent.PremiseEvent.Active = true;
                            EventCenter.Instance.ChangeEvent.Invoke();
                            GuestPhase = (int)GuestPhaseEnum.冰淇淋倒计时;
                            break;
                    }
                    break;
                }

                //判定冰淇淋耐心结束
                if (HaveIceCreamEvent.PremiseEvent.Active == false)
                {
                    GuestPhase = (int)GuestPhaseEnum.冰淇淋耐心停止;
                }

                switch (Manager.Manager.QuestStart)
                {
                    case true:
                        //关卡进行的时候，允许倒计时
                        break;
                    case false:
                        //关卡结算了，让客人立即起跑
                        GuestPhase = (int)GuestPhaseEnum.离开;
                        break;
                }
                #endregion
                break;
            case (int)GuestPhaseEnum.冰淇淋倒计时:
                #region
                //等候后倒计时
                Timer += Time.deltaTime;

                if (Timer >= KeepTime)
                {
                    GuestPhase = (int)GuestPhaseEnum.冰淇淋食用;
                }
                #endregion
                break;
            case (int)GuestPhaseEnum.冰淇淋耐心停止:
                #region
                // Frees the machine, leaves the ice-cream queue and starts a normal queue walk
                // from the current position with the saved patience window.
                LvUp_IceCream.Instance.IcecreamMechinePhase = 3;

                Manager.WaitingIceCreamGuest.Remove(this);

                //等同于新创建时赋值
                Timer = 0;
                KeepTime = BaseKeepTime;

                //对应的点位建立
                StartPoint = GuestRect.anchoredPosition;
                MoveDis = Vector2.Distance(StartPoint, followPosition);
                NowMoveDis = 0;
                GuestPhase = (int)GuestPhaseEnum.等候;
                #endregion
                break;
            case (int)GuestPhaseEnum.冰淇淋等候停止:
                #region
                // Same as 冰淇淋耐心停止 but without setting the machine phase.
                Manager.WaitingIceCreamGuest.Remove(this);

                //等同于新创建时赋值
                Timer = 0;
                KeepTime = BaseKeepTime;

                //对应的点位建立
                StartPoint = GuestRect.anchoredPosition;
                MoveDis = Vector2.Distance(StartPoint, followPosition);
                NowMoveDis = 0;
                GuestPhase = (int)GuestPhaseEnum.等候;
                #endregion
                break;
            case (int)GuestPhaseEnum.吃冰淇淋开始:
                #region
                //记录当前耐心，开始吃冰淇淋
                NowKeepTime_Ice = KeepTime;
                NowTimer_Ice = Timer;
                KeepTime = TakeIceCreamTime;
                Timer = 0;
                GuestPhase = (int)GuestPhaseEnum.吃冰淇淋中;
                #endregion
                break;
            case (int)GuestPhaseEnum.吃冰淇淋中:
                #region
                Timer += Time.deltaTime;

                if (Timer >= KeepTime)
                {
                    GuestPhase = (int)GuestPhaseEnum.吃冰淇淋结束;
                }
                #endregion
                break;
            case (int)GuestPhaseEnum.吃冰淇淋恢复:
                #region
                //恢复原本的耐心
                KeepTime = NowKeepTime_Ice;
                Timer = NowTimer_Ice;
                GuestPhase = (int)GuestPhaseEnum.等待食物;
                #endregion
                break;
            case (int)GuestPhaseEnum.抓娃娃机离开:
                #region
                // Leaves the line and walks to CatcherPoint, which Start read from the scene.
                Manager.GuestLineList[StayPoint].GuestList.Remove(this);
                gameObject.transform.SetAsFirstSibling();

                StartPoint = GuestRect.anchoredPosition;
                NowMoveDis = 0;
                MoveDis = Vector2.Distance(StartPoint, CatcherPoint);
                GuestPhase = (int)GuestPhaseEnum.抓娃娃机移动;
                #endregion
                break;
            case (int)GuestPhaseEnum.抓娃娃机移动:
                #region
                if (MoveDis > NowMoveDis)
                {
                    NowMoveDis += MoveSpeed * MoveSpeedRate * Time.deltaTime;
                }
                GuestRect.anchoredPosition = Vector2.Lerp(StartPoint, CatcherPoint, NowMoveDis / MoveDis);

                if (NowMoveDis >= MoveDis)
                {
                    GuestPhase = (int)GuestPhaseEnum.抓娃娃机交互;
                }
                #endregion
                break;
            case (int)GuestPhaseEnum.抓娃娃机交互:
                #region
                // Kept first among its siblings every frame, so it draws behind its sibling
                // objects while at the machine.
                gameObject.transform.SetAsFirstSibling();
                #endregion
                break;
            case (int)GuestPhaseEnum.抓娃娃机返回:
                #region
                Manager.GuestLineList[StayPoint].GuestList.Add(this);
                // Each return from the machine doubles the saved patience window, so two trips
                // multiply it by four.
                BaseKeepTime *= 2;
                gameObject.transform.SetAsFirstSibling();

                StartPoint = GuestRect.anchoredPosition;
                MoveDis = Vector2.Distance(StartPoint, followPosition);
                NowMoveDis = 0;

                GuestPhase = (int)GuestPhaseEnum.等候;
                Manager.Cmd_TopLineConfirm();
                #endregion
                break;
            case (int)GuestPhaseEnum.被扇走:
                #region
                HideOrder = true;
                GuestPhase = (int)GuestPhaseEnum.离开;
                #endregion
                break;
            case (int)GuestPhaseEnum.海神_大招_攻击:
                #region
                // Single-frame trigger; the following phase has no case here, so the sea-god
                // component has to move the guest on.
                this.GetComponent<GuestAction_SeaGod_SeaGodScene>().Cmd_Skill_01_Active();
                GuestPhase = (int)GuestPhaseEnum.海神_大招_爆炸倒计时;
                #endregion
                break;
            case (int)GuestPhaseEnum.海神_技能_蓄力:
                #region
                // Same walk setup as 拉里蓄力 but without Cmd_DeleteLineInfo; the skill then charges
                // for 5 seconds.
                if (!NowChargeAction)
                {
                    TopLineActive = false;
                    Manager.GuestList.Remove(gameObject);
                    NowChargeAction = true;
                    followPosition = GuestRect.anchoredPosition;
                    NowMoveDis = 0;
                    LarryPoint = GameObject.Find("拉里蓄力点位").GetComponent<RectTransform>().anchoredPosition;
                    MoveDis = Vector2.Distance(LarryPoint, followPosition);
                }

                NowMoveDis += MoveSpeed * MoveSpeedRate * Time.deltaTime;
                GuestRect.anchoredPosition = Vector2.Lerp(followPosition, LarryPoint, NowMoveDis / MoveDis);

                if (NowMoveDis >= MoveDis)
                {
                    Timer = 0;
                    KeepTime = 5;
                    GuestPhase = (int)GuestPhaseEnum.海神_技能_大招;
                }
                #endregion
                break;
            case (int)GuestPhaseEnum.海神_技能_大招:
                #region
                Timer += Time.deltaTime;
                if(Timer >= KeepTime)
                {
                    this.GetComponent<GuestAction_SeaGod_SeaGodScene>().Cmd_Skill02_Active();
                    GuestPhase = (int)GuestPhaseEnum.海神_大招_等待结束;
                }
                else
                {
                    this.GetComponent<GuestAction_SeaGod_SeaGodScene>().Cmd_Skill_02_Prepare();
                    //动画正在播放
                }
                #endregion
                break;
            case (int)GuestPhaseEnum.海神_汲水:
                #region
                this.GetComponent<GuestAction_SeaGod_SeaGodScene>().Cmd_Skill03_Active();
                GuestPhase = (int)GuestPhaseEnum.海神_汲水_等待结束;
                #endregion
                break;
            case (int)GuestPhaseEnum.带着炸物走:
                #region
                //倒计时，手动结束
                GetCoral_Timer += Time.deltaTime;
                if (GetCoral_Timer >= GetCoral_Time)
                {
                    GetCoral_Timer = 0;
                    if (GuestOrder.Info.Count > 0)
                    {
                        GuestPhase = (int)GuestPhaseEnum.等待食物;
                    }
                    else
                    {
                        GuestPhase = (int)GuestPhaseEnum.离开;
                    }
                }
                #endregion
                break;
        }
    }

    private void OnDestroy()
    {
        // Skipped when the manager is gone and for the 汤店 type; otherwise the type is removed from
        // Manager.SPTypeList, with exceptions for the two cases below.
        if(Manager!=null && CurrectGuestInfo.GuestType != (int)GuestInfo.GuestTypeEnum.汤店)
        {
            switch (CurrectGuestInfo.GuestType)
            {
                case (int)GuestInfo.GuestTypeEnum.铲子杀人魔:
                    // A served killer counts toward the global order tally, while an unserved one
                    // is spawned again if the quest is still running.
                    if (OrderComplete)
                    {
                        GuestAction_SplateKiller_Globle.OrderCount += 1;
                        Manager.SPTypeList.Remove(CurrectGuestInfo.GuestType);
                    }
                    else
                    {
                        //防止退出
                        if (PlayerDataManager.Instance != null && QuestEventManager.Instance.QuestStart == true)
                        {
                            GuestAction_SplateKiller_Globle.BeenFindAnswer = false;
                            PlayerDataManager.Instance.BeforeSPEvent.Remove(CurrectGuestInfo.GuestType);
                            PlayerDataManager.Instance.Cmd_CreatCurrecrtGuest(CurrectGuestInfo, false); 
                        }
                    }
                    break;
                case (int)GuestInfo.GuestTypeEnum.带砖的吃播:
                    // This type is removed from SPTypeList only while its BBQ cover event is
                    // inactive.
                    if(this.GetComponent<GuestAction_Gold>().BBQCoverEvent.PremiseEvent.Active == false)
                    {
                        Manager.SPTypeList.Remove(CurrectGuestInfo.GuestType);
                    }
                    break;
                default:
                    Manager.SPTypeList.Remove(CurrectGuestInfo.GuestType);
                    break;
            }
        }
    }

    //负责耐心损耗和回归
    public virtual void Cmd_PatienceConfirm()
    {
        //给太多过滤
        if (NoPation == false && Animation_SquidwardTentacles.Instance.TooMuchGuest == true)
        {
            NoPation = true;
            WaitSpeedValue += 0.1f;
        }
        if (NoPation == true && Animation_SquidwardTentacles.Instance.TooMuchGuest == false)
        {
            NoPation = false;
            WaitSpeedValue -= 0.1f;
        }

        //章鱼哥和威廉对骂时的耐心损耗
        if (Animation_SquidwardTentacles.Instance.FancysonInScene)
        {
            // Adds 0.01 speed per second of argument and remembers the total, so 5 seconds add
            // 0.05 and the whole 0.05 is removed when it ends.
            AngryTakoTimer -= Time.deltaTime;
            if (AngryTakoTimer <= 0)
            {
                AngryTakoTimer = 1f;
                AngryTakoValue += 0.01f;
                WaitSpeedValue += 0.01f;
            }
        }
        else
        {
            AngryTakoTimer = 0;
            if (AngryTakoValue > 0)
            {
                WaitSpeedValue -= AngryTakoValue;
                AngryTakoValue = 0;
            }
        }

        //杀手相关
        if (GuestAction_SplateKiller_Globle.DangerRate > 0)
        {
            // Shows the fear mark only on the waiting head-of-line guest and never on the killer
            // itself.
            if (GuestPhase == (int)GuestPhaseEnum.等待食物 && TopLineActive && CurrectGuestInfo.GuestType != (int)GuestInfo.GuestTypeEnum.铲子杀人魔)
            {
                this.GetComponentInChildren<GuestAction_MarkUnit>().Cmd_ActiveCurrectMark("恐惧");
            }
            KillerTimer += Time.deltaTime;
            if (KillerTimer > 1)
            {
                KillerTimer = 0;
                KillerValue += 0.01f;
                WaitSpeedValue += 0.01f;
            }
        }
        else
        {
            KillerTimer = 0;
            if (KillerValue > 0)
            {
                WaitSpeedValue -= KillerValue;
                KillerValue = 0;
            }
        }


        //出现竖笛信息
        if (Animation_SquidwardTentacles.Instance.StartPlayMusic && ClarinetNoise == false && Animation_SquidwardTentacles.Instance.NiceMusic <= 0)
        {
            ClarinetNoise = true;
            ExtraRate += 1;
        }
        //竖笛结束
        if (!Animation_SquidwardTentacles.Instance.StartPlayMusic && ClarinetNoise == true && Animation_SquidwardTentacles.Instance.NiceMusic <= 0)
        {
            ClarinetNoise = false;
            ExtraRate -= 1;
        }

        // The jungle burger lowers ExtraRate by 0.5 once, and nothing here restores it.
        if (GetJungleBurger && !JungleBurger)
        {
            JungleBurger = true;
            ExtraRate -= 0.5f;
        }
    }

    /// <summary> 比较点单 </summary>
    /// <param name="ButtonObj"></param>
    /// <returns></returns>
    public virtual bool Cmd_CompareOrder(GameObject ButtonObj)
    {
        //是否比对成功
        bool CompareResult = false;

        // Only objects carrying EventUnit_Inventory are compared; anything else returns false.
        switch (ButtonObj.GetComponent<EventUnit_Inventory>() != null)
        {
            case true:
                {
                    EventUnit_Inventory MealInventory = (ButtonObj.GetComponent<EventUnit_Inventory>());

                    CompareResult = Cmd_CompareOrderInventory(MealInventory);
                }
                break;
        }

        return CompareResult;
    }

    /// <summary> 针对物品栏单位做出的比对函数 </summary>
    /// <param name="Inventory"></param>
    /// <returns></returns>
    public virtual bool Cmd_CompareOrderInventory(EventUnit_Inventory Inventory)
    {
        //是否比对成功
        bool CompareResult = false;

        //先确定点菜类型
        string OrderType = Inventory.InventoryID.Split("_")[0];

        //获取比对物品栏内容
        List<Data_Trans> Orderlist = Inventory.ItemList;

        OrderInfo GetOrder = null;

        int Index = 0;

        // Scans orders in list order and settles at most one: the first unfinished order whose
        // checks pass, after which the loop breaks.
        foreach (OrderInfo TureOrder in GuestOrder.Info)
        {
            Index += 1;
            //类型确认
            if (TureOrder.OrderType == OrderType || TureOrder.OrderType == "随机")
            {
                //未被完成的点单
                if (TureOrder.Get == false)
                {
                    float AllScore = 0;
                    bool Complete = true;
                    bool SpecialComplete = true;
                    List<string> AddScoreIDList = new List<string>();

                    //记录物品栏的必要物品
                    int NecessaryCount = 0;

                    //计算物品信息
                    //计算分数
                    foreach (Data_Trans s in Orderlist)
                    {
                        // AllScore is the sum of Count times Score over all items and is stored on
                        // the order whether or not every item is full.
                        AllScore += s.Score * s.Count;

                        if (s.ID.Contains("必要"))
                        {
                            NecessaryCount += 1;
                            if (s.Count < s.MaxCount)
                            {
                                Complete = false;
                            }
                        }

                        // An item below MaxCount fails the order, except in a burger order with
                        // the special-burger level, where it only clears SpecialComplete; a short
                        // required item has already failed the order above.
                        if (s.Count < s.MaxCount)
                        {
                            //对不一样的蟹皇堡的特殊情况做出处理
                            if (TureOrder.OrderType.Contains("汉堡") && SpecialBugerEvent_Lv>0)
                            {
                                SpecialComplete = false;
                            }
                            else
                            {
                                Complete = false;
                            }
                        }
                    }

                    // For typed orders the inventory must hold exactly as many required items as
                    // the order lists, otherwise a full inventory still fails.
                    if (TureOrder.OrderType != "随机")
                    {
                        int NeedNecessaryCount = 0;
                        foreach (Data_Trans t in TureOrder.OrderList)
                        {
                            if (t.ID.Contains("必要"))
                            {
                                NeedNecessaryCount += 1;
                            }
                        }

                        if (NecessaryCount != NeedNecessaryCount)
                        {
                            Complete = false;
                        }
                    }
                    //完成了订单
                    if (Complete)
                    {
                        //发送指令：完成订单的热血
                        MenuPanel_MealDataConfirm.Cmd_MealExpConfirm(Inventory);

                        //如果存在饮食卡效果，生成效果问候
                        if(MealEffectInfo_Manager.Instance!=null && MealEffectInfo_Manager.Instance.enabled)
                        {
                            MealEffectInfo_Manager.Cmd_MealEffectInfo_Guest(this, Inventory);
                        }

                        //基础价格取餐盒部分，额外价格取餐品部分
                        float CoinValue = Inventory.BasePrice + Inventory.ExtraPrice;

                        //更多餐品价格
                        float CoinValue_Drink = Inventory.BasePrice + Inventory.ExtraPrice;

                        foreach (Data_Trans s in Orderlist)
                        {
                            CoinValue += s.Count * s.Score;
                            CoinValue_Drink += s.MaxCount * s.Score;
                            if (TureOrder.OrderType == "汉堡" && CurrectGuestInfo.GuestType == (int) GuestInfo.GuestTypeEnum.海霸王 && s.ID == "汉堡腌菜_必要" && s.Count>0)
                            {
                                HavePickle = true;
                            }
                        }

                        //等级物品栏价值上升
                        CoinValue *= Inventory.PriceRate;

                        // Inventory counts are cleared only after pricing, and the global refresh
                        // flag lets the inventory display update.
                        foreach (Data_Trans s in Orderlist)
                        {
                            s.Count = 0;
                        }
                        GlobalInventory.Instance.refreshEvent = true;

                        //给出点菜分数奖励
                        int CoinCount = 0;
                        // A burger settled by the special-burger rule pays a flat
                        // SpecialBugerEvent_Lv coins instead of its price.
                        if (!SpecialComplete)
                        {
                            CoinCount = SpecialBugerEvent_Lv;
                        }
                        else
                        {
                            CoinCount = (int)CoinValue;
                        }

                        
                        CompareResult = true;
                        GetOrder = TureOrder;
                        TureOrder.Get = true;
                        TureOrder.Score = AllScore;

                        // The seaweed-drink bonus is added to one order only, then cleared.
                        if(DrinkValuePlus)
                        {
                            DrinkValuePlus = false;
                            CoinCount += DrinkValue;
                        }

                        // Order of adjustments: multiplier with truncation, then +1 while a combo
                        // is running, then the chance-based +1; e.g. 7 coins at 1.5 become 10,
                        // then 11 with a combo.
                        CoinCount = (int)(CoinCount * PayRateValue);
                        //连击影响下
                        if (ComboManager.Instance != null && ComboManager.Instance.NowCombeCount > 0)
                        {
                            CoinCount += 1;
                        }

                        //小费相关
                        if(QuestEventManager.Instance.TipMode && GiveTip)
                        {
                            TotalTipCount += QuestData_GameFinishInfo_Tip.Instance.Cmd_TipValueConfirm(TureOrder.OrderType);
                        }
                        //每个订单提供1小费的概率
                        if (UnityEngine.Random.Range(0, 100) < Base_ExtraTip)
                        {
                            CoinCount += 1;
                        }

                        // 海霸王 and 派大星 pool the coins in HideCoin, a fake-mode 大富翁 pays nothing,
                        // and all other types drop coins now.
                        switch (CurrectGuestInfo.GuestType)
                        {
                            case (int)GuestInfo.GuestTypeEnum.海霸王:
                                HideCoin += CoinCount;
                                break;
                            case (int)GuestInfo.GuestTypeEnum.派大星:
                                HideCoin += CoinCount;
                                break;
                            case (int)GuestInfo.GuestTypeEnum.大富翁:
                                if (!this.GetComponent<GuestAction_Salesman>().FakeMode)
                                {
                                    Cmd_CoinDrop_Confirm(CoinCount, 0);
                                }
                                break;
                            case (int)GuestInfo.GuestTypeEnum.蟹老板:
                                Cmd_CoinDrop_Confirm(CoinCount, 0);
                                this.GetComponent<GuestAction_Cooker>().Cmd_GetIceCtream(1);
                                break;
                            default:
                                Cmd_CoinDrop_Confirm(CoinCount, 0);
                                break;
                        }

                        if (CompareResult)
                        {
                            if (!Manager.Manager.LikeMode && ComboManager.Instance != null)
                            {
                                ComboManager.Instance.Cmd_CombeActive();
                            }

                            //rogue
                            if(RogueMode_Manager.Instance!=null)
                            {
                                RogueMode_Manager.Instance.Cmd_RogueMode_GetScore(1);
                            }

                            EventCenter.Instance.ChangeEvent.Invoke();
                            TakeOrderEvent.PremiseEvent.Active = true;
                        }

                        break;
                    }
                }
            }
        }

        if (GetOrder != null)
        {
            // A settled order is recorded for combo chips and removed from the list; removal waits
            // until after the foreach so the list is not changed mid-loop.
            ComboList.Add(GetOrder.OrderType);
            GuestOrder.Info.Remove(GetOrder);
        }

        // The dirty burger empties the order list, so this serve finishes the guest.
        if(GetDirtyBurger)
        {
            GuestOrder.Info.Clear();
        }

        //血腥玛丽的晕眩
        if (DrinkStun)
        {
            DrinkStun = false;
            DrinkStun_Timer = DrinkStun_Time;
            SpecialAnimator.Play("通用动画_晕眩");
        }

        bool IsComplete = true;
        if (GuestOrder.Info.Count > 0)
        {
            IsComplete = false;
        }

        // The drink swap applies only while orders remain, and only once.
        if (!IsComplete && Drink_Change)
        {
            Drink_Change = false;
            MealEffectInfo_Manager.Instance.Cmd_ChangeOrderToDrink(this);
        }



        if (IsComplete)
        {
            //结束给小费
            if (QuestEventManager.Instance.TipMode && GiveTip)
            {
                if (MenuPanel_MealDataConfirm.Instance.SetActive == true)
                {
                    TotalTipCount += 1;
                }
                //双倍小费的情况
                if (UnityEngine.Random.Range(0, 100) < DoubleTip)
                {
                    TotalTipCount *= 2;
                }

                QuestData_GameFinishInfo_Tip.Instance.Cmd_DropTip(StayPoint, TotalTipCount);
                TotalTipCount = 0;
            }

            if(Manager.Manager.LikeMode)
            {
                //连击组更新
                if (ComboManager.Instance != null)
                {
                    ComboManager.Instance.Cmd_CombeActive();
                    ComboManager.Instance.Cmd_LikeFly(this.gameObject);
                }
            }

            //隐藏客人解锁连击增加
            if(CurrectGuestInfo.GuestType ==(int) GuestInfo.GuestTypeEnum.汤店 && CurrectGuestInfo.GuestHard == -1)
            {
                if(LvUp_TopTimeChip.Instance!=null)
                {
                    LvUp_TopTimeChip.Instance.NowGuestCount += 1;
                }
            }
            
            // Combo chip coins plus one more when the meal-data panel is active are paid, or
            // pooled for 海霸王 and 派大星, by the type switch below.
            int ComboCoinValue = Cmd_ComboChipConfirm();
            //多连小费兼容
            if (MenuPanel_MealDataConfirm.Instance.SetActive == true)
            {
                ComboCoinValue += 1;
            }

            OrderComplete = true;
            switch (CurrectGuestInfo.GuestType)
            {
                // Pooling types get a 5-second follow-up phase; 派大星 also starts its selection
                // re-roll timer here.
                case (int)GuestInfo.GuestTypeEnum.海霸王:
                    HideCoin += ComboCoinValue;
                    GuestPhase = (int)GuestPhaseEnum.挨揍;
                    Timer = 0;
                    KeepTime = 5;
                    break;
                case (int)GuestInfo.GuestTypeEnum.派大星:
                    HideCoin += ComboCoinValue;
                    PaySelection = UnityEngine.Random.Range(0, 4);
                    GuestPhase = (int)GuestPhaseEnum.支付;
                    Timer = 0;
                    KeepTime = 5;
                    HoldTimer = HoldTime;
                    P_ChangeSelection = true;
                    break;
                case (int)GuestInfo.GuestTypeEnum.巧克力之家:
                    Cmd_CoinDrop_Confirm(ComboCoinValue, 0);
                    GuestPhase = (int)GuestPhaseEnum.等巧克力之家;
                    Timer = 0;
                    KeepTime = 3;
                    break;
                case (int)GuestInfo.GuestTypeEnum.副官:
                    Cmd_CoinDrop_Confirm(ComboCoinValue, 0);
                    GuestPhase = (int)GuestPhaseEnum.等巧克力娃;
                    KeepTime = Timer = this.GetComponent<GuestAction_BarnacleBoy>().EatingTime;
                    break;
                case (int)GuestInfo.GuestTypeEnum.拉里:
                    Cmd_CoinDrop_Confirm(ComboCoinValue, 0);
                    GuestPhase = (int)GuestPhaseEnum.拉里蓄力;
                    break;
                case (int)GuestInfo.GuestTypeEnum.海超人:
                    // Until MaxCompleteCount is reached this type gets a fresh order and stays,
                    // and only then leaves.
                    if(base.GetComponent<GuestAction_MermaidMan>().NowCompleteCount< base.GetComponent<GuestAction_MermaidMan>().MaxCompleteCount)
                    {
                        base.GetComponent<GuestAction_MermaidMan>().NowCompleteCount += 1;
                        base.GetComponent<GuestAction_MermaidMan>().Cmd_RefreshOrder();
                    }
                    else
                    {
                        GuestPhase = (int)GuestPhaseEnum.离开;
                    }
                    Cmd_CoinDrop_Confirm(ComboCoinValue, 0);
                    break;
                case (int)GuestInfo.GuestTypeEnum.大富翁:
                    if (this.GetComponent<GuestAction_Salesman>().FakeMode)
                    {
                        this.GetComponent<GuestAction_Salesman>().Cmd_GetChoco();
                    }
                    else
                    {
                        Cmd_CoinDrop_Confirm(ComboCoinValue, 0);
                    }
                    GuestPhase = (int)GuestPhaseEnum.离开;
                    break;
                case (int)GuestInfo.GuestTypeEnum.巧克力兄弟:
                    Cmd_CoinDrop_Confirm(ComboCoinValue, 0);
                    GuestPhase = (int)GuestPhaseEnum.等巧克力兄弟;
                    break;
                case (int)GuestInfo.GuestTypeEnum.老管家:
                    Cmd_CoinDrop_Confirm(ComboCoinValue, 0);
                    Timer = 0;
                    KeepTime = 2;
                    GuestPhase = (int)GuestPhaseEnum.老管家;
                    break;
                case (int)GuestInfo.GuestTypeEnum.带砖的吃播:
                    Cmd_CoinDrop_Confirm(ComboCoinValue, 0);
                    if (this.GetComponent<GuestAction_Gold>().Active)
                    {
                        Timer = 0;
                        KeepTime = 15;
                        GuestPhase = (int)GuestPhaseEnum.巧克力金币倒计时;
                    }
                    else
                    {
                        GuestPhase = (int)GuestPhaseEnum.离开;
                    }
                    break;
                case (int)GuestInfo.GuestTypeEnum.蟹老板:
                    Cmd_CoinDrop_Confirm(ComboCoinValue, 0);
                    GuestPhase = (int)GuestPhaseEnum.蟹老板蟹味翻倍;
                    break;
                case (int)GuestInfo.GuestTypeEnum.冒险家:
                    Cmd_CoinDrop_Confirm(ComboCoinValue, 0); 
                    if (this.GetComponent<GuestAction_Adventurer>().TakeConch)
                    {
                        GuestPhase = (int)GuestPhaseEnum.巧克力冒险地图处理;
                        Timer = 0;
                        KeepTime = 2;
                    }
                    else
                    {
                        GuestPhase = (int)GuestPhaseEnum.离开;
                    }
                    break;
                case (int)GuestInfo.GuestTypeEnum.飞天魔鬼:
                    Cmd_CoinDrop_Confirm(ComboCoinValue, 0);
                    GuestPhase = (int)GuestPhaseEnum.再度升士;
                    break;
                default:
                    Cmd_CoinDrop_Confirm(ComboCoinValue, 0);
                    GuestPhase = (int)GuestPhaseEnum.离开;
                    break;
            }
            // Deferred coins are flushed with Type -1, which always drops them, after the per-type
            // payout.
            Cmd_CoinDrop_Confirm(TotalCoinCount, -1);
            TotalCoinCount = 0;
            Manager.Cmd_NaNGuestConfirm();
        }
        // Fried coral overrides whatever phase was chosen above; 带着炸物走 then leaves if no orders
        // remain.
        if (GetCoral)
        {
            GetCoral = false;
            GuestPhase = (int)GuestPhaseEnum.带着炸物走;
        }

        return CompareResult;
    }

    public virtual void Cmd_CoinDrop_Confirm(int Value,int Type)
    {
        // PlayMode 0 and 1 behave the same, and other modes drop nothing; in PlayerMode 1 any Type
        // except -1 is added to TotalCoinCount instead of dropping.
        switch (QuestData_Calculator.Instance.PlayMode)
        {
            case 0:
                if (QuestData_Calculator.Instance.PlayerMode == 1)
                {
                    if (Type != -1)
                    {
                        TotalCoinCount += Value;
                        break;
                    }
                }
                //掉落硬币随机颜色
                while (Value > 0)
                {
                    if (Value >= 10)
                    {
                        Value -= 10;
                        Cmd_LootDrop(10);
                    }
                    else if (Value >= 5)
                    {
                        Value -= 5;
                        Cmd_LootDrop(5);
                    }
                    else if (Value >= 2)
                    {
                        Value -= 2;
                        Cmd_LootDrop(2);
                    }
                    else
                    {
                        Value -= 1;
                        Cmd_LootDrop(1);
                    }
                }
                break;
            case 1:
                if (QuestData_Calculator.Instance.PlayerMode == 1)
                {
                    if (Type != -1)
                    {
                        TotalCoinCount += Value;
                        break;
                    }
                }
                while (Value > 0)
                {
                    if (Value >= 10)
                    {
                        Value -= 10;
                        Cmd_LootDrop(10);
                    }
                    else if (Value >= 5)
                    {
                        Value -= 5;
                        Cmd_LootDrop(5);
                    }
                    else if (Value >= 2)
                    {
                        Value -= 2;
                        Cmd_LootDrop(2);
                    }
                    else
                    {
                        Value -= 1;
                        Cmd_LootDrop(1);
                    }
                }
                break;
        }
    }

    public virtual void Cmd_LootDrop(int CoinValue)
    {
        //创建硬币
        SingletonBase<BufferPoolManager>.GetInstance().GetObj("Prefab/Coin", (Coin)=> {

            Coin.transform.SetParent(CoinRangeInfo.Coin_Grid.transform);
            Coin.transform.localScale = new Vector3(1, 1, 1);

            //计算生成位置
            Vector2 ResultPos = Manager.CoinPoint[StayPoint].transform.GetComponent<RectTransform>().anchoredPosition;

            // Spread is ± CoinRandomValue.x horizontally but only upward by CoinRandomValue.y.
            ResultPos.x = UnityEngine.Random.Range(ResultPos.x - Manager.CoinRandomValue.x, ResultPos.x + Manager.CoinRandomValue.x);
            ResultPos.y = UnityEngine.Random.Range(ResultPos.y, ResultPos.y + Manager.CoinRandomValue.y);

            Coin.transform.GetComponent<RectTransform>().anchoredPosition = ResultPos;

            //判断硬币的类型
            GuestAction_UI_Coin CoinInfo = Coin.GetComponent<GuestAction_UI_Coin>();
            CoinInfo.Refresh = true;
            CoinInfo.Type = 0;
            CoinInfo.CoinValue = CoinValue;
        });
    }

    public virtual void Cmd_GetChoco()
    {
        //基础值
        float AllChocoValue = 0;
        int Index = 0;
        int h = 0;
        
        // Settles every unfinished order at full value, ExtraValue plus MaxCount times Score per
        // item: orders worth 7 and 4 give 11, and with PayRateValue 2 give 22.
        foreach (OrderInfo TureOrder in GuestOrder.Info)
        {
            if (TureOrder.Get == false)
            {
                AllChocoValue += TureOrder.ExtraValue;
                foreach(Data_Trans t in TureOrder.OrderList)
                {
                    AllChocoValue += (t.MaxCount) * t.Score;
                }
                h += 1;
                Index += 1;
                    
                // Orders are only marked Get and stay in GuestOrder.Info, and inventory counts are
                // not touched.
                TureOrder.Get = true;

                //连击影响下
                if (ComboManager.Instance != null && ComboManager.Instance.NowCombeCount > 0)
                {
                    AllChocoValue += 1;
                    Index += 1;
                }

                //小费相关
                if (QuestEventManager.Instance.TipMode && GiveTip)
                {
                    TotalTipCount += QuestData_GameFinishInfo_Tip.Instance.Cmd_TipValueConfirm(TureOrder.OrderType);
                }
            }
        }
        AllChocoValue *= PayRateValue;

        //清除给小费
        if (QuestEventManager.Instance.TipMode && GiveTip)
        {
            QuestData_GameFinishInfo_Tip.Instance.Cmd_DropTip(StayPoint, TotalTipCount);
            TotalTipCount = 0;
        }
        //rogue
        if (RogueMode_Manager.Instance != null)
        {
            // Rogue mode scores one point per order settled here.
            RogueMode_Manager.Instance.Cmd_RogueMode_GetScore(h);
        }

        OrderComplete = true;
        GetChoco = true;

        // The combo chip is computed from ComboList, which this method does not add to, so only
        // orders served one by one count toward it.
        int ComboCoinValue = Cmd_ComboChipConfirm();

        if (ComboManager.Instance != null)
        {
            ComboManager.Instance.Cmd_CombeActive();

            //连击组更新
            if (Manager.Manager.LikeMode)
            {
                ComboManager.Instance.Cmd_LikeFly(this.gameObject);
            }
        }

        TakeOrderEvent.PremiseEvent.Active = true;

        //隐藏客人解锁连击增加
        if (CurrectGuestInfo.GuestType == (int)GuestInfo.GuestTypeEnum.汤店 && CurrectGuestInfo.GuestHard == -1)
        {
            if (LvUp_TopTimeChip.Instance != null)
            {
                LvUp_TopTimeChip.Instance.NowGuestCount += 1;
            }
        }

        switch (CurrectGuestInfo.GuestType)
        {
            case (int)GuestInfo.GuestTypeEnum.派大星:
                // Patrick Star adds the whole value and the combo chip to the coins he holds for his
                // payment phase. Unlike Cmd_CompareOrderInventory, HoldTimer is not set here, so no
                // re-roll happens.
                HideCoin += (int)AllChocoValue + ComboCoinValue;
                PaySelection = UnityEngine.Random.Range(0, 4);

                GuestPhase = (int)GuestPhaseEnum.支付;
                Timer = 0;
                KeepTime = 5;
                break;
            case (int)GuestInfo.GuestTypeEnum.巧克力之家:
                // Unlike Cmd_CompareOrderInventory, the order value and the combo chip drop as two
                // separate payments, and this type waits 2 seconds instead of 3.
                Cmd_CoinDrop_Confirm((int)AllChocoValue, 0);
                Cmd_CoinDrop_Confirm(ComboCoinValue, 0);
                GuestPhase = (int)GuestPhaseEnum.等巧克力之家;
                Timer = 0;
                KeepTime = 2;
                break;
            case (int)GuestInfo.GuestTypeEnum.副官:
                Cmd_CoinDrop_Confirm((int)AllChocoValue, 0);
                Cmd_CoinDrop_Confirm(ComboCoinValue, 0);
                GuestPhase = (int)GuestPhaseEnum.等巧克力娃;
                KeepTime = Timer = this.GetComponent<GuestAction_BarnacleBoy>().EatingTime;
                break;
            case (int)GuestInfo.GuestTypeEnum.拉里:
                Cmd_CoinDrop_Confirm((int)AllChocoValue, 0);
                Cmd_CoinDrop_Confirm(ComboCoinValue, 0);
                GuestPhase = (int)GuestPhaseEnum.拉里蓄力;
                break;
            case (int)GuestInfo.GuestTypeEnum.海超人:
                if (base.GetComponent<GuestAction_MermaidMan>().NowCompleteCount < base.GetComponent<GuestAction_MermaidMan>().MaxCompleteCount)
                {
                    base.GetComponent<GuestAction_MermaidMan>().NowCompleteCount += 1;
                    base.GetComponent<GuestAction_MermaidMan>().Cmd_RefreshOrder();
                }
                else
                {
                    GuestPhase = (int)GuestPhaseEnum.离开;
                }
                Cmd_CoinDrop_Confirm((int)AllChocoValue, 0);
                Cmd_CoinDrop_Confirm(ComboCoinValue, 0);
                break;
            case (int)GuestInfo.GuestTypeEnum.大富翁:
                if (this.GetComponent<GuestAction_Salesman>().FakeMode)
                {
                    this.GetComponent<GuestAction_Salesman>().Cmd_GetChoco();
                }
                else
                {
                    Cmd_CoinDrop_Confirm((int)AllChocoValue, 0);
                    Cmd_CoinDrop_Confirm(ComboCoinValue, 0);
                }
                GuestPhase = (int)GuestPhaseEnum.离开;
                break;
            case (int)GuestInfo.GuestTypeEnum.巧克力兄弟:
                Cmd_CoinDrop_Confirm((int)AllChocoValue, 0);
                Cmd_CoinDrop_Confirm(ComboCoinValue, 0);
                GuestPhase = (int)GuestPhaseEnum.等巧克力兄弟;
                break;
            case (int)GuestInfo.GuestTypeEnum.老管家:
                Cmd_CoinDrop_Confirm((int)AllChocoValue, 0);
                Cmd_CoinDrop_Confirm(ComboCoinValue, 0);
                Timer = 0;
                KeepTime = 2;
                GuestPhase = (int)GuestPhaseEnum.老管家;
                break;
            case (int)GuestInfo.GuestTypeEnum.带砖的吃播:
                Cmd_CoinDrop_Confirm((int)AllChocoValue, 0);
                Cmd_CoinDrop_Confirm(ComboCoinValue, 0);
                if(this.GetComponent<GuestAction_Gold>().Active)
                {
                    Timer = 0;
                    KeepTime = 15;
                    GuestPhase = (int)GuestPhaseEnum.巧克力金币倒计时;
                }
                else
                {
                    GuestPhase = (int)GuestPhaseEnum.离开;
                }
                break;
            case (int)GuestInfo.GuestTypeEnum.蟹老板:
                Cmd_CoinDrop_Confirm((int)AllChocoValue, 0);
                Cmd_CoinDrop_Confirm(ComboCoinValue, 0);
                this.GetComponent<GuestAction_Cooker>().Cmd_GetIceCtream(1);
                GuestPhase = (int)GuestPhaseEnum.蟹老板蟹味翻倍;
                break;
            case (int)GuestInfo.GuestTypeEnum.飞天魔鬼:
                Cmd_CoinDrop_Confirm((int)AllChocoValue, 0);
                Cmd_CoinDrop_Confirm(ComboCoinValue, 0);
                GuestPhase = (int)GuestPhaseEnum.再度升士;
                break;
            default:
                Cmd_CoinDrop_Confirm((int)AllChocoValue, 0);
                Cmd_CoinDrop_Confirm(ComboCoinValue, 0);
                GuestPhase = (int)GuestPhaseEnum.离开;
                break;
        }
        Cmd_CoinDrop_Confirm(TotalCoinCount, -1);
        TotalCoinCount = 0;
    }

    /// <summary>
    /// Pays combo chips for completed orders grouped by type, counting full groups only; at level
    /// 1, types A, A, A, A, B give 3, and at level 2 they give 4.
    /// </summary>
    public virtual int Cmd_ComboChipConfirm()
    {
        //存在多连小费时
        if (ComboChipEvent_Lv > 0)
        {
            //基础值
            int BaseValue = 0;
            switch (ComboChipEvent_Lv)
            {
                case 1:
                    BaseValue = 3;
                    break;
                case 2:
                    BaseValue = 2;
                    break;
            }

            List<CountInfo> CountInfoList = new List<CountInfo>();

            foreach(string s in ComboList)
            {
                bool FindType = false;
                // CountInfo is a class, so incrementing c.Count in this loop updates the entry
                // held in the list.
                foreach(CountInfo c in CountInfoList)
                {
                    if(s == c.Type)
                    {
                        c.Count+=1;
                        FindType = true;
                        break;
                    }
                }

                if(!FindType)
                {
                    CountInfo Info = new CountInfo();
                    Info.Type = s;
                    Info.Count = 1;
                    CountInfoList.Add(Info);
                }
            }

            
            int Value = 0;

            foreach (CountInfo s in CountInfoList)
            {
                // Integer division drops partial groups: 5 of a type at group size 2 pays 4.
                Value += (int)(s.Count / BaseValue) * BaseValue;
            }
            return Value;
        }


        return 0;

    }

    public virtual void Cmd_IceCreamInfoConfirm()
    {
        HaveIceCreamEvent.PremiseEventID = "冰淇淋能够消耗";
        HaveIceCreamEvent.Cmd_LoadEvent();

        TakeIceCreamEvent.PremiseEventID = "冰淇淋出库";
        TakeIceCreamEvent.Cmd_LoadEvent();

        // Eating takes 3 seconds plus the ice-cream machine level, so level 2 gives 5 seconds.
        TakeIceCreamTime = 3;

        LvUpInfo IceYCmachine = QuestData_Calculator.Instance.Cmd_ReturnCurrectLvUpInfo("冰淇淋机");
        if (IceYCmachine != null)
        {
            TakeIceCreamTime += IceYCmachine.NowLv;
        }
    }

    /// <summary> 气泡鱼的移动，贝壳请求离开 </summary>
    public virtual void Cmd_ButtonDown_BubbleBass()
    {
        // Only acts in the 挨揍 phase: with the pickle the pooled coins drop at once through Type -1
        // and the guest chews for 2 seconds; without it the guest costs 2 income and leaves.
        if (GuestPhase == (int)GuestPhaseEnum.挨揍)
        {
            if (HavePickle)
            {
                GuestPhase = (int)GuestPhaseEnum.快嚼快嚼;
                Timer = 0;
                KeepTime = 2;
                Cmd_CoinDrop_Confirm(HideCoin, -1);
            }
            else
            {
                QuestEventManager.Instance.Cmd_GetIncome(-2);
                GuestPhase = (int)GuestPhaseEnum.离开;
            }
        }
    }

    /// <summary> 派大星的货物切换行动 </summary>
    public virtual void Cmd_ButtonDown_PatrickStar()
    {
        // Ends the payment window early; the next Update pays with whatever PaySelection is
        // showing.
        if(GuestPhase == (int)GuestPhaseEnum.支付)
        {
            Timer = KeepTime;
        }
    }

    public virtual void Cmd_LootDrop_PatrickStar(int PaySelection,int Value)
    {
        switch (PaySelection)
        {
            case 0:
                //创建物体
                GameObject Coin = Instantiate(PayItemPrefabList[0], CoinRangeInfo.Coin_Grid.transform);
                Coin.transform.localScale = new Vector3(1, 1, 1);
                //计算生成位置
                Vector2 ResultPos = Manager.CoinPoint[StayPoint].transform.GetComponent<RectTransform>().anchoredPosition;

                ResultPos.x = UnityEngine.Random.Range(ResultPos.x - Manager.CoinRandomValue.x, ResultPos.x + Manager.CoinRandomValue.x);
                ResultPos.y = UnityEngine.Random.Range(ResultPos.y- Manager.CoinRandomValue.y, ResultPos.y + Manager.CoinRandomValue.y);

                Coin.transform.GetComponent<RectTransform>().anchoredPosition = ResultPos;
                Coin.GetComponent<GuestAction_UI_Coin>().CoinValue = Value;
                break;
            case 1:
                SandyItemManager.Instance.Cmd_AddItem("派大星身份证", 1, JallyfishCreatPos);
                break;
            case 2:
                // Choice 2 spawns the prefab on the animation grid at JallyfishCreatPos.
                GameObject Null = Instantiate(PayItemPrefabList[2], AnimationRangeInfo.Animation_Grid.transform);
                Null.transform.position = JallyfishCreatPos.transform.position;
                break;
            case 3:
                //钻石
                GameObject Diamond = Instantiate(PayItemPrefabList[3], CoinRangeInfo.Coin_Grid.transform);
                Diamond.transform.localScale = new Vector3(1, 1, 1);
                //计算生成位置
                Vector2 ResultPos2 = Manager.CoinPoint[StayPoint].transform.GetComponent<RectTransform>().anchoredPosition;

                ResultPos2.x = UnityEngine.Random.Range(ResultPos2.x - Manager.CoinRandomValue.x, ResultPos2.x + Manager.CoinRandomValue.x);
                ResultPos2.y = UnityEngine.Random.Range(ResultPos2.y - Manager.CoinRandomValue.y, ResultPos2.y + Manager.CoinRandomValue.y);

                Diamond.transform.GetComponent<RectTransform>().anchoredPosition = ResultPos2;
                GuestAction_UI_Coin DiamondInfo = Diamond.GetComponent<GuestAction_UI_Coin>();

                // In PlayMode 3 the diamond is worth a fixed 5 with Type 3, whatever was pooled.
                if (DiamondInfo != null)
                {
                    DiamondInfo.CoinValue = Value;
                    if (QuestData_Calculator.Instance.PlayMode == 3)
                    {
                        DiamondInfo.CoinValue = 5;
                        DiamondInfo.Type = 3;
                    }
                }

                break;
        }
    }

    //再度点单的函数
    public virtual void Cmd_BackForOrder()
    {
        //先归零一些参数
        DrinkValue = 0;
        ComboList = new List<string>();
        OrderComplete = false;
        GuestArt.raycastTarget = true;
        Manager.GuestList.Add(gameObject);
        this.gameObject.transform.SetAsFirstSibling();
        Manager.GuestLineList[StayPoint].GuestList.Add(this);
        SkillMode = false;
        LeaveAction = false;
        GiveTip = true;

        GuestOrder = OrderManager.Instance.Cmd_RandomOrder(CurrectGuestInfo.GuestHard);
        this.GetComponentInChildren<GuestAction_UI_Order>().Cmd_ShowOrderInfo();

        Timer = 0;

        KeepTime = BaseKeepTime;

        StartPoint = GuestRect.anchoredPosition;
        // Walks back from the current position to the line point of StayPoint, then asks the
        // manager to recompute the head of the line.
        followPosition = PlayerDataManager.Instance.PointCounts[StayPoint].GetComponent<RectTransform>().anchoredPosition;
        NowMoveDis = 0;
        MoveDis = Vector2.Distance(StartPoint, followPosition);

        GuestPhase = (int)GuestPhaseEnum.等候;
        PlayerDataManager.Instance.Cmd_TopLineConfirm();
    }


    /// <summary> 点单过多时的删除服务 </summary>
    public virtual void Cmd_MaxOrderConfirm()
    {
        //上限十个
        int MaxCount = 10;

        // Caps the list at 10 by dropping entries from the end: 13 orders lose the last 3, and the
        // display is redrawn only when something was dropped.
        if(GuestOrder.Info.Count > MaxCount)
        {
            int InfoCount = GuestOrder.Info.Count - MaxCount;
            for (int i=0; i<InfoCount;i++ )
            {
                GuestOrder.Info.RemoveAt(GuestOrder.Info.Count - 1);
            }
            this.GetComponentInChildren<GuestAction_UI_Order>().Cmd_ShowOrderInfo();
        }
    }

    /// <summary>
    /// Per-type tally used only by Cmd_ComboChipConfirm.
    /// </summary>
    private class CountInfo
    {
        public string Type;
        public int Count;
    }

    [Header("耐心管理器部分——————————————————————————————————")]
    [Tooltip("持续时间计时速度阈值")]
    public float WaitSpeedValue = 1;
    [Tooltip("章鱼哥吹竖笛时造成的额外耐心损耗翻倍")]
    public float ExtraRate = 1;
}
