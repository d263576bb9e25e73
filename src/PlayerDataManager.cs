/*
 * Runs the customer side of a shop level as a singleton driven from Update. Each time the event
 * manager's global time event is raised, it draws a customer type according to the event's
 * activator string. It then either spawns a special unit (thief, burger thief, worm, or a
 * rush-hour start) or places an ordinary guest prefab on one of several queue points. SPTypeList
 * and BeforeSPEvent are shared across draws to keep types that are present, or were most recently
 * used, out of later draws, and a timed prune clears entries whose guests have left Guest_Grid.
 * Rush hour is a timer that keeps re-raising the global event with the "高峰期" activator, while
 * queue lines track which guest stands at the front and are thinned when the shop closes or a
 * guest's position turns NaN.
 */
using UnityEngine;
using UnityEngine.SceneManagement;
using System.Collections.Generic;

public class PlayerDataManager : MonoBehaviour
{
    /// <summary>
    /// Set in Awake by the first instance; any later instance removes its own component and leaves
    /// this reference unchanged.
    /// </summary>
    public static PlayerDataManager Instance;          //创建玩家管理器实例

    /// <summary>
    /// Taken from QuestData_Calculator.Instance in Awake when that exists; its AllGuestInfo is the
    /// candidate pool for every special-style draw.
    /// </summary>
    public QuestData_Calculator DataManager;
   
    /// <summary>
    /// When QuestData_Calculator.Instance exists, Awake assigns the very same list object that
    /// manager holds, so changes made on either side are seen by both. The "特殊事件" and "点赞模式" draws
    /// only accept IDs found in it.
    /// </summary>
    [Header("客人预制体管理——————————————————")]
    [Tooltip("可以登场的客人的列表")]
    public List<int> AbleGuestList;

    /// <summary>
    /// Active scene name read in Start; the special draws test it with Contains, so any scene whose
    /// name merely includes "SeaGodScene" or "DiningCarScene" counts.
    /// </summary>
    public string SceneID;
    /// <summary>
    /// Together with type 0, these are the types offered by the "正常营业" draw and by the normal-style
    /// half of the "爬塔模式" draw.
    /// </summary>
    [Tooltip("普通客人的列表")]
    public List<int> NormalGuestList;
    /// <summary>
    /// Searched by GuestType in Cmd_CreatCurrecrtGuest with the first match winning, so every
    /// ordinary type that can be drawn needs an entry here.
    /// </summary>
    [Tooltip("客人的预制体列表")]
    public List<GuestPerfabInfo> Guest_Prefabs;
    [Tooltip("客人的预制体")]
    public GameObject Guest_Prefab;
    [Tooltip("客人的预制体存储网格")]
    public GameObject Guest_Grid;
    [Tooltip("小偷的预制体")]
    public GameObject Thief_Prefab;
    [Tooltip("小偷的预制体存储网格")]
    public GameObject Thief_Grid;
    [Tooltip("汉堡小偷的预制体")]
    public List<GameObject> BurgerThief_Prefab;
    [Tooltip("虫子的预制体")]
    public GameObject Worm_Prefab;

    [Tooltip("小偷的预制体存储网格")]
    public GameObject BurgerThief_Grid;
    [Tooltip("客人的列表")]
    public List<GameObject> GuestList;
    /// <summary>
    /// Cmd_CreatCurrecrtGuest picks an int in [x, y) and multiplies it by 10 for the sideways
    /// offset; for (-2, 3) the offset is one of -20, -10, 0, 10 or 20.
    /// </summary>
    [Tooltip("客人排队时左右的偏差")]
    public Vector2Int StandPointRange;
    [Tooltip("引用事件管理器")]
    [HideInInspector]
    public QuestEventManager Manager;

    [Tooltip("引用订单管理器管理器")]
    [HideInInspector]
    public OrderManager OrderManager;

    /// <summary>
    /// Indexed with the same NowPointCount as GuestLineList and used for the wrap-around value
    /// Count - 1, so the two lists are expected to have the same length and order.
    /// </summary>
    [Tooltip("客人点位的数量，最多为10")]
    public List<GameObject> PointCounts;
    [Tooltip("客人点位列表")]
    public List<GuestLine> GuestLineList;
    /// <summary>
    /// Index of the next queue point to fill. It starts at the last point and moves down with
    /// wrap-around after each placement, so with three points guests go to 2, 1, 0, 2 and so on.
    /// </summary>
    [Tooltip("现在生成的客人所在的点位")]
    public int NowPointCount;
    /// <summary>
    /// Element 0 is where new guests appear and element 1 is their exit, which is also the end
    /// position handed to burger thieves.
    /// </summary>
    [Tooltip("盗贼的移动坐标")]
    public GameObject[] MovePos;
    /// <summary>
    /// Thieves start at element 0 and are given element 1 as their end position.
    /// </summary>
    [Tooltip("盗贼的移动坐标")]
    public GameObject[] ThiefMovePos;

    /// <summary>
    /// A worm starts at element 0 or 1 at random and receives every element as its movement range.
    /// </summary>
    [Tooltip("虫子的移动坐标")]
    public RectTransform[] WormMovePos;

    /// <summary>
    /// Guest types currently in play, which new draws leave out. A type is added when it is drawn
    /// or spawned, type 4 is removed when rush hour ends, and Cmd_UnInSceneUnitConfirm drops other
    /// types once no guest of that type remains under Guest_Grid.
    /// </summary>
    [Tooltip("特殊事件列表")]
    public List<int> SPTypeList;
    /// <summary>
    /// Holds only the most recently spawned special type, because every add is followed by removing
    /// the oldest entry once the count exceeds one. Special draws skip this type, so the same
    /// special cannot come twice in a row even after it has left.
    /// </summary>
    [Tooltip("之前触发过的特殊事件")]
    public List<int> BeforeSPEvent;


    /// <summary>
    /// Looked up by name in Start. Its Active flag marks a running rush hour; spawning type 4 sets
    /// it, and it is cleared when the period ends or while the quest is not running.
    /// </summary>
    [Tooltip("高峰期事件")]
    public EventInfoData TopTimeEvent;
    /// <summary>
    /// Looked up by name in Start and set active each time an ordinary guest is placed.
    /// </summary>
    EventInfoData GuestEvent;

    [Header("冰淇淋机排队管理————————————————")]
    [Tooltip("冰淇淋机的坐标")]
    public RectTransform IcecreamPoint;

    /// <summary>
    /// Only read in Cmd_NaNGuestConfirm, where removing the guest at index 0 also sets the ice
    /// cream machine phase to 3.
    /// </summary>
    [Tooltip("等待冰淇淋的客人的列表")]
    public List<GuestAction> WaitingIceCreamGuest;

    /// <summary>
    /// Per-line index limit used by Cmd_CloseConfirm. Guests at an index greater than this value
    /// are marked, so RetainedGuest + 1 guests keep their phase in each line; with 1, a line of
    /// four keeps indices 0 and 1.
    /// </summary>
    [Header("关店状态管理——————————————————")]
    [Tooltip("打烊时后排留存的客人")]
    public int RetainedGuest;

    /// <summary>
    /// Holds the QuestStart value seen on the previous frame, so Update can act exactly once when
    /// the quest changes from running to stopped.
    /// </summary>
    [Tooltip("开店状态")]
    public bool ShopOpen;


    [Header("货币掉落管理——————————————————")]
    public List<GameObject> CoinPoint;

    public Vector2 CoinRandomValue;

    /// <summary>
    /// Type 20 only becomes eligible in a "DiningCarScene" scene once this reaches 2. The counter
    /// is reset to 0 as soon as type 20 qualifies, whether or not the draw then picks it.
    /// </summary>
    [Header("深海餐车特殊事件管理——————————————————")]
    public int CandyCount;

    /// <summary>
    /// Stays false until Cmd_LoadUnit has found both thief grids; until then Update does nothing
    /// else.
    /// </summary>
    bool PointComplete = false;

    /// <summary>
    /// RushHour_Time is divided by this in Cmd_TopTimeEvent to give the gap between rush-hour
    /// raises.
    /// </summary>
    [Header("高峰期事件执行变量————————————————————————————")]
    [Tooltip("高峰期人数计数")]
    public int TopTimeCount;
    [Tooltip("高峰期持续计时器")]
    public float TopTimeEvent_Timer;
    [Tooltip("高峰期等待计时器")]
    public float TopTimeEvent_HoldTimer;
    /// <summary>
    /// Only used by Cmd_TopTimeEvent_BackUp, which counts it down 3, 2, 1 and then back to 3.
    /// </summary>
    [Tooltip("高峰期等待时间值")]
    public float TopTimeEvent_HoldTime = 3f;

    /// <summary>
    /// Time gathered since the last prune in Cmd_UnInSceneUnitConfirm.
    /// </summary>
    float RestTimer;
    private void Awake()
    {
        // A second manager removes only this component, not its GameObject, and returns before
        // touching any data.
        if (Instance != null) //防止创建多个实例
        {
            Destroy(this); return;
        }
        Instance = this; //房钱类为单例类
      

        // Without a QuestData_Calculator instance, DataManager and AbleGuestList keep their
        // inspector values.
        if (QuestData_Calculator.Instance != null)
        {
            DataManager = QuestData_Calculator.Instance;

            AbleGuestList = QuestData_Calculator.Instance.AbleGuestList;

          

        }//读取
    }

    // Start is called before the first frame update
    void Start()
    {
        // The capacity check in Cmd_TimeEvent_HaveGuest and the placement in
        // Cmd_CreatCurrecrtGuest both walk downward from here.
        NowPointCount = PointCounts.Count - 1; //计算排队的初始值
        // Both managers must sit on this same GameObject; Update and Cmd_CreatCurrecrtGuest use
        // them directly.
        Manager = GetComponent<QuestEventManager>(); //约定事件管理器
        OrderManager = GetComponent<OrderManager>(); //约定订单管理器
        // The names must match events registered in EventCenter; these two events are fetched once
        // here and reused every frame.
        TopTimeEvent = EventCenter.Instance.Cmd_ReturnCurrectEvent("高峰期");

        GuestEvent = EventCenter.Instance.Cmd_ReturnCurrectEvent("章鱼哥迎宾");

        // GameObject.Find only returns active objects with this exact name; if either grid is
        // missing now, Cmd_LoadUnit keeps retrying from Update.
        Thief_Grid = GameObject.Find("小偷（蟹老板）存储网格");

        BurgerThief_Grid = GameObject.Find("小偷（痞老板）存储网格");

        QuestData_GuestInfo.Instance.Cmd_GuestLvConfirm();

        SceneID = SceneManager.GetActiveScene().name;

    }

    /// <summary>
    /// Called every frame from Update until both grids are found. It only searches for grids that
    /// are still null, and once both exist it sets PointComplete, after which Update stops calling
    /// it.
    /// </summary>
    public virtual void Cmd_LoadUnit()
    {
        if (Thief_Grid == null)
        {
            Thief_Grid = GameObject.Find("小偷（蟹老板）存储网格");
        }

        if (BurgerThief_Grid == null)
        {
            BurgerThief_Grid = GameObject.Find("小偷（痞老板）存储网格");
        }

        if (Thief_Grid != null && BurgerThief_Grid != null)
        {
            PointComplete = true;
        }
    }

    // Update is called once per frame
    void Update()
    {
        // Spawning, rush hour and pruning all wait until the thief grids exist, because special
        // spawns parent their units to them.
        if (!PointComplete)
        {
            Cmd_LoadUnit(); return;
        }
        // Clearing the flag after the draw makes each raise produce at most one draw and lets
        // Cmd_TopTimeEvent raise it again.
        if (Manager.GlobalTimeEvent.Active) //如果全局时间事件判定为真，则生成的客人类型进行修正
        {
            Cmd_TimeEvent_HaveGuest(); //修正后进行区块生成

            Manager.GlobalTimeEvent.Active = false;//行为结束后，进行不可执行状态
        }

        // Rush hour only advances while the quest is running; while it is not, the event is
        // switched off on every frame.
        if (QuestEventManager.Instance.QuestStart)
        {
            Cmd_TopTimeEvent();
        }
        else
        {
            TopTimeEvent.Active = false;
        }

        // ShopOpen follows QuestStart so that the close handling below runs only on the frame
        // where QuestStart turns false.
        if (QuestEventManager.Instance.QuestStart && !ShopOpen)
        {
            ShopOpen = true;
        }

        if (!QuestEventManager.Instance.QuestStart && ShopOpen)
        {
            ShopOpen = false;

            // In rogue mode, closing does not mark any guests.
            if (!QuestEventManager.Instance.RogueMode)
            {
                Cmd_CloseConfirm();
            }
        }

        // Called every frame, but it only does work once more than 0.2 seconds have gathered.
        Cmd_UnInSceneUnitConfirm();



    }


    /// <summary>
    /// Draws one guest type according to the global event's activator, then creates it. Nothing
    /// happens when GuestList already holds MaxGuestCount guests or when the activator matches no
    /// case. Types 1, 4, 5 and 13 are handled as special units and never join a queue line. Any
    /// other type goes to a queue point with room, and it is placed anyway in rogue mode or during
    /// rush hour with an upgraded line.
    /// </summary>
    public virtual void Cmd_TimeEvent_HaveGuest()
    {
        if (GuestList.Count < Manager.MaxGuestCount)//如果客人小于四个则生效
        {
            GuestInfo TempInfo = null; //临时客人

            switch (Manager.GlobalTimeEvent.EventActiver) //读取事件激活器
            {
                // Rush-hour draws always give a plain type 0, with GuestHard -1 passed on to the
                // order generator.
                case "高峰期":
                    TempInfo = new GuestInfo();

                    TempInfo.GuestType = 0;
                    TempInfo.GuestHard = -1;

                    break;
                // The pool is 0 plus every normal type not in SPTypeList, each equally likely;
                // with NormalGuestList {3, 6} and 6 in play, the pool is {0, 3} and each comes up
                // half the time.
                case "正常营业": //随机生成客人

                    TempInfo = new GuestInfo();
                    List<int> TempList = new List<int>();
                    TempList.Add(0);

                    foreach (int Info in NormalGuestList) //读取普通客人，并检查它是否出现在特殊事件列表中
                    {
                        if (!SPTypeList.Contains(Info))
                        {
                            TempList.Add(Info);
                        }
                    }

                    TempInfo.GuestType = TempList[Random.Range(0, TempList.Count)]; //抽卡环节
                    TempInfo.GuestHard = Cmd_HardInfoConfirm();


                    // A drawn non-zero type is listed at once, before the spawn check, and is
                    // listed again if a guest is placed below.
                    if (TempInfo.GuestType != 0)
                    {
                        SPTypeList.Add(TempInfo.GuestType);
                    }

                    break;
                // Candidates are configured guests with a positive ID that are allowed in this
                // level, not in play and not the last special. The extra rules for some IDs
                // follow; every other ID is accepted.
                case "特殊事件": //生成特殊客人

                    List<GuestTypeInfo> GoodGuest = new List<GuestTypeInfo>();

                    foreach (GuestTypeInfo Info in DataManager.AllGuestInfo) //读取总客人列表，并检查是否触发特殊客人
                    {
                        
                        if (Info.GuestID > 0 && AbleGuestList.Contains(Info.GuestID) && (!SPTypeList.Contains(Info.GuestID) && !BeforeSPEvent.Contains(Info.GuestID)))
                        {

                                switch (Info.GuestID)
                                {
                                    // Type 2 is skipped when the first meal ID is 3 or 5;
                                    // MealIDList must not be empty at this point.
                                    case 2:
                                        if (!(QuestData_Calculator.Instance.MealIDList[0] == 3 || QuestData_Calculator.Instance.MealIDList[0] == 5))
                                        {
                                            GoodGuest.Add(Info);
                                        }
                                        break;
                                    // Spawning type 4 starts rush hour, so it is not offered while
                                    // one is already running.
                                    case 4:
                                        if (!TopTimeEvent.Active)
                                        {
                                            GoodGuest.Add(Info);
                                        }
                                        break;
                                    // Type 5 needs at least one inventory whose ID contains
                                    // "汉堡_货架"; whether that inventory holds bread is only checked
                                    // at spawn time.
                                    case 5:
                                        bool HaveBurger = false;

                                        foreach (EventUnit_Inventory  IC in GlobalInventory.Instance.InventoryList)
                                        {
                                            if (IC.InventoryID.Contains("汉堡_货架"))
                                            {
                                                HaveBurger = true; break;
                                            }
                                        }
                                        if (HaveBurger)
                                        {
                                            GoodGuest.Add(Info);
                                        }
                                        break;
                                    // Types 12 and 24 are kept out of any "SeaGodScene" scene.
                                    case 12:
                                        if (!SceneID.Contains("SeaGodScene"))
                                        {
                                            GoodGuest.Add(Info);
                                        }
                                        break;
                                    // Types 17 and 18 need a "DiningCarScene" scene and an active
                                    // "糖果能够消耗" event.
                                    case 17:
                                        if (SceneID.Contains("DiningCarScene") && EventCenter.Instance.Cmd_ReturnCurrectEvent("糖果能够消耗").Active)
                                        {
                                            GoodGuest.Add(Info);
                                        }
                                        break;
                                    case 18:
                                        if (SceneID.Contains("DiningCarScene") && EventCenter.Instance.Cmd_ReturnCurrectEvent("糖果能够消耗").Active)
                                        {
                                            GoodGuest.Add(Info);
                                        }
                                        break;
                                    case 20:
                                        if (SceneID.Contains("DiningCarScene") && CandyCount >= 2)
                                        {
                                            CandyCount = 0;
                                            GoodGuest.Add(Info);
                                        }
                                        break;
                                    // Type 23 needs the "金哥的培训" upgrade at level 3 or more and a
                                    // PlayerMode other than 1; with no such upgrade entry it is
                                    // skipped.
                                    case 23:
                                        LvUpInfo LVInfo = QuestData_Calculator.Instance.Cmd_ReturnCurrectLvUpInfo("金哥的培训");
                                        if (LVInfo != null)
                                        {
                                            if (LVInfo.NowLv >= 3 && QuestData_Calculator.Instance.PlayerMode != 1)
                                            {
                                                GoodGuest.Add(Info);
                                            }
                                        }
                                        break;
                                    case 24:
                                        if (!SceneID.Contains("SeaGodScene"))
                                        {
                                            GoodGuest.Add(Info);
                                        }
                                        break;
                                    default:
                                        GoodGuest.Add(Info);
                                        break;

                                }

                                

                            
                            
                        }
                    }

                    // A GuestHardLv of 99 means the difficulty is rolled with Cmd_HardInfoConfirm,
                    // and any other value is used as it is. With no candidates, a plain type 0
                    // guest is drawn instead.
                    if (GoodGuest.Count > 0)
                    {
                        GuestTypeInfo Temp = GoodGuest[Random.Range(0, GoodGuest.Count)];

                        TempInfo = new GuestInfo();
                        TempInfo.GuestType = Temp.GuestID;

                        if (Temp.GuestHardLv != 99)
                        {
                            TempInfo.GuestHard = Temp.GuestHardLv;
                        }
                        else
                        {
                            TempInfo.GuestHard = Cmd_HardInfoConfirm();
                            
                        }
                        
                    }
                    else
                    {
                        TempInfo = new GuestInfo();
                        TempInfo.GuestType = 0;
                        TempInfo.GuestHard = Cmd_HardInfoConfirm();
                    }

                    break;
                // Random.Range(0, 100) gives 0 to 99, so values above 50 (51 to 99) pick the
                // normal-style draw 49 times in 100; the other 51 times the special-style draw
                // runs.
                case "爬塔模式":
                    if (Random.Range(0,100) > 50) //随机生成客人

                    {
                        TempInfo = new GuestInfo();
                        List<int> CTempList1 = new List<int>();
                        CTempList1.Add(0);

                        foreach (int Info in NormalGuestList) //读取普通客人，并检查它是否出现在特殊事件列表中
                        {
                            if (!SPTypeList.Contains(Info))
                            {
                                CTempList1.Add(Info);
                            }
                        }

                        TempInfo.GuestType = CTempList1[Random.Range(0, CTempList1.Count)]; //抽卡环节
                        TempInfo.GuestHard = Cmd_HardInfoConfirm();


                        if (TempInfo.GuestType != 0)
                        {
                            SPTypeList.Add(TempInfo.GuestType);
                        }
                    }
                    else
                    {
                        List<GuestTypeInfo> CGoodGuest = new List<GuestTypeInfo>();

                        foreach (GuestTypeInfo Info in DataManager.AllGuestInfo) //读取总客人列表，并检查是否触发特殊客人
                        {
                            // Unlike the "特殊事件" draw, this filter does not require the ID to be in
                            // AbleGuestList, and type 24 falls to the default case and is always
                            // accepted.
                            if (Info.GuestID > 0 && (!SPTypeList.Contains(Info.GuestID) && !BeforeSPEvent.Contains(Info.GuestID)))
                            {

                                switch (Info.GuestID)
                                {
                                    case 2:
                                        if (!(QuestData_Calculator.Instance.MealIDList[0] == 3 || QuestData_Calculator.Instance.MealIDList[0] == 5))
                                        {
                                            CGoodGuest.Add(Info);
                                        }
                                        break;
                                    case 4:
                                        if (!TopTimeEvent.Active)
                                        {
                                            CGoodGuest.Add(Info);
                                        }
                                        break;
                                    case 5:
                                        bool HaveBurger = false;

                                        foreach (EventUnit_Inventory IC in GlobalInventory.Instance.InventoryList)
                                        {
                                            if (IC.InventoryID.Contains("汉堡_货架"))
                                            {
                                                HaveBurger = true; break;
                                            }
                                        }
                                        if (HaveBurger)
                                        {
                                            CGoodGuest.Add(Info);
                                        }
                                        break;
                                    case 12:
                                        if (!SceneID.Contains("SeaGodScene"))
                                        {
                                            CGoodGuest.Add(Info);
                                        }
                                        break;
                                    case 17:
                                        if (SceneID.Contains("DiningCarScene") && EventCenter.Instance.Cmd_ReturnCurrectEvent("糖果能够消耗").Active)
                                        {
                                            CGoodGuest.Add(Info);
                                        }
                                        break;
                                    case 18:
                                        if (SceneID.Contains("DiningCarScene") && EventCenter.Instance.Cmd_ReturnCurrectEvent("糖果能够消耗").Active)
                                        {
                                            CGoodGuest.Add(Info);
                                        }
                                        break;
                                    case 20:
                                        if (SceneID.Contains("DiningCarScene") && CandyCount >= 2)
                                        {
                                            CandyCount = 0;
                                            CGoodGuest.Add(Info);
                                        }
                                        break;
                                    case 23:
                                        LvUpInfo LVInfo = QuestData_Calculator.Instance.Cmd_ReturnCurrectLvUpInfo("金哥的培训");
                                        if (LVInfo != null)
                                        {
                                            if (LVInfo.NowLv >= 3 && QuestData_Calculator.Instance.PlayerMode != 1)
                                            {
                                                CGoodGuest.Add(Info);
                                            }
                                        }
                                        break;

                                    default:
                                        CGoodGuest.Add(Info);
                                        break;

                                }




                            }
                        }

                        if (CGoodGuest.Count > 0)
                        {
                            GuestTypeInfo Temp = CGoodGuest[Random.Range(0, CGoodGuest.Count)];

                            TempInfo = new GuestInfo();
                            TempInfo.GuestType = Temp.GuestID;

                            if (Temp.GuestHardLv != 99)
                            {
                                TempInfo.GuestHard = Temp.GuestHardLv;
                            }
                            else
                            {
                                TempInfo.GuestHard = Cmd_HardInfoConfirm();

                            }

                        }
                        else
                        {
                            TempInfo = new GuestInfo();
                            TempInfo.GuestType = 0;
                            TempInfo.GuestHard = Cmd_HardInfoConfirm();
                        }

                    }
                    break;
                // Works like the "特殊事件" draw, except that the filter does not exclude ID 0 and
                // type 24 has no scene rule.
                case "点赞模式":
                    List<GuestTypeInfo> TopLikes = new List<GuestTypeInfo>();

                    foreach (GuestTypeInfo Info in DataManager.AllGuestInfo) //读取总客人列表，并检查是否触发特殊客人
                    {
                        
                        if ( AbleGuestList.Contains(Info.GuestID) && (!SPTypeList.Contains(Info.GuestID) && !BeforeSPEvent.Contains(Info.GuestID)))
                        {

                            switch (Info.GuestID)
                            {
                                case 2:
                                    if (!(QuestData_Calculator.Instance.MealIDList[0] == 3 || QuestData_Calculator.Instance.MealIDList[0] == 5))
                                    {
                                        TopLikes.Add(Info);
                                    }
                                    break;
                                case 4:
                                    if (!TopTimeEvent.Active)
                                    {
                                        TopLikes.Add(Info);
                                    }
                                    break;
                                case 5:
                                    bool HaveBurger = false;

                                    foreach (EventUnit_Inventory IC in GlobalInventory.Instance.InventoryList)
                                    {
                                        if (IC.InventoryID.Contains("汉堡_货架"))
                                        {
                                            HaveBurger = true; break;
                                        }
                                    }
                                    if (HaveBurger)
                                    {
                                        TopLikes.Add(Info);
                                    }
                                    break;
                                case 12:
                                    if (!SceneID.Contains("SeaGodScene"))
                                    {
                                        TopLikes.Add(Info);
                                    }
                                    break;
                                case 17:
                                    if (SceneID.Contains("DiningCarScene") && EventCenter.Instance.Cmd_ReturnCurrectEvent("糖果能够消耗").Active)
                                    {
                                        TopLikes.Add(Info);
                                    }
                                    break;
                                case 18:
                                    if (SceneID.Contains("DiningCarScene") && EventCenter.Instance.Cmd_ReturnCurrectEvent("糖果能够消耗").Active)
                                    {
                                        TopLikes.Add(Info);
                                    }
                                    break;
                                case 20:
                                    if (SceneID.Contains("DiningCarScene") && CandyCount >= 2)
                                    {
                                        CandyCount = 0;
                                        TopLikes.Add(Info);
                                    }
                                    break;
                                case 23:
                                    LvUpInfo LVInfo = QuestData_Calculator.Instance.Cmd_ReturnCurrectLvUpInfo("金哥的培训");
                                    if (LVInfo != null)
                                    {
                                        if (LVInfo.NowLv >= 3 && QuestData_Calculator.Instance.PlayerMode != 1)
                                        {
                                            TopLikes.Add(Info);
                                        }
                                    }
                                    break;
                                default:
                                    TopLikes.Add(Info);
                                    break;

                            }




                        }
                    }

                    if (TopLikes.Count > 0)
                    {
                        GuestTypeInfo Temp = TopLikes[Random.Range(0, TopLikes.Count)];
                        
                        TempInfo = new GuestInfo();
                        TempInfo.GuestType = Temp.GuestID;

                        if (Temp.GuestHardLv != 99)
                        {
                            TempInfo.GuestHard = Temp.GuestHardLv;
                        }
                        else
                        {
                            TempInfo.GuestHard = Cmd_HardInfoConfirm();

                        }
                    }
                    else
                    {
                        TempInfo = new GuestInfo();
                        TempInfo.GuestType = 0;
                        TempInfo.GuestHard = Cmd_HardInfoConfirm();
                    }
                    break;
            }

            // An activator with no matching case leaves TempInfo null, so nothing is spawned.
            if(TempInfo == null) { return; } //进行一次检查，如果发现有空指，直接进行返回，不然报错

            // Special types spawn outside the queue lines and return early, so they never take a
            // queue point or enter GuestLineList.
            switch (TempInfo.GuestType)
            {
                case 1:
                    // The thief starts at ThiefMovePos[0] and is given ThiefMovePos[1] as its end,
                    // together with this manager and the drawn GuestInfo.
                    GameObject Thief = Instantiate(Thief_Prefab, Thief_Grid.transform);
                    Thief.GetComponent<RectTransform>().anchoredPosition = ThiefMovePos[0].GetComponent<RectTransform>().anchoredPosition;
                    ThiefAction ThiefActive = Thief.GetComponent<ThiefAction>();

                    ThiefActive.Manager = this;
                    ThiefActive.EndPos = ThiefMovePos[1].GetComponent<RectTransform>().anchoredPosition;
                    ThiefActive.GuestInfo = TempInfo;

                    SPTypeList.Add(TempInfo.GuestType);
                    
                    BeforeSPEvent.Add(TempInfo.GuestType);

                    if (BeforeSPEvent.Count > 1)
                    {
                        BeforeSPEvent.RemoveAt(0);
                    }

                    return;
                case 4:
                    // Type 4 spawns nothing. It turns rush hour on, and Cmd_TopTimeEvent then
                    // raises the global event with the "高峰期" activator until the period ends.
                    TopTimeEvent.Active = true;
                    SPTypeList.Add(TempInfo.GuestType);

                    BeforeSPEvent.Add(TempInfo.GuestType);

                    if (BeforeSPEvent.Count > 1)
                    {
                        BeforeSPEvent.RemoveAt(0);
                    }

                    return;
                case 5:
                    // The thief goes for the first "汉堡_货架" inventory holding an item with "面包" in its
                    // ID; with none, no thief comes.
                    GameObject BurgerWarp = null; //扫描场景内所有的，上面有面包的汉堡。因为同时出现的可能性只有一个，因此找到第一个就扔出去

                    foreach (EventUnit_Inventory EI in GlobalInventory.Instance.InventoryList)
                    {
                        if (EI.InventoryID.Contains("汉堡_货架"))
                        {
                            foreach (Data_Trans Info in EI.ItemList)
                            {
                                if (Info.ID.Contains("面包"))
                                {
                                    BurgerWarp = EI.gameObject;

                                    break;
                                }
                            }
                            if (BurgerWarp != null)
                            {
                                break;
                            }
                        }
                    }
                    // When no bread is found, the type is not recorded, so it stays eligible for
                    // later draws.
                    if (BurgerWarp == null)
                    {
                        return;
                    }
                    // One prefab is picked at random from BurgerThief_Prefab, placed at the
                    // burger's world position, and told which burger it targets.
                    GameObject BurgerThief = Instantiate(BurgerThief_Prefab[Random.Range(0, BurgerThief_Prefab.Count)], BurgerThief_Grid.transform);
                    BurgerThief.transform.position = BurgerWarp.transform.position;
                    BurgerThiefAction BurgerThiefActive = BurgerThief.GetComponent<BurgerThiefAction>();

                    BurgerThiefActive.Manager = this;
                    BurgerThiefActive.EndPos = MovePos[1].GetComponent<RectTransform>().anchoredPosition;
                    BurgerThiefActive.GuestInfo = TempInfo;
                    BurgerThiefActive.CurrectBurger = BurgerWarp;

                    SPTypeList.Add(TempInfo.GuestType);

                    BeforeSPEvent.Add(TempInfo.GuestType);

                    if (BeforeSPEvent.Count > 1)
                    {
                        BeforeSPEvent.RemoveAt(0);
                    }

                    return;

                case 13:

                    GameObject Work = Instantiate(Worm_Prefab, BurgerThief_Grid.transform);

                    // Values 51 to 99 start the worm at WormMovePos[0], which happens 49 times in
                    // 100. Converting the position through Vector2 sets its z coordinate to 0.
                    if (UnityEngine.Random.Range(0, 100) > 50f )
                    {
                        Work.transform.position = (Vector2)WormMovePos[0].transform.position;
                    }
                    else
                    {
                        Work.transform.position = (Vector2)WormMovePos[1].transform.position;
                    }

                   
                    WormActicon WormActive = Work.GetComponent<WormActicon>();

                    WormActive.Manager = this;

                    // MoveRange is a new list filled with the array's elements, so later changes
                    // to the list do not alter WormMovePos.
                    WormActive.MoveRange = new List<RectTransform>();

                    WormActive.MoveRange.AddRange(WormMovePos);

                    SPTypeList.Add(TempInfo.GuestType);

                    BeforeSPEvent.Add(TempInfo.GuestType);

                    if (BeforeSPEvent.Count > 1)
                    {
                        BeforeSPEvent.RemoveAt(0);
                    }
                    return;
            }
            bool SpawnCheck = false; //判定是否能够生成客人，如果生成相对位置的客人太多就不生成了


            if (!QuestEventManager.Instance.RogueMode) //检查爬塔模式是否开启，所有掉落物均为空指，因此无法进行生成
            {
                for (int i = 0; i < GuestLineList.Count; i++) //从当前点位开始遍历，若当前点位客人树目没有到达指定人数或为空，确保所有人类的父物体都只属于点位，则可以生成
                {
                    if (GuestLineList[NowPointCount].GuestList.Count < Manager.MaxLineGuestCount)
                    {
                        SpawnCheck = true; break;
                    }
                    else
                    {
                        NowPointCount--;
                        if (NowPointCount < 0)
                        {
                            NowPointCount = PointCounts.Count - 1;
                        }
                    }
                }


                // With an upgraded rush-hour line, a guest is placed even if every line is full.
                // Level 1 picks point 0 or 1 at random, level 2 always uses point 1, and higher
                // levels keep the point found above.
                if (Manager.GlobalTimeEvent.EventActiver == "高峰期" && LvUp_TopTimeLine.Instance.Lv > 0)
                {
                    SpawnCheck = true;

                    switch (LvUp_TopTimeLine.Instance.Lv)
                    {

                        case 1:
                            NowPointCount = Random.Range(0, 2);
                            break;
                        case 2:
                            NowPointCount = 1;
                            break;
                        default:

                            break;
                    }
                }

               
          
            }
            else
            {
                // Rogue mode places the guest at the current point without checking line capacity.
                SpawnCheck = true;
            }

            if (SpawnCheck)
            {
                GuestEvent.Active = true;

                if (TempInfo.GuestType != 0) //减少重复概率，禁用上一位客人
                {
                    SPTypeList.Add(TempInfo.GuestType);
                    BeforeSPEvent.Add(TempInfo.GuestType);
                    if (BeforeSPEvent.Count > 1)
                    {
                        BeforeSPEvent.RemoveAt(0);
                    }

                }

                // This call moves NowPointCount on to the next point, so the companion below lands
                // there without a capacity check.
                Cmd_CreatCurrecrtGuest(TempInfo, false); //客人生成

                // Type 11 brings a type 15 guest straight after it unless type 15 is already in
                // play; the companion gets its own difficulty roll.
                if (TempInfo.GuestType == 11) //如果进度生成的是生日派对，则立即生成神秘人
                {
                    GuestInfo TempInfo2 = new GuestInfo();
                    TempInfo2.GuestType = 15;
                    TempInfo2.GuestHard = Cmd_HardInfoConfirm();

                    if (!SPTypeList.Contains(TempInfo2.GuestType))
                    {
                        SPTypeList.Add(TempInfo2.GuestType);

                        BeforeSPEvent.Add(TempInfo2.GuestType);

                        if (BeforeSPEvent.Count > 1)
                        {
                            BeforeSPEvent.RemoveAt(0);
                        }

                        Cmd_CreatCurrecrtGuest(TempInfo2, false);
                    }
                }
            }

        }

    }


    /// <summary>
    /// Places an ordinary guest. It looks up the prefab for the guest's type, adds the new object
    /// to GuestList and to the line at NowPointCount, fills in its positions and order, then
    /// advances NowPointCount and refreshes the front-of-line flags. Guest_Prefabs must hold an
    /// entry for the type.
    /// </summary>
    public virtual void Cmd_CreatCurrecrtGuest(GuestInfo guestInfo,bool Teach) //在指定位置创造客人
    {
        GuestPerfabInfo PerfabInfo = null;

        foreach (GuestPerfabInfo Info in Guest_Prefabs)
        {
            if (Info.GuestType == guestInfo.GuestType)
            {
                PerfabInfo = Info; break;
            }
        }

        GameObject CurrectPerfab = Instantiate(PerfabInfo.GuestPrefab_Unit, Guest_Grid.transform);


        // SetSiblingIndex(0) makes the new guest the first child of Guest_Grid; UI children are
        // drawn in hierarchy order, so it is drawn behind the guests already there.
        CurrectPerfab.transform.SetSiblingIndex(0);

        GuestList.Add(CurrectPerfab);
        GuestAction CurrectAction = CurrectPerfab.GetComponent<GuestAction>();

        GuestLineList[NowPointCount].GuestList.Add(CurrectAction);

        CurrectAction.Teach = Teach;
        

        CurrectAction.StayPoint = NowPointCount;
        CurrectAction.Manager = this;
        CurrectAction.CurrectGuestInfo = guestInfo;
        // GuestHard selects the order: 1 to 8 from Cmd_HardInfoConfirm, a fixed GuestHardLv, or -1
        // for rush-hour guests.
        CurrectAction.GuestOrder = OrderManager.Cmd_RandomOrder(CurrectAction.CurrectGuestInfo.GuestHard); //引用订单管理器随机生成指定订单
        CurrectAction.InfinityMode = QuestEventManager.Instance.RogueMode;

        // The queue spot is the point's anchored position shifted sideways by the StandPointRange
        // offset; the guest itself is placed at MovePos[0] with MovePos[1] as its exit.
        Vector2 TempVector = PointCounts[NowPointCount].GetComponent<RectTransform>().anchoredPosition; 

        TempVector.x += Random.Range(StandPointRange.x, StandPointRange.y) * 10;
        CurrectAction.StartPoint = MovePos[0].GetComponent<RectTransform>().anchoredPosition;
        CurrectAction.EndPoint = MovePos[1].GetComponent<RectTransform>().anchoredPosition;

        CurrectAction.followPosition = TempVector;

        // Random.Range(-20, 21) gives an integer shift from -20 to 20 inclusive for the ice cream
        // spot.
        TempVector = IcecreamPoint.anchoredPosition;
        TempVector.x += Random.Range(-20, 21);
        CurrectAction.IceCreamPoint = TempVector;

        CurrectPerfab.GetComponent<RectTransform>().anchoredPosition = CurrectAction.StartPoint;

        // Moving to the next point after every placement spreads consecutive guests over the
        // points in descending order.
        NowPointCount--;
        if (NowPointCount < 0)
        {
            NowPointCount = PointCounts.Count - 1;
        }

        Cmd_TopLineConfirm();
    }

    /// <summary>
    /// Rolls a weighted difficulty from 1 to 8, using the selected quest's eight HardRate values as
    /// weights. Nub is an integer from 1 to the total, and the result is the first level whose
    /// running total reaches Nub. With rates 5, 3, 2 and the rest 0, the total is 10: Nub 1 to 5
    /// gives 1, 6 to 8 gives 2, and 9 or 10 gives 3. When the total is positive, a level with
    /// weight 0 is never returned.
    /// </summary>
    public virtual int Cmd_HardInfoConfirm()
    {
        int A = 0;

        int CurrectAmount = QuestData_Calculator.Instance.SelectQuestData.HardRate_Lv1 +
                            QuestData_Calculator.Instance.SelectQuestData.HardRate_Lv2 +
                            QuestData_Calculator.Instance.SelectQuestData.HardRate_Lv3 +
                            QuestData_Calculator.Instance.SelectQuestData.HardRate_Lv4 +
                            QuestData_Calculator.Instance.SelectQuestData.HardRate_Lv5 +
                            QuestData_Calculator.Instance.SelectQuestData.HardRate_Lv6 +
                            QuestData_Calculator.Instance.SelectQuestData.HardRate_Lv7 +
                            QuestData_Calculator.Instance.SelectQuestData.HardRate_Lv8;


        int Nub = Random.Range(1, CurrectAmount + 1);

        if (Nub <= QuestData_Calculator.Instance.SelectQuestData.HardRate_Lv1)
        {
            A = 1;
        }
        else if (Nub <= QuestData_Calculator.Instance.SelectQuestData.HardRate_Lv1 +
                        QuestData_Calculator.Instance.SelectQuestData.HardRate_Lv2)
        {
            A = 2;
        }
        else if (Nub <= QuestData_Calculator.Instance.SelectQuestData.HardRate_Lv1 +
                        QuestData_Calculator.Instance.SelectQuestData.HardRate_Lv2 +
                        QuestData_Calculator.Instance.SelectQuestData.HardRate_Lv3)
        {
            A = 3;
        }
        else if (Nub <= QuestData_Calculator.Instance.SelectQuestData.HardRate_Lv1 +
                        QuestData_Calculator.Instance.SelectQuestData.HardRate_Lv2 +
                        QuestData_Calculator.Instance.SelectQuestData.HardRate_Lv3 +
                        QuestData_Calculator.Instance.SelectQuestData.HardRate_Lv4)
        {
            A = 4;
        }
        else if (Nub <= QuestData_Calculator.Instance.SelectQuestData.HardRate_Lv1 +
                        QuestData_Calculator.Instance.SelectQuestData.HardRate_Lv2 +
                        QuestData_Calculator.Instance.SelectQuestData.HardRate_Lv3 +
                        QuestData_Calculator.Instance.SelectQuestData.HardRate_Lv4 +
                        QuestData_Calculator.Instance.SelectQuestData.HardRate_Lv5)
        {
            A = 5;
        }
        else if (Nub <= QuestData_Calculator.Instance.SelectQuestData.HardRate_Lv1 +
                        QuestData_Calculator.Instance.SelectQuestData.HardRate_Lv2 +
                        QuestData_Calculator.Instance.SelectQuestData.HardRate_Lv3 +
                        QuestData_Calculator.Instance.SelectQuestData.HardRate_Lv4 +
                        QuestData_Calculator.Instance.SelectQuestData.HardRate_Lv5 +
                        QuestData_Calculator.Instance.SelectQuestData.HardRate_Lv6)
        {
            A = 6;
        }
        else if (Nub <= QuestData_Calculator.Instance.SelectQuestData.HardRate_Lv1 +
                        QuestData_Calculator.Instance.SelectQuestData.HardRate_Lv2 +
                        QuestData_Calculator.Instance.SelectQuestData.HardRate_Lv3 +
                        QuestData_Calculator.Instance.SelectQuestData.HardRate_Lv4 +
                        QuestData_Calculator.Instance.SelectQuestData.HardRate_Lv5 +
                        QuestData_Calculator.Instance.SelectQuestData.HardRate_Lv6 +
                        QuestData_Calculator.Instance.SelectQuestData.HardRate_Lv7)
        {
            A = 7;
        }
        else
        {
            A = 8;
        }


        return A;
    
    }

    /// <summary>
    /// Walks each line from the back and sets GuestPhase to 2 on every guest whose index is past
    /// RetainedGuest, then runs the NaN cleanup.
    /// </summary>
    public virtual void Cmd_CloseConfirm()
    {
        foreach (GuestLine Action in GuestLineList) //执行 除去 打烊时所定留存人数 的人员离场
        {
            for (int i = Action.GuestList.Count - 1; i >= 0; i--)
            {
                if (i > RetainedGuest)
                {
                    Action.GuestList[i].GuestPhase = 2;
                }
            }
        }


        Cmd_NaNGuestConfirm(); //检查所有客人的坐标，如果出现空含值别销毁
    }

    /// <summary>
    /// While rush hour is active, the hold timer counts down. Once it reaches 0 with no global
    /// event pending, it raises one with the "高峰期" activator and rearms to RushHour_Time /
    /// TopTimeCount. The first raise comes at once because the hold timer starts at 0. With
    /// RushHour_Time 30 and TopTimeCount 10, there is a raise about every 3 seconds, roughly ten in
    /// all; when the total timer reaches 30, both timers reset, rush hour ends and type 4 is freed
    /// for later draws.
    /// </summary>
    public virtual void Cmd_TopTimeEvent() //进行高峰期时间流逝进度
    {
        if (TopTimeEvent.Active)
        {
            TopTimeEvent_HoldTimer -= Time.deltaTime;
            if (TopTimeEvent_HoldTimer <= 0 && !Manager.GlobalTimeEvent.Active)
            {
                TopTimeEvent_HoldTimer = QuestEventManager.Instance.RushHour_Time / TopTimeCount;
                Manager.GlobalTimeEvent.Active = true;
                Manager.GlobalTimeEvent.EventActiver = "高峰期";
            }

            TopTimeEvent_Timer += Time.deltaTime;
            if (TopTimeEvent_Timer >= QuestEventManager.Instance.RushHour_Time)
            {
                TopTimeEvent_Timer = 0;
                TopTimeEvent_HoldTimer = 0;
                TopTimeEvent.Active = false;
                SPTypeList.Remove(4);
            }
        }
    }
    /// <summary>
    /// Follows the same flow as Cmd_TopTimeEvent, except that the gap between raises comes from
    /// TopTimeEvent_HoldTime. That value drops by one after each raise and returns to 3 after
    /// reaching 0, giving gaps of 3, 2, 1, 3 seconds and so on; the end of the period also resets
    /// it to 3.
    /// </summary>
    public void Cmd_TopTimeEvent_BackUp()
    {
        if (TopTimeEvent.Active)
        {
            TopTimeEvent_HoldTimer -= Time.deltaTime;
            if (TopTimeEvent_HoldTimer <= 0 && !Manager.GlobalTimeEvent.Active)
            {
                Manager.GlobalTimeEvent.Active = true;
                Manager.GlobalTimeEvent.EventActiver = "高峰期";
                TopTimeEvent_HoldTimer = TopTimeEvent_HoldTime;
                TopTimeEvent_HoldTime--;

                if (TopTimeEvent_HoldTime <= 0)
                {
                    TopTimeEvent_HoldTime = 3;
                }
            }

            TopTimeEvent_Timer += Time.deltaTime;
            if (TopTimeEvent_Timer >= QuestEventManager.Instance.RushHour_Time)
            {
                TopTimeEvent_Timer = 0;
                TopTimeEvent_HoldTime = 3;
                TopTimeEvent_HoldTimer = 0;
                TopTimeEvent.Active = false;
                SPTypeList.Remove(4);
            }
        }
    }

    /// <summary>
    /// For each queue line, drops entries whose guest has been destroyed, since destroyed Unity
    /// objects compare equal to null. It then sets TopLineActive to true on the first remaining
    /// guest and to false on the rest, so each non-empty line has exactly one front guest after
    /// this runs.
    /// </summary>
    public virtual void Cmd_TopLineConfirm() //确保全屏最靠近的客人序列
    {
        List<GameObject> PopItem = new List<GameObject>();
        foreach (GuestLine Action in GuestLineList)
        {

            if (Action.GuestList.Count > 0)
            {
                // Walking backward lets RemoveAt run without skipping the entry that follows a
                // removed one.
                for (int i = Action.GuestList.Count - 1; i >= 0; i--)
                {
                    if (Action.GuestList[i] == null)
                    {
                        Action.GuestList.RemoveAt(i);
                    }
                }
             

            }

           
            int POPNub = 0;

            foreach (GuestAction Info in Action.GuestList) //查询第一个出队客人，其他人同楼层的取消
            {
                
                if (POPNub == 0)
                {
                    Info.TopLineActive = true;
                   
                    
                    PopItem.Add(Info.gameObject);
                    POPNub += 1;
                }
                else
                {
                    Info.TopLineActive = false;
                }
                
                
            }
        }       
    }


    /// <summary>
    /// Removes the guest from the first line holding it, then refreshes the front flags so the next
    /// guest in that line becomes the front. In a scene with a SeaGod_OrderQuest instance, it also
    /// asks that instance to create a quest. A guest found in no line still triggers both of these
    /// steps.
    /// </summary>
    public virtual void Cmd_DeleteLineInfo(GuestAction Action) //订单完成时，从队列内取消掉指定客人
    {
        foreach (GuestLine Info in GuestLineList)
        {
            if (Info.GuestList.Contains(Action))
            {
                Info.GuestList.Remove(Action);
                break;
            }
        }

        Cmd_TopLineConfirm();

        if (SeaGod_OrderQuest.Instance != null)
        {
            SeaGod_OrderQuest.Instance.Cmd_CreatQuest();
        }
    }

    /// <summary>
    /// Checks each child of Guest_Grid from the last index down. A child is removed when its
    /// anchored x is NaN or, for a GuestAction, when its start x or MoveDis is NaN; each cause is
    /// logged separately.
    /// </summary>
    public virtual void Cmd_NaNGuestConfirm() //确保在玩家场景中处于NAN状态的客人一定会被销毁
    {
        for (int i = Guest_Grid.transform.childCount - 1; i >= 0 ; i--)
        {
            Transform AC = Guest_Grid.transform.GetChild(i);

            GuestAction GA = null;
            bool NaNOut = false;

            if (AC.GetComponent<GuestAction>() != null)
            {
                GA = AC.GetComponent<GuestAction>();
                if (float.IsNaN(GA.StartPoint.x))
                {
                    NaNOut = true;
                    Debug.LogError(AC.name + "的起点坐标出现了NaN!");
                }

                if (float.IsNaN(GA.MoveDis))
                {
                    NaNOut = true;
                    Debug.LogError(AC.name + "的移动距离出现了NaN!");
                }
            }

            if (float.IsNaN(AC.GetComponent<RectTransform>().anchoredPosition.x))
            {
                NaNOut = true;
                Debug.LogError(AC.name + "的最终坐标出现了NaN!");
            }

            if (NaNOut)
            {
                // A broken guest stops taking raycasts, loses its front flag and leaves its line
                // and the ice cream queue; if it was first in that queue, the machine phase is set
                // to 3.
                if (GA != null)
                {
                    GA.GuestArt.raycastTarget = false;
                    GA.TopLineActive = false;
                    Cmd_DeleteLineInfo(GA);

                    if (WaitingIceCreamGuest.IndexOf(GA) == 0)
                    {
                        LvUp_IceCream.Instance.IcecreamMechinePhase = 3;
                    }
                    WaitingIceCreamGuest.Remove(GA);
                }
                GuestList.Remove(AC.gameObject);
                Destroy(AC.gameObject);
            }
        }
    }


    /// <summary>
    /// Each time more than 0.2 seconds have gathered, collects the guest types present under
    /// Guest_Grid and drops every SPTypeList entry whose type is not among them, so an ordinary
    /// type can be drawn again once its guest is gone. Types 1, 4, 5, 13 and 23 are never dropped
    /// here; 1, 5 and 13 spawn under other grids, and 4 is removed when rush hour ends.
    /// </summary>
    public virtual void Cmd_UnInSceneUnitConfirm() //确保在场景中消失的特殊单位将不会影响游玩
    {
        RestTimer += Time.deltaTime;

        if (RestTimer > 0.2f)
        {
            // The timer restarts at 0, so any time beyond 0.2 seconds is not carried over to the
            // next check.
            RestTimer = 0;
            List<int> ExistenceList = new List<int>();

            foreach (Transform Info in Guest_Grid.transform)
            {
                if (Info.GetComponent<GuestAction>() != null && !ExistenceList.Contains(Info.GetComponent<GuestAction>().CurrectGuestInfo.GuestType) )
                {
                    ExistenceList.Add(Info.GetComponent<GuestAction>().CurrectGuestInfo.GuestType);
                }
            }

            // Walking backward keeps RemoveAt from skipping entries and removes every copy of an
            // absent type.
            for (int i = SPTypeList.Count - 1 ; i >= 0; i --)
            {
                
                if (SPTypeList[i] != 1 &&
                    SPTypeList[i] != 4 &&
                    SPTypeList[i] != 5 &&
                    SPTypeList[i] != 13 &&
                    SPTypeList[i] != 23 &&
                        !ExistenceList.Contains(SPTypeList[i]))
                {
                    SPTypeList.RemoveAt(i);
                }
            }
        }
    }
}
