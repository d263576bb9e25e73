/*
 * Runs the rogue-mode guest flow. Each frame it first waits until both thief storage grids are
 * found. After that it turns each pending global time event into one spawn attempt, runs the
 * rush-hour timer while a quest is running, and tracks shop open and close.
 * Cmd_TimeEvent_HaveGuest draws a GuestInfo (type plus difficulty) according to the event's
 * EventActiver, then either places a thief, worm or rush-hour effect or hands a normal guest to
 * Cmd_CreatCurrecrtGuest. That method puts the guest in a line and moves NowPointCount on.
 * SPTypeList (types that may not be drawn again) and BeforeSPEvent (the single most recent special
 * type) are shared by all these paths and pruned every 0.2 s by Cmd_UnInSceneUnitConfirm.
 */
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.SceneManagement;
using UnityEngine.UI;

//爬塔模式的数据管理类————
public class PlayerDataManager_Rogue : PlayerDataManager
{
    //私有变量—————

    //全局事件：导游登场
    EventInfoData GuestEvent;





    //公共变量————

    //工坊模式相关变量
    [Header("工坊模式相关变量————————————————")]

    //企鹅男孩/美人鱼战士
    [Tooltip("企鹅男孩/美人鱼战士的生成计数")]
    public int MermaidManCount;




    //封装变量————

    //检索完成
    [SerializeField] private bool PointComplete;

    //周期计时器
    private float RestTimer;





    //周期函数————
    void Awake()
    {
        // Singleton guard: if any PlayerDataManager already exists, only this component (not its
        // GameObject) is destroyed and the rest of Awake is skipped, so the first instance keeps
        // Instance.
        if (PlayerDataManager.Instance != null)
        {
            Destroy(this);
            return;
        }

        // Instance is the base-class static, so code reaching PlayerDataManager.Instance gets this
        // rogue variant from here on.
        Instance = this;

        // When QuestData_Calculator has no instance yet, DataManager and AbleGuestList are left as
        // they are; the "特殊事件" and "点赞模式" special-guest filters later test candidates against
        // AbleGuestList.
        if (QuestData_Calculator.Instance != null)
        {
            DataManager = QuestData_Calculator.Instance;
            AbleGuestList = QuestData_Calculator.Instance.AbleGuestList;
        }

        // MermaidManCount is the name suffix given to type 11 and type 15 guests; only creating a
        // type 15 guest raises it.
        MermaidManCount = 0;
    }

    void Start()
    {
        // NowPointCount starts at the last index of PointCounts and walks downward with
        // wraparound; with 3 points it goes 2, 1, 0, 2, ...
        NowPointCount = PointCounts.Count - 1;
        // Manager and OrderManager must be on this same GameObject; Update and the spawn code use
        // Manager without a null check.
        Manager = GetComponent<QuestEventManager>();
        OrderManager = GetComponent<OrderManager>();

        // The rush-hour and greeter events are fetched once by name; this class then drives them
        // only through their Active flags.
        TopTimeEvent = EventCenter.Instance.Cmd_ReturnCurrectEvent("高峰期");

        GuestEvent = EventCenter.Instance.Cmd_ReturnCurrectEvent("章鱼哥迎宾");

        // A grid that is not in the scene yet stays null here; Update then keeps calling
        // Cmd_LoadUnit until both are found.
        Thief_Grid = GameObject.Find("小偷（蟹老板）存储网格");

        BurgerThief_Grid = GameObject.Find("小偷（痞老板）存储网格");

        QuestData_GuestInfo.Instance.Cmd_GuestLvConfirm();

        // SceneID holds the active scene name; the special-guest filters test it with Contains, so
        // any scene whose name includes "SeaGodScene" or "DiningCarScene" counts as that scene.
        SceneID = SceneManager.GetActiveScene().name;
    }

    public override void Cmd_LoadUnit()
    {
        //检查存储网格是否存在
        if (Thief_Grid == null)
        {
            // Only a missing grid is looked up again, so a reference that was already found is
            // kept.
            Thief_Grid = GameObject.Find("小偷（蟹老板）存储网格");
        }
        if (BurgerThief_Grid == null)
        {
            BurgerThief_Grid = GameObject.Find("小偷（痞老板）存储网格");
        }

        //如果存储网格存在，就可以判断为全部检索完成
        if (Thief_Grid != null && BurgerThief_Grid != null)
        {
            // PointComplete turns true only when both grids exist; Update clears it again if
            // either grid later compares equal to null.
            PointComplete = true;
        }
    }

    void Update()
    {
        // Unity's equality check treats a destroyed object as null, so destroying either grid
        // makes the search start over.
        if (Thief_Grid==null||BurgerThief_Grid==null)
        {
            PointComplete=false;
        }
        //检索完成前持续检索所有数据信息，防止实时获取时为null
        if (!PointComplete)
        {
            // Until both grids exist, Update only retries the lookup and returns: no time events,
            // rush-hour timing or shop state are processed that frame.
            Cmd_LoadUnit();
            return;
        }

        //全局时间事件触发时
        if (Manager.GlobalTimeEvent.Active)
        {
            // In rogue refresh the pending global event is consumed without spawning anything.
            if (!Manager.RogueMode_Refresh)
            {
                Cmd_TimeEvent_HaveGuest();
            }
            // Clearing Active after handling means each raise of the global event gives at most
            // one spawn attempt.
            Manager.GlobalTimeEvent.Active = false;
        }

        // The rush-hour timers only advance while a quest runs; otherwise the event is switched
        // off, and the timers keep their current values.
        if(QuestEventManager.Instance.QuestStart)
        {
            Cmd_TopTimeEvent();
        }
        else
        {
            TopTimeEvent.Active = false;
        }

        //开店判断
        if (QuestEventManager.Instance.QuestStart && !ShopOpen)
        {
            // ShopOpen follows QuestStart so the close logic below runs once, on the frame
            // QuestStart turns false.
            ShopOpen = true;
        }

        //关店判断
        if (QuestEventManager.Instance.QuestStart == false && ShopOpen == true)
        {
            // On that falling edge the shop is marked closed; in rogue mode guests are not forced
            // out.
            ShopOpen = false;
            if (!QuestEventManager.Instance.RogueMode)
            {
                Cmd_CloseConfirm();
            }
        }

        // Called every frame once the grids exist, but the method itself only does work about
        // every 0.2 s.
        Cmd_UnInSceneUnitConfirm();
    }






    //功能函数——

    //生成当前客人
    public override void Cmd_TimeEvent_HaveGuest()
    {
        // No spawn happens once GuestList reaches MaxGuestCount; in this class only
        // Cmd_CreatCurrecrtGuest adds to GuestList, so thieves and worms do not count toward the
        // limit.
        if (GuestList.Count < Manager.MaxGuestCount)
        {
            // GuestInfo stays null for any EventActiver not listed below, which ends the method
            // before anything is spawned.
            GuestInfo GuestInfo = null;
            switch (Manager.GlobalTimeEvent.EventActiver)
            {
                case "高峰期":
                    // Rush hour always produces an ordinary type-0 guest with difficulty -1 and
                    // skips the weighted difficulty draw.
                    GuestInfo=new GuestInfo();
                    GuestInfo.GuestType = 0;
                    GuestInfo.GuestHard = -1;
                    break;
                case "正常营业":
                    GuestInfo = new GuestInfo();

                    // The candidates are type 0 plus each NormalGuestList type not in SPTypeList,
                    // picked uniformly. For example, with NormalGuestList {2, 3} and SPTypeList
                    // {3}, the candidates are {0, 2}, each at 50%.
                    List<int> GuestTypeList = new List<int>();
                    GuestTypeList.Add(0);
                    foreach (int Type in NormalGuestList)
                    {
                        if (!SPTypeList.Contains(Type))
                        {
                            GuestTypeList.Add(Type);
                        }
                    }

                    GuestInfo.GuestType = GuestTypeList[Random.Range(0, GuestTypeList.Count)];

                    GuestInfo.GuestHard = Cmd_HardInfoConfirm();

                    // This branch adds a non-zero pick to SPTypeList whatever AbleSameGuest is;
                    // the dispatch below may add it again when AbleSameGuest is 0.
                    if (GuestInfo.GuestType != 0)
                    {
                        SPTypeList.Add(GuestInfo.GuestType);
                    }

                    break;
                case "特殊事件":
                    // A candidate must have a positive EventID, be in AbleGuestList, not be in
                    // SPTypeList and not be the last special in BeforeSPEvent. The switch then
                    // applies per-type checks, where continue skips to the next QuestEventInfo.
                    List<QuestEventInfo> NewEventList1 = new List<QuestEventInfo>();
                    foreach (QuestEventInfo NewGuest in WorkShop_Manager.Instance.QuestEventList)
                    {
                        if (NewGuest.EventID > 0 && AbleGuestList.Contains(NewGuest.EventID) && !SPTypeList.Contains(NewGuest.EventID) && !BeforeSPEvent.Contains(NewGuest.EventID))
                        {
                            switch (NewGuest.EventID)
                            {
                                case 2:
                                    // Type 2 is excluded when the first meal ID is 3 or 5; this
                                    // reads MealIDList[0], so the list must not be empty.
                                    if (RogueMode_DataTransmitter.Instance.MealIDList[0] == 3 || RogueMode_DataTransmitter.Instance.MealIDList[0] == 5)
                                    {
                                        continue;
                                    }
                                    break;
                                case 3:
                                    break;
                                case 4:
                                    // Type 4 cannot be drawn during rush hour, because spawning
                                    // type 4 is what turns rush hour on.
                                    if (TopTimeEvent.Active)
                                    {
                                        continue;
                                    }
                                    break;
                                case 5:
                                    // Type 5 needs some inventory whose ID contains "汉堡_货架". The
                                    // dispatch below also needs a bread item on it and otherwise
                                    // spawns nothing.
                                    bool FindBread = false;
                                    foreach (EventUnit_Inventory Tank in GlobalInventory.Instance.InventoryList)
                                    {
                                        if (Tank.InventoryID.Contains("汉堡_货架"))
                                        {
                                            FindBread = true;
                                            break;
                                        }
                                    }
                                    if (!FindBread)
                                    {
                                        continue;
                                    }
                                    break;
                                case 12:
                                    if (SceneID.Contains("SeaGodScene"))
                                    {
                                        continue;
                                    }
                                    break;
                                case 17:
                                case 18:
                                    // Types 17 and 18 need a dining-car scene and the "糖果能够消耗"
                                    // event to be active.
                                    if (!SceneID.Contains("DiningCarScene") || !EventCenter.Instance.Cmd_ReturnCurrectEvent("糖果能够消耗").Active)
                                    {
                                        continue;
                                    }
                                    break;
                                case 19:
                                    break;
                                case 20:
                                    // Type 20 needs CandyCount of at least 2. CandyCount is reset
                                    // while filtering, before the random pick, so it drops to 0
                                    // even if a different candidate is chosen.
                                    if (!SceneID.Contains("DiningCarScene") || CandyCount < 2)
                                    {
                                        continue;
                                    }
                                    CandyCount = 0;
                                    break;
                                case 21:
                                    break;
                                case 22:
                                    break;
                                case 23:
                                    // Type 23 needs the "金哥登场" level info to exist with NowLv of 0
                                    // or more, and NowSelectCookerType must not be 1.
                                    LvUpInfo GoldGuestInfo = QuestData_Calculator.Instance.Cmd_ReturnCurrectLvUpInfo("金哥登场");
                                    if (GoldGuestInfo == null || GoldGuestInfo.NowLv < 0 || WorkShop_Manager.Instance.NowSelectCookerType == 1)
                                    {
                                        continue;
                                    }
                                    break;
                                case 24:
                                    //锅炉工登场
                                    if (SceneID.Contains("SeaGodScene"))
                                    {
                                        continue;
                                    }
                                    break;
                                default:
                                    break;
                            }
                            NewEventList1.Add(NewGuest);
                        }
                    }
                    if (NewEventList1.Count > 0)
                    {
                        // The pick is uniform among the survivors. A GuestHardLv of 99 means "use
                        // the weighted draw"; any other value is used as the difficulty directly.
                        QuestEventInfo GuestInfo1 = NewEventList1[Random.Range(0, NewEventList1.Count)];

                        GuestInfo = new GuestInfo();
                        GuestInfo.GuestType = GuestInfo1.EventID;

                        if (GuestInfo1.GuestHardLv != 99)
                        {
                            GuestInfo.GuestHard = GuestInfo1.GuestHardLv;
                        }
                        else
                        {
                            GuestInfo.GuestHard = Cmd_HardInfoConfirm();
                        }
                    }
                    else
                    {
                        // With no eligible special, a type-0 guest is made and 0 is recorded as
                        // the last special, so the previously blocked special can be drawn next
                        // time.
                        GuestInfo = new GuestInfo();
                        GuestInfo.GuestType = 0;
                        GuestInfo.GuestHard = Cmd_HardInfoConfirm();
                        BeforeSPEvent.Add(GuestInfo.GuestType);
                        // BeforeSPEvent is held to one element: add the new type, then drop the
                        // oldest.
                        if (BeforeSPEvent.Count > 1)
                        {
                            BeforeSPEvent.RemoveAt(0);
                        }
                    }

                    break;
                case "爬塔模式":
                    // Random.Range(0, 100) yields 0..99, so values 51..99 (49%) give an ordinary
                    // guest and 0..50 (51%) try a special.
                    if (Random.Range(0, 100) > 50)
                    {
                        GuestInfo = new GuestInfo();

                        List<int> GuestTypeList2 = new List<int>();
                        GuestTypeList2.Add(0);
                        foreach (int Type in NormalGuestList)
                        {
                            if (!SPTypeList.Contains(Type))
                            {
                                GuestTypeList2.Add(Type);
                            }
                        }

                        GuestInfo.GuestType = GuestTypeList2[Random.Range(0, GuestTypeList2.Count)];

                        GuestInfo.GuestHard = Cmd_HardInfoConfirm();

                        // Unlike "正常营业", this branch grows SPTypeList only when AbleSameGuest is
                        // 0.
                        if (WorkShop_Manager.Instance.AbleSameGuest == 0 && GuestInfo.GuestType != 0)
                        {
                            SPTypeList.Add(GuestInfo.GuestType);
                        }
                    }
                    else
                    {
                        List<QuestEventInfo> NewEventList3 = new List<QuestEventInfo>();
                        foreach (QuestEventInfo NewGuest in WorkShop_Manager.Instance.QuestEventList)
                        {
                            // This filter skips the EventID > 0 and AbleGuestList tests, and its
                            // switch has no type-24 case, so type 24 stays eligible in
                            // SeaGodScene.
                            if (!SPTypeList.Contains(NewGuest.EventID) && !BeforeSPEvent.Contains(NewGuest.EventID))
                            {
                                switch (NewGuest.EventID)
                                {
                                    case 2:
                                        if (RogueMode_DataTransmitter.Instance.MealIDList[0]==3||RogueMode_DataTransmitter.Instance.MealIDList[0]==5)
                                        {
                                            continue;
                                        }
                                        break;
                                    case 3:
                                        break;
                                    case 4:
                                        if (TopTimeEvent.Active)
                                        {
                                            continue;
                                        }
                                        break;
                                    case 5:
                                        bool FindBread = false;
                                        foreach (EventUnit_Inventory Tank in GlobalInventory.Instance.InventoryList)
                                        {
                                            if (Tank.InventoryID.Contains("汉堡_货架"))
                                            {
                                                FindBread = true;
                                                break;
                                            }
                                        }
                                        if (!FindBread)
                                        {
                                            continue;
                                        }
                                        break;
                                    case 12:
                                        if(SceneID.Contains("SeaGodScene"))
                                        {
                                            continue;
                                        }
                                        break;
                                    case 17:
                                    case 18:
                                        if (!SceneID.Contains("DiningCarScene") || !EventCenter.Instance.Cmd_ReturnCurrectEvent("糖果能够消耗").Active)
                                        {
                                            continue;
                                        }
                                        break;
                                    case 19:
                                        break;
                                    case 20:
                                        if (!SceneID.Contains("DiningCarScene") || CandyCount < 2)
                                        {
                                            continue;
                                        }
                                        CandyCount = 0;
                                        break;
                                    case 21:
                                        break;
                                    case 22:
                                        break;
                                    case 23:
                                        LvUpInfo GoldGuestInfo = QuestData_Calculator.Instance.Cmd_ReturnCurrectLvUpInfo("金哥登场");
                                        if (GoldGuestInfo == null || GoldGuestInfo.NowLv < 0 || WorkShop_Manager.Instance.NowSelectCookerType == 1)
                                        {
                                            continue;
                                        }
                                        break;
                                    default:
                                        break;
                                }
                                NewEventList3.Add(NewGuest);
                            }
                        }
                        if (NewEventList3.Count > 0)
                        {
                            QuestEventInfo GuestInfo1 = NewEventList3[Random.Range(0, NewEventList3.Count)];

                            GuestInfo = new GuestInfo();
                            GuestInfo.GuestType = GuestInfo1.EventID;

                            if (GuestInfo1.GuestHardLv != 99)
                            {
                                GuestInfo.GuestHard = GuestInfo1.GuestHardLv;
                            }
                            else
                            {
                                GuestInfo.GuestHard = Cmd_HardInfoConfirm();
                            }
                        }
                        else
                        {
                            GuestInfo = new GuestInfo();
                            GuestInfo.GuestType = 0;
                            GuestInfo.GuestHard = Cmd_HardInfoConfirm();
                            BeforeSPEvent.Add(GuestInfo.GuestType);
                            if (BeforeSPEvent.Count > 1)
                            {
                                BeforeSPEvent.RemoveAt(0);
                            }
                        }
                    }
                    break;
                case "点赞模式":
                    // "点赞模式" uses the same filter, checks and fallback as "特殊事件".
                    List<QuestEventInfo> NewEventList2 = new List<QuestEventInfo>();
                    foreach (QuestEventInfo NewGuest in WorkShop_Manager.Instance.QuestEventList)
                    {
                        if (NewGuest.EventID > 0 && AbleGuestList.Contains(NewGuest.EventID) && !SPTypeList.Contains(NewGuest.EventID) && !BeforeSPEvent.Contains(NewGuest.EventID))
                        {
                            switch (NewGuest.EventID)
                            {
                                case 2:
                                    if (RogueMode_DataTransmitter.Instance.MealIDList[0] == 3 || RogueMode_DataTransmitter.Instance.MealIDList[0] == 5)
                                    {
                                        continue;
                                    }
                                    break;
                                case 3:
                                    break;
                                case 4:
                                    if (TopTimeEvent.Active)
                                    {
                                        continue;
                                    }
                                    break;
                                case 5:
                                    bool FindBread = false;
                                    foreach (EventUnit_Inventory Tank in GlobalInventory.Instance.InventoryList)
                                    {
                                        if (Tank.InventoryID.Contains("汉堡_货架"))
                                        {
                                            FindBread = true;
                                            break;
                                        }
                                    }
                                    if (!FindBread)
                                    {
                                        continue;
                                    }
                                    break;
                                case 12:
                                    if (SceneID.Contains("SeaGodScene"))
                                    {
                                        continue;
                                    }
                                    break;
                                case 17:
                                case 18:
                                    if (!SceneID.Contains("DiningCarScene") || !EventCenter.Instance.Cmd_ReturnCurrectEvent("糖果能够消耗").Active)
                                    {
                                        continue;
                                    }
                                    break;
                                case 19:
                                    break;
                                case 20:
                                    if (!SceneID.Contains("DiningCarScene") || CandyCount < 2)
                                    {
                                        continue;
                                    }
                                    CandyCount = 0;
                                    break;
                                case 21:
                                    break;
                                case 22:
                                    break;
                                case 23:
                                    LvUpInfo GoldGuestInfo = QuestData_Calculator.Instance.Cmd_ReturnCurrectLvUpInfo("金哥登场");
                                    if (GoldGuestInfo == null || GoldGuestInfo.NowLv < 0 || WorkShop_Manager.Instance.NowSelectCookerType == 1)
                                    {
                                        continue;
                                    }
                                    break;
                                case 24:
                                    //锅炉工登场
                                    if (SceneID.Contains("SeaGodScene"))
                                    {
                                        continue;
                                    }
                                    break;
                                default:
                                    break;
                            }
                            NewEventList2.Add(NewGuest);
                        }
                    }

                    if (NewEventList2.Count > 0)
                    {
                        QuestEventInfo GuestInfo1 = NewEventList2[Random.Range(0, NewEventList2.Count)];

                        GuestInfo = new GuestInfo();
                        GuestInfo.GuestType = GuestInfo1.EventID;

                        if (GuestInfo1.GuestHardLv != 99)
                        {
                            GuestInfo.GuestHard = GuestInfo1.GuestHardLv;
                        }
                        else
                        {
                            GuestInfo.GuestHard = Cmd_HardInfoConfirm();
                        }
                    }
                    else
                    {
                        GuestInfo = new GuestInfo();
                        GuestInfo.GuestType = 0;
                        GuestInfo.GuestHard = Cmd_HardInfoConfirm();
                        BeforeSPEvent.Add(GuestInfo.GuestType);
                        if (BeforeSPEvent.Count > 1)
                        {
                            BeforeSPEvent.RemoveAt(0);
                        }
                    }
                    break;
                default:
                    break;
            }

            // Reached with null only when EventActiver matched none of the cases above.
            if (GuestInfo == null)
            {
                return;
            }

            // Types 1, 4, 5 and 13 spawn special units or effects; every other type, including 2
            // and 3, goes down the normal-guest path at the end.
            switch (GuestInfo.GuestType)
            {
                case 1:
                    //生成小偷：蟹老板
                    GameObject NewObj1 = Instantiate(Thief_Prefab, Thief_Grid.transform);
                    // The crab thief starts at ThiefMovePos[0] and is given ThiefMovePos[1] as its
                    // destination, both as UI anchored positions.
                    NewObj1.GetComponent<RectTransform>().anchoredPosition = ThiefMovePos[0].GetComponent<RectTransform>().anchoredPosition;
                    ThiefAction ThiefObj1 = NewObj1.GetComponent<ThiefAction>();
                    ThiefObj1.Manager = this;
                    ThiefObj1.EndPos = ThiefMovePos[1].GetComponent<RectTransform>().anchoredPosition;
                    ThiefObj1.GuestInfo = GuestInfo;
                    // Each special branch adds its type to SPTypeList only when AbleSameGuest is 0
                    // and always records it as the last special. Cmd_UnInSceneUnitConfirm never
                    // prunes 1, 4, 5, 13 or 23; in this class only the end of rush hour removes
                    // one of them (type 4).
                    if (WorkShop_Manager.Instance.AbleSameGuest == 0)
                    {
                        SPTypeList.Add(GuestInfo.GuestType);
                    }
                    BeforeSPEvent.Add(GuestInfo.GuestType);
                    if (BeforeSPEvent.Count > 1)
                    {
                        BeforeSPEvent.RemoveAt(0);
                    }
                    break;
                case 4:
                    //生成工友十一
                    TopTimeEvent.Active = true;
                    if (WorkShop_Manager.Instance.AbleSameGuest == 0)
                    {
                        SPTypeList.Add(GuestInfo.GuestType);
                    }
                    BeforeSPEvent.Add(GuestInfo.GuestType);
                    if (BeforeSPEvent.Count > 1)
                    {
                        BeforeSPEvent.RemoveAt(0);
                    }
                    break;
                case 5:
                    //生成偷面包的板老板
                    GameObject Target = null;
                    // The target is the first "汉堡_货架" inventory holding an item whose ID contains
                    // "面包".
                    foreach (EventUnit_Inventory iv in GlobalInventory.Instance.InventoryList)
                    {
                        if (iv.InventoryID.Contains("汉堡_货架"))
                        {
                            foreach (Data_Trans De in iv.ItemList)
                            {
                                if (De.ID.Contains("面包"))
                                {
                                    Target = iv.gameObject;
                                    break;
                                }
                            }
                            if (Target != null)
                            {
                                break;
                            }
                        }
                    }

                    // With no bread found, nothing is spawned and the type is not recorded in
                    // either list.
                    if (Target == null)
                    {
                        break;
                    }

                    // A random burger-thief prefab is placed at the shelf's world position, keeps
                    // the shelf in CurrectBurger and leaves toward MovePos[1].
                    GameObject NewObj2 = Instantiate(BurgerThief_Prefab[Random.Range(0, BurgerThief_Prefab.Count)], BurgerThief_Grid.transform);
                    NewObj2.transform.position = Target.transform.position;
                    BurgerThiefAction ThiefObj2 = NewObj2.GetComponent<BurgerThiefAction>();
                    ThiefObj2.Manager = this;
                    ThiefObj2.EndPos = MovePos[1].GetComponent<RectTransform>().anchoredPosition;
                    ThiefObj2.GuestInfo = GuestInfo;
                    ThiefObj2.CurrectBurger = Target;

                    if (WorkShop_Manager.Instance.AbleSameGuest == 0)
                    {
                        SPTypeList.Add(GuestInfo.GuestType);
                    }
                    BeforeSPEvent.Add(GuestInfo.GuestType);
                    if (BeforeSPEvent.Count > 1)
                    {
                        BeforeSPEvent.RemoveAt(0);
                    }
                    break;
                case 13:
                    //生成蠕虫
                    GameObject NewObj3 = Instantiate(Worm_Prefab, BurgerThief_Grid.transform);
                    Vector2 RandomPos;
                    // The worm starts at WormMovePos[0] or WormMovePos[1] (49% / 51%, as above)
                    // and receives its own list holding every WormMovePos entry as its roaming
                    // range.
                    if (Random.Range(0, 100) > 50)
                    {
                        RandomPos = WormMovePos[0].transform.position;
                    }
                    else
                    {
                        RandomPos = WormMovePos[1].transform.position;
                    }
                    NewObj3.transform.position = RandomPos;
                    WormActicon ThiefObj3 = NewObj3.GetComponent<WormActicon>();
                    ThiefObj3.Manager = this;
                    ThiefObj3.MoveRange = new List<RectTransform>();
                    ThiefObj3.MoveRange.AddRange(WormMovePos);

                    if (WorkShop_Manager.Instance.AbleSameGuest == 0)
                    {
                        SPTypeList.Add(GuestInfo.GuestType);
                    }
                    BeforeSPEvent.Add(GuestInfo.GuestType);
                    if (BeforeSPEvent.Count > 1)
                    {
                        BeforeSPEvent.RemoveAt(0);
                    }
                    break;
                case 2:
                case 3:
                default:
                    //生成一位客人
                    bool CreatGuest = false;

                    //依次寻找路径，直到找到适合的一条
                    if (!QuestEventManager.Instance.RogueMode)
                    {
                        // Outside rogue mode, lines are tried from NowPointCount downward with
                        // wraparound, at most once per line, until one has fewer than
                        // MaxLineGuestCount guests. If all are full, CreatGuest stays false.
                        // GuestLineList and PointCounts share this index, so their lengths must
                        // match.
                        for (int i = 0; i < GuestLineList.Count; i++)
                        {
                            if (GuestLineList[NowPointCount].GuestList.Count < Manager.MaxLineGuestCount)
                            {
                                CreatGuest = true;
                                break;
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
                        if (Manager.GlobalTimeEvent.EventActiver == "高峰期" && LvUp_TopTimeLine.Instance.Lv > 0)
                        {
                            CreatGuest = true;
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
                        // Rogue mode skips the line-capacity check and uses the current
                        // NowPointCount.
                        CreatGuest = true;
                    }

                    if (!CreatGuest)
                    {
                        // When all lines are full, nothing is created or recorded for this event.
                        return;
                    }

                    // The greeter event is switched on for every normal guest that is actually
                    // created.
                    GuestEvent.Active = true;

                    // Type 0 is never put into SPTypeList or BeforeSPEvent, so ordinary guests
                    // never block each other.
                    if (GuestInfo.GuestType != 0)
                    {
                        if (WorkShop_Manager.Instance.AbleSameGuest == 0)
                        {
                            SPTypeList.Add(GuestInfo.GuestType);
                        }
                        BeforeSPEvent.Add(GuestInfo.GuestType);
                        if (BeforeSPEvent.Count > 1)
                        {
                            BeforeSPEvent.RemoveAt(0);
                        }
                    }

                    Cmd_CreatCurrecrtGuest(GuestInfo, false);

                    // A type 11 guest brings along a type 15 guest unless type 15 is already in
                    // SPTypeList. The companion goes into the next line slot, because
                    // Cmd_CreatCurrecrtGuest has already moved NowPointCount on, and it is not
                    // checked against MaxGuestCount.
                    if (GuestInfo.GuestType == 11)
                    {
                        GuestInfo NewGuest = new GuestInfo();
                        NewGuest.GuestType = 15;
                        NewGuest.GuestHard = Cmd_HardInfoConfirm();

                        if (!SPTypeList.Contains(NewGuest.GuestType))
                        {
                            if (WorkShop_Manager.Instance.AbleSameGuest == 0)
                            {
                                SPTypeList.Add(NewGuest.GuestType);
                            }
                            BeforeSPEvent.Add(NewGuest.GuestType);
                            if (BeforeSPEvent.Count > 1)
                            {
                                BeforeSPEvent.RemoveAt(0);
                            }

                            Cmd_CreatCurrecrtGuest(NewGuest, false);
                        }
                    }

                    break;
            }
        }
    }

    //生成目标客人
    public override void Cmd_CreatCurrecrtGuest(GuestInfo guestInfo,bool Teach)
    {
        // This takes the first Guest_Prefabs entry with a matching type, so every type that can be
        // drawn needs an entry; without one CurrectGuest stays null and the Instantiate below
        // fails.
        GuestPerfabInfo CurrectGuest = null;
        foreach (GuestPerfabInfo Guest in Guest_Prefabs)
        {
            if (Guest.GuestType == guestInfo.GuestType)
            {
                CurrectGuest = Guest;
                break;
            }
        }

        GameObject guest_create = Instantiate(CurrectGuest.GuestPrefab_Unit, Guest_Grid.transform);
        // Sibling index 0 makes the new guest the first child of Guest_Grid, so it is drawn behind
        // the guests already there.
        guest_create.transform.SetSiblingIndex(0);
        GuestList.Add(guest_create);
        GuestAction NewGuest = guest_create.GetComponent<GuestAction>();
        // The guest joins the line at NowPointCount, and StayPoint remembers that index.
        GuestLineList[NowPointCount].GuestList.Add(NewGuest);

        NewGuest.Teach = Teach;

        NewGuest.StayPoint = NowPointCount;
        NewGuest.Manager = this;
        NewGuest.CurrectGuestInfo = guestInfo;
        // The order comes from the guest's difficulty; rush-hour guests pass -1 here.
        NewGuest.GuestOrder = OrderManager.Cmd_RandomOrder(NewGuest.CurrectGuestInfo.GuestHard);
        NewGuest.InfinityMode = QuestEventManager.Instance.RogueMode;
        Vector2 RanPos = PointCounts[NowPointCount].GetComponent<RectTransform>().anchoredPosition;
        // The standing spot is the line point shifted on x by a random value between
        // StandPointRange.x and StandPointRange.y, times 10; a roll of 1.5 moves it 15 units.
        RanPos.x += Random.Range(StandPointRange.x, StandPointRange.y) * 10;
        NewGuest.StartPoint = MovePos[0].GetComponent<RectTransform>().anchoredPosition;
        NewGuest.EndPoint = MovePos[1].GetComponent<RectTransform>().anchoredPosition;
        NewGuest.followPosition = RanPos;
        RanPos = IcecreamPoint.anchoredPosition;
        // The integer Random.Range(-20, 21) gives an ice-cream spot offset of -20..20 inclusive.
        RanPos.x += Random.Range(-20, 21);
        NewGuest.IceCreamPoint = RanPos;
        // The guest appears at StartPoint and later heads for followPosition; EndPoint is where it
        // leaves.
        guest_create.GetComponent<RectTransform>().anchoredPosition = NewGuest.StartPoint;

        // The index moves on to the next line so consecutive guests spread out; with 3 points: 2,
        // 1, 0, 2.
        NowPointCount--;
        if (NowPointCount < 0)
        {
            NowPointCount = PointCounts.Count - 1;
        }

        // The front-of-line flags are recomputed now that a line has changed.
        Cmd_TopLineConfirm();

        if (guestInfo.GuestType == 11 || guestInfo.GuestType == 15)
        {
            // Only type 15 raises the counter, so a type 11 guest and its type 15 companion get
            // the same suffix: the first pair ends in "_0", the next pair in "_1".
            guest_create.name = guest_create.name + "_" + MermaidManCount;

            if(guestInfo.GuestType == 15)
            {
                MermaidManCount++;
            }
        }
    }

    //难度信息
    public override int Cmd_HardInfoConfirm()
    {
        int Hard = 0;

        // The difficulty is a weighted draw over eight rates: ranInt is in 1..sum, because the
        // integer Random.Range excludes its maximum. Rates 50/30/20/0/... give sum 100: 1–50 → 1,
        // 51–80 → 2, 81–100 → 3.
        int rateCount = QuestData_Calculator.Instance.SelectQuestData.HardRate_Lv1 + QuestData_Calculator.Instance.SelectQuestData.HardRate_Lv2 + QuestData_Calculator.Instance.SelectQuestData.HardRate_Lv3 + QuestData_Calculator.Instance.SelectQuestData.HardRate_Lv4 + QuestData_Calculator.Instance.SelectQuestData.HardRate_Lv5 + QuestData_Calculator.Instance.SelectQuestData.HardRate_Lv6 + QuestData_Calculator.Instance.SelectQuestData.HardRate_Lv7 + QuestData_Calculator.Instance.SelectQuestData.HardRate_Lv8;

        // If every rate is 0, Random.Range(1, 1) returns 1, no comparison below holds, and the
        // result is 8.
        int ranInt =Random.Range(1, rateCount + 1);

        if (ranInt <= QuestData_Calculator.Instance.SelectQuestData.HardRate_Lv1)
        {
            Hard = 1;
        }
        else if (ranInt <= QuestData_Calculator.Instance.SelectQuestData.HardRate_Lv1 + QuestData_Calculator.Instance.SelectQuestData.HardRate_Lv2)
        {
            Hard = 2;
        }
        else if (ranInt <= QuestData_Calculator.Instance.SelectQuestData.HardRate_Lv1 + QuestData_Calculator.Instance.SelectQuestData.HardRate_Lv2 + QuestData_Calculator.Instance.SelectQuestData.HardRate_Lv3)
        {
            Hard = 3;
        }
        else if (ranInt <= QuestData_Calculator.Instance.SelectQuestData.HardRate_Lv1 + QuestData_Calculator.Instance.SelectQuestData.HardRate_Lv2 + QuestData_Calculator.Instance.SelectQuestData.HardRate_Lv3 + QuestData_Calculator.Instance.SelectQuestData.HardRate_Lv4)
        {
            Hard = 4;
        }
        else if (ranInt <= QuestData_Calculator.Instance.SelectQuestData.HardRate_Lv1 + QuestData_Calculator.Instance.SelectQuestData.HardRate_Lv2 + QuestData_Calculator.Instance.SelectQuestData.HardRate_Lv3 + QuestData_Calculator.Instance.SelectQuestData.HardRate_Lv4 + QuestData_Calculator.Instance.SelectQuestData.HardRate_Lv5)
        {
            Hard = 5;
        }
        else if (ranInt <= QuestData_Calculator.Instance.SelectQuestData.HardRate_Lv1 + QuestData_Calculator.Instance.SelectQuestData.HardRate_Lv2 + QuestData_Calculator.Instance.SelectQuestData.HardRate_Lv3 + QuestData_Calculator.Instance.SelectQuestData.HardRate_Lv4 + QuestData_Calculator.Instance.SelectQuestData.HardRate_Lv5+QuestData_Calculator.Instance.SelectQuestData.HardRate_Lv6)
        {
            Hard = 6;
        }
        else if (ranInt <= QuestData_Calculator.Instance.SelectQuestData.HardRate_Lv1 + QuestData_Calculator.Instance.SelectQuestData.HardRate_Lv2 + QuestData_Calculator.Instance.SelectQuestData.HardRate_Lv3 + QuestData_Calculator.Instance.SelectQuestData.HardRate_Lv4 + QuestData_Calculator.Instance.SelectQuestData.HardRate_Lv5 + QuestData_Calculator.Instance.SelectQuestData.HardRate_Lv6+ QuestData_Calculator.Instance.SelectQuestData.HardRate_Lv7)
        {
            Hard = 7;
        }
        else
        {
            // Any roll beyond the first seven cumulative sums falls through to difficulty 8.
            Hard = 8;
        }

        return Hard;
    }

    //关店事件
    public override void Cmd_CloseConfirm()
    {
        //所有客人强制离开
        foreach (GuestLine line in GuestLineList)
        {
            // Only guests at an index above RetainedGuest are sent away (phase 2). With
            // RetainedGuest 1, the guests at indices 0 and 1 in each line stay.
            for (int i = line.GuestList.Count - 1; i >= 0; i--)
            {
                if (i > RetainedGuest)
                {
                    line.GuestList[i].GuestPhase = 2;
                }
            }
        }

        // A pass then removes any guest whose positions have become NaN.
        Cmd_NaNGuestConfirm();
    }

    //高峰期
    public override void Cmd_TopTimeEvent()
    {
        // While rush hour is active, HoldTimer counts down and raises a "高峰期" global event each
        // time it reaches 0. Since it starts or is reset at 0, the first event comes on the first
        // active frame.
        if (TopTimeEvent.Active)
        {
            TopTimeEvent_HoldTimer -= Time.deltaTime;
            // A raise waits while another global event is still pending, so that event is not
            // overwritten. The reload spaces raises evenly: RushHour_Time 30 with TopTimeCount 10
            // gives one every 3 s.
            if (TopTimeEvent_HoldTimer <= 0 && !Manager.GlobalTimeEvent.Active)
            {
                TopTimeEvent_HoldTimer = QuestEventManager.Instance.RushHour_Time / TopTimeCount;
                Manager.GlobalTimeEvent.Active = true;
                Manager.GlobalTimeEvent.EventActiver = "高峰期";
            }

            TopTimeEvent_Timer += Time.deltaTime;
            // Timer tracks the total rush length. When it reaches RushHour_Time, both timers
            // reset, rush hour ends, and one type-4 entry leaves SPTypeList so type 4 can be drawn
            // again.
            if (TopTimeEvent_Timer >= QuestEventManager.Instance.RushHour_Time)
            {
                TopTimeEvent_Timer = 0;
                TopTimeEvent_HoldTimer = 0;
                TopTimeEvent.Active = false;
                SPTypeList.Remove(4);
            }
        }
    }

    //显示提示顶线信息
    public override void Cmd_TopLineConfirm()
    {
        List<GameObject> GuestList = new List<GameObject>();

        foreach (GuestLine GL in GuestLineList)
        {
            if (GL.GuestList.Count > 0)
            {
                // Destroyed guests show up as null entries and are removed, walking backwards so
                // the indices stay valid.
                for (int i = GL.GuestList.Count - 1; i >= 0; i--)
                {
                    if (GL.GuestList[i] == null)
                    {
                        GL.GuestList.RemoveAt(i);
                    }
                }
            }

            // Only the first remaining guest in each line gets TopLineActive; the rest are
            // cleared.
            int TopTime = 0;
            foreach (GuestAction Action in GL.GuestList)
            {
                if (TopTime == 0)
                {
                    Action.TopLineActive = true;
                    GuestList.Add(Action.gameObject);
                    TopTime++;
                }
                else
                {
                    Action.TopLineActive = false;
                }
            }
        }
    }

    //删除客户顶线信息
    public override void Cmd_DeleteLineInfo(GuestAction Action)
    {
        // The guest is removed from the first line that contains it, then the front flags are
        // recomputed so the next guest in that line becomes the front.
        foreach (GuestLine GL in GuestLineList)
        {
            if (GL.GuestList.Contains(Action))
            {
                GL.GuestList.Remove(Action);
                break;
            }
        }

        Cmd_TopLineConfirm();

        // After a guest leaves a line, the SeaGod order quest, when present, is asked to create a
        // quest.
        if (SeaGod_OrderQuest.Instance != null)
        {
            SeaGod_OrderQuest.Instance.Cmd_CreatQuest();
        }
    }

    //确认NaN客人
    public override void Cmd_NaNGuestConfirm()
    {
        // Children are visited from last to first.
        int CurrectCount = Guest_Grid.transform.childCount - 1;
        for (int i = CurrectCount; i >= 0; i--)
        {
            Transform child = Guest_Grid.transform.GetChild(i);

            GuestAction GA = null;
            bool NaN = false;
            if (child.GetComponent<GuestAction>() != null)
            {
                GA = child.GetComponent<GuestAction>();
                // A guest is flagged when its start x, move distance or actual anchored x is NaN;
                // each check logs its own error.
                if (float.IsNaN(GA.StartPoint.x))
                {
                    NaN = true;
                    Debug.LogError(child.name + "的起点坐标出现了NaN!");
                }
                if (float.IsNaN(GA.MoveDis))
                {
                    NaN = true;
                    Debug.LogError(child.name + "的移动距离出现了NaN!");
                }
            }
            // Every child is assumed to have a RectTransform, including children without
            // GuestAction.
            if (float.IsNaN(child.GetComponent<RectTransform>().anchoredPosition.x))
            {
                NaN = true;
                Debug.LogError(child.name + "的最终坐标出现了NaN!");
            }

            if (NaN)
            {
                if (GA != null)
                {
                    // Before destroying it, the guest is made unclickable, taken out of its line,
                    // and dropped from the ice-cream queue; if it was first in that queue, the
                    // machine is set to phase 3.
                    GA.GuestArt.raycastTarget = false;
                    GA.TopLineActive = false;
                    Cmd_DeleteLineInfo(GA);

                    if (WaitingIceCreamGuest.IndexOf(GA) == 0)
                    {
                        LvUp_IceCream.Instance.IcecreamMechinePhase = 3;
                    }
                    WaitingIceCreamGuest.Remove(GA);
                }

                // Any flagged child is removed from GuestList and destroyed, even if it has no
                // GuestAction.
                GuestList.Remove(child.gameObject);
                Destroy(child.gameObject);
            }
        }
    }

    //确认客人是否未被清除
    public override void Cmd_UnInSceneUnitConfirm()
    {
        // Throttle: the check runs once RestTimer passes 0.2 s, and the reset to 0 discards the
        // overshoot.
        RestTimer += Time.deltaTime;
        if (RestTimer > 0.2f)
        {
            RestTimer = 0;

            List<int>CurrectGuest=new List<int>();
            // Collects the distinct GuestType values of guests now under Guest_Grid.
            foreach (Transform child in Guest_Grid.transform)
            {
                if (child.GetComponent<GuestAction>() != null && !CurrectGuest.Contains(child.GetComponent<GuestAction>().CurrectGuestInfo.GuestType))
                {
                    CurrectGuest.Add(child.GetComponent<GuestAction>().CurrectGuestInfo.GuestType);
                }
            }

            // Each SPTypeList entry whose guest is no longer present is removed, except types 1,
            // 4, 5, 13 and 23. Walking backwards also removes duplicates. For example, {4, 7, 9}
            // with only a type 9 guest present becomes {4, 9}.
            for (int i = SPTypeList.Count - 1; i >= 0; i--)
            {
                if (SPTypeList[i] != 1 && SPTypeList[i] != 4 && SPTypeList[i] != 5 && SPTypeList[i] != 13 && SPTypeList[i] != 23 && !CurrectGuest.Contains(SPTypeList[i]))
                {
                    SPTypeList.RemoveAt(i);
                }
            }
        }
    }
}
