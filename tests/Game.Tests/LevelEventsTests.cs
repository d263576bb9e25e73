// Restaurant level events. Level() builds the level's managers; PlayerDataManager's and each guest's own loop
// stay off (a test sets the phase as the guest loop would), while the special component under test runs for real.
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using Spine.Unity;
using UnityEngine;
using UnityEngine.UI;
using Xunit;

/// <summary>
/// Builds a small restaurant level with Level(), then runs each special guest, item, thief, mode
/// switch and tutorial component and checks phases, coin totals, event flags, stock counts and
/// saved files. Every test calls Level before the other helpers, because Guest, Coins and Coin use
/// the Quest, Data, Calc and CoinGrid fields it assigns. Make adds a component while its object is
/// inactive, so the component's startup sees the values the callback wrote. Guest wraps Make and
/// registers the guest in Data's lists, Stock registers an inventory with GlobalInventory, and Ev
/// and Pe reach events through the EventCenter that Level adds.
/// </summary>
public class LevelEventsTests : HostTest
{
    /// <summary>
    /// The object that also carries OrderManager and the player data; tests write its timers, rush
    /// time and finish flags.
    /// </summary>
    QuestEventManager Quest;
    /// <summary>
    /// A PlayerDataManager_Rogue when Level gets rogue true. Guest adds every new guest to its
    /// GuestList and to the matching GuestLineList entry.
    /// </summary>
    PlayerDataManager Data;
    /// <summary>
    /// Sits on the 数据 object next to WorkShop_Manager and RogueMode_DataTransmitter. Tests set
    /// PlayerMode, LvUpInfoList, MealIDList and teaching status on it before running frames.
    /// </summary>
    QuestData_Calculator Calc;
    /// <summary>
    /// Coins sums CoinValue over this object's children, and Coin instantiates copies of the coin
    /// prefab under it.
    /// </summary>
    GameObject CoinGrid;

    void Level(int lines = 3, bool rogue = false)
    {
        // The pool is a singleton that outlives one test. SwattedWormDropsACoin pushes a coin into
        // it and expects that exact coin back, so the pool has to start empty.
        SingletonBase<BufferPoolManager>.GetInstance().Clear();
        Add<EventCenter>();
        // Both audio fields point at the one AudioSource added to the inventory object.
        Make<GlobalInventory>("全局仓库", g => g.SoundEffectPlayer = g.SpeakEffectPlayer = g.gameObject.AddComponent<AudioSource>());
        // The data object stays inactive while its three components are added, the same pattern
        // Make uses, so their startup runs only once the fields below are set.
        GameObject d = Obj("数据");
        d.SetActive(false);
        Calc = d.AddComponent<QuestData_Calculator>();
        // Added disabled. Later tests reach it only through WorkShop_Manager.Instance.
        On<WorkShop_Manager>(Calc, false);
        // The panel is a child of the data object. RogueFloorOffersCards expects it to become
        // active when cards are offered.
        On<RogueMode_DataTransmitter>(Calc, false).SelectionPanel = Obj("升级面板", d.transform);
        d.SetActive(true);
        // TrueQuestNum 1 is the quest number that TutorialStepShowsAndCloses depends on: its step
        // with TriggerQuest 1 shows and the one with 2 does not. QuestTime 999 here and on the
        // manager keeps the clock far from the end.
        Calc.SelectQuestData = new QuestData { TrueQuestNum = 1, QuestTime = 999 };
        // Starts empty; EnteringRogueModeResetsAndLoads replaces it with two guest types.
        Calc.AllGuestInfo = new List<GuestTypeInfo>();
        // Everything the manager object carries is added inside this callback, while the object is
        // still inactive.
        Quest = Make<QuestEventManager>("管理器", q =>
        {
            q.QuestTime = 999;
            // Two order lines, 随机 and 沙拉. The doctor test later expects a guest's orders to read
            // 沙拉.
            On<OrderManager>(q).OrderInfoList = new List<OrderInfo> { Line("随机"), Line("沙拉") };
            // Disabled in both cases, so the level spawns no guests by itself. The rogue spawner
            // test turns it on explicitly when it needs spawning.
            Data = rogue ? On<PlayerDataManager_Rogue>(q, false) : On<PlayerDataManager>(q, false);
            Data.Manager = q;
            // Each line's LineCount equals its index and gets its own coin point, so Guest can use
            // GuestLineList[line] directly.
            for (int i = 0; i < lines; i++)
            {
                Data.GuestLineList.Add(new GuestLine { LineCount = i, GuestList = new List<GuestAction>() });
                Data.CoinPoint.Add(Obj("硬币点位" + i));
            }
        });
        // Looked up after the manager exists. LarryStartsTheRushOnlyWithTimeLeft expects this
        // event to become active.
        Data.TopTimeEvent = Ev("高峰期");
        // The static Coin_Grid and the CoinGrid field hold the same object.
        CoinRangeInfo.Coin_Grid = CoinGrid = Obj("Coin_Grid");
        // The coin prefab gets its coin component, an Art child with an Image, and is registered
        // under Prefab/Coin, the path that Coin and the pool use.
        GameObject coin = Engine.Prefab("Coin");
        GuestAction_UI_Coin c = coin.AddComponent<GuestAction_UI_Coin>();
        c.Art = Obj("Art", coin.transform);
        c.CoinImage = c.Art.AddComponent<Image>();
        Resources.Register("Prefab/Coin", coin);
    }

    /// <summary>
    /// Adds T while its object is inactive, runs set, then activates the object. Unity runs Awake
    /// and OnEnable of components on inactive objects only at activation, so they see everything
    /// set wrote. Callers keep the returned component to change it after activation.
    /// </summary>
    static T Make<T>(string name, Action<T> set) where T : Component
    {
        GameObject go = Obj(name);
        go.SetActive(false);
        T c = go.AddComponent<T>();
        set(c);
        go.SetActive(true);
        return c;
    }

    /// <summary>
    /// Adds a behaviour to the object of an existing component. When enabled is false its Update
    /// never runs, so only the test or another component can move it.
    /// </summary>
    static T On<T>(Component at, bool enabled = true) where T : Behaviour
    {
        T c = at.gameObject.AddComponent<T>();
        c.enabled = enabled;
        return c;
    }

    /// <summary>
    /// Event lookup through EventCenter.Instance. Tests both read Active from it and set Active on
    /// it to trigger other components.
    /// </summary>
    static EventInfoData Ev(string id) => EventCenter.Instance.Cmd_ReturnCurrectEvent(id);
    /// <summary>
    /// A premise event that refers to id; status sets PremiseEventStatus and defaults to false.
    /// </summary>
    static PremiseEventInfo Pe(string id, bool status = false) => new PremiseEventInfo { PremiseEventID = id, PremiseEventStatus = status };
    /// <summary>
    /// A SkeletonGraphic on a new child named Spine under the given component's object.
    /// </summary>
    static SkeletonGraphic Spine(Component on) => Obj("Spine", on.transform).AddComponent<SkeletonGraphic>();
    /// <summary>
    /// The name of the clip on track 0, read after a component should have switched animations.
    /// </summary>
    static string Playing(SkeletonGraphic g) => g.AnimationState.GetCurrent(0).Animation.Name;
    /// <summary>
    /// GetComponentsInChildren skips inactive children by default, so only coins on active objects
    /// add to the sum.
    /// </summary>
    int Coins() => CoinGrid.GetComponentsInChildren<GuestAction_UI_Coin>().Sum(c => c.CoinValue);

    /// <summary>
    /// One order line whose single item uses the type as its ID, with MaxCount 1 and Score 3; the
    /// default type is 汉堡.
    /// </summary>
    static OrderInfo Line(string type = "汉堡") =>
        new OrderInfo { OrderType = type, OrderList = new List<Data_Trans> { new Data_Trans { ID = type, MaxCount = 1, Score = 3 } } };

    /// <summary>
    /// A stock item with empty need, inbound and outbound lists and a default Count of 3.
    /// PearlShakesAnItemOutOfAStation expects one 生菜 to drop from 3 to 2.
    /// </summary>
    static Data_Trans Item(string id, int count = 3) =>
        new Data_Trans { ID = id, Count = count, MaxCount = 1, ExtraItemNeedList = new List<ExtraItemNeed>(), Inventory_In = new List<StoreData>(), Inventory_Out = new List<OutboundData>() };

    /// <summary>
    /// Creates a guest whose own loop is disabled, so its phase changes only when the test or a
    /// special component writes it. The guest is added to Data.GuestList and to
    /// GuestLineList[line], so line must be below the line count given to Level.
    /// </summary>
    GuestAction Guest(int type, int phase = 1, int line = 0, Action<GuestAction> setup = null, params OrderInfo[] orders)
    {
        GuestAction a = Make<GuestAction>("顾客" + type, g =>
        {
            g.enabled = false;
            g.Manager = Data;
            // Guest type comes from the argument and GuestHard is 1; GuestOrder gets a copy of the
            // orders array as a list.
            g.CurrectGuestInfo = new GuestInfo { GuestType = type, GuestHard = 1 };
            g.GuestOrder = new Order { Info = orders.ToList() };
            (g.GuestPhase, g.StayPoint, g.TopLineActive, g.MoveSpeedRate, g.KeepTime) = (phase, line, true, 1, 30);
            g.GuestRect = g.GetComponent<RectTransform>();
            // The take-order event is created and loaded inside the callback, before the guest's
            // components start.
            g.TakeOrderEvent = Pe("顾客获得餐品");
            g.TakeOrderEvent.Cmd_LoadEvent();
            // setup runs after all defaults, so it can override any of them or attach a special
            // component that sees them when the object activates.
            setup?.Invoke(g);
        });
        // Registration happens after Make returns, so a special component's startup runs before
        // this guest is in Data's lists.
        Data.GuestList.Add(a.gameObject);
        Data.GuestLineList[line].GuestList.Add(a);
        return a;
    }

    // The icon prefab stays inactive, so its copies only count.
    static void OrderUi(GuestAction guest)
    {
        // The order bubble hangs under the guest: an icon grid, an order unit with its own
        // Animator, and a link back to the guest.
        GuestAction_UI_Order ui = Obj("订单", guest.transform).AddComponent<GuestAction_UI_Order>();
        ui.guestAction = guest;
        ui.Icon_Grid = Obj("Icon_Grid", ui.transform);
        ui.OrderUnit = Obj("OrderUnit", ui.transform);
        ui.OrderAni = ui.OrderUnit.AddComponent<Animator>();
        ui.Icon_Prefab = Obj("订单图标");
        ui.Icon_Prefab.SetActive(false);
        // The icon component sits on an inactive object, so its Awake waits until a copy is
        // activated.
        ui.Icon_Prefab.AddComponent<GuestAction_UI_OrderIcon>();
    }

    /// <summary>
    /// An item bar built from the given items. The icon prefab has an Image, a count Text in child
    /// 数 and a 闪电 child, and SandyGivesAnItem reads the count through Count_Show.
    /// </summary>
    SandyItemManager Bar(params SPItem[] items) => Make<SandyItemManager>("道具栏", bar =>
    {
        bar.SPItemList = items.ToList();
        bar.ItemIcon_Grid = Obj("道具网格", bar.transform);
        bar.Effect_Grid = Obj("特效网格", bar.transform);
        bar.ItemIcon_Prefab = Engine.Prefab("道具图标");
        SandyItem_Icon i = bar.ItemIcon_Prefab.AddComponent<SandyItem_Icon>();
        i.IconArt = i.gameObject.AddComponent<Image>();
        i.Count_Show = Obj("数", i.transform).AddComponent<Text>();
        i.Thunder_Show = Obj("闪电", i.transform);
    });

    /// <summary>
    /// A station disabled so its loop stays off, named and identified by id, and added to
    /// GlobalInventory.InventoryList, where anything searching by InventoryID can find it.
    /// </summary>
    static EventUnit_Inventory Stock(string id, params Data_Trans[] items)
    {
        EventUnit_Inventory inv = Make<EventUnit_Inventory>(id, s =>
        {
            s.enabled = false;
            s.InventoryID = id;
            s.ItemList = items.ToList();
        });
        GlobalInventory.Instance.InventoryList.Add(inv);
        return inv;
    }

    // --- item bar and items

    [Fact]
    public void SandyGivesAnItem_UsingItSpendsIt()
    {
        Level();
        SandyItemManager bar = Bar(new SPItem { ItemID = "海超人", CurrectScript = Add<SandyItem_MermaidMan>() });
        GuestAction sandy = Guest(9, 7, 0, g =>
        {
            GuestAction_Sandy s = On<GuestAction_Sandy>(g);
            s.CurrectGuestAction = g;
            s.CurrectIcon = (s.ItemIcon = Obj("道具", g.transform)).AddComponent<Image>();
            s.ItemList = new List<GuestAction_Sandy.SandyGetItemInfo> { new GuestAction_Sandy.SandyGetItemInfo { ItemID = "海超人", ItemCount = 1 } };
        });
        Frames(2);
        Assert.Empty(bar.IconList);
        // Phase 2 is the hand-over. One frame later the bar holds a single icon whose ID is 海超人
        // and whose count text is 1.
        sandy.GuestPhase = 2;
        Frames(1);
        SandyItem_Icon icon = Assert.Single(bar.IconList);
        Assert.Equal(("海超人", "1"), (icon.ItemID, icon.Count_Show.text));
        GuestAction penguin = Guest(7, 1, 1);
        icon.Cmd_ButtonDown_UseItem();
        Frames(1);
        Assert.Equal((2, 2f), (penguin.GuestPhase, penguin.MoveSpeedRate));
        // Cmd_GetItem still returns the entry after it is spent, with Count 0, while the icon is
        // removed from IconList.
        Assert.Equal(0, bar.Cmd_GetItem("海超人").Count);
        Assert.Empty(bar.IconList);
        Assert.Empty(Engine.Errors);
    }

    [Fact]
    public void PlateItemRunsItsTime_ThenSpendsItself()
    {
        Level();
        SandyItem_Plate plate = Make<SandyItem_Plate>("餐盘", p =>
        {
            (p.PlateEvent, p.KeepTime, p.MarkUnit_Prefab) = (Pe("餐盘事件"), 1, Engine.Prefab("标志"));
            p.MarkUnit_Prefab.AddComponent<SandyItem_Plate_Mark>().Bar = p.MarkUnit_Prefab.AddComponent<Image>();
        });
        SandyItemManager bar = Bar(new SPItem { ItemID = "餐盘", Count = 1, CurrectScript = plate });
        Frames(1);
        // Using the plate starts 餐盘事件 and puts one mark in the effect grid, but Count stays 1
        // while the effect runs; twenty frames later the event is off and the icon is gone.
        bar.IconList[0].Cmd_ButtonDown_UseItem();
        Frames(2);
        Assert.True(Ev("餐盘事件").Active && bar.Cmd_GetItem("餐盘").Count == 1);
        Assert.Single(bar.Effect_Grid.GetComponentsInChildren<SandyItem_Plate_Mark>());
        Frames(20);
        Assert.False(Ev("餐盘事件").Active);
        Assert.Empty(bar.IconList);
        Assert.Empty(Engine.Errors);
    }

    [Fact]
    public void ChocolatePaysTheBusiestGuest_EvenInGoldMode()
    {
        Level();
        // PlayerMode 1 is the mode the test name calls gold; the chocolate still pays in it.
        Calc.PlayerMode = 1;
        // Barnacle Boy, type 11, has two order lines and EatingTime_Type01 4. The other guest has
        // one line, and the type-20 guest gets a GuestAction_Choco and no lines.
        GuestAction boy = Guest(11, 1, 0, g => On<GuestAction_BarnacleBoy>(g).EatingTime_Type01 = 4, Line(), Line("饮料"));
        boy.GetComponent<GuestAction_BarnacleBoy>().CurrectGuestAction = boy;
        GuestAction other = Guest(0, 1, 1, null, Line());
        GuestAction choco = Guest(20, 1, 2, g => On<GuestAction_Choco>(g).CurrectAction = g);
        Frames(1);
        // The guest with the most lines is chosen: the boy enters 等巧克力娃 with Timer set to his
        // eating time 4, all his lines are marked Get, other gets no chocolate, and 6 coins
        // appear.
        Assert.True(Add<SandyItem_Choco>().Cmd_ItemUsing());
        Assert.Equal(((int)GuestPhaseEnum.等巧克力娃, 4f), (boy.GuestPhase, boy.Timer));
        Assert.True(boy.GetChoco && boy.GuestOrder.Info.All(o => o.Get) && !other.GetChoco);
        Assert.Equal(6, Coins());
        (choco.GetChoco, choco.OrderComplete, choco.GuestPhase) = (true, true, 2);
        Frames(2);
        Assert.Equal(10, Coins());
    }

    [Fact]
    public void TimerAndIcecreamItemsSpendOnlyWhenTheyAct()
    {
        Level();
        // KeepTime 0.5 s with 时停事件 as its effect.
        SandyItem_Timer timer = Make<SandyItem_Timer>("时停", t => (t.TimerEvent, t.KeepTime) = (Pe("时停事件"), 0.5f));
        SandyItem_Icecream ice = Make<SandyItem_Icecream>("冰淇淋", i => i.TeachEvent01 = Pe("冰淇淋教学"));
        SandyItemManager bar = Bar(new SPItem { ItemID = "时停", Count = 2, CurrectScript = timer }, new SPItem { ItemID = "冰淇淋", Count = 1, CurrectScript = ice });
        Frames(1);
        Action<string> use = id => bar.IconList.First(i => i.ItemID == id).Cmd_ButtonDown_UseItem();
        // Two uses in a row spend one charge, 2 to 1, because the second use comes while the first
        // effect is still active.
        use("时停");
        use("时停");
        Assert.True(Ev("时停事件").Active && bar.Cmd_GetItem("时停").Count == 1);
        // Eleven frames later the stop has ended.
        Frames(11);
        Assert.False(Ev("时停事件").Active);
        // With no guests in the level the ice cream has nothing to act on and keeps Count 1.
        use("冰淇淋");
        Assert.Equal(1, bar.Cmd_GetItem("冰淇淋").Count);
        OrderInfo served = Line();
        served.Get = true;
        // plain has one of two lines served, busy has two open lines, and crab is type 27 with
        // three. Only busy is expected to move, to phase -3010.
        GuestAction plain = Guest(0, 1, 0, null, Line(), served), busy = Guest(0, 1, 1, null, Line(), Line()), crab = Guest(27, 1, 2, null, Line(), Line(), Line());
        use("冰淇淋");
        Assert.Equal(new[] { 1, -3010, 1 }, new[] { plain, busy, crab }.Select(g => g.GuestPhase));
        // After these uses BeforeItem holds only 时停.
        Assert.Equal(new[] { "时停" }, bar.BeforeItem);
    }

    [Fact]
    public void SpatulaSwipeRefillsStationsUntilItsTimeRunsOut()
    {
        Level();
        Add<LoadBar_Manager>();
        GameObject panel = Obj("操作台面板");
        // A lever that the spatula can set off, with AbleUse true and ActiveCount 2, placed under
        // the panel the spatula watches.
        EventUnit_Transport_Out lever = Make<EventUnit_Transport_Out>("拉杆", l =>
        {
            (l.enabled, l.AbleActiveBySpatula, l.AbleUse, l.ActiveCount) = (false, true, true, 2);
            l.transform.SetParent(panel.transform);
        });
        SandyItem_Spatula spatula = Make<SandyItem_Spatula>("多功能铲", s =>
        {
            (s.MainCanves, s.CD_Show, s.ClickTime, s.SlideDis, s.KeepTime) = (panel, Obj("冷却", s.transform), 0.1f, 10, 0.5f);
            s.CDBar = s.CD_Show.AddComponent<Image>();
            (s.TeachEvent01, s.TeachEvent02, s.TeachEvent03) = (Pe("铲用", true), Pe("铲按", true), Pe("铲完", true));
        });
        SandyItemManager bar = Bar(new SPItem { ItemID = "多功能铲", Count = 1, CurrectScript = spatula });
        Frames(1);
        bar.IconList[0].Cmd_ButtonDown_UseItem();
        // Using the item removes its icon at once and sets NowUsing and 铲用. A second Cmd_ItemUsing
        // while it is in use returns false.
        Assert.True(spatula.NowUsing && Ev("铲用").Active && bar.IconList.Count == 0);
        Assert.False(spatula.Cmd_ItemUsing());
        Input.mousePosition = new Vector3(0, 0, 0);
        Input.SetMouseButton(0, true);
        // Holding the button for four frames sets NowActive, shows the cooldown display and sets
        // 铲按.
        Frames(4);
        Assert.True(spatula.NowActive && spatula.CD_Show.activeSelf && Ev("铲按").Active);
        // Moving the pointer by 100 is far more than SlideDis 10. Two frames later the lever's
        // LeftCount equals its ActiveCount of 2.
        Input.mousePosition = new Vector3(100, 0, 0);
        Frames(2);
        Assert.Equal(2, lever.LeftCount);
        Frames(8);
        Input.SetMouseButton(0, false);
        // Eight frames later the use has ended, NowUsing is false and 铲完 is set; one more frame
        // hides the cooldown display.
        Assert.True(!spatula.NowUsing && Ev("铲完").Active);
        Frames(1);
        Assert.False(spatula.CD_Show.activeSelf);
        Assert.Empty(Engine.Errors);
    }

    // --- special guests

    [Fact]
    public void MrsPuffClearsHerAndNextLines()
    {
        Level(4);
        GuestAction puff = Guest(6, 5, 1, g =>
        {
            // DelayTime 0.1 and AfterTime 0.2; CleanOtherGuest starts true on her guest, which
            // stays in phase 5.
            GuestAction_MrsPuff p = On<GuestAction_MrsPuff>(g);
            (p.CurrectAction, p.DelayTime, p.AfterTime, g.CleanOtherGuest) = (g, 0.1f, 0.2f, true);
        });
        GuestAction left = Guest(0, 1, 0), behind = Guest(0, 1, 1), walking = Guest(0, 0, 2), far = Guest(0, 1, 3);
        Frames(3);
        Assert.Equal(new[] { 2, 2, 0, 1, 5 }, new[] { left, behind, walking, far, puff }.Select(g => g.GuestPhase));
        Frames(5);
        // Five frames later her CleanOtherGuest flag has been cleared.
        Assert.False(puff.CleanOtherGuest);
    }

    [Fact]
    public void DoctorTurnsNeighboursOrdersIntoSalads()
    {
        Level();
        GuestAction doctor = Guest(0, 1, 1, g =>
        {
            // ActiveRate_Type00 0.5. The doctor spine helper is disabled and only given its
            // skeleton and rect.
            GuestAction_Doctor d = On<GuestAction_Doctor>(g);
            (d.Action, d.ActiveRate_Type00) = (g, 0.5f);
            d.CurrectSpine = On<GuestAction_Spine_Doctor>(g, false);
            (d.CurrectSpine.CurrectSpine, d.CurrectSpine.ArtRect) = (Spine(g), g.GuestRect);
        });
        OrderInfo big = Line();
        // The big line now holds three items: the 汉堡 item plus two empty ones.
        big.OrderList.AddRange(new[] { new Data_Trans(), new Data_Trans() });
        GuestAction left = Guest(0, 1, 0, OrderUi, big, Line("饮料"));
        Frames(2);
        Assert.Equal("饮料", left.GuestOrder.Info[1].OrderType);
        // Before this, the second line is still 饮料. Setting Timer to 15 makes the doctor use his
        // skill in the next frame, and both of the neighbour's lines then read 沙拉.
        doctor.Timer = 15;
        Frames(1);
        Assert.True(doctor.SkillMode);
        Assert.Equal(new[] { "沙拉", "沙拉" }, left.GuestOrder.Info.Select(o => o.OrderType));
    }

    [Fact]
    public void PearlShakesAnItemOutOfAStation()
    {
        Level();
        // The scene animator the test later expects to be in 场景_震动.
        Animator shake = Make<UI_SceneAnimater>("场景动画", a => a.CurrectAnimator = a.gameObject.AddComponent<Animator>()).CurrectAnimator;
        // The shelf holds 生菜 at 3; the station holds 面包_必要 and 生菜, both at 3.
        EventUnit_Inventory shelf = Stock("汉堡_货架", Item("生菜")), station = Stock("汉堡_操作台", Item("面包_必要"), Item("生菜"));
        GuestAction_Pearl p = null;
        GuestAction pearl = Guest(0, 1, 0, g =>
        {
            p = On<GuestAction_Pearl>(g);
            (p.CurrectGuestAction, p.LostEvent, p.ActiveRate_Type00, p.MinRate_Type00) = (g, Pe("库存丢失"), 0.5f, 0.5f);
            (p.RateDown_QuestCount_Type00, p.InstanceActive_QuestNum) = (1, 99);
            p.CurrectSpine = On<GuestAction_Spine_Pearl>(g, false);
            p.CurrectSpine.CurrectSpine = Spine(g);
            // Both audio entries share one list holding a single null clip.
            p.CryAudio = new GuestAudio { CurrectAudio = new List<AudioClip> { null } };
            p.EnterAudio = new GuestAudio { CurrectAudio = p.CryAudio.CurrectAudio };
        });
        Frames(1);
        // Timer 20 lets her act. The following frame the test plays 跳 on her skeleton, and one
        // frame after that the loss event is active.
        pearl.Timer = 20;
        Frames(1);
        p.CurrectSpine.CurrectSpine.AnimationState.SetAnimation(0, "跳", false);
        Frames(1);
        Assert.True(Ev("库存丢失").Active);
        // Order is station items, then shelf items: 面包_必要 stays 3, the station's 生菜 drops to 2,
        // and the shelf's 生菜 stays 3.
        Assert.Equal(new[] { 3, 2, 3 }, station.ItemList.Concat(shelf.ItemList).Select(i => i.Count));
        Assert.True(shake.GetCurrentAnimatorStateInfo(0).IsName("场景_震动"));
        Assert.Empty(Engine.Errors);
    }

    [Fact]
    public void GuestButtons_DirtyBubbleTaps_GoldTakesTheGrill()
    {
        Level();
        GuestAction_DirtyBubble b = null;
        GuestAction bubble = Guest(0, 1, 1, g =>
        {
            // RateDown_QuestCount_Type00 1, ClickCount_Type00 2 and patience drop 0.1; her spine
            // helper is disabled.
            b = On<GuestAction_DirtyBubble>(g);
            (b.CurrectAction, b.RateDown_QuestCount_Type00, b.ClickCount_Type00, b.GuestPatienceDown_Type00) = (g, 1, 2, 0.1f);
            b.SpineAction = On<GuestAction_Spine_DirtyBubble>(g, false);
            (b.SpineAction.CurrectSpine, b.SpineAction.ArtRect) = (Spine(g), g.GuestRect);
        });
        // The line-0 neighbour whose Timer the bubble's skill sets to 3.
        GuestAction left = Guest(0, 1, 0);
        // 金哥 exists at level 4, so a gold guest whose CurrectLvUpInfoID is 金哥 becomes Active and
        // one with 没有 does not.
        Calc.LvUpInfoList.Add(new LvUpInfo { ID = "金哥", NowLv = 4 });
        Func<string, GuestAction_Gold> gold = id => Guest(23, 1, 2, g =>
        {
            OrderUi(g);
            GuestAction_Gold c = On<GuestAction_Gold>(g);
            (c.CurrectAction, c.CurrectLvUpInfoID, c.BBQCoverEvent) = (g, id, Pe("金哥掌控烤台"));
            (c.CurrectSpine = On<GuestAction_Spine_Gold>(g, false)).CurrectSpine = Spine(g);
        }).GetComponent<GuestAction_Gold>();
        GuestAction_Gold boss = gold("金哥"), plain = gold("没有");
        Frames(1);
        // Setting SkillActive directly stands in for her trigger; one frame later left.Timer is 3.
        b.SkillActive = true;
        Frames(1);
        Assert.Equal(3f, left.Timer);
        // One Cmd_ForceLeave leaves her in phase 1. The second reaches ClickCount 2 and sends her
        // to phase 8 with KeepTime 1.
        b.Cmd_ForceLeave();
        Assert.Equal(1, bubble.GuestPhase);
        b.Cmd_ForceLeave();
        Assert.Equal((8, 1f), (bubble.GuestPhase, bubble.KeepTime));

        // Even the inactive gold guest has bound its event to a PremiseEvent.
        Assert.True(boss.Active && !plain.Active && plain.BBQCoverEvent.PremiseEvent != null);
        // The active gold guest has three order lines, though Guest was given none.
        Assert.Equal(3, boss.CurrectAction.GuestOrder.Info.Count);
        // Confirming in the starting phase does not take the grill. In phase 15 it does: CoverBBQ,
        // OrderComplete and 金哥掌控烤台 are set and the skeleton plays 金哥开始管理烤台.
        boss.Cmd_ButtonDown_GoldCoverBBQConfirm();
        Assert.False(boss.CoverBBQ);
        boss.CurrectAction.GuestPhase = 15;
        boss.Cmd_ButtonDown_GoldCoverBBQConfirm();
        Assert.True(boss.CoverBBQ && boss.CurrectAction.OrderComplete && Ev("金哥掌控烤台").Active);
        Assert.Equal("金哥开始管理烤台", Playing(boss.CurrectSpine.CurrectSpine));
    }

    [Fact]
    public void MermaidManTakesBarnacleBoyAlong()
    {
        Level();
        GuestAction man = Guest(15, 1, 0, g =>
        {
            // Both guests are named like clones of the 美人鱼战士 and 企鹅男孩 prefabs that the rogue
            // spawner test also uses.
            g.name = "顾客预制体_美人鱼战士(Clone)";
            GuestAction_MermaidMan m = On<GuestAction_MermaidMan>(g);
            (m.CurrectGuestAction, m.RefreshTime) = (g, new Vector2(99, 99));
        });
        GuestAction boy = Guest(11, 1, 0, g =>
        {
            g.name = "顾客预制体_企鹅男孩(Clone)";
            On<GuestAction_BarnacleBoy>(g).CurrectGuestAction = g;
        });
        // The boy stays in phase 1 while the man stays in phase 1. One frame after the man moves
        // to phase 2, the boy is in phase 2 with HideOrder set.
        Frames(2);
        Assert.Equal(1, boy.GuestPhase);
        man.GuestPhase = 2;
        Frames(1);
        Assert.True(boy.GuestPhase == 2 && boy.HideOrder);
    }

    [Fact]
    public void ShovelKillerWanders_ATapExposesHim()
    {
        Level();
        (GuestAction_SplateKiller_Globle.BeenFindAnswer, GuestAction_SplateKiller_Globle.DangerRate, GuestAction_SplateKiller_Globle.OrderCount) = (false, 0, 2);
        // The static globals persist across tests, so they are reset first: not found, DangerRate
        // 0, OrderCount 2.
        GuestAction killer = Guest(26, 1, 0, g =>
        {
            OrderUi(g);
            GuestAction_SplateKiller k = On<GuestAction_SplateKiller>(g);
            (k.CurrectAction, k.DoubleChack) = (g, 1);
            k.MovePoint = new List<Vector2> { new Vector2(100, 0), new Vector2(-100, 0) };
        });
        Frames(1);
        Assert.Equal((16, 2), (killer.GuestPhase, killer.GuestOrder.Info.Count));
        Assert.Empty(Data.GuestLineList[0].GuestList);
        Assert.Equal(new Vector2(100, 0), killer.EndPos);
        Frames(25);
        // After 25 frames of wandering, DangerRate has risen above 0.
        Assert.True(GuestAction_SplateKiller_Globle.DangerRate > 0);
        // A tap exposes him and puts him in phase 17.
        killer.GetComponent<GuestAction_SplateKiller>().Cmd_BeenNormalStatus();
        Assert.Equal(17, killer.GuestPhase);
    }

    [Fact]
    public void LarryStartsTheRushOnlyWithTimeLeft()
    {
        Level();
        // RushHour_Time 10.
        Quest.RushHour_Time = 10;
        Action<GuestAction> larry = g =>
        {
            GuestAction_Larry l = On<GuestAction_Larry>(g);
            (l.CurrectAction, l.Mark, l.ActiveValue_Type00) = (g, Obj("阈值", g.transform), 0.8f);
            l.Points = new List<RectTransform> { Obj("a").GetComponent<RectTransform>(), Obj("b").GetComponent<RectTransform>() };
        };
        GuestAction late = Guest(12, 1, 0, larry);
        Frames(1);
        (Quest.QuestTimer, late.GuestPhase) = (Quest.QuestTime - 5, 10);
        // With QuestTimer at QuestTime − 5, that is 994 of 999, this Larry goes from phase 10 back
        // to 2 instead of starting the rush.
        Frames(1);
        Assert.Equal(2, late.GuestPhase);
        // Reset to 0, and BeforeSPEvent holds 9 before the second Larry arrives in phase 10.
        Quest.QuestTimer = 0;
        Data.BeforeSPEvent.Add(9);
        GuestAction ok = Guest(12, 10, 0, larry);
        Frames(2);
        (ok.GuestPhase, ok.Timer) = (11, 20);
        // After phase 11 with Timer 20, the rush starts: TopTimeEvent is active, type 4 is in
        // SPTypeList, and BeforeSPEvent is replaced by the single entry 4.
        Frames(1);
        Assert.True(Data.TopTimeEvent.Active);
        Assert.Contains(4, Data.SPTypeList);
        Assert.Equal(new[] { 4 }, Data.BeforeSPEvent);
    }

    // A skeleton whose named clips last 10 s, so a completion comes only when the test plays an unnamed one.
    static SkeletonGraphic Clips(Component on, params string[] names)
    {
        SkeletonGraphic g = Spine(on);
        g.skeletonDataAsset = new SkeletonDataAsset();
        foreach (string n in names) g.skeletonDataAsset.skeletonData.Animations.Add(new Spine.Animation(n, 10));
        return g;
    }

    [Fact]
    public void MayorAddsAnOrderToHimselfAndFrontNeighbours()
    {
        Level(4);
        GuestAction_Mayor m = null;
        // Starts in phase 0 with two 汉堡 lines, BaseKeepTime 10 and ExtraRate 1.
        GuestAction mayor = Guest(0, 0, 1, g =>
        {
            OrderUi(g);
            m = On<GuestAction_Mayor>(g);
            (m.CurrectAction, m.PlusMark_Prefab, g.BaseKeepTime, g.ExtraRate) = (g, Engine.Prefab("加号"), 10, 1);
            (m.CurrectSpine = On<GuestAction_Spine_Mayor>(g, false)).CurrectSpine = Clips(g, "技能", "待机");
        }, Line(), Line());
        GuestAction left = Guest(0, 1, 0, OrderUi, Line("饮料")), right = Guest(0, 2, 2, OrderUi, Line()), far = Guest(0, 1, 3, OrderUi, Line());
        Frames(1);
        // On the first frame his own lines are cleared, nine actions are queued starting with 技能,
        // and one 加号 mark appears in his icon grid.
        Assert.Empty(mayor.GuestOrder.Info);
        Assert.Equal(("技能", 9), (m.ActionList[0], m.ActionList.Count));
        Assert.Single(mayor.GetComponentInChildren<GuestAction_UI_Order>().Icon_Grid.transform.GetComponentsInChildren<Transform>(), t => t.name.StartsWith("加号"));
        mayor.GuestPhase = 1;
        // Phase 1 plus the short 入场 clip lets him move on to 技能 within three frames.
        m.CurrectSpine.CurrectSpine.AnimationState.SetAnimation(0, "入场", false);
        Frames(3);
        Assert.Equal("技能", Playing(m.CurrectSpine.CurrectSpine));
        Assert.Equal(new[] { 1, 2, 1, 1 }, new[] { mayor, left, right, far }.Select(g => g.GuestOrder.Info.Count));
        // His new line and left's added line are separate objects.
        Assert.NotSame(mayor.GuestOrder.Info[0], left.GuestOrder.Info[1]);
        // With OrderCount 1, ExtraRate goes from 1 to 1.05, and one queued action is used, 9 to 8.
        Assert.Equal((1, 1.05f), (m.OrderCount, mayor.ExtraRate));
        Assert.Equal(8, m.ActionList.Count);
        Assert.Empty(Engine.Errors);
    }

    [Fact]
    public void PatrickPayRoulette_TapLocksIt_DiamondAfterFive()
    {
        Level();
        (Quest.GuestWaitTime, ExtraAction_PatrickStar.DiamondCount) = (new List<int> { 10, 10, 10 }, 5);
        // Three wait times of 10, and DiamondCount starts at 5; the static carries across tests,
        // so it is set here.
        Calc.gameObject.AddComponent<QuestData_GuestInfo>().GuestDataList = new List<GuestData>();
        // The helper is built and then disabled; its object and its LootManager remain.
        Squidward().enabled = false;
        Obj("抓娃娃机移动点位");
        SandyItemManager bar = Bar(new SPItem { ItemID = "派大星身份证" });
        GameObject coin = Resources.Load<GameObject>("Prefab/Coin");
        // sp and hold set SPSkill and HoldTime. In the pay list the coin sits at slots 0 and 3 and
        // null at 1 and 2.
        Func<bool, float, GuestAction> patrick = (sp, hold) => Guest(3, 1, 0, g =>
        {
            (g.enabled, g.SPSkill, g.HoldTime, g.JallyfishCreatPos, g.MaxHitChance) = (true, sp, hold, g.gameObject, 1);
            (g.PayItemPrefabList, g.GuestArt) = (new List<GameObject> { coin, null, null, coin }, g.gameObject.AddComponent<Image>());
        }, Line());
        GuestAction lucky = patrick(true, 0.01f), plain = patrick(false, 99);
        Frames(1);
        (lucky.HideCoin, lucky.GuestPhase, lucky.Timer, lucky.KeepTime, lucky.HoldTimer, lucky.PaySelection) = (2, 6, 0, 5, 0.01f, 0);
        // lucky starts paying from selection 0; two frames later he is still in phase 6 with
        // selection 3.
        Frames(2);
        Assert.Equal((6, 3), (lucky.GuestPhase, lucky.PaySelection));
        // A tap locks slot 3, a coin slot. He returns to phase 2, 6 coins appear, and DiamondCount
        // drops from 5 to 0.
        lucky.Cmd_ButtonDown_PatrickStar();
        Frames(1);
        Assert.Equal((2, 6, 0), (lucky.GuestPhase, Coins(), ExtraAction_PatrickStar.DiamondCount));
        (plain.HideCoin, plain.GuestPhase, plain.Timer, plain.KeepTime, plain.PaySelection) = (2, 6, 0, 5, 1);
        // plain stops on slot 1, a null slot. His tap adds one 派大星身份证, clears HideCoin and raises
        // DiamondCount from 0 to 1.
        Frames(2);
        Assert.Equal(6, plain.GuestPhase);
        plain.Cmd_ButtonDown_PatrickStar();
        Frames(1);
        Assert.Equal((1, 0, 1), (bar.Cmd_GetItem("派大星身份证").Count, plain.HideCoin, ExtraAction_PatrickStar.DiamondCount));
        GuestAction fed = patrick(false, 99);
        fed.HideCoin = 2; // paid for a line served before the chocolate
        // The chocolate raises HideCoin from 2 to 5 and puts him in phase 6.
        fed.Cmd_GetChoco();
        Assert.Equal((5, 6), (fed.HideCoin, fed.GuestPhase));
        // With the extra action present and the quest finished, DiamondCount is reset to 0 after a
        // frame.
        Add<ExtraAction_PatrickStar>();
        Quest.QuestFinish = true;
        Frames(1);
        Assert.Equal(0, ExtraAction_PatrickStar.DiamondCount);
        Assert.Empty(Engine.Errors);
    }

    [Fact]
    public void ManRayThrowsABasketOnAStation_ATapClearsIt()
    {
        Level();
        // The station's 面包_必要 is at 0.
        EventUnit_Inventory station = Stock("汉堡_操作台", Item("面包_必要", 0));
        // The spot's name is 洗衣篮存储位点_ plus the station's id, and the thrown basket lands under
        // that object.
        GameObject spot = Obj("洗衣篮存储位点_汉堡_操作台"), basket = Engine.Prefab("洗衣篮");
        basket.AddComponent<GuestAction_ManRay_Basket>().BasketAni = basket.AddComponent<Animator>();
        GuestAction ray = Guest(0, 1, 0, g =>
        {
            GuestAction_ManRay m = On<GuestAction_ManRay>(g);
            (m.CurrectAction, m.ActiveTime_Type00, m.Basket_Prefab, m.CurrectSpine) = (g, 0.5f, basket, Spine(g));
            (m.ManRaySpine = On<GuestAction_Spine_ManRay>(g, false)).CurrectSpine = m.CurrectSpine;
            m.ManRaySpine.ArtRect = g.transform;
        });
        // After 12 frames with ActiveTime_Type00 0.5, the basket sits under the spot, tied to the
        // station, which is UnableUse.
        Frames(12);
        GuestAction_ManRay_Basket thrown = spot.GetComponentInChildren<GuestAction_ManRay_Basket>();
        Assert.True(thrown.CurrectInventory == station && station.UnableUse);
        // A tap while the guest is in phase 2 does not clear it: the test forces UnableUse off and
        // it is true again a frame later.
        ray.GuestPhase = 2;
        thrown.Cmd_ButtonDown_BasketThrow();
        station.UnableUse = false;
        Frames(1);
        Assert.True(station.UnableUse);
        Frames(9);
        // A tap nine frames later plays 扔走 and frees the station. Sixty frames on, the basket
        // object is destroyed and the station stays usable.
        thrown.Cmd_ButtonDown_BasketThrow();
        Frames(1);
        Assert.True(!station.UnableUse && thrown.BasketAni.GetCurrentAnimatorStateInfo(0).IsName("扔走"));
        Frames(60);
        Assert.True(thrown == null && !station.UnableUse);
        Assert.Empty(Engine.Errors);
    }

    [Fact]
    public void DiningCarCandyGoesInOnlyForAQuickServe()
    {
        Level();
        GameObject drop = Obj("糖果入库位置");
        // The gate event is switched on before any guest exists.
        Ev("糖果能够入库").Active = true;
        Func<float, GuestAction_DiningCar_Candy> guest = timer => Guest(0, 1, 0, g =>
        {
            GuestAction_DiningCar_Candy c = On<GuestAction_DiningCar_Candy>(g);
            (c.GuestTimer = On<GuestAction_UI_Timer>(g, false)).Owner = g;
            (c.HaveCandy, c.CandyIcon, c.TargetTimeRate, g.Timer) = (true, Obj("糖果", g.transform), 0.5f, timer);
            (c.CandyAbleEvent, c.CandyInEvent, c.RangePos) = (Pe("糖果能够入库"), Pe("糖果入库"), new List<Vector2> { new Vector2(0, 0), new Vector2(3, 0) });
            // The x position equals the starting Timer, so the quick guest sits at 3 and the slow
            // one at 20; RangePos spans x 0 to 3.
            g.transform.position = new Vector3(timer, 0, 0);
        }).GetComponent<GuestAction_DiningCar_Candy>();
        GuestAction_DiningCar_Candy slow = guest(20), quick = guest(3);
        Frames(1);
        // One frame in, the guest started at Timer 3 shows its candy. The one at 20 hides it and
        // loses HaveCandy.
        Assert.True(quick.CandyIcon.activeSelf && !slow.CandyIcon.activeSelf && !slow.HaveCandy);
        (slow.GuestTimer.Owner.GuestPhase, slow.GuestTimer.Owner.OrderComplete) = (2, true);
        Frames(1);
        // Serving the slow guest adds nothing.
        Assert.False(Ev("糖果入库").Active);
        (quick.GuestTimer.Owner.GuestPhase, quick.GuestTimer.Owner.OrderComplete) = (2, true);
        Frames(1);
        // Serving the quick guest sets 糖果入库, hides its icon and puts the drop object at x 3.
        Assert.True(Ev("糖果入库").Active && !quick.CandyIcon.activeSelf);
        Assert.Equal(3, drop.transform.position.x);
        Assert.Empty(Engine.Errors);
    }

    // --- thieves and pests

    GuestAction_UI_Coin Coin(float x)
    {
        // Copies the registered coin prefab under CoinGrid and places it at the given x.
        GuestAction_UI_Coin c = UnityEngine.Object.Instantiate(Resources.Load<GameObject>("Prefab/Coin"), CoinGrid.transform).GetComponent<GuestAction_UI_Coin>();
        c.transform.position = new Vector3(x, 0, 0);
        return c;
    }

    [Fact]
    public void CoinThiefTakesCoinsInHisRange()
    {
        Level();
        // Type 1 is marked present; the thief must remove it when he is gone.
        Data.SPTypeList.Add(1);
        // Coins at x 50, 500 and 60. The one at 60 is flagged Active.
        GuestAction_UI_Coin near = Coin(50), far = Coin(500), taken = Coin(60);
        taken.Active = true;
        ThiefAction thief = Make<ThiefAction>("小偷", t =>
        {
            (t.Manager, t.GuestInfo, t.GuestRect, t.MoveSpeed, t.EndPos) = (Data, new GuestInfo { GuestType = 1 }, t.GetComponent<RectTransform>(), 100, new Vector2(100, 0));
            // The range runs from the 左 child to the 右 child, set 100 units to its right.
            t.ThiefRange = new[] { Obj("左", t.transform), Obj("右", t.transform) };
            t.ThiefRange[1].transform.localPosition = new Vector3(100, 0, 0);
            t.CurrectAudio = new List<AudioClip> { null };
        });
        Frames(1);
        // After one frame only near is taken: far lies outside the range and taken is skipped
        // because it is Active.
        Assert.True(near.CoinDestory && !far.CoinDestory && !taken.CoinDestory);
        Frames(25);
        // Unity's overloaded == makes a destroyed thief compare equal to null; type 1 is freed by
        // then.
        Assert.True(thief == null);
        Assert.DoesNotContain(1, Data.SPTypeList);
    }

    [Fact]
    public void BurgerThiefTapped_OrIncomeHalves()
    {
        Level();
        // Income starts at 20; a thief who gets away halves it to 10.
        Quest.QuestIncome_Now = 20;
        GameObject grid = null;
        Make<ShelvesManager>("货架", s =>
        {
            s.enabled = false;
            // One shelf; its grid is kept in grid so each burger can be parented under it.
            s.ShelveList = new List<ShelveData> { new ShelveData { Icon_Grid = grid = Obj("汉堡格", s.transform), MaxCount = 3 } };
        });
        Func<float, BurgerThiefAction> thief = end => Make<BurgerThiefAction>("痞老板", a =>
        {
            (a.Manager, a.GuestInfo, a.GuestRect, a.HoldingTime, a.MoveSpeed, a.EndPos) = (Data, new GuestInfo { GuestType = 5 }, a.GetComponent<RectTransform>(), 0.1f, 100, new Vector2(end, 0));
            // Each thief's burger is a fresh 汉堡_货架 inventory, registered with GlobalInventory and
            // placed in the shelf grid.
            a.CurrectBurger = Stock("汉堡_货架").gameObject;
            a.CurrectBurger.transform.SetParent(grid.transform);
            (a.BurgetGrid, a.CurrectSpine) = (Obj("手上", a.transform), Spine(a));
            a.SpineUnit = Obj("SpineUnit", a.transform).GetComponent<RectTransform>();
            a.CDBar = (a.CDBar_Unit = Obj("读条", a.transform)).AddComponent<Image>();
            a.CurrectAudios_Begin = a.CurrectAudios_End = new List<AudioClip> { null };
        });
        Data.SPTypeList.Add(5);
        // End x 1000 keeps him holding, so he can be tapped in phase 3.
        BurgerThiefAction stopped = thief(1000);
        GameObject burger = stopped.CurrectBurger;
        Frames(8);
        Assert.Equal(3, stopped.GuestPhase);
        // The tap puts the burger back under the shelf grid and usable; two frames later he is
        // destroyed and type 5 is freed.
        stopped.Cmd_BurgerThiefAction();
        Assert.Same(grid.transform, burger.transform.parent);
        Assert.False(burger.GetComponent<EventUnit_Inventory>().UnableUse);
        Frames(2);
        Assert.True(stopped == null);
        Assert.DoesNotContain(5, Data.SPTypeList);

        // End x 5 lets him escape: twelve frames later he and the burger are destroyed and income
        // halves.
        BurgerThiefAction away = thief(5);
        burger = away.CurrectBurger;
        Frames(12);
        Assert.True(away == null && burger == null);
        Assert.Equal(10, Quest.QuestIncome_Now);
        Assert.Empty(Engine.Errors);
    }

    [Fact]
    public void SwattedWormDropsACoin_FreesItsType()
    {
        // Loads Quest_Normal and calls Engine.Frame(0) before Level builds objects.
        UnityEngine.SceneManagement.SceneManager.LoadScene("Quest_Normal");
        Engine.Frame(0);
        Level();
        GuestAction_UI_Coin used = Coin(0);
        used.Active = true;
        // A used coin, still Active, goes into the pool under the prefab path; killing the worm
        // should bring it back rather than making a new one.
        SingletonBase<BufferPoolManager>.GetInstance().pushObj("Prefab/Coin", used.gameObject);
        Data.SPTypeList.Add(13);
        WormActicon worm = Make<WormActicon>("虫子", w =>
        {
            (w.Manager, w.WormRect, w.MoveSpeed, w.CurrectSpine) = (Data, w.GetComponent<RectTransform>(), 100, Spine(w));
            w.MoveRange = new List<RectTransform> { Obj("a").GetComponent<RectTransform>(), Obj("b").GetComponent<RectTransform>() };
            w.MoveRange[1].position = new Vector3(300, 0, 0);
        });
        Frames(3);
        worm.Cmd_ButtonDown_Kill();
        Frames(1);
        // The grid then holds exactly that coin, with CoinValue 1 and Active cleared.
        Assert.Same(used, Assert.Single(CoinGrid.GetComponentsInChildren<GuestAction_UI_Coin>()));
        Assert.True(used.CoinValue == 1 && !used.Active);
        Frames(12);
        // Twelve frames after the kill the worm is destroyed and type 13 is freed.
        Assert.True(worm == null);
        Assert.DoesNotContain(13, Data.SPTypeList);
        Assert.Empty(Engine.Errors);
    }

    [Fact]
    public void JellyfishStingsAGuestAway()
    {
        Level();
        GuestAction front = Guest(0, 1, 0);
        // HurtPersent 100 and MoveSpeed 2000.
        JellyFishActicon fish = Make<JellyFishActicon>("水母", j => (j.JellyfishRect, j.HurtPersent, j.MoveSpeed, j.CurrectSpine) = (j.GetComponent<RectTransform>(), 100, 2000, Spine(j)));
        Frames(4);
        // After four frames it has picked the only guest, who is still in phase 1; twelve frames
        // later that guest is in phase 2.
        Assert.True(fish.GuestInfo == front && front.GuestPhase == 1);
        Frames(12);
        Assert.Equal(2, front.GuestPhase);
        // A kill removes it one frame later.
        fish.Cmd_ButtonDown_Kill();
        Frames(1);
        Assert.True(fish == null);
    }

    // --- rogue, tip and like modes

    [Fact]
    public void RogueFloorOffersCards_SwipeAndPick()
    {
        Level();
        Add<LoadBar_Manager>();
        RogueMode_DataTransmitter data = RogueMode_DataTransmitter.Instance;
        // Three upgrade infos with IDNum 1 to 3 and MaxLv 3, all three offered.
        data.AllLvUpInfo = Enumerable.Range(1, 3).Select(i => new LvUpInfo { IDNum = i, MaxLv = 3, NameLvInfoList = new List<NameLvInfo>() }).ToList();
        data.SelectLvUpInfo = new List<int> { 1, 2, 3 };
        (data.MealIDList, data.Selection_Grid) = (new int[3], Obj("卡片网格"));
        // Three card slots at x −300, 0 and 300.
        data.MovePoints = new List<Vector2> { new Vector2(-300, 0), new Vector2(0, 0), new Vector2(300, 0) };
        RogueMode_LvUpCard c = (data.Selection_Prefab = Engine.Prefab("卡片")).AddComponent<RogueMode_LvUpCard>();
        // One Image and one Text serve all of the card's display fields.
        c.LvUpInfo_Show_Icon = c.Select_Show = c.gameObject.AddComponent<Image>();
        c.LvUpInfo_Show_Name = c.LvUpInfo_Show_Lv = c.LvUpInfo_Show_Describe = Obj("字", c.transform).AddComponent<Text>();
        // The swipe handler is bound to the data transmitter.
        Add<RogueMode_LvUpCard_Change>().Manager = data;
        Data.Guest_Grid = Obj("Guest_Grid");
        GuestAction guest = Guest(0, 1, 0);
        guest.transform.SetParent(Data.Guest_Grid.transform, false);
        // QuestTarget_Base 5 and QuestTarget_LayerRate 2; after the first floor the target is 5.
        RogueMode_Manager rogue = Make<RogueMode_Manager>("爬塔", r =>
        {
            (r.SceneAnimator, r.MainCanvasGrid, r.GlobalLvUpGrid) = (r.gameObject.AddComponent<Animator>(), Obj("主界面"), Obj("升级网格"));
            (r.QuestTarget_Base, r.QuestTarget_LayerRate) = (5, 2);
        });
        Frames(2);
        // Two frames in: status 1, the quest flagged for refresh, and the guest hiding its order
        // in phase 2.
        Assert.True(rogue.LayerStatus == 1 && Quest.RogueMode_Refresh && guest.HideOrder && guest.GuestPhase == 2);
        // Once the guest is destroyed, 25 frames later the floor reaches status 2, the card panel
        // is shown and time is paused.
        UnityEngine.Object.Destroy(guest.gameObject);
        Frames(25);
        Assert.True(rogue.LayerStatus == 2 && data.SelectionPanel.activeSelf && Time.timeScale == 0);
        RogueMode_LvUpCard first = data.AllSelect[0];
        // A press at x 400 dragged to 100 is a 300-unit leftward swipe; after release the first
        // card has moved to slot 2.
        Input.mousePosition = new Vector3(400, 0, 0);
        Input.SetMouseButton(0, true);
        Frames(1);
        Input.mousePosition = new Vector3(100, 0, 0);
        Frames(1);
        Input.SetMouseButton(0, false);
        Frames(5);
        Assert.Same(first, data.AllSelect[2]);
        RogueMode_LvUpCard middle = data.AllSelect[1];
        // The first tap selects and leaves the panel open. The second tap on the same card raises
        // its info to level 1 and restores timeScale 1.
        middle.Cmd_ButtonDown_SelectLvUp();
        Assert.True(data.SelectionPanel.activeSelf);
        middle.Cmd_ButtonDown_SelectLvUp();
        Assert.True(data.AllLvUpInfo.First(i => i.IDNum == middle.SelectionID).NowLv == 1 && Time.timeScale == 1);
        Frames(3);
        // Three frames later the floor number is 1, the target 5, and the refresh flag is off.
        Assert.Equal((1, 5, false), (rogue.NowLayer, rogue.QuestTarget, Quest.RogueMode_Refresh));
        Assert.Empty(Engine.Errors);
    }

    [Fact]
    public void EnteringRogueModeResetsAndLoads()
    {
        Level();
        // Guest 3 unlocks at quest 20 and guest 4 at 200; only 3 ends up in AbleGuestList.
        Calc.AllGuestInfo = new List<GuestTypeInfo> { new GuestTypeInfo { GuestID = 3, UnlockQuest = 20 }, new GuestTypeInfo { GuestID = 4, UnlockQuest = 200 } };
        RogueMode_DataTransmitter data = RogueMode_DataTransmitter.Instance;
        (data.RogueQuestData, data.MealIDList, data.ChangeSceneUnit) = (new QuestData(), new[] { 4, 5, 6 }, Add<GC_ChangeScene>());
        // Both start at level 2. The one with UnAbleGet keeps its level; the other resets to 0.
        data.AllLvUpInfo = new List<LvUpInfo> { new LvUpInfo { IDNum = 1, NowLv = 2 }, new LvUpInfo { IDNum = 2, NowLv = 2, UnAbleGet = true } };
        // One frame after entering, the active scene is WS_MainScene_Rogue, the calculator uses
        // RogueQuestData, MealIDList is zeroed and RogueMode_Active is set.
        data.Cmd_EnterRogueMode();
        Frames(1);
        Assert.Equal("WS_MainScene_Rogue", UnityEngine.SceneManagement.SceneManager.GetActiveScene().name);
        Assert.Same(data.RogueQuestData, Calc.SelectQuestData);
        Assert.Equal(new[] { 3 }, Calc.AbleGuestList);
        Assert.Equal(new[] { 0, 2 }, data.AllLvUpInfo.Select(i => i.NowLv));
        Assert.Equal(new[] { 0, 0, 0 }, data.MealIDList);
        Assert.True(data.RogueMode_Active);
    }

    [Fact]
    public void RogueSpawnerPairsBarnacleBoy_RefreshSkips_SweepFreesTypes()
    {
        // The rogue variant of the player data, used below as the spawner.
        Level(3, true);
        PlayerDataManager_Rogue spawner = (PlayerDataManager_Rogue)Data;
        Calc.gameObject.AddComponent<QuestData_GuestInfo>().GuestDataList = new List<GuestData>();
        // These storage grids only need to exist by name.
        Obj("小偷（蟹老板）存储网格");
        Obj("小偷（痞老板）存储网格");
        // Event 11 at GuestHardLv 1, and only guest type 11 is allowed.
        WorkShop_Manager.Instance.QuestEventList = new List<QuestEventInfo> { new QuestEventInfo { EventID = 11, GuestHardLv = 1 } };
        (spawner.AbleGuestList, spawner.Guest_Grid, spawner.IcecreamPoint) = (new List<int> { 11 }, Obj("Guest_Grid"), Obj("冰淇淋点").GetComponent<RectTransform>());
        (spawner.PointCounts, spawner.MovePos) = (new List<GameObject> { Obj("点0"), Obj("点1"), Obj("点2") }, new[] { Obj("入口"), Obj("出口") });
        // The 11 and 15 prefabs each carry a disabled GuestAction, so spawned copies do not run
        // their own loop.
        spawner.Guest_Prefabs = new[] { (11, "企鹅男孩"), (15, "美人鱼战士") }.Select(p =>
        {
            GameObject prefab = Engine.Prefab("顾客预制体_" + p.Item2);
            prefab.AddComponent<GuestAction>().enabled = false;
            return new GuestPerfabInfo { GuestType = p.Item1, GuestPrefab_Unit = prefab };
        }).ToList();
        (Quest.TimeEventID, Quest.MaxGuestCount, Quest.RogueMode, spawner.enabled) = ("时间事件", 9, true, true);
        // The time event id and MaxGuestCount 9 are set in the same step that enables the spawner.
        Frames(2);
        (Quest.RogueMode_Refresh, Ev("时间事件").Active, Ev("时间事件").EventActiver) = (true, true, "特殊事件");
        Frames(1);
        Assert.False(Ev("时间事件").Active);
        Assert.Empty(spawner.GuestList);
        (Quest.RogueMode_Refresh, Ev("时间事件").Active) = (false, true);
        Frames(1);
        Assert.Equal(new[] { "顾客预制体_企鹅男孩(Clone)_0", "顾客预制体_美人鱼战士(Clone)_0" }, spawner.GuestList.Select(g => g.name));
        // The boy stands at point 2 and the man at point 1.
        Assert.Equal(new[] { 2, 1 }, spawner.GuestList.Select(g => g.GetComponent<GuestAction>().StayPoint));
        // MermaidManCount 1, BeforeSPEvent holding only 15, 章鱼哥迎宾 active, and both types in
        // SPTypeList.
        Assert.Equal((1, 15), (spawner.MermaidManCount, spawner.BeforeSPEvent.Single()));
        Assert.True(Ev("章鱼哥迎宾").Active);
        Assert.Equal(new[] { 11, 15 }, spawner.SPTypeList);
        // Destroying both guests empties SPTypeList within five frames.
        foreach (GameObject g in spawner.GuestList) UnityEngine.Object.Destroy(g);
        Frames(5);
        Assert.Empty(spawner.SPTypeList);
        Assert.Empty(Engine.Errors);
    }

    [Fact]
    public void TipCoinsByOrderType_IconFollows_LikesGatherCombos()
    {
        Level();
        Quest.TipMode = true;
        // 汉堡 lines tip 2.
        Add<QuestData_GameFinishInfo_Tip>().TipInfoList.Add(new QuestData_GameFinishInfo_Tip.TipInfo { OrderType = "汉堡", TipValue = 2 });
        // An active combo with CleanValue 5; LikeMode_Manager is added to the same object.
        ComboManager combo = Make<ComboManager>("连击", c =>
        {
            (c.Active, c.CleanValue, c.ComboIcon, c.ComboShow) = (true, 5, Obj("图标", c.transform), Obj("数", c.transform));
            (c.ComboWord, c.KeepTime_Show) = (c.ComboShow.AddComponent<Text>(), c.ComboIcon.AddComponent<Image>());
        });
        LikeMode_Manager likes = On<LikeMode_Manager>(combo);
        GuestAction_Tip t = null;
        // A tipping guest with a 汉堡 line and a 饮料 line.
        GuestAction guest = Guest(0, 1, 0, g =>
        {
            t = On<GuestAction_Tip>(g);
            (t.GuestTimer, t.Icon) = (On<GuestAction_UI_Timer>(g, false), Obj("小费", g.transform));
            (t.GuestTimer.Owner, g.GiveTip) = (g, true);
        }, Line(), Line("饮料"));
        Frames(1);
        // The tip icon shows while GiveTip is on.
        Assert.True(t.Icon.activeSelf);
        guest.Cmd_GetChoco();
        // Serving by chocolate drops one type-3 coin whose value is 3.
        Assert.Equal(3, CoinGrid.GetComponentsInChildren<GuestAction_UI_Coin>().Single(c => c.Type == 3).CoinValue);
        // With GiveTip off, the icon is hidden after a frame; one combo activation gives NowCount
        // 3.
        guest.GiveTip = false;
        Frames(1);
        combo.Cmd_CombeActive();
        Frames(1);
        Assert.False(t.Icon.activeSelf);
        Assert.Equal(3, likes.NowCount);
    }

    // --- meal cards, tutorials

    [Fact]
    public void MealCardsChangeStationsAndGuests()
    {
        Level();
        // Meal ids 3, 3 and 2.
        Calc.MealIDList = new[] { 3, 3, 2 };
        Add<LoadBar_Manager>();
        Add<MealEffectInfo_Manager>();
        EventUnit_Inventory onion = Stock("洋葱槽"), burger = Stock("汉堡_操作台", Item("面包_必要"), Item("肉饼_必要"), Item("生菜"));
        Frames(1);
        // One frame in, the 洋葱槽 station is unusable.
        Assert.True(onion.UnableUse);
        GuestAction guest = Guest(0, 1);
        // Applying the effects for the burger, drink and fries stations sets all three flags,
        // DrinkValue 1 and BackForOrder 10.
        foreach (EventUnit_Inventory served in new[] { burger, Stock("饮料_操作台"), Stock("薯条_操作台") })
            MealEffectInfo_Manager.Cmd_MealEffectInfo_Guest(guest, served);
        Assert.True(guest.GetJungleBurger && guest.GetCoral && guest.DrinkValuePlus);
        Assert.Equal((1, 10), (guest.DrinkValue, guest.BackForOrder));
    }

    [Fact]
    public void TutorialStepShowsAndCloses()
    {
        Level();
        // Each step shows at (5, 6) when 客人就位 is on and closes when 教程完成 is on; only TriggerQuest
        // 1 matches the level's quest number 1.
        Func<int, string, TeachInfo> step = (quest, word) => new TeachInfo
        {
            TriggerQuest = quest, WordInfo = word, ActivePos = new Vector2(5, 6),
            CurrectEvent = new List<PremiseEventInfo> { Pe("客人就位", true) }, CompareEvent = new List<PremiseEventInfo> { Pe("教程完成", true) },
        };
        TeachManager teach = Make<TeachManager>("教程", t =>
        {
            t.TeachUnitTrans = (t.TeachUnit = Obj("教程框", t.transform)).GetComponent<RectTransform>();
            (t.TeachWord, t.TeachAudio) = (t.TeachUnit.AddComponent<Text>(), t.gameObject.AddComponent<AudioSource>());
            t.TeachInfoList = new List<TeachInfo> { step(1, "拖动汉堡"), step(2, "别的关卡") };
        });
        Frames(2);
        // Hidden until 客人就位 is set; one frame later the first step's text and position are shown.
        Assert.False(teach.TeachUnit.activeSelf);
        Ev("客人就位").Active = true;
        Frames(1);
        Assert.True(teach.TeachUnit.activeSelf);
        Assert.Equal(("拖动汉堡", new Vector2(5, 6)), (teach.TeachWord.text, teach.TeachUnitTrans.anchoredPosition));
        // Two frames after 教程完成, the unit is hidden and TeachActive is false.
        Ev("教程完成").Active = true;
        Frames(2);
        Assert.False(teach.TeachUnit.activeSelf || teach.TeachActive);
    }

    [Fact]
    public void SPTutorialSkipsSavedSteps_ShowsTheRest()
    {
        Level();
        // 学过 is saved as taught and 没学 is not.
        Calc.AllTeachStatus = new TeachStatus { TeachList = new List<TeachData> { new TeachData { TeachID = "学过", BeenTeach = true }, new TeachData { TeachID = "没学" } } };
        Func<string, SPTeachInfo> step = id => new SPTeachInfo
        {
            TeachID = id, WordInfo = id, ActivePos = new Vector2(5, 6), CurrectEvent = Pe("开始", true),
            CompareType = 1, CompareEvent = new List<PremiseEventInfo> { Pe("完成", true) },
        };
        SPTeachManager teach = Make<SPTeachManager>("沙滩教程", t =>
        {
            t.TeachUnitTrans = (t.TeachUnit = Obj("教程框", t.transform)).GetComponent<RectTransform>();
            (t.TeachWord, t.TeachAudio) = (t.TeachUnit.AddComponent<Text>(), t.gameObject.AddComponent<AudioSource>());
            t.SPTeachInfoList = new List<SPTeachInfo> { step("学过"), step("没学") };
        });
        Frames(1);
        // Active but hidden until 开始 is set.
        Assert.True(teach.TeachActive && !teach.TeachUnit.activeSelf);
        Ev("开始").Active = true;
        Frames(1);
        // Only 没学 appears; the saved step is skipped.
        Assert.Equal(("没学", new Vector2(5, 6)), (teach.TeachWord.text, teach.TeachUnitTrans.anchoredPosition));
        Ev("完成").Active = true;
        Frames(1);
        // 完成 hides it and marks the second step BeenActived; clearing 完成 again ends NowTeaching.
        Assert.True(!teach.TeachUnit.activeSelf && teach.SPTeachInfoList[1].BeenActived);
        Ev("完成").Active = false;
        Frames(1);
        Assert.False(teach.NowTeaching);
    }

    [Fact]
    public void SpatulaTutorialSavesOnce_TimeStopLatches()
    {
        Level();
        // One saved record for the spatula tutorial, not yet taught.
        Calc.AllTeachStatus = new TeachStatus { TeachList = new List<TeachData> { new TeachData { TeachID = "多功能铲教程" } } };
        Teach_Spatula teach = Make<Teach_Spatula>("铲子教程", t =>
        {
            (t.ItemManager, t.SpatulaLogic) = (Bar(new SPItem { ItemID = "多功能铲" }), On<SandyItem_Spatula>(t, false));
            (t.TeachEvent00, t.TeachEvent01, t.TeachEvent02, t.TeachEvent03) = (Pe("铲0"), Pe("铲1"), Pe("铲2"), Pe("铲3"));
            // A time-stop helper bound to 铲0.
            On<Teach_TimeStop>(t).CurrectEvent = Pe("铲0");
        });
        Frames(1);
        // 铲2 gives the bar one spatula icon with Count 1.
        Ev("铲2").Active = true;
        Frames(1);
        Assert.Single(teach.ItemManager.IconList);
        Assert.Equal(1, teach.Spatula.Count);
        // With 铲0 active, the quest is marked finished with QuestStart false, and QuestStart stays
        // false after a frame.
        Ev("铲0").Active = true;
        Frames(1);
        (Quest.QuestStart, Quest.QuestFinish) = (false, true);
        Frames(1);
        Assert.False(Quest.QuestStart);

        // 铲3 writes the record with BeenTeach true to Save/TeachData.json under SaveDir. After the
        // file is deleted, two more frames do not write it again.
        string file = Path.Combine(SaveDir, "Save", "TeachData.json");
        Ev("铲3").Active = true;
        Frames(1);
        Assert.Contains("\"BeenTeach\": true", File.ReadAllText(file));
        File.Delete(file);
        Frames(2);
        Assert.False(File.Exists(file));
    }

    [Fact]
    public void RogueFloorsReapplyMealCardsWithoutStacking()
    {
        Level();
        Add<LoadBar_Manager>();
        (RogueMode_DataTransmitter.Instance.RogueMode_Active, RogueMode_DataTransmitter.Instance.MealIDList) = (true, new[] { 4, 0, 4 });
        Obj("炸薯条机").AddComponent<EventUnit_AutoChange>().enabled = false;
        Obj("序列化脚本_肉饼").AddComponent<Lvup_AutoChangeSpeedUp>().enabled = false;
        EventUnit_Inventory burger = Stock("汉堡_操作台", Item("面包_必要"), Item("肉饼_必要"), Item("生菜")), fries = Stock("薯条_操作台");
        // Fries BasePrice starts at 5 and ends at 3.
        fries.BasePrice = 5;
        // The floor manager is disabled, so the test writes LayerStatus itself.
        RogueMode_Manager floor = Make<RogueMode_Manager>("爬塔", r => r.enabled = false);
        Add<MealEffectInfo_Manager>();
        Frames(1);
        // Two floor cycles, status 2 then 0, one frame apart.
        for (int i = 0; i < 2; i++)
        {
            floor.LayerStatus = 2;
            Frames(1);
            floor.LayerStatus = 0;
            Frames(1);
        }
        // After both cycles both stations have PriceRate 0.5 and fries BasePrice 3.
        Assert.Equal((0.5f, 0.5f, 3), (burger.PriceRate, fries.PriceRate, fries.BasePrice));
        Assert.Empty(Engine.Errors);
    }

    // --- the helper, mode switches

    Animation_SquidwardTentacles Squidward()
    {
        // A LootManager is added along with the helper.
        Add<LootManager>();
        // Seven named clips of 10 s each go into the Normal asset.
        SkeletonDataAsset asset = new SkeletonDataAsset();
        foreach (string a in new[] { "待机5", "待机1", "待机_客人来了", "待机_客人来了高级待客", "备菜", "吹笛", "打断吹笛" })
            asset.skeletonData.Animations.Add(new Spine.Animation(a, 10));
        // Two skeletons, a calm button, an idle list holding only 待机1, and TooMuchGuestCount 9.
        return Make<Animation_SquidwardTentacles>("章鱼哥", s =>
        {
            (s.Normal, s.CurrectSpine, s.ShadowSpine, s.CalmButton) = (asset, Spine(s), Spine(s), Obj("冷静", s.transform));
            (s.AnimationNameList, s.TooMuchGuestCount) = (new List<string> { "待机1" }, 9);
        });
    }

    [Fact]
    public void SquidwardGreets_Restocks_PlaysTheFlute()
    {
        Level();
        Animation_SquidwardTentacles squid = Squidward();
        SandyItem_TakoMusic flute = Add<SandyItem_TakoMusic>();
        Frames(1);
        (Ev("更好的服务态度").Active, Ev("更好的服务态度").EventCount, Ev("章鱼哥迎宾").Active) = (true, 3, true);
        // With 更好的服务态度 active at EventCount 3 plus a greeting, he plays 待机_客人来了高级待客.
        Frames(1);
        Assert.Equal("待机_客人来了高级待客", Playing(squid.CurrectSpine));
        Ev("章鱼哥补材料").Active = true;
        // ChangeEvent is invoked directly: the shadow skeleton plays 备菜 and the restock event is
        // closed.
        EventCenter.Instance.ChangeEvent.Invoke();
        Assert.Equal("备菜", Playing(squid.ShadowSpine));
        Assert.True(Ev("章鱼哥补材料").Close);
        // The flute works once; a second use while he plays returns false, and 吹笛 is the clip.
        Assert.True(flute.Cmd_ItemUsing());
        Assert.False(flute.Cmd_ItemUsing());
        Assert.True(squid.StartPlayMusic);
        Assert.Equal("吹笛", Playing(squid.CurrectSpine));
        // Stopping resets StartPlayMusic and sets PlayPhase to -1 after a frame.
        squid.Cmd_ButtonDown_StopPlay();
        Frames(1);
        Assert.Equal((false, -1), (squid.StartPlayMusic, squid.PlayPhase));
        Assert.Empty(Engine.Errors);
    }

    [Fact]
    public void BeachSquidwardLeavesAfterRestocks()
    {
        Level();
        Animation_SquidwardTentacles squid = Squidward();
        EventUnit_Transport_Out lever = null;
        // A restock button whose lever holds 3 and whose serialization action lists that lever.
        Image button = Make<Image>("序列化脚本_补充材料", i =>
        {
            (lever = On<EventUnit_Transport_Out>(i, false)).LeftCount = 3;
            On<EventUnit_SerializationAction>(i, false).ActiveButtons = new List<EventUnit_Transport_Out> { lever };
        });
        // ChargeCountValue 2 and LeaveValue 1; the beach point is at x 500.
        BeachMode_LeaveSquidwardTentacles beach = squid.BeachMode = Make<BeachMode_LeaveSquidwardTentacles>("沙滩", b =>
        {
            (b.LeaveEvent, b.ChargeCountValue, b.LeaveValue, b.AniUnit, b.MoveUnit) = (Pe("章鱼哥离开"), 2, 1, squid, squid.GetComponent<RectTransform>());
            b.ActiveEventList = new List<PremiseEventInfo> { Pe("章鱼哥补材料", true) };
            b.MovePoint = new List<RectTransform> { Obj("门口").GetComponent<RectTransform>(), Obj("沙滩点").GetComponent<RectTransform>() };
            b.MovePoint[1].anchoredPosition = new Vector2(500, 0);
        });
        Frames(2);
        // Two restocks reach ChargeCountValue 2 and set NowLeave.
        for (int i = 0; i < 2; i++)
        {
            Ev("章鱼哥补材料").Active = true;
            EventCenter.Instance.ChangeEvent.Invoke();
        }
        Assert.True(beach.NowLeave);
        Frames(1);
        // One frame later the button is disabled, 章鱼哥离开 is active and the lever is emptied.
        Assert.True(!button.enabled && Ev("章鱼哥离开").Active && lever.LeftCount == 0);
        // Changing the holding animation starts the walk; after 10 frames his x is past 400.
        squid.Cmd_ChangeHoldingAnimation();
        Assert.True(beach.Leaving);
        Frames(10);
        Assert.True(squid.GetComponent<RectTransform>().anchoredPosition.x > 400);
        Frames(12);
        // Twelve frames later he has returned and the button is enabled again.
        Assert.True(!beach.NowLeave && button.enabled);
    }

    [Fact]
    public void GoldModeInfinityAndFlagSwitches()
    {
        Level();
        Calc.PlayerMode = 1;
        Calc.SelectQuestData.DiningCarMode = true;
        Calc.LvUpInfoList.Add(new LvUpInfo { ID = "饮料", NowLv = 1 });
        SandyItem swapped = null;
        EventUnit_Transport_Out lever = null;
        BeachMode_FlagShow flag = null;
        // Created while gold mode and dining-car mode are set, so the switch happens at
        // activation: the lever's ButtonType becomes 4 and the listed script is disabled.
        Make<PlayerMode_Gold_ScriptActive>("金哥模式", g =>
        {
            (g.CurrectOut = lever = On<EventUnit_Transport_Out>(g, false)).ButtonType = 0;
            g.CurrectScripts = new List<ChangeScriptStatus> { new ChangeScriptStatus { ScriptList = new List<MonoBehaviour> { (swapped = On<SandyItem>(g)) } } };
            (flag = On<BeachMode_FlagShow>(g)).CurrectImage = g.gameObject.AddComponent<Image>();
            flag.CurrectSprite = new List<Sprite> { new Sprite(), new Sprite() };
        });
        Assert.True(lever.ButtonType == 4 && !swapped.enabled);
        // 饮料 exists at level 1, with LvUpDelay 1.
        GameObject drink = Make<InfinityMode_Drink>("饮料", d => (d.CurrectLvUpInfoID, d.LvUpDelay) = ("饮料", 1)).gameObject, unit = Obj("第一步");
        unit.SetActive(false);
        InfinityMode_Teach teach = Make<InfinityMode_Teach>("无尽教程", t =>
            t.TeachEventInfoList = new List<TeachEventInfo> { new TeachEventInfo { CurrectEvent = new List<PremiseEventInfo>(), CurrectUnit = unit } });
        Frames(1);
        // After a frame the drink object is deactivated and the flag shows its second sprite.
        Assert.True(!drink.activeSelf && flag.CurrectImage.sprite == flag.CurrectSprite[1]);
        // A step with no events shows its unit at once and pauses time; Cmd_TeachMode(0) hides it
        // and sets timeScale back to 1.
        Assert.True(unit.activeSelf && Time.timeScale == 0);
        teach.Cmd_TeachMode(0);
        Assert.True(!unit.activeSelf && Time.timeScale == 1);
    }
}
